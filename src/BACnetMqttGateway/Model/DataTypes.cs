/*
 * Names the supported value types and answers three questions about each type: how many registers
 * or coils it spans, whether it is numeric, and whether a decimal initial value fits it.
 */
using System;
namespace IxsaNor.BACnetMqttGateway.Model
{
    public static class DataTypes
    {
        public const string Bool = "bool";
        public const string Int16 = "int16";
        public const string UInt16 = "uint16";
        public const string Int32 = "int32";
        public const string UInt32 = "uint32";
        public const string Int64 = "int64";
        public const string UInt64 = "uint64";
        public const string Float32 = "float32";
        public const string Float64 = "float64";

        public static readonly string[] All = new[] { Bool, Int16, UInt16, Int32, UInt32, Int64, UInt64, Float32, Float64 };

        /// <summary>占用寄存器/线圈个数。</summary>
        public static int Width(string type)
        {
            // Widths follow from 16-bit registers. For example, float32 has 32 bits, and 32 / 16 =
            // 2.
            switch (type)
            {
                case Bool:
                case Int16:
                case UInt16:
                    return 1;
                case Int32:
                case UInt32:
                case Float32:
                    return 2;
                case Int64:
                case UInt64:
                case Float64:
                    return 4;
                default:
                    // An unknown or null type still gets width 1 here, while IsValid and
                    // InitInRange reject it.
                    return 1;
            }
        }

        public static bool IsValid(string type)
        {
            foreach (var t in All) if (t == type) return true;
            return false;
        }

        public static bool IsNumeric(string type)
        {
            // Null or unknown strings fail IsValid, so this returns false for them as well as for
            // "bool".
            return type != Bool && IsValid(type);
        }

        /// <summary>初始值是否落在当前类型能表达的范围内。</summary>
        public static bool InitInRange(string type, decimal value)
        {
            switch (type)
            {
                // A bool initial value must be exactly 0 or 1. A value like 0.5 is rejected.
                case Bool: return value == 0m || value == 1m;
                case Int16: return value >= -32768m && value <= 32767m;
                case UInt16: return value >= 0m && value <= 65535m;
                // The int bounds convert to decimal for the comparison. Fractional values inside
                // the range, such as 1.5, still pass for all the integer cases.
                case Int32: return value >= int.MinValue && value <= int.MaxValue;
                case UInt32: return value >= 0m && value <= 4294967295m;
                case Int64:
                case UInt64:
                case Float32:
                case Float64:
                    return true;
                // An unrecognised type fails here, so no initial value is ever accepted for it.
                default: return false;
            }
        }
    }
}
