/*
 * Edits one MasterSlaveConfig object in place through a WinForms panel. LoadConfig copies the
 * config into the controls and shows the TCP panel only when isTcp is true. After that, each Leave
 * on a text box and each SelectedIndexChanged on a combo box calls SaveOnLeave, which writes the
 * parsed values back into that same object. Flush lets a caller force that write-back. Write mode
 * is shown with Chinese labels and stored as "on_change", "continuous" or "disabled".
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxsaNor.ModbusGateway.Config;
using IxsaNor.ModbusGateway.Model;

namespace IxsaNor.ModbusGateway.UserControls
{
    public class UserControlMaster : UserControl, IConfigFlush
    {
        private MasterSlaveConfig _master;
        private bool _isTcp;
        /// <summary>
        /// True while LoadConfig runs, because setting a combo box selection fires
        /// SelectedIndexChanged, and that would otherwise write half-loaded values into the config.
        /// </summary>
        private bool _loading;
        private IContainer components;

        public UserControlMaster()
        {
            InitializeComponent();
        }

        /// <summary>加载主/从站参数</summary>
        public void LoadConfig(MasterSlaveConfig master, bool isTcp)
        {
            _loading = true;
            _master = master;
            _isTcp = isTcp;

            textBoxSlaveId.Text = master.SlaveId.ToString();
            // Clearing the selection first keeps an earlier selection from surviving, and the
            // check below falls back to item 0, "None", if no item ends up selected.
            comboBoxByteOrder.SelectedIndex = -1;
            if (!string.IsNullOrEmpty(master.RegisterByteOrder))
                comboBoxByteOrder.Text = master.RegisterByteOrder;
            else
                comboBoxByteOrder.SelectedIndex = -1;
            if (comboBoxByteOrder.SelectedIndex < 0)
                comboBoxByteOrder.SelectedIndex = 0;
            comboBoxWriteMode.Text = WriteModeToDisplay(master.WriteMode);
            textBoxTimeout.Text = master.TimeoutMs.ToString();

            // These defaults fill only the controls; they reach the config when SaveOnLeave runs
            // with _isTcp true.
            textBoxSlaveIp.Text = string.IsNullOrEmpty(master.SlaveIp) ? "192.168.1.100" : master.SlaveIp;
            textBoxSlavePort.Text = (master.SlavePort ?? 502).ToString();
            textBoxCmdInterval.Text = (master.CommandIntervalMs ?? 0).ToString();
            textBoxPollCycle.Text = (master.PollCycleMs ?? 500).ToString();

            labelTitle.Text = _isTcp ? "TCP 主站参数" : "从站参数";
            panelTcpMaster.Visible = _isTcp;

            _loading = false;
        }

        /// <summary>兼容旧调用：仅主站</summary>
        public void LoadConfig(MasterSlaveConfig master)
        {
            LoadConfig(master, false);
        }

        /// <summary>将当前控件内容刷回配置</summary>
        public void Flush()
        {
            SaveOnLeave(null, EventArgs.Empty);
        }

        private void SaveOnLeave(object sender, EventArgs e)
        {
            // Only fields that parse or are non-empty are overwritten. For example, an empty
            // timeout box leaves TimeoutMs at its previous value.
            if (_master == null || _loading) return;
            int v;
            if (int.TryParse(textBoxSlaveId.Text, out v))
                _master.SlaveId = v;
            if (!string.IsNullOrEmpty(comboBoxByteOrder.Text))
                _master.RegisterByteOrder = comboBoxByteOrder.Text;
            if (!string.IsNullOrEmpty(comboBoxWriteMode.Text))
                _master.WriteMode = WriteModeToValue(comboBoxWriteMode.Text);
            if (int.TryParse(textBoxTimeout.Text, out v))
                _master.TimeoutMs = v;

            if (_isTcp)
            {
                // Unlike the numeric fields, the IP is stored trimmed even when it is empty.
                _master.SlaveIp = textBoxSlaveIp.Text.Trim();
                if (int.TryParse(textBoxSlavePort.Text, out v))
                    _master.SlavePort = v;
                if (int.TryParse(textBoxCmdInterval.Text, out v))
                    _master.CommandIntervalMs = v;
                if (int.TryParse(textBoxPollCycle.Text, out v))
                    _master.PollCycleMs = v;
            }
        }

        private void textBoxDigitOnly_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets through only digits and backspace (char 8), so a minus sign cannot be typed
            // into these boxes.
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != (char)8)
                e.Handled = true;
        }

        private static string WriteModeToDisplay(string value)
        {
            // Null or unrecognised values display as the disabled label.
            if (value == "on_change") return "逢变输出";
            if (value == "continuous") return "连续输出";
            return "禁止输出";
        }

        private static string WriteModeToValue(string display)
        {
            if (display == "逢变输出") return "on_change";
            if (display == "连续输出") return "continuous";
            if (display == "禁止输出") return "disabled";
            // Raw stored values are also accepted, and any other text maps to "disabled".
            if (display == "on_change" || display == "continuous" || display == "disabled") return display;
            return "disabled";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides building the layout, wires every editable control to SaveOnLeave and the numeric
        /// boxes to the digit filter.
        /// </summary>
        private void InitializeComponent()
        {
            labelTitle = new Label();
            labelSlaveId = new Label();
            textBoxSlaveId = new TextBox();
            labelByteOrder = new Label();
            comboBoxByteOrder = new ComboBox();
            labelWriteMode = new Label();
            comboBoxWriteMode = new ComboBox();
            labelTimeout = new Label();
            textBoxTimeout = new TextBox();
            panelTcpMaster = new Panel();
            labelSlaveIp = new Label();
            textBoxSlaveIp = new TextBox();
            labelSlavePort = new Label();
            textBoxSlavePort = new TextBox();
            labelCmdInterval = new Label();
            textBoxCmdInterval = new TextBox();
            labelPollCycle = new Label();
            textBoxPollCycle = new TextBox();
            label1 = new Label();
            label2 = new Label();
            panelTcpMaster.SuspendLayout();
            SuspendLayout();
            //
            // labelTitle
            //
            labelTitle.Dock = DockStyle.Top;
            labelTitle.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
            labelTitle.Location = new System.Drawing.Point(0, 0);
            labelTitle.Margin = new Padding(4, 0, 4, 0);
            labelTitle.Name = "labelTitle";
            labelTitle.Padding = new Padding(7, 0, 0, 0);
            labelTitle.Size = new System.Drawing.Size(790, 33);
            labelTitle.TabIndex = 0;
            labelTitle.Text = "主站参数";
            labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // labelSlaveId
            //
            labelSlaveId.Location = new System.Drawing.Point(13, 40);
            labelSlaveId.Margin = new Padding(4, 0, 4, 0);
            labelSlaveId.Name = "labelSlaveId";
            labelSlaveId.Size = new System.Drawing.Size(107, 27);
            labelSlaveId.TabIndex = 1;
            labelSlaveId.Text = "从站号:";
            //
            // textBoxSlaveId
            //
            textBoxSlaveId.Location = new System.Drawing.Point(142, 37);
            textBoxSlaveId.Margin = new Padding(4, 4, 4, 4);
            textBoxSlaveId.Name = "textBoxSlaveId";
            textBoxSlaveId.Size = new System.Drawing.Size(199, 26);
            textBoxSlaveId.TabIndex = 2;
            textBoxSlaveId.Text = "1";
            textBoxSlaveId.KeyPress += new KeyPressEventHandler(textBoxDigitOnly_KeyPress);
            textBoxSlaveId.Leave += new EventHandler(SaveOnLeave);
            //
            // labelByteOrder
            //
            labelByteOrder.Location = new System.Drawing.Point(13, 74);
            labelByteOrder.Margin = new Padding(4, 0, 4, 0);
            labelByteOrder.Name = "labelByteOrder";
            labelByteOrder.Size = new System.Drawing.Size(107, 27);
            labelByteOrder.TabIndex = 3;
            labelByteOrder.Text = "字节序:";
            //
            // comboBoxByteOrder
            //
            comboBoxByteOrder.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxByteOrder.Items.AddRange(new object[] { "None", "ABCD", "DCBA", "BADC", "CDAB" });
            comboBoxByteOrder.Location = new System.Drawing.Point(142, 71);
            comboBoxByteOrder.Margin = new Padding(4, 4, 4, 4);
            comboBoxByteOrder.Name = "comboBoxByteOrder";
            comboBoxByteOrder.Size = new System.Drawing.Size(199, 24);
            comboBoxByteOrder.TabIndex = 4;
            comboBoxByteOrder.SelectedIndexChanged += new EventHandler(SaveOnLeave);
            //
            // labelWriteMode
            //
            labelWriteMode.Location = new System.Drawing.Point(13, 107);
            labelWriteMode.Margin = new Padding(4, 0, 4, 0);
            labelWriteMode.Name = "labelWriteMode";
            labelWriteMode.Size = new System.Drawing.Size(107, 27);
            labelWriteMode.TabIndex = 5;
            labelWriteMode.Text = "写模式:";
            //
            // comboBoxWriteMode
            //
            comboBoxWriteMode.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxWriteMode.Items.AddRange(new object[] { "禁止输出", "逢变输出", "连续输出" });
            comboBoxWriteMode.Location = new System.Drawing.Point(142, 103);
            comboBoxWriteMode.Margin = new Padding(4, 4, 4, 4);
            comboBoxWriteMode.Name = "comboBoxWriteMode";
            comboBoxWriteMode.Size = new System.Drawing.Size(199, 24);
            comboBoxWriteMode.TabIndex = 6;
            comboBoxWriteMode.SelectedIndexChanged += new EventHandler(SaveOnLeave);
            //
            // labelTimeout
            //
            labelTimeout.Location = new System.Drawing.Point(13, 138);
            labelTimeout.Margin = new Padding(4, 0, 4, 0);
            labelTimeout.Name = "labelTimeout";
            labelTimeout.Size = new System.Drawing.Size(107, 27);
            labelTimeout.TabIndex = 7;
            labelTimeout.Text = "超时(ms):";
            //
            // textBoxTimeout
            //
            textBoxTimeout.Location = new System.Drawing.Point(142, 135);
            textBoxTimeout.Margin = new Padding(4, 4, 4, 4);
            textBoxTimeout.Name = "textBoxTimeout";
            textBoxTimeout.Size = new System.Drawing.Size(199, 26);
            textBoxTimeout.TabIndex = 8;
            textBoxTimeout.Text = "1000";
            textBoxTimeout.KeyPress += new KeyPressEventHandler(textBoxDigitOnly_KeyPress);
            textBoxTimeout.Leave += new EventHandler(SaveOnLeave);
            //
            // panelTcpMaster
            //
            panelTcpMaster.Controls.Add(labelSlaveIp);
            panelTcpMaster.Controls.Add(textBoxSlaveIp);
            panelTcpMaster.Controls.Add(labelSlavePort);
            panelTcpMaster.Controls.Add(textBoxSlavePort);
            panelTcpMaster.Controls.Add(labelCmdInterval);
            panelTcpMaster.Controls.Add(textBoxCmdInterval);
            panelTcpMaster.Controls.Add(labelPollCycle);
            panelTcpMaster.Controls.Add(textBoxPollCycle);
            panelTcpMaster.Location = new System.Drawing.Point(4, 169);
            panelTcpMaster.Margin = new Padding(4, 4, 4, 4);
            panelTcpMaster.Name = "panelTcpMaster";
            panelTcpMaster.Size = new System.Drawing.Size(400, 151);
            panelTcpMaster.TabIndex = 9;
            panelTcpMaster.Visible = false;
            //
            // labelSlaveIp
            //
            labelSlaveIp.Location = new System.Drawing.Point(13, 13);
            labelSlaveIp.Margin = new Padding(4, 0, 4, 0);
            labelSlaveIp.Name = "labelSlaveIp";
            labelSlaveIp.Size = new System.Drawing.Size(107, 27);
            labelSlaveIp.TabIndex = 0;
            labelSlaveIp.Text = "从站IP:";
            //
            // textBoxSlaveIp
            //
            textBoxSlaveIp.Location = new System.Drawing.Point(138, 9);
            textBoxSlaveIp.Margin = new Padding(4, 4, 4, 4);
            textBoxSlaveIp.Name = "textBoxSlaveIp";
            textBoxSlaveIp.Size = new System.Drawing.Size(199, 26);
            textBoxSlaveIp.TabIndex = 1;
            textBoxSlaveIp.Text = "192.168.1.100";
            textBoxSlaveIp.Leave += new EventHandler(SaveOnLeave);
            //
            // labelSlavePort
            //
            labelSlavePort.Location = new System.Drawing.Point(13, 46);
            labelSlavePort.Margin = new Padding(4, 0, 4, 0);
            labelSlavePort.Name = "labelSlavePort";
            labelSlavePort.Size = new System.Drawing.Size(107, 27);
            labelSlavePort.TabIndex = 2;
            labelSlavePort.Text = "从站端口:";
            //
            // textBoxSlavePort
            //
            textBoxSlavePort.Location = new System.Drawing.Point(138, 43);
            textBoxSlavePort.Margin = new Padding(4, 4, 4, 4);
            textBoxSlavePort.Name = "textBoxSlavePort";
            textBoxSlavePort.Size = new System.Drawing.Size(199, 26);
            textBoxSlavePort.TabIndex = 3;
            textBoxSlavePort.Text = "502";
            textBoxSlavePort.KeyPress += new KeyPressEventHandler(textBoxDigitOnly_KeyPress);
            textBoxSlavePort.Leave += new EventHandler(SaveOnLeave);
            //
            // labelCmdInterval
            //
            labelCmdInterval.Location = new System.Drawing.Point(13, 80);
            labelCmdInterval.Margin = new Padding(4, 0, 4, 0);
            labelCmdInterval.Name = "labelCmdInterval";
            labelCmdInterval.Size = new System.Drawing.Size(120, 27);
            labelCmdInterval.TabIndex = 4;
            labelCmdInterval.Text = "命令间隔(ms):";
            //
            // textBoxCmdInterval
            //
            textBoxCmdInterval.Location = new System.Drawing.Point(138, 77);
            textBoxCmdInterval.Margin = new Padding(4, 4, 4, 4);
            textBoxCmdInterval.Name = "textBoxCmdInterval";
            textBoxCmdInterval.Size = new System.Drawing.Size(199, 26);
            textBoxCmdInterval.TabIndex = 5;
            textBoxCmdInterval.Text = "0";
            textBoxCmdInterval.KeyPress += new KeyPressEventHandler(textBoxDigitOnly_KeyPress);
            textBoxCmdInterval.Leave += new EventHandler(SaveOnLeave);
            //
            // labelPollCycle
            //
            labelPollCycle.Location = new System.Drawing.Point(13, 114);
            labelPollCycle.Margin = new Padding(4, 0, 4, 0);
            labelPollCycle.Name = "labelPollCycle";
            labelPollCycle.Size = new System.Drawing.Size(120, 27);
            labelPollCycle.TabIndex = 6;
            labelPollCycle.Text = "轮询周期(ms):";
            //
            // textBoxPollCycle
            //
            textBoxPollCycle.Location = new System.Drawing.Point(138, 111);
            textBoxPollCycle.Margin = new Padding(4, 4, 4, 4);
            textBoxPollCycle.Name = "textBoxPollCycle";
            textBoxPollCycle.Size = new System.Drawing.Size(199, 26);
            textBoxPollCycle.TabIndex = 7;
            textBoxPollCycle.Text = "500";
            textBoxPollCycle.KeyPress += new KeyPressEventHandler(textBoxDigitOnly_KeyPress);
            textBoxPollCycle.Leave += new EventHandler(SaveOnLeave);
            //
            // label1
            //
            label1.ForeColor = System.Drawing.SystemColors.GrayText;
            label1.Location = new System.Drawing.Point(349, 107);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(216, 31);
            label1.TabIndex = 10;
            label1.Text = "禁止输出时不执行写指令";
            //
            // label2
            //
            label2.ForeColor = System.Drawing.SystemColors.GrayText;
            label2.Location = new System.Drawing.Point(349, 74);
            label2.Margin = new Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(456, 31);
            label2.TabIndex = 11;
            label2.Text = "选择字节序后，映射配置中也需要设置字节序，否则不做转换";
            //
            // UserControlMaster
            //
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(labelTitle);
            Controls.Add(labelSlaveId);
            Controls.Add(textBoxSlaveId);
            Controls.Add(labelByteOrder);
            Controls.Add(comboBoxByteOrder);
            Controls.Add(labelWriteMode);
            Controls.Add(comboBoxWriteMode);
            Controls.Add(labelTimeout);
            Controls.Add(textBoxTimeout);
            Controls.Add(panelTcpMaster);
            Font = new System.Drawing.Font("宋体", 12F);
            Margin = new Padding(4, 4, 4, 4);
            Name = "UserControlMaster";
            Size = new System.Drawing.Size(790, 333);
            panelTcpMaster.ResumeLayout(false);
            panelTcpMaster.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }

        private Label labelTitle;
        private Label labelSlaveId;
        private TextBox textBoxSlaveId;
        private Label labelByteOrder;
        private ComboBox comboBoxByteOrder;
        private Label labelWriteMode;
        private ComboBox comboBoxWriteMode;
        private Label labelTimeout;
        private TextBox textBoxTimeout;
        private Panel panelTcpMaster;
        private Label labelSlaveIp;
        private TextBox textBoxSlaveIp;
        private Label labelSlavePort;
        private TextBox textBoxSlavePort;
        private Label labelCmdInterval;
        private TextBox textBoxCmdInterval;
        private Label labelPollCycle;
        private TextBox textBoxPollCycle;
        private Label label1;
        private Label label2;
    }
}
