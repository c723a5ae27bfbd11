/*
 * Edits one MQTT data group: its publish and write topics, its report strategy and period, and a
 * grid of points. Each point maps a source path to an optional MQTT name and deadband. LoadConfig
 * fills the controls from a MqttGroupConfig while _loading is set. SaveConfig, or Flush from the
 * outer save, writes them back and replaces the group's point list. The import button saves first,
 * appends the picked points to the group, then reloads. Three flags steer the grid events so
 * editors open on user clicks, not on focus changes or on cell moves made by this code.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxsaNor.BACnetMqttGateway.Config;
using IxsaNor.BACnetMqttGateway.Model;

namespace IxsaNor.BACnetMqttGateway.UserControls
{
    /// <summary>
    /// Flush is the entry the outer save uses to pull unsaved input from this control into its
    /// group object.
    /// </summary>
    public class UserControlMqttGroup : UserControl, IConfigFlush
    {
        /// <summary>
        /// The group object is edited in place: SaveConfig replaces its Points list and import
        /// appends to it.
        /// </summary>
        private MqttGroupConfig _group;
        /// <summary>
        /// Supplies IsPlatform and the sibling groups used to keep src paths and MQTT names unique
        /// across the connector.
        /// </summary>
        private MqttConnector _connector;
        /// <summary>
        /// Source of the selectable src paths, through PathResolver.CollectSources, and of the
        /// import picker's point list.
        /// </summary>
        private GatewayConfig _config;
        /// <summary>
        /// Kept so that import can call LoadConfig again with the same title.
        /// </summary>
        private string _title = "数据组";

        // true while LoadConfig is repopulating; constraint-/focus-driven code must
        // not mutate _group during the reload.
        private bool _loading;
        // true from grid entry until the first CellEnter on the grid; that first
        // CellEnter only focuses and does not start editing.
        private bool _gridJustGotFocus;
        // set while WE move the current cell (after add / delete); CellEnter then
        // doesn't auto-drop the combo - user must click in.
        private bool _suppressCellEnter;

        private IContainer components;
        private Label labelTitle;
        private TableLayoutPanel tableFields;
        private Label labelTopic;
        private TextBox textBoxTopic;
        private Label labelWriteTopic;
        private TextBox textBoxWriteTopic;
        private Label labelStrategy;
        private ComboBox comboBoxStrategy;
        private Label labelPeriod;
        private TextBox textBoxPeriod;
        private Label labelHint;
        private FlowLayoutPanel panelButtons;
        private Button btnAdd;
        private Button btnImportPoints;
        private Button btnDelete;
        private Panel panelGrid;
        private DataGridView dataGridViewPoints;
        private DataGridViewTextBoxColumn colIndex;
        private DataGridViewComboBoxColumn colSrc;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colDeadband;

        public UserControlMqttGroup()
        {
            InitializeComponent();
        }

        /// <summary>Populate controls from the group config; src options come from the configured sources.</summary>
        public void LoadConfig(MqttGroupConfig group, MqttConnector connector, GatewayConfig config, string title)
        {
            // Set first so the grid and combo events raised by the repopulation, and SaveConfig,
            // ignore this reload.
            _loading = true;
            _group = group;
            _connector = connector;
            _config = config;
            _title = title;
            labelTitle.Text = title;

            textBoxTopic.Text = group.Topic ?? "";
            textBoxWriteTopic.Text = group.WriteTopic ?? "";
            // Any strategy other than "periodic", including null, shows as index 0, which is
            // on_change.
            comboBoxStrategy.SelectedIndex = group.Strategy == "periodic" ? 1 : 0;
            // A missing period shows as 60 seconds.
            textBoxPeriod.Text = (group.PeriodS ?? 60).ToString();

            // Platform connectors don't carry topics - hide those fields.
            bool platform = connector != null && connector.IsPlatform;
            labelTopic.Visible = !platform;
            textBoxTopic.Visible = !platform;
            labelWriteTopic.Visible = !platform;
            textBoxWriteTopic.Visible = !platform;
            labelHint.Text = platform
                ? "平台协议：上报/写主题由云端固定，无需配置；策略在组级统一（逢变或周期）。MQTT属性名留空按“别名 > 点名 > 路径末段”解析。"
                : "策略在组级统一：逢变（点值变就报，死区防抖）或周期（值不变也报）。缺写主题 = 本组无下行；MQTT属性名留空按“别名 > 点名 > 路径末段”解析。";

            dataGridViewPoints.SuspendLayout();
            // Rows are cleared before RefreshSrcColumn so that the options keep only configured
            // sources, not values from the previously loaded group.
            dataGridViewPoints.Rows.Clear();

            RefreshSrcColumn(config);

            if (group.Points != null)
            {
                foreach (MqttPointConfig pt in group.Points)
                {
                    // Null entries get no row, so the next SaveConfig, which rebuilds the list
                    // from rows, drops them.
                    if (pt == null)
                    {
                        continue;
                    }
                    int idx = dataGridViewPoints.Rows.Add();
                    DataGridViewRow row = dataGridViewPoints.Rows[idx];
                    // A src not in the source list is added as an extra option
                    // so it stays selectable and is kept on save.
                    ensureSrcItem(colSrcItems(), pt.Src);
                    row.Cells["colSrc"].Value = pt.Src;
                    row.Cells["colName"].Value = pt.Name ?? "";
                    // Written with the invariant culture so SaveConfig's invariant parse reads it
                    // back; 0.5 shows as "0.5", never "0,5".
                    row.Cells["colDeadband"].Value = pt.Deadband.HasValue
                        ? pt.Deadband.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)
                        : "";
                }
            }
            dataGridViewPoints.ResumeLayout();
            // Called directly because setting SelectedIndex to the value it already has raises no
            // SelectedIndexChanged.
            updatePeriodState();
            _loading = false;
        }

        private DataGridViewComboBoxColumn colSrcItems()
        {
            return (DataGridViewComboBoxColumn)dataGridViewPoints.Columns["colSrc"];
        }

        /// <summary>
        /// Null or empty values are ignored and an existing item is not added twice.
        /// </summary>
        private static void ensureSrcItem(DataGridViewComboBoxColumn col, string value)
        {
            if (!string.IsNullOrEmpty(value) && !col.Items.Contains(value))
            {
                col.Items.Add(value);
            }
        }

        /// <summary>
        /// Rebuild the src dropdown items from the configured sources and keep
        /// the values already present in the rows as options.
        /// </summary>
        public void RefreshSrcColumn(GatewayConfig config)
        {
            // Column items are rebuilt from scratch, so this can run again when sources change
            // without piling up duplicates.
            DataGridViewComboBoxColumn col = colSrcItems();
            col.Items.Clear();
            if (config != null)
            {
                foreach (SourceInfo source in PathResolver.CollectSources(config))
                {
                    col.Items.Add(source.Path);
                }
            }
            foreach (DataGridViewRow row in dataGridViewPoints.Rows)
            {
                // Row values are trimmed before being kept as options, matching how SaveConfig
                // trims src.
                string value = text(row.Cells["colSrc"].Value).Trim();
                ensureSrcItem(col, value);
            }
        }

        /// <summary>外层整体保存时调用，把用户当前输入写回 _group。</summary>
        public void Flush()
        {
            SaveConfig();
        }

        public void SaveConfig()
        {
            // Does nothing before the first LoadConfig or while a reload is running.
            if (_group == null || _loading)
            {
                return;
            }
            if (dataGridViewPoints.IsCurrentCellInEditMode)
            {
                // Commits an open cell editor so its text is in the cell value read below.
                dataGridViewPoints.EndEdit();
            }

            // Platform connectors store empty strings for both topics, not the hidden text boxes'
            // contents.
            bool platform = _connector != null && _connector.IsPlatform;
            _group.Topic = platform ? "" : textBoxTopic.Text.Trim();
            _group.WriteTopic = platform ? "" : textBoxWriteTopic.Text.Trim();
            _group.Strategy = comboBoxStrategy.SelectedIndex == 1 ? "periodic" : "on_change";
            int p;
            // A non-numeric or non-positive period leaves the previous PeriodS as it was; "0" or
            // "abc" keep the old value.
            if (int.TryParse(textBoxPeriod.Text, out p) && p > 0)
            {
                _group.PeriodS = p;
            }

            // The new list replaces the old one, so deleted rows vanish and order follows the
            // grid.
            List<MqttPointConfig> points = new List<MqttPointConfig>();
            foreach (DataGridViewRow row in dataGridViewPoints.Rows)
            {
                if (row.IsNewRow)
                {
                    continue;
                }
                string src = text(row.Cells["colSrc"].Value).Trim();
                // Don't block saving on an empty row: rows without a src are skipped.
                if (src.Length == 0)
                {
                    continue;
                }
                MqttPointConfig pt = new MqttPointConfig();
                pt.Src = src;
                string nm = text(row.Cells["colName"].Value).Trim();
                // An empty name leaves Name unassigned, meaning it is derived later, as the hint
                // text describes.
                if (nm.Length > 0)
                {
                    pt.Name = nm;
                }
                double dv;
                // An empty or unparseable deadband leaves Deadband unassigned; "1e-3" parses
                // through NumberStyles.Float.
                if (double.TryParse(text(row.Cells["colDeadband"].Value), System.Globalization.NumberStyles.Float,
                        System.Globalization.CultureInfo.InvariantCulture, out dv))
                {
                    pt.Deadband = dv;
                }
                points.Add(pt);
            }
            _group.Points = points;
        }

        private static string text(object o)
        {
            // Shared null-to-empty conversion for cell values, so callers can trim without null
            // checks.
            return o == null ? "" : o.ToString();
        }

        private void comboBoxStrategy_SelectedIndexChanged(object sender, EventArgs e)
        {
            updatePeriodState();
        }

        private void updatePeriodState()
        {
            // Only the periodic strategy enables the period box, but SaveConfig stores a valid
            // period whatever the strategy.
            bool periodic = comboBoxStrategy.SelectedIndex == 1;
            textBoxPeriod.Enabled = periodic;
            labelPeriod.Enabled = periodic;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            addRow();
        }

        // Shared "new row at the bottom": blank src/name/deadband; current cell is
        // src. _suppressCellEnter keeps CellEnter() from auto-opening the combo.
        private void addRow()
        {
            // Pending edits are committed before the new row takes the current cell.
            if (dataGridViewPoints.IsCurrentCellInEditMode)
            {
                dataGridViewPoints.EndEdit();
            }
            _suppressCellEnter = true;
            try
            {
                int idx = dataGridViewPoints.Rows.Add();
                dataGridViewPoints.CurrentCell = dataGridViewPoints.Rows[idx].Cells["colSrc"];
                // FirstDisplayedScrollingRowIndex is -1 when no row is displayed, and assigning
                // the new index then is skipped; otherwise the new row is scrolled to the top.
                if (dataGridViewPoints.FirstDisplayedScrollingRowIndex >= 0)
                {
                    dataGridViewPoints.FirstDisplayedScrollingRowIndex = idx;
                }
            }
            finally
            {
                _suppressCellEnter = false;
            }
        }

        private void dataGridViewPoints_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter and Delete act only outside edit mode, so inside an open editor they keep
            // their normal meaning; SuppressKeyPress stops the grid's own handling of the key.
            if (e.KeyCode == Keys.Return && !dataGridViewPoints.IsCurrentCellInEditMode)
            {
                addRow();
                e.Handled = true;
                e.SuppressKeyPress = true;
                return;
            }
            if (e.KeyCode == Keys.Delete && !dataGridViewPoints.IsCurrentCellInEditMode)
            {
                deleteSelectedRows();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private void btnImportPoints_Click(object sender, EventArgs e)
        {
            // Without a config or connector there is nothing to pick from or compare against.
            if (_config == null || _connector == null)
            {
                return;
            }
            // Commit the current grid edits into _group before importing.
            SaveConfig();

            // Sources used by any data group of this connector are hidden from the
            // picker; MQTT names already taken are collected for auto-suffixing.
            HashSet<string> hiddenSources = new HashSet<string>();
            // Names compare ordinally; sources use the default string comparer, which is also
            // ordinal.
            HashSet<string> usedPointNames = new HashSet<string>(StringComparer.Ordinal);
            if (_connector.Groups != null)
            {
                foreach (MqttGroupConfig group in _connector.Groups)
                {
                    // Every group of the connector is scanned, including this one, whose points
                    // were just refreshed by SaveConfig.
                    if (group == null || group.Points == null)
                    {
                        continue;
                    }
                    foreach (MqttPointConfig point in group.Points)
                    {
                        if (point == null)
                        {
                            continue;
                        }
                        if (!string.IsNullOrEmpty(point.Src))
                        {
                            hiddenSources.Add(point.Src);
                        }
                        if (!string.IsNullOrEmpty(point.Name))
                        {
                            usedPointNames.Add(point.Name);
                        }
                    }
                }
            }

            // The dialog receives the used sources as hidden, so already mapped paths are not
            // offered again.
            SelectImportPointsForm form = new SelectImportPointsForm(_config, false, hiddenSources, null);
            if (form.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            foreach (SelectImportPointsForm.ImportedPoint point in form.SelectedPoints)
            {
                MqttPointConfig cfg = new MqttPointConfig();
                cfg.Src = point.Path;
                // Points without a name keep Name unassigned and rely on automatic derivation.
                if (!string.IsNullOrEmpty(point.PointName))
                {
                    // Don't guarantee a literal same-name match: a "模拟输入1" here could
                    // be a different physical point than another device's "模拟输入1".
                    // Auto-suffix against every MQTT name already taken.
                    string candidate = point.PointName;
                    int suffix = 2;
                    // Example: with "Temp" and "Temp_2" taken, the loop tries "Temp_2", then
                    // settles on "Temp_3".
                    while (usedPointNames.Contains(candidate))
                    {
                        candidate = point.PointName + "_" + suffix;
                        suffix++;
                    }
                    // Adding the chosen name at once keeps two picked points with the same name in
                    // one import from colliding.
                    usedPointNames.Add(candidate);
                    cfg.Name = candidate;
                }
                // Points is the list SaveConfig just assigned, since _group is set whenever
                // _connector is.
                _group.Points.Add(cfg);
            }
            // Reloading rebuilds the grid from _group so the imported points appear as rows.
            LoadConfig(_group, _connector, _config, _title);
            Console.WriteLine("已导入 " + form.SelectedPoints.Count + " 个 MQTT 点");
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            deleteSelectedRows();
        }

        private void deleteSelectedRows()
        {
            DataGridView grid = dataGridViewPoints;
            // With no selected row, the current cell's row is selected so Delete still acts on it.
            if (grid.SelectedRows.Count == 0 && grid.CurrentCell != null && grid.CurrentCell.OwningRow != null)
            {
                grid.CurrentCell.OwningRow.Selected = true;
            }

            List<DataGridViewRow> toRemove = new List<DataGridViewRow>();
            foreach (DataGridViewRow row in grid.SelectedRows)
            {
                // The new-row placeholder is never removed; with AllowUserToAddRows off there is
                // normally none.
                if (!row.IsNewRow)
                {
                    toRemove.Add(row);
                }
            }
            if (toRemove.Count == 0)
            {
                return;
            }

            // Starts past the last index so any real row index is smaller.
            int minIdx = grid.Rows.Count;
            foreach (DataGridViewRow row in toRemove)
            {
                if (row.Index < minIdx)
                {
                    minIdx = row.Index;
                }
            }

            // Moving the current cell after removal must not auto-open the combo.
            _suppressCellEnter = true;
            try
            {
                foreach (DataGridViewRow row in toRemove)
                {
                    grid.Rows.Remove(row);
                }
                if (grid.Rows.Count > 0)
                {
                    // Selection lands on the row now at the lowest removed index, or on the last
                    // row. Example: rows 0 to 4, delete 3 and 4, minIdx 3, three rows left, so row
                    // 2 is selected.
                    int idx = minIdx < grid.Rows.Count ? minIdx : grid.Rows.Count - 1;
                    grid.ClearSelection();
                    grid.Rows[idx].Selected = true;
                    if (grid.Rows[idx].Cells.Count > 0)
                    {
                        // Cell 0 is the read-only index column, so landing there never opens an
                        // editor.
                        grid.CurrentCell = grid.Rows[idx].Cells[0];
                    }
                }
            }
            finally
            {
                _suppressCellEnter = false;
            }
        }

        private void dataGridViewPoints_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A single click on an editable cell opens its editor at once instead of needing a
            // second click.
            if (_loading || e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            if (dataGridViewPoints.Columns[e.ColumnIndex].ReadOnly)
            {
                return;
            }
            if (dataGridViewPoints.IsCurrentCellInEditMode)
            {
                return;
            }
            dataGridViewPoints.BeginEdit(true);
        }

        private void dataGridViewPoints_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Only the index column is formatted; its number is computed at display time and never
            // stored, so it renumbers after deletes.
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || dataGridViewPoints.Columns[e.ColumnIndex].Name != "colIndex")
            {
                return;
            }
            // Row index 0 displays as "1".
            e.Value = (e.RowIndex + 1).ToString();
            e.FormattingApplied = true;
        }

        private void dataGridViewPoints_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Only the name column is checked, and only outside a reload.
            if (_loading || e.RowIndex < 0)
            {
                return;
            }
            if (dataGridViewPoints.Columns[e.ColumnIndex].Name != "colName")
            {
                return;
            }
            // The trimmed name is compared ordinally with ==.
            string candidate = e.FormattedValue == null ? "" : e.FormattedValue.ToString().Trim();
            if (candidate.Length == 0)
            {
                // Empty name = auto-derive, not a conflict.
                return;
            }

            // Same data group, different row.
            foreach (DataGridViewRow row in dataGridViewPoints.Rows)
            {
                // The row being edited is skipped so keeping its own name is not a conflict.
                if (row.IsNewRow || row.Index == e.RowIndex)
                {
                    continue;
                }
                if (text(row.Cells["colName"].Value).Trim() == candidate)
                {
                    // Cancel keeps focus in the cell until the name is changed.
                    e.Cancel = true;
                    MessageBox.Show("MQTT属性名 \"" + candidate + "\" 在本数据组已存在", "MQTT属性名重复");
                    return;
                }
            }

            // Another data group in the same connector.
            if (_connector != null && _connector.Groups != null)
            {
                foreach (MqttGroupConfig group in _connector.Groups)
                {
                    // Other groups are checked through their stored Points, not through any grid
                    // showing them.
                    if (group == null || group.Points == null || ReferenceEquals(group, _group))
                    {
                        continue;
                    }
                    foreach (MqttPointConfig point in group.Points)
                    {
                        if (point == null || string.IsNullOrEmpty(point.Name))
                        {
                            continue;
                        }
                        if (point.Name == candidate)
                        {
                            e.Cancel = true;
                            MessageBox.Show("MQTT属性名 \"" + candidate + "\" 已被本连接器「"
                                            + (group.Topic != null && group.Topic.Length > 0 ? group.Topic : "数据组")
                                            + "」中的点使用", "MQTT属性名重复");
                            return;
                        }
                    }
                }
            }
        }

        private void dataGridViewPoints_Enter(object sender, EventArgs e)
        {
            // Reset on every entry into the grid, so the first CellEnter after focus arrives is
            // swallowed.
            _gridJustGotFocus = true;
        }

        private void dataGridViewPoints_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Cell moves made by LoadConfig, addRow or deleteSelectedRows open no editor.
            if (_loading || _suppressCellEnter)
            {
                return;
            }
            // First Enter after the grid gains focus just focuses; don't auto-drop
            // the combo. User has to click to edit.
            if (_gridJustGotFocus)
            {
                _gridJustGotFocus = false;
                return;
            }
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            if (dataGridViewPoints.IsCurrentCellInEditMode)
            {
                return;
            }
            if (dataGridViewPoints.Columns[e.ColumnIndex].ReadOnly)
            {
                return;
            }
            // Only the combo column opens an editor on entry; text cells wait for a click.
            if (dataGridViewPoints.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn)
            {
                dataGridViewPoints.BeginEdit(true);
            }
        }

        /// <summary>
        /// Rebuild combo items for the editing src cell, filtering paths already
        /// used by sibling rows (any data group) and always keeping the row's
        /// own value so it stays selected.
        /// </summary>
        private void filterEditingComboItems(ComboBox combo, int rowIndex)
        {
            // The row's own src is read from the cell, not the editor, so the cell keeps it
            // selectable.
            string mine = "";
            if (rowIndex >= 0 && rowIndex < dataGridViewPoints.Rows.Count)
            {
                mine = text(dataGridViewPoints.Rows[rowIndex].Cells["colSrc"].Value).Trim();
            }
            HashSet<string> usedSrcs = new HashSet<string>();
            foreach (DataGridViewRow row in dataGridViewPoints.Rows)
            {
                // Other rows in this grid are read live, including values not saved yet.
                if (row.IsNewRow || row.Index == rowIndex)
                {
                    continue;
                }
                string value = text(row.Cells["colSrc"].Value).Trim();
                if (value.Length > 0)
                {
                    usedSrcs.Add(value);
                }
            }
            // The connector's groups, this one included, add every saved src, so paths mapped
            // anywhere are omitted.
            if (_connector != null && _connector.Groups != null)
            {
                foreach (MqttGroupConfig group in _connector.Groups)
                {
                    if (group != null && group.Points != null)
                    {
                        foreach (MqttPointConfig point in group.Points)
                        {
                            if (point != null && !string.IsNullOrEmpty(point.Src))
                            {
                                usedSrcs.Add(point.Src);
                            }
                        }
                    }
                }
            }

            // Only the editing control's items change; the column items set by RefreshSrcColumn
            // stay untouched.
            combo.Items.Clear();
            if (_config != null)
            {
                foreach (SourceInfo source in PathResolver.CollectSources(_config))
                {
                    if (!usedSrcs.Contains(source.Path))
                    {
                        combo.Items.Add(source.Path);
                    }
                }
            }
            // Sources not in the source list keep their option,
            // otherwise the combo cannot show and save them.
            if (mine.Length > 0 && !combo.Items.Contains(mine))
            {
                combo.Items.Add(mine);
            }
            if (mine.Length > 0)
            {
                // Selecting it keeps the current value shown once the list is replaced.
                combo.SelectedItem = mine;
            }
        }

        private void dataGridViewPoints_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ComboBox combo = e.Control as ComboBox;
            if (combo == null || !combo.IsHandleCreated)
            {
                return;
            }
            // Deferred to after the current message; by then edit mode may have ended or the
            // control been disposed, so state is checked again inside.
            combo.BeginInvoke((MethodInvoker)(() =>
            {
                if (_loading || combo.IsDisposed || !combo.IsHandleCreated)
                {
                    return;
                }
                if (!dataGridViewPoints.IsCurrentCellInEditMode)
                {
                    return;
                }
                DataGridViewCell cell = dataGridViewPoints.CurrentCell;
                if (cell == null || !(cell.OwningColumn is DataGridViewComboBoxColumn))
                {
                    return;
                }
                filterEditingComboItems(combo, cell.RowIndex);
                // Dropping the list shows the filtered options at once.
                combo.DroppedDown = true; // auto-drop so the input matches
            }));
        }

        private void dataGridViewPoints_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // A combo choice is committed as soon as it is made, so the cell value and later
            // validation or saving see it without leaving the cell.
            if (dataGridViewPoints.IsCurrentCellDirty &&
                dataGridViewPoints.CurrentCell is DataGridViewComboBoxCell)
            {
                dataGridViewPoints.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void dataGridViewPoints_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Conversion errors, such as a value missing from the combo items, are dropped without
            // an exception or dialog.
            e.ThrowException = false;
            e.Cancel = true;
        }

        protected override void Dispose(bool disposing)
        {
            // components is created nowhere in this class, so only a non-null container is
            // disposed.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Column Name properties set here must match the string keys "colSrc", "colName",
        /// "colDeadband" and "colIndex" used for lookups.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelTitle = new Label();
            this.tableFields = new TableLayoutPanel();
            this.labelTopic = new Label();
            this.textBoxTopic = new TextBox();
            this.labelWriteTopic = new Label();
            this.textBoxWriteTopic = new TextBox();
            this.labelStrategy = new Label();
            this.comboBoxStrategy = new ComboBox();
            this.labelPeriod = new Label();
            this.textBoxPeriod = new TextBox();
            this.labelHint = new Label();
            this.panelButtons = new FlowLayoutPanel();
            this.btnAdd = new Button();
            this.btnImportPoints = new Button();
            this.btnDelete = new Button();
            this.dataGridViewPoints = new DataGridView();
            this.panelGrid = new Panel();
            this.colIndex = new DataGridViewTextBoxColumn();
            this.colSrc = new DataGridViewComboBoxColumn();
            this.colName = new DataGridViewTextBoxColumn();
            this.colDeadband = new DataGridViewTextBoxColumn();
            this.tableFields.SuspendLayout();
            this.panelButtons.SuspendLayout();
            ((ISupportInitialize)this.dataGridViewPoints).BeginInit();
            this.panelGrid.SuspendLayout();
            this.SuspendLayout();
            //
            // labelTitle
            //
            this.labelTitle.Dock = DockStyle.Top;
            this.labelTitle.Font = new Font("宋体", 12F, FontStyle.Bold);
            this.labelTitle.Location = new Point(0, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Padding = new Padding(7, 0, 0, 0);
            this.labelTitle.Size = new Size(1128, 30);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "数据组";
            this.labelTitle.TextAlign = ContentAlignment.MiddleLeft;
            //
            // tableFields
            //
            this.tableFields.AutoSize = true;
            this.tableFields.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tableFields.ColumnCount = 5;
            this.tableFields.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            this.tableFields.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 260F));
            this.tableFields.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110F));
            this.tableFields.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 260F));
            this.tableFields.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableFields.Controls.Add(this.labelTopic, 0, 0);
            this.tableFields.Controls.Add(this.textBoxTopic, 1, 0);
            this.tableFields.Controls.Add(this.labelWriteTopic, 2, 0);
            this.tableFields.Controls.Add(this.textBoxWriteTopic, 3, 0);
            this.tableFields.Controls.Add(this.labelStrategy, 0, 1);
            this.tableFields.Controls.Add(this.comboBoxStrategy, 1, 1);
            this.tableFields.Controls.Add(this.labelPeriod, 2, 1);
            this.tableFields.Controls.Add(this.textBoxPeriod, 3, 1);
            this.tableFields.Dock = DockStyle.Top;
            this.tableFields.Location = new Point(0, 30);
            this.tableFields.Name = "tableFields";
            this.tableFields.Padding = new Padding(6, 4, 6, 4);
            this.tableFields.RowCount = 2;
            this.tableFields.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            this.tableFields.RowStyles.Add(new RowStyle(SizeType.Absolute, 34F));
            this.tableFields.Size = new Size(1128, 76);
            this.tableFields.TabIndex = 1;
            //
            // labelTopic
            //
            this.labelTopic.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.labelTopic.Location = new Point(9, 9);
            this.labelTopic.Name = "labelTopic";
            this.labelTopic.Size = new Size(104, 24);
            this.labelTopic.TabIndex = 0;
            this.labelTopic.Text = "上报主题:";
            this.labelTopic.TextAlign = ContentAlignment.MiddleLeft;
            //
            // textBoxTopic
            //
            this.textBoxTopic.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxTopic.Location = new Point(119, 8);
            this.textBoxTopic.Name = "textBoxTopic";
            this.textBoxTopic.Size = new Size(254, 26);
            this.textBoxTopic.TabIndex = 1;
            //
            // labelWriteTopic
            //
            this.labelWriteTopic.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.labelWriteTopic.Location = new Point(379, 9);
            this.labelWriteTopic.Name = "labelWriteTopic";
            this.labelWriteTopic.Size = new Size(104, 24);
            this.labelWriteTopic.TabIndex = 2;
            this.labelWriteTopic.Text = "写主题:";
            this.labelWriteTopic.TextAlign = ContentAlignment.MiddleLeft;
            //
            // textBoxWriteTopic
            //
            this.textBoxWriteTopic.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxWriteTopic.Location = new Point(489, 8);
            this.textBoxWriteTopic.Name = "textBoxWriteTopic";
            this.textBoxWriteTopic.Size = new Size(254, 26);
            this.textBoxWriteTopic.TabIndex = 3;
            //
            // labelStrategy
            //
            this.labelStrategy.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.labelStrategy.Location = new Point(9, 43);
            this.labelStrategy.Name = "labelStrategy";
            this.labelStrategy.Size = new Size(104, 24);
            this.labelStrategy.TabIndex = 4;
            this.labelStrategy.Text = "上报策略:";
            this.labelStrategy.TextAlign = ContentAlignment.MiddleLeft;
            //
            // comboBoxStrategy
            //
            this.comboBoxStrategy.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.comboBoxStrategy.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxStrategy.Items.AddRange(new object[] { "逢变上报(on_change)", "周期上报(periodic)" });
            this.comboBoxStrategy.Location = new Point(119, 43);
            this.comboBoxStrategy.Name = "comboBoxStrategy";
            this.comboBoxStrategy.Size = new Size(254, 24);
            this.comboBoxStrategy.TabIndex = 5;
            this.comboBoxStrategy.SelectedIndexChanged += new EventHandler(this.comboBoxStrategy_SelectedIndexChanged);
            //
            // labelPeriod
            //
            this.labelPeriod.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.labelPeriod.Location = new Point(379, 43);
            this.labelPeriod.Name = "labelPeriod";
            this.labelPeriod.Size = new Size(104, 24);
            this.labelPeriod.TabIndex = 6;
            this.labelPeriod.Text = "周期(秒):";
            this.labelPeriod.TextAlign = ContentAlignment.MiddleLeft;
            //
            // textBoxPeriod
            //
            this.textBoxPeriod.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.textBoxPeriod.Location = new Point(489, 42);
            this.textBoxPeriod.Name = "textBoxPeriod";
            this.textBoxPeriod.Size = new Size(254, 26);
            this.textBoxPeriod.TabIndex = 7;
            //
            // labelHint
            //
            this.labelHint.Dock = DockStyle.Top;
            this.labelHint.ForeColor = SystemColors.GrayText;
            this.labelHint.Location = new Point(0, 106);
            this.labelHint.Name = "labelHint";
            this.labelHint.Padding = new Padding(9, 1, 6, 1);
            this.labelHint.Size = new Size(1128, 22);
            this.labelHint.TabIndex = 2;
            this.labelHint.Text = "策略在组级统一：逢变（点值变就报，死区防抖）或周期（值不变也报）。缺写主题 = 本组无下行；MQTT属性名留空按“别名 > 点名 > 路径末段”解析。";
            //
            // panelButtons
            //
            this.panelButtons.AutoSize = true;
            this.panelButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.panelButtons.Controls.Add(this.btnAdd);
            this.panelButtons.Controls.Add(this.btnImportPoints);
            this.panelButtons.Controls.Add(this.btnDelete);
            this.panelButtons.Dock = DockStyle.Top;
            this.panelButtons.Location = new Point(0, 128);
            this.panelButtons.Margin = new Padding(0);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new Size(1128, 30);
            this.panelButtons.TabIndex = 3;
            //
            // btnAdd
            //
            this.btnAdd.Location = new Point(0, 0);
            this.btnAdd.Margin = new Padding(0);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(110, 30);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "添加点";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            //
            // btnImportPoints
            //
            this.btnImportPoints.Location = new Point(110, 0);
            this.btnImportPoints.Margin = new Padding(0);
            this.btnImportPoints.Name = "btnImportPoints";
            this.btnImportPoints.Size = new Size(120, 30);
            this.btnImportPoints.TabIndex = 2;
            this.btnImportPoints.Text = "导入数据点";
            this.btnImportPoints.UseVisualStyleBackColor = true;
            this.btnImportPoints.Click += new EventHandler(this.btnImportPoints_Click);
            //
            // btnDelete
            //
            this.btnDelete.Location = new Point(230, 0);
            this.btnDelete.Margin = new Padding(0);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(110, 30);
            this.btnDelete.TabIndex = 1;
            this.btnDelete.Text = "删除选中";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            //
            // dataGridViewPoints
            //
            this.dataGridViewPoints.AllowUserToAddRows = false;
            this.dataGridViewPoints.AllowUserToDeleteRows = false;
            this.dataGridViewPoints.AllowUserToResizeRows = false;
            this.dataGridViewPoints.ColumnHeadersHeight = 28;
            this.dataGridViewPoints.Columns.AddRange(new DataGridViewColumn[] { this.colIndex, this.colSrc, this.colName, this.colDeadband });
            this.dataGridViewPoints.Dock = DockStyle.Fill;
            this.dataGridViewPoints.Location = new Point(1, 0);
            this.dataGridViewPoints.Margin = new Padding(0);
            this.dataGridViewPoints.Name = "dataGridViewPoints";
            this.dataGridViewPoints.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewPoints.Size = new Size(1127, 392);
            this.dataGridViewPoints.TabIndex = 4;
            this.dataGridViewPoints.CellClick += new DataGridViewCellEventHandler(this.dataGridViewPoints_CellClick);
            this.dataGridViewPoints.CellEnter += new DataGridViewCellEventHandler(this.dataGridViewPoints_CellEnter);
            this.dataGridViewPoints.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dataGridViewPoints_CellFormatting);
            this.dataGridViewPoints.CellValidating += new DataGridViewCellValidatingEventHandler(this.dataGridViewPoints_CellValidating);
            this.dataGridViewPoints.CurrentCellDirtyStateChanged += new EventHandler(this.dataGridViewPoints_CurrentCellDirtyStateChanged);
            this.dataGridViewPoints.DataError += new DataGridViewDataErrorEventHandler(this.dataGridViewPoints_DataError);
            this.dataGridViewPoints.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.dataGridViewPoints_EditingControlShowing);
            this.dataGridViewPoints.Enter += new EventHandler(this.dataGridViewPoints_Enter);
            this.dataGridViewPoints.KeyDown += new KeyEventHandler(this.dataGridViewPoints_KeyDown);
            //
            // panelGrid
            //
            this.panelGrid.Controls.Add(this.dataGridViewPoints);
            this.panelGrid.Dock = DockStyle.Fill;
            this.panelGrid.Location = new Point(0, 158);
            this.panelGrid.Margin = new Padding(0);
            this.panelGrid.Name = "panelGrid";
            this.panelGrid.Padding = new Padding(1, 0, 0, 0);
            this.panelGrid.Size = new Size(1128, 392);
            this.panelGrid.TabIndex = 0;
            //
            // colIndex
            //
            this.colIndex.HeaderText = "序号";
            this.colIndex.Name = "colIndex";
            this.colIndex.ReadOnly = true;
            this.colIndex.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colIndex.Width = 60;
            //
            // colSrc
            //
            this.colSrc.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            this.colSrc.HeaderText = "数据源(src)";
            this.colSrc.Name = "colSrc";
            this.colSrc.Width = 320;
            //
            // colName
            //
            this.colName.HeaderText = "MQTT属性名(空=自动)";
            this.colName.Name = "colName";
            this.colName.Width = 180;
            //
            // colDeadband
            //
            this.colDeadband.HeaderText = "死区(空=0)";
            this.colDeadband.Name = "colDeadband";
            this.colDeadband.Width = 110;
            //
            // UserControlMqttGroup
            //
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panelGrid);
            this.Controls.Add(this.panelButtons);
            this.Controls.Add(this.labelHint);
            this.Controls.Add(this.tableFields);
            this.Controls.Add(this.labelTitle);
            this.Font = new Font("宋体", 12F);
            this.Name = "UserControlMqttGroup";
            this.Size = new Size(1128, 550);
            this.tableFields.ResumeLayout(false);
            this.tableFields.PerformLayout();
            this.panelButtons.ResumeLayout(false);
            ((ISupportInitialize)this.dataGridViewPoints).EndInit();
            this.panelGrid.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
