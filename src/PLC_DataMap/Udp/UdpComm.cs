/*
 * Finds and configures devices over UDP broadcast. Each public request starts a worker thread that
 * takes a shared mutex, fills the common sendBuffer with a fixed header, a command byte and the
 * target MAC, broadcasts it, and reads replies on the same socket. A search gathers every reply
 * for a fixed time and hands a DeviceInfo list to the UdpInterface. Configuration transfers move
 * text in chunks and confirm it with an MD5 string, while IP, reboot/restore and firmware requests
 * resend until a matching reply arrives. locolIp must be set before the first send, because open
 * binds to it.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text.RegularExpressions;
using System.IO;
using MD5Helper = IxsaNor.TCP_IEC104.Udp.MD5Helper;


namespace IxsaNor.PLC_DataMap.Udp
{
    public class UdpComm
    {

        /// <summary>
        /// Every request is broadcast to this port; replies are read on whatever local port open's
        /// bind picked.
        /// </summary>
        private const ushort SEND_PORT = 10006;
        private const ushort RECEIVE_PORT = 10007;
        
        private static byte deviceType = 0x1f;// 默认工业路由器

        private Thread t1;
        private Thread t2;
        /// <summary>
        /// open creates this socket, close or a failed bind sets it back to null, and send reopens
        /// it on demand.
        /// </summary>
        public Socket udpSocket;
        public int sendFlag;
        public int sendCount;
        public int receiveFlag;
        public int receiveCount;
        /// <summary>
        /// Every request shares this buffer. Requests overwrite only their command, MAC and payload
        /// bytes, so bytes left over from an earlier request stay in place beyond sendCount and are
        /// not sent.
        /// </summary>
        public byte[] sendBuffer = new byte[65536];
        public byte[] receiveBuffer = new byte[65536];
        /// <summary>
        /// 配置缓冲区
        /// </summary>
        private byte[] readConfigBuffer = new byte[65535];
        /// <summary>
        /// Every worker holds this mutex for its whole exchange, so only one request at a time
        /// writes sendBuffer, readConfigBuffer and the socket; each worker releases it in finally.
        /// </summary>
        private Mutex _mutex;//控制线程互斥

        /// <summary>
        /// Each public request copies the current value into its Parameter, so changing the
        /// property later does not redirect a request that has already started.
        /// </summary>
        private UdpInterface _udpInterface;
        private string _locolIp;

        /// <summary>
        /// Number of valid bytes in readConfigBuffer; parseReslut sets it when the chunk ending at
        /// the announced total arrives or when an IP reply arrives, and the read workers decode
        /// only that many bytes.
        /// </summary>
        private int readConfigBufferLen = 0;

        /// <summary>
        /// These values go into byte 0x0E of a request and come back as byte 0 of the device's
        /// replies.
        /// </summary>
        [Flags]
        public enum COMMAND_ : byte
        {
            _SEARCH = 0x01,//1搜索
            _SET_CFG = 0x02,//：设置设备配置
            _GET_CFG = 0x05,//：获取设备配置
            REBOOT_DEVICE = 0x3,//：设备重启
            RESTORE_DEFCONFIG = 0x4,//：恢复出厂设置
            FW_UPDATE = 0x7, //：固件更新
        }

        /// <summary>
        /// These values go into byte 0x15 of configuration requests, and Result.type reports which
        /// one produced a result.
        /// </summary>
        public enum SUB_COMMAND:byte
        {
            SETIP = 0x1,//设置IP
            SETDATACONFIG = 0x2,//数据转换配置
            GETDATACONFIG = 0x3,//读取数据转换配置
            GETIP = 0x4,// 读取IP配置

        }

        /// <summary>
        /// Carries the callback target and the DeviceConfig to a worker thread, because
        /// ParameterizedThreadStart passes only one object.
        /// </summary>
        private class Parameter
        {
            public UdpInterface u;
            public object o;
        }
       
       
        /// <summary>
        /// mac selects the target device, config holds the payload text (the firmware file path for
        /// fwUpdate), cmd is the command byte for cmdProcess, and showMessage is copied into the
        /// configuration-read Result.
        /// </summary>
        public class DeviceConfig
        {
            public string mac;
            public string ip;
            public string config;
            public int dataType;
            public byte[] buffer;
            public byte cmd;
            public bool showMessage;
        }

        /// <summary>
        /// Writes the fixed frame start once: bytes 0x00 to 0x0A are constant, 0x0B is the device
        /// type, and 0x0E holds 0x1E until a request writes its own command.
        /// </summary>
        public UdpComm()
        {
            
            // 发送帧包头代码
            sendBuffer[0x00] = 0x74; //t
            sendBuffer[0x01] = 0x6A; //j
            sendBuffer[0x02] = 0x2D; //-
            sendBuffer[0x03] = 0x73; //s
            sendBuffer[0x04] = 0x61; //a
            sendBuffer[0x05] = 0x6E; //n
            sendBuffer[0x06] = 0x67; //g
            sendBuffer[0x07] = 0x65; //e
            sendBuffer[0x08] = 0x39; //9
            sendBuffer[0x09] = 0x39; //9
            sendBuffer[0x0A] = 0x39; //9
            sendBuffer[0x0B] = deviceType;
            sendBuffer[0x0E] = 0x1E;
            _mutex = new Mutex();
        }

        public void Run()
        {
        }

        /// <summary>
        /// Creates a UDP socket bound to locolIp on a port the system chooses. Returns false and
        /// leaves udpSocket null when locolIp is null, cannot be parsed or cannot be bound.
        /// </summary>
        public bool open()
        {
            udpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            try
            {
                IPAddress ip = IPAddress.Parse(_locolIp);
                udpSocket.Bind(new IPEndPoint(ip, 0));
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                udpSocket.Close();
                udpSocket = null;
                return false;
            }
            // Without this option the socket may refuse to send to a broadcast address.
            udpSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Broadcast, 1);//设置广播
            return true;
        }

        public void close()
        {
            // Does nothing when no socket is open, so it may be called more than once.
            if (udpSocket == null) return;
            udpSocket.Close();
            udpSocket = null;
        }

        /// <summary>
        /// Sends the first sendCount bytes of sendBuffer to SEND_PORT, opening the socket first if
        /// needed. When open fails, the frame is dropped without any error.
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
            EndPoint sin = new IPEndPoint(IxsaNor.BACnetMqttGateway.Library.MyTool.DeviceAddress(IPAddress.Broadcast), SEND_PORT);
            udpSocket.SendTo(sendBuffer, sendCount, SocketFlags.None, sin);
        }

        /// <summary>
        /// Collects search replies until outtime milliseconds have passed since the call began,
        /// polling in 100 ms steps. parseData decodes each datagram and adds a DeviceInfo to the
        /// returned list; search passes 1000, so the list holds whatever answered within about one
        /// second.
        /// </summary>
        private ArrayList receive(int outtime = 10000)
        {
            var last = DateTime.Now;
            var list = new ArrayList();

            while (true)
            {
                var checkRead = new ArrayList();
                checkRead.Add(udpSocket);
                // Select takes microseconds, so 100000 is 100 ms; when nothing is readable, Select
                // removes the socket from checkRead.
                Socket.Select(checkRead, null, null, 100000);
                if (checkRead.Count == 0)
                {
                    // last is never moved, so the limit counts from the start of receive and not
                    // from the latest reply.
                    if ((DateTime.Now - last).TotalMilliseconds > outtime)
                    {
                        break;
                    }
                    else
                    {
                        continue;
                    }
                }

                EndPoint sin = new IPEndPoint(IPAddress.Any, 0);
                var buffer = new byte[65535];
                try
                {
                    int recvLen = udpSocket.ReceiveFrom(buffer, ref sin);
                    if (recvLen > 0)
                    {
                        parseData(ref buffer, list);
                    }
                }
                catch (SocketException se)
                {
                    // WouldBlock keeps polling; any other socket error ends collection and returns
                    // the devices gathered so far.
                    if (se.SocketErrorCode == SocketError.WouldBlock)
                    { //没有数据
                        continue;
                    }
                    else
                    {
                        Console.WriteLine("SocketException: " + se.Message);
                        break;
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 接收一包数据，一般用于读取操作的最后一包数据
        /// </summary>
        /// <param name="outtime">接收最大时间</param>
        /// <returns></returns>
        private byte[] receiveOne(int outtime = 200)
        {
            // Waits at most outtime milliseconds for one datagram (the default 200 becomes 200000
            // µs for Select). Returns a copy trimmed to the received length, or null on timeout,
            // zero length or a socket error.
            var checkRead = new ArrayList();
            checkRead.Add(udpSocket);
            Socket.Select(checkRead, null, null, outtime*1000);
            if (checkRead.Count == 0)
            {
                return null;
            }
            EndPoint sin = new IPEndPoint(IPAddress.Any, 0);
            var buffer = new byte[65535];
            
            try
            {
                int recvLen = udpSocket.ReceiveFrom(buffer, ref sin);
                if (recvLen > 0)
                {
                    // The trimmed copy matters because checkReslut and parseReslut treat
                    // buffer.Length as the received size.
                    var retBuffer = new byte[recvLen];
                    Buffer.BlockCopy(buffer, 0, retBuffer, 0, recvLen);
                    return retBuffer;
                }
            }
            catch (SocketException se)
            {
                if (se.SocketErrorCode == SocketError.WouldBlock)
                { //没有数据
                    return null;
                }
                else
                {
                    Console.WriteLine("SocketException: " + se.Message);
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Drops every datagram already queued on the socket, so a late reply to an earlier request
        /// is not taken as the answer to the next one. Errors end the draining without being
        /// reported.
        /// </summary>
        private void emptyCache()
        {
            if (udpSocket == null) return;
            var buffer = new byte[65535];
            try
            {
                while (udpSocket.Available > 0)
                {
                    EndPoint sin = new IPEndPoint(IPAddress.Any, 0);
                    udpSocket.ReceiveFrom(buffer, ref sin);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// UDP数据接收解析
        /// </summary>
        /// <param name="buffer">接收数据的数组</param>
        /// <param name="list">只有当数据为搜索应答时才用数组</param>
        private void parseData(ref byte[] buffer, ArrayList list)
        {
            // Only search replies (byte 0 = 0x01) are decoded: MAC in bytes 1 to 6, IPv4 in 7 to
            // 10, a 20-byte model name in 11 to 30, version in 31 and model code in 32. Other
            // commands add nothing.
            var cmd = buffer[0];
            switch (cmd)
            {
                case 0x01: // 搜索应答
                    {

                        var deviceInfo = new DeviceInfo();
                        deviceInfo.cmd = Convert.ToInt32(COMMAND_._SEARCH);
                        // Each MAC byte becomes two uppercase hex digits joined by colons, for
                        // example 00:1A:2B:3C:4D:5E, which MacAddressStringToByteArray accepts
                        // back.
                        var mac0 = buffer[1].ToString("X2");
                        var mac1 = buffer[2].ToString("X2");
                        var mac2 = buffer[3].ToString("X2");
                        var mac3 = buffer[4].ToString("X2");
                        var mac4 = buffer[5].ToString("X2");
                        var mac5 = buffer[6].ToString("X2");
                        string mac = mac0 + ":" + mac1 + ":" + mac2 + ":" + mac3 + ":" + mac4 + ":" + mac5;
                        var ip0 = buffer[7].ToString();
                        var ip1 = buffer[8].ToString();
                        var ip2 = buffer[9].ToString();
                        var ip3 = buffer[10].ToString();
                        string ip = ip0 + "." + ip1 + "." + ip2 + "." + ip3;
                        // NUL padding is removed from the fixed 20-byte field, so a shorter name
                        // comes out without trailing zeros.
                        var model = System.Text.Encoding.UTF8.GetString(buffer, 11, 20).Replace("\0", "");
                        deviceInfo.ip = ip;
                        deviceInfo.mac = mac;
                        deviceInfo.model = model;
                        deviceInfo.version = buffer[31];
                        deviceInfo.modelCode = buffer[32];
                        list.Add(deviceInfo);
                        Console.WriteLine("搜索到：" + deviceInfo.ip + "\t" + deviceInfo.mac);
                    }
                    break;
                case 0x05: break;
            }
        }

        /// <summary>
        /// 校验结果
        /// </summary>
        /// <param name="buffer">接收的数据包</param>
        /// <param name="deviceMac">需要校验的MAC地址</param>
        /// <returns>结果：0-正确  -1:数据无效  -2:MAC不匹配  1:校验失败</returns>
        private int checkReslut(byte[] buffer, byte[] deviceMac)
        {
            // Judges replies during writeDevConfig. The reply must be at least 8 bytes long and
            // carry the target MAC. For command 0x02, byte 7 = 1 acknowledges a chunk (0), and
            // byte 7 = 2 carries the device's MD5 verdict in byte 8: 0xC8 gives 0, anything else
            // gives 1. All other replies give -1, and the caller resends.
            if (buffer == null || buffer.Length < 0x08)
            {
                return -1;
            }
            // deviceMac needs at least 6 bytes; MacAddressStringToByteArray always returns exactly
            // 6.
            if (buffer[1] != deviceMac[0]
                || buffer[2] != deviceMac[1]
                || buffer[3] != deviceMac[2]
                || buffer[4] != deviceMac[3]
                || buffer[5] != deviceMac[4]
                || buffer[6] != deviceMac[5])
            {
                return -2;
            }
            var cmd = buffer[0];

            if (cmd == 0x02)
            {
                if (buffer[7] == 1)// 返回结果
                {
                    return 0;
                }
                else if (buffer[7] == 2)// MD5计算结果
                {
                    var result = buffer[8];
                    if (result == 0xC8)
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
        /// 解析结果
        /// </summary>
        /// <param name="buffer">接收的数据包</param>
        /// <param name="deviceMac">需要校验的MAC地址</param>
        /// <returns>>0 成功，   -1:数据无效  -2:MAC不匹配  -3:命令错误,  2:MD5校验失败</returns>
        private int parseReslut(byte[] buffer, byte[] deviceMac)
        {
            // Decodes replies to configuration reads, IP reads and IP setting, choosing by byte 7
            // after it checks the length, the command (0x02 or 0x05) and the MAC. A stored chunk
            // gives 1, a completed read gives 0xC8 (200), an MD5 mismatch gives 2, and a status
            // reply gives the device's byte.
            if (buffer == null || buffer.Length < 0x08)
            {
                return -1;
            }

            if ((buffer[0] != 0x02)
                && (buffer[0] != 0x05))
            {
                return -3; //命令错误
            }
 
            if (buffer[1] != deviceMac[0]
                || buffer[2] != deviceMac[1]
                || buffer[3] != deviceMac[2]
                || buffer[4] != deviceMac[3]
                || buffer[5] != deviceMac[4]
                || buffer[6] != deviceMac[5])
            {
                return -2;//MAC不匹配
            }

            switch(buffer[7])
            {
                case 0x3: // 数据
                    {
                        if (buffer.Length < 0x0b)
                        {
                            return -1;
                        }
                        // A stage-1 chunk carries the total length (bytes 9 to 12), the offset (13
                        // to 16) and the chunk length (17 to 18), all little-endian, with the data
                        // starting at 0x13. Example: total 1000, offset 512 and length 488 fill
                        // bytes 512 to 999, and because 512 + 488 = 1000, readConfigBufferLen
                        // becomes 1000.
                        if (buffer[8] == 1)
                        {
                            if (buffer.Length < 0x13)
                            {
                                return -1;
                            }
                            int len = buffer[9] + (buffer[10] << 8) + (buffer[11] << 16) + (buffer[12] << 24);
                            int pos = buffer[13] + (buffer[14] << 8) + (buffer[15] << 16) + (buffer[16] << 24);
                            int dataLen = buffer[17] + (buffer[18] << 8);
                            // These bounds keep the copy inside both readConfigBuffer and the
                            // received datagram; a chunk that fails them returns -1, and the
                            // caller keeps listening.
                            if (len < 0 || len > readConfigBuffer.Length
                                || pos < 0 || dataLen > buffer.Length - 0x13
                                || pos > readConfigBuffer.Length - dataLen)
                            {
                                return -1;
                            }
                            Buffer.BlockCopy(buffer, 0x13, readConfigBuffer, pos, dataLen);
                            // Chunks may arrive in any order. The length is recorded only by the
                            // chunk that ends exactly at the total, so until then
                            // readConfigBufferLen keeps its earlier value.
                            if (pos + dataLen == len)
                            {
                                readConfigBufferLen = len;
                            }
                            return 1;
                        }
                        else if (buffer[8] == 2)
                        {
                            // Stage 2 carries the device's MD5 text, with its length in bytes 9 to
                            // 10 and the text from 0x0B. It is compared, ignoring case, with the
                            // MD5 of the first readConfigBufferLen bytes collected.
                            int md5len = buffer[9] + (buffer[10] << 8);
                            if (md5len > buffer.Length - 0x0b)
                            {
                                return -1;
                            }
                            string md5 = MD5Helper.GetMd5Hash(readConfigBuffer,0,readConfigBufferLen).ToUpper();
                            string dataMd5 = System.Text.Encoding.UTF8.GetString(buffer, 0x0b, md5len).ToUpper();
                            if (md5 == dataMd5)
                            {
                                return 0xC8;
                            }
                            else
                            {
                                return 2;
                            }
                        }
                    }
                    // A data reply with any other stage byte falls through to -1.
                    break;
                case 0x4: // 数据
                    {
                        if (buffer.Length < 11)
                        {
                            return -1;
                        }
                        // An IP reply's text (length in bytes 9 to 10, text from byte 11) replaces
                        // the start of readConfigBuffer and counts as a completed read.
                        int ipLen = buffer[9] + (buffer[10] << 8);
                        if (ipLen > buffer.Length - 11 || ipLen > readConfigBuffer.Length)
                        {
                            return -1;
                        }
                        readConfigBufferLen = ipLen; 
                        Buffer.BlockCopy(buffer, 11, readConfigBuffer, 0, readConfigBufferLen);
                        return 0xC8;
                    }

                case 0x1: // 状态
                    {
                        if (buffer.Length < 9)
                        {
                            return -1;
                        }
                        // A status reply returns the device's byte as is. setIPConfig stops on
                        // any such status.
                        return buffer[8];
                    }
                    
            }

            // Unknown kinds give -1, which every read loop treats as not finished.
            return -1;
        }

        /// <summary>
        /// Receives the search list through update and results through result; set it before
        /// calling any public request.
        /// </summary>
        public UdpInterface udpInterface
        {
            get { return _udpInterface; }
            set { _udpInterface = value; }
        }

        /// <summary>
        /// Only open reads this value, and the socket keeps its binding until close, so a new
        /// address takes effect after close.
        /// </summary>
        public string locolIp
        {
            get { return _locolIp; }
            set { _locolIp = value; }
        }

        /// <summary>
        /// Returns at once; the device list arrives later through udpInterface.update on the worker
        /// thread.
        /// </summary>
        public void search()
        {

            var thread = new Thread(new ParameterizedThreadStart(search));
            thread.Start(_udpInterface);
        }

        /// <summary>
        /// Broadcasts a 15-byte search frame (header and command 0x01 only) and gathers replies for
        /// one second.
        /// </summary>
        private void search(object obj)
        {
            _mutex.WaitOne();
            var u = (UdpInterface)obj;
            sendBuffer[0x0E] = Convert.ToByte(COMMAND_._SEARCH);
            // Every request writes bytes 0x0C and 0x0D again, because fwUpdate changes them to
            // 0x01 and 0x0C.
            sendBuffer[0x0C] = 0x00;
            sendBuffer[0x0D] = 0x01;
            sendCount = 0x0F;

            try
            {
                // Emptying the queue first keeps earlier replies out of this search's list.
                emptyCache();
                send();
                var list = receive(1000);
                u.update(list);//更新搜索列表
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Reads the device's data-conversion configuration on a worker thread; the text comes back
        /// through udpInterface.result with type GETDATACONFIG.
        /// </summary>
        public void getDevConfig(DeviceConfig config)
        {
            var thread = new Thread(getDevConfig);
            var para = new Parameter();
            para.u = _udpInterface;
            para.o = config;
            thread.Start(para);
        }

        private void getDevConfig(object obj)
        {
            _mutex.WaitOne();
            try
            {
                var para = (Parameter)obj;
                sendBuffer[0x0E] = Convert.ToByte(COMMAND_._GET_CFG);
                sendBuffer[0x0C] = 0x00;
                sendBuffer[0x0D] = 0x01;
                var config = (DeviceConfig)para.o;
                // Writes the target MAC into bytes 0x0F to 0x14; an invalid MAC string throws
                // here, and the worker only logs the exception.
                fullMac(config.mac);
                byte[] mac = MacAddressStringToByteArray(config.mac);
                sendBuffer[0x15] = Convert.ToByte(SUB_COMMAND.GETDATACONFIG);//数据转换配置  3:json数据   
                // The 22-byte request (header, MAC and sub-command) is sent only once; the loop
                // below then gathers chunk replies until an MD5 reply ends it.
                sendCount = 0x16;
                // Ranges that no chunk fills read as zero bytes; readConfigBufferLen is not reset
                // here.
                Array.Clear(readConfigBuffer, 0, readConfigBuffer.Length);//清空配置缓冲
                send();
                int num = 0;
                byte[] buffer;
                int ret;
                // Five 200 ms waits in a row without a datagram end the read, and no result is
                // sent; any datagram, even a rejected one, resets the count. Chunk results (1) and
                // negative results keep the loop going.
                while(true)
                {
                    buffer = receiveOne();
                    if (buffer == null)
                    {
                        ++num;
                        if (num >= 5)
                        {
                            Console.WriteLine("读取失败，无数据");
                            return;
                        }
                        else
                        { // 继续读取数据
                            continue;
                        }
                    }
                    num = 0;
                    ret = parseReslut(buffer, mac);
                    if(ret == 200 || ret == 2)// 读取成功 或者数据md5校验失败
                    {
                        break;
                    }
                }
                var result = new Result();
                result.type = Convert.ToInt32(SUB_COMMAND.GETDATACONFIG);
                result.code = ret;
                // On an MD5 mismatch the result still carries the assembled text, and code 2 tells
                // the receiver that the text failed the check.
                result.o = System.Text.Encoding.UTF8.GetString(readConfigBuffer, 0, readConfigBufferLen);
                if (ret == 0xC8)
                {
                    Console.WriteLine("配置读取完成 " + config.ip);
                }
                else
                {
                    Console.WriteLine("配置读取失败 " + config.ip);
                }
                result.showMessage = config.showMessage;
                para.u.result(result);
            }
            catch(Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }
        public void writeDevConfig(DeviceConfig config)
        {
            var thread = new Thread(writeDevConfig);
            var para = new Parameter();
            para.u = _udpInterface;
            para.o = config;
            thread.Start(para);
        }
        private void writeDevConfig(object obj)
        {
            // Sends the configuration text in chunks of up to 512 bytes, retrying each chunk up to
            // five times until checkReslut accepts it, then sends the text's MD5 and waits for the
            // device's verdict. The outcome goes only to the console; udpInterface is not called.
            int num = 0;
            _mutex.WaitOne();
            try
            {
                var para = (Parameter)obj;
                sendBuffer[0x0E] = Convert.ToByte(COMMAND_._SET_CFG);
                sendBuffer[0x0C] = 0x00;
                sendBuffer[0x0D] = 0x01;
                sendCount = 0x0F;
                var config = (DeviceConfig)para.o;
                fullMac(config.mac);
                byte[] mac = MacAddressStringToByteArray(config.mac);
                emptyCache();
                var buffer = System.Text.Encoding.UTF8.GetBytes(config.config);
                sendBuffer[0x15] = Convert.ToByte(SUB_COMMAND.SETDATACONFIG);//数据转换配置           
                // Byte 0x16 = 1 marks a data chunk. Bytes 0x17 to 0x1A hold the total length,
                // little-endian, and stay the same in every chunk.
                sendBuffer[0x16] = 0x01;
                sendBuffer[0x17] = (byte)((buffer.Length) & 0xFF);
                sendBuffer[0x18] = (byte)((buffer.Length >> 8) & 0xFF);
                sendBuffer[0x19] = (byte)((buffer.Length >> 16) & 0xFF);
                sendBuffer[0x1a] = (byte)((buffer.Length >> 24) & 0xFF);
                int pos = 0;
                // Example: 1200 bytes go as (offset 0, 512), (512, 512), (1024, 176), and the last
                // frame is 0x21 + 176 = 209 bytes long. Empty text sends no chunk and goes
                // straight to the MD5 step.
                while (pos < buffer.Length)
                {
                    int len = Math.Min(buffer.Length - pos, 512);
                    // The offset goes in 0x1B to 0x1E and the chunk length in 0x1F to 0x20, both
                    // little-endian, with the data starting at 0x21.
                    sendBuffer[0x1b] = (byte)((pos) & 0xFF);
                    sendBuffer[0x1c] = (byte)((pos >> 8) & 0xFF);
                    sendBuffer[0x1d] = (byte)((pos >> 16) & 0xFF);
                    sendBuffer[0x1e] = (byte)((pos >> 24) & 0xFF);
                    sendBuffer[0x1f] = (byte)((len) & 0xFF);
                    sendBuffer[0x20] = (byte)((len >> 8) & 0xFF);
                    Buffer.BlockCopy(buffer, pos, sendBuffer, 0x21, len);
                    sendCount = 0x21 + len;
                    pos += len;
                    num = 0;
                    while (num < 5)
                    {
                        // Emptying the queue before each try throws away a late acknowledgement of
                        // the previous try instead of counting it.
                        emptyCache();
                        send();
                        var receiveBuff = receiveOne(500);
                        if (checkReslut(receiveBuff, mac) == 0)
                        {
                            break;
                        }
                        ++num;
                    }
                    // The chunk was never acknowledged, so the write stops here and the MD5 is
                    // never sent.
                    if (num == 5)
                    {
                        Console.WriteLine("配置失败1");
                        return;
                    }
                }


                // Stage 2 reuses bytes 0x17 and 0x18 for the MD5 text length and puts the text at
                // 0x19; leftover chunk bytes beyond sendCount are not sent.
                sendBuffer[0x16] = 0x02;

                // The hash covers the same UTF-8 bytes that were sent in chunks.
                string md5 = MD5Helper.GetMd5Hash(buffer);

                byte[] md5Array = System.Text.Encoding.UTF8.GetBytes(md5);
                sendBuffer[0x17] = (byte)((md5Array.Length) & 0xFF);
                sendBuffer[0x18] = (byte)((md5Array.Length >> 8) & 0xFF);
                Buffer.BlockCopy(md5Array, 0, sendBuffer, 0x19, md5Array.Length);
                sendCount = md5Array.Length + 0x19;
                num = 0;
                int result = -1;
                try//延时，强制转储
                {
                    System.Threading.Thread.Sleep(1000);
                }
                catch (Exception exp)
                { 
                
                }
                emptyCache();
                // Up to 10 tries of 1.5 s each: 0 (MD5 matched) or 1 (the device reported a
                // mismatch) ends the loop, while -1 or -2 resends. The queue is not emptied
                // between these tries.
                while (num < 10)
                {
                  
                    send();
                    var receiveBuff = receiveOne(1500);
                    
                    result = checkReslut(receiveBuff, mac);
                    if (result == 0 || result == 1)
                    {
                        break;
                    }
                    ++num;
                }
                // Any result other than 0 or 1 means no valid verdict arrived in the 10 tries.
                if (result == 0)
                {
                     
                    Console.WriteLine("配置完成 num:" + num);
                }
                else if (result == 1)
                {
                    
                    Console.WriteLine("配置失败2 num:" + num);
                }
                else
                {
                    

                    Console.WriteLine("配置失败3 num:" + num);
                }

            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Reads the IP configuration on a worker thread; the reply text comes back through
        /// udpInterface.result with type GETIP.
        /// </summary>
        public void getIpConfig(DeviceConfig config)
        {
            var thread = new Thread(getIPConfig);
            var para = new Parameter();
            para.u = _udpInterface;
            para.o = config;
            thread.Start(para);
        }

        private void getIPConfig(object obj)
        {
            _mutex.WaitOne();
            try
            {
                var para = (Parameter)obj;
                sendBuffer[0x0E] = Convert.ToByte(COMMAND_._GET_CFG);
                sendBuffer[0x0C] = 0x00;
                sendBuffer[0x0D] = 0x01;
                var config = (DeviceConfig)para.o;
                fullMac(config.mac);
                byte[] mac = MacAddressStringToByteArray(config.mac);
                sendBuffer[0x15] = Convert.ToByte(SUB_COMMAND.GETIP);
                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(config.config);
                // Stage byte 0 is followed by the length of config.config (two bytes,
                // little-endian) and the text at 0x19, so the frame is 0x19 + length bytes.
                sendBuffer[0x16] = 0;
                sendBuffer[0x17] = (byte)((buffer.Length) & 0xFF);
                sendBuffer[0x18] = (byte)((buffer.Length>>8) & 0xFF);
                Buffer.BlockCopy(buffer, 0x00, sendBuffer, 0x19, buffer.Length);
                sendCount = 0x19 + buffer.Length;
                emptyCache();
                int num = 0;
                byte[] receiveBuff;
                int ret;
                // This loop resends the request on every pass and waits 500 ms each time. It ends
                // only on 0xC8 from an IP reply, or after five silent waits in a row, in which
                // case no result is sent.
                while (true)
                {
                    send();
                    receiveBuff = receiveOne(500);
                    if (receiveBuff == null)
                    {
                        ++num;
                        if (num >= 5)
                        {
                            Console.WriteLine("读取失败，无数据");
                            return;
                        }
                        else
                        { // 继续读取数据
                            continue;
                        }
                    }
                    num = 0;
                    ret = parseReslut(receiveBuff, mac);
                    if (ret == 0xC8)// 读取成功
                    {
                        break;
                    }
                }
                var result = new Result();
                result.type = Convert.ToInt32(SUB_COMMAND.GETIP);
                result.code = ret;
                // Holds the IP reply text that parseReslut copied into readConfigBuffer.
                result.o = System.Text.Encoding.UTF8.GetString(readConfigBuffer, 0, readConfigBufferLen);
                para.u.result(result);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }

        public void setIpConfig(DeviceConfig config)
        {
            var thread = new Thread(setIPConfig);
            var para = new Parameter();
            para.u = _udpInterface;
            para.o = config;
            thread.Start(para);
        }

        private void setIPConfig(object obj)
        {
            _mutex.WaitOne();
            try
            {
                var para = (Parameter)obj;
                sendBuffer[0x0E] = Convert.ToByte(COMMAND_._SET_CFG);
                sendBuffer[0x0C] = 0x00;
                sendBuffer[0x0D] = 0x01;
                var config = (DeviceConfig)para.o;
                fullMac(config.mac);
                byte[] mac = MacAddressStringToByteArray(config.mac);

                // Builds the same frame as getIPConfig but with command 0x02 and sub-command
                // SETIP; config.config carries the settings text.
                sendBuffer[0x15] = Convert.ToByte(SUB_COMMAND.SETIP);
                byte[] buffer = System.Text.Encoding.UTF8.GetBytes(config.config);
                sendBuffer[0x16] = 0;
                sendBuffer[0x17] = (byte)((buffer.Length) & 0xFF);
                sendBuffer[0x18] = (byte)((buffer.Length >> 8) & 0xFF);
                Buffer.BlockCopy(buffer, 0x00, sendBuffer, 0x19, buffer.Length);
                sendCount = 0x19 + buffer.Length;
                emptyCache();
                int num = 0;
                byte[] receiveBuff;
                int ret;
                while (true)
                {
                    send();
                    receiveBuff = receiveOne(500);
                    if (receiveBuff == null)
                    {
                        ++num;
                        if (num >= 5)
                        {
                            Console.WriteLine("读取失败，无数据");
                            return;
                        }
                        else
                        { // 继续读取数据
                            continue;
                        }
                    }
                    num = 0;
                    ret = parseReslut(receiveBuff, mac);
                    // Any status reply from the device ends the loop. Invalid or unmatched replies
                    // send the request again.
                    if (ret >= 0)// 配置成功
                    {
                        break;
                    }
                }
                var result = new Result();
                result.type = Convert.ToInt32(SUB_COMMAND.SETIP);
                result.code = ret;
                // Only codes 0 and 0xC8 are logged; any other status reaches the receiver only
                // through Result.code, and Result.o stays null.
                if (ret == 0)
                {
                    Console.WriteLine("IP信息配置失败");
                }else if(ret == 0xc8)
                {
                    Console.WriteLine("IP信息配置成功");
                }
                para.u.result(result);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }

        public void cmdProcess(DeviceConfig config)
        {
            var thread = new Thread(cmdProcess);
            var para = new Parameter();
            para.u = _udpInterface;
            para.o = config;
            thread.Start(para);
        }

        /// <summary>
        /// 设备重启和恢复出厂设置
        /// </summary>
        /// <param name="obj"></param>
        private void cmdProcess(object obj)
        {
            _mutex.WaitOne();
            try
            {
                var para = (Parameter)obj;
                var config = (DeviceConfig)para.o;
                // config.cmd goes straight into the command byte. The 21-byte frame (header and
                // MAC, no sub-command) is resent every 500 ms until the device echoes the same
                // command with the target MAC.
                sendBuffer[0x0E] = Convert.ToByte(config.cmd);
                sendBuffer[0x0C] = 0x00;
                sendBuffer[0x0D] = 0x01;
                fullMac(config.mac);
                byte[] mac = MacAddressStringToByteArray(config.mac);

                sendCount = 0x15;
                emptyCache();
                int num = 0;
                while (true)
                {
                    send();
                    var receiveBuff = receiveOne(500);
                    if (receiveBuff == null)
                    {
                        ++num;
                        if (num >= 5)
                        {
                            Console.WriteLine("执行失败，超时");
                            return;
                        }
                        else
                        { // 继续读取数据
                            continue;
                        }
                    }
                    // Replies shorter than 7 bytes are skipped without resetting the timeout
                    // count, and the loop sends again.
                    if (receiveBuff.Length < 0x07)
                    {
                        continue;
                    }
                    num = 0;
                    if (receiveBuff[0] == config.cmd
                        && receiveBuff[1] == mac[0]
                        && receiveBuff[2] == mac[1]
                        && receiveBuff[3] == mac[2]
                        && receiveBuff[4] == mac[3]
                        && receiveBuff[5] == mac[4]
                        && receiveBuff[6] == mac[5])
                    {
                        break;
                    }
                }

                // Only reboot and factory restore print a message; other commands finish without
                // output, and no Result is sent in any case.
                if (config.cmd == Convert.ToByte(COMMAND_.REBOOT_DEVICE))
                {
                    Console.WriteLine("设备重启中，请稍后！");
                }
                else if (config.cmd == Convert.ToByte(COMMAND_.RESTORE_DEFCONFIG))
                {
                    Console.WriteLine("设备已恢复出厂设置！请等待设备重启后再操作。");
                }
                    
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }

        public void fwUpdate(DeviceConfig config)
        {
            // config.config is the path of the firmware file.
            var thread = new Thread(fwUpdate);
            var para = new Parameter();
            para.u = _udpInterface;
            para.o = config;
            thread.Start(para);
        }

        private void fwUpdate(object obj)
        {
            _mutex.WaitOne();
            try
            {
                var para = (Parameter)obj;
                var config = (DeviceConfig)para.o;
                sendBuffer[0x0E] = Convert.ToByte(COMMAND_.FW_UPDATE);
                // Only firmware frames use 0x01 and 0x0C in these two bytes.
                sendBuffer[0x0C] = 0x01;
                sendBuffer[0x0D] = 0x0c;
                fullMac(config.mac);
                byte[] mac = MacAddressStringToByteArray(config.mac);

                sendCount = 0x15;
                emptyCache();
                int num = 0;
                
                //Load file 
                FileStream fs = new FileStream(config.config, FileMode.Open, FileAccess.Read);
                // The length is rounded up to whole 256-byte blocks. Example: a 1000-byte file
                // gives len 1024, four blocks, with bytes 1000 to 1023 set to 0xFF. An empty file
                // gives len 0, so no block is sent.
                long len = fs.Length;
                if ((len % 256) != 0) //padding to multiple of 256 bytes	
                {
                    len = ((len / 256) + 1) * 256;
                }

                byte[] upgradeBuffer = new byte[len];
                fs.Read(upgradeBuffer, 0, (int)fs.Length);
                for (int i = (int)fs.Length; i < len; i++)
                {
                    upgradeBuffer[i] = 0xFF;
                }
                fs.Close();

                uint m = 0;
                uint lastP = 0;

                for (m = 0; m < (len / 256); m++)
                {
                    Buffer.BlockCopy(upgradeBuffer, (int)(m * 256), sendBuffer, 0x1A, 256);

                    // Each block's number goes big-endian into bytes 0x15 to 0x18, and the last
                    // block gets 0xFFFFFFFF instead of its index; with four blocks the numbers are
                    // 0, 1, 2 and 0xFFFFFFFF.
                    if (m == (len / 256) - 1)// 最后包
                    {
                        m = 0xFFFFFFFF;
                    }

                    sendBuffer[0x15] = Convert.ToByte((m>>24) & 0xFF);
                    sendBuffer[0x16] = Convert.ToByte((m >> 16) & 0xFF);
                    sendBuffer[0x17] = Convert.ToByte((m >> 8) & 0xFF);
                    sendBuffer[0x18] = Convert.ToByte((m >> 0) & 0xFF);
                    sendBuffer[0x19] = 0;//md5 type

                    // 282 = 0x1A + 256: the header, MAC, block number, the zero byte and one
                    // block.
                    sendCount = 262 + 20;

                    num = 0;
                    emptyCache();
                    // The block is resent every 500 ms until a reply echoes command 0x07 with the
                    // target MAC.
                    while (true)
                    {
                        send();
                        var receiveBuff = receiveOne(500);
                        if (receiveBuff == null)
                        {
                            ++num;
                            if (num >= 5)
                            {
                                Console.WriteLine("执行失败，超时");
                                // After five timeouts the update stops, so no later block is
                                // sent after a lost one.
                                return;
                            }
                            else
                            { // 继续读取数据
                                continue;
                            }
                        }

                        if (receiveBuff.Length < 0x07)
                        {
                            continue;
                        }
                        num = 0;
                        if (receiveBuff[0] == Convert.ToByte(COMMAND_.FW_UPDATE)
                            && receiveBuff[1] == mac[0]
                            && receiveBuff[2] == mac[1]
                            && receiveBuff[3] == mac[2]
                            && receiveBuff[4] == mac[3]
                            && receiveBuff[5] == mac[4]
                            && receiveBuff[6] == mac[5])
                        {
                            break;
                        }
                    }

                    // Setting m to 0xFFFFFFFF also forces this break; without it, m++ would wrap
                    // to 0 and start the transfer again.
                    if (m == 0xFFFFFFFF)
                    {
                        lastP = 100;
                        Console.WriteLine("正在更新，100%\r\n更新完成。");
                        break;
                    }

                    // The percentage counts the blocks before this one. With len 1024, block 1
                    // gives 1 * 256 * 100 / 1024 = 25, and a line is printed only when the
                    // whole-number percentage changes.
                    if (lastP != (((m * 256 * 100) / len)))
                    {
                        lastP = Convert.ToUInt32(((m * 256 * 100) / len));
                        Console.WriteLine("正在更新，"+lastP+"%");
                    }
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
            finally
            {
                _mutex.ReleaseMutex();
            }
        }

        private void fullMac(string mac)
        {
            // Fills bytes 0x0F to 0x14; a bad MAC string throws before anything is sent.
            Buffer.BlockCopy(MacAddressStringToByteArray(mac), 0, sendBuffer, 0x0F, 6);
        }

        /// <summary>
        /// Accepts twelve hex digits once '-' and ':' are removed; for example, 00-1A-2B-3C-4D-5E
        /// and 001A2B3C4D5E both give 0x00,0x1A,0x2B,0x3C,0x4D,0x5E. Any other length throws
        /// ArgumentException, and non-hex digits throw FormatException from Convert.ToByte.
        /// </summary>
        public static byte[] MacAddressStringToByteArray(string macAddress)
        {
            macAddress = macAddress.Replace("-", "").Replace(":", "");

            if (macAddress.Length != 12)
            {
                throw new ArgumentException("Invalid MAC address format.");
            }

            byte[] macBytes = new byte[6];

            for (int i = 0; i < 6; i++)
            {
                string hexPair = macAddress.Substring(i * 2, 2);
                macBytes[i] = Convert.ToByte(hexPair, 16);
            }

            return macBytes;
        }

        public static bool ValidateIp(string ip)
        {
            string strRegex = "^((25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\\.){3}(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)$";
            Regex re = new Regex(strRegex);

            if (re.IsMatch(ip))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool IsValidSubnetMask(string subnetMask)
        {
            IPAddress mask;

            if (!IPAddress.TryParse(subnetMask, out mask))
            {
                return false; // 输入的不是有效的 IP 地址格式
            }

            // 获取字节数组表示的子网掩码
            byte[] maskBytes = mask.GetAddressBytes();

            // 检查是否每一位都是1
            bool isValid = true;

            for (int i = 0; i < maskBytes.Length; i++)
            {
                byte b = maskBytes[i];

                if (b == 0)
                {
                    // 如果当前字节是0，则后续字节都必须是0
                    if (i < maskBytes.Length - 1)
                    {
                        for (int j = i + 1; j < maskBytes.Length; j++)
                        {
                            if (maskBytes[j] != 0)
                            {
                                return false;
                            }
                        }
                    }
                    // 跳出循环，因为已经确定了子网掩码的有效性
                    break;
                }

                // 检查当前字节的每一位
                for (int j = 0; j < 8; j++)
                {
                    // 当前位是1
                    if ((b & (1 << (7 - j))) != 0)
                    {
                        continue;
                    }

                    // 当前位是0，检查剩余位是否都是0
                    for (; j < 8; j++)
                    {
                        // From the first zero bit the scan continues through the rest of the byte;
                        // a later one bit, as in 0xF4 = 11110100, makes the mask invalid.
                        if ((b & (1 << (7 - j))) != 0)
                        {
                            isValid = false;
                            break;
                        }
                    }

                    // 剩余位中有1，则无效
                    if (j < 8)
                    {
                        isValid = false;
                        break;
                    }
                }

                if (!isValid)
                {
                    break;
                }
            }

            return isValid;
        }
    }

    /// <summary>
    /// 执行结果
    /// </summary>
    public class Result
    {
        /// <summary>
        /// type is the SUB_COMMAND that produced the result, code is the parseReslut value (0xC8 on
        /// success), and o is the decoded text.
        /// </summary>
        public int type;
        public byte cmd;
        public int code;
        public object o;
        public bool showMessage;
    }

}
