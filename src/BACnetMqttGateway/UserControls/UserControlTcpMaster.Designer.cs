using System.Windows.Forms;

namespace IxsaNor.BACnetMqttGateway.UserControls
{
    /// <summary>
    /// 主站参数编辑面板（= 一条 TCP 连接）：主站名 / 从站 IP / 从站端口 / 超时 / 命令间隔 / 轮询周期。
    /// </summary>
    partial class UserControlTcpMaster
    {
        private System.ComponentModel.IContainer components = null;

        private Label labelTitle;
        private TableLayoutPanel tableParams;
        private Label labelName;
        private TextBox textBoxName;
        private Label labelSlaveIp;
        private TextBox textBoxSlaveIp;
        private Label labelSlavePort;
        private TextBox textBoxSlavePort;
        private Label labelTimeout;
        private TextBox textBoxTimeout;
        private Label labelCmdInterval;
        private TextBox textBoxCmdInterval;
        private Label labelPollCycle;
        private TextBox textBoxPollCycle;
        private Label labelHint;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.labelTitle = new System.Windows.Forms.Label();
            this.tableParams = new System.Windows.Forms.TableLayoutPanel();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelSlaveIp = new System.Windows.Forms.Label();
            this.textBoxSlaveIp = new System.Windows.Forms.TextBox();
            this.labelSlavePort = new System.Windows.Forms.Label();
            this.textBoxSlavePort = new System.Windows.Forms.TextBox();
            this.labelTimeout = new System.Windows.Forms.Label();
            this.textBoxTimeout = new System.Windows.Forms.TextBox();
            this.labelCmdInterval = new System.Windows.Forms.Label();
            this.textBoxCmdInterval = new System.Windows.Forms.TextBox();
            this.labelPollCycle = new System.Windows.Forms.Label();
            this.textBoxPollCycle = new System.Windows.Forms.TextBox();
            this.labelHint = new System.Windows.Forms.Label();
            this.tableParams.SuspendLayout();
            this.SuspendLayout();
            //
            // labelTitle
            //
            this.labelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTitle.Font = new System.Drawing.Font("宋体", 12f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.labelTitle.Location = new System.Drawing.Point(0, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Padding = new System.Windows.Forms.Padding(7, 0, 0, 0);
            this.labelTitle.Size = new System.Drawing.Size(790, 33);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "TCP 主站参数（= 一条 TCP 连接）";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // tableParams  —  3 行 × 5 列
            //
            this.tableParams.AutoSize = true;
            this.tableParams.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableParams.ColumnCount = 5;
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 240F));
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 240F));
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableParams.Controls.Add(this.labelName, 0, 0);
            this.tableParams.Controls.Add(this.textBoxName, 1, 0);
            this.tableParams.Controls.Add(this.labelSlaveIp, 2, 0);
            this.tableParams.Controls.Add(this.textBoxSlaveIp, 3, 0);
            this.tableParams.Controls.Add(this.labelSlavePort, 0, 1);
            this.tableParams.Controls.Add(this.textBoxSlavePort, 1, 1);
            this.tableParams.Controls.Add(this.labelTimeout, 2, 1);
            this.tableParams.Controls.Add(this.textBoxTimeout, 3, 1);
            this.tableParams.Controls.Add(this.labelCmdInterval, 0, 2);
            this.tableParams.Controls.Add(this.textBoxCmdInterval, 1, 2);
            this.tableParams.Controls.Add(this.labelPollCycle, 2, 2);
            this.tableParams.Controls.Add(this.textBoxPollCycle, 3, 2);
            this.tableParams.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableParams.Location = new System.Drawing.Point(0, 33);
            this.tableParams.Name = "tableParams";
            this.tableParams.Padding = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.tableParams.RowCount = 3;
            this.tableParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableParams.Size = new System.Drawing.Size(790, 110);
            this.tableParams.TabIndex = 1;
            //
            // labelName / textBoxName
            //
            this.labelName.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelName.Location = new System.Drawing.Point(9, 7);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(124, 24);
            this.labelName.TabIndex = 0;
            this.labelName.Text = "主站名:";
            this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            this.textBoxName.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxName.Location = new System.Drawing.Point(139, 6);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(234, 26);
            this.textBoxName.TabIndex = 1;
            this.textBoxName.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelSlaveIp / textBoxSlaveIp
            //
            this.labelSlaveIp.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelSlaveIp.Location = new System.Drawing.Point(379, 7);
            this.labelSlaveIp.Name = "labelSlaveIp";
            this.labelSlaveIp.Size = new System.Drawing.Size(124, 24);
            this.labelSlaveIp.TabIndex = 2;
            this.labelSlaveIp.Text = "从站 IP:";
            this.labelSlaveIp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            this.textBoxSlaveIp.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxSlaveIp.Location = new System.Drawing.Point(509, 6);
            this.textBoxSlaveIp.Name = "textBoxSlaveIp";
            this.textBoxSlaveIp.Size = new System.Drawing.Size(234, 26);
            this.textBoxSlaveIp.TabIndex = 3;
            this.textBoxSlaveIp.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelSlavePort / textBoxSlavePort
            //
            this.labelSlavePort.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelSlavePort.Location = new System.Drawing.Point(9, 41);
            this.labelSlavePort.Name = "labelSlavePort";
            this.labelSlavePort.Size = new System.Drawing.Size(124, 24);
            this.labelSlavePort.TabIndex = 4;
            this.labelSlavePort.Text = "从站端口:";
            this.labelSlavePort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            this.textBoxSlavePort.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxSlavePort.Location = new System.Drawing.Point(139, 40);
            this.textBoxSlavePort.Name = "textBoxSlavePort";
            this.textBoxSlavePort.Size = new System.Drawing.Size(234, 26);
            this.textBoxSlavePort.TabIndex = 5;
            this.textBoxSlavePort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxSlavePort.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelTimeout / textBoxTimeout
            //
            this.labelTimeout.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelTimeout.Location = new System.Drawing.Point(379, 41);
            this.labelTimeout.Name = "labelTimeout";
            this.labelTimeout.Size = new System.Drawing.Size(124, 24);
            this.labelTimeout.TabIndex = 6;
            this.labelTimeout.Text = "超时(ms):";
            this.labelTimeout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            this.textBoxTimeout.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxTimeout.Location = new System.Drawing.Point(509, 40);
            this.textBoxTimeout.Name = "textBoxTimeout";
            this.textBoxTimeout.Size = new System.Drawing.Size(234, 26);
            this.textBoxTimeout.TabIndex = 7;
            this.textBoxTimeout.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxTimeout.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelCmdInterval / textBoxCmdInterval
            //
            this.labelCmdInterval.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelCmdInterval.Location = new System.Drawing.Point(9, 75);
            this.labelCmdInterval.Name = "labelCmdInterval";
            this.labelCmdInterval.Size = new System.Drawing.Size(124, 24);
            this.labelCmdInterval.TabIndex = 8;
            this.labelCmdInterval.Text = "命令间隔(ms):";
            this.labelCmdInterval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            this.textBoxCmdInterval.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxCmdInterval.Location = new System.Drawing.Point(139, 74);
            this.textBoxCmdInterval.Name = "textBoxCmdInterval";
            this.textBoxCmdInterval.Size = new System.Drawing.Size(234, 26);
            this.textBoxCmdInterval.TabIndex = 9;
            this.textBoxCmdInterval.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxCmdInterval.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelPollCycle / textBoxPollCycle
            //
            this.labelPollCycle.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelPollCycle.Location = new System.Drawing.Point(379, 75);
            this.labelPollCycle.Name = "labelPollCycle";
            this.labelPollCycle.Size = new System.Drawing.Size(124, 24);
            this.labelPollCycle.TabIndex = 10;
            this.labelPollCycle.Text = "轮询周期(ms):";
            this.labelPollCycle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            this.textBoxPollCycle.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxPollCycle.Location = new System.Drawing.Point(509, 74);
            this.textBoxPollCycle.Name = "textBoxPollCycle";
            this.textBoxPollCycle.Size = new System.Drawing.Size(234, 26);
            this.textBoxPollCycle.TabIndex = 11;
            this.textBoxPollCycle.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxPollCycle.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelHint
            //
            this.labelHint.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelHint.ForeColor = System.Drawing.SystemColors.GrayText;
            this.labelHint.Location = new System.Drawing.Point(0, 143);
            this.labelHint.Name = "labelHint";
            this.labelHint.Padding = new System.Windows.Forms.Padding(9, 2, 6, 2);
            this.labelHint.Size = new System.Drawing.Size(790, 52);
            this.labelHint.TabIndex = 2;
            this.labelHint.Text = "主站 = 一条 TCP 连接（连接参数与轮询时序在本页）；其下从站各配从站号与标签表（slaves[]）。时序对本连接下所有从站生效。";
            //
            // UserControlTcpMaster
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelHint);
            this.Controls.Add(this.tableParams);
            this.Controls.Add(this.labelTitle);
            this.Font = new System.Drawing.Font("宋体", 12F);
            this.Name = "UserControlTcpMaster";
            this.Size = new System.Drawing.Size(790, 240);
            this.tableParams.ResumeLayout(false);
            this.tableParams.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
