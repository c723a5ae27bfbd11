/*
 * Holds the settings for passthrough mode, where Type chooses between fixed serial-to-TCP pairs
 * and a shared set of serial ports with a multi-port listener and external slaves. The constructor
 * fills all three collections. The ShouldSerialize methods write out only the collections that
 * belong to the current Type.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace IxsaNor.ModbusGateway.Model
{
    /// <summary>
    /// 透传模式配置
    /// type = "port_passthrough"        固定配对，每串口一 socket
    /// type = "multi_port_passthrough"   动态站号路由，master Pool → slave Pool
    /// </summary>
    public class PassthroughConfig
    {
        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("pairs", NullValueHandling = NullValueHandling.Ignore)]
        public List<PairConfig> Pairs { get; set; }

        [JsonProperty("serials", NullValueHandling = NullValueHandling.Ignore)]
        public List<SerialConfig> Serials { get; set; }

        [JsonProperty("multi_port", NullValueHandling = NullValueHandling.Ignore)]
        public MultiPortConfig MultiPort { get; set; }

        public PassthroughConfig()
        {
            // This is the same literal as GatewayConfig.TypePortPassthrough, and the
            // ShouldSerialize checks below also use literals, so all these strings must stay in
            // step.
            Type = "port_passthrough";
            Pairs = new List<PairConfig>();
            Serials = new List<SerialConfig>();
            MultiPort = new MultiPortConfig();
        }

        /// <summary>
        /// These are exact, case-sensitive matches, so a Type of any other value, including empty,
        /// writes none of the three, while GatewayConfig.PassthroughType still reports
        /// port_passthrough for an empty Type.
        /// </summary>
        public bool ShouldSerializePairs() { return Type == "port_passthrough"; }
        public bool ShouldSerializeSerials() { return Type == "multi_port_passthrough"; }
        public bool ShouldSerializeMultiPort() { return Type == "multi_port_passthrough"; }
    }

    /// <summary>
    /// 一个 port_passthrough 配对：串口 ↔ TCP Server
    /// </summary>
    public class PairConfig
    {
        [JsonProperty("serial")]
        public SerialConfig Serial { get; set; }

        [JsonProperty("tcp")]
        public PassthroughTcpConfig Tcp { get; set; }

        /// <summary>
        /// Both sides start non-null with their own defaults.
        /// </summary>
        public PairConfig()
        {
            Serial = new SerialConfig();
            Tcp = new PassthroughTcpConfig();
        }
    }

    /// <summary>
    /// 透传模式下的 TCP 配置
    /// </summary>
    public class PassthroughTcpConfig
    {
        [JsonProperty("ip")]
        public string Ip { get; set; }

        [JsonProperty("port")]
        public int Port { get; set; }

        /// <summary>
        /// Port and ListenPort both default to 502 and are kept as separate values, with Ip empty
        /// until configured.
        /// </summary>
        [JsonProperty("listen_port")]
        public int ListenPort { get; set; }

        [JsonProperty("max_connections")]
        public int MaxConnections { get; set; }

        public PassthroughTcpConfig()
        {
            Ip = "";
            Port = 502;
            ListenPort = 502;
            // 32 is the default cap, the same value that MultiPortConfig and TcpConfig use.
            MaxConnections = 32;
        }
    }

    /// <summary>
    /// multi_port_passthrough 配置
    /// </summary>
    public class MultiPortConfig
    {
        [JsonProperty("listen_port")]
        public int ListenPort { get; set; }

        [JsonProperty("max_connections")]
        public int MaxConnections { get; set; }

        [JsonProperty("external_slaves", NullValueHandling = NullValueHandling.Ignore)]
        public List<ExternalSlaveConfig> ExternalSlaves { get; set; }

        public MultiPortConfig()
        {
            ListenPort = 502;
            MaxConnections = 32;
            ExternalSlaves = new List<ExternalSlaveConfig>();
        }
    }

    /// <summary>
    /// multi_port_passthrough 下的外部从机列表
    /// </summary>
    public class ExternalSlaveConfig
    {
        [JsonProperty("ip")]
        public string Ip { get; set; }

        [JsonProperty("port")]
        public int Port { get; set; }

        /// <summary>
        /// These are the station numbers listed for this Ip and Port, and nothing here checks them
        /// for duplicates or for overlap with other entries.
        /// </summary>
        [JsonProperty("slave_ids")]
        public List<int> SlaveIds { get; set; }

        public ExternalSlaveConfig()
        {
            Ip = "";
            Port = 502;
            SlaveIds = new List<int>();
        }
    }
}
