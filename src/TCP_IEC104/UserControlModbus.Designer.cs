namespace IxsaNor.TCP_IEC104
{
	partial class UserControlModbus
	{
		/// <summary>
		/// Designer variable used to keep track of non-visual components.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.Label labelProctol;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
		private System.Windows.Forms.Panel panelCom;
		private System.Windows.Forms.Panel panelNet;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelCOM;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.ComboBox comboBoxBaud;
		private System.Windows.Forms.ComboBox comboBoxDataBit;
		private System.Windows.Forms.ComboBox comboBoxStopBit;
		private System.Windows.Forms.ComboBox comboBoxParity;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelNet;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox textBoxPort;
		private System.Windows.Forms.TextBox textBoxIp;
		private System.Windows.Forms.NumericUpDown numericUpDownOuttime;
		private System.Windows.Forms.Panel panelMap;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanelMain;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.NumericUpDown numericUpDownNetOuttime;
		private System.Windows.Forms.Button buttonAdd;
		private IxsaNor.CustomView.CloseableTabControl tabControl;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown numericUpDownCollectionInterval;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown numericUpDownNetCollectionInterval;
		
		/// <summary>
		/// Disposes resources used by the control.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.tableLayoutPanelMain = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.labelProctol = new System.Windows.Forms.Label();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
			this.panelCom = new System.Windows.Forms.Panel();
			this.tableLayoutPanelCOM = new System.Windows.Forms.TableLayoutPanel();
			this.numericUpDownCollectionInterval = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.comboBoxBaud = new System.Windows.Forms.ComboBox();
			this.comboBoxDataBit = new System.Windows.Forms.ComboBox();
			this.label5 = new System.Windows.Forms.Label();
			this.comboBoxStopBit = new System.Windows.Forms.ComboBox();
			this.label6 = new System.Windows.Forms.Label();
			this.comboBoxParity = new System.Windows.Forms.ComboBox();
			this.label7 = new System.Windows.Forms.Label();
			this.numericUpDownOuttime = new System.Windows.Forms.NumericUpDown();
			this.panelNet = new System.Windows.Forms.Panel();
			this.tableLayoutPanelNet = new System.Windows.Forms.TableLayoutPanel();
			this.numericUpDownNetCollectionInterval = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.label8 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.textBoxPort = new System.Windows.Forms.TextBox();
			this.textBoxIp = new System.Windows.Forms.TextBox();
			this.label11 = new System.Windows.Forms.Label();
			this.numericUpDownNetOuttime = new System.Windows.Forms.NumericUpDown();
			this.panelMap = new System.Windows.Forms.Panel();
			this.tabControl = new IxsaNor.CustomView.CloseableTabControl();
			this.tableLayoutPanelMain.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.tableLayoutPanel3.SuspendLayout();
			this.panelCom.SuspendLayout();
			this.tableLayoutPanelCOM.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownCollectionInterval)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownOuttime)).BeginInit();
			this.panelNet.SuspendLayout();
			this.tableLayoutPanelNet.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownNetCollectionInterval)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownNetOuttime)).BeginInit();
			this.panelMap.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanelMain
			// 
			this.tableLayoutPanelMain.ColumnCount = 2;
			this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
			this.tableLayoutPanelMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanel2, 0, 0);
			this.tableLayoutPanelMain.Controls.Add(this.tableLayoutPanel3, 1, 0);
			this.tableLayoutPanelMain.Controls.Add(this.panelMap, 0, 1);
			this.tableLayoutPanelMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelMain.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanelMain.Name = "tableLayoutPanelMain";
			this.tableLayoutPanelMain.RowCount = 2;
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelMain.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanelMain.Size = new System.Drawing.Size(886, 507);
			this.tableLayoutPanelMain.TabIndex = 0;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.ColumnCount = 1;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.Controls.Add(this.labelProctol, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.buttonAdd, 0, 1);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 3;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel2.Size = new System.Drawing.Size(84, 60);
			this.tableLayoutPanel2.TabIndex = 0;
			// 
			// labelProctol
			// 
			this.labelProctol.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this.labelProctol.Location = new System.Drawing.Point(3, 3);
			this.labelProctol.Name = "labelProctol";
			this.labelProctol.Size = new System.Drawing.Size(80, 23);
			this.labelProctol.TabIndex = 1;
			this.labelProctol.Text = "协议";
			this.labelProctol.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// buttonAdd
			// 
			this.buttonAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonAdd.Location = new System.Drawing.Point(3, 33);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(80, 23);
			this.buttonAdd.TabIndex = 10;
			this.buttonAdd.Text = "添加从机";
			this.buttonAdd.UseVisualStyleBackColor = true;
			this.buttonAdd.Click += new System.EventHandler(this.ButtonAddClick);
			// 
			// tableLayoutPanel3
			// 
			this.tableLayoutPanel3.ColumnCount = 2;
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel3.Controls.Add(this.panelCom, 0, 0);
			this.tableLayoutPanel3.Controls.Add(this.panelNet, 1, 0);
			this.tableLayoutPanel3.Location = new System.Drawing.Point(93, 3);
			this.tableLayoutPanel3.Name = "tableLayoutPanel3";
			this.tableLayoutPanel3.RowCount = 1;
			this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel3.Size = new System.Drawing.Size(790, 60);
			this.tableLayoutPanel3.TabIndex = 1;
			// 
			// panelCom
			// 
			this.panelCom.Controls.Add(this.tableLayoutPanelCOM);
			this.panelCom.Location = new System.Drawing.Point(3, 3);
			this.panelCom.Name = "panelCom";
			this.panelCom.Size = new System.Drawing.Size(430, 54);
			this.panelCom.TabIndex = 0;
			// 
			// tableLayoutPanelCOM
			// 
			this.tableLayoutPanelCOM.ColumnCount = 7;
			this.tableLayoutPanelCOM.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanelCOM.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
			this.tableLayoutPanelCOM.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanelCOM.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
			this.tableLayoutPanelCOM.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanelCOM.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
			this.tableLayoutPanelCOM.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelCOM.Controls.Add(this.numericUpDownCollectionInterval, 5, 1);
			this.tableLayoutPanelCOM.Controls.Add(this.label1, 4, 1);
			this.tableLayoutPanelCOM.Controls.Add(this.label3, 0, 0);
			this.tableLayoutPanelCOM.Controls.Add(this.label4, 0, 1);
			this.tableLayoutPanelCOM.Controls.Add(this.comboBoxBaud, 1, 0);
			this.tableLayoutPanelCOM.Controls.Add(this.comboBoxDataBit, 1, 1);
			this.tableLayoutPanelCOM.Controls.Add(this.label5, 2, 0);
			this.tableLayoutPanelCOM.Controls.Add(this.comboBoxStopBit, 3, 0);
			this.tableLayoutPanelCOM.Controls.Add(this.label6, 2, 1);
			this.tableLayoutPanelCOM.Controls.Add(this.comboBoxParity, 3, 1);
			this.tableLayoutPanelCOM.Controls.Add(this.label7, 4, 0);
			this.tableLayoutPanelCOM.Controls.Add(this.numericUpDownOuttime, 5, 0);
			this.tableLayoutPanelCOM.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanelCOM.Name = "tableLayoutPanelCOM";
			this.tableLayoutPanelCOM.RowCount = 3;
			this.tableLayoutPanelCOM.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanelCOM.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanelCOM.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelCOM.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanelCOM.Size = new System.Drawing.Size(430, 70);
			this.tableLayoutPanelCOM.TabIndex = 0;
			// 
			// numericUpDownCollectionInterval
			// 
			this.numericUpDownCollectionInterval.Increment = new decimal(new int[] {
									1000,
									0,
									0,
									0});
			this.numericUpDownCollectionInterval.Location = new System.Drawing.Point(343, 33);
			this.numericUpDownCollectionInterval.Maximum = new decimal(new int[] {
									120000,
									0,
									0,
									0});
			this.numericUpDownCollectionInterval.Minimum = new decimal(new int[] {
									10,
									0,
									0,
									0});
			this.numericUpDownCollectionInterval.Name = "numericUpDownCollectionInterval";
			this.numericUpDownCollectionInterval.Size = new System.Drawing.Size(74, 21);
			this.numericUpDownCollectionInterval.TabIndex = 6;
			this.numericUpDownCollectionInterval.Value = new decimal(new int[] {
									2000,
									0,
									0,
									0});
			// 
			// label1
			// 
			this.label1.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label1.Location = new System.Drawing.Point(283, 35);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(54, 20);
			this.label1.TabIndex = 10;
			this.label1.Text = "采集间隔";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label3
			// 
			this.label3.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label3.Location = new System.Drawing.Point(3, 3);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(54, 23);
			this.label3.TabIndex = 0;
			this.label3.Text = "波特率";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label4
			// 
			this.label4.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label4.Location = new System.Drawing.Point(3, 33);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(54, 23);
			this.label4.TabIndex = 1;
			this.label4.Text = "数据位";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxBaud
			// 
			this.comboBoxBaud.FormattingEnabled = true;
			this.comboBoxBaud.Items.AddRange(new object[] {
									"115200",
									"57600",
									"38400",
									"19200",
									"9600",
									"4800",
									"2400"});
			this.comboBoxBaud.Location = new System.Drawing.Point(63, 3);
			this.comboBoxBaud.Name = "comboBoxBaud";
			this.comboBoxBaud.Size = new System.Drawing.Size(74, 20);
			this.comboBoxBaud.TabIndex = 1;
			this.comboBoxBaud.Text = "115200";
			// 
			// comboBoxDataBit
			// 
			this.comboBoxDataBit.FormattingEnabled = true;
			this.comboBoxDataBit.Items.AddRange(new object[] {
									"8",
									"7"});
			this.comboBoxDataBit.Location = new System.Drawing.Point(63, 33);
			this.comboBoxDataBit.Name = "comboBoxDataBit";
			this.comboBoxDataBit.Size = new System.Drawing.Size(74, 20);
			this.comboBoxDataBit.TabIndex = 2;
			this.comboBoxDataBit.Text = "8";
			// 
			// label5
			// 
			this.label5.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label5.Location = new System.Drawing.Point(143, 5);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(54, 20);
			this.label5.TabIndex = 2;
			this.label5.Text = "停止位";
			this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxStopBit
			// 
			this.comboBoxStopBit.Dock = System.Windows.Forms.DockStyle.Fill;
			this.comboBoxStopBit.FormattingEnabled = true;
			this.comboBoxStopBit.Items.AddRange(new object[] {
									"1",
									"2"});
			this.comboBoxStopBit.Location = new System.Drawing.Point(203, 3);
			this.comboBoxStopBit.Name = "comboBoxStopBit";
			this.comboBoxStopBit.Size = new System.Drawing.Size(74, 20);
			this.comboBoxStopBit.TabIndex = 3;
			this.comboBoxStopBit.Text = "1";
			// 
			// label6
			// 
			this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.label6.Location = new System.Drawing.Point(143, 35);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(54, 20);
			this.label6.TabIndex = 3;
			this.label6.Text = "校验位";
			this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// comboBoxParity
			// 
			this.comboBoxParity.Dock = System.Windows.Forms.DockStyle.Fill;
			this.comboBoxParity.FormattingEnabled = true;
			this.comboBoxParity.Items.AddRange(new object[] {
									"NONE",
									"ODD",
									"EVEN"});
			this.comboBoxParity.Location = new System.Drawing.Point(203, 33);
			this.comboBoxParity.Name = "comboBoxParity";
			this.comboBoxParity.Size = new System.Drawing.Size(74, 20);
			this.comboBoxParity.TabIndex = 4;
			this.comboBoxParity.Text = "NONE";
			// 
			// label7
			// 
			this.label7.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label7.Location = new System.Drawing.Point(283, 5);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(54, 20);
			this.label7.TabIndex = 8;
			this.label7.Text = "超时时间";
			this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numericUpDownOuttime
			// 
			this.numericUpDownOuttime.Increment = new decimal(new int[] {
									1000,
									0,
									0,
									0});
			this.numericUpDownOuttime.Location = new System.Drawing.Point(343, 3);
			this.numericUpDownOuttime.Maximum = new decimal(new int[] {
									120000,
									0,
									0,
									0});
			this.numericUpDownOuttime.Minimum = new decimal(new int[] {
									100,
									0,
									0,
									0});
			this.numericUpDownOuttime.Name = "numericUpDownOuttime";
			this.numericUpDownOuttime.Size = new System.Drawing.Size(74, 21);
			this.numericUpDownOuttime.TabIndex = 5;
			this.numericUpDownOuttime.Value = new decimal(new int[] {
									2000,
									0,
									0,
									0});
			// 
			// panelNet
			// 
			this.panelNet.Controls.Add(this.tableLayoutPanelNet);
			this.panelNet.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelNet.Location = new System.Drawing.Point(439, 3);
			this.panelNet.Name = "panelNet";
			this.panelNet.Size = new System.Drawing.Size(474, 54);
			this.panelNet.TabIndex = 1;
			// 
			// tableLayoutPanelNet
			// 
			this.tableLayoutPanelNet.ColumnCount = 7;
			this.tableLayoutPanelNet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
			this.tableLayoutPanelNet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this.tableLayoutPanelNet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanelNet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanelNet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
			this.tableLayoutPanelNet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanelNet.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanelNet.Controls.Add(this.numericUpDownNetCollectionInterval, 3, 1);
			this.tableLayoutPanelNet.Controls.Add(this.label2, 2, 1);
			this.tableLayoutPanelNet.Controls.Add(this.label8, 0, 0);
			this.tableLayoutPanelNet.Controls.Add(this.label9, 0, 1);
			this.tableLayoutPanelNet.Controls.Add(this.textBoxPort, 1, 1);
			this.tableLayoutPanelNet.Controls.Add(this.textBoxIp, 1, 0);
			this.tableLayoutPanelNet.Controls.Add(this.label11, 2, 0);
			this.tableLayoutPanelNet.Controls.Add(this.numericUpDownNetOuttime, 3, 0);
			this.tableLayoutPanelNet.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanelNet.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanelNet.Name = "tableLayoutPanelNet";
			this.tableLayoutPanelNet.RowCount = 3;
			this.tableLayoutPanelNet.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanelNet.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanelNet.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanelNet.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanelNet.Size = new System.Drawing.Size(474, 54);
			this.tableLayoutPanelNet.TabIndex = 0;
			// 
			// numericUpDownNetCollectionInterval
			// 
			this.numericUpDownNetCollectionInterval.Increment = new decimal(new int[] {
									1000,
									0,
									0,
									0});
			this.numericUpDownNetCollectionInterval.Location = new System.Drawing.Point(243, 33);
			this.numericUpDownNetCollectionInterval.Maximum = new decimal(new int[] {
									120000,
									0,
									0,
									0});
			this.numericUpDownNetCollectionInterval.Minimum = new decimal(new int[] {
									10,
									0,
									0,
									0});
			this.numericUpDownNetCollectionInterval.Name = "numericUpDownNetCollectionInterval";
			this.numericUpDownNetCollectionInterval.Size = new System.Drawing.Size(54, 21);
			this.numericUpDownNetCollectionInterval.TabIndex = 4;
			this.numericUpDownNetCollectionInterval.Value = new decimal(new int[] {
									2000,
									0,
									0,
									0});
			// 
			// label2
			// 
			this.label2.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label2.Location = new System.Drawing.Point(183, 35);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(54, 20);
			this.label2.TabIndex = 11;
			this.label2.Text = "采集间隔";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label8
			// 
			this.label8.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label8.Location = new System.Drawing.Point(23, 3);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(54, 23);
			this.label8.TabIndex = 0;
			this.label8.Text = "IP";
			this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// label9
			// 
			this.label9.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label9.Location = new System.Drawing.Point(3, 30);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(74, 30);
			this.label9.TabIndex = 1;
			this.label9.Text = "端口";
			this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxPort
			// 
			this.textBoxPort.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxPort.Location = new System.Drawing.Point(83, 33);
			this.textBoxPort.Name = "textBoxPort";
			this.textBoxPort.Size = new System.Drawing.Size(94, 21);
			this.textBoxPort.TabIndex = 2;
			this.textBoxPort.Text = "502";
			// 
			// textBoxIp
			// 
			this.textBoxIp.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxIp.Location = new System.Drawing.Point(83, 3);
			this.textBoxIp.Name = "textBoxIp";
			this.textBoxIp.Size = new System.Drawing.Size(94, 21);
			this.textBoxIp.TabIndex = 1;
			this.textBoxIp.Text = "192.168.1.2";
			this.textBoxIp.TextChanged += new System.EventHandler(this.ValidateIpTextBox);
			// 
			// label11
			// 
			this.label11.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.label11.Location = new System.Drawing.Point(183, 5);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(54, 20);
			this.label11.TabIndex = 9;
			this.label11.Text = "超时时间";
			this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// numericUpDownNetOuttime
			// 
			this.numericUpDownNetOuttime.Increment = new decimal(new int[] {
									1000,
									0,
									0,
									0});
			this.numericUpDownNetOuttime.Location = new System.Drawing.Point(243, 3);
			this.numericUpDownNetOuttime.Maximum = new decimal(new int[] {
									120000,
									0,
									0,
									0});
			this.numericUpDownNetOuttime.Minimum = new decimal(new int[] {
									100,
									0,
									0,
									0});
			this.numericUpDownNetOuttime.Name = "numericUpDownNetOuttime";
			this.numericUpDownNetOuttime.Size = new System.Drawing.Size(54, 21);
			this.numericUpDownNetOuttime.TabIndex = 3;
			this.numericUpDownNetOuttime.Value = new decimal(new int[] {
									2000,
									0,
									0,
									0});
			// 
			// panelMap
			// 
			this.tableLayoutPanelMain.SetColumnSpan(this.panelMap, 2);
			this.panelMap.Controls.Add(this.tabControl);
			this.panelMap.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelMap.Location = new System.Drawing.Point(3, 69);
			this.panelMap.Name = "panelMap";
			this.panelMap.Size = new System.Drawing.Size(880, 435);
			this.panelMap.TabIndex = 2;
			// 
			// tabControl
			// 
			this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
			this.tabControl.Location = new System.Drawing.Point(0, 0);
			this.tabControl.Margin = new System.Windows.Forms.Padding(0);
			this.tabControl.Name = "tabControl";
			this.tabControl.Padding = new System.Drawing.Point(0, 0);
			this.tabControl.SelectedIndex = 0;
			this.tabControl.Size = new System.Drawing.Size(880, 435);
			this.tabControl.TabIndex = 0;
			// 
			// UserControlModbus
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanelMain);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "UserControlModbus";
			this.Size = new System.Drawing.Size(886, 507);
			this.Load += new System.EventHandler(this.UserControlModbusLoad);
			this.tableLayoutPanelMain.ResumeLayout(false);
			this.tableLayoutPanel2.ResumeLayout(false);
			this.tableLayoutPanel3.ResumeLayout(false);
			this.panelCom.ResumeLayout(false);
			this.tableLayoutPanelCOM.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownCollectionInterval)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownOuttime)).EndInit();
			this.panelNet.ResumeLayout(false);
			this.tableLayoutPanelNet.ResumeLayout(false);
			this.tableLayoutPanelNet.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownNetCollectionInterval)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.numericUpDownNetOuttime)).EndInit();
			this.panelMap.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
