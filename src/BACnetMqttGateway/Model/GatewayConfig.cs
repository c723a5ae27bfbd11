/*
 * Defines the JSON shape of the gateway configuration file using Json.NET attributes. A root
 * object holds Modbus serial and TCP channels, virtual points, BACnet objects and MQTT connectors,
 * nesting down to register sections and individual tags. Constructors fill in defaults, so keys
 * missing from the file keep them when it is loaded. ShouldSerializeX methods, which Json.NET
 * checks for each property, drop empty lists, blank strings and unset optionals when saving.
 * Several classes keep unknown keys in an extension-data dictionary so they survive a load and
 * save, and WholeNumberConverter writes whole-valued decimal init values without a decimal point.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace IxsaNor.BACnetMqttGateway.Model
{
    // ---------------------------------------------------------------------
    // 配置模型
    // 约定：
    //   1. 序列化时，未设置（null / 空串）的字段不输出，保持配置文件简洁；
    //   2. 反序列化时，缺失的字段使用构造函数中设置的默认值。
    // ---------------------------------------------------------------------

    public class GatewayConfig
    {
        /// <summary>
        /// 配置文件格式版本，用于日后升级迁移。
        /// </summary>
        [JsonProperty("config_version")]
        public int? ConfigVersion { get; set; }

        [JsonProperty("modbus")]
        public ModbusConfig Modbus { get; set; }

        [JsonProperty("virtual")]
        public List<VirtualPoint> VirtualPoints { get; set; }

        /// <summary>
        /// Has no ShouldSerialize method, so whether this key is written depends only on the
        /// serializer's own null handling.
        /// </summary>
        [JsonProperty("bacnet")]
        public BacnetConfig Bacnet { get; set; }

        [JsonProperty("mqtt")]
        public List<MqttConnector> Mqtt { get; set; }

        /// <summary>
        /// Json.NET collects every root key that matches no property here on load and writes the
        /// entries back on save, so unrecognised sections are kept instead of silently dropped.
        /// </summary>
        [JsonExtensionData]
        public IDictionary<string, object> Extra { get; set; }


        /// <summary>
        /// Drops the whole modbus key when neither channel type has anything to save. Example:
        /// SerialPorts is empty and Tcp is a freshly constructed TcpChannelConfig (no masters,
        /// Slave null), so hasSerial and hasTcp are both false and nothing is written.
        /// </summary>
        public bool ShouldSerializeModbus()
        {
            if (Modbus == null) return false;
            bool hasSerial = Modbus.SerialPorts != null && Modbus.SerialPorts.Count > 0;
            bool hasTcp = Modbus.Tcp != null && Modbus.Tcp.HasContent();
            return hasSerial || hasTcp;
        }
        /// <summary>
        /// Null and empty lists are treated alike and both omit the key; because GatewayConfig has
        /// no constructor, a key missing on load leaves the property null.
        /// </summary>
        public bool ShouldSerializeVirtualPoints() { return VirtualPoints != null && VirtualPoints.Count > 0; }
        public bool ShouldSerializeMqtt() { return Mqtt != null && Mqtt.Count > 0; }
    }

    /// <summary>
    /// 序列化时将 decimal 数值写为整数（若其无小数部分）；
    /// 反序列化时仍能正确还原为 decimal。
    /// </summary>
    public class WholeNumberConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(decimal) || objectType == typeof(decimal?);
        }

        /// <summary>
        /// A null token yields null. Any other token value, whether integer, float or numeric
        /// string, goes through Convert.ToDecimal with the invariant culture, so '.' is always the
        /// decimal point: 25 becomes 25m and "2.5" becomes 2.5m.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            return Convert.ToDecimal(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            if (value == null)
            {
                writer.WriteNull();
                return;
            }
            decimal d = (decimal)value;
            // Writes an integer token only when the value has no fractional part and fits in a
            // long. The range test comes before the cast because casting an out-of-range decimal
            // to long throws OverflowException. Example: 25.0m equals Truncate(25.0m), so 25 is
            // written instead of 25.0; 2.5m is not whole and stays 2.5; 1e20m is whole but exceeds
            // long.MaxValue, so it is written as a decimal.
            if (d == decimal.Truncate(d) && d >= long.MinValue && d <= long.MaxValue)
            {
                writer.WriteValue((long)d);
            }
            else
            {
                writer.WriteValue(d);
            }
        }
    }

    // ---------------------------------------------------------------------

    public class ModbusConfig
    {
        [JsonProperty("serial_ports")]
        public List<SerialPortConfig> SerialPorts { get; set; }

        [JsonProperty("tcp")]
        public TcpChannelConfig Tcp { get; set; }

        /// <summary>
        /// A TCP channel with no masters and no slave table is omitted, using the same test that
        /// ShouldSerializeModbus applies.
        /// </summary>
        public bool ShouldSerializeTcp()
        {
            return Tcp != null && Tcp.HasContent();
        }
    }

    /// <summary>串口参数。</summary>
    public class SerialPortConfig
    {
        [JsonProperty("port")] public string Port { get; set; }
        [JsonProperty("baudrate")] public int Baudrate { get; set; }
        [JsonProperty("databits")] public int Databits { get; set; }
        [JsonProperty("stopbits")] public int Stopbits { get; set; }
        [JsonProperty("parity")] public string Parity { get; set; }

        /// <summary>
        /// 通道模式：rtu_master / rtu_slave / ascii_master / ascii_slave。
        /// </summary>
        [JsonProperty("mode")] public string Mode { get; set; }

        [JsonProperty("command_interval_ms")] public int CommandIntervalMs { get; set; }
        [JsonProperty("poll_cycle_ms")] public int PollCycleMs { get; set; }
        [JsonProperty("timeout_ms")] public int TimeoutMs { get; set; }

        /// <summary>写失败重试次数：0 = 不重试（默认），N = 首次失败后再试 N 次。</summary>
        [JsonProperty("write_retry")] public int? WriteRetry { get; set; }

        /// <summary>串口通道中要轮询的外部 Modbus 从站列表。</summary>
        [JsonProperty("masters")] public List<MasterConfig> Masters { get; set; }

        /// <summary>串口通道以从站角色与上位机交互的寄存器表（RTU/ASCII 从站模式）。</summary>
        [JsonProperty("slave")] public SlaveConfig Slave { get; set; }

        /// <summary>
        /// Json.NET applies these defaults before filling in values from the file. A port entry
        /// giving only "port" therefore still gets 9600 baud, 8 data bits, 1 stop bit, parity
        /// "none", a 1000 ms poll cycle and a 1000 ms timeout. Mode starts empty, so IsMasterMode
        /// and IsSlaveMode are both false.
        /// </summary>
        public SerialPortConfig()
        {
            Port = "COM1";
            Baudrate = 9600;
            Databits = 8;
            Stopbits = 1;
            Parity = "none";
            Mode = "";
            CommandIntervalMs = 0;
            PollCycleMs = 1000;
            TimeoutMs = 1000;
            // Created empty here; with Json.NET's default object creation handling, the file's
            // entries are added to this existing list on load.
            Masters = new List<MasterConfig>();
        }

        /// <summary>
        /// Substring tests on Mode: "rtu_master" and "ascii_master" both count as master mode and
        /// the two *_slave values as slave mode, while null or the empty default counts as neither.
        /// </summary>
        [JsonIgnore] public bool IsMasterMode { get { return Mode != null && Mode.IndexOf("master") >= 0; } }
        [JsonIgnore] public bool IsSlaveMode { get { return Mode != null && Mode.IndexOf("slave") >= 0; } }

        [JsonIgnore]
        public string ModeDisplayName
        {
            get
            {
                // Exact, case-sensitive match on the four documented mode values; anything else,
                // including null and the empty default, falls to the default label.
                switch (Mode)
                {
                    case "rtu_master": return "RTU主站";
                    case "rtu_slave": return "RTU从站";
                    case "ascii_master": return "ASCII主站";
                    case "ascii_slave": return "ASCII从站";
                    default: return "未设置";
                }
            }
        }

        /// <summary>
        /// Omits the masters key when the list is empty, so a port used only as a slave saves
        /// without an empty array.
        /// </summary>
        public bool ShouldSerializeMasters() { return Masters != null && Masters.Count > 0; }
    }

    /// <summary>
    /// 一个 Modbus-TCP 通道配置：主站轮询外部从站，从站监听端口供上位机连接。
    /// </summary>
    public class TcpChannelConfig
    {
        /// <summary>主站本地绑定端口（0=随机端口，适合客户端）</summary>
        [JsonProperty("master_local_port")] public int MasterLocalPort { get; set; }

        /// <summary>从站监听端口（供外部上位机连接）</summary>
        [JsonProperty("slave_listen_port")] public int SlaveListenPort { get; set; }
        [JsonProperty("max_connections")] public int MaxConnections { get; set; }
        [JsonProperty("command_interval_ms")] public int CommandIntervalMs { get; set; }
        [JsonProperty("poll_cycle_ms")] public int PollCycleMs { get; set; }
        [JsonProperty("timeout_ms")] public int TimeoutMs { get; set; }

        /// <summary>写失败重试次数。0=不重试（默认），N=首次失败后再试 N 次。</summary>
        [JsonProperty("write_retry")] public int? WriteRetry { get; set; }

        /// <summary>TCP 主站模式：外部 Modbus 从站节点列表（IP:Port 轮询）。</summary>
        [JsonProperty("masters")] public List<MasterConfig> Masters { get; set; }

        /// <summary>TCP 从站模式：以从站角色与上位机交互的寄存器表。</summary>
        [JsonProperty("slave")] public SlaveConfig Slave { get; set; }

        /// <summary>
        /// Differs from the serial defaults with a 500 ms poll cycle, and listens on 502 for up to
        /// 32 connections. Slave is left null, so HasContent stays false until a master is added or
        /// a slave table is assigned.
        /// </summary>
        public TcpChannelConfig()
        {
            MasterLocalPort = 0;       // 0=随机端口，不占用 502
            SlaveListenPort = 502;
            MaxConnections = 32;
            CommandIntervalMs = 0;
            PollCycleMs = 500;
            TimeoutMs = 1000;
            Masters = new List<MasterConfig>();
        }

        public bool ShouldSerializeMasters()
        {
            return Masters != null && Masters.Count > 0;
        }

        /// <summary>
        /// A channel has content when it has at least one master or any slave object, even an empty
        /// one. ModbusConfig and GatewayConfig rely on this to decide whether the tcp block is
        /// saved at all.
        /// </summary>
        public bool HasContent()
        {
            return (Masters != null && Masters.Count > 0) || Slave != null;
        }
    }

    /// <summary>
    /// 外部 Modbus 从站（RTU/ASCII 或 TCP 主站均可轮询的一台 Modbus 设备）。
    /// </summary>
    public class ExternalSlaveConfig
    {
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("slave_id")] public int SlaveId { get; set; }

        /// <summary>32 位数值字节序：DCBA/CDAB/BADC/ABCD。</summary>
        [JsonProperty("register_byte_order")] public string RegisterByteOrder { get; set; }

        [JsonProperty("single_register_write")] public bool? SingleRegisterWrite { get; set; }
        [JsonProperty("address_from_one")] public bool? AddressFromOne { get; set; }
        [JsonProperty("read_max_registers")] public int? ReadMaxRegisters { get; set; }
        [JsonProperty("read_max_bits")] public int? ReadMaxBits { get; set; }
        [JsonProperty("timeout_ms")] public int? TimeoutMs { get; set; }

        [JsonProperty("registers")] public RegisterSetConfig Registers { get; set; }

        /// <summary>
        /// Keeps any keys of a slave entry that match no property, so they are written back
        /// unchanged on save.
        /// </summary>
        [JsonExtensionData] public IDictionary<string, object> Extra { get; set; }


        /// <summary>
        /// Defaults are unit id 1 and byte order DCBA. The register set starts with four empty
        /// sections, so ShouldSerializeRegisters leaves it out until a count or tag is added.
        /// </summary>
        public ExternalSlaveConfig()
        {
            SlaveId = 1;
            RegisterByteOrder = "DCBA";
            Registers = new RegisterSetConfig();
        }

        public bool ShouldSerializeName() { return !String.IsNullOrEmpty(Name); }
        /// <summary>
        /// Written only when explicitly true; false and null both omit the key, so a saved false
        /// reads back as null.
        /// </summary>
        public bool ShouldSerializeAddressFromOne() { return AddressFromOne ?? false; }
        public bool ShouldSerializeTimeoutMs() { return TimeoutMs.HasValue; }
        /// <summary>
        /// Registers are omitted when every one of the four sections is empty by
        /// RegisterSetConfig's test.
        /// </summary>
        public bool ShouldSerializeRegisters() { return Registers != null && Registers.HasAnySection(); }
    }

    /// <summary>
    /// 一个外部 Modbus 主站连接配置（挂在某个串口通道或 TCP 通道下）。
    ///
    /// JSON 格式（扁平结构）：
    /// {
    ///   "name": "MODBUSTCP",
    ///   "slave_ip": "203.0.113.13",
    ///   "slave_port": 502,
    ///   "slave_id": 2,
    ///   "timeout_ms": 3000
    /// }
    ///
    /// 老记录里的扁平字段（slave_id、read_max_registers 等）仅在反序列化时读入，
    /// 序列化时不再输出。
    /// </summary>
    public class MasterConfig
    {
        [JsonProperty("name")] public string Name { get; set; }

        // ----- 当前版本使用的可见字段 -----
        [JsonProperty("slave_ip")] public string SlaveIp { get; set; }
        [JsonProperty("slave_port")] public int? SlavePort { get; set; }
        [JsonProperty("timeout_ms")] public int? TimeoutMs { get; set; }
        [JsonProperty("command_interval_ms")] public int? CommandIntervalMs { get; set; }
        [JsonProperty("poll_cycle_ms")] public int? PollCycleMs { get; set; }

        // ----- 多从站扩展格式 -----
        [JsonProperty("slaves")] public List<ExternalSlaveConfig> Slaves { get; set; }

        // ----- 扁平向后兼容反序列化 -----
        // 这些反序列化专用字段在回读遗留配置时会被填充。
        [JsonProperty("slave_id")] public int? LegacySlaveId { get; set; }
        [JsonProperty("register_byte_order")] public string LegacyRegisterByteOrder { get; set; }
        [JsonProperty("single_register_write")] public bool? LegacySingleRegisterWrite { get; set; }
        [JsonProperty("read_max_registers")] public int? LegacyReadMaxRegisters { get; set; }
        [JsonProperty("read_max_bits")] public int? LegacyReadMaxBits { get; set; }

        [JsonProperty("registers")] public RegisterSetConfig LegacyRegisters { get; set; }

        /// <summary>
        /// SlaveIp starts empty, so a master built in code saves neither slave_ip nor slave_port
        /// until an address is set. The port defaults to 502.
        /// </summary>
        public MasterConfig()
        {
            SlaveIp = "";
            SlavePort = 502;
            Slaves = new List<ExternalSlaveConfig>();
        }


        public bool ShouldSerializeName() { return !String.IsNullOrEmpty(Name); }

        public bool ShouldSerializeSlaveIp() { return !String.IsNullOrEmpty(SlaveIp); }
        /// <summary>
        /// Keyed on SlaveIp rather than SlavePort, so the port is written only alongside a
        /// non-empty IP, whatever value it holds.
        /// </summary>
        public bool ShouldSerializeSlavePort() { return !String.IsNullOrEmpty(SlaveIp); }

        /// <summary>
        /// Null and empty Slaves lists both omit the slaves key.
        /// </summary>
        public bool ShouldSerializeSlaves()
        {
            return Slaves != null && Slaves.Count > 0;
        }

        // 永远不序列化：旧的扁平字段只用于反序列化向后兼容。
        public bool ShouldSerializeLegacySlaveId() { return false; }
        public bool ShouldSerializeLegacyRegisterByteOrder() { return false; }
        public bool ShouldSerializeLegacySingleRegisterWrite() { return false; }
        public bool ShouldSerializeLegacyReadMaxRegisters() { return false; }
        public bool ShouldSerializeLegacyReadMaxBits() { return false; }
        public bool ShouldSerializeLegacyRegisters() { return false; }
    }

    /// <summary>
    /// 工控机作为 Modbus 从站(Slave)对外提供的寄存器表。
    ///
    /// 上位机(SCADA/工控机)通过 RTU/ASCII/TCP 连接本机时，按本表的
    /// coils / discrete inputs / input registers / holding registers 读写数据。
    /// </summary>
    public class SlaveConfig
    {
        /// <summary>从站名称（仅用于显示）。</summary>
        [JsonProperty("name")] public string Name { get; set; }

        /// <summary>本机 Modbus 从站地址(unit id)，1~247。</summary>
        [JsonProperty("slave_address")] public int SlaveAddress { get; set; }

        /// <summary>32 位数值字节序：DCBA/CDAB/BADC/ABCD。</summary>
        [JsonProperty("register_byte_order")] public string RegisterByteOrder { get; set; }

        /// <summary>
        /// 寄存器表：与外部 Modbus 主站的寄存器结构一致。
        ///
        /// 语义反转（相对主站）：
        ///   - coils / holding_registers     → 上位机可写；由用户/脚本在此维护，
        ///                                     外部上位机通过 FC01/03/05/06/15/16 读写。
        ///   - discrete_inputs / input_registers → 上位机只读；外部上位机 FC02/04
        ///                                     读取，点位值由网关采集或脚本写入。
        ///</summary>
        [JsonProperty("registers")] public RegisterSetConfig Registers { get; set; }

        public bool ShouldSerializeName() { return !String.IsNullOrEmpty(Name); }
        public bool ShouldSerializeRegisters() { return Registers != null && Registers.HasAnySection(); }
        /// <summary>
        /// Defaults are unit address 1 and byte order DCBA. Name has no default, so it stays out of
        /// the file until it is set.
        /// </summary>
        public SlaveConfig()
        {
            SlaveAddress = 1;
            RegisterByteOrder = "DCBA";
            Registers = new RegisterSetConfig();
        }
    }

    /// <summary>
    /// 一个从站的寄存器结构：所有 Modbus 对象（线圈/输入/寄存器）的集合。
    /// </summary>
    public class RegisterSetConfig
    {
        [JsonProperty("coils")] public RegisterSectionConfig Coils { get; set; }
        [JsonProperty("discrete_inputs")] public RegisterSectionConfig DiscreteInputs { get; set; }
        [JsonProperty("input_registers")] public RegisterSectionConfig InputRegisters { get; set; }
        [JsonProperty("holding_registers")] public RegisterSectionConfig HoldingRegisters { get; set; }

        /// <summary>
        /// All four sections exist from construction, so Get and the ShouldSerialize checks work on
        /// a new set without the caller creating sections first.
        /// </summary>
        public RegisterSetConfig()
        {
            Coils = new RegisterSectionConfig();
            DiscreteInputs = new RegisterSectionConfig();
            InputRegisters = new RegisterSectionConfig();
            HoldingRegisters = new RegisterSectionConfig();
        }

        /// <summary>
        /// A section counts as present when Count has any value, including 0, or when it has at
        /// least one tag. So {"count": 0} is still written, while a section with a null Count and
        /// no tags is not.
        /// </summary>
        private static bool HasContent(RegisterSectionConfig s)
        {
            return s != null && (s.Count.HasValue || (s.Tags != null && s.Tags.Count > 0));
        }

        public bool ShouldSerializeCoils() { return HasContent(Coils); }
        public bool ShouldSerializeDiscreteInputs() { return HasContent(DiscreteInputs); }
        public bool ShouldSerializeInputRegisters() { return HasContent(InputRegisters); }
        public bool ShouldSerializeHoldingRegisters() { return HasContent(HoldingRegisters); }

        /// <summary>
        /// True when at least one of the four sections would be written; ExternalSlaveConfig and
        /// SlaveConfig use this to drop the whole registers key.
        /// </summary>
        public bool HasAnySection()
        {
            return HasContent(Coils) || HasContent(DiscreteInputs) || HasContent(InputRegisters) || HasContent(HoldingRegisters);
        }

        /// <summary>
        /// 按键名取对应寄存器段。
        /// </summary>
        public RegisterSectionConfig Get(string regType)
        {
            // Matches the JSON key names exactly and case-sensitively. Any other string, including
            // "holding_registers", null or a misspelling, returns HoldingRegisters.
            switch (regType)
            {
                case "coils": return Coils;
                case "discrete_inputs": return DiscreteInputs;
                case "input_registers": return InputRegisters;
                default: return HoldingRegisters;
            }
        }
    }

    public class RegisterSectionConfig
    {
        /// <summary>工控机侧数组大小。</summary>
        [JsonProperty("count")] public int? Count { get; set; }

        [JsonProperty("tags")] public List<TagConfig> Tags { get; set; }

        /// <summary>
        /// Count is left null, so a new section is empty by HasContent's test; Tags starts as an
        /// empty list that loading fills.
        /// </summary>
        public RegisterSectionConfig()
        {
            Tags = new List<TagConfig>();
        }

        public bool ShouldSerializeTags() { return Tags != null && Tags.Count > 0; }
    }

    /// <summary>
    /// 点位标签（寄存器级读写对象）。
    ///
    /// 普通点位：{ "name", "type", "address", "access" ("read"/"write") }
    /// 桥接点位：{ "name", "address", "src" }
    /// </summary>
    public class TagConfig
    {
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("type")] public string Type { get; set; }
        [JsonProperty("address")] public int Address { get; set; }

        /// <summary>可选位号：用于把一个槽位作为字中的某一位。</summary>
        [JsonProperty("bit")] public int? Bit { get; set; }

        /// <summary>access: "read"(工控机只读) / "write"(工控机可写)。</summary>
        [JsonProperty("access")] public string Access { get; set; }

        /// <summary>初始值（仅可写点位）。</summary>
        [JsonProperty("init"), JsonConverter(typeof(WholeNumberConverter))]
        public decimal? Init { get; set; }

        /// <summary>
        /// 桥接点位的源。
        /// </summary>
        [JsonProperty("src")] public string Src { get; set; }

        /// <summary>
        /// Preserves any tag keys that match no property, so extra per-tag settings survive a load
        /// and save.
        /// </summary>
        [JsonExtensionData] public IDictionary<string, object> Extra { get; set; }


        /// <summary>
        /// A tag is a bridge exactly when Src is non-empty, and this single test drives the three
        /// ShouldSerialize methods below.
        /// </summary>
        [JsonIgnore] public bool IsBridge { get { return !String.IsNullOrEmpty(Src); } }

        /// <summary>桥接点位无需写出 type/access/init。</summary>
        public bool ShouldSerializeType() { return !IsBridge; }
        /// <summary>
        /// Access is also dropped when blank, and Init when it has no value. Example: a bridge tag
        /// with Src set, Type "int16" and Init 5 is saved with name, address and src but without
        /// type or init.
        /// </summary>
        public bool ShouldSerializeAccess() { return !IsBridge && !String.IsNullOrEmpty(Access); }
        public bool ShouldSerializeInit() { return !IsBridge && Init.HasValue; }
    }

    // ---------------------------------------------------------------------
    // 虚拟点位（仅在工控机内部运行的计算变量，可供 BACnet/MQTT 引用）
    // ---------------------------------------------------------------------

    public class VirtualPoint
    {
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("type")] public string Type { get; set; }

        /// <summary>
        /// This Init is not nullable, unlike the tag and BACnet init values, so it is always
        /// written; the converter makes the default 0 appear as 0 rather than 0.0.
        /// </summary>
        [JsonProperty("init"), JsonConverter(typeof(WholeNumberConverter))]
        public decimal Init { get; set; }

        [JsonProperty("formula")] public string Formula { get; set; }
        [JsonProperty("writeFormula")] public string WriteFormula { get; set; }

        /// <summary>
        /// Type defaults to float32 and Init to 0. The formulas have no default and stay out of the
        /// file while empty.
        /// </summary>
        public VirtualPoint()
        {
            Type = "float32";
            Init = 0;
        }

        public bool ShouldSerializeFormula() { return !String.IsNullOrEmpty(Formula); }
        public bool ShouldSerializeWriteFormula() { return !String.IsNullOrEmpty(WriteFormula); }
    }

    // ---------------------------------------------------------------------
    // BACnet
    // ---------------------------------------------------------------------

    public class BacnetConfig
    {
        [JsonProperty("device_id")] public int DeviceId { get; set; }

        [JsonProperty("object_limits")]
        public Dictionary<string, int> ObjectLimits { get; set; }

        [JsonProperty("objects")] public List<BacnetObjectConfig> Objects { get; set; }

        /// <summary>
        /// Keeps unknown keys of the bacnet block across a load and save.
        /// </summary>
        [JsonExtensionData] public IDictionary<string, object> Extra { get; set; }

        /// <summary>
        /// Starts with DeviceId 1, the default object limits and an empty object list. Under
        /// Json.NET's default object creation handling, the existing dictionary is reused on load.
        /// Limits named in the file replace these entries, and types the file leaves out keep their
        /// defaults.
        /// </summary>
        public BacnetConfig()
        {
            DeviceId = 1;
            ObjectLimits = DefaultObjectLimits();
            Objects = new List<BacnetObjectConfig>();
        }

        /// <summary>
        /// Builds a new dictionary on each call, so changing one configuration's limits never
        /// alters another's or later defaults. The analog and binary codes get 256 and the
        /// remaining codes 128.
        /// </summary>
        public static Dictionary<string, int> DefaultObjectLimits()
        {
            return new Dictionary<string, int>
            {
                { "AI", 256 }, { "AO", 256 }, { "AV", 256 },
                { "BI", 256 }, { "BO", 256 }, { "BV", 256 },
                { "MSI", 128 }, { "MSO", 128 }, { "MSV", 128 },
                { "IV", 128 }, { "PIV", 128 }, { "LAV", 128 }
            };
        }
    }

    public class BacnetObjectConfig
    {
        [JsonProperty("object")] public string Object { get; set; }
        [JsonProperty("instance")] public int Instance { get; set; }
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("units")] public string Units { get; set; }
        [JsonProperty("description")] public string Description { get; set; }
        [JsonProperty("type")] public string Type { get; set; }

        [JsonProperty("init"), JsonConverter(typeof(WholeNumberConverter))]
        public decimal? Init { get; set; }

        /// <summary>值来源。</summary>
        [JsonProperty("src")] public string Src { get; set; }

        /// <summary>
        /// 值来源类型。
        /// </summary>
        [JsonProperty("src_type")] public string SrcType { get; set; }

        /// <summary>
        /// Defaults are object AI, instance 1 and type float32. Init and the optional strings start
        /// null, so the ShouldSerialize methods below leave them out of a new object.
        /// </summary>
        public BacnetObjectConfig()
        {
            Object = "AI";
            Instance = 1;
            Type = "float32";
        }

        public bool ShouldSerializeUnits() { return !String.IsNullOrEmpty(Units); }
        public bool ShouldSerializeDescription() { return !String.IsNullOrEmpty(Description); }
        public bool ShouldSerializeInit() { return Init.HasValue; }
        public bool ShouldSerializeSrc() { return !String.IsNullOrEmpty(Src); }
        public bool ShouldSerializeSrcType() { return !String.IsNullOrEmpty(SrcType); }
    }

    // ---------------------------------------------------------------------
    // MQTT
    // ---------------------------------------------------------------------

    public class MqttConnector
    {
        [JsonProperty("name")] public string Name { get; set; }
        [JsonProperty("protocol")] public string Protocol { get; set; }
        [JsonProperty("ip")] public string Ip { get; set; }
        [JsonProperty("port")] public int Port { get; set; }
        [JsonProperty("clientId")] public string ClientId { get; set; }
        [JsonProperty("username")] public string Username { get; set; }
        [JsonProperty("password")] public string Password { get; set; }
        [JsonProperty("qos")] public int Qos { get; set; }
        [JsonProperty("keepAliveInterval")] public int KeepAliveInterval { get; set; }
        [JsonProperty("payloadFormat")] public int PayloadFormat { get; set; }
        [JsonProperty("reportJS")] public string ReportJs { get; set; }
        [JsonProperty("writeJS")] public string WriteJs { get; set; }
        [JsonProperty("alias")] public Dictionary<string, string> Alias { get; set; }
        [JsonProperty("will")] public MqttWillConfig Will { get; set; }
        [JsonProperty("ssl")] public MqttSslConfig Ssl { get; set; }

        // 云平台参数（仅在 Protocol 非 "MQTT" 时序列化）
        [JsonProperty("productKey")] public string ProductKey { get; set; }
        [JsonProperty("deviceName")] public string DeviceName { get; set; }
        [JsonProperty("deviceSecret")] public string DeviceSecret { get; set; }
        [JsonProperty("domainName")] public string DomainName { get; set; }
        [JsonProperty("serviceId")] public string ServiceId { get; set; }

        // 报文组
        [JsonProperty("groups")] public List<MqttGroupConfig> Groups { get; set; }

        /// <summary>
        /// A new connector is plain MQTT on port 1883 with QoS 1, keep-alive 60 and payload format
        /// 1. Ip, Username and Password start empty, so they are not written until set.
        /// </summary>
        public MqttConnector()
        {
            Name = "default";
            Protocol = "MQTT";
            Ip = "";
            Port = 1883;
            ClientId = "SN";
            Username = "";
            Password = "";
            Qos = 1;
            KeepAliveInterval = 60;
            PayloadFormat = 1;
            Groups = new List<MqttGroupConfig>();
        }


        // IsPlatform: Protocol 不是基础 MQTT 类型，使用平台参数字段。
        [JsonIgnore] public bool IsPlatform { get { return Protocol != "MQTT"; } }

        /// <summary>
        /// Ip is written only when Protocol is exactly "MQTT", and the four platform fields below
        /// only for any other Protocol. The comparison is case-sensitive, so "mqtt" or null counts
        /// as a platform. Changing Protocol hides the other group's values from the saved file
        /// without clearing them in memory.
        /// </summary>
        public bool ShouldSerializeIp() { return !IsPlatform && !String.IsNullOrEmpty(Ip); }
        public bool ShouldSerializeClientId() { return !String.IsNullOrEmpty(ClientId); }
        public bool ShouldSerializeUsername() { return !String.IsNullOrEmpty(Username); }
        public bool ShouldSerializePassword() { return !String.IsNullOrEmpty(Password); }
        public bool ShouldSerializeReportJs() { return !String.IsNullOrEmpty(ReportJs); }
        public bool ShouldSerializeWriteJs() { return !String.IsNullOrEmpty(WriteJs); }
        public bool ShouldSerializeAlias() { return Alias != null && Alias.Count > 0; }

        public bool ShouldSerializeProductKey() { return IsPlatform && !String.IsNullOrEmpty(ProductKey); }
        public bool ShouldSerializeDeviceName() { return IsPlatform && !String.IsNullOrEmpty(DeviceName); }
        public bool ShouldSerializeDeviceSecret() { return IsPlatform && !String.IsNullOrEmpty(DeviceSecret); }
        public bool ShouldSerializeDomainName() { return IsPlatform && !String.IsNullOrEmpty(DomainName); }
        /// <summary>
        /// Narrower than the other platform fields: ServiceId is written only for one specific
        /// Protocol value and is dropped for every other platform.
        /// </summary>
        public bool ShouldSerializeServiceId() { return Protocol == "Huawei" && !String.IsNullOrEmpty(ServiceId); }

        /// <summary>
        /// The will block is saved when it is enabled or has a non-empty topic, and is omitted
        /// otherwise.
        /// </summary>
        public bool ShouldSerializeWill()
        {
            return Will != null && (Will.Enable == true || (Will.Topic != null && Will.Topic.Length > 0));
        }
    }
}
