using System;
using System.IO;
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
    /// <summary>The IEC104 window's search, write and read through the real UdpComm, against the stand-in.</summary>
    public class Iec104DeviceJobTests : IClassFixture<DeviceFixture>
    {
        readonly DeviceFixture _devices;

        public Iec104DeviceJobTests(DeviceFixture devices)
        {
            _devices = devices;
            devices.Reset();
        }

        [Fact]
        public void DevicesAndParametersWrittenToTheDeviceAreReadBack()
        {
            Ui.Run(() =>
            {
                TextWriter stdout = Console.Out;
                var f = new MainForm();
                try
                {
                    f.Show();
                    click(f, "buttonSearch", "搜索到 2 台设备");
                    Ui.Find<ListView>(f, "listViewDevice").Items.Cast<ListViewItem>().First(i => i.SubItems[1].Text == _devices[0].Mac).Selected = true;

                    var modbus = (UserControlModbus)add(f, "ModbusTCP");
                    Ui.Get<Button>(modbus, "buttonAdd").PerformClick();
                    var dlt = (UserControlDLT645)add(f, "DLT645");
                    ((TextBox)((EXControlListViewSubItem)Ui.Get<EXListView>(dlt, "exListViewDLT").Items[0].SubItems[2]).MyControl).Text = "ep4";
                    add(f, "IEC103");
                    f.setConfig(new JObject { { "iec104", new JObject((JObject)f.getConfig()["iec104"]) { ["K"] = 20, ["rootCAPath"] = "/certs/root.pem" } }, { "devices", f.getConfig()["devices"] } });
                    string written = f.getConfig().ToString(Formatting.None);

                    click(f, "buttonWrite", "配置完成");
                    Assert.Equal(written, _devices[0].Config);
                    f.setConfig(new JObject { { "iec104", f.getConfig()["iec104"] }, { "devices", new JArray() } });
                    click(f, "buttonRead", "配置已载入");
                    Assert.Equal(written, f.getConfig().ToString(Formatting.None));
                    Assert.Equal(3, Ui.Get<TabControl>(f, "tabControlDevices").TabPages.Count);
                }
                finally
                {
                    f.Close();
                    Console.SetOut(stdout);
                }
            });
        }

        static Control add(MainForm f, string protocol)
        {
            Ui.Find<ComboBox>(f, "comboBoxProtocol").SelectedItem = protocol;
            Ui.Find<Button>(f, "buttonAddDevice").PerformClick();
            return Ui.Get<TabControl>(f, "tabControlDevices").SelectedTab.Controls[0];
        }

        static void click(MainForm f, string button, string expect)
        {
            TextBox console = Ui.Find<TextBox>(f, "textBoxConsole");
            console.Clear();
            Ui.Find<Button>(f, button).PerformClick();
            Assert.True(Ui.WaitFor(() => console.Text.Contains(expect), 30000), "waiting for " + expect + ", console:\n" + console.Text);
        }
    }
}
