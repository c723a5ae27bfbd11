/*
 * Implements a UDP request/reply protocol for finding devices on the local network and reading or
 * writing their configuration, network settings, WiFi scan list and firmware. Every public
 * operation takes the shared mutex and opens its own broadcast-enabled socket bound to the chosen
 * local address. It frames a request with buildPacket, sends it to the device address and filters
 * replies by command byte, six MAC bytes at offsets 1–6 and a sub-command byte at offset 7.
 * Outcomes go back through the UdpInterface passed to the constructor, as a device list (update),
 * a Result (result) or firmware progress (progress). The socket is closed and the mutex released
 * in each operation's finally block.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using IxsaNor.BACnetMqttGateway.Library;

namespace IxsaNor.BACnetMqttGateway.Udp
{
    // 设备UDP通讯
    // 使用 .NET Framework 4.0 提供的 System.Net.Sockets 实现
    public class UdpComm
    {
        /// <summary>
        /// Written into byte 11 of every outgoing packet by buildPacket.
        /// </summary>
        private static byte deviceType = 34;
        /// <summary>
        /// Destination UDP port for every request; the local port is picked by the system in
        /// createSocket.
        /// </summary>
        private const int SEND_PORT = 10006;
        /// <summary>
        /// Fixed prefix copied to the start of every outgoing packet.
        /// </summary>
        private static readonly byte[] MAGIC = System.Text.Encoding.ASCII.GetBytes("tj-quavedor999");

        // UDP结果分类
        public const int ResultTypeGetIp = 104;
        /// <summary>
        /// Result.type values for the network-setting and WiFi operations; config read and write,
        /// and firmware, use the literals 1 and 2 instead.
        /// </summary>
        public const int ResultTypeSetIp = 101;
        public const int ResultTypeWifiScan = 105;

        /// <summary>
        /// Receives every outcome: the device list from search, Result objects from the other
        /// operations, and firmware progress.
        /// </summary>
        private UdpInterface _udpInterface;
        /// <summary>
        /// Empty means bind to any local address; read only when a socket is created, so a change
        /// applies from the next operation on.
        /// </summary>
        private string _locolIp = "";
        /// <summary>
        /// Serializes all public operations, so only one exchange runs at a time and the shared
        /// receive buffer is never used by two threads at once.
        /// </summary>
        private System.Threading.Mutex _mutex = new System.Threading.Mutex();

        // 接收缓冲
        private byte[] _recvBuf = new byte[2048];
        /// <summary>
        /// Overwritten with the sender of each datagram that receive takes in.
        /// </summary>
        private EndPoint _remoteEp = new IPEndPoint(IPAddress.Any, 0);

        /// <summary>
        /// The interface must be non-null before any operation reports back, because every path,
        /// including the exception paths, calls into it.
        /// </summary>
        public UdpComm(UdpInterface iface)
        {
            _udpInterface = iface;
        }

        public void setLocalIp(string ip)
        {
            _locolIp = ip;
        }

        public void open()
        {
        }

        public void close()
        {
        }

        // 本机绑定地址（未设置或无效时为任意地址）
        private IPAddress localAddress()
        {
            // Both an empty value and an unparsable string fall back to IPAddress.Any, so a bad
            // setting never stops a socket from being created.
            if (string.IsNullOrEmpty(_locolIp))
                return IPAddress.Any;
            IPAddress ip;
            try { ip = IPAddress.Parse(_locolIp); } catch { ip = IPAddress.Any; }
            return ip;
        }

        private Socket createSocket()
        {
            // 绑定本机地址 + 端口0（随机系统分配），避免固定端口冲突
            Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            // ReuseAddress is set before Bind, because the option only affects binding done after
            // it.
            s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            s.Bind(new IPEndPoint(localAddress(), 0));
            // Needed so SendTo can reach the broadcast address that send uses by default.
            s.EnableBroadcast = true;
            return s;
        }

        // 构造数据包：MAGIC(11) + 设备类型(1) + 长度(2,大端,自命令起的字节数) + 命令(1) [+ MAC(6)] + 负载
        // 无MAC时基础长度15，带MAC时基础长度21
        private byte[] buildPacket(byte cmd, byte[] mac, byte[] payload)
        {
            // With a MAC the fixed part ends after byte 20; without one it ends after byte 14, and
            // the payload begins right after.
            int baseLen = (mac != null) ? 21 : 15; // MAGIC(11)+DevType(1)+LEN(2)+CMD(1)[+MAC(6)]
            int payloadLen = (payload != null) ? payload.Length : 0;
            byte[] data = new byte[baseLen + payloadLen];

            MAGIC.CopyTo(data, 0);              // MAGIC(1-11)
            data[11] = deviceType;              // DevType(12)
            if (mac != null)
                Array.Copy(mac, 0, data, 15, 6); // MAC(16-21)
            data[14] = cmd;                      // CMD
            if (payloadLen > 0)
                Array.Copy(payload, 0, data, baseLen, payloadLen); // DATA

            // The length counts from the command byte to the end. For example, with a MAC and a
            // one-byte payload the packet is 22 bytes, so the field is 8 (0x00, 0x08). Without a
            // MAC or payload it is 1.
            int lenField = data.Length - 14;    // 自命令起的字节数
            data[12] = (byte)((lenField >> 8) & 0xFF);
            data[13] = (byte)(lenField & 0xFF);
            return data;
        }

        // MAC字符串（XX:XX:XX:XX:XX:XX）转6字节
        private byte[] macStringToBytes(string mac)
        {
            // A missing MAC becomes six zero bytes rather than an error, so the request is still
            // built.
            if (string.IsNullOrEmpty(mac))
                return new byte[6];
            string[] parts = mac.Split(':');
            byte[] b = new byte[6];
            // Fewer than six parts leave the trailing bytes zero; parts beyond the sixth are
            // ignored.
            for (int i = 0; i < 6 && i < parts.Length; i++)
                b[i] = (byte)MyTool.HexStringToUint(parts[i]);
            return b;
        }

        private void send(Socket socket, byte[] buf, int len)
        {
            // Every request, including those aimed at one device by MAC, goes to the device address
            // (broadcast unless DEVICE_ADDRESS names one). Replies are told apart only by command,
            // MAC and sub-command.
            IPEndPoint target = new IPEndPoint(MyTool.DeviceAddress(IPAddress.Broadcast), SEND_PORT);
            socket.SendTo(buf, len, SocketFlags.None, target);
        }

        // 接收一个UDP包，timeoutMs内无数据返回 null
        private byte[] receive(Socket socket, int timeoutMs)
        {
            // The timeout is set on every call because the same socket is reused with different
            // waits, such as 500 ms per chunk and 2000 ms for the MD5 reply.
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, timeoutMs);
            try
            {
                // A timeout surfaces as a SocketException and is turned into null below, as is any
                // other socket error.
                int n = socket.ReceiveFrom(_recvBuf, ref _remoteEp);
                if (n <= 0) return null;
                // The datagram is copied out because the next call overwrites _recvBuf.
                byte[] result = new byte[n];
                Array.Copy(_recvBuf, result, n);
                return result;
            }
            catch (SocketException)
            {
                return null;
            }
        }

        // 判断收到的包MAC是否与指定MAC匹配
        private bool macMatch(byte[] reply, byte[] mac)
        {
            // Needs at least seven bytes, so that offsets 1–6 hold the MAC after the command byte
            // at offset 0.
            if (reply == null || reply.Length < 7 || mac == null)
                return false;
            for (int i = 0; i < 6; i++)
            {
                if (reply[1 + i] != mac[i])
                    return false;
            }
            return true;
        }

        // 在超时窗口内持续接收直到收到"命令字=cmd且MAC匹配且子命令=sub"的包
        private byte[] receiveMatch(Socket socket, byte cmd, byte[] mac, byte sub, int totalMs)
        {
            // One deadline covers the whole wait. Non-matching packets use up time but never
            // extend it, so the call returns within about totalMs.
            DateTime deadline = DateTime.Now.AddMilliseconds(totalMs);
            while (true)
            {
                // The remaining time is passed as the timeout of each receive, and less than 1 ms
                // counts as expired.
                int remain = (int)(deadline - DateTime.Now).TotalMilliseconds;
                if (remain < 1) return null;
                byte[] buf = receive(socket, remain);
                if (buf == null) return null;
                // At least eight bytes are required so that the sub-command at offset 7 can be
                // read.
                if (buf.Length < 8) continue;
                if (buf[0] != cmd) continue;
                if (!macMatch(buf, mac)) continue;
                if (buf[7] != sub) continue;
                return buf;
            }
        }

        // 小端序读写辅助
        private static int readInt32LE(byte[] b, int offset)
        { return (b[offset] & 0xFF) | ((b[offset + 1] & 0xFF) << 8) | ((b[offset + 2] & 0xFF) << 16) | ((b[offset + 3] & 0xFF) << 24); }
        private static int readUInt16LE(byte[] b, int offset)
        { return (b[offset] & 0xFF) | ((b[offset + 1] & 0xFF) << 8); }
        private void writeInt32LE(byte[] b, int offset, int value)
        { b[offset] = (byte)(value & 0xFF); b[offset + 1] = (byte)((value >> 8) & 0xFF); b[offset + 2] = (byte)((value >> 16) & 0xFF); b[offset + 3] = (byte)((value >> 24) & 0xFF); }
        private void writeUInt16LE(byte[] b, int offset, int value)
        { b[offset] = (byte)(value & 0xFF); b[offset + 1] = (byte)((value >> 8) & 0xFF); }

        // 搜索设备（广播0x01，收集响应后回调通知UI）
        public void search()
        {
            // Blocks until any other operation on this instance has finished.
            _mutex.WaitOne();
            Socket socket = null;
            try
            {
                socket = createSocket();
                byte[] sendBuf = buildPacket(0x01, null, null);
                send(socket, sendBuf, sendBuf.Length);

                ArrayList devArr = new ArrayList();
                HashSet<string> seenMac = new HashSet<string>();
                EndPoint remoteEp = new IPEndPoint(IPAddress.Any, 0);
                // Each receive waits up to 1 s, so collecting ends once 1 s passes with no packet,
                // or on any socket error.
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 1000);
                byte[] buffer = new byte[1024];
                int rx = 0, skipShort = 0, skipCmd = 0, skipDup = 0;
                while (true)
                {
                    int length;
                    try
                    {
                        length = socket.ReceiveFrom(buffer, ref remoteEp);
                    }
                    catch (SocketException)
                    {
                        break;
                    }
                    // rx and the skip counters exist only for the summary line printed when
                    // collecting ends.
                    rx++;
                    // 响应最小长度：命令(1) + MAC(6) + IP(4) + 型号(20) + 版本(1) + 型号码(1) = 33
                    if (length < 33)
                    {
                        skipShort++;
                        continue;
                    }
                    if (buffer[0] != 0x01) // 搜索响应命令字
                    {
                        skipCmd++;
                        continue;
                    }

                    // Reply layout: command at 0, MAC at 1–6, IP at 7–10, a 20-byte zero-padded
                    // model name at 11–30, version at 31, model code at 32.
                    DeviceInfo device = new DeviceInfo();
                    device.cmd = buffer[0];
                    byte[] macByte = new byte[6];
                    Array.Copy(buffer, 1, macByte, 0, 6);
                    device.mac = MyTool.transMacToString(macByte, 0);
                    byte[] ipByte = new byte[4];
                    Array.Copy(buffer, 7, ipByte, 0, 4);
                    device.ip = MyTool.transIpToString(ipByte, 0);
                    byte[] modelByte = new byte[20];
                    Array.Copy(buffer, 11, modelByte, 0, 20);
                    device.model = System.Text.Encoding.UTF8.GetString(modelByte).TrimEnd('\0');
                    device.version = buffer[31];
                    device.modelCode = buffer[32];

                    // 同MAC只保留第一个响应（多监听地址重复响应）
                    if (!seenMac.Add(device.mac))
                    {
                        skipDup++;
                        continue;
                    }
                    // Devices stay in the order their first reply arrived.
                    devArr.Add(device);
                }
                Console.WriteLine("[搜索] 结束: 收包=" + rx + " 识别=" + devArr.Count + " 过滤(短包=" + skipShort + " 他命令=" + skipCmd + " 重复=" + skipDup + ")");
                // Called even when no device replied, with an empty list. It is not called if an
                // exception escapes the search.
                _udpInterface.update(devArr);
            }
            catch (Exception e)
            {
                Console.WriteLine("[搜索] 异常: " + e.Message);
            }
            finally
            {
                if (socket != null) { try { socket.Close(); } catch { } }
                _mutex.ReleaseMutex();
            }
        }

        // 读取设备配置（cmd=0x05 子命令 0x03；设备持续推送数据包并以MD5包结束）
        public void getDevConfig(DeviceInfo d)
        {
            // Only one operation may hold the socket path at a time; the mutex is released in
            // finally, including on failure.
            _mutex.WaitOne();
            Socket socket = null;
            try
            {
                byte[] mac = macStringToBytes(d.mac);
                socket = createSocket();
                // Upper limit on the configuration size; a data packet that declares a larger
                // total, or writes beyond this limit, is rejected.
                const int BUFFER_MAX = 1024 * 1024;

                // 发送请求：负载 = 读配置子命令(0x03)
                byte[] payload = new byte[] { 0x03 };
                byte[] request = buildPacket(0x05, mac, payload);

                // Chunks are placed at their declared offsets, so they may arrive in any order;
                // bytes that never arrive stay zero and make the MD5 check fail.
                byte[] buffer = new byte[BUFFER_MAX];
                // Both are set from the total in the latest accepted data packet. expectTotal sets
                // how many bytes are hashed and returned, and received is used only in messages.
                int expectTotal = 0;     // 预期总长度
                int received = 0;        // 设备声明的总长度
                // The highest end offset seen so far; it shows progress but not completeness,
                // because gaps below it are not tracked.
                int maxEnd = 0;          // 已写入的最大偏移
                bool done = false;
                bool haveMd5 = false;
                // Reset to 0 by every packet that passes the command, MAC and sub-command checks,
                // so resends only follow a silence of at least three waits in a row.
                int idle = 0;            // 连续空闲次数（每次约500ms）
                int rx = 0, skipLen = 0, skipCmd = 0, skipMac = 0, skipSub = 0, skipData = 0;

                // 首包发送；每次等待约500ms，40次仍未收齐则判失败退出
                send(socket, request, request.Length);
                int attempt = 0;
                // At most 40 receive waits of about 500 ms that bring no new data. Data packets
                // that extend the received data do not count toward the 40.
                while (attempt < 40 && !done)
                {
                    attempt++;
                    byte[] buf = receive(socket, 500);
                    if (buf == null)
                    {
                        // Every third empty wait in a row (about 1.5 s, then 3 s, …) resends the
                        // request to prompt the device to start again.
                        idle++;
                        if (idle % 3 == 0) // 每1.5秒内无应答 -> 重发请求触发重传
                        {
                            Console.WriteLine("[读配置] 连续无应答 " + (idle * 500) + "ms，重发请求");
                            send(socket, request, request.Length);
                        }
                        continue;
                    }
                    rx++;
                    // Nine bytes are needed to read the packet type at offset 8.
                    if (buf.Length < 9) { skipLen++; continue; }
                    if (buf[0] != 0x05) { skipCmd++; continue; }
                    if (!macMatch(buf, mac)) { skipMac++; continue; }
                    if (buf[7] != 0x03) { skipSub++; continue; } // 只接收读配置响应
                    // Any packet that passes these filters counts as activity, even if it is later
                    // rejected as data.
                    idle = 0;
                    byte subType = buf[8];
                    if (subType == 0x01)
                    {
                        // 数据包：总长度(4)+偏移(4)+本包长度(2)+数据(n)
                        int total = readInt32LE(buf, 9);
                        // Data packet fields, little-endian: total at 9–12, offset at 13–16, chunk
                        // length at 17–18, chunk bytes from 19.
                        int offset = readInt32LE(buf, 13);
                        int chunkLen = readUInt16LE(buf, 17);
                        // Rejects a total that is zero, negative or larger than the 1 MiB buffer.
                        if (total <= 0 || total > buffer.Length) { skipData++; continue; }
                        if (offset < 0 || chunkLen < 0 || offset + chunkLen > buffer.Length) { skipData++; continue; }
                        // For example, a 400-byte chunk needs a datagram of at least 419 bytes.
                        if (buf.Length < 19 + chunkLen) { skipData++; continue; }
                        Array.Copy(buf, 19, buffer, offset, chunkLen);
                        // Because of the attempt decrement below, the loop only ends when the
                        // device stops sending new data, sends a matching MD5, or 40 waits bring
                        // nothing new.
                        expectTotal = total;
                        received = total;
                        // maxEnd is used for reporting progress and for keeping the attempt budget.
                        if (offset + chunkLen > maxEnd) { maxEnd = offset + chunkLen; attempt--; }
                    }
                    else if (subType == 0x02)
                    {
                        // 结尾包：MD5长度(2)+设备生成的MD5(ASCII大写hex)
                        int md5Len = readUInt16LE(buf, 9);
                        // End packet: MD5 text length at 9–10 (little-endian), text from 11.
                        if (md5Len <= 0 || buf.Length < 11 + md5Len) { skipData++; continue; }
                        haveMd5 = true;
                        // Trimmed and upper-cased so that it compares with the upper-case hex from
                        // MD5Helper.
                        string recvMd5 = Encoding.UTF8.GetString(buf, 11, md5Len).Trim().ToUpperInvariant();
                        if (expectTotal <= 0) { skipData++; continue; }
                        // Hashes the first expectTotal bytes of the buffer, gaps included, so the
                        // check passes only if every byte up to the declared total has arrived
                        // correctly.
                        string calcMd5 = MD5Helper.GetMd5Hash(buffer, 0, expectTotal).ToUpperInvariant();
                        // A mismatch does not end the loop; a later, complete transfer with a
                        // matching end packet can still succeed.
                        if (recvMd5 == calcMd5)
                        {
                            done = true;
                        }
                        else
                        {
                            Console.WriteLine("[读配置] MD5 校验失败 (已收=" + maxEnd + "/" + received + ")");
                        }
                    }
                    else { skipData++; }
                }
                Console.WriteLine("[读配置] 结束: 尝试=" + attempt + " 收包=" + rx + " 数据=" + maxEnd + "/" + received + " 完成=" + done + " 过滤(长度=" + skipLen + " 命令=" + skipCmd + " MAC=" + skipMac + " 子码=" + skipSub + " 类型=" + skipData + ") 超时次数=" + idle);

                // Success requires a matching MD5. The result then carries the configuration as
                // UTF-8 text, and the failure messages are left unused.
                if (done && expectTotal > 0)
                {
                    Result result = new Result();
                    result.type = 1;
                    result.code = 200;
                    result.o = Encoding.UTF8.GetString(buffer, 0, expectTotal);
                    result.showMessage = false;
                    _udpInterface.result(result);
                }
                else
                {
                    string reason;
                    // The reason is chosen in order: no packet at all; no accepted data packet; an
                    // end packet arrived but the MD5 did not match; otherwise the data stopped
                    // arriving.
                    if (rx == 0) reason = "读取设备配置失败（设备无应答）";
                    else if (received == 0) reason = "读取设备配置失败（未收到有效数据）";
                    else if (haveMd5) reason = "读取设备配置失败（MD5校验不通过，数据 " + maxEnd + "/" + received + "）";
                    else reason = "读取设备配置失败（数据不完整 " + maxEnd + "/" + received + "）";
                    Result result = new Result();
                    result.type = 1;
                    result.code = 500;
                    result.o = reason;
                    result.showMessage = true;
                    _udpInterface.result(result);
                }
            }
            catch (Exception e)
            {
                Result result = new Result();
                result.type = 1;
                result.code = 500;
                result.o = "读取设备配置失败（" + e.Message + "）";
                result.showMessage = true;
                _udpInterface.result(result);
            }
            finally
            {
                if (socket != null) { try { socket.Close(); } catch { } }
                _mutex.ReleaseMutex();
            }
        }

        // 写入设备配置（分包下发，最后发送MD5校验）
        public void writeDevConfig(DeviceInfo d, string config)
        {
            // The whole transfer runs under the mutex, so no other exchange can interleave chunks
            // or replies.
            _mutex.WaitOne();
            Socket socket = null;
            try
            {
                byte[] mac = macStringToBytes(d.mac);
                // Sent as UTF-8; the MD5 later covers these exact bytes.
                byte[] data = Encoding.UTF8.GetBytes(config);
                int totalLen = data.Length;

                socket = createSocket();

                // 分包发送（每包512字节）
                const int CHUNK = 512;
                int offset = 0;
                bool ok = true;
                int lastPercent = -1;
                while (offset < totalLen && ok)
                {
                    // For example, a 1300-byte configuration goes out as chunks of 512, 512 and
                    // 276 bytes at offsets 0, 512 and 1024.
                    int sendLen = Math.Min(CHUNK, totalLen - offset);
                    // Payload: sub-command, data marker, then total, offset and chunk length in
                    // little-endian, then the chunk from byte 12.
                    byte[] payload = new byte[12 + sendLen];
                    payload[0] = 0x02;               // 写配置子命令
                    payload[1] = 0x01;               // 数据下发
                    writeInt32LE(payload, 2, totalLen);
                    writeInt32LE(payload, 6, offset);
                    writeUInt16LE(payload, 10, sendLen);
                    Array.Copy(data, offset, payload, 12, sendLen);

                    // 未应答自动重传，最多发送5次
                    byte[] pkt = buildPacket(0x02, mac, payload);
                    // Stop-and-wait: the next chunk is only built after this one is acknowledged.
                    bool acked = false;
                    for (int retry = 0; retry < 5 && !acked; retry++)
                    {
                        // Sends the same packet up to five times, each followed by a 500 ms wait,
                        // so about 2.5 s without an acknowledgement fails the write.
                        send(socket, pkt, pkt.Length);
                        byte[] reply = receive(socket, 500);
                        // Only the command, MAC and sub-command are checked; the acknowledgement
                        // carries no offset, so any matching reply counts for the current chunk.
                        if (reply != null && reply.Length >= 8 && reply[0] == 0x02 && macMatch(reply, mac) && reply[7] == 0x01)
                            acked = true;
                    }
                    // One chunk that never gets an acknowledgement ends the whole write; no MD5 is
                    // sent and the timeout message is reported.
                    if (!acked) { ok = false; break; }
                    offset += sendLen;
                    // For the 1300-byte example this gives 39, 78 and 100, each printed once.
                    int percent = (int)((double)offset / totalLen * 100);
                    if (percent != lastPercent)
                    {
                        lastPercent = percent;
                        Console.WriteLine("配置进度 {0}%", percent);
                    }
                }

                // 校验完整性：发送MD5（长度 + ASCII大写hex）
                if (ok)
                {
                    // An empty configuration skips the chunk loop and goes straight to this step,
                    // with the MD5 of zero bytes.
                    string md5 = MD5Helper.GetMd5Hash(data, 0, totalLen).ToUpperInvariant();
                    byte[] md5Bytes = Encoding.UTF8.GetBytes(md5);
                    // MD5 payload: sub-command, end marker, text length in little-endian at 2–3,
                    // then the upper-case hex text.
                    byte[] md5Payload = new byte[4 + md5Bytes.Length];
                    md5Payload[0] = 0x02;
                    md5Payload[1] = 0x02;
                    writeUInt16LE(md5Payload, 2, md5Bytes.Length);
                    Array.Copy(md5Bytes, 0, md5Payload, 4, md5Bytes.Length);

                    byte[] md5Pkt = buildPacket(0x02, mac, md5Payload);
                    bool md5Acked = false;
                    // Up to three sends with 2 s waits, since the device checks the MD5 before it
                    // replies.
                    for (int retry = 0; retry < 3 && !md5Acked; retry++)
                    {
                        send(socket, md5Pkt, md5Pkt.Length);
                        byte[] reply = receive(socket, 2000);
                        // Success needs a status byte of 200 at offset 8; a reply with any other
                        // status counts as no acknowledgement and the packet is sent again.
                        if (reply != null && reply.Length >= 9 && reply[0] == 0x02 && macMatch(reply, mac) && reply[7] == 0x02 && reply[8] == 200)
                            md5Acked = true;
                    }

                    Result result = new Result();
                    result.type = 2;
                    result.code = md5Acked ? 200 : 500;
                    result.o = md5Acked ? "配置写入成功" : "配置写入失败（MD5 校验或应答超时）";
                    result.showMessage = true;
                    _udpInterface.result(result);
                }
                else
                {
                    Result result = new Result();
                    result.type = 2;
                    result.code = 500;
                    result.o = "配置写入失败（数据包应答超时）";
                    result.showMessage = true;
                    _udpInterface.result(result);
                }
            }
            catch (Exception e)
            {
                Result result = new Result();
                result.type = 2;
                result.code = 500;
                result.o = "配置写入失败（" + e.Message + "）";
                result.showMessage = true;
                _udpInterface.result(result);
            }
            finally
            {
                if (socket != null) { try { socket.Close(); } catch { } }
                _mutex.ReleaseMutex();
            }
        }

        // 设备固件更新（cmd=0x07，每包256字节）
        public void fwUpdate(DeviceInfo d, string filePath)
        {
            // The early returns after a file error still run the finally block, so the mutex is
            // released; socket is still null then.
            _mutex.WaitOne();
            Socket socket = null;
            try
            {
                byte[] mac = macStringToBytes(d.mac);

                // 读取固件文件，按256字节补齐整包（0xFF 填充）
                byte[] data;
                long total;
                try
                {
                    using (System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        long fileLen = fs.Length;
                        // Files that are empty or too large for an int length are rejected before
                        // any packet is sent.
                        if (fileLen <= 0 || fileLen > int.MaxValue)
                        {
                            fwResult(false, "固件更新失败（固件文件为空或过大）");
                            return;
                        }
                        int len = (int)fileLen;
                        // Rounds up to a multiple of 256: a 1000-byte file becomes 1024 bytes in
                        // four packets.
                        total = (len % 256 == 0) ? len : ((len / 256 + 1) * 256);
                        data = new byte[total];
                        int read = 0;
                        while (read < len)
                        {
                            int n = fs.Read(data, read, len - read);
                            // If the stream ends early, the loop stops and padding starts from the
                            // bytes actually read.
                            if (n <= 0) break;
                            read += n;
                        }
                        // Fills the space after the file data with 0xFF; in the example, bytes
                        // 1000–1023.
                        for (long p = read; p < total; p++)
                            data[p] = 0xFF;
                    }
                }
                catch (Exception e)
                {
                    fwResult(false, "固件更新失败（读取固件文件: " + e.Message + "）");
                    return;
                }

                // The padding in total guarantees an exact division.
                int totalPackets = (int)(total / 256);
                Console.WriteLine("[固件] 开始更新 " + System.IO.Path.GetFileName(filePath) + " 大小=" + total + " 字节 分包=" + totalPackets);
                // Progress starts at 0, rises to 100 as packets are acknowledged, and is reset to
                // -1 by fwResult.
                _udpInterface.progress("fw", 0);

                socket = createSocket();

                bool ok = true;
                int failedPacket = 0;
                int lastPercent = -1;
                for (int i = 0; i < totalPackets && ok; i++)
                {
                    byte[] p = new byte[261];
                    int srcOffset = i * 256;
                    // 分包号（大端）；0xFFFFFFFF 表示最后一包
                    int seq = (i == totalPackets - 1) ? unchecked((int)0xFFFFFFFF) : i;
                    // Payload: sequence number in big-endian at 0–3, a zero byte at 4, then 256
                    // firmware bytes.
                    p[0] = (byte)((seq >> 24) & 0xFF);
                    p[1] = (byte)((seq >> 16) & 0xFF);
                    p[2] = (byte)((seq >> 8) & 0xFF);
                    p[3] = (byte)(seq & 0xFF);
                    p[4] = 0; // 保留
                    // srcOffset + 256 never passes total, because total is a multiple of 256.
                    Array.Copy(data, srcOffset, p, 5, 256);
                    byte[] pkt = buildPacket(0x07, mac, p);

                    // 停等：收到 cmd=0x07 应答即算该包收讫，否则重发（最多5次）
                    bool acked = false;
                    // Up to five sends with 500 ms waits per packet before the update is
                    // abandoned.
                    for (int retry = 0; retry < 5 && !acked; retry++)
                    {
                        send(socket, pkt, pkt.Length);
                        byte[] reply = receive(socket, 500);
                        // Any cmd=0x07 reply from this MAC counts as the acknowledgement. The
                        // reply carries no sequence, so once a resent packet is acknowledged, the
                        // replies its other copies may still bring are awaited and dropped; else
                        // a late one would acknowledge the next packet.
                        if (reply != null && reply.Length >= 7 && reply[0] == (byte)0x07 && macMatch(reply, mac))
                            acked = true;
                        // If the acknowledgement came on retry r, up to r more receives are
                        // drained, one for each earlier copy sent. Draining stops at the first 500
                        // ms with no packet.
                        for (int late = 0; acked && late < retry && receive(socket, 500) != null; late++) { }
                    }
                    if (!acked)
                    {
                        ok = false;
                        // Reported as a one-based packet number, out of totalPackets.
                        failedPacket = i + 1;
                        break;
                    }
                    // Worked out in long so that (i + 1) * 100 cannot overflow for large images;
                    // only changes are reported.
                    int percent = (int)(((long)(i + 1)) * 100 / totalPackets);
                    if (percent != lastPercent)
                    {
                        lastPercent = percent;
                        Console.WriteLine("固件进度 {0}%", percent);
                        _udpInterface.progress("fw", percent);
                    }
                }

                if (ok)
                    fwResult(true, "固件更新完成");
                else
                    fwResult(false, "固件更新失败（第 " + failedPacket + "/" + totalPackets + " 包无应答）");
            }
            catch (Exception e)
            {
                fwResult(false, "固件更新失败（" + e.Message + "）");
            }
            finally
            {
                if (socket != null) { try { socket.Close(); } catch { } }
                _mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Every firmware outcome ends here: the Result is sent first, then progress -1.
        /// </summary>
        private void fwResult(bool ok, string msg)
        {
            Result r = new Result();
            r.type = 2;
            r.code = ok ? 200 : 500;
            r.o = msg;
            r.showMessage = true;
            _udpInterface.result(r);
            _udpInterface.progress("fw", -1);
        }

        // 向指定设备发送单字节命令（无负载）
        public void cmdProcess(DeviceInfo d)
        {
            // Sends the command held in d.cmd to one MAC, with no payload.
            _mutex.WaitOne();
            Socket socket = null;
            try
            {
                byte[] mac = macStringToBytes(d.mac);
                byte[] sendBuf = buildPacket((byte)d.cmd, mac, null);
                socket = createSocket();
                send(socket, sendBuf, sendBuf.Length);
                // Waits up to 2 s for any datagram and ignores what arrives; no Result is reported
                // on any path.
                receive(socket, 2000);
            }
            catch (Exception e)
            {
                Console.WriteLine("[命令] 异常: " + e.Message);
            }
            finally
            {
                if (socket != null) { try { socket.Close(); } catch { } }
                _mutex.ReleaseMutex();
            }
        }

        // 读取设备IP配置（cmd=0x05 子命令 0x04）
        public void getIpConfig(DeviceInfo d, string json)
        {
            // The JSON goes out as the body of sub-command 0x04, and the reply's JSON becomes the
            // Result on success.
            _mutex.WaitOne();
            Socket socket = null;
            try
            {
                byte[] mac = macStringToBytes(d.mac);
                socket = createSocket();
                byte[] sendBuf = buildPacket(0x05, mac, buildIpPayload(0x04, json));
                string jsonReply = null;
                bool nack = false;
                // Retries stop on a usable JSON reply or on an error reply; a missing or unusable
                // reply uses up one of the five tries.
                for (int retry = 0; retry < 5 && jsonReply == null && !nack; retry++)
                {
                    send(socket, sendBuf, sendBuf.Length);
                    byte[] reply = receiveMatch(socket, 0x05, mac, 0x04, 500);
                    if (reply == null) continue;
                    // A matching reply of exactly nine bytes carries no data and means the device
                    // refused.
                    if (reply.Length == 9) { nack = true; break; } // 无数据表示失败
                    if (reply.Length >= 11)
                    {
                        // A reply of 10 bytes, or one with a zero or overlong length, leaves
                        // jsonReply null, so the request is sent again.
                        int n = readUInt16LE(reply, 9);
                        if (n > 0 && reply.Length >= 11 + n)
                            jsonReply = Encoding.UTF8.GetString(reply, 11, n);
                    }
                }
                // Reports failure as no reply unless the device sent the nine-byte error reply.
                Result result = new Result();
                result.type = ResultTypeGetIp;
                if (jsonReply != null)
                {
                    result.code = 200;
                    result.o = jsonReply;
                    result.showMessage = false;
                }
                else
                {
                    result.code = 500;
                    result.o = nack ? "读取网络配置失败（设备返回错误）" : "读取网络配置失败（无应答）";
                    result.showMessage = true;
                }
                _udpInterface.result(result);
            }
            catch (Exception e)
            {
                Result result = new Result();
                result.type = ResultTypeGetIp;
                result.code = 500;
                result.o = "读取网络配置失败（" + e.Message + "）";
                result.showMessage = true;
                _udpInterface.result(result);
            }
            finally
            {
                if (socket != null) { try { socket.Close(); } catch { } }
                _mutex.ReleaseMutex();
            }
        }

        // 读取设备WiFi扫描列表（cmd=0x05 子命令 0x05）
        public void getWifiScan(DeviceInfo d)
        {
            // Same exchange as getIpConfig with sub-command 0x05 and an empty body, but only two
            // tries of up to 8 s each.
            _mutex.WaitOne();
            Socket socket = null;
            try
            {
                byte[] mac = macStringToBytes(d.mac);
                socket = createSocket();
                byte[] sendBuf = buildPacket(0x05, mac, buildIpPayload(0x05, ""));
                string jsonReply = null;
                bool nack = false;
                for (int retry = 0; retry < 2 && jsonReply == null && !nack; retry++)
                {
                    send(socket, sendBuf, sendBuf.Length);
                    // Each wait is long because the device runs the scan before it replies.
                    byte[] reply = receiveMatch(socket, 0x05, mac, 0x05, 8000);
                    if (reply == null) continue;
                    if (reply.Length == 9) { nack = true; break; }
                    if (reply.Length >= 11)
                    {
                        int n = readUInt16LE(reply, 9);
                        if (n > 0 && reply.Length >= 11 + n)
                            jsonReply = Encoding.UTF8.GetString(reply, 11, n);
                    }
                }
                Result result = new Result();
                result.type = ResultTypeWifiScan;
                if (jsonReply != null)
                {
                    result.code = 200;
                    result.o = jsonReply;
                    result.showMessage = false;
                }
                else
                {
                    result.code = 500;
                    result.o = nack ? "WiFi扫描失败（设备返回错误）" : "WiFi扫描失败（无应答）";
                    result.showMessage = true;
                }
                _udpInterface.result(result);
            }
            catch (Exception e)
            {
                Result result = new Result();
                result.type = ResultTypeWifiScan;
                result.code = 500;
                result.o = "WiFi扫描失败（" + e.Message + "）";
                result.showMessage = true;
                _udpInterface.result(result);
            }
            finally
            {
                if (socket != null) { try { socket.Close(); } catch { } }
                _mutex.ReleaseMutex();
            }
        }

        // 设置设备IP配置（cmd=0x02 子命令 0x01；应答码200为成功）
        public void setIpConfig(DeviceInfo d, string json)
        {
            // The reply status is taken from offset 8, and only 200 counts as success.
            _mutex.WaitOne();
            Socket socket = null;
            try
            {
                byte[] mac = macStringToBytes(d.mac);
                socket = createSocket();
                byte[] sendBuf = buildPacket(0x02, mac, buildIpPayload(0x01, json));
                // -1 marks that no matching reply has arrived; any real status is 0–255.
                int result = -1;
                // The first matching reply ends the retries, whatever its status.
                for (int retry = 0; retry < 5 && result < 0; retry++)
                {
                    send(socket, sendBuf, sendBuf.Length);
                    byte[] reply = receiveMatch(socket, 0x02, mac, 0x01, 500);
                    // A matching reply shorter than nine bytes is ignored and the request is sent
                    // again.
                    if (reply != null && reply.Length >= 9)
                        result = reply[8]; // 应答码
                }
                Result r = new Result();
                r.type = ResultTypeSetIp;
                r.code = (result == 200) ? 200 : 500;
                r.o = (result == 200) ? "IP信息配置成功" : "IP信息配置失败";
                r.showMessage = true;
                _udpInterface.result(r);
            }
            catch (Exception e)
            {
                Result result = new Result();
                result.type = ResultTypeSetIp;
                result.code = 500;
                result.o = "IP信息配置失败（" + e.Message + "）";
                result.showMessage = true;
                _udpInterface.result(result);
            }
            finally
            {
                if (socket != null) { try { socket.Close(); } catch { } }
                _mutex.ReleaseMutex();
            }
        }

        // 构造 IP 子命令负载：子命令(1) + 保留(1) + 数据长度(2 LE) + JSON数据(n)
        private byte[] buildIpPayload(byte sub, string json)
        {
            // A null string is sent as an empty body of length zero.
            byte[] jb = Encoding.UTF8.GetBytes(json == null ? "" : json);
            byte[] p = new byte[4 + jb.Length];
            p[0] = sub;
            p[1] = 0;
            // The body length is stored as a 16-bit little-endian value at offsets 2–3.
            writeUInt16LE(p, 2, jb.Length);
            Array.Copy(jb, 0, p, 4, jb.Length);
            return p;
        }

        public static bool ValidateIp(string ip)
        {
            string pattern = @"^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$";
            return ip != null && System.Text.RegularExpressions.Regex.IsMatch(ip, pattern);
        }

        /// <summary>
        /// Accepts a mask only if its bits are a run of ones followed only by zeros, checked byte
        /// by byte after parsing.
        /// </summary>
        public static bool IsValidSubnetMask(string subnetMask)
        {
            System.Net.IPAddress address;
            if (!System.Net.IPAddress.TryParse(subnetMask, out address))
                return false;
            byte[] bytes = address.GetAddressBytes();
            bool valid = true;
            for (int i = 0; i < bytes.Length; i++)
            {
                byte b = bytes[i];
                // After a zero byte, every later byte must also be zero.
                if (b == 0)
                {
                    if (i < bytes.Length - 1)
                    {
                        for (int j = i + 1; j < bytes.Length; j++)
                        {
                            if (bytes[j] != 0)
                                return false;
                        }
                    }
                    break;
                }
                else
                {
                    // Counts leading one bits, then the zero bits after them. bitCount reaches 8
                    // only if no one bit follows a zero: 0xF0 reaches 8, while 0xF4 stops at 5 and
                    // fails.
                    int bitCount = 0;
                    while (bitCount < 8 && (b & (1 << (7 - bitCount))) != 0)
                        bitCount++;
                    while (bitCount < 8 && (b & (1 << (7 - bitCount))) == 0)
                        bitCount++;
                    if (bitCount < 8)
                    {
                        valid = false;
                        break;
                    }
                    // A byte that is not all ones ends the mask, so every byte after it must be
                    // zero.
                    if (b != 0xFF)
                    {
                        for (int j = i + 1; j < bytes.Length; j++)
                        {
                            if (bytes[j] != 0)
                                return false;
                        }
                    }
                }
            }
            return valid;
        }
    }

    /// <summary>
    /// Outcome passed to UdpInterface.result. type tells the operation apart, code is 200 on
    /// success and 500 on failure, and o holds the payload text or the message.
    /// </summary>
    public class Result
    {
        public int type;
        public byte cmd;
        public int code;
        public object o;
        public bool showMessage = true;
    }

    /// <summary>
    /// Filled from a search reply; mac identifies the device in later requests, and cmd is the
    /// command byte that cmdProcess sends.
    /// </summary>
    public class DeviceInfo
    {
        public int cmd;
        public string ip;
        public string mac;
        public string model;
        public int version;
        public int modelCode;
    }

    // MD5帮助类（配置数据完整性校验）
    public static class MD5Helper
    {
        /// <summary>
        /// Returns the MD5 of the UTF-8 bytes of the string as 32 upper-case hex digits.
        /// </summary>
        public static string GetMd5Hash(string input)
        {
            using (System.Security.Cryptography.MD5 hashObj = System.Security.Cryptography.MD5.Create())
            {
                byte[] bytes = hashObj.ComputeHash(Encoding.UTF8.GetBytes(input));
                StringBuilder sBuilder = new StringBuilder();
                for (int i = 0; i < bytes.Length; i++)
                {
                    sBuilder.Append(bytes[i].ToString("X2"));
                }
                return sBuilder.ToString();
            }
        }

        /// <summary>
        /// Hashes count bytes from offset and returns the same upper-case hex form, which is what
        /// the config read and write compare or send.
        /// </summary>
        public static string GetMd5Hash(byte[] buffer, int offset, int count)
        {
            using (System.Security.Cryptography.MD5 hashObj = System.Security.Cryptography.MD5.Create())
            {
                byte[] bytes = hashObj.ComputeHash(buffer, offset, count);
                StringBuilder sBuilder = new StringBuilder();
                for (int i = 0; i < bytes.Length; i++)
                {
                    sBuilder.Append(bytes[i].ToString("X2"));
                }
                return sBuilder.ToString();
            }
        }
    }
}
