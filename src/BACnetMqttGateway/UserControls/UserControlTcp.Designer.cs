namespace IxsaNor.BACnetMqttGateway.UserControls
{
    partial class UserControlTcp
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.TableLayoutPanel tableParams;
        private System.Windows.Forms.Label labelMasterLocalPort;
        private System.Windows.Forms.TextBox textBoxMasterLocalPort;
        private System.Windows.Forms.Label labelSlaveListenPort;
        private System.Windows.Forms.TextBox textBoxSlaveListenPort;
        private System.Windows.Forms.Label labelMaxConnections;
        private System.Windows.Forms.TextBox textBoxMaxConnections;
        private System.Windows.Forms.Label labelCmdInterval;
        private System.Windows.Forms.TextBox textBoxCmdInterval;
        private System.Windows.Forms.Label labelPollCycle;
        private System.Windows.Forms.TextBox textBoxPollCycle;
        private System.Windows.Forms.Label labelTimeout;
        private System.Windows.Forms.TextBox textBoxTimeout;
        private System.Windows.Forms.Label labelWriteRetry;
        private System.Windows.Forms.TextBox textBoxWriteRetry;
        private System.Windows.Forms.Label labelHint;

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
            this.labelMasterLocalPort = new System.Windows.Forms.Label();
            this.textBoxMasterLocalPort = new System.Windows.Forms.TextBox();
            this.labelSlaveListenPort = new System.Windows.Forms.Label();
            this.textBoxSlaveListenPort = new System.Windows.Forms.TextBox();
            this.labelMaxConnections = new System.Windows.Forms.Label();
            this.textBoxMaxConnections = new System.Windows.Forms.TextBox();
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
            this.labelTitle.Text = "TCP 通道参数";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // tableParams
            //
            this.tableParams.AutoSize = true;
            this.tableParams.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableParams.ColumnCount = 5;
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 240F));
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 240F));
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableParams.Controls.Add(this.labelMasterLocalPort, 0, 0);
            this.tableParams.Controls.Add(this.textBoxMasterLocalPort, 1, 0);
            this.tableParams.Controls.Add(this.labelSlaveListenPort, 2, 0);
            this.tableParams.Controls.Add(this.textBoxSlaveListenPort, 3, 0);
            this.tableParams.Controls.Add(this.labelMaxConnections, 0, 1);
            this.tableParams.Controls.Add(this.textBoxMaxConnections, 1, 1);
            this.tableParams.Controls.Add(this.labelCmdInterval, 2, 1);
            this.tableParams.Controls.Add(this.textBoxCmdInterval, 3, 1);
            this.tableParams.Controls.Add(this.labelPollCycle, 0, 2);
            this.tableParams.Controls.Add(this.textBoxPollCycle, 1, 2);
            this.tableParams.Controls.Add(this.labelTimeout, 2, 2);
            this.tableParams.Controls.Add(this.textBoxTimeout, 3, 2);
            this.tableParams.Controls.Add(this.labelWriteRetry, 0, 3);
            this.tableParams.Controls.Add(this.textBoxWriteRetry, 1, 3);
            this.tableParams.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableParams.Location = new System.Drawing.Point(0, 33);
            this.tableParams.Name = "tableParams";
            this.tableParams.Padding = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.tableParams.RowCount = 4;
            this.tableParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableParams.Size = new System.Drawing.Size(790, 144);
            this.tableParams.TabIndex = 1;
            //
            // labelMasterLocalPort
            //
            this.labelMasterLocalPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMasterLocalPort.Location = new System.Drawing.Point(9, 7);
            this.labelMasterLocalPort.Name = "labelMasterLocalPort";
            this.labelMasterLocalPort.Size = new System.Drawing.Size(124, 24);
            this.labelMasterLocalPort.TabIndex = 0;
            this.labelMasterLocalPort.Text = "主站本地端口:";
            this.labelMasterLocalPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxMasterLocalPort
            //
            this.textBoxMasterLocalPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxMasterLocalPort.Location = new System.Drawing.Point(139, 6);
            this.textBoxMasterLocalPort.Name = "textBoxMasterLocalPort";
            this.textBoxMasterLocalPort.Size = new System.Drawing.Size(251, 26);
            this.textBoxMasterLocalPort.TabIndex = 1;
            this.textBoxMasterLocalPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxMasterLocalPort.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelSlaveListenPort
            //
            this.labelSlaveListenPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelSlaveListenPort.Location = new System.Drawing.Point(396, 7);
            this.labelSlaveListenPort.Name = "labelSlaveListenPort";
            this.labelSlaveListenPort.Size = new System.Drawing.Size(124, 24);
            this.labelSlaveListenPort.TabIndex = 2;
            this.labelSlaveListenPort.Text = "从站监听端口:";
            this.labelSlaveListenPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxSlaveListenPort
            //
            this.textBoxSlaveListenPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSlaveListenPort.Location = new System.Drawing.Point(526, 6);
            this.textBoxSlaveListenPort.Name = "textBoxSlaveListenPort";
            this.textBoxSlaveListenPort.Size = new System.Drawing.Size(251, 26);
            this.textBoxSlaveListenPort.TabIndex = 3;
            this.textBoxSlaveListenPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxSlaveListenPort.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelMaxConnections
            //
            this.labelMaxConnections.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMaxConnections.Location = new System.Drawing.Point(9, 41);
            this.labelMaxConnections.Name = "labelMaxConnections";
            this.labelMaxConnections.Size = new System.Drawing.Size(124, 24);
            this.labelMaxConnections.TabIndex = 4;
            this.labelMaxConnections.Text = "最大连接数:";
            this.labelMaxConnections.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxMaxConnections
            //
            this.textBoxMaxConnections.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxMaxConnections.Location = new System.Drawing.Point(139, 40);
            this.textBoxMaxConnections.Name = "textBoxMaxConnections";
            this.textBoxMaxConnections.Size = new System.Drawing.Size(251, 26);
            this.textBoxMaxConnections.TabIndex = 5;
            this.textBoxMaxConnections.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxMaxConnections.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelCmdInterval
            //
            this.labelCmdInterval.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCmdInterval.Location = new System.Drawing.Point(396, 41);
            this.labelCmdInterval.Name = "labelCmdInterval";
            this.labelCmdInterval.Size = new System.Drawing.Size(124, 24);
            this.labelCmdInterval.TabIndex = 6;
            this.labelCmdInterval.Text = "命令间隔(ms):";
            this.labelCmdInterval.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxCmdInterval
            //
            this.textBoxCmdInterval.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxCmdInterval.Location = new System.Drawing.Point(526, 40);
            this.textBoxCmdInterval.Name = "textBoxCmdInterval";
            this.textBoxCmdInterval.Size = new System.Drawing.Size(251, 26);
            this.textBoxCmdInterval.TabIndex = 7;
            this.textBoxCmdInterval.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxCmdInterval.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelPollCycle
            //
            this.labelPollCycle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelPollCycle.Location = new System.Drawing.Point(9, 75);
            this.labelPollCycle.Name = "labelPollCycle";
            this.labelPollCycle.Size = new System.Drawing.Size(124, 24);
            this.labelPollCycle.TabIndex = 8;
            this.labelPollCycle.Text = "轮询周期(ms):";
            this.labelPollCycle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxPollCycle
            //
            this.textBoxPollCycle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPollCycle.Location = new System.Drawing.Point(139, 74);
            this.textBoxPollCycle.Name = "textBoxPollCycle";
            this.textBoxPollCycle.Size = new System.Drawing.Size(251, 26);
            this.textBoxPollCycle.TabIndex = 9;
            this.textBoxPollCycle.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxPollCycle.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelTimeout
            //
            this.labelTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelTimeout.Location = new System.Drawing.Point(396, 75);
            this.labelTimeout.Name = "labelTimeout";
            this.labelTimeout.Size = new System.Drawing.Size(124, 24);
            this.labelTimeout.TabIndex = 10;
            this.labelTimeout.Text = "超时(ms):";
            this.labelTimeout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxTimeout
            //
            this.textBoxTimeout.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxTimeout.Location = new System.Drawing.Point(526, 74);
            this.textBoxTimeout.Name = "textBoxTimeout";
            this.textBoxTimeout.Size = new System.Drawing.Size(251, 26);
            this.textBoxTimeout.TabIndex = 11;
            this.textBoxTimeout.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxTimeout.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelWriteRetry
            //
            this.labelWriteRetry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelWriteRetry.Location = new System.Drawing.Point(9, 109);
            this.labelWriteRetry.Name = "labelWriteRetry";
            this.labelWriteRetry.Size = new System.Drawing.Size(124, 24);
            this.labelWriteRetry.TabIndex = 12;
            this.labelWriteRetry.Text = "写重试次数:";
            this.labelWriteRetry.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxWriteRetry
            //
            this.textBoxWriteRetry.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxWriteRetry.Location = new System.Drawing.Point(139, 108);
            this.textBoxWriteRetry.Name = "textBoxWriteRetry";
            this.textBoxWriteRetry.Size = new System.Drawing.Size(251, 26);
            this.textBoxWriteRetry.TabIndex = 13;
            this.textBoxWriteRetry.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxWriteRetry.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelHint
            //
            this.labelHint.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelHint.ForeColor = System.Drawing.SystemColors.GrayText;
            this.labelHint.Location = new System.Drawing.Point(0, 177);
            this.labelHint.Name = "labelHint";
            this.labelHint.Padding = new System.Windows.Forms.Padding(9, 2, 6, 2);
            this.labelHint.Size = new System.Drawing.Size(790, 52);
            this.labelHint.TabIndex = 2;
            this.labelHint.Text = "命令间隔/轮询周期/超时为节点级默认值，TCP 主站未单独配置时继承；串口通道在各串口页配置。主站本地端口 0 = 系统分配。";
            //
            // UserControlTcp
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelHint);
            this.Controls.Add(this.tableParams);
            this.Controls.Add(this.labelTitle);
            this.Font = new System.Drawing.Font("宋体", 12F);
            this.Name = "UserControlTcp";
            this.Size = new System.Drawing.Size(790, 240);
            this.tableParams.ResumeLayout(false);
            this.tableParams.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
