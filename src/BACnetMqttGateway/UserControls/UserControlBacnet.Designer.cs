using System.Windows.Forms;

namespace IxsaNor.BACnetMqttGateway.UserControls
{
    partial class UserControlBacnet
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
            this.labelDeviceId = new System.Windows.Forms.Label();
            this.textBoxDeviceId = new System.Windows.Forms.TextBox();
            this.groupBoxLimits = new System.Windows.Forms.GroupBox();
            this.tableLimits = new System.Windows.Forms.TableLayoutPanel();
            this.labelAI = new System.Windows.Forms.Label();
            this.textBoxAI = new System.Windows.Forms.TextBox();
            this.labelAO = new System.Windows.Forms.Label();
            this.textBoxAO = new System.Windows.Forms.TextBox();
            this.labelAV = new System.Windows.Forms.Label();
            this.textBoxAV = new System.Windows.Forms.TextBox();
            this.labelBI = new System.Windows.Forms.Label();
            this.textBoxBI = new System.Windows.Forms.TextBox();
            this.labelBO = new System.Windows.Forms.Label();
            this.textBoxBO = new System.Windows.Forms.TextBox();
            this.labelBV = new System.Windows.Forms.Label();
            this.textBoxBV = new System.Windows.Forms.TextBox();
            this.labelMSI = new System.Windows.Forms.Label();
            this.textBoxMSI = new System.Windows.Forms.TextBox();
            this.labelMSO = new System.Windows.Forms.Label();
            this.textBoxMSO = new System.Windows.Forms.TextBox();
            this.labelMSV = new System.Windows.Forms.Label();
            this.textBoxMSV = new System.Windows.Forms.TextBox();
            this.labelIV = new System.Windows.Forms.Label();
            this.textBoxIV = new System.Windows.Forms.TextBox();
            this.labelPIV = new System.Windows.Forms.Label();
            this.textBoxPIV = new System.Windows.Forms.TextBox();
            this.labelLAV = new System.Windows.Forms.Label();
            this.textBoxLAV = new System.Windows.Forms.TextBox();
            this.labelHint = new System.Windows.Forms.Label();
            this.tableParams.SuspendLayout();
            this.groupBoxLimits.SuspendLayout();
            this.tableLimits.SuspendLayout();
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
            this.labelTitle.Text = "BACnet 设备参数";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // tableParams
            //
            this.tableParams.AutoSize = true;
            this.tableParams.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableParams.ColumnCount = 3;
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 130F));
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 240F));
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableParams.Controls.Add(this.labelDeviceId, 0, 0);
            this.tableParams.Controls.Add(this.textBoxDeviceId, 1, 0);
            this.tableParams.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableParams.Location = new System.Drawing.Point(0, 33);
            this.tableParams.Name = "tableParams";
            this.tableParams.Padding = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.tableParams.RowCount = 1;
            this.tableParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableParams.Size = new System.Drawing.Size(790, 42);
            this.tableParams.TabIndex = 1;
            //
            // labelDeviceId
            //
            this.labelDeviceId.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelDeviceId.Location = new System.Drawing.Point(9, 7);
            this.labelDeviceId.Name = "labelDeviceId";
            this.labelDeviceId.Size = new System.Drawing.Size(124, 24);
            this.labelDeviceId.TabIndex = 0;
            this.labelDeviceId.Text = "Device 实例号:";
            this.labelDeviceId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxDeviceId
            //
            this.textBoxDeviceId.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxDeviceId.Location = new System.Drawing.Point(139, 6);
            this.textBoxDeviceId.Name = "textBoxDeviceId";
            this.textBoxDeviceId.Size = new System.Drawing.Size(320, 26);
            this.textBoxDeviceId.TabIndex = 1;
            this.textBoxDeviceId.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxDeviceId.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // groupBoxLimits
            //
            this.groupBoxLimits.AutoSize = true;
            this.groupBoxLimits.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.groupBoxLimits.Controls.Add(this.tableLimits);
            this.groupBoxLimits.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxLimits.Location = new System.Drawing.Point(0, 75);
            this.groupBoxLimits.Name = "groupBoxLimits";
            this.groupBoxLimits.Padding = new System.Windows.Forms.Padding(8, 4, 8, 6);
            this.groupBoxLimits.Size = new System.Drawing.Size(790, 192);
            this.groupBoxLimits.TabIndex = 2;
            this.groupBoxLimits.TabStop = false;
            this.groupBoxLimits.Text = "对象数上限（object_limits）";
            //
            // tableLimits
            //
            this.tableLimits.AutoSize = true;
            this.tableLimits.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLimits.ColumnCount = 7;
            this.tableLimits.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLimits.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tableLimits.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLimits.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tableLimits.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.tableLimits.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tableLimits.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLimits.Controls.Add(this.labelAI, 0, 0);
            this.tableLimits.Controls.Add(this.textBoxAI, 1, 0);
            this.tableLimits.Controls.Add(this.labelAO, 2, 0);
            this.tableLimits.Controls.Add(this.textBoxAO, 3, 0);
            this.tableLimits.Controls.Add(this.labelAV, 4, 0);
            this.tableLimits.Controls.Add(this.textBoxAV, 5, 0);
            this.tableLimits.Controls.Add(this.labelBI, 0, 1);
            this.tableLimits.Controls.Add(this.textBoxBI, 1, 1);
            this.tableLimits.Controls.Add(this.labelBO, 2, 1);
            this.tableLimits.Controls.Add(this.textBoxBO, 3, 1);
            this.tableLimits.Controls.Add(this.labelBV, 4, 1);
            this.tableLimits.Controls.Add(this.textBoxBV, 5, 1);
            this.tableLimits.Controls.Add(this.labelMSI, 0, 2);
            this.tableLimits.Controls.Add(this.textBoxMSI, 1, 2);
            this.tableLimits.Controls.Add(this.labelMSO, 2, 2);
            this.tableLimits.Controls.Add(this.textBoxMSO, 3, 2);
            this.tableLimits.Controls.Add(this.labelMSV, 4, 2);
            this.tableLimits.Controls.Add(this.textBoxMSV, 5, 2);
            this.tableLimits.Controls.Add(this.labelIV, 0, 3);
            this.tableLimits.Controls.Add(this.textBoxIV, 1, 3);
            this.tableLimits.Controls.Add(this.labelPIV, 2, 3);
            this.tableLimits.Controls.Add(this.textBoxPIV, 3, 3);
            this.tableLimits.Controls.Add(this.labelLAV, 4, 3);
            this.tableLimits.Controls.Add(this.textBoxLAV, 5, 3);
            this.tableLimits.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLimits.Location = new System.Drawing.Point(8, 23);
            this.tableLimits.Name = "tableLimits";
            this.tableLimits.RowCount = 4;
            this.tableLimits.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableLimits.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableLimits.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableLimits.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableLimits.Size = new System.Drawing.Size(774, 163);
            this.tableLimits.TabIndex = 0;
            //
            // labelAI
            //
            this.labelAI.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelAI.Location = new System.Drawing.Point(3, 5);
            this.labelAI.Name = "labelAI";
            this.labelAI.Size = new System.Drawing.Size(54, 24);
            this.labelAI.TabIndex = 0;
            this.labelAI.Text = "AI:";
            this.labelAI.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxAI
            //
            this.textBoxAI.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxAI.Location = new System.Drawing.Point(63, 4);
            this.textBoxAI.Name = "textBoxAI";
            this.textBoxAI.Size = new System.Drawing.Size(206, 26);
            this.textBoxAI.TabIndex = 1;
            this.textBoxAI.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxAI.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelAO
            //
            this.labelAO.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelAO.Location = new System.Drawing.Point(275, 5);
            this.labelAO.Name = "labelAO";
            this.labelAO.Size = new System.Drawing.Size(54, 24);
            this.labelAO.TabIndex = 2;
            this.labelAO.Text = "AO:";
            this.labelAO.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxAO
            //
            this.textBoxAO.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxAO.Location = new System.Drawing.Point(335, 4);
            this.textBoxAO.Name = "textBoxAO";
            this.textBoxAO.Size = new System.Drawing.Size(206, 26);
            this.textBoxAO.TabIndex = 3;
            this.textBoxAO.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxAO.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelAV
            //
            this.labelAV.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelAV.Location = new System.Drawing.Point(547, 5);
            this.labelAV.Name = "labelAV";
            this.labelAV.Size = new System.Drawing.Size(54, 24);
            this.labelAV.TabIndex = 4;
            this.labelAV.Text = "AV:";
            this.labelAV.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxAV
            //
            this.textBoxAV.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxAV.Location = new System.Drawing.Point(607, 4);
            this.textBoxAV.Name = "textBoxAV";
            this.textBoxAV.Size = new System.Drawing.Size(164, 26);
            this.textBoxAV.TabIndex = 5;
            this.textBoxAV.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxAV.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelBI
            //
            this.labelBI.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelBI.Location = new System.Drawing.Point(3, 39);
            this.labelBI.Name = "labelBI";
            this.labelBI.Size = new System.Drawing.Size(54, 24);
            this.labelBI.TabIndex = 6;
            this.labelBI.Text = "BI:";
            this.labelBI.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxBI
            //
            this.textBoxBI.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxBI.Location = new System.Drawing.Point(63, 38);
            this.textBoxBI.Name = "textBoxBI";
            this.textBoxBI.Size = new System.Drawing.Size(206, 26);
            this.textBoxBI.TabIndex = 7;
            this.textBoxBI.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxBI.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelBO
            //
            this.labelBO.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelBO.Location = new System.Drawing.Point(275, 39);
            this.labelBO.Name = "labelBO";
            this.labelBO.Size = new System.Drawing.Size(54, 24);
            this.labelBO.TabIndex = 8;
            this.labelBO.Text = "BO:";
            this.labelBO.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxBO
            //
            this.textBoxBO.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxBO.Location = new System.Drawing.Point(335, 38);
            this.textBoxBO.Name = "textBoxBO";
            this.textBoxBO.Size = new System.Drawing.Size(206, 26);
            this.textBoxBO.TabIndex = 9;
            this.textBoxBO.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxBO.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelBV
            //
            this.labelBV.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelBV.Location = new System.Drawing.Point(547, 39);
            this.labelBV.Name = "labelBV";
            this.labelBV.Size = new System.Drawing.Size(54, 24);
            this.labelBV.TabIndex = 10;
            this.labelBV.Text = "BV:";
            this.labelBV.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxBV
            //
            this.textBoxBV.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxBV.Location = new System.Drawing.Point(607, 38);
            this.textBoxBV.Name = "textBoxBV";
            this.textBoxBV.Size = new System.Drawing.Size(164, 26);
            this.textBoxBV.TabIndex = 11;
            this.textBoxBV.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxBV.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelMSI
            //
            this.labelMSI.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelMSI.Location = new System.Drawing.Point(3, 73);
            this.labelMSI.Name = "labelMSI";
            this.labelMSI.Size = new System.Drawing.Size(54, 24);
            this.labelMSI.TabIndex = 12;
            this.labelMSI.Text = "MSI:";
            this.labelMSI.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxMSI
            //
            this.textBoxMSI.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxMSI.Location = new System.Drawing.Point(63, 72);
            this.textBoxMSI.Name = "textBoxMSI";
            this.textBoxMSI.Size = new System.Drawing.Size(206, 26);
            this.textBoxMSI.TabIndex = 13;
            this.textBoxMSI.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxMSI.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelMSO
            //
            this.labelMSO.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelMSO.Location = new System.Drawing.Point(275, 73);
            this.labelMSO.Name = "labelMSO";
            this.labelMSO.Size = new System.Drawing.Size(54, 24);
            this.labelMSO.TabIndex = 14;
            this.labelMSO.Text = "MSO:";
            this.labelMSO.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxMSO
            //
            this.textBoxMSO.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxMSO.Location = new System.Drawing.Point(335, 72);
            this.textBoxMSO.Name = "textBoxMSO";
            this.textBoxMSO.Size = new System.Drawing.Size(206, 26);
            this.textBoxMSO.TabIndex = 15;
            this.textBoxMSO.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxMSO.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelMSV
            //
            this.labelMSV.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelMSV.Location = new System.Drawing.Point(547, 73);
            this.labelMSV.Name = "labelMSV";
            this.labelMSV.Size = new System.Drawing.Size(54, 24);
            this.labelMSV.TabIndex = 16;
            this.labelMSV.Text = "MSV:";
            this.labelMSV.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxMSV
            //
            this.textBoxMSV.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxMSV.Location = new System.Drawing.Point(607, 72);
            this.textBoxMSV.Name = "textBoxMSV";
            this.textBoxMSV.Size = new System.Drawing.Size(164, 26);
            this.textBoxMSV.TabIndex = 17;
            this.textBoxMSV.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxMSV.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelIV
            //
            this.labelIV.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelIV.Location = new System.Drawing.Point(3, 107);
            this.labelIV.Name = "labelIV";
            this.labelIV.Size = new System.Drawing.Size(54, 24);
            this.labelIV.TabIndex = 18;
            this.labelIV.Text = "IV:";
            this.labelIV.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxIV
            //
            this.textBoxIV.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxIV.Location = new System.Drawing.Point(63, 106);
            this.textBoxIV.Name = "textBoxIV";
            this.textBoxIV.Size = new System.Drawing.Size(206, 26);
            this.textBoxIV.TabIndex = 19;
            this.textBoxIV.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxIV.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelPIV
            //
            this.labelPIV.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelPIV.Location = new System.Drawing.Point(275, 107);
            this.labelPIV.Name = "labelPIV";
            this.labelPIV.Size = new System.Drawing.Size(54, 24);
            this.labelPIV.TabIndex = 20;
            this.labelPIV.Text = "PIV:";
            this.labelPIV.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxPIV
            //
            this.textBoxPIV.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxPIV.Location = new System.Drawing.Point(335, 106);
            this.textBoxPIV.Name = "textBoxPIV";
            this.textBoxPIV.Size = new System.Drawing.Size(206, 26);
            this.textBoxPIV.TabIndex = 21;
            this.textBoxPIV.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxPIV.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelLAV
            //
            this.labelLAV.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelLAV.Location = new System.Drawing.Point(547, 107);
            this.labelLAV.Name = "labelLAV";
            this.labelLAV.Size = new System.Drawing.Size(54, 24);
            this.labelLAV.TabIndex = 22;
            this.labelLAV.Text = "LAV:";
            this.labelLAV.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // textBoxLAV
            //
            this.textBoxLAV.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxLAV.Location = new System.Drawing.Point(607, 106);
            this.textBoxLAV.Name = "textBoxLAV";
            this.textBoxLAV.Size = new System.Drawing.Size(164, 26);
            this.textBoxLAV.TabIndex = 23;
            this.textBoxLAV.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxLAV.Leave += new System.EventHandler(this.SaveOnLeave);
            //
            // labelHint
            //
            this.labelHint.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelHint.ForeColor = System.Drawing.SystemColors.GrayText;
            this.labelHint.Location = new System.Drawing.Point(0, 233);
            this.labelHint.Name = "labelHint";
            this.labelHint.Padding = new System.Windows.Forms.Padding(9, 2, 6, 2);
            this.labelHint.Size = new System.Drawing.Size(790, 52);
            this.labelHint.TabIndex = 3;
            this.labelHint.Text = "Device 实例号 0..4194302。对象上限缺省 AI/AO/AV/BI/BO/BV=256、MSI/MSO/MSV/IV/PIV/LAV=128；实例号必须小于对应上限。BIP UDP 47808，支持 Who-Is/I-Am、RP/RPM/WP。";
            //
            // UserControlBacnet
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelHint);
            this.Controls.Add(this.groupBoxLimits);
            this.Controls.Add(this.tableParams);
            this.Controls.Add(this.labelTitle);
            this.Font = new System.Drawing.Font("宋体", 12F);
            this.Name = "UserControlBacnet";
            this.Size = new System.Drawing.Size(790, 300);
            this.tableParams.ResumeLayout(false);
            this.tableParams.PerformLayout();
            this.groupBoxLimits.ResumeLayout(false);
            this.groupBoxLimits.PerformLayout();
            this.tableLimits.ResumeLayout(false);
            this.tableLimits.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.TableLayoutPanel tableParams;
        private System.Windows.Forms.Label labelDeviceId;
        private System.Windows.Forms.TextBox textBoxDeviceId;
        private System.Windows.Forms.GroupBox groupBoxLimits;
        private System.Windows.Forms.TableLayoutPanel tableLimits;
        private System.Windows.Forms.Label labelAI;
        private System.Windows.Forms.TextBox textBoxAI;
        private System.Windows.Forms.Label labelAO;
        private System.Windows.Forms.TextBox textBoxAO;
        private System.Windows.Forms.Label labelAV;
        private System.Windows.Forms.TextBox textBoxAV;
        private System.Windows.Forms.Label labelBI;
        private System.Windows.Forms.TextBox textBoxBI;
        private System.Windows.Forms.Label labelBO;
        private System.Windows.Forms.TextBox textBoxBO;
        private System.Windows.Forms.Label labelBV;
        private System.Windows.Forms.TextBox textBoxBV;
        private System.Windows.Forms.Label labelMSI;
        private System.Windows.Forms.TextBox textBoxMSI;
        private System.Windows.Forms.Label labelMSO;
        private System.Windows.Forms.TextBox textBoxMSO;
        private System.Windows.Forms.Label labelMSV;
        private System.Windows.Forms.TextBox textBoxMSV;
        private System.Windows.Forms.Label labelIV;
        private System.Windows.Forms.TextBox textBoxIV;
        private System.Windows.Forms.Label labelPIV;
        private System.Windows.Forms.TextBox textBoxPIV;
        private System.Windows.Forms.Label labelLAV;
        private System.Windows.Forms.TextBox textBoxLAV;
        private System.Windows.Forms.Label labelHint;
    }
}
