using System.Windows.Forms;

namespace IxsaNor.BACnetMqttGateway.UserControls
{
    partial class UserControlTagList
    {
        private System.ComponentModel.IContainer components = null;

        private Label labelTitle;
        private Label labelHint;
        private FlowLayoutPanel panelButtons;
        private Button btnAdd;
        private Button btnDelete;
        private Panel panelGrid;
        private DataGridView dataGridViewTags;
        private DataGridViewTextBoxColumn colIndex;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewComboBoxColumn colType;
        private DataGridViewTextBoxColumn colAddress;
        private DataGridViewTextBoxColumn colBit;
        private DataGridViewComboBoxColumn colAccess;
        private DataGridViewTextBoxColumn colInit;
        private DataGridViewComboBoxColumn colSrc;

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
            this.labelHint = new System.Windows.Forms.Label();
            this.panelButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.dataGridViewTags = new System.Windows.Forms.DataGridView();
            this.panelGrid = new System.Windows.Forms.Panel();
            this.colIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colAccess = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colInit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSrc = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.panelButtons.SuspendLayout();
            this.panelGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTags)).BeginInit();
            this.SuspendLayout();
            //
            // labelTitle
            //
            this.labelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTitle.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
            this.labelTitle.Location = new System.Drawing.Point(0, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Padding = new System.Windows.Forms.Padding(7, 0, 0, 0);
            this.labelTitle.Size = new System.Drawing.Size(900, 30);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "标签";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // labelHint
            //
            this.labelHint.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelHint.ForeColor = System.Drawing.SystemColors.GrayText;
            this.labelHint.Location = new System.Drawing.Point(0, 30);
            this.labelHint.Name = "labelHint";
            this.labelHint.Padding = new System.Windows.Forms.Padding(9, 1, 6, 1);
            this.labelHint.Size = new System.Drawing.Size(900, 26);
            this.labelHint.TabIndex = 1;
            this.labelHint.Text = "“源(src)”非空 = 桥接导入已有点（type 继承源），本地定义才填类型/初值/访问。";
            //
            // panelButtons
            //
            this.panelButtons.AutoSize = true;
            this.panelButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelButtons.Controls.Add(this.btnAdd);
            this.panelButtons.Controls.Add(this.btnDelete);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelButtons.Location = new System.Drawing.Point(0, 56);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(900, 30);
            this.panelButtons.TabIndex = 2;
            this.panelButtons.Margin = new System.Windows.Forms.Padding(0);
            //
            // btnAdd
            //
            this.btnAdd.Location = new System.Drawing.Point(0, 0);
            this.btnAdd.Margin = new System.Windows.Forms.Padding(0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(110, 30);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "添加标签";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            //
            // btnDelete
            //
            this.btnDelete.Location = new System.Drawing.Point(110, 0);
            this.btnDelete.Margin = new System.Windows.Forms.Padding(0);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(110, 30);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.Text = "删除选中";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            //
            // dataGridViewTags
            //
            this.dataGridViewTags.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIndex,
            this.colName,
            this.colType,
            this.colAddress,
            this.colBit,
            this.colAccess,
            this.colInit,
            this.colSrc});
            this.dataGridViewTags.AllowUserToAddRows = false;
            this.dataGridViewTags.AllowUserToResizeRows = false;
            this.dataGridViewTags.AllowUserToDeleteRows = false;
            this.dataGridViewTags.ColumnHeadersHeight = 28;
            this.dataGridViewTags.Margin = new System.Windows.Forms.Padding(0);
            this.dataGridViewTags.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridViewTags.Location = new System.Drawing.Point(0, 86);
            this.dataGridViewTags.Name = "dataGridViewTags";
            this.dataGridViewTags.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewTags.Size = new System.Drawing.Size(900, 464);
            this.dataGridViewTags.TabIndex = 3;
            this.dataGridViewTags.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewTags_CellClick);
            this.dataGridViewTags.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridViewTags_CellFormatting);
            this.dataGridViewTags.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewTags_ColumnHeaderMouseClick);
            this.dataGridViewTags.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewTags_CellEndEdit);
            this.dataGridViewTags.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewTags_CellEnter);
            this.dataGridViewTags.Enter += new System.EventHandler(this.dataGridViewTags_Enter);
            this.dataGridViewTags.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridViewTags_CellValidating);
            this.dataGridViewTags.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridViewTags_CurrentCellDirtyStateChanged);
            this.dataGridViewTags.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewTags_DataError);
            this.dataGridViewTags.DefaultValuesNeeded += new System.Windows.Forms.DataGridViewRowEventHandler(this.dataGridViewTags_DefaultValuesNeeded);
            this.dataGridViewTags.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridViewTags_EditingControlShowing);
            this.dataGridViewTags.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridViewTags_KeyDown);
            //
            // panelGrid
            //
            this.panelGrid.Controls.Add(this.dataGridViewTags);
            this.panelGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelGrid.Margin = new System.Windows.Forms.Padding(0);
            this.panelGrid.Name = "panelGrid";
            this.panelGrid.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this.panelGrid.Size = new System.Drawing.Size(900, 200);
            //
            // colIndex
            //
            this.colIndex.HeaderText = "序号";
            this.colIndex.Name = "colIndex";
            this.colIndex.ReadOnly = true;
            this.colIndex.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colIndex.Width = 60;
            //
            // colName
            //
            this.colName.HeaderText = "名称";
            this.colName.Name = "colName";
            this.colName.Width = 150;
            //
            // colType
            //
            this.colType.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.colType.HeaderText = "类型";
            this.colType.Name = "colType";
            this.colType.Width = 110;
            //
            // colAddress
            //
            this.colAddress.HeaderText = "地址";
            this.colAddress.Name = "colAddress";
            this.colAddress.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Programmatic;
            this.colAddress.Width = 80;
            //
            // colBit
            //
            this.colBit.HeaderText = "位(0-15)";
            this.colBit.Name = "colBit";
            this.colBit.Width = 95;
            //
            // colAccess
            //
            this.colAccess.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.colAccess.HeaderText = "访问";
            this.colAccess.Items.AddRange(new object[] { "读写", "只读" });
            this.colAccess.Name = "colAccess";
            this.colAccess.Width = 80;
            //
            // colInit
            //
            this.colInit.HeaderText = "初值";
            this.colInit.Name = "colInit";
            this.colInit.Width = 80;
            //
            // colSrc
            //
            this.colSrc.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.colSrc.HeaderText = "源(src)";
            this.colSrc.Name = "colSrc";
            this.colSrc.Width = 280;
            //
            // UserControlTagList
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelGrid);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.labelHint);
            this.Controls.Add(this.labelTitle);
            this.Font = new System.Drawing.Font("宋体", 12F);
            this.Name = "UserControlTagList";
            this.Size = new System.Drawing.Size(900, 550);
            this.panelButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTags)).EndInit();
            this.panelGrid.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
