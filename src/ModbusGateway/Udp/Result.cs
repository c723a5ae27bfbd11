/*
 * Carries one operation's outcome to the interface: type selects the handler, code 200 means
 * success.
 */
namespace IxsaNor.ModbusGateway.Udp
{
    public class Result
    {
        public int type;    // 结果类型（界面按此分流）
        public byte cmd;    // 命令字节
        public int code;    // 应答码（200=成功）
        public object o;    // 结果内容（消息或应答数据）
        public bool showMessage = true;  // 是否提示消息
    }
}
