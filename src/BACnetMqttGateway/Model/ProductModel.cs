/*
 * Holds a fixed catalog of gateway product variants, each recording whether it includes BACnet and
 * MQTT. Find looks a variant up by name, and Default supplies a fallback.
 */
using System;

namespace IxsaNor.BACnetMqttGateway.Model
{
    public class ProductModel
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public bool HasBacnet { get; set; }
        public bool HasMqtt { get; set; }

        /// <summary>
        /// Returns Name, so anything that renders the object as text shows its name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    public static class ProductCatalog
    {
        public static readonly ProductModel[] All = new ProductModel[]
        {
            new ProductModel
            {
                Name = "MB-BACnet",
                Description = "Modbus(TCP/RTU/ASCII 主从) + BACnet 从站",
                HasBacnet = true,
                HasMqtt = false,
            },
            new ProductModel
            {
                Name = "MB-MQTT",
                Description = "Modbus(TCP/RTU/ASCII 主从) + MQTT 上报",
                HasBacnet = false,
                HasMqtt = true,
            },
            new ProductModel
            {
                Name = "MB-BACnet-MQTT",
                Description = "Modbus(TCP/RTU/ASCII 主从) + BACnet 从站 + MQTT 上报",
                HasBacnet = true,
                HasMqtt = true,
            },
        };

        public static ProductModel Default
        {
            // Returns the last catalog entry, currently the variant with both BACnet and MQTT;
            // reordering All changes which variant is the default.
            get { return All.Length > 0 ? All[All.Length - 1] : null; }
        }

        /// <summary>
        /// Matches the whole name case-insensitively, so "mb-mqtt" finds MB-MQTT. Null, empty or
        /// unknown names return null rather than Default.
        /// </summary>
        public static ProductModel Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            foreach (var p in All)
            {
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return p;
                }
            }
            return null;
        }
    }
}
