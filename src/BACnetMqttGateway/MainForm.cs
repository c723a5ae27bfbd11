/*
 * Runs the gateway configuration window: it keeps one in-memory GatewayConfig, shows its sections
 * as a tree whose nodes open editor tabs, and exchanges data with a selected device over UDP. The
 * tree is built from _config and _model, and the product model decides whether the BACnet and MQTT
 * branches appear. Node tags hold references into _config, so editors change the same objects that
 * are later validated, saved or sent. Editors write back only when flushed, so every rebuild, tab
 * change, save and device write calls flushAllTabs first. Node names are colon-joined paths that
 * double as tab keys, so closing tabs by prefix drops the editors of renumbered or removed
 * children. Device operations run on background threads and report back through the UdpInterface
 * callbacks, which re-post themselves to the UI thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;
using System.Windows.Forms;
using IxsaNor.BACnetMqttGateway.Config;
using IxsaNor.BACnetMqttGateway.Model;
using IxsaNor.BACnetMqttGateway.UserControls;
using IxsaNor.BACnetMqttGateway.Udp;

namespace IxsaNor.BACnetMqttGateway
{
    public partial class MainForm : Form, UdpInterface
    {
        /// <summary>支持的串口</summary>
        private static readonly string[] SerialPorts = { "COM1", "COM2", "COM3", "COM4" };

        /// <summary>
        /// Shared by all device actions. Each action first sets it to the local address picked in
        /// the network card box, then calls it on a background thread. It reports back through this
        /// form's update, result and progress methods.
        /// </summary>
        private UdpComm _udpComm;
        /// <summary>
        /// The device picked in the device list. It is the target of config read and write, reboot,
        /// restore, firmware update and the network tab, and it stays set after the list is
        /// refreshed until another row is selected.
        /// </summary>
        private DeviceInfo _currentDevice;

        /// <summary>当前配置</summary>
        private GatewayConfig _config;

        /// <summary>当前产品型号（按型号取舍功能节）</summary>
        private ProductModel _model;

        /// <summary>Load 时是否已完成型号步骤（启动先弹型号选择）</summary>
        private bool _modelChosen;

        private bool _loadingUi;

        /// <summary>"网络配置"页签，LAN/WAN/WIFI 参数面板</summary>
        private UserControlNetConfig _netCfg;

        /// <summary>树右键菜单（复用）</summary>
        private ContextMenuStrip _nodeMenu;

        /// <summary>
        /// Passing null leaves _modelChosen false, so Load shows the model selection dialog.
        /// </summary>
        public MainForm()
            : this(null)
        {
        }

        /// <summary>按产品型号打开；model=null 时使用默认型号</summary>
        public MainForm(ProductModel model)
        {
            InitializeComponent();
            // The UDP helper gets this form as its callback target, so its results arrive in
            // update, result and progress.
            _udpComm = new UdpComm(this);
            _config = new GatewayConfig();
            _model = model ?? ProductCatalog.Default;
            // Records whether the caller supplied a model; Load uses this to skip the startup
            // dialog.
            _modelChosen = model != null;

            // 重定向Console输出到文本框
            Console.SetOut(new TextBoxWriter(textBoxConsole));

            // The card list is filled before anything can send, because every UDP action reads its
            // local address from this box.
            fillNetCardList();
            // The network tab's panel is created once here and survives tree rebuilds;
            // closeAllTabs only detaches its page, and showReservedTab puts the page back.
            initNetConfigTab();
            applyModelToUi();
            // Builds the tree for the given or default model; on return the device list tab is
            // open because the first node gets selected.
            rebuildTree();
        }

        /// <summary>启动时弹出产品型号选择</summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // A model given to the constructor, or an earlier run of this handler, skips the
            // dialog.
            if (_modelChosen)
                return;
            // Set before the dialog, so cancelling still counts as a choice and the default model
            // stays.
            _modelChosen = true;

            SelectModelForm dlg = new SelectModelForm();
            if (dlg.ShowDialog(this) == DialogResult.OK && dlg.SelectedModel != null)
            {
                // The new model's sections are added before the tree is built, because the BACnet
                // and MQTT builders read them from _config.
                _model = dlg.SelectedModel;
                ensureModelSections();
                applyModelToUi();
                rebuildTree();
                Console.WriteLine("产品型号: " + _model.Name
                    + "（可点工具栏“切换型号”更改）");
            }
            else
            {
                Console.WriteLine("保持当前产品型号: "
                    + (_model != null ? _model.Name : "?"));
            }
        }

        /// <summary>把当前型号显示到 UI 顶部与窗口标题</summary>
        private void applyModelToUi()
        {
            // While no model is known nothing is changed, and the labels and title keep their
            // current text.
            if (_model == null)
                return;
            labelModel.Text = "产品型号: " + _model.Name;
            labelModelTip.Text = _model.Description
                + "　（gateway.json 结构一致，仅按型号取舍功能节；"
                + "树上不出现的功能节保存时裁剪）";
            Text = "MB 网关配置 V1.0 - " + _model.Name;
        }

        /// <summary>切换产品型号（工具栏按钮）：先落盘当前编辑，再换型号并重建树</summary>
        private void btnModel_Click(object sender, EventArgs e)
        {
            // A cancelled dialog, or one that returns no model, leaves everything as it was.
            SelectModelForm dlg = new SelectModelForm();
            if (dlg.ShowDialog(this) != DialogResult.OK || dlg.SelectedModel == null)
                return;
            // Models are compared by Name, so picking the current model again keeps the tree and
            // the open tabs untouched.
            if (_model != null && dlg.SelectedModel.Name == _model.Name)
                return;

            // Open editors are flushed while their tabs still exist; rebuildTree closes them, and
            // any edits not flushed by then would be lost.
            flushAllTabs();
            _model = dlg.SelectedModel;
            // ensureModelSections only adds missing sections. Sections the new model lacks stay in
            // _config and are listed below; they are dropped only when saving or sending.
            ensureModelSections();
            applyModelToUi();
            rebuildTree();

            List<string> trimmed = ConfigIO.PeekTrimmed(_config, _model);
            Console.WriteLine("已切换产品型号: " + _model.Name);
            foreach (string s in trimmed)
                Console.WriteLine("  ! " + s + " 节不属本型号，保存/下发时将裁剪");
        }

        /// <summary>按型号保证节对象存在</summary>
        private void ensureModelSections()
        {
            // Example: a model with HasBacnet and no bacnet section gets an empty BacnetConfig. A
            // section that is already present is never replaced or removed here.
            if (_model != null && _model.HasBacnet && _config.Bacnet == null)
                _config.Bacnet = new BacnetConfig();
            if (_model != null && _model.HasMqtt && _config.Mqtt == null)
                _config.Mqtt = new List<MqttConnector>();
        }

        /// <summary>初始化“网络配置”页签，关联设备读写</summary>
        private void initNetConfigTab()
        {
            // The panel gets callbacks rather than the UDP object. It asks for the current device
            // through DeviceProvider at call time and sends through the three wrappers below.
            _netCfg = new UserControlNetConfig();
            _netCfg.Dock = DockStyle.Fill;
            // The field is read on every call, so the panel always targets the device currently
            // selected in the list.
            _netCfg.DeviceProvider = delegate { return _currentDevice; };
            _netCfg.SendGetConfig = delegate(DeviceInfo d, string json) { sendGetIpConfig(d, json); };
            _netCfg.SendSetConfig = delegate(DeviceInfo d, string json) { sendSetIpConfig(d, json); };
            _netCfg.SendWifiScan = delegate(DeviceInfo d) { sendWifiScan(d); };
            tabPageNet.Controls.Add(_netCfg);
        }

        /// <summary>读取网络配置</summary>
        private void sendGetIpConfig(DeviceInfo d, string json)
        {
            // The local address is set on the UI thread before the worker starts; the panel then
            // gets its answer through result, which hands type 104 replies to it.
            _udpComm.setLocalIp(netCardIp());
            // A background thread does not keep the process alive after the window closes.
            new Thread(delegate() { _udpComm.getIpConfig(d, json); })
            {
                IsBackground = true
            }.Start();
        }

        /// <summary>写回网络配置</summary>
        private void sendSetIpConfig(DeviceInfo d, string json)
        {
            _udpComm.setLocalIp(netCardIp());
            new Thread(delegate() { _udpComm.setIpConfig(d, json); })
            {
                IsBackground = true
            }.Start();
        }

        /// <summary>扫描WiFi接入点</summary>
        private void sendWifiScan(DeviceInfo d)
        {
            // WiFi scan answers reach the panel through result, which passes type 105 replies to
            // ApplyWifiScanResult.
            _udpComm.setLocalIp(netCardIp());
            new Thread(delegate() { _udpComm.getWifiScan(d); })
            {
                IsBackground = true
            }.Start();
        }

        private void fillNetCardList()
        {
            try
            {
                // The current choice is read before the box is cleared, so after a refresh the
                // same IP stays selected if its card is still up.
                string keep = netCardIp();
                comboBox_NetCard.Items.Clear();
                foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    // Only interfaces that are up are listed, and of those only IPv4 unicast
                    // addresses; loopback addresses are skipped below.
                    if (nic.OperationalStatus != OperationalStatus.Up)
                        continue;
                    var props = nic.GetIPProperties();
                    foreach (var ipInfo in props.UnicastAddresses)
                    {
                        if (ipInfo.Address.AddressFamily != System.Net.Sockets.AddressFamily.InterNetwork)
                            continue;
                        string ip = ipInfo.Address.ToString();
                        if (ip.StartsWith("127."))
                            continue;
                        // Entries read as the IP followed by the interface name in parentheses;
                        // IpOfDisplay takes the IP back out of this form.
                        comboBox_NetCard.Items.Add(ip + " (" + nic.Name + ")");
                    }
                }
                // Example: if the kept IP is now the third entry, keepIdx becomes 2. If that IP is
                // gone the first entry is chosen, and an empty list leaves no selection (-1).
                int keepIdx = -1;
                for (int i = 0; i < comboBox_NetCard.Items.Count; i++)
                {
                    if (ConfigIO.IpOfDisplay(comboBox_NetCard.Items[i].ToString()) == keep)
                    {
                        keepIdx = i;
                        break;
                    }
                }
                comboBox_NetCard.SelectedIndex = keepIdx >= 0 ? keepIdx
                    : comboBox_NetCard.Items.Count > 0 ? 0 : -1;
            }
            catch (Exception ex)
            {
                // Errors are only logged; the box keeps whatever entries were added before the
                // failure.
                Console.WriteLine("枚举网卡失败: " + ex.Message);
            }
        }

        /// <summary>解析出网卡（"IP (Name)" 写法时返回 IP 部分）</summary>
        private string netCardIp()
        {
            // This reads the box text rather than the selected item, so a value typed into the box
            // is used as well.
            return ConfigIO.IpOfDisplay(comboBox_NetCard.Text);
        }

        private void btnRefreshNet_Click(object sender, EventArgs e)
        {
            fillNetCardList();
            Console.WriteLine("网卡列表已刷新 (" + comboBox_NetCard.Items.Count + " 项)");
        }

        #region 树 / Tab 维护

        /// <summary>重建整棵功能树（节来自 _model）</summary>
        private void rebuildTree()
        {
            // Edits are written back before the tabs close, since the rebuilt nodes get new tags
            // and the old editors are discarded.
            flushAllTabs();
            // Every tab goes, including the two fixed pages; the device list page comes back when
            // the first node is selected below.
            closeAllTabs();

            // This runs before the builders, which expect the model's sections to exist in
            // _config.
            ensureModelSections();

            // BeginUpdate and EndUpdate keep the tree from repainting for each added node.
            treeView.BeginUpdate();
            treeView.Nodes.Clear();
            addTopTreeNodes();
            // Modbus and virtual points are built for every model; BACnet and MQTT are built only
            // when the model has them.
            buildModbusTree();
            buildVirtualTree();
            if (_model != null && _model.HasBacnet)
                buildBacnetTree();
            if (_model != null && _model.HasMqtt)
                buildMqttTree();
            treeView.EndUpdate();

            treeView.ExpandAll();
            // When no node is selected after the rebuild, the first node (the device list) is
            // selected and its tab opened.
            if (treeView.SelectedNode == null && treeView.Nodes.Count > 0)
            {
                treeView.SelectedNode = treeView.Nodes[0];
                openTab(treeView.Nodes[0]);
            }
        }

        /// <summary>顶部固定节点：设备列表、网络配置</summary>
        private void addTopTreeNodes()
        {
            // The two fixed nodes carry marker tags only. openTab recognises them by tag type and
            // shows the two fixed pages instead of creating editors.
            TreeNode devices = new TreeNode("设备列表");
            devices.Name = "devices";
            devices.Tag = new DevicesNodeTag();
            devices.ToolTipText = "搜索并选择局域网内的网关设备";
            treeView.Nodes.Add(devices);

            TreeNode netcfg = new TreeNode("网络配置");
            netcfg.Name = "netcfg";
            netcfg.Tag = new NetConfigNodeTag();
            netcfg.ToolTipText = "设备 LAN/WAN/WIFI 网络参数（IP/掩码/网关/DNS/DHCP/WiFi）";
            treeView.Nodes.Add(netcfg);
        }

        /// <summary>Modbus 节：串口 + TCP 通道</summary>
        private void buildModbusTree()
        {
            // Missing Modbus pieces are created in _config itself, so later code can assume that
            // Modbus, SerialPorts and Tcp are not null.
            if (_config.Modbus == null)
                _config.Modbus = new ModbusConfig();
            if (_config.Modbus.SerialPorts == null)
                _config.Modbus.SerialPorts = new List<SerialPortConfig>();
            if (_config.Modbus.Tcp == null)
                _config.Modbus.Tcp = new TcpChannelConfig();

            // The Modbus root has no tag, so selecting it opens nothing and right-clicking it
            // shows no menu.
            TreeNode modbus = new TreeNode("Modbus");
            modbus.Name = "modbus";
            modbus.ToolTipText = "串口/TCP 主从通道（RTU/ASCII）与寄存器节标签；指令自动生成";
            treeView.Nodes.Add(modbus);

            // Every fixed port gets a node even when _config has no entry for it; that entry is
            // created only when the port's editor is first opened.
            foreach (string port in SerialPorts)
            {
                SerialPortConfig sc = findSerial(port);
                TreeNode node = createSerialNode(port, sc);
                modbus.Nodes.Add(node);
            }

            TreeNode tcpNode = new TreeNode("TCP");
            tcpNode.Name = "modbus:tcp";
            tcpNode.Tag = new TcpNodeTag();
            tcpNode.ToolTipText = "TCP 通道参数（监听端口/连接数/时序）；主站=一条 TCP 连接，其下挂外部从站";
            modbus.Nodes.Add(tcpNode);
            // addTcpChildren reads the TCP channel from _config, not from the node.
            addTcpChildren(tcpNode);
        }

        /// <summary>在配置中按串口号查找</summary>
        private SerialPortConfig findSerial(string port)
        {
            // Null entries are skipped and the first entry with a matching Port wins, so a later
            // entry with the same port is not reached.
            foreach (SerialPortConfig sc in _config.Modbus.SerialPorts)
            {
                if (sc != null && sc.Port == port)
                    return sc;
            }
            return null;
        }

        /// <summary>按串口号取出配置；没有则新建</summary>
        private SerialPortConfig getOrCreateSerial(string port)
        {
            // Called when a serial editor opens; the new entry is appended to _config so it is
            // saved with the rest.
            SerialPortConfig sc = findSerial(port);
            if (sc == null)
            {
                sc = new SerialPortConfig();
                sc.Port = port;
                _config.Modbus.SerialPorts.Add(sc);
            }
            return sc;
        }

        /// <summary>
        /// Names such as "modbus:serial:COM1" become the prefix of the port's child node names and
        /// tab keys.
        /// </summary>
        private TreeNode createSerialNode(string port, SerialPortConfig sc)
        {
            TreeNode node = new TreeNode();
            node.Name = "modbus:serial:" + port;
            SerialNodeTag tag = new SerialNodeTag();
            tag.PortName = port;
            tag.Serial = sc;
            tag.Node = node;
            node.Tag = tag;
            updateSerialNodeText(node);
            // A port without a config entry has no children yet.
            if (sc != null)
                addSerialChildren(node, sc);
            return node;
        }

        private void updateSerialNodeText(TreeNode node)
        {
            SerialNodeTag tag = node.Tag as SerialNodeTag;
            if (tag == null)
                return;
            // Example: a port whose Mode is empty shows "COM1  -  未设置"; a port with a mode shows
            // its ModeDisplayName after the dash.
            string modeName = tag.Serial != null ? tag.Serial.ModeDisplayName : "未设置";
            node.Text = tag.PortName + ((tag.Serial == null || String.IsNullOrEmpty(tag.Serial.Mode))
                ? "  -  未设置" : "  -  " + modeName);
        }

        /// <summary>主站模式下的外部从站列表（只用 masters[0]，额外主站里的从站并进来）</summary>
        private List<ExternalSlaveConfig> getSerialSlaves(SerialPortConfig sc, bool create)
        {
            // A null list is replaced first so that the steps below can index it.
            if (sc.Masters == null)
                sc.Masters = new List<MasterConfig>();
            if (sc.Masters.Count == 0)
            {
                // With create false and no master, a new list is returned that is not attached to
                // sc, so anything added to it is not kept. Callers that add slaves pass true.
                if (!create)
                    return new List<ExternalSlaveConfig>();
                sc.Masters.Add(new MasterConfig());
            }
            // A null first master is replaced in place, so the returned list always belongs to
            // sc.Masters[0].
            MasterConfig m0 = sc.Masters[0];
            if (m0 == null)
            {
                m0 = new MasterConfig();
                sc.Masters[0] = m0;
            }
            if (m0.Slaves == null)
                m0.Slaves = new List<ExternalSlaveConfig>();
            // 把额外主站里的从站归并到 masters[0]，避免丢失
            for (int m = 1; m < sc.Masters.Count; m++)
            {
                MasterConfig extra = sc.Masters[m];
                if (extra != null && extra.Slaves != null)
                {
                    foreach (ExternalSlaveConfig s in extra.Slaves)
                        m0.Slaves.Add(s);
                }
            }
            // Example: masters [A with slave 1, B with slaves 2 and 3] become [A with slaves 1, 2,
            // 3]. The extra masters are removed only after the merge, so no slave is dropped.
            if (sc.Masters.Count > 1)
                sc.Masters.RemoveRange(1, sc.Masters.Count - 1);
            return m0.Slaves;
        }

        /// <summary>刷新串口节下的子节点：主站模式挂外部从站；从站模式挂本机从站</summary>
        private void addSerialChildren(TreeNode node, SerialPortConfig sc)
        {
            // Children are rebuilt from scratch each time, so their index-based names always match
            // the current list positions.
            node.Nodes.Clear();
            if (sc == null)
                return;
            // Child names extend the port node's name, for example "modbus:serial:COM1:slave:0",
            // so closeTabsByPrefix on the port name reaches their tabs.
            string portName = node.Name;
            if (sc.IsMasterMode)
            {
                // create is false so that showing a master-mode port does not add an empty master
                // to the config.
                List<ExternalSlaveConfig> slaves = getSerialSlaves(sc, false);
                for (int s = 0; s < slaves.Count; s++)
                {
                    ExternalSlaveConfig slave = slaves[s];
                    TreeNode sn = new TreeNode();
                    sn.Name = portName + ":slave:" + s;
                    ExternalSlaveNodeTag st = new ExternalSlaveNodeTag();
                    st.Slave = slave;
                    st.IsTcp = false;
                    st.Index = s;
                    // The tag keeps the owning list, so deleting the node removes the slave from
                    // the exact list it was shown from.
                    st.Container = slaves;
                    // AutoName is shown, and passed to the editor, while the slave has no Name of
                    // its own.
                    st.AutoName = PathResolver.ChannelName(sc.Port, true, slave.SlaveId);
                    st.Node = sn;
                    sn.Tag = st;
                    updateExternalSlaveNodeText(sn);
                    node.Nodes.Add(sn);
                }
            }
            else if (sc.IsSlaveMode)
            {
                // A slave-mode port without slave parameters gets them here, so the local slave
                // node always has an object to edit.
                if (sc.Slave == null)
                    sc.Slave = new SlaveConfig();
                TreeNode ln = new TreeNode();
                ln.Name = portName + ":local";
                SlaveNodeTag lt = new SlaveNodeTag();
                lt.Slave = sc.Slave;
                lt.Title = "本机从站参数";
                lt.AutoName = PathResolver.ChannelName(sc.Port, false, sc.Slave.SlaveAddress);
                lt.Node = ln;
                ln.Tag = lt;
                ln.Text = slaveNodeText(sc.Slave);
                node.Nodes.Add(ln);
            }
        }

        /// <summary>
        /// Example: a slave with no Name and SlaveAddress 5 shows "本机从站  地址5"; a null slave shows
        /// "未配置".
        /// </summary>
        private string slaveNodeText(SlaveConfig s)
        {
            if (s == null)
                return "本机从站  未配置";
            string n = !String.IsNullOrEmpty(s.Name) ? s.Name : ("地址" + s.SlaveAddress);
            return "本机从站  " + n;
        }

        private void updateExternalSlaveNodeText(TreeNode node)
        {
            ExternalSlaveNodeTag tag = node.Tag as ExternalSlaveNodeTag;
            if (tag == null || tag.Slave == null)
                return;
            // Example: the second slave in the list, without a Name, shows "从站2  " followed by its
            // AutoName.
            string name = String.IsNullOrEmpty(tag.Slave.Name) ? tag.AutoName : tag.Slave.Name;
            node.Text = "从站" + (tag.Index + 1) + "  " + name;
        }

        private void updateTcpMasterNodeText(TreeNode node)
        {
            TcpMasterNodeTag tag = node.Tag as TcpMasterNodeTag;
            if (tag == null || tag.Master == null)
                return;
            // Example: the first master, with an empty Name and an empty SlaveIp, shows "主站1  tcp1
            // (未设置IP)".
            string name = String.IsNullOrEmpty(tag.Master.Name)
                ? ("tcp" + (tag.Index + 1)) : tag.Master.Name;
            string ip = String.IsNullOrEmpty(tag.Master.SlaveIp) ? "未设置IP" : tag.Master.SlaveIp;
            node.Text = "主站" + (tag.Index + 1) + "  " + name + " (" + ip + ")";
        }

        /// <summary>刷新 TCP 通道子节点：主站列表 + 本机 TCP 从站</summary>
        private void addTcpChildren(TreeNode tcpNode)
        {
            // TCP masters are listed first, followed by the optional local TCP slave named
            // tcpNode.Name + ":local".
            tcpNode.Nodes.Clear();
            TcpChannelConfig tc = _config.Modbus.Tcp;
            if (tc.Masters == null)
                tc.Masters = new List<MasterConfig>();
            for (int m = 0; m < tc.Masters.Count; m++)
            {
                MasterConfig master = tc.Masters[m];
                TreeNode mn = new TreeNode();
                // Names such as "modbus:tcp:master:1" use list positions, so once a master is
                // removed the later masters are renamed on the next refresh.
                mn.Name = tcpNode.Name + ":master:" + m;
                TcpMasterNodeTag mt = new TcpMasterNodeTag();
                mt.Master = master;
                mt.Index = m;
                mt.Container = tc.Masters;
                mt.Node = mn;
                mn.Tag = mt;
                updateTcpMasterNodeText(mn);
                addTcpSlaveChildren(mn, master);
                tcpNode.Nodes.Add(mn);
            }

            // No local node exists while Slave is null; addTcpLocalSlave and deleteTcpLocalSlave
            // switch it on and off.
            if (tc.Slave != null)
            {
                TreeNode sn = new TreeNode();
                sn.Name = tcpNode.Name + ":local";
                SlaveNodeTag st = new SlaveNodeTag();
                st.Slave = tc.Slave;
                st.Tcp = tc;
                st.Title = "TCP 本机从站参数";
                st.AutoName = PathResolver.ChannelName("tcp", false, tc.Slave.SlaveAddress);
                st.Node = sn;
                sn.Tag = st;
                sn.Text = slaveNodeText(tc.Slave);
                tcpNode.Nodes.Add(sn);
            }
        }

        /// <summary>主站节下的外部从站子节点</summary>
        private void addTcpSlaveChildren(TreeNode masterNode, MasterConfig m)
        {
            // A missing slave list is created inside the master config, so slaves added later
            // through addTcpExternalSlave land in it.
            masterNode.Nodes.Clear();
            if (m.Slaves == null)
                m.Slaves = new List<ExternalSlaveConfig>();
            for (int s = 0; s < m.Slaves.Count; s++)
            {
                ExternalSlaveConfig slave = m.Slaves[s];
                TreeNode sn = new TreeNode();
                sn.Name = masterNode.Name + ":slave:" + s;
                ExternalSlaveNodeTag st = new ExternalSlaveNodeTag();
                st.Slave = slave;
                st.IsTcp = true;
                st.Index = s;
                st.Container = m.Slaves;
                // TCP slaves take their default name from the master and the slave through
                // SlaveChannelName, whereas serial slaves take theirs from the port.
                st.AutoName = PathResolver.SlaveChannelName(m, slave, "tcp");
                st.Node = sn;
                sn.Tag = st;
                updateExternalSlaveNodeText(sn);
                masterNode.Nodes.Add(sn);
            }
        }

        /// <summary>虚拟点节</summary>
        private void buildVirtualTree()
        {
            // The virtual points node has no children; its single editor works on the whole
            // VirtualPoints list.
            if (_config.VirtualPoints == null)
                _config.VirtualPoints = new List<VirtualPoint>();
            TreeNode vp = new TreeNode("虚拟点");
            vp.Name = "virtual";
            vp.Tag = new VirtualNodeTag();
            vp.ToolTipText = "virtual 节：普通虚拟点 / 公式派生点 / 读写换算点";
            treeView.Nodes.Add(vp);
        }

        /// <summary>BACnet 节（设备参数 + 12 类对象子节点）</summary>
        private void buildBacnetTree()
        {
            // The BACnet root opens the device parameter editor. Each child opens the object table
            // for one object type, identified by the short code in ObjectType.
            TreeNode bn = new TreeNode("BACnet");
            bn.Name = "bacnet";
            bn.Tag = new BacnetNodeTag { Section = "params" };
            bn.ToolTipText = "BACnet 从站（BIP UDP 47808）：本页设备参数（device_id / object_limits），子节点为 12 类对象";
            treeView.Nodes.Add(bn);

            // Each pair is a code and a display name. The code goes into the node name (for
            // example "bacnet:AI") and into the tag; the display name goes only into the text.
            string[][] types = {
                    new string[] {"AI","模拟输入"}, new string[] {"AO","模拟输出"},
                    new string[] {"AV","模拟值"}, new string[] {"BI","二进制输入"},
                    new string[] {"BO","二进制输出"}, new string[] {"BV","二进制值"},
                    new string[] {"MSI","多状态输入"}, new string[] {"MSO","多状态输出"},
                    new string[] {"MSV","多状态值"}, new string[] {"IV","整数变量"},
                    new string[] {"PIV","正整数变量"}, new string[] {"LAV","大模拟变量"}};
            foreach (string[] t in types)
            {
                TreeNode node = new TreeNode(t[0] + "  " + t[1]);
                node.Name = "bacnet:" + t[0];
                node.Tag = new BacnetNodeTag { Section = "objects", ObjectType = t[0] };
                node.ToolTipText = t[0] + "（" + t[1] + "）对象表，可批量导入数据点";
                bn.Nodes.Add(node);
            }
        }

        /// <summary>MQTT 节（连接器 + 数据组，多 broker）</summary>
        private void buildMqttTree()
        {
            TreeNode mq = new TreeNode("MQTT");
            mq.Name = "mqtt";
            mq.ToolTipText = "MQTT 连接器（多 broker，平台/通用）与数据组";
            treeView.Nodes.Add(mq);
            // A missing connector list, and below a missing group list, is created in _config
            // before it is indexed.
            if (_config.Mqtt == null)
                _config.Mqtt = new List<MqttConnector>();
            for (int ci = 0; ci < _config.Mqtt.Count; ci++)
            {
                MqttConnector c = _config.Mqtt[ci];
                TreeNode cn = new TreeNode();
                // Connector and group names such as "mqtt:c:0:group:1" depend on list position,
                // which is why every MQTT add or delete rebuilds the whole tree.
                cn.Name = "mqtt:c:" + ci;
                cn.Text = "连接器" + (ci + 1) + "  " + (c.Name != null ? c.Name : "");
                // Every connector node is a direct child of the "mqtt" root; fillContextMenu
                // checks for that parent name before offering the connector actions.
                cn.Tag = new MqttNodeTag { Connector = c, Node = cn };
                mq.Nodes.Add(cn);
                if (c.Groups == null)
                    c.Groups = new List<MqttGroupConfig>();
                for (int gi = 0; gi < c.Groups.Count; gi++)
                {
                    MqttGroupConfig g = c.Groups[gi];
                    TreeNode gn = new TreeNode();
                    gn.Name = cn.Name + ":group:" + gi;
                    gn.Text = "数据组" + (gi + 1)
                        + (String.IsNullOrEmpty(g.Topic) ? "" : "  " + g.Topic);
                    gn.Tag = new MqttGroupNodeTag { Group = g, Connector = c, Node = gn };
                    cn.Nodes.Add(gn);
                }
            }
        }

        /// <summary>刷新某节点的子节点（串口、TCP、MQTT 增删后调用）</summary>
        private void refreshChildren(TreeNode parent)
        {
            // The tag type of the parent picks the rebuild: serial port, TCP channel or TCP
            // master. An MQTT connector rebuilds the whole tree instead.
            if (parent == null)
                return;
            SerialNodeTag st = parent.Tag as SerialNodeTag;
            if (st != null)
            {
                addSerialChildren(parent, st.Serial);
                updateSerialNodeText(parent);
            }
            else if (parent.Tag is TcpNodeTag)
            {
                addTcpChildren(parent);
            }
            else if (parent.Tag is TcpMasterNodeTag)
            {
                TcpMasterNodeTag mt = (TcpMasterNodeTag)parent.Tag;
                addTcpSlaveChildren(parent, mt.Master);
                updateTcpMasterNodeText(parent);
            }
            else if (parent.Tag is MqttNodeTag)
            {
                // rebuildTree already closes all tabs, so the prefix close below is skipped.
                rebuildTree();
                return;
            }
            // Removed or renumbered children keep tab keys built from their old names. Example:
            // deleting slave 0 renames slave 1 to ":slave:0", so an old tab under that key would
            // edit the wrong slave; every tab under this node is closed.
            closeTabsByPrefix(parent.Name + ":");
        }

        #endregion

        #region Tab 标签页

        /// <summary>点击树节点打开对应编辑 Tab</summary>
        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Fires for user clicks and also when SelectedNode is set in code, so selecting a node
            // programmatically opens its tab as well.
            openTab(e.Node);
        }

        /// <summary>打开节点对应的编辑 Tab；同名节点只激活已有 Tab</summary>
        private void openTab(TreeNode node)
        {
            // Nodes without a tag, such as the Modbus and MQTT roots, open nothing.
            if (node == null || node.Tag == null)
                return;
            // Edits are written back before switching, so the new editor, or a reused one, works
            // on the current config.
            flushAllTabs();

            // 设备列表 / 网络配置 这两个固定 Tab 切换显示
            if (node.Tag is DevicesNodeTag)
            {
                showReservedTab(tabPageDevices);
                return;
            }
            if (node.Tag is NetConfigNodeTag)
            {
                showReservedTab(tabPageNet);
                return;
            }

            // FullPath is used only for nodes without a Name; every node built in this class has
            // one.
            string tabKey = String.IsNullOrEmpty(node.Name) ? node.FullPath : node.Name;
            // An open tab with the same key is activated as it is, and its editor is not reloaded.
            foreach (TabPage tp in tabControl.TabPages)
            {
                if (tp.Tag is string && (string)tp.Tag == tabKey)
                {
                    tabControl.SelectedTab = tp;
                    return;
                }
            }

            // A null editor means createEditor does not know the tag type; no tab is added.
            Control editor = createEditor(node);
            if (editor == null)
                return;
            TabPage page = new TabPage(node.Text);
            page.Tag = tabKey;
            editor.Dock = DockStyle.Fill;
            page.Controls.Add(editor);
            tabControl.TabPages.Add(page);
            tabControl.SelectedTab = page;
        }

        /// <summary>打开固定 Tab（设备列表 / 网络配置）；已被关闭时重新加入</summary>
        private void showReservedTab(TabPage page)
        {
            // The fixed pages are kept in fields, so closing them only detaches them and they come
            // back with their content.
            if (!tabControl.TabPages.Contains(page))
                tabControl.TabPages.Add(page);
            tabControl.SelectedTab = page;
        }

        /// <summary>
        /// Maps each tag type to an editor and loads it with references into _config; the editors
        /// change those objects directly when flushed.
        /// </summary>
        private Control createEditor(TreeNode node)
        {
            object tag = node.Tag;
            if (tag is SerialNodeTag)
            {
                SerialNodeTag st = (SerialNodeTag)tag;
                SerialPortConfig sc = st.Serial;
                // The first time a port without a config entry is opened, the entry is created and
                // stored in the tag, so the node text and the menus see it too.
                if (sc == null)
                    sc = getOrCreateSerial(st.PortName);
                st.Serial = sc;
                UserControlSerialPort c = new UserControlSerialPort();
                c.LoadConfig(sc);
                // The tag is captured so that a mode change in the editor refreshes this port's
                // node and children.
                SerialNodeTag captured = st;
                c.ModeChanged += delegate { serialModeChanged(captured); };
                return c;
            }
            if (tag is TcpMasterNodeTag)
            {
                TcpMasterNodeTag mt = (TcpMasterNodeTag)tag;
                UserControlTcpMaster c = new UserControlTcpMaster();
                // "tcp1", "tcp2" and so on are passed as the default master name, matching the
                // fallback in updateTcpMasterNodeText.
                c.LoadConfig(mt.Master, "tcp" + (mt.Index + 1));
                return c;
            }
            if (tag is ExternalSlaveNodeTag)
            {
                ExternalSlaveNodeTag et = (ExternalSlaveNodeTag)tag;
                UserControlMaster c = new UserControlMaster();
                c.LoadConfig(et.Slave, et.IsTcp, et.AutoName, _config);
                return c;
            }
            if (tag is SlaveNodeTag)
            {
                SlaveNodeTag lt = (SlaveNodeTag)tag;
                UserControlSlave c = new UserControlSlave();
                c.LoadConfig(lt.Slave, lt.Title, lt.AutoName, _config);
                return c;
            }
            if (tag is TcpNodeTag)
            {
                UserControlTcp c = new UserControlTcp();
                c.LoadConfig(_config.Modbus.Tcp);
                return c;
            }
            if (tag is VirtualNodeTag)
            {
                UserControlVirtual c = new UserControlVirtual();
                c.LoadConfig(_config.VirtualPoints, _config);
                return c;
            }
            if (tag is BacnetNodeTag)
            {
                BacnetNodeTag bt = (BacnetNodeTag)tag;
                if (_config.Bacnet == null)
                    _config.Bacnet = new BacnetConfig();
                // Section "params" marks the BACnet root; any other BACnet tag opens the object
                // table filtered by ObjectType.
                if (bt.Section == "params")
                {
                    UserControlBacnet c = new UserControlBacnet();
                    c.LoadConfig(_config.Bacnet);
                    return c;
                }
                UserControlBacnetObjects oc = new UserControlBacnetObjects();
                oc.LoadConfig(_config.Bacnet.Objects, _config, bt.ObjectType);
                return oc;
            }
            if (tag is MqttNodeTag)
            {
                MqttNodeTag mt = (MqttNodeTag)tag;
                UserControlMqtt c = new UserControlMqtt();
                c.LoadConfig(mt.Connector, _config);
                return c;
            }
            if (tag is MqttGroupNodeTag)
            {
                MqttGroupNodeTag gt = (MqttGroupNodeTag)tag;
                UserControlMqttGroup c = new UserControlMqttGroup();
                string title = "数据组"
                    + (String.IsNullOrEmpty(gt.Group.Topic) ? "" : "  " + gt.Group.Topic);
                c.LoadConfig(gt.Group, gt.Connector, _config, title);
                return c;
            }
            return null;
        }

        /// <summary>工作模式切换后刷新树子节点</summary>
        private void serialModeChanged(SerialNodeTag tag)
        {
            // A mode switch changes which kind of children the port has, so the children are
            // rebuilt and their tabs closed before the node is expanded again. The port's own tab
            // stays open, because its key does not end with ":".
            if (tag.Node == null)
                return;
            updateSerialNodeText(tag.Node);
            addSerialChildren(tag.Node, tag.Serial);
            closeTabsByPrefix(tag.Node.Name + ":");
            tag.Node.Expand();
        }

        /// <summary>把所有打开的 Tab 的编辑内容落回配置对象</summary>
        private void flushAllTabs()
        {
            // Grid edits are committed first, so a cell still in edit mode is finished before any
            // Flush reads the grid.
            commitPendingGridEdits();
            foreach (TabPage page in tabControl.TabPages)
            {
                // Only the direct children of each page are flushed; that is where openTab places
                // the editor.
                foreach (Control c in page.Controls)
                {
                    IConfigFlush f = c as IConfigFlush;
                    if (f != null)
                        f.Flush();
                }
            }
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Flushing first lets the BACnet tables below refresh their source types only after
            // every other editor's changes have been written back.
            flushAllTabs();
            // 刷新各 BACnet 对象表的源类型
            foreach (TabPage page in tabControl.TabPages)
            {
                foreach (Control c in page.Controls)
                {
                    UserControlBacnetObjects oc = c as UserControlBacnetObjects;
                    if (oc != null)
                        oc.RefreshSrcTypesOnActivate();
                }
            }
        }

        /// <summary>提交所有 Tab 中 DataGridView 上尚未失焦的单元格编辑</summary>
        private void commitPendingGridEdits()
        {
            // Each page is searched recursively, because the grids sit inside the editor controls
            // rather than directly on the page.
            foreach (TabPage page in tabControl.TabPages)
                commitPendingGridEdits(page.Controls);
        }

        private void commitPendingGridEdits(Control.ControlCollection controls)
        {
            foreach (Control c in controls)
            {
                DataGridView grid = c as DataGridView;
                // Only a grid whose current cell is in edit mode is ended; all other grids are
                // left alone.
                if (grid != null && grid.IsCurrentCellInEditMode)
                    grid.EndEdit();
                if (c.HasChildren)
                    commitPendingGridEdits(c.Controls);
            }
        }

        /// <summary>关闭全部编辑 Tab</summary>
        private void closeAllTabs()
        {
            // Runs backward because RemoveAt shifts the later indexes.
            // Mono moves the focus out of a removed page through a stale tab index and
            // throws, so the tree takes the focus first.
            treeView.Select();
            for (int i = tabControl.TabPages.Count - 1; i >= 0; i--)
                tabControl.TabPages.RemoveAt(i);
        }

        /// <summary>关闭以某前缀起始的 Tab（节点被删除/工作模式改变）</summary>
        private void closeTabsByPrefix(string prefix)
        {
            flushAllTabs();
            // Example: the prefix "modbus:tcp:master:0:" closes that master's slave tabs, but not
            // the master's own tab "modbus:tcp:master:0" and not "modbus:tcp:master:10".
            for (int i = tabControl.TabPages.Count - 1; i >= 0; i--)
            {
                string k = tabControl.TabPages[i].Tag as string;
                // The fixed pages also carry string keys ("devices", "netcfg"), but no prefix used
                // in this class matches them.
                if (k == null || !k.StartsWith(prefix))
                    continue;
                // Only a page that holds the split container's active control, focused or not,
                // hands the focus to the tree (see closeAllTabs).
                if (tabControl.TabPages[i].Contains(splitContainer.ActiveControl))
                    treeView.Select();
                tabControl.TabPages.RemoveAt(i);
            }
        }

        private void tabControl_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            // Only a right click on a tab header selects that tab and shows the close menu; any
            // other click is ignored.
            int idx = hitTestTab(e.Location);
            if (idx < 0)
                return;
            // Selecting the tab first makes "close current" and "close others" act on the clicked
            // tab.
            tabControl.SelectedIndex = idx;
            contextMenuStripTab.Show(tabControl, e.Location);
        }

        /// <summary>
        /// Returns -1 when the point lies on no tab header.
        /// </summary>
        private int hitTestTab(Point p)
        {
            for (int i = 0; i < tabControl.TabPages.Count; i++)
            {
                if (tabControl.GetTabRect(i).Contains(p))
                    return i;
            }
            return -1;
        }

        private void closeCurrentTab_Click(object sender, EventArgs e)
        {
            // Flushed before removal so the closed editor's changes stay in _config. Ctrl+F4 also
            // lands here, and a fixed page closed this way returns through showReservedTab.
            flushAllTabs();
            treeView.Select();
            if (tabControl.SelectedTab != null)
                tabControl.TabPages.Remove(tabControl.SelectedTab);
        }

        private void closeOtherTabs_Click(object sender, EventArgs e)
        {
            flushAllTabs();
            // The page to keep is captured before the loop; it may also be one of the fixed pages.
            TabPage keep = tabControl.SelectedTab;
            treeView.Select();
            for (int i = tabControl.TabPages.Count - 1; i >= 0; i--)
            {
                if (tabControl.TabPages[i] != keep)
                    tabControl.TabPages.RemoveAt(i);
            }
        }

        private void closeAllTabs_Click(object sender, EventArgs e)
        {
            flushAllTabs();
            closeAllTabs();
        }

        #endregion

        /// <summary>树右键弹出操作菜单（添加 / 删除）</summary>
        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Any click, left or right, selects the node and so opens its tab through AfterSelect;
            // only a right click goes on to the menu.
            treeView.SelectedNode = e.Node;
            if (e.Button != MouseButtons.Right)
                return;
            // One menu is reused. It is created under components so the form disposes it, and its
            // old items are cleared before it is refilled.
            if (_nodeMenu == null)
                _nodeMenu = new ContextMenuStrip(components);
            else
                _nodeMenu.Items.Clear();
            fillContextMenu(_nodeMenu, e.Node);
            // Nodes with no actions, such as BACnet or virtual point nodes, show no menu.
            if (_nodeMenu.Items.Count > 0)
                _nodeMenu.Show(treeView, e.Location);
        }

        /// <summary>按节点类型填充右键菜单</summary>
        private void fillContextMenu(ContextMenuStrip menu, TreeNode node)
        {
            object tag = node.Tag;

            // 串口节点：添加从站 / 清除工作模式
            if (tag is SerialNodeTag)
            {
                SerialNodeTag st = (SerialNodeTag)tag;
                ToolStripMenuItem addSlave = new ToolStripMenuItem("添加从站");
                // Adding slaves is enabled only for a port in master mode.
                addSlave.Enabled = st.Serial != null && st.Serial.IsMasterMode;
                addSlave.Click += delegate { addSerialExternalSlave(st); };
                menu.Items.Add(addSlave);

                ToolStripMenuItem clearMode = new ToolStripMenuItem("清除工作模式");
                // Clearing is offered only while a mode is set.
                clearMode.Enabled = st.Serial != null && !String.IsNullOrEmpty(st.Serial.Mode);
                clearMode.Click += delegate { clearSerialMode(st); };
                menu.Items.Add(clearMode);
                return;
            }

            // TCP 节点
            if (tag is TcpNodeTag)
            {
                // Whether the local TCP slave exists decides which of the add and delete items is
                // enabled; only one of them can be enabled at a time.
                bool hasLocal = _config.Modbus != null && _config.Modbus.Tcp != null
                    && _config.Modbus.Tcp.Slave != null;
                menu.Items.Add("添加主站", null, delegate { addTcpMaster(); });
                menu.Items.Add(new ToolStripSeparator());

                ToolStripMenuItem addLocal = new ToolStripMenuItem("添加本机从站");
                addLocal.Enabled = !hasLocal;
                addLocal.Click += delegate { addTcpLocalSlave(); };
                menu.Items.Add(addLocal);

                ToolStripMenuItem delLocal = new ToolStripMenuItem("删除本机从站");
                delLocal.Enabled = hasLocal;
                delLocal.Click += delegate { deleteTcpLocalSlave(); };
                menu.Items.Add(delLocal);
                return;
            }

            // TCP 主站节点：添加从站 / 删除本主站
            if (tag is TcpMasterNodeTag)
            {
                TcpMasterNodeTag mt = (TcpMasterNodeTag)tag;
                menu.Items.Add("添加从站", null, delegate { addTcpExternalSlave(mt); });
                menu.Items.Add("删除主站", null, delegate { deleteTcpMaster(mt); });
                return;
            }

            // 外部从站节点：删除本从站
            if (tag is ExternalSlaveNodeTag)
            {
                ExternalSlaveNodeTag et = (ExternalSlaveNodeTag)tag;
                menu.Items.Add("删除从站", null, delegate { deleteExternalSlave(et); });
                return;
            }

            // MQTT 节点：连接器节点可增删连接器/数据组；数据组节点只删数据组
            if (tag is MqttNodeTag)
            {
                MqttNodeTag mt = (MqttNodeTag)tag;
                // Only connector nodes directly under the "mqtt" root get items; for any other
                // node the menu stays empty.
                if (mt.Node.Parent != null && mt.Node.Parent.Name == "mqtt")
                {
                    menu.Items.Add("添加数据组", null, delegate { addMqttGroup(mt); });
                    menu.Items.Add("删除连接器", null, delegate { deleteMqttConnector(mt); });
                }
                return;
            }
            if (tag is MqttGroupNodeTag)
            {
                MqttGroupNodeTag gt = (MqttGroupNodeTag)tag;
                menu.Items.Add("删除数据组", null, delegate { deleteMqttGroup(gt); });
                return;
            }

            // MQTT 根节点
            if (node.Name == "mqtt")
            {
                // The root has no tag, so it is matched by name after every tag check has failed;
                // each item creates a connector with a different protocol string.
                menu.Items.Add("添加连接器(自定义 MQTT)", null,
                    delegate { addMqttConnector("MQTT"); });
                menu.Items.Add("添加连接器(阿里云 Ali)", null,
                    delegate { addMqttConnector("Ali"); });
                menu.Items.Add("添加连接器(OneNet 移动云)", null,
                    delegate { addMqttConnector("OneNet"); });
                menu.Items.Add("添加连接器(华为云 Huawei)", null,
                    delegate { addMqttConnector("Huawei"); });
                return;
            }
        }

        #region 树节点增删

        /// <summary>为串口主站模式添加外部从站，自动分配 SlaveId</summary>
        private void addSerialExternalSlave(SerialNodeTag tag)
        {
            // getSerialSlaves is called with create true here, so a master is created if the port
            // has none and the new slave is kept.
            if (tag.Serial == null)
                return;
            List<ExternalSlaveConfig> slaves = getSerialSlaves(tag.Serial, true);
            ExternalSlaveConfig slave = new ExternalSlaveConfig();
            // The new id is one above the highest one present; see nextSlaveId.
            slave.SlaveId = nextSlaveId(slaves);
            slaves.Add(slave);
            // Rebuilding the port's children renames them by position; the new slave comes last
            // and is selected, which opens its editor.
            addSerialChildren(tag.Node, tag.Serial);
            selectLastChild(tag.Node);
        }

        /// <summary>清除串口工作模式</summary>
        private void clearSerialMode(SerialNodeTag tag)
        {
            if (tag.Serial == null)
                return;
            // An empty Mode is what the node text and the menu treat as not set. Only Mode is
            // cleared here; Masters and Slave are not touched by this method.
            tag.Serial.Mode = "";
            updateSerialNodeText(tag.Node);
            addSerialChildren(tag.Node, tag.Serial);
            closeTabsByPrefix(tag.Node.Name + ":");
        }

        /// <summary>取已有从站地址的最大值 + 1（超过 247 时回到 1）</summary>
        private static int nextSlaveId(List<ExternalSlaveConfig> list)
        {
            // Null entries are ignored; an empty list gives max 0 and so id 1.
            int max = 0;
            foreach (ExternalSlaveConfig s in list)
            {
                if (s != null && s.SlaveId > max)
                    max = s.SlaveId;
            }
            // 247 is the highest Modbus slave address. Example: ids 1, 5 and 3 give 6, and a list
            // whose highest id is 247 wraps round to 1.
            return max + 1 <= 247 ? max + 1 : 1;
        }

        /// <summary>添加 TCP 主站（默认带一个从站 1）</summary>
        private void addTcpMaster()
        {
            TcpChannelConfig tc = _config.Modbus.Tcp;
            if (tc.Masters == null)
                tc.Masters = new List<MasterConfig>();
            MasterConfig m = new MasterConfig();
            // Example: with two masters present the new one is named "tcp3" and its first slave
            // "tcp3:1".
            m.Name = "tcp" + (tc.Masters.Count + 1);
            m.SlaveIp = "192.168.1.100";
            ExternalSlaveConfig s = new ExternalSlaveConfig();
            s.SlaveId = 1;
            s.Name = defaultTcpSlaveName(m, s.SlaveId);
            m.Slaves.Add(s);
            tc.Masters.Add(m);

            // The TCP node is looked up by name anywhere in the tree; if it is not found, only the
            // config changes.
            TreeNode[] found = treeView.Nodes.Find("modbus:tcp", true);
            if (found.Length == 0)
                return;
            addTcpChildren(found[0]);
            int idx = tc.Masters.Count - 1;
            // Selecting the new master through its position-based name opens its editor through
            // AfterSelect.
            TreeNode[] kids = found[0].Nodes.Find(found[0].Name + ":master:" + idx, false);
            if (kids.Length > 0)
                treeView.SelectedNode = kids[0];
        }

        /// <summary>为 TCP 主站添加从站（默认名称 主站名:站号）</summary>
        private void addTcpExternalSlave(TcpMasterNodeTag tag)
        {
            if (tag.Master.Slaves == null)
                tag.Master.Slaves = new List<ExternalSlaveConfig>();
            ExternalSlaveConfig s = new ExternalSlaveConfig();
            // Ids are counted within this master only; slaves of other masters are not considered.
            s.SlaveId = nextSlaveId(tag.Master.Slaves);
            s.Name = defaultTcpSlaveName(tag.Master, s.SlaveId);
            tag.Master.Slaves.Add(s);
            addTcpSlaveChildren(tag.Node, tag.Master);
            selectLastChild(tag.Node);
        }

        private static string defaultTcpSlaveName(MasterConfig master, int slaveId)
        {
            // Example: master "plc" with id 3 gives "plc:3"; a master with no name gives "tcp:3".
            string mn = master != null && !String.IsNullOrEmpty(master.Name)
                ? master.Name : "tcp";
            return mn + ":" + slaveId;
        }

        /// <summary>删除 TCP 主站（子从站随之移除）</summary>
        private void deleteTcpMaster(TcpMasterNodeTag tag)
        {
            if (tag.Container == null)
                return;
            // The master's slaves live inside it and go with it; refreshChildren then renumbers
            // the remaining masters and closes their tabs.
            tag.Container.Remove(tag.Master);
            TreeNode p = tag.Node.Parent;
            refreshChildren(p);
        }

        /// <summary>删除外部从站（TCP/串口主站下）</summary>
        private void deleteExternalSlave(ExternalSlaveNodeTag tag)
        {
            if (tag.Container == null)
                return;
            // Container is the list the slave was shown from, so serial and TCP slaves are removed
            // the same way; the parent is the port node or the master node.
            tag.Container.Remove(tag.Slave);
            refreshChildren(tag.Node.Parent);
        }

        /// <summary>添加 TCP 本机从站</summary>
        private void addTcpLocalSlave()
        {
            TcpChannelConfig tc = _config.Modbus.Tcp;
            // Nothing happens if a local slave already exists.
            if (tc.Slave != null)
                return;
            tc.Slave = new SlaveConfig();
            TreeNode[] found = treeView.Nodes.Find("modbus:tcp", true);
            if (found.Length == 0)
                return;
            addTcpChildren(found[0]);
            // openTab would reuse any tab still keyed "modbus:tcp:local", along with an editor
            // bound to the old object; closing it makes the selection below load the new
            // SlaveConfig.
            closeTabsByPrefix("modbus:tcp:local");
            TreeNode[] kids = found[0].Nodes.Find("modbus:tcp:local", false);
            if (kids.Length > 0)
                treeView.SelectedNode = kids[0];
        }

        /// <summary>删除 TCP 本机从站</summary>
        private void deleteTcpLocalSlave()
        {
            TcpChannelConfig tc = _config.Modbus.Tcp;
            if (tc.Slave == null)
                return;
            // Setting Slave to null makes addTcpChildren leave out the local node, and the tab
            // keyed "modbus:tcp:local" is closed below because its node no longer exists.
            tc.Slave = null;
            TreeNode[] found = treeView.Nodes.Find("modbus:tcp", true);
            if (found.Length == 0)
                return;
            addTcpChildren(found[0]);
            closeTabsByPrefix("modbus:tcp:local");
        }

        /// <summary>添加 MQTT 连接器（自动带 1 个默认数据组）</summary>
        private void addMqttConnector(string protocol)
        {
            if (_config.Mqtt == null)
                _config.Mqtt = new List<MqttConnector>();
            MqttConnector c = new MqttConnector();
            // Example: with one connector present, the new one is named "mqtt2".
            c.Name = "mqtt" + (_config.Mqtt.Count + 1);
            c.Protocol = protocol;
            // Each platform protocol string gets its own PayloadFormat value (3, 4 or 5), and the
            // last of them also enables SSL; plain "MQTT" keeps the defaults.
            if (protocol == "Ali")
            {
                c.PayloadFormat = 3;
            }
            else if (protocol == "OneNet")
            {
                c.PayloadFormat = 4;
            }
            else if (protocol == "Huawei")
            {
                c.PayloadFormat = 5;
                c.Ssl = new MqttSslConfig { Enable = true };
            }
            // Only a plain MQTT connector gets pre-filled topics for its first group; the others
            // start with an empty group.
            if (protocol == "MQTT")
            {
                c.Groups.Add(new MqttGroupConfig { Topic = "gw/data", WriteTopic = "gw/write" });
            }
            else
            {
                c.Groups.Add(new MqttGroupConfig());
            }
            _config.Mqtt.Add(c);
            // A full rebuild is used because MQTT node names depend on list positions; it also
            // closes all tabs.
            rebuildTree();
        }

        /// <summary>删除 MQTT 连接器</summary>
        private void deleteMqttConnector(MqttNodeTag tag)
        {
            if (_config.Mqtt == null)
                return;
            _config.Mqtt.Remove(tag.Connector);
            rebuildTree();
        }

        /// <summary>添加 MQTT 数据组</summary>
        private void addMqttGroup(MqttNodeTag tag)
        {
            if (tag.Connector.Groups == null)
                tag.Connector.Groups = new List<MqttGroupConfig>();
            tag.Connector.Groups.Add(new MqttGroupConfig());
            rebuildTree();
        }

        /// <summary>删除数据组</summary>
        private void deleteMqttGroup(MqttGroupNodeTag tag)
        {
            if (tag.Connector.Groups == null)
                return;
            tag.Connector.Groups.Remove(tag.Group);
            rebuildTree();
        }

        /// <summary>展开父节点并选中最后一个子节点</summary>
        private void selectLastChild(TreeNode parent)
        {
            if (parent == null)
                return;
            // Expanding first makes the child visible; selecting it fires AfterSelect and opens
            // its editor.
            parent.Expand();
            if (parent.Nodes.Count > 0)
                treeView.SelectedNode = parent.Nodes[parent.Nodes.Count - 1];
        }

        #endregion

        #region 打开 / 保存

        /// <summary>先把所有 Tab 编辑内容落盘，然后校验配置；错误经 errors 返回，返回值为警告清单</summary>
        private List<string> validateConfig(out List<string> errors)
        {
            // Flushes so validation sees what the editors show, then lets Normalize adjust _config
            // before it is checked.
            flushAllTabs();
            ConfigIO.Normalize(_config);
            ValidationResult result = ConfigValidator.Validate(_config, _model);
            errors = result.Errors;
            // 警告只作提示，不在这里拦截保存/下发
            return result.Warnings;
        }

        private void buttonLoad_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "配置文件 (*.json)|*.json|所有文件 (*.*)|*.*";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The loaded config replaces _config entirely. The current model stays, and
                    // sections that the model lacks are only reported.
                    _config = ConfigIO.Load(ofd.FileName);
                    rebuildTree();
                    Console.WriteLine("已加载: " + ofd.FileName);
                    warnTrimmed();
                }
                catch (Exception ex)
                {
                    MessageBox.Show("加载失败: " + ex.Message, "错误");
                }
            }
        }

        /// <summary>提示不属当前型号、保存/下发时会裁剪的功能节</summary>
        private void warnTrimmed()
        {
            List<string> trimmed = ConfigIO.PeekTrimmed(_config, _model);
            foreach (string s in trimmed)
                Console.WriteLine("  ! " + s + " 节不属当前型号 " + _model.Name + "，保存/下发时将裁剪（§10.4）");
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "配置文件 (*.json)|*.json|所有文件 (*.*)|*.*";
            sfd.FileName = "gateway.json";
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    List<string> errs;
                    // Errors do not block saving here; errors and warnings are both shown, and the
                    // user may save anyway.
                    List<string> vWarns = validateConfig(out errs);
                    if (errs.Count > 0 || vWarns.Count > 0)
                    {
                        Console.WriteLine("配置检查发现以下问题:");
                        foreach (string s in errs)
                            Console.WriteLine("  ! " + s);
                        foreach (string s in vWarns)
                            Console.WriteLine("  - " + s);
                        List<string> lines = new List<string>();
                        foreach (string s in errs)
                            lines.Add("[错误] " + s);
                        foreach (string s in vWarns)
                            lines.Add("[警告] " + s);
                        // The dialog defaults to No, so pressing Enter does not save a config that
                        // failed its checks.
                        DialogResult ask = MessageBox.Show("配置检查发现 "
                            + errs.Count + " 个错误、" + vWarns.Count + " 个警告（含源引用/数据类型检查）：\n\n"
                            + String.Join("\n", lines.ToArray()) + "\n\n仍要保存到文件吗?",
                            "配置检查", MessageBoxButtons.YesNo,
                            MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                        if (ask != DialogResult.Yes)
                            return;
                    }
                    // The sections to be trimmed are listed before saving, since Save is given the
                    // model and they are dropped from the file.
                    List<string> trimmed = ConfigIO.PeekTrimmed(_config, _model);
                    ConfigIO.Save(sfd.FileName, _config, _model);
                    Console.WriteLine("已保存: " + sfd.FileName);
                    foreach (string s in trimmed)
                        Console.WriteLine("  ! 已裁剪不属本型号的 " + s + " 节");
                }
                catch (Exception ex)
                {
                    MessageBox.Show("保存失败: " + ex.Message, "错误");
                }
            }
        }

        /// <summary>快捷键 Ctrl+N / Ctrl+O / Ctrl+S / Ctrl+F4</summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Keys are handled before the focused control sees them, so the shortcuts also work
            // inside editor grids.
            if (keyData == (Keys.Control | Keys.N))
            {
                newConfigToolStripMenuItem_Click(this, EventArgs.Empty);
                return true;
            }
            if (keyData == (Keys.Control | Keys.O))
            {
                buttonLoad_Click(this, EventArgs.Empty);
                return true;
            }
            if (keyData == (Keys.Control | Keys.S))
            {
                buttonSave_Click(this, EventArgs.Empty);
                return true;
            }
            if (keyData == (Keys.Control | Keys.F4))
            {
                closeCurrentTab_Click(this, EventArgs.Empty);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #endregion

        private void newConfigToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The model stays; the fresh config gets the model's sections before the tree is
            // built.
            _config = new GatewayConfig();
            ensureModelSections();
            rebuildTree();
            Console.WriteLine("新建配置（型号 " + (_model != null ? _model.Name : "?") + "）");
        }

        private void buttonSearch_Click(object sender, EventArgs e)
        {
            _udpComm.setLocalIp(netCardIp());
            Console.WriteLine("搜索设备...");
            // Results arrive later through update, which fills the device list on the UI thread.
            new Thread(delegate() { _udpComm.search(); })
            {
                IsBackground = true
            }.Start();
        }

        private void buttonReadConfig_Click(object sender, EventArgs e)
        {
            if (_currentDevice == null)
            {
                MessageBox.Show("请先搜索并选择设备", "提示");
                return;
            }
            // Each device action sets the local address from the card box just before sending.
            _udpComm.setLocalIp(netCardIp());
            Console.WriteLine("读取设备配置... 目标 " + _currentDevice.ip
                + " (" + _currentDevice.mac + ")");
            new Thread(delegate() { _udpComm.getDevConfig(_currentDevice); })
            {
                IsBackground = true
            }.Start();
        }

        private void buttonWriteConfig_Click(object sender, EventArgs e)
        {
            if (_currentDevice == null)
            {
                MessageBox.Show("请先搜索并选择设备", "提示");
                return;
            }
            // 先把所有 Tab 编辑内容落盘，再校验
            List<string> errs;
            // Unlike saving, errors stop the write here; warnings only need a confirmation.
            List<string> vWarns = validateConfig(out errs);
            if (errs.Count > 0)
            {
                Console.WriteLine("配置存在以下错误:");
                foreach (string s in errs)
                    Console.WriteLine("  ! " + s);
                MessageBox.Show("配置存在以下错误，无法写入设备:\n\n" + String.Join("\n", errs.ToArray()),
                    "配置错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            if (vWarns.Count > 0)
            {
                Console.WriteLine("配置检查发现以下问题:");
                foreach (string s in vWarns)
                    Console.WriteLine("  - " + s);
                DialogResult ask = MessageBox.Show("配置检查发现 "
                    + vWarns.Count + " 个问题：\n\n"
                    + String.Join("\n", vWarns.ToArray()) + "\n\n仍要写入设备吗?",
                    "配置检查", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (ask != DialogResult.Yes)
                    return;
            }
            else
            {
                DialogResult ask = MessageBox.Show("确认写入配置到设备?",
                    "配置设备", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (ask != DialogResult.Yes)
                    return;
            }
            // Flushed again right before serialising, so the JSON that is sent matches what the
            // editors show at this point.
            flushAllTabs();
            // The model is passed so that sections outside it are left out of the sent JSON, as
            // when saving to a file.
            string json = ConfigIO.SaveToString(_config, _model);
            _udpComm.setLocalIp(netCardIp());
            Console.WriteLine("写入设备配置... (" + json.Length + " 字节)");
            new Thread(delegate() { _udpComm.writeDevConfig(_currentDevice, json); })
            {
                IsBackground = true
            }.Start();
        }

        private void buttonReboot_Click(object sender, EventArgs e)
        {
            if (_currentDevice == null)
            {
                return;
            }
            DialogResult r = MessageBox.Show("确认重启设备?", "重启设备",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (r != DialogResult.Yes)
            {
                return;
            }
            _udpComm.setLocalIp(netCardIp());
            // The command code is stored on the shared DeviceInfo and read by cmdProcess on the
            // worker thread; restore takes the same path with a different code.
            _currentDevice.cmd = 3;
            new Thread(delegate() { _udpComm.cmdProcess(_currentDevice); })
            {
                IsBackground = true
            }.Start();
            Console.WriteLine("设备重启中...");
        }

        private void buttonRestore_Click(object sender, EventArgs e)
        {
            if (_currentDevice == null)
            {
                return;
            }
            DialogResult r = MessageBox.Show("确认恢复出厂设置?", "恢复出厂设置",
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (r != DialogResult.Yes)
            {
                return;
            }
            _udpComm.setLocalIp(netCardIp());
            _currentDevice.cmd = 4;
            new Thread(delegate() { _udpComm.cmdProcess(_currentDevice); })
            {
                IsBackground = true
            }.Start();
            // Logged right after the thread starts, before any reply has arrived.
            Console.WriteLine("设备已恢复出厂设置!");
        }

        private void btnFwUpdate_Click(object sender, EventArgs e)
        {
            if (_currentDevice == null)
            {
                MessageBox.Show("请先搜索并选择设备", "提示");
                return;
            }
            OpenFileDialog dlg = new OpenFileDialog();
            // Only files with this extension can be picked.
            dlg.Filter = "固件 (*.BelvaDex)|*.BelvaDex";
            if (dlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }
            DialogResult r = MessageBox.Show("确认更新固件? 更新过程中请勿断电。\n\n文件: "
                + Path.GetFileName(dlg.FileName), "更新固件",
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (r != DialogResult.Yes)
            {
                return;
            }
            _udpComm.setLocalIp(netCardIp());
            Console.WriteLine("更新固件... 目标 " + _currentDevice.ip + " 文件 "
                + Path.GetFileName(dlg.FileName));
            // The bar is reset and shown here; progress then moves it and hides it when it
            // receives a negative percent.
            progressFw.Value = 0;
            progressFw.Visible = true;
            new Thread(delegate() { _udpComm.fwUpdate(_currentDevice, dlg.FileName); })
            {
                IsBackground = true
            }.Start();
        }

        #region UdpInterface

        /// <summary>更新设备列表</summary>
        public void update(ArrayList list)
        {
            // Called from the UDP worker. It re-posts itself to the UI thread and returns, so the
            // worker does not wait for the list to redraw.
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => update(list)));
                return;
            }
            // The list is replaced, not merged, so each call shows exactly the devices in this
            // result.
            listViewDevice.Items.Clear();
            foreach (DeviceInfo device in list)
            {
                ListViewItem item = new ListViewItem(device.ip);
                item.SubItems.Add(device.mac);
                item.SubItems.Add(device.model);
                item.SubItems.Add(device.version.ToString());
                // The DeviceInfo is kept on the row so that selecting the row sets _currentDevice.
                item.Tag = device;
                listViewDevice.Items.Add(item);
            }
            Console.WriteLine("搜索到 " + list.Count + " 台设备");
        }

        /// <summary>查询结果</summary>
        public void result(Result r)
        {
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => result(r)));
                return;
            }
            // A type 1 reply with code 200 and a string payload is taken as a whole config; it
            // replaces _config and rebuilds the tree, which closes all open tabs.
            if (r.type == 1 && r.code == 200 && (r.o is string))
            {
                try
                {
                    string json = (string)r.o;
                    // If parsing throws, _config is not assigned; the failure is only logged and
                    // the current config stays.
                    _config = ConfigIO.LoadFromString(json);
                    rebuildTree();
                    Console.WriteLine("配置读取成功 (" + json.Length + " 字节)");
                    warnTrimmed();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("解析配置失败: " + ex.Message);
                }
            }
            else if (r.type == 2)
            {
                Console.WriteLine(r.o != null ? r.o.ToString() : "操作完成");
            }
            else if (r.type == 1 && r.code != 200)
            {
                Console.WriteLine(r.o != null ? r.o.ToString() : "读取配置失败");
            }
            else if (r.type == 104)
            {
                // 网络配置查询结果
                if (r.code == 200 && (r.o is string) && _netCfg != null)
                    _netCfg.ApplyResult((string)r.o);
            }
            else if (r.type == 105)
            {
                // WiFi 扫描结果
                if (_netCfg != null)
                    _netCfg.ApplyWifiScanResult(r.code, r.o as string);
            }
            // Checked after whichever branch ran, so any reply type can ask for a message box.
            if (r.showMessage)
            {
                MessageBox.Show(r.o != null ? r.o.ToString() : "操作完成", "提示");
            }
        }

        /// <summary>更新固件更新进度</summary>
        public void progress(string tag, int percent)
        {
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => progress(tag, percent)));
                return;
            }
            // Only progress tagged "fw" moves the bar; other tags are ignored.
            if (tag != "fw")
            {
                return;
            }
            // A negative percent hides the bar and leaves its value as it is.
            if (percent < 0)
            {
                progressFw.Visible = false;
                return;
            }
            // Clamped to the bar's 0 to 100 range; for example, 130 shows as 100.
            progressFw.Value = Math.Min(100, Math.Max(0, percent));
            progressFw.Visible = true;
            progressFw.ToolTipText = "固件更新进度 " + percent + "%";
        }

        #endregion

        private void listViewDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no row selected, the previous device stays current.
            if (listViewDevice.SelectedItems.Count > 0)
                _currentDevice = (DeviceInfo)listViewDevice.SelectedItems[0].Tag;
        }
    }
}
