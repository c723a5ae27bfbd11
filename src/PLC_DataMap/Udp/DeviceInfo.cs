/*
 * Holds one device found by a search: UdpComm.parseData fills the command code, dotted IPv4
 * address, colon-separated MAC, model name, version byte and model code from a single search
 * reply.
 */
namespace IxsaNor.PLC_DataMap.Udp
{
    /// <summary>
    /// 设备信息类
    /// </summary>
    public class DeviceInfo
    {
        private int _cmd;
        public int cmd
        {
            get { return _cmd; }
            set { _cmd= value; }
        }

        private string _ip;
        public string ip
        {
            get { return _ip; }
            set { _ip = value; }
        }

        private string _mac;
        public string mac
        {
            get { return _mac;}
            set { _mac = value;}
        }

        public string model;
        public int version;
        public int modelCode;
    }
}
