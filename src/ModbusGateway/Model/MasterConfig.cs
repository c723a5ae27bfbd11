/*
 * Describes the remote Modbus slaves polled by a master port, each with its requests and the
 * internal data area each request maps to. RegisterTypes ties the numeric area codes used in
 * MappingRegisterType to Modbus function codes. FromFunction picks an area for a function,
 * IsValidForFunction checks a chosen area against a function, and DisplayName labels an area for
 * display.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace IxsaNor.ModbusGateway.Model
{
    /// <summary>
    /// 从站设备定义（串口和TCP主站共用）
    /// </summary>
    public class MasterSlaveConfig
    {
        [JsonProperty("slave_id")]
        public int SlaveId { get; set; }

        [JsonProperty("register_byte_order")]
        public string RegisterByteOrder { get; set; }

        [JsonProperty("write_mode")]
        public string WriteMode { get; set; }

        [JsonProperty("slave_ip", NullValueHandling = NullValueHandling.Ignore)]
        public string SlaveIp { get; set; }

        [JsonProperty("slave_port", NullValueHandling = NullValueHandling.Ignore)]
        public int? SlavePort { get; set; }

        [JsonProperty("timeout_ms")]
        public int TimeoutMs { get; set; }

        /// <summary>
        /// These are nullable and left null by the constructor, so they are omitted from JSON
        /// unless set.
        /// </summary>
        [JsonProperty("command_interval_ms", NullValueHandling = NullValueHandling.Ignore)]
        public int? CommandIntervalMs { get; set; }

        [JsonProperty("poll_cycle_ms", NullValueHandling = NullValueHandling.Ignore)]
        public int? PollCycleMs { get; set; }

        [JsonProperty("requests")]
        public List<MasterRequestConfig> Requests { get; set; }

        public MasterSlaveConfig()
        {
            SlaveId = 1;
            RegisterByteOrder = "None";
            WriteMode = "disabled";
            SlaveIp = "";
            // 502 is the standard Modbus TCP port, while SlaveIp stays empty until configured.
            SlavePort = 502;
            TimeoutMs = 1000;
            Requests = new List<MasterRequestConfig>();
        }
    }

    /// <summary>
    /// 点位定义（串口和TCP主站共用）
    /// </summary>
    public class MasterRequestConfig
    {
        [JsonProperty("function")]
        public int Function { get; set; }

        [JsonProperty("address")]
        public int Address { get; set; }

        [JsonProperty("length")]
        public int Length { get; set; }

        [JsonProperty("mapping_register_type")]
        public int MappingRegisterType { get; set; }

        [JsonProperty("mapped_address")]
        public int MappedAddress { get; set; }

        [JsonProperty("data_mappings", NullValueHandling = NullValueHandling.Ignore)]
        public List<DataMappingConfig> DataMappings { get; set; }

        public MasterRequestConfig()
        {
            Function = 3;
            Address = 0;
            Length = 10;
            // 4 is RegisterTypes.HoldingRegisters, the same area that FromFunction(3) returns for
            // the default function.
            MappingRegisterType = 4;
            MappedAddress = 0;
            DataMappings = new List<DataMappingConfig>();
        }
    }


    public static class RegisterTypes
    {
        /// <summary>
        /// The values follow the 0x/1x/3x/4x Modbus reference prefixes, so no area has code 2.
        /// </summary>
        public const int Coils = 0;
        public const int DiscreteInputs = 1;
        public const int InputRegisters = 3;
        public const int HoldingRegisters = 4;

        public static int FromFunction(int function)
        {
            switch (function)
            {
                case 1: case 5: return Coils;
                case 2: return DiscreteInputs;
                case 3: return HoldingRegisters;
                case 4: return InputRegisters;
                case 15: return Coils;
                // Unlisted codes such as 6 or 16 fall back to holding registers, so the result is
                // always one of the four areas.
                default: return HoldingRegisters;
            }
        }

        public static bool IsBitFunction(int function)
        {
            // Functions 1 and 2 read bits and functions 5 and 15 write coils, and every other code
            // counts as a register function.
            return function == 1 || function == 2 || function == 5 || function == 15;
        }

        public static bool IsValidForFunction(int type, int function)
        {
            // This is looser than FromFunction: function 5 with DiscreteInputs passes here,
            // although FromFunction(5) gives Coils.
            if (IsBitFunction(function))
                return type == Coils || type == DiscreteInputs;
            else
                return type == InputRegisters || type == HoldingRegisters;
        }

        public static string DisplayName(int type)
        {
            switch (type)
            {
                case Coils: return "线圈";
                case DiscreteInputs: return "离散输入";
                case InputRegisters: return "输入寄存器";
                case HoldingRegisters: return "保持寄存器";
                // Any other code, including 2, gets the unknown label.
                default: return "未知";
            }
        }
    }
}
