/*
 * Lets the user pick data points to import into a data group, in a dialog that lists the sources
 * returned by PathResolver.CollectSources for the given config. On Load the grid is filled with
 * one row per source, skipping paths already used. In BACnet mode it also skips "bacnet."
 * self-references, types that do not fit the fixed object type, and read-only sources when that
 * object type is an output or value. The OK button copies the checked rows into SelectedPoints and
 * closes with DialogResult.OK, so callers read that list only after ShowDialog returns OK. The
 * header cell of the check column is custom-painted as a select-all checkbox, and clicking it
 * toggles every row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxsaNor.BACnetMqttGateway.Config;
using IxsaNor.BACnetMqttGateway.Model;

namespace IxsaNor.BACnetMqttGateway
{
    /// <summary>
    /// 从已连接 Modbus/MQTT 里按路径选要导入的点，在本数据组的表格里新建为点。
    /// </summary>
    public class SelectImportPointsForm : Form
    {
        /// <summary>
        /// One checked grid row as handed back to the caller; Writable is rebuilt from the "读写"
        /// label and ObjectType is read from the hidden object column, which Load fills with an
        /// empty string.
        /// </summary>
        public class ImportedPoint
        {
            public string Path;
            public string SourceType;
            public bool Writable;
            public string ObjectType;
            public string PointName;
        }

        /// <summary>
        /// Cleared and refilled on each OK click, so it reflects only the last successful
        /// confirmation.
        /// </summary>
        public readonly List<ImportedPoint> SelectedPoints = new List<ImportedPoint>();

        private readonly GatewayConfig _config;
        private readonly bool _isBacnet;
        /// <summary>
        /// A null argument becomes an empty set, so the Load filter never needs a null check.
        /// </summary>
        private readonly HashSet<string> _usedPaths;
        private readonly string _bacnetObjectType;

        private IContainer components;
        private Label labelHint;
        private DataGridView dataGridView;
        private DataGridViewTextBoxColumn colIndex;
        private DataGridViewCheckBoxColumn colCheck;
        private DataGridViewTextBoxColumn colPointName;
        private DataGridViewTextBoxColumn colPath;
        private DataGridViewTextBoxColumn colType;
        private DataGridViewTextBoxColumn colRW;
        private DataGridViewComboBoxColumn colObject;
        private DataGridViewTextBoxColumn colName;
        private FlowLayoutPanel panelBottom;
        private Button buttonOk;
        private Button buttonCancel;

        /// <summary>按 BACnet 对象类型返回兼容的源数据类型。</summary>
        public static string[] SourceTypesFor(string obj)
        {
            // Anything not matched above, including null, AI, AO and AV, falls through to the two
            // float types; for example "MSV" yields the four integer types.
            if (obj == "BI" || obj == "BO" || obj == "BV") return new[] { "bool" };
            if (obj == "MSI" || obj == "MSO" || obj == "MSV") return new[] { "int16", "uint16", "int32", "uint32" };
            if (obj == "IV") return new[] { "int16", "uint16", "int32" };
            if (obj == "PIV") return new[] { "uint16", "uint32" };
            if (obj == "LAV") return new[] { "float32", "float64" };
            return new[] { "float32", "float64" };
        }

        public SelectImportPointsForm(GatewayConfig config, bool isBacnet, HashSet<string> usedPaths,
                                      string bacnetObjectType = null)
        {
            // Controls must exist before Load fires, and Load reads the fields assigned below.
            InitializeComponent();
            _config = config;
            _isBacnet = isBacnet;
            _usedPaths = usedPaths ?? new HashSet<string>();
            _bacnetObjectType = bacnetObjectType;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
        }

        private void SelectImportPointsForm_Load(object sender, EventArgs e)
        {
            Text = _isBacnet
                ? "导入 " + (_bacnetObjectType != null ? _bacnetObjectType + " 对象数据点" : "BACnet 数据点")
                : "导入 MQTT 数据点";
            // The object column is hidden in both modes, so no per-row object type is ever picked
            // here; in BACnet mode the type is the fixed _bacnetObjectType.
            colObject.Visible = false;
            colName.Visible = !_isBacnet;
            labelHint.Text = _isBacnet
                ? "对象类型固定为 " + (_bacnetObjectType ?? "?") + "；只列类型匹配的点，已导入的不再列出。"
                  + (ConfigValidator.IsBacnetOutputOrValue(_bacnetObjectType) ? "输出/值对象仅列读写(rw)点（只读源的写入会被网关拒绝回滚）。" : "")
                : "勾选要导入本数据组的点（本连接器已有的不再列出）；MQTT属性名默认取数据点名称，可修改。";

            // Stays null in MQTT mode; it is read only inside the _isBacnet branch.
            string[] compatible = _isBacnet ? SourceTypesFor(_bacnetObjectType) : null;
            // Layout is suspended while rows are added and resumed afterwards to avoid relayout
            // per row.
            dataGridView.SuspendLayout();
            dataGridView.Rows.Clear();
            foreach (SourceInfo s in PathResolver.CollectSources(_config))
            {
                if (s.Type == null || string.IsNullOrEmpty(s.Path)) continue;
                // A source already mapped in this group is left out, so it cannot be imported
                // twice.
                if (_usedPaths.Contains(s.Path)) continue;
                if (_isBacnet)
                {
                    // 排除 bacnet 自引用
                    if (s.Path.StartsWith("bacnet.")) continue;
                    // Linear scan of the compatible list; a source typed "bool" against object
                    // type "AI" finds no match and is skipped.
                    bool ok = false;
                    foreach (string t in compatible) if (t == s.Type) { ok = true; break; }
                    if (!ok) continue;
                    // 输出/值对象仅列读写(rw)点
                    if (ConfigValidator.IsBacnetOutputOrValue(_bacnetObjectType) && !s.Writable) continue;
                }
                // Falls back to the last dotted segment of the path, e.g. "dev1.temp" becomes
                // "temp"; the same text fills the name and MQTT attribute columns.
                string attr = !string.IsNullOrEmpty(s.Name) ? s.Name : LastSegment(s.Path);
                // Values are positional and must follow the column order set in
                // InitializeComponent: index, check, name, path, type, rw, object, attribute.
                dataGridView.Rows.Add("", false, attr, s.Path, s.Type, s.Writable ? "读写" : "只读", "", attr);
            }
            dataGridView.ResumeLayout();
            // Replaces the hint so an empty grid explains itself.
            if (dataGridView.Rows.Count == 0)
                labelHint.Text = "没有可导入的点。";
        }

        /// <summary>BACnet 模式下是否允许导入该源点（类型须能映射到 BACnet）。</summary>
        public static bool BacnetSourceImportable(string type)
        {
            return type == "bool" || type == "float32" || type == "float64"
                || type == "int16" || type == "uint16" || type == "int32" || type == "uint32";
        }

        /// <summary>按类型自动建议 BACnet 对象类型。</summary>
        public static string AutoObjectType(string type, bool writable)
        {
            // Any type that is not bool or float, e.g. ("uint16", true), ends in the multi-state
            // branch and gives "MSV".
            if (type == "bool") return writable ? "BV" : "BI";
            if (type == "float32" || type == "float64") return writable ? "AV" : "AI";
            return writable ? "MSV" : "MSI";
        }

        public static string LastSegment(string path)
        {
            if (string.IsNullOrEmpty(path)) return "";
            // Only the text after the final dot is kept: "a.b.c" gives "c", a path with no dot is
            // returned whole, and "a." gives "".
            int i = path.LastIndexOf('.');
            return i < 0 ? path : path.Substring(i + 1);
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            SelectedPoints.Clear();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (row.IsNewRow) continue;
                object chk = row.Cells["colCheck"].Value;
                // Only a boxed true counts; null or non-bool cell values are treated as unchecked.
                if (chk == null || !(chk is bool) || !(bool)chk) continue;
                ImportedPoint ip = new ImportedPoint();
                ip.Path = text(row.Cells["colPath"].Value).Trim();
                ip.SourceType = text(row.Cells["colType"].Value);
                ip.Writable = text(row.Cells["colRW"].Value) == "读写";
                ip.ObjectType = text(row.Cells["colObject"].Value);
                ip.PointName = text(row.Cells["colName"].Value).Trim();
                // Rows whose path is blank after trimming are dropped silently.
                if (ip.Path.Length > 0) SelectedPoints.Add(ip);
            }
            // With nothing selected the dialog stays open and DialogResult is not set.
            if (SelectedPoints.Count == 0)
            {
                MessageBox.Show("请勾选至少一个点", "提示");
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// Turns null cell values into "" so the Trim and comparison calls above are never made on
        /// null.
        /// </summary>
        private static string text(object o) { return o == null ? "" : o.ToString(); }

        private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Row index -1 is the header row; only data cells of the index column get a 1-based
            // number computed at paint time.
            if (e.RowIndex < 0 || dataGridView.Columns[e.ColumnIndex].Name != "colIndex") return;
            e.Value = (e.RowIndex + 1).ToString();
            e.FormattingApplied = true;
        }

        private void dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Suppresses the grid's default error dialog and cancels the bad value instead.
            e.ThrowException = false;
            e.Cancel = true;
        }

        /// <summary>
        /// “选”列表头同时充当全选切换：点一下在全选与全不选之间切换。
        /// </summary>
        private void dataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dataGridView.Columns[e.ColumnIndex].Name != "colCheck") return;
            // Commits a checkbox still being edited, so allChecked counts its new value.
            if (dataGridView.IsCurrentCellInEditMode) dataGridView.EndEdit();
            bool check = !allChecked();
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (row.IsNewRow) continue;
                row.Cells["colCheck"].Value = check;
            }
            // Forces the header checkbox to be repainted with the new state.
            dataGridView.Invalidate();
        }

        /// <summary>“选”列全部勾选返回 true（用于表头复选框视觉状态）。</summary>
        private bool allChecked()
        {
            bool hasRow = false;
            foreach (DataGridViewRow row in dataGridView.Rows)
            {
                if (row.IsNewRow) continue;
                hasRow = true;
                if (!(row.Cells["colCheck"].Value is bool) || !(bool)row.Cells["colCheck"].Value)
                    return false;
            }
            // An empty grid returns false, so the header box is drawn unchecked when there are no
            // rows.
            return hasRow;
        }

        private void dataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex != -1 || e.ColumnIndex != dataGridView.Columns["colCheck"].Index) return;
            const int size = 13;
            // Only background and border are painted, so the "选" header text is replaced by the
            // box.
            e.Paint(e.ClipBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);
            bool isChecked = allChecked();
            // Centres the 13-pixel box; for the 45-wide column the offset is (45 - 13) / 2 = 16.
            int x = e.CellBounds.Left + (e.CellBounds.Width - size) / 2;
            int y = e.CellBounds.Top + (e.CellBounds.Height - size) / 2;
            ControlPaint.DrawCheckBox(e.Graphics, new Rectangle(x, y, size, size),
                isChecked ? ButtonState.Checked : ButtonState.Normal);
            // Stops the grid from painting the header cell again over the custom drawing.
            e.Handled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Column order in AddRange fixes the positional layout that Rows.Add in Load depends on;
        /// OK and Cancel are also wired as the Enter and Esc buttons.
        /// </summary>
        private void InitializeComponent()
        {
            labelHint = new Label();
            dataGridView = new DataGridView();
            panelBottom = new FlowLayoutPanel();
            buttonOk = new Button();
            buttonCancel = new Button();
            colIndex = new DataGridViewTextBoxColumn();
            colCheck = new DataGridViewCheckBoxColumn();
            colPointName = new DataGridViewTextBoxColumn();
            colPath = new DataGridViewTextBoxColumn();
            colType = new DataGridViewTextBoxColumn();
            colRW = new DataGridViewTextBoxColumn();
            colObject = new DataGridViewComboBoxColumn();
            colName = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)dataGridView).BeginInit();
            panelBottom.SuspendLayout();
            SuspendLayout();
            // labelHint
            labelHint.Dock = DockStyle.Top;
            labelHint.ForeColor = SystemColors.GrayText;
            labelHint.Location = new Point(0, 0);
            labelHint.Name = "labelHint";
            labelHint.Padding = new Padding(9, 4, 6, 2);
            labelHint.Size = new Size(1011, 28);
            labelHint.TabIndex = 0;
            // dataGridView
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AllowUserToResizeRows = false;
            dataGridView.ColumnHeadersHeight = 28;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] { colIndex, colCheck, colPointName, colPath, colType, colRW, colObject, colName });
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.Location = new Point(0, 28);
            dataGridView.Margin = new Padding(0);
            dataGridView.Name = "dataGridView";
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.Size = new Size(1011, 451);
            dataGridView.TabIndex = 1;
            dataGridView.CellFormatting += dataGridView_CellFormatting;
            dataGridView.CellPainting += dataGridView_CellPainting;
            dataGridView.ColumnHeaderMouseClick += dataGridView_ColumnHeaderMouseClick;
            dataGridView.DataError += dataGridView_DataError;
            // panelBottom
            panelBottom.Controls.Add(buttonOk);
            panelBottom.Controls.Add(buttonCancel);
            panelBottom.Dock = DockStyle.Bottom;
            panelBottom.FlowDirection = FlowDirection.RightToLeft;
            panelBottom.Location = new Point(0, 479);
            panelBottom.Name = "panelBottom";
            panelBottom.Size = new Size(1011, 35);
            panelBottom.TabIndex = 2;
            // buttonOk
            buttonOk.Location = new Point(898, 3);
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new Size(110, 30);
            buttonOk.TabIndex = 0;
            buttonOk.Text = "导入";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += buttonOk_Click;
            // buttonCancel
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(782, 3);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(110, 30);
            buttonCancel.TabIndex = 1;
            buttonCancel.Text = "取消";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += buttonCancel_Click;
            // colIndex
            colIndex.HeaderText = "序号";
            colIndex.Name = "colIndex";
            colIndex.ReadOnly = true;
            colIndex.SortMode = DataGridViewColumnSortMode.NotSortable;
            colIndex.Width = 60;
            // colCheck
            colCheck.HeaderText = "选";
            colCheck.Name = "colCheck";
            colCheck.Width = 45;
            // colPointName
            colPointName.HeaderText = "名称";
            colPointName.Name = "colPointName";
            colPointName.ReadOnly = true;
            colPointName.Width = 140;
            // colPath
            colPath.HeaderText = "路径 (src)";
            colPath.Name = "colPath";
            colPath.ReadOnly = true;
            colPath.Width = 300;
            // colType
            colType.HeaderText = "类型";
            colType.Name = "colType";
            colType.ReadOnly = true;
            colType.Width = 90;
            // colRW
            colRW.HeaderText = "读写";
            colRW.Name = "colRW";
            colRW.ReadOnly = true;
            colRW.Width = 70;
            // colObject
            colObject.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            colObject.HeaderText = "对象";
            colObject.Items.AddRange(new object[] { "AI", "AO", "AV", "BI", "BO", "BV", "MSI", "MSO", "MSV" });
            colObject.Name = "colObject";
            colObject.Width = 80;
            // colName
            colName.HeaderText = "MQTT属性名(空=自动)";
            colName.Name = "colName";
            colName.Width = 180;
            // SelectImportPointsForm
            AcceptButton = buttonOk;
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(1011, 514);
            Controls.Add(dataGridView);
            Controls.Add(panelBottom);
            Controls.Add(labelHint);
            Font = new Font("宋体", 12F);
            Name = "SelectImportPointsForm";
            Text = "导入数据点";
            Load += SelectImportPointsForm_Load;
            ((ISupportInitialize)dataGridView).EndInit();
            panelBottom.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
