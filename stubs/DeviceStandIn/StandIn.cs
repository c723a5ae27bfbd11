// Device stand-in (not the real gateway): listens on UDP port 10006 of one address and answers
// the gateway tools' requests for the devices it stands for (see Device.cs), unicast to each
// request's source. Run it as a program, or start it in-process (tests).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace DeviceStandIn
{
    public class StandIn : IDisposable
    {
        public const int Port = 10006;
        // The first 11 bytes of a request: the new family's magic, and the old family's.
        static readonly string[] Magics = { "tj-quavedor", "tj-sange999" };

        readonly IPAddress _address;
        Socket _socket;
        Thread _thread;
        volatile bool _running;

        public StandIn(string address, params Device[] devices)
        {
            _address = IPAddress.Parse(address);
            Devices = devices.ToList();
        }

        public string Address { get { return _address.ToString(); } }
        public IList<Device> Devices { get; }
        /// <summary>Where to tell what each request did (null: nowhere).</summary>
        public TextWriter Log { get; set; }

        /// <summary>The device with this MAC ("AA:BB:CC:DD:EE:FF", any case), or null.</summary>
        public Device Find(string mac)
        {
            return Devices.FirstOrDefault(d => string.Equals(d.Mac, mac, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Binds address:10006 and answers until Stop.</summary>
        public void Start()
        {
            _socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            _socket.Bind(new IPEndPoint(_address, Port));
            _socket.ReceiveTimeout = 200;
            _running = true;
            _thread = new Thread(serve) { IsBackground = true, Name = "device stand-in" };
            _thread.Start();
        }

        public void Stop()
        {
            if (_socket == null) return;
            _running = false;
            _thread.Join();
            _socket.Close();
            _socket = null;
        }

        public void Dispose()
        {
            Stop();
        }

        void serve()
        {
            byte[] buf = new byte[65536];
            while (_running)
            {
                EndPoint from = new IPEndPoint(IPAddress.Any, 0);
                int n;
                try { n = _socket.ReceiveFrom(buf, ref from); }
                catch (SocketException) { continue; }
                try { answer(buf, n, from); }
                catch (Exception e) { log("request from " + from + " failed: " + e.Message); }
            }
        }

        void answer(byte[] buf, int n, EndPoint from)
        {
            if (n < 15 || !Magics.Contains(Encoding.ASCII.GetString(buf, 0, 11))) return;
            byte cmd = buf[14];
            if (cmd == 1)
            {
                foreach (Device d in Devices)
                    send(d.Answer(cmd, new byte[0]), from);
                log("search from " + from + ": " + Devices.Count + " device(s)");
                return;
            }
            if (n < 21) return;
            string mac = BitConverter.ToString(buf, 15, 6).Replace('-', ':');
            Device device = Find(mac);
            if (device == null) return;
            byte[] payload = new byte[n - 21];
            Array.Copy(buf, 21, payload, 0, payload.Length);
            List<byte[]> replies = device.Answer(cmd, payload);
            send(replies, from);
            log(mac + " cmd " + cmd + (payload.Length > 0 ? " sub " + payload[0] : "") + " from " + from + ": " + replies.Count + " reply(s)");
        }

        void send(List<byte[]> replies, EndPoint to)
        {
            foreach (byte[] r in replies)
                _socket.SendTo(r, to);
        }

        void log(string text)
        {
            TextWriter w = Log;
            if (w != null) w.WriteLine(text);
        }
    }

    static class Program
    {
        /// <summary>
        /// DeviceStandIn.exe MAC,IP,model,version,modelCode[,ssid;ssid...] ... : stands for these
        /// devices on DEVICE_ADDRESS (127.0.0.1 when unset) until stopped.
        /// </summary>
        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: DeviceStandIn.exe MAC,IP,model,version,modelCode[,ssid;ssid...] ...");
                return 2;
            }
            var devices = new List<Device>();
            foreach (string a in args)
            {
                string[] f = a.Split(',');
                var d = new Device(f[0], f[1], f[2], int.Parse(f[3]), int.Parse(f[4]));
                if (f.Length > 5) d.Ssids.AddRange(f[5].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
                devices.Add(d);
            }
            string address = Environment.GetEnvironmentVariable("DEVICE_ADDRESS");
            var standIn = new StandIn(string.IsNullOrEmpty(address) ? "127.0.0.1" : address, devices.ToArray()) { Log = Console.Out };
            standIn.Start();
            Console.WriteLine("device stand-in on " + standIn.Address + ":" + StandIn.Port + " (Ctrl+C stops it)");
            foreach (Device d in devices)
                Console.WriteLine("  " + d.Mac + " " + d.Ip + " " + d.Model + " v" + d.Version + " code " + d.ModelCode);
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
