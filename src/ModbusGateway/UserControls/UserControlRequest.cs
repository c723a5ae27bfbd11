/*
 * A WinForms panel edits one MasterRequestConfig in place: LoadConfig copies its function code,
 * address, length, mapping register type, mapped address and data-type rows into the controls, and
 * saveToRequest (called by Flush and on each leave or selection change) writes them back. The
 * _loading flag holds off the change handlers while LoadConfig fills the controls. The function
 * code decides which register types can be picked and whether the mapping grid is shown. Each grid
 * row is an address plus a data type that takes 1, 2 or 4 registers. UpdateOverlapHint marks rows
 * that fall outside the request's address range or overlap another row.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using IxsaNor.ModbusGateway.Config;
using IxsaNor.ModbusGateway.Model;

namespace IxsaNor.ModbusGateway.UserControls
{
    public class UserControlRequest : UserControl, IConfigFlush
    {
        /// <summary>
        /// The config being edited; it stays null until LoadConfig, and saveToRequest and
        /// onFunctionChanged do nothing while it is null.
        /// </summary>
        private MasterRequestConfig _request;
        /// <summary>
        /// True only while LoadConfig fills the controls, because setting combo text there raises
        /// SelectedIndexChanged, which would otherwise save half-loaded values.
        /// </summary>
        private bool _loading;
        private IContainer components = null;
        private Label labelTitle;
        private Label labelFunc;
        private ComboBox comboBoxFunction;
        private Label labelAddress;
        private TextBox textBoxAddress;
        private Label labelLength;
        private TextBox textBoxLength;
        private Label labelMappingType;
        private ComboBox comboBoxMappingType;
        private Label labelMappedAddress;
        private TextBox textBoxMappedAddress;
        private GroupBox groupBoxMappings;
        private Label labelOverlapHint;
        private DataGridView dataGridViewMappings;
        private DataGridViewTextBoxColumn colAddress;
        private DataGridViewComboBoxColumn colDataType;
        private Button btnAddMapping;
        private Button btnDeleteMapping;
        private Label labelByteOrderHint;
        public UserControlRequest()
        {
            InitializeComponent();
            // Added after InitializeComponent has already attached onLeave to this event, so on a
            // function change the values are saved first and the mapping-type choices are rebuilt
            // afterwards.
            comboBoxFunction.SelectedIndexChanged += delegate { onFunctionChanged(); };
        }

        public void LoadConfig(MasterRequestConfig request)
        {
            _loading = true;
            _request = request;
            // An unknown function code leaves the combo showing what it showed before.
            setFunctionCombo(request.Function);
            textBoxAddress.Text = request.Address.ToString();
            textBoxLength.Text = request.Length.ToString();
            // Replaces the mapping-type items set in the designer with the two types that fit this
            // function.
            updateMappingTypeChoices(request.Function, request.MappingRegisterType);
            textBoxMappedAddress.Text = request.MappedAddress.ToString();

            dataGridViewMappings.Rows.Clear();
            if (request.DataMappings != null)
            {
                foreach (DataMappingConfig dm in request.DataMappings)
                {
                    dataGridViewMappings.Rows.Add(dm.Address, dm.DataType);
                }
            }

            // Marks out-of-range or overlapping rows straight away, so errors in loaded data show
            // before any edit.
            UpdateOverlapHint();
            _loading = false;
        }

        public void Flush()
        {
            saveToRequest();
        }

        /// <summary>
        /// Setting comboBoxMappingType.Text inside updateMappingTypeChoices raises that combo's
        /// SelectedIndexChanged, which runs onLeave and saves again with the new type.
        /// </summary>
        private void onFunctionChanged()
        {
            if (_loading || _request == null) return;
            int func = getFunctionCode();
            updateMappingTypeChoices(func, RegisterTypes.FromFunction(func));
        }

        private void setFunctionCombo(int func)
        {
            // The array index is the function code, so FC0F sits at index 15 and FC10 at 16; blank
            // slots stand for codes that have no entry.
            string[] codes = { "", "FC01-读线圈", "FC02-读离散输入", "FC03-读保持寄存器", "FC04-读输入寄存器",
                               "FC05-写单个线圈", "FC06-写单个寄存器", "", "", "", "", "", "", "", "",
                               "FC0F-写多个线圈", "FC10-写多个寄存器" };
            if (func >= 0 && func < codes.Length && !string.IsNullOrEmpty(codes[func]))
                comboBoxFunction.Text = codes[func];
        }

        private int getFunctionCode()
        {
            string text = comboBoxFunction.Text;
            // The two characters after "FC" are read as hex, for example "FC10-…" gives 0x10 = 16;
            // text that does not parse falls back to 3.
            if (text.StartsWith("FC"))
            {
                string hex = text.Substring(2, 2);
                int code;
                if (int.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out code))
                    return code;
            }
            return 3;
        }

        /// <summary>
        /// Indexed by register-type code; slot 2 is empty so that codes 3 and 4 land on their own
        /// indexes.
        /// </summary>
        private static readonly string[] MapTypes = { "0-线圈", "1-离散输入", "", "3-输入寄存器", "4-保持寄存器" };

        private void updateMappingTypeChoices(int func, int preferredType)
        {
            string[] choices;
            if (RegisterTypes.IsBitFunction(func))
            {
                choices = new string[] { MapTypes[0], MapTypes[1] };
            }
            else
            {
                choices = new string[] { MapTypes[3], MapTypes[4] };
            }
            comboBoxMappingType.Items.Clear();
            comboBoxMappingType.Items.AddRange(choices);

            int chosen = preferredType;
            // If the preferred type does not fit the function, the type derived from the function
            // code is used instead.
            if (!RegisterTypes.IsValidForFunction(chosen, func))
                chosen = RegisterTypes.FromFunction(func);
            comboBoxMappingType.Text = MapTypes[chosen];

            // Uses the same IsBitFunction test that picks the first two MapTypes entries, so the
            // grid shows only with the register choices.
            groupBoxMappings.Visible = !RegisterTypes.IsBitFunction(func);
        }

        private int getMappingType()
        {
            string text = comboBoxMappingType.Text;
            int idx = text.IndexOf('-');
            int code;
            // Reads the number before the first '-', so "3-…" gives 3; anything else falls back to
            // 4.
            if (idx > 0 && int.TryParse(text.Substring(0, idx), out code))
                return code;
            return 4;
        }

        private void saveToRequest()
        {
            if (_request == null) return;
            _request.Function = getFunctionCode();
            int temp;
            // Text that does not parse as an integer leaves the earlier value in the config
            // unchanged.
            if (int.TryParse(textBoxAddress.Text, out temp)) _request.Address = temp;
            if (int.TryParse(textBoxLength.Text, out temp)) _request.Length = temp;
            _request.MappingRegisterType = getMappingType();
            if (int.TryParse(textBoxMappedAddress.Text, out temp)) _request.MappedAddress = temp;

            // The mapping list is rebuilt from the grid on every save, so removed rows vanish from
            // the config.
            _request.DataMappings = new List<DataMappingConfig>();
            foreach (DataGridViewRow row in dataGridViewMappings.Rows)
            {
                if (row.IsNewRow) continue;
                DataMappingConfig dm = new DataMappingConfig();
                // A row whose address does not parse keeps the DataMappingConfig default address,
                // and a row with no type is saved as float32.
                if (row.Cells[0].Value != null && int.TryParse(row.Cells[0].Value.ToString(), out temp))
                    dm.Address = temp;
                dm.DataType = row.Cells[1].Value != null ? row.Cells[1].Value.ToString() : "float32";
                _request.DataMappings.Add(dm);
            }
        }

        /// <summary>
        /// Gives the half-open range [start, end) taken from the text boxes, falling back to the
        /// stored config and then to 0, with negatives clamped to 0. Address 100 with length 10
        /// gives 100..110, so the last register is 109.
        /// </summary>
        private void getExternalRange(out int start, out int end)
        {
            int addr;
            if (!int.TryParse(textBoxAddress.Text, out addr))
                addr = _request != null ? _request.Address : 0;
            int length;
            if (!int.TryParse(textBoxLength.Text, out length))
                length = _request != null ? _request.Length : 0;
            if (addr < 0) addr = 0;
            if (length < 0) length = 0;
            start = addr;
            end = addr + length;
        }

        private void btnAddMapping_Click(object sender, EventArgs e)
        {
            // 计算外部范围
            int extStart, extEnd;
            getExternalRange(out extStart, out extEnd);
            // The new row starts just after the furthest-reaching parsable row, and never before
            // the range start. For rows 100/float32 and 104/int16 the candidates are 102 and 105,
            // so the new row gets 105.
            int defaultAddr = extStart;
            foreach (DataGridViewRow row in dataGridViewMappings.Rows)
            {
                if (row.IsNewRow) continue;
                int addr;
                if (row.Cells[0].Value != null && int.TryParse(row.Cells[0].Value.ToString(), out addr))
                {
                    string dt = row.Cells[1].Value != null ? row.Cells[1].Value.ToString() : "float32";
                    int candidate = addr + GetDataTypeWidth(dt);
                    if (candidate > defaultAddr)
                        defaultAddr = candidate;
                }
            }
            dataGridViewMappings.Rows.Add(defaultAddr, "float32");
            UpdateOverlapHint();
        }

        /// <summary>
        /// Width in 16-bit registers; any unrecognised type counts as 1.
        /// </summary>
        private static int GetDataTypeWidth(string dataType)
        {
            switch (dataType)
            {
                case "int16": case "uint16": return 1;
                case "int32": case "uint32": case "float32": return 2;
                case "int64": case "uint64": case "float64": return 4;
                default: return 1;
            }
        }

        private void btnDeleteMapping_Click(object sender, EventArgs e)
        {
            // Uses the current row, or else the first selected row; does nothing if there is
            // neither.
            DataGridViewRow current = dataGridViewMappings.CurrentRow;
            if (current == null && dataGridViewMappings.SelectedRows.Count > 0)
                current = dataGridViewMappings.SelectedRows[0];
            if (current == null) return;
            dataGridViewMappings.Rows.Remove(current);
            UpdateOverlapHint();
        }

        /// <summary>
        /// Opens the editor on a single click in either column; header cells have index -1 and are
        /// skipped.
        /// </summary>
        private void dataGridViewMappings_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            // 已经在编辑模式时不重复 BeginEdit
            if (dataGridViewMappings.IsCurrentCellInEditMode) return;
            if (dataGridViewMappings.Columns[e.ColumnIndex] == colAddress
                || dataGridViewMappings.Columns[e.ColumnIndex] == colDataType)
                dataGridViewMappings.BeginEdit(true);
        }

        /// <summary>
        /// Only the data-type column enters edit mode as soon as it receives focus.
        /// </summary>
        private void dataGridViewMappings_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (dataGridViewMappings.Columns[e.ColumnIndex] != colDataType) return;
            if (dataGridViewMappings.IsCurrentCellInEditMode) return;
            dataGridViewMappings.BeginEdit(true);
        }

        private void dataGridViewMappings_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ComboBox combo = e.Control as ComboBox;
            if (combo == null || !combo.IsHandleCreated) return;
            // The drop-down is opened later through BeginInvoke so the editing control is fully
            // shown first; by then edit mode or the current cell may have changed, which is why
            // the checks run again inside.
            combo.BeginInvoke((MethodInvoker)(() =>
            {
                if (combo.IsDisposed || !combo.IsHandleCreated) return;
                if (!dataGridViewMappings.IsCurrentCellInEditMode) return;
                DataGridViewCell cur = dataGridViewMappings.CurrentCell;
                if (cur == null || cur.OwningColumn != colDataType) return;
                combo.DroppedDown = true;
            }));
        }

        private static string CellText(DataGridViewRow row, DataGridViewColumn col)
        {
            object v = row.Cells[col.Index].Value;
            return v == null ? "" : v.ToString();
        }

        private bool TryGetInterval(DataGridViewRow row, out int addr, out int width)
        {
            // Rows with a non-integer or negative address are left out of both the range check and
            // the overlap check.
            if (!int.TryParse(CellText(row, colAddress), out addr) || addr < 0) { width = 0; return false; }
            width = GetDataTypeWidth(CellText(row, colDataType));
            return true;
        }

        private void MarkOverlap(DataGridViewRow row, string msg)
        {
            row.Cells[colAddress.Index].Style.BackColor = System.Drawing.Color.MistyRose;
            row.Cells[colDataType.Index].Style.BackColor = System.Drawing.Color.MistyRose;
            row.Cells[colAddress.Index].ErrorText = msg;
            row.Cells[colDataType.Index].ErrorText = msg;
        }

        /// <summary>
        /// Rebuilds every mark from scratch, so clearing all rows first is what removes marks on
        /// rows that are now valid.
        /// </summary>
        private void UpdateOverlapHint()
        {
            List<string> problems = new List<string>();

            // 先清空所有行的错误标记
            foreach (DataGridViewRow row in dataGridViewMappings.Rows)
            {
                row.Cells[colAddress.Index].Style.BackColor = System.Drawing.Color.Empty;
                row.Cells[colDataType.Index].Style.BackColor = System.Drawing.Color.Empty;
                row.Cells[colAddress.Index].ErrorText = "";
                row.Cells[colDataType.Index].ErrorText = "";
            }

            int extStart, extEnd;
            getExternalRange(out extStart, out extEnd);

            // 超出外部范围
            if (extEnd > extStart)
            {
                for (int i = 0; i < dataGridViewMappings.Rows.Count; i++)
                {
                    int addr, width;
                    if (!TryGetInterval(dataGridViewMappings.Rows[i], out addr, out width)) continue;
                    if (addr < extStart || addr + width > extEnd)
                    {
                        string dtName = CellText(dataGridViewMappings.Rows[i], colDataType);
                        string p = "地址 " + addr + "（" + dtName + "）占用 " + addr + "-" + (addr + width - 1)
                            + "，超出寄存器地址区间 " + extStart + "-" + (extEnd - 1);
                        problems.Add(p);
                        MarkOverlap(dataGridViewMappings.Rows[i], p);
                    }
                }
            }

            // 数据类型重叠（含 float/多寄存器）
            for (int i = 0; i < dataGridViewMappings.Rows.Count; i++)
            {
                int ai, wi;
                if (!TryGetInterval(dataGridViewMappings.Rows[i], out ai, out wi)) continue;
                for (int j = i + 1; j < dataGridViewMappings.Rows.Count; j++)
                {
                    int aj, wj;
                    if (!TryGetInterval(dataGridViewMappings.Rows[j], out aj, out wj)) continue;
                    // Half-open intervals intersect when each one starts before the other ends.
                    // 100/float32 covers [100,102) and 101/int16 covers [101,102), so they
                    // overlap; 102/int16 would not.
                    if (ai < aj + wj && aj < ai + wi)
                    {
                        string tj = CellText(dataGridViewMappings.Rows[i], colDataType);
                        string tk = CellText(dataGridViewMappings.Rows[j], colDataType);
                        string p = "地址重叠：地址 " + ai + "（" + tj + "）占用 " + ai + "-" + (ai + wi - 1)
                            + "，与 地址 " + aj + "（" + tk + "）占用 " + aj + "-" + (aj + wj - 1) + " 冲突";
                        problems.Add(p);
                        // Both rows of a conflicting pair are marked; a row in several conflicts
                        // keeps the message from the last pair checked.
                        MarkOverlap(dataGridViewMappings.Rows[i], p);
                        MarkOverlap(dataGridViewMappings.Rows[j], p);
                    }
                }
            }

            if (problems.Count > 0)
            {
                labelOverlapHint.Text = String.Join("；", problems.ToArray());
                labelOverlapHint.Visible = true;
            }
            else
            {
                labelOverlapHint.Text = "";
                labelOverlapHint.Visible = false;
            }
        }

        private void dataGridViewMappings_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            UpdateOverlapHint();
        }

        /// <summary>
        /// Also attached to SelectedIndexChanged of both combos, so picking a value saves right
        /// away as well as leaving a text box.
        /// </summary>
        private void onLeave(object sender, EventArgs e)
        {
            if (_loading) return;
            saveToRequest();
            UpdateOverlapHint();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// All event handlers except onFunctionChanged are attached here.
        /// </summary>
        private void InitializeComponent()
        {
            labelTitle = new System.Windows.Forms.Label();
            labelFunc = new System.Windows.Forms.Label();
            comboBoxFunction = new System.Windows.Forms.ComboBox();
            labelAddress = new System.Windows.Forms.Label();
            textBoxAddress = new System.Windows.Forms.TextBox();
            labelLength = new System.Windows.Forms.Label();
            textBoxLength = new System.Windows.Forms.TextBox();
            labelMappingType = new System.Windows.Forms.Label();
            comboBoxMappingType = new System.Windows.Forms.ComboBox();
            labelMappedAddress = new System.Windows.Forms.Label();
            textBoxMappedAddress = new System.Windows.Forms.TextBox();
            groupBoxMappings = new System.Windows.Forms.GroupBox();
            labelByteOrderHint = new System.Windows.Forms.Label();
            labelOverlapHint = new System.Windows.Forms.Label();
            dataGridViewMappings = new System.Windows.Forms.DataGridView();
            colAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colDataType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            btnAddMapping = new System.Windows.Forms.Button();
            btnDeleteMapping = new System.Windows.Forms.Button();
            groupBoxMappings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(dataGridViewMappings)).BeginInit();
            SuspendLayout();
            // 
            // labelTitle
            // 
            labelTitle.AutoSize = true;
            labelTitle.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            labelTitle.Location = new System.Drawing.Point(13, 13);
            labelTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelTitle.Name = "labelTitle";
            labelTitle.Size = new System.Drawing.Size(57, 12);
            labelTitle.TabIndex = 0;
            labelTitle.Text = "请求参数";
            // 
            // labelFunc
            // 
            labelFunc.AutoSize = true;
            labelFunc.Location = new System.Drawing.Point(16, 38);
            labelFunc.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelFunc.Name = "labelFunc";
            labelFunc.Size = new System.Drawing.Size(64, 16);
            labelFunc.TabIndex = 1;
            labelFunc.Text = "功能码:";
            // 
            // comboBoxFunction
            // 
            comboBoxFunction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxFunction.FormattingEnabled = true;
            comboBoxFunction.Items.AddRange(new object[] {
            "FC01-读线圈",
            "FC02-读离散输入",
            "FC03-读保持寄存器",
            "FC04-读输入寄存器",
            "FC05-写单个线圈",
            "FC06-写单个寄存器",
            "FC0F-写多个线圈",
            "FC10-写多个寄存器"});
            comboBoxFunction.Location = new System.Drawing.Point(151, 35);
            comboBoxFunction.Margin = new System.Windows.Forms.Padding(4);
            comboBoxFunction.Name = "comboBoxFunction";
            comboBoxFunction.Size = new System.Drawing.Size(265, 24);
            comboBoxFunction.TabIndex = 2;
            comboBoxFunction.SelectedIndexChanged += new EventHandler(onLeave);
            // 
            // labelAddress
            // 
            labelAddress.AutoSize = true;
            labelAddress.Location = new System.Drawing.Point(16, 70);
            labelAddress.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelAddress.Name = "labelAddress";
            labelAddress.Size = new System.Drawing.Size(96, 16);
            labelAddress.TabIndex = 3;
            labelAddress.Text = "寄存器地址:";
            // 
            // textBoxAddress
            // 
            textBoxAddress.Location = new System.Drawing.Point(151, 67);
            textBoxAddress.Margin = new System.Windows.Forms.Padding(4);
            textBoxAddress.Name = "textBoxAddress";
            textBoxAddress.Size = new System.Drawing.Size(265, 26);
            textBoxAddress.TabIndex = 4;
            textBoxAddress.Text = "0";
            textBoxAddress.Leave += new EventHandler(onLeave);
            // 
            // labelLength
            // 
            labelLength.AutoSize = true;
            labelLength.Location = new System.Drawing.Point(16, 104);
            labelLength.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelLength.Name = "labelLength";
            labelLength.Size = new System.Drawing.Size(48, 16);
            labelLength.TabIndex = 5;
            labelLength.Text = "长度:";
            // 
            // textBoxLength
            // 
            textBoxLength.Location = new System.Drawing.Point(151, 101);
            textBoxLength.Margin = new System.Windows.Forms.Padding(4);
            textBoxLength.Name = "textBoxLength";
            textBoxLength.Size = new System.Drawing.Size(265, 26);
            textBoxLength.TabIndex = 6;
            textBoxLength.Text = "100";
            textBoxLength.Leave += new EventHandler(onLeave);
            // 
            // labelMappingType
            // 
            labelMappingType.AutoSize = true;
            labelMappingType.Location = new System.Drawing.Point(16, 138);
            labelMappingType.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelMappingType.Name = "labelMappingType";
            labelMappingType.Size = new System.Drawing.Size(128, 16);
            labelMappingType.TabIndex = 7;
            labelMappingType.Text = "映射寄存器类型:";
            // 
            // comboBoxMappingType
            // 
            comboBoxMappingType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            comboBoxMappingType.FormattingEnabled = true;
            comboBoxMappingType.Items.AddRange(new object[] {
            "0-线圈",
            "1-离散输入",
            "3-输入寄存器",
            "4-保持寄存器"});
            comboBoxMappingType.Location = new System.Drawing.Point(151, 135);
            comboBoxMappingType.Margin = new System.Windows.Forms.Padding(4);
            comboBoxMappingType.Name = "comboBoxMappingType";
            comboBoxMappingType.Size = new System.Drawing.Size(265, 24);
            comboBoxMappingType.TabIndex = 8;
            comboBoxMappingType.SelectedIndexChanged += new EventHandler(onLeave);
            // 
            // labelMappedAddress
            // 
            labelMappedAddress.AutoSize = true;
            labelMappedAddress.Location = new System.Drawing.Point(16, 170);
            labelMappedAddress.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelMappedAddress.Name = "labelMappedAddress";
            labelMappedAddress.Size = new System.Drawing.Size(80, 16);
            labelMappedAddress.TabIndex = 9;
            labelMappedAddress.Text = "映射地址:";
            // 
            // textBoxMappedAddress
            // 
            textBoxMappedAddress.Location = new System.Drawing.Point(151, 167);
            textBoxMappedAddress.Margin = new System.Windows.Forms.Padding(4);
            textBoxMappedAddress.Name = "textBoxMappedAddress";
            textBoxMappedAddress.Size = new System.Drawing.Size(265, 26);
            textBoxMappedAddress.TabIndex = 10;
            textBoxMappedAddress.Text = "0";
            textBoxMappedAddress.Leave += new EventHandler(onLeave);
            // 
            // groupBoxMappings
            // 
            groupBoxMappings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            groupBoxMappings.Controls.Add(labelByteOrderHint);
            groupBoxMappings.Controls.Add(labelOverlapHint);
            groupBoxMappings.Controls.Add(dataGridViewMappings);
            groupBoxMappings.Controls.Add(btnAddMapping);
            groupBoxMappings.Controls.Add(btnDeleteMapping);
            groupBoxMappings.Location = new System.Drawing.Point(3, 196);
            groupBoxMappings.Name = "groupBoxMappings";
            groupBoxMappings.Size = new System.Drawing.Size(925, 533);
            groupBoxMappings.TabIndex = 11;
            groupBoxMappings.TabStop = false;
            groupBoxMappings.Text = "数据类型映射";
            // 
            // labelByteOrderHint
            // 
            labelByteOrderHint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            labelByteOrderHint.ForeColor = System.Drawing.SystemColors.GrayText;
            labelByteOrderHint.Location = new System.Drawing.Point(12, 473);
            labelByteOrderHint.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelByteOrderHint.Name = "labelByteOrderHint";
            labelByteOrderHint.Size = new System.Drawing.Size(900, 20);
            labelByteOrderHint.TabIndex = 7;
            labelByteOrderHint.Text = "表内地址为从站地址。字节序转换仅针对多寄存器数据类型有效（32位和64位），不需要转换字节序时此处不用添加";
            // 
            // labelOverlapHint
            // 
            labelOverlapHint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            labelOverlapHint.AutoEllipsis = true;
            labelOverlapHint.ForeColor = System.Drawing.Color.Firebrick;
            labelOverlapHint.Location = new System.Drawing.Point(247, 500);
            labelOverlapHint.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            labelOverlapHint.Name = "labelOverlapHint";
            labelOverlapHint.Size = new System.Drawing.Size(664, 24);
            labelOverlapHint.TabIndex = 12;
            labelOverlapHint.Visible = false;
            // 
            // dataGridViewMappings
            // 
            dataGridViewMappings.AllowUserToAddRows = false;
            dataGridViewMappings.AllowUserToDeleteRows = false;
            dataGridViewMappings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            dataGridViewMappings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewMappings.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            colAddress,
            colDataType});
            dataGridViewMappings.Location = new System.Drawing.Point(6, 18);
            dataGridViewMappings.Name = "dataGridViewMappings";
            dataGridViewMappings.RowHeadersWidth = 30;
            dataGridViewMappings.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            dataGridViewMappings.Size = new System.Drawing.Size(913, 448);
            dataGridViewMappings.TabIndex = 0;
            dataGridViewMappings.CellClick += new DataGridViewCellEventHandler(dataGridViewMappings_CellClick);
            dataGridViewMappings.CellEndEdit += new DataGridViewCellEventHandler(dataGridViewMappings_CellEndEdit);
            dataGridViewMappings.CellEnter += new DataGridViewCellEventHandler(dataGridViewMappings_CellEnter);
            dataGridViewMappings.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dataGridViewMappings_EditingControlShowing);
            // 
            // colAddress
            // 
            colAddress.HeaderText = "地址";
            colAddress.Name = "colAddress";
            colAddress.Width = 120;
            // 
            // colDataType
            // 
            colDataType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            colDataType.HeaderText = "数据类型";
            colDataType.Items.AddRange(new object[] {
            "int16",
            "uint16",
            "int32",
            "uint32",
            "float32",
            "int64",
            "uint64",
            "float64"});
            colDataType.Name = "colDataType";
            // 
            // btnAddMapping
            // 
            btnAddMapping.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            btnAddMapping.Location = new System.Drawing.Point(12, 494);
            btnAddMapping.Margin = new System.Windows.Forms.Padding(4);
            btnAddMapping.Name = "btnAddMapping";
            btnAddMapping.Size = new System.Drawing.Size(100, 33);
            btnAddMapping.TabIndex = 1;
            btnAddMapping.Text = "添加";
            btnAddMapping.UseVisualStyleBackColor = true;
            btnAddMapping.Click += new EventHandler(btnAddMapping_Click);
            // 
            // btnDeleteMapping
            // 
            btnDeleteMapping.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            btnDeleteMapping.Location = new System.Drawing.Point(126, 494);
            btnDeleteMapping.Margin = new System.Windows.Forms.Padding(4);
            btnDeleteMapping.Name = "btnDeleteMapping";
            btnDeleteMapping.Size = new System.Drawing.Size(100, 33);
            btnDeleteMapping.TabIndex = 2;
            btnDeleteMapping.Text = "删除";
            btnDeleteMapping.UseVisualStyleBackColor = true;
            btnDeleteMapping.Click += new EventHandler(btnDeleteMapping_Click);
            // 
            // UserControlRequest
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(labelTitle);
            Controls.Add(labelFunc);
            Controls.Add(comboBoxFunction);
            Controls.Add(labelAddress);
            Controls.Add(textBoxAddress);
            Controls.Add(labelLength);
            Controls.Add(textBoxLength);
            Controls.Add(labelMappingType);
            Controls.Add(comboBoxMappingType);
            Controls.Add(labelMappedAddress);
            Controls.Add(textBoxMappedAddress);
            Controls.Add(groupBoxMappings);
            Font = new System.Drawing.Font("宋体", 12F);
            Margin = new System.Windows.Forms.Padding(4);
            Name = "UserControlRequest";
            Size = new System.Drawing.Size(931, 732);
            groupBoxMappings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(dataGridViewMappings)).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
