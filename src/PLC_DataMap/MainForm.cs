/*
 * Lets the user pick a network card, find devices over UDP, choose one, and read or write its
 * mapping configuration as JSON through a per-protocol UserControlParameter. UdpComm reports back
 * through update and result, which move onto the UI thread before touching controls. Choosing a
 * manufacturer refills the protocol list, and choosing a protocol swaps in a fresh parameter
 * control, so the constructor's first selection already builds one. Before each search, read or
 * write, setLocalIp points UdpComm at the selected card, and read or write first needs a device
 * picked in the list.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using IxsaNor.BACnetMqttGateway.Library;
using IxsaNor.PLC_DataMap.Udp;

namespace IxsaNor.PLC_DataMap
{
    /// <summary>
    /// PLC 数据映射工具主窗口：选网卡、搜索设备，按厂商/协议显示 UserControlParameter，
    /// 读取/写入设备的映射配置。
    /// </summary>
    public class MainForm : Form, UdpInterface
    {
        private UdpComm _udpComm;
        /// <summary>
        /// Set only when a row is selected; clearing the selection or the list keeps the previous
        /// device.
        /// </summary>
        private DeviceInfo _currentDevice;
        /// <summary>
        /// Null until the first protocol selection, then replaced by a new control on every
        /// protocol change.
        /// </summary>
        private UserControlParameter _parameter;

        private IContainer components;
        private FlowLayoutPanel panelTop;
        private Label labelNetCard;
        private ComboBox comboBox_NetCard;
        private Button buttonSearch;
        private Label labelManufacturer;
        private ComboBox comboBoxManufacturer;
        private Label labelProtocol;
        private ComboBox comboBoxProtocol;
        private Button buttonReadConfig;
        private Button buttonWriteConfig;
        private ListView listViewDevice;
        private ColumnHeader columnIp;
        private ColumnHeader columnMac;
        private ColumnHeader columnModel;
        private Panel panelParameter;
        private TextBox textBoxConsole;

        public MainForm()
        {
            InitializeComponent();
            _udpComm = new UdpComm();
            _udpComm.udpInterface = this;
            // Redirected before fillNetCardList so its failure message also lands in
            // textBoxConsole.
            Console.SetOut(new BACnetMqttGateway.TextBoxWriter(textBoxConsole));
            fillNetCardList();
            // Adds each manufacturer once, in the order it first appears in PLCAddress.plcAddress.
            foreach (PLCAddress.PLCAddressInfo info in PLCAddress.plcAddress)
            {
                if (!comboBoxManufacturer.Items.Contains(info.manufacturer))
                    comboBoxManufacturer.Items.Add(info.manufacturer);
            }
            // Fires comboBoxManufacturer_SelectedIndexChanged, which selects the first protocol
            // and thereby creates the first parameter control; with an empty plcAddress this
            // assignment throws ArgumentOutOfRangeException.
            comboBoxManufacturer.SelectedIndex = 0;
        }

        private void fillNetCardList()
        {
            try
            {
                comboBox_NetCard.Items.AddRange(MyTool.NetCardList().ToArray());
                // Index -1 leaves nothing selected when no card was found; an enumeration failure
                // is only logged and leaves the list empty.
                comboBox_NetCard.SelectedIndex = comboBox_NetCard.Items.Count > 0 ? 0 : -1;
            }
            catch (Exception ex)
            {
                Console.WriteLine("枚举网卡失败: " + ex.Message);
            }
        }

        /// <summary>UDP 用所选网卡的 IP；换了网卡就关掉旧套接字，下次发送时按新 IP 重开</summary>
        private void setLocalIp()
        {
            string ip = BACnetMqttGateway.Config.ConfigIO.IpOfDisplay(comboBox_NetCard.Text);
            // The socket is closed only when the IP differs, so repeated actions on the same card
            // reuse it.
            if (ip != _udpComm.locolIp)
            {
                _udpComm.close();
                _udpComm.locolIp = ip;
            }
        }

        private void comboBoxManufacturer_SelectedIndexChanged(object sender, EventArgs e)
        {
            comboBoxProtocol.Items.Clear();
            foreach (PLCAddress.PLCAddressInfo info in PLCAddress.plcAddress)
            {
                if (info.manufacturer == comboBoxManufacturer.Text)
                    comboBoxProtocol.Items.Add(info.protocol);
            }
            // After Clear the combo has no selection, so setting index 0 raises the protocol
            // handler and rebuilds the parameter control even when the protocol text is unchanged.
            comboBoxProtocol.SelectedIndex = 0;
        }

        /// <summary>按所选厂商和协议换一个新的参数控件（厂商和协议须在 Load 之前设好）</summary>
        private void comboBoxProtocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            UserControlParameter old = _parameter;
            _parameter = new UserControlParameter();
            _parameter.Manufacturer = comboBoxManufacturer.Text;
            _parameter.Proctol = comboBoxProtocol.Text;
            _parameter.Dock = DockStyle.Fill;
            // The new control is added before the old one is disposed; Dispose also removes the
            // old control from panelParameter, so only the newest one stays in the panel.
            panelParameter.Controls.Add(_parameter);
            if (old != null)
                old.Dispose();
        }

        private void buttonSearch_Click(object sender, EventArgs e)
        {
            setLocalIp();
            Console.WriteLine("搜索设备...");
            _udpComm.search();
        }

        /// <summary>
        /// Shared by read and write: null after a prompt when no device is chosen, otherwise a
        /// request carrying only the device's mac and ip, with the local IP refreshed first.
        /// </summary>
        private UdpComm.DeviceConfig deviceConfig()
        {
            if (_currentDevice == null)
            {
                MessageBox.Show("请先搜索并选择设备", "提示");
                return null;
            }
            setLocalIp();
            UdpComm.DeviceConfig config = new UdpComm.DeviceConfig();
            config.mac = _currentDevice.mac;
            config.ip = _currentDevice.ip;
            return config;
        }

        private void buttonReadConfig_Click(object sender, EventArgs e)
        {
            UdpComm.DeviceConfig config = deviceConfig();
            if (config == null)
                return;
            Console.WriteLine("读取设备配置... " + config.ip);
            _udpComm.getDevConfig(config);
        }

        private void buttonWriteConfig_Click(object sender, EventArgs e)
        {
            UdpComm.DeviceConfig config = deviceConfig();
            if (config == null)
                return;
            // Compact JSON from the current parameter control, built for whichever manufacturer
            // and protocol are selected now.
            config.config = _parameter.getConfig().ToString(Newtonsoft.Json.Formatting.None);
            Console.WriteLine("写入设备配置... " + config.ip);
            _udpComm.writeDevConfig(config);
        }

        private void listViewDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listViewDevice.SelectedItems.Count > 0)
                _currentDevice = (DeviceInfo)listViewDevice.SelectedItems[0].Tag;
        }

        #region UdpInterface

        /// <summary>更新设备列表（UdpComm 在工作线程上回调）</summary>
        public void update(ArrayList list)
        {
            // BeginInvoke queues the same call on the UI thread and returns at once, so the
            // calling thread does not wait for the list to redraw.
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => update(list)));
                return;
            }
            listViewDevice.Items.Clear();
            // Each item keeps its DeviceInfo in Tag for listViewDevice_SelectedIndexChanged; an
            // element of another type throws InvalidCastException here.
            foreach (DeviceInfo device in list)
            {
                ListViewItem item = new ListViewItem(device.ip);
                item.SubItems.Add(device.mac);
                item.SubItems.Add(device.model);
                item.Tag = device;
                listViewDevice.Items.Add(item);
            }
            Console.WriteLine("搜索到 " + list.Count + " 台设备");
        }

        /// <summary>读取结果：按配置里的厂商和协议换参数控件，再填入配置</summary>
        public void result(Result r)
        {
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => result(r)));
                return;
            }
            // Replies other than a configuration read with code 0xC8 are dropped without a
            // message.
            if (r.type != Convert.ToInt32(UdpComm.SUB_COMMAND.GETDATACONFIG) || r.code != 0xC8)
                return;
            try
            {
                JObject json = JObject.Parse((string)r.o);
                // Each selection change can rebuild _parameter through the combo handlers, so
                // setConfig must come last to reach the control matching the JSON; if both values
                // already match, the existing control is kept and filled.
                comboBoxManufacturer.SelectedItem = (string)json["manufacturer"];
                comboBoxProtocol.SelectedItem = (string)json["protocol"];
                _parameter.setConfig(json);
            }
            catch (Exception ex)
            {
                Console.WriteLine("解析配置失败: " + ex.Message);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _udpComm.close();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docking is laid out from the last-added control inward: panelTop takes the top,
        /// textBoxConsole the bottom, listViewDevice the left, and panelParameter fills what
        /// remains.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            panelTop = new FlowLayoutPanel();
            labelNetCard = new Label();
            comboBox_NetCard = new ComboBox();
            buttonSearch = new Button();
            labelManufacturer = new Label();
            comboBoxManufacturer = new ComboBox();
            labelProtocol = new Label();
            comboBoxProtocol = new ComboBox();
            buttonReadConfig = new Button();
            buttonWriteConfig = new Button();
            listViewDevice = new ListView();
            columnIp = new ColumnHeader();
            columnMac = new ColumnHeader();
            columnModel = new ColumnHeader();
            panelParameter = new Panel();
            textBoxConsole = new TextBox();
            panelTop.SuspendLayout();
            SuspendLayout();
            // panelTop
            panelTop.Controls.AddRange(new Control[] { labelNetCard, comboBox_NetCard, buttonSearch, labelManufacturer, comboBoxManufacturer,
                labelProtocol, comboBoxProtocol, buttonReadConfig, buttonWriteConfig });
            panelTop.Dock = DockStyle.Top;
            panelTop.Name = "panelTop";
            panelTop.Size = new Size(1200, 32);
            panelTop.TabIndex = 0;
            // labelNetCard
            labelNetCard.Name = "labelNetCard";
            labelNetCard.Size = new Size(50, 26);
            labelNetCard.Text = "网卡";
            labelNetCard.TextAlign = ContentAlignment.MiddleRight;
            // comboBox_NetCard
            comboBox_NetCard.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox_NetCard.Name = "comboBox_NetCard";
            comboBox_NetCard.Size = new Size(220, 20);
            comboBox_NetCard.TabIndex = 1;
            // buttonSearch
            buttonSearch.Name = "buttonSearch";
            buttonSearch.Size = new Size(80, 26);
            buttonSearch.TabIndex = 2;
            buttonSearch.Text = "搜索设备";
            buttonSearch.UseVisualStyleBackColor = true;
            buttonSearch.Click += buttonSearch_Click;
            // labelManufacturer
            labelManufacturer.Name = "labelManufacturer";
            labelManufacturer.Size = new Size(50, 26);
            labelManufacturer.Text = "厂商";
            labelManufacturer.TextAlign = ContentAlignment.MiddleRight;
            // comboBoxManufacturer
            comboBoxManufacturer.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxManufacturer.Name = "comboBoxManufacturer";
            comboBoxManufacturer.Size = new Size(120, 20);
            comboBoxManufacturer.TabIndex = 3;
            comboBoxManufacturer.SelectedIndexChanged += comboBoxManufacturer_SelectedIndexChanged;
            // labelProtocol
            labelProtocol.Name = "labelProtocol";
            labelProtocol.Size = new Size(50, 26);
            labelProtocol.Text = "协议";
            labelProtocol.TextAlign = ContentAlignment.MiddleRight;
            // comboBoxProtocol
            comboBoxProtocol.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxProtocol.Name = "comboBoxProtocol";
            comboBoxProtocol.Size = new Size(120, 20);
            comboBoxProtocol.TabIndex = 4;
            comboBoxProtocol.SelectedIndexChanged += comboBoxProtocol_SelectedIndexChanged;
            // buttonReadConfig
            buttonReadConfig.Name = "buttonReadConfig";
            buttonReadConfig.Size = new Size(80, 26);
            buttonReadConfig.TabIndex = 5;
            buttonReadConfig.Text = "读取配置";
            buttonReadConfig.UseVisualStyleBackColor = true;
            buttonReadConfig.Click += buttonReadConfig_Click;
            // buttonWriteConfig
            buttonWriteConfig.Name = "buttonWriteConfig";
            buttonWriteConfig.Size = new Size(80, 26);
            buttonWriteConfig.TabIndex = 6;
            buttonWriteConfig.Text = "写入配置";
            buttonWriteConfig.UseVisualStyleBackColor = true;
            buttonWriteConfig.Click += buttonWriteConfig_Click;
            // listViewDevice
            columnIp.Text = "IP";
            columnIp.Width = 110;
            columnMac.Text = "MAC";
            columnMac.Width = 130;
            columnModel.Text = "型号";
            columnModel.Width = 90;
            listViewDevice.Columns.AddRange(new ColumnHeader[] { columnIp, columnMac, columnModel });
            listViewDevice.Dock = DockStyle.Left;
            listViewDevice.FullRowSelect = true;
            listViewDevice.HideSelection = false;
            listViewDevice.MultiSelect = false;
            listViewDevice.Name = "listViewDevice";
            listViewDevice.Size = new Size(314, 520);
            listViewDevice.TabIndex = 7;
            listViewDevice.View = View.Details;
            listViewDevice.SelectedIndexChanged += listViewDevice_SelectedIndexChanged;
            // panelParameter
            panelParameter.Dock = DockStyle.Fill;
            panelParameter.Name = "panelParameter";
            panelParameter.TabIndex = 8;
            // textBoxConsole
            textBoxConsole.Dock = DockStyle.Bottom;
            textBoxConsole.Multiline = true;
            textBoxConsole.Name = "textBoxConsole";
            textBoxConsole.ReadOnly = true;
            textBoxConsole.ScrollBars = ScrollBars.Vertical;
            textBoxConsole.Size = new Size(1200, 110);
            textBoxConsole.TabIndex = 9;
            // MainForm
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1200, 660);
            Controls.Add(panelParameter);
            Controls.Add(listViewDevice);
            Controls.Add(textBoxConsole);
            Controls.Add(panelTop);
            Name = "MainForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "PLC 数据映射配置";
            panelTop.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
