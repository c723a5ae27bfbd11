/*
 * Exercises the IEC104 gateway MainForm end to end. Device pages are added through the protocol
 * combo and filled through their hosted list controls. The whole window is read and replaced as
 * one JSON object through getConfig and setConfig. Writes and reads go to the class fixture's
 * devices. Dialogs opened by buttons are answered through Ui.OnDialog, armed before the click, and
 * message boxes are collected inside a Ui.Dialogs scope. The helpers at the end find device tabs,
 * Modbus slave pages and list cells by name and index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IxsaNor.CustomView;
using IxsaNor.IEC104_TCP;
using IxsaNor.TCP_IEC104;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GatewayTools.Tests
{
    /// <summary>The IEC104 gateway window (iec104): device pages, point import, IEC104 parameters, one JSON config;
    /// search, write and read through the real UdpComm, against the stand-in.</summary>
    public class Iec104ToolTests : IClassFixture<DeviceFixture>
    {
        /// <summary>
        /// Shared by every test in the class. xUnit builds a new instance for each test, so the
        /// Reset in the constructor gives each test devices back at their start.
        /// </summary>
        readonly DeviceFixture _devices;

        public Iec104ToolTests(DeviceFixture devices)
        {
            _devices = devices;
            devices.Reset();
        }

        [Fact]
        public void DevicePagesAndParametersSurviveAWriteToTheDeviceAndAReadBack()
        {
            withWindow(f =>
            {
                // The search must report both fixture devices before one is picked, by its MAC in
                // column 1.
                Ui.Click(f, "buttonSearch", "搜索到 2 台设备");
                Ui.Find<ListView>(f, "listViewDevice").Items.Cast<ListViewItem>().First(i => i.SubItems[1].Text == _devices[0].Mac).Selected = true;
                JObject defaults = (JObject)f.getConfig()["iec104"];
                // A copy of the defaults with K and rootCAPath changed, plus an empty device list,
                // starts the window from a known state.
                f.setConfig(new JObject { { "iec104", new JObject(defaults) { ["K"] = 20, ["rootCAPath"] = "/certs/root.pem" } }, { "devices", new JArray() } });

                var modbus = (UserControlModbus)add(f, "ModbusTCP");
                TextBox ip = Ui.Find<TextBox>(modbus, "textBoxIp");
                // An octet over 255 turns the box red; a valid address restores the normal control
                // colour.
                ip.Text = "10.0.0.500";
                Assert.Equal(System.Drawing.Color.Red, ip.BackColor);
                ip.Text = "10.0.0.5";
                Assert.Equal(System.Drawing.SystemColors.Control, ip.BackColor);
                // This add button belongs to the Modbus page and adds a second slave page, which
                // then gets register type index 3.
                Ui.Get<Button>(modbus, "buttonAdd").PerformClick();
                Ui.Find<ComboBox>(slavePage(modbus, 1), "comboBoxRegister").SelectedIndex = 3;
                var iec103 = (UserControlIEC103)add(f, "IEC103");
                Ui.Find<TextBox>(iec103, "textBoxCpu").Text = "1,2";
                ((ComboBox)cell(Ui.Get<EXListView>(iec103, "exListView1"), 2, 1)).SelectedIndex = 1;
                cell(Ui.Get<EXListView>(iec103, "exListView1"), 2, 2).Text = "7";
                var dlt = (UserControlDLT645)add(f, "DLT645");
                EXListView rows = Ui.Get<EXListView>(dlt, "exListViewDLT");
                cell(rows, 0, 2).Text = "ep4";
                cell(rows, 3, 2).Text = "ep1";
                ((CheckBox)cell(rows, 5, 1)).Checked = false;
                // Captured before the write as unindented JSON, so the device's stored text can be
                // compared exactly.
                string written = f.getConfig().ToString(Formatting.None);

                Ui.Click(f, "buttonWrite", "配置完成");
                Assert.Equal(written, _devices[0].Config);
                // Cleared as a new window starts: default parameters, no device pages.
                f.setConfig(new JObject { { "iec104", defaults }, { "devices", new JArray() } });
                // The read must restore the exact JSON written, three tabs named by protocol and
                // index, and both Modbus slave pages.
                Ui.Click(f, "buttonRead", "配置已载入");
                Assert.Equal(written, f.getConfig().ToString(Formatting.None));
                Assert.Equal(new[] { "ModbusTCP-1", "IEC103-1", "DLT645-1" }, tabs(f).Select(p => p.Text));
                Assert.Equal(2, slavePages(tabs(f)[0].Controls[0]).Count());

                JObject config = f.getConfig();
                // Each remaining assertion checks one edit made above: K and rootCAPath, the
                // corrected IP, and each slave page's register (0 by default, 4 after index 3). It
                // also checks the IEC103 cpu text, row 2's type and number, the DLT645 names in
                // row order, and row 5's cleared tick.
                Assert.Equal("20 /certs/root.pem", config["iec104"]["K"] + " " + config["iec104"]["rootCAPath"]);
                JArray devices = (JArray)config["devices"];
                Assert.Equal("10.0.0.5", (string)devices[0]["config"]["parameter"]["ip"]);
                Assert.Equal(new[] { 0, 4 }, devices[0]["config"]["datas"].Select(p => (int)p["register"]));
                Assert.Equal("1,2", (string)devices[1]["config"]["extendedParameters"]["cpu"]);
                Assert.Equal("1 7", devices[1]["config"]["datas"][2]["type"] + " " + devices[1]["config"]["datas"][2]["number"]);
                Assert.Equal(new[] { "ep4", "ep1" }, devices[2]["config"]["datas"].Where(d => (string)d["name"] != "").Select(d => (string)d["name"]));
                Assert.False((bool)devices[2]["config"]["datas"][5]["select"]);
            });
        }

        [Fact]
        public void ImportingTickedMeterPointsIntoASlavePageAssignsAddresses()
        {
            withWindow(f =>
            {
                // Rows 0 to 2 of the meter are named, and row 1 is unticked, so the dialog offers
                // only ep4 and ep2.
                var dlt = (UserControlDLT645)add(f, "DLT645");
                EXListView rows = Ui.Get<EXListView>(dlt, "exListViewDLT");
                cell(rows, 0, 2).Text = "ep4";
                cell(rows, 1, 2).Text = "ep3";
                cell(rows, 2, 2).Text = "ep2";
                ((CheckBox)cell(rows, 1, 1)).Checked = false;
                var modbus = (UserControlModbus)add(f, "ModbusTCP");
                UserControlModbusAddress page = slavePage(modbus, 0);
                // Register type index 3 lets the first page take the meter's points, which the
                // coil page below refuses as not bool.
                Ui.Find<ComboBox>(page, "comboBoxRegister").SelectedIndex = 3;

                // The meter offers its ticked, named rows; the user ticks both in the dialog.
                var offered = new List<string>();
                // Armed before buttonAdd, since that click opens the import dialog. The handler
                // records each offered device/name pair and ticks it.
                Ui.OnDialog<ImportDataForm>(d =>
                {
                    foreach (ListViewItem item in Ui.Find<ListView>(d, "listViewPoints").Items)
                    {
                        offered.Add(item.SubItems[0].Text + "/" + item.SubItems[1].Text);
                        item.Checked = true;
                    }
                    Ui.Find<Button>(d, "buttonOk").PerformClick();
                });
                Ui.Get<Button>(page, "buttonAdd").PerformClick();
                Assert.Equal(new[] { "DLT645-1/ep4", "DLT645-1/ep2" }, offered);

                JArray points = (JArray)f.getConfig()["devices"][1]["config"]["datas"][0]["datas"];
                // Each imported point is 2 long, so addresses step by 2 from 0: ep4 at 0, ep2 at
                // 2.
                Assert.Equal(new[] { "ep4 0 2 13", "ep2 2 2 13" },
                    points.Select(p => p["name"] + " " + p["addr"] + " " + p["length"] + " " + p["asdu"]));
                Assert.Equal("DLT645-1", (string)points[0]["deviceName"]);

                // A second page starts as coils, which take only bool points: nothing comes in.
                Ui.Get<Button>(modbus, "buttonAdd").PerformClick();
                // Message boxes shown inside this scope are captured in Texts.
                using (var messages = new Ui.Dialogs())
                {
                    Ui.OnDialog<ImportDataForm>(d =>
                    {
                        foreach (ListViewItem item in Ui.Find<ListView>(d, "listViewPoints").Items)
                            item.Checked = true;
                        Ui.Find<Button>(d, "buttonOk").PerformClick();
                    });
                    Ui.Get<Button>(slavePage(modbus, 1), "buttonAdd").PerformClick();
                    Assert.True(Ui.WaitFor(() => messages.Texts.Count > 0));
                    Assert.Equal("线圈和离散输入只能导入bool类型数据。", messages.Texts.Single());
                }
                // The refused import leaves the coil page's point list empty.
                Assert.Empty(f.getConfig()["devices"][1]["config"]["datas"][1]["datas"]);

                // A later import goes on at the next free address, also after a write and a read back.
                cell(rows, 3, 2).Text = "ep1";
                // ep1 comes in at 4, ep2's 2 plus length 2. The lines after check that the rule
                // still holds after the config goes to the device and back, where ep0 lands at 6.
                importOnly(page, "ep1");
                Ui.Click(f, "buttonSearch", "搜索到 2 台设备");
                Ui.Find<ListView>(f, "listViewDevice").Items[0].Selected = true;
                Ui.Click(f, "buttonWrite", "配置完成");
                // Only the parameters are kept and the device pages are dropped, so the pages seen
                // after the read come from the device.
                f.setConfig(new JObject { { "iec104", f.getConfig()["iec104"] }, { "devices", new JArray() } });
                Ui.Click(f, "buttonRead", "配置已载入");
                // After the read, the DLT645 page is tab 0 and the Modbus page is tab 1.
                cell(Ui.Get<EXListView>(tabs(f)[0].Controls[0], "exListViewDLT"), 4, 2).Text = "ep0";
                importOnly(slavePage(tabs(f)[1].Controls[0], 0), "ep0");
                points = (JArray)f.getConfig()["devices"][1]["config"]["datas"][0]["datas"];
                Assert.Equal(new[] { "ep4 0", "ep2 2", "ep1 4", "ep0 6" }, points.Select(p => p["name"] + " " + p["addr"]));

                // An address box refuses a letter, an emptied one keeps its point's address (its row
                // can be deleted), and one typed in stays through an import and a deletion; 清空
                // starts the addresses over.
                UserControlModbusAddress read = slavePage(tabs(f)[1].Controls[0], 0);
                EXListView addrs = Ui.Get<EXListView>(read, "exListViewAddr");
                var letter = new KeyPressEventArgs('x');
                // Column 4 holds each row's address. A letter key press must be marked handled,
                // which keeps it out of the box.
                Ui.Call(cell(addrs, 0, 4), "OnKeyPress", letter);
                Assert.True(letter.Handled);
                cell(addrs, 0, 4).Text = "20";
                cell(addrs, 1, 4).Text = "";
                cell(Ui.Get<EXListView>(tabs(f)[0].Controls[0], "exListViewDLT"), 5, 2).Text = "ep5";
                // ep5 is expected at 8, ep0's 6 plus 2, even though row 0 was typed as 20.
                importOnly(read, "ep5");
                cell(addrs, 3, 4).Text = "30";
                cell(addrs, 2, 4).Text = "";
                // Column 6 holds the row's delete control; this click removes ep1, whose address
                // had been emptied.
                Ui.Call(cell(addrs, 2, 6), "OnClick", EventArgs.Empty);
                points = (JArray)f.getConfig()["devices"][1]["config"]["datas"][0]["datas"];
                // ep2 keeps 2 although its box was emptied, and ep0 keeps the typed 30 through the
                // import and the deletion.
                Assert.Equal(new[] { "ep4 20", "ep2 2", "ep0 30", "ep5 8" }, points.Select(p => p["name"] + " " + p["addr"]));
                // 清空 empties the page, so the next import starts again at address 0.
                Ui.Get<Button>(read, "buttonClear").PerformClick();
                importOnly(read, "ep5");
                points = (JArray)f.getConfig()["devices"][1]["config"]["datas"][0]["datas"];
                Assert.Equal(new[] { "ep5 0" }, points.Select(p => p["name"] + " " + p["addr"]));
            });
        }

        // Shows the page, then imports through its add button only the named point of those the dialog offers.
        static void importOnly(UserControlModbusAddress page, string name)
        {
            // Selects every enclosing tab page up the parent chain, so both the slave page and its
            // device page are on screen when the add button is clicked.
            for (Control c = page; c != null; c = c.Parent)
                if (c is TabPage) ((TabControl)c.Parent).SelectedTab = (TabPage)c;
            Ui.OnDialog<ImportDataForm>(d =>
            {
                foreach (ListViewItem item in Ui.Find<ListView>(d, "listViewPoints").Items)
                    item.Checked = item.SubItems[1].Text == name;
                Ui.Find<Button>(d, "buttonOk").PerformClick();
            });
            Ui.Get<Button>(page, "buttonAdd").PerformClick();
        }

        [Fact]
        public void Iec104ParametersAreKeptOnOkAndSurviveTheConfigRoundTrip()
        {
            withWindow(f =>
            {
                Button open = Ui.Find<Button>(f, "buttonIEC104");
                // The handler fills K, W and t0 to t3, turns TLS on and sets two certificate
                // paths, then confirms with OK.
                Ui.OnDialog<IEC104ParameterForm>(d =>
                {
                    string[] values = { "20", "10", "40", "25", "12", "30" };
                    string[] boxes = { "textBoxK", "textBoxW", "textBoxt0", "textBoxt1", "textBoxt2", "textBoxt3" };
                    for (int i = 0; i < boxes.Length; i++)
                        Ui.Find<TextBox>(d, boxes[i]).Text = values[i];
                    Ui.Find<CheckBox>(d, "checkBoxSSl").Checked = true;
                    Ui.Find<TextBox>(d, "textBoxRoot").Text = "/certs/root.pem";
                    Ui.Find<TextBox>(d, "textBoxClientKey").Text = "/certs/client.key";
                    Ui.Find<Button>(d, "buttonOK").PerformClick();
                });
                open.PerformClick();
                JObject iec104 = (JObject)f.getConfig()["iec104"];
                // The same values must appear in the iec104 object, enableTLS included.
                Assert.Equal("20 10 40 25 12 30 True", string.Join(" ", new[] { "K", "W", "t0", "t1", "t2", "t3", "enableTLS" }.Select(k => iec104[k])));
                Assert.Equal("/certs/root.pem", (string)iec104["rootCAPath"]);
                Assert.Equal("/certs/client.key", (string)iec104["clientKeyPath"]);

                string written = f.getConfig().ToString();
                // Setting a config with K changed and then the written one again checks that
                // setConfig replaces the parameters in full.
                f.setConfig(new JObject { { "iec104", new JObject(iec104) { ["K"] = 1 } }, { "devices", new JArray() } });
                f.setConfig(JObject.Parse(written));
                // Reopened, the dialog shows the kept values; an edit then cancelled changes nothing.
                string shown = null;
                Ui.OnDialog<IEC104ParameterForm>(d =>
                {
                    shown = Ui.Find<TextBox>(d, "textBoxK").Text + " " + Ui.Find<TextBox>(d, "textBoxRoot").Text;
                    Ui.Find<TextBox>(d, "textBoxK").Text = "99";
                    Ui.Find<Button>(d, "buttonCancel").PerformClick();
                });
                open.PerformClick();
                // The dialog opened showing the kept K and root path, and Cancel left the config
                // exactly as written.
                Assert.Equal("20 /certs/root.pem", shown);
                Assert.Equal(written, f.getConfig().ToString());
            });
        }

        [Fact]
        public void TheKFieldRefusesALetterAndAnEmptyKIsNotTaken()
        {
            withWindow(f =>
            {
                bool letterRefused = false, digitTaken = false;
                Ui.OnDialog<IEC104ParameterForm>(d =>
                {
                    TextBox k = Ui.Find<TextBox>(d, "textBoxK");
                    var letter = new KeyPressEventArgs('a');
                    var digit = new KeyPressEventArgs('7');
                    // Key presses are raised directly; Handled set to true means the box refused
                    // the character.
                    Ui.Call(k, "OnKeyPress", letter);
                    Ui.Call(k, "OnKeyPress", digit);
                    letterRefused = letter.Handled;
                    digitTaken = !digit.Handled;
                    // An empty K is then confirmed with OK, which must raise a message beginning
                    // with IEC104参数无效.
                    k.Text = "";
                    Ui.Find<Button>(d, "buttonOK").PerformClick();
                });
                using (var messages = new Ui.Dialogs())
                {
                    Ui.Find<Button>(f, "buttonIEC104").PerformClick();
                    Assert.True(Ui.WaitFor(() => messages.Texts.Count > 0));
                    Assert.StartsWith("IEC104参数无效", messages.Texts.Single());
                }
                Assert.True(letterRefused);
                Assert.True(digitTaken);
                // K stays at 12, its value in a new window, so the empty entry was not taken.
                Assert.Equal(12, (int)f.getConfig()["iec104"]["K"]);
            });
        }

        static void withWindow(Action<MainForm> body)
        {
            Ui.Window(() => new MainForm(), body);
        }

        // Adds a device page through the protocol combo and the add button; returns its editor.
        static Control add(MainForm f, string protocol)
        {
            // The page added becomes the selected tab, and its first control, the protocol editor,
            // is returned.
            Ui.Find<ComboBox>(f, "comboBoxProtocol").SelectedItem = protocol;
            Ui.Find<Button>(f, "buttonAddDevice").PerformClick();
            return Ui.Get<TabControl>(f, "tabControlDevices").SelectedTab.Controls[0];
        }

        static List<TabPage> tabs(MainForm f)
        {
            return Ui.Get<TabControl>(f, "tabControlDevices").TabPages.Cast<TabPage>().ToList();
        }

        static IEnumerable<UserControlModbusAddress> slavePages(Control modbus)
        {
            // Each slave tab holds one UserControlModbusAddress as its first control.
            return Ui.Get<TabControl>(modbus, "tabControl").TabPages.Cast<TabPage>().Select(p => (UserControlModbusAddress)p.Controls[0]);
        }

        static UserControlModbusAddress slavePage(Control modbus, int index)
        {
            return slavePages(modbus).ElementAt(index);
        }

        static Control cell(EXListView list, int row, int column)
        {
            // Only columns with a hosted control use EXControlListViewSubItem; on a plain text
            // column the cast fails.
            return ((EXControlListViewSubItem)list.Items[row].SubItems[column]).MyControl;
        }
    }
}
