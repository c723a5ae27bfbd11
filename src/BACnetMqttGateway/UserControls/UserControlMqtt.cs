/*
 * Edits one MQTT connector object from the gateway configuration on a tabbed WinForms page.
 * LoadConfig copies connector fields into the controls with _loading set, then calls
 * updateProtocolState once so the protocol combo drives the visible layout. SaveConfig, also
 * reached through Flush, writes the controls back into that same connector instance. The protocol
 * index decides which payload formats are offered, whether the script tab and platform fields
 * appear, and which TLS rows stay visible. LoadConfig must run before SaveConfig has any effect,
 * because a null connector makes saving a no-op.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxsaNor.BACnetMqttGateway.Config;
using IxsaNor.BACnetMqttGateway.Model;

namespace IxsaNor.BACnetMqttGateway.UserControls
{
    /// <summary>MQTT 连接器参数页：协议(MQTT/Ali/OneNet/Huawei)、平台凭据、数据格式与脚本、TLS 证书、遗嘱</summary>
    public class UserControlMqtt : UserControl, IConfigFlush
    {
        /// <summary>
        /// The object being edited in place; SaveConfig writes straight into it, and the script
        /// test dialog receives the same reference.
        /// </summary>
        private MqttConnector _connector;
        /// <summary>
        /// Not read in this class; it is only handed to the script test dialog.
        /// </summary>
        private GatewayConfig _config;
        /// <summary>
        /// True while LoadConfig fills the controls, so the combo handlers and SaveConfig ignore
        /// the events those assignments raise.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// Disposed in Dispose when non-null.
        /// </summary>
        private IContainer components;
        private Label labelTitle;
        private Panel panelBody;
        private TabControl tabMain;
        private TabPage tabPageConn;
        private TableLayoutPanel tableConn;
        private TabPage tabPageJs;
        private TabPage tabPageAdv;
        private TableLayoutPanel tableAdv;
        private TableLayoutPanel tableBasic;
        private Label labelName;
        private TextBox textBoxName;
        private Label labelProtocol;
        private ComboBox comboBoxProtocol;
        private Label labelIp;
        private TextBox textBoxIp;
        private Label labelPort;
        private TextBox textBoxPort;
        private Label labelClientId;
        private TextBox textBoxClientId;
        private Label labelQos;
        private ComboBox comboBoxQos;
        private Label labelUsername;
        private TextBox textBoxUsername;
        private Label labelPassword;
        private TextBox textBoxPassword;
        private Label labelKeepAlive;
        private TextBox textBoxKeepAlive;
        private Label labelPayload;
        private ComboBox comboBoxPayloadFormat;
        private Label labelPasswordHint;
        private Label labelReportJs;
        private TextBox textBoxReportJs;
        private Label labelWriteJs;
        private TextBox textBoxWriteJs;
        private Button buttonTestJs;
        private GroupBox groupBoxJs;
        private TableLayoutPanel tableJs;
        private GroupBox groupBoxPlatform;
        private TableLayoutPanel tablePlatform;
        private Label labelProductKey;
        private TextBox textBoxProductKey;
        private Label labelDeviceName;
        private TextBox textBoxDeviceName;
        private Label labelDeviceSecret;
        private TextBox textBoxDeviceSecret;
        private Label labelDomainName;
        private TextBox textBoxDomainName;
        private Label labelServiceId;
        private TextBox textBoxServiceId;
        private GroupBox groupBoxWill;
        private TableLayoutPanel tableWill;
        private CheckBox checkBoxWillEnable;
        private Label labelWillTopic;
        private TextBox textBoxWillTopic;
        private Label labelWillMessage;
        private TextBox textBoxWillMessage;
        private Label labelWillQos;
        private ComboBox comboBoxWillQos;
        private CheckBox checkBoxWillRetained;
        private GroupBox groupBoxSsl;
        private TableLayoutPanel tableSsl;
        private CheckBox checkBoxSslEnable;
        private CheckBox checkBoxSslVerify;
        private Label labelKeyPassword;
        private TextBox textBoxKeyPassword;
        private Label labelCaB64;
        private TextBox textBoxCaB64;
        private Button btnImportCa;
        private Label labelCertB64;
        private TextBox textBoxCertB64;
        private Button btnImportCert;
        private Label labelKeyB64;
        private TextBox textBoxKeyB64;
        private Button btnImportKey;
        private Label labelSslHint;

        public UserControlMqtt()
        {
            InitializeComponent();
        }

        /// <summary>加载连接器配置</summary>
        public void LoadConfig(MqttConnector connector, GatewayConfig config)
        {
            // Must be set before any control is assigned, because setting
            // comboBoxProtocol.SelectedIndex raises SelectedIndexChanged, which would otherwise
            // rebuild the layout from half-loaded values.
            _loading = true;
            _connector = connector;
            _config = config;
            textBoxName.Text = connector.Name ?? "";
            comboBoxProtocol.SelectedIndex = protocolToIndex(connector.Protocol);
            textBoxIp.Text = connector.Ip ?? "";
            textBoxPort.Text = connector.Port.ToString();
            textBoxClientId.Text = connector.ClientId ?? "";
            textBoxUsername.Text = connector.Username ?? "";
            textBoxPassword.Text = connector.Password ?? "";
            // An out-of-range QoS falls back to 1; for example, a stored 5 shows as index 1.
            comboBoxQos.SelectedIndex = connector.Qos >= 0 && connector.Qos <= 2 ? connector.Qos : 1;
            textBoxKeepAlive.Text = connector.KeepAliveInterval.ToString();
            // Only the field is set here. rebuildFormatCombo, reached through updateProtocolState
            // at the end, fills the combo and may replace this value if the protocol does not
            // offer it.
            _formatValue = connector.PayloadFormat >= 1 && connector.PayloadFormat <= 5 ? connector.PayloadFormat : 1;
            textBoxReportJs.Text = connector.ReportJs ?? "";
            textBoxWriteJs.Text = connector.WriteJs ?? "";
            // 平台字段
            textBoxProductKey.Text = connector.ProductKey ?? "";
            textBoxDeviceName.Text = connector.DeviceName ?? "";
            textBoxDeviceSecret.Text = connector.DeviceSecret ?? "";
            textBoxDomainName.Text = connector.DomainName ?? "";
            textBoxServiceId.Text = connector.ServiceId ?? "";
            // Missing Will and Ssl sections are created on the connector itself, so loading
            // changes the model even if the user never saves.
            if (connector.Will == null) connector.Will = new MqttWillConfig();
            checkBoxWillEnable.Checked = connector.Will.Enable == true;
            textBoxWillTopic.Text = connector.Will.Topic ?? "";
            textBoxWillMessage.Text = connector.Will.Message ?? "";
            comboBoxWillQos.SelectedIndex = connector.Will.Qos.HasValue && connector.Will.Qos.Value >= 0 && connector.Will.Qos.Value <= 2 ? connector.Will.Qos.Value : 1;
            checkBoxWillRetained.Checked = connector.Will.Retained == true;
            if (connector.Ssl == null) connector.Ssl = new MqttSslConfig();
            checkBoxSslEnable.Checked = connector.Ssl.Enable;
            checkBoxSslVerify.Checked = connector.Ssl.Verify;
            textBoxCaB64.Text = connector.Ssl.CaB64 ?? "";
            textBoxCertB64.Text = connector.Ssl.CertB64 ?? "";
            textBoxKeyB64.Text = connector.Ssl.KeyB64 ?? "";
            textBoxKeyPassword.Text = connector.Ssl.KeyPassword ?? "";
            // Needed explicitly because the protocol change handler returned early while _loading
            // was true.
            updateProtocolState();
            _loading = false;
        }

        /// <summary>IConfigFlush：保存配置</summary>
        public void Flush()
        {
            SaveConfig();
        }

        /// <summary>保存配置</summary>
        public void SaveConfig()
        {
            // Writes nothing when no connector is loaded or when called during LoadConfig, so
            // half-filled controls never reach the connector.
            if (_connector == null || _loading) return;
            _connector.Name = textBoxName.Text.Trim();
            _connector.Protocol = protocolFromIndex(comboBoxProtocol.SelectedIndex);
            _connector.Ip = textBoxIp.Text.Trim();
            // Unparsable port or keep-alive text leaves the previous number unchanged instead of
            // writing zero; for example, "abc" keeps a port of 1883 as 1883.
            int port; if (int.TryParse(textBoxPort.Text, out port)) _connector.Port = port;
            _connector.ClientId = textBoxClientId.Text.Trim();
            _connector.Username = textBoxUsername.Text;
            _connector.Password = textBoxPassword.Text;
            // An unselected QoS combo (-1) is saved as 1.
            _connector.Qos = comboBoxQos.SelectedIndex >= 0 ? comboBoxQos.SelectedIndex : 1;
            int ka; if (int.TryParse(textBoxKeepAlive.Text, out ka)) _connector.KeepAliveInterval = ka;
            // Stores _formatValue rather than the combo index, because the combo lists only the
            // formats allowed for the current protocol; position 0 may mean format 1 or any of
            // formats 3 to 5.
            _connector.PayloadFormat = _formatValue;
            _connector.ReportJs = textBoxReportJs.Text;
            _connector.WriteJs = textBoxWriteJs.Text;
            _connector.ProductKey = textBoxProductKey.Text.Trim();
            _connector.DeviceName = textBoxDeviceName.Text.Trim();
            _connector.DeviceSecret = textBoxDeviceSecret.Text.Trim();
            _connector.DomainName = textBoxDomainName.Text.Trim();
            _connector.ServiceId = textBoxServiceId.Text.Trim();
            // 平台协议的主题由云端固定：清空组级 Topic/WriteTopic
            if (_connector.IsPlatform && _connector.Groups != null)
                foreach (var c in _connector.Groups) if (c != null) { c.Topic = ""; c.WriteTopic = ""; }
            // 遗嘱字段保留，但启用始终保存为关闭
            if (_connector.Will == null) _connector.Will = new MqttWillConfig();
            _connector.Will.Enable = checkBoxWillEnable.Checked;
            _connector.Will.Topic = textBoxWillTopic.Text.Trim();
            _connector.Will.Message = textBoxWillMessage.Text;
            _connector.Will.Qos = comboBoxWillQos.SelectedIndex;
            _connector.Will.Retained = checkBoxWillRetained.Checked;
            _connector.Will.Enable = false;
            if (_connector.Ssl == null) _connector.Ssl = new MqttSslConfig();
            _connector.Ssl.Enable = checkBoxSslEnable.Checked;
            _connector.Ssl.Verify = checkBoxSslVerify.Checked;
            // Certificate fields are trimmed but not decoded or validated here.
            _connector.Ssl.CaB64 = textBoxCaB64.Text.Trim();
            _connector.Ssl.CertB64 = textBoxCertB64.Text.Trim();
            _connector.Ssl.KeyB64 = textBoxKeyB64.Text.Trim();
            _connector.Ssl.KeyPassword = textBoxKeyPassword.Text;
        }

        // ===== 交互 =====

        private void comboBoxProtocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            // LoadConfig calls updateProtocolState itself once all fields are set.
            if (_loading) return;
            updateProtocolState();
        }

        private void comboBoxPayloadFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // _rebuildingFormat skips the event raised while rebuildFormatCombo clears and refills
            // the items.
            if (_loading || _rebuildingFormat) return;
            var idx = comboBoxPayloadFormat.SelectedIndex;
            // Maps the combo position back to a format number; with plain MQTT, position 1 gives
            // format 2.
            if (idx >= 0 && idx < _formatOptions.Length) _formatValue = _formatOptions[idx];
            updateJsTabState();
        }

        /// <summary>
        /// The chosen payload format number, from 1 to 5, kept separately from the combo position.
        /// </summary>
        private int _formatValue = 1;
        /// <summary>
        /// Maps each combo position to a format number; rebuildFormatCombo replaces it on every
        /// protocol update.
        /// </summary>
        private int[] _formatOptions = new int[] { 1, 2 };
        private bool _rebuildingFormat;

        /// <summary>按协议重建数据格式下拉：普通MQTT 1默认JSON/2JS；Ali单格式3，OneNet 4，Huawei 5</summary>
        private void rebuildFormatCombo()
        {
            int proto = comboBoxProtocol.SelectedIndex;
            // Plain MQTT (index 0) offers formats 1 and 2, and each platform protocol offers a
            // single format equal to its index plus 2; for example, index 2 gives {4}.
            _formatOptions = proto == 0 ? new int[] { 1, 2 } : new int[] { proto + 2 };
            // A format missing from the new list is replaced by the first option. For example,
            // format 2 under index 1 becomes 3, and switching back to index 0 then picks 1, not 2.
            if (Array.IndexOf(_formatOptions, _formatValue) < 0) _formatValue = _formatOptions[0];
            _rebuildingFormat = true;
            comboBoxPayloadFormat.Items.Clear();
            foreach (var fv in _formatOptions) comboBoxPayloadFormat.Items.Add(formatName(fv));
            // Set after the refill so the selection points at _formatValue's position.
            comboBoxPayloadFormat.SelectedIndex = Array.IndexOf(_formatOptions, _formatValue);
            _rebuildingFormat = false;
        }

        private static string formatName(int f)
        {
            // Any number other than 2 to 5 gets the default JSON label.
            switch (f) { case 2: return "2 CUSTOM 自定义JS"; case 3: return "3 ALINK 阿里云"; case 4: return "4 ONENET 移动云"; case 5: return "5 HUAWEI 华为云"; default: return "1 默认JSON"; }
        }

        /// <summary>脚本页仅普通MQTT显示，格式2时可用</summary>
        private void updateJsTabState()
        {
            // For a platform protocol the script tab is removed, after the selection moves to the
            // connection tab if the script tab was showing. For plain MQTT the tab is re-added and
            // enabled only for format 2.
            bool mq = comboBoxProtocol.SelectedIndex == 0;
            // 脚本页仅普通 MQTT 出现（云协议固定格式隐藏，格式伴随协议选定）
            if (!mq) { if (tabMain.TabPages.Contains(tabPageJs)) { if (tabMain.SelectedTab == tabPageJs) tabMain.SelectedTab = tabPageConn; tabMain.TabPages.Remove(tabPageJs); } return; }
            // Position 1 puts the tab back between the connection tab and the TLS tab.
            if (!tabMain.TabPages.Contains(tabPageJs)) tabMain.TabPages.Insert(1, tabPageJs);
            bool js = _formatValue == 2;
            tabPageJs.Enabled = js;
            tabPageJs.Text = js ? "脚本转换 JS" : "脚本转换 JS（仅格式2）";
        }

        private void updateProtocolState()
        {
            // 0 MQTT ; 1 Ali / 2 OneNet / 3 Huawei 平台
            int proto = comboBoxProtocol.SelectedIndex;
            // Here mq is true for the platform protocols, indexes 1 to 3, and false for plain
            // MQTT.
            bool mq = proto > 0;
            bool huawei = proto == 3;
            // Runs first so _formatValue matches the protocol before updateJsTabState reads it at
            // the end.
            rebuildFormatCombo();
            labelIp.Text = mq ? "域名(domainName):" : "服务器地址:";
            // Under a platform protocol the address box is disabled and its label refers to
            // domainName.
            textBoxIp.Enabled = !mq;

            groupBoxPlatform.Visible = mq;

            if (mq) layoutPlatformFields(huawei);
            // Row 2 holds the platform group. A height of 0 hides it for plain MQTT, 66 fits the
            // single row used for index 3, and 132 fits three rows.
            tableConn.RowStyles[2].Height = !mq ? 0f : huawei ? 66f : 132f;
            // 遗嘱分区隐藏，TLS 页平台协议下仅保留 CA
            groupBoxWill.Visible = false;
            // Row 0 holds the will group, so setting it to 0 also removes the space it took up.
            tableAdv.RowStyles[0].Height = 0f;
            tabPageAdv.Text = "TLS 证书";
            // Platform protocols keep only the CA row. The client certificate, key and key
            // password are hidden, rows 2 and 3 collapse to 0, and the group row shrinks from 236
            // to 150.
            labelCertB64.Visible = !mq;
            textBoxCertB64.Visible = !mq;
            btnImportCert.Visible = !mq;
            labelKeyB64.Visible = !mq;
            textBoxKeyB64.Visible = !mq;
            btnImportKey.Visible = !mq;
            labelKeyPassword.Visible = !mq;
            textBoxKeyPassword.Visible = !mq;
            tableSsl.RowStyles[2].Height = mq ? 0f : 52f;
            tableSsl.RowStyles[3].Height = mq ? 0f : 52f;
            tableAdv.RowStyles[1].Height = mq ? 150f : 236f;
            labelSslHint.Visible = mq;
            // Chosen by protocol index; the hint stays empty for plain MQTT.
            labelSslHint.Text = proto == 3 ? "华为云：校验需导入 DigiCert Global Root CA（公信根）；或取消校验（仅加密）" : proto == 2 ? "OneNet：服务器为自签名证书（CN=OneNET MQ），校验需导入该服务器证书；或取消校验" : proto == 1 ? "阿里云：校验需导入 Aliyun IoT Root CA（私有根）；或取消校验（仅加密）" : "";
            groupBoxSsl.Text = mq ? "TLS（平台单向认证：校验开启时需导入 CA）" : "TLS（证书 base64 内嵌 gateway.json）";
            labelPasswordHint.Text = huawei ? "华为：用户名=设备ID，密码=设备密钥；domainName/serviceId 必填" : proto == 2 ? "OneNet：deviceSecret=产品密钥(base64)；topic 由云端固定" : proto == 1 ? "阿里：domainName 默认 iot-auth.cn-shanghai.aliyuncs.com；topic 由云端固定" : "";
            updateJsTabState();
        }

        /// <summary>华为：仅 domainName/serviceId 一行；阿里/OneNet：pk/domainName、dn、deviceSecret 独占第2行</summary>
        private void layoutPlatformFields(bool huawei)
        {
            // Suspended so the visibility changes and cell moves are applied in one layout pass.
            tablePlatform.SuspendLayout();
            labelProductKey.Visible = !huawei;
            textBoxProductKey.Visible = !huawei;
            labelDeviceName.Visible = !huawei;
            textBoxDeviceName.Visible = !huawei;
            labelDeviceSecret.Visible = !huawei;
            textBoxDeviceSecret.Visible = !huawei;
            labelServiceId.Visible = huawei;
            textBoxServiceId.Visible = huawei;
            // For index 3 the serviceId pair moves to row 0, columns 0 and 1, and rows 1 and 2
            // collapse to 0; domainName stays in row 0, columns 2 and 3.
            if (huawei)
            {
                moveCell(tablePlatform, labelServiceId, 0, 0);
                moveCell(tablePlatform, textBoxServiceId, 1, 0);
                tablePlatform.RowStyles[1].Height = 0f;
                tablePlatform.RowStyles[2].Height = 0f;
            }
            else
            {
                // Other platforms restore the cells set in InitializeComponent and reapply
                // deviceSecret's three-column span, undoing an earlier index-3 layout.
                moveCell(tablePlatform, labelServiceId, 2, 1);
                moveCell(tablePlatform, textBoxServiceId, 3, 1);
                moveCell(tablePlatform, labelDeviceSecret, 0, 2);
                moveCell(tablePlatform, textBoxDeviceSecret, 1, 2);
                tablePlatform.SetColumnSpan(textBoxDeviceSecret, 3);
                tablePlatform.RowStyles[1].Height = 32f;
                tablePlatform.RowStyles[2].Height = 32f;
            }
            tablePlatform.ResumeLayout();
        }

        private static void moveCell(TableLayoutPanel t, Control c, int col, int row)
        {
            // Returns early when the control already sits in the requested cell, so it is not
            // removed and re-added for nothing.
            if (c.Parent == t && t.GetColumn(c) == col && t.GetRow(c) == row) return;
            if (c.Parent == t) t.Controls.Remove(c);
            t.Controls.Add(c, col, row);
        }

        private static int protocolToIndex(string protocol)
        {
            // A null or unknown string maps to 0, which SaveConfig then stores as "MQTT"; for the
            // four known values this is the inverse of protocolFromIndex.
            switch (protocol) { case "Ali": return 1; case "OneNet": return 2; case "Huawei": return 3; default: return 0; }
        }

        private static string protocolFromIndex(int index)
        {
            // Index -1 or anything above 3 yields "MQTT".
            switch (index) { case 1: return "Ali"; case 2: return "OneNet"; case 3: return "Huawei"; default: return "MQTT"; }
        }

        private void buttonTestJs_Click(object sender, EventArgs e)
        {
            // Saving first gives the dialog a connector that matches the controls. Scripts edited
            // in the dialog are copied back to the text boxes only on OK, and reach the connector
            // at the next save.
            SaveConfig();
            var dlg = new JavaScriptTestForm();
            dlg.reportJS = textBoxReportJs.Text;
            dlg.writeJS = textBoxWriteJs.Text;
            dlg.Config = _config;
            dlg.Connector = _connector;
            if (dlg.ShowDialog(this) != DialogResult.OK) return;
            textBoxReportJs.Text = dlg.reportJS;
            textBoxWriteJs.Text = dlg.writeJS;
        }

        /// <summary>
        /// Each import button overwrites its box with the returned text, including the empty string
        /// returned on cancel or read failure.
        /// </summary>
        private void btnImportCa_Click(object sender, EventArgs e) { textBoxCaB64.Text = importPemBase64("导入 CA 证书(PEM)"); }

        private void btnImportCert_Click(object sender, EventArgs e) { textBoxCertB64.Text = importPemBase64("导入客户端证书(PEM)"); }

        private void btnImportKey_Click(object sender, EventArgs e) { textBoxKeyB64.Text = importPemBase64("导入客户端私钥(PEM)"); }

        private static string importPemBase64(string title)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Title = title;
                dlg.Filter = "PEM 文件 (*.pem;*.crt;*.key;*.cer)|*.pem;*.crt;*.key;*.cer|所有文件 (*.*)|*.*";
                if (dlg.ShowDialog() != DialogResult.OK) return "";
                try
                {
                    // The whole file is encoded as raw bytes, PEM header lines included, so the
                    // stored value is base64 of the PEM text itself.
                    var bytes = System.IO.File.ReadAllBytes(dlg.FileName);
                    return Convert.ToBase64String(bytes);
                }
                catch (Exception ex)
                {
                    // The error is shown to the user, and the caller receives an empty string.
                    MessageBox.Show("读取失败: " + ex.Message, "错误");
                    return "";
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Releases the components container when present, then runs the base disposal.
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control, nests the tables and tabs, and wires the combo and button
        /// handlers. Once a connector loads, rebuildFormatCombo replaces the payload combo's five
        /// initial items and updateJsTabState changes the tab set. All containers are suspended
        /// while their properties are set, then resumed together at the end.
        /// </summary>
        private void InitializeComponent()
        {
            labelTitle = new Label();
            panelBody = new Panel();
            tabMain = new TabControl();
            tabPageConn = new TabPage();
            tableConn = new TableLayoutPanel();
            tabPageJs = new TabPage();
            tabPageAdv = new TabPage();
            tableAdv = new TableLayoutPanel();
            tableBasic = new TableLayoutPanel();
            labelName = new Label();
            textBoxName = new TextBox();
            labelProtocol = new Label();
            comboBoxProtocol = new ComboBox();
            labelIp = new Label();
            textBoxIp = new TextBox();
            labelPort = new Label();
            textBoxPort = new TextBox();
            labelClientId = new Label();
            textBoxClientId = new TextBox();
            labelQos = new Label();
            comboBoxQos = new ComboBox();
            labelUsername = new Label();
            textBoxUsername = new TextBox();
            labelPassword = new Label();
            textBoxPassword = new TextBox();
            labelKeepAlive = new Label();
            textBoxKeepAlive = new TextBox();
            labelPayload = new Label();
            comboBoxPayloadFormat = new ComboBox();
            labelPasswordHint = new Label();
            labelReportJs = new Label();
            textBoxReportJs = new TextBox();
            labelWriteJs = new Label();
            textBoxWriteJs = new TextBox();
            buttonTestJs = new Button();
            groupBoxJs = new GroupBox();
            tableJs = new TableLayoutPanel();
            groupBoxPlatform = new GroupBox();
            tablePlatform = new TableLayoutPanel();
            labelProductKey = new Label();
            textBoxProductKey = new TextBox();
            labelDomainName = new Label();
            textBoxDomainName = new TextBox();
            labelDeviceName = new Label();
            textBoxDeviceName = new TextBox();
            labelServiceId = new Label();
            textBoxServiceId = new TextBox();
            labelDeviceSecret = new Label();
            textBoxDeviceSecret = new TextBox();
            groupBoxWill = new GroupBox();
            tableWill = new TableLayoutPanel();
            checkBoxWillEnable = new CheckBox();
            labelWillTopic = new Label();
            textBoxWillTopic = new TextBox();
            labelWillMessage = new Label();
            textBoxWillMessage = new TextBox();
            labelWillQos = new Label();
            comboBoxWillQos = new ComboBox();
            checkBoxWillRetained = new CheckBox();
            groupBoxSsl = new GroupBox();
            tableSsl = new TableLayoutPanel();
            checkBoxSslEnable = new CheckBox();
            checkBoxSslVerify = new CheckBox();
            labelKeyPassword = new Label();
            textBoxKeyPassword = new TextBox();
            labelCaB64 = new Label();
            textBoxCaB64 = new TextBox();
            btnImportCa = new Button();
            labelCertB64 = new Label();
            textBoxCertB64 = new TextBox();
            btnImportCert = new Button();
            labelKeyB64 = new Label();
            textBoxKeyB64 = new TextBox();
            btnImportKey = new Button();
            labelSslHint = new Label();
            panelBody.SuspendLayout();
            tabMain.SuspendLayout();
            tabPageConn.SuspendLayout();
            tableConn.SuspendLayout();
            tabPageJs.SuspendLayout();
            tabPageAdv.SuspendLayout();
            tableAdv.SuspendLayout();
            tableBasic.SuspendLayout();
            groupBoxJs.SuspendLayout();
            tableJs.SuspendLayout();
            groupBoxPlatform.SuspendLayout();
            tablePlatform.SuspendLayout();
            groupBoxWill.SuspendLayout();
            tableWill.SuspendLayout();
            groupBoxSsl.SuspendLayout();
            tableSsl.SuspendLayout();
            this.SuspendLayout();
            // labelTitle
            labelTitle.Dock = DockStyle.Top;
            labelTitle.Font = new Font("宋体", 12f, FontStyle.Bold);
            labelTitle.Location = new Point(0, 0);
            labelTitle.Name = "labelTitle";
            labelTitle.Padding = new Padding(7, 0, 0, 0);
            labelTitle.Size = new Size(880, 33);
            labelTitle.TabIndex = 0;
            labelTitle.Text = "MQTT 连接器参数";
            labelTitle.TextAlign = ContentAlignment.MiddleLeft;
            // panelBody
            panelBody.AutoScroll = true;
            panelBody.Controls.Add(tabMain);
            panelBody.Dock = DockStyle.Fill;
            panelBody.Location = new Point(0, 33);
            panelBody.Name = "panelBody";
            panelBody.Size = new Size(880, 617);
            panelBody.TabIndex = 1;
            // tabMain
            tabMain.Controls.Add(tabPageConn);
            tabMain.Controls.Add(tabPageJs);
            tabMain.Controls.Add(tabPageAdv);
            tabMain.Dock = DockStyle.Fill;
            tabMain.Location = new Point(0, 0);
            tabMain.Name = "tabMain";
            tabMain.SelectedIndex = 0;
            tabMain.Size = new Size(880, 617);
            tabMain.TabIndex = 0;
            // tabPageConn
            tabPageConn.Controls.Add(tableConn);
            tabPageConn.Location = new Point(4, 26);
            tabPageConn.Name = "tabPageConn";
            tabPageConn.Padding = new Padding(6, 4, 6, 6);
            tabPageConn.Size = new Size(872, 587);
            tabPageConn.TabIndex = 0;
            tabPageConn.Text = "连接参数";
            tabPageConn.UseVisualStyleBackColor = true;
            // tableConn
            tableConn.AutoSize = true;
            tableConn.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableConn.ColumnCount = 1;
            tableConn.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tableConn.Controls.Add(tableBasic, 0, 0);
            tableConn.Controls.Add(labelPasswordHint, 0, 1);
            tableConn.Controls.Add(groupBoxPlatform, 0, 2);
            tableConn.Dock = DockStyle.Top;
            tableConn.Location = new Point(6, 4);
            tableConn.Name = "tableConn";
            tableConn.RowCount = 3;
            tableConn.RowStyles.Add(new RowStyle());
            tableConn.RowStyles.Add(new RowStyle());
            tableConn.RowStyles.Add(new RowStyle(SizeType.Absolute, 132f));
            tableConn.Size = new Size(860, 308);
            tableConn.TabIndex = 0;
            // tabPageJs
            tabPageJs.Controls.Add(groupBoxJs);
            tabPageJs.Location = new Point(4, 26);
            tabPageJs.Name = "tabPageJs";
            tabPageJs.Padding = new Padding(6, 4, 6, 6);
            tabPageJs.Size = new Size(872, 587);
            tabPageJs.TabIndex = 1;
            tabPageJs.Text = "脚本转换 JS";
            tabPageJs.UseVisualStyleBackColor = true;
            // tabPageAdv
            tabPageAdv.Controls.Add(tableAdv);
            tabPageAdv.Location = new Point(4, 26);
            tabPageAdv.Name = "tabPageAdv";
            tabPageAdv.Padding = new Padding(6, 4, 6, 6);
            tabPageAdv.Size = new Size(872, 587);
            tabPageAdv.TabIndex = 2;
            tabPageAdv.Text = "遗嘱与 TLS";
            tabPageAdv.UseVisualStyleBackColor = true;
            // tableAdv
            tableAdv.AutoSize = true;
            tableAdv.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableAdv.ColumnCount = 1;
            tableAdv.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tableAdv.Controls.Add(groupBoxWill, 0, 0);
            tableAdv.Controls.Add(groupBoxSsl, 0, 1);
            tableAdv.Dock = DockStyle.Top;
            tableAdv.Location = new Point(6, 4);
            tableAdv.Name = "tableAdv";
            tableAdv.RowCount = 2;
            tableAdv.RowStyles.Add(new RowStyle(SizeType.Absolute, 132f));
            tableAdv.RowStyles.Add(new RowStyle(SizeType.Absolute, 236f));
            tableAdv.Size = new Size(860, 374);
            tableAdv.TabIndex = 0;
            // tableBasic
            tableBasic.AutoSize = true;
            tableBasic.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            tableBasic.ColumnCount = 5;
            tableBasic.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120f));
            tableBasic.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 230f));
            tableBasic.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120f));
            tableBasic.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 230f));
            tableBasic.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tableBasic.Controls.Add(labelName, 0, 0);
            tableBasic.Controls.Add(textBoxName, 1, 0);
            tableBasic.Controls.Add(labelProtocol, 2, 0);
            tableBasic.Controls.Add(comboBoxProtocol, 3, 0);
            tableBasic.Controls.Add(labelIp, 0, 1);
            tableBasic.Controls.Add(textBoxIp, 1, 1);
            tableBasic.Controls.Add(labelPort, 2, 1);
            tableBasic.Controls.Add(textBoxPort, 3, 1);
            tableBasic.Controls.Add(labelClientId, 0, 2);
            tableBasic.Controls.Add(textBoxClientId, 1, 2);
            tableBasic.Controls.Add(labelQos, 2, 2);
            tableBasic.Controls.Add(comboBoxQos, 3, 2);
            tableBasic.Controls.Add(labelUsername, 0, 3);
            tableBasic.Controls.Add(textBoxUsername, 1, 3);
            tableBasic.Controls.Add(labelPassword, 2, 3);
            tableBasic.Controls.Add(textBoxPassword, 3, 3);
            tableBasic.Controls.Add(labelKeepAlive, 0, 4);
            tableBasic.Controls.Add(textBoxKeepAlive, 1, 4);
            tableBasic.Controls.Add(labelPayload, 2, 4);
            tableBasic.Controls.Add(comboBoxPayloadFormat, 3, 4);
            tableBasic.Dock = DockStyle.Top;
            tableBasic.Location = new Point(9, 5);
            tableBasic.Name = "tableBasic";
            tableBasic.RowCount = 5;
            tableBasic.RowStyles.Add(new RowStyle(SizeType.Absolute, 34f));
            tableBasic.RowStyles.Add(new RowStyle(SizeType.Absolute, 34f));
            tableBasic.RowStyles.Add(new RowStyle(SizeType.Absolute, 34f));
            tableBasic.RowStyles.Add(new RowStyle(SizeType.Absolute, 34f));
            tableBasic.RowStyles.Add(new RowStyle(SizeType.Absolute, 34f));
            tableBasic.Size = new Size(845, 170);
            tableBasic.TabIndex = 0;
            // labelName
            labelName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelName.Location = new Point(3, 5);
            labelName.Name = "labelName";
            labelName.Size = new Size(114, 24);
            labelName.TabIndex = 0;
            labelName.Text = "连接器名:";
            labelName.TextAlign = ContentAlignment.MiddleLeft;
            // textBoxName
            textBoxName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxName.Location = new Point(123, 4);
            textBoxName.Name = "textBoxName";
            textBoxName.Size = new Size(224, 26);
            textBoxName.TabIndex = 1;
            // labelProtocol
            labelProtocol.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelProtocol.Location = new Point(353, 5);
            labelProtocol.Name = "labelProtocol";
            labelProtocol.Size = new Size(114, 24);
            labelProtocol.TabIndex = 2;
            labelProtocol.Text = "协议:";
            labelProtocol.TextAlign = ContentAlignment.MiddleLeft;
            // comboBoxProtocol
            comboBoxProtocol.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            comboBoxProtocol.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxProtocol.Items.AddRange(new object[] { "MQTT", "Ali(阿里云)", "OneNet(移动云)", "Huawei(华为云)" });
            comboBoxProtocol.Location = new Point(473, 7);
            comboBoxProtocol.Name = "comboBoxProtocol";
            comboBoxProtocol.Size = new Size(224, 24);
            comboBoxProtocol.TabIndex = 3;
            comboBoxProtocol.SelectedIndexChanged += new EventHandler(comboBoxProtocol_SelectedIndexChanged);
            // labelIp
            labelIp.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelIp.Location = new Point(3, 39);
            labelIp.Name = "labelIp";
            labelIp.Size = new Size(114, 24);
            labelIp.TabIndex = 4;
            labelIp.Text = "服务器地址:";
            labelIp.TextAlign = ContentAlignment.MiddleLeft;
            // textBoxIp
            textBoxIp.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxIp.Location = new Point(123, 38);
            textBoxIp.Name = "textBoxIp";
            textBoxIp.Size = new Size(224, 26);
            textBoxIp.TabIndex = 5;
            // labelPort
            labelPort.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelPort.Location = new Point(353, 39);
            labelPort.Name = "labelPort";
            labelPort.Size = new Size(114, 24);
            labelPort.TabIndex = 6;
            labelPort.Text = "端口:";
            labelPort.TextAlign = ContentAlignment.MiddleLeft;
            // textBoxPort
            textBoxPort.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxPort.Location = new Point(473, 38);
            textBoxPort.Name = "textBoxPort";
            textBoxPort.Size = new Size(224, 26);
            textBoxPort.TabIndex = 7;
            // labelClientId
            labelClientId.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelClientId.Location = new Point(3, 73);
            labelClientId.Name = "labelClientId";
            labelClientId.Size = new Size(114, 24);
            labelClientId.TabIndex = 8;
            labelClientId.Text = "ClientId:";
            labelClientId.TextAlign = ContentAlignment.MiddleLeft;
            // textBoxClientId
            textBoxClientId.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxClientId.Location = new Point(123, 72);
            textBoxClientId.Name = "textBoxClientId";
            textBoxClientId.Size = new Size(224, 26);
            textBoxClientId.TabIndex = 9;
            // labelQos
            labelQos.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelQos.Location = new Point(353, 73);
            labelQos.Name = "labelQos";
            labelQos.Size = new Size(114, 24);
            labelQos.TabIndex = 10;
            labelQos.Text = "QoS:";
            labelQos.TextAlign = ContentAlignment.MiddleLeft;
            // comboBoxQos
            comboBoxQos.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            comboBoxQos.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxQos.Items.AddRange(new object[] { "0", "1", "2" });
            comboBoxQos.Location = new Point(473, 75);
            comboBoxQos.Name = "comboBoxQos";
            comboBoxQos.Size = new Size(224, 24);
            comboBoxQos.TabIndex = 11;
            // labelUsername
            labelUsername.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelUsername.Location = new Point(3, 107);
            labelUsername.Name = "labelUsername";
            labelUsername.Size = new Size(114, 24);
            labelUsername.TabIndex = 12;
            labelUsername.Text = "用户名:";
            labelUsername.TextAlign = ContentAlignment.MiddleLeft;
            // textBoxUsername
            textBoxUsername.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxUsername.Location = new Point(123, 106);
            textBoxUsername.Name = "textBoxUsername";
            textBoxUsername.Size = new Size(224, 26);
            textBoxUsername.TabIndex = 13;
            // labelPassword
            labelPassword.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelPassword.Location = new Point(353, 107);
            labelPassword.Name = "labelPassword";
            labelPassword.Size = new Size(114, 24);
            labelPassword.TabIndex = 14;
            labelPassword.Text = "密码:";
            labelPassword.TextAlign = ContentAlignment.MiddleLeft;
            // textBoxPassword
            textBoxPassword.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxPassword.Location = new Point(473, 106);
            textBoxPassword.Name = "textBoxPassword";
            textBoxPassword.Size = new Size(224, 26);
            textBoxPassword.TabIndex = 15;
            // labelKeepAlive
            labelKeepAlive.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelKeepAlive.Location = new Point(3, 141);
            labelKeepAlive.Name = "labelKeepAlive";
            labelKeepAlive.Size = new Size(114, 24);
            labelKeepAlive.TabIndex = 16;
            labelKeepAlive.Text = "保活(秒):";
            labelKeepAlive.TextAlign = ContentAlignment.MiddleLeft;
            // textBoxKeepAlive
            textBoxKeepAlive.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxKeepAlive.Location = new Point(123, 140);
            textBoxKeepAlive.Name = "textBoxKeepAlive";
            textBoxKeepAlive.Size = new Size(224, 26);
            textBoxKeepAlive.TabIndex = 17;
            // labelPayload
            labelPayload.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelPayload.Location = new Point(353, 141);
            labelPayload.Name = "labelPayload";
            labelPayload.Size = new Size(114, 24);
            labelPayload.TabIndex = 18;
            labelPayload.Text = "数据格式:";
            labelPayload.TextAlign = ContentAlignment.MiddleLeft;
            // comboBoxPayloadFormat
            comboBoxPayloadFormat.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            comboBoxPayloadFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxPayloadFormat.Items.AddRange(new object[] { "1 默认JSON", "2 CUSTOM 自定义JS", "3 ALINK 阿里云", "4 ONENET 移动云", "5 HUAWEI 华为云" });
            comboBoxPayloadFormat.Location = new Point(473, 143);
            comboBoxPayloadFormat.Name = "comboBoxPayloadFormat";
            comboBoxPayloadFormat.Size = new Size(224, 24);
            comboBoxPayloadFormat.TabIndex = 19;
            comboBoxPayloadFormat.SelectedIndexChanged += new EventHandler(comboBoxPayloadFormat_SelectedIndexChanged);
            // labelPasswordHint
            labelPasswordHint.AutoSize = true;
            labelPasswordHint.ForeColor = SystemColors.GrayText;
            labelPasswordHint.Location = new Point(9, 178);
            labelPasswordHint.Name = "labelPasswordHint";
            labelPasswordHint.Size = new Size(0, 16);
            labelPasswordHint.TabIndex = 1;
            // groupBoxJs
            groupBoxJs.Controls.Add(tableJs);
            groupBoxJs.Dock = DockStyle.Fill;
            groupBoxJs.Location = new Point(9, 178);
            groupBoxJs.Name = "groupBoxJs";
            groupBoxJs.Padding = new Padding(8, 4, 8, 6);
            groupBoxJs.Size = new Size(845, 262);
            groupBoxJs.TabIndex = 2;
            groupBoxJs.TabStop = false;
            groupBoxJs.Text = "脚本转换 JS（payloadFormat=2 生效）";
            // tableJs
            tableJs.ColumnCount = 2;
            tableJs.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tableJs.ColumnStyles.Add(new ColumnStyle());
            tableJs.Controls.Add(labelReportJs, 0, 0);
            tableJs.Controls.Add(textBoxReportJs, 0, 1);
            tableJs.Controls.Add(labelWriteJs, 0, 2);
            tableJs.Controls.Add(textBoxWriteJs, 0, 3);
            tableJs.Controls.Add(buttonTestJs, 1, 0);
            tableJs.Dock = DockStyle.Fill;
            tableJs.Location = new Point(8, 23);
            tableJs.Name = "tableJs";
            tableJs.RowCount = 4;
            tableJs.RowStyles.Add(new RowStyle());
            tableJs.RowStyles.Add(new RowStyle(SizeType.Percent, 55f));
            tableJs.RowStyles.Add(new RowStyle());
            tableJs.RowStyles.Add(new RowStyle(SizeType.Percent, 45f));
            tableJs.Size = new Size(829, 233);
            tableJs.TabIndex = 0;
            // labelReportJs
            labelReportJs.AutoSize = true;
            labelReportJs.Dock = DockStyle.Fill;
            labelReportJs.Location = new Point(3, 0);
            labelReportJs.Name = "labelReportJs";
            labelReportJs.Size = new Size(635, 30);
            labelReportJs.TabIndex = 0;
            labelReportJs.Text = "reportJS（入口 useJsConvertToJson0(obj)）:";
            labelReportJs.TextAlign = ContentAlignment.MiddleLeft;
            // textBoxReportJs
            tableJs.SetColumnSpan(textBoxReportJs, 2);
            textBoxReportJs.AcceptsReturn = true;
            textBoxReportJs.Dock = DockStyle.Fill;
            textBoxReportJs.Location = new Point(3, 33);
            textBoxReportJs.Multiline = true;
            textBoxReportJs.Name = "textBoxReportJs";
            textBoxReportJs.ScrollBars = ScrollBars.Vertical;
            textBoxReportJs.Size = new Size(823, 97);
            textBoxReportJs.TabIndex = 1;
            // labelWriteJs
            labelWriteJs.AutoSize = true;
            labelWriteJs.Dock = DockStyle.Fill;
            labelWriteJs.Location = new Point(3, 133);
            labelWriteJs.Name = "labelWriteJs";
            labelWriteJs.Size = new Size(635, 30);
            labelWriteJs.TabIndex = 2;
            labelWriteJs.Text = "writeJS（入口 useJsConvertJson(str)，返回标准写值 JSON）:";
            labelWriteJs.TextAlign = ContentAlignment.MiddleLeft;
            // textBoxWriteJs
            tableJs.SetColumnSpan(textBoxWriteJs, 2);
            textBoxWriteJs.AcceptsReturn = true;
            textBoxWriteJs.Dock = DockStyle.Fill;
            textBoxWriteJs.Location = new Point(3, 166);
            textBoxWriteJs.Multiline = true;
            textBoxWriteJs.Name = "textBoxWriteJs";
            textBoxWriteJs.ScrollBars = ScrollBars.Vertical;
            textBoxWriteJs.Size = new Size(823, 64);
            textBoxWriteJs.TabIndex = 3;
            // buttonTestJs
            buttonTestJs.Anchor = AnchorStyles.Right;
            buttonTestJs.AutoSize = true;
            buttonTestJs.Location = new Point(644, 1);
            buttonTestJs.Margin = new Padding(6, 1, 0, 1);
            buttonTestJs.Name = "buttonTestJs";
            buttonTestJs.Size = new Size(182, 28);
            buttonTestJs.TabIndex = 4;
            buttonTestJs.Text = "脚本测试（reportJS/writeJS）";
            buttonTestJs.UseVisualStyleBackColor = true;
            buttonTestJs.Click += new EventHandler(buttonTestJs_Click);
            // groupBoxPlatform
            groupBoxPlatform.Controls.Add(tablePlatform);
            groupBoxPlatform.Dock = DockStyle.Fill;
            groupBoxPlatform.Location = new Point(9, 373);
            groupBoxPlatform.Name = "groupBoxPlatform";
            groupBoxPlatform.Padding = new Padding(8, 4, 8, 6);
            groupBoxPlatform.Size = new Size(845, 126);
            groupBoxPlatform.TabIndex = 6;
            groupBoxPlatform.TabStop = false;
            groupBoxPlatform.Text = "平台专有字段（Ali / OneNet / Huawei）";
            // tablePlatform
            tablePlatform.ColumnCount = 5;
            tablePlatform.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120f));
            tablePlatform.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 230f));
            tablePlatform.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120f));
            tablePlatform.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 230f));
            tablePlatform.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tablePlatform.Controls.Add(labelProductKey, 0, 0);
            tablePlatform.Controls.Add(textBoxProductKey, 1, 0);
            tablePlatform.Controls.Add(labelDomainName, 2, 0);
            tablePlatform.Controls.Add(textBoxDomainName, 3, 0);
            tablePlatform.Controls.Add(labelDeviceName, 0, 1);
            tablePlatform.Controls.Add(textBoxDeviceName, 1, 1);
            tablePlatform.Controls.Add(labelServiceId, 2, 1);
            tablePlatform.Controls.Add(textBoxServiceId, 3, 1);
            tablePlatform.Controls.Add(labelDeviceSecret, 0, 2);
            tablePlatform.Controls.Add(textBoxDeviceSecret, 1, 2);
            tablePlatform.Dock = DockStyle.Fill;
            tablePlatform.Location = new Point(8, 23);
            tablePlatform.Name = "tablePlatform";
            tablePlatform.RowCount = 3;
            tablePlatform.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tablePlatform.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tablePlatform.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tablePlatform.Size = new Size(829, 97);
            tablePlatform.TabIndex = 0;
            // labelProductKey
            labelProductKey.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelProductKey.Location = new Point(3, 4);
            labelProductKey.Name = "labelProductKey";
            labelProductKey.Size = new Size(114, 24);
            labelProductKey.TabIndex = 0;
            labelProductKey.Text = "productKey:";
            labelProductKey.TextAlign = ContentAlignment.MiddleLeft;
            // textBoxProductKey
            textBoxProductKey.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxProductKey.Location = new Point(123, 3);
            textBoxProductKey.Name = "textBoxProductKey";
            textBoxProductKey.Size = new Size(224, 26);
            textBoxProductKey.TabIndex = 1;
            // labelDomainName
            labelDomainName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelDomainName.Location = new Point(353, 4);
            labelDomainName.Name = "labelDomainName";
            labelDomainName.Size = new Size(114, 24);
            labelDomainName.TabIndex = 2;
            labelDomainName.Text = "domainName:";
            labelDomainName.TextAlign = ContentAlignment.MiddleLeft;
            // textBoxDomainName
            textBoxDomainName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxDomainName.Location = new Point(473, 3);
            textBoxDomainName.Name = "textBoxDomainName";
            textBoxDomainName.Size = new Size(224, 26);
            textBoxDomainName.TabIndex = 3;
            // labelDeviceName
            labelDeviceName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelDeviceName.Location = new Point(3, 36);
            labelDeviceName.Name = "labelDeviceName";
            labelDeviceName.Size = new Size(114, 24);
            labelDeviceName.TabIndex = 4;
            labelDeviceName.Text = "deviceName:";
            labelDeviceName.TextAlign = ContentAlignment.MiddleLeft;
            // textBoxDeviceName
            textBoxDeviceName.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxDeviceName.Location = new Point(123, 35);
            textBoxDeviceName.Name = "textBoxDeviceName";
            textBoxDeviceName.Size = new Size(224, 26);
            textBoxDeviceName.TabIndex = 5;
            // labelServiceId
            labelServiceId.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelServiceId.Location = new Point(353, 36);
            labelServiceId.Name = "labelServiceId";
            labelServiceId.Size = new Size(114, 24);
            labelServiceId.TabIndex = 6;
            labelServiceId.Text = "serviceId:";
            labelServiceId.TextAlign = ContentAlignment.MiddleLeft;
            // textBoxServiceId
            textBoxServiceId.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxServiceId.Location = new Point(473, 35);
            textBoxServiceId.Name = "textBoxServiceId";
            textBoxServiceId.Size = new Size(224, 26);
            textBoxServiceId.TabIndex = 7;
            // labelDeviceSecret
            labelDeviceSecret.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelDeviceSecret.Location = new Point(3, 68);
            labelDeviceSecret.Name = "labelDeviceSecret";
            labelDeviceSecret.Size = new Size(114, 24);
            labelDeviceSecret.TabIndex = 8;
            labelDeviceSecret.Text = "deviceSecret:";
            labelDeviceSecret.TextAlign = ContentAlignment.MiddleLeft;
            // textBoxDeviceSecret
            textBoxDeviceSecret.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            tablePlatform.SetColumnSpan(textBoxDeviceSecret, 3);
            textBoxDeviceSecret.Location = new Point(123, 67);
            textBoxDeviceSecret.Name = "textBoxDeviceSecret";
            textBoxDeviceSecret.Size = new Size(574, 26);
            textBoxDeviceSecret.TabIndex = 9;
            // groupBoxWill
            groupBoxWill.Controls.Add(tableWill);
            groupBoxWill.Dock = DockStyle.Fill;
            groupBoxWill.Location = new Point(9, 505);
            groupBoxWill.Name = "groupBoxWill";
            groupBoxWill.Padding = new Padding(8, 4, 8, 6);
            groupBoxWill.Size = new Size(845, 126);
            groupBoxWill.TabIndex = 7;
            groupBoxWill.TabStop = false;
            groupBoxWill.Text = "遗嘱(LWT)";
            groupBoxWill.Visible = false;
            // tableWill
            tableWill.ColumnCount = 5;
            tableWill.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120f));
            tableWill.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 230f));
            tableWill.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120f));
            tableWill.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 230f));
            tableWill.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tableWill.Controls.Add(checkBoxWillEnable, 0, 0);
            tableWill.Controls.Add(labelWillTopic, 2, 0);
            tableWill.Controls.Add(textBoxWillTopic, 3, 0);
            tableWill.Controls.Add(labelWillMessage, 0, 1);
            tableWill.Controls.Add(textBoxWillMessage, 1, 1);
            tableWill.Controls.Add(labelWillQos, 2, 1);
            tableWill.Controls.Add(comboBoxWillQos, 3, 1);
            tableWill.Controls.Add(checkBoxWillRetained, 1, 2);
            tableWill.Dock = DockStyle.Fill;
            tableWill.Location = new Point(8, 23);
            tableWill.Name = "tableWill";
            tableWill.RowCount = 3;
            tableWill.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tableWill.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tableWill.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tableWill.Size = new Size(829, 97);
            tableWill.TabIndex = 0;
            // checkBoxWillEnable
            checkBoxWillEnable.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            checkBoxWillEnable.Location = new Point(3, 3);
            checkBoxWillEnable.Name = "checkBoxWillEnable";
            checkBoxWillEnable.Size = new Size(114, 26);
            checkBoxWillEnable.TabIndex = 0;
            checkBoxWillEnable.Text = "启用遗嘱";
            // labelWillTopic
            labelWillTopic.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelWillTopic.Location = new Point(353, 4);
            labelWillTopic.Name = "labelWillTopic";
            labelWillTopic.Size = new Size(114, 24);
            labelWillTopic.TabIndex = 1;
            labelWillTopic.Text = "主题:";
            labelWillTopic.TextAlign = ContentAlignment.MiddleLeft;
            // textBoxWillTopic
            textBoxWillTopic.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxWillTopic.Location = new Point(473, 3);
            textBoxWillTopic.Name = "textBoxWillTopic";
            textBoxWillTopic.Size = new Size(224, 26);
            textBoxWillTopic.TabIndex = 2;
            // labelWillMessage
            labelWillMessage.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelWillMessage.Location = new Point(3, 36);
            labelWillMessage.Name = "labelWillMessage";
            labelWillMessage.Size = new Size(114, 24);
            labelWillMessage.TabIndex = 3;
            labelWillMessage.Text = "消息:";
            labelWillMessage.TextAlign = ContentAlignment.MiddleLeft;
            // textBoxWillMessage
            textBoxWillMessage.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            textBoxWillMessage.Location = new Point(123, 35);
            textBoxWillMessage.Name = "textBoxWillMessage";
            textBoxWillMessage.Size = new Size(224, 26);
            textBoxWillMessage.TabIndex = 4;
            // labelWillQos
            labelWillQos.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelWillQos.Location = new Point(353, 36);
            labelWillQos.Name = "labelWillQos";
            labelWillQos.Size = new Size(114, 24);
            labelWillQos.TabIndex = 5;
            labelWillQos.Text = "QoS:";
            labelWillQos.TextAlign = ContentAlignment.MiddleLeft;
            // comboBoxWillQos
            comboBoxWillQos.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            comboBoxWillQos.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxWillQos.Items.AddRange(new object[] { "0", "1", "2" });
            comboBoxWillQos.Location = new Point(473, 38);
            comboBoxWillQos.Name = "comboBoxWillQos";
            comboBoxWillQos.Size = new Size(224, 24);
            comboBoxWillQos.TabIndex = 6;
            // checkBoxWillRetained
            checkBoxWillRetained.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            tableWill.SetColumnSpan(checkBoxWillRetained, 3);
            checkBoxWillRetained.Location = new Point(123, 67);
            checkBoxWillRetained.Name = "checkBoxWillRetained";
            checkBoxWillRetained.Size = new Size(574, 26);
            checkBoxWillRetained.TabIndex = 7;
            checkBoxWillRetained.Text = "保留消息(retained)";
            // groupBoxSsl
            groupBoxSsl.Controls.Add(tableSsl);
            groupBoxSsl.Dock = DockStyle.Fill;
            groupBoxSsl.Location = new Point(9, 637);
            groupBoxSsl.Name = "groupBoxSsl";
            groupBoxSsl.Padding = new Padding(8, 4, 8, 6);
            groupBoxSsl.Size = new Size(845, 230);
            groupBoxSsl.TabIndex = 8;
            groupBoxSsl.TabStop = false;
            groupBoxSsl.Text = "TLS（证书 base64 内嵌 gateway.json）";
            // tableSsl
            tableSsl.ColumnCount = 6;
            tableSsl.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 70f));
            tableSsl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            tableSsl.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110f));
            tableSsl.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120f));
            tableSsl.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110f));
            tableSsl.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130f));
            tableSsl.Controls.Add(checkBoxSslEnable, 0, 0);
            tableSsl.Controls.Add(checkBoxSslVerify, 1, 0);
            tableSsl.Controls.Add(labelKeyPassword, 2, 0);
            tableSsl.Controls.Add(textBoxKeyPassword, 3, 0);
            tableSsl.Controls.Add(labelCaB64, 0, 1);
            tableSsl.Controls.Add(textBoxCaB64, 1, 1);
            tableSsl.Controls.Add(btnImportCa, 2, 1);
            tableSsl.Controls.Add(labelCertB64, 0, 2);
            tableSsl.Controls.Add(textBoxCertB64, 1, 2);
            tableSsl.Controls.Add(btnImportCert, 2, 2);
            tableSsl.Controls.Add(labelKeyB64, 0, 3);
            tableSsl.Controls.Add(textBoxKeyB64, 1, 3);
            tableSsl.Controls.Add(btnImportKey, 2, 3);
            tableSsl.Controls.Add(labelSslHint, 0, 4);
            tableSsl.SetColumnSpan(labelSslHint, 6);
            tableSsl.Dock = DockStyle.Fill;
            tableSsl.Location = new Point(8, 23);
            tableSsl.Name = "tableSsl";
            tableSsl.RowCount = 5;
            tableSsl.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tableSsl.RowStyles.Add(new RowStyle(SizeType.Absolute, 52f));
            tableSsl.RowStyles.Add(new RowStyle(SizeType.Absolute, 52f));
            tableSsl.RowStyles.Add(new RowStyle(SizeType.Absolute, 52f));
            tableSsl.RowStyles.Add(new RowStyle());
            tableSsl.Size = new Size(829, 201);
            tableSsl.TabIndex = 0;
            // checkBoxSslEnable
            checkBoxSslEnable.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            checkBoxSslEnable.Location = new Point(3, 3);
            checkBoxSslEnable.Name = "checkBoxSslEnable";
            checkBoxSslEnable.Size = new Size(64, 26);
            checkBoxSslEnable.TabIndex = 0;
            checkBoxSslEnable.Text = "TLS";
            // checkBoxSslVerify
            checkBoxSslVerify.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            checkBoxSslVerify.Location = new Point(73, 3);
            checkBoxSslVerify.Name = "checkBoxSslVerify";
            checkBoxSslVerify.Size = new Size(283, 26);
            checkBoxSslVerify.TabIndex = 1;
            checkBoxSslVerify.Text = "验证服务器证书";
            // labelKeyPassword
            labelKeyPassword.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelKeyPassword.Location = new Point(362, 4);
            labelKeyPassword.Name = "labelKeyPassword";
            labelKeyPassword.Size = new Size(104, 24);
            labelKeyPassword.TabIndex = 2;
            labelKeyPassword.Text = "私钥密码:";
            labelKeyPassword.TextAlign = ContentAlignment.MiddleLeft;
            // textBoxKeyPassword
            textBoxKeyPassword.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            tableSsl.SetColumnSpan(textBoxKeyPassword, 3);
            textBoxKeyPassword.Location = new Point(472, 3);
            textBoxKeyPassword.Name = "textBoxKeyPassword";
            textBoxKeyPassword.Size = new Size(354, 26);
            textBoxKeyPassword.TabIndex = 3;
            // labelCaB64
            labelCaB64.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelCaB64.Location = new Point(3, 46);
            labelCaB64.Name = "labelCaB64";
            labelCaB64.Size = new Size(64, 24);
            labelCaB64.TabIndex = 4;
            labelCaB64.Text = "CA:";
            labelCaB64.TextAlign = ContentAlignment.MiddleLeft;
            // textBoxCaB64
            textBoxCaB64.Dock = DockStyle.Fill;
            textBoxCaB64.Location = new Point(73, 35);
            textBoxCaB64.Multiline = true;
            textBoxCaB64.Name = "textBoxCaB64";
            textBoxCaB64.ScrollBars = ScrollBars.Vertical;
            textBoxCaB64.Size = new Size(283, 46);
            textBoxCaB64.TabIndex = 5;
            // btnImportCa
            btnImportCa.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            tableSsl.SetColumnSpan(btnImportCa, 3);
            btnImportCa.Location = new Point(362, 43);
            btnImportCa.Name = "btnImportCa";
            btnImportCa.Size = new Size(334, 30);
            btnImportCa.TabIndex = 6;
            btnImportCa.Text = "导入CA文件";
            btnImportCa.UseVisualStyleBackColor = true;
            btnImportCa.Click += new EventHandler(btnImportCa_Click);
            // labelCertB64
            labelCertB64.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelCertB64.Location = new Point(3, 98);
            labelCertB64.Name = "labelCertB64";
            labelCertB64.Size = new Size(64, 24);
            labelCertB64.TabIndex = 7;
            labelCertB64.Text = "证书:";
            labelCertB64.TextAlign = ContentAlignment.MiddleLeft;
            // textBoxCertB64
            textBoxCertB64.Dock = DockStyle.Fill;
            textBoxCertB64.Location = new Point(73, 87);
            textBoxCertB64.Multiline = true;
            textBoxCertB64.Name = "textBoxCertB64";
            textBoxCertB64.ScrollBars = ScrollBars.Vertical;
            textBoxCertB64.Size = new Size(283, 46);
            textBoxCertB64.TabIndex = 8;
            // btnImportCert
            btnImportCert.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            tableSsl.SetColumnSpan(btnImportCert, 3);
            btnImportCert.Location = new Point(362, 95);
            btnImportCert.Name = "btnImportCert";
            btnImportCert.Size = new Size(334, 30);
            btnImportCert.TabIndex = 9;
            btnImportCert.Text = "导入证书文件";
            btnImportCert.UseVisualStyleBackColor = true;
            btnImportCert.Click += new EventHandler(btnImportCert_Click);
            // labelKeyB64
            labelKeyB64.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            labelKeyB64.Location = new Point(3, 156);
            labelKeyB64.Name = "labelKeyB64";
            labelKeyB64.Size = new Size(64, 24);
            labelKeyB64.TabIndex = 10;
            labelKeyB64.Text = "私钥:";
            labelKeyB64.TextAlign = ContentAlignment.MiddleLeft;
            // textBoxKeyB64
            textBoxKeyB64.Dock = DockStyle.Fill;
            textBoxKeyB64.Location = new Point(73, 139);
            textBoxKeyB64.Multiline = true;
            textBoxKeyB64.Name = "textBoxKeyB64";
            textBoxKeyB64.ScrollBars = ScrollBars.Vertical;
            textBoxKeyB64.Size = new Size(283, 59);
            textBoxKeyB64.TabIndex = 11;
            // btnImportKey
            btnImportKey.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            tableSsl.SetColumnSpan(btnImportKey, 3);
            btnImportKey.Location = new Point(362, 153);
            btnImportKey.Name = "btnImportKey";
            btnImportKey.Size = new Size(334, 30);
            btnImportKey.TabIndex = 12;
            btnImportKey.Text = "导入私钥文件";
            btnImportKey.UseVisualStyleBackColor = true;
            btnImportKey.Click += new EventHandler(btnImportKey_Click);
            // labelSslHint
            labelSslHint.AutoSize = true;
            labelSslHint.ForeColor = SystemColors.GrayText;
            labelSslHint.Location = new Point(3, 190);
            labelSslHint.Name = "labelSslHint";
            labelSslHint.Size = new Size(0, 16);
            labelSslHint.TabIndex = 13;
            labelSslHint.Visible = false;
            // UserControlMqtt
            this.AutoScaleDimensions = new SizeF(8f, 16f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(panelBody);
            this.Controls.Add(labelTitle);
            this.Font = new Font("宋体", 12f);
            this.Name = "UserControlMqtt";
            this.Size = new Size(880, 650);
            panelBody.ResumeLayout(false);
            panelBody.PerformLayout();
            tabMain.ResumeLayout(false);
            tabPageConn.ResumeLayout(false);
            tabPageConn.PerformLayout();
            tableConn.ResumeLayout(false);
            tableConn.PerformLayout();
            tabPageJs.ResumeLayout(false);
            tabPageAdv.ResumeLayout(false);
            tabPageAdv.PerformLayout();
            tableAdv.ResumeLayout(false);
            tableAdv.PerformLayout();
            tableBasic.ResumeLayout(false);
            tableBasic.PerformLayout();
            groupBoxJs.ResumeLayout(false);
            tableJs.ResumeLayout(false);
            tableJs.PerformLayout();
            groupBoxPlatform.ResumeLayout(false);
            tablePlatform.ResumeLayout(false);
            tablePlatform.PerformLayout();
            groupBoxWill.ResumeLayout(false);
            tableWill.ResumeLayout(false);
            tableWill.PerformLayout();
            groupBoxSsl.ResumeLayout(false);
            tableSsl.ResumeLayout(false);
            tableSsl.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
