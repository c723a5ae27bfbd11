namespace IxsaNor.PLC_TCP
{
    /// <summary>
    /// PLC 地址区的数据类型代码（PLCAddress.AddrInfo.areaDataType）。
    /// </summary>
    public static class PLC
    {
        public static class PLCStatus
        {
            /// <summary>位区（I/Q/X/Y…），一个单位占一个 Modbus 地址</summary>
            public const int BOOL = 0;
            /// <summary>一个单位占一个寄存器的区（D/R/CN…）；代码 1 的 DB/M/V 区两个单位合一个寄存器</summary>
            public const int BYTE = 2;
        }
    }
}
