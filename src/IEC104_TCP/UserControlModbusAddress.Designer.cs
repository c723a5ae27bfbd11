namespace IxsaNor.IEC104_TCP
{
	partial class UserControlModbusAddress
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
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
			this.buttonPageUp = new System.Windows.Forms.Button();
			this.buttonPageDown = new System.Windows.Forms.Button();
			this.textBoxPageIndex = new System.Windows.Forms.TextBox();
			this.buttonPageGoto = new System.Windows.Forms.Button();
			this.labelPageCount = new System.Windows.Forms.Label();
			this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
			this.buttonAdd = new System.Windows.Forms.Button();
			this.buttonClear = new System.Windows.Forms.Button();
			this.exListViewAddr = new IxsaNor.CustomView.EXListView();
			this.Index = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDevice = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderVar = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDataType = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderAddr = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderLen = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDelete = new System.Windows.Forms.ColumnHeader();
			this.buttonRecalculate = new System.Windows.Forms.Button();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableLayoutPanel5.SuspendLayout();
			this.tableLayoutPanel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel5, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.exListViewAddr, 0, 1);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 3;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(550, 462);
			this.tableLayoutPanel1.TabIndex = 0;
			// 
			// tableLayoutPanel5
			// 
			this.tableLayoutPanel5.ColumnCount = 8;
			this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 532F));
			this.tableLayoutPanel5.Controls.Add(this.buttonPageUp, 0, 0);
			this.tableLayoutPanel5.Controls.Add(this.buttonPageDown, 1, 0);
			this.tableLayoutPanel5.Controls.Add(this.textBoxPageIndex, 2, 0);
			this.tableLayoutPanel5.Controls.Add(this.buttonPageGoto, 3, 0);
			this.tableLayoutPanel5.Controls.Add(this.labelPageCount, 4, 0);
			this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel5.Location = new System.Drawing.Point(0, 432);
			this.tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel5.Name = "tableLayoutPanel5";
			this.tableLayoutPanel5.RowCount = 1;
			this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel5.Size = new System.Drawing.Size(550, 30);
			this.tableLayoutPanel5.TabIndex = 3;
			// 
			// buttonPageUp
			// 
			this.buttonPageUp.Location = new System.Drawing.Point(3, 3);
			this.buttonPageUp.Name = "buttonPageUp";
			this.buttonPageUp.Size = new System.Drawing.Size(54, 19);
			this.buttonPageUp.TabIndex = 0;
			this.buttonPageUp.Text = "上一页";
			this.buttonPageUp.UseVisualStyleBackColor = true;
			this.buttonPageUp.Click += new System.EventHandler(this.ButtonPageUpClick);
			// 
			// buttonPageDown
			// 
			this.buttonPageDown.Location = new System.Drawing.Point(63, 3);
			this.buttonPageDown.Name = "buttonPageDown";
			this.buttonPageDown.Size = new System.Drawing.Size(54, 19);
			this.buttonPageDown.TabIndex = 1;
			this.buttonPageDown.Text = "下一页";
			this.buttonPageDown.UseVisualStyleBackColor = true;
			this.buttonPageDown.Click += new System.EventHandler(this.ButtonPageDownClick);
			// 
			// textBoxPageIndex
			// 
			this.textBoxPageIndex.Location = new System.Drawing.Point(123, 3);
			this.textBoxPageIndex.Name = "textBoxPageIndex";
			this.textBoxPageIndex.Size = new System.Drawing.Size(54, 21);
			this.textBoxPageIndex.TabIndex = 2;
			// 
			// buttonPageGoto
			// 
			this.buttonPageGoto.Location = new System.Drawing.Point(183, 3);
			this.buttonPageGoto.Name = "buttonPageGoto";
			this.buttonPageGoto.Size = new System.Drawing.Size(54, 19);
			this.buttonPageGoto.TabIndex = 3;
			this.buttonPageGoto.Text = "转到";
			this.buttonPageGoto.UseVisualStyleBackColor = true;
			this.buttonPageGoto.Click += new System.EventHandler(this.ButtonPageGotoClick);
			// 
			// labelPageCount
			// 
			this.labelPageCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left)));
			this.labelPageCount.Location = new System.Drawing.Point(243, 0);
			this.labelPageCount.Name = "labelPageCount";
			this.labelPageCount.Size = new System.Drawing.Size(94, 30);
			this.labelPageCount.TabIndex = 4;
			this.labelPageCount.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tableLayoutPanel2
			// 
			this.tableLayoutPanel2.ColumnCount = 9;
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 80F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 60F));
			this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tableLayoutPanel2.Controls.Add(this.buttonAdd, 0, 0);
			this.tableLayoutPanel2.Controls.Add(this.buttonClear, 1, 0);
			this.tableLayoutPanel2.Controls.Add(this.buttonRecalculate, 3, 0);
			this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel2.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel2.Name = "tableLayoutPanel2";
			this.tableLayoutPanel2.RowCount = 1;
			this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel2.Size = new System.Drawing.Size(550, 30);
			this.tableLayoutPanel2.TabIndex = 0;
			// 
			// buttonAdd
			// 
			this.buttonAdd.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.buttonAdd.Location = new System.Drawing.Point(3, 6);
			this.buttonAdd.Margin = new System.Windows.Forms.Padding(0);
			this.buttonAdd.Name = "buttonAdd";
			this.buttonAdd.Size = new System.Drawing.Size(74, 18);
			this.buttonAdd.TabIndex = 18;
			this.buttonAdd.Text = "导入数据点";
			this.buttonAdd.UseVisualStyleBackColor = true;
			this.buttonAdd.Click += new System.EventHandler(this.ButtonAddClick);
			// 
			// buttonClear
			// 
			this.buttonClear.Anchor = System.Windows.Forms.AnchorStyles.None;
			this.buttonClear.Location = new System.Drawing.Point(83, 6);
			this.buttonClear.Margin = new System.Windows.Forms.Padding(0);
			this.buttonClear.Name = "buttonClear";
			this.buttonClear.Size = new System.Drawing.Size(74, 18);
			this.buttonClear.TabIndex = 19;
			this.buttonClear.Text = "清空";
			this.buttonClear.UseVisualStyleBackColor = true;
			this.buttonClear.Click += new System.EventHandler(this.ButtonClearClick);
			// 
			// exListViewAddr
			// 
			this.exListViewAddr.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.Index,
			this.columnHeaderDevice,
			this.columnHeaderVar,
			this.columnHeaderDataType,
			this.columnHeaderAddr,
			this.columnHeaderLen,
			this.columnHeaderDelete});
			this.exListViewAddr.ControlPadding = 4;
			this.exListViewAddr.Dock = System.Windows.Forms.DockStyle.Fill;
			this.exListViewAddr.FullRowSelect = true;
			this.exListViewAddr.Location = new System.Drawing.Point(3, 33);
			this.exListViewAddr.Name = "exListViewAddr";
			this.exListViewAddr.OwnerDraw = true;
			this.exListViewAddr.Size = new System.Drawing.Size(544, 396);
			this.exListViewAddr.SortEnable = false;
			this.exListViewAddr.TabIndex = 1;
			this.exListViewAddr.UseCompatibleStateImageBehavior = false;
			this.exListViewAddr.View = System.Windows.Forms.View.Details;
			// 
			// Index
			// 
			this.Index.Text = "序号";
			this.Index.Width = 45;
			// 
			// columnHeaderDevice
			// 
			this.columnHeaderDevice.Text = "设备名称";
			this.columnHeaderDevice.Width = 100;
			// 
			// columnHeaderVar
			// 
			this.columnHeaderVar.Text = "变量/标签名";
			this.columnHeaderVar.Width = 120;
			// 
			// columnHeaderDataType
			// 
			this.columnHeaderDataType.Text = "数据类型";
			this.columnHeaderDataType.Width = 80;
			// 
			// columnHeaderAddr
			// 
			this.columnHeaderAddr.Text = "Modbus地址";
			this.columnHeaderAddr.Width = 100;
			// 
			// columnHeaderLen
			// 
			this.columnHeaderLen.Text = "长度";
			// 
			// columnHeaderDelete
			// 
			this.columnHeaderDelete.Text = "删除";
			this.columnHeaderDelete.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// buttonRecalculate
			// 
			this.buttonRecalculate.Location = new System.Drawing.Point(243, 3);
			this.buttonRecalculate.Name = "buttonRecalculate";
			this.buttonRecalculate.Size = new System.Drawing.Size(94, 23);
			this.buttonRecalculate.TabIndex = 20;
			this.buttonRecalculate.Text = "重新计算地址";
			this.buttonRecalculate.UseVisualStyleBackColor = true;
			this.buttonRecalculate.Click += new System.EventHandler(this.ButtonRecalculateClick);
			// 
			// UserControlModbusAddress
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "UserControlModbusAddress";
			this.Size = new System.Drawing.Size(550, 462);
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel5.ResumeLayout(false);
			this.tableLayoutPanel5.PerformLayout();
			this.tableLayoutPanel2.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
		private System.Windows.Forms.Button buttonAdd;
		private System.Windows.Forms.Button buttonClear;
		private IxsaNor.CustomView.EXListView exListViewAddr;
		private System.Windows.Forms.ColumnHeader columnHeaderAddr;
		private System.Windows.Forms.ColumnHeader columnHeaderDataType;
		private System.Windows.Forms.ColumnHeader columnHeaderDelete;
		private System.Windows.Forms.ColumnHeader Index;
		private System.Windows.Forms.ColumnHeader columnHeaderDevice;
		private System.Windows.Forms.ColumnHeader columnHeaderVar;
		private System.Windows.Forms.ColumnHeader columnHeaderLen;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
		private System.Windows.Forms.Button buttonPageUp;
		private System.Windows.Forms.Button buttonPageDown;
		private System.Windows.Forms.TextBox textBoxPageIndex;
		private System.Windows.Forms.Button buttonPageGoto;
		private System.Windows.Forms.Label labelPageCount;
		private System.Windows.Forms.Button buttonRecalculate;
	}
}
