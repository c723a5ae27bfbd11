/*
 * Edits one Modbus device: network settings (IP, port, timeouts) or serial settings, depending on
 * communicationModel, plus one tab per slave, each holding a UserControlModbusAddress. Setting
 * Protocol to anything but "ModbusTCP" selects the serial panel. Load then hides the unused panel
 * and, only on the first load, adds one empty slave tab. getConfig and setConfig turn the panel
 * values, the device name and each tab's config into a JObject and back; getIEC104Config and
 * setIEC104Config carry only the tab data. setConfig assigns Protocol before reading parameters
 * because the branch it takes depends on communicationModel.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Windows.Forms;
using IxsaNor.TCP_IEC104.Udp;
using IxsaNor.IEC104_TCP;
using System.Drawing;

namespace IxsaNor.TCP_IEC104
{
	public partial class UserControlModbus : UserControl
	{
		/// <summary>
		/// Starts as a fresh GUID and is replaced by setConfig. Each slave page receives the value
		/// held when the page is created.
		/// </summary>
		private string deviceName;
		/// <summary>
		/// Once true, init adds no default slave page. setConfig and setIEC104Config set it so
		/// loaded pages are not preceded by an empty one.
		/// </summary>
		private bool inited;
		/// <summary>
		/// 0 means network (TCP) settings and 1 means serial. Only the Protocol setter changes it,
		/// and only to 1.
		/// </summary>
		private int communicationModel;
		private string protocol;
		/// <summary>
		/// 交给每个从站页面，用于导入数据点
		/// </summary>
		public IDevicePropertyCallback iDevicePropertyCallback;
		
		public UserControlModbus()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			tabControl.CloseTabPage += new System.EventHandler(onCloseTabPage);
			deviceName = Guid.NewGuid().ToString();
			
			// Only the port box is filtered this way; the IP box is checked by colour in
			// ValidateIpTextBox.
			textBoxPort.KeyPress += new KeyPressEventHandler(textBox_KeyPress);
			
			deviceName = Guid.NewGuid().ToString();
		}
		void UserControlModbusLoad(object sender, EventArgs e)
		{
			init();
		}
		void init()
		{
			initUi();
			// initUi runs on every call so panel visibility follows the current protocol, but the
			// default page is added at most once.
			if(inited)
				return;
			inited = true;
			
			addTabPageModbusAddress();
		}
		
		void initUi()
		{
			// Model 0 keeps the network panel, so the serial one is hidden, and the reverse for
			// model 1.
			if(communicationModel == 0)
			{
				this.panelCom.Hide();
			}
			else
			{
				panelNet.Hide();
			}
			labelProctol.Text = protocol;
			
		}
		
		void textBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            //允许输入数字
            if (char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar))
            {
                // Control characters such as backspace stay allowed so digits can still be
                // deleted.
                e.Handled= false;
            }
            else
            {
                e.Handled = true;
            }
        }
		public string Protocol
		{
			get{
				return protocol;
			}
			set {
				protocol = value;
				// Any other value, including null, switches to serial. Nothing here sets the model
				// back to 0.
				if (protocol != "ModbusTCP")
				{
					communicationModel = 1;
				}
			}
		}

		void onCloseTabPage(object sender, EventArgs e)
		{
			// A TabControl's Controls are its TabPages. Renumbering keeps names 1..n after a
			// close. For example, closing "2" of three pages renames "3" to "2", so the next page
			// added by addTabPageModbusAddress (count+1) is "3" again, with no duplicate.
			int count = tabControl.Controls.Count;
			for(int i = 0;i<count;i++)
			{
				TabPage tabpage = tabControl.TabPages[i];
				tabpage.Text = (i+1)+"";
				tabpage.Name =  (i+1)+"";
			}
		}
		
		public JObject getConfig()
		{
			JObject config = new JObject();
			JObject parameter = new JObject();
			if(communicationModel == 0)
			{
				parameter["ip"] = textBoxIp.Text;
				parameter["port"] = textBoxPort.Text;
				parameter["communicationTimeout"] = Convert.ToString(numericUpDownNetOuttime.Value);
				// These link values are fixed here and cannot be edited in the UI.
				parameter["keepAlive"] = "60000";
				parameter["connectionTimeout"] = "2000";
				parameter["collectionInterval"] = Convert.ToString(numericUpDownNetCollectionInterval.Value);
			}
			else
			{
				parameter["baudRate"] = comboBoxBaud.Text;
				parameter["dataBit"] = comboBoxDataBit.Text;
				parameter["parityBit"] = comboBoxParity.Text;
				parameter["communicationTimeout"] = Convert.ToString(numericUpDownOuttime.Value);
				parameter["collectionInterval"] =Convert.ToString(numericUpDownCollectionInterval.Value) ;
				parameter["stopBit"] = comboBoxStopBit.Text;
				parameter["rtsEnable"] = "0";
				parameter["connectionTimeout"] = "1000";
				parameter["communicationGap"] = "-1";
				parameter["serialport"] = "COM1";
			}
			config["parameter"] = parameter;
			config["name"] = deviceName;
			config["protocol"] = protocol;
			
			JArray jarray = new JArray();
			int count = tabControl.Controls.Count;
			
			for(int i = 0;i<count;i++)
			{
				TabPage tabpage = tabControl.TabPages[i];
				// Pages whose first control is not a slave editor are left out of "datas".
				if(tabpage.Controls[0] is UserControlModbusAddress)
				{
					UserControlModbusAddress userControlModbusAddress = tabpage.Controls[0] as UserControlModbusAddress;
					jarray.Add(userControlModbusAddress.getConfig());
				}
			}
			config["datas"] = jarray;
			config["extendedParameters"] = getExtParameter();
			return config;
		}
		public void setConfig(JObject json)
		{
			JObject parameter = (JObject)json["parameter"];
			JObject extParam = (JObject)json["extendedParameters"];
			// Must come first: the branch below depends on the communicationModel this sets.
			Protocol = (string)json["protocol"];
			deviceName = (string)json["name"];
			if(communicationModel == 0)
			{
				textBoxIp.Text = (string)parameter["ip"];
				textBoxPort.Text = (string)parameter["port"];
				try{
				// A missing key gives Convert.ToInt32(null) = 0, which is below Minimum 100. The
				// setter throws, the catch swallows it, and the control keeps its value. Values
				// above 120000 or non-numeric text end the same way.
				numericUpDownNetOuttime.Value = Convert.ToInt32(parameter["communicationTimeout"]);
				}catch(Exception){ }
				try{
					numericUpDownNetCollectionInterval.Value =Convert.ToInt32(parameter["collectionInterval"]) ;
				}catch(Exception){ }
			}
			else
			{
				comboBoxBaud.Text = (string)parameter["baudRate"];
				comboBoxDataBit.Text = (string)parameter["dataBit"];
				comboBoxParity.Text = (string)parameter["parityBit"];
				try{
				numericUpDownOuttime.Value = Convert.ToInt32(parameter["communicationTimeout"]);
				}catch(Exception){ }
				try{
					numericUpDownCollectionInterval.Value =Convert.ToInt32(parameter["collectionInterval"]) ;
				}catch(Exception){ }
				comboBoxStopBit.Text = (string)parameter["stopBit"];
			}
			setExtParameter(extParam);
			
			JArray datas = (JArray)json["datas"];
			int count = tabControl.Controls.Count;
			// Each entry becomes a new page appended after any existing ones. If the control
			// already loaded, the default page stays first.
			for(int i = 0;i<datas.Count;i++)
			{
				
				UserControlModbusAddress userControlModbusAddress = addTabPageModbusAddress();
				userControlModbusAddress.setConfig((JObject)datas[i]);
			}
			inited = true;
		}
		public JObject getExtParameter()
		{
			JObject ext = new JObject();
			
			return ext;
		}
		public void setExtParameter(JObject j)
		{
		}
		
		public JObject getIEC104Config()
		{
			JObject config = new JObject();
			JArray jarray = new JArray();
			int count = tabControl.Controls.Count;
			
			for(int i = 0;i<count;i++)
			{
				TabPage tabpage = tabControl.TabPages[i];
				if(tabpage.Controls[0] is UserControlModbusAddress)
				{
					UserControlModbusAddress userControlModbusAddress = tabpage.Controls[0] as UserControlModbusAddress;
					jarray.Add(userControlModbusAddress.getIEC104Config());
				}
			}
			config["datas"] = jarray;
			config["extendedParameters"] = getExtParameter();
			return config;
		}
		public void setIEC104Config(JObject json)
		{
			JObject parameter = (JObject)json["parameter"];
			JObject extParam = (JObject)json["extendedParameters"];
			// getIEC104Config writes neither protocol nor link parameters: the shown ones stay.
			Protocol = (string)json["protocol"] ?? protocol;
			// Mark as initialised first so no empty default page precedes the loaded ones.
			inited = true;
			init();
			
			// An output of getIEC104Config has no "parameter", so this branch leaves the link
			// settings untouched.
			if(parameter == null)
			{
			}
			else if(communicationModel == 0)
			{
				textBoxIp.Text = (string)parameter["ip"];
				textBoxPort.Text = (string)parameter["port"];
				try{
				numericUpDownNetOuttime.Value = Convert.ToInt32(parameter["communicationTimeout"]);
				}catch(Exception){ }
			}
			else
			{
				comboBoxBaud.Text = (string)parameter["baudRate"];
				comboBoxDataBit.Text = (string)parameter["dataBit"];
				comboBoxParity.Text = (string)parameter["parityBit"];
				try{
				numericUpDownOuttime.Value = Convert.ToInt32(parameter["communicationTimeout"]);
				}catch(Exception){ }
				
				comboBoxStopBit.Text = (string)parameter["stopBit"];
				
			}
			setExtParameter(extParam);
			
			JArray datas = (JArray)json["datas"];
			int count = tabControl.Controls.Count;
			for(int i = 0;i<datas.Count;i++)
			{
				
				UserControlModbusAddress userControlModbusAddress = addTabPageModbusAddress();
				userControlModbusAddress.setConfig((JObject)datas[i]);
			}
		}
		
		void ValidateIpTextBox(object sender, EventArgs e)
		{
			TextBox textBoxIp = sender as TextBox;
			// An empty box counts as acceptable and is not shown as an error.
			if(string.IsNullOrEmpty(textBoxIp.Text)
			   || UdpComm.ValidateIp(textBoxIp.Text))
				textBoxIp.BackColor = SystemColors.Control;
			else
				textBoxIp.BackColor = Color.Red;
									
		}
		
		private UserControlModbusAddress addTabPageModbusAddress()
		{
			//添加新页面
			int num = tabControl.Controls.Count;
			// With two pages present, the new page is named and titled "3".
			num++;
			TabPage tabPage1 = new TabPage();
			tabPage1.Name = (num) + "";
			tabPage1.TabIndex = 0;
			tabPage1.Text = (num) + "";
			tabPage1.UseVisualStyleBackColor = true;
			
			tabControl.Controls.Add(tabPage1);
			UserControlModbusAddress userControl1 = new UserControlModbusAddress();
			// The name and callback are assigned once here. Later changes to deviceName or
			// iDevicePropertyCallback do not reach pages that already exist.
			userControl1.deviceName = deviceName;
			userControl1.iDevicePropertyCallback = iDevicePropertyCallback;
			userControl1.Size = tabPage1.Size = tabControl.Size;
			userControl1.Dock = DockStyle.Fill;
			tabPage1.Controls.Add(userControl1);
			// Selects the new page so it is shown straight after being added.
			tabControl.SelectedIndex = tabControl.Controls.Count-1 ;
			return userControl1;
		}
		
		void ButtonAddClick(object sender, EventArgs e)
		{
			addTabPageModbusAddress();
		}
	}
}
