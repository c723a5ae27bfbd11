/*
 * Edits the BACnet objects of one object type (AI, BO, MSV and so on) inside a list of
 * BacnetObjectConfig that the caller owns and that also holds the other types. LoadConfig copies
 * the rows whose Object matches `_objectType` into the grid. While the user edits, the cell
 * handlers check instance, name and source, keep the source drop-down items in step with the cell
 * values, and show the resolved source type, using a PathResolver index cached in `_srcIndex`.
 * SaveConfig, also reached through Flush, rewrites that list in place, so any other page holding
 * the same reference sees the result. The import button saves first, appends generated objects to
 * the list and then reloads through LoadConfig. `_loading` stays true while LoadConfig fills the
 * grid, and the validation, refresh and save paths check it and do nothing during that time.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using IxsaNor.BACnetMqttGateway.Config;
using IxsaNor.BACnetMqttGateway.Model;

namespace IxsaNor.BACnetMqttGateway.UserControls
{
    // BACnet 对象子页：管理某一种对象类型(obj=AI/AO/AV/BI/BO/BV/MSI/MSO/MSV/IV/PIV/LAV)的一张表。
    //   该页只编辑 _config.Bacnet.Objects 中 Object == _objectType 的行（其余行由对应页自行处理），
    //   保存时回写本页行并把本页其它类型的行原样带回，从而每种对象拥有独立的配置界面（仍写入同一份配置）。
    //   实例在 0..object_limits 范围内，同一对象内不能重复。
    public class UserControlBacnetObjects : UserControl, IConfigFlush
    {
        /// <summary>
        /// limitFor falls back to this when object_limits has no positive entry for the type.
        /// Instances must stay below the limit, so 256 allows instances 0..255.
        /// </summary>
        private const int DefaultLimit = 256;     // 缺省 256（Bacnet.object_limits 可覆盖）
        /// <summary>
        /// limitFor applies this to every type starting with "MS" and also to IV, PIV and LAV.
        /// </summary>
        private const int DefaultMsLimit = 128;   // MS 系列缺省 128

        /// <summary>
        /// This is the caller's list reference, not a copy. SaveConfig and the import button change
        /// it through Clear and Add, so the reference held elsewhere stays valid.
        /// </summary>
        private List<BacnetObjectConfig> _objects;
        private GatewayConfig _config;
        private bool _loading;
        /// <summary>
        /// Set by the grid's Enter event and cleared by the next CellEnter, so that first CellEnter
        /// does not start editing automatically.
        /// </summary>
        private bool _gridJustGotFocus;     // 表格刚获得键盘焦点（Tab 进入/点击进入）
        private bool _updating;             // 重建源下拉项期间的重入保护
        private string _objectType;         // 本页管理的对象类型
        /// <summary>
        /// Null means the cached index is stale. resolveSrcType rebuilds it when it next needs it,
        /// and the batch paths rebuild it before looping.
        /// </summary>
        private Dictionary<string, SourceInfo> _srcIndex;  // 源路径索引（加载/保存时复用，避免重复构建）
        /// <summary>
        /// Passed to IntGridSort.SortByIntColumn and replaced with what it returns, so the
        /// direction carries over from one header click to the next.
        /// </summary>
        private bool _instanceSortAsc = true;   // 实例列排序方向（点击头切换）

        public UserControlBacnetObjects()
        {
            InitializeComponent();
        }

        // 加载某对象类型的表：仅 Object == objectType 的行显示在本页。
        public void LoadConfig(List<BacnetObjectConfig> objects, GatewayConfig config, string objectType)
        {
            // Raised first so that validation, CellEnter and saving ignore the events fired while
            // rows are added and cells are filled.
            _loading = true;
            _objects = objects;
            _config = config;
            // A null type falls back to "AI", so every later comparison and switch works on a
            // non-null string.
            _objectType = objectType ?? "AI";

            labelTitle.Text = "BACnet " + _objectType + "（" + DisplayNames(_objectType) + "）";
            labelHint.Text = hintFor(_objectType);
            // 源索引失效，首次解析源类型时按需重建
            _srcIndex = null;

            dataGridViewObjects.SuspendLayout();      // 批量填充期间暂停布局
            dataGridViewObjects.Rows.Clear();
            if (objects != null)
            {
                foreach (BacnetObjectConfig o in objects)
                {
                    // Null entries and entries of other types are skipped here. SaveConfig later
                    // copies the other types back into the list unchanged.
                    if (o == null || o.Object != _objectType)
                    {
                        continue;
                    }
                    int idx = dataGridViewObjects.Rows.Add();
                    DataGridViewRow row = dataGridViewObjects.Rows[idx];
                    row.Cells["colInstance"].Value = o.Instance.ToString();
                    row.Cells["colName"].Value = o.Name;
                    // A stored type not allowed for this object is shown as the default. For
                    // example, an AI stored as "int32" shows "float32", and the next SaveConfig
                    // writes "float32" back.
                    row.Cells["colType"].Value = normalizeType(_objectType, o.Type);
                    row.Cells["colUnits"].Value = o.Units != null ? o.Units : "";
                    row.Cells["colDescription"].Value = o.Description != null ? o.Description : "";
                    // Uses the invariant culture so the text parses again with SaveConfig's
                    // invariant decimal.TryParse whatever the UI culture's decimal separator is.
                    row.Cells["colInit"].Value = o.Init.HasValue ? o.Init.Value.ToString(System.Globalization.CultureInfo.InvariantCulture) : "";
                    row.Cells["colSrc"].Value = o.Src != null ? o.Src : "";
                    // The first call rebuilds `_srcIndex`, which was cleared above. Later rows
                    // reuse that single index.
                    row.Cells["colSrcType"].Value = resolveSrcType(o.Src);    // 由绑定点推导的源类型
                }
            }
            dataGridViewObjects.ResumeLayout();

            // Rebuilt with `_loading` still true, so changes made to the column while filling it
            // count as part of loading.
            RefreshSrcColumn(config);             // 先填充下拉项再结束加载（避免触发脏状态）
            _loading = false;
        }

        // 重建本表的源下拉项（依赖当前配置中的数据点）。
        public void RefreshSrcColumn(GatewayConfig config)
        {
            // Clears the item list and refills it from the configuration. The leading empty item
            // lets a row be left unbound.
            DataGridViewComboBoxColumn col = (DataGridViewComboBoxColumn)dataGridViewObjects.Columns["colSrc"];
            col.Items.Clear();
            col.Items.Add("");
            if (config != null)
            {
                foreach (SourceInfo info in PathResolver.CollectSources(config))
                {
                    // 仅把与本对象类型匹配的源加入候选；输出/值类型须为可读写 rw 点；Bacnet 展示点排除。
                    if (!info.Path.StartsWith("bacnet.") && info.Type != null
                        && ConfigValidator.BacnetSourceTypeMatches(_objectType, info.Type)
                        && (!ConfigValidator.IsBacnetOutputOrValue(_objectType) || info.Writable))
                    {
                        // A path becomes a candidate only if it does not start with "bacnet.", has
                        // a type that ConfigValidator accepts for this object, and is writable
                        // when the object is an output or value type. Values already in cells are
                        // not added here; rebuildSrcItems adds them when editing starts.
                        col.Items.Add(info.Path);
                    }
                }
            }
        }

        // 各对象类型的显示名称。
        public static string DisplayNames(string obj)
        {
            // Any object code not listed here returns an empty string, so the title shows empty
            // brackets.
            switch (obj)
            {
                case "AI": return "模拟输入";
                case "AO": return "模拟输出";
                case "AV": return "模拟值";
                case "BI": return "二进制输入";
                case "BO": return "二进制输出";
                case "BV": return "二进制值";
                case "MSI": return "多状态输入";
                case "MSO": return "多状态输出";
                case "MSV": return "多状态值";
                case "IV": return "整数变量";
                case "PIV": return "正整数变量";
                case "LAV": return "大模拟变量";
                default: return "";
            }
        }

        // 解析绑定点类型（供各行"源类型"列），借助 _srcIndex 缓存索引避免重复构建。
        private string resolveSrcType(string src)
        {
            // Returns "" for an empty source or when no configuration is loaded. Returns "?" when
            // the path is not found in the index. For example, a row bound to a removed point
            // shows "?".
            if (string.IsNullOrEmpty(src) || _config == null)
            {
                return "";
            }
            if (_srcIndex == null)
            {
                _srcIndex = PathResolver.BuildSourceIndex(_config);
            }
            string t = PathResolver.ResolveType(_srcIndex, src);
            return t != null ? t : "?";   // "?" 表示被绑定的源当前不存在
        }

        // 失效源索引，下次解析源类型时重建。
        public void InvalidateSrcIndex()
        {
            _srcIndex = null;
        }

        // 刷新某一行的"源类型"列，并标红类型与对象不匹配的绑定。
        private void refreshSrcTypeRow(DataGridViewRow row)
        {
            string src = text(row.Cells["colSrc"].Value).Trim();
            string t = resolveSrcType(src);
            DataGridViewCell cell = row.Cells["colSrcType"];
            cell.Value = t;
            // Only a non-empty source can be flagged. An unresolved source ("?") counts as a
            // mismatch just like a wrong type. An empty source resets the colour.
            bool mismatch = src.Length > 0 && (t == "?" || !ConfigValidator.BacnetSourceTypeMatches(_objectType, t));
            cell.Style.ForeColor = mismatch ? System.Drawing.Color.Firebrick : dataGridViewObjects.DefaultCellStyle.ForeColor;
        }

        // 刷新本表全部行的"源类型"列（并返回所有类型不再与对象匹配的绑定，供上下文切回时统一提示）。
        private List<string> refreshAllSrcTypes()
        {
            // The index is rebuilt on every call, not reused, so source changes made on other
            // pages since the last load are picked up before the rows are checked.
            _srcIndex = PathResolver.BuildSourceIndex(_config);   // 批量刷新前构建一次索引，避免每行重建
            List<string> alerts = new List<string>();
            dataGridViewObjects.SuspendLayout();
            foreach (DataGridViewRow row in dataGridViewObjects.Rows)
            {
                if (row.IsNewRow)
                {
                    continue;
                }
                refreshSrcTypeRow(row);
                string src = text(row.Cells["colSrc"].Value).Trim();
                if (src.Length == 0)
                {
                    continue;
                }
                // Reads back the type that refreshSrcTypeRow just wrote, so the alert text matches
                // what the cell shows, for example "path → ?（期望 …）".
                string st = text(row.Cells["colSrcType"].Value);
                if (st == "?" || !ConfigValidator.BacnetSourceTypeMatches(_objectType, st))
                {
                    alerts.Add(src + " → " + st + "（期望 " + ConfigValidator.ExpectedSourceTypes(_objectType) + "）");
                }
            }
            dataGridViewObjects.ResumeLayout();
            return alerts;
        }

        // 切回"配置→BACnet"时刷新源类型（源结构可能在其他页/方案被改过），并集中提示不匹配的绑定。
        public void RefreshSrcTypesOnActivate()
        {
            if (_loading || _config == null || _objects == null)
            {
                return;
            }
            // Unlike OnVisibleChanged, this path shows the collected mismatches to the user.
            List<string> alerts = refreshAllSrcTypes();
            if (alerts.Count > 0)
            {
                MessageBox.Show("以下源的数据类型与 " + _objectType + " 对象不匹配，\n"
                    + "之前的映射可能不合适，请检查：\n\n" + string.Join("\n", alerts.ToArray()),
                    "源类型已变化", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        // 每当本页变为可见时刷新一次类型列。装载期间 / 未绑定配置时跳过。
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible || _loading || _config == null || _objects == null)
            {
                return;
            }
            // Refreshes only the colouring. The list of alerts it returns is not used on this
            // path.
            refreshAllSrcTypes();
        }

        // 绑定点（源）改动后刷新本行"源类型"。
        private void dataGridViewObjects_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            // Only changes to the source column refresh the type. resolveSrcType uses the cached
            // index, so a source added elsewhere shows up only after InvalidateSrcIndex or a batch
            // refresh rebuilds it.
            if (dataGridViewObjects.Columns[e.ColumnIndex].Name == "colSrc")
            {
                refreshSrcTypeRow(dataGridViewObjects.Rows[e.RowIndex]);
            }
        }

        // 点击"实例"列标题：按数值升序/降序（保存照常按 实例 匹配；行头序号仅反映当前显示顺序）。
        private void dataGridViewObjects_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (dataGridViewObjects.Columns[e.ColumnIndex].Name != "colInstance")
            {
                return;
            }
            // Commits the cell being edited first, so its typed value is part of the sort and not
            // left attached to a row that has moved.
            if (dataGridViewObjects.IsCurrentCellInEditMode)
            {
                dataGridViewObjects.EndEdit();
            }
            _instanceSortAsc = IntGridSort.SortByIntColumn(dataGridViewObjects, e.ColumnIndex, _instanceSortAsc);
        }

        /// <summary>
        /// Returns the help text for the label under the title. Any code not listed returns an
        /// empty string.
        /// </summary>
        public static string hintFor(string obj)
        {
            switch (obj)
            {
                case "AI": return "AI（模拟输入）：类型 float32/float64（随源）；源须为浮点(float32/float64)，只读展示。";
                case "AO": return "AO（模拟输出）：类型 float32/float64（随源）；仅列读写(rw)浮点源，外部写入回写源。";
                case "AV": return "AV（模拟值）：类型 float32/float64（随源）；仅列读写(rw)浮点源，外部写入回写源。";
                case "BI": return "BI（二进制输入）：类型 bool；源须为 bool，只读展示。";
                case "BO": return "BO（二进制输出）：类型 bool；源须为 bool 且读写(rw)，外部写入回写源。";
                case "BV": return "BV（二进制值）：类型 bool；源须为 bool 且读写(rw)，外部写入回写源。";
                case "MSI": return "MSI（多状态输入）：类型 uint32/int32；源可为 16/32 位整型(uint16/int16/uint32/int32)，只读展示。";
                case "MSO": return "MSO（多状态输出）：类型 uint32/int32；源可为 16/32 位整型(uint16/int16/uint32/int32) 且读写(rw)，外部写入回写源。";
                case "MSV": return "MSV（多状态值）：类型 uint32/int32；源可为 16/32 位整型(uint16/int16/uint32/int32) 且读写(rw)，外部写入回写源。";
                case "IV": return "IV（整数变量）：类型 int32（32 位有符号整型）；源可为 int16/uint16/int32，外部写入回写源。";
                case "PIV": return "PIV（正整数变量）：类型 uint32（32 位无符号整型）；源可为 uint16/uint32，外部写入回写源。";
                case "LAV": return "LAV（大模拟变量）：类型 float64（双精度浮点）；源可为 float32/float64，外部写入回写源。";
                default: return "";
            }
        }

        /// <summary>
        /// The IConfigFlush entry point. Its only action is to save the grid back into the shared
        /// list.
        /// </summary>
        public void Flush()
        {
            SaveConfig();
        }

        // 仅把当前类型(_objectType)行回写进 _objects 的该类型段，并保持段内与表格一致；
        // 其它类型的对象原样保留，不触碰（各类型拥有独立的配置界面）。
        // 整表重建式保存：先构造"本页类型的新段"（按表格顺序、实例或名称无效的行跳过），再把非本页类型段原样保留，
        // 替换旧的本页类型段、追加新段。
        public void SaveConfig()
        {
            // Does nothing before LoadConfig has supplied a list, and during loading, when the
            // grid is only partly filled.
            if (_objects == null || _loading)
            {
                return;
            }
            // Commits the cell being edited, so a value still in the editing control is included
            // in the save.
            if (dataGridViewObjects.IsCurrentCellInEditMode)
            {
                dataGridViewObjects.EndEdit();
            }
            // Rebuilt once here so each row's SrcType comes from the current sources and not from
            // the cached index.
            _srcIndex = PathResolver.BuildSourceIndex(_config);   // 单次构建索引，供每行源类型查找
            // `newByInst` holds the new entries keyed by instance and is used to match existing
            // entries. `tableOrder` keeps the grid order for appending new instances at the end.
            Dictionary<int, BacnetObjectConfig> newByInst = new Dictionary<int, BacnetObjectConfig>();
            List<BacnetObjectConfig> tableOrder = new List<BacnetObjectConfig>();
            foreach (DataGridViewRow row in dataGridViewObjects.Rows)
            {
                if (row.IsNewRow)
                {
                    continue;
                }
                int inst;
                // Rows whose instance does not parse as an integer are skipped. Their object does
                // not reach the rebuilt list, so it is removed from the configuration.
                if (!int.TryParse(text(row.Cells["colInstance"].Value), out inst))
                {
                    continue;
                }
                string name = text(row.Cells["colName"].Value).Trim();
                // Rows with a blank name are also skipped and removed in the same way.
                // CellValidating accepts an empty name, so this check is the one that applies.
                if (name.Length == 0)
                {
                    continue;
                }
                BacnetObjectConfig o = new BacnetObjectConfig();
                o.Object = _objectType;
                o.Instance = inst;
                o.Name = name;
                string type = text(row.Cells["colType"].Value);
                o.Type = normalizeType(_objectType, type);
                o.Units = text(row.Cells["colUnits"].Value).Trim();
                // Units are trimmed but the description is stored exactly as typed.
                o.Description = text(row.Cells["colDescription"].Value);
                decimal init;
                // Init is set only when the text parses. A blank or invalid value leaves Init
                // without a value, and LoadConfig then shows it as an empty cell.
                if (decimal.TryParse(text(row.Cells["colInit"].Value), System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture, out init))
                {
                    o.Init = init;
                }
                o.Src = text(row.Cells["colSrc"].Value).Trim();
                // SrcType is set only when the source resolves. An unresolved binding keeps the
                // Src text but has no SrcType.
                if (o.Src.Length > 0)
                {
                    string st = PathResolver.ResolveType(_srcIndex, o.Src);
                    if (!string.IsNullOrEmpty(st))
                    {
                        o.SrcType = st;
                    }
                }
                newByInst[inst] = o;
                tableOrder.Add(o);
            }

            // 按"保留-替换-追加"规矩构建整表。
            List<BacnetObjectConfig> built = new List<BacnetObjectConfig>();
            // Worked example: the old list is [AI1, BI1, AI2] and the grid holds AI2 and AI5. AI1
            // is not in the grid and is dropped, BI1 stays in place, and AI2 is replaced by its
            // new entry. The loop below then appends AI5, giving [BI1, AI2', AI5].
            foreach (BacnetObjectConfig o in _objects)
            {
                if (o == null)
                {
                    continue;
                }
                if (o.Object != _objectType)
                {
                    built.Add(o);                 // 非本页类型段：原样保留
                }
                else
                {
                    BacnetObjectConfig nw;
                    if (newByInst.TryGetValue(o.Instance, out nw))
                    {
                        built.Add(nw);           // 本页类型段：替换为新段
                        // Removing the key marks the instance as placed, so the append loop below
                        // does not add it a second time.
                        newByInst.Remove(o.Instance);
                    }
                }
            }
            foreach (BacnetObjectConfig o in tableOrder)
            {
                if (newByInst.ContainsKey(o.Instance))
                {
                    built.Add(o);                 // 本页新增段（原 _objects 中无对应实例）：追加
                }
            }
            // Clears and refills the same list object instead of assigning a new one, because the
            // caller keeps the reference.
            _objects.Clear();
            foreach (BacnetObjectConfig o in built)
            {
                _objects.Add(o);
            }
        }

        /// <summary>
        /// Returns the configured object_limits value when it is positive, otherwise the defaults.
        /// For example, {"AI":100} gives AI 100, and an unconfigured MSV gives 128.
        /// </summary>
        private int limitFor(string obj)
        {
            int lim;
            if (_config != null && _config.Bacnet != null && _config.Bacnet.ObjectLimits != null
                && _config.Bacnet.ObjectLimits.TryGetValue(obj, out lim) && lim > 0)
            {
                return lim;
            }
            return (obj != null && (obj.StartsWith("MS") || obj == "IV" || obj == "PIV" || obj == "LAV")) ? DefaultMsLimit : DefaultLimit;
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            if (_config == null)
            {
                return;
            }
            // 导入前先把当前网格未提交的修改落入 _objects，避免本页已编辑的内容丢失或重排。
            SaveConfig();
            // Gathers the source paths already bound by any object of any type, after the save
            // above. They go to the selection dialog along with the object type.
            HashSet<string> taken = new HashSet<string>();
            foreach (BacnetObjectConfig o in _objects)
            {
                if (o != null && !string.IsNullOrEmpty(o.Src))
                {
                    taken.Add(o.Src);
                }
            }
            SelectImportPointsForm form = new SelectImportPointsForm(_config, true, taken, _objectType);
            if (form.ShowDialog(this) != DialogResult.OK)
            {
                return;
            }
            int limit = limitFor(_objectType);
            int added = 0;
            // Continues from the highest saved instance of this type. With none saved it starts at
            // 1, so import never assigns instance 0.
            int inst = nextInstanceFor(_objectType);
            // Names from every object type go in here, because names must be unique across the
            // whole device, not only within this page.
            HashSet<string> nameTaken = new HashSet<string>(StringComparer.Ordinal);   // 含本页与其它页已使用的名称
            foreach (BacnetObjectConfig o in _objects)
            {
                if (o != null && !string.IsNullOrEmpty(o.Name))
                {
                    nameTaken.Add(o.Name);
                }
            }
            Dictionary<string, SourceInfo> idx = PathResolver.BuildSourceIndex(_config);   // 单次构建索引
            foreach (SelectImportPointsForm.ImportedPoint p in form.SelectedPoints)
            {
                // Checked before each point. For example, with limit 128 and highest instance 126,
                // one point is imported as 127 and the rest are refused with this message.
                if (inst >= limit)
                {
                    MessageBox.Show("已达 " + _objectType + " 上限 " + limit + "（设备参数页 object_limits），其余点未导入", "数量上限");
                    break;
                }
                BacnetObjectConfig o = new BacnetObjectConfig();
                o.Object = _objectType;
                o.Instance = inst++;
                string baseName = _objectType + o.Instance;   // 如 "BV3"
                string uName = baseName;
                int suq = 2;
                while (nameTaken.Contains(uName))   // 避免与已有/本批次名称冲突 → "BV3_2"
                {
                    uName = baseName + "_" + suq;
                    suq++;
                }
                nameTaken.Add(uName);
                o.Name = uName;
                string st = PathResolver.ResolveType(idx, p.Path);   // 绑定点真实类型
                // The display type comes from the bound point's resolved type. An unresolved point
                // (null) gets the type's fallback, for example float32 for AI.
                o.Type = autoObjectTypeFor(_objectType, st);
                o.Src = p.Path;
                if (!string.IsNullOrEmpty(st))
                {
                    o.SrcType = st;            // 导入即载入源类型，便于配置页判断源/类型是否匹配
                }
                _objects.Add(o);
                added++;
            }
            // Reloading rebuilds the grid from the list, which now includes the appended objects,
            // and clears `_srcIndex` again.
            LoadConfig(_objects, _config, _objectType);   // 重载本页（其它类型段原样保留不受影响）
            Console.WriteLine("已导入 " + added + " 个 " + _objectType + " 对象");
        }

        /// <summary>
        /// Reads the saved list, not the grid. It returns the highest instance of the given type
        /// plus 1, or 1 when there are none.
        /// </summary>
        private int nextInstanceFor(string obj)
        {
            int max = 0;
            foreach (BacnetObjectConfig o in _objects)
            {
                if (o != null && o.Object == obj && o.Instance > max)
                {
                    max = o.Instance;
                }
            }
            return max + 1;
        }

        // ---------------- 序号 / 选中行 / 上限 ----------------

        // 取表格中已有实例的最大值 +1（至少为 1）；供"添加"默认下一序号。
        private int NextInstance()
        {
            // Starting at 1 means an empty grid gives 1. Instances 0 and 3 give 4, and a grid
            // holding only instance 0 gives 1, so this never proposes 0.
            int max = 1;
            int inst;
            foreach (DataGridViewRow row in dataGridViewObjects.Rows)
            {
                if (!row.IsNewRow && int.TryParse(text(row.Cells["colInstance"].Value), out inst) && inst >= max)
                {
                    max = inst + 1;
                }
            }
            return max;
        }

        // 名称是否已被占用：其它类型段（名称全设备唯一）+ 本页表格（含未保存）。
        private bool nameUsed(string name)
        {
            // Other types are checked in the saved list. This type is checked in the grid instead,
            // because the grid (including unsaved edits) is the current truth for this page.
            foreach (BacnetObjectConfig o in _objects)
            {
                if (o != null && o.Object != _objectType && o.Name == name)
                {
                    return true;
                }
            }
            foreach (DataGridViewRow row in dataGridViewObjects.Rows)
            {
                if (!row.IsNewRow && text(row.Cells["colName"].Value).Trim() == name)
                {
                    return true;
                }
            }
            return false;
        }

        // 为给定 Base（如 "BV0"）生成唯一名称：未占用即用，已占用则追加 "_2"、"_3"。
        private string uniqueObjectName(string baseName)
        {
            // A null or empty base name falls back to "point".
            if (string.IsNullOrEmpty(baseName))
            {
                baseName = "point";
            }
            string name = baseName;
            int n = 2;
            // Tries suffixes from 2 upward. If "AI3" and "AI3_2" are both taken, the result is
            // "AI3_3".
            while (nameUsed(name))
            {
                name = baseName + "_" + n;
                n++;
            }
            return name;
        }

        // 由绑定点类型推导本对象类型的默认显示类型：AI/AO/AV 随源 float64，否则 float32；LAV 固定 float64；BI/BO/BV 用 bool；
        // IV → int32；PIV → uint32；其余（MSI/MSO/MSV 等）源为 int32/uint32 时随源，否则 uint32。
        private static string autoObjectTypeFor(string obj, string srcType)
        {
            switch (obj)
            {
                case "AI": case "AO": case "AV": return (srcType == "float64") ? "float64" : "float32";
                case "LAV": return "float64";   // LAV 固定双精度
                case "BI": case "BO": case "BV": return "bool";
                case "IV": return "int32";
                case "PIV": return "uint32";
                // This branch covers MSI/MSO/MSV and any unknown code. An int32 or uint32 source
                // is kept as it is; anything else, such as int16, gives uint32.
                default: return (srcType == "int32" || srcType == "uint32") ? srcType : "uint32";
            }
        }

        // 各对象类型表格对象的默认显示类型（新增行 / 类型不合法时回落到此默认类型）：
        //   BI/BO/BV → bool；MSI/MSO/MSV → uint32（32 位无符号）；IV → int32；PIV → uint32；LAV → float64；其余（AI/AO/AV）→ float32。
        private static string defaultTypeFor(string obj)
        {
            switch (obj)
            {
                case "BI": case "BO": case "BV": return "bool";
                case "MSI": case "MSO": case "MSV": return "uint32";
                case "IV": return "int32";
                case "PIV": return "uint32";
                case "LAV": return "float64";
                // The default branch covers AI/AO/AV and also any unknown code.
                default: return "float32";
            }
        }

        // 各对象类型允许的显示类型：
        //   BI/BO/BV → bool；MSI/MSO/MSV → uint32/int32；IV → int32；PIV → uint32；LAV → float64；
        //   AI/AO/AV → float32/float64；其它 → 全部数据类型
        private static string[] allowedTypesFor(string obj)
        {
            switch (obj)
            {
                case "BI": case "BO": case "BV": return new string[] { "bool" };
                case "MSI": case "MSO": case "MSV": return new string[] { "uint32", "int32" };
                case "IV": return new string[] { "int32" };
                case "PIV": return new string[] { "uint32" };
                case "LAV": return new string[] { "float64" };
                case "AI": case "AO": case "AV": return new string[] { "float32", "float64" };
                default: return DataTypes.All;
            }
        }

        // 非法类型（空 / 不在白名单）→ 该对象类型的默认类型。
        private static string normalizeType(string obj, string type)
        {
            // normalizeType checks type strings against this list. Unknown codes allow every entry
            // of DataTypes.All.
            string[] allowed = allowedTypesFor(obj);
            if (!string.IsNullOrEmpty(type))
            {
                foreach (string a in allowed)
                {
                    // The comparison is exact and case-sensitive, so "Float32" is replaced with
                    // the default.
                    if (a == type)
                    {
                        return type;
                    }
                }
            }
            return defaultTypeFor(obj);
        }

        /// <summary>
        /// Converts null cell values to "", so callers can call Trim and Length without null
        /// checks.
        /// </summary>
        private static string text(object o)
        {
            return o == null ? "" : o.ToString();
        }

        // ---------------- 按钮 / 快捷键 ----------------

        private void btnAdd_Click(object sender, EventArgs e)
        {
            addRow();
        }

        // 「添加对象」/「回车」新增一行：序号取下一可用，名称 = "<Obj><序号>"（唯一），并自动进入"名称"单元格的编辑状态。
        private void addRow()
        {
            // The pending edit is committed first, so NextInstance sees an instance that has just
            // been typed.
            if (dataGridViewObjects.IsCurrentCellInEditMode)
            {
                dataGridViewObjects.EndEdit();
            }
            int limit = limitFor(_objectType);
            int inst = NextInstance();
            // With limit 256 and highest grid instance 255, NextInstance returns 256 and no row is
            // added.
            if (inst >= limit)
            {
                MessageBox.Show("已达 " + _objectType + " 上限 " + limit + "（设备参数页 object_limits）", "数量上限");
                return;
            }
            int ri = dataGridViewObjects.Rows.Add();
            DataGridViewRow row = dataGridViewObjects.Rows[ri];
            row.Cells["colInstance"].Value = inst.ToString();
            row.Cells["colName"].Value = uniqueObjectName(_objectType + inst);
            row.Cells["colType"].Value = defaultTypeFor(_objectType);
            // BeginEdit below works on CurrentCell, so the name cell must be made current first.
            dataGridViewObjects.CurrentCell = row.Cells["colName"];
            // 确保新行可见后直接进入名称单元格的编辑（选中内容），便于即用即改名
            if (dataGridViewObjects.FirstDisplayedScrollingRowIndex >= 0)
            {
                dataGridViewObjects.FirstDisplayedScrollingRowIndex = ri;
            }
            dataGridViewObjects.BeginEdit(true);
        }

        // 主表格快捷键：
        //   - 表格非编辑状态下回车 → 新增行（追加到末尾，与 "添加对象" 按钮一致）
        //   - 表格非编辑状态下 Delete → 删除当前选中行（编辑中 Delete 照常删字符）
        private void dataGridViewObjects_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return && !dataGridViewObjects.IsCurrentCellInEditMode)
            {
                addRow();
                e.Handled = true;
                // Handling and suppressing the key stops the grid's own response, such as Enter
                // moving to the next row.
                e.SuppressKeyPress = true;
            }
            else if (e.KeyCode == Keys.Delete && !dataGridViewObjects.IsCurrentCellInEditMode)
            {
                deleteSelectedRows();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Deletes the same rows as the Delete key. Changes stay in the grid until SaveConfig
        /// writes them into the shared list.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            deleteSelectedRows();
        }

        // 删除选中行，然后选中邻近行（优先原位置，否则最后一行）。
        // 仅在表格范围内操作；删除本页某对象不影响其它类型页。
        private void deleteSelectedRows()
        {
            DataGridView grid = dataGridViewObjects;
            if (grid.SelectedRows.Count == 0 && grid.CurrentCell != null && grid.CurrentCell.OwningRow != null)
            {
                grid.CurrentCell.OwningRow.Selected = true;   // 让"删除选中"在仅有当前单元格(未显式多选行)时也生效
            }
            List<DataGridViewRow> rows = new List<DataGridViewRow>();    // 快照要删除的行（删除过程中不再枚举 SelectedRows，避免被改动的集合报错）
            foreach (DataGridViewRow r in grid.SelectedRows)
            {
                if (!r.IsNewRow)
                {
                    rows.Add(r);
                }
            }
            if (rows.Count == 0)
            {
                return;
            }
            // Finds the lowest index among the rows being deleted, so the selection can move to
            // whatever row slides into that position.
            int firstIdx = grid.Rows.Count;
            foreach (DataGridViewRow r in rows)
            {
                if (r.Index < firstIdx)
                {
                    firstIdx = r.Index;
                }
            }
            foreach (DataGridViewRow r in rows)
            {
                grid.Rows.Remove(r);
            }
            if (grid.Rows.Count > 0)
            {
                // Deleting rows 2 and 3 of five leaves three rows and selects index 2, which was
                // row 4. Deleting rows 1 and 2 of three leaves one row; 1 is not below 1, so index
                // 0 is selected.
                int sel = firstIdx < grid.Rows.Count ? firstIdx : grid.Rows.Count - 1;
                grid.ClearSelection();
                grid.Rows[sel].Selected = true;
                if (grid.Rows[sel].Cells.Count > 0)
                {
                    grid.CurrentCell = grid.Rows[sel].Cells[0];
                }
            }
        }

        // 新行需要默认值时填入下一可用实例序号 + 唯一名称 + 默认类型。
        private void dataGridViewObjects_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            int limit = limitFor(_objectType);
            int inst = NextInstance();
            if (inst >= limit)
            {
                // At the limit the new row keeps empty cells, and SaveConfig later skips it
                // because it has no instance.
                return;
            }
            e.Row.Cells["colInstance"].Value = inst.ToString();
            e.Row.Cells["colName"].Value = uniqueObjectName(_objectType + inst);
            e.Row.Cells["colType"].Value = defaultTypeFor(_objectType);
        }

        // 开始编辑源单元格前重建下拉项，仅在源列上做全量重建
        private void dataGridViewObjects_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (_updating || e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            DataGridViewColumn col = dataGridViewObjects.Columns[e.ColumnIndex];
            DataGridViewRow row = dataGridViewObjects.Rows[e.RowIndex];
            if (col.Name == "colSrc")
            {
                // Rebuilds the items just before the drop-down opens, so new sources, and the
                // value already in this cell, are offered.
                rebuildSrcItems(text(row.Cells["colSrc"].Value).Trim());
            }
        }

        // 重建源列的下拉项：保留 current（当前单元格值）并确保各行已引用的值仍在列表内
        private void rebuildSrcItems(string current)
        {
            DataGridViewComboBoxColumn col = (DataGridViewComboBoxColumn)dataGridViewObjects.Columns["colSrc"];
            col.Items.Clear();
            col.Items.Add("");           // 首项为空
            if (_config != null)
            {
                foreach (SourceInfo info in PathResolver.CollectSources(_config))
                {
                    // 仅把与本对象类型匹配的源加入候选（输出/值类型须为可读写 rw 点）
                    if (!info.Path.StartsWith("bacnet.") && info.Type != null
                        && ConfigValidator.BacnetSourceTypeMatches(_objectType, info.Type)
                        && (!ConfigValidator.IsBacnetOutputOrValue(_objectType) || info.Writable))
                    {
                        col.Items.Add(info.Path);
                    }
                }
            }
            // The current value is added even if it fails the filters, so an existing binding
            // still appears in the list.
            if (current.Length > 0)
            {
                ensureItem(col, current);   // 当前值若不在集合内则补加（防止 DataError）
            }
            ensureColumnCovers(col);    // 确保每行当前单元格值均在源列 Items 中
            // This runs last. After it, a read-only value stays in the list only if it is the
            // value of the cell being edited.
            dropNonWritableSrcItems(current);   // 输出/值对象去掉只读点（当前值除外）
        }

        // 输出/值对象只把读写(rw)点作为可选源，避免只读源被选入；当前单元格的值保留在列表中。
        private void dropNonWritableSrcItems(string current)
        {
            if (_config == null)
            {
                return;
            }
            // Input types (AI/BI/MSI and the like) skip this filter and may offer read-only
            // sources.
            if (!ConfigValidator.IsBacnetOutputOrValue(_objectType))
            {
                return;      // 仅输出/值对象需要写权限
            }
            HashSet<string> writable = new HashSet<string>(StringComparer.Ordinal);
            foreach (SourceInfo info in PathResolver.CollectSources(_config))
            {
                if (info.Writable)
                {
                    writable.Add(info.Path);   // 单次建索引，避免对每个候选项都调 CollectSources
                }
            }
            DataGridViewComboBoxColumn col = (DataGridViewComboBoxColumn)dataGridViewObjects.Columns["colSrc"];
            List<string> drop = new List<string>();
            // Matches to remove are collected first and removed afterwards, because the Items
            // collection cannot change while it is being enumerated.
            foreach (object it in col.Items)
            {
                string s = it as string;
                if (!string.IsNullOrEmpty(s) && s != current && !writable.Contains(s))
                {
                    drop.Add(s);
                }
            }
            foreach (string d in drop)
            {
                col.Items.Remove(d);
            }
        }

        // 确保每行当前单元格值均在源列 Items 中，防止报 DataError
        private void ensureColumnCovers(DataGridViewComboBoxColumn col)
        {
            foreach (DataGridViewRow row in dataGridViewObjects.Rows)
            {
                // Compares trimmed cell text against the items, so only non-empty values are
                // added.
                string v = text(row.Cells[col.Index].Value).Trim();
                if (v.Length > 0 && !col.Items.Contains(v))
                {
                    col.Items.Add(v);
                }
            }
        }

        /// <summary>
        /// Adds a non-empty value only if it is not already present, so repeated rebuilds do not
        /// create duplicates.
        /// </summary>
        private static void ensureItem(DataGridViewComboBoxColumn col, string value)
        {
            if (!string.IsNullOrEmpty(value) && !col.Items.Contains(value))
            {
                col.Items.Add(value);
            }
        }

        // 容错：所有数据错误静默取消，避免弹出错误对话框
        private void dataGridViewObjects_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Cancels the grid's error dialog, for example when a combo cell holds a value not in
            // Items. The cell keeps its value.
            e.ThrowException = false;
            e.Cancel = true;
        }

        // 实例/名称/源单元格校验
        private void dataGridViewObjects_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (_loading)
            {
                return;
            }
            DataGridViewColumn col = dataGridViewObjects.Columns[e.ColumnIndex];
            string val = e.FormattedValue == null ? "" : e.FormattedValue.ToString().Trim();
            if (col.Name == "colInstance")
            {
                // An empty entry keeps -1. That passes the limit check and skips the duplicate
                // check, so a blank instance is accepted here and the row is dropped by SaveConfig
                // instead.
                int inst = -1;
                if (val.Length > 0)
                {
                    if (!int.TryParse(val, out inst) || inst < 0)
                    {
                        e.Cancel = true;
                        MessageBox.Show("实例必须是 0..上限-1 的整数", "提示");
                        return;
                    }
                }
                int limit = limitFor(_objectType);
                // With limit 256, 256 is rejected and the message reports 255 as the highest
                // allowed instance.
                if (inst >= limit)
                {
                    e.Cancel = true;
                    MessageBox.Show(_objectType + " 实例上限 " + (limit - 1) + "（设备参数页 object_limits=" + limit + "）", "超出上限");
                    return;
                }
                if (val.Length > 0)
                {
                    // Duplicates are checked only among this grid's rows. The same instance may
                    // appear under other object types.
                    foreach (DataGridViewRow other in dataGridViewObjects.Rows)
                    {
                        if (other.IsNewRow || other.Index == e.RowIndex)
                        {
                            continue;
                        }
                        int oi;
                        if (int.TryParse(text(other.Cells["colInstance"].Value), out oi) && oi == inst)
                        {
                            e.Cancel = true;
                            MessageBox.Show("实例 " + inst + " 已存在；同一对象类型内实例不能重复\n（不同对象类型的实例可相同）", "实例重复");
                            return;
                        }
                    }
                }
            }
            else if (col.Name == "colName")
            {
                if (val.Length > 0)
                {
                    // Names are checked for dots here, as well as against this grid and against
                    // the other types' saved entries.
                    if (val.IndexOf('.') >= 0)
                    {
                        e.Cancel = true;
                        MessageBox.Show("名称不能包含 \".\"", "提示");
                        return;
                    }
                    foreach (DataGridViewRow other in dataGridViewObjects.Rows)
                    {
                        if (other.IsNewRow || other.Index == e.RowIndex)
                        {
                            continue;
                        }
                        if (text(other.Cells["colName"].Value).Trim() == val)
                        {
                            e.Cancel = true;
                            MessageBox.Show("名称 \"" + val + "\" 已被本页其它对象使用", "名称重复");
                            return;
                        }
                    }
                    foreach (BacnetObjectConfig o in _objects)
                    {
                        if (o != null && o.Object != _objectType && o.Name == val)
                        {
                            e.Cancel = true;
                            MessageBox.Show("名称 \"" + val + "\" 已被 " + o.Object + " 对象使用（名称全设备唯一）", "名称重复");
                            return;
                        }
                    }
                }
            }
            else if (col.Name == "colSrc" && val.Length > 0 && _config != null)
            {
                // A source that does not resolve (null) passes this check. Only a resolved type
                // that does not match blocks the edit.
                string st = PathResolver.ResolveType(_config, val);
                if (st != null && !ConfigValidator.BacnetSourceTypeMatches(_objectType, st))
                {
                    e.Cancel = true;
                    MessageBox.Show("源 \"" + val + "\" 类型为 " + st + "，与 " + _objectType + " 对象不匹配（源需为 "
                        + ConfigValidator.ExpectedSourceTypes(_objectType) + "）", "类型不匹配");
                    return;
                }
                // A read-only source bound to an output or value object only triggers a warning.
                // The edit is not cancelled, so the binding is kept.
                if (ConfigValidator.IsBacnetOutputOrValue(_objectType) && !ConfigValidator.IsWritable(_config, val))
                {
                    MessageBox.Show("源 \"" + val + "\" 是只读点；输出/值对象外部写入将被网关拒绝回滚。\n"
                        + "建议改绑读写(rw)点，或改用 AI/BI/MSI 做只读展示。", "提示");
                }
            }
        }

        // 单击即进入编辑：文本列选中全文（BeginEdit(true)）。
        private void dataGridViewObjects_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            // Read-only columns (序号, 类型, 源类型) are never put into edit mode.
            if (dataGridViewObjects.Columns[e.ColumnIndex].ReadOnly)
            {
                return;
            }
            if (dataGridViewObjects.IsCurrentCellInEditMode)
            {
                return;
            }
            dataGridViewObjects.BeginEdit(true);
        }

        // 序号列显示行号
        private void dataGridViewObjects_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            if (dataGridViewObjects.Columns[e.ColumnIndex].Name != "colIndex")
            {
                return;
            }
            // Computed from the display position each time the cell is painted, so numbers follow
            // sorting and deletion without being stored.
            e.Value = (e.RowIndex + 1).ToString();
            e.FormattingApplied = true;
        }

        /// <summary>
        /// Only raises the flag. dataGridViewObjects_CellEnter reads it and clears it.
        /// </summary>
        private void dataGridViewObjects_Enter(object sender, EventArgs e)
        {
            _gridJustGotFocus = true;
        }

        // 导航到下拉列单元格时自动进入编辑
        private void dataGridViewObjects_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (_loading)
            {
                return;
            }
            if (_gridJustGotFocus)
            {
                _gridJustGotFocus = false;   // 从外部进入表格时，第一次跳过自动 BeginEdit
                return;
            }
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }
            if (dataGridViewObjects.IsCurrentCellInEditMode)
            {
                return;
            }
            // Only combo columns start editing automatically. Text columns start editing on click
            // through CellClick.
            if (dataGridViewObjects.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn)
            {
                dataGridViewObjects.BeginEdit(true);
            }
        }

        // 进入源（下拉）单元格编辑后自动弹出下拉框；用 BeginInvoke 延后到 DataGridView 完成当前处理之后再弹出。
        private void dataGridViewObjects_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ComboBox combo = e.Control as ComboBox;
            if (combo == null || !combo.IsHandleCreated)
            {
                return;
            }
            combo.BeginInvoke((MethodInvoker)delegate
            {
                // Checked again inside the delegate, because the combo may be disposed or editing
                // may have ended before the queued call runs.
                if (combo.IsDisposed || !combo.IsHandleCreated || !dataGridViewObjects.IsCurrentCellInEditMode)
                {
                    return;
                }
                DataGridViewCell cur = dataGridViewObjects.CurrentCell;
                if (cur == null || !(cur.OwningColumn is DataGridViewComboBoxColumn))
                {
                    return;
                }
                combo.DroppedDown = true;
            });
        }

        // 下拉单元格选中值后立即提交
        private void dataGridViewObjects_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits the chosen item to the cell as soon as it is picked, without waiting for the
            // user to leave the cell.
            if (dataGridViewObjects.IsCurrentCellDirty && dataGridViewObjects.CurrentCell is DataGridViewComboBoxCell)
            {
                dataGridViewObjects.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// panelGrid is added first and the Top-docked controls after it. The Top controls are laid
        /// out before it, so the grid fills the remaining height, and labelTitle, added last, sits
        /// at the very top.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(UserControlBacnetObjects));
            DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
            labelTitle = new Label();
            labelHint = new Label();
            panelButtons = new FlowLayoutPanel();
            btnAdd = new Button();
            btnImport = new Button();
            btnDelete = new Button();
            dataGridViewObjects = new DataGridView();
            colIndex = new DataGridViewTextBoxColumn();
            colInstance = new DataGridViewTextBoxColumn();
            colName = new DataGridViewTextBoxColumn();
            colType = new DataGridViewTextBoxColumn();
            colUnits = new DataGridViewTextBoxColumn();
            colDescription = new DataGridViewTextBoxColumn();
            colInit = new DataGridViewTextBoxColumn();
            colSrc = new DataGridViewComboBoxColumn();
            colSrcType = new DataGridViewTextBoxColumn();
            panelGrid = new Panel();
            panelButtons.SuspendLayout();
            ((ISupportInitialize)dataGridViewObjects).BeginInit();
            panelGrid.SuspendLayout();
            SuspendLayout();
            // 说明在最顶部；按钮栈次之；表格最后并自动填满页面剩余高度。
            // labelTitle
            labelTitle.Dock = DockStyle.Top;
            labelTitle.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
            labelTitle.Location = new System.Drawing.Point(0, 0);
            labelTitle.Name = "labelTitle";
            labelTitle.Padding = new Padding(7, 0, 0, 0);
            labelTitle.Size = new System.Drawing.Size(1063, 33);
            labelTitle.TabIndex = 0;
            labelTitle.Text = "BACnet 对象表（bacnet.objects）";
            labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // labelHint
            labelHint.Dock = DockStyle.Top;
            labelHint.ForeColor = System.Drawing.SystemColors.GrayText;
            labelHint.Location = new System.Drawing.Point(0, 33);
            labelHint.Name = "labelHint";
            labelHint.Padding = new Padding(7, 0, 0, 0);
            labelHint.Size = new System.Drawing.Size(1063, 23);
            labelHint.TabIndex = 1;
            labelHint.Text = resources.GetString("labelHint.Text");
            // panelButtons
            panelButtons.AutoSize = true;
            panelButtons.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            panelButtons.Controls.Add(btnAdd);
            panelButtons.Controls.Add(btnImport);
            panelButtons.Controls.Add(btnDelete);
            panelButtons.Dock = DockStyle.Top;
            panelButtons.Location = new System.Drawing.Point(0, 56);
            panelButtons.Margin = new Padding(0);
            panelButtons.Name = "panelButtons";
            panelButtons.Size = new System.Drawing.Size(1063, 30);
            panelButtons.TabIndex = 2;
            // btnAdd
            btnAdd.Location = new System.Drawing.Point(0, 0);
            btnAdd.Margin = new Padding(0);
            btnAdd.Name = "btnAdd";
            btnAdd.Size = new System.Drawing.Size(110, 30);
            btnAdd.TabIndex = 0;
            btnAdd.Text = "添加对象";
            btnAdd.UseVisualStyleBackColor = true;
            btnAdd.Click += btnAdd_Click;
            // btnImport
            btnImport.Location = new System.Drawing.Point(110, 0);
            btnImport.Margin = new Padding(0);
            btnImport.Name = "btnImport";
            btnImport.Size = new System.Drawing.Size(120, 30);
            btnImport.TabIndex = 2;
            btnImport.Text = "导入数据点";
            btnImport.UseVisualStyleBackColor = true;
            btnImport.Click += btnImport_Click;
            // btnDelete
            btnDelete.Location = new System.Drawing.Point(230, 0);
            btnDelete.Margin = new Padding(0);
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new System.Drawing.Size(110, 30);
            btnDelete.TabIndex = 1;
            btnDelete.Text = "删除选中";
            btnDelete.UseVisualStyleBackColor = true;
            btnDelete.Click += btnDelete_Click;
            // dataGridViewObjects：Dock=Fill（填满下边剩余全部空间）
            dataGridViewObjects.AllowUserToAddRows = false;          // 关闭末尾"新行"占位行，行数=实际配置数
            dataGridViewObjects.AllowUserToDeleteRows = false;
            dataGridViewObjects.AllowUserToResizeRows = false;
            dataGridViewObjects.ColumnHeadersHeight = 28;            // 表头文字 12pt 需较高行距
            dataGridViewObjects.Columns.AddRange(new DataGridViewColumn[] { colIndex, colInstance, colName, colType, colUnits, colDescription, colInit, colSrc, colSrcType });
            dataGridViewObjects.Dock = DockStyle.Fill;
            dataGridViewObjects.Location = new System.Drawing.Point(1, 0);
            dataGridViewObjects.Margin = new Padding(0);
            dataGridViewObjects.Name = "dataGridViewObjects";
            dataGridViewObjects.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridViewObjects.Size = new System.Drawing.Size(1062, 464);
            dataGridViewObjects.TabIndex = 3;
            dataGridViewObjects.CellBeginEdit += dataGridViewObjects_CellBeginEdit;
            dataGridViewObjects.CellClick += dataGridViewObjects_CellClick;
            dataGridViewObjects.CellFormatting += dataGridViewObjects_CellFormatting;
            dataGridViewObjects.ColumnHeaderMouseClick += dataGridViewObjects_ColumnHeaderMouseClick;   // 点击"实例"列标题按数值升/降序
            dataGridViewObjects.CellEnter += dataGridViewObjects_CellEnter;
            dataGridViewObjects.Enter += dataGridViewObjects_Enter;
            dataGridViewObjects.CellEndEdit += dataGridViewObjects_CellEndEdit;
            dataGridViewObjects.CellValidating += dataGridViewObjects_CellValidating;
            dataGridViewObjects.CurrentCellDirtyStateChanged += dataGridViewObjects_CurrentCellDirtyStateChanged;
            dataGridViewObjects.DataError += dataGridViewObjects_DataError;
            dataGridViewObjects.DefaultValuesNeeded += dataGridViewObjects_DefaultValuesNeeded;
            dataGridViewObjects.EditingControlShowing += dataGridViewObjects_EditingControlShowing;
            dataGridViewObjects.KeyDown += dataGridViewObjects_KeyDown;
            // colIndex
            colIndex.HeaderText = "序号";
            colIndex.Name = "colIndex";
            colIndex.ReadOnly = true;
            colIndex.SortMode = DataGridViewColumnSortMode.NotSortable;   // 序号=显示行号，禁点击排序
            colIndex.Width = 60;
            // colInstance
            colInstance.HeaderText = "实例";
            colInstance.Name = "colInstance";
            colInstance.SortMode = DataGridViewColumnSortMode.Programmatic;   // 点击实例列标题 → 按真实数值升降序（IntGridSort）
            colInstance.Width = 70;
            // colName
            colName.HeaderText = "名称";
            colName.Name = "colName";
            colName.Width = 130;
            // colType：只读，灰底以体现只读这一语义
            dataGridViewCellStyle.BackColor = System.Drawing.SystemColors.Control;
            colType.DefaultCellStyle = dataGridViewCellStyle;
            colType.HeaderText = "类型";
            colType.Name = "colType";
            colType.ReadOnly = true;   // 类型不可在此修改
            colType.Width = 90;
            // colUnits
            colUnits.HeaderText = "单位";
            colUnits.Name = "colUnits";
            colUnits.Width = 130;
            // colDescription
            colDescription.HeaderText = "描述";
            colDescription.Name = "colDescription";
            colDescription.Width = 120;
            // colInit
            colInit.HeaderText = "初值";
            colInit.Name = "colInit";
            colInit.Width = 70;
            // colSrc
            colSrc.DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox;
            colSrc.HeaderText = "源(src)";
            colSrc.Name = "colSrc";
            colSrc.Width = 350;
            // colSrcType：只读，由所选绑定点的类型推导
            colSrcType.DefaultCellStyle = dataGridViewCellStyle;
            colSrcType.HeaderText = "源类型";
            colSrcType.Name = "colSrcType";
            colSrcType.ReadOnly = true;
            colSrcType.Width = 95;
            // panelGrid：Dock Fill
            panelGrid.Controls.Add(dataGridViewObjects);
            panelGrid.Dock = DockStyle.Fill;
            panelGrid.Location = new System.Drawing.Point(0, 86);
            panelGrid.Margin = new Padding(0);
            panelGrid.Name = "panelGrid";
            panelGrid.Padding = new Padding(1, 0, 0, 0);   // 面板左内边距 1px
            panelGrid.Size = new System.Drawing.Size(1063, 464);
            panelGrid.TabIndex = 0;
            // UserControlBacnetObjects
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(panelGrid);
            Controls.Add(panelButtons);
            Controls.Add(labelHint);
            Controls.Add(labelTitle);
            Font = new System.Drawing.Font("宋体", 12F);   // 控件字号 12
            Name = "UserControlBacnetObjects";
            Size = new System.Drawing.Size(1063, 550);
            panelButtons.ResumeLayout(false);
            ((ISupportInitialize)dataGridViewObjects).EndInit();
            panelGrid.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Label labelHint;
        private System.Windows.Forms.FlowLayoutPanel panelButtons;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnImport;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Panel panelGrid;
        /// <summary>
        /// Cells are looked up by column Name strings ("colInstance", "colSrc" and so on)
        /// throughout this class, so renaming a column means changing each of those lookups.
        /// </summary>
        private DataGridView dataGridViewObjects;
        private DataGridViewTextBoxColumn colIndex;
        private DataGridViewTextBoxColumn colInstance;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colType;
        private DataGridViewTextBoxColumn colUnits;
        private DataGridViewTextBoxColumn colDescription;
        private DataGridViewTextBoxColumn colInit;
        private DataGridViewComboBoxColumn colSrc;
        private DataGridViewTextBoxColumn colSrcType;
    }
}
