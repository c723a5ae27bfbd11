/*
 * Edits the tag list of one register section in a DataGridView and writes it back to a
 * RegisterSectionConfig. LoadConfig fills the grid from section.Tags and sets which columns show
 * and which combo items exist, based on the register type and showInit. SaveConfig, also reached
 * through Flush, rebuilds section.Tags from the rows and reverses the AddressOffset shift for
 * local rows. While _loading is set, saving, validation, the type-change check and CellEnter
 * auto-edit are all skipped. Grid events handle validation, auto-editing of combo cells, numeric
 * address sorting and the Enter and Delete keys, and DuplicateChecker extends the name check
 * beyond this grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using IxsaNor.BACnetMqttGateway.Config;
using IxsaNor.BACnetMqttGateway.Model;

namespace IxsaNor.BACnetMqttGateway.UserControls
{
    /// <summary>
    /// 标签表列表控件：一个寄存器区的标签 DataGridView + "添加标签"/"删除选中" 按钮。
    /// src 非空 = 桥接导入已有点（type 继承源）；本地定义才填类型/初值/访问。
    /// </summary>
    public partial class UserControlTagList : UserControl, IConfigFlush
    {
        /// <summary>
        /// SaveConfig replaces this section's Tags list. While it is null, SaveConfig does nothing
        /// and checkSlaveCountFit passes every address.
        /// </summary>
        private RegisterSectionConfig _section = null;
        private string _regType = null;
        /// <summary>
        /// Used by CellEndEdit for the BACnet type-conflict check. LoadConfig and RefreshSrcColumn
        /// both replace it.
        /// </summary>
        private GatewayConfig _config = null;
        /// <summary>
        /// Holds the title passed to LoadConfig, even when showTitle hides the label.
        /// </summary>
        public string SectionTitle { get; private set; }

        /// <summary>界面地址偏移：Modbus 1-based 时为 1（保存/读取时 +/- 换算）， BACnet 为 0。</summary>
        public int AddressOffset { get; set; }
        /// <summary>
        /// Passed to IntGridSort.SortByIntColumn and replaced by its return value, so each
        /// address-header click uses the direction that call handed back.
        /// </summary>
        private bool _addressSortAsc = true;

        /// <summary>
        /// Set to true only while LoadConfig fills the grid, so events raised by Rows.Add and cell
        /// assignment do not save, validate or open editors.
        /// </summary>
        private bool _loading = false;
        private bool _gridJustGotFocus = false;  // 进入控件时首次单击只获得焦点，不立即进入编辑
        /// <summary>
        /// Shows the init column, hides the access column, makes SaveConfig write Init, and turns
        /// on the count check in checkSlaveCountFit.
        /// </summary>
        private bool _showInit = false;          // ModbusMaster 仅：模拟点表 ⇒ 显示初值并允许写

        /// <summary>校验名称唯一：同一通道内 modbus.&lt;通道&gt;.&lt;名&gt; 必须唯一。返回冲突描述或 null。</summary>
        public Func<UserControlTagList, string, string> DuplicateChecker = null;

        public UserControlTagList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Forwards with showInit false and showTitle true, so the init column is hidden and the
        /// title label is shown.
        /// </summary>
        public void LoadConfig(RegisterSectionConfig section, string regType, string title, string hint, GatewayConfig config)
        {
            LoadConfig(section, regType, title, hint, config, false, true);
        }

        /// <summary>showInit=true ⇒ 显示初值列；showTitle=false ⇒ 隐藏顶部自带标题（嵌套进 TabPage 用）</summary>
        public void LoadConfig(RegisterSectionConfig section, string regType, string title, string hint, GatewayConfig config,
                               bool showInit, bool showTitle)
        {
            // Set before any row is added, so grid events raised during filling see _loading and
            // return early.
            _loading = true;
            _section = section;
            _regType = regType;
            _config = config;
            _showInit = showInit;
            SectionTitle = title;

            labelTitle.Text = title;
            labelTitle.Visible = showTitle;
            labelHint.Text = hint;
            // The access column shows only when showInit is false and the register type allows
            // access. A showInit grid never shows it.
            bool bitOk = TagTypes.AllowBit(regType);
            bool accessOk = !showInit && TagTypes.AllowAccess(regType);
            dataGridViewTags.Columns["colBit"].Visible = bitOk;
            dataGridViewTags.Columns["colAccess"].Visible = accessOk;
            dataGridViewTags.Columns["colInit"].Visible = showInit;   // 模拟初值预热通道 ⇔ 显示初值列
            // The src values stay in hidden cells. SaveConfig still reads them, so bridge rows
            // keep their source.
            dataGridViewTags.Columns["colSrc"].Visible = false;       // 源列不显示

            // type ComboBox 候选值：bool 类按区决定
            var typeCol = (DataGridViewComboBoxColumn)dataGridViewTags.Columns["colType"];
            // The list is cleared first, so repeated LoadConfig calls do not stack duplicate
            // items. Bool-only register types offer nothing but "bool".
            typeCol.Items.Clear();
            if (TagTypes.BoolOnly(regType))
            {
                typeCol.Items.Add("bool");
            }
            else
            {
                typeCol.Items.AddRange(DataTypes.All);
            }

            dataGridViewTags.SuspendLayout();
            // Rows from any section loaded earlier are dropped before the new section's tags are
            // added.
            dataGridViewTags.Rows.Clear();
            if (section != null && section.Tags != null)
            {
                foreach (TagConfig t in section.Tags)
                {
                    // Null entries get no row, and SaveConfig rebuilds the list from rows only, so
                    // a load followed by a save drops them.
                    if (t == null) continue;
                    int i = dataGridViewTags.Rows.Add();
                    DataGridViewRow row = dataGridViewTags.Rows[i];
                    row.Cells["colName"].Value = t.Name;
                    // Rows for bridge tags leave the type, init and access cells empty, since
                    // those come from the source.
                    if (!t.IsBridge)
                    {
                        // 桥接导入点：类型/初值/访问 由源决定，界面留空
                        row.Cells["colType"].Value = t.Type;
                        // Formatted with the invariant culture to match the invariant parse in
                        // SaveConfig, so a value like 1.5 survives a round trip on any locale.
                        row.Cells["colInit"].Value = t.Init.HasValue
                            ? t.Init.Value.ToString(CultureInfo.InvariantCulture) : "";
                        // Any Access value other than "ro", null included, is shown as read-write.
                        row.Cells["colAccess"].Value = t.Access == "ro" ? "只读" : "读写";
                    }
                    // With AddressOffset 1, a local tag stored at 0 shows "1", while a bridge tag
                    // stored at 0 shows "0". SaveConfig reverses the shift by the same rule.
                    row.Cells["colAddress"].Value = (t.Address + (t.IsBridge ? 0 : AddressOffset)).ToString();
                    // An empty bit cell means no bit. SaveConfig then leaves Bit unset.
                    row.Cells["colBit"].Value = t.Bit.HasValue ? t.Bit.Value.ToString() : "";
                    row.Cells["colSrc"].Value = (t.Src != null ? t.Src : "");
                }
            }
            dataGridViewTags.ResumeLayout();

            // Builds the src item list after the rows are filled, while _loading is still true.
            RefreshSrcColumn(config, null);
            _loading = false;
        }

        /// <summary>刷新可引用 src 路径列表。selectPath 用于跨表刷新时保留编辑中条目。</summary>
        public void RefreshSrcColumn(GatewayConfig config, string selectPath)
        {
            // Also replaces _config, so later type-change checks use the config passed here.
            _config = config;
            var srcCol = (DataGridViewComboBoxColumn)dataGridViewTags.Columns["colSrc"];
            srcCol.Items.Clear();
            // The empty item comes first and stands for a local tag with no source.
            srcCol.Items.Add("");
            List<SourceInfo> srcs = PathResolver.CollectSources(config);
            foreach (var s in srcs) srcCol.Items.Add(s.Path);
            // A path that is being edited but is not among the collected sources is added once.
            // This keeps the cell holding it valid after a refresh.
            if (!string.IsNullOrEmpty(selectPath) && !srcCol.Items.Contains(selectPath))
            {
                srcCol.Items.Add(selectPath);
            }
        }

        /// <summary>把控件内的编辑同步进配置（供 IConfigFlush.Flush 调用）。</summary>
        public void Flush()
        {
            // Flushing is the same as saving. It does nothing while the control is loading or has
            // no section.
            SaveConfig();
        }

        /// <summary>把表格内容保存进配置。</summary>
        public void SaveConfig()
        {
            // Any open cell edit is committed first, so text still being typed is included in the
            // rebuilt list.
            if (_section == null || _loading) return;
            CommitGridEdit();

            // A fresh list replaces _section.Tags at the end, so any tag without a row that passes
            // the checks below is discarded.
            List<TagConfig> tags = new List<TagConfig>();
            foreach (DataGridViewRow row in dataGridViewTags.Rows)
            {
                if (row.IsNewRow) continue;
                string name = text(row.Cells["colName"].Value);
                string srcT = text(row.Cells["colSrc"].Value).Trim();
                int addr;
                // Rows with an empty name or an address that is not an integer are skipped without
                // a message.
                if (string.IsNullOrEmpty(name) || !int.TryParse(text(row.Cells["colAddress"].Value), out addr))
                    continue;
                TagConfig t = new TagConfig();
                t.Name = name;
                // Only local rows are shifted back. With offset 1, "1" is stored as 0, and "0"
                // becomes -1, which the next line drops.
                t.Address = (string.IsNullOrEmpty(srcT) ? addr - AddressOffset : addr);
                if (t.Address < 0) continue;

                int bitV;
                // Any integer bit is kept for both bridge and local rows. Only edits made through
                // CellValidating are held to 0..15.
                if (int.TryParse(text(row.Cells["colBit"].Value), out bitV))
                    t.Bit = bitV;

                if (!string.IsNullOrEmpty(srcT))
                {
                    // 桥接：只存 src，类型/初值/访问 留空
                    t.Src = srcT;
                }
                else
                {
                    string ty = text(row.Cells["colType"].Value);
                    // Falls back to the same default as DefaultType when the type cell is empty.
                    if (string.IsNullOrEmpty(ty))
                        ty = TagTypes.BoolOnly(_regType) ? "bool" : "int16";
                    t.Type = ty;
                    string ac = text(row.Cells["colAccess"].Value);
                    // Accepts either the read-only display label or "ro". Every other value is
                    // saved as "rw".
                    t.Access = (ac == "只读" || ac == "ro") ? "ro" : "rw";
                    // Init is written only for showInit grids. An empty or unparsable value
                    // becomes 0. Otherwise Init stays unset.
                    if (_showInit)
                    {
                        decimal iv;
                        if (decimal.TryParse(text(row.Cells["colInit"].Value), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out iv))
                            t.Init = iv;
                        else
                            t.Init = 0;
                    }
                }
                tags.Add(t);
            }
            _section.Tags = tags;
        }

        /// <summary>
        /// Turns null cell values into "", so every comparison and parse below works on a string.
        /// </summary>
        private static string text(object o) { return (o == null ? "" : o.ToString()); }

        /// <summary>提交当前单元格编辑。</summary>
        private void CommitGridEdit()
        {
            if (dataGridViewTags.IsCurrentCellInEditMode)
                dataGridViewTags.EndEdit();
        }

        /// <summary>
        /// 某行某列编辑完成后触发。主要用于：
        ///   - 用户改了点表某行的"类型"时，立即检查是否命中已有的 BACnet
        ///     映射条目；若命中，弹窗警示要求手工检查映射。
        /// </summary>
        private void dataGridViewTags_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Only a finished edit of the type column on a named row, with BACnet config present,
            // can trigger the check.
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || _loading) return;
            if (_config == null || _config.Bacnet == null) return;
            if (dataGridViewTags.Columns[e.ColumnIndex].Name != "colType") return;

            DataGridViewRow row = dataGridViewTags.Rows[e.RowIndex];
            string name = text(row.Cells["colName"].Value).Trim();
            string typ = text(row.Cells["colType"].Value).Trim();
            if (name.Length == 0 || typ.Length == 0) return;

            // 先把当前编辑状态同步回 _section.Tags，让 FindBacnetTypeConflicts 看到最新类型
            SaveConfig();

            // SaveConfig has just rewritten _section.Tags, so the lookup sees the new type. Each
            // conflict is shown on its own line in one warning box.
            List<string> conflicts = ConfigValidator.FindBacnetTypeConflicts(_config, name);
            if (conflicts.Count > 0)
            {
                MessageBox.Show(
                    "标签 \"" + name + "\" 数据类型已改为 " + typ + "。\n" +
                    "以下 BACnet 映射可能不再合适，请检查：\n\n" +
                    string.Join("\n", conflicts.ToArray()),
                    "数据类型已变化", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>新增行默认数据类型（点击"添加标签"按钮 / Enter 续行 都用）。</summary>
        private string DefaultType()
        {
            // Non-bool-only register types default to int16.
            if (!TagTypes.BoolOnly(_regType))
                return "int16";
            return "bool";
        }

        /// <summary>各区标签名称默认前缀：coils=DO，离散输入=DI，输入寄存器=IR，保持寄存器=HR，其他=T。</summary>
        public static string DefaultNamePrefix(string regType)
        {
            // Returns "T" for any register type not listed, null included.
            if (regType == "coils") return "DO";
            if (regType == "discrete_inputs") return "DI";
            if (regType == "input_registers") return "IR";
            if (regType == "holding_registers") return "HR";
            return "T";
        }

        /// <summary>为(前缀 + 地址)生成唯一名称；冲突则地址+1。</summary>
        private string uniqueTagName(int address)
        {
            // Example: prefix "HR" and address 5 give "HR5". If this grid or DuplicateChecker
            // already has that name, the loop tries "HR6", "HR7" and so on. Only the name's number
            // rises; the row's address does not change.
            string prefix = DefaultNamePrefix(_regType);
            int n = address;
            string cand = prefix + n;
            while (HasName(cand) || (DuplicateChecker != null && DuplicateChecker(this, cand) != null))
            {
                n++;
                cand = prefix + n;
            }
            return cand;
        }

        /// <summary>下一可用地址：本表内所有已有点（按各自类型宽度）之后的第一个地址。</summary>
        private int NextFreeAddress()
        {
            // Starts at AddressOffset, so an empty grid gives 0 for offset 0 or 1 for offset 1.
            // Otherwise it returns the largest address plus width among rows with an integer
            // address.
            int candidate = AddressOffset;
            foreach (DataGridViewRow row in dataGridViewTags.Rows)
            {
                if (row.IsNewRow) continue;
                string ty = text(row.Cells["colType"].Value);
                int a;
                if (!int.TryParse(text(row.Cells["colAddress"].Value), out a)) continue;
                int width = 1;
                // Bool-only types and rows with an empty type count as width 1. Example: a row at
                // 10 whose type width is 2 pushes the result to at least 12.
                if (!TagTypes.BoolOnly(_regType) && !string.IsNullOrEmpty(ty))
                    width = DataTypes.Width(ty);
                if (a + width > candidate) candidate = a + width;
            }
            return candidate;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            addRow();
        }

        private void addRow()
        {
            // Committed first, so a pending name or address edit is counted by NextFreeAddress and
            // HasName.
            CommitGridEdit();
            int a = NextFreeAddress();
            int i = dataGridViewTags.Rows.Add();
            DataGridViewRow row = dataGridViewTags.Rows[i];
            // The default name uses the same number as the new address, unless uniqueTagName has
            // to move past a name already taken.
            row.Cells["colName"].Value = uniqueTagName(a);
            row.Cells["colType"].Value = DefaultType();
            row.Cells["colAddress"].Value = a.ToString();
            // ModbusSlave 映射 / ModbusMaster 状态点(initMode=none) ⇒ 访问无意义(隐藏) ⇒ 默认取 AllowAccess 的 ro
            //   ModbusMaster 预热点(preheat) ⇒ 显示访问并默认可写(rw)
            row.Cells["colAccess"].Value = (!_showInit && !TagTypes.AllowAccess(_regType)) ? "只读" : "读写";
            if (_showInit)
                row.Cells["colInit"].Value = "0";

            // The name cell is made current and then edited with its text selected, so typing
            // replaces the generated name at once.
            dataGridViewTags.CurrentCell = row.Cells["colName"];
            // 滚动使新行可见
            if (dataGridViewTags.FirstDisplayedScrollingRowIndex >= 0 && i >= 0)
                dataGridViewTags.FirstDisplayedScrollingRowIndex = i;
            // 立刻进入名称列编辑，方便输入
            dataGridViewTags.BeginEdit(true);
        }

        /// <summary>Enter = 添加标签；Delete = 删除选中标签行。</summary>
        private void dataGridViewTags_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys are handled only when no cell is being edited, so Enter or Delete inside an
            // editor keeps its normal meaning. SuppressKeyPress stops the grid from also acting on
            // the key.
            if (e.KeyCode == Keys.Return && !dataGridViewTags.IsCurrentCellInEditMode)
            {
                addRow();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Delete && !dataGridViewTags.IsCurrentCellInEditMode)
            {
                deleteSelectedRows();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Sets the same defaults as addRow. NextFreeAddress skips the new row itself, so its two
        /// calls return the same address.
        /// </summary>
        private void dataGridViewTags_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            // 新行出现时设置默认值
            e.Row.Cells["colName"].Value = uniqueTagName(NextFreeAddress());
            e.Row.Cells["colType"].Value = DefaultType();
            e.Row.Cells["colAccess"].Value = (!_showInit && !TagTypes.AllowAccess(_regType)) ? "只读" : "读写";
            if (_showInit)
                e.Row.Cells["colInit"].Value = "0";
            e.Row.Cells["colAddress"].Value = NextFreeAddress().ToString();
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            deleteSelectedRows();
        }

        /// <summary>
        /// 删除用户选中的标签行。每次点击都重新读 SelectedRows；
        /// 若没有选中行但当前单元格有焦点（刚编辑完未推选中），就把当前行视为选中。
        /// 删之前记下被删行中最小的索引，删完让相同索引的剩余行成为新的当前行。
        /// </summary>
        private void deleteSelectedRows()
        {
            DataGridView dgv = dataGridViewTags;

            // 兜底：用户编辑完后当前单元格有焦点但 SelectedRows 可能为空
            if (dgv.SelectedRows.Count == 0 && dgv.CurrentCell != null && dgv.CurrentCell.OwningRow != null)
                dgv.CurrentCell.OwningRow.Selected = true;

            // The new-row placeholder is never deleted. If nothing is left to delete, the method
            // returns.
            List<DataGridViewRow> victims = new List<DataGridViewRow>();
            foreach (DataGridViewRow r in dgv.SelectedRows)
                if (!r.IsNewRow) victims.Add(r);
            if (victims.Count == 0) return;

            // 记下要删除的最小索引（删除将使得之后的全部行索引前移）
            int firstDeletedIndex = dgv.Rows.Count;
            // Example: with rows 2 and 5 selected out of 8, firstDeletedIndex is 2 and the old row
            // 3 becomes current. Deleting rows 6 and 7 of 8 leaves 6 rows, so index 5 is chosen.
            foreach (DataGridViewRow r in victims)
                if (r.Index < firstDeletedIndex) firstDeletedIndex = r.Index;

            foreach (DataGridViewRow r in victims)
                dgv.Rows.Remove(r);

            // 删完自动选中"原先第一行"对应的新行（或列表最后一行）
            if (dgv.Rows.Count > 0)
            {
                int newIdx = firstDeletedIndex < dgv.Rows.Count ? firstDeletedIndex : dgv.Rows.Count - 1;
                dgv.ClearSelection();
                dgv.Rows[newIdx].Selected = true;
                // The current cell moves to the first column, the read-only index column. That
                // makes the row current without opening an editor.
                if (dgv.Rows[newIdx].Cells.Count > 0)
                    dgv.CurrentCell = dgv.Rows[newIdx].Cells[0];
            }
        }

        private void dataGridViewTags_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Values set by LoadConfig are not validated.
            if (_loading) return;
            DataGridViewColumn col = dataGridViewTags.Columns[e.ColumnIndex];
            string v = e.FormattedValue == null ? "" : e.FormattedValue.ToString().Trim();

            // 改地址 / 类型即校验"地址不溢出" & "地址+宽度≤65536"
            if (col.Name == "colAddress")
            {
                // An empty address passes validation. SaveConfig later skips that row.
                int av = 0;
                if (v.Length > 0 && !int.TryParse(v, out av))
                {
                    e.Cancel = true;
                    MessageBox.Show("地址必须是整数", "提示");
                    return;
                }
                // offset=1 区域：地址从 1 开始
                if (v.Length > 0 && AddressOffset == 1 && av < 1)
                {
                    e.Cancel = true;
                    MessageBox.Show("地址从1开始，最小为1", "提示");
                    return;
                }
                // With offset 1, the largest accepted address is 65536. With offset 0, it is
                // 65535.
                if (v.Length > 0 && av - AddressOffset > 65535)
                {
                    e.Cancel = true;
                    MessageBox.Show("地址超出 Modbus 地址范围（最大 " + (65535 + AddressOffset) + "；地址+类型宽度须 ≤ 65536）", "提示");
                    return;
                }
                // checkSlaveCountFit shows its own message on failure, so this branch only
                // cancels.
                if (v.Length > 0 && !checkSlaveCountFit(e.RowIndex, av - AddressOffset, null))
                {
                    e.Cancel = true;
                    return;
                }
            }
            else if (col.Name == "colType")
            {
                int cur;
                string addr = text(dataGridViewTags.Rows[e.RowIndex].Cells["colAddress"].Value).Trim();
                // A new type is checked against the row's current address using its own width.
                // This runs only when the address cell holds an integer.
                if (v.Length > 0 && int.TryParse(addr, out cur) && !checkSlaveCountFit(e.RowIndex, cur - AddressOffset, v))
                {
                    e.Cancel = true;
                    return;
                }
            }
            else if (col.Name == "colBit")
            {
                if (v.Length > 0)
                {
                    int b;
                    // An empty bit is allowed and means the whole register.
                    if (!int.TryParse(v, out b) || b < 0 || b > 15)
                    {
                        e.Cancel = true;
                        MessageBox.Show("位必须是 0..15 的整数（空 = 整寄存器）", "提示");
                        return;
                    }
                }
            }
            else if (col.Name == "colName" && v.Length > 0)
            {
                if (v.IndexOf('.') >= 0)
                {
                    e.Cancel = true;
                    MessageBox.Show("名称不能包含 \".\"", "提示");
                    return;
                }
                // 同一通道内名称唯一检查（modbus.<通道>.<名> 是唯一地址段）
                for (int i = 0; i < dataGridViewTags.Rows.Count; i++)
                {
                    if (i == e.RowIndex) continue;
                    string other = text(dataGridViewTags.Rows[i].Cells["colName"].Value).Trim();
                    if (other == v)
                    {
                        e.Cancel = true;
                        MessageBox.Show("名称 \"" + v + "\" 在本页重复", "名称重复");
                        return;
                    }
                }
                if (DuplicateChecker != null)
                {
                    // A non-null result describes where the clashing name is, and it becomes part
                    // of the message.
                    string where = DuplicateChecker(this, v);
                    if (where != null)
                    {
                        e.Cancel = true;
                        MessageBox.Show("名称 \"" + v + "\" 与" + where + "；同一通道内标签名不能重复（modbus.<通道>.<名> 需唯一）", "名称重复");
                        return;
                    }
                }
            }
        }

        /// <summary>模拟点表（_showInit）时校验：地址（+ 类型宽度）落在本通道 count 内。src 行（桥接导入）按宽度 1 校验。</summary>
        private bool checkSlaveCountFit(int rowIndex, int address, string typeOverride)
        {
            // Passes without checking when init is not shown, no section is loaded, or the row
            // index is out of range.
            if (!_showInit || _section == null) return true;
            if (rowIndex < 0 || rowIndex >= dataGridViewTags.Rows.Count) return true;
            DataGridViewRow row = dataGridViewTags.Rows[rowIndex];
            // A section with no Count is checked against 16384.
            int count = _section.Count ?? 16384;
            int width;
            if (!string.IsNullOrEmpty(text(row.Cells["colSrc"].Value).Trim()))
                width = 1;   // 桥接 src 行：编辑时暂按 1 校验
            else
            {
                string ty = typeOverride != null ? typeOverride : text(row.Cells["colType"].Value);
                if (string.IsNullOrEmpty(ty)) ty = TagTypes.BoolOnly(_regType) ? "bool" : "int16";
                width = DataTypes.Width(ty);
            }
            // Example: count 100 and width 2 accept address 98 (98+2=100) and reject 99 (101>100),
            // and the message gives 98 as the limit. Negative addresses are not checked here.
            if (address >= 0 && address + width > count)
            {
                MessageBox.Show("地址 " + address + " + 类型宽度 " + width + " 超出寄存器数量（count=" + count + "，当前类型可用地址 ≤ " + (count - width) + "）", "提示");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Compares trimmed cell text exactly and skips the new-row placeholder. An empty name
        /// never matches.
        /// </summary>
        public bool HasName(string name)
        {
            if (string.IsNullOrEmpty(name)) return false;
            foreach (DataGridViewRow row in dataGridViewTags.Rows)
            {
                if (row.IsNewRow) continue;
                if (text(row.Cells["colName"].Value).Trim() == name) return true;
            }
            return false;
        }

        /// <summary>单击任意单元格自动进入编辑模式</summary>
        private void dataGridViewTags_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            // 序号列是 ReadOnly 的，跳过（自动 1..N 编号，不参与编辑）
            if (dataGridViewTags.Columns[e.ColumnIndex].ReadOnly) return;
            if (dataGridViewTags.IsCurrentCellInEditMode) return;
            dataGridViewTags.BeginEdit(true);
        }

        /// <summary>序号列按行号显示（删除/增减行时自动重编，不写入配置）。</summary>
        private void dataGridViewTags_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // The number comes from the row position, not a stored value, so sorting and deleting
            // renumber rows at once.
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (dataGridViewTags.Columns[e.ColumnIndex].Name != "colIndex") return;
            e.Value = (e.RowIndex + 1).ToString();
            e.FormattingApplied = true;
        }

        /// <summary>点击地址列表头：标签表按数值排序（升降序交替）。</summary>
        private void dataGridViewTags_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dataGridViewTags.Columns[e.ColumnIndex].Name != "colAddress") return;
            // Any open edit is ended first, so the sort reads committed address text.
            if (dataGridViewTags.IsCurrentCellInEditMode) dataGridViewTags.EndEdit();
            _addressSortAsc = IntGridSort.SortByIntColumn(dataGridViewTags, e.ColumnIndex, _addressSortAsc);
        }

        /// <summary>获得焦点的瞬间点击只获得焦点，不触发编辑；之后单元格单击才进入编辑。</summary>
        private void dataGridViewTags_Enter(object sender, EventArgs e)
        {
            // CellEnter reads and clears this flag, so only the first cell entered after focus
            // arrives is skipped.
            _gridJustGotFocus = true;
        }

        /// <summary>进入下拉列单元格即进入编辑；跳过首次获得焦点的那一次。
        /// 鼠标单击由 CellClick 处理。</summary>
        private void dataGridViewTags_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Only combo columns open on entry. Text cells start editing through CellClick.
            if (_loading) return;
            if (_gridJustGotFocus) { _gridJustGotFocus = false; return; }
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (dataGridViewTags.IsCurrentCellInEditMode) return;
            DataGridViewColumn col = dataGridViewTags.Columns[e.ColumnIndex];
            if (col is DataGridViewComboBoxColumn) dataGridViewTags.BeginEdit(true);
        }

        /// <summary>下拉列表编辑控件显示后自动弹出（排到消息队列末尾再弹，避免被后续 focus 动作取消）。</summary>
        private void dataGridViewTags_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ComboBox combo = e.Control as ComboBox;
            if (combo == null || !combo.IsHandleCreated) return;
            // Deferred with BeginInvoke. The lambda checks again that the combo still exists and a
            // combo cell is still being edited, since either may change before it runs.
            combo.BeginInvoke((MethodInvoker)(() =>
            {
                if (combo.IsDisposed || !combo.IsHandleCreated) return;
                if (!dataGridViewTags.IsCurrentCellInEditMode) return;
                var cell = dataGridViewTags.CurrentCell;
                if (cell == null || !(cell.OwningColumn is DataGridViewComboBoxColumn)) return;
                combo.DroppedDown = true;
            }));
        }

        /// <summary>下拉选项点选后立即提交。</summary>
        private void dataGridViewTags_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits a combo choice as soon as it is picked, instead of when the cell is left.
            if (dataGridViewTags.IsCurrentCellDirty && dataGridViewTags.CurrentCell is DataGridViewComboBoxCell)
            {
                dataGridViewTags.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// ThrowException is false, so a cell value rejected on commit raises no exception.
        /// </summary>
        private void dataGridViewTags_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // 吞掉单元格提交错误
            e.ThrowException = false;
            e.Cancel = true;
        }
    }
}
