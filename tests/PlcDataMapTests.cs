/*
 * Tests the PLC data-map window, which turns rows of PLC areas or tags into Modbus address ranges,
 * for three channel kinds against a fixture with one device. open chooses a manufacturer and
 * protocol on a shown MainForm. fill writes values into a row's hosted controls, and column reads
 * back the texts the list computes. s7Channel and eipChannel build two-row channels. assertS7 and
 * assertEip check their ranges on screen and in getConfig, before and after writeSwitchAndReadBack
 * sends the config to the device and reads it back into an emptied window.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DeviceStandIn;
using IxsaNor.CustomView;
using IxsaNor.PLC_DataMap;
using Newtonsoft.Json.Linq;
using Xunit;

namespace GatewayTools.Tests
{
    /// <summary>The stand-in with one PLC data-map device (old family, device type 0x1F).</summary>
    public class PlcDevice : DeviceFixture
    {
        /// <summary>
        /// Hands a single device to the base constructor, so a search reports one device.
        /// </summary>
        public PlcDevice() : base(new Device("02:00:00:00:1F:01", "192.168.1.120", "PLC-DataMap", 1, 31)) { }
    }

    public class PlcDataMapTests : IClassFixture<PlcDevice>
    {
        readonly PlcDevice _device;

        public PlcDataMapTests(PlcDevice device)
        {
            _device = device;
            // The fixture is shared by the class, so this reset clears any config and fault flags
            // an earlier test set.
            device.Reset();
        }

        /// <summary>The window as `plc` opens it, switched to this manufacturer and protocol.</summary>
        static MainForm open(string manufacturer, string protocol)
        {
            var form = new MainForm();
            form.Show();
            Ui.Find<ComboBox>(form, "comboBoxManufacturer").SelectedItem = manufacturer;
            Ui.Find<ComboBox>(form, "comboBoxProtocol").SelectedItem = protocol;
            return form;
        }

        static UserControlParameter parameter(MainForm form) { return Ui.Get<UserControlParameter>(form, "_parameter"); }
        static AddrMapListView rows(MainForm form) { return Ui.Get<AddrMapListView>(parameter(form), "addrMapListView1"); }
        static Control cell(ListViewItem row, int column) { return ((EXControlListViewSubItem)row.SubItems[column]).MyControl; }

        /// <summary>Fills row i (added by the 添加 button if missing); values go to the cells with a control, in column order.</summary>
        static void fill(MainForm form, int i, params string[] values)
        {
            AddrMapListView list = rows(form);
            // At most one row is added per call, so rows must be filled in order 0, 1, 2.
            if (list.Items.Count <= i) Ui.Find<Button>(parameter(form), "buttonAdd").PerformClick();
            ListViewItem row = list.Items[i];
            // Every subitem from column 1 on is cast to EXControlListViewSubItem. Those with no
            // control, and the PictureBox of the delete cell, are dropped, and the values fill the
            // remaining controls in column order.
            var controls = Enumerable.Range(1, row.SubItems.Count - 1).Select(c => cell(row, c)).Where(c => c != null && !(c is PictureBox)).ToList();
            for (int k = 0; k < values.Length; k++)
            {
                // Combo boxes are set through SelectedItem, so a value must match an item exactly;
                // other controls take Text.
                if (controls[k] is ComboBox box) box.SelectedItem = values[k];
                else controls[k].Text = values[k];
            }
        }

        static string[] column(MainForm form, int c) { return rows(form).Items.Cast<ListViewItem>().Select(r => r.SubItems[c].Text).ToArray(); }

        /// <summary>S7: a DB area packs two bytes per register, a bit area takes one address per bit.</summary>
        static MainForm s7Channel()
        {
            MainForm form = open("Siemens", "S7");
            fill(form, 0, "DB", "1", "0", "10", "Holding Register", "0");
            fill(form, 1, "I", "", "0", "8", "Input Stats", "100");
            return form;
        }

        static void assertS7(MainForm form)
        {
            // Column 5 shows the PLC span and column 8 the Modbus span. The config keeps the last
            // register offset, 4 and 107.
            Assert.Equal(new[] { "DB[1][0~9]", "I[0~7]" }, column(form, 5));
            Assert.Equal(new[] { "40000~40004", "10100~10107" }, column(form, 8));
            JObject config = parameter(form).getConfig();
            Assert.Equal("S7", (string)config["protocol"]);
            Assert.Equal(new[] { 4, 107 }, config["datas"].Select(d => (int)d["modbusEndAddress"]));
            Assert.Equal(new[] { 4, 1 }, config["datas"].Select(d => (int)d["modbusRegisterType"]));
        }

        /// <summary>EtherNet/IP: tags sized by data type; word areas take two bytes per register.</summary>
        static MainForm eipChannel()
        {
            MainForm form = open("AllenBradley", "EtherNet/IP");
            Ui.Find<ComboBox>(parameter(form), "cbModel").SelectedItem = "CompactLogix系列";
            // Three int32 values take 12 bytes (column 4); from register 12 at two bytes per
            // register they fill 40012~40017. Sixteen bits as coils from 0 take 00000~00015.
            fill(form, 0, "Program:Main.Speed", "int32", "3", "Holding Register", "12");
            fill(form, 1, "Flags", "bit", "16", "Coil Stats", "0");
            return form;
        }

        static void assertEip(MainForm form)
        {
            Assert.Equal(new[] { "12", "16" }, column(form, 4));
            Assert.Equal(new[] { "40012~40017", "00000~00015" }, column(form, 7));
            JObject config = parameter(form).getConfig();
            Assert.Equal("compactlogix", (string)config["extendedParameters"]["model"]);
            Assert.Equal(new[] { "Program:Main.Speed", "Flags" }, config["datas"].Select(d => (string)d["registerName"]));
            Assert.Equal(new[] { 17, 15 }, config["datas"].Select(d => (int)d["modbusEndAddress"]));
        }

        [Fact]
        public void S7ChannelGivesTheModbusRangesOfItsRowsAndSurvivesAWriteAndReadBack()
        {
            Ui.Run(() =>
            {
                MainForm form = s7Channel();
                assertS7(form);
                // The same assertions run before and after the round trip, so the read must
                // rebuild the rows, ranges and config.
                writeSwitchAndReadBack(form);
                assertS7(form);
                form.Close();
            });
        }

        /// <summary>MC-3E: a five-digit Modbus address widens the range by one digit; pasted text that is no
        /// number clears the row's ranges.</summary>
        [Fact]
        public void McChannelRowGivesItsRangesAndPastedTextClearsThem()
        {
            Ui.Run(() =>
            {
                MainForm form = open("Mitsubishi", "MC-3E");
                fill(form, 0, "D", "0", "10", "Holding Register", "12345");
                // A five-digit start of 12345 with 10 registers is shown with the area digit in
                // front: 412345~412354.
                Assert.Equal(new[] { "412345~412354" }, column(form, 7));
                // Text that is not a number in column 3 empties the computed range in column 4.
                cell(rows(form).Items[0], 3).Text = "1a";
                Assert.Equal(new[] { "" }, column(form, 4));
                form.Close();
            });
        }

        [Fact]
        public void EtherNetIpChannelGivesTheModbusRangesOfItsRowsAndSurvivesAWriteAndReadBack()
        {
            Ui.Run(() =>
            {
                MainForm form = eipChannel();
                assertEip(form);
                writeSwitchAndReadBack(form);
                assertEip(form);
                form.Close();
            });
        }

        /// <summary>Picks the stand-in's device (search), writes the window's config to it, switches the
        /// window to Modbus TCP (no rows) and reads the config back from the device.</summary>
        void writeSwitchAndReadBack(MainForm form)
        {
            pickDevice(form);
            string written = parameter(form).getConfig().ToString(Newtonsoft.Json.Formatting.None);
            Ui.Click(form, "buttonWriteConfig", "配置完成");
            Assert.Equal(written, _device[0].Config);
            // Changing the manufacturer empties the rows, so the two rows seen after the read come
            // from the device.
            Ui.Find<ComboBox>(form, "comboBoxManufacturer").SelectedItem = "Modbus";
            Assert.Empty(rows(form).Items);
            Ui.Click(form, "buttonReadConfig", "配置读取完成");
            Assert.True(Ui.WaitFor(() => rows(form).Items.Count == 2));
        }

        static void pickDevice(MainForm form)
        {
            Ui.Click(form, "buttonSearch", "搜索到 1 台设备");
            Ui.Find<ListView>(form, "listViewDevice").Items[0].Selected = true;
        }

        [Fact]
        public void AWriteTheDeviceRefusesIsReportedAndKeepsItsConfig()
        {
            // The device starts with a known config and is set to lose the next chunk. The write
            // must then fail with 配置失败2 and leave that config in place.
            _device[0].Config = "{}";
            _device[0].LoseNextChunk = true;
            Ui.Run(() =>
            {
                MainForm form = s7Channel();
                pickDevice(form);
                Ui.Click(form, "buttonWriteConfig", "配置失败2");
                Assert.Equal("{}", _device[0].Config);
                form.Close();
            });
        }

        [Fact]
        public void DeleteRemovesItsRowAndClearRemovesAll()
        {
            Ui.Run(() =>
            {
                MainForm form = s7Channel();
                // A third row lets the test delete a middle row.
                fill(form, 2, "M", "", "20", "4", "Input Register", "50");
                AddrMapListView list = rows(form);
                // Column 9 holds the delete icon, 16 pixels wide, which must be visible before it
                // is clicked.
                var delete = (PictureBox)cell(list.Items[1], 9);
                Assert.Equal(16, delete.Image.Width);
                Assert.True(Ui.WaitFor(() => delete.Visible));
                Ui.Call(delete, "OnClick", EventArgs.Empty);
                // The remaining rows are renumbered 0 and 1, and the config drops the middle row's
                // area.
                Assert.Equal(new[] { "0", "1" }, list.Items.Cast<ListViewItem>().Select(r => r.Text));
                Assert.Equal(new[] { "DB", "M" }, parameter(form).getConfig()["datas"].Select(d => (string)d["registerName"]));
                Assert.True(Ui.WaitFor(() => delete.IsDisposed));

                Control area = cell(list.Items[0], 1);
                Ui.Find<Button>(parameter(form), "buttonClear").PerformClick();
                Assert.Empty(parameter(form).getConfig()["datas"]);
                // Clear disposes the hosted controls of every row, checked here through row 0's
                // area control.
                Assert.True(Ui.WaitFor(() => area.IsDisposed));
                form.Close();
            });
        }

        [Fact]
        public void EtherNetIpCsvExportThenImportKeepsTheRows()
        {
            // A unique name in the temp folder keeps runs apart; the finally block deletes the
            // file even if a check fails.
            string path = Path.Combine(Path.GetTempPath(), "eip_" + Guid.NewGuid().ToString("N") + ".csv");
            try
            {
                Ui.Run(() =>
                {
                    MainForm form = eipChannel();
                    // The save dialog's answer is set before the export click opens it, and the
                    // same is done for the open dialog on import.
                    Ui.AnswerFileDialog(path);
                    Ui.Find<Button>(parameter(form), "buttonExport").PerformClick();
                    Assert.True(File.Exists(path));
                    Ui.Find<Button>(parameter(form), "buttonClear").PerformClick();
                    Ui.AnswerFileDialog(path);
                    Ui.Find<Button>(parameter(form), "buttonImport").PerformClick();
                    // Clearing before the import shows the rows came from the file.
                    assertEip(form);
                    form.Close();
                });
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
