/*
 * Describes a local Modbus slave: its station address, its byte order, flags for swapping read
 * functions, and a RegisterConfig for each of the four data areas with a count, a byte-order flag
 * and typed data mappings. DataMappingConfig is also the element type of
 * MasterRequestConfig.DataMappings.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace IxsaNor.ModbusGateway.Model
{
    /// <summary>
    /// 从机基础配置（串口和TCP从站共用）
    /// </summary>
    public class SlaveBaseConfig
    {
        [JsonProperty("slave_address")]
        public int SlaveAddress { get; set; }

        [JsonProperty("register_byte_order")]
        public string RegisterByteOrder { get; set; }

        /// <summary>
        /// NullValueHandling.Ignore here keeps the constructor defaults when JSON gives null for
        /// these sections.
        /// </summary>
        [JsonProperty("function_swap", NullValueHandling = NullValueHandling.Ignore)]
        public FunctionSwapConfig FunctionSwap { get; set; }

        [JsonProperty("registers", NullValueHandling = NullValueHandling.Ignore)]
        public RegisterSetConfig Registers { get; set; }

        public SlaveBaseConfig()
        {
            SlaveAddress = 1;
            RegisterByteOrder = "None";
            FunctionSwap = new FunctionSwapConfig();
            Registers = new RegisterSetConfig();
        }
    }

    /// <summary>
    /// This class has no constructor, so both flags default to false when they are absent from
    /// JSON.
    /// </summary>
    public class FunctionSwapConfig
    {
        [JsonProperty("fc01_fc02_swap")]
        public bool Fc01Fc02Swap { get; set; }

        [JsonProperty("fc03_fc04_swap")]
        public bool Fc03Fc04Swap { get; set; }
    }

    /// <summary>
    /// 寄存器集合（线圈/离散输入/输入寄存器/保持寄存器）
    /// </summary>
    public class RegisterSetConfig
    {
        [JsonProperty("coils")]
        public RegisterConfig Coils { get; set; }

        [JsonProperty("discrete_inputs")]
        public RegisterConfig DiscreteInputs { get; set; }

        [JsonProperty("input_registers")]
        public RegisterConfig InputRegisters { get; set; }

        [JsonProperty("holding_registers")]
        public RegisterConfig HoldingRegisters { get; set; }

        /// <summary>
        /// All four areas start with a RegisterConfig, so a slave loaded without some of them still
        /// has non-null entries.
        /// </summary>
        public RegisterSetConfig()
        {
            Coils = new RegisterConfig();
            DiscreteInputs = new RegisterConfig();
            InputRegisters = new RegisterConfig();
            HoldingRegisters = new RegisterConfig();
        }
    }

    /// <summary>
    /// 单个功能码对应的寄存器配置（从站和主站共用）
    /// </summary>
    public class RegisterConfig
    {
        [JsonProperty("count")]
        public int Count { get; set; }

        [JsonProperty("byte_order_convert")]
        public bool ByteOrderConvert { get; set; }

        [JsonProperty("data_mappings", NullValueHandling = NullValueHandling.Ignore)]
        public List<DataMappingConfig> DataMappings { get; set; }

        public RegisterConfig()
        {
            // Count defaults to -1 rather than 0, so code reading it must expect a negative value
            // when none was configured.
            Count = -1;
            ByteOrderConvert = false;
            DataMappings = new List<DataMappingConfig>();
        }
    }

    /// <summary>
    /// 数据类型映射（从站和主站共用）
    /// </summary>
    public class DataMappingConfig
    {
        [JsonProperty("address")]
        public int Address { get; set; }

        [JsonProperty("data_type")]
        public string DataType { get; set; }

        public DataMappingConfig()
        {
            Address = 0;
            // A new mapping reads float32 at address 0 until it is edited.
            DataType = "float32";
        }
    }
}
