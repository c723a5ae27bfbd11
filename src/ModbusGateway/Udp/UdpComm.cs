/*
 * Talks to gateway devices by UDP broadcast: discovery, reading and writing a configuration,
 * firmware upload, IP settings, WiFi scan and single commands. Each device operation takes _mutex
 * and opens a fresh socket on a system-chosen port. It sends packets from buildPacket, which carry
 * a 15-byte header and usually the target MAC. It then matches replies by command byte, MAC and
 * usually a sub-command at byte 7. Large transfers are split into acknowledged segments and closed
 * by an MD5 check. search hands a device list to update, cmdProcess reports nothing, and the other
 * operations report a Result through result. fwUpdate also reports progress, and every operation
 * blocks its calling thread until it finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using IxsaNor.BACnetMqttGateway.Library;

namespace IxsaNor.ModbusGateway.Udp
{
    public class UdpComm
    {
        /// <summary>
        /// Devices are addressed on this port. Their replies come back to whatever port
        /// createSocket bound.
        /// </summary>
        private const int SEND_PORT = 10006;

        /// <summary>
        /// Result.type values for the IP and WiFi operations. The config and firmware operations
        /// use the plain values 1 and 2 instead.
        /// </summary>
        public const int ResultTypeGetIp = 104;
        public const int ResultTypeSetIp = 101;
        public const int ResultTypeWifiScan = 105;

        /// <summary>
        /// Written into header byte 11 of every outgoing packet.
        /// </summary>
        private static byte deviceType = 40;
        // 协议魔数，前 11 字节；第 12 字节(Data[11])是设备类型
        private static readonly byte[] MAGIC = Encoding.ASCII.GetBytes("tj-quavedor999");

        /// <summary>
        /// Receives every outcome: device lists, Results and firmware progress, on the thread that
        /// ran the operation.
        /// </summary>
        private UdpInterface _udpInterface;
        /// <summary>
        /// Address the sockets bind to. It is read each time a socket is made, so a change through
        /// setLocalIp applies from the next operation on.
        /// </summary>
        private string _locolIp = "";
        /// <summary>
        /// Serialises the device operations so only one socket is in use at a time. A Mutex belongs
        /// to the thread that took it, so each WaitOne is paired with a ReleaseMutex in a finally
        /// block on the same thread.
        /// </summary>
        private Mutex _mutex = new Mutex();
        /// <summary>
        /// Shared by every receive call and overwritten each time. receive copies the datagram out
        /// before returning, which works only because callers hold _mutex.
        /// </summary>
        private byte[] _recvBuf = new byte[2048];
        private EndPoint _remoteEp = new IPEndPoint(IPAddress.Any, 0);

        public UdpComm(UdpInterface iface)
        {
            _udpInterface = iface;
        }

        public void setLocalIp(string ip)
        {
            _locolIp = ip;
        }

        public void open() { }
        public void close() { }

        // ---- 底层工具 ----

        private IPAddress localAddress()
        {
            if (string.IsNullOrEmpty(_locolIp)) return IPAddress.Any;
            try { return IPAddress.Parse(_locolIp); }
            catch { return IPAddress.Any; }
        }

        // 每次通信新建短生命周期 socket，互斥由 _mutex 保证
        private Socket createSocket()
        {
            Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            // Port 0 lets the system pick a free port. Replies sent to the request's source port
            // then arrive on this socket.
            s.Bind(new IPEndPoint(localAddress(), 0));
            // Required before sending to a broadcast address, which send targets by default.
            s.EnableBroadcast = true;
            return s;
        }

        // 输出包结构：15 字节包头 + [MAC 6 字节] + 内容
        private byte[] buildPacket(byte cmd, byte[] mac, byte[] payload)
        {
            // With a MAC the payload starts at byte 21, without one at byte 15. For example,
            // getDevConfig passes a MAC and a one-byte payload, which gives a 22-byte packet.
            int headLen = (mac != null) ? 15 + 6 : 15;
            int payloadLen = (payload != null) ? payload.Length : 0;
            byte[] buf = new byte[headLen + payloadLen];
            // All of MAGIC is copied, but bytes 11 to 13 are rewritten below, so only its first 11
            // bytes remain in the packet.
            Array.Copy(MAGIC, 0, buf, 0, MAGIC.Length);
            buf[11] = deviceType;  // 设备类型
            // buf[12],[13] 长度 = 包总长 - 14
            if (mac != null)
            {
                Array.Copy(mac, 0, buf, 15, 6);
            }
            // The command sits at byte 14, after the length field and before the optional MAC.
            buf[14] = cmd;
            if (payloadLen > 0)
            {
                Array.Copy(payload, 0, buf, headLen, payloadLen);
            }
            // The length counts everything after byte 13 and is written big-endian. For the
            // 22-byte packet above, len is 8, so byte 12 is 0 and byte 13 is 8.
            int len = buf.Length - 14;
            buf[12] = (byte)((len >> 8) & 0xFF);
            buf[13] = (byte)(len & 0xFF);
            return buf;
        }

        // 冒号分隔的 MAC → 6 字节
        private byte[] macStringToBytes(string mac)
        {
            if (string.IsNullOrEmpty(mac)) return new byte[6];
            string[] parts = mac.Split(':');
            byte[] b = new byte[6];
            // Reads at most six colon-separated hex parts. A shorter string leaves the remaining
            // bytes zero, and parts beyond the sixth are ignored.
            for (int i = 0; i < 6 && i < parts.Length; i++)
            {
                b[i] = (byte)MyTool.HexStringToUint(parts[i]);
            }
            return b;
        }

        /// <summary>
        /// len lets a caller send only a prefix of buf, though every caller here passes the full
        /// length.
        /// </summary>
        private void send(Socket socket, byte[] buf, int len)
        {
            // Every request goes to the device address (broadcast unless DEVICE_ADDRESS names one),
            // not unicast to the device IP. The device is picked only by the MAC inside the packet,
            // and replies are filtered by MAC as well.
            IPEndPoint target = new IPEndPoint(MyTool.DeviceAddress(IPAddress.Broadcast), SEND_PORT);
            socket.SendTo(buf, len, SocketFlags.None, target);
        }

        // 阻塞收包：超时返回 null
        private byte[] receive(Socket socket, int timeoutMs)
        {
            // The timeout is set on every call because callers wait for different lengths. .NET
            // treats 0 as no timeout, so callers must pass at least 1.
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, timeoutMs);
            try
            {
                // A timeout makes ReceiveFrom throw SocketException, which the catch turns into
                // null. Other socket errors look the same to callers.
                int n = socket.ReceiveFrom(_recvBuf, ref _remoteEp);
                if (n <= 0) return null;
                byte[] b = new byte[n];
                // The datagram is copied out because the next receive reuses _recvBuf.
                Array.Copy(_recvBuf, b, n);
                return b;
            }
            catch (SocketException)
            {
                return null;
            }
        }

        // 判断应答是否来自预期的设备（MAC 一致）
        private bool macMatch(byte[] reply, byte[] mac)
        {
            // A reply carries the device MAC at bytes 1 to 6, right after the command byte. A
            // reply that is too short, or a missing MAC, never matches.
            if (reply == null || reply.Length < 7 || mac == null) return false;
            for (int i = 0; i < 6; i++)
            {
                if (reply[1 + i] != mac[i]) return false;
            }
            return true;
        }

        // 在总时限内循环收包，直到收到「命令/MAC/子命令」全对的应答，其他包跳过
        private byte[] receiveMatch(Socket socket, byte cmd, byte[] mac, byte sub, int totalMs)
        {
            // The deadline is absolute, so packets from other devices or for other commands use up
            // the same time budget instead of restarting it.
            DateTime deadline = DateTime.Now.AddMilliseconds(totalMs);
            while (true)
            {
                int remain = (int)(deadline - DateTime.Now).TotalMilliseconds;
                // The loop stops before remain reaches 0, because receive would pass 0 on as an
                // unlimited wait.
                if (remain < 1) return null;
                byte[] b = receive(socket, remain);
                if (b == null) return null;
                // Byte 7 of a reply holds the sub-command. Anything else, such as another device's
                // answer to the broadcast, is dropped and the wait goes on.
                if (b.Length < 8 || b[0] != cmd || !macMatch(b, mac) || b[7] != sub)
                {
                    continue;
                }
                return b;
            }
        }

        private static int readInt32LE(byte[] b, int offset)
        {
            // For example, the bytes 10 27 00 00 (hex) give 0x2710, which is 10000. A set top bit
            // in the last byte yields a negative int, which the callers' range checks reject.
            return b[offset] | (b[offset + 1] << 8) | (b[offset + 2] << 16) | (b[offset + 3] << 24);
        }

        private static int readUInt16LE(byte[] b, int offset)
        {
            // The result lies between 0 and 65535 and is never negative.
            return b[offset] | (b[offset + 1] << 8);
        }

        private void writeInt32LE(byte[] b, int offset, int value)
        {
            // The inverse of readInt32LE: the low byte is written first.
            b[offset] = (byte)(value & 0xFF);
            b[offset + 1] = (byte)((value >> 8) & 0xFF);
            b[offset + 2] = (byte)((value >> 16) & 0xFF);
            b[offset + 3] = (byte)((value >> 24) & 0xFF);
        }

        private void writeUInt16LE(byte[] b, int offset, int value)
        {
            b[offset] = (byte)(value & 0xFF);
            b[offset + 1] = (byte)((value >> 8) & 0xFF);
        }

        // ---- 搜索设备 ----

        public void search()
        {
            // The mutex is held for the whole discovery, so other device operations wait until it
            // ends.
            _mutex.WaitOne();
            Socket socket = null;
            try
            {
                socket = createSocket();
                // Discovery sends command 1 with no MAC and no payload, so any device that
                // receives the broadcast can answer.
                byte[] b = buildPacket(0x01, null, null);
                send(socket, b, b.Length);

                ArrayList devs = new ArrayList();
                HashSet<string> dedup = new HashSet<string>();
                // Discovery uses its own endpoint and its own 1024-byte buffer instead of receive
                // and _recvBuf.
                EndPoint remoteEp = new IPEndPoint(IPAddress.Any, 0);
                // Each ReceiveFrom waits up to 1 s, so collection ends only after a full second
                // with no packet at all.
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 1000);
                byte[] rbuf = new byte[1024];
                // These counters are used only in the summary log line.
                int rx = 0, tooShort = 0, otherCmd = 0, dup = 0;
                while (true)
                {
                    int n;
                    try
                    {
                        n = socket.ReceiveFrom(rbuf, ref remoteEp);
                    }
                    catch (SocketException)
                    {
                        // Any socket error, a timeout included, ends collection and keeps the
                        // devices gathered so far.
                        break;
                    }
                    rx++;
                    // 设备状态包：命令 1 + MAC 6 + IP 4 + 型号 20 + 版本 1 + 型号代码 1
                    if (n < 33)
                    {
                        tooShort++;
                        continue;
                    }
                    if (rbuf[0] != 0x01)
                    {
                        otherCmd++;
                        continue;
                    }
                    DeviceInfo d = new DeviceInfo();
                    d.cmd = rbuf[0];
                    byte[] macBytes = new byte[6];
                    Array.Copy(rbuf, 1, macBytes, 0, 6);
                    d.mac = MyTool.transMacToString(macBytes, 0);
                    byte[] ipBytes = new byte[4];
                    Array.Copy(rbuf, 7, ipBytes, 0, 4);
                    d.ip = MyTool.transIpToString(ipBytes, 0);
                    byte[] modelBytes = new byte[20];
                    Array.Copy(rbuf, 11, modelBytes, 0, 20);
                    // The model is a fixed 20-byte field, and trailing NULs left by shorter names
                    // are stripped.
                    d.model = Encoding.UTF8.GetString(modelBytes).TrimEnd('\0');

                    // The version and model code are single raw bytes from 0 to 255.
                    d.version = rbuf[31];
                    d.modelCode = rbuf[32];
                    // 按 MAC 去重
                    if (!dedup.Add(d.mac))
                    {
                        dup++;
                        continue;
                    }
                    // Only the first reply from each MAC string reaches the list.
                    devs.Add(d);
                }
                Console.WriteLine("[搜索] 结束: 收包=" + rx + " 识别=" + devs.Count + " 过滤(短包=" + tooShort + " 他命令=" + otherCmd + " 重复=" + dup + ")");
                // Called even when no device answered, with an empty list. If an exception occurs,
                // it is not called and the error is only logged.
                _udpInterface.update(devs);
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

        // ---- 读取 Modbus 网关配置：接收分段数据，收到设备发来的 MD5 后校验 ----

        public void getDevConfig(DeviceInfo d)
        {
            // The device sends the config in segments, in any order, followed by an MD5 record.
            // The loop ends on a matching MD5, on an empty-config marker, or after 40 receive
            // attempts of 500 ms each that bring no new data.
            _mutex.WaitOne();
            Socket socket = null;
            try
            {
                byte[] mac = macStringToBytes(d.mac);
                socket = createSocket();
                // The request is command 5 with sub-command 3 as its only payload byte. The device
                // answers with command 5, sub 3 records.
                byte[] req = new byte[] { 0x03 };
                byte[] pac = buildPacket(0x05, mac, req);

                // This 1 MiB buffer caps the accepted config size. Each segment is written at its
                // own offset, so segments can arrive in any order.
                byte[] total = new byte[1048576];
                // expectLen and sendMax both take the total length from the latest data segment.
                // filled holds the furthest end offset seen so far.
                int filled = 0, expectLen = 0, sendMax = 0;
                bool nodata = false, md5ok = false, md5recv = false;

                int rx = 0, tooShort = 0, badCmd = 0, badMac = 0, badSub = 0, badType = 0;
                int attempts = 0, timeouts = 0;

                send(socket, pac, pac.Length);
                // Each pass waits up to 500 ms, so 40 passes without new data last about 20 s.
                for (attempts = 0; attempts < 40 && !md5ok; attempts++)
                {
                    byte[] bt = receive(socket, 500);
                    if (bt == null)
                    {
                        timeouts++;
                        // After every third empty wait in a row (1.5 s of silence), the request is
                        // sent again.
                        if (timeouts % 3 == 0)
                        {
                            Console.WriteLine("[读配置] 连续无应答 " + (timeouts * 500) + "ms，重发请求");
                            send(socket, pac, pac.Length);
                        }
                        continue;
                    }
                    rx++;
                    // Reply layout: byte 0 is the command, 1 to 6 the MAC, 7 the sub-command, 8
                    // the record kind, and the record body starts at 9.
                    if (bt.Length < 9) { tooShort++; continue; }
                    if (bt[0] != 0x05) { badCmd++; continue; }
                    if (!macMatch(bt, mac)) { badMac++; continue; }
                    if (bt[7] != 0x03) { badSub++; continue; }

                    // Any valid packet resets the silence count, so a re-send happens only after
                    // three empty waits in a row.
                    timeouts = 0;
                    if (bt[8] == 0x01)
                    {
                        // Data record: 9 to 12 hold the total length, 13 to 16 the offset and 17
                        // to 18 the byte count, all little-endian, with the data from 19.
                        int pktLen = readInt32LE(bt, 9);
                        int offset = readInt32LE(bt, 13);
                        int count = readUInt16LE(bt, 17);
                        // All three zero is the device's marker for having no stored config. It
                        // ends the loop at once and leads to the 404 result.
                        if (pktLen == 0 && offset == 0 && count == 0)
                        {
                            nodata = true;
                            md5ok = true;
                            break;
                        }
                        // A segment is rejected if its total is out of range, if it does not fit
                        // the buffer, or if the packet is shorter than its stated data.
                        if (pktLen <= 0 || pktLen > total.Length) { badType++; continue; }
                        if (offset < 0 || count < 0 || offset + count > total.Length) { badType++; continue; }
                        if (bt.Length < 19 + count) { badType++; continue; }
                        Array.Copy(bt, 19, total, offset, count);
                        expectLen = pktLen;
                        sendMax = pktLen;
                        // filled tracks the highest end offset seen, not the bytes actually
                        // received. Holes left by lost segments show up only through the MD5. A
                        // segment that extends it does not count as an attempt.
                        if (offset + count > filled)
                        {
                            // For example, a 1200-byte config sent as 0+512, 512+512 and 1024+176
                            // raises filled to 512, 1024 and 1200, and each of these undoes its
                            // attempts++.
                            filled = offset + count;
                            attempts--;
                        }
                    }
                    else if (bt[8] == 0x02)
                    {
                        // MD5 record: bytes 9 to 10 hold the text length and the digest text
                        // follows from 11. It is trimmed and compared in uppercase.
                        int hashLen = readUInt16LE(bt, 9);
                        if (hashLen <= 0 || bt.Length < 11 + hashLen) { badType++; continue; }
                        md5recv = true;
                        string rxMd5 = Encoding.UTF8.GetString(bt, 11, hashLen).Trim().ToUpperInvariant();
                        // An MD5 that arrives before any data segment cannot be checked and is
                        // dropped, but md5recv stays set for the failure message.
                        if (expectLen <= 0) { badType++; continue; }
                        // Only the first expectLen bytes are hashed. A hole left by a lost segment
                        // still holds zeros, so the digests differ.
                        string calc = MD5Helper.GetMd5Hash(total, 0, expectLen).ToUpperInvariant();
                        if (rxMd5 == calc)
                        {
                            md5ok = true;
                        }
                        else
                        {
                            // A mismatch does not end the loop. Later segments can fill the holes,
                            // and the next MD5 record is checked again.
                            Console.WriteLine("[读配置] MD5 校验失败 (已收=" + filled + "/" + sendMax + ")");
                        }
                    }
                    else { badType++; continue; }
                }

                Console.WriteLine("[读配置] 结束: 尝试=" + attempts + " 收包=" + rx + " 数据=" + filled + "/" + sendMax + " 完成=" + md5ok + " 过滤(长度=" + tooShort + " 命令=" + badCmd + " MAC=" + badMac + " 子码=" + badSub + " 类型=" + badType + ") 超时次数=" + timeouts);

                // Exactly one type 1 result is reported: 404 when there is no config, 200 with the
                // JSON text, or 500 with a reason.
                if (nodata)
                {
                    Result res = new Result();
                    res.type = 1;
                    res.code = 404;
                    res.o = "设备无配置文件";
                    res.showMessage = true;
                    _udpInterface.result(res);
                }
                else if (md5ok && expectLen > 0)
                {
                    Result res = new Result();
                    res.type = 1;
                    res.code = 200;
                    res.o = Encoding.UTF8.GetString(total, 0, expectLen);  // 配置 JSON 为 UTF-8 编码
                    res.showMessage = false;
                    _udpInterface.result(res);
                }
                else
                {
                    string msgFail;
                    // Reasons are tried from the earliest stage on: nothing heard, no valid
                    // segment, a digest mismatch, or data that stopped without a matching MD5.
                    if (rx == 0) msgFail = "读取设备配置失败（设备无应答）";
                    else if (sendMax == 0) msgFail = "读取设备配置失败（未收到有效数据）";
                    else if (md5recv) msgFail = "读取设备配置失败（MD5校验不通过，数据 " + filled + "/" + sendMax + "）";
                    else msgFail = "读取设备配置失败（数据不完整 " + filled + "/" + sendMax + "）";
                    Result res = new Result();
                    res.type = 1;
                    res.code = 500;
                    res.o = msgFail;
                    res.showMessage = true;
                    _udpInterface.result(res);
                }
            }
            catch (Exception e)
            {
                // Failures such as a socket error still produce a type 1 result with code 500.
                Result res = new Result();
                res.type = 1;
                res.code = 500;
                res.o = "读取设备配置失败（" + e.Message + "）";
                res.showMessage = true;
                _udpInterface.result(res);
            }
            finally
            {
                if (socket != null) { try { socket.Close(); } catch { } }
                _mutex.ReleaseMutex();
            }
        }

        // ---- 写入 Modbus 网关配置：按 512 字节分段发送，每段等待应答，最后发送 MD5 确认 ----

        public void writeDevConfig(DeviceInfo d, string config)
        {
            _mutex.WaitOne();
            Socket socket = null;
            try
            {
                byte[] mac = macStringToBytes(d.mac);
                // 按 UTF-8 字节数组分段，而非按字符
                byte[] cfgBytes = Encoding.UTF8.GetBytes(config);
                // Offsets and the total length sent to the device are byte counts, not character
                // counts.
                int total = cfgBytes.Length;
                socket = createSocket();
                int offset = 0;
                bool ok = true;
                int lastPct = -1;
                // An empty config skips this loop and goes straight to the MD5 step.
                while (offset < total && ok != false)
                {
                    int thisChunk = Math.Min(512, total - offset);
                    // Body: byte 0 is write, 1 the record kind, 2 to 5 the total length, 6 to 9
                    // the offset, 10 to 11 the chunk length, and the data starts at 12. These are
                    // the fields getDevConfig reads from data records, in the same order.
                    byte[] req = new byte[12 + thisChunk];
                    req[0] = 0x02;  // 写
                    req[1] = 0x01;  // 类型=数据
                    writeInt32LE(req, 2, total);
                    writeInt32LE(req, 6, offset);
                    writeUInt16LE(req, 10, thisChunk);  // 长度
                    Array.Copy(cfgBytes, offset, req, 12, thisChunk);
                    byte[] pac = buildPacket(0x02, mac, req);

                    bool got = false;
                    // Each chunk is sent up to 5 times with a 500 ms wait each. This uses receive
                    // rather than receiveMatch, so a stray packet also uses up a try.
                    for (int retry = 0; retry < 5 && !got; retry++)
                    {
                        send(socket, pac, pac.Length);
                        byte[] resp = receive(socket, 500);
                        // The ACK is command 2 from this MAC with sub 1. Its status byte is not
                        // checked.
                        if (resp != null && resp.Length >= 8
                            && resp[0] == 0x02 && macMatch(resp, mac) && resp[7] == 0x01)
                        {
                            got = true;
                        }
                    }
                    // A chunk with no ACK after 5 tries aborts the whole write, and the device
                    // then gets no MD5 record.
                    if (!got)
                    {
                        ok = false;
                        break;
                    }
                    offset += thisChunk;
                    // For example, 1200 bytes go out as 512, 512 and 176, which logs 42%, 85% and
                    // 100%.
                    int pct = (int)((double)offset / (double)total * 100.0);
                    if (pct != lastPct)
                    {
                        lastPct = pct;
                        Console.WriteLine("配置进度 {0}%", pct);
                    }
                }
                if (ok)
                {
                    // MD5 大写 16 进制字符串
                    string md5 = MD5Helper.GetMd5Hash(cfgBytes, 0, total).ToUpperInvariant();
                    // The digest is sent as its 32 ASCII hex characters, not as 16 raw bytes.
                    byte[] md5Bytes = Encoding.UTF8.GetBytes(md5);
                    // Body: byte 0 is write, 1 is kind 2 (MD5), 2 to 3 hold the text length, and
                    // the text starts at 4.
                    byte[] fin = new byte[4 + md5Bytes.Length];
                    fin[0] = 0x02;  // 写
                    fin[1] = 0x02;  // 类型=md5收尾
                    writeUInt16LE(fin, 2, md5Bytes.Length);
                    Array.Copy(md5Bytes, 0, fin, 4, md5Bytes.Length);
                    byte[] pac = buildPacket(0x02, mac, fin);

                    bool md5ok = false;
                    // Up to 3 sends with 2 s each. Only a reply with sub 2 and status 200 at byte
                    // 8 counts as success; any other status just leads to another try.
                    for (int retry = 0; retry < 3 && !md5ok; retry++)
                    {
                        send(socket, pac, pac.Length);
                        byte[] resp = receive(socket, 2000);
                        if (resp != null && resp.Length >= 9
                            && resp[0] == 0x02 && macMatch(resp, mac)
                            && resp[7] == 0x02 && resp[8] == 200)
                        {
                            md5ok = true;
                        }
                    }
                    // Type 2 marks the config write. Code 200 is set only when the device
                    // confirmed the digest.
                    Result res = new Result();
                    res.type = 2;  // 配置写入
                    res.code = md5ok ? 200 : 500;
                    res.o = md5ok ? "配置写入成功" : "配置写入失败（MD5 校验或应答超时）";
                    res.showMessage = true;
                    _udpInterface.result(res);
                }
                else
                {
                    Result res = new Result();
                    res.type = 2;  // 配置写入
                    res.code = 500;
                    res.o = "配置写入失败（数据包应答超时）";
                    res.showMessage = true;
                    _udpInterface.result(res);
                }
            }
            catch (Exception e)
            {
                // Exceptions, including the one GetBytes throws for a null config, become a type 2
                // failure.
                Result res = new Result();
                res.type = 2;  // 配置写入
                res.code = 500;
                res.o = "配置写入失败（" + e.Message + "）";
                res.showMessage = true;
                _udpInterface.result(res);
            }
            finally
            {
                if (socket != null) { try { socket.Close(); } catch { } }
                _mutex.ReleaseMutex();
            }
        }

        // ---- 远程固件更新：文件补齐到 256 字节的倍数（补 0xFF），按 256 字节分包发送（命令 7），
        // 数据 = [包序号 4B 大端][1B 0][256B]，最后一包序号为 0xFFFFFFFF ----

        public void fwUpdate(DeviceInfo d, string filePath)
        {
            _mutex.WaitOne();
            Socket socket = null;
            try
            {
                byte[] mac = macStringToBytes(d.mac);
                byte[] fileBytes;
                long fileLen;
                try
                {
                    using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                    {
                        long rawLen = fs.Length;
                        // An empty file, or one larger than int.MaxValue bytes, is refused. The
                        // return still runs the finally block, which releases the mutex while no
                        // socket is open yet.
                        if (rawLen <= 0 || rawLen > 0x7FFFFFFFL)
                        {
                            fwResult(false, "固件更新失败（固件文件为空或过大）");
                            return;
                        }
                        int raw = (int)rawLen;
                        // 补齐到 256 字节的倍数
                        fileLen = (raw % 256 == 0) ? raw : (raw / 256 + 1) * 256;
                        fileBytes = new byte[fileLen];
                        int filled = 0;
                        // Read may return fewer bytes than requested, so it loops. If the file
                        // ends early, the loop below pads the rest with 0xFF like the tail.
                        while (filled < raw)
                        {
                            int n = fs.Read(fileBytes, filled, raw - filled);
                            if (n <= 0) break;
                            filled += n;
                        }
                        // 剩余部分用 FF 补齐
                        for (long i = filled; i < fileLen; i++)
                        {
                            fileBytes[i] = 0xFF;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A read failure is reported through fwResult before any packet is sent.
                    fwResult(false, "固件更新失败（读取固件文件: " + ex.Message + "）");
                    return;
                }

                // This division is exact because fileLen is a multiple of 256.
                int totalPacks = (int)(fileLen / 256);
                Console.WriteLine("[固件] 开始更新 " + Path.GetFileName(filePath) + " 大小=" + fileLen + " 字节 分包=" + totalPacks);
                // Progress 0 is reported before the socket opens. fwResult later reports -1 after
                // the outcome.
                _udpInterface.progress("fw", 0);
                socket = createSocket();

                bool ok = true;
                int failAt = 0;
                int lastPct = -1;
                for (int p = 0; p < totalPacks && ok != false; p++)
                {
                byte[] dat = new byte[4 + 1 + 256];
                // The last packet carries index 0xFFFFFFFF instead of its number, so a one-packet
                // file sends only that index. All other packets go out as 0, 1, 2 and so on.
                int pidx = (p == totalPacks - 1) ? unchecked((int)0xFFFFFFFF) : p;
                // The index is big-endian, unlike the little-endian fields of the config commands.
                dat[0] = (byte)((pidx >> 24) & 0xFF);
                dat[1] = (byte)((pidx >> 16) & 0xFF);
                dat[2] = (byte)((pidx >> 8) & 0xFF);
                dat[3] = (byte)(pidx & 0xFF);
                dat[4] = 0x00;
                Array.Copy(fileBytes, p * 256, dat, 5, 256);
                // Packet layout: the 15-byte header, the MAC, then 261 bytes of body, 282 bytes in
                // all.
                byte[] pac = buildPacket(0x07, mac, dat);

                    bool got = false;
                    // Up to 5 sends per packet with 500 ms each, so a silent device fails a packet
                    // after about 2.5 s.
                    for (int retry = 0; retry < 5 && !got; retry++)
                    {
                        send(socket, pac, pac.Length);
                        byte[] resp = receive(socket, 500);
                        // Any reply with command 7 from this MAC counts as an ACK. The sub byte
                        // and status byte are not checked. The reply carries no packet index, so
                        // once a resent packet is acknowledged, the replies its other copies may
                        // still bring are awaited and dropped; else a late one would acknowledge
                        // the next packet.
                        if (resp != null && resp.Length >= 7
                            && resp[0] == 0x07 && macMatch(resp, mac))
                        {
                            got = true;
                        }
                        // For example, an ACK on the third send (retry 2) then waits for up to two
                        // more replies, stopping at the first 500 ms that brings none.
                        for (int late = 0; got && late < retry && receive(socket, 500) != null; late++) { }
                    }
                    if (!got)
                    {
                        ok = false;
                        // failAt is 1-based because it is shown in the message.
                        failAt = p + 1;
                        break;
                    }
                    // Computed in long so that (p+1)*100 cannot overflow on large files. With 4
                    // packets the values are 25, 50, 75 and 100.
                    int pct = (int)(((p + 1) * 100L) / totalPacks);
                    if (pct != lastPct)
                    {
                        lastPct = pct;
                        Console.WriteLine("固件进度 {0}%", pct);
                        _udpInterface.progress("fw", pct);
                    }
                }

                if (ok)
                {
                    fwResult(true, "固件更新完成");
                }
                else
                {
                    fwResult(false, "固件更新失败（第 " + failAt + "/" + totalPacks + " 包无应答）");
                }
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
        /// Used for every firmware outcome, early returns included. It reports a type 2 Result
        /// first, then progress -1.
        /// </summary>
        private void fwResult(bool ok, string msg)
        {
            Result res = new Result();
            res.type = 2;
            res.code = ok ? 200 : 500;
            res.o = msg;
            res.showMessage = true;
            _udpInterface.result(res);
            _udpInterface.progress("fw", -1);
        }

        // ---- 发送单条命令（广播） ----

        public void cmdProcess(DeviceInfo d)
        {
            _mutex.WaitOne();
            Socket socket = null;
            try
            {
                byte[] mac = macStringToBytes(d.mac);
                // Sends d.cmd with the MAC and no payload; the cast keeps only the low 8 bits.
                byte[] b = buildPacket((byte)d.cmd, mac, null);
                socket = createSocket();
                send(socket, b, b.Length);
                // Waits up to 2 s for any packet and discards it. No Result is reported, whether
                // or not the device answered.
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

        // ---- IP 配置（读取：命令 5 子命令 4；应答 数据长度 2 字节 + UTF-8 JSON）----

        // 读取设备 IP 配置：结果 o = 应答 JSON
        public void getIpConfig(DeviceInfo d, string json)
        {
            _mutex.WaitOne();
            Socket socket = null;
            try
            {
                byte[] mac = macStringToBytes(d.mac);
                socket = createSocket();
                // The body comes from buildIpPayload with sub 4 and the caller's JSON, and it is
                // sent as command 5.
                byte[] pac = buildPacket(0x05, mac, buildIpPayload(0x04, json));
                // 9 字节短应答表示设备返回错误
                string reply = null;
                bool shortAck = false;
                // Up to 5 sends, each followed by up to 500 ms of matching. The loop stops on a
                // JSON reply or on a short error reply.
                for (int retry = 0; retry < 5 && reply == null && !shortAck; retry++)
                {
                    send(socket, pac, pac.Length);
                    byte[] resp = receiveMatch(socket, 0x05, mac, 0x04, 500);
                    if (resp == null) continue;
                    // A short reply ends the retries at once instead of sending again.
                    if (resp.Length == 9) { shortAck = true; break; }
                    if (resp.Length >= 11)
                    {
                        // Reply body: bytes 9 to 10 hold the JSON length and the JSON starts at
                        // 11. A zero length or a truncated body counts as no answer and leads to
                        // another send.
                        int dataLen = readUInt16LE(resp, 9);
                        if (dataLen > 0 && resp.Length >= 11 + dataLen)
                        {
                            reply = Encoding.UTF8.GetString(resp, 11, dataLen);  // 设备 IP 配置 JSON 用 UTF-8
                        }
                    }
                }
                Result res = new Result();
                res.type = ResultTypeGetIp;
                // Success carries the raw JSON text without a message. Failure tells a device
                // error apart from silence.
                if (reply != null)
                {
                    res.code = 200;
                    res.o = reply;
                    res.showMessage = false;
                }
                else
                {
                    res.code = 500;
                    res.o = shortAck ? "读取网络配置失败（设备返回错误）" : "读取网络配置失败（无应答）";
                    res.showMessage = true;
                }
                _udpInterface.result(res);
            }
            catch (Exception e)
            {
                Result res = new Result();
                res.type = ResultTypeGetIp;
                res.code = 500;
                res.o = "读取网络配置失败（" + e.Message + "）";
                res.showMessage = true;
                _udpInterface.result(res);
            }
            finally
            {
                if (socket != null) { try { socket.Close(); } catch { } }
                _mutex.ReleaseMutex();
            }
        }

        // WiFi 扫描（命令 5 子命令 5）：每次等待 8 秒，最多发送 2 次
        public void getWifiScan(DeviceInfo d)
        {
            _mutex.WaitOne();
            Socket socket = null;
            try
            {
                byte[] mac = macStringToBytes(d.mac);
                socket = createSocket();
                byte[] pac = buildPacket(0x05, mac, buildIpPayload(0x05, ""));
                string reply = null;
                bool shortAck = false;
                // Two tries of 8 s each keep _mutex held for up to about 16 s when the device
                // stays silent.
                for (int retry = 0; retry < 2 && reply == null && !shortAck; retry++)
                {
                    send(socket, pac, pac.Length);
                    // Same reply format as getIpConfig, matched on sub 5 instead.
                    byte[] resp = receiveMatch(socket, 0x05, mac, 0x05, 8000);
                    if (resp == null) continue;
                    if (resp.Length == 9) { shortAck = true; break; }
                    if (resp.Length >= 11)
                    {
                        int dataLen = readUInt16LE(resp, 9);
                        if (dataLen > 0 && resp.Length >= 11 + dataLen)
                        {
                            reply = Encoding.UTF8.GetString(resp, 11, dataLen);  // 扫描结果 JSON 用 UTF-8
                        }
                    }
                }
                Result res = new Result();
                res.type = ResultTypeWifiScan;
                if (reply != null)
                {
                    res.code = 200;
                    res.o = reply;
                    res.showMessage = false;
                }
                else
                {
                    res.code = 500;
                    res.o = shortAck ? "WiFi扫描失败（设备返回错误）" : "WiFi扫描失败（无应答）";
                    res.showMessage = true;
                }
                _udpInterface.result(res);
            }
            catch (Exception e)
            {
                Result res = new Result();
                res.type = ResultTypeWifiScan;
                res.code = 500;
                res.o = "WiFi扫描失败（" + e.Message + "）";
                res.showMessage = true;
                _udpInterface.result(res);
            }
            finally
            {
                if (socket != null) { try { socket.Close(); } catch { } }
                _mutex.ReleaseMutex();
            }
        }

        // 写入设备 IP 配置（命令 2 子命令 1）：应答第 9 字节为 200 表示成功

        public void setIpConfig(DeviceInfo d, string json)
        {
            _mutex.WaitOne();
            Socket socket = null;
            try
            {
                byte[] mac = macStringToBytes(d.mac);
                socket = createSocket();
                byte[] pac = buildPacket(0x02, mac, buildIpPayload(0x01, json));
                // -1 means no matching reply yet. Any matching reply ends the retries, whatever
                // its status.
                int code = -1;
                for (int retry = 0; retry < 5 && code < 0; retry++)
                {
                    send(socket, pac, pac.Length);
                    byte[] resp = receiveMatch(socket, 0x02, mac, 0x01, 500);
                    if (resp != null && resp.Length >= 9)
                    {
                        // The status is a single byte from 0 to 255, and only 200 counts as
                        // success.
                        code = resp[8];
                    }
                }
                Result res = new Result();
                res.type = ResultTypeSetIp;
                res.code = (code == 200) ? 200 : 500;
                res.o = (code == 200) ? "IP信息配置成功" : "IP信息配置失败";
                res.showMessage = true;
                _udpInterface.result(res);
            }
            catch (Exception e)
            {
                Result res = new Result();
                res.type = ResultTypeSetIp;
                res.code = 500;
                res.o = "IP信息配置失败（" + e.Message + "）";
                res.showMessage = true;
                _udpInterface.result(res);
            }
            finally
            {
                if (socket != null) { try { socket.Close(); } catch { } }
                _mutex.ReleaseMutex();
            }
        }

        // IP 配置命令体：子命令 1 字节 + 保留 1 字节 + 长度 2 字节（小端）+ UTF-8 JSON
        private byte[] buildIpPayload(byte sub, string json)
        {
            // A null json is sent as empty, with length 0.
            byte[] jsonBytes = Encoding.UTF8.GetBytes(json == null ? "" : json);
            byte[] payload = new byte[4 + jsonBytes.Length];
            payload[0] = sub;
            payload[1] = 0;
            // The length field is 16-bit little-endian. For example, a 300-byte JSON gives the
            // bytes 2C 01.
            writeUInt16LE(payload, 2, jsonBytes.Length);
            Array.Copy(jsonBytes, 0, payload, 4, jsonBytes.Length);
            return payload;
        }

        // ---- IP 校验 ----

        public static bool ValidateIp(string ip)
        {
            string pattern = @"^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$";
            // null is rejected before the regex, because Regex.IsMatch would throw on it.
            return ip != null && Regex.IsMatch(ip, pattern);
        }

        public static bool IsValidSubnetMask(string subnetMask)
        {
            IPAddress ip;
            // Anything IPAddress.TryParse accepts is checked byte by byte, so an IPv6 mask is
            // tested over its 16 bytes.
            if (!IPAddress.TryParse(subnetMask, out ip)) return false;
            byte[] bytes = ip.GetAddressBytes();
            bool foundZero = true;
            bool ended = false;
            for (int i = 0; i < bytes.Length; i++)
            {
                byte b = bytes[i];
                // A zero byte is accepted only if every byte after it is zero as well.
                if (b == 0)
                {
                    if (i < bytes.Length - 1)
                    {
                        for (int j = i + 1; j < bytes.Length; j++)
                        {
                            if (bytes[j] != 0) return false;
                        }
                    }
                    continue;
                }
                // After a partial byte such as 240, any further non-zero byte fails.
                if (ended) return false;
                // The scan skips the leading one bits, then the zero bits. If bits remain, a one
                // follows a zero, as in 250, and the mask fails.
                int bit = 0;
                while (bit < 8 && (b & (1 << (7 - bit))) != 0) bit++;
                while (bit < 8 && (b & (1 << (7 - bit))) == 0) bit++;
                if (bit < 8)
                {
                    foundZero = false;
                    break;
                }
                if (b != 0xFF) ended = true;
            }
            return foundZero;
        }
    }
}
