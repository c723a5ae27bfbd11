/*
 * Binds a BacnetConfig to the panel's text boxes. LoadConfig fills the device instance and twelve
 * per-type limits, using a default when a key is missing. SaveOnLeave writes edits back when any
 * box loses focus or when Flush is called. The _loading flag makes saves triggered while the boxes
 * are being filled return early.
 */
using System;
using System.Windows.Forms;
using IxsaNor.BACnetMqttGateway.Config;
using IxsaNor.BACnetMqttGateway.Model;

namespace IxsaNor.BACnetMqttGateway.UserControls
{
    // 模块说明: BACnet 设备参数面板 UserControlBacnet，编辑 Device 实例号与每对象类型
    // 最大上限（object_limits）。
    public partial class UserControlBacnet : UserControl, IConfigFlush
    {
        /// <summary>
        /// Edited in place; while it is null, every save does nothing.
        /// </summary>
        private BacnetConfig _bacnet;
        private bool _loading;

        public UserControlBacnet()
        {
            InitializeComponent();
        }

        public void LoadConfig(BacnetConfig bacnet)
        {
            // Set before filling the boxes so a SaveOnLeave during loading returns early.
            _loading = true;
            _bacnet = bacnet;
            textBoxDeviceId.Text = bacnet.DeviceId.ToString();
            setLimit(textBoxAI, "AI");
            setLimit(textBoxAO, "AO");
            setLimit(textBoxAV, "AV");
            setLimit(textBoxBI, "BI");
            setLimit(textBoxBO, "BO");
            setLimit(textBoxBV, "BV");
            setLimit(textBoxMSI, "MSI");
            setLimit(textBoxMSO, "MSO");
            setLimit(textBoxMSV, "MSV");
            setLimit(textBoxIV, "IV");
            setLimit(textBoxPIV, "PIV");
            setLimit(textBoxLAV, "LAV");
            _loading = false;
        }

        private void setLimit(TextBox box, string key)
        {
            int limit;
            // A null map or a missing key both fall through to the default.
            if (_bacnet.ObjectLimits != null
                && _bacnet.ObjectLimits.TryGetValue(key, out limit))
            {
                box.Text = limit.ToString();
                return;
            }
            // MS 系列与 IV/PIV/LAV 缺省 128、其余 256
            box.Text = isSmallLimit(key) ? "128" : "256";
        }

        private static bool isSmallLimit(string key)
        {
            // For example, "MSV" gives true and a default of 128, while "AV" gives false and a
            // default of 256.
            return key.StartsWith("MS") || key == "IV" || key == "PIV" || key == "LAV";
        }

        private void saveLimit(TextBox box, string key)
        {
            // Only updates an existing map and never creates one, so a null map means limits are
            // not saved.
            if (_bacnet == null || _bacnet.ObjectLimits == null) { return; }
            int limit;
            // Empty, zero or non-numeric text keeps the stored limit; for example, "0" leaves the
            // old value.
            if (int.TryParse(box.Text, out limit) && limit > 0)
            {
                _bacnet.ObjectLimits[key] = limit;
            }
        }

        public void Flush()
        {
            // Reuses the Leave handler so a value typed into a box that still has focus is also
            // saved.
            SaveOnLeave(null, EventArgs.Empty);
        }

        private void SaveOnLeave(object sender, EventArgs e)
        {
            if (_bacnet == null || _loading) { return; }
            int deviceId;
            // Empty or out-of-int-range text keeps the previous DeviceId; no range check is
            // applied here.
            if (int.TryParse(textBoxDeviceId.Text, out deviceId))
            {
                _bacnet.DeviceId = deviceId;
            }
            saveLimit(textBoxAI, "AI");
            saveLimit(textBoxAO, "AO");
            saveLimit(textBoxAV, "AV");
            saveLimit(textBoxBI, "BI");
            saveLimit(textBoxBO, "BO");
            saveLimit(textBoxBV, "BV");
            saveLimit(textBoxMSI, "MSI");
            saveLimit(textBoxMSO, "MSO");
            saveLimit(textBoxMSV, "MSV");
            saveLimit(textBoxIV, "IV");
            saveLimit(textBoxPIV, "PIV");
            saveLimit(textBoxLAV, "LAV");
        }

        private void textBoxDigitOnly_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Every key except digits and Backspace is swallowed, including control characters
            // such as Ctrl+V.
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != (char)Keys.Back)
            {
                e.Handled = true;
            }
        }
    }
}
