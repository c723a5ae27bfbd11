/*
 * Turns operator input into JSON requests that read or change a device's LAN, WAN or WIFI address
 * settings, and shows the device's replies. The host sets DeviceProvider and the three Send
 * delegates, and these are read at click time, not cached. Each Get or Set button looks up the
 * device and builds a JObject. It then passes the serialized text to a delegate, so no network
 * work happens here. Replies return through ApplyResult and ApplyWifiScanResult, which the host
 * calls on the UI thread; they fill the same text boxes and radio buttons the Set handlers read.
 */
#region Using

using System;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using IxsaNor.ModbusGateway.Udp;

#endregion

namespace IxsaNor.ModbusGateway.UserControls
{
    /// <summary>
    /// 网络适配器（LAN / WAN / WIFI）IP配置用户控件
    /// </summary>
    public partial class UserControlNetConfig : UserControl
    {
        /// <summary>
        /// 目标设备信息提供者（由宿主窗体设置）
        /// </summary>
        public Func<DeviceInfo> DeviceProvider;

        /// <summary>
        /// 获取IP信息回调：(DeviceInfo, json字符串)
        /// json包含 netCard 字段
        /// </summary>
        public Action<DeviceInfo, string> SendGetConfig;

        /// <summary>
        /// 设置IP信息回调：(DeviceInfo, json字符串)
        /// </summary>
        public Action<DeviceInfo, string> SendSetConfig;

        /// <summary>
        /// WiFi扫描回调：(DeviceInfo)
        /// </summary>
        public Action<DeviceInfo> SendWifiScan;

        /// <summary>
        /// The WAN and WIFI pages are taken off the tab control but stay as fields with their
        /// controls. Their handlers are still wired, and ApplyResult still writes into them.
        /// </summary>
        public UserControlNetConfig()
        {
            InitializeComponent();

            //移除WAN和WIFI选项卡
            tabNet.TabPages.Remove(pageWan);
            // Removal needs the page objects that InitializeComponent created, so it must come
            // after that call.
            tabNet.TabPages.Remove(pageWifi);
        }

        /// <summary>
        /// Shared TextChanged handler for the IP boxes of all three tabs, told apart by sender.
        /// Empty text counts as acceptable, so a cleared box is not marked. Any other text that
        /// fails UdpComm.ValidateIp turns red. The colour is only a hint; the Set handlers check
        /// again before sending.
        /// </summary>
        private void validateIpBox(object sender, EventArgs e)
        {
            var box = sender as TextBox;
            if (box == null) return;
            box.BackColor = string.IsNullOrEmpty(box.Text) || UdpComm.ValidateIp(box.Text)
                ? SystemColors.Window : Color.Red;
        }

        /// <summary>
        /// Same scheme as validateIpBox for the mask boxes, using UdpComm.IsValidSubnetMask.
        /// Gateway and DNS boxes have no such handler.
        /// </summary>
        private void validateMaskBox(object sender, EventArgs e)
        {
            var box = sender as TextBox;
            if (box == null) return;
            box.BackColor = string.IsNullOrEmpty(box.Text) || UdpComm.IsValidSubnetMask(box.Text)
                ? SystemColors.Window : Color.Red;
        }

        #region WAN 配置事件处理

        /// <summary>
        /// WAN模式切换：静态IP时启用输入框，动态IP时禁用
        /// </summary>
        private void wanModeChanged(object sender, EventArgs e)
        {
            if (txtWanIp == null || txtWanMask == null || txtWanGw == null || txtWanDns1 == null || txtWanDns2 == null)
                return;

            // Both radio buttons of the pair call this handler, so one switch raises it twice:
            // once for the button losing its check and once for the one gaining it. Reading
            // radWanStatic.Checked rather than sender makes both calls give the same result.
            // Disabling keeps the typed text; it is replaced by empty strings only when the JSON
            // is built.
            bool isStatic = radWanStatic.Checked;
            txtWanIp.Enabled = isStatic;
            txtWanMask.Enabled = isStatic;
            txtWanGw.Enabled = isStatic;
            txtWanDns1.Enabled = isStatic;
            txtWanDns2.Enabled = isStatic;
        }
        #endregion

        #region LAN 配置事件处理

        /// <summary>
        /// LAN模式切换：静态IP时启用输入框，动态IP时禁用
        /// </summary>
        private void lanModeChanged(object sender, EventArgs e)
        {
            if (txtLanIp == null || txtLanMask == null || txtLanGw == null || txtLanDns1 == null || txtLanDns2 == null)
                return;

            // Same two-call behaviour as the WAN handler. ApplyResult setting a LAN radio button
            // also lands here, so returned DHCP mode disables the boxes.
            bool isStatic = radLanStatic.Checked;
            txtLanIp.Enabled = isStatic;
            txtLanMask.Enabled = isStatic;
            txtLanGw.Enabled = isStatic;
            txtLanDns1.Enabled = isStatic;
            txtLanDns2.Enabled = isStatic;
        }

        #endregion

        #region WIFI 配置事件处理

        /// <summary>
        /// WIFI模式切换：静态IP时启用输入框，动态IP时禁用
        /// </summary>
        private void wifiModeChanged(object sender, EventArgs e)
        {
            if (txtWifiIp == null || txtWifiMask == null || txtWifiGw == null || txtWifiDns1 == null || txtWifiDns2 == null)
                return;

            // The on/off radio buttons sit in their own panel, so they form a separate group and
            // do not affect this pair.
            bool isStatic = radWifiStatic.Checked;
            txtWifiIp.Enabled = isStatic;
            txtWifiMask.Enabled = isStatic;
            txtWifiGw.Enabled = isStatic;
            txtWifiDns1.Enabled = isStatic;
            txtWifiDns2.Enabled = isStatic;
        }

        #endregion

        #region 按钮事件处理

        /// <summary>
        /// A Get request carries only the card name, for example {"netCard": "LAN"}.
        /// </summary>
        private void btnGetLan_Click(object sender, EventArgs e) { sendGet("LAN"); }
        private void btnGetWan_Click(object sender, EventArgs e) { sendGet("WAN"); }
        private void btnGetWifi_Click(object sender, EventArgs e) { sendGet("WIFI"); }

        /// <summary>
        /// 请求获取指定网卡(LAN/WAN/WIFI)的IP信息
        /// </summary>
        private void sendGet(string netCard)
        {
            // A null provider and a provider returning null both lead to the same message, and
            // nothing is sent.
            var device = DeviceProvider != null ? DeviceProvider() : null;
            if (device == null)
            {
                MessageBox.Show("请先搜索并选择设备", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // If the host never set SendGetConfig, the click does nothing and shows no message.
            if (SendGetConfig != null)
            {
                var json = new JObject();
                json["netCard"] = netCard;
                SendGetConfig(device, json.ToString());
            }
        }

        /// <summary>
        /// Only IP and mask are checked, and only in static mode. Gateway and DNS text goes out as
        /// typed. The checks run before sendSet looks up the device, so bad input warns even when
        /// no device is selected.
        /// </summary>
        private void btnSetLan_Click(object sender, EventArgs e)
        {
            // 动态IP(DHCP)时无需校验IP与掩码，直接生成参数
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
            json["DHCP"] = radLanDhcp.Checked ? "on" : "off";
            // 动态IP模式下IP/Mask/Gateway/Dns1/Dns2均下发空字符串
            json["Ip"] = radLanDhcp.Checked ? "" : txtLanIp.Text;
            json["Mask"] = radLanDhcp.Checked ? "" : txtLanMask.Text;
            json["Gateway"] = radLanDhcp.Checked ? "" : txtLanGw.Text;
            json["Dns1"] = radLanDhcp.Checked ? "" : txtLanDns1.Text;
            json["Dns2"] = radLanDhcp.Checked ? "" : txtLanDns2.Text;
            sendSet(json);
        }

        private void btnSetWan_Click(object sender, EventArgs e)
        {
            // 动态IP(DHCP)时无需校验IP与掩码，直接生成参数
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
            // Same keys and values as the LAN request, with netCard "WAN".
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
            // 动态IP(DHCP)时无需校验IP与掩码，直接生成参数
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
            // The switch, SSID and password are sent in both DHCP and static modes. SSID comes
            // from the combo's Text, so a typed name that is not in the scanned list is accepted.
            json["wifiOnOff"] = radWifiOn.Checked ? "on" : "off";
            json["SSID"] = cmbSsid.Text;
            json["password"] = txtPassword.Text;
            sendSet(json);
        }

        /// <summary>
        /// 打包并下发设置参数
        /// </summary>
        private void sendSet(JObject json)
        {
            // Shared by all three Set buttons; the device is looked up only after the JSON is
            // already built.
            var device = DeviceProvider != null ? DeviceProvider() : null;
            if (device == null)
            {
                MessageBox.Show("请先搜索并选择设备", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (SendSetConfig != null)
                SendSetConfig(device, json.ToString());
        }

        /// <summary>
        /// 请求扫描周边WiFi热点
        /// </summary>
        private void btnWifiScan_Click(object sender, EventArgs e)
        {
            var device = DeviceProvider != null ? DeviceProvider() : null;
            if (device == null)
            {
                MessageBox.Show("请先搜索并选择设备", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            if (SendWifiScan != null)
            {
                // The button is disabled only when a callback exists. ApplyWifiScanResult is the
                // only code that enables it again, so the host must call it after every scan,
                // failed or not, or the button stays disabled.
                btnWifiScan.Enabled = false;
                btnWifiScan.Text = "扫描中...";
                SendWifiScan(device);
            }
        }

        /// <summary>
        /// 应用WiFi扫描结果到下拉列表（在UI线程中调用）
        /// </summary>
        /// <param name="code">HTTP返回码，200为成功</param>
        /// <param name="json">返回的JSON，包含ssids数组</param>
        public void ApplyWifiScanResult(int code, string json)
        {
            // The button is reset before any early return, so each path through this method leaves
            // it usable.
            btnWifiScan.Enabled = true;
            btnWifiScan.Text = "搜索";

            // A non-200 code or empty body leaves the current list and text untouched.
            if (code != 200 || string.IsNullOrEmpty(json))
                return;

            try
            {
                var jo = JObject.Parse(json);
                var ssids = jo["ssids"] as JArray;
                if (ssids == null) return;

                // Saved so the typed or earlier SSID can be put back when the scan finds nothing.
                var previousText = cmbSsid.Text;
                cmbSsid.BeginUpdate();
                cmbSsid.Items.Clear();

                // Null and empty entries are skipped. Example: ["a","","b"] gives items a and b,
                // and index 0 selects "a". An empty array, or one holding only empty names,
                // restores previousText.
                foreach (var item in ssids)
                {
                    var name = (string)item;
                    if (!string.IsNullOrEmpty(name))
                        cmbSsid.Items.Add(name);
                }

                cmbSsid.EndUpdate();

                if (cmbSsid.Items.Count > 0)
                    cmbSsid.SelectedIndex = 0;
                else
                    cmbSsid.Text = previousText;   //无结果时保留原SSID
            }
            catch (Exception ex)
            {
                // Parse errors are only written to the console; no message box is shown.
                Console.WriteLine("WiFi扫描结果解析失败: " + ex.Message);
            }
        }
        #endregion

        #region 数据回填

        /// <summary>
        /// 应用查询结果，回显到界面
        /// </summary>
        public void ApplyResult(string json)
        {
            try
            {
                var jo = JObject.Parse(json);
                // A missing netCard gives null, which matches no branch, so no field changes.
                string netCard = (string)jo["netCard"];

                if (netCard == "LAN")
                {
                    // Missing keys cast to null. Each assignment raises TextChanged, so returned
                    // IP and mask values get the same red or normal colouring as typed ones.
                    txtLanIp.Text = (string)jo["Ip"];
                    txtLanMask.Text = (string)jo["Mask"];
                    txtLanGw.Text = (string)jo["Gateway"];
                    txtLanDns1.Text = (string)jo["Dns1"];
                    txtLanDns2.Text = (string)jo["Dns2"];

                    // Any DHCP value other than "on", including a missing key, selects static.
                    // Setting Checked triggers lanModeChanged, which enables or disables the boxes
                    // to match.
                    if ((string)jo["DHCP"] == "on")
                        radLanDhcp.Checked = true;
                    else
                        radLanStatic.Checked = true;
                }
                else
                {
                    if (netCard == "WAN")
                    {
                        txtWanIp.Text = (string)jo["Ip"];
                        txtWanMask.Text = (string)jo["Mask"];
                        txtWanGw.Text = (string)jo["Gateway"];
                        txtWanDns1.Text = (string)jo["Dns1"];
                        txtWanDns2.Text = (string)jo["Dns2"];

                        if ((string)jo["DHCP"] == "on")
                            radWanDhcp.Checked = true;
                        else
                            radWanStatic.Checked = true;
                    }
                    else if (netCard == "WIFI")
                    {
                        txtWifiIp.Text = (string)jo["Ip"];
                        txtWifiMask.Text = (string)jo["Mask"];
                        txtWifiGw.Text = (string)jo["Gateway"];
                        txtWifiDns1.Text = (string)jo["Dns1"];
                        txtWifiDns2.Text = (string)jo["Dns2"];

                        if ((string)jo["DHCP"] == "on")
                            radWifiDhcp.Checked = true;
                        else
                            radWifiStatic.Checked = true;

                        // Same rule as DHCP: only "on" selects the on button.
                        if ((string)jo["wifiOnOff"] == "on")
                            radWifiOn.Checked = true;
                        else
                            radWifiOff.Checked = true;

                        // The SSID is written as plain text and need not match any scanned item.
                        cmbSsid.Text = (string)jo["SSID"];
                        txtPassword.Text = (string)jo["password"];
                    }
                }

                // Logged even when netCard matched no card.
                Console.WriteLine("IP信息获取完成");
            }
            catch (Exception ex)
            {
                // Fields written before the failure keep their new values.
                Console.WriteLine("网络配置回填失败: " + ex.Message);
            }
        }
        #endregion
    }
}
