/*
 * Holds one serial port's settings, shared by the master and slave roles: line parameters, timing,
 * and either a list of polled slaves in Masters or the local slave definition in Slave. The role
 * comes from the free-form Mode string through IsMasterMode, IsSlaveMode and ModeDisplayName.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace IxsaNor.ModbusGateway.Model
{
    /// <summary>
    /// 串口配置（主/从站通用）
    /// </summary>
    public class SerialConfig
    {
        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [JsonProperty("port")]
        public string Port { get; set; }

        [JsonProperty("baudrate")]
        public int Baudrate { get; set; }

        [JsonProperty("databits")]
        public int Databits { get; set; }

        [JsonProperty("stopbits")]
        public int Stopbits { get; set; }

        [JsonProperty("parity")]
        public string Parity { get; set; }

        [JsonProperty("mode", NullValueHandling = NullValueHandling.Ignore)]
        public string Mode { get; set; }

        [JsonProperty("command_interval_ms")]
        public int CommandIntervalMs { get; set; }

        [JsonProperty("poll_cycle_ms")]
        public int PollCycleMs { get; set; }

        [JsonProperty("timeout_ms")]
        public int TimeoutMs { get; set; }

        [JsonProperty("masters", NullValueHandling = NullValueHandling.Ignore)]
        public List<MasterSlaveConfig> Masters { get; set; }

        [JsonProperty("slave", NullValueHandling = NullValueHandling.Ignore)]
        public SlaveBaseConfig Slave { get; set; }

        /// <summary>
        /// 有效站号列表：非空时按此列表处理，为空时用 slave_address。
        /// 支持多站号：如 [1,2,3] 共享同一套寄存器。
        /// </summary>
        [JsonProperty("slave_addresses", NullValueHandling = NullValueHandling.Ignore)]
        public List<int> SlaveAddresses { get; set; }

        public SerialConfig()
        {
            // Name and Mode start as empty strings, so despite NullValueHandling.Ignore they are
            // still written unless set to null.
            Name = "";
            Mode = "";
            Port = "COM1";
            Baudrate = 115200;
            Databits = 8;
            Stopbits = 1;
            // Parity defaults to lowercase "none", unlike the "None" used for byte orders.
            Parity = "none";
            CommandIntervalMs = 0;
            // By default the poll cycle and timeout are both 1000 ms, with no gap between
            // commands.
            PollCycleMs = 1000;
            TimeoutMs = 1000;
            Masters = new List<MasterSlaveConfig>();
            Slave = new SlaveBaseConfig();
            SlaveAddresses = new List<int>();
        }

        [JsonIgnore]
        public bool IsMasterMode
        {
            // This is a case-sensitive substring test: "rtu_master" and "ascii_master" match, the
            // default empty Mode matches neither, and a string holding both words would make both
            // properties true.
            get { return Mode != null && Mode.IndexOf("master") >= 0; }
        }

        [JsonIgnore]
        public bool IsSlaveMode
        {
            get { return Mode != null && Mode.IndexOf("slave") >= 0; }
        }

        [JsonIgnore]
        public string ModeDisplayName
        {
            get
            {
                // Only exact matches get a label, so a Mode such as "tcp_master" passes
                // IsMasterMode yet shows the unset label.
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
    }
}
