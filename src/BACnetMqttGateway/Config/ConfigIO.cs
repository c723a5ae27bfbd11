/*
 * Converts between the gateway's JSON configuration text and a GatewayConfig object, and repairs
 * the object so later code finds no nulls or out-of-range values. Loading deserializes and then
 * runs Normalize. Saving runs Normalize, sets the version, removes the MQTT and BACnet sections
 * the product model lacks, and serializes. Normalize changes the object in place: it fills
 * defaults, removes entries with missing keys, clamps numbers and converts single-slave masters
 * into the slave-list form. The same JsonSettings instance is used for both reading and writing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using IxsaNor.BACnetMqttGateway.Model;

namespace IxsaNor.BACnetMqttGateway.Config
{
    /// <summary>读/写/解析 gateway.json，集中做数据归一化</summary>
    public static class ConfigIO
    {
        /// <summary>从机点表 count 的默认值</summary>
        public const int DefaultSlaveCount = 16384;

        /// <summary>从机点表 count 上限</summary>
        public const int MaxSlaveCount = 65536;

        /// <summary>
        /// Shared by reading and writing. Because of NullValueHandling.Ignore, properties set to
        /// null are left out of the saved JSON, so a section cleared by TrimForModel or Normalize
        /// disappears from the file.
        /// </summary>
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            Formatting = Formatting.Indented,
            NullValueHandling = NullValueHandling.Ignore,
        };

        /// <summary>从文件加载配置</summary>
        public static GatewayConfig Load(string filePath)
        {
            string text = File.ReadAllText(filePath, Encoding.UTF8);
            return LoadFromString(text);
        }

        /// <summary>从 JSON 文本解析配置</summary>
        public static GatewayConfig LoadFromString(string json)
        {
            // A null result from the deserializer is replaced by Normalize with a fresh
            // GatewayConfig, so callers always get an object.
            GatewayConfig config = JsonConvert.DeserializeObject<GatewayConfig>(json, JsonSettings);
            return Normalize(config);
        }

        /// <summary>保存配置到文件（按当前平台能力裁剪）</summary>
        public static void Save(string filePath, GatewayConfig config, ProductModel model)
        {
            File.WriteAllText(filePath, SaveToString(config, model), Encoding.UTF8);
        }

        /// <summary>序列化配置为 JSON，并按平台能力裁剪后写出</summary>
        public static string SaveToString(GatewayConfig config, ProductModel model)
        {
            // Normalize, the version stamp and the trimming all change the caller's config object
            // in place, not a copy. After a save, the in-memory Mqtt or Bacnet section may be
            // null.
            Normalize(config);
            config.ConfigVersion = 1;
            TrimForModel(config, model);
            return JsonConvert.SerializeObject(config, JsonSettings);
        }

        /// <summary>
        /// 按当前平台能力原地删除配置中超出能力的区段（MQTT / BACnet），
        /// 返回被删除的区段名列表。
        /// </summary>
        public static List<string> TrimForModel(GatewayConfig config, ProductModel model)
        {
            List<string> removed = new List<string>();
            if (config == null || model == null)
            {
                return removed;
            }
            // An empty MQTT list is not reported or cleared. Only a list with entries counts as
            // data that the model cannot use.
            if (!model.HasMqtt && config.Mqtt != null && config.Mqtt.Count > 0)
            {
                removed.Add("mqtt");
                config.Mqtt = null;
            }
            // BACnet is removed whenever it is present, even if it holds no objects.
            if (!model.HasBacnet && config.Bacnet != null)
            {
                removed.Add("bacnet");
                config.Bacnet = null;
            }
            return removed;
        }

        /// <summary>预览按当前平台会被删除的区段名（不改动配置，用于导入时提示确认）</summary>
        public static List<string> PeekTrimmed(GatewayConfig config, ProductModel model)
        {
            List<string> removed = new List<string>();
            if (config == null || model == null)
            {
                return removed;
            }
            // Uses the same conditions as TrimForModel, so the preview names exactly the sections
            // a later save would drop. If either method's conditions change, the other must change
            // to match.
            if (!model.HasMqtt && config.Mqtt != null && config.Mqtt.Count > 0)
            {
                removed.Add("mqtt");
            }
            if (!model.HasBacnet && config.Bacnet != null)
            {
                removed.Add("bacnet");
            }
            return removed;
        }

        /// <summary>补全缺省值 & 语义修正，使后续代码无需判空</summary>
        public static GatewayConfig Normalize(GatewayConfig config)
        {
            if (config == null)
            {
                config = new GatewayConfig();
            }
            if (config.Modbus == null)
            {
                config.Modbus = new ModbusConfig();
            }
            if (config.Modbus.SerialPorts == null)
            {
                config.Modbus.SerialPorts = new List<SerialPortConfig>();
            }
            if (config.Modbus.Tcp == null)
            {
                config.Modbus.Tcp = new TcpChannelConfig();
            }
            // TCP is normalized unconditionally because it was just created if missing. Serial
            // ports are normalized only after entries with no Port are removed.
            NormalizeTcp(config.Modbus.Tcp);

            config.Modbus.SerialPorts.RemoveAll(delegate(SerialPortConfig s) { return s == null || string.IsNullOrEmpty(s.Port); });
            foreach (SerialPortConfig sp in config.Modbus.SerialPorts)
            {
                NormalizeSerial(sp);
            }
            if (config.VirtualPoints == null)
            {
                config.VirtualPoints = new List<VirtualPoint>();
            }
            config.VirtualPoints.RemoveAll(delegate(VirtualPoint v) { return v == null || string.IsNullOrEmpty(v.Name); });
            foreach (VirtualPoint vp in config.VirtualPoints)
            {
                // An unknown virtual-point type falls back to float32.
                if (string.IsNullOrEmpty(vp.Type) || !DataTypes.IsValid(vp.Type))
                {
                    vp.Type = "float32";
                }
                if (vp.Formula == null)
                {
                    vp.Formula = "";
                }
                if (vp.WriteFormula == null)
                {
                    vp.WriteFormula = "";
                }
            }
            // BACnet stays null when absent, so a model without BACnet keeps the section absent.
            // MQTT, by contrast, is always turned into a list, possibly an empty one.
            if (config.Bacnet != null)
            {
                NormalizeBacnet(config.Bacnet);
            }
            if (config.Mqtt == null)
            {
                config.Mqtt = new List<MqttConnector>();
            }
            config.Mqtt.RemoveAll(delegate(MqttConnector m) { return m == null; });
            foreach (MqttConnector conn in config.Mqtt)
            {
                NormalizeMqtt(conn);
            }
            return config;
        }

        /// <summary>补齐串口的缺省字段与枚举取值</summary>
        private static void NormalizeSerial(SerialPortConfig sp)
        {
            if (string.IsNullOrEmpty(sp.Parity)) { sp.Parity = "none"; }
            // Parity is lowercased before validation, so "EVEN" becomes "even" and "mark" becomes
            // "none". Mode, by contrast, is compared case-sensitively.
            sp.Parity = sp.Parity.ToLowerInvariant();
            if (sp.Parity != "none" && sp.Parity != "even" && sp.Parity != "odd") { sp.Parity = "none"; }
            if (sp.Databits != 7 && sp.Databits != 8) { sp.Databits = 8; }
            if (sp.Stopbits != 1 && sp.Stopbits != 2) { sp.Stopbits = 1; }
            // An unrecognized mode becomes the empty string, not one of the four valid modes.
            if (sp.Mode != "rtu_master" && sp.Mode != "rtu_slave" && sp.Mode != "ascii_master" && sp.Mode != "ascii_slave") { sp.Mode = ""; }
            if (sp.Baudrate <= 0) { sp.Baudrate = 9600; }
            if (sp.PollCycleMs <= 0) { sp.PollCycleMs = 1000; }
            if (sp.TimeoutMs <= 0) { sp.TimeoutMs = 1000; }
            // A zero command interval is kept, and only negative values are reset.
            if (sp.CommandIntervalMs < 0) { sp.CommandIntervalMs = 0; }
            if (sp.Masters == null) { sp.Masters = new List<MasterConfig>(); }
            NormalizeMasters(sp.Masters, false);
            if (sp.Slave != null)
            {
                NormalizeSlave(sp.Slave);
            }
        }

        /// <summary>补齐 TCP 通道的缺省字段与数值范围</summary>
        private static void NormalizeTcp(TcpChannelConfig tcp)
        {
            // A listen port outside 1..65535 becomes 502. MasterLocalPort, checked below, allows
            // 0.
            if (tcp.SlaveListenPort < 1 || tcp.SlaveListenPort > 65535) { tcp.SlaveListenPort = 502; }
            if (tcp.MasterLocalPort < 0 || tcp.MasterLocalPort > 65535) { tcp.MasterLocalPort = 0; }
            if (tcp.MaxConnections <= 0) { tcp.MaxConnections = 32; }
            if (tcp.PollCycleMs <= 0) { tcp.PollCycleMs = 500; }
            if (tcp.TimeoutMs <= 0) { tcp.TimeoutMs = 1000; }
            if (tcp.CommandIntervalMs < 0) { tcp.CommandIntervalMs = 0; }
            if (tcp.Masters == null) { tcp.Masters = new List<MasterConfig>(); }
            NormalizeMasters(tcp.Masters, true);
            if (tcp.Slave != null)
            {
                NormalizeSlave(tcp.Slave);
            }
        }

        /// <summary>规范化一个主机下的从机：名称 Trim，从机 id 钳制到 1..247，字节序归一，点表补默认</summary>
        private static void NormalizeExternalSlave(ExternalSlaveConfig s)
        {
            if (s.Name != null) { s.Name = s.Name.Trim(); }
            // Clamps the id to 1..247, for example 0 becomes 1 and 300 becomes 247.
            if (s.SlaveId < 1) { s.SlaveId = 1; }
            if (s.SlaveId > 247) { s.SlaveId = 247; }
            s.RegisterByteOrder = ByteOrders.Normalize(s.RegisterByteOrder);
            if (s.Registers == null) { s.Registers = new RegisterSetConfig(); }
            NormalizeRegisters(s.Registers, false);
        }

        /// <summary>规范主机列表的结构：主机名 Trim、IP 补空串；没有从机的旧格式单从机主机包成新格式多从机；
        /// 串口下的所有从机合并到唯一一个主机。</summary>
        private static void NormalizeMasters(List<MasterConfig> masters, bool isTcp)
        {
            masters.RemoveAll(delegate(MasterConfig m) { return m == null; });
            foreach (MasterConfig m in masters)
            {
                if (m.Name != null) { m.Name = m.Name.Trim(); }
                if (m.SlaveIp == null) { m.SlaveIp = ""; }
                if (m.Slaves == null) { m.Slaves = new List<ExternalSlaveConfig>(); }
                // Migration runs only for a master that has no slaves yet and does have a
                // LegacySlaveId. Any other master is left as it is here.
                if (m.Slaves.Count > 0 || m.LegacySlaveId == null) { continue; }
                ExternalSlaveConfig s = new ExternalSlaveConfig();
                s.Name = string.IsNullOrEmpty(m.Name) ? null : m.Name;
                s.SlaveId = m.LegacySlaveId.Value;
                s.RegisterByteOrder = m.LegacyRegisterByteOrder;
                s.SingleRegisterWrite = m.LegacySingleRegisterWrite;
                s.ReadMaxRegisters = m.LegacyReadMaxRegisters;
                s.ReadMaxBits = m.LegacyReadMaxBits;
                s.Registers = m.LegacyRegisters;
                // For serial masters, the master-level timeout moves onto the new slave and is
                // cleared on the master further below.
                if (!isTcp)
                {
                    s.TimeoutMs = m.TimeoutMs;
                }
                m.Slaves.Add(s);
                // TCP example: a legacy master named "plc1:3" with LegacySlaveId 3 gives a slave
                // named "plc1:3" and a master named "plc1". A serial master's name is cleared.
                m.Name = isTcp ? DeriveMasterName(s.Name, s.SlaveId) : null;
                if (!isTcp) { m.TimeoutMs = null; }
                m.LegacySlaveId = null;
                m.LegacyRegisterByteOrder = null;
                m.LegacySingleRegisterWrite = null;
                m.LegacyReadMaxRegisters = null;
                m.LegacyReadMaxBits = null;
                m.LegacyRegisters = null;
            }
            // For serial ports, the slaves of every master are moved into one new MasterConfig.
            // The old masters' own fields, such as name, SlaveIp and TimeoutMs, do not carry over.
            // If no slaves remain, the master list ends up empty.
            if (!isTcp)
            {
                // 串口下所有主机的从机合并到唯一一个主机
                MasterConfig merged = new MasterConfig();
                foreach (MasterConfig m in masters)
                {
                    if (m.Slaves == null) { continue; }
                    foreach (ExternalSlaveConfig c in m.Slaves)
                    {
                        merged.Slaves.Add(c);
                    }
                }
                masters.Clear();
                if (merged.Slaves.Count > 0)
                {
                    masters.Add(merged);
                }
            }
            // This pass runs after the merge, so null slave entries gathered from any master are
            // removed and every remaining slave is normalized exactly once.
            foreach (MasterConfig m in masters)
            {
                if (m.Slaves == null) { m.Slaves = new List<ExternalSlaveConfig>(); }
                m.Slaves.RemoveAll(delegate(ExternalSlaveConfig s) { return s == null; });
                foreach (ExternalSlaveConfig s in m.Slaves)
                {
                    NormalizeExternalSlave(s);
                }
            }
        }

        /// <summary>从旧格式主机名「<主机名>:<id>」里派生主机组名；不匹配返回 null</summary>
        private static string DeriveMasterName(string slaveName, int slaveId)
        {
            // Example: with id 3 the suffix is ":3". "plc1:3" gives "plc1", while ":3" (empty
            // host) and "plc1:4" (wrong suffix) both give null.
            string suffix = ":" + slaveId;
            if (!string.IsNullOrEmpty(slaveName) && slaveName.EndsWith(suffix))
            {
                string host = slaveName.Substring(0, slaveName.Length - suffix.Length);
                if (host.Length > 0) { return host; }
            }
            return null;
        }

        /// <summary>规范化本机从机：名称 Trim，地址钳制到 1..247，字节序归一，点表补默认</summary>
        private static void NormalizeSlave(SlaveConfig s)
        {
            if (s.Name != null) { s.Name = s.Name.Trim(); }
            // Same 1..247 clamp as for external slaves. Passing isSlave true below keeps access
            // rights, init values and counts.
            if (s.SlaveAddress < 1) { s.SlaveAddress = 1; }
            if (s.SlaveAddress > 247) { s.SlaveAddress = 247; }
            s.RegisterByteOrder = ByteOrders.Normalize(s.RegisterByteOrder);
            if (s.Registers == null)
            {
                s.Registers = new RegisterSetConfig();
            }
            NormalizeRegisters(s.Registers, true);
        }

        /// <summary>规范化一个点表容器：空区段补默认、无效数据类型/位索引/读写权限的修正、从机点表补默认数量等</summary>
        private static void NormalizeRegisters(RegisterSetConfig rs, bool isSlave)
        {
            // All four sections must be non-null before the loop, because rs.Get is used without a
            // null check.
            if (rs.Coils == null) { rs.Coils = new RegisterSectionConfig(); }
            if (rs.DiscreteInputs == null) { rs.DiscreteInputs = new RegisterSectionConfig(); }
            if (rs.InputRegisters == null) { rs.InputRegisters = new RegisterSectionConfig(); }
            if (rs.HoldingRegisters == null) { rs.HoldingRegisters = new RegisterSectionConfig(); }
            foreach (string tagType in TagTypes.All)
            {
                RegisterSectionConfig sec = rs.Get(tagType);
                if (sec.Tags == null) { sec.Tags = new List<TagConfig>(); }
                // A tag with no name is dropped entirely, not repaired.
                sec.Tags.RemoveAll(delegate(TagConfig t) { return t == null || string.IsNullOrEmpty(t.Name); });
                foreach (TagConfig t in sec.Tags)
                {
                    if (t.Name != null) { t.Name = t.Name.Trim(); }
                    if (t.Src != null) { t.Src = t.Src.Trim(); }
                    // A bridge tag's access depends only on its section: rw where the section
                    // allows access, otherwise ro. This holds on both the slave and the host side.
                    if (t.IsBridge)
                    {
                        // 桥接变量：不需要数据类型与 init，权限由区段类型决定
                        t.Type = null;
                        t.Access = TagTypes.AllowAccess(tagType) ? "rw" : "ro";
                        t.Init = null;
                        continue;
                    }
                    if (string.IsNullOrEmpty(t.Type) || !DataTypes.IsValid(t.Type))
                    {
                        t.Type = TagTypes.BoolOnly(tagType) ? "bool" : "int16";
                    }
                    // In bool-only sections, even a valid non-bool type such as float32 is
                    // replaced with bool.
                    if (TagTypes.BoolOnly(tagType))
                    {
                        t.Type = "bool";
                    }
                    if (t.Bit != null && !TagTypes.AllowBit(tagType))
                    {
                        t.Bit = null;
                    }
                    if (string.IsNullOrEmpty(t.Access))
                    {
                        t.Access = "rw";
                    }
                    // Only host-side tables force ro in sections that do not allow access.
                    // Slave-side tables keep whatever access was configured or defaulted.
                    if (!isSlave && !TagTypes.AllowAccess(tagType))
                    {
                        t.Access = "ro";
                    }
                    if (!isSlave)
                    {
                        t.Init = null;    // 主机侧点表不使用 init
                    }
                    else if (t.Init == null)
                    {
                        t.Init = 0m;      // 从机点表的 init 默认为 0
                    }
                }
                // Host-side sections drop Count, so it is left out of the JSON. Slave sections
                // default a missing or negative count to DefaultSlaveCount, while 0 is kept.
                if (!isSlave)
                {
                    sec.Count = null;
                }
                else if (sec.Count == null || sec.Count < 0)
                {
                    sec.Count = DefaultSlaveCount;
                }
            }
        }

        /// <summary>补齐 BACnet 对象上限默认值 + 移除无效对象 + 规范化每项字段</summary>
        private static void NormalizeBacnet(BacnetConfig b)
        {
            if (b.ObjectLimits == null)
            {
                b.ObjectLimits = BacnetConfig.DefaultObjectLimits();
            }
            // Fills in only the keys that are missing, so limits the user has set are never
            // overwritten by the defaults.
            foreach (KeyValuePair<string, int> kv in BacnetConfig.DefaultObjectLimits())
            {
                if (!b.ObjectLimits.ContainsKey(kv.Key))
                {
                    b.ObjectLimits[kv.Key] = kv.Value;
                }
            }
            if (b.Objects == null) { b.Objects = new List<BacnetObjectConfig>(); }
            // An object missing either its object code or its name is removed. This makes the Trim
            // on Name below safe from nulls.
            b.Objects.RemoveAll(delegate(BacnetObjectConfig o) { return o == null || string.IsNullOrEmpty(o.Object) || string.IsNullOrEmpty(o.Name); });
            foreach (BacnetObjectConfig o in b.Objects)
            {
                o.Name = o.Name.Trim();
                if (o.Src != null) { o.Src = o.Src.Trim(); }
                if (string.IsNullOrEmpty(o.Type) || !DataTypes.IsValid(o.Type))
                {
                    o.Type = "float32";
                }
                // Example: an object code starting with "MS" whose type is uint16 becomes uint32.
                // Other types on MS objects are left unchanged.
                if (o.Object != null && o.Object.StartsWith("MS") && o.Type == "uint16")
                {
                    o.Type = "uint32"; // 多态对象不使用 16 位类型
                }
                if (o.Instance < 0) { o.Instance = 0; }
            }
        }

        /// <summary>补齐一条 MQTT 连接器的平台/网络/QoS/心跳/载荷格式/组点默认</summary>
        private static void NormalizeMqtt(MqttConnector c)
        {
            if (string.IsNullOrEmpty(c.Name)) { c.Name = "default"; }
            // The protocol must match one of the four names exactly, including case. Anything
            // else, such as "mqtt", becomes "MQTT".
            if (c.Protocol != "MQTT" && c.Protocol != "Ali" && c.Protocol != "OneNet" && c.Protocol != "Huawei")
            {
                c.Protocol = "MQTT";
            }
            if (c.Ip == null) { c.Ip = ""; }
            if (c.Username == null) { c.Username = ""; }
            if (c.Password == null) { c.Password = ""; }
            // Only a null ClientId gets the "SN" default. An empty string is kept.
            if (c.ClientId == null) { c.ClientId = "SN"; }
            if (c.Port < 1 || c.Port > 65535) { c.Port = 1883; }
            // QoS is clamped to 0..2, so 5 becomes 2 and -1 becomes 0.
            if (c.Qos < 0) { c.Qos = 0; }
            if (c.Qos > 2) { c.Qos = 2; }
            if (c.KeepAliveInterval <= 0) { c.KeepAliveInterval = 60; }
            // A payload format outside 1..5 falls back to 1.
            if (c.PayloadFormat < 1 || c.PayloadFormat > 5) { c.PayloadFormat = 1; }
            if (c.ReportJs == null) { c.ReportJs = ""; }
            if (c.WriteJs == null) { c.WriteJs = ""; }
            if (c.Alias != null)
            {
                // 剔除键为空的别名项
                List<string> emptyAliases = new List<string>();
                // Keys are collected first and removed in a second loop, because removing entries
                // from a dictionary while enumerating it throws.
                foreach (KeyValuePair<string, string> kv in c.Alias)
                {
                    if (string.IsNullOrEmpty(kv.Key)) { emptyAliases.Add(kv.Key); }
                }
                foreach (string k in emptyAliases)
                {
                    c.Alias.Remove(k);
                }
            }
            if (c.Groups == null) { c.Groups = new List<MqttGroupConfig>(); }
            c.Groups.RemoveAll(delegate(MqttGroupConfig g) { return g == null; });
            foreach (MqttGroupConfig g in c.Groups)
            {
                if (g.Topic == null) { g.Topic = ""; }
                if (g.WriteTopic == null) { g.WriteTopic = ""; }
                if (g.Strategy != "on_change" && g.Strategy != "periodic") { g.Strategy = "on_change"; }
                // A null period is kept as null. Only a non-positive period is reset to 60
                // seconds.
                if (g.PeriodS != null && g.PeriodS <= 0) { g.PeriodS = 60; }
                if (g.Points == null) { g.Points = new List<MqttPointConfig>(); }
                // A point without Src is removed, which makes the Trim on Src below safe from
                // nulls.
                g.Points.RemoveAll(delegate(MqttPointConfig p) { return p == null || string.IsNullOrEmpty(p.Src); });
                foreach (MqttPointConfig p in g.Points)
                {
                    p.Src = p.Src.Trim();
                    if (p.Name != null) { p.Name = p.Name.Trim(); }
                    // A negative deadband becomes 0. A null deadband is left unset.
                    if (p.Deadband != null && p.Deadband < 0) { p.Deadband = 0; }
                }
            }
        }

        /// <summary>先按不变区域文化解析数值，失败再按当前区域文化，均失败返回 fallback</summary>
        public static double ToDouble(string text, double fallback)
        {
            double v;
            // The invariant culture is tried first, so "1.5" parses the same on every machine.
            // NumberStyles.Float does not allow group separators, so "1,5" fails here. It can then
            // succeed below as 1.5 under a current culture that uses a comma as the decimal
            // separator. Null text fails both attempts and returns fallback.
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
            {
                return v;
            }
            if (double.TryParse(text, out v))
            {
                return v;
            }
            return fallback;
        }

        /// <summary>TryParse 的封装，保持一处调用习惯</summary>
        public static bool TryParseInt(string text, out int v)
        {
            return int.TryParse(text, out v);
        }

        /// <summary>取显示文本中「(」之前的 IP 部分（格式为「<ip> (<说明>)」）</summary>
        public static string IpOfDisplay(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                return "";
            }
            // Example: "plc1 (main)" gives "plc1". Text without "(" comes back whole, trimmed.
            return s.Split('(')[0].Trim();
        }
    }
}
