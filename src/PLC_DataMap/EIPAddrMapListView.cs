/*
 * Editable list view that maps tags of a chosen data type onto Modbus address ranges. Each row
 * holds embedded text boxes, combo boxes and a delete picture. addRaw builds a row whose controls
 * point back to it through their Tag. Choosing a data type refills the row's Modbus area list and
 * calls calculateAddress, which fills the byte-count and displayed Modbus-range cells.
 * getConfig/setConfig and saveCsv/loadCsv turn the rows into a JSON array or a five-column CSV
 * file and back; both loaders set the data type before the Modbus area, because the area list is
 * empty until a data type is chosen.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using IxsaNor.CustomView;
using IxsaNor.PLC_TCP;
using System.IO;
using Newtonsoft.Json.Linq;

namespace IxsaNor.PLC_DataMap
{
    /// <summary>
    /// 寄存器地址映射表
    /// </summary>
    public  class EIPAddrMapListView : AddrMapListView
    {
        /// <summary>
        /// Choices for the data type combo box. calculateAddress and getConfig give each a byte
        /// size: bit, byte and string 1, int16 2, int32 and float 4, int64 and double 8.
        /// </summary>
        private static readonly String[] plcDataType = new String[] { "bit", "byte", "int16", "int32", "int64", "float", "double", "string"};

        /// <summary>
        /// Sub-item position of the data type combo box, matching the third column.
        /// </summary>
        private int plc_dataType_index = 2;

        /// <summary>
        /// 构造
        /// </summary>
        public EIPAddrMapListView() : base()
        {
            // Replaces the base columns. The sub-item index fields set below must match this
            // order: 0 row number, 1 tag, 2 data type, 3 length, 4 bytes, 5 Modbus area, 6 Modbus
            // address, 7 Modbus range, 8 delete.
            Columns.Clear();
            Columns.Add(new EXColumnHeader("序号", 60));
            Columns.Add(new EXColumnHeader("标签", 120));
            Columns.Add(new EXColumnHeader("数据类型", 80));
            Columns.Add(new EXColumnHeader("长度", 80));
            Columns.Add(new EXColumnHeader("字节", 80));
            Columns.Add(new EXColumnHeader("Modbus地址区", 150));
            Columns.Add(new EXColumnHeader("Modbus地址", 100));
            Columns.Add(new EXColumnHeader("Modbus地址区间", 200));
            Columns.Add(new EXColumnHeader("删除", 80) { TextAlign = HorizontalAlignment.Center });
            SortEnable = false;
            MultiSelect = false;
            // In details view the small image list's image height sets the row height, so 28-pixel
            // images make rows tall enough for the embedded controls; the 1-pixel width keeps the
            // image narrow.
            System.Windows.Forms.ImageList imaglist = new System.Windows.Forms.ImageList();
            imaglist.ImageSize = new System.Drawing.Size(1, 28);
            SmallImageList = imaglist;
            Sorting = SortOrder.None;
            View = View.Details;

            // The tag column serves as both the area and the offset position, since these rows
            // have no separate PLC offset column.
            plc_area_index = 1;
            plc_addroffset_index = 1;
            plc_addr_len_index = 3;
            plc_addr_range_index = 4;
            modbus_area_index = 5;
            modbus_addr_offset_index = 6;
            modbus_addr_range_index = 7;
            item_delete_index = 8;
        }

        /// <summary>
        /// 添加元素
        /// </summary>
        public override void addRaw()
        {
            // Without the base class's address info no row is added.
            if (addrInfo == null)
            {
                return;
            }
            BeginUpdate();
            // The item text is the row count at the time it is added, so the first row shows 0;
            // this method does not renumber other rows.
            EXListViewItem item = new EXListViewItem(Items.Count.ToString());
            
            EXControlListViewSubItem plc_area = new EXControlListViewSubItem();
            TextBox b1 = new TextBox();
            // Every control keeps its row in Tag so the shared event handlers can find the row
            // they belong to.
            b1.Tag = item;
            AddControlToSubItem(b1, plc_area);

            EXControlListViewSubItem plc_dataType = new EXControlListViewSubItem();
            ComboBox c1 = new ComboBox();
            c1.Tag = item;
            c1.Items.AddRange(plcDataType);
            c1.DropDownStyle = ComboBoxStyle.DropDownList;
            c1.SelectedIndexChanged += new System.EventHandler(DataTypeSelectedIndexChanged);
            AddControlToSubItem(c1, plc_dataType);

            EXControlListViewSubItem plc_addr_len = new EXControlListViewSubItem();
            TextBox t0 = new TextBox();
            t0.Tag = item;
            // A new row starts with a length of one element.
            t0.Text = "1";
            t0.KeyPress += textBox_KeyPress;
            t0.TextChanged += PLCAddrTextBox;
            AddControlToSubItem(t0, plc_addr_len);

            // The byte-count and Modbus-range cells get no control; calculateAddress writes their
            // text.
            EXControlListViewSubItem plc_addr_range = new EXControlListViewSubItem();

            EXControlListViewSubItem modbus_area = new EXControlListViewSubItem();
            ComboBox c2 = new ComboBox();
            c2.Tag = item;
            // The area list stays empty until DataTypeSelectedIndexChanged fills it.
            c2.DropDownStyle = ComboBoxStyle.DropDownList;
            c2.SelectedIndexChanged += ModbusAreaSelectedIndexChanged;
            AddControlToSubItem(c2, modbus_area);

            EXControlListViewSubItem modbus_addr_offset = new EXControlListViewSubItem();
            TextBox t1 = new TextBox();
            t1.Tag = item;
            t1.KeyPress += textBox_KeyPress;
            t1.TextChanged += PLCAddrTextBox;
            AddControlToSubItem(t1, modbus_addr_offset);

            EXControlListViewSubItem modbus_addr_range = new EXControlListViewSubItem();

            EXControlListViewSubItem item_delete = new EXControlListViewSubItem();
            PictureBox d1 = new PictureBox();
            d1.Tag = item;
            d1.Image = ResourceIcon.delete;
            d1.SizeMode = PictureBoxSizeMode.Zoom;
            d1.Click += ButtonDeleteClick;
            AddControlToSubItem(d1, item_delete);

            // Sub-items are appended in column order after the item text in column 0, so their
            // positions match the index fields set in the constructor.
            item.SubItems.Add(plc_area);
            item.SubItems.Add(plc_dataType);
            item.SubItems.Add(plc_addr_len);
            item.SubItems.Add(plc_addr_range);
            item.SubItems.Add(modbus_area);
            item.SubItems.Add(modbus_addr_offset);
            item.SubItems.Add(modbus_addr_range);
            item.SubItems.Add(item_delete);
            Items.Add(item);
            EndUpdate();
        }

        /// <summary>
        /// 数据类型修改 modbus修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void DataTypeSelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox c1 = sender as ComboBox;
            String newVal = c1.Text;
            ComboBox plc_dataType_control = null;
            // The row comes from the combo box's Tag, set in addRaw.
            EXListViewItem listItem = c1.Tag as EXListViewItem;
            EXControlListViewSubItem t0 = listItem.SubItems[modbus_area_index] as EXControlListViewSubItem;
            // plc_dataType_control ends up holding the Modbus area combo box of this row.
            plc_dataType_control = t0.MyControl as ComboBox;
            EXControlListViewSubItem t3 = listItem.SubItems[plc_addr_len_index] as EXControlListViewSubItem;
            TextBox t4 = t3.MyControl as TextBox;
            if (plc_dataType_control == null)
            {
                return;
            }
            // The area cell's Tag remembers the type name the area list was last filled for.
            // Switching into or out of bit clears and refills the list, which also drops the
            // selected area. Switching between two non-bit types leaves the list and its selection
            // alone. The first choice on a new row, with Tag still null, always fills it.
            if ("bit".Equals(c1.Text) && (!"bit".Equals(t0.Tag) || t0.Tag == null))
            {
                plc_dataType_control.Items.Clear();
                t0.Tag = c1.Text;
                // Bit data gets entries 0 and 1 of PLCAddress.modbusRegister; every other type
                // gets entries 3 and 4.
                plc_dataType_control.Items.Add(PLCAddress.modbusRegister[0]);
                plc_dataType_control.Items.Add(PLCAddress.modbusRegister[1]);
            }
            else if ("bit".Equals(t0.Tag) || t0.Tag == null)
            {
                plc_dataType_control.Items.Clear();
                t0.Tag = c1.Text;
                plc_dataType_control.Items.Add(PLCAddress.modbusRegister[3]);
                plc_dataType_control.Items.Add(PLCAddress.modbusRegister[4]);
            }
            // Recomputes even when the area list was kept, since the byte size changes with the
            // type.
            calculateAddress(listItem);
        }

        /// <summary>
        /// 计算plc地址,和modbus地址
        /// </summary>
        /// <param name="item"></param>
        protected override void calculateAddress(EXListViewItem item)
        {
            EXControlListViewSubItem plc_dataTypeControl = item.SubItems[plc_dataType_index] as EXControlListViewSubItem;
            EXControlListViewSubItem plc_lenControl = item.SubItems[plc_addr_len_index] as EXControlListViewSubItem;
            EXControlListViewSubItem plc_rangeControl = item.SubItems[plc_addr_range_index] as EXControlListViewSubItem;
            EXControlListViewSubItem modbus_areaControl = item.SubItems[modbus_area_index] as EXControlListViewSubItem;
            EXControlListViewSubItem modbus_offsetControl = item.SubItems[modbus_addr_offset_index] as EXControlListViewSubItem;
            EXControlListViewSubItem modbus_rangeControl = item.SubItems[modbus_addr_range_index] as EXControlListViewSubItem;

            ComboBox c1 = plc_dataTypeControl.MyControl as ComboBox;
            // Without a data type both computed cells are blanked and nothing else is checked.
            if (c1.Text.Equals(""))
            {
                modbus_rangeControl.Text = plc_rangeControl.Text = "";
                return;
            }
            TextBox t2 = plc_lenControl.MyControl as TextBox;
            // dataLen starts as the byte size of one element; a type outside the list keeps 1.
            int dataLen = 1;
            //modbus数据类型
            if (c1.Text == "bit" || c1.Text == "byte")
            {
                dataLen = 1;
            }
            else  if (c1.Text == "int16")
            {
                dataLen = 2;
            }
            else if(c1.Text == "int32")
            {
                dataLen = 4;
            }
            else if (c1.Text == "int64")
            {
                dataLen = 8;
            }
            else if (c1.Text == "float")
            {
                dataLen = 4;
            }
            else if (c1.Text == "double")
            {
                dataLen = 8;
            }
            else if (c1.Text == "string")
            {
                dataLen = 1;
            }
            // The length box holds only what textBox_KeyPress lets through, but pasted text that
            // is not an integer counts as missing too.
            int len;
            if (t2.Text.Equals("") || !int.TryParse(t2.Text, out len))
            {
                modbus_rangeControl.Text = plc_rangeControl.Text = "";
                return;
            }
            // Total bytes: int32 with length 3 gives 4 * 3 = 12, shown in the byte column.
            dataLen = dataLen * len;
            // The byte column is filled before the Modbus checks, so it stays filled while the
            // offset or area is still missing.
            plc_rangeControl.Text = dataLen.ToString();



            // t2 is reused for the Modbus offset box; its text length also decides the address
            // width below.
            t2 = modbus_offsetControl.MyControl as TextBox;
            int modbusOffset;
            if (t2.Text.Equals("") || !int.TryParse(t2.Text, out modbusOffset))
            {
                modbus_rangeControl.Text = "";
                return;
            }
            String modbusAddrType = c1.Text;

            //modbus地址

            c1 = modbus_areaControl.MyControl as ComboBox;
            if (c1.Text.Equals(""))
            {
                modbus_rangeControl.Text = "";
                return;
            }
            // Index of the chosen area in PLCAddress's register list. It becomes the leading area
            // digit and also picks the bit or register formula below.
            int modbusRegisterType = PLCAddress.modbusRegisterNameToIndex(c1.Text);
            // The plain index is kept because modbusRegisterType is scaled next.
            int modbusRegisterIndex = modbusRegisterType;
            int rp = 5;
            // The area number becomes the leading digit of a displayed address. Offsets of up to 4
            // digits use a 5-digit form; for example, area 4 with offset 12 becomes 40012. Longer
            // offsets push the area digit to the next power of 10 and widen the padding to match.
            if (t2.Text.Length < 5)
            {
                modbusRegisterType *= 10000;
            }
            else
            {
                // A 5-digit offset 12345 in area 4 gives 4 * 100000 + 12345 = 412345 with 6-digit
                // padding. Leading zeros in the text count toward the length.
                modbusRegisterType *= (int)Math.Pow(10, t2.Text.Length);
                rp = t2.Text.Length + 1;
            }

            // Builds a format such as {0:D5}~{1:D5}, so area 0 with offset 12 shows as 00012
            // rather than 12.
            String fmt = "{0:D" + rp + "}~{1:D" + rp + "}";
            if (modbusRegisterIndex == 0 || modbusRegisterIndex == 1)
            {//bit
                // Bit areas get one address per counted unit: bit with length 8 at offset 12 in
                // area 0 gives 00012~00019.
                modbus_rangeControl.Text = String.Format(fmt, modbusRegisterType + modbusOffset, 
                    modbusRegisterType + modbusOffset + dataLen -1);
            }
            else
            {
                // Register areas hold two bytes per address, and odd byte counts round up. 12
                // bytes at 40012 end at 40012 + 6 - 1 = 40017, and 3 bytes take 2 registers.
                modbus_rangeControl.Text = String.Format(fmt, modbusRegisterType + modbusOffset,
                    modbusRegisterType + modbusOffset + (dataLen / 2) + (dataLen % 2 == 0 ? 0 : 1) - 1);
            }
        }



        /// <summary>
        /// 导出配置
        /// </summary>
        /// <returns></returns>
        public override JArray getConfig()
        {
            JArray jsonArray = new JArray();
            String text = jsonArray.ToString();

            // One JSON object per row, in row order, with keys registerName, dataType, length,
            // modbusAddress, modbusRegisterType and modbusEndAddress.
            for (int i = 0; i < Items.Count; i++)
            {
                EXListViewItem item = Items[i] as EXListViewItem;
                EXControlListViewSubItem plc_area = item.SubItems[plc_area_index] as EXControlListViewSubItem;
                EXControlListViewSubItem plc_dataType = item.SubItems[plc_dataType_index] as EXControlListViewSubItem;
                EXControlListViewSubItem plc_addr_len = item.SubItems[plc_addr_len_index] as EXControlListViewSubItem;
                EXControlListViewSubItem plc_addr_range = item.SubItems[plc_addr_range_index] as EXControlListViewSubItem;
                EXControlListViewSubItem modbus_area = item.SubItems[modbus_area_index] as EXControlListViewSubItem;
                EXControlListViewSubItem modbus_addr_offset = item.SubItems[modbus_addr_offset_index] as EXControlListViewSubItem;
                EXControlListViewSubItem modbus_addr_range = item.SubItems[modbus_addr_range_index] as EXControlListViewSubItem;

                JObject jsonObj = new JObject();
                TextBox registerName = plc_area.MyControl as TextBox;
                jsonObj["registerName"] = registerName.Text;
                ComboBox dataType = plc_dataType.MyControl as ComboBox;
                jsonObj["dataType"] = dataType.Text;
                TextBox addrLen = plc_addr_len.MyControl as TextBox;
                int len = 0;
                // An empty or non-integer length is stored as an empty string and leaves len at 0,
                // which later blanks modbusEndAddress.
                try
                {
                    len = Convert.ToInt32(addrLen.Text);
                    jsonObj["length"] = len;
                }
                catch (Exception)
                {
                    jsonObj["length"] = "";
                }
                TextBox modbusAddrOffset = modbus_addr_offset.MyControl as TextBox;
                int offset = 0;
                // An unparsable offset is stored as an empty string, but offset stays 0 for the
                // end-address calculation.
                try
                {
                    offset = Convert.ToInt32(modbusAddrOffset.Text);
                    jsonObj["modbusAddress"] = offset;
                }
                catch (Exception)
                {
                    jsonObj["modbusAddress"] = "";
                }

                String plcDataTypeVal = dataType.Text;
                dataType = modbus_area.MyControl as ComboBox;
                // The area is stored as its index in PLCAddress's list, not as its name; setConfig
                // maps it back to a name.
                int modbusRegisterType = PLCAddress.modbusRegisterNameToIndex(dataType.Text);
                jsonObj["modbusRegisterType"] = modbusRegisterType;

                jsonObj["modbusEndAddress"] = "";
                // Same per-type byte sizes as calculateAddress, except that an empty or unknown
                // type gives 0, so no end address is written.
                int dataLen = 1;
                //modbus数据类型
                if (plcDataTypeVal == "bit" || plcDataTypeVal == "byte")
                {
                    dataLen = 1;
                }
                else if (plcDataTypeVal == "int16")
                {
                    dataLen = 2;
                }
                else if (plcDataTypeVal == "int32")
                {
                    dataLen = 4;
                }
                else if (plcDataTypeVal == "int64")
                {
                    dataLen = 8;
                }
                else if (plcDataTypeVal == "float")
                {
                    dataLen = 4;
                }
                else if (plcDataTypeVal == "double")
                {
                    dataLen = 8;
                }
                else if (plcDataTypeVal == "string")
                {
                    dataLen = 1;
                }
                else
                {
                    dataLen = 0;
                }
                dataLen = dataLen * len;
                // An empty tag name also blanks the end address, whatever the length.
                if (dataLen == 0 || registerName.Text.Equals(""))
                {
                    jsonObj["modbusEndAddress"] = "";
                }
                else
                {
                    // modbusEndAddress is a plain offset without the area digit used in the
                    // displayed range: int32, length 3, offset 12 in a register area gives 12 + 6
                    // - 1 = 17.
                    int modbusAddrType = PLCAddress.modbusRegisterNameToIndex(dataType.Text);
                    if (modbusAddrType == 0 || modbusAddrType == 1)
                    {//bit
                        jsonObj["modbusEndAddress"] = offset + dataLen -1;
                    }
                    else
                    {
                        jsonObj["modbusEndAddress"] = offset + (dataLen / 2) + (dataLen % 2 == 0 ? 0 : 1) - 1;
                    }
                }
                jsonArray.Add(jsonObj);
            }
            return jsonArray;
        }

        /// <summary>
        /// 导入配置
        /// </summary>
        /// <param name="json"></param>
        public override void setConfig(JArray json)
        {
            // Existing rows are dropped. Each JSON object gets a fresh row from addRaw, which
            // appends it, so Items[j] is that row.
            Items.Clear();
            for (int j = 0; j < json.Count; j++)
            {
                addRaw(); // 添加一个新的行
                EXListViewItem item = Items[j] as EXListViewItem;
                EXControlListViewSubItem plc_area = item.SubItems[plc_area_index] as EXControlListViewSubItem;
                EXControlListViewSubItem plc_dataType = item.SubItems[plc_dataType_index] as EXControlListViewSubItem;
                EXControlListViewSubItem plc_addr_len = item.SubItems[plc_addr_len_index] as EXControlListViewSubItem;
                EXControlListViewSubItem plc_addr_range = item.SubItems[plc_addr_range_index] as EXControlListViewSubItem;
                EXControlListViewSubItem modbus_area = item.SubItems[modbus_area_index] as EXControlListViewSubItem;
                EXControlListViewSubItem modbus_addr_offset = item.SubItems[modbus_addr_offset_index] as EXControlListViewSubItem;
                EXControlListViewSubItem modbus_addr_range = item.SubItems[modbus_addr_range_index] as EXControlListViewSubItem;

                JObject jsonObj = (JObject)json[j];

                TextBox registerName = plc_area.MyControl as TextBox;
                // If the conversion throws, the tag is left empty.
                try
                {
                    registerName.Text = Convert.ToString(jsonObj["registerName"]);
                }
                catch (Exception)
                {
                    registerName.Text = "";
                }
                ComboBox dataType = plc_dataType.MyControl as ComboBox;
                String val = (String)jsonObj["dataType"];
                // Selecting the data type first raises DataTypeSelectedIndexChanged, which fills
                // the Modbus area list the lookup below searches. A type name missing from
                // plcDataType gives index -1 and no selection.
                dataType.SelectedIndex = dataType.Items.IndexOf((String)jsonObj["dataType"]);

                TextBox addrLen = plc_addr_len.MyControl as TextBox;
                try
                {
                    // A length or offset that fails to convert is left empty.
                    addrLen.Text = Convert.ToString(jsonObj["length"]);
                }
                catch (Exception)
                {
                    addrLen.Text = "";
                }
                TextBox modbusAddrOffset = modbus_addr_offset.MyControl as TextBox;
                try
                {
                    modbusAddrOffset.Text = Convert.ToString(jsonObj["modbusAddress"]);
                }
                catch (Exception)
                {
                    modbusAddrOffset.Text = "";
                }

                dataType = modbus_area.MyControl as ComboBox;
                // The stored index is turned back into a name and looked up in the area list just
                // filled; a name that list lacks gives -1 and no area selection.
                int modbusRegisterType = Convert.ToInt32(jsonObj["modbusRegisterType"]);
                dataType.SelectedIndex = dataType.Items.IndexOf(PLCAddress.getModbusRegisterName(modbusRegisterType));
            }
        }

        public  void saveCsv(string filename)
        {
            // Overwrites the file as UTF-8, and Encoding.UTF8 writes a byte order mark. Only the
            // five editable values are saved, in the header's order; the byte count and ranges are
            // derived values and are left out.
            using (StreamWriter writer = new StreamWriter(filename, false, System.Text.Encoding.UTF8))
            {
                // 写入标题行
                writer.WriteLine("标签,数据类型,长度,Modbus寄存器,Modbus地址");

                // 写入每行数据
                for (var i = 0; i < Items.Count; i++)
                {
                    EXListViewItem item = Items[i] as EXListViewItem;
                    EXControlListViewSubItem plc_area = item.SubItems[plc_area_index] as EXControlListViewSubItem;
                    EXControlListViewSubItem plc_dataType = item.SubItems[plc_dataType_index] as EXControlListViewSubItem;
                    EXControlListViewSubItem plc_addr_len = item.SubItems[plc_addr_len_index] as EXControlListViewSubItem;
                    EXControlListViewSubItem plc_addr_range = item.SubItems[plc_addr_range_index] as EXControlListViewSubItem;
                    EXControlListViewSubItem modbus_area = item.SubItems[modbus_area_index] as EXControlListViewSubItem;
                    EXControlListViewSubItem modbus_addr_offset = item.SubItems[modbus_addr_offset_index] as EXControlListViewSubItem;
                    EXControlListViewSubItem modbus_addr_range = item.SubItems[modbus_addr_range_index] as EXControlListViewSubItem;

                    System.Text.StringBuilder line = new System.Text.StringBuilder();
                    TextBox registerName = plc_area.MyControl as TextBox;
                    // Each field goes through EscapeCsvField, so a comma in a tag name does not
                    // shift the columns ParseCsvLine later splits.
                    line.Append(EscapeCsvField(registerName.Text));
                    line.Append(",");
                    ComboBox dataType = plc_dataType.MyControl as ComboBox;
                    line.Append(EscapeCsvField(dataType.Text));
                    line.Append(",");
                    TextBox addrLen = plc_addr_len.MyControl as TextBox;
                    line.Append(EscapeCsvField(addrLen.Text));
                    line.Append(",");
                    // The Modbus area is written by name, while getConfig writes its index.
                    dataType = modbus_area.MyControl as ComboBox;
                    line.Append(EscapeCsvField(dataType.Text));
                    line.Append(",");
                    TextBox modbusAddrOffset = modbus_addr_offset.MyControl as TextBox;
                    line.Append(EscapeCsvField(modbusAddrOffset.Text));

                    writer.WriteLine(line.ToString());
                }
            }
            Console.WriteLine("CSV 文件已生成：" + filename);
        }
        public  void loadCsv(string filename)
        {
            // 打开并读取CSV文件
            using (StreamReader reader = new StreamReader(filename, System.Text.Encoding.UTF8))
            {
                // 跳过标题行
                reader.ReadLine();
                // The first line is taken as the header whatever it holds. Rows are cleared only
                // after the file has opened, so a failure to open keeps the current rows.
                Items.Clear();
                // 读取并显示每行数据
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] values = ParseCsvLine(line);  // 这个方法将处理被引号包围的字段
                    // A row is added for every line, including short ones, which then stay blank.
                    addRaw(); // 添加一个新的行
                    // addRaw appends, so the new row is the last item.
                    EXListViewItem item = Items[Items.Count - 1] as EXListViewItem;
                    EXControlListViewSubItem plc_area = item.SubItems[plc_area_index] as EXControlListViewSubItem;
                    EXControlListViewSubItem plc_dataType = item.SubItems[plc_dataType_index] as EXControlListViewSubItem;
                    EXControlListViewSubItem plc_addr_len = item.SubItems[plc_addr_len_index] as EXControlListViewSubItem;
                    EXControlListViewSubItem plc_addr_range = item.SubItems[plc_addr_range_index] as EXControlListViewSubItem;
                    EXControlListViewSubItem modbus_area = item.SubItems[modbus_area_index] as EXControlListViewSubItem;
                    EXControlListViewSubItem modbus_addr_offset = item.SubItems[modbus_addr_offset_index] as EXControlListViewSubItem;
                    EXControlListViewSubItem modbus_addr_range = item.SubItems[modbus_addr_range_index] as EXControlListViewSubItem;

                    // Fields past the fifth are ignored.
                    if (values != null && values.Length >= 5) // 确保至少有足够的字段解析
                    {
                        TextBox registerName = plc_area.MyControl as TextBox;
                        registerName.Text = values[0];
                        ComboBox dataType = plc_dataType.MyControl as ComboBox;
                        // The data type is set before the Modbus area. Setting a drop-down list's
                        // text selects the matching item, and that selection's handler fills the
                        // area list that values[3] is then matched against.
                        dataType.Text = values[1];
                        TextBox addrLen = plc_addr_len.MyControl as TextBox;
                        addrLen.Text = values[2];
                        dataType = modbus_area.MyControl as ComboBox;
                        dataType.Text = values[3];
                        TextBox modbusAddrOffset = modbus_addr_offset.MyControl as TextBox;
                        modbusAddrOffset.Text = values[4];
                    }
                }
            }
        }
        // 用于 CSV 字段中特殊字符的转义
        private string EscapeCsvField(string value)
        {
            // A field with a comma, newline or quote is wrapped in quotes with inner quotes
            // doubled, so the tag a"b is written as "a""b". Any other field passes through
            // unchanged.
            if (value.Contains(",") || value.Contains("\n") || value.Contains("\""))
            {
                return "\"" + value.Replace("\"", "\"\"") + "\"";
            }
            return value;
        }

        /// <summary>
        /// Splits one line on commas outside quotes. Each quote character flips the quoted state
        /// and is itself dropped, so "a,b",int16 gives the two fields a,b and int16.
        /// </summary>
        private string[] ParseCsvLine(string line)
        {
            List<string> values = new List<string>();
            bool inQuotes = false;
            var val = new System.Text.StringBuilder();

            foreach (char c in line)
            {
                if (c == '\"') inQuotes = !inQuotes;
                else if (c == ',' && !inQuotes)
                {
                    values.Add(val.ToString());
                    val.Clear();
                }
                else
                {
                    val.Append(c);
                }
            }
            // The last field is always added, so an empty line gives one empty field and a
            // trailing comma gives an empty last field.
            values.Add(val.ToString());

            return values.ToArray();
        }
    }
}
