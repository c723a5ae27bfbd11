namespace IxsaNor.BACnetMqttGateway.UserControls
{
    partial class UserControlNetConfig
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.tabNet = new System.Windows.Forms.TabControl();
            this.pageLan = new System.Windows.Forms.TabPage();
            this.groupLan = new System.Windows.Forms.GroupBox();
            this.labelLanIp = new System.Windows.Forms.Label();
            this.txtLanIp = new System.Windows.Forms.TextBox();
            this.labelLanMask = new System.Windows.Forms.Label();
            this.txtLanMask = new System.Windows.Forms.TextBox();
            this.labelLanGw = new System.Windows.Forms.Label();
            this.txtLanGw = new System.Windows.Forms.TextBox();
            this.labelLanDns1 = new System.Windows.Forms.Label();
            this.txtLanDns1 = new System.Windows.Forms.TextBox();
            this.labelLanDns2 = new System.Windows.Forms.Label();
            this.txtLanDns2 = new System.Windows.Forms.TextBox();
            this.btnGetLan = new System.Windows.Forms.Button();
            this.btnSetLan = new System.Windows.Forms.Button();
            this.labelLanTip = new System.Windows.Forms.Label();
            this.radLanStatic = new System.Windows.Forms.RadioButton();
            this.radLanDhcp = new System.Windows.Forms.RadioButton();
            this.pageWan = new System.Windows.Forms.TabPage();
            this.groupWan = new System.Windows.Forms.GroupBox();
            this.radWanStatic = new System.Windows.Forms.RadioButton();
            this.radWanDhcp = new System.Windows.Forms.RadioButton();
            this.labelWanIp = new System.Windows.Forms.Label();
            this.txtWanIp = new System.Windows.Forms.TextBox();
            this.labelWanMask = new System.Windows.Forms.Label();
            this.txtWanMask = new System.Windows.Forms.TextBox();
            this.labelWanGw = new System.Windows.Forms.Label();
            this.txtWanGw = new System.Windows.Forms.TextBox();
            this.labelWanDns1 = new System.Windows.Forms.Label();
            this.txtWanDns1 = new System.Windows.Forms.TextBox();
            this.labelWanDns2 = new System.Windows.Forms.Label();
            this.txtWanDns2 = new System.Windows.Forms.TextBox();
            this.btnGetWan = new System.Windows.Forms.Button();
            this.btnSetWan = new System.Windows.Forms.Button();
            this.pageWifi = new System.Windows.Forms.TabPage();
            this.groupWifi = new System.Windows.Forms.GroupBox();
            this.radWifiStatic = new System.Windows.Forms.RadioButton();
            this.radWifiDhcp = new System.Windows.Forms.RadioButton();
            this.panelWifiSwitch = new System.Windows.Forms.Panel();
            this.labelWifiSwitch = new System.Windows.Forms.Label();
            this.radWifiOff = new System.Windows.Forms.RadioButton();
            this.radWifiOn = new System.Windows.Forms.RadioButton();
            this.labelWifiIp = new System.Windows.Forms.Label();
            this.txtWifiIp = new System.Windows.Forms.TextBox();
            this.labelWifiMask = new System.Windows.Forms.Label();
            this.txtWifiMask = new System.Windows.Forms.TextBox();
            this.labelWifiGw = new System.Windows.Forms.Label();
            this.txtWifiGw = new System.Windows.Forms.TextBox();
            this.labelWifiDns1 = new System.Windows.Forms.Label();
            this.txtWifiDns1 = new System.Windows.Forms.TextBox();
            this.labelWifiDns2 = new System.Windows.Forms.Label();
            this.txtWifiDns2 = new System.Windows.Forms.TextBox();
            this.labelSsid = new System.Windows.Forms.Label();
            this.cmbSsid = new System.Windows.Forms.ComboBox();
            this.btnWifiScan = new System.Windows.Forms.Button();
            this.labelPassword = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.btnGetWifi = new System.Windows.Forms.Button();
            this.btnSetWifi = new System.Windows.Forms.Button();
            this.tabNet.SuspendLayout();
            this.pageLan.SuspendLayout();
            this.groupLan.SuspendLayout();
            this.pageWan.SuspendLayout();
            this.groupWan.SuspendLayout();
            this.pageWifi.SuspendLayout();
            this.groupWifi.SuspendLayout();
            this.panelWifiSwitch.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabNet
            // 
            this.tabNet.Controls.Add(this.pageLan);
            this.tabNet.Controls.Add(this.pageWan);
            this.tabNet.Controls.Add(this.pageWifi);
            this.tabNet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabNet.Location = new System.Drawing.Point(0, 0);
            this.tabNet.Margin = new System.Windows.Forms.Padding(4);
            this.tabNet.Name = "tabNet";
            this.tabNet.SelectedIndex = 0;
            this.tabNet.Size = new System.Drawing.Size(682, 533);
            this.tabNet.TabIndex = 0;
            // 
            // pageLan
            // 
            this.pageLan.Controls.Add(this.groupLan);
            this.pageLan.Location = new System.Drawing.Point(4, 26);
            this.pageLan.Margin = new System.Windows.Forms.Padding(4);
            this.pageLan.Name = "pageLan";
            this.pageLan.Size = new System.Drawing.Size(674, 503);
            this.pageLan.TabIndex = 0;
            this.pageLan.Text = "LAN";
            this.pageLan.UseVisualStyleBackColor = true;
            // 
            // groupLan
            // 
            this.groupLan.Controls.Add(this.radLanStatic);
            this.groupLan.Controls.Add(this.radLanDhcp);
            this.groupLan.Controls.Add(this.labelLanIp);
            this.groupLan.Controls.Add(this.txtLanIp);
            this.groupLan.Controls.Add(this.labelLanMask);
            this.groupLan.Controls.Add(this.txtLanMask);
            this.groupLan.Controls.Add(this.labelLanGw);
            this.groupLan.Controls.Add(this.txtLanGw);
            this.groupLan.Controls.Add(this.labelLanDns1);
            this.groupLan.Controls.Add(this.txtLanDns1);
            this.groupLan.Controls.Add(this.labelLanDns2);
            this.groupLan.Controls.Add(this.txtLanDns2);
            this.groupLan.Controls.Add(this.btnGetLan);
            this.groupLan.Controls.Add(this.btnSetLan);
            this.groupLan.Controls.Add(this.labelLanTip);
            this.groupLan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupLan.Location = new System.Drawing.Point(0, 0);
            this.groupLan.Margin = new System.Windows.Forms.Padding(4);
            this.groupLan.Name = "groupLan";
            this.groupLan.Padding = new System.Windows.Forms.Padding(13);
            this.groupLan.Size = new System.Drawing.Size(674, 503);
            this.groupLan.TabIndex = 0;
            this.groupLan.TabStop = false;
            this.groupLan.Text = "LAN 网络参数";
            // 
            // radLanStatic
            // 
            this.radLanStatic.AutoSize = true;
            this.radLanStatic.Checked = true;
            this.radLanStatic.Location = new System.Drawing.Point(20, 23);
            this.radLanStatic.Margin = new System.Windows.Forms.Padding(4);
            this.radLanStatic.Name = "radLanStatic";
            this.radLanStatic.Size = new System.Drawing.Size(74, 20);
            this.radLanStatic.TabIndex = 0;
            this.radLanStatic.TabStop = true;
            this.radLanStatic.Text = "静态IP";
            this.radLanStatic.CheckedChanged += new System.EventHandler(this.lanModeChanged);
            // 
            // radLanDhcp
            // 
            this.radLanDhcp.AutoSize = true;
            this.radLanDhcp.Location = new System.Drawing.Point(153, 23);
            this.radLanDhcp.Margin = new System.Windows.Forms.Padding(4);
            this.radLanDhcp.Name = "radLanDhcp";
            this.radLanDhcp.Size = new System.Drawing.Size(122, 20);
            this.radLanDhcp.TabIndex = 1;
            this.radLanDhcp.Text = "动态IP(DHCP)";
            this.radLanDhcp.CheckedChanged += new System.EventHandler(this.lanModeChanged);
            // 
            // labelLanIp
            // 
            this.labelLanIp.Location = new System.Drawing.Point(20, 54);
            this.labelLanIp.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLanIp.Name = "labelLanIp";
            this.labelLanIp.Size = new System.Drawing.Size(127, 27);
            this.labelLanIp.TabIndex = 2;
            this.labelLanIp.Text = "IP地址:";
            // 
            // txtLanIp
            // 
            this.txtLanIp.Location = new System.Drawing.Point(153, 51);
            this.txtLanIp.Margin = new System.Windows.Forms.Padding(4);
            this.txtLanIp.Name = "txtLanIp";
            this.txtLanIp.Size = new System.Drawing.Size(265, 26);
            this.txtLanIp.TabIndex = 3;
            this.txtLanIp.TextChanged += new System.EventHandler(this.validateIpBox);
            // 
            // labelLanMask
            // 
            this.labelLanMask.Location = new System.Drawing.Point(20, 88);
            this.labelLanMask.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLanMask.Name = "labelLanMask";
            this.labelLanMask.Size = new System.Drawing.Size(127, 27);
            this.labelLanMask.TabIndex = 4;
            this.labelLanMask.Text = "子网掩码:";
            // 
            // txtLanMask
            // 
            this.txtLanMask.Location = new System.Drawing.Point(153, 85);
            this.txtLanMask.Margin = new System.Windows.Forms.Padding(4);
            this.txtLanMask.Name = "txtLanMask";
            this.txtLanMask.Size = new System.Drawing.Size(265, 26);
            this.txtLanMask.TabIndex = 5;
            this.txtLanMask.TextChanged += new System.EventHandler(this.validateMaskBox);
            // 
            // labelLanGw
            // 
            this.labelLanGw.Location = new System.Drawing.Point(20, 122);
            this.labelLanGw.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLanGw.Name = "labelLanGw";
            this.labelLanGw.Size = new System.Drawing.Size(127, 27);
            this.labelLanGw.TabIndex = 6;
            this.labelLanGw.Text = "网关:";
            // 
            // txtLanGw
            // 
            this.txtLanGw.Location = new System.Drawing.Point(153, 119);
            this.txtLanGw.Margin = new System.Windows.Forms.Padding(4);
            this.txtLanGw.Name = "txtLanGw";
            this.txtLanGw.Size = new System.Drawing.Size(265, 26);
            this.txtLanGw.TabIndex = 7;
            // 
            // labelLanDns1
            // 
            this.labelLanDns1.Location = new System.Drawing.Point(20, 155);
            this.labelLanDns1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLanDns1.Name = "labelLanDns1";
            this.labelLanDns1.Size = new System.Drawing.Size(127, 27);
            this.labelLanDns1.TabIndex = 8;
            this.labelLanDns1.Text = "首选DNS:";
            // 
            // txtLanDns1
            // 
            this.txtLanDns1.Location = new System.Drawing.Point(153, 152);
            this.txtLanDns1.Margin = new System.Windows.Forms.Padding(4);
            this.txtLanDns1.Name = "txtLanDns1";
            this.txtLanDns1.Size = new System.Drawing.Size(265, 26);
            this.txtLanDns1.TabIndex = 9;
            // 
            // labelLanDns2
            // 
            this.labelLanDns2.Location = new System.Drawing.Point(20, 189);
            this.labelLanDns2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLanDns2.Name = "labelLanDns2";
            this.labelLanDns2.Size = new System.Drawing.Size(127, 27);
            this.labelLanDns2.TabIndex = 10;
            this.labelLanDns2.Text = "备用DNS:";
            // 
            // txtLanDns2
            // 
            this.txtLanDns2.Location = new System.Drawing.Point(153, 186);
            this.txtLanDns2.Margin = new System.Windows.Forms.Padding(4);
            this.txtLanDns2.Name = "txtLanDns2";
            this.txtLanDns2.Size = new System.Drawing.Size(265, 26);
            this.txtLanDns2.TabIndex = 11;
            // 
            // btnGetLan
            // 
            this.btnGetLan.Location = new System.Drawing.Point(78, 229);
            this.btnGetLan.Margin = new System.Windows.Forms.Padding(4);
            this.btnGetLan.Name = "btnGetLan";
            this.btnGetLan.Size = new System.Drawing.Size(160, 35);
            this.btnGetLan.TabIndex = 12;
            this.btnGetLan.Text = "获取IP信息";
            this.btnGetLan.Click += new System.EventHandler(this.btnGetLan_Click);
            // 
            // btnSetLan
            // 
            this.btnSetLan.Location = new System.Drawing.Point(258, 229);
            this.btnSetLan.Margin = new System.Windows.Forms.Padding(4);
            this.btnSetLan.Name = "btnSetLan";
            this.btnSetLan.Size = new System.Drawing.Size(160, 35);
            this.btnSetLan.TabIndex = 13;
            this.btnSetLan.Text = "设置IP信息";
            this.btnSetLan.Click += new System.EventHandler(this.btnSetLan_Click);
            // 
            // labelLanTip
            // 
            this.labelLanTip.AutoSize = true;
            this.labelLanTip.ForeColor = System.Drawing.Color.Gray;
            this.labelLanTip.Location = new System.Drawing.Point(20, 279);
            this.labelLanTip.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelLanTip.Name = "labelLanTip";
            this.labelLanTip.Size = new System.Drawing.Size(328, 16);
            this.labelLanTip.TabIndex = 14;
            this.labelLanTip.Text = "静态IP为手动配置；选择动态IP(DHCP)后由上级网络自动分配地址";
            // 
            // pageWan
            // 
            this.pageWan.Controls.Add(this.groupWan);
            this.pageWan.Location = new System.Drawing.Point(4, 26);
            this.pageWan.Margin = new System.Windows.Forms.Padding(4);
            this.pageWan.Name = "pageWan";
            this.pageWan.Size = new System.Drawing.Size(674, 503);
            this.pageWan.TabIndex = 1;
            this.pageWan.Text = "WAN";
            this.pageWan.UseVisualStyleBackColor = true;
            // 
            // groupWan
            // 
            this.groupWan.Controls.Add(this.radWanStatic);
            this.groupWan.Controls.Add(this.radWanDhcp);
            this.groupWan.Controls.Add(this.labelWanIp);
            this.groupWan.Controls.Add(this.txtWanIp);
            this.groupWan.Controls.Add(this.labelWanMask);
            this.groupWan.Controls.Add(this.txtWanMask);
            this.groupWan.Controls.Add(this.labelWanGw);
            this.groupWan.Controls.Add(this.txtWanGw);
            this.groupWan.Controls.Add(this.labelWanDns1);
            this.groupWan.Controls.Add(this.txtWanDns1);
            this.groupWan.Controls.Add(this.labelWanDns2);
            this.groupWan.Controls.Add(this.txtWanDns2);
            this.groupWan.Controls.Add(this.btnGetWan);
            this.groupWan.Controls.Add(this.btnSetWan);
            this.groupWan.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupWan.Location = new System.Drawing.Point(0, 0);
            this.groupWan.Margin = new System.Windows.Forms.Padding(4);
            this.groupWan.Name = "groupWan";
            this.groupWan.Padding = new System.Windows.Forms.Padding(13);
            this.groupWan.Size = new System.Drawing.Size(674, 503);
            this.groupWan.TabIndex = 0;
            this.groupWan.TabStop = false;
            this.groupWan.Text = "WAN 网络参数";
            // 
            // radWanStatic
            // 
            this.radWanStatic.AutoSize = true;
            this.radWanStatic.Checked = true;
            this.radWanStatic.Location = new System.Drawing.Point(20, 23);
            this.radWanStatic.Margin = new System.Windows.Forms.Padding(4);
            this.radWanStatic.Name = "radWanStatic";
            this.radWanStatic.Size = new System.Drawing.Size(74, 20);
            this.radWanStatic.TabIndex = 0;
            this.radWanStatic.TabStop = true;
            this.radWanStatic.Text = "静态IP";
            this.radWanStatic.CheckedChanged += new System.EventHandler(this.wanModeChanged);
            // 
            // radWanDhcp
            // 
            this.radWanDhcp.AutoSize = true;
            this.radWanDhcp.Location = new System.Drawing.Point(153, 23);
            this.radWanDhcp.Margin = new System.Windows.Forms.Padding(4);
            this.radWanDhcp.Name = "radWanDhcp";
            this.radWanDhcp.Size = new System.Drawing.Size(122, 20);
            this.radWanDhcp.TabIndex = 1;
            this.radWanDhcp.Text = "动态IP(DHCP)";
            this.radWanDhcp.CheckedChanged += new System.EventHandler(this.wanModeChanged);
            // 
            // labelWanIp
            // 
            this.labelWanIp.Location = new System.Drawing.Point(20, 54);
            this.labelWanIp.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelWanIp.Name = "labelWanIp";
            this.labelWanIp.Size = new System.Drawing.Size(127, 27);
            this.labelWanIp.TabIndex = 2;
            this.labelWanIp.Text = "IP地址:";
            // 
            // txtWanIp
            // 
            this.txtWanIp.Location = new System.Drawing.Point(153, 51);
            this.txtWanIp.Margin = new System.Windows.Forms.Padding(4);
            this.txtWanIp.Name = "txtWanIp";
            this.txtWanIp.Size = new System.Drawing.Size(265, 26);
            this.txtWanIp.TabIndex = 3;
            this.txtWanIp.TextChanged += new System.EventHandler(this.validateIpBox);
            // 
            // labelWanMask
            // 
            this.labelWanMask.Location = new System.Drawing.Point(20, 88);
            this.labelWanMask.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelWanMask.Name = "labelWanMask";
            this.labelWanMask.Size = new System.Drawing.Size(127, 27);
            this.labelWanMask.TabIndex = 4;
            this.labelWanMask.Text = "子网掩码:";
            // 
            // txtWanMask
            // 
            this.txtWanMask.Location = new System.Drawing.Point(153, 85);
            this.txtWanMask.Margin = new System.Windows.Forms.Padding(4);
            this.txtWanMask.Name = "txtWanMask";
            this.txtWanMask.Size = new System.Drawing.Size(265, 26);
            this.txtWanMask.TabIndex = 5;
            this.txtWanMask.TextChanged += new System.EventHandler(this.validateMaskBox);
            // 
            // labelWanGw
            // 
            this.labelWanGw.Location = new System.Drawing.Point(20, 122);
            this.labelWanGw.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelWanGw.Name = "labelWanGw";
            this.labelWanGw.Size = new System.Drawing.Size(127, 27);
            this.labelWanGw.TabIndex = 6;
            this.labelWanGw.Text = "网关:";
            // 
            // txtWanGw
            // 
            this.txtWanGw.Location = new System.Drawing.Point(153, 119);
            this.txtWanGw.Margin = new System.Windows.Forms.Padding(4);
            this.txtWanGw.Name = "txtWanGw";
            this.txtWanGw.Size = new System.Drawing.Size(265, 26);
            this.txtWanGw.TabIndex = 7;
            // 
            // labelWanDns1
            // 
            this.labelWanDns1.Location = new System.Drawing.Point(20, 155);
            this.labelWanDns1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelWanDns1.Name = "labelWanDns1";
            this.labelWanDns1.Size = new System.Drawing.Size(127, 27);
            this.labelWanDns1.TabIndex = 8;
            this.labelWanDns1.Text = "首选DNS:";
            // 
            // txtWanDns1
            // 
            this.txtWanDns1.Location = new System.Drawing.Point(153, 152);
            this.txtWanDns1.Margin = new System.Windows.Forms.Padding(4);
            this.txtWanDns1.Name = "txtWanDns1";
            this.txtWanDns1.Size = new System.Drawing.Size(265, 26);
            this.txtWanDns1.TabIndex = 9;
            // 
            // labelWanDns2
            // 
            this.labelWanDns2.Location = new System.Drawing.Point(20, 189);
            this.labelWanDns2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelWanDns2.Name = "labelWanDns2";
            this.labelWanDns2.Size = new System.Drawing.Size(127, 27);
            this.labelWanDns2.TabIndex = 10;
            this.labelWanDns2.Text = "备用DNS:";
            // 
            // txtWanDns2
            // 
            this.txtWanDns2.Location = new System.Drawing.Point(153, 186);
            this.txtWanDns2.Margin = new System.Windows.Forms.Padding(4);
            this.txtWanDns2.Name = "txtWanDns2";
            this.txtWanDns2.Size = new System.Drawing.Size(265, 26);
            this.txtWanDns2.TabIndex = 11;
            // 
            // btnGetWan
            // 
            this.btnGetWan.Location = new System.Drawing.Point(80, 229);
            this.btnGetWan.Margin = new System.Windows.Forms.Padding(4);
            this.btnGetWan.Name = "btnGetWan";
            this.btnGetWan.Size = new System.Drawing.Size(160, 35);
            this.btnGetWan.TabIndex = 12;
            this.btnGetWan.Text = "获取IP信息";
            this.btnGetWan.Click += new System.EventHandler(this.btnGetWan_Click);
            // 
            // btnSetWan
            // 
            this.btnSetWan.Location = new System.Drawing.Point(258, 229);
            this.btnSetWan.Margin = new System.Windows.Forms.Padding(4);
            this.btnSetWan.Name = "btnSetWan";
            this.btnSetWan.Size = new System.Drawing.Size(160, 35);
            this.btnSetWan.TabIndex = 13;
            this.btnSetWan.Text = "设置IP信息";
            this.btnSetWan.Click += new System.EventHandler(this.btnSetWan_Click);
            // 
            // pageWifi
            // 
            this.pageWifi.Controls.Add(this.groupWifi);
            this.pageWifi.Location = new System.Drawing.Point(4, 26);
            this.pageWifi.Margin = new System.Windows.Forms.Padding(4);
            this.pageWifi.Name = "pageWifi";
            this.pageWifi.Size = new System.Drawing.Size(674, 503);
            this.pageWifi.TabIndex = 2;
            this.pageWifi.Text = "WIFI";
            this.pageWifi.UseVisualStyleBackColor = true;
            // 
            // groupWifi
            // 
            this.groupWifi.Controls.Add(this.radWifiStatic);
            this.groupWifi.Controls.Add(this.radWifiDhcp);
            this.groupWifi.Controls.Add(this.panelWifiSwitch);
            this.groupWifi.Controls.Add(this.labelWifiIp);
            this.groupWifi.Controls.Add(this.txtWifiIp);
            this.groupWifi.Controls.Add(this.labelWifiMask);
            this.groupWifi.Controls.Add(this.txtWifiMask);
            this.groupWifi.Controls.Add(this.labelWifiGw);
            this.groupWifi.Controls.Add(this.txtWifiGw);
            this.groupWifi.Controls.Add(this.labelWifiDns1);
            this.groupWifi.Controls.Add(this.txtWifiDns1);
            this.groupWifi.Controls.Add(this.labelWifiDns2);
            this.groupWifi.Controls.Add(this.txtWifiDns2);
            this.groupWifi.Controls.Add(this.labelSsid);
            this.groupWifi.Controls.Add(this.cmbSsid);
            this.groupWifi.Controls.Add(this.btnWifiScan);
            this.groupWifi.Controls.Add(this.labelPassword);
            this.groupWifi.Controls.Add(this.txtPassword);
            this.groupWifi.Controls.Add(this.btnGetWifi);
            this.groupWifi.Controls.Add(this.btnSetWifi);
            this.groupWifi.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupWifi.Location = new System.Drawing.Point(0, 0);
            this.groupWifi.Margin = new System.Windows.Forms.Padding(4);
            this.groupWifi.Name = "groupWifi";
            this.groupWifi.Padding = new System.Windows.Forms.Padding(13);
            this.groupWifi.Size = new System.Drawing.Size(674, 503);
            this.groupWifi.TabIndex = 0;
            this.groupWifi.TabStop = false;
            this.groupWifi.Text = "WIFI 网络参数";
            // 
            // radWifiStatic
            // 
            this.radWifiStatic.AutoSize = true;
            this.radWifiStatic.Checked = true;
            this.radWifiStatic.Location = new System.Drawing.Point(155, 136);
            this.radWifiStatic.Margin = new System.Windows.Forms.Padding(4);
            this.radWifiStatic.Name = "radWifiStatic";
            this.radWifiStatic.Size = new System.Drawing.Size(74, 20);
            this.radWifiStatic.TabIndex = 0;
            this.radWifiStatic.TabStop = true;
            this.radWifiStatic.Text = "静态IP";
            this.radWifiStatic.CheckedChanged += new System.EventHandler(this.wifiModeChanged);
            // 
            // radWifiDhcp
            // 
            this.radWifiDhcp.AutoSize = true;
            this.radWifiDhcp.Location = new System.Drawing.Point(298, 136);
            this.radWifiDhcp.Margin = new System.Windows.Forms.Padding(4);
            this.radWifiDhcp.Name = "radWifiDhcp";
            this.radWifiDhcp.Size = new System.Drawing.Size(122, 20);
            this.radWifiDhcp.TabIndex = 1;
            this.radWifiDhcp.Text = "动态IP(DHCP)";
            this.radWifiDhcp.CheckedChanged += new System.EventHandler(this.wifiModeChanged);
            // 
            // panelWifiSwitch
            // 
            this.panelWifiSwitch.Controls.Add(this.labelWifiSwitch);
            this.panelWifiSwitch.Controls.Add(this.radWifiOff);
            this.panelWifiSwitch.Controls.Add(this.radWifiOn);
            this.panelWifiSwitch.Location = new System.Drawing.Point(155, 25);
            this.panelWifiSwitch.Margin = new System.Windows.Forms.Padding(4);
            this.panelWifiSwitch.Name = "panelWifiSwitch";
            this.panelWifiSwitch.Size = new System.Drawing.Size(265, 37);
            this.panelWifiSwitch.TabIndex = 2;
            // 
            // labelWifiSwitch
            // 
            this.labelWifiSwitch.Location = new System.Drawing.Point(4, 3);
            this.labelWifiSwitch.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelWifiSwitch.Name = "labelWifiSwitch";
            this.labelWifiSwitch.Size = new System.Drawing.Size(100, 27);
            this.labelWifiSwitch.TabIndex = 0;
            this.labelWifiSwitch.Text = "WIFI开关:";
            // 
            // radWifiOff
            // 
            this.radWifiOff.AutoSize = true;
            this.radWifiOff.Location = new System.Drawing.Point(107, 3);
            this.radWifiOff.Margin = new System.Windows.Forms.Padding(4);
            this.radWifiOff.Name = "radWifiOff";
            this.radWifiOff.Size = new System.Drawing.Size(58, 20);
            this.radWifiOff.TabIndex = 1;
            this.radWifiOff.Text = "关闭";
            // 
            // radWifiOn
            // 
            this.radWifiOn.AutoSize = true;
            this.radWifiOn.Checked = true;
            this.radWifiOn.Location = new System.Drawing.Point(193, 3);
            this.radWifiOn.Margin = new System.Windows.Forms.Padding(4);
            this.radWifiOn.Name = "radWifiOn";
            this.radWifiOn.Size = new System.Drawing.Size(58, 20);
            this.radWifiOn.TabIndex = 2;
            this.radWifiOn.TabStop = true;
            this.radWifiOn.Text = "打开";
            // 
            // labelWifiIp
            // 
            this.labelWifiIp.Location = new System.Drawing.Point(20, 167);
            this.labelWifiIp.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelWifiIp.Name = "labelWifiIp";
            this.labelWifiIp.Size = new System.Drawing.Size(127, 27);
            this.labelWifiIp.TabIndex = 3;
            this.labelWifiIp.Text = "IP地址:";
            // 
            // txtWifiIp
            // 
            this.txtWifiIp.Location = new System.Drawing.Point(155, 164);
            this.txtWifiIp.Margin = new System.Windows.Forms.Padding(4);
            this.txtWifiIp.Name = "txtWifiIp";
            this.txtWifiIp.Size = new System.Drawing.Size(265, 26);
            this.txtWifiIp.TabIndex = 4;
            this.txtWifiIp.TextChanged += new System.EventHandler(this.validateIpBox);
            // 
            // labelWifiMask
            // 
            this.labelWifiMask.Location = new System.Drawing.Point(20, 201);
            this.labelWifiMask.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelWifiMask.Name = "labelWifiMask";
            this.labelWifiMask.Size = new System.Drawing.Size(127, 27);
            this.labelWifiMask.TabIndex = 5;
            this.labelWifiMask.Text = "子网掩码:";
            // 
            // txtWifiMask
            // 
            this.txtWifiMask.Location = new System.Drawing.Point(155, 198);
            this.txtWifiMask.Margin = new System.Windows.Forms.Padding(4);
            this.txtWifiMask.Name = "txtWifiMask";
            this.txtWifiMask.Size = new System.Drawing.Size(265, 26);
            this.txtWifiMask.TabIndex = 6;
            this.txtWifiMask.TextChanged += new System.EventHandler(this.validateMaskBox);
            // 
            // labelWifiGw
            // 
            this.labelWifiGw.Location = new System.Drawing.Point(20, 235);
            this.labelWifiGw.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelWifiGw.Name = "labelWifiGw";
            this.labelWifiGw.Size = new System.Drawing.Size(127, 27);
            this.labelWifiGw.TabIndex = 7;
            this.labelWifiGw.Text = "网关:";
            // 
            // txtWifiGw
            // 
            this.txtWifiGw.Location = new System.Drawing.Point(155, 232);
            this.txtWifiGw.Margin = new System.Windows.Forms.Padding(4);
            this.txtWifiGw.Name = "txtWifiGw";
            this.txtWifiGw.Size = new System.Drawing.Size(265, 26);
            this.txtWifiGw.TabIndex = 8;
            // 
            // labelWifiDns1
            // 
            this.labelWifiDns1.Location = new System.Drawing.Point(20, 269);
            this.labelWifiDns1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelWifiDns1.Name = "labelWifiDns1";
            this.labelWifiDns1.Size = new System.Drawing.Size(127, 27);
            this.labelWifiDns1.TabIndex = 9;
            this.labelWifiDns1.Text = "首选DNS:";
            // 
            // txtWifiDns1
            // 
            this.txtWifiDns1.Location = new System.Drawing.Point(155, 266);
            this.txtWifiDns1.Margin = new System.Windows.Forms.Padding(4);
            this.txtWifiDns1.Name = "txtWifiDns1";
            this.txtWifiDns1.Size = new System.Drawing.Size(265, 26);
            this.txtWifiDns1.TabIndex = 10;
            // 
            // labelWifiDns2
            // 
            this.labelWifiDns2.Location = new System.Drawing.Point(20, 303);
            this.labelWifiDns2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelWifiDns2.Name = "labelWifiDns2";
            this.labelWifiDns2.Size = new System.Drawing.Size(127, 27);
            this.labelWifiDns2.TabIndex = 11;
            this.labelWifiDns2.Text = "备用DNS:";
            // 
            // txtWifiDns2
            // 
            this.txtWifiDns2.Location = new System.Drawing.Point(155, 300);
            this.txtWifiDns2.Margin = new System.Windows.Forms.Padding(4);
            this.txtWifiDns2.Name = "txtWifiDns2";
            this.txtWifiDns2.Size = new System.Drawing.Size(265, 26);
            this.txtWifiDns2.TabIndex = 12;
            // 
            // labelSsid
            // 
            this.labelSsid.Location = new System.Drawing.Point(20, 73);
            this.labelSsid.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelSsid.Name = "labelSsid";
            this.labelSsid.Size = new System.Drawing.Size(127, 27);
            this.labelSsid.TabIndex = 13;
            this.labelSsid.Text = "SSID:";
            // 
            // cmbSsid
            // 
            this.cmbSsid.DropDownWidth = 350;
            this.cmbSsid.FormattingEnabled = true;
            this.cmbSsid.Location = new System.Drawing.Point(155, 70);
            this.cmbSsid.Margin = new System.Windows.Forms.Padding(4);
            this.cmbSsid.Name = "cmbSsid";
            this.cmbSsid.Size = new System.Drawing.Size(265, 24);
            this.cmbSsid.TabIndex = 14;
            // 
            // btnWifiScan
            // 
            this.btnWifiScan.Location = new System.Drawing.Point(428, 66);
            this.btnWifiScan.Margin = new System.Windows.Forms.Padding(4);
            this.btnWifiScan.Name = "btnWifiScan";
            this.btnWifiScan.Size = new System.Drawing.Size(100, 31);
            this.btnWifiScan.TabIndex = 15;
            this.btnWifiScan.Text = "搜索";
            this.btnWifiScan.UseVisualStyleBackColor = true;
            this.btnWifiScan.Click += new System.EventHandler(this.btnWifiScan_Click);
            // 
            // labelPassword
            // 
            this.labelPassword.Location = new System.Drawing.Point(20, 105);
            this.labelPassword.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(127, 27);
            this.labelPassword.TabIndex = 15;
            this.labelPassword.Text = "密码:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(155, 102);
            this.txtPassword.Margin = new System.Windows.Forms.Padding(4);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Size = new System.Drawing.Size(265, 26);
            this.txtPassword.TabIndex = 16;
            // 
            // btnGetWifi
            // 
            this.btnGetWifi.Location = new System.Drawing.Point(78, 343);
            this.btnGetWifi.Margin = new System.Windows.Forms.Padding(4);
            this.btnGetWifi.Name = "btnGetWifi";
            this.btnGetWifi.Size = new System.Drawing.Size(160, 35);
            this.btnGetWifi.TabIndex = 17;
            this.btnGetWifi.Text = "获取IP信息";
            this.btnGetWifi.Click += new System.EventHandler(this.btnGetWifi_Click);
            // 
            // btnSetWifi
            // 
            this.btnSetWifi.Location = new System.Drawing.Point(260, 343);
            this.btnSetWifi.Margin = new System.Windows.Forms.Padding(4);
            this.btnSetWifi.Name = "btnSetWifi";
            this.btnSetWifi.Size = new System.Drawing.Size(160, 35);
            this.btnSetWifi.TabIndex = 18;
            this.btnSetWifi.Text = "设置IP信息";
            this.btnSetWifi.Click += new System.EventHandler(this.btnSetWifi_Click);
            // 
            // UserControlNetConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabNet);
            this.Font = new System.Drawing.Font("宋体", 12F);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UserControlNetConfig";
            this.Size = new System.Drawing.Size(682, 533);
            this.tabNet.ResumeLayout(false);
            this.pageLan.ResumeLayout(false);
            this.groupLan.ResumeLayout(false);
            this.groupLan.PerformLayout();
            this.pageWan.ResumeLayout(false);
            this.groupWan.ResumeLayout(false);
            this.groupWan.PerformLayout();
            this.pageWifi.ResumeLayout(false);
            this.groupWifi.ResumeLayout(false);
            this.groupWifi.PerformLayout();
            this.panelWifiSwitch.ResumeLayout(false);
            this.panelWifiSwitch.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.TabControl tabNet;
        private System.Windows.Forms.TabPage pageLan;
        private System.Windows.Forms.TabPage pageWan;
        private System.Windows.Forms.TabPage pageWifi;
        private System.Windows.Forms.GroupBox groupLan;
        private System.Windows.Forms.Label labelLanIp;
        private System.Windows.Forms.TextBox txtLanIp;
        private System.Windows.Forms.Label labelLanMask;
        private System.Windows.Forms.TextBox txtLanMask;
        private System.Windows.Forms.Label labelLanGw;
        private System.Windows.Forms.TextBox txtLanGw;
        private System.Windows.Forms.Label labelLanDns1;
        private System.Windows.Forms.TextBox txtLanDns1;
        private System.Windows.Forms.Label labelLanDns2;
        private System.Windows.Forms.TextBox txtLanDns2;
        private System.Windows.Forms.Button btnGetLan;
        private System.Windows.Forms.Button btnSetLan;
        private System.Windows.Forms.Label labelLanTip;
        private System.Windows.Forms.RadioButton radLanStatic;
        private System.Windows.Forms.RadioButton radLanDhcp;
        private System.Windows.Forms.GroupBox groupWan;
        private System.Windows.Forms.RadioButton radWanStatic;
        private System.Windows.Forms.RadioButton radWanDhcp;
        private System.Windows.Forms.Label labelWanIp;
        private System.Windows.Forms.TextBox txtWanIp;
        private System.Windows.Forms.Label labelWanMask;
        private System.Windows.Forms.TextBox txtWanMask;
        private System.Windows.Forms.Label labelWanGw;
        private System.Windows.Forms.TextBox txtWanGw;
        private System.Windows.Forms.Label labelWanDns1;
        private System.Windows.Forms.TextBox txtWanDns1;
        private System.Windows.Forms.Label labelWanDns2;
        private System.Windows.Forms.TextBox txtWanDns2;
        private System.Windows.Forms.Button btnGetWan;
        private System.Windows.Forms.Button btnSetWan;
        private System.Windows.Forms.GroupBox groupWifi;
        private System.Windows.Forms.RadioButton radWifiStatic;
        private System.Windows.Forms.RadioButton radWifiDhcp;
        private System.Windows.Forms.Panel panelWifiSwitch;
        private System.Windows.Forms.Label labelWifiSwitch;
        private System.Windows.Forms.RadioButton radWifiOff;
        private System.Windows.Forms.RadioButton radWifiOn;
        private System.Windows.Forms.Label labelWifiIp;
        private System.Windows.Forms.TextBox txtWifiIp;
        private System.Windows.Forms.Label labelWifiMask;
        private System.Windows.Forms.TextBox txtWifiMask;
        private System.Windows.Forms.Label labelWifiGw;
        private System.Windows.Forms.TextBox txtWifiGw;
        private System.Windows.Forms.Label labelWifiDns1;
        private System.Windows.Forms.TextBox txtWifiDns1;
        private System.Windows.Forms.Label labelWifiDns2;
        private System.Windows.Forms.TextBox txtWifiDns2;
        private System.Windows.Forms.Label labelSsid;
        private System.Windows.Forms.ComboBox cmbSsid;
        private System.Windows.Forms.Button btnWifiScan;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Button btnGetWifi;
        private System.Windows.Forms.Button btnSetWifi;
    }
}
