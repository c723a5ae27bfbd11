/*
 * Edits one RegisterConfig in a WinForms control: a register count, a byte-order flag, and a grid
 * of address/data-type mappings. LoadConfig copies the config into the widgets, clamping the
 * count. SaveConfig, Flush and the Leave handler write the widget values back into it. Loading,
 * adding or deleting a row, finishing a cell edit and leaving the count box all rerun
 * UpdateOverlapHint. It tints rows whose register span runs past the count or collides with
 * another row, and lists the reasons in a label. Flush does nothing until LoadConfig has supplied
 * a config.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxsaNor.ModbusGateway.Config;
using IxsaNor.ModbusGateway.Model;

namespace IxsaNor.ModbusGateway.UserControls
{
    [System.ComponentModel.DesignerCategory("Code")]
    public class UserControlRegister : UserControl, IConfigFlush
    {
        /// <summary>
        /// Hard upper bound for the count. With no limit given, the default count is a quarter of
        /// it, 16384.
        /// </summary>
        public const int MaxCount = 65536;
        private RegisterConfig _register;
        /// <summary>
        /// -1 means no limit was passed. It is read only by DefaultCount, so it sets the default
        /// count and is not used as an upper clamp.
        /// </summary>
        private int _countLimit = -1;
        /// <summary>
        /// Remembered from LoadConfig so that SaveConfig writes back only the sections that were
        /// shown.
        /// </summary>
        private bool _showByteOrderConvert;
        private bool _showDataMappings;

        public UserControlRegister()
        {
            InitializeComponent();
        }

        public void LoadConfig(RegisterConfig reg, string title, bool showByteOrderConvert, bool showDataMappings)
        {
            // Passing -1 makes DefaultCount fall back to MaxCount / 4.
            LoadConfig(reg, title, showByteOrderConvert, showDataMappings, -1);
        }

        public void LoadConfig(RegisterConfig reg, string title, bool showByteOrderConvert, bool showDataMappings, int countLimit)
        {
            _register = reg;
            _countLimit = countLimit;
            groupBoxRegister.Text = title;
            // A negative stored count is replaced by the default before clamping. For example,
            // with countLimit 100 a Count of -1 becomes 100; with no limit it becomes 16384.
            if (reg.Count < 0) reg.Count = DefaultCount;
            reg.Count = ClampCount(reg.Count);
            textBoxCount.Text = reg.Count.ToString();
            _showByteOrderConvert = showByteOrderConvert;
            _showDataMappings = showDataMappings;

            checkBoxByteOrderConvert.Visible = showByteOrderConvert;
            labelByteOrderHint.Visible = showByteOrderConvert;
            labelCount.Visible = true;
            // The box is left unchecked when the option is hidden, whatever the stored flag says.
            checkBoxByteOrderConvert.Checked = showByteOrderConvert && reg.ByteOrderConvert;

            dataGridViewMappings.Visible = showDataMappings;
            btnAddMapping.Visible = showDataMappings;
            btnDeleteMapping.Visible = showDataMappings;
            // Rows are cleared first so that calling LoadConfig again does not stack old rows
            // under the new ones.
            dataGridViewMappings.Rows.Clear();
            if (showDataMappings && reg.DataMappings != null)
            {
                foreach (var m in reg.DataMappings)
                {
                    dataGridViewMappings.Rows.Add(m.Address, m.DataType);
                }
            }
            UpdateOverlapHint();
        }

        public void LoadConfig(RegisterConfig reg, string title)
        {
            // Shows both optional sections and passes no count limit.
            LoadConfig(reg, title, true, true);
        }

        public void Flush()
        {
            // Before LoadConfig _register is null, and SaveConfig then returns without doing
            // anything.
            SaveConfig(_register);
        }

        public void SaveConfig(RegisterConfig reg)
        {
            if (reg == null) return;
            // Text that does not parse, such as an empty box, becomes the default count. The
            // normalized value is then written back so the box shows what was stored.
            reg.Count = ClampCountText(textBoxCount.Text);
            textBoxCount.Text = reg.Count.ToString();
            if (_showByteOrderConvert)
                reg.ByteOrderConvert = checkBoxByteOrderConvert.Checked;
            if (_showDataMappings)
            {
                // The mapping list is rebuilt in row order rather than merged. An address cell
                // that is not an integer leaves the address at the DataMappingConfig default, and
                // a missing type becomes float32.
                reg.DataMappings = new List<DataMappingConfig>();
                foreach (DataGridViewRow row in dataGridViewMappings.Rows)
                {
                    if (row.IsNewRow) continue;
                    var m = new DataMappingConfig();
                    if (row.Cells[0].Value != null && int.TryParse(row.Cells[0].Value.ToString(), out var addr))
                        m.Address = addr;
                    m.DataType = row.Cells[1].Value != null ? row.Cells[1].Value.ToString() : "float32";
                    reg.DataMappings.Add(m);
                }
            }
        }

        /// <summary>
        /// Places the new row right after the furthest occupied register. For example, rows
        /// 0/float32 (end 2) and 4/int16 (end 5) give a new row at address 5 with float32. An empty
        /// grid gives address 0.
        /// </summary>
        private void btnAddMapping_Click(object sender, EventArgs e)
        {
            int maxEnd = 0;
            foreach (DataGridViewRow row in dataGridViewMappings.Rows)
            {
                if (row.IsNewRow) continue;
                if (row.Cells[0].Value != null && int.TryParse(row.Cells[0].Value.ToString(), out var addr))
                {
                    var dataType = row.Cells[1].Value != null ? row.Cells[1].Value.ToString() : "float32";
                    int end = addr + GetDataTypeWidth(dataType);
                    if (end > maxEnd) maxEnd = end;
                }
            }
            dataGridViewMappings.Rows.Add(maxEnd, "float32");
            UpdateOverlapHint();
        }

        /// <summary>
        /// Width in 16-bit registers: 1 for 16-bit types, 2 for 32-bit types, 4 for 64-bit types.
        /// Empty or unknown text counts as 1.
        /// </summary>
        private static int GetDataTypeWidth(string dataType)
        {
            switch (dataType)
            {
                case "int16":
                case "uint16":
                    return 1;
                case "int32":
                case "uint32":
                case "float32":
                    return 2;
                case "int64":
                case "uint64":
                case "float64":
                    return 4;
                default:
                    return 1;
            }
        }

        private void btnDeleteMapping_Click(object sender, EventArgs e)
        {
            // Prefers the row holding the current cell and falls back to the first selected row.
            // With neither there is nothing to remove.
            DataGridViewRow row = dataGridViewMappings.CurrentRow;
            if (row == null && dataGridViewMappings.SelectedRows.Count > 0)
                row = dataGridViewMappings.SelectedRows[0];
            if (row == null) return;
            dataGridViewMappings.Rows.Remove(row);
            UpdateOverlapHint();
        }

        private void dataGridViewMappings_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks have index -1 and are ignored. A single click on an address or type
            // cell starts editing at once.
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (dataGridViewMappings.IsCurrentCellInEditMode) return;
            if (dataGridViewMappings.Columns[e.ColumnIndex] == colAddress ||
                dataGridViewMappings.Columns[e.ColumnIndex] == colDataType)
            {
                dataGridViewMappings.BeginEdit(true);
            }
        }

        private void dataGridViewMappings_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;
            // Entering the type cell by keyboard or by click also starts editing, so the combo box
            // appears without a second action.
            if (dataGridViewMappings.Columns[e.ColumnIndex] != colDataType) return;
            if (dataGridViewMappings.IsCurrentCellInEditMode) return;
            dataGridViewMappings.BeginEdit(true);
        }

        private void dataGridViewMappings_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ComboBox combo = e.Control as ComboBox;
            if (combo == null || !combo.IsHandleCreated) return;
            // Opening the dropdown is deferred until the editing control is fully shown. By then
            // editing may have ended or moved to another column, so both are checked again before
            // it drops down.
            combo.BeginInvoke((MethodInvoker)(() =>
            {
                if (combo.IsDisposed || !combo.IsHandleCreated) return;
                if (!dataGridViewMappings.IsCurrentCellInEditMode) return;
                var cur = dataGridViewMappings.CurrentCell;
                if (cur == null || cur.OwningColumn != colDataType) return;
                combo.DroppedDown = true;
            }));
        }

        /// <summary>
        /// A null cell gives empty text, so parsing fails cleanly instead of throwing.
        /// </summary>
        private static string CellText(DataGridViewRow row, DataGridViewColumn col)
        {
            var v = row.Cells[col.Index].Value;
            return v == null ? "" : v.ToString();
        }

        private bool TryGetInterval(DataGridViewRow row, out int addr, out int width)
        {
            // Rows with a non-numeric or negative address get no interval and are skipped by both
            // checks in UpdateOverlapHint.
            if (!int.TryParse(CellText(row, colAddress), out addr) || addr < 0)
            {
                width = 0;
                return false;
            }
            width = GetDataTypeWidth(CellText(row, colDataType));
            return true;
        }

        /// <summary>
        /// Both cells of the row are tinted and given the same error text. A row hit by several
        /// problems shows only the last message.
        /// </summary>
        private void MarkOverlap(DataGridViewRow row, string msg)
        {
            row.Cells[colAddress.Index].Style.BackColor = Color.MistyRose;
            row.Cells[colDataType.Index].Style.BackColor = Color.MistyRose;
            row.Cells[colAddress.Index].ErrorText = msg;
            row.Cells[colDataType.Index].ErrorText = msg;
        }

        // 越界判定优先取“当前文本框里的数量”（用户可能编辑过但还没离开文本框失焦）；
        // 若为空或解析失败，回退到已载入的 _register 配置值。
        private int GetRegisterCount()
        {
            if (!int.TryParse(textBoxCount.Text, out var n))
                n = _register != null ? _register.Count : 0;
            if (n < 0) n = 0;
            return n;
        }

        /// <summary>
        /// First clears every mark, then runs the bounds check, then compares every pair of rows.
        /// The work therefore grows with the square of the row count.
        /// </summary>
        private void UpdateOverlapHint()
        {
            var msgs = new List<string>();
            foreach (DataGridViewRow row in dataGridViewMappings.Rows)
            {
                row.Cells[colAddress.Index].Style.BackColor = Color.Empty;
                row.Cells[colDataType.Index].Style.BackColor = Color.Empty;
                row.Cells[colAddress.Index].ErrorText = "";
                row.Cells[colDataType.Index].ErrorText = "";
            }

            int regCount = GetRegisterCount();
            // Skipped only when the count is 0 and no config is loaded. Once a config is loaded, a
            // count of 0 flags every valid row.
            if (regCount > 0 || _register != null)
            {
                for (int i = 0; i < dataGridViewMappings.Rows.Count; i++)
                {
                    if (!TryGetInterval(dataGridViewMappings.Rows[i], out int a1, out int w1)) continue;
                    // For example, with a count of 10, address 9 of type float32 ends at 11, which
                    // is over 10. It is flagged as occupying 9-10.
                    if (a1 + w1 > regCount)
                    {
                        string t = CellText(dataGridViewMappings.Rows[i], colDataType);
                        string m = "地址 " + a1 + "（" + t + "）占用 " + a1 + "-" + (a1 + w1 - 1) +
                                   "，超出寄存器数量 " + regCount;
                        msgs.Add(m);
                        MarkOverlap(dataGridViewMappings.Rows[i], m);
                    }
                }
            }

            for (int i = 0; i < dataGridViewMappings.Rows.Count; i++)
            {
                if (!TryGetInterval(dataGridViewMappings.Rows[i], out int a1, out int w1)) continue;
                for (int j = i + 1; j < dataGridViewMappings.Rows.Count; j++)
                {
                    if (!TryGetInterval(dataGridViewMappings.Rows[j], out int a2, out int w2)) continue;
                    // Half-open interval test on [a, a+w). For example, 0/float32 and 1/int16
                    // overlap, because 0 < 2 and 1 < 2. 0/float32 and 2/int16 are only adjacent
                    // and do not overlap, because 2 < 2 is false.
                    if (a1 < a2 + w2 && a2 < a1 + w1)
                    {
                        string t1 = CellText(dataGridViewMappings.Rows[i], colDataType);
                        string t2 = CellText(dataGridViewMappings.Rows[j], colDataType);
                        string m = "地址重叠：地址 " + a1 + "（" + t1 + "）占用 " + a1 + "-" + (a1 + w1 - 1) +
                                   "，与 地址 " + a2 + "（" + t2 + "）占用 " + a2 + "-" + (a2 + w2 - 1) + " 冲突";
                        msgs.Add(m);
                        MarkOverlap(dataGridViewMappings.Rows[i], m);
                        MarkOverlap(dataGridViewMappings.Rows[j], m);
                    }
                }
            }

            if (msgs.Count > 0)
            {
                // Messages are joined with a full-width semicolon. Long text is cut off with an
                // ellipsis by the label.
                labelOverlapHint.Text = string.Join("；", msgs.ToArray());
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
            // Runs after each committed cell edit, so a changed address or type is checked at
            // once.
            UpdateOverlapHint();
        }

        private int DefaultCount
        {
            // Without a limit this returns 16384. Otherwise it returns the limit itself.
            get { return _countLimit < 0 ? MaxCount / 4 : _countLimit; }
        }

        private static int ClampCount(int v)
        {
            if (v < 0) return 0;
            if (v > MaxCount) return MaxCount;
            return v;
        }

        private int ClampCountText(string s)
        {
            // Unparsable text falls back to the default, which is clamped as well. Parsable text
            // is clamped to 0..65536.
            if (!int.TryParse(s, out var v))
                return ClampCount(DefaultCount);
            return ClampCount(v);
        }

        /// <summary>
        /// Shared by the count box and the checkbox. Leaving either saves to the loaded config at
        /// once and rechecks the bounds against the new count.
        /// </summary>
        private void onLeave(object sender, EventArgs e)
        {
            if (_register != null)
                SaveConfig(_register);
            UpdateOverlapHint();
        }

        private void textBoxDigitOnly_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and backspace (char 8) get through, so a minus sign cannot be typed. An
            // empty box can still occur, and ClampCountText handles it.
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != (char)8)
                e.Handled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid does not allow user-added or user-deleted rows, so rows change only through
        /// LoadConfig and the two buttons. The type column offers the eight types that
        /// GetDataTypeWidth sizes, and Leave on the count box and the checkbox is routed to
        /// onLeave.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxRegister = new System.Windows.Forms.GroupBox();
            this.labelCount = new System.Windows.Forms.Label();
            this.textBoxCount = new System.Windows.Forms.TextBox();
            this.checkBoxByteOrderConvert = new System.Windows.Forms.CheckBox();
            this.labelByteOrderHint = new System.Windows.Forms.Label();
            this.labelOverlapHint = new System.Windows.Forms.Label();
            this.dataGridViewMappings = new System.Windows.Forms.DataGridView();
            this.colAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDataType = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.btnAddMapping = new System.Windows.Forms.Button();
            this.btnDeleteMapping = new System.Windows.Forms.Button();
            this.groupBoxRegister.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMappings)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxRegister
            //
            this.groupBoxRegister.Controls.Add(this.labelCount);
            this.groupBoxRegister.Controls.Add(this.textBoxCount);
            this.groupBoxRegister.Controls.Add(this.checkBoxByteOrderConvert);
            this.groupBoxRegister.Controls.Add(this.labelByteOrderHint);
            this.groupBoxRegister.Controls.Add(this.labelOverlapHint);
            this.groupBoxRegister.Controls.Add(this.dataGridViewMappings);
            this.groupBoxRegister.Controls.Add(this.btnAddMapping);
            this.groupBoxRegister.Controls.Add(this.btnDeleteMapping);
            this.groupBoxRegister.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxRegister.Location = new System.Drawing.Point(0, 0);
            this.groupBoxRegister.Name = "groupBoxRegister";
            this.groupBoxRegister.Size = new System.Drawing.Size(1040, 575);
            this.groupBoxRegister.TabIndex = 0;
            this.groupBoxRegister.TabStop = false;
            this.groupBoxRegister.Text = "寄存器配置";
            // 
            // labelCount
            //
            this.labelCount.AutoSize = true;
            this.labelCount.Location = new System.Drawing.Point(7, 25);
            this.labelCount.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelCount.Name = "labelCount";
            this.labelCount.Size = new System.Drawing.Size(48, 16);
            this.labelCount.TabIndex = 0;
            this.labelCount.Text = "数量:";
            // 
            // textBoxCount
            //
            this.textBoxCount.Location = new System.Drawing.Point(63, 21);
            this.textBoxCount.Margin = new System.Windows.Forms.Padding(4);
            this.textBoxCount.Name = "textBoxCount";
            this.textBoxCount.Size = new System.Drawing.Size(132, 26);
            this.textBoxCount.TabIndex = 1;
            this.textBoxCount.Text = "0";
            this.textBoxCount.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxCount.Leave += new System.EventHandler(this.onLeave);
            // 
            // checkBoxByteOrderConvert
            //
            this.checkBoxByteOrderConvert.AutoSize = true;
            this.checkBoxByteOrderConvert.Location = new System.Drawing.Point(203, 25);
            this.checkBoxByteOrderConvert.Margin = new System.Windows.Forms.Padding(4);
            this.checkBoxByteOrderConvert.Name = "checkBoxByteOrderConvert";
            this.checkBoxByteOrderConvert.Size = new System.Drawing.Size(107, 20);
            this.checkBoxByteOrderConvert.TabIndex = 2;
            this.checkBoxByteOrderConvert.Text = "字节序转换";
            this.checkBoxByteOrderConvert.UseVisualStyleBackColor = true;
            this.checkBoxByteOrderConvert.Leave += new System.EventHandler(this.onLeave);
            // 
            // labelByteOrderHint
            //
            this.labelByteOrderHint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelByteOrderHint.ForeColor = System.Drawing.SystemColors.GrayText;
            this.labelByteOrderHint.Font = new System.Drawing.Font("宋体", 9F);
            this.labelByteOrderHint.Location = new System.Drawing.Point(318, 29);
            this.labelByteOrderHint.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelByteOrderHint.Name = "labelByteOrderHint";
            this.labelByteOrderHint.Size = new System.Drawing.Size(667, 18);
            this.labelByteOrderHint.TabIndex = 6;
            this.labelByteOrderHint.Text = "字节序转换仅针对多寄存器数据类型有效（32位和64位），不需要转换字节序时此处不用添加";
            // 
            // labelOverlapHint
            //
            this.labelOverlapHint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.labelOverlapHint.AutoEllipsis = true;
            this.labelOverlapHint.ForeColor = Color.Firebrick;
            this.labelOverlapHint.Location = new System.Drawing.Point(240, 544);
            this.labelOverlapHint.Name = "labelOverlapHint";
            this.labelOverlapHint.Size = new System.Drawing.Size(792, 24);
            this.labelOverlapHint.TabIndex = 7;
            this.labelOverlapHint.Visible = false;
            // 
            // dataGridViewMappings
            //
            this.dataGridViewMappings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewMappings.AllowUserToAddRows = false;
            this.dataGridViewMappings.AllowUserToDeleteRows = false;
            this.dataGridViewMappings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewMappings.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.colAddress, this.colDataType });
            this.dataGridViewMappings.Location = new System.Drawing.Point(4, 50);
            this.dataGridViewMappings.Name = "dataGridViewMappings";
            this.dataGridViewMappings.RowHeadersWidth = 30;
            this.dataGridViewMappings.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewMappings.Size = new System.Drawing.Size(1032, 478);
            this.dataGridViewMappings.TabIndex = 3;
            this.dataGridViewMappings.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewMappings_CellClick);
            this.dataGridViewMappings.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewMappings_CellEndEdit);
            this.dataGridViewMappings.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewMappings_CellEnter);
            this.dataGridViewMappings.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridViewMappings_EditingControlShowing);
            // 
            // colAddress
            //
            this.colAddress.HeaderText = "地址";
            this.colAddress.Name = "colAddress";
            this.colAddress.Width = 120;
            // 
            // colDataType
            //
            this.colDataType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colDataType.HeaderText = "数据类型";
            this.colDataType.Items.AddRange(new object[] { "int16", "uint16", "int32", "uint32", "float32", "int64", "uint64", "float64" });
            this.colDataType.Name = "colDataType";
            // 
            // btnAddMapping
            //
            this.btnAddMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAddMapping.Location = new System.Drawing.Point(13, 536);
            this.btnAddMapping.Margin = new System.Windows.Forms.Padding(4);
            this.btnAddMapping.Name = "btnAddMapping";
            this.btnAddMapping.Size = new System.Drawing.Size(100, 33);
            this.btnAddMapping.TabIndex = 4;
            this.btnAddMapping.Text = "添加";
            this.btnAddMapping.UseVisualStyleBackColor = true;
            this.btnAddMapping.Click += new System.EventHandler(this.btnAddMapping_Click);
            // 
            // btnDeleteMapping
            //
            this.btnDeleteMapping.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDeleteMapping.Location = new System.Drawing.Point(127, 536);
            this.btnDeleteMapping.Margin = new System.Windows.Forms.Padding(4);
            this.btnDeleteMapping.Name = "btnDeleteMapping";
            this.btnDeleteMapping.Size = new System.Drawing.Size(100, 33);
            this.btnDeleteMapping.TabIndex = 5;
            this.btnDeleteMapping.Text = "删除";
            this.btnDeleteMapping.UseVisualStyleBackColor = true;
            this.btnDeleteMapping.Click += new System.EventHandler(this.btnDeleteMapping_Click);
            // 
            // UserControlRegister
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxRegister);
            this.Font = new System.Drawing.Font("宋体", 12F);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UserControlRegister";
            this.Size = new System.Drawing.Size(1040, 575);
            this.groupBoxRegister.ResumeLayout(false);
            this.groupBoxRegister.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewMappings)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBoxRegister;
        private System.Windows.Forms.Label labelCount;
        private System.Windows.Forms.TextBox textBoxCount;
        private System.Windows.Forms.CheckBox checkBoxByteOrderConvert;
        private System.Windows.Forms.Label labelByteOrderHint;
        private System.Windows.Forms.Label labelOverlapHint;
        private System.Windows.Forms.DataGridView dataGridViewMappings;
        private System.Windows.Forms.DataGridViewTextBoxColumn colAddress;
        private System.Windows.Forms.DataGridViewComboBoxColumn colDataType;
        private System.Windows.Forms.Button btnAddMapping;
        private System.Windows.Forms.Button btnDeleteMapping;
    }
}
