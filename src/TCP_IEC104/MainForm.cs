/*
 * Configures a gateway that serves data over IEC104: the user picks a network card, finds devices
 * over UDP, selects one, and reads or writes its whole configuration as one JSON object. Each
 * downstream device lives on its own tab page whose control is chosen by protocol, with the
 * protocol string kept in the page's Tag. getConfig walks the pages to build {iec104, devices},
 * and setConfig tears them down and rebuilds them from that shape. IEC104 parameters sit in a
 * JObject that the parameter dialog reads and writes by reflection, matched by key name, and
 * UdpComm callbacks are marshalled to the UI thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxsaNor.BACnetMqttGateway.Library;
using IxsaNor.CustomView;
using IxsaNor.IEC104_TCP;
using IxsaNor.TCP_IEC104.Udp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace IxsaNor.TCP_IEC104
{
    /// <summary>
    /// IEC104 网关配置主窗口：网卡与设备列表（搜索、读取、写入配置），每个下游设备一页，
    /// IEC104 参数；全部配置作为一个 JSON 读写。DLT645 电表的数据点经 IDevicePropertyCallback
    /// 导入 Modbus 从站页面。
    /// </summary>
    public class MainForm : Form, UdpInterface, IDevicePropertyCallback
    {
        /// <summary>
        /// IEC104 参数的默认值；键名即 IEC104ParameterForm 的属性名
        /// </summary>
        private static readonly JObject Iec104Defaults = JObject.Parse(
            "{ K: 12, W: 8, t0: 30, t1: 15, t2: 10, t3: 20, enableTLS: false, isVerifyServerCrt: false,"
            + " rootCA: '', rootCAPath: '', clientCA: '', clientCAPath: '', clientKey: '', clientKeyPath: '',"
            + " clientKeyPassword: '', serverCA: '', serverCAPath: '' }");

        /// <summary>
        /// Its local IP is set by comboBoxNetCard_SelectedIndexChanged, which the constructor
        /// triggers by selecting the first card.
        /// </summary>
        private UdpComm udpComm = new UdpComm();
        /// <summary>
        /// Set only when a row is selected; clearing the selection or a new search keeps the
        /// previous device.
        /// </summary>
        private DeviceInfo currentDevice;
        /// <summary>
        /// A deep copy, so edits never reach Iec104Defaults; replaced whole by the dialog's OK or
        /// by setConfig.
        /// </summary>
        private JObject iec104 = (JObject)Iec104Defaults.DeepClone();

        /// <summary>
        /// Never assigned in InitializeComponent, so it stays null and Dispose skips it.
        /// </summary>
        private IContainer components;
        private FlowLayoutPanel panelTop;
        private Label labelNetCard;
        private ComboBox comboBoxNetCard;
        private Button buttonSearch;
        private Button buttonRead;
        private Button buttonWrite;
        private Button buttonIEC104;
        private ComboBox comboBoxProtocol;
        private Button buttonAddDevice;
        private ListView listViewDevice;
        private ColumnHeader columnHeaderIp;
        private ColumnHeader columnHeaderMac;
        private ColumnHeader columnHeaderModel;
        private CloseableTabControl tabControlDevices;
        private TextBox textBoxConsole;

        public MainForm()
        {
            InitializeComponent();
            udpComm.udpInterface = this;
            // 重定向Console输出到文本框（UdpComm 的结果只输出到 Console）
            Console.SetOut(new BACnetMqttGateway.TextBoxWriter(textBoxConsole));
            fillNetCardList();
        }

        private void fillNetCardList()
        {
            comboBoxNetCard.Items.AddRange(MyTool.NetCardList().ToArray());
            // With no cards nothing is selected, no change event fires, and udpComm.locolIp is not
            // set here.
            if (comboBoxNetCard.Items.Count > 0)
                comboBoxNetCard.SelectedIndex = 0;
        }

        private void comboBoxNetCard_SelectedIndexChanged(object sender, EventArgs e)
        {
            // UdpComm 在首次发送时绑定本地 IP，换网卡后关闭套接字以便重新绑定
            udpComm.close();
            udpComm.locolIp = BACnetMqttGateway.Config.ConfigIO.IpOfDisplay(comboBoxNetCard.Text);
        }

        private void buttonSearch_Click(object sender, EventArgs e)
        {
            Console.WriteLine("搜索设备...");
            udpComm.search();
        }

        private void buttonRead_Click(object sender, EventArgs e)
        {
            if (currentDevice == null)
            {
                MessageBox.Show("请先搜索并选择设备", "提示");
                return;
            }
            Console.WriteLine("读取设备配置... " + currentDevice.ip);
            // Only mac and ip are sent; the reply comes back through result.
            udpComm.getDevConfig(new UdpComm.DeviceConfig { mac = currentDevice.mac, ip = currentDevice.ip });
        }

        private void buttonWrite_Click(object sender, EventArgs e)
        {
            if (currentDevice == null)
            {
                MessageBox.Show("请先搜索并选择设备", "提示");
                return;
            }
            string json = getConfig().ToString(Formatting.None);
            Console.WriteLine("写入设备配置... (" + json.Length + " 字节)");
            udpComm.writeDevConfig(new UdpComm.DeviceConfig { mac = currentDevice.mac, ip = currentDevice.ip, config = json });
        }

        /// <summary>
        /// 打开 IEC104 参数窗口；确定后保存其中的值，数值框无效时保留原值
        /// </summary>
        private void buttonIEC104_Click(object sender, EventArgs e)
        {
            using (IEC104ParameterForm form = new IEC104ParameterForm())
            {
                // Every key of Iec104Defaults must exist in iec104 and as a public property of
                // IEC104ParameterForm; a missing one yields null here, and the exception escapes
                // because this loop is outside the try.
                foreach (JProperty p in Iec104Defaults.Properties())
                {
                    var property = typeof(IEC104ParameterForm).GetProperty(p.Name);
                    property.SetValue(form, iec104[p.Name].ToObject(property.PropertyType));
                }
                // Cancel leaves iec104 unchanged.
                if (form.ShowDialog(this) != DialogResult.OK)
                    return;
                try
                {
                    // Values go into a new object that replaces iec104 only after every getter
                    // succeeded, so a failing getter keeps all the old values.
                    JObject values = new JObject();
                    foreach (JProperty p in Iec104Defaults.Properties())
                        values[p.Name] = JToken.FromObject(typeof(IEC104ParameterForm).GetProperty(p.Name).GetValue(form));
                    iec104 = values;
                }
                catch (Exception ex)
                {
                    // Reflection wraps a getter's exception in TargetInvocationException, so the
                    // inner message is the one shown.
                    MessageBox.Show("IEC104参数无效: " + (ex.InnerException ?? ex).Message, "提示");
                }
            }
        }

        private void buttonAddDevice_Click(object sender, EventArgs e)
        {
            string protocol = comboBoxProtocol.Text;
            // Picks the lowest free suffix by page Name: with ModbusTCP-1 and ModbusTCP-3 open, n
            // stops at 2.
            int n = 1;
            while (tabControlDevices.TabPages.ContainsKey(protocol + "-" + n))
                n++;
            addDevice(protocol, protocol + "-" + n, null);
        }

        /// <summary>
        /// 添加一个下游设备页面；config 不为空时载入该设备的配置
        /// </summary>
        private void addDevice(string protocol, string name, JObject config)
        {
            // IEC103 and DLT645 get their own controls; any other protocol string, ModbusTCP and
            // ModbusRTU included, gets a UserControlModbus with Protocol set to it.
            Control control;
            if (protocol == "IEC103")
            {
                UserControlIEC103 iec103 = new UserControlIEC103();
                if (config != null)
                {
                    // An IEC103 config splits into the datas array and the extendedParameters
                    // object, the same two keys getConfig writes.
                    iec103.setConfig((JArray)config["datas"]);
                    iec103.setExtendedParametersConfig((JObject)config["extendedParameters"]);
                }
                control = iec103;
            }
            else if (protocol == "DLT645")
            {
                UserControlDLT645 dlt645 = new UserControlDLT645();
                // Set before setConfig and reused by OnGetDeviceProperty as the meter's name.
                dlt645.deviceName = name;
                if (config != null)
                    dlt645.setConfig(config);
                control = dlt645;
            }
            else
            {
                UserControlModbus modbus = new UserControlModbus();
                modbus.Protocol = protocol;
                // Lets the Modbus page ask this form for the DLT645 data points.
                modbus.iDevicePropertyCallback = this;
                if (config != null)
                    modbus.setConfig(config);
                control = modbus;
            }
            TabPage page = new TabPage(name);
            // Name makes the page findable by ContainsKey in buttonAddDevice_Click, and Tag
            // carries the protocol that getConfig writes back.
            page.Name = name;
            page.Tag = protocol;
            control.Dock = DockStyle.Fill;
            page.Controls.Add(control);
            tabControlDevices.TabPages.Add(page);
            tabControlDevices.SelectedTab = page;
        }

        /// <summary>
        /// 全部配置：IEC104 参数和各设备（名称、协议、设备页面的配置）。
        /// Modbus 设备的从站数据点带 IEC104 类型。
        /// </summary>
        public JObject getConfig()
        {
            JArray devices = new JArray();
            foreach (TabPage page in tabControlDevices.TabPages)
            {
                JObject config;
                // Controls[0] is the single device control addDevice put on the page; a page that
                // is neither Modbus nor IEC103 is cast to UserControlDLT645.
                if (page.Controls[0] is UserControlModbus modbus)
                {
                    config = modbus.getConfig();
                    // Overwrites the datas from getConfig with those from getIEC104Config, so only
                    // the other keys come from getConfig.
                    config["datas"] = modbus.getIEC104Config()["datas"];
                }
                else if (page.Controls[0] is UserControlIEC103 iec103)
                {
                    config = new JObject { { "datas", iec103.getConfig() }, { "extendedParameters", iec103.getExtendedParametersConfig() } };
                }
                else
                {
                    config = ((UserControlDLT645)page.Controls[0]).getConfig();
                }
                // name comes from page.Text, which addDevice sets equal to Name; an entry looks
                // like {name: "DLT645-1", protocol: "DLT645", config: {...}}.
                devices.Add(new JObject { { "name", page.Text }, { "protocol", (string)page.Tag }, { "config", config } });
            }
            // Deep-cloned so callers cannot alter the stored parameters through the result.
            return new JObject { { "iec104", iec104.DeepClone() }, { "devices", devices } };
        }

        /// <summary>
        /// 载入全部配置，替换现有的设备页面
        /// </summary>
        public void setConfig(JObject json)
        {
            // iec104 is replaced before the pages and nothing is rolled back, so an error in a
            // later device leaves the new parameters and any pages already added.
            iec104 = (JObject)json["iec104"].DeepClone();
            // Disposing a TabPage removes it from tabControlDevices, so index 0 points at the next
            // page until none remain.
            while (tabControlDevices.TabPages.Count > 0)
                tabControlDevices.TabPages[0].Dispose();
            foreach (JObject device in (JArray)json["devices"])
                addDevice((string)device["protocol"], (string)device["name"], (JObject)device["config"]);
        }

        #region UdpInterface

        /// <summary>更新设备列表</summary>
        public void update(ArrayList list)
        {
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => update(list)));
                return;
            }
            listViewDevice.Items.Clear();
            foreach (DeviceInfo device in list)
            {
                // Tag keeps the DeviceInfo for listViewDevice_SelectedIndexChanged.
                ListViewItem item = new ListViewItem(new[] { device.ip, device.mac, device.model });
                item.Tag = device;
                listViewDevice.Items.Add(item);
            }
            Console.WriteLine("搜索到 " + list.Count + " 台设备");
        }

        /// <summary>读取配置的结果</summary>
        public void result(Result r)
        {
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => result(r)));
                return;
            }
            // Only configuration-read replies with code 200 are applied; others are dropped
            // silently.
            if (r.type != (int)UdpComm.SUB_COMMAND.GETDATACONFIG || r.code != 200)
                return;
            try
            {
                // A parse or structure error is logged, but setConfig may already have changed the
                // form.
                setConfig(JObject.Parse((string)r.o));
                Console.WriteLine("配置已载入");
            }
            catch (Exception ex)
            {
                Console.WriteLine("解析配置失败: " + ex.Message);
            }
        }

        #endregion

        /// <summary>
        /// 各 DLT645 电表已勾选并命名的数据点
        /// </summary>
        public List<DeviceProperty> OnGetDeviceProperty()
        {
            // One DeviceProperty per DLT645 page, in tab order, named by that page's deviceName;
            // other pages are skipped.
            List<DeviceProperty> list = new List<DeviceProperty>();
            foreach (TabPage page in tabControlDevices.TabPages)
            {
                UserControlDLT645 dlt645 = page.Controls[0] as UserControlDLT645;
                if (dlt645 == null)
                    continue;
                DeviceProperty device = new DeviceProperty();
                device.name = dlt645.deviceName;
                dlt645.getDataPointProperty(device);
                list.Add(device);
            }
            return list;
        }

        private void listViewDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewDevice.SelectedItems.Count > 0)
                currentDevice = (DeviceInfo)listViewDevice.SelectedItems[0].Tag;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                udpComm.close();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// comboBoxNetCard's handler is wired here, so fillNetCardList's first selection reaches
        /// udpComm. Docking runs from panelTop, added last, inward, and tabControlDevices fills the
        /// rest. The protocol list fixes which strings addDevice receives, with ModbusTCP
        /// preselected.
        /// </summary>
        private void InitializeComponent()
        {
            panelTop = new FlowLayoutPanel();
            labelNetCard = new Label();
            comboBoxNetCard = new ComboBox();
            buttonSearch = new Button();
            buttonRead = new Button();
            buttonWrite = new Button();
            buttonIEC104 = new Button();
            comboBoxProtocol = new ComboBox();
            buttonAddDevice = new Button();
            listViewDevice = new ListView();
            columnHeaderIp = new ColumnHeader();
            columnHeaderMac = new ColumnHeader();
            columnHeaderModel = new ColumnHeader();
            tabControlDevices = new CloseableTabControl();
            textBoxConsole = new TextBox();
            panelTop.SuspendLayout();
            SuspendLayout();
            // panelTop
            panelTop.Controls.AddRange(new Control[] { labelNetCard, comboBoxNetCard, buttonSearch, buttonRead, buttonWrite, buttonIEC104, comboBoxProtocol, buttonAddDevice });
            panelTop.Dock = DockStyle.Top;
            panelTop.Name = "panelTop";
            panelTop.Size = new Size(1200, 34);
            panelTop.TabIndex = 0;
            // labelNetCard
            labelNetCard.Name = "labelNetCard";
            labelNetCard.Size = new Size(40, 28);
            labelNetCard.Text = "网卡";
            labelNetCard.TextAlign = ContentAlignment.MiddleRight;
            // comboBoxNetCard
            comboBoxNetCard.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxNetCard.Name = "comboBoxNetCard";
            comboBoxNetCard.Size = new Size(140, 20);
            comboBoxNetCard.SelectedIndexChanged += comboBoxNetCard_SelectedIndexChanged;
            // buttonSearch
            buttonSearch.Name = "buttonSearch";
            buttonSearch.Size = new Size(90, 28);
            buttonSearch.Text = "搜索设备";
            buttonSearch.Click += buttonSearch_Click;
            // buttonRead
            buttonRead.Name = "buttonRead";
            buttonRead.Size = new Size(90, 28);
            buttonRead.Text = "读取配置";
            buttonRead.Click += buttonRead_Click;
            // buttonWrite
            buttonWrite.Name = "buttonWrite";
            buttonWrite.Size = new Size(90, 28);
            buttonWrite.Text = "写入配置";
            buttonWrite.Click += buttonWrite_Click;
            // buttonIEC104
            buttonIEC104.Name = "buttonIEC104";
            buttonIEC104.Size = new Size(100, 28);
            buttonIEC104.Text = "IEC104参数";
            buttonIEC104.Click += buttonIEC104_Click;
            // comboBoxProtocol
            comboBoxProtocol.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxProtocol.Items.AddRange(new object[] { "ModbusTCP", "ModbusRTU", "IEC103", "DLT645" });
            comboBoxProtocol.Name = "comboBoxProtocol";
            comboBoxProtocol.SelectedIndex = 0;
            comboBoxProtocol.Size = new Size(110, 20);
            // buttonAddDevice
            buttonAddDevice.Name = "buttonAddDevice";
            buttonAddDevice.Size = new Size(90, 28);
            buttonAddDevice.Text = "添加设备";
            buttonAddDevice.Click += buttonAddDevice_Click;
            // listViewDevice
            listViewDevice.Columns.AddRange(new ColumnHeader[] { columnHeaderIp, columnHeaderMac, columnHeaderModel });
            listViewDevice.Dock = DockStyle.Left;
            listViewDevice.FullRowSelect = true;
            listViewDevice.HideSelection = false;
            listViewDevice.MultiSelect = false;
            listViewDevice.Name = "listViewDevice";
            listViewDevice.Size = new Size(320, 600);
            listViewDevice.TabIndex = 1;
            listViewDevice.UseCompatibleStateImageBehavior = false;
            listViewDevice.View = View.Details;
            listViewDevice.SelectedIndexChanged += listViewDevice_SelectedIndexChanged;
            columnHeaderIp.Text = "IP";
            columnHeaderIp.Width = 100;
            columnHeaderMac.Text = "MAC";
            columnHeaderMac.Width = 120;
            columnHeaderModel.Text = "型号";
            columnHeaderModel.Width = 90;
            // tabControlDevices
            tabControlDevices.Dock = DockStyle.Fill;
            tabControlDevices.Name = "tabControlDevices";
            tabControlDevices.TabIndex = 2;
            // textBoxConsole
            textBoxConsole.Dock = DockStyle.Bottom;
            textBoxConsole.Multiline = true;
            textBoxConsole.Name = "textBoxConsole";
            textBoxConsole.ReadOnly = true;
            textBoxConsole.ScrollBars = ScrollBars.Vertical;
            textBoxConsole.Size = new Size(1200, 90);
            textBoxConsole.TabIndex = 3;
            // MainForm
            ClientSize = new Size(1200, 720);
            Controls.Add(tabControlDevices);
            Controls.Add(listViewDevice);
            Controls.Add(textBoxConsole);
            Controls.Add(panelTop);
            Name = "MainForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "IEC104 网关配置";
            panelTop.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
