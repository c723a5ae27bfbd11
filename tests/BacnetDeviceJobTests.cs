using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DeviceStandIn;
using IxsaNor.BACnetMqttGateway;
using IxsaNor.BACnetMqttGateway.Config;
using IxsaNor.BACnetMqttGateway.Model;
using Xunit;

namespace GatewayTools.Tests
{
    /// <summary>The BACnet/MQTT main window's device jobs, through the real UdpComm, against the stand-in.</summary>
    public class BacnetDeviceJobTests : IClassFixture<DeviceFixture>
    {
        /// <summary>
        /// One fixture serves every test of the class; index 0 is the device the window selects,
        /// and index 1 is the other one, which should stay untouched.
        /// </summary>
        readonly DeviceFixture _devices;

        public BacnetDeviceJobTests(DeviceFixture devices)
        {
            _devices = devices;
            // xUnit builds a new instance of this class for each test but keeps one fixture, so
            // Reset runs before every test to clear what an earlier test left on the devices.
            devices.Reset();
        }

        [Fact]
        public void SearchListsTheStandInsTwoDevices()
        {
            withWindow((f, dialogs) =>
            {
                // Each row's subitem texts are joined with spaces and sorted, so the order in
                // which the two devices answer the search does not matter.
                var rows = Ui.Get<ListView>(f, "listViewDevice").Items.Cast<ListViewItem>()
                    .Select(i => string.Join(" ", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text)));
                Assert.Equal(new[] { "192.168.1.101 02:00:00:00:00:01 MB-BACnet-MQTT 1", "192.168.1.102 02:00:00:00:00:02 MB-MQTT 1" },
                    rows.OrderBy(r => r));
            });
        }

        [Fact]
        public void AConfigWrittenIsReadBackEqual()
        {
            // Enough points that the device sends the config back in more than 40 packets.
            string points = string.Join(",", Enumerable.Range(1, 1000).Select(i => "{ \"name\": \"v" + i + "\", \"type\": \"float32\", \"formula\": \"1\" }"));
            string file = temp(".json", "{ \"virtual\": [ " + points + " ] }");
            withWindow((f, dialogs) =>
            {
                dialogs.File = file;
                Ui.Click(f, "btnOpen", "已加载");
                Ui.Click(f, "btnWriteConfig", "配置写入成功");
                // What the device now holds must equal the form's own config serialized by
                // ConfigIO with the same catalog, so the whole text, with all 1000 points, went
                // across.
                string kept = _devices[0].Config;
                Assert.Equal(ConfigIO.SaveToString(Ui.Get<GatewayConfig>(f, "_config"), ProductCatalog.Default), kept);
                Assert.Contains("\"v1\"", kept);

                // The focus inside an open page: an editor's grid on 新建, the device list on the read.
                TreeView tree = Ui.Get<TreeView>(f, "treeView");
                tree.SelectedNode = tree.Nodes.Find("virtual", true).Single();
                Assert.True(Ui.Find<DataGridView>(f, "dataGridViewPoints").Focus());
                Ui.Click(f, "btnNew", "新建配置");
                tree.SelectedNode = tree.Nodes["devices"];
                Assert.True(Ui.Get<ListView>(f, "listViewDevice").Focus());
                // The read comes after 新建 replaced the loaded config, so the virtual node and the
                // equal serialized text can only have come back from the device.
                Ui.Click(f, "btnReadConfig", "配置读取成功");
                Assert.True(f.Visible);
                Assert.NotNull(tree.Nodes.Find("virtual", true).SingleOrDefault());
                Assert.Equal(kept, ConfigIO.SaveToString(Ui.Get<GatewayConfig>(f, "_config"), ProductCatalog.Default));
                Assert.Contains("配置写入成功", dialogs.Texts);
            });
            File.Delete(file);
        }

        [Fact]
        public void AWriteTheDeviceRefusesIsReportedAsAFailure()
        {
            // The device starts with "{}" and drops the next chunk it is sent, so the write cannot
            // complete.
            _devices[0].Config = "{}";
            _devices[0].LoseNextChunk = true;
            withWindow((f, dialogs) =>
            {
                Ui.Click(f, "btnWriteConfig", "配置写入失败（MD5 校验或应答超时）");
                // The failed write must leave the device's earlier config in place.
                Assert.Equal("{}", _devices[0].Config);
                Assert.Contains("配置写入失败（MD5 校验或应答超时）", dialogs.Texts);
                // The success text must not reach the console either, not even after the failure
                // dialog.
                Assert.DoesNotContain("配置写入成功", Ui.ConsoleText(f));
            });
        }

        [Fact]
        public void LanSettingsRoundTripAndSearchShowsTheNewAddress()
        {
            withWindow((f, dialogs) =>
            {
                TreeView tree = Ui.Get<TreeView>(f, "treeView");
                // The LAN text boxes belong to the netcfg page, so that page is opened before they
                // are looked up.
                tree.SelectedNode = tree.Nodes["netcfg"];
                TextBox ip = Ui.Find<TextBox>(f, "txtLanIp"), mask = Ui.Find<TextBox>(f, "txtLanMask"), gw = Ui.Find<TextBox>(f, "txtLanGw");
                Ui.Click(f, Ui.Find<Button>(f, "btnGetLan"), "IP信息获取完成");
                Assert.Equal("192.168.1.101", ip.Text);
                Assert.True(Ui.Find<RadioButton>(f, "radLanStatic").Checked);

                ip.Text = "192.168.1.150";
                mask.Text = "255.255.255.0";
                gw.Text = "192.168.1.1";
                Ui.Click(f, Ui.Find<Button>(f, "btnSetLan"), null, () => dialogs.Texts.Contains("IP信息配置成功"));
                // The boxes are cleared so that the values checked next can only come from the
                // device's answer to the second read.
                ip.Text = mask.Text = gw.Text = "";
                Ui.Click(f, Ui.Find<Button>(f, "btnGetLan"), "IP信息获取完成");
                Assert.Equal(new[] { "192.168.1.150", "255.255.255.0", "192.168.1.1" }, new[] { ip.Text, mask.Text, gw.Text });

                // A fresh search must list the device under its new address, so the set changed
                // what the device itself reports and not just what the form keeps.
                Ui.Click(f, "btnSearch", "搜索到 2 台设备");
                Assert.Contains(Ui.Get<ListView>(f, "listViewDevice").Items.Cast<ListViewItem>(), i => i.Text == "192.168.1.150");
            });
        }

        [Fact]
        public void RebootAndRestoreSendTheirCommands()
        {
            _devices[0].Config = "{}";
            withWindow((f, dialogs) =>
            {
                // Reboot leaves the "{}" config in place and restore clears it to null, so each
                // command is told apart by its effect as well as by its counter.
                Ui.Click(f, "btnReboot", "设备重启中...", () => _devices[0].Reboots == 1);
                Assert.Equal("{}", _devices[0].Config);
                Ui.Click(f, "btnRestore", "设备已恢复出厂设置!", () => _devices[0].Restores == 1);
                Assert.Null(_devices[0].Config);
                // The second device received neither command, so both went only to the selected
                // MAC.
                Assert.Equal(0, _devices[1].Reboots + _devices[1].Restores);
            });
        }

        [Fact]
        public void FirmwareGoesOutInBlocksWithProgress()
        {
            // 600 bytes counting 0 to 255 and wrapping around, so a block placed at the wrong
            // offset changes the content the device ends with.
            byte[] image = Enumerable.Range(0, 600).Select(i => (byte)i).ToArray();
            string file = temp(".BelvaDex", "");
            File.WriteAllBytes(file, image);
            withWindow((f, dialogs) =>
            {
                dialogs.File = file;
                Ui.Click(f, "btnFwUpdate", "固件更新完成");
                // The device must end with the image padded by 168 bytes of 0xFF, 768 bytes in
                // all; the console must show 33% on the way and 100% at the end, and the progress
                // bar must be hidden again.
                Assert.Equal(image.Concat(Enumerable.Repeat((byte)0xFF, 168)), _devices[0].Firmware);
                Assert.Contains("固件进度 33%", Ui.ConsoleText(f));
                Assert.Contains("固件进度 100%", Ui.ConsoleText(f));
                Assert.False(Ui.Get<ToolStripProgressBar>(f, "progressFw").Visible);

                // A block's late reply still queued when the next block goes out is not taken for
                // that block's, so the next block, lost at first, is sent again.
                _devices[0].LateFirmwareReply = true;
                Ui.Click(f, "btnFwUpdate", "固件更新完成");
                Assert.Equal(image.Concat(Enumerable.Repeat((byte)0xFF, 168)), _devices[0].Firmware);
            });
            File.Delete(file);
        }

        // Opens the main window (full model), searches and selects the first device, runs body,
        // then waits for UdpComm to be idle before closing.
        void withWindow(Action<MainForm, Ui.Dialogs> body)
        {
            Ui.Window(() => new MainForm(ProductCatalog.Default), form =>
            {
                using (var dialogs = new Ui.Dialogs())
                {
                    Ui.Click(form, "btnSearch", "搜索到 2 台设备");
                    Ui.Get<ListView>(form, "listViewDevice").Items.Cast<ListViewItem>()
                        .First(i => i.SubItems[1].Text == _devices[0].Mac).Selected = true;
                    body(form, dialogs);
                    // The test reaches UdpComm's private _mutex by reflection; taking it within 30
                    // seconds shows that no job still holds it, and it is released at once so
                    // closing the window is not blocked.
                    Mutex busy = Ui.Get<Mutex>(Ui.Get<object>(form, "_udpComm"), "_mutex");
                    Assert.True(busy.WaitOne(30000));
                    busy.ReleaseMutex();
                    // This condition never becomes true, so the call only lets the window run for
                    // the given 200 before it is closed.
                    Ui.WaitFor(() => false, 200);
                }
            });
        }

        static string temp(string extension, string text)
        {
            // A GUID in "N" format gives 32 hex digits with no hyphens, so each call gets a new
            // file name; the extension is kept as the caller gives it.
            string path = Path.Combine(Path.GetTempPath(), "devjob_" + Guid.NewGuid().ToString("N") + extension);
            File.WriteAllText(path, text);
            return path;
        }
    }
}
