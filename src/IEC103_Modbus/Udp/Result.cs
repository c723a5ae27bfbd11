/*
 * Carries an outcome to UdpInterface.result: the sub-command type, a status code and optional
 * text.
 */
using System;

namespace IxsaNor.IEC103_Modbus.Udp
{
    public class Result
    {
        public int type;

        public byte cmd;

        public int code;
        public Object o;

        public bool showMessage;
    }
}
