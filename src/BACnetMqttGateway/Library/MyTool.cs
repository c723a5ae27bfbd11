/*
 * Static helpers that turn MAC and IP bytes read from a UDP buffer into text and parse hex text as
 * an integer. They also pick the device address, which an environment variable can override, and
 * list the IPv4 addresses of the interfaces that are up.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace IxsaNor.BACnetMqttGateway.Library
{
    /// <summary>
    /// UDP 报文里 MAC / IP 字段与字符串的互转，设备地址，以及本机网卡列表。
    /// </summary>
    public static class MyTool
    {
        /// <summary>一段十六进制文本（如 MAC 的一组 "1A"）转无符号整数</summary>
        public static uint HexStringToUint(string hex)
        {
            // Base-16 parse: "1A" gives 26. Non-hex text throws FormatException and a value above
            // FFFFFFFF throws OverflowException.
            return Convert.ToUInt32(hex, 16);
        }

        /// <summary>从 offset 起 6 字节转 "AA:BB:CC:DD:EE:FF"</summary>
        public static string transMacToString(byte[] buf, int offset)
        {
            // BitConverter gives uppercase pairs joined by '-' ("1A-2B-…"), which become ':'. It
            // throws when fewer than six bytes follow offset.
            return BitConverter.ToString(buf, offset, 6).Replace('-', ':');
        }

        /// <summary>从 offset 起 4 字节转 "a.b.c.d"</summary>
        public static string transIpToString(byte[] buf, int offset)
        {
            return buf[offset] + "." + buf[offset + 1] + "." + buf[offset + 2] + "." + buf[offset + 3];
        }

        /// <summary>设备地址：设置了环境变量 DEVICE_ADDRESS 时取它，否则取代码给出的地址</summary>
        public static IPAddress DeviceAddress(IPAddress named)
        {
            string address = Environment.GetEnvironmentVariable("DEVICE_ADDRESS");
            // An unset or empty variable falls back to named. Surrounding spaces are trimmed, and
            // text that is not an address throws FormatException.
            return string.IsNullOrEmpty(address) ? named : IPAddress.Parse(address.Trim());
        }

        /// <summary>已启用网卡的 IPv4 地址（跳过回环 127.x，到不了网关），写作 "IP (网卡名)"</summary>
        public static List<string> NetCardList()
        {
            List<string> list = new List<string>();
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus != OperationalStatus.Up)
                    continue;
                foreach (UnicastIPAddressInformation ipInfo in nic.GetIPProperties().UnicastAddresses)
                {
                    if (ipInfo.Address.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(ipInfo.Address))
                        list.Add(ipInfo.Address + " (" + nic.Name + ")");
                }
            }
            return list;
        }
    }
}
