/*
 * Byte-sized command and sub-command codes, plus a callback contract that receives an ArrayList
 * update, a Result, and percent progress tagged by a string.
 */
using System.Collections;
using System.Windows.Forms;

namespace IxsaNor.BACnetMqttGateway.Udp
{
    public enum COMMAND_ : byte
    {
        _SEARCH = 0x01,
        _SET_CFG,
        REBOOT_DEVICE,
        RESTORE_DEFCONFIG,
        _GET_CFG,
        /// <summary>
        /// Set explicitly to 7, so no command takes the value 6.
        /// </summary>
        FW_UPDATE = 0x07
    }

    public enum SUB_COMMAND : byte
    {
        SETIP = 0x01,
        SETDATACONFIG,
        GETDATACONFIG,
        GETIP,
        SETTINGS,
        /// <summary>
        /// Shares 5 with SETTINGS, so a byte of 5 maps to both names and GET_SETTINGS becomes 6.
        /// </summary>
        WIFISCAN = SETTINGS,
        GET_SETTINGS
    }

    public interface UdpInterface
    {
        void update(ArrayList list);
        void result(Result r);
        void progress(string tag,int percent);
    }
}
