/*
 * Reads and writes the gateway configuration as indented JSON, to a file or to a string, and
 * repairs it on every load and save. All four entry points pass through Normalize, which mutates
 * the object graph in place: it fills null sections and lists with defaults, removes entries
 * without a port, and coerces enum-like strings to known values. It also caps slave register
 * counts by the DataMap limits. In passthrough mode it finishes by rebuilding the passthrough
 * pairs and serials to exactly COM1 and COM2. The static helpers parse, validate and join Modbus
 * slave address lists typed as text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using IxsaNor.ModbusGateway.Model;

namespace IxsaNor.ModbusGateway.Config
{
    public static class ConfigIO
    {
        /// <summary>
        /// Shared by serialization and deserialization. Indented only shapes the output.
        /// NullValueHandling.Ignore leaves null members out when writing, and on reading skips JSON
        /// nulls, so those properties keep their constructor defaults.
        /// </summary>
        static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            Formatting = Formatting.Indented,
            NullValueHandling = NullValueHandling.Ignore
        };

        /// <summary>
        /// Accepts ASCII and full-width commas and semicolons, plus space and tab, so addresses
        /// typed with either keyboard layout split the same way.
        /// </summary>
        static readonly char[] AddressSeparators = new char[] { ',', ';', ' ', '，', '；', '\t' };

        public static GatewayConfig Load(string filePath)
        {
            string json = File.ReadAllText(filePath, Encoding.UTF8);
            // A null result, for example from a JSON literal null, is not an error here because
            // Normalize replaces it with a new GatewayConfig.
            var cfg = JsonConvert.DeserializeObject<GatewayConfig>(json, JsonSettings);
            return Normalize(cfg);
        }

        public static void Save(string filePath, GatewayConfig config)
        {
            // Normalizes the caller's object in place before writing, so after Save the in-memory
            // config matches the file, including dropped entries and filled defaults.
            Normalize(config);
            string json = JsonConvert.SerializeObject(config, JsonSettings);
            File.WriteAllText(filePath, json, Encoding.UTF8);
        }

        /// <summary>
        /// 从 JSON 字符串加载（用于从 FLASH 读回的配置）
        /// </summary>
        public static GatewayConfig LoadFromString(string json)
        {
            var cfg = JsonConvert.DeserializeObject<GatewayConfig>(json, JsonSettings);
            return Normalize(cfg);
        }

        /// <summary>
        /// 序列化为 JSON 字符串（用于发送到设备 FLASH）
        /// </summary>
        public static string SaveToString(GatewayConfig config)
        {
            // Like Save, this mutates the passed config, so the caller's copy matches the JSON
            // string returned.
            Normalize(config);
            return JsonConvert.SerializeObject(config, JsonSettings);
        }

        /// <summary>
        /// Returns the same instance it was given, or a new one when given null. Sections are
        /// repaired top-down so each later step can dereference what earlier steps created.
        /// </summary>
        public static GatewayConfig Normalize(GatewayConfig config)
        {
            if (config == null)
            {
                config = new GatewayConfig();
            }

            // 模式保护
            if (config.Mode != "passthrough" && config.Mode != "mapping")
            {
                config.Mode = "mapping";
            }
            // mapping 保护
            if (config.Mapping == null)
            {
                config.Mapping = new MappingConfig();
            }
            if (config.Mapping.DataMap == null)
            {
                config.Mapping.DataMap = new DataMapConfig();   // DataMap 不可为 null
            }
            // Read only after DataMap is guaranteed non-null, so every NormalizeSerial and
            // NormalizeSlave call below gets a real DataMap and count limits apply.
            var dm = config.Mapping.DataMap;
            if (config.Mapping.SerialPorts == null)
            {
                config.Mapping.SerialPorts = new List<SerialConfig>();
            }
            if (config.Mapping.Tcp == null)
            {
                config.Mapping.Tcp = new TcpConfig();
            }
            if (config.Mapping.Tcp.Masters == null)
            {
                config.Mapping.Tcp.Masters = new List<MasterSlaveConfig>();
            }
            if (config.Mapping.Tcp.Slave == null)
            {
                config.Mapping.Tcp.Slave = new SlaveBaseConfig();
            }
            if (string.IsNullOrEmpty(config.Mapping.ByteOrder))
            {
                config.Mapping.ByteOrder = "None";
            }

            // 移除无效串口项（Port 为空）
            config.Mapping.SerialPorts.RemoveAll(s => s == null || string.IsNullOrEmpty(s.Port));

            foreach (var sc in config.Mapping.SerialPorts)
            {
                NormalizeSerial(sc, dm);
            }

            // 全局 TCP 客户端：把全局间隔/周期透传到每台点表
            if (config.Mapping.Tcp.Masters != null)
            {
                foreach (var m in config.Mapping.Tcp.Masters)
                {
                    if (m == null) continue;
                    if (string.IsNullOrEmpty(m.SlaveIp)) m.SlaveIp = "192.168.1.100";
                    if (!m.SlavePort.HasValue) m.SlavePort = 502;
                    if (!m.CommandIntervalMs.HasValue) m.CommandIntervalMs = config.Mapping.Tcp.CommandIntervalMs;
                    if (!m.PollCycleMs.HasValue) m.PollCycleMs = config.Mapping.Tcp.PollCycleMs;
                    NormalizeMaster(m);
                }
            }
            NormalizeSlave(config.Mapping.Tcp.Slave, dm);

            // ---- passthrough ----
            if (config.Passthrough == null)
            {
                config.Passthrough = new PassthroughConfig();
            }
            // Any Type other than the two known strings, including null, falls back to
            // port_passthrough.
            if (config.Passthrough.Type != "port_passthrough" && config.Passthrough.Type != "multi_port_passthrough")
            {
                config.Passthrough.Type = "port_passthrough";
            }
            if (config.Passthrough.Pairs == null)
            {
                config.Passthrough.Pairs = new List<PairConfig>();
            }
            if (config.Passthrough.Serials == null)
            {
                config.Passthrough.Serials = new List<SerialConfig>();
            }
            if (config.Passthrough.MultiPort == null)
            {
                config.Passthrough.MultiPort = new MultiPortConfig();
            }
            if (config.Passthrough.MultiPort.ExternalSlaves == null)
            {
                config.Passthrough.MultiPort.ExternalSlaves = new List<ExternalSlaveConfig>();
            }
            // Null external slaves are removed first so the loop below can dereference every item.
            // Ip and SlaveIds are filled with empty values rather than defaults.
            config.Passthrough.MultiPort.ExternalSlaves.RemoveAll(es => es == null);
            foreach (var es in config.Passthrough.MultiPort.ExternalSlaves)
            {
                if (es.Ip == null) es.Ip = "";
                if (es.SlaveIds == null) es.SlaveIds = new List<int>();
            }
            // A pair is kept only if it has a serial side with a port. The TCP side is created
            // afterwards when missing, so surviving pairs always have both halves.
            config.Passthrough.Pairs.RemoveAll(p => p == null || p.Serial == null || string.IsNullOrEmpty(p.Serial.Port));
            foreach (var pr in config.Passthrough.Pairs)
            {
                NormalizeSerial(pr.Serial, dm);
                if (pr.Tcp == null)
                {
                    pr.Tcp = new PassthroughTcpConfig();
                }
            }
            config.Passthrough.Serials.RemoveAll(s => s == null || string.IsNullOrEmpty(s.Port));
            foreach (var sc in config.Passthrough.Serials)
            {
                NormalizeSerial(sc, dm);
            }

            // Runs last because it may discard the pairs and serials just normalized. It rebuilds
            // them for COM1 and COM2 when Mode is passthrough.
            EnsurePassthroughPorts(config);

            return config;
        }

        /// <summary>
        /// Mode is not changed here, so Normalize has already coerced it and only the exact string
        /// passthrough triggers the rebuild. In mapping mode the passthrough lists are left as they
        /// are.
        /// </summary>
        public static void EnsurePassthroughPorts(GatewayConfig config)
        {
            if (config == null || config.Passthrough == null)
            {
                return;
            }
            // 只有在透传模式下强制维护固定两路
            if (config.Mode != "passthrough")
            {
                return;
            }
            // Mapping can be null when this method is called directly rather than from Normalize.
            // A null dm makes NormalizeSlave skip count limits.
            var dm = config.Mapping != null ? config.Mapping.DataMap : null;
            string[] ports = new string[] { "COM1", "COM2" };
            int[] listenPorts = new int[] { 502, 503 };

            // 确保 Pairs 恰好是 COM1/COM2
            if (config.Passthrough.Pairs == null)
            {
                config.Passthrough.Pairs = new List<PairConfig>();
            }
            var pairs = config.Passthrough.Pairs;
            var newPairs = new List<PairConfig>();
            for (int i = 0; i < ports.Length; i++)
            {
                string port = ports[i];
                // Find returns the first match, so if several pairs share a port, only the
                // earliest survives. Any pair on another port is discarded when the list is
                // replaced below.
                PairConfig pr = pairs.Find(x => x != null && x.Serial != null && x.Serial.Port == port);
                if (pr == null)
                {
                    // The lines below dereference Serial and Tcp straight after construction, so
                    // this relies on PairConfig creating both. COM1 gets listen port 502 and COM2
                    // gets 503, matched by index in the two arrays.
                    pr = new PairConfig();
                    pr.Serial.Port = port;
                    pr.Serial.Name = port;
                    pr.Serial.Mode = "rtu_slave";
                    pr.Tcp.ListenPort = listenPorts[i];
                    NormalizeSerial(pr.Serial, dm);
                }
                if (pr.Tcp == null)
                {
                    pr.Tcp = new PassthroughTcpConfig();
                }
                newPairs.Add(pr);
            }
            // Replaces the list instead of editing it, giving exactly two pairs in the order COM1,
            // COM2.
            config.Passthrough.Pairs = newPairs;

            // 确保 Serials 包含 COM1/COM2（独立透传配置）
            if (config.Passthrough.Serials == null)
            {
                config.Passthrough.Serials = new List<SerialConfig>();
            }
            var serials = config.Passthrough.Serials;
            var newSerials = new List<SerialConfig>();
            for (int i = 0; i < ports.Length; i++)
            {
                string port = ports[i];
                // Same rebuild for the standalone serial list. A missing port is created as
                // rtu_master, while missing pairs above are created as rtu_slave.
                SerialConfig sc = serials.Find(x => x != null && x.Port == port);
                if (sc == null)
                {
                    sc = new SerialConfig();
                    sc.Port = port;
                    sc.Name = port;
                    sc.Mode = "rtu_master";
                    NormalizeSerial(sc, dm);
                }
                newSerials.Add(sc);
            }
            config.Passthrough.Serials = newSerials;
        }

        /// <summary>
        /// Lenient parser: text that fails to parse, numbers outside the Modbus unit range 1 to
        /// 247, and repeats are silently skipped. First-seen order is kept. Example: "3, 5；3 300 x"
        /// splits to 3, 5, 3, 300, x and yields [3, 5].
        /// </summary>
        public static List<int> ParseAddresses(string text)
        {
            var list = new List<int>();
            if (string.IsNullOrEmpty(text))
            {
                return list;
            }
            string[] parts = text.Split(AddressSeparators, StringSplitOptions.RemoveEmptyEntries);
            foreach (string part in parts)
            {
                int v;
                if (int.TryParse(part.Trim(), out v))
                {
                    if (v >= 1 && v <= 247 && !list.Contains(v))
                    {
                        list.Add(v);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Strict check that mirrors the parser's range but keeps empty segments. A blank or
        /// whitespace-only string counts as valid (no addresses). Example: "1,,2" fails on the
        /// empty middle segment, and so does "1, 2", because the comma and the space are both
        /// separators with nothing between them. Duplicates are not rejected.
        /// </summary>
        public static bool IsValidAddresses(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return true;
            }
            if (text.Trim().Length == 0)
            {
                return true;
            }
            string[] parts = text.Split(AddressSeparators, StringSplitOptions.None);
            foreach (string part in parts)
            {
                string t = part.Trim();
                if (t.Length == 0)
                {
                    return false;
                }
                int val;
                if (!int.TryParse(t, out val))
                {
                    return false;
                }
                if (val < 1 || val > 247)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Joins with a bare comma and no spaces, so the result passes IsValidAddresses and parses
        /// back to the same list.
        /// </summary>
        public static string JoinAddresses(List<int> list)
        {
            if (list == null || list.Count == 0)
            {
                return "";
            }
            return string.Join(",", ToStringArray(list));
        }

        static string[] ToStringArray(List<int> list)
        {
            string[] arr = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                arr[i] = list[i].ToString();
            }
            return arr;
        }

        /// <summary>
        /// Ignores a null config. Parity defaults to none and is lower-cased whatever its input.
        /// Data bits other than 7 or 8 become 8, and stop bits other than 1 or 2 become 1. A null
        /// or empty Mode is stored as an empty string, not given a default.
        /// </summary>
        static void NormalizeSerial(SerialConfig sc, DataMapConfig dm)
        {
            if (sc == null)
            {
                return;
            }
            if (sc.Masters == null)
            {
                sc.Masters = new List<MasterSlaveConfig>();
            }
            if (sc.Slave == null)
            {
                sc.Slave = new SlaveBaseConfig();
            }
            if (sc.SlaveAddresses == null)
            {
                sc.SlaveAddresses = new List<int>();
            }
            if (sc.Name == null)
            {
                sc.Name = "";
            }
            if (string.IsNullOrEmpty(sc.Mode))
            {
                sc.Mode = "";
            }
            if (string.IsNullOrEmpty(sc.Parity))
            {
                sc.Parity = "none";
            }
            sc.Parity = sc.Parity.ToLowerInvariant();
            if (sc.Databits != 7 && sc.Databits != 8)
            {
                sc.Databits = 8;
            }
            if (sc.Stopbits != 1 && sc.Stopbits != 2)
            {
                sc.Stopbits = 1;
            }
            // Masters 数量不限，无需强制维护
            foreach (var m in sc.Masters)
            {
                NormalizeMaster(m);
            }
            NormalizeSlave(sc.Slave, dm);
        }

        /// <summary>
        /// WriteMode falls back to disabled unless it is on_change, continuous or disabled.
        /// Requests get a length of at least 1. A MappingRegisterType that does not fit the
        /// request's function is replaced by the type derived from that function.
        /// </summary>
        static void NormalizeMaster(MasterSlaveConfig m)
        {
            if (m.Requests == null)
            {
                m.Requests = new List<MasterRequestConfig>();
            }
            m.Requests.RemoveAll(r => r == null);
            if (m.SlaveIp == null)
            {
                m.SlaveIp = "";
            }
            if (!m.SlavePort.HasValue)
            {
                m.SlavePort = 502;
            }
            if (string.IsNullOrEmpty(m.RegisterByteOrder))
            {
                m.RegisterByteOrder = "None";
            }
            // 写功能 WriteMode 规范化
            if (m.WriteMode != "on_change" && m.WriteMode != "continuous" && m.WriteMode != "disabled")
            {
                m.WriteMode = "disabled";
            }
            foreach (var r in m.Requests)
            {
                if (r.DataMappings == null)
                {
                    r.DataMappings = new List<DataMappingConfig>();
                }
                r.DataMappings.RemoveAll(d => d == null);
                foreach (var d in r.DataMappings)
                {
                    NormalizeDataMapping(d);
                }
                // Length >= 1
                if (r.Length <= 0)
                {
                    r.Length = 1;
                }
                // 若 MappingRegisterType 不匹配 function，则回退
                if (!RegisterTypes.IsValidForFunction(r.MappingRegisterType, r.Function))
                {
                    r.MappingRegisterType = RegisterTypes.FromFunction(r.Function);
                }
            }
        }

        /// <summary>
        /// Coils and discrete inputs are bit types, so byte-order conversion is forced off and
        /// their mappings are cleared on every call. Input and holding registers keep mappings only
        /// while conversion is enabled.
        /// </summary>
        static void NormalizeSlave(SlaveBaseConfig s, DataMapConfig dm)
        {
            if (s == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(s.RegisterByteOrder))
            {
                s.RegisterByteOrder = "None";
            }
            if (s.FunctionSwap == null)
            {
                s.FunctionSwap = new FunctionSwapConfig();
            }
            if (s.Registers == null)
            {
                s.Registers = new RegisterSetConfig();
            }
            if (s.Registers.Coils == null)
            {
                s.Registers.Coils = new RegisterConfig();
            }
            if (s.Registers.DiscreteInputs == null)
            {
                s.Registers.DiscreteInputs = new RegisterConfig();
            }
            if (s.Registers.InputRegisters == null)
            {
                s.Registers.InputRegisters = new RegisterConfig();
            }
            if (s.Registers.HoldingRegisters == null)
            {
                s.Registers.HoldingRegisters = new RegisterConfig();
            }
            // Coil/DI 不支持字节序转换，强制数据映射被禁用
            s.Registers.Coils.ByteOrderConvert = false;
            s.Registers.DiscreteInputs.ByteOrderConvert = false;
            s.Registers.Coils.DataMappings = new List<DataMappingConfig>();
            s.Registers.DiscreteInputs.DataMappings = new List<DataMappingConfig>();
            NormalizeRegister(s.Registers.InputRegisters);
            NormalizeRegister(s.Registers.HoldingRegisters);

            // 按 DataMap.XXXCount 截断各寄存器的映射区数量
            ApplyCountLimit(s.Registers.Coils,           dm == null ? -1 : dm.CoilsCount);
            ApplyCountLimit(s.Registers.DiscreteInputs,  dm == null ? -1 : dm.DiscreteInputsCount);
            ApplyCountLimit(s.Registers.InputRegisters,  dm == null ? -1 : dm.InputRegistersCount);
            ApplyCountLimit(s.Registers.HoldingRegisters,dm == null ? -1 : dm.HoldingRegistersCount);
        }

        // 映射区数量截断，超过则自动裁剪至上限
        static void ApplyCountLimit(RegisterConfig r, int limit)
        {
            if (limit < 0) return;
            if (limit > 65536) limit = 65536;
            if (r.Count < 0)
            {
                r.Count = limit;
            }
            else if (r.Count > limit)
            {
                r.Count = limit;
            }
        }

        static void NormalizeRegister(RegisterConfig r)
        {
            if (r.DataMappings == null)
            {
                r.DataMappings = new List<DataMappingConfig>();
            }
            r.DataMappings.RemoveAll(d => d == null);
            foreach (var d in r.DataMappings)
            {
                NormalizeDataMapping(d);
            }
            // Mappings are normalized first but then discarded when conversion is off, so a saved
            // register with ByteOrderConvert false never carries mappings.
            if (!r.ByteOrderConvert)
            {
                r.DataMappings = new List<DataMappingConfig>();
            }
        }

        /// <summary>
        /// An empty or missing DataType defaults to float32. Other values are kept as they are.
        /// </summary>
        static void NormalizeDataMapping(DataMappingConfig d)
        {
            if (d == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(d.DataType))
            {
                d.DataType = "float32";
            }
        }
    }
}
