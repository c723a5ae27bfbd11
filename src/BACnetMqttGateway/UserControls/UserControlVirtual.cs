/*
 * Edits a list of virtual points in a grid and writes the edits back into the list handed to
 * LoadConfig. LoadConfig fills one row per point while the _loading flag keeps the grid handlers
 * from reacting to that filling. SaveConfig, also reached through Flush, rebuilds points from
 * every row with a non-blank name and refills the caller's list in place. Changing a row's type
 * saves first and then asks ConfigValidator about BACnet mappings in the shared GatewayConfig for
 * that name. The other handlers generate unique default names, block duplicate names, number rows,
 * open editors or drop-downs on entry and delete the selection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using IxsaNor.BACnetMqttGateway.Config;
using IxsaNor.BACnetMqttGateway.Model;

namespace IxsaNor.BACnetMqttGateway.UserControls
{
    // 虚拟点编辑
    public partial class UserControlVirtual : UserControl, IConfigFlush
    {
        /// <summary>
        /// The caller's own list: SaveConfig clears and refills this same instance instead of
        /// replacing it, so the caller sees every saved edit.
        /// </summary>
        private List<VirtualPoint> _points;

        public UserControlVirtual()
        {
            InitializeComponent();
        }

        private GatewayConfig _config;
        /// <summary>
        /// True only while LoadConfig fills rows; SaveConfig, CellEndEdit, CellValidating and
        /// CellEnter return early so programmatic filling is not treated as user edits.
        /// </summary>
        private bool _loading;

        public void LoadConfig(List<VirtualPoint> points, GatewayConfig config)
        {
            _loading = true;
            _points = points;
            _config = config;

            // Type items are refilled before rows are added so the type written to each cell can
            // be matched in the combo list; an unmatched value surfaces as a DataError, which the
            // handler below swallows.
            var colType = (DataGridViewComboBoxColumn)dataGridViewPoints.Columns["colType"];
            colType.Items.Clear();
            colType.Items.AddRange(DataTypes.All);

            // Clearing first keeps a second load from appending duplicate rows.
            dataGridViewPoints.Rows.Clear();

            if (points != null)
            {
                foreach (var p in points)
                {
                    // Null entries get no row, so they are gone from the list after the next save.
                    if (p == null) continue;
                    int idx = dataGridViewPoints.Rows.Add();
                    var row = dataGridViewPoints.Rows[idx];
                    row.Cells["colName"].Value = p.Name;
                    row.Cells["colType"].Value = p.Type;
                    // Written with the invariant culture so SaveConfig's invariant parse reads it
                    // back; 1.5 stays "1.5" rather than "1,5".
                    row.Cells["colInit"].Value = p.Init.ToString(CultureInfo.InvariantCulture);
                    row.Cells["colFormula"].Value = p.Formula ?? "";
                    row.Cells["colWriteFormula"].Value = p.WriteFormula ?? "";
                }
            }

            _loading = false;
        }

        #region 数据提交配置

        public void Flush()
        {
            SaveConfig();
        }

        public void SaveConfig()
        {
            // Before LoadConfig there is no list to write into.
            if (_points == null) return;
            if (_loading) return;

            // Commits the text still being typed so it is included in the rebuilt points.
            if (dataGridViewPoints.IsCurrentCellInEditMode)
                dataGridViewPoints.EndEdit();

            var newPoints = new List<VirtualPoint>();
            foreach (DataGridViewRow row in dataGridViewPoints.Rows)
            {
                if (row.IsNewRow) continue;

                string name = (text(row.Cells["colName"].Value) ?? "").Trim();
                // Rows whose name is blank or only spaces are dropped without notice.
                if (name.Length == 0) continue;

                var p = new VirtualPoint();
                p.Name = name;

                string typ = text(row.Cells["colType"].Value);
                // An empty type cell falls back to float32.
                p.Type = string.IsNullOrEmpty(typ) ? "float32" : typ;

                // Init 留空或非法时不赋值（不阻塞保存）
                decimal init;
                // NumberStyles.Float accepts a decimal point and exponent but no thousands
                // separator: "1e3" parses to 1000, while "1,000" fails and Init keeps the value a
                // new VirtualPoint starts with.
                if (decimal.TryParse(text(row.Cells["colInit"].Value),
                        System.Globalization.NumberStyles.Float,
                        CultureInfo.InvariantCulture, out init))
                {
                    p.Init = init;
                }

                p.Formula = (text(row.Cells["colFormula"].Value) ?? "").Trim();
                p.WriteFormula = (text(row.Cells["colWriteFormula"].Value) ?? "").Trim();

                newPoints.Add(p);
            }

            // The list is touched only after every row has been read.
            _points.Clear();
            foreach (var p in newPoints) _points.Add(p);
        }

        /// <summary>
        /// Turns a cell value into a string, giving "" for null.
        /// </summary>
        private static string text(object o)
        {
            return o == null ? "" : o.ToString();
        }

        private void dataGridViewPoints_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report index -1.
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (_loading) return;
            if (_config == null || _config.Bacnet == null) return;

            // Only edits to the type column lead to a save and a conflict check.
            if (dataGridViewPoints.Columns[e.ColumnIndex].Name != "colType") return;

            var row = dataGridViewPoints.Rows[e.RowIndex];
            string name = (text(row.Cells["colName"].Value) ?? "").Trim();
            string newType = (text(row.Cells["colType"].Value) ?? "").Trim();
            if (name.Length == 0 || newType.Length == 0) return;

            // 先落盘，冲突检查才能用到「改完之后」的虚拟点类型
            SaveConfig();

            // Each conflict returned for this name becomes one line of the warning text.
            var conflicts = ConfigValidator.FindBacnetTypeConflicts(_config, name);
            if (conflicts.Count > 0)
            {
                MessageBox.Show(
                    "虚拟点 \"" + name + "\" 数据类型已改为 " + newType + "。\n" +
                    "以下 BACnet 映射可能不再合适，请检查：\n\n" +
                    string.Join("\n", conflicts.ToArray()),
                    "数据类型已变化",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
        }

        #endregion

        #region 其他事件

        private void btnAdd_Click(object sender, EventArgs e)
        {
            addRow();
        }

        /// <summary>
        /// Compares trimmed names with an exact, case-sensitive match against committed cell
        /// values.
        /// </summary>
        private bool nameUsed(string name)
        {
            foreach (DataGridViewRow row in dataGridViewPoints.Rows)
            {
                if (row.IsNewRow) continue;
                if ((text(row.Cells["colName"].Value) ?? "").Trim() == name) return true;
            }
            return false;
        }

        /// <summary>
        /// Tries V1, V2, ... and returns the first unused one; with V1 and V3 present it returns
        /// V2, so gaps left by deletions are reused.
        /// </summary>
        private string uniqueVirtualName()
        {
            int n = 1;
            string candidate;
            do
            {
                candidate = "V" + n;
                n++;
            } while (nameUsed(candidate));
            return candidate;
        }

        /// <summary>
        /// Cancelling keeps focus in the cell until the name no longer matches another row; an
        /// empty name passes here and is dropped at save time.
        /// </summary>
        private void dataGridViewPoints_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (_loading) return;
            if (dataGridViewPoints.Columns[e.ColumnIndex].Name != "colName") return;

            string value = e.FormattedValue == null ? "" : e.FormattedValue.ToString().Trim();
            if (value.Length == 0) return;

            foreach (DataGridViewRow row in dataGridViewPoints.Rows)
            {
                if (row.IsNewRow) continue;
                if (row.Index == e.RowIndex) continue;
                if ((text(row.Cells["colName"].Value) ?? "").Trim() == value)
                {
                    e.Cancel = true;
                    MessageBox.Show("虚拟点名称 \"" + value + "\" 在本页已存在", "名称重复");
                    return;
                }
            }
        }

        private void addRow()
        {
            // Ends an open edit first so its value is committed before the new row takes the
            // current cell.
            if (dataGridViewPoints.IsCurrentCellInEditMode)
                dataGridViewPoints.EndEdit();

            int idx = dataGridViewPoints.Rows.Add();
            var row = dataGridViewPoints.Rows[idx];
            row.Cells["colName"].Value = uniqueVirtualName();
            row.Cells["colType"].Value = "float32";
            row.Cells["colInit"].Value = "0";

            dataGridViewPoints.CurrentCell = row.Cells["colName"];
            // Scrolls only when the grid reports a displayed row.
            if (dataGridViewPoints.FirstDisplayedScrollingRowIndex >= 0)
                dataGridViewPoints.FirstDisplayedScrollingRowIndex = idx;

            // Passing true selects the generated name so typing replaces it.
            dataGridViewPoints.BeginEdit(true);
        }

        private void dataGridViewPoints_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter and Delete act on rows only outside edit mode, so inside an editor they keep
            // their normal meaning; SuppressKeyPress stops the grid's own handling of the key.
            if (e.KeyCode == Keys.Enter && !dataGridViewPoints.IsCurrentCellInEditMode)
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

        private void dataGridViewPoints_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            // Gives a row the same defaults that addRow sets.
            e.Row.Cells["colName"].Value = uniqueVirtualName();
            e.Row.Cells["colType"].Value = "float32";
            e.Row.Cells["colInit"].Value = "0";
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            deleteSelectedRows();
        }

        private void deleteSelectedRows()
        {
            var grid = dataGridViewPoints;
            // With no full row selected, the current cell's row is selected so Delete still
            // removes something.
            if (grid.SelectedRows.Count == 0)
            {
                if (grid.CurrentCell != null && grid.CurrentCell.OwningRow != null)
                    grid.CurrentCell.OwningRow.Selected = true;
            }

            var toRemove = new List<DataGridViewRow>();
            foreach (DataGridViewRow row in grid.SelectedRows)
            {
                if (row.IsNewRow) continue;
                toRemove.Add(row);
            }

            if (toRemove.Count == 0) return;

            // Tracks the lowest removed index; removing indices 2 and 4 of six rows leaves four,
            // and index 2, the former row 3, is selected. If the tail was removed, the index is
            // clamped to the new last row.
            int minIndex = grid.Rows.Count;
            foreach (DataGridViewRow row in toRemove)
                if (row.Index < minIndex) minIndex = row.Index;

            foreach (DataGridViewRow row in toRemove)
                grid.Rows.Remove(row);

            if (grid.Rows.Count > 0)
            {
                int next = minIndex < grid.Rows.Count ? minIndex : grid.Rows.Count - 1;
                grid.ClearSelection();
                grid.Rows[next].Selected = true;
                if (grid.Rows[next].Cells.Count > 0)
                    grid.CurrentCell = grid.Rows[next].Cells[0];
            }
        }

        private void dataGridViewPoints_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            // Skips the read-only number column.
            if (dataGridViewPoints.Columns[e.ColumnIndex].ReadOnly) return;
            if (dataGridViewPoints.IsCurrentCellInEditMode) return;
            dataGridViewPoints.BeginEdit(true);
        }

        private void dataGridViewPoints_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Numbers are computed from row position at paint time, so they renumber after
            // deletions without being stored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (dataGridViewPoints.Columns[e.ColumnIndex].Name != "colIndex") return;
            e.Value = (e.RowIndex + 1).ToString();
            e.FormattingApplied = true;
        }

        /// <summary>
        /// Set when the grid gains focus so the CellEnter that comes with that focus does not open
        /// a combo; only later cell moves do.
        /// </summary>
        private bool _gridJustGotFocus;

        private void dataGridViewPoints_Enter(object sender, EventArgs e)
        {
            _gridJustGotFocus = true;
        }

        private void dataGridViewPoints_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (_loading) return;
            if (_gridJustGotFocus) { _gridJustGotFocus = false; return; }
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (dataGridViewPoints.IsCurrentCellInEditMode) return;

            var column = dataGridViewPoints.Columns[e.ColumnIndex];
            // Only combo cells open automatically; text cells wait for a click or typing.
            if (column is DataGridViewComboBoxColumn)
                dataGridViewPoints.BeginEdit(true);
        }

        private void dataGridViewPoints_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            var combo = e.Control as ComboBox;
            if (combo == null || !combo.IsHandleCreated) return;

            // Defers opening the list until the editing control is shown; the checks run again
            // because by then the edit may have ended or the control been disposed.
            combo.BeginInvoke((System.Windows.Forms.MethodInvoker)delegate
            {
                if (combo.IsDisposed || !combo.IsHandleCreated) return;
                if (!dataGridViewPoints.IsCurrentCellInEditMode) return;
                var current = dataGridViewPoints.CurrentCell;
                if (current == null || !(current.OwningColumn is DataGridViewComboBoxColumn)) return;
                combo.DroppedDown = true;
            });
        }

        private void dataGridViewPoints_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits a combo choice at once so the new type is in the cell without leaving it.
            if (dataGridViewPoints.IsCurrentCellDirty && dataGridViewPoints.CurrentCell is DataGridViewComboBoxCell)
                dataGridViewPoints.CommitEdit(DataGridViewDataErrorContexts.Commit);
        }

        private void dataGridViewPoints_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Cancels the error silently, e.g. a type value not in the combo items, instead of
            // raising an exception dialog.
            e.ThrowException = false;
            e.Cancel = true;
        }

        #endregion
    }
}
