/*
 * Drives the BACnet/MQTT tool's MainForm, built on the default product catalog, through its tree
 * pages, toolbar handlers and dialogs. withForm writes a JSON text to a temp file and opens it
 * through buttonLoad_Click with the file dialog answered. It then runs the test body on the form,
 * closes and disposes the form, deletes the file and puts Console.Out back. Bodies reach editors
 * through page, which selects a tree node and returns the control on the selected tab, and read
 * the model through config. They call flushAllTabs first wherever the edits made on pages must
 * already be in the model. The tests cover the self-test entry point, every page type, save and
 * reload, validation before saving, point import, the script test dialog and the address-from-one
 * toggle.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using IxsaNor.BACnetMqttGateway;
using IxsaNor.BACnetMqttGateway.Model;
using IxsaNor.BACnetMqttGateway.UserControls;
using Xunit;

namespace GatewayTools.Tests
{
    /// <summary>The BACnet/MQTT tool driven through MainForm: tree pages, save/open, import, script test, address toggle.</summary>
    public class BacnetMqttToolTests
    {
        // Every node type: COM1 master with an external slave, COM2 local slave, a TCP master with a
        // slave, a virtual point, BACnet objects and an MQTT connector with a group of two points.
        const string Sample = @"{
  ""modbus"": {
    ""serial_ports"": [
      { ""port"": ""COM1"", ""mode"": ""rtu_master"", ""masters"": [ { ""slaves"": [ { ""name"": ""s1"", ""slave_id"": 1,
        ""registers"": { ""holding_registers"": { ""tags"": [
          { ""name"": ""t1"", ""type"": ""float32"", ""address"": 0, ""access"": ""rw"" },
          { ""name"": ""t2"", ""type"": ""int16"", ""address"": 5 } ] } } } ] } ] },
      { ""port"": ""COM2"", ""mode"": ""rtu_slave"", ""slave"": { ""slave_address"": 3,
        ""registers"": { ""holding_registers"": { ""tags"": [ { ""name"": ""l1"", ""type"": ""int16"", ""address"": 0 } ] } } } } ],
    ""tcp"": { ""masters"": [ { ""name"": ""m1"", ""slave_ip"": ""127.0.0.1"", ""slaves"": [ { ""name"": ""ts1"", ""slave_id"": 2,
        ""registers"": { ""coils"": { ""tags"": [ { ""name"": ""c1"", ""type"": ""bool"", ""address"": 0 } ] } } } ] } ] }
  },
  ""virtual"": [ { ""name"": ""v1"", ""type"": ""float32"", ""formula"": ""1"" } ],
  ""bacnet"": { ""device_id"": 1234, ""objects"": [
    { ""object"": ""AV"", ""instance"": 1, ""name"": ""AV1"", ""type"": ""float32"", ""src"": ""modbus.s1.t1"" },
    { ""object"": ""BV"", ""instance"": 1, ""name"": ""BV1"", ""type"": ""bool"", ""src"": ""modbus.ts1.c1"" } ] },
  ""mqtt"": [ { ""name"": ""c1"", ""ip"": ""127.0.0.1"", ""groups"": [ { ""topic"": ""gw/up"", ""points"": [
    { ""src"": ""modbus.s1.t1"", ""name"": ""temp"" }, { ""src"": ""modbus.s1.t2"" } ] } ] } ]
}";

        /// <summary>
        /// Without text only a fresh path is returned and no file is created, so a test can later
        /// tell whether saving wrote it.
        /// </summary>
        static string tempFile(string text = null)
        {
            string path = Path.Combine(Path.GetTempPath(), "bmt_" + Guid.NewGuid().ToString("N") + ".json");
            if (text != null) File.WriteAllText(path, text);
            return path;
        }

        /// <summary>MainForm with the default (BACnet + MQTT) model and a file opened through the toolbar.</summary>
        static MainForm open(string path)
        {
            var form = new MainForm(ProductCatalog.Default);
            form.Show();
            Ui.AnswerFileDialog(path);
            // The file dialog's answer is set up first, and the load handler is then called
            // directly, with the form as sender, instead of through a click.
            Ui.Call(form, "buttonLoad_Click", form, EventArgs.Empty);
            return form;
        }

        /// <summary>Runs body on a MainForm that has opened json; the window is closed however body ends.</summary>
        static void withForm(string json, Action<MainForm> body)
        {
            string path = tempFile(json);
            // Console.Out is saved and restored in the outer finally, and the temp file is deleted
            // there too, however the run ends.
            var old = Console.Out;
            try
            {
                Ui.Run(() =>
                {
                    MainForm form = open(path);
                    // Closing and disposing in finally keeps a failed assertion from leaving the
                    // window open for later tests.
                    try { body(form); }
                    finally { form.Close(); form.Dispose(); }
                });
            }
            finally { File.Delete(path); Console.SetOut(old); }
        }

        static TreeNode node(MainForm form, string name)
        {
            // Find searches the whole tree by node name, and Single throws unless exactly one node
            // has that name.
            return Ui.Get<TreeView>(form, "treeView").Nodes.Find(name, true).Single();
        }

        /// <summary>Selects the tree node and returns the editor its tab shows.</summary>
        static T page<T>(MainForm form, string name) where T : Control
        {
            Ui.Get<TreeView>(form, "treeView").SelectedNode = node(form, name);
            // DoEvents lets the pending messages from the selection be handled before the selected
            // tab is read.
            Application.DoEvents();
            // The cast throws if the tab shows an editor other than T, which is how callers check
            // that a node opens the right page.
            return (T)Ui.Get<TabControl>(form, "tabControl").SelectedTab.Controls[0];
        }

        static GatewayConfig config(MainForm form) { return Ui.Get<GatewayConfig>(form, "_config"); }

        static List<string> column(Control editor, string grid, string col)
        {
            // The grid's new-row placeholder is skipped, and a null cell becomes "" through
            // Convert.ToString.
            return Ui.Get<DataGridView>(editor, grid).Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                .Select(r => Convert.ToString(r.Cells[col].Value)).ToList();
        }

        [Fact]
        public void SelfTestPasses()
        {
            var old = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            // rc starts at 1, so it reads 0 only if the entry point actually ran and returned 0.
            int rc = 1;
            // The self-test runs through the assembly's own entry point with --selftest, while
            // console output goes to the StringWriter; the cast assumes that entry point returns
            // int.
            try { Ui.Run(() => rc = (int)typeof(MainForm).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "--selftest" } })); }
            finally { Console.SetOut(old); }
            Assert.StartsWith("PASS", output.ToString());
            Assert.Equal(0, rc);
        }

        [Fact]
        public void EveryTreeNodeOpensItsPageAndEditsSurviveSaveAndReload()
        {
            // saved is only a path at this point, so the reload below can succeed only if saving
            // created the file.
            string saved = tempFile();
            var editors = new Dictionary<Type, Type>
            {
                { typeof(SerialNodeTag), typeof(UserControlSerialPort) }, { typeof(ExternalSlaveNodeTag), typeof(UserControlMaster) },
                { typeof(SlaveNodeTag), typeof(UserControlSlave) }, { typeof(TcpNodeTag), typeof(UserControlTcp) },
                { typeof(TcpMasterNodeTag), typeof(UserControlTcpMaster) }, { typeof(VirtualNodeTag), typeof(UserControlVirtual) },
                { typeof(MqttNodeTag), typeof(UserControlMqtt) }, { typeof(MqttGroupNodeTag), typeof(UserControlMqttGroup) },
            };
            try
            {
                withForm(Sample, form =>
                {
                    var all = new List<TreeNode>();
                    Action<TreeNodeCollection> walk = null;
                    walk = ns => { foreach (TreeNode n in ns) { all.Add(n); walk(n.Nodes); } };
                    walk(Ui.Get<TreeView>(form, "treeView").Nodes);
                    // The devices and netcfg nodes are left out because editors has no entry for
                    // them, and its indexer would throw.
                    var pages = all.Where(n => n.Tag != null && !(n.Tag is DevicesNodeTag) && !(n.Tag is NetConfigNodeTag)).ToList();
                    // 4 ports, 2 external slaves, the local slave, TCP, its master, virtual, BACnet + 12 object types, connector, group
                    Assert.Equal(25, pages.Count);
                    foreach (TreeNode n in pages)
                    {
                        BacnetNodeTag bt = n.Tag as BacnetNodeTag;
                        // A BACnet node's editor depends on its section: "params" opens
                        // UserControlBacnet and any other section opens the object list. Other
                        // tags are looked up by type, so a tag type missing from editors throws
                        // KeyNotFoundException.
                        Type want = bt == null ? editors[n.Tag.GetType()]
                            : bt.Section == "params" ? typeof(UserControlBacnet) : typeof(UserControlBacnetObjects);
                        Assert.IsType(want, page<Control>(form, n.Name));
                    }
                    // The AV page lists only AV1 although the sample also has BV1, which shows
                    // each object page keeps to its own object type.
                    Assert.Equal(new[] { "AV1" }, column(page<Control>(form, "bacnet:AV"), "dataGridViewObjects", "colName"));

                    // One field is changed on each of four page types, so the reload below checks
                    // that each of these editors writes back into what is saved.
                    Ui.Find<TextBox>(page<UserControlMaster>(form, "modbus:serial:COM1:slave:0"), "textBoxTimeout").Text = "1500";
                    Ui.Find<TextBox>(page<UserControlBacnet>(form, "bacnet"), "textBoxDeviceId").Text = "4321";
                    Ui.Find<TextBox>(page<UserControlMqtt>(form, "mqtt:c:0"), "textBoxReportJs").Text = "function useJsConvertToJson0(obj) { return obj; }";
                    Ui.Find<TextBox>(page<UserControlMqttGroup>(form, "mqtt:c:0:group:0"), "textBoxTopic").Text = "gw/up2";
                    // The check before saving finds warnings only (e.g. no write topic); the user saves anyway.
                    using (var dialogs = new Ui.Dialogs { File = saved })
                    {
                        Ui.Call(form, "buttonSave_Click", form, EventArgs.Empty);
                        // Single also asserts that exactly one dialog text was shown, the check's
                        // report, which must count no errors.
                        Assert.Contains("0 个错误", dialogs.Texts.Single());
                    }
                    Assert.Contains("已保存: " + saved, Ui.ConsoleText(form));
                });
                // The second form opens the file the first one saved, so every value checked here
                // comes from that file alone.
                withForm(File.ReadAllText(saved), form =>
                {
                    GatewayConfig cfg = config(form);
                    Assert.Equal(4321, cfg.Bacnet.DeviceId);
                    Assert.Equal("gw/up2", cfg.Mqtt[0].Groups[0].Topic);
                    Assert.Equal("function useJsConvertToJson0(obj) { return obj; }", Ui.Find<TextBox>(page<UserControlMqtt>(form, "mqtt:c:0"), "textBoxReportJs").Text);
                    // COM1's page, then its child page, then back to COM1: a mode change closes the child
                    // page, and the port page being edited keeps the focus.
                    ComboBox mode = Ui.Find<ComboBox>(page<UserControlSerialPort>(form, "modbus:serial:COM1"), "comboBoxMode");
                    Assert.Equal("1500", Ui.Find<TextBox>(page<UserControlMaster>(form, "modbus:serial:COM1:slave:0"), "textBoxTimeout").Text);
                    // mode was taken on COM1's first visit, so the focus checks below pass only if
                    // returning to COM1 shows that same editor again.
                    page<UserControlSerialPort>(form, "modbus:serial:COM1");
                    Assert.True(mode.Focus());
                    mode.SelectedIndex = 2;
                    TabControl tabs = Ui.Get<TabControl>(form, "tabControl");
                    // No tab whose Tag starts with COM1's node name plus a colon may remain, so
                    // the slave page opened above was closed by the mode change.
                    Assert.DoesNotContain(tabs.TabPages.Cast<TabPage>(), t => ((string)t.Tag ?? "").StartsWith("modbus:serial:COM1:"));
                    Assert.Equal("modbus:serial:COM1", tabs.SelectedTab.Tag);
                    Assert.True(mode.Focused);
                });
            }
            finally { File.Delete(saved); }
        }

        [Fact]
        public void AValidatorFaultIsReportedBeforeSaving()
        {
            string saved = tempFile(), asked = null;
            // Renaming t2 to t1 gives COM1's slave two holding-register tags named t1, which the
            // check before saving must report.
            withForm(Sample.Replace(@"""name"": ""t2""", @"""name"": ""t1"""), form =>
            {
                Ui.AnswerFileDialog(saved);
                // The message box's text is recorded, and No is pressed to refuse saving despite
                // the fault.
                Ui.OnDialog("MessageBoxForm", f => { asked = Ui.Get<string>(f, "msgbox_text"); f.Controls.OfType<Button>().First(b => b.Text == "No").PerformClick(); });
                Ui.Call(form, "buttonSave_Click", form, EventArgs.Empty);
            });
            Assert.Contains("名称与本通道其它标签重复", asked);
            // saved was a bare path, so its absence shows that nothing was written.
            Assert.False(File.Exists(saved));
        }

        [Fact]
        public void ImportPointsIntoABacnetPageAndAnMqttGroup()
        {
            // Ticks the rows with the given paths and presses OK.
            Func<string[], Action<SelectImportPointsForm>> tick = paths => dlg =>
            {
                // Every row is set, so rows not in paths get unticked instead of being left as
                // they were.
                foreach (DataGridViewRow r in Ui.Find<DataGridView>(dlg, "dataGridView").Rows)
                    r.Cells["colCheck"].Value = paths.Contains(Convert.ToString(r.Cells["colPath"].Value));
                Ui.Find<Button>(dlg, "buttonOk").PerformClick();
            };
            withForm(Sample, form =>
            {
                // modbus.s1.t1, the other float32 point, is bound to AV1 already and not offered.
                UserControlBacnetObjects ai = page<UserControlBacnetObjects>(form, "bacnet:AI");
                // Only virtual.v1 is ticked on the AI page, and afterwards the grid holds just
                // that one source.
                Ui.OnDialog(tick(new[] { "virtual.v1" }));
                Ui.Find<Button>(ai, "btnImport").PerformClick();
                Assert.Equal(new[] { "virtual.v1" }, column(ai, "dataGridViewObjects", "colSrc"));

                UserControlMqttGroup group = page<UserControlMqttGroup>(form, "mqtt:c:0:group:0");
                Ui.OnDialog(tick(new[] { "modbus.ts1.c1", "virtual.v1" }));
                Ui.Find<Button>(group, "btnImportPoints").PerformClick();
                // flushAllTabs moves what the pages hold into the model before it is read.
                Ui.Call(form, "flushAllTabs");
                GatewayConfig cfg = config(form);
                // The imported points must follow the group's two existing ones, in this order.
                Assert.Equal(new[] { "modbus.s1.t1", "modbus.s1.t2", "modbus.ts1.c1", "virtual.v1" }, cfg.Mqtt[0].Groups[0].Points.Select(p => p.Src));
                Assert.Equal("virtual.v1", cfg.Bacnet.Objects.Single(o => o.Object == "AI").Src);
            });
        }

        [Fact]
        public void ScriptTestShowsTheReportJsonAndAScriptError()
        {
            string report = null, broken = null, write = null;
            withForm(Sample, form =>
            {
                UserControlMqtt mqtt = page<UserControlMqtt>(form, "mqtt:c:0");
                // The script page is edited under payload format 2 (自定义JS).
                Ui.Find<ComboBox>(mqtt, "comboBoxPayloadFormat").SelectedIndex = 1;
                Ui.Get<TabControl>(mqtt, "tabMain").SelectedTab = Ui.Get<TabPage>(mqtt, "tabPageJs");
                Ui.Find<TextBox>(mqtt, "textBoxReportJs").Text = "function useJsConvertToJson0(obj) { return JSON.stringify({ d: obj }); }";
                Ui.Find<TextBox>(mqtt, "textBoxWriteJs").Text = "function useJsConvertJson(str) { return JSON.parse(str); }";
                // The handler runs while the test dialog is open. It runs both scripts from the
                // page's text, breaks the report script, runs it again and presses OK. It only
                // records the outputs, which are checked after the form has closed.
                Ui.OnDialog<JavaScriptTestForm>(dlg =>
                {
                    Ui.Find<Button>(dlg, "buttonRunReport").PerformClick();
                    report = Ui.Find<TextBox>(dlg, "textBoxReportOutput").Text;
                    Ui.Find<Button>(dlg, "buttonRunWrite").PerformClick();
                    write = Ui.Find<TextBox>(dlg, "textBoxWriteOutput").Text;
                    Ui.Find<TextBox>(dlg, "textBoxReportJs").Text = "function useJsConvertToJson0(obj) { return obj.nothing.x; }";
                    Ui.Find<Button>(dlg, "buttonRunReport").PerformClick();
                    broken = Ui.Find<TextBox>(dlg, "textBoxReportOutput").Text;
                    Ui.Find<Button>(dlg, "buttonOk").PerformClick();
                });
                Ui.Find<Button>(mqtt, "buttonTestJs").PerformClick();
                // OK hands the edited script back to the page.
                Assert.Contains("obj.nothing.x", Ui.Find<TextBox>(mqtt, "textBoxReportJs").Text);
            });
            // The second point has no name: its property is the last segment of its path.
            Assert.Equal("{\"d\":{\"temp\":1.5,\"t2\":2}}", report);
            // The write script returns an object, shown as its JSON.
            Assert.Equal("{\"temp\":1.5}", write);
            Assert.StartsWith("脚本错误", broken);
        }

        [Fact]
        public void TheAddressToggleKeepsAddresses()
        {
            withForm(Sample, form =>
            {
                // COM1's first external slave holds t1 at address 0 and t2 at address 5 among its
                // holding registers in the sample.
                UserControlMaster master = page<UserControlMaster>(form, "modbus:serial:COM1:slave:0");
                CheckBox one = Ui.Find<CheckBox>(master, "checkBoxAddressOne");
                ExternalSlaveConfig slave = config(form).Modbus.SerialPorts.Single(p => p.Port == "COM1").Masters[0].Slaves[0];
                // _tagLists[3] shows t1's and t2's addresses, so here it is the holding-register
                // list.
                Func<List<string>> shown = () => column(Ui.Get<List<UserControlTagList>>(master, "_tagLists")[3], "dataGridViewTags", "colAddress");
                // stored flushes the pages into the model first, so it sees the addresses the
                // model would keep.
                Func<int[]> stored = () => { Ui.Call(form, "flushAllTabs"); return slave.Registers.HoldingRegisters.Tags.Select(t => t.Address).ToArray(); };

                one.Checked = true;
                // With addresses counted from one, the grid shows each address plus one, 0 as 1
                // and 5 as 6, while the model keeps 0 and 5 and records only the flag.
                Assert.Equal(new[] { "1", "6" }, shown());
                Assert.Equal(new[] { 0, 5 }, stored());
                Assert.True(slave.AddressFromOne);
                one.Checked = false;
                Assert.Equal(new[] { "0", "5" }, shown());
                Assert.Equal(new[] { 0, 5 }, stored());
                // Unticking clears the flag to null rather than setting it to false.
                Assert.Null(slave.AddressFromOne);
            });
        }
    }
}
