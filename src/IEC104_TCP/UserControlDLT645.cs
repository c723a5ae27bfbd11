/*
 * A WinForms control for picking a protocol version, a meter address and which items of a built-in
 * data table to collect, each with a user-typed tag name. Choosing a version in the combo box
 * points currentDlt at one of two tables and rebuilds the list view with one row per table entry.
 * getConfig saves the rows to JSON, setConfig restores them, and getDataPointProperty turns
 * checked, named rows into data points. All three read a row by its position and index currentDlt
 * by that same position, so the list view must have been built from currentDlt before any of them
 * runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IxsaNor.CustomView;
using Newtonsoft.Json.Linq;

namespace IxsaNor.IEC104_TCP
{
    public partial class UserControlDLT645 : UserControl
    {
        public String deviceName;
        /// <summary>
        /// One entry of a data table. dataIdentifier is the code text that goes into the saved
        /// config and the data point address, dataName is the text shown in the read-only column,
        /// and dataFormat is copied into the saved config as dataType. In every table entry select
        /// is false and index is 1; the row position is what is saved as the index.
        /// </summary>
        public struct DLT645
        {
            public bool select;
            public int index;
            public String dataName;
            public String dataFormat;
            public String dataIdentifier;
        }
        /// <summary>
        /// Table used when the first combo item is selected; identifiers are eight hex digits. The
        /// list order fixes each row's position, and that position is saved as "index" by getConfig
        /// and looked up by setConfig, so reordering or inserting entries changes the meaning of
        /// configs that were already saved.
        /// </summary>
        List<DLT645> dlt2007 = new List<DLT645>()
        {
            new DLT645(){select=false,index=1 ,dataName="正向有功费率4电能" ,dataIdentifier="00010400",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="正向有功费率3电能" ,dataIdentifier="00010300",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="正向有功费率2电能" ,dataIdentifier="00010200",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="正向有功费率1电能" ,dataIdentifier="00010100",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="组合有功费率4电能" ,dataIdentifier="00000400",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="组合有功费率3电能" ,dataIdentifier="00000300",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="组合有功费率2电能" ,dataIdentifier="00000200",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="组合有功费率1电能" ,dataIdentifier="00000100",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="组合无功2总电能" ,dataIdentifier="00040000",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="组合无功1总电能" ,dataIdentifier="00030000",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="A相正向有功电能" ,dataIdentifier="00150000",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="B相正向有功电能" ,dataIdentifier="00290000",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="C相正向有功电能" ,dataIdentifier="003D0000",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="电表无功常数"    ,dataIdentifier="0400040A",dataFormat="XXXXXX" } ,
            new DLT645(){select=false,index=1 ,dataName="电表有功常数"    ,dataIdentifier="04000409",dataFormat="XXXXXX" } ,
            new DLT645(){select=false,index=1 ,dataName="组合有功总电能"  ,dataIdentifier="00000000",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="反向有功总电能"  ,dataIdentifier="00020000",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="第一象限无功总电能 " ,dataIdentifier="00050000",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="第二象限无功总电能" ,dataIdentifier="00060000",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="第三象限无功总电能" ,dataIdentifier="00070000",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="第四象限无功总电能" ,dataIdentifier="00080000",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="正向有功总电能" ,dataIdentifier="00010000",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="瞬时总视在功率" ,dataIdentifier="02050000",dataFormat="XX.XXXX" } ,
            new DLT645(){select=false,index=1 ,dataName="瞬时A相视在功率" ,dataIdentifier="02050100",dataFormat="XX.XXXX" } ,
            new DLT645(){select=false,index=1 ,dataName="瞬时B相视在功率" ,dataIdentifier="02050200",dataFormat="XX.XXXX" } ,
            new DLT645(){select=false,index=1 ,dataName="瞬时C相视在功率" ,dataIdentifier="02050300",dataFormat="XX.XXXX" } ,
            new DLT645(){select=false,index=1 ,dataName="瞬时总无功功率" ,dataIdentifier="02040000",dataFormat="XX.XXXX" } ,
            new DLT645(){select=false,index=1 ,dataName="瞬时A相无功功率" ,dataIdentifier="02040100",dataFormat="XX.XXXX" } ,
            new DLT645(){select=false,index=1 ,dataName="瞬时B相无功功率" ,dataIdentifier="02040200",dataFormat="XX.XXXX" } ,
            new DLT645(){select=false,index=1 ,dataName="瞬时C相无功功率" ,dataIdentifier="02040300",dataFormat="XX.XXXX" } ,
            new DLT645(){select=false,index=1 ,dataName="瞬时总有功功率" ,dataIdentifier="02030000",dataFormat="XX.XXXX" } ,
            new DLT645(){select=false,index=1 ,dataName="瞬时A相有功功率" ,dataIdentifier="02030100",dataFormat="XX.XXXX" } ,
            new DLT645(){select=false,index=1 ,dataName="瞬时B相有功功率" ,dataIdentifier="02030200",dataFormat="XX.XXXX" } ,
            new DLT645(){select=false,index=1 ,dataName="瞬时C相有功功率" ,dataIdentifier="02030300",dataFormat="XX.XXXX" } ,
            new DLT645(){select=false,index=1 ,dataName="总功率因数" ,dataIdentifier="02060000",dataFormat="X.XXX" } ,
            new DLT645(){select=false,index=1 ,dataName="A相功率因数" ,dataIdentifier="02060100",dataFormat="X.XXX" } ,
            new DLT645(){select=false,index=1 ,dataName="B相功率因数" ,dataIdentifier="02060200",dataFormat="X.XXX" } ,
            new DLT645(){select=false,index=1 ,dataName="C相功率因数" ,dataIdentifier="02060300",dataFormat="X.XXX" } ,
            new DLT645(){select=false,index=1 ,dataName="A相电流" ,dataIdentifier="02020100",dataFormat="XXX.XXX" } ,
            new DLT645(){select=false,index=1 ,dataName="B相电流" ,dataIdentifier="02020200",dataFormat="XXX.XXX" } ,
            new DLT645(){select=false,index=1 ,dataName="C相电流" ,dataIdentifier="02020300",dataFormat="XXX.XXX" } ,
            new DLT645(){select=false,index=1 ,dataName="A相电压" ,dataIdentifier="02010100",dataFormat="XXX.X" } ,
            new DLT645(){select=false,index=1 ,dataName="B相电压" ,dataIdentifier="02010200",dataFormat="XXX.X" } ,
            new DLT645(){select=false,index=1 ,dataName="C相电压" ,dataIdentifier="02010300",dataFormat="XXX.X" }
        };

        /// <summary>
        /// Table used for the second combo item; identifiers are four hex digits. The same ordering
        /// rule as the other table applies: a saved "index" refers to a position in this list.
        /// </summary>
        List<DLT645> dlt1997 = new List<DLT645>()
        {
            new DLT645(){select=false,index=1 ,dataName="正向有功费率4电能" ,dataIdentifier="9014",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="正向有功费率3电能" ,dataIdentifier="9013",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="正向有功费率2电能" ,dataIdentifier="9012",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="正向有功费率1电能" ,dataIdentifier="9011",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="电表常数(无功)" ,dataIdentifier="C031",dataFormat="NNNNNN" } ,
            new DLT645(){select=false,index=1 ,dataName="电表常数(有功)" ,dataIdentifier="C030",dataFormat="NNNNNN" } ,
            new DLT645(){select=false,index=1 ,dataName="反向有功总电能" ,dataIdentifier="9020",dataFormat="XXXXXX.XX " } ,
            new DLT645(){select=false,index=1 ,dataName="第一象限无功总电能 " ,dataIdentifier="9130",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="第二象限无功总电能" ,dataIdentifier="9150",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="第三象限无功总电能" ,dataIdentifier="9160",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="第四象限无功总电能" ,dataIdentifier="9140",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="正向有功总电能" ,dataIdentifier="9010",dataFormat="XXXXXX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="瞬时总无功功率" ,dataIdentifier="B640",dataFormat="XX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="瞬时A相无功功率" ,dataIdentifier="B641",dataFormat="XX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="瞬时B相无功功率" ,dataIdentifier="B642",dataFormat="XX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="瞬时C相无功功率" ,dataIdentifier="B643",dataFormat="XX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="瞬时总有功功率" ,dataIdentifier="B630",dataFormat="XX.XXXX" } ,
            new DLT645(){select=false,index=1 ,dataName="瞬时A相有功功率" ,dataIdentifier="B631",dataFormat="XX.XXXX" } ,
            new DLT645(){select=false,index=1 ,dataName="瞬时B相有功功率" ,dataIdentifier="B632",dataFormat="XX.XXXX" } ,
            new DLT645(){select=false,index=1 ,dataName="瞬时C相有功功率" ,dataIdentifier="B633",dataFormat="XX.XXXX" } ,
            new DLT645(){select=false,index=1 ,dataName="总功率因数" ,dataIdentifier="B650",dataFormat="X.XXX" } ,
            new DLT645(){select=false,index=1 ,dataName="A相功率因数" ,dataIdentifier="B651",dataFormat="X.XXX" } ,
            new DLT645(){select=false,index=1 ,dataName="B相功率因数" ,dataIdentifier="B652",dataFormat="X.XXX" } ,
            new DLT645(){select=false,index=1 ,dataName="C相功率因数" ,dataIdentifier="B653",dataFormat="X.XXX" } ,
            new DLT645(){select=false,index=1 ,dataName="A相电流" ,dataIdentifier="B621",dataFormat="XX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="B相电流" ,dataIdentifier="B622",dataFormat="XX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="C相电流" ,dataIdentifier="B623",dataFormat="XX.XX" } ,
            new DLT645(){select=false,index=1 ,dataName="A相电压" ,dataIdentifier="B611",dataFormat="XXX" } ,
            new DLT645(){select=false,index=1 ,dataName="B相电压" ,dataIdentifier="B612",dataFormat="XXX" } ,
            new DLT645(){select=false,index=1 ,dataName="C相电压" ,dataIdentifier="B613",dataFormat="XXX" }
        };

        /// <summary>
        /// The table the list view rows were built from. It is assigned only in
        /// ComboBoxlVersionSelectedIndexChanged, and every method that reads rows by position
        /// indexes this list in parallel.
        /// </summary>
        List<DLT645> currentDlt;
        public UserControlDLT645()
        {
            InitializeComponent();
            // Changing SelectedIndex from its initial -1 raises SelectedIndexChanged, which sets
            // currentDlt and builds the rows. Without this step currentDlt stays null and the list
            // is empty, so getConfig and getDataPointProperty would have nothing to read.
            comboBoxlVersion.SelectedIndex = 0;
        }

        void UserControl1Load(object sender, EventArgs e)
        {
        }

        void ComboBoxlVersionSelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is the first combo item and picks dlt2007; any other index picks dlt1997.
            // The rebuild passes selectAll as true, so after a version switch every row checkbox
            // and the header checkbox start checked.
            if (comboBoxlVersion.SelectedIndex == 0) {
                currentDlt = dlt2007;
            } else {
                currentDlt = dlt1997;
            }
            updateDltListView(currentDlt, true);
        }

        /// <summary>
        /// Rebuilds all rows from the given table. Each row holds the sequence text, then a
        /// checkbox at SubItems[1], an editable name box at SubItems[2] and a read-only data-name
        /// box at SubItems[3]. The other methods find their controls through exactly these
        /// positions.
        /// </summary>
        private void updateDltListView(List<DLT645> dlt, bool selectAll = false)
        {
            exListViewDLT.SortEnable = false;
            ImageList imgList = new ImageList();
            // A one-pixel-wide image list with 28-pixel-tall images sets the row height of a
            // details-view ListView, which makes rows tall enough to hold the embedded checkbox
            // and text boxes.
            imgList.ImageSize = new Size(1, 28);
            this.exListViewDLT.SmallImageList = imgList;

            exListViewDLT.Sorting = SortOrder.None;
            exListViewDLT.View = System.Windows.Forms.View.Details;
            // Setting the header checkbox raises CheckedChanged only when its value changes. That
            // handler walks the rows still present at this point, because the Clear below has not
            // yet run.
            checkBoxSelectAll.Checked = selectAll;
            exListViewDLT.Items.Clear();

            for (int i = 0; i < dlt.Count; i++)
            {
                exListViewDLT.BeginUpdate();
                // The first column shows the zero-based position, which is also the index
                // getConfig writes for the row.
                EXListViewItem item = new EXListViewItem(i.ToString());
                item.Checked = true;
                //select
                EXControlListViewSubItem selectSubItem = new EXControlListViewSubItem();
                CheckBox selectCheckBox = new CheckBox();
                selectCheckBox.Checked = selectAll;
                selectCheckBox.TabStop = false;
                exListViewDLT.AddControlToSubItem(selectCheckBox, selectSubItem);

                //name
                EXControlListViewSubItem nameSubItem = new EXControlListViewSubItem();
                // The name box starts empty, and getDataPointProperty ignores rows whose name is
                // still empty.
                TextBox nameTextbox = new TextBox();
                exListViewDLT.AddControlToSubItem(nameTextbox, nameSubItem);
                


                //dataName
                EXControlListViewSubItem dataNameSubItem = new EXControlListViewSubItem();
                TextBox dataNameTextbox = new TextBox();
                // Read-only and borderless so the data name looks like plain cell text and is
                // never part of the saved name.
                dataNameTextbox.ReadOnly = true;
                dataNameTextbox.BorderStyle = BorderStyle.None;
                dataNameTextbox.TabStop = false;
                dataNameTextbox.Text = dlt[i].dataName;
                exListViewDLT.AddControlToSubItem(dataNameTextbox, dataNameSubItem);

                DLT645 dlt645 = dlt[i];
                
                item.SubItems.Add(selectSubItem);
                item.SubItems.Add(nameSubItem);
                item.SubItems.Add(dataNameSubItem);
                exListViewDLT.Items.Add(item);
                exListViewDLT.EndUpdate();
            }
        }

        void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets digits and control characters such as backspace through. Setting Handled drops
            // any other key before it reaches the text box.
            if (!Char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
            {
                e.Handled = true; //输入键值设为无效
            }
        }

        void CheckBoxSelectAllCheckedChanged(object sender, EventArgs e)
        {
            // Pushes the header checkbox state onto every row. setConfig detaches this handler
            // while it restores the header so that the per-row states are left alone.
            updateListViewCheckState(checkBoxSelectAll.Checked );
        }

        /// <summary>
        /// Assumes every row came from updateDltListView. If SubItems[1] held no CheckBox, the as
        /// casts would give null and the assignment would throw a NullReferenceException.
        /// </summary>
        private void updateListViewCheckState(bool Checked)
        {
            exListViewDLT.BeginUpdate();
            //更新显示
            for (int i = 0; i < this.exListViewDLT.Items.Count; i++) {
                EXListViewItem listViewItem = this.exListViewDLT.Items[i] as EXListViewItem;
                EXControlListViewSubItem SelectSubItem = listViewItem.SubItems[1] as EXControlListViewSubItem;
                CheckBox selectCheckBox = SelectSubItem.MyControl as CheckBox;
                    selectCheckBox.Checked = Checked;//点击选中
            }
            exListViewDLT.EndUpdate();
        }

        void ExListViewDLTSelectedIndexChanged(object sender, EventArgs e)
        {
        }
        void ExListViewDLTColumnClick(object sender, ColumnClickEventArgs e)
        {
        }

        /// <summary>
        /// Builds {"protocolVersion", "slaveAddress", "selectAll", "datas"}. protocolVersion is the
        /// combo index plus one, so the first item saves 1 and the second saves 2. Each datas
        /// element pairs the row's checkbox and name with the table entry at the same position. For
        /// example, row 0 under the first table saves index 0 and addr "00010400".
        /// </summary>
        public JObject getConfig()
        {
            int maxCount = this.exListViewDLT.Items.Count;
            JArray datas = new JArray();
            for (int i = 0; i < maxCount; i++) {
                EXListViewItem listViewItem = this.exListViewDLT.Items[i] as EXListViewItem;
                EXControlListViewSubItem selectSubItem = listViewItem.SubItems[1] as EXControlListViewSubItem;
                EXControlListViewSubItem nameSubItem = listViewItem.SubItems[2] as EXControlListViewSubItem;
                TextBox nameTextbox = nameSubItem.MyControl as TextBox;
                CheckBox selectCheckbox = selectSubItem.MyControl as CheckBox;

                JObject data = new JObject();
                data.Add("select", selectCheckbox.Checked);
                data.Add("index", i);
                // Indexing currentDlt by the row position relies on the rows having been built
                // from currentDlt, so the row count matches the table length.
                data.Add("addr", currentDlt[i].dataIdentifier);
                data.Add("name", nameTextbox.Text);
                data.Add("dataName", currentDlt[i].dataName);
                data.Add("dataType", currentDlt[i].dataFormat);

                datas.Add(data);
            }

            JObject json = new JObject() {
                { "protocolVersion", comboBoxlVersion.SelectedIndex+1 },
                { "slaveAddress", textBoxAddress.Text },
                { "selectAll", checkBoxSelectAll.Checked }
                 ,
                { "datas", datas }
            };
            return json;
        }

        /// <summary>
        /// Restores state in a fixed order. The version goes first because changing it rebuilds
        /// every row with all boxes checked, and the saved per-row values must be written over that
        /// fresh list. Then come the address, the header flag and finally each row.
        /// </summary>
        public void setConfig(JObject json)
        {
            JObject result = new JObject();
                       
            // Reverses getConfig's plus one: 1 becomes index 0 and 2 becomes index 1. A value
            // outside 1..2 gives an index the combo box rejects with ArgumentOutOfRangeException.
            // If the index equals the current selection, no SelectedIndexChanged fires and the
            // existing rows, with any names already typed, are kept.
            int dltIndex = (int)json["protocolVersion"] - 1;
            comboBoxlVersion.SelectedIndex = dltIndex;
            textBoxAddress.Text = (string)json["slaveAddress"];
            // The handler is detached so that restoring the header flag does not copy its value
            // onto every row; each row takes its own value from datas below.
            this.checkBoxSelectAll.CheckedChanged -= CheckBoxSelectAllCheckedChanged;
            this.checkBoxSelectAll.Checked = (bool)json["selectAll"];
            this.checkBoxSelectAll.CheckedChanged += CheckBoxSelectAllCheckedChanged;

            // Entries are matched to rows by their saved "index", not by their order in the array,
            // so an array in any order restores the same rows.
            JArray datas = (JArray)json["datas"];

            for (int i = 0; i < datas.Count; i++) {
                JObject data = (JObject)datas[i];
                int index = (int)data["index"];

                // Saved indexes at or beyond the row count are skipped. For example, a config
                // saved with more rows than the current table has leaves its extra entries
                // unapplied.
                if (index < this.exListViewDLT.Items.Count) {
                    EXListViewItem listViewItem = this.exListViewDLT.Items[index] as EXListViewItem;
                    EXControlListViewSubItem selectSubItem = listViewItem.SubItems[1] as EXControlListViewSubItem;
                    EXControlListViewSubItem nameSubItem = listViewItem.SubItems[2] as EXControlListViewSubItem;
                    TextBox nameTextbox = nameSubItem.MyControl as TextBox;
                    CheckBox selectCheckbox = selectSubItem.MyControl as CheckBox;

                    bool select = (bool)data["select"];
                    selectCheckbox.Checked = (select);
                    DLT645 dlt645 = currentDlt[index];
                    // For a string value, ToString on the token gives the stored text without
                    // quotes.
                    nameTextbox.Text = data["name"].ToString();
                }
            }
        }

        /// <summary>
        /// Appends one data point to p.dataPoints for each row that is both checked and has a
        /// non-empty name. A checked row with an empty name, or a named row that is unchecked, adds
        /// nothing.
        /// </summary>
        public void getDataPointProperty(DeviceProperty p)
        {
            int maxCount = this.exListViewDLT.Items.Count;
            for (int i = 0; i < maxCount; i++) {
                EXListViewItem listViewItem = this.exListViewDLT.Items[i] as EXListViewItem;
                EXControlListViewSubItem selectSubItem = listViewItem.SubItems[1] as EXControlListViewSubItem;
                EXControlListViewSubItem nameSubItem = listViewItem.SubItems[2] as EXControlListViewSubItem;
                TextBox nameTextbox = nameSubItem.MyControl as TextBox;
                CheckBox selectCheckbox = selectSubItem.MyControl as CheckBox;
                if (!nameTextbox.Text.Equals("")) {
                    if (selectCheckbox.Checked) {
                        DataPointProperty d = new DataPointProperty();
                        d.name = nameTextbox.Text;
                        // The type is "float" for every item, whatever dataFormat the table entry
                        // has.
                        d.dataType = "float";
                        // The address joins the table identifier and the data name with one space,
                        // for example the identifier "02030000" followed by a space and that
                        // entry's name.
                        d.address = currentDlt[i].dataIdentifier + " " + currentDlt[i].dataName;
                        p.dataPoints.Add(d);
                    }
                }
            }
        }

        void selectText(ComboBox cb, String text)
        {
            // IndexOf gives -1 when the text is not among the items, and assigning -1 clears the
            // selection.
            cb.SelectedIndex = cb.Items.IndexOf(text);
        }

        void selectASDUText(ComboBox cb, int asdu)
        {
        }

        public string DLTAddr()
        {
            // Returns the raw text with no validation. The designer limits it to 12 characters and
            // preloads a default value.
            return this.textBoxAddress.Text;
        }
    }
}
