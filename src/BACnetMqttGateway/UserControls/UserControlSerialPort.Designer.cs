namespace IxsaNor.BACnetMqttGateway.UserControls
{
    partial class UserControlSerialPort
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelTitle = new System.Windows.Forms.Label();
            this.tableParams = new System.Windows.Forms.TableLayoutPanel();
            this.labelMode = new System.Windows.Forms.Label();
            this.comboBoxMode = new System.Windows.Forms.ComboBox();
            this.labelPort = new System.Windows.Forms.Label();
            this.textBoxPort = new System.Windows.Forms.TextBox();
            this.labelBaudrate = new System.Windows.Forms.Label();
            this.comboBoxBaudrate = new System.Windows.Forms.ComboBox();
            this.labelDatabits = new System.Windows.Forms.Label();
            this.comboBoxDatabits = new System.Windows.Forms.ComboBox();
            this.labelStopbits = new System.Windows.Forms.Label();
            this.comboBoxStopbits = new System.Windows.Forms.ComboBox();
            this.labelParity = new System.Windows.Forms.Label();
            this.comboBoxParity = new System.Windows.Forms.ComboBox();
            this.labelCmdInterval = new System.Windows.Forms.Label();
            this.textBoxCmdInterval = new System.Windows.Forms.TextBox();
            this.labelPollCycle = new System.Windows.Forms.Label();
            this.textBoxPollCycle = new System.Windows.Forms.TextBox();
            this.labelTimeout = new System.Windows.Forms.Label();
            this.textBoxTimeout = new System.Windows.Forms.TextBox();
            this.labelWriteRetry = new System.Windows.Forms.Label();
            this.textBoxWriteRetry = new System.Windows.Forms.TextBox();
            this.labelHint = new System.Windows.Forms.Label();
            this.tableParams.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTitle.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
            this.labelTitle.Location = new System.Drawing.Point(0, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Padding = new System.Windows.Forms.Padding(7, 0, 0, 0);
            this.labelTitle.Size = new System.Drawing.Size(790, 33);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "串口参数";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tableParams
            // 
            this.tableParams.AutoSize = true;
            this.tableParams.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableParams.ColumnCount = 5;
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 240F));
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 240F));
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableParams.Controls.Add(this.labelMode, 0, 0);
            this.tableParams.Controls.Add(this.comboBoxMode, 1, 0);
            this.tableParams.Controls.Add(this.labelPort, 2, 0);
            this.tableParams.Controls.Add(this.textBoxPort, 3, 0);
            this.tableParams.Controls.Add(this.labelBaudrate, 0, 1);
            this.tableParams.Controls.Add(this.comboBoxBaudrate, 1, 1);
            this.tableParams.Controls.Add(this.labelDatabits, 2, 1);
            this.tableParams.Controls.Add(this.comboBoxDatabits, 3, 1);
            this.tableParams.Controls.Add(this.labelStopbits, 0, 2);
            this.tableParams.Controls.Add(this.comboBoxStopbits, 1, 2);
            this.tableParams.Controls.Add(this.labelParity, 2, 2);
            this.tableParams.Controls.Add(this.comboBoxParity, 3, 2);
            this.tableParams.Controls.Add(this.labelCmdInterval, 0, 3);
            this.tableParams.Controls.Add(this.textBoxCmdInterval, 1, 3);
            this.tableParams.Controls.Add(this.labelPollCycle, 2, 3);
            this.tableParams.Controls.Add(this.textBoxPollCycle, 3, 3);
            this.tableParams.Controls.Add(this.labelTimeout, 0, 4);
            this.tableParams.Controls.Add(this.textBoxTimeout, 1, 4);
            this.tableParams.Controls.Add(this.labelWriteRetry, 2, 4);
            this.tableParams.Controls.Add(this.textBoxWriteRetry, 3, 4);
            this.tableParams.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableParams.Location = new System.Drawing.Point(0, 33);
            this.tableParams.Name = "tableParams";
            this.tableParams.Padding = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.tableParams.RowCount = 5;
            this.tableParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableParams.Size = new System.Drawing.Size(790, 178);
            this.tableParams.TabIndex = 1;
            // 
            // labelMode
            // 
            this.labelMode.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelMode.Location = new System.Drawing.Point(9, 9);
            this.labelMode.Name = "labelMode";
            this.labelMode.Size = new System.Drawing.Size(114, 24);
            this.labelMode.TabIndex = 0;
            this.labelMode.Text = "工作模式:";
            this.labelMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxMode
            // 
            this.comboBoxMode.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.comboBoxMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMode.Items.AddRange(new object[] { "未设置", "RTU主站", "RTU从站", "ASCII主站", "ASCII从站" });
            this.comboBoxMode.Location = new System.Drawing.Point(129, 11);
            this.comboBoxMode.Name = "comboBoxMode";
            this.comboBoxMode.Size = new System.Drawing.Size(234, 24);
            this.comboBoxMode.TabIndex = 1;
            this.comboBoxMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxMode_SelectedIndexChanged);
            // 
            // labelPort
            // 
            this.labelPort.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelPort.Location = new System.Drawing.Point(369, 9);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(114, 24);
            this.labelPort.TabIndex = 2;
            this.labelPort.Text = "端口:";
            this.labelPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxPort
            // 
            this.textBoxPort.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxPort.Location = new System.Drawing.Point(489, 8);
            this.textBoxPort.Name = "textBoxPort";
            this.textBoxPort.ReadOnly = true;
            this.textBoxPort.Size = new System.Drawing.Size(234, 26);
            this.textBoxPort.TabIndex = 3;
            // 
            // labelBaudrate
            // 
            this.labelBaudrate.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelBaudrate.Location = new System.Drawing.Point(9, 43);
            this.labelBaudrate.Name = "labelBaudrate";
            this.labelBaudrate.Size = new System.Drawing.Size(114, 24);
            this.labelBaudrate.TabIndex = 4;
            this.labelBaudrate.Text = "波特率:";
            this.labelBaudrate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxBaudrate
            // 
            this.comboBoxBaudrate.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.comboBoxBaudrate.Items.AddRange(new object[] { "1200", "2400", "4800", "9600", "19200", "38400", "57600", "115200" });
            this.comboBoxBaudrate.Location = new System.Drawing.Point(129, 45);
            this.comboBoxBaudrate.Name = "comboBoxBaudrate";
            this.comboBoxBaudrate.Size = new System.Drawing.Size(234, 24);
            this.comboBoxBaudrate.TabIndex = 5;
            this.comboBoxBaudrate.SelectedIndexChanged += new System.EventHandler(this.SaveOnLeave);
            this.comboBoxBaudrate.Leave += new System.EventHandler(this.SaveOnLeave);
            // 
            // labelDatabits
            // 
            this.labelDatabits.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelDatabits.Location = new System.Drawing.Point(369, 43);
            this.labelDatabits.Name = "labelDatabits";
            this.labelDatabits.Size = new System.Drawing.Size(114, 24);
            this.labelDatabits.TabIndex = 6;
            this.labelDatabits.Text = "数据位:";
            this.labelDatabits.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxDatabits
            // 
            this.comboBoxDatabits.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.comboBoxDatabits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDatabits.Items.AddRange(new object[] { "8", "7" });
            this.comboBoxDatabits.Location = new System.Drawing.Point(489, 45);
            this.comboBoxDatabits.Name = "comboBoxDatabits";
            this.comboBoxDatabits.Size = new System.Drawing.Size(234, 24);
            this.comboBoxDatabits.TabIndex = 7;
            this.comboBoxDatabits.SelectedIndexChanged += new System.EventHandler(this.SaveOnLeave);
            // 
            // labelStopbits
            // 
            this.labelStopbits.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelStopbits.Location = new System.Drawing.Point(9, 77);
            this.labelStopbits.Name = "labelStopbits";
            this.labelStopbits.Size = new System.Drawing.Size(114, 24);
            this.labelStopbits.TabIndex = 8;
            this.labelStopbits.Text = "停止位:";
            this.labelStopbits.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxStopbits
            // 
            this.comboBoxStopbits.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.comboBoxStopbits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStopbits.Items.AddRange(new object[] { "1", "2" });
            this.comboBoxStopbits.Location = new System.Drawing.Point(129, 79);
            this.comboBoxStopbits.Name = "comboBoxStopbits";
            this.comboBoxStopbits.Size = new System.Drawing.Size(234, 24);
            this.comboBoxStopbits.TabIndex = 9;
            this.comboBoxStopbits.SelectedIndexChanged += new System.EventHandler(this.SaveOnLeave);
            // 
            // labelParity
            // 
            this.labelParity.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelParity.Location = new System.Drawing.Point(369, 77);
            this.labelParity.Name = "labelParity";
            this.labelParity.Size = new System.Drawing.Size(114, 24);
            this.labelParity.TabIndex = 10;
            this.labelParity.Text = "校验:";
            this.labelParity.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxParity
            // 
            this.comboBoxParity.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.comboBoxParity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxParity.Items.AddRange(new object[] { "无校验", "偶校验", "奇校验" });
            this.comboBoxParity.Location = new System.Drawing.Point(489, 79);
            this.comboBoxParity.Name = "comboBoxParity";
            this.comboBoxParity.Size = new System.Drawing.Size(234, 24);
            this.comboBoxParity.TabIndex = 11;
            this.comboBoxParity.SelectedIndexChanged += new System.EventHandler(this.SaveOnLeave);
            // 
            // labelCmdInterval
            // 
            this.labelCmdInterval.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelCmdInterval.Location = new System.Drawing.Point(9, 111);
            this.labelCmdInterval.Name = "labelCmdInterval";
            this.labelCmdInterval.Size = new System.Drawing.Size(114, 24);
            this.labelCmdInterval.TabIndex = 12;
            this.labelCmdInterval.Text = "命令间隔(ms):";
            this.labelCmdInterval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxCmdInterval
            // 
            this.textBoxCmdInterval.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxCmdInterval.Location = new System.Drawing.Point(129, 110);
            this.textBoxCmdInterval.Name = "textBoxCmdInterval";
            this.textBoxCmdInterval.Size = new System.Drawing.Size(234, 26);
            this.textBoxCmdInterval.TabIndex = 13;
            this.textBoxCmdInterval.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxCmdInterval.Leave += new System.EventHandler(this.SaveOnLeave);
            // 
            // labelPollCycle
            // 
            this.labelPollCycle.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelPollCycle.Location = new System.Drawing.Point(369, 111);
            this.labelPollCycle.Name = "labelPollCycle";
            this.labelPollCycle.Size = new System.Drawing.Size(114, 24);
            this.labelPollCycle.TabIndex = 14;
            this.labelPollCycle.Text = "轮询周期(ms):";
            this.labelPollCycle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxPollCycle
            // 
            this.textBoxPollCycle.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxPollCycle.Location = new System.Drawing.Point(489, 110);
            this.textBoxPollCycle.Name = "textBoxPollCycle";
            this.textBoxPollCycle.Size = new System.Drawing.Size(234, 26);
            this.textBoxPollCycle.TabIndex = 15;
            this.textBoxPollCycle.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxPollCycle.Leave += new System.EventHandler(this.SaveOnLeave);
            // 
            // labelTimeout
            // 
            this.labelTimeout.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelTimeout.Location = new System.Drawing.Point(9, 145);
            this.labelTimeout.Name = "labelTimeout";
            this.labelTimeout.Size = new System.Drawing.Size(114, 24);
            this.labelTimeout.TabIndex = 16;
            this.labelTimeout.Text = "超时(ms):";
            this.labelTimeout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxTimeout
            // 
            this.textBoxTimeout.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxTimeout.Location = new System.Drawing.Point(129, 144);
            this.textBoxTimeout.Name = "textBoxTimeout";
            this.textBoxTimeout.Size = new System.Drawing.Size(234, 26);
            this.textBoxTimeout.TabIndex = 17;
            this.textBoxTimeout.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxTimeout.Leave += new System.EventHandler(this.SaveOnLeave);
            // 
            // labelWriteRetry
            // 
            this.labelWriteRetry.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelWriteRetry.Location = new System.Drawing.Point(369, 145);
            this.labelWriteRetry.Name = "labelWriteRetry";
            this.labelWriteRetry.Size = new System.Drawing.Size(114, 24);
            this.labelWriteRetry.TabIndex = 18;
            this.labelWriteRetry.Text = "写重试次数:";
            this.labelWriteRetry.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxWriteRetry
            // 
            this.textBoxWriteRetry.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxWriteRetry.Location = new System.Drawing.Point(489, 144);
            this.textBoxWriteRetry.Name = "textBoxWriteRetry";
            this.textBoxWriteRetry.Size = new System.Drawing.Size(234, 26);
            this.textBoxWriteRetry.TabIndex = 19;
            this.textBoxWriteRetry.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxWriteRetry.Leave += new System.EventHandler(this.SaveOnLeave);
            // 
            // labelHint
            // 
            this.labelHint.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelHint.ForeColor = System.Drawing.SystemColors.GrayText;
            this.labelHint.Location = new System.Drawing.Point(0, 211);
            this.labelHint.Name = "labelHint";
            this.labelHint.Padding = new System.Windows.Forms.Padding(9, 2, 6, 2);
            this.labelHint.Size = new System.Drawing.Size(790, 52);
            this.labelHint.TabIndex = 2;
            this.labelHint.Text = "工作模式：RTU/ASCII × 主站/从站；主站=轮询外部从站，从站=本机寄存器对外部主站可见。COM1..COM4 映射 /dev/ttyS2..ttyS5，指令自动生成（无需配置功能码）。";
            // 
            // UserControlSerialPort
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelHint);
            this.Controls.Add(this.tableParams);
            this.Controls.Add(this.labelTitle);
            this.Font = new System.Drawing.Font("宋体", 12F);
            this.Name = "UserControlSerialPort";
            this.Size = new System.Drawing.Size(790, 275);
            this.tableParams.ResumeLayout(false);
            this.tableParams.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.TableLayoutPanel tableParams;
        private System.Windows.Forms.Label labelMode;
        private System.Windows.Forms.ComboBox comboBoxMode;
        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.TextBox textBoxPort;
        private System.Windows.Forms.Label labelBaudrate;
        private System.Windows.Forms.ComboBox comboBoxBaudrate;
        private System.Windows.Forms.Label labelDatabits;
        private System.Windows.Forms.ComboBox comboBoxDatabits;
        private System.Windows.Forms.Label labelStopbits;
        private System.Windows.Forms.ComboBox comboBoxStopbits;
        private System.Windows.Forms.Label labelParity;
        private System.Windows.Forms.ComboBox comboBoxParity;
        private System.Windows.Forms.Label labelCmdInterval;
        private System.Windows.Forms.TextBox textBoxCmdInterval;
        private System.Windows.Forms.Label labelPollCycle;
        private System.Windows.Forms.TextBox textBoxPollCycle;
        private System.Windows.Forms.Label labelTimeout;
        private System.Windows.Forms.TextBox textBoxTimeout;
        private System.Windows.Forms.Label labelWriteRetry;
        private System.Windows.Forms.TextBox textBoxWriteRetry;
        private System.Windows.Forms.Label labelHint;
    }
}
