/*
 * Defines the four Modbus data tables by their config keys, gives each a display label, and groups
 * the tables by capability. Callers pass one of these key strings, and the predicates compare it
 * by exact value. Any other string gets no capability.
 */
namespace IxsaNor.BACnetMqttGateway.Model
{
    public static class TagTypes
    {
        public const string Coils = "coils";
        public const string DiscreteInputs = "discrete_inputs";
        public const string InputRegisters = "input_registers";
        public const string HoldingRegisters = "holding_registers";

        public static readonly string[] All = new[] { Coils, DiscreteInputs, InputRegisters, HoldingRegisters };

        public static string DisplayName(string regType)
        {
            switch (regType)
            {
                // The labels are Chinese UI text.
                case Coils: return "线圈";
                case DiscreteInputs: return "离散输入";
                case InputRegisters: return "输入寄存器";
                case HoldingRegisters: return "保持寄存器";
                // An unknown key is returned unchanged as its own label.
                default: return regType;
            }
        }

        public static bool AllowAccess(string regType)
        {
            // This is true only for coils and holding registers, the two writable Modbus tables.
            return regType == Coils || regType == HoldingRegisters;
        }

        public static bool AllowBit(string regType)
        {
            // This is true only for the two 16-bit register tables, whose individual bits can be
            // picked out.
            return regType == HoldingRegisters || regType == InputRegisters;
        }

        public static bool BoolOnly(string regType)
        {
            // These are the single-bit tables, so only the bool data type fits them.
            return regType == Coils || regType == DiscreteInputs;
        }
    }
}
