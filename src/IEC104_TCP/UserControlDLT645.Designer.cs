namespace IxsaNor.IEC104_TCP
{
    partial class UserControlDLT645
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.exListViewDLT = new IxsaNor.CustomView.EXListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeaderNameTAG = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.checkBoxSelectAll = new System.Windows.Forms.CheckBox();
            this.textBoxAddress = new System.Windows.Forms.TextBox();
            this.comboBoxlVersion = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.exListViewDLT, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxSelectAll, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.textBoxAddress, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxlVersion, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.Size = new System.Drawing.Size(436, 383);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // exListViewDLT
            // 
            this.exListViewDLT.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeaderNameTAG,
            this.columnHeader3});
            this.tableLayoutPanel1.SetColumnSpan(this.exListViewDLT, 4);
            this.exListViewDLT.ControlPadding = 4;
            this.exListViewDLT.Dock = System.Windows.Forms.DockStyle.Fill;
            this.exListViewDLT.FullRowSelect = true;
            this.exListViewDLT.GridLines = true;
            this.exListViewDLT.Location = new System.Drawing.Point(0, 80);
            this.exListViewDLT.Margin = new System.Windows.Forms.Padding(0);
            this.exListViewDLT.Name = "exListViewDLT";
            this.exListViewDLT.OwnerDraw = true;
            this.exListViewDLT.Size = new System.Drawing.Size(436, 303);
            this.exListViewDLT.SortEnable = false;
            this.exListViewDLT.TabIndex = 4;
            this.exListViewDLT.UseCompatibleStateImageBehavior = false;
            this.exListViewDLT.View = System.Windows.Forms.View.Details;
            this.exListViewDLT.SelectedIndexChanged += new System.EventHandler(this.ExListViewDLTSelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "序号";
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "选择";
            // 
            // columnHeaderNameTAG
            // 
            this.columnHeaderNameTAG.Text = "名称/标签";
            this.columnHeaderNameTAG.Width = 160;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "数据项名称";
            this.columnHeader3.Width = 160;
            // 
            // checkBoxSelectAll
            // 
            this.checkBoxSelectAll.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.checkBoxSelectAll.Location = new System.Drawing.Point(324, 44);
            this.checkBoxSelectAll.Margin = new System.Windows.Forms.Padding(4);
            this.checkBoxSelectAll.Name = "checkBoxSelectAll";
            this.checkBoxSelectAll.Size = new System.Drawing.Size(92, 32);
            this.checkBoxSelectAll.TabIndex = 6;
            this.checkBoxSelectAll.Text = "全选";
            this.checkBoxSelectAll.UseVisualStyleBackColor = true;
            this.checkBoxSelectAll.CheckedChanged += new System.EventHandler(this.CheckBoxSelectAllCheckedChanged);
            // 
            // textBoxAddress
            // 
            this.textBoxAddress.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.textBoxAddress.Location = new System.Drawing.Point(164, 47);
            this.textBoxAddress.Margin = new System.Windows.Forms.Padding(4);
            this.textBoxAddress.MaxLength = 12;
            this.textBoxAddress.Name = "textBoxAddress";
            this.textBoxAddress.Size = new System.Drawing.Size(152, 26);
            this.textBoxAddress.TabIndex = 2;
            this.textBoxAddress.Text = "AAAAAAAAAAAA";
            // 
            // comboBoxlVersion
            // 
            this.comboBoxlVersion.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.comboBoxlVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxlVersion.FormattingEnabled = true;
            this.comboBoxlVersion.Items.AddRange(new object[] {
            "DLT645/2007",
            "DLT645/1997"});
            this.comboBoxlVersion.Location = new System.Drawing.Point(164, 8);
            this.comboBoxlVersion.Margin = new System.Windows.Forms.Padding(4);
            this.comboBoxlVersion.Name = "comboBoxlVersion";
            this.comboBoxlVersion.Size = new System.Drawing.Size(152, 24);
            this.comboBoxlVersion.TabIndex = 5;
            this.comboBoxlVersion.SelectedIndexChanged += new System.EventHandler(this.ComboBoxlVersionSelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(4, 40);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(152, 40);
            this.label1.TabIndex = 0;
            this.label1.Text = "通讯地址/电表号：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label2.Location = new System.Drawing.Point(4, 0);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(152, 40);
            this.label2.TabIndex = 1;
            this.label2.Text = "协议版本：";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // UserControlDLT645
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "UserControlDLT645";
            this.Size = new System.Drawing.Size(436, 383);
            this.Load += new System.EventHandler(this.UserControl1Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxAddress;
        private IxsaNor.CustomView.EXListView exListViewDLT;
        private System.Windows.Forms.ComboBox comboBoxlVersion;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private System.Windows.Forms.CheckBox checkBoxSelectAll;
        private System.Windows.Forms.ColumnHeader columnHeaderNameTAG;

    }
}
