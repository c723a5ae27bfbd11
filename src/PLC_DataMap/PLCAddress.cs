/*
 * Builds a fixed, in-memory catalogue of supported PLC protocols, keyed by manufacturer and
 * protocol name, each listing the address areas it offers. The static constructor fills three
 * public static tables once, before first use: Modbus register names, the protocol list with its
 * address areas, and a map from EtherNet/IP model display names to short model identifiers.
 * Callers look a protocol up with getPLCAddressInfo and translate between Modbus register names
 * and their indices with the two helper methods. All tables are public and mutable, so any change
 * a caller makes is seen everywhere.
 */
namespace IxsaNor.PLC_DataMap
{
    using System;
    using System.Collections.Generic;

    public static class PLCAddress
    {
        public const int communicationModelNet = 0;
        public const int communicationModelCom = 1;
        /// <summary>
        /// Index 2 is a single-space entry, so the named registers sit at 0, 1, 3 and 4; these are
        /// also the only values that appear in any modbusArea array in this table.
        /// </summary>
        public static string[] modbusRegister;
        public static List<PLCAddressInfo> plcAddress;
        /// <summary>
        /// Keys are display names and values are lowercase model identifiers; Add throws on a
        /// duplicate key, which would make the whole type fail to initialise.
        /// </summary>
        public static Dictionary<string, string> eipModels;

        static PLCAddress()
        {
            modbusRegister = new string[] { "Coil Stats", "Input Stats", " ", "Input Register", "Holding Register" };
            plcAddress = new List<PLCAddressInfo>();
            // The three Modbus entries get empty address-area lists, so their addrInfo is never
            // null but has no items to enumerate.
            plcAddress.Add(new PLCAddressInfo("Modbus", "Modbus TCP", communicationModelNet, new List<AddrInfo>()));
            plcAddress.Add(new PLCAddressInfo("Modbus", "Modbus RTU", communicationModelCom, new List<AddrInfo>()));
            plcAddress.Add(new PLCAddressInfo("Modbus", "Modbus ASCII", communicationModelCom, new List<AddrInfo>()));
            // S7 and PPI are given separate lists with identical contents, so editing one list
            // does not affect the other.
            List<AddrInfo> allAddrInfo_S7 = new List<AddrInfo>();
            allAddrInfo_S7.Add(new AddrInfo("DB", 1, new int[] { 3, 4 }));
            allAddrInfo_S7.Add(new AddrInfo("M", 1, new int[] { 3, 4 }));
            allAddrInfo_S7.Add(new AddrInfo("V", 1, new int[] { 3, 4 }));
            allAddrInfo_S7.Add(new AddrInfo("I", 0, new int[] { 0, 1 }));
            allAddrInfo_S7.Add(new AddrInfo("Q", 0, new int[] { 0, 1 }));
            plcAddress.Add(new PLCAddressInfo("Siemens", "S7", communicationModelNet, allAddrInfo_S7));
            List<AddrInfo> allAddrInfo_PPI = new List<AddrInfo> { new AddrInfo("DB", 1, new int[] { 3, 4 }) };
            allAddrInfo_PPI.Add(new AddrInfo("M", 1, new int[] { 3, 4 }));
            allAddrInfo_PPI.Add(new AddrInfo("V", 1, new int[] { 3, 4 }));
            allAddrInfo_PPI.Add(new AddrInfo("I", 0, new int[] { 0, 1 }));
            allAddrInfo_PPI.Add(new AddrInfo("Q", 0, new int[] { 0, 1 }));
            plcAddress.Add(new PLCAddressInfo("Siemens", "PPI", communicationModelCom, allAddrInfo_PPI));
            List<AddrInfo> allAddrInfo_MC = new List<AddrInfo>();
            allAddrInfo_MC.Add(new AddrInfo("D", 2, new int[] { 3, 4 }));
            allAddrInfo_MC.Add(new AddrInfo("D8000+", 2, new int[] { 3, 4 }));
            allAddrInfo_MC.Add(new AddrInfo("R", 2, new int[] { 3, 4 }));
            allAddrInfo_MC.Add(new AddrInfo("CN", 2, new int[] { 3, 4 }));
            allAddrInfo_MC.Add(new AddrInfo("CN200+", 4, new int[] { 3, 4 }));
            allAddrInfo_MC.Add(new AddrInfo("TN", 2, new int[] { 3, 4 }));
            allAddrInfo_MC.Add(new AddrInfo("X", 0, new int[] { 0, 1 }));
            allAddrInfo_MC.Add(new AddrInfo("Y", 0, new int[] { 0, 1 }));
            allAddrInfo_MC.Add(new AddrInfo("S", 0, new int[] { 0, 1 }));
            allAddrInfo_MC.Add(new AddrInfo("CS", 0, new int[] { 0, 1 }));
            allAddrInfo_MC.Add(new AddrInfo("TS", 0, new int[] { 0, 1 }));
            allAddrInfo_MC.Add(new AddrInfo("M", 0, new int[] { 0, 1 }));
            allAddrInfo_MC.Add(new AddrInfo("M8000+", 0, new int[] { 0, 1 }));
            // MC-1E and FxSerial are handed the same list instance, so adding or removing an area
            // through either entry changes both.
            plcAddress.Add(new PLCAddressInfo("Mitsubishi", "MC-1E", communicationModelNet, allAddrInfo_MC));
            plcAddress.Add(new PLCAddressInfo("Mitsubishi", "FxSerial", communicationModelCom, allAddrInfo_MC));
            List<AddrInfo> allAddrInfo_3E = new List<AddrInfo>();
            allAddrInfo_3E.Add(new AddrInfo("D", 2, new int[] { 3, 4 }));
            allAddrInfo_3E.Add(new AddrInfo("R", 2, new int[] { 3, 4 }));
            allAddrInfo_3E.Add(new AddrInfo("CN", 2, new int[] { 3, 4 }));
            allAddrInfo_3E.Add(new AddrInfo("TN", 2, new int[] { 3, 4 }));
            allAddrInfo_3E.Add(new AddrInfo("W", 2, new int[] { 3, 4 }));
            allAddrInfo_3E.Add(new AddrInfo("Z", 2, new int[] { 3, 4 }));
            allAddrInfo_3E.Add(new AddrInfo("ZR", 2, new int[] { 3, 4 }));
            allAddrInfo_3E.Add(new AddrInfo("SN", 2, new int[] { 3, 4 }));
            allAddrInfo_3E.Add(new AddrInfo("X", 0, new int[] { 0, 1 }));
            allAddrInfo_3E.Add(new AddrInfo("Y", 0, new int[] { 0, 1 }));
            allAddrInfo_3E.Add(new AddrInfo("S", 0, new int[] { 0, 1 }));
            allAddrInfo_3E.Add(new AddrInfo("SS", 0, new int[] { 0, 1 }));
            allAddrInfo_3E.Add(new AddrInfo("SC", 0, new int[] { 0, 1 }));
            allAddrInfo_3E.Add(new AddrInfo("CC", 0, new int[] { 0, 1 }));
            allAddrInfo_3E.Add(new AddrInfo("CS", 0, new int[] { 0, 1 }));
            allAddrInfo_3E.Add(new AddrInfo("TC", 0, new int[] { 0, 1 }));
            allAddrInfo_3E.Add(new AddrInfo("TS", 0, new int[] { 0, 1 }));
            allAddrInfo_3E.Add(new AddrInfo("M", 0, new int[] { 0, 1 }));
            allAddrInfo_3E.Add(new AddrInfo("L", 0, new int[] { 0, 1 }));
            allAddrInfo_3E.Add(new AddrInfo("F", 0, new int[] { 0, 1 }));
            allAddrInfo_3E.Add(new AddrInfo("V", 0, new int[] { 0, 1 }));
            allAddrInfo_3E.Add(new AddrInfo("B", 0, new int[] { 0, 1 }));
            plcAddress.Add(new PLCAddressInfo("Mitsubishi", "MC-3E", communicationModelNet, allAddrInfo_3E));
            // The three EtherNet/IP entries share a protocol name and differ only by manufacturer,
            // which is why lookups must match both fields.
            plcAddress.Add(new PLCAddressInfo("Mitsubishi", "EtherNet/IP", communicationModelNet, new List<AddrInfo> { new AddrInfo("D", 1, new int[] { 0, 1, 3, 4 }) }));
            plcAddress.Add(new PLCAddressInfo("Omron", "EtherNet/IP", communicationModelNet, new List<AddrInfo> { new AddrInfo("D", 1, new int[] { 0, 1, 3, 4 }) }));
            plcAddress.Add(new PLCAddressInfo("AllenBradley", "EtherNet/IP", communicationModelNet, new List<AddrInfo> { new AddrInfo("D", 1, new int[] { 0, 1, 3, 4 }) }));
            List<AddrInfo> allAddrInfo_Fins = new List<AddrInfo>();
            allAddrInfo_Fins.Add(new AddrInfo("CIO", 0, new int[] { 3, 4 }));
            allAddrInfo_Fins.Add(new AddrInfo("W", 0, new int[] { 3, 4 }));
            allAddrInfo_Fins.Add(new AddrInfo("A", 0, new int[] { 3, 4 }));
            allAddrInfo_Fins.Add(new AddrInfo("T", 0, new int[] { 0, 1, 3, 4 }));
            allAddrInfo_Fins.Add(new AddrInfo("C", 0, new int[] { 0, 1, 3, 4 }));
            allAddrInfo_Fins.Add(new AddrInfo("IR", 0, new int[] { 3, 4 }));
            allAddrInfo_Fins.Add(new AddrInfo("DR", 0, new int[] { 3, 4 }));
            allAddrInfo_Fins.Add(new AddrInfo("H", 0, new int[] { 3, 4 }));
            allAddrInfo_Fins.Add(new AddrInfo("D", 0, new int[] { 3, 4 }));
            // No two entries share the same manufacturer and protocol pair, so the first-match
            // lookup below never hides a later entry.
            plcAddress.Add(new PLCAddressInfo("Omron", "Fins", communicationModelNet, allAddrInfo_Fins));
            eipModels = new Dictionary<string, string>();
            eipModels.Add("ControlLogix系列", "controllogix");
            eipModels.Add("CompactLogix系列", "compactlogix");
            eipModels.Add("MicroLogix系列", "micrologix");
            eipModels.Add("Logix5000系列", "lgxplc5");
            eipModels.Add("Micro800系列", "micro800");
            eipModels.Add("SLC 500", "slc500");
        }

        /// <summary>
        /// Scans entries in insertion order and returns the first whose protocol and manufacturer
        /// both match by exact, case-sensitive comparison. For example, ("Omron", "Fins") returns
        /// the final entry, while ("omron", "Fins") returns null. A null argument fails every
        /// comparison, so the method returns null rather than throwing.
        /// </summary>
        public static PLCAddressInfo getPLCAddressInfo(string manufacturer, string protocol)
        {
            foreach (PLCAddressInfo info in plcAddress)
            {
                if (info.protocol.Equals(protocol) && info.manufacturer.Equals(manufacturer))
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first position whose name matches exactly, e.g. "Holding Register" gives 4
        /// and "Input Register" gives 3. A single space matches the blank entry at 2, and any other
        /// unknown name gives -1.
        /// </summary>
        public static int modbusRegisterNameToIndex(string name)
        {
            for (int i = 0; i < modbusRegister.Length; i++)
            {
                if (modbusRegister[i].Equals(name))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Rejects out-of-range indices by returning an empty string instead of throwing, so -1 and
        /// 5 both yield "", while 0 yields "Coil Stats". Index 2 is in range and returns the single
        /// space.
        /// </summary>
        public static string getModbusRegisterName(int index)
        {
            if ((index < 0) || (index >= modbusRegister.Length))
            {
                return "";
            }
            return modbusRegister[index];
        }

        /// <summary>
        /// Describes one address area of a protocol: its name, a type code and the Modbus register
        /// indices it may be mapped to.
        /// </summary>
        public class AddrInfo
        {
            public string addressAreaName;
            public int areaDataType;
            /// <summary>
            /// Both constructors overwrite this initial value, so it remains only if the field is
            /// reassigned later.
            /// </summary>
            public int[] modbusArea = new int[] { 0, 1, 3, 4 };

            /// <summary>
            /// Derives modbusArea from the type code: 0 gives {0, 1} and every other value gives
            /// {3, 4}. This overload is not used by the static table.
            /// </summary>
            public AddrInfo(string name, int dataType)
            {
                this.addressAreaName = name;
                this.areaDataType = dataType;
                if (dataType == 0)
                {
                    this.modbusArea = new int[] { 0, 1 };
                }
                else
                {
                    this.modbusArea = new int[] { 3, 4 };
                }
            }

            /// <summary>
            /// Keeps the caller's array reference as is, without checking or copying it, so the
            /// area list can include indices that the type code would not select. The Fins "T" and
            /// "C" entries use type 0 with {0, 1, 3, 4}.
            /// </summary>
            public AddrInfo(string name, int dataType, int[] area)
            {
                this.addressAreaName = name;
                this.areaDataType = dataType;
                this.modbusArea = area;
            }
        }

        /// <summary>
        /// Bundles one manufacturer and protocol pair with its transport code,
        /// communicationModelNet or communicationModelCom, and its address areas.
        /// </summary>
        public class PLCAddressInfo
        {
            public int communicationModel;
            public List<PLCAddress.AddrInfo> addrInfo;
            public string protocol;
            public string manufacturer;

            /// <summary>
            /// Stores the given list reference directly, so entries built from the same list share
            /// later changes to it.
            /// </summary>
            public PLCAddressInfo(string manufacturer, string protocol, int communicationModel, List<PLCAddress.AddrInfo> addrInfo)
            {
                this.communicationModel = communicationModel;
                this.manufacturer = manufacturer;
                this.protocol = protocol;
                this.addrInfo = addrInfo;
            }
        }
    }
}
