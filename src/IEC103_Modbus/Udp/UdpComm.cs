/*
 * Finds devices on the local network by UDP broadcast and reads or writes their configuration text
 * and IP settings; it also sends bare commands and firmware. Each public operation starts a worker
 * thread that takes the shared Mutex and fills the common sendBuffer. In that frame the
 * constructor fixes the header, byte 14 holds the command, bytes 15-20 hold the target MAC and the
 * payload follows. The worker broadcasts the frame to port 10006 through send and waits for
 * replies through receive or receiveOne. Replies are matched by command byte and MAC in bytes 0-6
 * and decoded by parseData, checkReslut or parseReslut, and text read from a device is assembled
 * in readConfigBuffer. Results go back through the UdpInterface captured when the operation
 * started: update for searches, result for reads and IP writes; other outcomes are only printed.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.IO;
using System.Runtime.Remoting.Messaging;

namespace IxsaNor.IEC103_Modbus.Udp
{
    public class UdpComm
    {
        /// <summary>
        /// Written into byte 11 of every outgoing frame by the constructor and never changed
        /// afterwards.
        /// </summary>
        private static byte deviceType = Convert.ToByte(0x1a);

        /// <summary>
        /// Assembly area of 4,194,304 bytes for text read from a device. parseReslut copies data in
        /// by offset, and readConfigBufferLen marks how much is valid before getDevConfig or
        /// getIPConfig decodes it as UTF-8. It is shared by all operations, so only the mutex
        /// holder may touch it.
        /// </summary>
        byte[] readConfigBuffer = new byte[4096 * 1024];
        int readConfigBufferLen;
        /// <summary>
        /// Every request goes to this port on the broadcast address; open binds the local side to a
        /// port the OS chooses.
        /// </summary>
        private const UInt16 SEND_PORT = 10006;
        private const UInt16 RECEIVE_PORT = 10007;

        /// <summary>
        /// Command codes written to request byte 14; replies carry the command back in byte 0,
        /// which parseData and the match checks in cmdProcess and fwUpdate test.
        /// </summary>
        public enum COMMAND_ : byte
        {
            _SEARCH = 0x01,
            _SET_CFG = 0x02,
            _GET_CFG = 0x05,
            REBOOT_DEVICE = 0x03,
            RESTORE_DEFCONFIG = 0x04,
            FW_UPDATE = 0x07,
        }

        /// <summary>
        /// Sub-command codes written to request byte 21 for configuration requests; parseReslut
        /// switches on reply byte 7 using the same values.
        /// </summary>
        public enum SUB_COMMAND : byte
        {
            SETIP = 0X01,
            SETDATACONFIG = 0X02,
            GETDATACONFIG = 0X03,
            GETIP = 0X04,
        }

        Thread t1;
        Thread t2;

        /// <summary>
        /// Shared outgoing frame. Bytes 0-11 are fixed by the constructor, bytes 12-14 are set per
        /// operation, bytes 15-20 take the target MAC from fullMac, and the payload follows. Only
        /// the first sendCount bytes are transmitted, so bytes left over from earlier operations
        /// beyond that count do no harm.
        /// </summary>
        public byte[] sendBuffer = new byte[65536];

        public byte[] receiveBuffer = new byte[65536];

        public Socket udpSocket = null;

        public int sendFlag;
        /// <summary>
        /// Number of leading sendBuffer bytes that send transmits; each operation sets it after
        /// filling the frame and before calling send.
        /// </summary>
        public int sendCount;

        public int receiveFlag;

        public int receiveCount;

        /// <summary>
        /// Serializes the worker threads, which all share sendBuffer, readConfigBuffer and
        /// udpSocket. Each worker takes it first and releases it in finally, so early returns
        /// inside the try still free it for the next operation.
        /// </summary>
        Mutex _mutex;

        UdpInterface _udpInterface;

        /// <summary>
        /// Local IPv4 address that open binds to; if it is unset or unparsable, open fails and send
        /// transmits nothing.
        /// </summary>
        string _locolIp;

        /// <summary>
        /// Pairs the UdpInterface captured when an operation was requested with its DeviceConfig.
        /// The worker thread gets both through its single object argument, and a later change of
        /// udpInterface does not redirect a pending operation.
        /// </summary>
        private class Parameter
        {
            public UdpInterface u;

            public object o;
        }

        /// <summary>
        /// Request for one device. mac picks the target, and a null or malformed mac aborts the
        /// operation through the exception from MacAddressStringToByteArray. config is the text to
        /// write or, for fwUpdate, the firmware file path; cmd is the command byte for cmdProcess;
        /// ip only appears in console lines.
        /// </summary>
        public class DeviceConfig
        {
            public String mac;
            public String ip;

            public String config;

            public int dataType;

            public byte[] buffer;

            public byte cmd;

            public bool showMessage;
        }

        public UdpComm()
        {
            // Fixed 11-byte ASCII signature at the start of every frame, followed by the device
            // type at byte 11; no operation writes these bytes, so each request carries them.
            sendBuffer[0] = Convert.ToByte('t');
            sendBuffer[1] = Convert.ToByte('j');
            sendBuffer[2] = Convert.ToByte('-');
            sendBuffer[3] = Convert.ToByte('s');
            sendBuffer[4] = Convert.ToByte('a');
            sendBuffer[5] = Convert.ToByte('n');
            sendBuffer[6] = Convert.ToByte('g');
            sendBuffer[7] = Convert.ToByte('e');
            sendBuffer[8] = Convert.ToByte('9');
            sendBuffer[9] = Convert.ToByte('9');
            sendBuffer[10] = Convert.ToByte('9');
            sendBuffer[11] = deviceType;
            // Placeholder command byte only: every operation writes byte 14 before it sends.
            sendBuffer[14] = Convert.ToByte(30);


            _mutex = new System.Threading.Mutex();
        }



        public void Run()
        {
        }



        /// <summary>
        /// Creates a broadcast-capable UDP socket bound to locolIp on port 0, so the OS picks the
        /// local port. If the address cannot be parsed or bound, it returns false and leaves
        /// udpSocket null.
        /// </summary>
        public bool open()
        {
            udpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            try
            {
                var address = System.Net.IPAddress.Parse(_locolIp);
                udpSocket.Bind(new IPEndPoint(address, 0));
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                udpSocket.Close();
                udpSocket = null;
                return false;
            }
            // Needed before sending to a broadcast address; without it SendTo raises a
            // SocketException.
            udpSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);
            return true;
        }

        public void close()
        {
            if (udpSocket == null)
            {
                return;
            }
            udpSocket.Close();
            udpSocket = null;
        }

        /// <summary>
        /// Opens the socket on first use; if open fails, it returns without sending anything.
        /// </summary>
        private void send()
        {
            if (udpSocket == null)
            {
                open();
            }

            if (udpSocket == null)
            {
                return;
            }

            // Every request goes to the limited broadcast address, so the device is picked by the
            // MAC inside the frame rather than by its IP.
            EndPoint sendPort = new IPEndPoint(IPAddress.Broadcast, SEND_PORT);
            udpSocket.SendTo(sendBuffer, sendCount, SocketFlags.None, sendPort);

        }

        /// <summary>
        /// Collects every reply that arrives within outtime milliseconds, decoding each through
        /// parseData into a list of DeviceInfo objects; search uses it.
        /// </summary>
        private ArrayList receive(int outtime = 10000)
        {
            DateTime start = System.DateTime.Now;

            ArrayList list = new ArrayList();

            while (true)
            {
                ArrayList checkRead = new ArrayList();
                checkRead.Add(udpSocket);

                // 设置超时时间，例如 100ms
                Socket.Select(checkRead, null, null, 100000);

                // The deadline is tested only when a 100 ms poll finds nothing ready. With outtime
                // 1000 the loop ends at the first idle poll that starts after one second has
                // passed.
                if (checkRead.Count == 0)
                {
                    if ((DateTime.Now - start).TotalMilliseconds > outtime)
                    {
                        break;//超时退出
                    }
                    continue; // 继续轮询
                }
                EndPoint remotePoint = new IPEndPoint(IPAddress.Any, 0);
                // A fresh zero-filled buffer for each datagram. parseData reads fixed offsets
                // whatever the datagram's length, so fields past the end of a short datagram
                // decode as zeros.
                byte[] rBuffer = new byte[65535];
                try
                {
                    int length = udpSocket.ReceiveFrom(rBuffer, ref remotePoint);
                    if (length > 0)
                    {
                        parseData(ref rBuffer, list);
                    }
                }
                catch (SocketException ex)
                {
                    // WouldBlock is retried; any other socket error ends collection and returns
                    // the devices gathered so far.
                    if (ex.SocketErrorCode == SocketError.WouldBlock)
                    {
                        continue;
                    }
                    Console.WriteLine("SocketException: " + ex.Message);
                    break; // 退出循环
                }
            }

            return list;
        }

        /// <summary>
        /// Waits up to outtime milliseconds for one datagram and returns exactly its bytes, or null
        /// on timeout or socket error. Select takes microseconds, so 500 becomes 500000. Callers
        /// count only the nulls as missed waits.
        /// </summary>
        private byte[] receiveOne(int outtime = 200)
        {
            ArrayList checkRead = new ArrayList();
            checkRead.Add(udpSocket);

            Socket.Select(checkRead, null, null, outtime * 1000);

            if (checkRead.Count == 0)
            {
                // 超时后， checkRead 中会被重置为空
                return null;
            }
            EndPoint remotePoint = new IPEndPoint(IPAddress.Any, 0);
            byte[] rBuffer = new byte[65535];
            try
            {
                int length = udpSocket.ReceiveFrom(rBuffer, ref remotePoint);
                if (length > 0)
                {
                    // Trimmed to the received length so callers' Length checks reflect the
                    // datagram size, unlike receive, which hands parseData the whole 65535-byte
                    // buffer.
                    byte[] result = new byte[length];
                    Buffer.BlockCopy(rBuffer, 0, result, 0, length);
                    return result;
                }
            }
            catch (SocketException ex)
            {
                if (ex.SocketErrorCode == SocketError.WouldBlock)
                {
                    return null;
                }
                Console.WriteLine("SocketException: " + ex.Message);
                return null;
            }

            return null;
        }

        /// <summary>
        /// Discards every datagram already queued on the socket, so a reply left from an earlier
        /// request is not taken as the answer to the next one. Any error just stops the draining.
        /// </summary>
        private void emptyCache()
        {
            if (udpSocket == null)
            {
                return;
            }
            byte[] rBuffer = new byte[65535];
            try
            {
                while (udpSocket.Available > 0)
                {
                    EndPoint remotePoint = new IPEndPoint(IPAddress.Any, 0);
                    udpSocket.ReceiveFrom(rBuffer, ref remotePoint);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Decodes a search reply (byte 0 is 0x01) into a DeviceInfo and appends it to list; other
        /// command bytes add nothing. Layout: bytes 1-6 MAC, bytes 7-10 IPv4, bytes 11-30 model
        /// text, byte 31 version, byte 32 model code.
        /// </summary>
        private void parseData(ref byte[] buffer, ArrayList list)
        {
            byte cmd = buffer[0];
            switch (cmd)
            {
                case 0x01:
                    {
                        DeviceInfo device = new DeviceInfo();
                        device.cmd = Convert.ToInt32(COMMAND_._SEARCH);
                        string m1 = buffer[1].ToString("X2");
                        string m2 = buffer[2].ToString("X2");
                        string m3 = buffer[3].ToString("X2");
                        string m4 = buffer[4].ToString("X2");
                        string m5 = buffer[5].ToString("X2");
                        string m6 = buffer[6].ToString("X2");
                        // For example, bytes 00 1A 2B 3C 4D 5E become 00:1A:2B:3C:4D:5E, a form
                        // that MacAddressStringToByteArray accepts back.
                        string mac = m1 + ":" + m2 + ":" + m3 + ":" + m4 + ":" + m5 + ":" + m6;

                        string ip1 = buffer[7].ToString();
                        string ip2 = buffer[8].ToString();
                        string ip3 = buffer[9].ToString();
                        string ip4 = buffer[10].ToString();
                        string ip = ip1 + "." + ip2 + "." + ip3 + "." + ip4;

                        // The 20-byte model field is NUL-padded; removing every NUL leaves just
                        // the text.
                        string model = System.Text.Encoding.UTF8.GetString(buffer, 11, 20).Replace("\0", "");

                        device.ip = ip;
                        device.mac = mac;
                        device.model = model;
                        device.version = buffer[31];
                        device.modelCode = buffer[32];

                        list.Add(device);

                        Console.WriteLine("搜索到：" + device.ip + "\t" + device.mac);
                    }
                    break;
                case 0x05:
                    break;
            }
        }

        /// <summary>
        /// Checks a reply to a configuration write. It returns -1 for a missing, short or
        /// unrecognized reply and -2 when bytes 1-6 differ from deviceMac. For command 0x02 it
        /// returns 0 when byte 7 is 1, or when byte 7 is 2 and byte 8 is 200; byte 7 of 2 with any
        /// other byte 8 returns 1.
        /// </summary>
        private int checkReslut(byte[] buffer, byte[] deviceMac)
        {
            if (buffer == null || buffer.Length < 8)
            {
                return -1;
            }

            if (buffer[1] != deviceMac[0] || buffer[2] != deviceMac[1] || buffer[3] != deviceMac[2] || buffer[4] != deviceMac[3] || buffer[5] != deviceMac[4] || buffer[6] != deviceMac[5])
            {
                return -2;
            }

            byte cmd = buffer[0];
            if (cmd == 0x02)//设置命令
            {
                if (buffer[7] == 1)
                {
                    return 0;
                }
                else if (buffer[7] == 2)
                {
                    // The length test guards byte 8, so an 8-byte reply with byte 7 of 2 returns 1
                    // instead of reading past the end.
                    if (buffer.Length > 8 && buffer[8] == 200)
                    {
                        return 0;
                    }
                    return 1;
                }
            }
            return -1;
        }

        /// <summary>
        /// Decodes a reply to a read or IP request by switching on byte 7. Negative results mean
        /// reject and keep waiting: -1 malformed, -3 command byte neither 0x05 nor 0x02, -2 MAC
        /// mismatch. 1 means a chunk was stored, 200 a finished read and 2 a checksum mismatch. For
        /// byte 7 of 0x01 the device's status byte 8 is returned unchanged.
        /// </summary>
        private int parseReslut(byte[] buffer, byte[] deviceMac)
        {
            if (buffer == null || buffer.Length < 8)
            {
                return -1;
            }

            if (buffer[0] != 0x05 && buffer[0] != 0x02)
            {
                return -3;
            }

            if (buffer[1] != deviceMac[0] || buffer[2] != deviceMac[1] || buffer[3] != deviceMac[2] || buffer[4] != deviceMac[3] || buffer[5] != deviceMac[4] || buffer[6] != deviceMac[5])
            {
                return -2;
            }

            switch (buffer[7])
            {
                case 0x03:
                    {
                        if (buffer.Length < 9)
                        {
                            return -1;
                        }
                        if (buffer[8] == 0x01)//分块发送
                        {
                            if (buffer.Length < 19)
                            {
                                return -1;
                            }
                            // All fields are little-endian. Example: bytes 9-12 of 00 10 00 00
                            // give 4096, bytes 13-16 of 00 0E 00 00 give 3584 and bytes 17-18 of
                            // 00 02 give 512, so this chunk fills bytes 3584-4095 and completes
                            // the read. A top byte of 0x80 or more makes the shifted sum negative.
                            int totalLength = buffer[9] + (buffer[10] << 8) + (buffer[11] << 16) + (buffer[12] << 24);
                            int offset = buffer[13] + (buffer[14] << 8) + (buffer[15] << 16) + (buffer[16] << 24);
                            int datalen = buffer[17] + (buffer[18] << 8);

                            // Rejects negative values from such top bytes, totals larger than the
                            // buffer, chunks that would end past the buffer, and lengths that
                            // claim more bytes than the datagram holds.
                            if (totalLength < 0 || totalLength > readConfigBuffer.Length
                                || offset < 0 || offset > readConfigBuffer.Length - datalen
                                || datalen > buffer.Length - 19)
                            {
                                return -1;
                            }

                            Buffer.BlockCopy(buffer, 19, readConfigBuffer, offset, datalen);
                            // The length becomes valid only when the chunk that ends exactly at
                            // totalLength arrives. Offsets let chunks land in any order, but a
                            // chunk ending anywhere else leaves readConfigBufferLen unchanged.
                            if (offset + datalen == totalLength)//接收完毕
                            {
                                readConfigBufferLen = totalLength;
                            }

                            return 1;
                        }
                        else if (buffer[8] == 0x02)//校验readConfigBuffer有效字符串
                        {
                            if (buffer.Length < 11)
                            {
                                return -1;
                            }
                            int datalen = buffer[9] + (buffer[10] << 8);
                            if (datalen > buffer.Length - 11)
                            {
                                return -1;
                            }
                            // Both sides are uppercased so the comparison ignores case: the MD5 of
                            // the first readConfigBufferLen bytes against the hex text the device
                            // sent from byte 11.
                            string _md5 = MD5Helper.GetMd5Hash(readConfigBuffer, 0, readConfigBufferLen).ToUpper();
                            string md5 = System.Text.Encoding.UTF8.GetString(buffer, 11, datalen).ToUpper();

                            if (_md5 != md5)
                            {
                                return 2;
                            }
                            return 200;
                        }
                    }
                    break;
                // IP reply: the whole text arrives in one datagram, with its 16-bit length at
                // bytes 9-10 and the text from byte 11; byte 8 is not checked.
                case 0x04:
                    {
                        if (buffer.Length < 11)
                        {
                            return -1;
                        }
                        int datalen = buffer[9] + (buffer[10] << 8);
                        if (datalen > buffer.Length - 11 || datalen > readConfigBuffer.Length)
                        {
                            return -1;
                        }
                        readConfigBufferLen = datalen;
                        Buffer.BlockCopy(buffer, 11, readConfigBuffer, 0, readConfigBufferLen);
                        return 200;
                    }
                case 0x01:
                    if (buffer.Length < 9)
                    {
                        return -1;
                    }
                    // setIPConfig stops waiting on 0 and on 200 or more, and prints a failure line
                    // for 0 and a success line for 200.
                    return buffer[8];
            }
            return -1;
        }


        public UdpInterface udpInterface
        {
            get
            {
                return _udpInterface;
            }
            set
            {
                _udpInterface = value;
            }
        }

        public string locolIp
        {
            get
            {
                return _locolIp;
            }
            set
            {
                _locolIp = value;
            }
        }

        /// <summary>
        /// Starts a search on a new thread and returns at once; the device list arrives later
        /// through UdpInterface.update, called on that worker thread.
        /// </summary>
        public void search()
        {
            Thread s = new System.Threading.Thread(new ParameterizedThreadStart(this.search));
            s.Start(_udpInterface);
        }

        private void search(object obj)
        {
            _mutex.WaitOne();

            UdpInterface u = (UdpInterface)obj;

            // A search frame is just the 15-byte header, with no MAC and no payload.
            sendBuffer[14] = Convert.ToByte(COMMAND_._SEARCH);
            sendBuffer[12] = 0;
            sendBuffer[13] = 1;

            sendCount = 15;
            try
            {
                // Draining first keeps stale replies out of the list; receive then gathers replies
                // for one second.
                emptyCache();
                send();

                ArrayList list = receive(1000);
                // update runs on the worker thread while the mutex is still held.
                u.update(list);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Reads the device's configuration text on a worker thread. The caller gets a Result of
        /// type 3 through UdpInterface.result, or nothing if the device stops answering.
        /// </summary>
        public void getDevConfig(DeviceConfig config)
        {
            Thread s = new System.Threading.Thread(this.getDevConfig);
            Parameter p = new Parameter();
            p.u = _udpInterface;
            p.o = config;
            s.Start(p);
        }

        private void getDevConfig(object obj)
        {
            _mutex.WaitOne();

            Parameter p = (Parameter)obj;

            sendBuffer[14] = Convert.ToByte(COMMAND_._GET_CFG);
            sendBuffer[12] = 0;
            sendBuffer[13] = 1;

            DeviceConfig config = (DeviceConfig)p.o;

            try
            {
                fullMac(config.mac);

                byte[] sendMac = MacAddressStringToByteArray(config.mac);

                sendBuffer[21] = Convert.ToByte(SUB_COMMAND.GETDATACONFIG);
                sendCount = 22;

                // Clears the assembly buffer, so positions that no chunk fills decode as NUL
                // characters.
                Array.Clear(readConfigBuffer, 0, readConfigBuffer.Length);

                // The request is sent only once; later rounds only listen, so if it is lost the
                // read ends after five empty 500 ms waits.
                send();
                int index = 0;
                byte[] recv;
                int resule;
                while (true)
                {
                    recv = receiveOne(500);
                    if (recv == null)
                    {
                        // Counts consecutive empty waits. Any reply, even a rejected one, resets
                        // the count, so five silent waits in a row (about 2.5 s) end the read with
                        // no callback.
                        index++;
                        if (index < 5)
                        {
                            continue;
                        }
                        Console.WriteLine("读取失败，无数据");
                        return;
                    }
                    index = 0;
                    resule = parseReslut(recv, sendMac);
                    // 200 and 2 both come from the checksum step, so the loop ends only once the
                    // device sends its hash; chunk replies (1) and rejects keep it waiting.
                    if (resule == 200 || resule == 2)
                    {
                        break;
                    }
                }
                Result result = new Result();
                result.type = Convert.ToInt32(SUB_COMMAND.GETDATACONFIG);
                result.code = resule;
                // The text is decoded even on a checksum mismatch; a code of 2 tells the caller it
                // differs from what the device hashed.
                result.o = System.Text.Encoding.UTF8.GetString(readConfigBuffer, 0, readConfigBufferLen);

                if (resule == 200)
                {
                    Console.WriteLine("配置读取完成 " + config.ip);
                }
                else
                {
                    Console.WriteLine("配置读取失败 " + config.ip);
                }
                result.showMessage = config.showMessage;
                p.u.result(result);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Writes configuration text to the device on a worker thread; the outcome is only printed
        /// to the console.
        /// </summary>
        public void writeDevConfig(DeviceConfig config)
        {
            Thread s = new System.Threading.Thread(this.writeDevConfig);
            Parameter p = new Parameter();
            p.u = _udpInterface;
            p.o = config;
            s.Start(p);
        }

        private void writeDevConfig(object obj)
        {
            int index = 0;
            _mutex.WaitOne();

            Parameter p = (Parameter)obj;

            sendBuffer[14] = Convert.ToByte(COMMAND_._SET_CFG);
            sendBuffer[12] = 0;
            sendBuffer[13] = 1;

            sendCount = 15;

            DeviceConfig config = (DeviceConfig)p.o;

            try
            {
                fullMac(config.mac);

                byte[] sendMac = MacAddressStringToByteArray(config.mac);
                emptyCache();
                byte[] data = System.Text.Encoding.UTF8.GetBytes(config.config);

                // Chunk-phase frame: byte 22 is 1, bytes 23-26 hold the total length, bytes 27-30
                // the chunk offset and bytes 31-32 the chunk length, all little-endian, with the
                // payload from byte 33.
                sendBuffer[21] = Convert.ToByte(SUB_COMMAND.SETDATACONFIG);
                sendBuffer[22] = 1;


                sendBuffer[23] = Convert.ToByte(data.Length & 0x0ff);
                sendBuffer[24] = Convert.ToByte((data.Length >> 8) & 0x0ff);
                sendBuffer[25] = Convert.ToByte((data.Length >> 16) & 0x0ff);
                sendBuffer[26] = Convert.ToByte((data.Length >> 24) & 0x0ff);
                int offset = 0;
                while (offset < data.Length)
                {
                    // Chunks are at most 512 bytes. Example: 1300 bytes go out as 512 at offset 0,
                    // 512 at 512 and 276 at 1024, with sendCount 545, 545 and 309. Empty text
                    // skips this loop and goes straight to the checksum step.
                    int length = Math.Min(data.Length - offset, 512);
                    sendBuffer[27] = Convert.ToByte(offset & 0x0ff);
                    sendBuffer[28] = Convert.ToByte((offset >> 8) & 0x0ff);
                    sendBuffer[29] = Convert.ToByte((offset >> 16) & 0x0ff);
                    sendBuffer[30] = Convert.ToByte((offset >> 24) & 0x0ff);

                    sendBuffer[31] = Convert.ToByte(length & 0x0ff);
                    sendBuffer[32] = Convert.ToByte((length >> 8) & 0x0ff);
                    Buffer.BlockCopy(data, offset, sendBuffer, 33, length);
                    sendCount = 33 + length;

                    offset = (offset + length);
                    index = 0;
                    // Each chunk gets up to three send attempts, each with a 500 ms wait, and the
                    // queue is drained before each so only a reply to that send counts. If index
                    // reaches 3, every attempt failed and the write stops.
                    for (; index < 3; index++)
                    {
                        emptyCache();
                        send();
                        byte[] recv = receiveOne(500);

                        if (checkReslut(recv, sendMac) == 0)
                        {
                            break;
                        }
                    }
                    if (index == 3)
                    {
                        Console.WriteLine("配置失败1");
                        return;
                    }

                }
                // Checksum phase: byte 22 is 2, bytes 23-24 hold the length of the MD5 hex text of
                // the whole config, and the text starts at byte 25.
                sendBuffer[22] = 2;

                string md5 = MD5Helper.GetMd5Hash(data);

                byte[] md5bytes = System.Text.Encoding.UTF8.GetBytes(md5);

                sendBuffer[23] = Convert.ToByte(md5bytes.Length & 0x0ff);
                sendBuffer[24] = Convert.ToByte((md5bytes.Length >> 8) & 0x0ff);

                Buffer.BlockCopy(md5bytes, 0, sendBuffer, 25, md5bytes.Length);
                sendCount = md5bytes.Length + 25;
                index = 0;
                int result = -1;
                for (; index < 3; index++)
                {
                    emptyCache();
                    send();
                    byte[] recv = receiveOne(200);
                    result = checkReslut(recv, sendMac);
                    // 1 also ends the retries, because checkReslut returns it only for a matching
                    // reply whose byte 8 is not 200.
                    if (result == 0 || result == 1)
                    {
                        break;
                    }
                }
                // A result still at -1 or -2 here means none of the three attempts got a matching
                // reply.
                if (result == 0)
                {
                    Console.WriteLine("配置完成");
                }
                else if (result == 1)
                {
                    Console.WriteLine("配置失败2");
                }
                else
                {
                    Console.WriteLine("配置失败3");
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Reads the device's IP settings text on a worker thread; the caller gets a Result of type
        /// 4 through UdpInterface.result.
        /// </summary>
        public void getIpConfig(DeviceConfig config)
        {
            Thread s = new System.Threading.Thread(this.getIPConfig);
            Parameter p = new Parameter();
            p.u = _udpInterface;
            p.o = config;
            s.Start(p);
        }

        private void getIPConfig(object obj)
        {
            _mutex.WaitOne();

            Parameter p = (Parameter)obj;

            sendBuffer[14] = Convert.ToByte(COMMAND_._GET_CFG);
            sendBuffer[12] = 0;
            sendBuffer[13] = 1;

            DeviceConfig config = (DeviceConfig)p.o;

            try
            {
                fullMac(config.mac);

                byte[] sendMac = MacAddressStringToByteArray(config.mac);

                sendBuffer[21] = Convert.ToByte(SUB_COMMAND.GETIP);
                sendCount = 22;

                emptyCache();

                int index = 0;
                byte[] recv;
                int resule;
                while (true)
                {
                    // Unlike getDevConfig, the request is resent every round, including after a
                    // rejected reply.
                    send();
                    recv = receiveOne(500);
                    if (recv == null)
                    {
                        index++;
                        if (index < 5)
                        {
                            continue;
                        }
                        Console.WriteLine("读取失败，无数据");
                        return;
                    }
                    index = 0;
                    resule = parseReslut(recv, sendMac);
                    // Only 200 ends the loop. Any other reply resets the miss counter and resends,
                    // so the wait restarts whenever unmatched replies arrive.
                    if (resule == 200)
                    {
                        break;
                    }
                }
                Result result = new Result();
                result.type = Convert.ToInt32(SUB_COMMAND.GETIP);
                result.code = resule;
                // readConfigBuffer holds the text just copied in by the 0x04 branch of
                // parseReslut.
                result.o = System.Text.Encoding.UTF8.GetString(readConfigBuffer, 0, readConfigBufferLen);
                p.u.result(result);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }
        /// <summary>
        /// Sends new IP settings text to the device; the caller gets a Result of type 1 whose code
        /// is the device's status byte.
        /// </summary>
        public void setIpConfig(DeviceConfig config)
        {
            Thread s = new System.Threading.Thread(this.setIPConfig);
            Parameter p = new Parameter();
            p.u = _udpInterface;
            p.o = config;
            s.Start(p);
        }

        private void setIPConfig(object obj)
        {
            _mutex.WaitOne();

            Parameter p = (Parameter)obj;

            sendBuffer[14] = Convert.ToByte(COMMAND_._SET_CFG);
            sendBuffer[12] = 0;
            sendBuffer[13] = 1;

            DeviceConfig config = (DeviceConfig)p.o;

            try
            {
                fullMac(config.mac);

                byte[] sendMac = MacAddressStringToByteArray(config.mac);

                sendBuffer[21] = Convert.ToByte(SUB_COMMAND.SETIP);
                byte[] temp = System.Text.Encoding.UTF8.GetBytes(config.config);

                // IP frame: byte 22 is 0, bytes 23-24 hold the length little-endian, and the text
                // starts at byte 25. Text longer than 65511 bytes does not fit in sendBuffer, and
                // the exception ends the operation.
                sendBuffer[22] = 0;
                sendBuffer[23] = Convert.ToByte(temp.Length & 0x0ff);
                sendBuffer[24] = Convert.ToByte((temp.Length >> 8) & 0x0ff);

                Buffer.BlockCopy(temp, 0, sendBuffer, 25, temp.Length);
                sendCount = 25 + temp.Length;

                emptyCache();

                int index = 0;
                byte[] recv;
                int resule;
                while (true)
                {
                    send();
                    recv = receiveOne(500);
                    if (recv == null)
                    {
                        index++;
                        if (index < 5)
                        {
                            continue;
                        }
                        Console.WriteLine("读取失败，无数据");
                        return;
                    }
                    index = 0;
                    resule = parseReslut(recv, sendMac);
                    // Leaves the loop when the status is 0 (failure) or 200 or higher. Other
                    // replies are retried.
                    if (resule == 0 || resule >= 200)
                    {
                        break;
                    }
                }
                Result result = new Result();
                result.type = Convert.ToInt32(SUB_COMMAND.SETIP);
                // result.o is left null; codes above 200 still reach the caller, just without a
                // console line.
                result.code = resule;

                if (resule == 0)
                {
                    Console.WriteLine("IP信息配置失败");
                }
                else if (resule == 200)
                {
                    Console.WriteLine("IP信息配置成功");
                }
                p.u.result(result);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Sends a bare command, such as reboot or factory reset, to one device and waits for the
        /// device to echo it.
        /// </summary>
        public void cmdProcess(DeviceConfig config)
        {
            Thread s = new System.Threading.Thread(this.cmdProcess);
            Parameter p = new Parameter();
            p.u = _udpInterface;
            p.o = config;
            s.Start(p);
        }

        private void cmdProcess(object obj)
        {
            _mutex.WaitOne();

            Parameter p = (Parameter)obj;

            DeviceConfig config = (DeviceConfig)p.o;

            // The caller's command byte goes straight into byte 14, and sendCount 21 sends only
            // the header and MAC.
            sendBuffer[14] = Convert.ToByte(config.cmd);
            sendBuffer[12] = 0;
            sendBuffer[13] = 1;

            try
            {
                fullMac(config.mac);

                byte[] sendMac = MacAddressStringToByteArray(config.mac);

                sendCount = 21;

                emptyCache();

                int index = 0;
                while (true)
                {
                    send();
                    byte[] recv = receiveOne(500);
                    if (recv == null)
                    {
                        index++;
                        if (index < 5)
                        {
                            continue;
                        }
                        Console.WriteLine("执行失败，超时");
                        return;
                    }
                    // Replies too short to hold the command and MAC are skipped without touching
                    // the miss counter, and the request is resent.
                    if (recv.Length < 7)
                    {
                        continue;
                    }
                    index = 0;
                    // Accepts only a reply that echoes this command with the target MAC; anything
                    // else causes a resend.
                    if (recv[0] != config.cmd || recv[1] != sendMac[0] || recv[2] != sendMac[1] || recv[3] != sendMac[2] || recv[4] != sendMac[3] || recv[5] != sendMac[4] || recv[6] != sendMac[5])
                    {
                        continue;
                    }
                    break;
                }
                // Only reboot and factory reset get a console line; other commands end silently
                // once acknowledged.
                if (config.cmd == Convert.ToByte(COMMAND_.REBOOT_DEVICE))
                {
                    Console.WriteLine("设备重启中，请稍后！");
                }
                else if (config.cmd == Convert.ToByte(COMMAND_.RESTORE_DEFCONFIG))
                {
                    Console.WriteLine("设备已恢复出厂设置！请等待设备重启后再操作。");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Sends the firmware file named by config.config to one device in 256-byte packets on a
        /// worker thread; progress and the outcome are only printed.
        /// </summary>
        public void fwUpdate(DeviceConfig config)
        {
            Thread s = new System.Threading.Thread(this.fwUpdate);
            Parameter p = new Parameter();
            p.u = _udpInterface;
            p.o = config;
            s.Start(p);
        }

        private void fwUpdate(object obj)
        {
            _mutex.WaitOne();

            Parameter p = (Parameter)obj;
            DeviceConfig config = (DeviceConfig)p.o;

            sendBuffer[14] = Convert.ToByte(COMMAND_.FW_UPDATE);
            // Bytes 12-13 are 0x01 and 0x0C here, where the other operations write 0 and 1.
            sendBuffer[12] = 0x01;
            sendBuffer[13] = 0x0C;
            try
            {
                fullMac(config.mac);

                byte[] sendMac = MacAddressStringToByteArray(config.mac);

                sendCount = 21;

                emptyCache();

                int index = 0;

                FileStream fs = new FileStream(config.config, FileMode.Open, FileAccess.Read);

                long fileSize = fs.Length;
                // Rounds the size up to a multiple of 256 and fills the tail with 0xFF. Example: a
                // 1000-byte file becomes 1024 bytes in four packets, with bytes 1000-1023 set to
                // 0xFF. An empty file sends nothing.
                if ((fileSize % 256) != 0)
                {
                    fileSize = (((fileSize / 256) + 1) * 256);
                }

                byte[] buffer = new byte[fileSize];
                fs.Read(buffer, 0, (int)fs.Length);

                for (long i = fs.Length; i < fileSize; i++)
                {
                    buffer[i] = 0xff;
                }
                fs.Close();
                UInt32 packNum = 0;
                UInt32 v = 0;
                for (; packNum < (fileSize / 256); packNum++)
                {
                    // Packet layout: packet number in bytes 21-24, big-endian unlike the other
                    // numeric fields; byte 25 zero; 256 data bytes from byte 26, so sendCount is
                    // 282.
                    Buffer.BlockCopy(buffer, 256 * (int)packNum, sendBuffer, 26, 256);
                    // The last packet carries UInt32.MaxValue as an end marker in place of its
                    // index; for four packets the numbers sent are 0, 1, 2 and 0xFFFFFFFF.
                    if (packNum == (fileSize / 256 - 1))
                    {
                        packNum = UInt32.MaxValue;
                    }
                    sendBuffer[21] = Convert.ToByte((packNum >> 24) & 0xff);
                    sendBuffer[22] = Convert.ToByte((packNum >> 16) & 0xff);
                    sendBuffer[23] = Convert.ToByte((packNum >> 8) & 0xff);
                    sendBuffer[24] = Convert.ToByte((packNum) & 0xff);
                    sendBuffer[25] = 0;
                    sendCount = 282;
                    index = 0;
                    // Drained once per packet; each packet is then resent until acknowledged, and
                    // five consecutive empty waits end the update.
                    emptyCache();
                    while (true)
                    {
                        send();
                        byte[] recv = receiveOne(500);
                        if (recv == null)
                        {
                            index++;
                            if (index < 5)
                            {
                                continue;
                            }
                            Console.WriteLine("执行失败，超时");
                            // A timed-out packet ends the update, so no later packet is sent.
                            return;
                        }
                        if (recv.Length < 7)
                        {
                            continue;
                        }
                        index = 0;
                        if (recv[0] != Convert.ToByte(COMMAND_.FW_UPDATE) || recv[1] != sendMac[0] || recv[2] != sendMac[1] || recv[3] != sendMac[2] || recv[4] != sendMac[3] || recv[5] != sendMac[4] || recv[6] != sendMac[5])
                        {
                            continue;
                        }
                        break;
                    }
                    // Leaving here is required: packNum++ on MaxValue would wrap to 0 and start
                    // sending the file again.
                    if ((packNum == UInt32.MaxValue))
                    {
                        v = 100;
                        Console.WriteLine("正在更新，100%\r\n更新完成。");
                        break;
                    }
                    // Percent is computed from packNum over the padded size. For 1024 bytes,
                    // packet 0 gives 0, which equals the starting v, so nothing prints; packets 1
                    // and 2 print 25% and 50%.
                    if (v != ((packNum * 256 * 100) / fileSize))
                    {

                        v = Convert.ToUInt32(packNum * 256 * 100 / fileSize);
                        Console.WriteLine("正在更新，" + v + "%");
                    }


                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }
        /// <summary>
        /// Writes the 6 MAC bytes into sendBuffer bytes 15-20; a bad string throws before anything
        /// is sent.
        /// </summary>
        private void fullMac(string mac)
        {
            Buffer.BlockCopy(MacAddressStringToByteArray(mac), 0, sendBuffer, 15, 6);
        }

        /// <summary>
        /// Accepts 12 hex digits with optional ':' or '-' separators. A wrong length throws
        /// ArgumentException, and a non-hex pair throws from Convert.ToByte. In the worker threads
        /// this happens inside the try, so the mutex is still released.
        /// </summary>
        public static byte[] MacAddressStringToByteArray(string macAddress)
        {
            // 移除所有分隔符（冒号或短横线）
            macAddress = macAddress.Replace("-", "").Replace(":", "");

            // 确保MAC地址长度为12个字符（6个字节）
            if (macAddress.Length != 12)
            {
                throw new ArgumentException("Invalid MAC address format.");
            }

            // 创建字节数组
            byte[] macBytes = new byte[6];

            // 将每个字符对转换为字节
            for (int i = 0; i < 6; i++)
            {
                string byteValue = macAddress.Substring(i * 2, 2);
                // Example: 00-1A-2B-3C-4D-5E strips to 001A2B3C4D5E, and pair i = 1 is 1A, stored
                // as 0x1A.
                macBytes[i] = Convert.ToByte(byteValue, 16);
            }

            return macBytes;
        }

        public static bool ValidateIp(string ip)
        {
            string pattern = @"^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$";

            if (Regex.IsMatch(ip, pattern))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Checks that each byte of the parsed address is a run of 1 bits followed by 0 bits, and
        /// that every byte after a zero byte is zero; anything TryParse rejects returns false.
        /// </summary>
        public static bool IsValidSubnetMask(string subnetMask)
        {
            IPAddress maskAddress;
            if (!IPAddress.TryParse(subnetMask, out maskAddress))
            {
                return false;
            }

            byte[] bytes = maskAddress.GetAddressBytes();
            bool foundZero = true;

            for (int i = 0; i < bytes.Length; i++)
            {
                byte b = bytes[i];

                if (b == 0)
                {
                    if (i < bytes.Length - 1)
                    {
                        for (int j = i + 1; j < bytes.Length; j++)
                        {
                            if (bytes[j] != 0)
                            {
                                return false;
                            }
                        }
                    }
                    continue;
                }
                else
                {
                    int j = 0;
                    while (j < 8 && (b & (1 << (7 - j))) != 0)
                    {
                        j++;
                    }

                    while (j < 8 && (b & (1 << (7 - j))) == 0)
                    {
                        j++;
                    }

                    if (j < 8)
                    {
                        foundZero = false;
                        break;
                    }
                }
            }

            return foundZero;
        }



    }

}
