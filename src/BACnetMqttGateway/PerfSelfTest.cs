/*
 * Provides two command-line checks. Run builds a synthetic configuration with 1000 float32
 * input-register tags and 1000 int16 holding-register tags on one serial slave. It then times path
 * enumeration and indexing, two import-dialog loads, a BACnet object page and an MQTT group page,
 * checking row counts and data as it goes. Every result line goes to a static log that Run writes
 * to a file in the temp directory. Validate loads a configuration file, counts its Modbus tags per
 * register kind plus BACnet objects, virtual points and MQTT points, and prints the totals. Both
 * return 0 on success and 1 otherwise.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using IxsaNor.BACnetMqttGateway.Config;
using IxsaNor.BACnetMqttGateway.Model;
using IxsaNor.BACnetMqttGateway.UserControls;

namespace IxsaNor.BACnetMqttGateway
{
    /// <summary>
    /// 性能自检（--selftest）：建 2000 点配置，逐项测耗时并核对数据。
    /// 用途：慢机上把输出文件发回来，直接定位瓶颈。
    /// 不改动配置文件，结果写入临时目录下的日志文件。
    /// </summary>
    public static class PerfSelfTest
    {
        /// <summary>
        /// Failure counter shared by check and by Run's catch; it is only ever incremented, and Run
        /// derives the exit code from it.
        /// </summary>
        static int _failures;

        public static int Run()
        {
            try
            {
                // Must run before any form or control is created, because
                // SetCompatibleTextRenderingDefault throws once a window exists in the process.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // n = 2000 gives 2000 sources, the count every later check expects. All tests
                // share one try, so an exception in one skips those after it and counts as a
                // single failure.
                GatewayConfig cfg = buildConfig(2000);
                testCollectAndIndex(cfg);
                testImportDialogMqtt(cfg);
                testImportDialogBacnetAi(cfg);
                testBacnetPageLoad(cfg);
                testMqttGroupLoad(cfg);
            }
            catch (Exception ex)
            {
                _failures++;
                line("[FAIL] 未捕获异常: " + ex);
            }

            string result = _failures == 0 ? "PASS" : "FAIL (" + _failures + " 项失败)";
            line("==== " + result + " ====");

            // The log is written even after an uncaught exception, since the catch only records
            // it.
            string path = Path.Combine(Path.GetTempPath(), "lanmenia_perf_selftest.log");
            File.WriteAllText(path, _log.ToString(), Encoding.UTF8);
            Console.WriteLine(result + " → " + path);
            return _failures == 0 ? 0 : 1;
        }

        /// <summary>
        /// 配置校验（--validate）：只读不改，统计配置中的各类点数。
        /// </summary>
        public static int Validate(string filePath)
        {
            try
            {
                // Any exception from loading or counting lands in the catch below and gives exit
                // code 1.
                GatewayConfig cfg = ConfigIO.Load(filePath);
                int coils = 0, di = 0, ir = 0, hr = 0;

                // 枚举所有从站
                if (cfg.Modbus != null && cfg.Modbus.SerialPorts != null)
                {
                    foreach (SerialPortConfig port in cfg.Modbus.SerialPorts)
                    {
                        if (port == null) continue;
                        if (port.Masters != null)
                        {
                            foreach (MasterConfig m in port.Masters)
                            {
                                if (m == null || m.Slaves == null) continue;
                                foreach (ExternalSlaveConfig s in m.Slaves) countSlave(s, ref coils, ref di, ref ir, ref hr);
                            }
                        }
                        // As in CollectSources, only slave-mode ports add their Slave tags, and
                        // countSlave accepts a null Slave. Unlike CollectSources, a port with an
                        // empty name is still counted.
                        if (port.IsSlaveMode) countSlave(port.Slave, ref coils, ref di, ref ir, ref hr);
                    }
                }
                if (cfg.Modbus != null && cfg.Modbus.Tcp != null)
                {
                    TcpChannelConfig tcp = cfg.Modbus.Tcp;
                    if (tcp.Masters != null)
                    {
                        foreach (MasterConfig m in tcp.Masters)
                        {
                            if (m == null || m.Slaves == null) continue;
                            foreach (ExternalSlaveConfig s in m.Slaves) countSlave(s, ref coils, ref di, ref ir, ref hr);
                        }
                    }
                    if (tcp.Slave != null) countSlave(tcp.Slave, ref coils, ref di, ref ir, ref hr);
                }

                // BACnet objects and virtual points are counted as list entries, null items
                // included, while null MQTT connectors and groups are skipped.
                int objs = cfg.Bacnet != null && cfg.Bacnet.Objects != null ? cfg.Bacnet.Objects.Count : 0;
                int vps = cfg.VirtualPoints != null ? cfg.VirtualPoints.Count : 0;
                int points = 0;
                if (cfg.Mqtt != null)
                {
                    foreach (MqttConnector c in cfg.Mqtt)
                    {
                        if (c == null || c.Groups == null) continue;
                        foreach (MqttGroupConfig g in c.Groups) { if (g != null && g.Points != null) points += g.Points.Count; }
                    }
                }

                Console.WriteLine("JSON OK: " + filePath);
                Console.WriteLine("  coils(DO):        " + coils);
                Console.WriteLine("  discrete_inputs(DI): " + di);
                Console.WriteLine("  input_registers(AI): " + ir);
                Console.WriteLine("  holding_registers(AO): " + hr);
                Console.WriteLine("  modbus 总计: " + (coils + di + ir + hr));
                Console.WriteLine("  virtual: " + vps + "  bacnet objects: " + objs + "  mqtt points: " + points);
                return 0;
            }
            catch (Exception ex)
            {
                Console.WriteLine("JSON ERROR: " + ex.Message);
                return 1;
            }
        }

        /// <summary>
        /// Two overloads with identical bodies, because ExternalSlaveConfig and SlaveConfig are
        /// separate types with the same register sections. Each overload adds the tag count of
        /// every non-null section to its running total.
        /// </summary>
        private static void countSlave(ExternalSlaveConfig s, ref int coils, ref int di, ref int ir, ref int hr)
        {
            if (s == null || s.Registers == null) return;
            if (s.Registers.Coils != null && s.Registers.Coils.Tags != null) coils += s.Registers.Coils.Tags.Count;
            if (s.Registers.DiscreteInputs != null && s.Registers.DiscreteInputs.Tags != null) di += s.Registers.DiscreteInputs.Tags.Count;
            if (s.Registers.InputRegisters != null && s.Registers.InputRegisters.Tags != null) ir += s.Registers.InputRegisters.Tags.Count;
            if (s.Registers.HoldingRegisters != null && s.Registers.HoldingRegisters.Tags != null) hr += s.Registers.HoldingRegisters.Tags.Count;
        }

        private static void countSlave(SlaveConfig s, ref int coils, ref int di, ref int ir, ref int hr)
        {
            if (s == null || s.Registers == null) return;
            if (s.Registers.Coils != null && s.Registers.Coils.Tags != null) coils += s.Registers.Coils.Tags.Count;
            if (s.Registers.DiscreteInputs != null && s.Registers.DiscreteInputs.Tags != null) di += s.Registers.DiscreteInputs.Tags.Count;
            if (s.Registers.InputRegisters != null && s.Registers.InputRegisters.Tags != null) ir += s.Registers.InputRegisters.Tags.Count;
            if (s.Registers.HoldingRegisters != null && s.Registers.HoldingRegisters.Tags != null) hr += s.Registers.HoldingRegisters.Tags.Count;
        }

        /// <summary>
        /// Relies on new SerialPortConfig, MasterConfig and ExternalSlaveConfig objects arriving
        /// with non-null Masters, Slaves and register sections, since the Add calls use them
        /// directly. The slave's name "ps1" becomes the channel, giving paths such as
        /// modbus.ps1.AI0.
        /// </summary>
        private static GatewayConfig buildConfig(int n)
        {
            GatewayConfig cfg = new GatewayConfig();
            cfg.Modbus = new ModbusConfig();
            cfg.Modbus.SerialPorts = new List<SerialPortConfig>();
            SerialPortConfig port = new SerialPortConfig();
            port.Port = "COM1";
            port.Mode = "rtu_master";
            MasterConfig m = new MasterConfig();
            ExternalSlaveConfig s = new ExternalSlaveConfig();
            s.SlaveId = 1;
            s.Name = "ps1";
            // An odd n is rounded down: n = 2001 still yields 1000 tags of each kind.
            int half = n / 2;
            for (int i = 0; i < half; i++)
            {
                TagConfig t = new TagConfig();
                t.Name = "AI" + i;
                t.Type = "float32";
                // Each float32 spans two registers, so AI addresses step by two (0, 2, 4, ...),
                // while int16 AO tags use consecutive addresses.
                t.Address = i * 2;
                t.Access = "ro";
                s.Registers.InputRegisters.Tags.Add(t);
            }
            for (int i = 0; i < half; i++)
            {
                TagConfig t = new TagConfig();
                t.Name = "AO" + i;
                t.Type = "int16";
                t.Address = i;
                t.Access = "rw";
                s.Registers.HoldingRegisters.Tags.Add(t);
            }
            m.Slaves.Add(s);
            port.Masters.Add(m);
            cfg.Modbus.SerialPorts.Add(port);
            // The BACnet section is empty, so all 2000 sources are Modbus tags and no virtual or
            // BACnet paths exist.
            cfg.Bacnet = new BacnetConfig();
            return cfg;
        }

        static void testCollectAndIndex(GatewayConfig cfg)
        {
            line("-- 数据源枚举/索引（2000 点）--");
            Stopwatch sw = Stopwatch.StartNew();
            List<SourceInfo> list = PathResolver.CollectSources(cfg);
            sw.Stop();
            // All 2000 paths are distinct, so the index must hold the same count; a lower number
            // would mean paths collided.
            check("CollectSources 数量=2000", list.Count == 2000, "实际 " + list.Count);
            line("CollectSources: " + sw.ElapsedMilliseconds + " ms");

            sw.Restart();
            Dictionary<string, SourceInfo> idx = PathResolver.BuildSourceIndex(cfg);
            sw.Stop();
            check("BuildSourceIndex 数量=2000", idx.Count == 2000, "实际 " + idx.Count);
            line("BuildSourceIndex: " + sw.ElapsedMilliseconds + " ms");

            int mismatch = 0;
            // Checks each source against the validator's writability and against the indexed type
            // resolver, so one source can add up to two mismatches. AI tags are ro and AO tags rw.
            foreach (SourceInfo s in list)
            {
                bool a = s.Writable;
                bool b = ConfigValidator.IsWritable(cfg, s.Path);
                if (a != b) mismatch++;
                string t = PathResolver.ResolveType(idx, s.Path);
                if (t != s.Type) mismatch++;
            }
            check("Writable/Type 与校验器一致", mismatch == 0, mismatch + " 处不一致");
        }

        static void testImportDialogMqtt(GatewayConfig cfg)
        {
            line("-- 导入对话框 MQTT 模式（应列 2000 行）--");
            Stopwatch sw = Stopwatch.StartNew();
            // Show plus DoEvents lets the form's loading run, so the grid is filled before its
            // rows are counted. The stopwatch includes that pump.
            SelectImportPointsForm dlg = new SelectImportPointsForm(cfg, false, new HashSet<string>(), null);
            dlg.Show();
            Application.DoEvents();
            sw.Stop();
            int rows = gridRowCount(dlg, "dataGridView");
            check("MQTT 导入对话框行数=2000", rows == 2000, "实际 " + rows);
            line("MQTT 导入对话框加载: " + sw.ElapsedMilliseconds + " ms");
            dlg.Close();
            Application.DoEvents();
        }

        static void testImportDialogBacnetAi(GatewayConfig cfg)
        {
            line("-- 导入对话框 BACnet AI 模式（应列 1000 个 float32 点）--");
            Stopwatch sw = Stopwatch.StartNew();
            // With the flag true and the "AI" filter, only the 1000 float32 input-register tags
            // are expected, not the int16 holding tags.
            SelectImportPointsForm dlg = new SelectImportPointsForm(cfg, true, new HashSet<string>(), "AI");
            dlg.Show();
            Application.DoEvents();
            sw.Stop();
            int rows = gridRowCount(dlg, "dataGridView");
            check("BACnet AI 导入对话框行数=1000", rows == 1000, "实际 " + rows);
            line("BACnet AI 导入对话框加载: " + sw.ElapsedMilliseconds + " ms");
            dlg.Close();
            Application.DoEvents();
        }

        static void testBacnetPageLoad(GatewayConfig cfg)
        {
            line("-- BACnet AI 页加载 2000 行（src 指向 modbus 点）--");
            List<BacnetObjectConfig> src = new List<BacnetObjectConfig>();
            // Instance i+1 points at modbus.ps1.AI{i}, so instances 1 to 1000 cover AI0 to AI999
            // and every source path exists.
            for (int i = 0; i < 1000; i++)
            {
                BacnetObjectConfig o = new BacnetObjectConfig();
                o.Object = "AI"; o.Instance = i + 1; o.Name = "AI" + (i + 1); o.Type = "float32";
                o.Src = "modbus.ps1.AI" + i; o.SrcType = "float32";
                src.Add(o);
            }
            UserControlBacnetObjects ctrl = new UserControlBacnetObjects();
            Stopwatch sw = Stopwatch.StartNew();
            ctrl.LoadConfig(src, cfg, "AI");
            sw.Stop();
            int rows = gridRowCount(ctrl, "dataGridViewObjects");
            check("BACnet 页行数=1000", rows == 1000, "实际 " + rows);
            // A "?" in the source-type column marks a row whose source type was not resolved.
            int unresolved = countCellEquals(ctrl, "dataGridViewObjects", "colSrcType", "?");
            check("BACnet 页源类型全部解析", unresolved == 0, unresolved + " 行为 ?");

            sw.Restart();
            // refreshAllSrcTypes is private and looked up by name. If it is renamed, GetMethod
            // returns null, Invoke throws, and Run counts one failure and skips the remaining
            // tests.
            MethodInfo m = typeof(UserControlBacnetObjects).GetMethod("refreshAllSrcTypes",
                BindingFlags.Instance | BindingFlags.NonPublic);
            m.Invoke(ctrl, null);
            sw.Stop();
            line("refreshAllSrcTypes(1000 行): " + sw.ElapsedMilliseconds + " ms");
            ctrl.Dispose();
        }

        static void testMqttGroupLoad(GatewayConfig cfg)
        {
            line("-- MQTT 数据组加载 2000 点 --");
            MqttConnector conn = new MqttConnector();
            MqttGroupConfig grp = new MqttGroupConfig();
            grp.Topic = "t/test";
            // 1000 AI plus 1000 AO references, each matching a path that buildConfig created.
            int half = 1000;
            for (int i = 0; i < half; i++)
            {
                MqttPointConfig pt = new MqttPointConfig();
                pt.Src = "modbus.ps1.AI" + i;
                pt.Name = "AI" + i;
                grp.Points.Add(pt);
            }
            for (int i = 0; i < half; i++)
            {
                MqttPointConfig pt = new MqttPointConfig();
                pt.Src = "modbus.ps1.AO" + i;
                pt.Name = "AO" + i;
                grp.Points.Add(pt);
            }
            UserControlMqttGroup ctrl = new UserControlMqttGroup();
            Stopwatch sw = Stopwatch.StartNew();
            ctrl.LoadConfig(grp, conn, cfg, "组1");
            sw.Stop();
            int rows = gridRowCount(ctrl, "dataGridViewPoints");
            check("MQTT 数据组行数=2000", rows == 2000, "实际 " + rows);
            line("MQTT 数据组加载: " + sw.ElapsedMilliseconds + " ms");
            ctrl.Dispose();
        }

        static int gridRowCount(object control, string fieldName)
        {
            // Reads a private control field by name; a renamed field makes GetField return null
            // and the next line throw. Unlike countCellEquals, this count includes a new-row
            // placeholder if the grid shows one.
            FieldInfo f = control.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic);
            DataGridView g = (DataGridView)f.GetValue(control);
            return g.Rows.Count;
        }

        static int countCellEquals(object control, string fieldName, string colName, string value)
        {
            FieldInfo f = control.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic);
            DataGridView g = (DataGridView)f.GetValue(control);
            int count = 0;
            foreach (DataGridViewRow row in g.Rows)
            {
                // The placeholder new row is skipped, cells are compared by their ToString text,
                // and null cells never match.
                if (row.IsNewRow) continue;
                object v = row.Cells[colName].Value;
                if (v != null && v.ToString() == value) count++;
            }
            return count;
        }

        /// <summary>
        /// Records one pass or failure in the log; only failures change _failures.
        /// </summary>
        static void check(string what, bool ok, string detail)
        {
            if (ok) { line("  [OK] " + what); return; }
            _failures++;
            line("  [FAIL] " + what + " —— " + detail);
        }

        static void line(string s)
        {
            // Only buffers the line; nothing reaches the disk until Run writes the whole log at
            // the end.
            _log.AppendLine(s);
        }

        static StringBuilder _log = new StringBuilder();
    }
}
