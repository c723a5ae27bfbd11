/*
 * Holds the TCP settings used by MappingConfig, covering both the master side (local port and
 * polled slaves) and the slave side (listen port, connection cap and local slave).
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace IxsaNor.ModbusGateway.Model
{
    /// <summary>
    /// TCP配置（主/从站共用，字段按角色区分使用）
    /// </summary>
    public class TcpConfig
    {
        [JsonProperty("master_local_port")]
        public int MasterLocalPort { get; set; }

        [JsonProperty("slave_listen_port")]
        public int SlaveListenPort { get; set; }

        [JsonProperty("max_connections")]
        public int MaxConnections { get; set; }

        [JsonProperty("command_interval_ms")]
        public int CommandIntervalMs { get; set; }

        [JsonProperty("poll_cycle_ms")]
        public int PollCycleMs { get; set; }

        [JsonProperty("masters", NullValueHandling = NullValueHandling.Ignore)]
        public List<MasterSlaveConfig> Masters { get; set; }

        [JsonProperty("slave", NullValueHandling = NullValueHandling.Ignore)]
        public SlaveBaseConfig Slave { get; set; }

        public TcpConfig()
        {
            // The master local port defaults to 0, unlike the 502 slave listen port.
            MasterLocalPort = 0;
            SlaveListenPort = 502;
            MaxConnections = 32;
            CommandIntervalMs = 0;
            // The 500 ms poll cycle is half the SerialConfig default.
            PollCycleMs = 500;
            Masters = new List<MasterSlaveConfig>();
            Slave = new SlaveBaseConfig();
        }

        /// <summary>
        /// Returning false keeps both timings out of saved JSON, but Newtonsoft still reads them if
        /// present, and otherwise they load as these constructor defaults.
        /// </summary>
        public bool ShouldSerializeCommandIntervalMs() { return false; }
        public bool ShouldSerializePollCycleMs() { return false; }
    }
}
