namespace IxsaNor.ModbusGateway.Udp
{
    public class DeviceInfo
    {
        /// <summary>
        /// For discovered devices this holds the reply command. cmdProcess sends it as the command
        /// byte.
        /// </summary>
        public int cmd;      // 命令
        public string ip;    // IP 地址
        public string mac;   // MAC（冒号分隔）
        public string model; // 设备型号
        public int version;    // 设备固件版本
        public int modelCode;  // 设备型号代码
    }
}
