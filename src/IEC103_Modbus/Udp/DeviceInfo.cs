/*
 * Holds one device found by a search. UdpComm.parseData fills cmd, ip as dotted decimal, mac as
 * colon-separated hex pairs, and model, version and modelCode from one reply, and the list of
 * these goes to UdpInterface.update.
 */
namespace IxsaNor.IEC103_Modbus.Udp
{
    public class DeviceInfo
    {
        int _cmd;
        string _ip;//ip
        string _mac;
        public string model;
        public int version;
        public int modelCode;
        public int cmd
        {
            get
            {
                return _cmd;
            }
            set
            {
                _cmd = value;
            }
        }

        public string ip
        {
            get
            {
                return _ip;
            }
            set
            {
                _ip = value;
            }
        }

        public string mac
        {
            get
            {
                return _mac;
            }
            set
            {
                _mac = value;
            }
        }
    }
}
