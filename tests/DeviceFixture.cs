using System;
using DeviceStandIn;

namespace GatewayTools.Tests
{
    /// <summary>
    /// The device stand-in (stubs/DeviceStandIn) for a test class: <c>IClassFixture&lt;DeviceFixture&gt;</c>.
    /// Sets DEVICE_ADDRESS in-process to 127.0.0.1 when it is unset, so every UdpComm sends there,
    /// and binds the stand-in to that address, port 10006. Two devices by default; a subclass
    /// passes its own to the protected constructor.
    /// </summary>
    public class DeviceFixture : IDisposable
    {
        public DeviceFixture()
            : this(new Device("02:00:00:00:00:01", "192.168.1.101", "MB-BACnet-MQTT", 1, 34),
                   new Device("02:00:00:00:00:02", "192.168.1.102", "MB-MQTT", 1, 34))
        {
        }

        protected DeviceFixture(params Device[] devices)
        {
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DEVICE_ADDRESS")))
                Environment.SetEnvironmentVariable("DEVICE_ADDRESS", "127.0.0.1");
            StandIn = new StandIn(Environment.GetEnvironmentVariable("DEVICE_ADDRESS"), devices);
            StandIn.Start();
        }

        public StandIn StandIn { get; }

        public Device this[int index] { get { return StandIn.Devices[index]; } }

        /// <summary>Every device back to its start: no config, start LAN address, no lost chunk, no late reply.</summary>
        public void Reset()
        {
            foreach (Device d in StandIn.Devices)
            {
                d.RestoreDefaults();
                d.LoseNextChunk = false;
                d.LateFirmwareReply = false;
            }
        }

        public void Dispose()
        {
            StandIn.Stop();
        }
    }
}
