using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DeviceStandIn;
using IxsaNor.ModbusGateway;
using IxsaNor.ModbusGateway.Config;
using IxsaNor.ModbusGateway.Model;
using IxsaNor.ModbusGateway.UserControls;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GatewayTools.Tests
{
    /// <summary>The Modbus gateway tool, driven through its main window.</summary>
    public partial class ModbusToolTests
    {
        /// <summary>
        /// Every window test goes through Ui.Window, which builds and shows the form on an STA
        /// thread, then closes it and restores Console.Out even when the body throws.
        /// </summary>
        static void withWindow(Action<MainForm> body)
        {
            Ui.Window(() => new MainForm(), body);
        }

        static TreeView tree(MainForm f) { return Ui.Get<TreeView>(f, "treeView"); }

        /// <summary>
        /// Find searches every level by node Name. Single makes the test fail when no node, or more
        /// than one node, carries that key.
        /// </summary>
        static TreeNode node(MainForm f, string name) { return tree(f).Nodes.Find(name, true).Single(); }

        static IEnumerable<TreeNode> all(TreeNodeCollection nodes)
        {
            // Flattens the tree depth first, each node before its descendants. For example, a root
            // with children A (which has child A1) and B yields root, A, A1, B.
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(all(n.Nodes)));
        }

        /// <summary>Selects the node in the tree and returns the control its tab shows.</summary>
        static T open<T>(MainForm f, string name) where T : Control
        {
            // Clearing the selection first makes the next assignment a real change even when that
            // node is already selected, so the tree raises its select events again and the window
            // brings the node's tab forward.
            tree(f).SelectedNode = null;
            tree(f).SelectedNode = node(f, name);
            // Relies on the editor being the selected tab's first control. The cast throws if a
            // different control type is shown there, and that failure is part of the check.
            return (T)Ui.Get<TabControl>(f, "tabControl").SelectedTab.Controls[0];
        }

        static void menu(MainForm f, string name, string item)
        {
            ContextMenuStrip m = new ContextMenuStrip();
            // A fresh menu is filled by the window's private fillContextMenu for that node. Single
            // on the item text then fails both when the item is missing and when it is duplicated.
            Ui.Call(f, "fillContextMenu", m, node(f, name));
            m.Items.Cast<ToolStripItem>().Single(i => i.Text == item).PerformClick();
        }

        static void setMode(MainForm f, int index)
        {
            // Index 1 is the passthrough mode, as the JSON checks in the passthrough tests show:
            // the mapping object is absent and a passthrough object is written.
            Ui.Get<ToolStripComboBox>(f, "comboBoxMode").SelectedIndex = index;
        }

        /// <summary>Saves through the window, opens that file and saves again: both files must be equal.</summary>
        static JObject saveReload(MainForm f)
        {
            // GetTempFileName creates both files empty. The finally block deletes them even when
            // the comparison fails.
            string a = Path.GetTempFileName(), b = Path.GetTempFileName();
            try
            {
                Ui.Call(f, "saveFile", a);
                Ui.Call(f, "openFile", a);
                Ui.Call(f, "saveFile", b);
                // A field that is lost or changed on load makes the second save differ from the
                // first, so this compares the whole text rather than single values.
                Assert.Equal(File.ReadAllText(a), File.ReadAllText(b));
                return JObject.Parse(File.ReadAllText(a));
            }
            finally
            {
                File.Delete(a);
                File.Delete(b);
            }
        }

        /// <summary>
        /// A tag type missing from this map makes the lookup in eachNodeOpensItsEditor throw
        /// KeyNotFoundException, so every new kind of node needs an entry here.
        /// </summary>
        static readonly Dictionary<Type, Type> editors = new Dictionary<Type, Type>
        {
            { typeof(DevicesNodeTag), typeof(ListView) }, { typeof(NetConfigNodeTag), typeof(UserControlNetConfig) },
            { typeof(SectionNodeTag), typeof(UserControlBasic) }, { typeof(SerialNodeTag), typeof(UserControlSerialPort) },
            { typeof(MasterNodeTag), typeof(UserControlMaster) }, { typeof(RequestNodeTag), typeof(UserControlRequest) },
            { typeof(SlaveNodeTag), typeof(UserControlSlave) }, { typeof(TcpNodeTag), typeof(UserControlTcp) },
            { typeof(PassthroughNodeTag), typeof(UserControlPassThrough) }, { typeof(PairNodeTag), typeof(UserControlPair) },
            { typeof(TcpConfigNodeTag), typeof(UserControlMultiTcp) },
        };

        static void eachNodeOpensItsEditor(MainForm f)
        {
            // The node list is taken once, before any tab opens. Each node is then reopened by
            // Name, so the check also needs every name to be unique.
            foreach (TreeNode n in all(tree(f).Nodes).ToList())
                Assert.IsType(editors[n.Tag.GetType()], open<Control>(f, n.Name));
        }

        [Fact]
        public void ModbusArgumentOpensTheModbusWindow()
        {
            string title = null;
            Ui.Run(() =>
            {
                TextWriter old = Console.Out;
                // The timer set up by OnDialog fires while the entry point's message loop runs. It
                // records the title and closes the form, which lets the entry point return.
                Ui.OnDialog<MainForm>(f => { title = f.Text; f.Close(); });
                try
                {
                    // Main is static, so the target is null. The string array goes in as the
                    // single element of the argument array, and the entry point must return 0.
                    Assert.Equal(0, typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "modbus" } }));
                }
                finally
                {
                    // The window can take Console over, so the writer is put back even if the
                    // entry point throws.
                    Console.SetOut(old);
                }
            });
            Assert.StartsWith("Modbus", title);
        }

        [Fact]
        public void MappingWithASerialMasterAndARequestSavesAndReloadsEqual()
        {
            withWindow(f =>
            {
                // The mode combo raises ModeChanged: the port gets its master branch.
                Ui.Find<ComboBox>(open<UserControlSerialPort>(f, "serial:COM1"), "comboBoxMode").SelectedIndex = 1;
                Assert.Equal("COM1  -  RTU主站", node(f, "serial:COM1").Text);
                // Two slaves give master:0 and master:1, and master:1 gets timeout 300 and two
                // requests, with address 100 on req:1. Deleting req:0 and master:0 then leaves one
                // master, now numbered 0, with slave id 2, timeout 300 and one request at address
                // 100.
                menu(f, "serial:COM1", "添加从站");
                menu(f, "serial:COM1", "添加从站");
                Ui.Find<TextBox>(open<UserControlMaster>(f, "serial:COM1:master:1"), "textBoxTimeout").Text = "300";
                menu(f, "serial:COM1:master:1", "添加请求");
                menu(f, "serial:COM1:master:1", "添加请求");
                Ui.Find<TextBox>(open<UserControlRequest>(f, "serial:COM1:master:1:req:1"), "textBoxAddress").Text = "100";
                menu(f, "serial:COM1:master:1:req:0", "删除请求");
                menu(f, "serial:COM1:master:0", "删除从站");
                // Each section page writes only its own group, whichever tab is flushed last.
                UserControlBasic dataMap = open<UserControlBasic>(f, "datamap");
                Ui.Find<ComboBox>(open<UserControlBasic>(f, "byteorder"), "comboBoxByteOrder").Text = "CDAB";
                open<UserControlBasic>(f, "datamap");
                Ui.Find<TextBox>(dataMap, "textBoxHoldingRegCount").Text = "200";

                JObject j = saveReload(f);
                Assert.Equal("mapping", (string)j["mode"]);
                Assert.Equal("CDAB", (string)j["mapping"]["byte_order"]);
                Assert.Equal(200, (int)j["mapping"]["data_map"]["holding_registers_count"]);
                JToken port = j["mapping"]["serial_ports"].Single();
                Assert.Equal("rtu_master", (string)port["mode"]);
                JToken master = port["masters"].Single();
                Assert.Equal(2, (int)master["slave_id"]);
                Assert.Equal(300, (int)master["timeout_ms"]);
                Assert.Equal(100, (int)master["requests"].Single()["address"]);
                // The remaining master was renumbered to index 0, yet its label still shows slave
                // address 2.
                Assert.Equal("从站1  地址2", node(f, "serial:COM1:master:0").Text);
                eachNodeOpensItsEditor(f);
            });
        }

        [Fact]
        public void MappingWithTcpAndSerialSlavesSavesAndReloadsEqual()
        {
            withWindow(f =>
            {
                UserControlSlave slave = open<UserControlSlave>(f, "tcp:slave");
                Ui.Find<TextBox>(slave, "textBoxSlaveAddress").Text = "9";
                Ui.Find<TextBox>(slave, "textBoxListenPort").Text = "1502";
                Ui.Find<CheckBox>(slave, "checkBoxFc03Fc04").Checked = true;
                UserControlRegister holding = Ui.Get<UserControlRegister>(slave, "regHolding");
                // Holding-register mapping is edited on the slave's inner tab control. The
                // assertion below expects the added mapping's default data type to be float32.
                Ui.Find<TabControl>(slave, "tabControl").SelectedIndex = 3;
                Ui.Find<CheckBox>(holding, "checkBoxByteOrderConvert").Checked = true;
                Ui.Find<Button>(holding, "btnAddMapping").PerformClick();
                menu(f, "tcp", "添加主站");
                Ui.Find<TextBox>(open<UserControlMaster>(f, "tcp:master:0"), "textBoxSlaveIp").Text = "10.1.2.3";
                // Mode index 2 turns COM2 into an RTU slave with a local slave child. The
                // assertion on rtu_slave and slave address 4 checks that child's edit.
                Ui.Find<ComboBox>(open<UserControlSerialPort>(f, "serial:COM2"), "comboBoxMode").SelectedIndex = 2;
                Ui.Find<TextBox>(open<UserControlSlave>(f, "serial:COM2:slave"), "textBoxSlaveAddress").Text = "4";

                JObject j = saveReload(f);
                JToken tcp = j["mapping"]["tcp"];
                Assert.Equal(1502, (int)tcp["slave_listen_port"]);
                Assert.Equal(9, (int)tcp["slave"]["slave_address"]);
                Assert.True((bool)tcp["slave"]["function_swap"]["fc03_fc04_swap"]);
                Assert.Equal("float32", (string)tcp["slave"]["registers"]["holding_registers"]["data_mappings"].Single()["data_type"]);
                Assert.Equal("10.1.2.3", (string)tcp["masters"].Single()["slave_ip"]);
                Assert.Equal(4, (int)j["mapping"]["serial_ports"].Single(p => (string)p["mode"] == "rtu_slave")["slave"]["slave_address"]);
                Assert.Equal("本机从站  地址9", node(f, "tcp:slave").Text);
                eachNodeOpensItsEditor(f);

                // A mode change closes the port's 本机从站 page, and the port page being edited keeps the focus.
                ComboBox mode = Ui.Find<ComboBox>(open<UserControlSerialPort>(f, "serial:COM2"), "comboBoxMode");
                // Focus returns true only if the combo could take the focus, so the later Focused
                // check means focus was kept and not just never given.
                Assert.True(mode.Focus());
                mode.SelectedIndex = 1;
                TabControl tabs = Ui.Get<TabControl>(f, "tabControl");
                // Tab Tags hold node names. A null tag counts as empty, and every tab under COM2's
                // children must be gone after the mode change.
                Assert.DoesNotContain(tabs.TabPages.Cast<TabPage>(), t => ((string)t.Tag ?? "").StartsWith("serial:COM2:"));
                Assert.Equal("serial:COM2", tabs.SelectedTab.Tag);
                Assert.True(mode.Focused);
            });
        }

        [Fact]
        public void PassthroughOfBothTypesSavesAndReloadsEqual()
        {
            withWindow(f =>
            {
                setMode(f, 1);
                // The pair at index 1 of the saved pairs list is the COM2 pair, so its IP appears
                // at pairs[1].
                Ui.Find<TextBox>(open<UserControlPair>(f, "pt:pair:COM2"), "textBoxIp").Text = "10.0.0.9";
                JObject j = saveReload(f);
                Assert.Null(j["mapping"]);
                Assert.Equal("port_passthrough", (string)j["passthrough"]["type"]);
                Assert.Equal("10.0.0.9", (string)j["passthrough"]["pairs"][1]["tcp"]["ip"]);
                eachNodeOpensItsEditor(f);

                // The type radio is written to Passthrough.Type by the window, which swaps the children.
                UserControlPassThrough pt = open<UserControlPassThrough>(f, "pt");
                Ui.Find<RadioButton>(pt, "radioMulti").Checked = true;
                // The same grid instance is used again after pt:tcp is reopened, so its Enabled
                // state tracks the type radio without a new lookup.
                DataGridView slaves = Ui.Find<DataGridView>(open<UserControlMultiTcp>(f, "pt:tcp"), "dataGridViewSlaves");
                Assert.False(slaves.Enabled);
                open<UserControlPassThrough>(f, "pt");
                Ui.Find<RadioButton>(pt, "radioSlave").Checked = true;
                UserControlSerialPort com1 = open<UserControlSerialPort>(f, "pt:serial:COM1");
                // Frame index 1 makes COM1 an ASCII slave, and the addresses typed as "3,1" keep
                // their order in the saved list.
                Ui.Find<ComboBox>(com1, "comboBoxFrame").SelectedIndex = 1;
                Ui.Find<TextBox>(com1, "textBoxSlaveAddresses").Text = "3,1";
                open<UserControlMultiTcp>(f, "pt:tcp");
                Assert.True(slaves.Enabled);
                // The row's third cell "1,2" becomes the external slave's slave_ids list [1, 2].
                slaves.Rows.Add("10.0.0.5", "1502", "1,2");

                j = saveReload(f);
                JToken p = j["passthrough"];
                Assert.Equal("multi_port_passthrough", (string)p["type"]);
                // In the multi-port type the pairs list is not written at all.
                Assert.Null(p["pairs"]);
                Assert.Equal("ascii_slave", (string)p["serials"][0]["mode"]);
                Assert.Equal(new[] { 3, 1 }, p["serials"][0]["slave_addresses"].Values<int>());
                Assert.Equal("rtu_slave", (string)p["serials"][1]["mode"]);
                Assert.Equal(new[] { 1, 2 }, p["multi_port"]["external_slaves"].Single()["slave_ids"].Values<int>());
                eachNodeOpensItsEditor(f);
            });
        }

        [Fact]
        public void ASharedListenPortOfTwoListeningPairsIsReported()
        {
            withWindow(f =>
            {
                setMode(f, 1);
                // Mode index 1 makes a pair listen. COM1's listen port is not changed here, yet
                // the message names COM1 once COM2 is set to 502.
                Ui.Find<ComboBox>(open<UserControlPair>(f, "pt:pair:COM1"), "comboBoxMode").SelectedIndex = 1;
                UserControlPair com2 = open<UserControlPair>(f, "pt:pair:COM2");
                Ui.Find<ComboBox>(com2, "comboBoxMode").SelectedIndex = 1;
                Ui.Find<TextBox>(com2, "textBoxListenPort").Text = "502";
                // onLeave is called directly, with a null sender, to run the port check without
                // moving the focus.
                Ui.Call(com2, "onLeave", null, EventArgs.Empty);
                Label error = Ui.Find<Label>(com2, "labelPortError");
                Assert.Equal("与 COM1 监听端口相同", error.Text);
                // Shown in front of the table that fills the group box (index 0 is the front).
                Assert.True(error.Visible);
                Control.ControlCollection group = error.Parent.Controls;
                Assert.True(group.GetChildIndex(error) < group.GetChildIndex(Ui.Find<TableLayoutPanel>(com2, "tableLayoutPanel1")));
                // Level with the listen port box, within the rows the group box is laid out for.
                TextBox port = Ui.Find<TextBox>(com2, "textBoxListenPort");
                var at = error.RectangleToScreen(error.ClientRectangle);
                var box = port.RectangleToScreen(port.ClientRectangle);
                // Two vertical ranges overlap when each starts above the other's bottom. For
                // example, a label from 100 to 115 and a box from 98 to 118 overlap. Screen
                // coordinates let controls with different parents be compared.
                Assert.True(at.Top < box.Bottom && box.Top < at.Bottom, at + " beside " + box);

                // A pair whose serial side is a slave dials out and listens on nothing.
                Ui.Find<ComboBox>(open<UserControlPair>(f, "pt:pair:COM1"), "comboBoxMode").SelectedIndex = 2;
                open<UserControlPair>(f, "pt:pair:COM2");
                Ui.Call(com2, "onLeave", null, EventArgs.Empty);
                Assert.Equal("", error.Text);
            });
        }
    }

    /// <summary>Two Modbus gateways (device type 40) for the window's device jobs.</summary>
    public class ModbusDevices : DeviceFixture
    {
        /// <summary>
        /// The two devices differ only in MAC and IP address. Tests select one of them by MAC in
        /// withDevice.
        /// </summary>
        public ModbusDevices()
            : base(new Device("02:00:00:00:00:41", "192.168.1.141", "MB-Modbus", 1, 40),
                   new Device("02:00:00:00:00:42", "192.168.1.142", "MB-Modbus", 1, 40))
        {
        }
    }

    /// <summary>The Modbus window's device jobs, through its UdpComm, against the stand-in.</summary>
    public partial class ModbusToolTests : IClassFixture<ModbusDevices>
    {
        readonly ModbusDevices _devices;

        /// <summary>
        /// xUnit builds a new test-class instance for every test but shares one fixture, so Reset
        /// runs before every test. Any per-test device setting is made after it, in the test body.
        /// </summary>
        public ModbusToolTests(ModbusDevices devices)
        {
            _devices = devices;
            devices.Reset();
        }

        [Fact]
        public void AConfigEditedInTheWindowIsWrittenAndReadBackEqual()
        {
            withDevice(0, (f, dialogs) =>
            {
                Ui.Find<ComboBox>(open<UserControlSerialPort>(f, "serial:COM1"), "comboBoxMode").SelectedIndex = 1;
                menu(f, "serial:COM1", "添加从站");
                menu(f, "serial:COM1:master:0", "添加请求");
                Ui.Find<TextBox>(open<UserControlSlave>(f, "tcp:slave"), "textBoxSlaveAddress").Text = "9";
                Ui.Click(f, "btnWriteConfig", "配置写入成功");
                string kept = _devices[0].Config;
                // What the device stores after the write must equal the window's own config
                // serialized by ConfigIO.
                Assert.Equal(ConfigIO.SaveToString(Ui.Get<GatewayConfig>(f, "_config")), kept);

                // The device list stays the active control while another window has the focus.
                open<ListView>(f, "devices").Select();
                using (Form other = new Form())
                {
                    other.Show();
                    other.Activate();
                    // The focus must really have moved away before the click, or the check on the
                    // device list would prove nothing.
                    Assert.True(Ui.WaitFor(() => other.Focused));
                    Ui.Click(f, "btnNew", "新建配置");
                }
                // The new config puts the local slave back to address 1. The read below must then
                // restore address 9 and the request added under COM1.
                Assert.Equal("本机从站  地址1", node(f, "tcp:slave").Text);
                Ui.Click(f, "btnReadConfig", "配置读取成功");
                Assert.Equal(kept, ConfigIO.SaveToString(Ui.Get<GatewayConfig>(f, "_config")));
                Assert.Equal("本机从站  地址9", node(f, "tcp:slave").Text);
                Assert.Equal("请求1  FC03 @0", node(f, "serial:COM1:master:0:req:0").Text);
                // Only two message boxes appear in this test: the confirmation, which Dialogs
                // answers with Yes, and the write result. Creating a new config and reading show
                // none.
                Assert.Equal(new[] { "确认写入配置到设备?", "配置写入成功" }, dialogs.Texts);
            });
        }

        [Fact]
        public void ReadingADeviceWithoutConfigKeepsTheWindowsConfig()
        {
            _devices[0].Config = "{}";
            withDevice(1, (f, dialogs) =>
            {
                setMode(f, 1);
                Ui.Click(f, "btnReadConfig", "设备无配置文件");
                Assert.Equal(new[] { "设备无配置文件" }, dialogs.Texts);
                // The passthrough tree set up by setMode is still there, so the failed read left
                // the window's config as it was.
                Assert.NotNull(node(f, "pt"));
            });
        }

        [Fact]
        public void RebootAndRestoreReachOnlyTheSelectedDevice()
        {
            _devices[1].Config = "{}";
            withDevice(1, (f, dialogs) =>
            {
                Ui.Click(f, "btnReboot", "设备重启中...", () => _devices[1].Reboots == 1);
                Assert.Equal("{}", _devices[1].Config);
                Ui.Click(f, "btnRestore", "设备已恢复出厂设置!", () => _devices[1].Restores == 1);
                // A restore leaves the device with no config at all, while a reboot kept "{}".
                Assert.Null(_devices[1].Config);
                Assert.Equal(0, _devices[0].Reboots + _devices[0].Restores);
            });
        }

        [Fact]
        public void FirmwareGoesOutWholeWhenABlocksReplyIsLate()
        {
            // The image is 600 bytes counting 0 to 255 and wrapping. The expected firmware adds
            // 168 bytes of 0xFF, which makes 768 bytes in all, or 3 × 256.
            byte[] image = Enumerable.Range(0, 600).Select(i => (byte)i).ToArray();
            string file = Path.Combine(Path.GetTempPath(), "mbfw_" + Guid.NewGuid().ToString("N") + ".BelvaDex");
            File.WriteAllBytes(file, image);
            _devices[1].LateFirmwareReply = true;
            withDevice(1, (f, dialogs) =>
            {
                // The Dialogs instance answers the window's file dialog with this path.
                dialogs.File = file;
                Ui.Click(f, "btnFwUpdate", "固件更新完成");
                Assert.Equal(image.Concat(Enumerable.Repeat((byte)0xFF, 168)), _devices[1].Firmware);
            });
            File.Delete(file);
        }

        // Opens the window, searches, selects device i, runs body, then waits for UdpComm to be idle.
        void withDevice(int i, Action<MainForm, Ui.Dialogs> body)
        {
            withWindow(f =>
            {
                using (var dialogs = new Ui.Dialogs())
                {
                    // The search must report both fixture devices before one can be chosen.
                    Ui.Click(f, "btnSearch", "搜索到 2 台设备");
                    Ui.Get<ListView>(f, "listViewDevice").Items.Cast<ListViewItem>()
                        .Single(x => x.SubItems[1].Text == _devices[i].Mac).Selected = true;
                    body(f, dialogs);
                    // A job in progress holds UdpComm's private mutex. Taking it within 30 seconds
                    // and giving it back at once shows no job is still running before the window
                    // closes, while Dialogs still answers any message box.
                    Mutex busy = Ui.Get<Mutex>(Ui.Get<object>(f, "_udpComm"), "_mutex");
                    Assert.True(busy.WaitOne(30000));
                    busy.ReleaseMutex();
                }
            });
        }
    }
}
