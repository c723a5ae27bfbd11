/*
 * Edits the mapping part of a GatewayConfig: the sizes of the four data map areas and a byte-order
 * choice. LoadConfig copies values into the controls, stores the config and a section name, and
 * shows, hides or moves the two group boxes to match. Flush hands the stored config to SaveConfig,
 * which writes back only the values of the shown section, so LoadConfig must run first. Counts are
 * held to 0..MaxCount by digit-only typing, by clamping when a box loses focus, and again on load
 * and save.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxsaNor.ModbusGateway.Config;
using IxsaNor.ModbusGateway.Model;

namespace IxsaNor.ModbusGateway.UserControls
{
    /// <summary>
    /// 基础配置 UserControl
    /// 负责映射区读取和配置
    /// </summary>
    public class UserControlBasic : UserControl, IConfigFlush
    {
        #region Components

        private IContainer components;
        private Label labelTitle;
        private GroupBox groupBoxDataMap;
        private Label labelCoils;
        private TextBox textBoxCoilsCount;
        private Label labelDiscrete;
        private TextBox textBoxDiscreteCount;
        private Label labelInputReg;
        private TextBox textBoxInputRegCount;
        private Label labelHoldingReg;
        private TextBox textBoxHoldingRegCount;
        private GroupBox groupBoxByteOrder;
        private Label labelByteOrder;
        private ComboBox comboBoxByteOrder;
        private Label labelByteOrderHint;

        #endregion

        #region Constructors

        /// <summary>
        /// 映射区数量默认值。
        /// </summary>
        public const int DefaultCount = 16384;

        /// <summary>
        /// 界面数量最大建议值（防误输入导致超大缓冲区）；加载时仍按 int 读取配置，超此值可能被 Clamp 显示。
        /// </summary>
        public const int MaxCount = 65536;

        /// <summary>
        /// Set by LoadConfig and used by Flush as the target to save into.
        /// </summary>
        private GatewayConfig _config;
        /// <summary>
        /// Decides which groups are shown and which values SaveConfig writes; a value other than
        /// the three listed hides both groups, yet SaveConfig still writes both.
        /// </summary>
        private string _section = "all"; // "all" | "datamap" | "byteorder"

        /// <summary>
        /// 构造函数
        /// </summary>
        public UserControlBasic()
        {
            InitializeComponent();
            // Index 0 is "None", so the combo is not blank before any config is loaded.
            comboBoxByteOrder.SelectedIndex = 0;
        }

        #endregion

        #region Private Helpers

        /// <summary>
        /// Examples: -5 gives 0, 70000 gives 65536, 100 stays 100.
        /// </summary>
        private static int ClampCount(int v)
        {
            if (v < 0)
                return 0;
            if (v > MaxCount)
                return MaxCount;
            return v;
        }

        private static int ClampCountText(string s)
        {
            int t;
            // Empty text, non-digits or a number beyond int range such as "99999999999" fail the
            // parse and yield DefaultCount 16384, not MaxCount.
            if (!int.TryParse(s, out t))
                return DefaultCount;
            return ClampCount(t);
        }

        #endregion

        #region IConfigFlush

        /// <summary>
        /// 加载配置
        /// </summary>
        /// <param name="config">网关配置</param>
        /// <param name="section">点位区域 ("all" | "datamap" | "byteorder")</param>
        public void LoadConfig(GatewayConfig config, string section)
        {
            _config = config;
            // A null section is treated as "all".
            _section = section ?? "all";

            // config must not be null here; missing Mapping and DataMap objects are created on the
            // passed config itself.
            if (config.Mapping == null)
                config.Mapping = new MappingConfig();

            if (config.Mapping.DataMap == null)
                config.Mapping.DataMap = new DataMapConfig();

            // 加载 DataMap 配置（Clamp 避免配置文件写入超大数量导致界面异常）
            textBoxCoilsCount.Text = ClampCount(config.Mapping.DataMap.CoilsCount).ToString();
            textBoxDiscreteCount.Text = ClampCount(config.Mapping.DataMap.DiscreteInputsCount).ToString();
            textBoxInputRegCount.Text = ClampCount(config.Mapping.DataMap.InputRegistersCount).ToString();
            textBoxHoldingRegCount.Text = ClampCount(config.Mapping.DataMap.HoldingRegistersCount).ToString();

            // 加载字节序配置
            if (!string.IsNullOrEmpty(config.Mapping.ByteOrder))
            {
                // Setting Text on a DropDownList selects the matching item; a stored string
                // matching no item is handled by the next check.
                comboBoxByteOrder.Text = config.Mapping.ByteOrder;
            }

            // Falls back to "None" when nothing is selected.
            if (comboBoxByteOrder.SelectedIndex < 0)
                comboBoxByteOrder.SelectedIndex = 0;

            // 根据区域类型显示/隐藏 GroupBox
            groupBoxDataMap.Visible = _section == "datamap" || _section == "all";
            groupBoxByteOrder.Visible = _section == "byteorder" || _section == "all";

            // 更新标题
            labelTitle.Text = _section == "byteorder" ? "字节序" : "映射配置";

            // 如果是 byteorder 区域，调整位置（向上移动）
            if (_section == "byteorder")
            {
                // On the byte-order page the data map group is hidden, so this group moves up
                // under the title.
                groupBoxByteOrder.Location = new System.Drawing.Point(
                    groupBoxByteOrder.Location.X, 45);
            }
            else
            {
                // Otherwise it sits below the data map group, which ends at y 193 (34 + 159).
                groupBoxByteOrder.Location = new System.Drawing.Point(
                    groupBoxByteOrder.Location.X, 220);
            }
        }

        /// <summary>
        /// 加载配置（旧接口，保持向后兼容）
        /// </summary>
        public void LoadConfig(GatewayConfig config)
        {
            // Same as passing "all": both groups are shown and both are saved.
            LoadConfig(config, "all");
        }

        /// <summary>
        /// 刷新配置
        /// </summary>
        public void Flush()
        {
            // Before any LoadConfig, _config is null and SaveConfig returns without doing
            // anything.
            SaveConfig(_config);
        }

        /// <summary>
        /// 保存配置
        /// </summary>
        /// <param name="config">网关配置</param>
        public void SaveConfig(GatewayConfig config)
        {
            if (config == null) return;

            if (config.Mapping == null)
                config.Mapping = new MappingConfig();

            if (config.Mapping.DataMap == null)
                config.Mapping.DataMap = new DataMapConfig();

            // 保存 DataMap 配置（非法/超大输入按默认/上限处理）
            // Each section page writes only its own group, so the hidden group's stale values do
            // not overwrite what the other page edited.
            if (_section != "byteorder")
            {
                // Text is parsed and clamped, so an empty box saves 16384.
                config.Mapping.DataMap.CoilsCount =
                    ClampCountText(textBoxCoilsCount.Text);
                config.Mapping.DataMap.DiscreteInputsCount =
                    ClampCountText(textBoxDiscreteCount.Text);
                config.Mapping.DataMap.InputRegistersCount =
                    ClampCountText(textBoxInputRegCount.Text);
                config.Mapping.DataMap.HoldingRegistersCount =
                    ClampCountText(textBoxHoldingRegCount.Text);
            }

            // 保存字节序配置
            if (_section != "datamap" && !string.IsNullOrEmpty(comboBoxByteOrder.Text))
            {
                // Empty combo text leaves the stored ByteOrder unchanged.
                config.Mapping.ByteOrder = comboBoxByteOrder.Text;
            }

            // Shows the stored counts again, so "070000" is saved and shown as 65536; on the
            // byte-order page the counts were not written, so a stored 100000 is shown as is.
            textBoxCoilsCount.Text = config.Mapping.DataMap.CoilsCount.ToString();
            textBoxDiscreteCount.Text =
                config.Mapping.DataMap.DiscreteInputsCount.ToString();
            textBoxInputRegCount.Text =
                config.Mapping.DataMap.InputRegistersCount.ToString();
            textBoxHoldingRegCount.Text =
                config.Mapping.DataMap.HoldingRegistersCount.ToString();
        }

        private void textBoxDigitOnly_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and backspace get through, so a minus sign cannot be typed.
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != (char)8)
            {
                e.Handled = true;
            }
        }

        private void textBoxCount_Leave(object sender, EventArgs e)
        {
            // Shared by all four count boxes; the sender says which one left focus.
            TextBox tb = sender as TextBox;
            if (tb == null)
                return;
            // Example: an empty box becomes "16384", and "70000" becomes "65536".
            tb.Text = ClampCountText(tb.Text).ToString();
        }

        #endregion

        #region Dispose

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// 初始化组件
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UserControlBasic));
            this.labelTitle = new System.Windows.Forms.Label();
            this.groupBoxDataMap = new System.Windows.Forms.GroupBox();
            this.labelCoils = new System.Windows.Forms.Label();
            this.textBoxCoilsCount = new System.Windows.Forms.TextBox();
            this.labelDiscrete = new System.Windows.Forms.Label();
            this.textBoxDiscreteCount = new System.Windows.Forms.TextBox();
            this.labelInputReg = new System.Windows.Forms.Label();
            this.textBoxInputRegCount = new System.Windows.Forms.TextBox();
            this.labelHoldingReg = new System.Windows.Forms.Label();
            this.textBoxHoldingRegCount = new System.Windows.Forms.TextBox();
            this.groupBoxByteOrder = new System.Windows.Forms.GroupBox();
            this.labelByteOrder = new System.Windows.Forms.Label();
            this.comboBoxByteOrder = new System.Windows.Forms.ComboBox();
            this.labelByteOrderHint = new System.Windows.Forms.Label();
            this.groupBoxDataMap.SuspendLayout();
            this.groupBoxByteOrder.SuspendLayout();
            this.SuspendLayout();
            // labelTitle
            this.labelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTitle.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
            this.labelTitle.Location = new System.Drawing.Point(0, 0);
            this.labelTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Padding = new System.Windows.Forms.Padding(7, 0, 0, 0);
            this.labelTitle.Size = new System.Drawing.Size(504, 30);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "映射区配置";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // groupBoxDataMap
            this.groupBoxDataMap.Controls.Add(this.labelCoils);
            this.groupBoxDataMap.Controls.Add(this.textBoxCoilsCount);
            this.groupBoxDataMap.Controls.Add(this.labelDiscrete);
            this.groupBoxDataMap.Controls.Add(this.textBoxDiscreteCount);
            this.groupBoxDataMap.Controls.Add(this.labelInputReg);
            this.groupBoxDataMap.Controls.Add(this.textBoxInputRegCount);
            this.groupBoxDataMap.Controls.Add(this.labelHoldingReg);
            this.groupBoxDataMap.Controls.Add(this.textBoxHoldingRegCount);
            this.groupBoxDataMap.Location = new System.Drawing.Point(13, 34);
            this.groupBoxDataMap.Margin = new System.Windows.Forms.Padding(4);
            this.groupBoxDataMap.Name = "groupBoxDataMap";
            this.groupBoxDataMap.Padding = new System.Windows.Forms.Padding(4);
            this.groupBoxDataMap.Size = new System.Drawing.Size(467, 159);
            this.groupBoxDataMap.TabIndex = 1;
            this.groupBoxDataMap.TabStop = false;
            this.groupBoxDataMap.Text = "数据映射区大小";
            // labelCoils
            this.labelCoils.Location = new System.Drawing.Point(20, 23);
            this.labelCoils.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelCoils.Name = "labelCoils";
            this.labelCoils.Size = new System.Drawing.Size(160, 27);
            this.labelCoils.TabIndex = 0;
            this.labelCoils.Text = "线圈数量(Coils):";
            // textBoxCoilsCount
            this.textBoxCoilsCount.Location = new System.Drawing.Point(193, 20);
            this.textBoxCoilsCount.Margin = new System.Windows.Forms.Padding(4);
            this.textBoxCoilsCount.Name = "textBoxCoilsCount";
            this.textBoxCoilsCount.Size = new System.Drawing.Size(132, 26);
            this.textBoxCoilsCount.TabIndex = 1;
            this.textBoxCoilsCount.Text = "16384";
            this.textBoxCoilsCount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxCoilsCount.Leave += new System.EventHandler(this.textBoxCount_Leave);
            // labelDiscrete
            this.labelDiscrete.Location = new System.Drawing.Point(20, 57);
            this.labelDiscrete.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelDiscrete.Name = "labelDiscrete";
            this.labelDiscrete.Size = new System.Drawing.Size(160, 27);
            this.labelDiscrete.TabIndex = 2;
            this.labelDiscrete.Text = "离散输入数量:";
            // textBoxDiscreteCount
            this.textBoxDiscreteCount.Location = new System.Drawing.Point(193, 54);
            this.textBoxDiscreteCount.Margin = new System.Windows.Forms.Padding(4);
            this.textBoxDiscreteCount.Name = "textBoxDiscreteCount";
            this.textBoxDiscreteCount.Size = new System.Drawing.Size(132, 26);
            this.textBoxDiscreteCount.TabIndex = 3;
            this.textBoxDiscreteCount.Text = "16384";
            this.textBoxDiscreteCount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxDiscreteCount.Leave += new System.EventHandler(this.textBoxCount_Leave);
            // labelInputReg
            this.labelInputReg.Location = new System.Drawing.Point(20, 91);
            this.labelInputReg.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelInputReg.Name = "labelInputReg";
            this.labelInputReg.Size = new System.Drawing.Size(160, 27);
            this.labelInputReg.TabIndex = 4;
            this.labelInputReg.Text = "输入寄存器数量:";
            // textBoxInputRegCount
            this.textBoxInputRegCount.Location = new System.Drawing.Point(193, 88);
            this.textBoxInputRegCount.Margin = new System.Windows.Forms.Padding(4);
            this.textBoxInputRegCount.Name = "textBoxInputRegCount";
            this.textBoxInputRegCount.Size = new System.Drawing.Size(132, 26);
            this.textBoxInputRegCount.TabIndex = 5;
            this.textBoxInputRegCount.Text = "16384";
            this.textBoxInputRegCount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxInputRegCount.Leave += new System.EventHandler(this.textBoxCount_Leave);
            // labelHoldingReg
            this.labelHoldingReg.Location = new System.Drawing.Point(20, 125);
            this.labelHoldingReg.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelHoldingReg.Name = "labelHoldingReg";
            this.labelHoldingReg.Size = new System.Drawing.Size(160, 27);
            this.labelHoldingReg.TabIndex = 6;
            this.labelHoldingReg.Text = "保持寄存器数量:";
            // textBoxHoldingRegCount
            this.textBoxHoldingRegCount.Location = new System.Drawing.Point(193, 122);
            this.textBoxHoldingRegCount.Margin = new System.Windows.Forms.Padding(4);
            this.textBoxHoldingRegCount.Name = "textBoxHoldingRegCount";
            this.textBoxHoldingRegCount.Size = new System.Drawing.Size(132, 26);
            this.textBoxHoldingRegCount.TabIndex = 7;
            this.textBoxHoldingRegCount.Text = "16384";
            this.textBoxHoldingRegCount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxHoldingRegCount.Leave += new System.EventHandler(this.textBoxCount_Leave);
            // groupBoxByteOrder
            this.groupBoxByteOrder.Controls.Add(this.labelByteOrder);
            this.groupBoxByteOrder.Controls.Add(this.comboBoxByteOrder);
            this.groupBoxByteOrder.Controls.Add(this.labelByteOrderHint);
            this.groupBoxByteOrder.Location = new System.Drawing.Point(13, 201);
            this.groupBoxByteOrder.Margin = new System.Windows.Forms.Padding(4);
            this.groupBoxByteOrder.Name = "groupBoxByteOrder";
            this.groupBoxByteOrder.Padding = new System.Windows.Forms.Padding(4);
            this.groupBoxByteOrder.Size = new System.Drawing.Size(467, 245);
            this.groupBoxByteOrder.TabIndex = 2;
            this.groupBoxByteOrder.TabStop = false;
            this.groupBoxByteOrder.Text = "映射区字节序";
            // labelByteOrder
            this.labelByteOrder.Location = new System.Drawing.Point(20, 23);
            this.labelByteOrder.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelByteOrder.Name = "labelByteOrder";
            this.labelByteOrder.Size = new System.Drawing.Size(107, 27);
            this.labelByteOrder.TabIndex = 0;
            this.labelByteOrder.Text = "字节序:";
            // comboBoxByteOrder
            this.comboBoxByteOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxByteOrder.Items.AddRange(new object[] { "None", "ABCD", "DCBA", "BADC", "CDAB" });
            this.comboBoxByteOrder.Location = new System.Drawing.Point(135, 20);
            this.comboBoxByteOrder.Margin = new System.Windows.Forms.Padding(4);
            this.comboBoxByteOrder.Name = "comboBoxByteOrder";
            this.comboBoxByteOrder.Size = new System.Drawing.Size(132, 24);
            this.comboBoxByteOrder.TabIndex = 1;
            // labelByteOrderHint
            this.labelByteOrderHint.ForeColor = System.Drawing.SystemColors.GrayText;
            this.labelByteOrderHint.Location = new System.Drawing.Point(20, 50);
            this.labelByteOrderHint.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelByteOrderHint.Name = "labelByteOrderHint";
            this.labelByteOrderHint.Size = new System.Drawing.Size(433, 183);
            this.labelByteOrderHint.TabIndex = 2;
            this.labelByteOrderHint.Text = resources.GetString("labelByteOrderHint.Text");
            // UserControlBasic
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelTitle);
            this.Controls.Add(this.groupBoxDataMap);
            this.Controls.Add(this.groupBoxByteOrder);
            this.Font = new System.Drawing.Font("宋体", 12F);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UserControlBasic";
            this.Size = new System.Drawing.Size(504, 465);
            this.groupBoxDataMap.ResumeLayout(false);
            this.groupBoxDataMap.PerformLayout();
            this.groupBoxByteOrder.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
