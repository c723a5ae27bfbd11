/*
 * Edits a SerialPortConfig in place. LoadConfig copies its fields into the controls while _loading
 * silences the change handlers. SaveOnLeave copies parsable control values back; it runs from the
 * Leave and SelectedIndexChanged handlers wired in the designer, and from Flush. A mode change
 * saves first and then raises ModeChanged. Paired helpers map the parity and mode strings to list
 * positions and back.
 */
using System;
using System.Windows.Forms;
using IxsaNor.BACnetMqttGateway.Config;
using IxsaNor.BACnetMqttGateway.Model;

namespace IxsaNor.BACnetMqttGateway.UserControls
{
    /// <summary>
    /// COM 串口配置：工作模式（RTU/ASCII × 主站/从站）+ 通用串口通信参数。
    /// 指令自动生成，无需配置功能码。
    /// 主站=轮询外部设备；从站=对外部主站提供本地寄存器数据。
    /// </summary>
    public partial class UserControlSerialPort : UserControl, IConfigFlush
    {
        /// <summary>
        /// Shared with the caller and written to directly; it stays null until LoadConfig, so no
        /// save can happen before then.
        /// </summary>
        private SerialPortConfig _serial;
        /// <summary>
        /// Setting control values in LoadConfig fires the change handlers, and this flag keeps them
        /// from writing half-loaded values back.
        /// </summary>
        private bool _loading;

        /// <summary>工作模式变化时触发。</summary>
        public event Action ModeChanged;

        public UserControlSerialPort()
        {
            InitializeComponent();
        }

        public void LoadConfig(SerialPortConfig serial)
        {
            _loading = true;
            _serial = serial;

            textBoxPort.Text = serial.Port;
            comboBoxBaudrate.Text = serial.Baudrate.ToString();
            comboBoxDatabits.Text = serial.Databits.ToString();
            comboBoxStopbits.Text = serial.Stopbits.ToString();
            comboBoxParity.SelectedIndex = parityToIndex(serial.Parity);
            // Changing the index here fires comboBoxMode_SelectedIndexChanged, but _loading makes
            // it return early, so loading never raises ModeChanged.
            comboBoxMode.SelectedIndex = modeToIndex(serial.Mode);
            textBoxCmdInterval.Text = serial.CommandIntervalMs.ToString();
            textBoxPollCycle.Text = serial.PollCycleMs.ToString();
            textBoxTimeout.Text = serial.TimeoutMs.ToString();
            // A missing retry count is shown as 1, so the next save stores 1 unless the text is
            // edited.
            textBoxWriteRetry.Text = (serial.WriteRetry ?? 1).ToString();

            _loading = false;
        }

        /// <summary>保存当前界面参数到配置（IConfigFlush 契约）。</summary>
        public void Flush()
        {
            SaveOnLeave(null, EventArgs.Empty);
        }

        private void SaveOnLeave(object sender, EventArgs e)
        {
            if (_serial == null || _loading) return;

            int v;
            // Text that fails to parse or is out of range leaves the stored value as it was. For
            // example, an empty or "0" baud rate keeps the previous rate.
            if (int.TryParse(comboBoxBaudrate.Text, out v) && v > 0) _serial.Baudrate = v;
            if (int.TryParse(comboBoxDatabits.Text, out v)) _serial.Databits = v;
            if (int.TryParse(comboBoxStopbits.Text, out v)) _serial.Stopbits = v;
            // Parity and mode are always written. A list index of -1 becomes "none" and ""
            // respectively.
            _serial.Parity = parityFromIndex(comboBoxParity.SelectedIndex);
            _serial.Mode = modeFromIndex(comboBoxMode.SelectedIndex);
            // A command interval and a retry count of 0 are accepted, but poll cycle and timeout
            // must be positive.
            if (int.TryParse(textBoxCmdInterval.Text, out v) && v >= 0) _serial.CommandIntervalMs = v;
            if (int.TryParse(textBoxPollCycle.Text, out v) && v > 0) _serial.PollCycleMs = v;
            if (int.TryParse(textBoxTimeout.Text, out v) && v > 0) _serial.TimeoutMs = v;
            if (int.TryParse(textBoxWriteRetry.Text, out v) && v >= 0) _serial.WriteRetry = v;
        }

        private void comboBoxMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_loading) return;
            SaveOnLeave(sender, e);
            var evt = ModeChanged;
            if (evt != null) evt();
        }

        private void textBoxDigitOnly_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and backspace (char 8) get through.
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != (char)8) e.Handled = true;
        }

        // ---- 映射：校验 / 工作模式 ----
        private static int parityToIndex(string parity)
        {
            switch (parity)
            {
                case "even": return 1;
                case "odd": return 2;
                // Any other value, including null, selects the first item, which parityFromIndex
                // saves as "none".
                default: return 0;
            }
        }
        private static string parityFromIndex(int index)
        {
            switch (index)
            {
                case 1: return "even";
                case 2: return "odd";
                default: return "none";
            }
        }

        private static int modeToIndex(string mode)
        {
            switch (mode)
            {
                case "rtu_master": return 1;
                case "rtu_slave": return 2;
                case "ascii_master": return 3;
                case "ascii_slave": return 4;
                // An unknown mode selects the first item, so saving turns it into an empty string.
                default: return 0;
            }
        }
        private static string modeFromIndex(int index)
        {
            switch (index)
            {
                case 1: return "rtu_master";
                case 2: return "rtu_slave";
                case 3: return "ascii_master";
                case 4: return "ascii_slave";
                default: return "";
            }
        }
    }
}
