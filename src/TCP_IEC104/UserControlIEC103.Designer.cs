using System.ComponentModel;
using System.Windows.Forms;

namespace IxsaNor.TCP_IEC104
{
    partial class UserControlIEC103
    {
        private IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private IxsaNor.CustomView.EXListView exListView1;
        private Label label1;
        private Label label2;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private NumericUpDown numericUpDownAddress;
        private TextBox textBoxCpu;
        private Label label3;
        private NumericUpDown numericUpDownReadALL;
        private ToolTip toolTipCpuAddr;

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
            this.components = new System.ComponentModel.Container();
            tableLayoutPanel1 = new TableLayoutPanel();
            exListView1 = new CustomView.EXListView();
            columnHeader1 = new ColumnHeader();
            columnHeader2 = new ColumnHeader();
            columnHeader3 = new ColumnHeader();
            label1 = new Label();
            label2 = new Label();
            numericUpDownAddress = new NumericUpDown();
            textBoxCpu = new TextBox();
            label3 = new Label();
            numericUpDownReadALL = new NumericUpDown();
            toolTipCpuAddr = new ToolTip(components);
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numericUpDownAddress).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownReadALL).BeginInit();
            SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            tableLayoutPanel1.ColumnCount = 5;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 160F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Controls.Add(exListView1, 0, 2);
            tableLayoutPanel1.Controls.Add(label1, 0, 0);
            tableLayoutPanel1.Controls.Add(label2, 0, 1);
            tableLayoutPanel1.Controls.Add(numericUpDownAddress, 1, 0);
            tableLayoutPanel1.Controls.Add(textBoxCpu, 1, 1);
            tableLayoutPanel1.Controls.Add(label3, 2, 0);
            tableLayoutPanel1.Controls.Add(numericUpDownReadALL, 3, 0);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            tableLayoutPanel1.Margin = new Padding(4);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 3;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 40F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new System.Drawing.Size(588, 299);
            tableLayoutPanel1.TabIndex = 0;
            // 
            // exListView1
            // 
            exListView1.CheckBoxes = true;
            exListView1.Columns.AddRange(new ColumnHeader[] { columnHeader1, columnHeader2, columnHeader3 });
            tableLayoutPanel1.SetColumnSpan(exListView1, 5);
            exListView1.ControlPadding = 4;
            exListView1.Dock = DockStyle.Fill;
            exListView1.FullRowSelect = true;
            exListView1.Location = new System.Drawing.Point(4, 84);
            exListView1.Margin = new Padding(4);
            exListView1.Name = "exListView1";
            exListView1.OwnerDraw = true;
            exListView1.Size = new System.Drawing.Size(580, 211);
            exListView1.SortEnable = false;
            exListView1.TabIndex = 0;
            exListView1.UseCompatibleStateImageBehavior = false;
            exListView1.View = View.Details;
            exListView1.SelectedIndexChanged += ExListView1SelectedIndexChanged;
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "序号";
            columnHeader1.Width = 100;
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "类别";
            columnHeader2.Width = 100;
            // 
            // columnHeader3
            // 
            columnHeader3.Text = "类别号";
            columnHeader3.Width = 180;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Right;
            label1.Location = new System.Drawing.Point(4, 0);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(92, 40);
            label1.TabIndex = 1;
            label1.Text = "地址";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Right;
            label2.Location = new System.Drawing.Point(4, 40);
            label2.Margin = new Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(92, 40);
            label2.TabIndex = 2;
            label2.Text = "CPU地址";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numericUpDownAddress
            // 
            numericUpDownAddress.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            numericUpDownAddress.Location = new System.Drawing.Point(104, 7);
            numericUpDownAddress.Margin = new Padding(4);
            numericUpDownAddress.Maximum = new decimal(new int[] 
            {
                255, 0, 0, 0
            });
            numericUpDownAddress.Name = "numericUpDownAddress";
            numericUpDownAddress.Size = new System.Drawing.Size(152, 26);
            numericUpDownAddress.TabIndex = 12;
            numericUpDownAddress.Value = new decimal(new int[] 
            {
                1, 0, 0, 0
            });
            // 
            // textBoxCpu
            // 
            textBoxCpu.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxCpu.Location = new System.Drawing.Point(104, 47);
            textBoxCpu.Margin = new Padding(4);
            textBoxCpu.Name = "textBoxCpu";
            textBoxCpu.Size = new System.Drawing.Size(152, 26);
            textBoxCpu.TabIndex = 13;
            textBoxCpu.Text = "1";
            toolTipCpuAddr.SetToolTip(textBoxCpu, "CPU地址默认可不填，以逗号隔开如：1,2,3");
            // 
            // label3
            // 
            label3.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            label3.Location = new System.Drawing.Point(264, 0);
            label3.Margin = new Padding(4, 0, 4, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(152, 40);
            label3.TabIndex = 14;
            label3.Text = "总召唤时间（秒）";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // numericUpDownReadALL
            // 
            numericUpDownReadALL.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            numericUpDownReadALL.Location = new System.Drawing.Point(424, 7);
            numericUpDownReadALL.Margin = new Padding(4);
            numericUpDownReadALL.Maximum = new decimal(new int[] 
            {
                180, 0, 0, 0
            });
            numericUpDownReadALL.Minimum = new decimal(new int[] 
            {
                10, 0, 0, 0
            });
            numericUpDownReadALL.Name = "numericUpDownReadALL";
            numericUpDownReadALL.Size = new System.Drawing.Size(152, 26);
            numericUpDownReadALL.TabIndex = 15;
            numericUpDownReadALL.Value = new decimal(new int[] 
            {
                60, 0, 0, 0
            });
            // 
            // UserControlIEC104
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tableLayoutPanel1);
            Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            Margin = new Padding(4);
            Name = "UserControlIEC104";
            Size = new System.Drawing.Size(588, 299);
            Load += UserControlIEC103Load;
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numericUpDownAddress).EndInit();
            ((System.ComponentModel.ISupportInitialize)numericUpDownReadALL).EndInit();
            ResumeLayout(false);
        }
    }
}
