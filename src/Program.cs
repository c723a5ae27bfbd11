using System;
using System.Windows.Forms;
using IxsaNor.BACnetMqttGateway;

namespace IxsaNor
{
    static class Program
    {
        /// <summary>
        /// 程序入口：无参数打开 BACnet/MQTT 网关配置主窗口；
        /// --selftest 性能自检，--validate &lt;file&gt; 配置校验，均以返回值作退出码；
        /// canet410 打开 CANET_410 通道参数窗口；
        /// modbus 打开 Modbus 网关配置主窗口；
        /// plc 打开 PLC 数据映射工具；
        /// iec104 打开 IEC104 网关配置窗口。
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            // The command-line modes return before any visual style or window is set up, and their
            // return value becomes the process exit code.
            if (args.Length > 0 && args[0] == "--selftest")
                return PerfSelfTest.Run();
            // With "--validate" but no file name this test fails, and the main window opens
            // instead.
            if (args.Length > 1 && args[0] == "--validate")
                return PerfSelfTest.Validate(args[1]);

            // Both calls must come before the first form below is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Form form;
            switch (args.Length > 0 ? args[0] : "")
            {
                case "canet410":
                    form = new CANET_410();
                    break;
                case "modbus":
                    form = new IxsaNor.ModbusGateway.MainForm();
                    break;
                case "plc":
                    form = new PLC_DataMap.MainForm();
                    break;
                case "iec104":
                    form = new TCP_IEC104.MainForm();
                    break;
                default:
                    form = new MainForm();
                    break;
            }
            Application.Run(form);
            return 0;
        }
    }
}
