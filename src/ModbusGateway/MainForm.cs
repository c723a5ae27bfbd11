/*
 * Edits one GatewayConfig through a tree whose node tags point at parts of that config. Selecting
 * a node opens or reselects a tab whose editor is bound to that part. Editors write back when
 * flushAllTabs calls IConfigFlush.Flush, which runs before tabs open or close, the tree is
 * rebuilt, the file is saved or the config is sent to a device. Each tab is keyed by its node's
 * name, and names carry list indexes, so tabs under a node are closed whenever its children are
 * rebuilt. Device operations run on background threads through udp(), and UdpComm answers through
 * the UdpInterface methods, which re-post themselves to the UI thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using IxsaNor.BACnetMqttGateway.Library;
using IxsaNor.ModbusGateway.Config;
using IxsaNor.ModbusGateway.Model;
using IxsaNor.ModbusGateway.Udp;
using IxsaNor.ModbusGateway.UserControls;

namespace IxsaNor.ModbusGateway
{
    /// <summary>
    /// Modbus 网关配置主窗口：左侧功能树（映射模式 / 透传模式），右侧编辑页签，
    /// 工具栏做新建/打开/保存与设备的搜索、读写配置、重启、恢复出厂、固件更新。
    /// </summary>
    public partial class MainForm : Form, UdpInterface
    {
        /// <summary>映射模式下的串口</summary>
        private static readonly string[] SerialPorts = { "COM1", "COM2" };

        /// <summary>
        /// Constructed with this form as its callback target, so update, result and progress may be
        /// called from non-UI threads.
        /// </summary>
        private UdpComm _udpComm;
        /// <summary>
        /// Set only when a row of the device list is selected; null until then, which deviceChosen
        /// checks before every device operation.
        /// </summary>
        private DeviceInfo _currentDevice;
        /// <summary>
        /// Every node tag and editor refers to objects inside this config; New, Open and a
        /// successful device read replace it, and each is followed by rebuildTree so no tag keeps
        /// pointing into the old object.
        /// </summary>
        private GatewayConfig _config;
        /// <summary>
        /// Created once and kept in the designer's tabPageNet, which is not keyed by a node name
        /// like the other tabs.
        /// </summary>
        private UserControlNetConfig _netCfg;
        /// <summary>
        /// Created on the first right-click and reused, with its items rebuilt for each click.
        /// </summary>
        private ContextMenuStrip _nodeMenu;
        /// <summary>
        /// True while rebuildTree sets comboBoxMode from the config, so
        /// comboBoxMode_SelectedIndexChanged does not treat that as a user change and rebuild
        /// again.
        /// </summary>
        private bool _loadingUi;

        public MainForm()
        {
            InitializeComponent();
            _udpComm = new UdpComm(this);
            // Starts from the same normalized empty config that btnNew_Click builds.
            _config = ConfigIO.Normalize(new GatewayConfig());
            // 重定向Console输出到文本框
            Console.SetOut(new TextBoxWriter(textBoxConsole));
            // Filled before any UDP work, since udp() reads the selected card's text for the local
            // address.
            fillNetCardList();
            _netCfg = new UserControlNetConfig();
            _netCfg.Dock = DockStyle.Fill;
            // The network page gets the device and the send operations only through these
            // delegates, and every send goes through udp(), so it runs on a background thread.
            _netCfg.DeviceProvider = delegate { return _currentDevice; };
            _netCfg.SendGetConfig = delegate(DeviceInfo d, string json) { udp(delegate { _udpComm.getIpConfig(d, json); }); };
            _netCfg.SendSetConfig = delegate(DeviceInfo d, string json) { udp(delegate { _udpComm.setIpConfig(d, json); }); };
            _netCfg.SendWifiScan = delegate(DeviceInfo d) { udp(delegate { _udpComm.getWifiScan(d); }); };
            tabPageNet.Controls.Add(_netCfg);
            // Built last, once _netCfg sits in its page, so the first flush and the first tab
            // opening already see it.
            rebuildTree();
        }

        /// <summary>每次通信前按所选网卡设置本地地址，在后台线程执行</summary>
        private void udp(ThreadStart job)
        {
            // The local address is set on the UI thread before the job starts, so each operation
            // uses the card selected at the moment of the click.
            _udpComm.setLocalIp(BACnetMqttGateway.Config.ConfigIO.IpOfDisplay(comboBox_NetCard.Text));
            // A background thread does not keep the process alive after the form closes; results
            // come back later through the UdpInterface methods.
            new Thread(job) { IsBackground = true }.Start();
        }

        private void fillNetCardList()
        {
            comboBox_NetCard.Items.Clear();
            comboBox_NetCard.Items.AddRange(MyTool.NetCardList().ToArray());
            if (comboBox_NetCard.Items.Count > 0)
                comboBox_NetCard.SelectedIndex = 0;
        }

        private void btnRefreshNet_Click(object sender, EventArgs e)
        {
            fillNetCardList();
            Console.WriteLine("网卡列表已刷新 (" + comboBox_NetCard.Items.Count + " 项)");
        }

        #region 树 / Tab 维护

        /// <summary>按当前模式重建整棵功能树</summary>
        private void rebuildTree()
        {
            // Edits still open are written back before their tabs close, so they are not lost.
            flushAllTabs();
            // With a null prefix every tab is closed, the reserved device and network pages
            // included; openTab below adds the device page back.
            closeTabs(null);
            _loadingUi = true;
            // Index 0 is mapping and 1 is passthrough, the same mapping
            // comboBoxMode_SelectedIndexChanged reads back.
            comboBoxMode.SelectedIndex = _config.IsMapping ? 0 : 1;
            _loadingUi = false;

            // Cleared first, so removing the selected node does not select a neighbour and open it.
            treeView.SelectedNode = null;
            treeView.BeginUpdate();
            treeView.Nodes.Clear();
            // Present in both modes; both open reserved designer pages rather than new editors.
            addNode(treeView.Nodes, "devices", "设备列表", new DevicesNodeTag());
            addNode(treeView.Nodes, "netcfg", "网络配置", new NetConfigNodeTag());
            if (_config.IsMapping)
            {
                // Both section nodes use the same editor type, which picks its fields from the
                // Section string.
                addNode(treeView.Nodes, "datamap", "映射配置", new SectionNodeTag { Section = "datamap" });
                addNode(treeView.Nodes, "byteorder", "字节序", new SectionNodeTag { Section = "byteorder" });
                foreach (string port in SerialPorts)
                {
                    // A port missing from the config gets its entry when its editor first opens.
                    SerialNodeTag st = new SerialNodeTag { PortName = port, IsMapping = true };
                    // Find returns null when the config has no entry for this port; the node then
                    // shows as not set.
                    st.Serial = _config.Mapping.SerialPorts.Find(s => s.Port == port);
                    // The node is kept in the tag so the serial editor's ModeChanged can refresh
                    // exactly this node later.
                    st.Node = refreshChildren(addNode(treeView.Nodes, "serial:" + port, port, st));
                }
                refreshChildren(addNode(treeView.Nodes, "tcp", "TCP", new TcpNodeTag { Tcp = _config.Mapping.Tcp }));
            }
            else
            {
                // Its children depend on the passthrough type and are built by refreshChildren.
                refreshChildren(addNode(treeView.Nodes, "pt", "透传配置", new PassthroughNodeTag()));
            }
            treeView.EndUpdate();
            treeView.ExpandAll();
            // openTab is also called directly rather than relying on AfterSelect; for the device
            // node a second call only reselects the page that is already there.
            treeView.SelectedNode = treeView.Nodes[0];
            openTab(treeView.Nodes[0]);
        }

        /// <summary>
        /// The name doubles as the tab key and as the prefix of child names, for example
        /// "serial:COM1:master:0:req:2".
        /// </summary>
        private static TreeNode addNode(TreeNodeCollection parent, string name, string text, object tag)
        {
            TreeNode node = parent.Add(name, text);
            node.Tag = tag;
            return node;
        }

        /// <summary>按节点标签重建其子节点（增删、工作模式或透传类型改变后调用）</summary>
        private TreeNode refreshChildren(TreeNode node)
        {
            // A selected child is deselected first: clearing it would move the selection to a
            // neighbour and open that node's editor.
            for (TreeNode s = treeView.SelectedNode; s != null; s = s.Parent)
            {
                // The walk climbs from the selection through its ancestors; if any of them is a
                // child of node, the selection moves up to node before the children are cleared.
                if (s.Parent == node)
                    treeView.SelectedNode = node;
            }
            node.Nodes.Clear();
            object tag = node.Tag;
            if (tag is SerialNodeTag)
            {
                SerialNodeTag st = (SerialNodeTag)tag;
                SerialConfig sc = st.Serial;
                // A mapping port with no config entry yet is labelled "未设置" until its editor
                // creates the entry and the node is refreshed.
                node.Text = st.PortName + "  -  " + (sc == null ? "未设置" : sc.ModeDisplayName);
                // Only mapping ports get children: a master list or one slave node; passthrough
                // ports stay leaves.
                if (sc != null && st.IsMapping && sc.IsMasterMode)
                    addMasterNodes(node, sc.Masters, false);
                else if (sc != null && st.IsMapping && sc.IsSlaveMode)
                    addNode(node.Nodes, node.Name + ":slave", "本机从站  地址" + sc.Slave.SlaveAddress,
                        new SlaveNodeTag { Slave = sc.Slave });
            }
            else if (tag is TcpNodeTag)
            {
                TcpConfig tcp = ((TcpNodeTag)tag).Tcp;
                addMasterNodes(node, tcp.Masters, true);
                // A TCP node always ends with one slave node after its masters, and that tag
                // carries the TcpConfig so the slave editor knows it is the TCP slave.
                addNode(node.Nodes, node.Name + ":slave", "本机从站  地址" + tcp.Slave.SlaveAddress,
                    new SlaveNodeTag { Slave = tcp.Slave, Tcp = tcp });
            }
            else if (tag is MasterNodeTag)
            {
                MasterNodeTag mt = (MasterNodeTag)tag;
                // The label number is the 1-based position in the container, recomputed on each
                // refresh; the third entry in the list reads "主站3" or "从站3".
                int i = mt.Container.IndexOf(mt.Master) + 1;
                node.Text = mt.IsTcp ? "主站" + i + "  " + mt.Master.SlaveIp + ":" + mt.Master.SlavePort
                    : "从站" + i + "  地址" + mt.Master.SlaveId;
                for (int r = 0; r < mt.Master.Requests.Count; r++)
                {
                    MasterRequestConfig req = mt.Master.Requests[r];
                    // The function code is shown as two hex digits, so function 3 at address 100
                    // reads "请求1  FC03 @100".
                    addNode(node.Nodes, node.Name + ":req:" + r, "请求" + (r + 1) + "  FC" + req.Function.ToString("X2") + " @" + req.Address,
                        new RequestNodeTag { Request = req });
                }
            }
            else if (tag is PassthroughNodeTag)
            {
                // Multi-port passthrough shows one node per configured serial plus one TCP
                // settings node; any other type shows one node per serial/TCP pair.
                if (_config.PassthroughType == GatewayConfig.TypeMultiPortPassthrough)
                {
                    foreach (SerialConfig sc in _config.Passthrough.Serials)
                    {
                        // IsMapping stays false here, so the serial editor opens with reduced
                        // options and no children are added under the port.
                        SerialNodeTag st = new SerialNodeTag { PortName = sc.Port, Serial = sc };
                        st.Node = refreshChildren(addNode(node.Nodes, "pt:serial:" + sc.Port, sc.Port, st));
                    }
                    addNode(node.Nodes, "pt:tcp", "TCP配置", new TcpConfigNodeTag());
                }
                else
                {
                    foreach (PairConfig p in _config.Passthrough.Pairs)
                    {
                        PairNodeTag pt = new PairNodeTag { Pair = p };
                        // Pair nodes are named by serial port, not by list index.
                        pt.Node = addNode(node.Nodes, "pt:pair:" + p.Serial.Port, p.Serial.Port + " ↔ TCP", pt);
                    }
                }
            }
            // Tab keys carry list indexes, so every tab under this node is closed after its
            // children change.
            closeTabsByPrefix(node.Name + ":");
            node.Expand();
            return node;
        }

        /// <summary>
        /// The label is left empty because refreshChildren on the new master node sets it;
        /// Container lets a later delete remove the master from the right list and lets the label
        /// find its index.
        /// </summary>
        private void addMasterNodes(TreeNode node, List<MasterSlaveConfig> list, bool isTcp)
        {
            for (int i = 0; i < list.Count; i++)
            {
                MasterNodeTag mt = new MasterNodeTag { Master = list[i], Container = list, IsTcp = isTcp };
                mt.Node = refreshChildren(addNode(node.Nodes, node.Name + ":master:" + i, "", mt));
            }
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Programmatic selections also land here, so every selection change opens or reselects
            // an editor.
            openTab(e.Node);
        }

        /// <summary>打开节点对应的编辑 Tab；同名节点只激活已有 Tab</summary>
        private void openTab(TreeNode node)
        {
            // Nodes without a tag open nothing.
            if (node == null || node.Tag == null)
                return;
            // Flushing first means a newly created editor loads values that other open tabs have
            // just written back.
            flushAllTabs();
            if (node.Tag is DevicesNodeTag || node.Tag is NetConfigNodeTag)
            {
                // The device and network nodes reuse fixed designer pages, added back only when a
                // full rebuild has removed them.
                TabPage reserved = node.Tag is DevicesNodeTag ? tabPageDevices : tabPageNet;
                if (!tabControl.TabPages.Contains(reserved))
                    tabControl.TabPages.Add(reserved);
                tabControl.SelectedTab = reserved;
                return;
            }
            foreach (TabPage tp in tabControl.TabPages)
            {
                // Reopening a node reselects its tab, so two editors never edit the same object at
                // once.
                if ((tp.Tag as string) == node.Name)
                {
                    tabControl.SelectedTab = tp;
                    return;
                }
            }
            // Unknown tags produce no editor and no tab.
            Control editor = createEditor(node);
            if (editor == null)
                return;
            // The tab title is the node text at the moment it opened and does not follow later
            // renames.
            TabPage page = new TabPage(node.Text);
            page.Tag = node.Name;
            editor.Dock = DockStyle.Fill;
            page.Controls.Add(editor);
            tabControl.TabPages.Add(page);
            tabControl.SelectedTab = page;
        }

        private Control createEditor(TreeNode node)
        {
            object tag = node.Tag;
            if (tag is SectionNodeTag)
            {
                UserControlBasic c = new UserControlBasic();
                c.LoadConfig(_config, ((SectionNodeTag)tag).Section);
                return c;
            }
            if (tag is SerialNodeTag)
            {
                SerialNodeTag st = (SerialNodeTag)tag;
                // A mapping port without an entry gets one the first time its editor opens, and it
                // is added to Mapping.SerialPorts; passthrough ports always come with their entry.
                if (st.Serial == null)
                {
                    st.Serial = new SerialConfig { Port = st.PortName };
                    _config.Mapping.SerialPorts.Add(st.Serial);
                }
                UserControlSerialPort c = new UserControlSerialPort();
                // 多对一透传：主从方向在透传页设置，此处只选帧格式与负责从站号
                c.LoadConfig(st.Serial, st.IsMapping ? null
                    : new SerialPanelOptions { ShowMode = false, ShowFrame = true, ShowSlaveAddresses = true, ShowTiming = false });
                // A mode change rebuilds this port's children (master list or slave node) and
                // closes the tabs under it.
                c.ModeChanged += delegate { refreshChildren(st.Node); };
                return c;
            }
            if (tag is MasterNodeTag)
            {
                UserControlMaster c = new UserControlMaster();
                c.LoadConfig(((MasterNodeTag)tag).Master, ((MasterNodeTag)tag).IsTcp);
                return c;
            }
            if (tag is RequestNodeTag)
            {
                UserControlRequest c = new UserControlRequest();
                c.LoadConfig(((RequestNodeTag)tag).Request);
                return c;
            }
            if (tag is SlaveNodeTag)
            {
                SlaveNodeTag lt = (SlaveNodeTag)tag;
                UserControlSlave c = new UserControlSlave();
                // Serial slaves pass a null Tcp; only the TCP slave tag carries one.
                c.LoadConfig(lt.Slave, _config.Mapping.DataMap, lt.Tcp);
                return c;
            }
            if (tag is TcpNodeTag)
            {
                UserControlTcp c = new UserControlTcp();
                c.LoadConfig(((TcpNodeTag)tag).Tcp);
                return c;
            }
            if (tag is PassthroughNodeTag)
            {
                UserControlPassThrough c = new UserControlPassThrough();
                c.LoadConfig(_config);
                // No control writes the type; the host stores it and swaps the child nodes.
                c.TypeChanged += delegate(bool multi)
                {
                    // Switching the type rebuilds the children under "pt" and closes every tab
                    // whose key starts with "pt:".
                    _config.Passthrough.Type = multi ? GatewayConfig.TypeMultiPortPassthrough : GatewayConfig.TypePortPassthrough;
                    refreshChildren(node);
                };
                return c;
            }
            if (tag is PairNodeTag)
            {
                UserControlPair c = new UserControlPair();
                // The pair editor asks the host for port clashes through portConflict, which sees
                // all pairs.
                c.PortConflictChecker = portConflict;
                c.LoadConfig(((PairNodeTag)tag).Pair);
                return c;
            }
            if (tag is TcpConfigNodeTag)
            {
                UserControlMultiTcp c = new UserControlMultiTcp();
                // The multi-port TCP editor works on the whole passthrough section rather than one
                // serial entry.
                c.LoadConfig(_config.Passthrough);
                return c;
            }
            return null;
        }

        /// <summary>另一路串口做主站（网关监听）且监听端口相同时返回其名称，否则 null</summary>
        private string portConflict(int listenPort, string port)
        {
            // The pair being edited (same serial port) and pairs whose serial side is in slave
            // mode are skipped; with COM1 in master mode listening on 502, checking COM2 with 502
            // returns "COM1".
            foreach (PairConfig p in _config.Passthrough.Pairs)
            {
                if (p.Serial.Port != port && !p.Serial.IsSlaveMode && p.Tcp.ListenPort == listenPort)
                    return p.Serial.Port;
            }
            return null;
        }

        /// <summary>把所有打开的 Tab 的编辑内容落回配置对象</summary>
        private void flushAllTabs()
        {
            // Cell edits are committed first so that Flush reads the final grid values; only the
            // direct children of each page are checked for IConfigFlush, which is where openTab
            // places editors.
            foreach (TabPage page in tabControl.TabPages)
            {
                commitPendingGridEdits(page.Controls);
                foreach (Control c in page.Controls)
                {
                    IConfigFlush f = c as IConfigFlush;
                    if (f != null)
                        f.Flush();
                }
            }
        }

        /// <summary>提交 DataGridView 上尚未失焦的单元格编辑</summary>
        private void commitPendingGridEdits(Control.ControlCollection controls)
        {
            // The walk is recursive because grids can sit deep inside an editor's panels.
            foreach (Control c in controls)
            {
                DataGridView grid = c as DataGridView;
                if (grid != null && grid.IsCurrentCellInEditMode)
                    grid.EndEdit();
                if (c.HasChildren)
                    commitPendingGridEdits(c.Controls);
            }
        }

        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // After the flush, each multi-port TCP editor rereads the roles that another tab may
            // have just written.
            flushAllTabs();
            // 主从方向可能已在透传页改过
            foreach (TabPage page in tabControl.TabPages)
            {
                foreach (Control c in page.Controls)
                {
                    if (c is UserControlMultiTcp)
                        ((UserControlMultiTcp)c).RefreshRole();
                }
            }
        }

        private void closeTabsByPrefix(string prefix)
        {
            // Closing tabs would drop unflushed edits, so everything is flushed first.
            flushAllTabs();
            closeTabs(prefix);
        }

        /// <summary>关闭 Tag 以 prefix 起始的 Tab（null 关闭全部）</summary>
        private void closeTabs(string prefix)
        {
            // The loop runs backwards because RemoveAt shifts the pages after the removed one.
            for (int i = tabControl.TabPages.Count - 1; i >= 0; i--)
            {
                string k = tabControl.TabPages[i].Tag as string;
                // Pages without a string key (the reserved pages) survive any prefixed close; the
                // prefix "serial:COM1:" closes "serial:COM1:master:0" but not "serial:COM1" itself
                // or "serial:COM10".
                if (prefix != null && (k == null || !k.StartsWith(prefix)))
                    continue;
                // Mono moves the focus out of a removed page that holds the split container's
                // active control (focused or not) through a stale tab index and throws, so the
                // tree takes the focus first from such a page.
                if (tabControl.TabPages[i].Contains(splitContainer.ActiveControl))
                    treeView.Select();
                tabControl.TabPages.RemoveAt(i);
            }
        }

        #endregion

        #region 右键菜单：主站 / 请求的增删

        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // A click with either button selects the node, which also opens its editor before any
            // menu appears.
            treeView.SelectedNode = e.Node;
            if (e.Button != MouseButtons.Right)
                return;
            if (_nodeMenu == null)
                _nodeMenu = new ContextMenuStrip(components);
            else
                _nodeMenu.Items.Clear();
            fillContextMenu(_nodeMenu, e.Node);
            // Nodes with nothing to offer show no menu at all.
            if (_nodeMenu.Items.Count > 0)
                _nodeMenu.Show(treeView, e.Location);
        }

        private void fillContextMenu(ContextMenuStrip menu, TreeNode node)
        {
            object tag = node.Tag;
            SerialNodeTag st = tag as SerialNodeTag;
            if (st != null && st.IsMapping)
            {
                // 串口做主站时才挂从站设备
                ToolStripItem add = menu.Items.Add("添加从站", null, delegate { addMaster(node, st.Serial.Masters); });
                // The item is always listed but is enabled only when the port has an entry in
                // master mode, so the click handler always finds a Masters list.
                add.Enabled = st.Serial != null && st.Serial.IsMasterMode;
            }
            else if (tag is TcpNodeTag)
            {
                menu.Items.Add("添加主站", null, delegate { addMaster(node, ((TcpNodeTag)tag).Tcp.Masters); });
            }
            else if (tag is MasterNodeTag)
            {
                MasterNodeTag mt = (MasterNodeTag)tag;
                menu.Items.Add("添加请求", null, delegate
                {
                    mt.Master.Requests.Add(new MasterRequestConfig());
                    // A master node's only children are its requests, so the last child is the one
                    // just added.
                    treeView.SelectedNode = refreshChildren(node).LastNode;
                });
                menu.Items.Add(mt.IsTcp ? "删除主站" : "删除从站", null, delegate
                {
                    mt.Container.Remove(mt.Master);
                    // The parent is refreshed so that the remaining siblings are renumbered and
                    // the tabs keyed by old indexes close, the deleted one's included.
                    refreshChildren(node.Parent);
                });
            }
            else if (tag is RequestNodeTag)
            {
                menu.Items.Add("删除请求", null, delegate
                {
                    ((MasterNodeTag)node.Parent.Tag).Master.Requests.Remove(((RequestNodeTag)tag).Request);
                    refreshChildren(node.Parent);
                });
            }
        }

        /// <summary>添加从站设备，站号取已有最大值 + 1（超过 247 回到 1）</summary>
        private void addMaster(TreeNode node, List<MasterSlaveConfig> list)
        {
            // After the loop the id is above every existing id, or keeps its default when all are
            // lower: ids 1, 5 and 3 give 6.
            MasterSlaveConfig m = new MasterSlaveConfig();
            foreach (MasterSlaveConfig x in list)
            {
                if (x.SlaveId >= m.SlaveId)
                    m.SlaveId = x.SlaveId + 1;
            }
            // Modbus slave addresses stop at 247, so the highest existing id 247 makes the new one
            // 1.
            if (m.SlaveId > 247)
                m.SlaveId = 1;
            // TCP 主站的默认地址与 ConfigIO.Normalize 一致
            if (node.Tag is TcpNodeTag)
                m.SlaveIp = "192.168.1.100";
            // The new master goes at the end of the list, which is also its place among the node's
            // children.
            list.Add(m);
            // Masters come first among the children, before a TCP slave node.
            treeView.SelectedNode = refreshChildren(node).Nodes[list.Count - 1];
        }

        #endregion

        #region 工作模式 / 新建 / 打开 / 保存

        private void comboBoxMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Ignores the change that rebuildTree itself makes.
            if (_loadingUi)
                return;
            flushAllTabs();
            // Index 1 selects passthrough; any other index selects mapping.
            _config.Mode = comboBoxMode.SelectedIndex == 1 ? GatewayConfig.ModePassthrough : GatewayConfig.ModeMapping;
            ConfigIO.EnsurePassthroughPorts(_config);
            rebuildTree();
            Console.WriteLine("工作模式: " + comboBoxMode.Text);
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            // The current config is replaced without a prompt; rebuildTree closes every editor of
            // the old one.
            _config = ConfigIO.Normalize(new GatewayConfig());
            rebuildTree();
            Console.WriteLine("新建配置");
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "配置文件 (*.json)|*.json|所有文件 (*.*)|*.*";
            if (ofd.ShowDialog() == DialogResult.OK)
                openFile(ofd.FileName);
        }

        private void openFile(string path)
        {
            try
            {
                // _config is assigned only if Load returns, so a failed load leaves the current
                // config and tree as they were.
                _config = ConfigIO.Load(path);
                rebuildTree();
                Console.WriteLine("已加载: " + path);
            }
            catch (Exception ex)
            {
                MessageBox.Show("加载失败: " + ex.Message, "错误");
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "配置文件 (*.json)|*.json|所有文件 (*.*)|*.*";
            sfd.FileName = "gateway.json";
            if (sfd.ShowDialog() == DialogResult.OK)
                saveFile(sfd.FileName);
        }

        private void saveFile(string path)
        {
            // Open editors are flushed so that the file holds what is on screen.
            flushAllTabs();
            try
            {
                ConfigIO.Save(path, _config);
                Console.WriteLine("已保存: " + path);
            }
            catch (Exception ex)
            {
                // A failed save leaves the config in memory unchanged.
                MessageBox.Show("保存失败: " + ex.Message, "错误");
            }
        }

        #endregion

        #region 设备操作

        private bool deviceChosen()
        {
            if (_currentDevice == null)
                MessageBox.Show("请先搜索并选择设备", "提示");
            // Shows the hint only when no device is selected, and reports whether one is.
            return _currentDevice != null;
        }

        private void btnSearch_Click(object sender, EventArgs e)
        {
            Console.WriteLine("搜索设备...");
            // Search needs no device; the found devices arrive later through update.
            udp(delegate { _udpComm.search(); });
        }

        private void btnReadConfig_Click(object sender, EventArgs e)
        {
            if (!deviceChosen())
                return;
            // The device is captured so that the job uses the one chosen at click time even if the
            // selection changes before it runs.
            DeviceInfo d = _currentDevice;
            Console.WriteLine("读取设备配置... 目标 " + d.ip + " (" + d.mac + ")");
            udp(delegate { _udpComm.getDevConfig(d); });
        }

        private void btnWriteConfig_Click(object sender, EventArgs e)
        {
            if (!deviceChosen())
                return;
            if (MessageBox.Show("确认写入配置到设备?", "配置设备", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            flushAllTabs();
            // The config is serialized on the UI thread, so the background job gets only the
            // string and never reads _config.
            string json = ConfigIO.SaveToString(_config);
            DeviceInfo d = _currentDevice;
            Console.WriteLine("写入设备配置... (" + json.Length + " 字节)");
            udp(delegate { _udpComm.writeDevConfig(d, json); });
        }

        private void btnReboot_Click(object sender, EventArgs e)
        {
            sendCommand(3, "确认重启设备?", "设备重启中...");
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            sendCommand(4, "确认恢复出厂设置?", "设备已恢复出厂设置!");
        }

        /// <summary>重启(3) / 恢复出厂(4)：cmdProcess 以 d.cmd 作命令字节</summary>
        private void sendCommand(int cmd, string question, string done)
        {
            if (!deviceChosen())
                return;
            if (MessageBox.Show(question, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            DeviceInfo d = _currentDevice;
            d.cmd = cmd;
            udp(delegate { _udpComm.cmdProcess(d); });
            // This is printed as soon as the job starts, not when the device answers.
            Console.WriteLine(done);
        }

        private void btnFwUpdate_Click(object sender, EventArgs e)
        {
            if (!deviceChosen())
                return;
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "固件 (*.BelvaDex)|*.BelvaDex";
            if (dlg.ShowDialog() != DialogResult.OK)
                return;
            if (MessageBox.Show("确认更新固件? 更新过程中请勿断电。\n\n文件: " + Path.GetFileName(dlg.FileName), "更新固件",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            DeviceInfo d = _currentDevice;
            string file = dlg.FileName;
            Console.WriteLine("更新固件... 目标 " + d.ip + " 文件 " + Path.GetFileName(file));
            // The bar is reset and shown before the job starts; progress() moves it and hides it
            // on a negative value.
            progressFw.Value = 0;
            progressFw.Visible = true;
            udp(delegate { _udpComm.fwUpdate(d, file); });
        }

        private void listViewDevice_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the selection leaves the previous device as current.
            if (listViewDevice.SelectedItems.Count > 0)
                _currentDevice = (DeviceInfo)listViewDevice.SelectedItems[0].Tag;
        }

        #endregion

        #region UdpInterface

        /// <summary>更新设备列表</summary>
        public void update(ArrayList list)
        {
            if (InvokeRequired)
            {
                // Re-posted to the UI thread without blocking the caller, since this runs on a UDP
                // thread.
                BeginInvoke((Action)(() => update(list)));
                return;
            }
            // Each search result replaces the list; _currentDevice is not reset here.
            listViewDevice.Items.Clear();
            foreach (DeviceInfo device in list)
            {
                ListViewItem item = new ListViewItem(device.ip);
                item.SubItems.Add(device.mac);
                item.SubItems.Add(device.model);
                item.SubItems.Add(device.version.ToString());
                item.Tag = device;
                listViewDevice.Items.Add(item);
            }
            Console.WriteLine("搜索到 " + list.Count + " 台设备");
        }

        /// <summary>操作结果</summary>
        public void result(Result r)
        {
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => result(r)));
                return;
            }
            // A type 1 reply with code 200 and a string payload is a configuration read; it
            // replaces _config and rebuilds the tree, and if parsing throws the current config
            // stays.
            if (r.type == 1 && r.code == 200 && r.o is string)
            {
                try
                {
                    _config = ConfigIO.LoadFromString((string)r.o);
                    rebuildTree();
                    Console.WriteLine("配置读取成功 (" + ((string)r.o).Length + " 字节)");
                }
                catch (Exception ex)
                {
                    Console.WriteLine("解析配置失败: " + ex.Message);
                }
            }
            else if (r.type == UdpComm.ResultTypeGetIp)
            {
                // The IP configuration is applied only on success with a string payload.
                if (r.code == 200 && r.o is string)
                    _netCfg.ApplyResult((string)r.o);
            }
            else if (r.type == UdpComm.ResultTypeWifiScan)
            {
                // The Wi-Fi scan result goes to the network page with its code, whether or not the
                // scan succeeded.
                _netCfg.ApplyWifiScanResult(r.code, r.o as string);
            }
            else
            {
                Console.WriteLine(r.o != null ? r.o.ToString() : "操作完成");
            }
            // The popup comes in addition to the handling above, not instead of it.
            if (r.showMessage)
                MessageBox.Show(r.o != null ? r.o.ToString() : "操作完成", "提示");
        }

        /// <summary>固件更新进度，负值表示结束</summary>
        public void progress(string tag, int percent)
        {
            if (InvokeRequired)
            {
                BeginInvoke((Action)(() => progress(tag, percent)));
                return;
            }
            // Only updates tagged "fw" move the bar.
            if (tag != "fw")
                return;
            // A negative percent hides the bar and never reaches Value; values above 100 are
            // capped, so 130 shows as 100.
            progressFw.Visible = percent >= 0;
            if (percent >= 0)
                progressFw.Value = Math.Min(100, percent);
        }

        #endregion
    }
}
