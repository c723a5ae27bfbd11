/*
 * Shows an editable table in which each row maps a span of PLC addresses to a span of Modbus
 * addresses, and turns the table to and from a JSON array. setAddrInfo must supply the list of PLC
 * areas before addRaw or setConfig can add any rows. Each row holds embedded combo boxes, text
 * boxes and a delete picture, and every control's Tag points back to its row. Selection, text and
 * click events use that Tag to find the row and call calculateAddress, which fills in the two
 * read-only range columns. getConfig reads the controls back into JSON, and setConfig rebuilds the
 * rows from the same keys.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IxsaNor.CustomView;

namespace IxsaNor.PLC_DataMap
{
    public class AddrMapListView : EXListView
    {
        /// <summary>
        /// Area descriptions supplied by setAddrInfo and held by reference. addRaw adds nothing
        /// while this is null or empty, and getAddrInfo searches it by name.
        /// </summary>
        protected List<PLCAddress.AddrInfo> addrInfo;

        //对应表中的index
        protected int plc_area_index = 1;
        /// <summary>
        /// Subitem positions read by getConfig, setConfig and calculateAddress. They must match the
        /// order of the SubItems.Add calls in addRaw, because index 0 is the row's own text (its
        /// row number), not an added subitem.
        /// </summary>
        protected int plc_addroffset_index = 2;
        protected int plc_addr_len_index = 3;
        protected int plc_addr_range_index = 4;
        protected int modbus_area_index = 5;
        protected int modbus_addr_offset_index = 6;
        protected int modbus_addr_range_index = 7;
        protected int item_delete_index = 8;

        /// <summary>
        /// Adds nine headers in the same order that addRaw adds a row's subitems, so each header
        /// sits over the control stored at the matching index.
        /// </summary>
        public AddrMapListView()
        {
            Columns.Add(new EXColumnHeader("序号", 60));
            Columns.Add(new EXColumnHeader("地址区", 100));
            Columns.Add(new EXColumnHeader("地址偏移", 100));
            Columns.Add(new EXColumnHeader("长度", 80));
            Columns.Add(new EXColumnHeader("地址区间", 180));
            Columns.Add(new EXColumnHeader("Modbus地址区", 150));
            Columns.Add(new EXColumnHeader("Modbus地址", 100));
            Columns.Add(new EXColumnHeader("Modbus地址区间", 200));
            EXColumnHeader ch = new EXColumnHeader("删除", 80);
            ch.TextAlign = HorizontalAlignment.Center;
            Columns.Add(ch);

            SortEnable = false;
            MultiSelect = false;
            // An image list whose images are 28 pixels tall sets the Details row height to 28,
            // which gives the embedded combo boxes and text boxes room. Its 1-pixel width keeps
            // the image column narrow.
            ImageList lst = new ImageList();
            lst.ImageSize = new System.Drawing.Size(1, 28);
            this.SmallImageList = lst;
            Sorting = SortOrder.None;
            View = View.Details;
        }

        /// <summary>
        /// Builds one empty row and appends it. The row text is the current count, so the first row
        /// is "0". Every control gets the row item as its Tag, so the handlers can find their row
        /// without searching. When addrInfo is null or empty nothing is added, and setConfig
        /// detects this through Items.Count.
        /// </summary>
        public virtual void addRaw()
        {
            if (addrInfo == null || addrInfo.Count == 0)
                return;
            BeginUpdate();
            EXListViewItem item = new EXListViewItem(Items.Count.ToString());

            EXControlListViewSubItem regName = new EXControlListViewSubItem();
            ComboBox comboBox = new ComboBox();
            comboBox.Tag = item;
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            // The PLC area list is fixed when the row is built. A later setAddrInfo call does not
            // change rows that already exist.
            foreach (PLCAddress.AddrInfo info in addrInfo)
            {
                comboBox.Items.Add(info.addressAreaName);
            }
            comboBox.SelectedIndexChanged += PLCAreaSelectedIndexChanged;
            comboBox.SelectedIndex = -1;
            // AddControlToSubItem is called before the subitems are attached to the row. The row
            // is only added to Items at the end, together with all of its subitems.
            AddControlToSubItem(comboBox, regName);

            {
                EXControlListViewSubItem addrOffset = new EXControlListViewSubItem();
                TextBox txtAddrOffset = new TextBox();
                txtAddrOffset.Tag = item;
                txtAddrOffset.KeyPress += textBox_KeyPress;
                // The offset, length and Modbus address boxes share one TextChanged handler, so
                // any edit recalculates both range columns of this row.
                txtAddrOffset.TextChanged += PLCAddrTextBox;
                AddControlToSubItem(txtAddrOffset, addrOffset);

                {
                    EXControlListViewSubItem addrLen = new EXControlListViewSubItem();
                    TextBox txtAddrLen = new TextBox();
                    txtAddrLen.Tag = item;
                    txtAddrLen.KeyPress += textBox_KeyPress;
                    txtAddrLen.TextChanged += PLCAddrTextBox;
                    AddControlToSubItem(txtAddrLen, addrLen);

                    // No control here: calculateAddress writes the PLC range straight into this
                    // subitem's Text.
                    EXControlListViewSubItem PLCAddrRange = new EXControlListViewSubItem();

                    {
                        EXControlListViewSubItem modbusRegName = new EXControlListViewSubItem();
                        // The Modbus area combo starts with no items. PLCAreaSelectedIndexChanged
                        // fills it with the areas allowed for the selected PLC area.
                        comboBox = new ComboBox();
                        comboBox.Tag = item;
                        comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                        comboBox.SelectedIndexChanged += ModbusAreaSelectedIndexChanged;
                        AddControlToSubItem(comboBox, modbusRegName);

                        {
                            EXControlListViewSubItem modbusAddrOffset = new EXControlListViewSubItem();
                            TextBox txtModbusAddrOffset = new TextBox();
                            txtModbusAddrOffset.Tag = item;
                            txtModbusAddrOffset.KeyPress += textBox_KeyPress;
                            txtModbusAddrOffset.TextChanged += PLCAddrTextBox;
                            AddControlToSubItem(txtModbusAddrOffset, modbusAddrOffset);

                            {
                                // Also control-free: calculateAddress writes the Modbus range into
                                // its Text.
                                EXControlListViewSubItem ModbusAddrRange = new EXControlListViewSubItem();

                                {
                                    EXControlListViewSubItem deleteCtrl = new EXControlListViewSubItem();
                                    PictureBox buttonDelete = new PictureBox();
                                    buttonDelete.Tag = item;
                                    buttonDelete.Image = PLC_TCP.ResourceIcon.delete;
                                    buttonDelete.SizeMode = PictureBoxSizeMode.Zoom;
                                    buttonDelete.Click += ButtonDeleteClick;
                                    AddControlToSubItem(buttonDelete, deleteCtrl);

                                    // This order fixes subitem indexes 1 to 8, which the index
                                    // fields rely on.
                                    item.SubItems.Add(regName);
                                    item.SubItems.Add(addrOffset);
                                    item.SubItems.Add(addrLen);
                                    item.SubItems.Add(PLCAddrRange);
                                    item.SubItems.Add(modbusRegName);
                                    item.SubItems.Add(modbusAddrOffset);
                                    item.SubItems.Add(ModbusAddrRange);
                                    item.SubItems.Add(deleteCtrl);

                                    Items.Add(item);
                                    // EndUpdate is reached only after BeginUpdate at the top. The
                                    // early return comes before BeginUpdate, so the two calls stay
                                    // paired.
                                    EndUpdate();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Must be called before addRaw or setConfig. The list is stored, not copied.
        /// </summary>
        public void setAddrInfo(List<PLCAddress.AddrInfo> addrInfo)
        {
            this.addrInfo = addrInfo;
        }

        //将界面数据导出Json设置
        public virtual JArray getConfig()
        {
            JArray jsons = new JArray();
            string s = jsons.ToString();
            for (int i = 0; i < Items.Count; i++)
            {// 遍历ListView中的数据
                EXListViewItem item = Items[i] as EXListViewItem;
                EXControlListViewSubItem regNameList = item.SubItems[plc_area_index] as EXControlListViewSubItem;
                EXControlListViewSubItem addrOffsetList = item.SubItems[plc_addroffset_index] as EXControlListViewSubItem;
                EXControlListViewSubItem addrLenList = item.SubItems[plc_addr_len_index] as EXControlListViewSubItem;
                EXControlListViewSubItem plcAddrRange = item.SubItems[plc_addr_range_index] as EXControlListViewSubItem;

                EXControlListViewSubItem modbusRegNameList = item.SubItems[modbus_area_index] as EXControlListViewSubItem;
                EXControlListViewSubItem modbusAddrOffsetList = item.SubItems[modbus_addr_offset_index] as EXControlListViewSubItem;
                EXControlListViewSubItem modbusAddrRange = item.SubItems[modbus_addr_range_index] as EXControlListViewSubItem;

                JObject json = new JObject();
                ComboBox comboBox = regNameList.MyControl as ComboBox;
                string regName = comboBox.Text;
                json["registerName"] = regName;
                TextBox textBox = addrLenList.MyControl as TextBox;
                // If the length fails to parse, len stays 0, and the end-address formulas below
                // still run with 0. For a BOOL/INT area with Modbus address 100, the end address
                // becomes 99.
                int len = 0;
                try
                {
                    // Convert.ToInt32 throws on empty or non-numeric text and on values beyond
                    // int, and the catch turns these into "".
                    len = Convert.ToInt32(textBox.Text);
                    json["length"] = len;
                }
                catch (Exception)
                {
                    json["length"] = "";
                }

                textBox = addrOffsetList.MyControl as TextBox;
                int offset;
                try
                {
                    offset = Convert.ToInt32(textBox.Text);
                    json["offset"] = offset;
                }
                catch (Exception)
                {
                    json["offset"] = "";
                }

                textBox = modbusAddrOffsetList.MyControl as TextBox;
                // Starts at 0 so that the end-address formulas below still have a value when the
                // Modbus address text does not parse.
                int modbusOffset = 0;
                try
                {
                    modbusOffset = Convert.ToInt32(textBox.Text);
                    json["modbusAddress"] = modbusOffset;
                }
                catch (Exception)
                {
                    json["modbusAddress"] = "";
                }

                comboBox = modbusRegNameList.MyControl as ComboBox;
                // setConfig maps this stored index back to a combo entry through
                // getModbusRegisterName.
                int modbusArea = PLCAddress.modbusRegisterNameToIndex(comboBox.Text);
                json["modbusRegisterType"] = modbusArea;

                // info is null when the PLC combo has no selection or the name is not in addrInfo.
                // Area types other than 0, 1, 2 and 4 leave modbusEndAddress out of the object.
                // Example with Modbus address 100 and length 5: BOOL/INT gives 104, WORD gives 100
                // + 2 + 1 - 1 = 102, DOUBLE gives 109.
                PLCAddress.AddrInfo info = getAddrInfo(regName);
                if (info == null)
                    json["modbusEndAddress"] = "";
                else if (info.areaDataType == 0 || info.areaDataType == 2)  //BOOL/INT
                    json["modbusEndAddress"] = modbusOffset + len - 1;
                else if (info.areaDataType == 1)    //WORD
                    json["modbusEndAddress"] = modbusOffset + len / 2 + (len % 2 == 0 ? 0 : 1) - 1;
                else if (info.areaDataType == 4)    //DOUBLE
                    json["modbusEndAddress"] = modbusOffset + len * 2 - 1;
                jsons.Add(json);
            }

            return jsons;
        }

        //从文件解析读取数据到界面上
        public virtual void setConfig(JArray json)
        {
            // Rebuilds all rows from scratch, one addRaw per JSON entry. It stops early if addRaw
            // added no row, which happens when no area info has been set.
            Items.Clear();
            for (int i = 0; i < json.Count; i++)
            {
                addRaw();
                if (Items.Count <= i)
                    return;
                EXListViewItem item = Items[i] as EXListViewItem;
                EXControlListViewSubItem regNameList = item.SubItems[plc_area_index] as EXControlListViewSubItem;
                EXControlListViewSubItem addrOffsetList = item.SubItems[plc_addroffset_index] as EXControlListViewSubItem;
                EXControlListViewSubItem addrLenList = item.SubItems[plc_addr_len_index] as EXControlListViewSubItem;
                EXControlListViewSubItem plcAddrRange = item.SubItems[plc_addr_range_index] as EXControlListViewSubItem;
                EXControlListViewSubItem modbusRegNameList = item.SubItems[modbus_area_index] as EXControlListViewSubItem;
                EXControlListViewSubItem modbusAddrOffsetList = item.SubItems[modbus_addr_offset_index] as EXControlListViewSubItem;
                EXControlListViewSubItem modbusAddrRange = item.SubItems[modbus_addr_range_index] as EXControlListViewSubItem;
                JObject info = (JObject)json[i];

                ComboBox comboBox = regNameList.MyControl as ComboBox;
                // Setting the PLC area first raises PLCAreaSelectedIndexChanged, which fills the
                // Modbus combo. The Modbus selection set at the end of this loop depends on that
                // list already being filled. A name not in the list gives IndexOf -1 and leaves
                // the combo unselected.
                comboBox.SelectedIndex = comboBox.Items.IndexOf((string)info["registerName"]);
                TextBox textBox = addrLenList.MyControl as TextBox;
                try
                {
                    // Each Text assignment raises TextChanged, so calculateAddress runs again as
                    // every field is restored. A missing key yields a null token, which
                    // Convert.ToString turns into empty text.
                    textBox.Text = Convert.ToString(info["length"]);
                }
                catch (Exception)
                {
                    textBox.Text = "";
                }
                textBox = addrOffsetList.MyControl as TextBox;
                try
                {
                    textBox.Text = Convert.ToString(info["offset"]);
                }
                catch (Exception)
                {
                    textBox.Text = "";
                }
                textBox = modbusAddrOffsetList.MyControl as TextBox;
                try
                {
                    textBox.Text = Convert.ToString(info["modbusAddress"]);
                }
                catch (Exception)
                {
                    textBox.Text = "";
                }


                comboBox = modbusRegNameList.MyControl as ComboBox;
                // A missing key gives a null token, which Convert.ToInt32 turns into 0.
                int modbusArea = Convert.ToInt32(info["modbusRegisterType"]);
                // The area index is turned back into its name, then looked up in the row's Modbus
                // combo. A name that the PLC area does not offer gives -1 and leaves the combo
                // unselected.
                comboBox.SelectedIndex = comboBox.Items.IndexOf(PLCAddress.getModbusRegisterName(modbusArea));


            }
        }

        //仅限数字
        protected void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets through digits and control characters such as Backspace, and marks any other
            // typed key as handled so it is dropped.
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Rebuilds the row's Modbus area list from the selected PLC area's allowed Modbus areas.
        /// It keeps the earlier Modbus choice when the new list still offers it, then recalculates
        /// the row.
        /// </summary>
        protected void PLCAreaSelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            string name = comboBox.Text;
            ComboBox modbusRegComboBox = null;
            EXListViewItem item = comboBox.Tag as EXListViewItem;
            EXControlListViewSubItem modbusRegNames = item.SubItems[modbus_area_index] as EXControlListViewSubItem;
            modbusRegComboBox = modbusRegNames.MyControl as ComboBox;
            if (modbusRegComboBox == null)
                return;
            PLCAddress.AddrInfo info = getAddrInfo(name);
            // Reads the old Modbus name before Items.Clear, because clearing the items empties the
            // combo's text.
            name = modbusRegComboBox.Text;
            modbusRegComboBox.Items.Clear();
            foreach (int area in info.modbusArea)
            {
                modbusRegComboBox.Items.Add(PLCAddress.modbusRegister[area]);
            }
            // If the old name is not in the new list, IndexOf returns -1 and the combo is left
            // unselected. Changing the selection also raises ModbusAreaSelectedIndexChanged, so
            // calculateAddress can run twice for one PLC area change.
            modbusRegComboBox.SelectedIndex = modbusRegComboBox.Items.IndexOf(name);
            calculateAddress(item);
        }

        /// <summary>
        /// The row comes from the combo's Tag, which addRaw set.
        /// </summary>
        protected void ModbusAreaSelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            EXListViewItem item = comboBox.Tag as EXListViewItem;
            calculateAddress(item);
        }

        /// <summary>
        /// Shared by all three text boxes in a row. Each one's Tag is the row.
        /// </summary>
        protected void PLCAddrTextBox(object sender, EventArgs e)
        {
            TextBox textBox = sender as TextBox;
            EXListViewItem item = textBox.Tag as EXListViewItem;
            calculateAddress(item);
        }

        /// <summary>
        /// Removes the row that owns the clicked picture, then renumbers the rows so their numbers
        /// stay 0, 1, 2 and so on.
        /// </summary>
        protected void ButtonDeleteClick(object sender, EventArgs e)
        {
            Control button = sender as Control;
            EXListViewItem item = button.Tag as EXListViewItem;
            Items.Remove(item);
            updataeItem();
        }

        //计算地址
        protected virtual void calculateAddress(EXListViewItem item)
        {
            EXControlListViewSubItem regNameList = item.SubItems[plc_area_index] as EXControlListViewSubItem;
            EXControlListViewSubItem addrOffsetList = item.SubItems[plc_addroffset_index] as EXControlListViewSubItem;
            EXControlListViewSubItem addrLenList = item.SubItems[plc_addr_len_index] as EXControlListViewSubItem;
            EXControlListViewSubItem plcAddrRange = item.SubItems[plc_addr_range_index] as EXControlListViewSubItem;
            EXControlListViewSubItem modbusRegNameList = item.SubItems[modbus_area_index] as EXControlListViewSubItem;
            EXControlListViewSubItem modbusAddrOffsetList = item.SubItems[modbus_addr_offset_index] as EXControlListViewSubItem;
            EXControlListViewSubItem modbusAddrRange = item.SubItems[modbus_addr_range_index] as EXControlListViewSubItem;
            ComboBox comboBox = regNameList.MyControl as ComboBox;
            if (comboBox.Text.Equals(""))
            {
                modbusAddrRange.Text = plcAddrRange.Text = "";
                return;
            }
            PLCAddress.AddrInfo selectedInfo = getAddrInfo(comboBox.Text);
            TextBox textBox = addrLenList.MyControl as TextBox;
            if (textBox.Text.Equals(""))
            {
                modbusAddrRange.Text = plcAddrRange.Text = "";
                return;
            }
            int addrLen;
            if (!int.TryParse(textBox.Text, out addrLen))
            {
                modbusAddrRange.Text = plcAddrRange.Text = "";
                return;
            }
            textBox = addrOffsetList.MyControl as TextBox;
            int addrOffset;
            if (textBox.Text.Equals("") || addrLen == 0 || !int.TryParse(textBox.Text, out addrOffset))
            {
                modbusAddrRange.Text = plcAddrRange.Text = "";
                return;
            }
            plcAddrRange.Text = string.Format("{0}[{1}~{2}]", comboBox.Text, addrOffset, addrOffset + addrLen - 1);

            textBox = modbusAddrOffsetList.MyControl as TextBox;
            int modbusAddrOffset;
            if (textBox.Text.Equals("") || !int.TryParse(textBox.Text, out modbusAddrOffset))
            {
                modbusAddrRange.Text = "";
                return;
            }
            // Keeps the PLC area name before comboBox is reused for the Modbus area combo.
            string selectedName = comboBox.Text;
            comboBox = modbusRegNameList.MyControl as ComboBox;
            if (comboBox.Text.Equals(""))
            {
                modbusAddrRange.Text = "";
                return;
            }
            PLCAddress.AddrInfo info = getAddrInfo(selectedName);
            int modbus_area = PLCAddress.modbusRegisterNameToIndex(comboBox.Text);
            
            // Digit count for zero-padding. With the default of 5, area index 0 with Modbus
            // address 1 shows "00001~…".
            int decimalWidth = 5;
            // An address of up to four characters uses a fixed 10000 multiplier and 5-digit
            // output; area index 4 with offset 12 and length 10 of a BOOL/INT area shows
            // "40012~40021".
            if (textBox.Text.Length < 5)
                modbus_area *= 10000;
            else
            {
                // Widens the prefix with the typed Modbus address: "12345" (5 chars) with area
                // index 3 gives 3 * 10^5 = 300000 and 6-digit output, so the area digit stays to
                // the left of the offset.
                modbus_area *= (int)Math.Pow(10, textBox.Text.Length);
                // One digit more than the typed address leaves room for the area prefix digit.
                // Area index 0 with "12345" prints as "012345".
                decimalWidth = textBox.Text.Length + 1;
            }
            // With the default width this becomes "{0:D5}~{1:D5}". D pads each number with leading
            // zeros to that many digits.
            string format = "{0:D"+ decimalWidth + "}~{1:D"+ decimalWidth + "}";
            // The end address follows the same data-type rules as getConfig, shifted by the area
            // prefix. For a WORD area, a length of 3 covers 2 registers, so offset 10 with area
            // index 4 (5-digit case) gives "40010~40011".
            if (info.areaDataType == 0 || info.areaDataType == 2)  //BOOL/INT
                modbusAddrRange.Text = string.Format(format, modbus_area + modbusAddrOffset, modbus_area + modbusAddrOffset + addrLen - 1);
            else if (info.areaDataType == 1)    //WORD
                modbusAddrRange.Text = string.Format(format, modbus_area + modbusAddrOffset,
                    modbus_area + modbusAddrOffset + addrLen / 2 + (addrLen % 2 == 0 ? 0 : 1) - 1);
            else if (info.areaDataType == 4)    //DOUBLE
                modbusAddrRange.Text = string.Format(format, modbus_area + modbusAddrOffset, modbus_area + modbusAddrOffset + addrLen * 2 - 1);

        }

        /// <summary>
        /// Linear search returning the first area whose name matches exactly (ordinal,
        /// case-sensitive). It returns null when no name matches.
        /// </summary>
        protected PLCAddress.AddrInfo getAddrInfo(string PLCArea)
        {
            foreach (PLCAddress.AddrInfo info in addrInfo)
            {
                if (info.addressAreaName.Equals(PLCArea))
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// Rewrites each row's text to its current zero-based position. ButtonDeleteClick relies on
        /// this after removing a row.
        /// </summary>
        protected void updataeItem()
        {
            for (int i = 0; i < Items.Count; i++)
            {// 遍历ListView中的数据
                EXListViewItem item = Items[i] as EXListViewItem;
                item.Text = Convert.ToString(i);
            }
        }
    }
}
