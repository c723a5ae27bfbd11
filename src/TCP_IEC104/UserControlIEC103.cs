/*
 * Shows a fixed grid of numbered rows, each holding a three-choice drop-down and a digits-only
 * text box, and turns the grid to and from JSON. getConfig and setConfig map each row to an object
 * with "type", "index" and "number", matched by the row number shown in the first column. The
 * extended-parameter methods map the address spinner, the CPU text box and the interval spinner to
 * a separate JSON object. The interval is in seconds on screen and in milliseconds in the JSON.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IxsaNor.CustomView;
using Newtonsoft.Json.Linq;

namespace IxsaNor.TCP_IEC104
{
    /// <summary>
    /// IEC103用用户控件
    /// </summary>
    public partial class UserControlIEC103 : UserControl
    {

        /// <summary>
        /// Number of rows built at construction; setConfig ignores entries whose index is not below
        /// this count.
        /// </summary>
        private static int rowCount = 20;

        /// <summary>
        /// 初始化
        /// </summary>
        public UserControlIEC103()
        {
            InitializeComponent();

            // Must run after InitializeComponent, because it fills exListView1, which that call
            // creates.
            initExListView();

            // The CPU box accepts digits and commas, so a list such as 1,2,3 can be typed.
            this.textBoxCpu.KeyPress += new KeyPressEventHandler(this.textBoxCpu_KeyPress);
        }
        // load事件处理
        void UserControlIEC103Load(object sender, EventArgs e)
        {

        }

        private void initExListView()
        {
            this.exListView1.SortEnable = false;
            // In Details view the row height follows the small image height, so this 1-pixel-wide
            // image list gives 28-pixel rows tall enough for the embedded controls.
            var virtualImageList = new ImageList();
            virtualImageList.ImageSize = new Size(1, 28);

            this.exListView1.SmallImageList = virtualImageList;
            this.exListView1.Sorting = SortOrder.None;
            this.exListView1.View = View.Details;
            for (var i = 0; i < UserControlIEC103.rowCount; i++)
            {
                this.exListView1.BeginUpdate();
                // The row text is the row's position (0, 1, 2...), which getConfig reads back as
                // "index".
                var item = new EXListViewItem(i.ToString());
                item.Checked = true;

                var itemSubTypeItem = new EXControlListViewSubItem();
                var itemSubType = new ComboBox();
                itemSubType.DropDownStyle = ComboBoxStyle.DropDownList;
                itemSubType.Items.Add("未定义");
                itemSubType.Items.Add("功能");
                itemSubType.Items.Add("组号");

                // Each row starts on the first choice, which getConfig reports as type 0.
                itemSubType.SelectedIndex = 0;

                this.exListView1.AddControlToSubItem(itemSubType, itemSubTypeItem);

                var itemNumberSibItem = new EXControlListViewSubItem();
                var itemNumber = new TextBox();
                itemNumber.KeyPress += new KeyPressEventHandler(this.textBox_KeyPress);
                this.exListView1.AddControlToSubItem(itemNumber, itemNumberSibItem);

                item.SubItems.Add(itemSubTypeItem);
                item.SubItems.Add(itemNumberSibItem);
                this.exListView1.Items.Add(item);
                this.exListView1.EndUpdate();
            }
        }

        void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {

            // Lets digits and control keys such as Backspace through and blocks every other typed
            // character.
            if (!Char.IsDigit(e.KeyChar)
                    && (!Char.IsControl(e.KeyChar)))
            {
                e.Handled = true;
            }
        }

        void textBoxCpu_KeyPress(object sender, KeyPressEventArgs e)
        {

            if (!Char.IsDigit(e.KeyChar)
                    && (!Char.IsControl(e.KeyChar))
            		       && (e.KeyChar != ','))
            {
                e.Handled = true;
            }
        }

        void ExListView1SelectedIndexChanged(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// 获取配置信息
        /// </summary>
        /// <returns>以json数组形式</returns>
        public JArray getConfig()
        {
            var count = this.exListView1.Items.Count;
            var jArr = new JArray();
            // Every row is written, whether or not it is checked, so the array always has one
            // entry per row.
            for (var i = 0; i < count; i++)
            {
                var item = this.exListView1.Items[i] as EXListViewItem;
                var itemSubType = item.SubItems[1] as EXControlListViewSubItem;
                var itemNumber = item.SubItems[2] as EXControlListViewSubItem;

                var itemSubTypeCom = itemSubType.MyControl as ComboBox;
                var itemNumberBox = itemNumber.MyControl as TextBox;
                var jObj = new JObject();
                // The type is stored as the drop-down position (0, 1 or 2), not as its text.
                jObj.Add("type", itemSubTypeCom.SelectedIndex);
                jObj.Add("index", Convert.ToInt32(item.Text));
                // The number stays a string; an empty box gives "".
                jObj.Add("number", itemNumberBox.Text);
                jArr.Add(jObj);

            }
            return jArr;
        }

        /// <summary>
        /// 应用配置到界面
        /// </summary>
        /// <param name="json"></param>
        public void setConfig(JArray json)
        {
            if (json == null)
            {
                return;
            }

            for (var i = 0; i < json.Count; i++)
            {      var jObj = (JObject) json[i];

                var index = (int) jObj["index"];

                var type = (int) jObj["type"];

                var number = jObj["number"];

                // Entries are matched to rows by their "index" value, not by their position in the
                // array, so missing entries leave those rows unchanged.
                if (index < this.exListView1.Items.Count)
                {
       var item = this.exListView1.Items[index] as EXListViewItem;

                        var itemSubType = item.SubItems[1] as EXControlListViewSubItem;

                        var itemNumber = item.SubItems[2] as EXControlListViewSubItem;

                        var itemSubTypeCom = itemSubType.MyControl as ComboBox;

                        var itemNumberBox = itemNumber.MyControl as TextBox;

                        // Assigning a value outside 0 to 2 here makes ComboBox throw
                        // ArgumentOutOfRangeException.
                        itemSubTypeCom.SelectedIndex = type;

                        itemNumberBox.Text = number.ToString();

                }
         
            }

        }

        /// <summary>
        /// 获取扩展入参
        /// </summary>
        /// <returns></returns>
        public JObject getExtendedParametersConfig()
        {
   			// The seconds value is multiplied by 1000 to give milliseconds, so the default 60 is
   			// stored as 60000.
   			var jObj = new JObject {
                {"readAllInterval", Convert.ToInt32(this.numericUpDownReadALL.Value)*1000},
                {"address", Convert.ToInt32(this.numericUpDownAddress.Value)},
                {"cpu", this.textBoxCpu.Text}
            };
            return jObj;
        }
      
        /// <summary>
        /// 应用扩展入参到界面
        /// </summary>
        /// <param name="j"></param>
        public void setExtendedParametersConfig(JObject j)              {
              	// NumericUpDown throws ArgumentOutOfRangeException for values outside its range,
              	// which is 0 to 255 for the address.
              	this.numericUpDownAddress.Value= (int) j["address"];
                this.textBoxCpu.Text= (string) j["cpu"];
                // Integer division turns milliseconds back into seconds, e.g. 60000 gives 60; the
                // result must lie between 10 and 180 or the assignment throws.
                this.numericUpDownReadALL.Value=(int) j["readAllInterval"]/1000;
        }

    }
}
