/*
 * Finds devices and configures them over UDP. Every request is built in one shared sendBuffer and
 * sent to SEND_PORT by send(), which opens a socket bound to locolIp when none exists. Each public
 * operation starts its own thread, and that thread holds _mutex for the whole exchange, so
 * operations run one at a time over the shared buffers and socket. Replies are read through
 * Select-based receive or receiveOne, matched to the target MAC in bytes 1–6, and decoded by
 * parseData, checkReslut or parseReslut. Search lists go to UdpInterface.update and read or IP
 * results go to UdpInterface.result; the other operations only log.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace IxsaNor.TCP_IEC104.Udp
{
    public class UdpComm
    {
        //声明
        private const UInt16 SEND_PORT = 10006;
        private const UInt16 RECEIVE_PORT = 10007;
        private Thread t1;
        private Thread t2;
        /// <summary>
        /// Outgoing frame reused by every operation, and only the first sendCount bytes are sent.
        /// Bytes 12–14 and the payload from byte 15 are rewritten for each request, so two threads
        /// filling it at once would mix their frames; every worker writes it only while holding
        /// _mutex.
        /// </summary>
        public Byte[] sendBuffer = new Byte[65536];
        public Byte[] receiveBuffer = new Byte[65536 * 100];
        public Socket udpSocket;
        public int sendFlag;
        /// <summary>
        /// Count of leading sendBuffer bytes that send() transmits. Each operation sets it after
        /// filling its payload, so bytes left past it by an earlier, longer request never go out.
        /// </summary>
        public int sendCount;
        public int receiveFlag;
        public int receiveCount;
        /// <summary>
        /// Assembly area (4 MiB) for configuration text read back from a device. parseReslut copies
        /// each chunk to its stated offset, readConfigBufferLen marks how much is valid, and
        /// getDevConfig clears it before each read.
        /// </summary>
        private byte[] readConfigBuffer = new Byte[1024 * 1024 * 4];
        /// <summary>
        /// Serialises the worker threads started by the public methods. Each worker calls WaitOne
        /// and releases the mutex in its own finally, which matters because a Mutex must be
        /// released by the thread that acquired it.
        /// </summary>
        private Mutex _mutex;
        private UdpInterface _udpInterface;
        /// <summary>
        /// Local IPv4 address that open() binds to. It must be set before the first send, because
        /// IPAddress.Parse fails on null or malformed text and open() then returns false.
        /// </summary>
        private string _locolIp;
        /// <summary>
        /// Valid byte count in readConfigBuffer. It is set when a chunk ends exactly at the
        /// announced total, or when a single-reply payload (sub-status 0x04) replaces the buffer.
        /// </summary>
        private int readConfigBufferLen;
        private static byte deviceType = 0x22;

        /// <summary>
        /// 指令枚举
        /// </summary>
        public enum COMMAND_ : byte
        {
            /// <summary>
            /// These values go into frame byte 14. Replies echo the command in byte 0, and
            /// parseData, checkReslut and cmdProcess use that byte to tell reply kinds apart.
            /// </summary>
            _SEARCH = 0x01,
            _SET_CFG = 0x02,
            _GET_CFG = 0x05,
            REBOOT_DEVICE = 0x03,
            RESTORE_DEFCONFIG = 0x04,
            FW_UPDATE = 0x07
        }

        /// <summary>
        /// 子指令
        /// </summary>
        public enum SUB_COMMAND : byte
        {
            /// <summary>
            /// Placed in frame byte 21, right after the 6-byte MAC at bytes 15–20, for _GET_CFG and
            /// _SET_CFG requests.
            /// </summary>
            SETIP = 0x1,
            SETDATACONFIG = 0x2,
            GETDATACONFIG = 0x3,
            GETIP = 0x4
        }

        /// <summary>
        /// 构造
        /// </summary>
        public UdpComm()
        {
            //0-10		帧头
            sendBuffer[0] = 0x74;
            sendBuffer[1] = 0x6A;
            sendBuffer[2] = 0x2D;
            sendBuffer[3] = 0x73;
            sendBuffer[4] = 0x61;
            sendBuffer[5] = 0x6E;
            sendBuffer[6] = 0x67;
            sendBuffer[7] = 0x65;
            sendBuffer[8] = 0x39;
            sendBuffer[9] = 0x39;
            sendBuffer[10] = 0x39;
            //11		设备类型
            sendBuffer[11] = deviceType;
            //12-13	数据长度（uint16_t，数据内容长度，高位前，低位后）
            //14		指令码
            sendBuffer[14] = (byte)0x1E;
            // Bytes 0–11 are written only here, and later code never overwrites them. The command
            // byte 0x1E at 14 is only a default, because each operation sets byte 14 before it
            // sends.
            _mutex = new Mutex();

        }

        public void Run()
        {
        }


        /// <summary>
        /// 打开udp
        /// </summary>
        /// <returns></returns>
        public bool open()
        {
            // Each call makes a new IPv4 UDP socket and binds it to locolIp with port 0, so the OS
            // picks a free local port. Device replies arrive on that same port.
            udpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            try
            {
                IPAddress ipadr = IPAddress.Parse(_locolIp);
                udpSocket.Bind(new IPEndPoint(ipadr, 0));
            }
            catch (Exception ex)
            {

                // A bad or unset address, or a failed bind, leaves udpSocket null. send() then
                // skips the transmission and the caller's wait simply times out.
                Console.WriteLine(ex.ToString());
                udpSocket.Close();
                udpSocket = null;
                return false;
            }

            // SendTo a broadcast address fails unless this socket option is enabled.
            udpSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);//启用广播模式

            return true;
        }

        /// <summary>
        /// 关闭udp
        /// </summary>
        public void close()
        {
            // Once udpSocket is null, further calls return immediately.
            if (udpSocket == null)
            {
                return;
            }

            udpSocket.Close();
            udpSocket = null;
        }

        /// <summary>
        /// 发送 udp
        /// </summary>
        private void send()
        {
            // Opens the socket lazily on first use. If open() fails the frame is dropped silently,
            // and callers see it only as an empty receive.
            if (udpSocket == null)
            {
                open();
            }

            if (udpSocket == null)
            {
                return;
            }
            EndPoint clientPoint = new IPEndPoint(IxsaNor.BACnetMqttGateway.Library.MyTool.DeviceAddress(IPAddress.Broadcast), SEND_PORT);   //绑定对方Ip及端口
            // Sends exactly sendCount bytes of sendBuffer to the endpoint built above.
            udpSocket.SendTo(sendBuffer, sendCount, SocketFlags.None, clientPoint);
        }

        /// <summary>
        /// 接收 udp
        /// </summary>
        /// <param name="outtime">接收超时,毫秒</param>
        /// <returns>设备列表</returns>
        private ArrayList receive(int outtime = 10000)
        {

            // Gathers every search reply into devList. The outtime limit is checked only when a
            // 100 ms poll finds nothing, so a steady stream of replies keeps the loop running past
            // outtime.
            DateTime nowTime = DateTime.Now;
            ArrayList devList = new ArrayList();


            while (true)
            {
                ArrayList receiveList = new ArrayList();
                receiveList.Add(udpSocket);
                // Select takes microseconds, so 100 * 1000 is a 100 ms wait. It removes the socket
                // from the list when nothing is readable, and the Count test below relies on that.
                Socket.Select(receiveList, null, null, 100 * 1000);
                if (receiveList.Count == 0)
                {
                    if ((DateTime.Now - nowTime).TotalMilliseconds > outtime)
                    {
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }
                EndPoint endPoint = new IPEndPoint(IPAddress.Any, 0);
                // 65535 bytes holds any IPv4 UDP payload, so a datagram is never truncated.
                Byte[] recBuffer = new Byte[65535];
                try
                {
                    int size = udpSocket.ReceiveFrom(recBuffer, ref endPoint); //等待接收数据  
                    if (size > 0)
                    {
                        // parseData receives the whole 65535-byte array, not just size bytes, so
                        // any field past the end of the datagram reads as zero.
                        parseData(ref recBuffer, devList);
                    }
                }
                catch (SocketException e)
                {
                    // WouldBlock means no datagram was ready after all, so the loop polls again.
                    // Any other socket error ends collection and returns the devices found so far.
                    if (e.SocketErrorCode == SocketError.WouldBlock)
                    {
                        continue;
                    }
                    Console.WriteLine("SocketException: " + e.ToString());

                    break;
                }
            }


            return devList;

        }

        /// <summary>
        /// 接收一次
        /// </summary>
        /// <param name="outtime"></param>
        /// <returns></returns>
        private byte[] receiveOne(int outtime = 200)
        {
            // Waits up to outtime ms for one datagram. It returns a copy trimmed to the exact
            // length, or null on timeout, error or an empty datagram; the callers count each null
            // as one retry.
            ArrayList receiveList = new ArrayList();
            receiveList.Add(udpSocket);
            Socket.Select(receiveList, null, null, outtime * 1000);

            if (receiveList.Count == 0)
            {
                //超时
                return null;
            }

            EndPoint endPoint = new IPEndPoint(IPAddress.Any, 0);
            Byte[] recBuffer = new Byte[65535];
            try
            {

                int size = udpSocket.ReceiveFrom(recBuffer, ref endPoint); //等待接收数据  
                if (size > 0)
                {
                    // The trim matters because checkReslut, parseReslut and the echo checks use
                    // buffer.Length as their bounds.
                    Byte[] buffer = new Byte[size];
                    Buffer.BlockCopy(recBuffer, 0, buffer, 0, size);
                    return buffer;
                }
            }
            catch (SocketException e)
            {
                if (e.SocketErrorCode == SocketError.WouldBlock)
                {
                    return null;
                }
                Console.WriteLine("SocketException: " + e.ToString());
                return null;
            }

            return null;
        }
        /// <summary>
        /// 清空udp socket缓冲区
        /// </summary>
        private void emptyCache()
        {
            // Drains datagrams left from earlier exchanges, so a late reply to a previous request
            // is not taken as the answer to the next one. Every operation calls it before sending.
            if (udpSocket == null)
            {
                return;
            }


            Byte[] buffer = new Byte[65535];
            try
            {
                // Available counts bytes already queued, so the loop reads only what has arrived
                // and does not wait for more. Exceptions are ignored because the draining is only
                // preparatory.
                while (udpSocket.Available > 0)
                {
                    EndPoint endPoint = new IPEndPoint(IPAddress.Any, 0);
                    int size = udpSocket.ReceiveFrom(buffer, ref endPoint); //等待接收数据  
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 解析接收到的数据
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="list"></param>
        private void parseData(ref byte[] buffer, ArrayList list)
        {
            if (buffer[0] == 0x01)
            {
                //名称（20字节，ASCII编码）
                //部分应用可能会获取设备名称，因此协议设计的时候加上，并要求设计返回
                DeviceInfo dev = new DeviceInfo();
                dev.cmd = Convert.ToInt32(COMMAND_._SEARCH);
                // X2 gives two uppercase hex digits per byte; for example 0x0A becomes "0A", so
                // the MAC reads like 00:1A:2B:3C:4D:5E.
                string mac1 = buffer[1].ToString("X2");
                string mac2 = buffer[2].ToString("X2");
                string mac3 = buffer[3].ToString("X2");
                string mac4 = buffer[4].ToString("X2");
                string mac5 = buffer[5].ToString("X2");
                string mac6 = buffer[6].ToString("X2");
                string mac = mac1 + ":" + mac2 + ":" + mac3 + ":" + mac4 + ":" + mac5 + ":" + mac6;
                string ip1 = buffer[7].ToString();
                string ip2 = buffer[8].ToString();
                string ip3 = buffer[9].ToString();
                string ip4 = buffer[10].ToString();
                string ip = ip1 + "." + ip2 + "." + ip3 + "." + ip4;

                //以0作为终止符，去除结尾的0
                string _model = System.Text.Encoding.UTF8.GetString(buffer, 11, 20).Replace("\0", "");

                dev.ip = ip;
                dev.mac = mac;
                dev.model = _model;
                dev.version = buffer[31];
                dev.modelCode = buffer[32];
                list.Add(dev);
                Console.WriteLine("搜索到：" + dev.ip + "\t" + dev.mac);

            }
            else if (buffer[0] == 0x05)
            {

            }
        }
        /// <summary>
        /// 检查回执
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="deviceMac"></param>
        /// <returns>0：正确，-1：长度错误，-2：设备信息不一致，1：失败</returns>
        private int checkReslut(byte[] buffer, byte[] deviceMac)
        {
            // Checks a write acknowledgement. It returns -1 for short or unrecognised replies and
            // -2 for another MAC. With byte 0 = 0x02 it returns 0 when byte 7 is 0x01, or when
            // byte 7 is 0x02 and byte 8 is 0xC8, and 1 for any other byte 8 under 0x02.
            // writeDevConfig accepts only 0.
            if (buffer == null || buffer.Length < 8)
            {
                return -1;
            }

            // Replies echo the target MAC in bytes 1–6, so this rejects answers from other devices
            // arriving on the same socket.
            if (buffer[1] != deviceMac[0] || buffer[2] != deviceMac[1] || buffer[3] != deviceMac[2]
                || buffer[4] != deviceMac[3] || buffer[5] != deviceMac[4] || buffer[6] != deviceMac[5])
            {
                return -2;
            }
            if (buffer[0] == 0x02)
            {
                if (buffer[7] == 0x01)
                {
                    return 0;
                }
                else if (buffer[7] == 0x02)
                {
                    if (buffer[8] == 0xC8)
                    {
                        return 0;
                    }
                    else
                    {
                        return 1;
                    }
                }
            }

            return -1;
        }
        /// <summary>
        /// 解析数据包
        /// </summary>
        /// <param name="buffer"></param>
        /// <param name="deviceMac"></param>
        /// <returns></returns>
        private int parseReslut(byte[] buffer, byte[] deviceMac)
        {
            // Decodes read and IP replies by the sub-status in byte 7. 0x03 carries data-config
            // chunks (byte 8 = 0x01) or the hash check (byte 8 = 0x02), 0x04 carries a whole
            // payload, and 0x01 carries a status byte. Return codes: 1 for a stored chunk, 200 for
            // a completed or matching read, 2 for a hash mismatch, -1 for a bad length or layout,
            // -2 for a foreign MAC, -3 for a foreign command.
            if (buffer == null || buffer.Length < 8)
            {
                return -1;
            }
            if (buffer[0] != 0x05 && buffer[0] != 0x02)
            {
                return -3;//cmd 错误
            }

            if (buffer[1] != deviceMac[0] || buffer[2] != deviceMac[1] || buffer[3] != deviceMac[2]
                || buffer[4] != deviceMac[3] || buffer[5] != deviceMac[4] || buffer[6] != deviceMac[5])
            {
                return -2;
            }

            switch (buffer[7])
            {
                case 0x03:
                    if (buffer.Length < 9)
                    {
                        return -1;
                    }
                    if (buffer[8] == 0x01)
                    {
                        if (buffer.Length < 19)
                        {
                            return -1;
                        }
                        // Chunk header, little-endian: total length at bytes 9–12, offset at
                        // 13–16, chunk length at 17–18, data from 19. For example, bytes 13–16 of
                        // 00 02 00 00 give offset 0 + 2 << 8 = 512.
                        int flen = buffer[9] + (buffer[10] << 8) + (buffer[11] << 16) + (buffer[12] << 24);
                        int i = buffer[13] + (buffer[14] << 8) + (buffer[15] << 16) + (buffer[16] << 24);

                        int len = buffer[17] + (buffer[18] << 8);

                        // The checks keep the copy inside both arrays. The capacity test is
                        // written as i > capacity - len so it cannot overflow. A negative offset
                        // arises when byte 16 is 0x80 or more.
                        if (i < 0 || len > buffer.Length - 19 || i > readConfigBuffer.Length - len)
                        {
                            return -1;
                        }

                        Buffer.BlockCopy(buffer, 19, readConfigBuffer, i, len);
                        // The length is recorded only when a chunk ends exactly at the total. For
                        // example, with a total of 1200 and chunks at 0, 512 and 1024 (176 bytes),
                        // 1024 + 176 = 1200. Chunks are not counted, so a lost middle chunk stays
                        // zero and shows up only in the hash check.
                        if (i + len == flen)
                        {
                            readConfigBufferLen = flen;
                        }
                        // 1 tells getDevConfig to keep receiving, because that loop stops only on
                        // 200 or 2.
                        return 1;
                    }
                    else if (buffer[8] == 0x02)
                    {
                        if (buffer.Length < 11)
                        {
                            return -1;
                        }
                        int len = buffer[9] + (buffer[10] << 8);
                        if (len > buffer.Length - 11)
                        {
                            return -1;
                        }
                        // Hashes the assembled bytes up to readConfigBufferLen and compares the
                        // result, uppercased on both sides, with the device's hash text. That text
                        // has its length at bytes 9–10 and starts at byte 11. A match returns 200,
                        // anything else returns 2.
                        string my_md5 = MD5Helper.GetMd5Hash(readConfigBuffer, 0, readConfigBufferLen).ToUpper();
                        string rec_md5 = System.Text.Encoding.UTF8.GetString(buffer, 11, len).ToUpper();
                        if (my_md5 == rec_md5)
                        {
                            return 200;
                        }
                        return 2;
                    }
                    break;
                case 0x04:
                    {
                        if (buffer.Length < 11)
                        {
                            return -1;
                        }
                        // The whole payload arrives in one reply, with its length at bytes 9–10
                        // and the data from byte 11. It overwrites readConfigBuffer from offset 0
                        // and sets the valid length directly.
                        int len = buffer[9] + (buffer[10] << 8);
                        if (len > buffer.Length - 11 || len > readConfigBuffer.Length)
                        {
                            return -1;
                        }
                        readConfigBufferLen = len;
                        Buffer.BlockCopy(buffer, 11, readConfigBuffer, 0, readConfigBufferLen);
                        return 200;
                    }
                case 0x01:
                    if (buffer.Length < 9)
                    {
                        return -1;
                    }
                    // The status byte is returned as it stands. setIPConfig treats any
                    // non-negative value as final, logging 0 as failure and 200 as success.
                    return buffer[8];
                default:
                    break;
            }



            // Also reached for sub-status 0x03 when byte 8 is neither 0x01 nor 0x02.
            return -1;
        }

        /// <summary>
        /// Receiver for search lists and results. Each public method reads it when the operation
        /// starts, so replacing it later does not affect workers that are already running.
        /// </summary>
        public UdpInterface udpInterface
        {
            get { return _udpInterface; }
            set { _udpInterface = value; }
        }

        /// <summary>
        /// open() reads this only when it creates a socket, so a change takes effect only after
        /// close() or before the first send.
        /// </summary>
        public string locolIp
        {
            get { return _locolIp; }

            set { _locolIp = value; }
        }

        /// <summary>
        /// 搜索设备
        /// </summary>
        public void search()
        {
            // Returns at once. The worker waits on _mutex, so a search issued during a firmware
            // update starts only after the update ends.
            Thread th = new Thread(new ParameterizedThreadStart(search));
            th.Start(udpInterface);
        }

        private void search(object obj)
        {
            _mutex.WaitOne();
            UdpInterface udpInterface = (UdpInterface)obj;
            // Search frame: command 0x01, length bytes 0x00 0x01, and sendCount 15, so only the
            // header, length and command are sent, with no MAC.
            sendBuffer[14] = Convert.ToByte(COMMAND_._SEARCH);

            sendBuffer[12] = 0x00;
            sendBuffer[13] = 0x01;

            sendCount = 15;

            try
            {
                emptyCache();

                send();     //发送

                // Collects replies until a 100 ms poll comes up empty after 1000 ms. The list may
                // be empty if no device answered.
                ArrayList devList = receive(1000);

                // update runs on this worker thread, not the caller's, while the mutex is still
                // held.
                udpInterface.update(devList);

            }
            catch (Exception ex)
            {

                Console.WriteLine(ex.ToString());

            }
            finally
            {
                // The release runs even after an exception, so later operations queued on _mutex
                // can proceed.
                _mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Bundles the receiver and the DeviceConfig, because ParameterizedThreadStart passes a
        /// single object to the worker.
        /// </summary>
        private class Parameter
        {
            public UdpInterface u;
            public object o;

        }

        //================================= public =========================
        public class DeviceConfig
        {
            /// <summary>
            /// MAC text with colon, dash or no separators; every operation except search parses it
            /// and places it at frame bytes 15–20.
            /// </summary>
            public string mac;
            public string ip;
            /// <summary>
            /// Its meaning depends on the operation: configuration text for writeDevConfig, request
            /// text for getIpConfig and setIpConfig, and a firmware file path for fwUpdate.
            /// getDevConfig and cmdProcess do not read it.
            /// </summary>
            public string config;
            public int dataType;
            public byte[] buffer;
            /// <summary>
            /// Command byte used only by cmdProcess; for example 0x03 (REBOOT_DEVICE).
            /// </summary>
            public byte cmd;
            /// <summary>
            /// Copied into the Result only by getDevConfig.
            /// </summary>
            public bool showMessage;
        }


        /// <summary>
        /// 获取设备配置
        /// </summary>
        /// <param name="config"></param>
        public void getDevConfig(DeviceConfig config)
        {



            // new Thread(getDevConfig) binds to the private object overload, so the exchange runs
            // off the caller's thread.
            Thread th = new Thread(getDevConfig);
            Parameter p = new Parameter();

            p.u = _udpInterface;
            p.o = config;

            th.Start(p);


        }
        private void getDevConfig(Object obj)
        {
            _mutex.WaitOne();
            try
            {
                Parameter para = (Parameter)obj;

                sendBuffer[14] = Convert.ToByte(COMMAND_._GET_CFG);

                sendBuffer[12] = 0x00;
                sendBuffer[13] = 0x01;

                DeviceConfig config = (DeviceConfig)para.o;

                fullMac(config.mac);
                byte[] devMac = UdpComm.MacAddressStringToByteArray(config.mac);
                sendBuffer[21] = Convert.ToByte(SUB_COMMAND.GETDATACONFIG);

                // Read request: _GET_CFG in byte 14, the MAC at 15–20 and GETDATACONFIG at 21,
                // which makes 22 bytes in all.
                sendCount = 22;
                // Chunks fill the buffer by offset, so clearing it makes any region no chunk wrote
                // read as zero rather than as data from an earlier read.
                Array.Clear(readConfigBuffer, 0, readConfigBuffer.Length);
                emptyCache();
                send();     //发送
                int retry = 0;
                int rest = 0;

                while (true)
                {
                    // The request is sent only once; after that the loop just listens, waiting 500
                    // ms each time. Five empty waits in a row (about 2.5 s) abandon the read, and
                    // any reply resets the count.
                    byte[] buffer = receiveOne(500);
                    if (buffer == null)
                    {
                        retry++;
                        if (retry < 5)
                        {
                            continue;
                        }
                        else
                        {
                            Console.WriteLine("读取失败，无数据");

                            return;
                        }
                    }
                    retry = 0;
                    rest = parseReslut(buffer, devMac);
                    // Chunks (1), foreign replies and malformed replies all keep the loop going.
                    // Only a hash result, 200 or 2, ends it.
                    if (rest == 200 || rest == 2)
                    {
                        break;
                    }
                }
                Result res = new Result();
                res.type = Convert.ToInt32(SUB_COMMAND.GETDATACONFIG);
                res.code = rest;
                // The text is decoded even when the code is 2, so the receiver gets the data along
                // with the mismatch code.
                res.o = System.Text.Encoding.UTF8.GetString(readConfigBuffer, 0, readConfigBufferLen);
                if (rest == 200)
                {
                    Console.WriteLine("配置读取完成 " + config.ip);

                }
                else
                {
                    Console.WriteLine("配置读取失败 " + config.ip);
                }
                res.showMessage = config.showMessage;
                // The callback runs on this worker thread while the mutex is held.
                para.u.result(res);


            }
            catch (Exception ex)
            {

                Console.WriteLine(ex.ToString());
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// 设置设备配置
        /// </summary>
        /// <param name="config"></param>
        public void writeDevConfig(DeviceConfig config)
        {
            Thread th = new Thread(writeDevConfig);
            Parameter p = new Parameter();
            p.u = _udpInterface;
            p.o = config;

            th.Start(p);
        }
        private void writeDevConfig(Object obj)
        {
            int retry = 0;
            _mutex.WaitOne();
            Parameter para = (Parameter)obj;

            // A write goes in three phases: 512-byte data chunks, each acknowledged, then a frame
            // carrying the hash, then polling for a final status. sendCount 15 is replaced before
            // any send.
            sendBuffer[14] = Convert.ToByte(COMMAND_._SET_CFG);

            sendBuffer[12] = 0x00;
            sendBuffer[13] = 0x01;

            sendCount = 15;

            DeviceConfig config = (DeviceConfig)para.o;

            try
            {
                fullMac(config.mac);
                // Throws ArgumentException or FormatException for a badly formed MAC. The catch
                // below logs it and the finally releases the mutex taken above.
                byte[] devMac = UdpComm.MacAddressStringToByteArray(config.mac);



                emptyCache();

                // Chunk frame: sub-command at byte 21, byte 22 = 0x01 for data, total length at
                // 23–26, offset at 27–30, chunk length at 31–32, all little-endian, and data from
                // byte 33.
                byte[] confBuf = Encoding.UTF8.GetBytes(config.config);
                sendBuffer[21] = Convert.ToByte(SUB_COMMAND.SETDATACONFIG);
                sendBuffer[22] = 0x01;
                sendBuffer[23] = (Byte)(confBuf.Length & 0xff);
                sendBuffer[24] = (Byte)((confBuf.Length >> 8) & 0xff);
                sendBuffer[25] = (Byte)((confBuf.Length >> 16) & 0xff);
                sendBuffer[26] = (Byte)((confBuf.Length >> 24) & 0xff);
                int len = 0;
                while (len < confBuf.Length)
                {
                    // For example, 1200 bytes go as chunks at offsets 0, 512 and 1024 with lengths
                    // 512, 512 and 176. sendCount is then 545, 545 and 209.
                    int pac_len = Math.Min(confBuf.Length - len, 512);
                    sendBuffer[27] = (Byte)(len & 0xff);
                    sendBuffer[28] = (Byte)((len >> 8) & 0xff);
                    sendBuffer[29] = (Byte)((len >> 16) & 0xff);
                    sendBuffer[30] = (Byte)((len >> 24) & 0xff);

                    sendBuffer[31] = (Byte)(pac_len & 0xff);
                    sendBuffer[32] = (Byte)((pac_len >> 8) & 0xff);
                    Buffer.BlockCopy(confBuf, len, sendBuffer, 33, pac_len);
                    sendCount = 33 + pac_len;

                    // len advances before the sends below, but the frame already holds the current
                    // offset, so each retry resends the same chunk.
                    len += pac_len;

                    retry = 0;

                    emptyCache();
                    // Each chunk is resent up to five times with a 500 ms wait each. Silence, a
                    // foreign MAC and a failed status all count as a retry until checkReslut
                    // returns 0.
                    while (retry < 5)
                    {
                        send();     //发送
                        byte[] buffer = receiveOne(500);

                        int ret = checkReslut(buffer, devMac);
                        if (ret == 0)
                        {
                            break;
                        }
                        retry++;
                    }
                    // retry reaches 5 only when every try failed. The return abandons the write,
                    // and finally still releases the mutex.
                    if (retry == 5)
                    {
                        Console.WriteLine("配置失败1");

                        return;
                    }
                }
                // Byte 22 = 0x02 turns the frame into the hash frame, with the hash text length at
                // bytes 23–24 and the text from 25. Byte 21 still holds SETDATACONFIG from the
                // chunk phase.
                sendBuffer[22] = 0x02;

                // The hash is taken over the same UTF-8 bytes that were sent in chunks.
                string mymd5 = MD5Helper.GetMd5Hash(confBuf);
                byte[] md5buf = Encoding.UTF8.GetBytes(mymd5);
                sendBuffer[23] = (Byte)(md5buf.Length & 0xff);
                sendBuffer[24] = (Byte)((md5buf.Length >> 8) & 0xff);
                Buffer.BlockCopy(md5buf, 0, sendBuffer, 25, md5buf.Length);
                sendCount = md5buf.Length + 25;

                retry = 0;
                int result = -1;

                try
                {
                    // The wait grows with size: 1000 ms plus 5 ms per whole KiB. For example,
                    // 10240 bytes gives 5 * 10 + 1000 = 1050 ms.
                    Thread.Sleep(5 * (confBuf.Length / 1024) + 1000);
                }
                catch (Exception)
                {
                }
                emptyCache();

                // Up to 15 rounds, each resending the hash frame and waiting 1 s. result becomes 0
                // for status 0xC8 and 1 for any other status under byte 7 = 0x02, and either ends
                // the loop.
                while (retry < 15)
                {
                    send(); //发送

                    byte[] buffer = receiveOne(1000);
                    result = -1;
                    if (buffer != null && buffer.Length >= 8)
                    {
                        if (buffer[1] != devMac[0] || buffer[2] != devMac[1] || buffer[3] != devMac[2]
                            || buffer[4] != devMac[3] || buffer[5] != devMac[4] || buffer[6] != devMac[5])
                        {
                            result = -2;
                        }

                        Byte cmd = buffer[0];
                        if (cmd == 0x02)
                        {
                            if (buffer[7] == 0x01)
                            {
                                //需要响应 设备暂不支持
                            }
                            else if (buffer[7] == 0x02)
                            {
                                if (buffer[8] == 0xC8)
                                {
                                    result = 0;
                                }
                                else
                                {
                                    result = 1;
                                }
                            }
                        }
                        if (result == 0 || result == 1)
                        {
                            break;
                        }
                    }

                    retry++;
                }

                // The outcome is only logged; writes pass nothing to the UdpInterface.
                if (result == 0)
                {
                    Console.WriteLine("配置完成");
                }
                else if (result == 1)
                {
                    Console.WriteLine(string.Format("配置失败2 retry:{0} ret:{1}", retry, result));
                }
                else
                {
                    Console.WriteLine(string.Format("配置失败3 retry:{0} ret:{1}", retry, result));
                }

            }
            catch (Exception ex)
            {

                Console.WriteLine(ex.ToString());
            }
            finally
            {

                _mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// 获取设备IP信息
        /// </summary>
        /// <param name="config"></param>
        public void getIpConfig(DeviceConfig config)
        {
            // new Thread(getIPConfig) binds to the private object overload below.
            Thread th = new Thread(getIPConfig);

            Parameter p = new Parameter();
            p.u = _udpInterface;
            p.o = config;

            th.Start(p);
        }
        private void getIPConfig(Object obj)
        {

            _mutex.WaitOne();
            try
            {
                Parameter para = (Parameter)obj;


                sendBuffer[14] = Convert.ToByte(COMMAND_._GET_CFG);

                sendBuffer[12] = 0x00;
                sendBuffer[13] = 0x01;

                DeviceConfig config = (DeviceConfig)para.o;

                fullMac(config.mac);
                byte[] devMac = UdpComm.MacAddressStringToByteArray(config.mac);
                sendBuffer[21] = Convert.ToByte(SUB_COMMAND.GETIP);
                // Request layout: GETIP at byte 21, byte 22 = 0, the text length little-endian at
                // 23–24, and the text from byte 25, so the length field holds only 16 bits.
                byte[] confBuf = Encoding.UTF8.GetBytes(config.config);
                sendBuffer[22] = 0x0;
                sendBuffer[23] = (Byte)(confBuf.Length & 0xff);
                sendBuffer[24] = (Byte)((confBuf.Length >> 8) & 0xff);
                Buffer.BlockCopy(confBuf, 0, sendBuffer, 25, confBuf.Length);
                sendCount = 25 + confBuf.Length;
                emptyCache();
                int retry = 0;
                int rest = 0;
                // Unlike getDevConfig, this resends the request before every 500 ms wait. Five
                // empty waits in a row give up, any reply resets the count, and only a parseReslut
                // result of 200 ends the loop.
                while (true)
                {
                    send();     //发送
                    byte[] buffer = receiveOne(500);
                    if (buffer == null)
                    {
                        retry++;
                        if (retry < 5)
                        {
                            continue;
                        }
                        else
                        {
                            Console.WriteLine("读取失败，无数据");

                            return;
                        }
                    }
                    retry = 0;
                    rest = parseReslut(buffer, devMac);
                    if (rest == 200)
                    {
                        break;
                    }
                }
                Result res = new Result();
                res.type = Convert.ToInt32(SUB_COMMAND.GETIP);
                res.code = rest;
                // Returns whatever parseReslut last stored in readConfigBuffer.
                res.o = System.Text.Encoding.UTF8.GetString(readConfigBuffer, 0, readConfigBufferLen);
                para.u.result(res);


            }
            catch (Exception ex)
            {

                Console.WriteLine(ex.ToString());
            }
            finally
            {

                _mutex.ReleaseMutex();

            }
        }

        /// <summary>
        /// 设置设备IP信息
        /// </summary>
        /// <param name="config"></param>
        public void setIpConfig(DeviceConfig config)
        {
            Thread th = new Thread(setIPConfig);
            Parameter p = new Parameter();
            p.u = _udpInterface;
            p.o = config;

            th.Start(p);
        }
        private void setIPConfig(Object obj)
        {
            _mutex.WaitOne();
            try
            {
                Parameter para = (Parameter)obj;

                sendBuffer[14] = Convert.ToByte(COMMAND_._SET_CFG);

                sendBuffer[12] = 0x00;
                sendBuffer[13] = 0x01;


                DeviceConfig config = (DeviceConfig)para.o;

                fullMac(config.mac);
                byte[] devMac = UdpComm.MacAddressStringToByteArray(config.mac);
                // Same frame layout as getIPConfig, but with _SET_CFG in byte 14 and SETIP in byte
                // 21.
                sendBuffer[21] = Convert.ToByte(SUB_COMMAND.SETIP);
                byte[] confBuf = Encoding.UTF8.GetBytes(config.config);
                sendBuffer[22] = 0x0;
                sendBuffer[23] = (Byte)(confBuf.Length & 0xff);
                sendBuffer[24] = (Byte)((confBuf.Length >> 8) & 0xff);
                Buffer.BlockCopy(confBuf, 0, sendBuffer, 25, confBuf.Length);
                sendCount = 25 + confBuf.Length;

                emptyCache();

                int retry = 0;
                int rest = 0;
                while (true)
                {
                    send();     //发送
                    byte[] buffer = receiveOne(500);
                    if (buffer == null)
                    {
                        retry++;
                        if (retry < 5)
                        {
                            continue;
                        }
                        else
                        {
                            Console.WriteLine("读取失败，无数据");

                            return;
                        }
                    }
                    retry = 0;
                    rest = parseReslut(buffer, devMac);
                    // Any status from the target device (0 or more) ends the loop, so a failure
                    // status such as 0 is reported. Negative parse results are resent until five
                    // timeouts.
                    if (rest >= 0)
                    {
                        break;
                    }
                }
                Result res = new Result();
                res.type = Convert.ToInt32(SUB_COMMAND.SETIP);
                res.code = rest;
                // Status codes other than 0 and 200 are not logged, but they are still passed to
                // the receiver.
                if (rest == 0)
                {
                    Console.WriteLine("IP信息配置失败");
                }
                else if (rest == 200)
                {
                    Console.WriteLine("IP信息配置成功");

                }
                para.u.result(res);


            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            finally
            {
                _mutex.ReleaseMutex();

            }
        }


        /// <summary>
        /// 执行设备指令
        /// </summary>
        /// <param name="config"></param>
        public void cmdProcess(DeviceConfig config)
        {
            Thread th = new Thread(cmdProcess);
            Parameter p = new Parameter();
            p.u = _udpInterface;
            p.o = config;

            th.Start(p);
        }

        private void cmdProcess(Object obj)
        {
            _mutex.WaitOne();
            try
            {
                Parameter para = (Parameter)obj;


                DeviceConfig config = (DeviceConfig)para.o;

                // Any command byte from config.cmd goes into byte 14. sendCount 21 covers the
                // header, length, command and MAC, with no sub-command.
                sendBuffer[14] = Convert.ToByte(config.cmd);

                sendBuffer[12] = 0x00;
                sendBuffer[13] = 0x01;


                fullMac(config.mac);
                byte[] devMac = UdpComm.MacAddressStringToByteArray(config.mac);

                sendCount = 21;

                emptyCache();


                int retry = 0;
                while (true)
                {
                    send();     //发送
                    byte[] buffer = receiveOne(500);
                    if (buffer == null)
                    {
                        retry++;
                        if (retry < 5)
                        {
                            continue;
                        }
                        else
                        {
                            Console.WriteLine("执行失败，超时");

                            return;
                        }
                    }

                    // The reply is accepted when it echoes the command in byte 0 and the MAC in
                    // bytes 1–6. Replies of 7 or more bytes reset retry whether they match or not,
                    // shorter ones do not, and each pass resends the command.
                    if (buffer.Length >= 7)
                    {
                        retry = 0;
                        if (buffer[0] == config.cmd && buffer[1] == devMac[0] && buffer[2] == devMac[1] && buffer[3] == devMac[2]
                            && buffer[4] == devMac[3] && buffer[5] == devMac[4] && buffer[6] == devMac[5])
                        {
                            break;
                        }
                    }
                }
                // Only reboot and restore-defaults print a message after being acknowledged.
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

                Console.WriteLine(ex.ToString());
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }


        /// <summary>
        /// 固件升级
        /// </summary>
        /// <param name="config"></param>
        public void fwUpdate(DeviceConfig config)
        {
            Thread th = new Thread(fwUpdate);
            Parameter p = new Parameter();
            p.u = _udpInterface;
            p.o = config;

            th.Start(p);
        }

        private void fwUpdate(Object obj)
        {
            _mutex.WaitOne();
            try
            {
                Parameter para = (Parameter)obj;
                DeviceConfig config = (DeviceConfig)para.o;
                sendBuffer[14] = Convert.ToByte(COMMAND_.FW_UPDATE);

                // Only fwUpdate sets the length bytes to something other than 0x00 0x01. Here they
                // are 0x010C, which is 268, the count of bytes from the command at byte 14 to the
                // end of the 282-byte frame.
                sendBuffer[12] = 0x01;
                sendBuffer[13] = 0x0C;

                fullMac(config.mac);
                byte[] devMac = UdpComm.MacAddressStringToByteArray(config.mac);

                sendCount = 21;
                emptyCache();

                int retry = 0;
                //读取固件
                FileStream fs = new FileStream(config.config, FileMode.Open, FileAccess.Read);

                // The image is padded up to a multiple of 256 with 0xFF. For example, 1000 bytes
                // become (1000 / 256 + 1) * 256 = 1024.
                long bytesToSend = fs.Length;
                if (bytesToSend % 256 != 0)
                {
                    bytesToSend = (bytesToSend / 256 + 1) * 256;
                }

                Byte[] buffer = new Byte[bytesToSend];
                fs.Read(buffer, 0, (int)fs.Length);
                for (long i = fs.Length; i < bytesToSend; i++)
                {
                    buffer[i] = 0xFF;
                }
                fs.Close();

                UInt32 seq = 0;
                UInt32 percent = 0;

                // Block frame: sequence number big-endian at bytes 21–24 (unlike the little-endian
                // config fields), byte 25 zero, and 256 data bytes from byte 26. The last block is
                // sent with sequence 0xFFFFFFFF instead of its index; for example, 4 blocks go out
                // as 0, 1, 2 and 0xFFFFFFFF.
                while (seq < bytesToSend / 256)
                {
                    Buffer.BlockCopy(buffer, 256 * (int)seq, sendBuffer, 0x1A, 256);
                    // The data is copied before seq is replaced, so the last block still reads
                    // from its real index.
                    if (seq == bytesToSend / 256 - 1)
                    {
                        seq = 0xFFFFFFFF;
                    }

                    sendBuffer[0x15] = Convert.ToByte((seq >> 24) & 0xFF);
                    sendBuffer[0x16] = Convert.ToByte((seq >> 16) & 0xFF);
                    sendBuffer[0x17] = Convert.ToByte((seq >> 8) & 0xFF);
                    sendBuffer[0x18] = Convert.ToByte((seq) & 0xFF);
                    sendBuffer[0x19] = Convert.ToByte(0x00);

                    sendCount = 0x1A + 256;
                    retry = 0;
                    // Each block must be acknowledged by an echo of FW_UPDATE and the MAC in bytes
                    // 0–6. It is resent after every wait, with the same retry rules as cmdProcess.
                    emptyCache();
                    while (true)
                    {
                        send();     //发送
                        byte[] buffer2 = receiveOne(500);
                        if (buffer2 == null)
                        {
                            retry++;
                            if (retry < 5)
                            {
                                continue;
                            }
                            else
                            {
                                Console.WriteLine("执行失败，超时");

                                // After five timeouts the whole update is abandoned, because the
                                // device did not acknowledge this block.
                                return;
                            }
                        }

                        if (buffer2.Length >= 7)
                        {
                            retry = 0;
                            if (buffer2[0] == Convert.ToByte(COMMAND_.FW_UPDATE) && buffer2[1] == devMac[0] && buffer2[2] == devMac[1] && buffer2[3] == devMac[2]
                                && buffer2[4] == devMac[3] && buffer2[5] == devMac[4] && buffer2[6] == devMac[5])
                            {
                                break;
                            }
                        }
                    }
                    bool isFinish = false;
                    if (seq == 0xFFFFFFFF)
                    {
                        isFinish = true;
                        percent = 100;
                        Console.WriteLine("正在更新，" + percent + "%" + "\r\n更新完成。");
                    }
                    else if (percent != (seq * 256 * 100) / bytesToSend)
                    {
                        percent = Convert.ToUInt32((seq * 256 * 100) / bytesToSend);
                        Console.WriteLine("正在更新，" + percent + "%");
                    }
                    // Leaving here matters: seq++ on 0xFFFFFFFF wraps to 0 in unchecked
                    // arithmetic, and the while test would then start sending again from the first
                    // block.
                    if (isFinish)
                    {
                        break;
                    }
                    seq++;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
            finally
            {
                _mutex.ReleaseMutex();

            }
        }

        //============================= private ===================================
        /// <summary>
        /// 填充mac地址
        /// </summary>
        /// <param name="mac"></param>
        private void fullMac(string mac)
        {
            // Writes the parsed MAC into frame bytes 15–20. Bad MAC text throws here, before
            // anything is sent.
            Buffer.BlockCopy(MacAddressStringToByteArray(mac), 0, sendBuffer, 15, 6);

        }

        //================================ tools ==================================
        public static byte[] MacAddressStringToByteArray(string macAddress)
        {
            //去除MAC地址中的横线和冒号
            macAddress = macAddress.Replace("-", "").Replace(":", "");

            // 将MAC地址转换为字节数组
            if (macAddress.Length != 12)
            {
                // Separators are removed first, so "00-1A-2B-3C-4D-5E", "00:1A:2B:3C:4D:5E" and
                // "001A2B3C4D5E" all give the bytes 00 1A 2B 3C 4D 5E. Any other length throws
                // here, and a non-hex pair throws FormatException from Convert.ToByte.
                throw new ArgumentException("Invalid MAC address format.");
            }

            byte[] macBytes = new byte[6];
            for (int i = 0; i < 6; i++)
            {
                // 每两个十六进制字符代表一个字节
                string byteString = macAddress.Substring(i * 2, 2);
                macBytes[i] = Convert.ToByte(byteString, 16);
            }

            return macBytes;
        }

        /// <summary>
        /// IPv4 地址验证
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public static bool ValidateIp(string ip)
        {
            // 定义IPv4地址的正则表达式
            string pattern = @"^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$";

            // 使用Regex.IsMatch方法来检查IP地址是否匹配正则表达式
            if (Regex.IsMatch(ip, pattern))
            {
                return true;//匹配
            }
            else
            {
                return false;//不匹配
            }
        }

        public static bool IsValidSubnetMask(string subnetMask)
        {
            IPAddress ipAddress;
            // Any text IPAddress.TryParse accepts is checked byte by byte, including IPv6 forms
            // with 16 bytes.
            if (!IPAddress.TryParse(subnetMask, out ipAddress))
            {
                return false;// 不合法的IP地址格式
            }

            byte[] bytes = ipAddress.GetAddressBytes();
            bool foundZeroBit = true;

            // 检查是否为有效的子网掩码，子网掩码应从高位到低位逐个地为1或0
            for (int i = 0; i < bytes.Length; i++)
            {
                byte b = bytes[i];

                if (b == 0)
                {
                    // 如果当前字节为0，则剩余字节应全为0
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

                // 检查前面位为1的位数
                int j1 = 0;
                // Within a non-zero byte, this counts leading ones and then zeros; bits left after
                // that mean a one follows a zero. For example, 0xF0 reaches j1 = 8 and passes,
                // while 0xF4 (11110100) stops at j1 = 5 and fails.
                while (j1 < 8 && (b & (1 << (7 - j1))) != 0)
                {
                    j1++;
                }

                // 检查后面位为0的情况
                while (j1 < 8 && (b & (1 << (7 - j1))) == 0)
                {
                    j1++;
                }

                // 如果0之后还有1，则认为子网掩码不合法
                if (j1 < 8)
                {
                    foundZeroBit = false;
                    break;
                }
            }

            return foundZeroBit;
        }
    }


    /// <summary>
    /// Carries one operation's outcome to UdpInterface.result. type is the SUB_COMMAND value and
    /// code the parseReslut status. o holds the decoded text for the two reads and stays null for
    /// setIPConfig.
    /// </summary>
    public class Result
    {
        public int type;
        public byte cmd;
        public int code;
        public Object o;

        public bool showMessage;
    }

    /// <summary>
    /// One search reply as filled by parseData: cmd set to _SEARCH (1), mac as colon-separated
    /// uppercase hex and ip in dotted decimal.
    /// </summary>
    public class DeviceInfo
    {
        private int _cmd;
        private string _ip;
        private string _mac;
        public string model;
        public int version;
        public int modelCode;

        public int cmd
        {
            get { return _cmd; }
            set { _cmd = value; }
        }
        public string ip
        {
            get => _ip;
            set { _ip = value; }
        }



        public string mac
        {
            get => _mac;
            set { _mac = value; }
        }


    }
}
