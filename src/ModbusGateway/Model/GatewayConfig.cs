/*
 * Root gateway configuration read and written with Newtonsoft.Json, where the Mode string chooses
 * between a register-mapping setup and a serial/TCP passthrough setup. The constructor builds both
 * sections with defaults, so a new object never has a null Mapping or Passthrough unless JSON sets
 * one. On save, the ShouldSerialize methods write only the section that IsMapping selects.
 * DataMapConfig carries the sizes of the four internal data areas.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace IxsaNor.ModbusGateway.Model
{
    /// <summary>
    /// 网关全局配置（双模式：映射 / 透传）
    /// </summary>
    public class GatewayConfig
    {
        /// <summary>
        /// Only ModePassthrough is tested anywhere in this class, and every other Mode value is
        /// treated as mapping.
        /// </summary>
        public const string ModeMapping = "mapping";
        public const string ModePassthrough = "passthrough";

        /// <summary>
        /// These are the valid values of PassthroughConfig.Type, and the first is also the fallback
        /// of PassthroughType.
        /// </summary>
        public const string TypePortPassthrough = "port_passthrough";
        public const string TypeMultiPortPassthrough = "multi_port_passthrough";

        [JsonProperty("mode")]
        public string Mode { get; set; }

        [JsonProperty("mapping", NullValueHandling = NullValueHandling.Ignore)]
        public MappingConfig Mapping { get; set; }

        [JsonProperty("passthrough", NullValueHandling = NullValueHandling.Ignore)]
        public PassthroughConfig Passthrough { get; set; }

        public GatewayConfig()
        {
            Mode = ModeMapping;
            Mapping = new MappingConfig();
            Passthrough = new PassthroughConfig();
        }

        [JsonIgnore]
        public bool IsMapping { get { return Mode != ModePassthrough; } }

        [JsonIgnore]
        public string PassthroughType
        {
            get
            {
                if (Passthrough != null && !string.IsNullOrEmpty(Passthrough.Type))
                    return Passthrough.Type;
                // This is reached when Passthrough is null or its Type is null or empty, so
                // callers always get a non-empty type.
                return TypePortPassthrough;
            }
        }

        /// <summary>
        /// Newtonsoft calls these by name, so in passthrough mode the mapping section is not saved
        /// and reloading that file leaves Mapping at its constructor defaults.
        /// </summary>
        public bool ShouldSerializeMapping() { return IsMapping; }
        public bool ShouldSerializePassthrough() { return !IsMapping; }
    }

    /// <summary>
    /// 映射模式配置
    /// </summary>
    public class MappingConfig
    {
        [JsonProperty("byte_order")]
        public string ByteOrder { get; set; }

        [JsonProperty("data_map")]
        public DataMapConfig DataMap { get; set; } 

        [JsonProperty("serial_ports")]
        public List<SerialConfig> SerialPorts { get; set; }

        [JsonProperty("tcp")]
        public TcpConfig Tcp { get; set; }

        public MappingConfig()
        {
            ByteOrder = "None";
            DataMap = new DataMapConfig();
            SerialPorts = new List<SerialConfig>();
            Tcp = new TcpConfig();
        }
    }

    /// <summary>
    /// 内部寄存器容量配置
    /// 每项默认 16384 (0x4000)
    /// </summary>
    public class DataMapConfig
    {
        [JsonProperty("coils_count")]
        public int CoilsCount { get; set; }

        [JsonProperty("discrete_inputs_count")]
        public int DiscreteInputsCount { get; set; }

        [JsonProperty("input_registers_count")]
        public int InputRegistersCount { get; set; }

        [JsonProperty("holding_registers_count")]
        public int HoldingRegistersCount { get; set; }

        public DataMapConfig()
        {
            CoilsCount = 16384;
            DiscreteInputsCount = 16384;
            InputRegistersCount = 16384;
            HoldingRegistersCount = 16384;
        }
    }
}
