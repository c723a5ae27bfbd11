/*
 * Shows an editable table in which each row maps a PLC address block (area, DB number for the DB
 * area, offset and length) to a Modbus register block, and converts the table to and from a JSON
 * array. addRaw builds a row out of in-row combo boxes, text boxes and a delete icon. Each of
 * these controls is tagged with its row item so that shared event handlers can find the row's
 * other cells. Choosing an area enables the DB number box only for DB, and calculateAddress reads
 * a row's controls to write its PLC and Modbus range texts. getConfig reads the same controls into
 * one JSON object per row, and setConfig rebuilds the rows with addRaw and puts saved values back,
 * so addrInfo must already be set.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Drawing;
using System.Windows.Forms;
using IxsaNor.CustomView;
using IxsaNor.PLC_TCP;
using static System.Windows.Forms.LinkLabel;

namespace IxsaNor.PLC_DataMap
{
    /// <summary>
    /// Adds a DB number column at index 2 to the base address table, so every later column sits one
    /// place further right. The constructor points the base's column index fields at these new
    /// positions.
    /// </summary>
    public class S7AddrMapListView : AddrMapListView
    {
        /// <summary>
        /// Column index of the DB number box. Sub-item 0 is the item text itself, so this must
        /// match the position of dbArea among the lvi.SubItems.Add calls in addRaw.
        /// </summary>
        protected int plc_db_index = 2;

        public S7AddrMapListView() {
            // Replaces any columns already present; the order in which they are added here fixes
            // the indices assigned at the end of the constructor.
            this.Columns.Clear();
            this.Columns.Add(new EXColumnHeader("序号", 60));
            this.Columns.Add(new EXColumnHeader("地址区", 100));
            this.Columns.Add(new EXColumnHeader("DB区号", 80));
            this.Columns.Add(new EXColumnHeader("地址偏移", 100));
            this.Columns.Add(new EXColumnHeader("长度", 80));
            this.Columns.Add(new EXColumnHeader("地址区间", 180));
            this.Columns.Add(new EXColumnHeader("Modbus地址区", 150));
            this.Columns.Add(new EXColumnHeader("Modbus地址", 100));
            this.Columns.Add(new EXColumnHeader("Modbus地址区间", 200));
            EXColumnHeader opt = new EXColumnHeader("删除",80);
            opt.TextAlign = HorizontalAlignment.Center;
            this.Columns.Add(opt);

            this.SortEnable = false;
            this.MultiSelect = false;
            ImageList imgList = new ImageList();
            // The 1-pixel width keeps the image list from showing any visible icon. Its 28-pixel
            // height leaves room for the combo boxes and text boxes embedded in each row.
            imgList.ImageSize = new Size(1, 28);//设置行高
            this.SmallImageList = imgList;
            this.Sorting = SortOrder.None;
            this.View = View.Details;

            // Column positions read by the base class and by the methods below; each one falls
            // after the DB column at 2, ending with the delete icon at 9.
            plc_area_index = 1;
            plc_addroffset_index = 3;
            plc_addr_len_index = 4;
            plc_addr_range_index = 5;
            modbus_area_index = 6;
            modbus_addr_offset_index = 7;
            modbus_addr_range_index = 8;
            item_delete_index = 9;
        }

        /// <summary>
        /// Appends one blank row and adds nothing when addrInfo is null. Each control's Tag holds
        /// the row item, so handlers such as PLCAreaSelectedIndexChanged and calculateAddress can
        /// reach the row's other sub-items.
        /// </summary>
        public override void  addRaw() {
            if (addrInfo == null) return;
            BeginUpdate();
            // The item text is the row count taken before this row is added, so rows are numbered
            // from 0.
            EXListViewItem lvi = new EXListViewItem(Items.Count.ToString());
            //地址区
            EXControlListViewSubItem subItem = new EXControlListViewSubItem();
            ComboBox cobArea = new ComboBox
            {
                Tag = lvi,
                DropDownStyle = ComboBoxStyle.DropDownList,
            };
            // Area names come from addrInfo in its order, and setConfig later selects a saved area
            // by this exact name.
            foreach (PLCAddress.AddrInfo info in addrInfo)
            {
                cobArea.Items.Add(info.addressAreaName);
            }
            cobArea.SelectedIndexChanged += new System.EventHandler(PLCAreaSelectedIndexChanged);
            cobArea.SelectedIndex = -1;
            AddControlToSubItem(cobArea, subItem);


            //DB区号
            EXControlListViewSubItem dbArea = new EXControlListViewSubItem();
            // Starts disabled; PLCAreaSelectedIndexChanged enables it only when the DB area is
            // chosen.
            TextBox textBoxdbArea = new TextBox
            {
                Tag = lvi,
                Enabled = false,
            };
            textBoxdbArea.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            textBoxdbArea.TextChanged += new System.EventHandler(PLCAddrTextBox);
            AddControlToSubItem(textBoxdbArea, dbArea);

            //起始偏移
            EXControlListViewSubItem subItem1 = new EXControlListViewSubItem();
            TextBox textBox1 = new TextBox
            {
                Tag = lvi
            };
            textBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            textBox1.TextChanged += new System.EventHandler(PLCAddrTextBox);
            AddControlToSubItem(textBox1, subItem1);

            //长度
            EXControlListViewSubItem subItem2 = new EXControlListViewSubItem();
            TextBox textBox2 = new TextBox
            {
                Tag = lvi
            };
            textBox2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            textBox2.TextChanged += new System.EventHandler(PLCAddrTextBox);
            AddControlToSubItem(textBox2, subItem2);

            //地址区间
            EXControlListViewSubItem subItem3 = new EXControlListViewSubItem();

            //区域2
            EXControlListViewSubItem subItem4 = new EXControlListViewSubItem();
            // No items are added to this Modbus area combo here, so a new row's Modbus area list
            // starts empty.
            cobArea = new ComboBox
            {
                Tag = lvi,
                DropDownStyle = ComboBoxStyle.DropDownList,
            };
            cobArea.SelectedIndexChanged += new System.EventHandler(ModbusAreaSelectedIndexChanged);
            AddControlToSubItem(cobArea, subItem4);

            //起始偏移
            EXControlListViewSubItem subItem5w = new EXControlListViewSubItem();
            TextBox textBox3 = new TextBox
            {
                Tag = lvi
            };
            textBox3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
            textBox3.TextChanged += new System.EventHandler(PLCAddrTextBox);
            AddControlToSubItem(textBox3, subItem5w);

            //区域2范围
            EXControlListViewSubItem subItem8 = new EXControlListViewSubItem();

            EXControlListViewSubItem subItem6 = new EXControlListViewSubItem();
            // The delete icon carries the row in its Tag as well, so ButtonDeleteClick can tell
            // which row was clicked.
            PictureBox pb = new PictureBox
            {
                Tag = lvi,
                Image = ResourceIcon.delete,
                SizeMode = PictureBoxSizeMode.Zoom,
            };
            pb.Click += new EventHandler(this.ButtonDeleteClick);
            AddControlToSubItem(pb, subItem6);


            // Sub-items must be added in column order. With the item text at index 0, they land at
            // indices 1 to 9 and match the index fields set in the constructor. subItem3 and
            // subItem8 hold the plain range texts that calculateAddress writes.
            lvi.SubItems.Add(subItem);
            lvi.SubItems.Add(dbArea);
            lvi.SubItems.Add(subItem1);
            lvi.SubItems.Add(subItem2);
            lvi.SubItems.Add(subItem3);
            lvi.SubItems.Add(subItem4);
            lvi.SubItems.Add(subItem5w);
            lvi.SubItems.Add(subItem8);
            lvi.SubItems.Add(subItem6);
            this.Items.Add(lvi);
            EndUpdate();
        }

        /// <summary>
        /// Enables the DB number box only when the chosen area text is exactly "DB" and disables it
        /// otherwise, then hands on to the base handler. Disabling the box does not clear its text.
        /// </summary>
        protected void PLCAreaSelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox cob = sender as ComboBox;
            string plctype = cob.Text;
            EXListViewItem lvi = cob.Tag as EXListViewItem;
            EXControlListViewSubItem subItem = lvi.SubItems[plc_db_index] as EXControlListViewSubItem;
            TextBox textDB = subItem.MyControl as TextBox;
            if (plctype == "DB")
            {
                textDB.Enabled = true;
            }
            else
            {
                textDB.Enabled = false;
            }
            base.PLCAreaSelectedIndexChanged(sender,e);
        }

        /// <summary>
        /// 各地址之间的联动运算
        /// </summary>
        protected override void calculateAddress(EXListViewItem item)
        {
            // Each early return below leaves a range text empty when a required input is missing.
            // No area, no or non-numeric length, a length of 0, or no or non-numeric offset clears
            // both the PLC and Modbus ranges.
            EXControlListViewSubItem plcArea = item.SubItems[plc_area_index] as EXControlListViewSubItem;
            EXControlListViewSubItem plcDB = item.SubItems[plc_db_index] as EXControlListViewSubItem;
            EXControlListViewSubItem plcOffset = item.SubItems[plc_addroffset_index] as EXControlListViewSubItem;
            EXControlListViewSubItem plcLength = item.SubItems[plc_addr_len_index] as EXControlListViewSubItem;
            EXControlListViewSubItem plcRange = item.SubItems[plc_addr_range_index] as EXControlListViewSubItem;
            EXControlListViewSubItem modbusArea = item.SubItems[modbus_area_index] as EXControlListViewSubItem;
            EXControlListViewSubItem modbusOffset = item.SubItems[modbus_addr_offset_index] as EXControlListViewSubItem;
            EXControlListViewSubItem mobbusRange = item.SubItems[modbus_addr_range_index] as EXControlListViewSubItem;

            Label lable;
            TextBox tb;
            ComboBox cob;

            cob = plcArea.MyControl as ComboBox;
            if(cob.Text.Equals(""))
            {
                mobbusRange.Text = plcRange.Text = "";
                return;
            }
            PLCAddress.AddrInfo addrInfo = this.getAddrInfo(cob.Text);

            tb = plcLength.MyControl as TextBox;
            // Pasted text that is not a number counts as missing too.
            int len;
            if (tb.Text.Equals("") || !int.TryParse(tb.Text, out len))
            {
                mobbusRange.Text = plcRange.Text = "";
                return;
            }
            tb = plcOffset.MyControl as TextBox;
            int offset;
            if (tb.Text.Equals("")|| len == 0 || !int.TryParse(tb.Text, out offset))
            {
                mobbusRange.Text = plcRange.Text = "";
                return;
            }
            tb = plcDB.MyControl as TextBox;
            // For the DB area, a missing DB number clears only the PLC range and returns, leaving
            // the Modbus range text unchanged. Example: DB number 1, offset 10 and length 4 give
            // DB[1][10~13]; another area with the same numbers gives its name followed by [10~13].
            if(cob.Text == "DB")
            {
                if (tb.Text == "")
                {
                    plcRange.Text = "";
                    return;
                }
                plcRange.Text = cob.Text + "[" + tb.Text + "][" + offset + "~" + (offset + len - 1) + "]";
            }
            else
            {
                plcRange.Text = cob.Text + "[" + offset + "~" + (offset + len - 1) + "]";
            }



            // The Modbus range needs both a numeric Modbus offset and a chosen Modbus area. If
            // either is missing, only the Modbus range is cleared and the PLC range just written
            // is kept.
            tb = modbusOffset.MyControl as TextBox;
            int mOffset;
            if (tb.Text.Equals("") || !int.TryParse(tb.Text, out mOffset))
            {
                mobbusRange.Text = "";
                return;
            }

            string area = cob.Text;
            cob = modbusArea.MyControl as ComboBox;
            if (cob.Text.Equals(""))
            {
                mobbusRange.Text = "";
                return;
            }
            // The data type is looked up from the PLC area, not the Modbus area, and decides
            // whether each PLC unit takes its own Modbus address or two units share one.
            PLCAddress.AddrInfo mInfo = this.getAddrInfo(area);

            int start = PLCAddress.modbusRegisterNameToIndex(cob.Text);
            int eStart;
            int fillstart;
            // The register type index is used as a leading digit. Offsets of up to four characters
            // give a five-digit address: index 4 and offset 20 give 40020. Longer offsets shift
            // the prefix to one place beyond their length, so offset 12345 gives 412345.
            if (tb.Text.Length < 5)
            {
                fillstart = 5;
                start *= 10000;
            }
            else
            {
                fillstart = tb.Text.Length + 1;
                start *= (int)Math.Pow(10, tb.Text.Length);
            }
            // Pads both numbers to fillstart digits so that a zero prefix stays visible: register
            // index 0 with offset 20 shows as 00020 rather than 20. For offsets shorter than five
            // characters the format becomes {0:D5}~{1:D5}.
            string fullstart = "{0:D" + fillstart + "}~{1:D" + fillstart + "}";
            // BOOL and BYTE areas use one Modbus address per unit, so length 5 at 40020 gives
            // 40020~40024. Other types pack two units into one address and round up: length 5
            // needs 5/2 + 1 = 3 addresses, giving 40020~40022.
            if (mInfo.areaDataType == PLC.PLCStatus.BOOL || mInfo.areaDataType == PLC.PLCStatus.BYTE)
            {
                mobbusRange.Text = String.Format(fullstart, start + mOffset, start + mOffset + len - 1);
            }
            else
            {
                mobbusRange.Text = String.Format(fullstart, start + mOffset, start + mOffset + len / 2 + (len % 2 == 0 ? 0 : 1) - 1);
            }
        }

        /// <summary>
        /// 获取配置
        /// </summary>
        public override JArray getConfig()
        {
            // Builds one JSON object per row, in row order. Numeric fields whose text fails to
            // convert (empty or non-numeric) are stored as empty strings instead of numbers, and
            // setConfig loads those back as blank text.
            JArray retJA = new JArray();
            string a = retJA.ToString();
            for (int i = 0; i < Items.Count; i++)
            {
                JObject subObj = new JObject();
                EXListViewItem item = Items[i] as EXListViewItem;
                EXControlListViewSubItem plcArea = item.SubItems[plc_area_index] as EXControlListViewSubItem;
                EXControlListViewSubItem plcDB = item.SubItems[plc_db_index] as EXControlListViewSubItem;
                EXControlListViewSubItem plcOffset = item.SubItems[plc_addroffset_index] as EXControlListViewSubItem;
                EXControlListViewSubItem plcLength = item.SubItems[plc_addr_len_index] as EXControlListViewSubItem;
                EXControlListViewSubItem plcRange = item.SubItems[plc_addr_range_index] as EXControlListViewSubItem;
                EXControlListViewSubItem modbusArea = item.SubItems[modbus_area_index] as EXControlListViewSubItem;
                EXControlListViewSubItem modbusOffset = item.SubItems[modbus_addr_offset_index] as EXControlListViewSubItem;
                EXControlListViewSubItem mobbusRange = item.SubItems[modbus_addr_range_index] as EXControlListViewSubItem;
                ComboBox cob = plcArea.MyControl as ComboBox;
                subObj["registerName"] = cob.Text;
                TextBox txtBox = plcLength.MyControl as TextBox;
                // m_len stays 0 when the length text fails to convert, and the end address below
                // is still computed from it. For example, Modbus address 20 with no length gives
                // an end address of 19.
                int m_len = 0;
                try
                {
                    m_len = Convert.ToInt32(txtBox.Text);
                    subObj["length"] = m_len;
                }
                catch (Exception ex)
                {
                    subObj["length"] = "";
                }
                txtBox = plcDB.MyControl as TextBox;
                // The DB number is written for every area. For areas other than DB it is whatever
                // text the disabled box still holds, or an empty string.
                int dbArea = 0;
                try
                {
                    dbArea = Convert.ToInt32(txtBox.Text);
                    subObj["areaNumber"] = dbArea;
                }
                catch (Exception ex)
                {
                    subObj["areaNumber"] = "";
                }
                txtBox = plcOffset.MyControl as TextBox;
                int s_addr = 0;
                try
                {
                    s_addr = Convert.ToInt32(txtBox.Text);
                    subObj["offset"] = s_addr;
                }
                catch (Exception ex)
                {
                    subObj["offset"] = "";
                }
                txtBox = modbusOffset.MyControl as TextBox;
                int mb_s_addr = 0;
                try
                {
                    mb_s_addr = Convert.ToInt32(txtBox.Text);
                    subObj["modbusAddress"] = mb_s_addr;
                }
                catch (Exception ex)
                {
                    subObj["modbusAddress"] = "";
                }

                string s1 = cob.Text;
                cob = modbusArea.MyControl as ComboBox;
                // Stores the Modbus area as the index from PLCAddress.modbusRegisterNameToIndex,
                // and setConfig turns it back into a name with getModbusRegisterName.
                int x = PLCAddress.modbusRegisterNameToIndex(cob.Text);
                subObj["modbusRegisterType"] = x;
                PLCAddress.AddrInfo mInfo = this.getAddrInfo(s1);
                // modbusEndAddress is the last Modbus offset without the register-type prefix that
                // calculateAddress adds for display, and it follows the same BOOL/BYTE versus
                // packed rule. Address 20 with length 5 in any other area type gives 22. When
                // getAddrInfo returns null for the area name, an empty string is stored.
                if (mInfo == null)
                {
                    subObj["modbusEndAddress"] = "";
                }
                else if (mInfo.areaDataType == PLC.PLCStatus.BOOL || mInfo.areaDataType == PLC.PLCStatus.BYTE)
                {
                    subObj["modbusEndAddress"] = mb_s_addr + m_len - 1;
                }
                else
                {
                    subObj["modbusEndAddress"] = mb_s_addr + m_len / 2 + (m_len % 2 == 0 ? 0 : 1) - 1;
                }
                retJA.Add(subObj);
            }
            return retJA;
        }

        /// <summary>
        /// 设置配置
        /// </summary>
        public override void setConfig(JArray json)
        {
            // Clearing first makes Items[i] the row that addRaw has just appended on pass i, which
            // holds only if addRaw adds a row, that is, if addrInfo is set.
            this.Items.Clear();
            for (int i = 0; i < json.Count; i++)
            {
                this.addRaw();
                EXListViewItem item = Items[i] as EXListViewItem;
                EXControlListViewSubItem plcArea = item.SubItems[plc_area_index] as EXControlListViewSubItem;
                EXControlListViewSubItem plcDB = item.SubItems[plc_db_index] as EXControlListViewSubItem;
                EXControlListViewSubItem plcOffset = item.SubItems[plc_addroffset_index] as EXControlListViewSubItem;
                EXControlListViewSubItem plcLength = item.SubItems[plc_addr_len_index] as EXControlListViewSubItem;
                EXControlListViewSubItem plcRange = item.SubItems[plc_addr_range_index] as EXControlListViewSubItem;
                EXControlListViewSubItem modbusArea = item.SubItems[modbus_area_index] as EXControlListViewSubItem;
                EXControlListViewSubItem modbusOffset = item.SubItems[modbus_addr_offset_index] as EXControlListViewSubItem;
                EXControlListViewSubItem mobbusRange = item.SubItems[modbus_addr_range_index] as EXControlListViewSubItem;
                JObject subobj = json[i] as JObject;
                ComboBox cob = plcArea.MyControl as ComboBox;
                string s1 = (string)subobj["registerName"];
                // IndexOf returns -1 for a name that is not in the list, which leaves no area
                // selected. Setting SelectedIndex raises PLCAreaSelectedIndexChanged, which
                // enables the DB box for DB before its text is filled in below.
                cob.SelectedIndex = cob.Items.IndexOf(s1);
                TextBox txtBox;
                txtBox = plcLength.MyControl as TextBox;
                try
                {
                    // Convert.ToString turns a missing key (a null token) into an empty string and
                    // keeps the empty-string values written by getConfig, so absent numbers load
                    // as blank boxes.
                    txtBox.Text = Convert.ToString(subobj["length"]);
                }
                catch (Exception ex)
                {
                    txtBox.Text = "";
                }
                txtBox = plcDB.MyControl as TextBox;
                try
                {
                    txtBox.Text = Convert.ToString(subobj["areaNumber"]);
                }
                catch (Exception ex)
                {
                    txtBox.Text = "";
                }
                txtBox = plcOffset.MyControl as TextBox;
                try
                {
                    txtBox.Text = Convert.ToString(subobj["offset"]);
                }
                catch (Exception ex)
                {
                    txtBox.Text = "";
                }
                txtBox = modbusOffset.MyControl as TextBox;
                try
                {
                    txtBox.Text = Convert.ToString(subobj["modbusAddress"]);
                }
                catch (Exception ex)
                {
                    txtBox.Text = "";
                }

                cob = modbusArea.MyControl as ComboBox;
                // A missing modbusRegisterType converts to 0. addRaw puts no items in this combo,
                // so the name is found only if the list has been filled since the row was created.
                // Otherwise IndexOf gives -1 and no Modbus area is selected.
                int index = Convert.ToInt32(subobj["modbusRegisterType"]);
                cob.SelectedIndex = cob.Items.IndexOf(PLCAddress.getModbusRegisterName(index));
            }
        }
    }
}
