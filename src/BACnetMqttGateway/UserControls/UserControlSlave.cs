/*
 * Edits one Modbus slave's settings (name, slave address, byte order and four register counts) and
 * shows one tag list per register kind in tabs. LoadConfig fills the boxes from a SlaveConfig
 * while _loading is set, then builds the tag lists. Edits are written back to that same
 * SlaveConfig when a box loses focus or the byte order changes; Flush does the same write and then
 * flushes each tag list. LoadConfig must run first, because SaveOnLeave does nothing while _slave
 * is null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxsaNor.BACnetMqttGateway.Config;
using IxsaNor.BACnetMqttGateway.Model;

namespace IxsaNor.BACnetMqttGateway.UserControls
{
    public class UserControlSlave : UserControl, IConfigFlush
    {
        private SlaveConfig _slave;
        /// <summary>
        /// Blocks SaveOnLeave while LoadConfig fills the controls, because setting SelectedIndex on
        /// the byte order box raises SelectedIndexChanged, which would otherwise write half-loaded
        /// values back to the slave.
        /// </summary>
        private bool _loading;
        private IContainer components;
        private Label labelTitle;
        private TableLayoutPanel tableParams;
        private Label labelName;
        private TextBox textBoxName;
        private Label labelSlaveAddress;
        private TextBox textBoxSlaveAddress;
        private Label labelByteOrder;
        private ComboBox comboBoxByteOrder;
        private Label labelCoils;
        private TextBox textBoxCoils;
        private Label labelDiscrete;
        private TextBox textBoxDiscrete;
        private Label labelInput;
        private TextBox textBoxInput;
        private Label labelHolding;
        private TextBox textBoxHolding;
        private Label labelHint;
        private TabControl tabRegister;
        private TabPage tabPageCoils;
        private TabPage tabPageDiscrete;
        private TabPage tabPageInput;
        private TabPage tabPageHolding;
        /// <summary>
        /// Holds the four tag lists in coils, discrete inputs, input registers, holding registers
        /// order; it is rebuilt on each LoadConfig and read by the duplicate check and by Flush.
        /// </summary>
        private readonly List<UserControlTagList> _tagLists = new List<UserControlTagList>();

        public UserControlSlave()
        {
            InitializeComponent();
        }

        /// <summary>显示从站参数 + Modbus 标签</summary>
        public void LoadConfig(SlaveConfig slave, string title, string autoName, GatewayConfig config)
        {
            _loading = true;
            _slave = slave;
            labelTitle.Text = title;
            // An empty stored name shows autoName, which reaches the slave only once SaveOnLeave
            // runs.
            textBoxName.Text = string.IsNullOrEmpty(slave.Name) ? autoName : slave.Name;
            textBoxSlaveAddress.Text = slave.SlaveAddress.ToString();
            comboBoxByteOrder.SelectedIndex = ByteOrders.IndexOf(slave.RegisterByteOrder);
            // A slave without Registers is given an empty set of its own, so the counts show their
            // defaults and the tags added in the register tabs are kept on the slave.
            if (slave.Registers == null)
                slave.Registers = new RegisterSetConfig();
            textBoxCoils.Text = countText(slave.Registers.Coils);
            textBoxDiscrete.Text = countText(slave.Registers.DiscreteInputs);
            textBoxInput.Text = countText(slave.Registers.InputRegisters);
            textBoxHolding.Text = countText(slave.Registers.HoldingRegisters);
            setupTagTabs(slave.Registers, config);
            _loading = false;
        }

        // count：缺省 16384，上限 65536，是地址空间大小而非标签个数
        private static string countText(RegisterSectionConfig section)
        {
            // A null section or a null Count shows 16384; a Count of 100 shows "100". The value is
            // shown as stored, without the 65536 clamp.
            return (section != null && section.Count != null ? section.Count.Value : 16384).ToString();
        }

        private void setupTagTabs(RegisterSetConfig registers, GatewayConfig config)
        {
            _tagLists.Clear();
            addTagList(tabPageCoils, registers.Coils, "coils", config);
            addTagList(tabPageDiscrete, registers.DiscreteInputs, "discrete_inputs", config);
            addTagList(tabPageInput, registers.InputRegisters, "input_registers", config);
            addTagList(tabPageHolding, registers.HoldingRegisters, "holding_registers", config);
        }

        private void addTagList(TabPage page, RegisterSectionConfig section, string regType, GatewayConfig config)
        {
            // Clears the page first so that a second LoadConfig replaces the tab's tag list
            // instead of stacking another one on it.
            page.Controls.Clear();
            UserControlTagList list = new UserControlTagList();
            list.Dock = DockStyle.Fill;
            list.LoadConfig(section, regType, TagTypes.DisplayName(regType) + "标签",
                UserControlMaster.TagHint(regType, true), config, true, false);
            // Every list gets the same checker, so a name is tested against all sections of this
            // slave.
            list.DuplicateChecker = checkDuplicateName;
            page.Controls.Add(list);
            _tagLists.Add(list);
        }

        // 同站名下各分区标签名不得重复
        private string checkDuplicateName(UserControlTagList self, string name)
        {
            foreach (UserControlTagList item in _tagLists)
            {
                // Skipping the asking list means a name is compared only with the other three
                // sections. The message names the section that holds the clash, and null means no
                // clash.
                if (!ReferenceEquals(item, self) && item.HasName(name))
                    return "「" + item.SectionTitle + "」中的标签重名";
            }
            return null;
        }

        /// <summary>点击保存前落定所有可编辑区</summary>
        public void Flush()
        {
            // The sender and arguments are not read by SaveOnLeave, so a direct call does the same
            // write as a focus change.
            SaveOnLeave(null, EventArgs.Empty);
            foreach (UserControlTagList list in _tagLists)
                list.Flush();
        }

        private void SaveOnLeave(object sender, EventArgs e)
        {
            if (_slave == null || _loading) return;
            _slave.Name = textBoxName.Text.Trim();
            int slaveAddress;
            // Blank or unparsable text, such as a number too large for int, keeps the previous
            // SlaveAddress.
            if (int.TryParse(textBoxSlaveAddress.Text, out slaveAddress))
                _slave.SlaveAddress = slaveAddress;
            _slave.RegisterByteOrder = ByteOrders.Normalize(comboBoxByteOrder.Text);
            // 先把文本框里超过上限的数量夹回 65536，免得数值上限悄悄和显示不一致
            clampCountBox(textBoxCoils);
            clampCountBox(textBoxDiscrete);
            clampCountBox(textBoxInput);
            clampCountBox(textBoxHolding);
            if (_slave.Registers == null)
                _slave.Registers = new RegisterSetConfig();
            setCount(_slave.Registers.Coils, textBoxCoils.Text);
            setCount(_slave.Registers.DiscreteInputs, textBoxDiscrete.Text);
            setCount(_slave.Registers.InputRegisters, textBoxInput.Text);
            setCount(_slave.Registers.HoldingRegisters, textBoxHolding.Text);
        }

        // 输入数量：上限 65536，超过即自动记为上限
        private static void clampCountBox(TextBox box)
        {
            int value;
            if (int.TryParse(box.Text.Trim(), out value) && value > 65536)
                box.Text = 65536.ToString();
        }

        private static void setCount(RegisterSectionConfig section, string text)
        {
            // A null section drops the box's value, and no Count is stored for it.
            if (section == null) return;
            int value;
            // "300" stores 300 and "70000" stores 65536. Empty or negative text keeps the existing
            // Count, or sets 16384 when there is none.
            if (int.TryParse(text, out value) && value >= 0)
            {
                if (value > 65536) value = 65536;
                section.Count = value;
            }
            else if (section.Count == null)
            {
                section.Count = 16384;
            }
        }

        // 数量框只收数字
        private void textBoxDigitOnly_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Backspace is let through so digits can still be deleted; every other non-digit
            // character typed is discarded.
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != (char)Keys.Back)
                e.Handled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Leave on every text box and SelectedIndexChanged on the byte order box call SaveOnLeave.
        /// The address box and the four count boxes also get the digit-only key filter.
        /// </summary>
        private void InitializeComponent()
        {
            labelTitle = new Label();
            tableParams = new TableLayoutPanel();
            labelName = new Label();
            textBoxName = new TextBox();
            labelSlaveAddress = new Label();
            textBoxSlaveAddress = new TextBox();
            labelByteOrder = new Label();
            comboBoxByteOrder = new ComboBox();
            labelCoils = new Label();
            textBoxCoils = new TextBox();
            labelDiscrete = new Label();
            textBoxDiscrete = new TextBox();
            labelInput = new Label();
            textBoxInput = new TextBox();
            labelHolding = new Label();
            textBoxHolding = new TextBox();
            labelHint = new Label();
            tabRegister = new TabControl();
            tabPageCoils = new TabPage();
            tabPageDiscrete = new TabPage();
            tabPageInput = new TabPage();
            tabPageHolding = new TabPage();
            tableParams.SuspendLayout();
            tabRegister.SuspendLayout();
            SuspendLayout();
            //
            // labelTitle
            //
            labelTitle.Dock = DockStyle.Top;
            labelTitle.Font = new Font("宋体", 12f, FontStyle.Bold);
            labelTitle.Location = new Point(0, 0);
            labelTitle.Name = "labelTitle";
            labelTitle.Padding = new Padding(7, 0, 0, 0);
            labelTitle.Size = new Size(1061, 33);
            labelTitle.TabIndex = 0;
            labelTitle.Text = "从站参数";
            labelTitle.TextAlign = ContentAlignment.MiddleLeft;
            //
            // tableParams
            //
            tableParams.AutoSize = true;
            tableParams.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableParams.ColumnCount = 7;
            tableParams.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 135f));
            tableParams.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 180f));
            tableParams.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 135f));
            tableParams.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 155f));
            tableParams.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 135f));
            tableParams.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 155f));
            tableParams.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tableParams.Controls.Add(labelName, 0, 0);
            tableParams.Controls.Add(textBoxName, 1, 0);
            tableParams.Controls.Add(labelSlaveAddress, 2, 0);
            tableParams.Controls.Add(textBoxSlaveAddress, 3, 0);
            tableParams.Controls.Add(labelByteOrder, 4, 0);
            tableParams.Controls.Add(comboBoxByteOrder, 5, 0);
            tableParams.Controls.Add(labelCoils, 0, 1);
            tableParams.Controls.Add(textBoxCoils, 1, 1);
            tableParams.Controls.Add(labelDiscrete, 2, 1);
            tableParams.Controls.Add(textBoxDiscrete, 3, 1);
            tableParams.Controls.Add(labelInput, 4, 1);
            tableParams.Controls.Add(textBoxInput, 5, 1);
            tableParams.Controls.Add(labelHolding, 0, 2);
            tableParams.Controls.Add(textBoxHolding, 1, 2);
            tableParams.Dock = DockStyle.Top;
            tableParams.Location = new Point(0, 33);
            tableParams.Name = "tableParams";
            tableParams.Padding = new Padding(6, 4, 6, 4);
            tableParams.RowCount = 3;
            tableParams.RowStyles.Add(new RowStyle(SizeType.Absolute, 34f));
            tableParams.RowStyles.Add(new RowStyle(SizeType.Absolute, 34f));
            tableParams.RowStyles.Add(new RowStyle(SizeType.Absolute, 34f));
            tableParams.Size = new Size(1061, 110);
            tableParams.TabIndex = 1;
            //
            // labelName
            //
            labelName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelName.Location = new Point(9, 9);
            labelName.Name = "labelName";
            labelName.Size = new Size(129, 24);
            labelName.TabIndex = 0;
            labelName.Text = "通道名:";
            labelName.TextAlign = ContentAlignment.MiddleLeft;
            //
            // textBoxName
            //
            textBoxName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxName.Location = new Point(144, 8);
            textBoxName.Name = "textBoxName";
            textBoxName.Size = new Size(174, 26);
            textBoxName.TabIndex = 1;
            textBoxName.Leave += SaveOnLeave;
            //
            // labelSlaveAddress
            //
            labelSlaveAddress.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelSlaveAddress.Location = new Point(324, 9);
            labelSlaveAddress.Name = "labelSlaveAddress";
            labelSlaveAddress.Size = new Size(129, 24);
            labelSlaveAddress.TabIndex = 2;
            labelSlaveAddress.Text = "本从站地址:";
            labelSlaveAddress.TextAlign = ContentAlignment.MiddleLeft;
            //
            // textBoxSlaveAddress
            //
            textBoxSlaveAddress.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxSlaveAddress.Location = new Point(459, 8);
            textBoxSlaveAddress.Name = "textBoxSlaveAddress";
            textBoxSlaveAddress.Size = new Size(149, 26);
            textBoxSlaveAddress.TabIndex = 3;
            textBoxSlaveAddress.KeyPress += textBoxDigitOnly_KeyPress;
            textBoxSlaveAddress.Leave += SaveOnLeave;
            //
            // labelByteOrder
            //
            labelByteOrder.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelByteOrder.Location = new Point(614, 9);
            labelByteOrder.Name = "labelByteOrder";
            labelByteOrder.Size = new Size(129, 24);
            labelByteOrder.TabIndex = 4;
            labelByteOrder.Text = "线路字节序:";
            labelByteOrder.TextAlign = ContentAlignment.MiddleLeft;
            //
            // comboBoxByteOrder
            //
            comboBoxByteOrder.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            comboBoxByteOrder.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxByteOrder.Items.AddRange(new object[] { "ABCD", "DCBA", "BADC", "CDAB" });
            comboBoxByteOrder.Location = new Point(749, 11);
            comboBoxByteOrder.Name = "comboBoxByteOrder";
            comboBoxByteOrder.Size = new Size(149, 24);
            comboBoxByteOrder.TabIndex = 5;
            comboBoxByteOrder.SelectedIndexChanged += SaveOnLeave;
            //
            // labelCoils
            //
            labelCoils.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelCoils.Location = new Point(9, 43);
            labelCoils.Name = "labelCoils";
            labelCoils.Size = new Size(129, 24);
            labelCoils.TabIndex = 6;
            labelCoils.Text = "线圈数量:";
            labelCoils.TextAlign = ContentAlignment.MiddleLeft;
            //
            // textBoxCoils
            //
            textBoxCoils.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxCoils.Location = new Point(144, 42);
            textBoxCoils.Name = "textBoxCoils";
            textBoxCoils.Size = new Size(174, 26);
            textBoxCoils.TabIndex = 7;
            textBoxCoils.KeyPress += textBoxDigitOnly_KeyPress;
            textBoxCoils.Leave += SaveOnLeave;
            //
            // labelDiscrete
            //
            labelDiscrete.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelDiscrete.Location = new Point(324, 43);
            labelDiscrete.Name = "labelDiscrete";
            labelDiscrete.Size = new Size(129, 24);
            labelDiscrete.TabIndex = 8;
            labelDiscrete.Text = "离散输入数量:";
            labelDiscrete.TextAlign = ContentAlignment.MiddleLeft;
            //
            // textBoxDiscrete
            //
            textBoxDiscrete.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxDiscrete.Location = new Point(459, 42);
            textBoxDiscrete.Name = "textBoxDiscrete";
            textBoxDiscrete.Size = new Size(149, 26);
            textBoxDiscrete.TabIndex = 9;
            textBoxDiscrete.KeyPress += textBoxDigitOnly_KeyPress;
            textBoxDiscrete.Leave += SaveOnLeave;
            //
            // labelInput
            //
            labelInput.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelInput.Location = new Point(614, 43);
            labelInput.Name = "labelInput";
            labelInput.Size = new Size(129, 24);
            labelInput.TabIndex = 10;
            labelInput.Text = "输入寄存器数量:";
            labelInput.TextAlign = ContentAlignment.MiddleLeft;
            //
            // textBoxInput
            //
            textBoxInput.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxInput.Location = new Point(749, 42);
            textBoxInput.Name = "textBoxInput";
            textBoxInput.Size = new Size(149, 26);
            textBoxInput.TabIndex = 11;
            textBoxInput.KeyPress += textBoxDigitOnly_KeyPress;
            textBoxInput.Leave += SaveOnLeave;
            //
            // labelHolding
            //
            labelHolding.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelHolding.Location = new Point(9, 77);
            labelHolding.Name = "labelHolding";
            labelHolding.Size = new Size(129, 24);
            labelHolding.TabIndex = 12;
            labelHolding.Text = "保持寄存器数量:";
            labelHolding.TextAlign = ContentAlignment.MiddleLeft;
            //
            // textBoxHolding
            //
            textBoxHolding.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxHolding.Location = new Point(144, 76);
            textBoxHolding.Name = "textBoxHolding";
            textBoxHolding.Size = new Size(174, 26);
            textBoxHolding.TabIndex = 13;
            textBoxHolding.KeyPress += textBoxDigitOnly_KeyPress;
            textBoxHolding.Leave += SaveOnLeave;
            //
            // labelHint
            //
            labelHint.Dock = DockStyle.Top;
            labelHint.ForeColor = SystemColors.GrayText;
            labelHint.Location = new Point(0, 143);
            labelHint.Name = "labelHint";
            labelHint.Padding = new Padding(9, 2, 6, 2);
            labelHint.Size = new Size(1061, 24);
            labelHint.TabIndex = 2;
            labelHint.Text = "count = 地址空间大小（缺省 16384，上限 65536，超出自动修正）：范围内无标签回 0，超范围异常 02；标签地址+宽度必须 ≤ count。字节序默认 DCBA（设备端小端）。";
            //
            // tabRegister
            //
            tabRegister.Controls.Add(tabPageCoils);
            tabRegister.Controls.Add(tabPageDiscrete);
            tabRegister.Controls.Add(tabPageInput);
            tabRegister.Controls.Add(tabPageHolding);
            tabRegister.Dock = DockStyle.Fill;
            tabRegister.Location = new Point(0, 167);
            tabRegister.Name = "tabRegister";
            tabRegister.SelectedIndex = 0;
            tabRegister.Size = new Size(1061, 393);
            tabRegister.TabIndex = 3;
            //
            // tabPageCoils
            //
            tabPageCoils.Location = new Point(4, 26);
            tabPageCoils.Name = "tabPageCoils";
            tabPageCoils.Padding = new Padding(2);
            tabPageCoils.Size = new Size(1053, 363);
            tabPageCoils.TabIndex = 0;
            tabPageCoils.Text = "线圈";
            tabPageCoils.UseVisualStyleBackColor = true;
            //
            // tabPageDiscrete
            //
            tabPageDiscrete.Location = new Point(4, 26);
            tabPageDiscrete.Name = "tabPageDiscrete";
            tabPageDiscrete.Padding = new Padding(2);
            tabPageDiscrete.Size = new Size(1053, 363);
            tabPageDiscrete.TabIndex = 1;
            tabPageDiscrete.Text = "离散输入";
            tabPageDiscrete.UseVisualStyleBackColor = true;
            //
            // tabPageInput
            //
            tabPageInput.Location = new Point(4, 26);
            tabPageInput.Name = "tabPageInput";
            tabPageInput.Padding = new Padding(2);
            tabPageInput.Size = new Size(1053, 363);
            tabPageInput.TabIndex = 2;
            tabPageInput.Text = "输入寄存器";
            tabPageInput.UseVisualStyleBackColor = true;
            //
            // tabPageHolding
            //
            tabPageHolding.Location = new Point(4, 26);
            tabPageHolding.Name = "tabPageHolding";
            tabPageHolding.Padding = new Padding(2);
            tabPageHolding.Size = new Size(1053, 363);
            tabPageHolding.TabIndex = 3;
            tabPageHolding.Text = "保持寄存器";
            tabPageHolding.UseVisualStyleBackColor = true;
            //
            // UserControlSlave
            //
            AutoScaleDimensions = new SizeF(8f, 16f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tabRegister);
            Controls.Add(labelHint);
            Controls.Add(tableParams);
            Controls.Add(labelTitle);
            Font = new Font("宋体", 12f);
            Name = "UserControlSlave";
            Size = new Size(1061, 560);
            tableParams.ResumeLayout(false);
            tableParams.PerformLayout();
            tabRegister.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
