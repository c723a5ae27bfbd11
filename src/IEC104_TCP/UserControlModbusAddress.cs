/*
 * Maps device data points to Modbus addresses for one register type and pages them 50 rows at a
 * time in a list view. dataPointPropertyList is the full set of points and the only source the
 * config methods read; the list view shows just the page at pageIndex. Any handler that redraws
 * first calls savePageItem, which copies addresses typed into the visible rows back into the list,
 * and then showPageCount and showPage rebuild the view from the list. modbusAvailableAddresses
 * holds the next free address: imports take addresses from it, and deleting, loading, clearing and
 * recalculating move it. getAddressLen gives a point's length in registers or in bits, depending
 * on the register type selected.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IxsaNor.CustomView;
using IxsaNor.TCP_IEC104;

namespace IxsaNor.IEC104_TCP
{
	public partial class UserControlModbusAddress : UserControl
	{
		/// <summary>
		/// The values are not contiguous, but Enum.GetValues returns them sorted by value, so the
		/// registers array and the combo box items share one order.
		/// </summary>
		public enum ModbusRegister
        {
			Coils = 0,
			DiscreteInputs = 1,
			InputRegisters = 3,
			HoldingRegisters = 4
        }

		private ModbusRegister registerType = ModbusRegister.Coils;
        [Category("Appearance")]
		[Description("ModbusRegister...")]
		[DisplayName("ModbusRegister")]
		[DefaultValue(ModbusRegister.Coils)]
        public ModbusRegister modbusRegister
		{
            get
            {
				return registerType;
			}
			set
            {
				registerType = value;
				// Setting SelectedIndex fires the combo's SelectedIndexChanged handler, which
				// writes the same value back to registerType.
				comboBoxRegister.SelectedIndex = Array.IndexOf(registers, value);
            }
        }

		/// <summary>
		/// Next free address. It only grows on import; delete, clear, setConfig and recalculate
		/// move it as their comments describe.
		/// </summary>
		private int modbusAvailableAddresses = 0;

		/// <summary>
		/// Supplies the device list for importing; the import button does nothing while this is
		/// null.
		/// </summary>
		public IDevicePropertyCallback iDevicePropertyCallback;

		/// <summary>
		/// 所属设备名称，由宿主在创建页面时设置，随页面配置保存
		/// </summary>
		public string deviceName;

		/// <summary>
		/// 寄存器类型选择，各项顺序与 ModbusRegister 的定义顺序一致
		/// </summary>
		private ComboBox comboBoxRegister = new ComboBox();
		private static readonly ModbusRegister[] registers = (ModbusRegister[])Enum.GetValues(typeof(ModbusRegister));

		private List<DataPointProperty> dataPointPropertyList = new List<DataPointProperty>();
		private int pageIndex = 1;
		/// <summary>
		/// Rows per page, used by every page start and end computation.
		/// </summary>
		private int PAGE_ITEM_NUM = 50;

		public UserControlModbusAddress()
		{
			InitializeComponent();

			exListViewAddr.SortEnable = false;
			exListViewAddr.MultiSelect = false;
			ImageList imageList = new ImageList();
			imageList.ImageSize = new Size(1, 28);//为了控制行高  
			exListViewAddr.SmallImageList = imageList;
			exListViewAddr.Sorting = SortOrder.None;
			exListViewAddr.View = View.Details;

			comboBoxRegister.Name = "comboBoxRegister";
			comboBoxRegister.Anchor = AnchorStyles.None;
			comboBoxRegister.Size = new Size(76, 20);
			comboBoxRegister.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxRegister.Items.AddRange(new object[] { "线圈", "离散输入", "输入寄存器", "保持寄存器" });
			// The index is set before the handler is attached, so this first selection does not go
			// through the handler.
			comboBoxRegister.SelectedIndex = Array.IndexOf(registers, registerType);
			comboBoxRegister.SelectedIndexChanged += (s, e) => registerType = registers[comboBoxRegister.SelectedIndex];
			// The combo fills column 2 of the top toolbar, between the clear button and the
			// recalculate button.
			tableLayoutPanel2.Controls.Add(comboBoxRegister, 2, 0);
		}

		void ButtonAddClick(object sender, EventArgs e)
		{
			if (iDevicePropertyCallback == null)
            {
				return;
			}

			ImportDataForm importDataForm = new ImportDataForm();

			importDataForm.devicePropertys = iDevicePropertyCallback.OnGetDeviceProperty();


			// Importing stops when there are no devices to offer.
			if (importDataForm.devicePropertys == null)
            {
				return;
			}
				
			// 打开导入窗口
			if (importDataForm.ShowDialog(this) != DialogResult.OK)
			{
				importDataForm.Close();
				return;
			}

			// Imports the points that are marked selected in the device list given to the dialog.
			updateFromDeviceData(importDataForm.devicePropertys);
		}

		/// <summary>
		/// Adds each selected point that is new to the end of the list, at consecutive addresses
		/// starting from the next free one. Example with holding registers and next free 0: a bool,
		/// an int32 and a double get addresses 0, 1 and 3, and the next free address becomes 7.
		/// </summary>
		private void updateFromDeviceData(List<DeviceProperty> devicePropertys)
		{
			//保存表格数据，重绘前不丢失已输入的地址
			savePageItem();
			bool hasRepetition = false;//数据重复标志
			bool isDataPointFormat = false;//数据点类型不符合标志
			foreach (var device in devicePropertys)
			{
				foreach (var dp in device.dataPoints)
				{
					if (dp.markSelected) // 判断已经选中的
					{
						// Coils and discrete inputs take only bool points; any other type is
						// skipped and reported once after the loop.
						if (registerType == ModbusRegister.Coils || registerType == ModbusRegister.DiscreteInputs)
						{
							//线圈和离散输入只能导入bool类型
							if (dp.dataType != "bool")
                            {
								isDataPointFormat = true;
								continue;
                            }
						}
						bool isFound = false;
						foreach (var dpp in dataPointPropertyList)
						{
							// A point is identified by its device name together with its point
							// name.
							if (dpp.tag.ToString() == device.name && dpp.name == dp.name)
							{
								// 找到了
								isFound = true;
								// 可能会修改数据类型之类的属性
								dpp.tag = device.name;
								// An existing point keeps its address, even when its new type has
								// a different length.
								dpp.dataType = dp.dataType;
								break;
							}
						}
						if (isFound)
						{
							hasRepetition = true;
						}
						else
                        {
							// 没找到添加新的属性
							dp.tag = device.name;
							dp.modbusAddr = modbusAvailableAddresses;
							modbusAvailableAddresses += getAddressLen(dp.dataType);
							// The imported object itself is stored, with tag set to its device
							// name.
							dataPointPropertyList.Add(dp);
						}
					}
				}
			}

			// 更新到界面
			showPageCount();
			// showPage clamps pageIndex when it is past the last page, so a first import from an
			// empty list shows page 1.
			showPage(pageIndex);

			if (isDataPointFormat)
            {
				MessageBox.Show("线圈和离散输入只能导入bool类型数据。");
			}
			if (hasRepetition)
            {
				MessageBox.Show("存在重复数据，重复数据不再重新导入");
			}
		}

		/// <summary>
		/// 更新表格中数据点属性，先搜索，没有的话添加
		/// </summary>
		/// <param name="deviceName"></param>
		/// <param name="dp"></param>
		/// <returns></returns>
		private bool updataItem(string deviceName, DataPointProperty dp)
		{
			//查找是否己添加设备
			for (int index = 0; index < exListViewAddr.Items.Count; index++)
			{
				// Searches only the rows of the page now shown and matches on the device and point
				// name columns.
				EXListViewItem item = exListViewAddr.Items[index] as EXListViewItem;
				ListViewItem.ListViewSubItem deviceNameItem = item.SubItems[1];
				ListViewItem.ListViewSubItem dpNameItem = item.SubItems[2];
				if (deviceNameItem.Text == deviceName && dpNameItem.Text == dp.name)
				{
					ListViewItem.ListViewSubItem dataTypeItem = item.SubItems[3];
					ListViewItem.ListViewSubItem dataLenItem = item.SubItems[5];
					dataTypeItem.Text = dp.dataType;
					dataLenItem.Text = getAddressLen(dp.dataType).ToString();
					return true;
				}
			}
			addItem(deviceName, dp);
			return false;
		}

		//only digits characters allowed in the textboxes  
		void textBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// Control characters such as backspace still pass, so paste shortcuts can still put
			// non-digit text in the box.
			if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar))
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Builds a row whose sub-items keep a fixed order: 1 device, 2 point, 3 type, 4 address
		/// text box, 5 length, 6 delete label. showPage, savePageItem and the delete handler read
		/// them by these indexes.
		/// </summary>
		protected void addItem(string deviceName, DataPointProperty dp)
		{
			//添加列表项
			int count = exListViewAddr.Items.Count;
			EXListViewItem item = new EXListViewItem(count.ToString());
			ListViewItem.ListViewSubItem deviceNameItem = new ListViewItem.ListViewSubItem(item, deviceName);
			ListViewItem.ListViewSubItem dpNameItem = new ListViewItem.ListViewSubItem(item, dp.name);
			ListViewItem.ListViewSubItem dataTypeItem = new ListViewItem.ListViewSubItem(item, dp.dataType);
			EXControlListViewSubItem addrSub = new EXControlListViewSubItem();
			TextBox tb = new TextBox();
			// Only a first value; showPage overwrites it with the point's stored address.
			tb.Text = modbusAvailableAddresses.ToString();
			tb.KeyPress += new KeyPressEventHandler(textBox_KeyPress);
			exListViewAddr.AddControlToSubItem(tb, addrSub);
			ListViewItem.ListViewSubItem dataLenItem = new ListViewItem.ListViewSubItem(item, getAddressLen(dp.dataType).ToString());
			EXControlListViewSubItem buttonSub = new EXControlListViewSubItem();
			Label l = new Label();
			l.Text = "✖\uFE0F";
			// The label carries its row, so the delete handler can find the row it belongs to.
			l.Tag = item;
			l.TextAlign = ContentAlignment.MiddleCenter;
			l.Click += new EventHandler(onItemButtonDeleteClick);
			exListViewAddr.AddControlToSubItem(l, buttonSub);
			item.SubItems.Add(deviceNameItem);//额外子项 
			item.SubItems.Add(dpNameItem);
			item.SubItems.Add(dataTypeItem);
			item.SubItems.Add(addrSub);
			item.SubItems.Add(dataLenItem);
			item.SubItems.Add(buttonSub);

			exListViewAddr.Items.Add(item);
		}

		//重新排序序号
		protected void updataeItem()
		{
			// Numbers rows from 0, while showPage numbers them from 1 across all pages.
			for (int row = 0; row < exListViewAddr.Items.Count; row++)
			{
				EXListViewItem item = exListViewAddr.Items[row] as EXListViewItem;
				item.Text = Convert.ToString(row);
			}
		}

		/// <summary>
		/// 获取地址长度
		/// </summary>
		/// <param name="dataType"></param>
		/// <returns></returns>
		private int getAddressLen(string dataType)
		{
			// Any type not listed below keeps length 1.
			int index = 1;
			// Register types count 16-bit registers: up to 16 bits take 1, 32-bit and float take
			// 2, 64-bit and double take 4.
			if (registerType == ModbusRegister.InputRegisters || registerType == ModbusRegister.HoldingRegisters)
			{
				switch (dataType)
				{
					case (string)"bool":
						index = 1;
						break;
					case (string)"int8":
					case (string)"uint8":
						index = 1;
						break;
					case (string)"int16":
					case (string)"uint16":
						index = 1;
						break;
					case (string)"int32":
					case (string)"uint32":
						index = 2;
						break;
					case (string)"int64":
					case (string)"uint64":
						index = 4;
						break;
					case (string)"float":
						index = 2;
						break;
					case (string)"double":
						index = 4;
						break;
				}
			}
			else
			{
				// Coils and discrete inputs count single bits, so the length equals the type's bit
				// width, for example 32 for int32.
				switch (dataType)
				{
					case (string)"bool":
						index = 1;
						break;
					case (string)"int8":
					case (string)"uint8":
						index = 8;
						break;
					case (string)"int16":
					case (string)"uint16":
						index = 16;
						break;
					case (string)"int32":
					case (string)"uint32":
						index = 32;
						break;
					case (string)"int64":
					case (string)"uint64":
						index = 64;
						break;
					case (string)"float":
						index = 32;
						break;
					case (string)"double":
						index = 64;
						break;
				}
			}

			return index;
		}

		//按键控件点击
		protected void onItemButtonDeleteClick(object sender, EventArgs e)
		{
			//保存表格数据，重绘前不丢失已输入的地址
			savePageItem();
			Control button = sender as Control;
			EXListViewItem item = button.Tag as EXListViewItem;
			EXControlListViewSubItem addrSub = item.SubItems[4] as EXControlListViewSubItem;
			ListViewItem.ListViewSubItem dataLenItem = item.SubItems[5];
			TextBox tb = addrSub.MyControl as TextBox;
			// Only when the deleted entry reaches the next free address is that address pulled
			// back to the entry's start. Otherwise the gap stays until the addresses are
			// recalculated; an emptied box gives no start, and the next free address stays.
			int addr;
			int nextAddr = int.TryParse(tb.Text, out addr) ? addr + Convert.ToInt32(dataLenItem.Text) : -1;
			// 假如是最后一个则可以光改
			if (nextAddr >= modbusAvailableAddresses)
            {
				modbusAvailableAddresses = addr;
            }

			// Position of the row within the visible page.
			int index = exListViewAddr.Items.IndexOf(item);

			//防止现实条目数小于页数
			if (pageIndex > getPageCount())
			{
				pageIndex = getPageCount();
			}
			int itemStart = 0;
			// The list index is the page start plus the row position. Example: the fourth row on
			// page 2 is list index 50 + 3 = 53.
			itemStart = (pageIndex - 1) * PAGE_ITEM_NUM;
			if (pageIndex <= 0)
			{
				itemStart = 0;
				pageIndex = 1;
			}
			//删除列表中的条目
			dataPointPropertyList.RemoveAt(itemStart + index);

			// 刷新界面
			showPageCount();
			showPage(pageIndex);
		}

		/// <summary>
		/// Appends one object per point to the given array; the numbers are written as strings, and
		/// the length is recomputed from the current register type.
		/// </summary>
		public void getConfig(JArray array)
		{
			// Saves addresses edited on the visible page first, so they are included.
			savePageItem();
			for (int index = 0; index < dataPointPropertyList.Count; index++)
			{
				DataPointProperty datpPointProperty = dataPointPropertyList[index];
				JObject jObject = new JObject();
				jObject["deviceName"] = datpPointProperty.tag.ToString();
				jObject["name"] = datpPointProperty.name;
				jObject["length"] = getAddressLen(datpPointProperty.dataType).ToString();
				jObject["addr"] = datpPointProperty.modbusAddr.ToString();
				jObject["dataType"] = datpPointProperty.dataType;
				jObject["register"] = ((int)registerType).ToString();
				array.Add(jObject);
			}
		}

		public void setConfig(JArray array)
		{
			dataPointPropertyList.Clear();
			for (int i = 0; i < array.Count; i++)
			{
				JObject jObject = (JObject)array[i];
				// Only entries whose register matches the current type are loaded; the others are
				// ignored.
				int r = Convert.ToInt32((object)jObject["register"]);
				if (r == ((int)registerType))
                {
					DataPointProperty datpPointProperty = new DataPointProperty();
					datpPointProperty.tag = (string)jObject["deviceName"];
					datpPointProperty.name = (string)jObject["name"];
					datpPointProperty.modbusAddr = Convert.ToInt32((string)jObject["addr"]);
					datpPointProperty.markSelected = true;
					datpPointProperty.dataType = (string)jObject["dataType"];
					// The next free address is raised to the end of the highest loaded point but
					// never lowered here. Example: a float at 10 in holding registers raises it to
					// 12.
					if (datpPointProperty.modbusAddr + getAddressLen(datpPointProperty.dataType) > modbusAvailableAddresses )
                    {
						modbusAvailableAddresses = datpPointProperty.modbusAddr + getAddressLen(datpPointProperty.dataType);
                    }
					dataPointPropertyList.Add(datpPointProperty);
				}
			}
			// Loading always returns to the first page.
			pageIndex = 1;
			// 刷新界面
			showPageCount();
			showPage(pageIndex);
		}

		/// <summary>
		/// 一个页面的配置：设备名称、寄存器类型和映射的数据点
		/// </summary>
		public JObject getConfig()
		{
			JArray datas = new JArray();
			getConfig(datas);
			// Here register is a number, while inside datas each entry stores it as a string.
			return new JObject { { "deviceName", deviceName }, { "register", (int)registerType }, { "datas", datas } };
		}

		/// <summary>
		/// 先恢复寄存器类型，setConfig(JArray) 只加载与之相同的条目
		/// </summary>
		public void setConfig(JObject json)
		{
			// The cast needs register to be a number, which getConfig() writes.
			modbusRegister = (ModbusRegister)(int)json["register"];
			setConfig((JArray)json["datas"]);
		}

		/// <summary>
		/// 同 getConfig，另为每个数据点给出 IEC104 类型标识 "asdu"：bool 为单点信息，
		/// 8/16 位整数为标度化值，其余为短浮点值
		/// </summary>
		public JObject getIEC104Config()
		{
			JObject config = getConfig();
			foreach (JObject data in (JArray)config["datas"])
			{
				string dataType = (string)data["dataType"];
				// The first entry of an IEC104Utils table is passed to getASDUType, and its result
				// is stored under "asdu".
				string asdu = IEC104Utils.ASDU_MeasuredValueShort[0];
				if (dataType == "bool")
					asdu = IEC104Utils.ASDU_single_point[0];
				else if (dataType == "int8" || dataType == "uint8" || dataType == "int16" || dataType == "uint16")
					asdu = IEC104Utils.ASDU_MeasuredValueScaled[0];
				data["asdu"] = IEC104Utils.getASDUType(asdu);
			}
			return config;
		}

		/// <summary>
		/// 清空列表
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ButtonClearClick(object sender, EventArgs e)
		{
			// Everything is dropped, so there is nothing to save first; the page label shows 0
			// pages afterwards.
			exListViewAddr.Items.Clear();
			dataPointPropertyList.Clear();
			modbusAvailableAddresses = 0;
			pageIndex = 1;
			showPageCount();
		}

		// 更新页码
		
		private int getPageCount()
		{
			// Rounds up. Example: 101 points give 2 + 1 = 3 pages; an empty list gives 0.
			return (dataPointPropertyList.Count / PAGE_ITEM_NUM) + (((dataPointPropertyList.Count % PAGE_ITEM_NUM) == 0) ? 0 : 1);
		}

		/// <summary>
		/// Shows the points from (page-1)*50 up to min(page*50, Count). The page is clamped to the
		/// page count, and 0 or less becomes 1. Example with an empty list: page becomes 0, the end
		/// becomes 0 and the start is reset to 0, so the view is cleared and no rows are drawn.
		/// </summary>
		private void showPage(int page)
		{
			if (page > getPageCount())
			{
				page = getPageCount();
			}
			int itemStart = 0;
			int itemCount = dataPointPropertyList.Count;
			itemStart = (page - 1) * PAGE_ITEM_NUM;
			if (page * PAGE_ITEM_NUM < dataPointPropertyList.Count)
			{
				itemCount = page * PAGE_ITEM_NUM;
			}
			else
			{
				itemCount = dataPointPropertyList.Count;
			}
			if (page <= 0)
			{
				itemStart = 0;
				page = 1;
			}
			textBoxPageIndex.Text = page.ToString();
			// Rows are reused when the view has no more rows than this page needs; otherwise the
			// view is cleared and rebuilt. Example: going from a 50-row page to a last page of 20
			// clears the view and adds 20 rows.
			if (exListViewAddr.Items.Count > itemCount - itemStart)
			{
				exListViewAddr.Items.Clear();
			}

			int itemIndex = 0;
			for (int index = itemStart; index < itemCount; index++)
			{
				DataPointProperty dp = dataPointPropertyList[index];
				//如果item数超过现有listView的item数，则添加
				if (itemIndex > exListViewAddr.Items.Count - 1)
				{
					// New rows are created only as needed, and every row then gets its texts from
					// the point.
					addItem(dp.tag.ToString(), dp);
				}
				EXListViewItem item = exListViewAddr.Items[itemIndex++] as EXListViewItem;
				ListViewItem.ListViewSubItem deviceNameItem = item.SubItems[1];
				ListViewItem.ListViewSubItem dpNameItem = item.SubItems[2];
				ListViewItem.ListViewSubItem dataTypeItem = item.SubItems[3];
				EXControlListViewSubItem addrSub = item.SubItems[4] as EXControlListViewSubItem;
				ListViewItem.ListViewSubItem dataLenItem = item.SubItems[5];
				TextBox tb = addrSub.MyControl as TextBox;
				// Shows the point's 1-based position in the whole list, not in the page.
				item.Text = (index + 1).ToString();
				deviceNameItem.Text = dp.tag.ToString();
				dpNameItem.Text = dp.name;
				dataLenItem.Text = getAddressLen(dp.dataType).ToString();
				tb.Text = dp.modbusAddr.ToString();
				dataTypeItem.Text = dp.dataType;
			}
		}

		private void showPageCount()
		{
			labelPageCount.Text = "共" + getPageCount().ToString() + "页";
		}

		//保存列表改动项
		private void savePageItem()
        {
			// Stops at once when no page is active.
			if (pageIndex <= 0)
            {
				return;
            }

			// Pairs rows with points by position, so the view must still show the page at
			// pageIndex.
			int itemStart = (pageIndex - 1) * PAGE_ITEM_NUM;
			int itemCount = Math.Min(pageIndex * PAGE_ITEM_NUM, dataPointPropertyList.Count);
			int itemIndex = 0;
			for (int index = itemStart; index < itemCount; index++)
			{
				DataPointProperty dp = dataPointPropertyList[index];
				EXListViewItem item = exListViewAddr.Items[itemIndex++] as EXListViewItem;
				ListViewItem.ListViewSubItem deviceNameItem = item.SubItems[1];
				ListViewItem.ListViewSubItem dpNameItem = item.SubItems[2];
				ListViewItem.ListViewSubItem dataTypeItem = item.SubItems[3];
				EXControlListViewSubItem addrSub = item.SubItems[4] as EXControlListViewSubItem;
				ListViewItem.ListViewSubItem dataLenItem = item.SubItems[5];
				TextBox tb = addrSub.MyControl as TextBox;
				int addr;
				// An emptied box, or pasted text that is no number, keeps the point's address.
				if (int.TryParse(tb.Text, out addr))
					dp.modbusAddr = addr;
			}
		}
		
		void ButtonPageUpClick(object sender, EventArgs e)
		{
			//保存表格数据
			savePageItem();

			if (pageIndex > 1)
			{
				pageIndex--;
				showPage(pageIndex);//显示当前页
			}
			else
			{
				// Already on page 1; only a page number below 1 is corrected.
				if (pageIndex < 1)
				{
					pageIndex = 1;
					showPage(pageIndex);//显示当前页
				}
				return;
			}
		}
		
		void ButtonPageDownClick(object sender, EventArgs e)
		{
			//保存表格数据
			savePageItem();

			if (pageIndex < getPageCount())
			{
				pageIndex++;
				showPage(pageIndex);//显示当前页
			}
			else
			{
				// Already on the last page; only a page number past the end is pulled back.
				if (pageIndex > getPageCount())
				{
					pageIndex = getPageCount();
					showPage(pageIndex);//显示当前页
				}
				return;
			}
		}
		
		void ButtonPageGotoClick(object sender, EventArgs e)
		{
			//保存表格数据
			savePageItem();
			int getPage;
			// Text that is not a number is ignored.
			if (!int.TryParse(textBoxPageIndex.Text, out getPage))
			{
				return;
			}
			if (getPage == pageIndex)
            {
				return;
            }
			else if (getPage <= 1)
			{
				pageIndex = 1;
			}
			else if (getPage >= getPageCount())
			{
				// Numbers past the end go to the last page. Example: with 3 pages, typing 9 shows
				// page 3.
				pageIndex = getPageCount();
			}
			else
			{
				pageIndex = getPage;
			}
			showPage(pageIndex);//显示当前页
		}

		/// <summary>
		/// Gives every point, in list order, consecutive addresses from 0. This closes the gaps
		/// left by deletes and replaces addresses that were set by hand.
		/// </summary>
		void ButtonRecalculateClick(object sender, EventArgs e)
        {
			modbusAvailableAddresses = 0;

			// 刷新注册地址
			foreach (var dp in dataPointPropertyList)
			{
				dp.modbusAddr = modbusAvailableAddresses;
				modbusAvailableAddresses += getAddressLen(dp.dataType);
			}

			// 刷新界面
			showPageCount();
			showPage(pageIndex);
		}
	}
}
