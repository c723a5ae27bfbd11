/*
 * Lets the user read and change the LAN, WAN and WIFI address settings of a device chosen
 * elsewhere, without doing any network I/O itself. Each Get or Set button builds a JSON text and
 * hands it, with the device from DeviceProvider, to a delegate the host assigns; until the host
 * sets DeviceProvider and the matching delegate, the buttons only warn or do nothing. Replies come
 * back through ApplyResult, which fills the boxes of the card named in the reply, and
 * ApplyWifiScanResult, which fills the SSID list and re-enables the scan button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using IxsaNor.BACnetMqttGateway.Udp;

namespace IxsaNor.BACnetMqttGateway.UserControls
{
    public partial class UserControlNetConfig : UserControl
    {
        /// <summary>
        /// 由主界面注入 服务端→设备 发送函数
        /// </summary>
        public Func<DeviceInfo> DeviceProvider;
        /// <summary>
        /// Called with the device and a JSON text holding only the netCard key, for example
        /// {"netCard": "LAN"}.
        /// </summary>
        public Action<DeviceInfo, string> SendGetConfig;
        /// <summary>
        /// Called with the device and the full settings JSON built by one of the three Set
        /// handlers.
        /// </summary>
        public Action<DeviceInfo, string> SendSetConfig;
        /// <summary>
        /// Takes no payload; the scan button stays disabled from the click until
        /// ApplyWifiScanResult is called.
        /// </summary>
        public Action<DeviceInfo> SendWifiScan;

        public UserControlNetConfig()
        {
            InitializeComponent();
            // WAN 与 WiFi 页签默认隐藏
            tabNet.TabPages.Remove(pageWan);
            // The removed pages and their controls still exist, so ApplyResult for WAN or WIFI
            // still writes into them while they are not shown; showing them again needs the pages
            // added back to tabNet.TabPages.
            tabNet.TabPages.Remove(pageWifi);
        }

        /// <summary>
        /// Shared by the IP boxes of all three cards; an empty box stays neutral so clearing it is
        /// not flagged, and a red box does not block typing, because the Set handlers run their own
        /// check.
        /// </summary>
        private void validateIpBox(object sender, EventArgs e)
        {
            var box = sender as TextBox;
            if (box == null) return;
            box.BackColor = string.IsNullOrEmpty(box.Text) || UdpComm.ValidateIp(box.Text)
                ? SystemColors.Window : Color.Red;
        }

        /// <summary>
        /// Same rule for the mask boxes; gateway and DNS boxes have no such handler, and the Set
        /// handlers check only IP and mask.
        /// </summary>
        private void validateMaskBox(object sender, EventArgs e)
        {
            var box = sender as TextBox;
            if (box == null) return;
            box.BackColor = string.IsNullOrEmpty(box.Text) || UdpComm.IsValidSubnetMask(box.Text)
                ? SystemColors.Window : Color.Red;
        }

        /// <summary>
        /// Both radios call this, so it runs once for the one unchecked and once for the one
        /// checked; reading radWanStatic gives the same result both times.
        /// </summary>
        private void wanModeChanged(object sender, EventArgs e)
        {
            if (txtWanIp == null || txtWanMask == null || txtWanGw == null || txtWanDns1 == null || txtWanDns2 == null)
            {
                return;
            }
            bool useManual = radWanStatic.Checked;
            // Disabling keeps the text in the boxes; in DHCP mode the Set handler sends empty
            // strings instead of that text.
            txtWanIp.Enabled = useManual;
            txtWanMask.Enabled = useManual;
            txtWanGw.Enabled = useManual;
            txtWanDns1.Enabled = useManual;
            txtWanDns2.Enabled = useManual;
        }

        private void lanModeChanged(object sender, EventArgs e)
        {
            if (txtLanIp == null || txtLanMask == null || txtLanGw == null || txtLanDns1 == null || txtLanDns2 == null)
            {
                return;
            }
            bool useManual = radLanStatic.Checked;
            txtLanIp.Enabled = useManual;
            txtLanMask.Enabled = useManual;
            txtLanGw.Enabled = useManual;
            txtLanDns1.Enabled = useManual;
            txtLanDns2.Enabled = useManual;
        }

        private void wifiModeChanged(object sender, EventArgs e)
        {
            if (txtWifiIp == null || txtWifiMask == null || txtWifiGw == null || txtWifiDns1 == null || txtWifiDns2 == null)
            {
                return;
            }
            bool useManual = radWifiStatic.Checked;
            txtWifiIp.Enabled = useManual;
            txtWifiMask.Enabled = useManual;
            txtWifiGw.Enabled = useManual;
            txtWifiDns1.Enabled = useManual;
            txtWifiDns2.Enabled = useManual;
        }

        // ---------------- LAN ----------------
        private void btnGetLan_Click(object sender, EventArgs e)
        {
            sendGet("LAN");
        }

        // ---------------- WAN ----------------
        private void btnGetWan_Click(object sender, EventArgs e)
        {
            sendGet("WAN");
        }

        // ---------------- WIFI ----------------
        private void btnGetWifi_Click(object sender, EventArgs e)
        {
            sendGet("WIFI");
        }

        /// <summary>
        /// The device is checked before the delegate, so a missing device always shows the prompt
        /// while a missing delegate returns silently; JObject.ToString() gives indented JSON text.
        /// </summary>
        private void sendGet(string netCard)
        {
            var device = DeviceProvider != null ? DeviceProvider() : null;
            if (device == null)
            {
                MessageBox.Show("请先搜索并选择设备", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (SendGetConfig == null) return;
            var json = new JObject();
            json["netCard"] = netCard;
            SendGetConfig(device, json.ToString());
        }

        private void btnSetLan_Click(object sender, EventArgs e)
        {
            if (!radLanDhcp.Checked)
            {
                if (!UdpComm.ValidateIp(txtLanIp.Text))
                {
                    MessageBox.Show("IP地址错误!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (!UdpComm.IsValidSubnetMask(txtLanMask.Text))
                {
                    MessageBox.Show("子网掩码错误!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            var json = new JObject();
            json["netCard"] = "LAN";
            // In DHCP mode the request becomes DHCP "on" with Ip, Mask, Gateway, Dns1 and Dns2 all
            // "", whatever the boxes hold.
            json["DHCP"] = radLanDhcp.Checked ? "on" : "off";
            json["Ip"] = radLanDhcp.Checked ? "" : txtLanIp.Text;
            json["Mask"] = radLanDhcp.Checked ? "" : txtLanMask.Text;
            json["Gateway"] = radLanDhcp.Checked ? "" : txtLanGw.Text;
            json["Dns1"] = radLanDhcp.Checked ? "" : txtLanDns1.Text;
            json["Dns2"] = radLanDhcp.Checked ? "" : txtLanDns2.Text;
            sendSet(json);
        }

        private void btnSetWan_Click(object sender, EventArgs e)
        {
            // Same checks and field layout as the LAN handler, with netCard "WAN".
            if (!radWanDhcp.Checked)
            {
                if (!UdpComm.ValidateIp(txtWanIp.Text))
                {
                    MessageBox.Show("IP地址错误!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (!UdpComm.IsValidSubnetMask(txtWanMask.Text))
                {
                    MessageBox.Show("子网掩码错误!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            var json = new JObject();
            json["netCard"] = "WAN";
            json["DHCP"] = radWanDhcp.Checked ? "on" : "off";
            json["Ip"] = radWanDhcp.Checked ? "" : txtWanIp.Text;
            json["Mask"] = radWanDhcp.Checked ? "" : txtWanMask.Text;
            json["Gateway"] = radWanDhcp.Checked ? "" : txtWanGw.Text;
            json["Dns1"] = radWanDhcp.Checked ? "" : txtWanDns1.Text;
            json["Dns2"] = radWanDhcp.Checked ? "" : txtWanDns2.Text;
            sendSet(json);
        }

        private void btnSetWifi_Click(object sender, EventArgs e)
        {
            // Same checks as LAN; the WiFi on/off, SSID and password keys are added in both modes.
            if (!radWifiDhcp.Checked)
            {
                if (!UdpComm.ValidateIp(txtWifiIp.Text))
                {
                    MessageBox.Show("IP地址错误!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                if (!UdpComm.IsValidSubnetMask(txtWifiMask.Text))
                {
                    MessageBox.Show("子网掩码错误!", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
            }
            var json = new JObject();
            json["netCard"] = "WIFI";
            json["DHCP"] = radWifiDhcp.Checked ? "on" : "off";
            json["Ip"] = radWifiDhcp.Checked ? "" : txtWifiIp.Text;
            json["Mask"] = radWifiDhcp.Checked ? "" : txtWifiMask.Text;
            json["Gateway"] = radWifiDhcp.Checked ? "" : txtWifiGw.Text;
            json["Dns1"] = radWifiDhcp.Checked ? "" : txtWifiDns1.Text;
            json["Dns2"] = radWifiDhcp.Checked ? "" : txtWifiDns2.Text;
            // radWifiOn and radWifiOff sit in panelWifiSwitch, a separate container from the DHCP
            // radios, so the two pairs toggle independently.
            json["wifiOnOff"] = radWifiOn.Checked ? "on" : "off";
            // The combo text is sent, so a typed SSID not in the scan list is accepted as is.
            json["SSID"] = cmbSsid.Text;
            json["password"] = txtPassword.Text;
            sendSet(json);
        }

        /// <summary>
        /// Same guard order as sendGet: no device shows the prompt, no delegate returns silently.
        /// </summary>
        private void sendSet(JObject json)
        {
            var device = DeviceProvider != null ? DeviceProvider() : null;
            if (device == null)
            {
                MessageBox.Show("请先搜索并选择设备", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (SendSetConfig == null) return;
            SendSetConfig(device, json.ToString());
        }

        private void btnWifiScan_Click(object sender, EventArgs e)
        {
            var device = DeviceProvider != null ? DeviceProvider() : null;
            if (device == null)
            {
                MessageBox.Show("请先搜索并选择设备", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (SendWifiScan == null) return;
            // Button state is set before the delegate call, so a reply that arrives during that
            // call can still re-enable it.
            btnWifiScan.Enabled = false;
            btnWifiScan.Text = "扫描中...";
            SendWifiScan(device);
        }

        /// <summary>
        /// 收到 WiFi 扫描结果：填充 SSID 候选
        /// </summary>
        public void ApplyWifiScanResult(int code, string json)
        {
            // Reset first, so any reply, including a failure code or empty text, makes the button
            // usable again.
            btnWifiScan.Enabled = true;
            btnWifiScan.Text = "搜索";
            // Only code 200 with non-empty text is parsed; otherwise the current list is kept.
            if (code != 200 || string.IsNullOrEmpty(json)) return;
            try
            {
                var data = JObject.Parse(json);
                var arr = data["ssids"] as JArray;
                if (arr == null) return;
                // Saved because Items.Clear can drop the typed text; it is put back only when the
                // scan yields no usable names.
                string current = cmbSsid.Text;
                cmbSsid.BeginUpdate();
                cmbSsid.Items.Clear();
                foreach (var item in arr)
                {
                    // Null or empty entries are skipped, so a reply of ["", "A"] lists only "A".
                    string ssid = (string)item;
                    if (!string.IsNullOrEmpty(ssid)) cmbSsid.Items.Add(ssid);
                }
                cmbSsid.EndUpdate();
                // With names found, the first one replaces whatever the user had typed.
                if (cmbSsid.Items.Count > 0) cmbSsid.SelectedIndex = 0;
                else cmbSsid.Text = current;
            }
            catch (Exception ex) { Console.WriteLine("WiFi扫描结果解析失败: " + ex.Message); }
        }

        /// <summary>
        /// 把服务端返回的网络信息回填到界面
        /// </summary>
        public void ApplyResult(string json)
        {
            try
            {
                var data = JObject.Parse(json);
                // A netCard other than LAN, WAN or WIFI leaves every box unchanged yet still logs
                // completion below.
                string netCard = (string)data["netCard"];
                if (netCard == "LAN")
                {
                    // A missing key casts to null and shows as an empty box; setting Text fires
                    // validateIpBox and validateMaskBox, so invalid values turn red.
                    txtLanIp.Text = (string)data["Ip"];
                    txtLanMask.Text = (string)data["Mask"];
                    txtLanGw.Text = (string)data["Gateway"];
                    txtLanDns1.Text = (string)data["Dns1"];
                    txtLanDns2.Text = (string)data["Dns2"];
                    // Checking one radio unchecks its partner and fires lanModeChanged, which
                    // enables or disables the boxes just filled.
                    if ((string)data["DHCP"] == "on") radLanDhcp.Checked = true; else radLanStatic.Checked = true;
                }
                else if (netCard == "WAN")
                {
                    txtWanIp.Text = (string)data["Ip"];
                    txtWanMask.Text = (string)data["Mask"];
                    txtWanGw.Text = (string)data["Gateway"];
                    txtWanDns1.Text = (string)data["Dns1"];
                    txtWanDns2.Text = (string)data["Dns2"];
                    if ((string)data["DHCP"] == "on") radWanDhcp.Checked = true; else radWanStatic.Checked = true;
                }
                else if (netCard == "WIFI")
                {
                    txtWifiIp.Text = (string)data["Ip"];
                    txtWifiMask.Text = (string)data["Mask"];
                    txtWifiGw.Text = (string)data["Gateway"];
                    txtWifiDns1.Text = (string)data["Dns1"];
                    txtWifiDns2.Text = (string)data["Dns2"];
                    if ((string)data["DHCP"] == "on") radWifiDhcp.Checked = true; else radWifiStatic.Checked = true;
                    // Any value other than "on", including a missing key, selects off.
                    if ((string)data["wifiOnOff"] == "on") radWifiOn.Checked = true; else radWifiOff.Checked = true;
                    cmbSsid.Text = (string)data["SSID"];
                    txtPassword.Text = (string)data["password"];
                }
                // Parse or cast errors are only written to the console, and boxes filled before
                // the error keep their new values.
                Console.WriteLine("IP信息获取完成");
            }
            catch (Exception ex) { Console.WriteLine("网络配置回填失败: " + ex.Message); }
        }
    }
}
