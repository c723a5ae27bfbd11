namespace IxsaNor.BACnetMqttGateway
{
    partial class MainForm
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.btnNew = new System.Windows.Forms.ToolStripButton();
            this.btnSave = new System.Windows.Forms.ToolStripButton();
            this.btnOpen = new System.Windows.Forms.ToolStripButton();
            this.tsSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.labelNetCard = new System.Windows.Forms.ToolStripLabel();
            this.comboBox_NetCard = new System.Windows.Forms.ToolStripComboBox();
            this.btnRefreshNet = new System.Windows.Forms.ToolStripButton();
            this.tsSep2 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSearch = new System.Windows.Forms.ToolStripButton();
            this.btnReadConfig = new System.Windows.Forms.ToolStripButton();
            this.btnWriteConfig = new System.Windows.Forms.ToolStripButton();
            this.tsSep3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnReboot = new System.Windows.Forms.ToolStripButton();
            this.btnRestore = new System.Windows.Forms.ToolStripButton();
            this.btnFwUpdate = new System.Windows.Forms.ToolStripButton();
            this.progressFw = new System.Windows.Forms.ToolStripProgressBar();
            this.tsSep4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnModel = new System.Windows.Forms.ToolStripButton();
            this.panelTop = new System.Windows.Forms.Panel();
            this.labelModel = new System.Windows.Forms.Label();
            this.labelModelTip = new System.Windows.Forms.Label();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.panelLeft = new System.Windows.Forms.Panel();
            this.treeView = new System.Windows.Forms.TreeView();
            this.labelProtocol = new System.Windows.Forms.Label();
            this.tabControl = new IxsaNor.CustomView.CloseableTabControl();
            this.tabPageDevices = new System.Windows.Forms.TabPage();
            this.listViewDevice = new System.Windows.Forms.ListView();
            this.columnHeaderIp = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderMac = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderModel = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderVersion = new System.Windows.Forms.ColumnHeader();
            this.tabPageNet = new System.Windows.Forms.TabPage();
            this.textBoxConsole = new System.Windows.Forms.TextBox();
            this.contextMenuStripTab = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.closeCurrentMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeOtherMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip.SuspendLayout();
            this.panelTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.panelLeft.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageDevices.SuspendLayout();
            this.contextMenuStripTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip
            // 
            this.toolStrip.Font = new System.Drawing.Font("宋体", 12F);
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnNew,
            this.btnSave,
            this.btnOpen,
            this.tsSep1,
            this.labelNetCard,
            this.comboBox_NetCard,
            this.btnRefreshNet,
            this.tsSep2,
            this.btnSearch,
            this.btnReadConfig,
            this.btnWriteConfig,
            this.tsSep3,
            this.btnReboot,
            this.btnRestore,
            this.btnFwUpdate,
            this.progressFw,
            this.tsSep4,
            this.btnModel});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(1184, 25);
            this.toolStrip.TabIndex = 4;
            // 
            // btnNew
            // 
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(44, 22);
            this.btnNew.Text = "新建";
            this.btnNew.ToolTipText = "新建配置 (Ctrl+N)";
            this.btnNew.Click += new System.EventHandler(this.newConfigToolStripMenuItem_Click);
            // 
            // btnSave
            // 
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(44, 22);
            this.btnSave.Text = "保存";
            this.btnSave.ToolTipText = "保存配置 (Ctrl+S)";
            this.btnSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(44, 22);
            this.btnOpen.Text = "打开";
            this.btnOpen.ToolTipText = "打开配置 (Ctrl+O)";
            this.btnOpen.Click += new System.EventHandler(this.buttonLoad_Click);
            // 
            // tsSep1
            // 
            this.tsSep1.Name = "tsSep1";
            this.tsSep1.Size = new System.Drawing.Size(6, 25);
            // 
            // labelNetCard
            // 
            this.labelNetCard.Name = "labelNetCard";
            this.labelNetCard.Size = new System.Drawing.Size(48, 22);
            this.labelNetCard.Text = "网卡:";
            // 
            // comboBox_NetCard
            // 
            this.comboBox_NetCard.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
            this.comboBox_NetCard.Name = "comboBox_NetCard";
            this.comboBox_NetCard.Size = new System.Drawing.Size(212, 25);
            this.comboBox_NetCard.ToolTipText = "本机网卡 IP（UDP 通信本地地址）";
            // 
            // btnRefreshNet
            // 
            this.btnRefreshNet.Name = "btnRefreshNet";
            this.btnRefreshNet.Size = new System.Drawing.Size(44, 22);
            this.btnRefreshNet.Text = "刷新";
            this.btnRefreshNet.ToolTipText = "刷新本机网卡列表";
            this.btnRefreshNet.Click += new System.EventHandler(this.btnRefreshNet_Click);
            // 
            // tsSep2
            // 
            this.tsSep2.Name = "tsSep2";
            this.tsSep2.Size = new System.Drawing.Size(6, 25);
            // 
            // btnSearch
            // 
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(76, 22);
            this.btnSearch.Text = "搜索设备";
            this.btnSearch.ToolTipText = "搜索局域网内的网关设备";
            this.btnSearch.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // btnReadConfig
            // 
            this.btnReadConfig.Name = "btnReadConfig";
            this.btnReadConfig.Size = new System.Drawing.Size(76, 22);
            this.btnReadConfig.Text = "读取配置";
            this.btnReadConfig.ToolTipText = "从选中设备读取 gateway.json";
            this.btnReadConfig.Click += new System.EventHandler(this.buttonReadConfig_Click);
            // 
            // btnWriteConfig
            // 
            this.btnWriteConfig.Name = "btnWriteConfig";
            this.btnWriteConfig.Size = new System.Drawing.Size(76, 22);
            this.btnWriteConfig.Text = "配置设备";
            this.btnWriteConfig.ToolTipText = "把当前配置写入选中设备";
            this.btnWriteConfig.Click += new System.EventHandler(this.buttonWriteConfig_Click);
            // 
            // tsSep3
            // 
            this.tsSep3.Name = "tsSep3";
            this.tsSep3.Size = new System.Drawing.Size(6, 25);
            // 
            // btnReboot
            // 
            this.btnReboot.Name = "btnReboot";
            this.btnReboot.Size = new System.Drawing.Size(76, 22);
            this.btnReboot.Text = "重启设备";
            this.btnReboot.ToolTipText = "重启选中设备";
            this.btnReboot.Click += new System.EventHandler(this.buttonReboot_Click);
            // 
            // btnRestore
            // 
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(108, 22);
            this.btnRestore.Text = "恢复出厂设置";
            this.btnRestore.ToolTipText = "恢复选中设备出厂设置";
            this.btnRestore.Click += new System.EventHandler(this.buttonRestore_Click);
            // 
            // btnFwUpdate
            // 
            this.btnFwUpdate.Name = "btnFwUpdate";
            this.btnFwUpdate.Size = new System.Drawing.Size(76, 22);
            this.btnFwUpdate.Text = "更新固件";
            this.btnFwUpdate.ToolTipText = "更新选中设备固件 (*.BelvaDex)";
            this.btnFwUpdate.Click += new System.EventHandler(this.btnFwUpdate_Click);
            // 
            // progressFw
            // 
            this.progressFw.Name = "progressFw";
            this.progressFw.Size = new System.Drawing.Size(133, 29);
            this.progressFw.Visible = false;
            // 
            // tsSep4
            // 
            this.tsSep4.Name = "tsSep4";
            this.tsSep4.Size = new System.Drawing.Size(6, 25);
            // 
            // btnModel
            // 
            this.btnModel.Name = "btnModel";
            this.btnModel.Size = new System.Drawing.Size(76, 22);
            this.btnModel.Text = "切换型号";
            this.btnModel.ToolTipText = "切换产品型号（功能节按型号取舍）";
            this.btnModel.Click += new System.EventHandler(this.btnModel_Click);
            // 
            // panelTop
            // 
            this.panelTop.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(245)))), ((int)(((byte)(248)))), ((int)(((byte)(252)))));
            this.panelTop.Controls.Add(this.labelModel);
            this.panelTop.Controls.Add(this.labelModelTip);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 25);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(1184, 30);
            this.panelTop.TabIndex = 3;
            // 
            // labelModel
            // 
            this.labelModel.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
            this.labelModel.Location = new System.Drawing.Point(12, 5);
            this.labelModel.Name = "labelModel";
            this.labelModel.Size = new System.Drawing.Size(330, 21);
            this.labelModel.TabIndex = 0;
            this.labelModel.Text = "产品型号:";
            // 
            // labelModelTip
            // 
            this.labelModelTip.Font = new System.Drawing.Font("宋体", 9F);
            this.labelModelTip.ForeColor = System.Drawing.Color.Gray;
            this.labelModelTip.Location = new System.Drawing.Point(350, 8);
            this.labelModelTip.Name = "labelModelTip";
            this.labelModelTip.Size = new System.Drawing.Size(820, 18);
            this.labelModelTip.TabIndex = 1;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(0, 55);
            this.splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.panelLeft);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.tabControl);
            this.splitContainer.Size = new System.Drawing.Size(1184, 570);
            this.splitContainer.SplitterDistance = 233;
            this.splitContainer.SplitterWidth = 5;
            this.splitContainer.TabIndex = 1;
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.treeView);
            this.panelLeft.Controls.Add(this.labelProtocol);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(233, 570);
            this.panelLeft.TabIndex = 1;
            // 
            // treeView
            // 
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.HideSelection = false;
            this.treeView.Location = new System.Drawing.Point(0, 33);
            this.treeView.Name = "treeView";
            this.treeView.ShowNodeToolTips = true;
            this.treeView.Size = new System.Drawing.Size(233, 537);
            this.treeView.TabIndex = 0;
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.treeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
            // 
            // labelProtocol
            // 
            this.labelProtocol.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            this.labelProtocol.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelProtocol.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
            this.labelProtocol.Location = new System.Drawing.Point(0, 0);
            this.labelProtocol.Name = "labelProtocol";
            this.labelProtocol.Padding = new System.Windows.Forms.Padding(7, 0, 0, 0);
            this.labelProtocol.Size = new System.Drawing.Size(233, 33);
            this.labelProtocol.TabIndex = 1;
            this.labelProtocol.Text = "功能列表";
            this.labelProtocol.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabPageDevices);
            this.tabControl.Controls.Add(this.tabPageNet);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.Padding = new System.Drawing.Point(12, 4);
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(946, 570);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            this.tabControl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tabControl_MouseClick);
            // 
            // tabPageDevices
            // 
            this.tabPageDevices.Controls.Add(this.listViewDevice);
            this.tabPageDevices.Location = new System.Drawing.Point(4, 28);
            this.tabPageDevices.Name = "tabPageDevices";
            this.tabPageDevices.Padding = new System.Windows.Forms.Padding(4);
            this.tabPageDevices.Size = new System.Drawing.Size(938, 538);
            this.tabPageDevices.TabIndex = 0;
            this.tabPageDevices.Tag = "devices";
            this.tabPageDevices.Text = "设备列表";
            this.tabPageDevices.UseVisualStyleBackColor = true;
            // 
            // listViewDevice
            // 
            this.listViewDevice.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeaderIp,
            this.columnHeaderMac,
            this.columnHeaderModel,
            this.columnHeaderVersion});
            this.listViewDevice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewDevice.FullRowSelect = true;
            this.listViewDevice.Location = new System.Drawing.Point(4, 4);
            this.listViewDevice.Name = "listViewDevice";
            this.listViewDevice.Size = new System.Drawing.Size(930, 530);
            this.listViewDevice.TabIndex = 0;
            this.listViewDevice.UseCompatibleStateImageBehavior = false;
            this.listViewDevice.View = System.Windows.Forms.View.Details;
            this.listViewDevice.SelectedIndexChanged += new System.EventHandler(this.listViewDevice_SelectedIndexChanged);
            // 
            // columnHeaderIp
            // 
            this.columnHeaderIp.Text = "IP";
            this.columnHeaderIp.Width = 130;
            // 
            // columnHeaderMac
            // 
            this.columnHeaderMac.Text = "MAC";
            this.columnHeaderMac.Width = 180;
            // 
            // columnHeaderModel
            // 
            this.columnHeaderModel.Text = "型号";
            this.columnHeaderModel.Width = 160;
            // 
            // columnHeaderVersion
            // 
            this.columnHeaderVersion.Text = "版本";
            this.columnHeaderVersion.Width = 80;
            // 
            // tabPageNet
            // 
            this.tabPageNet.Location = new System.Drawing.Point(4, 24);
            this.tabPageNet.Name = "tabPageNet";
            this.tabPageNet.Padding = new System.Windows.Forms.Padding(4);
            this.tabPageNet.Size = new System.Drawing.Size(938, 542);
            this.tabPageNet.TabIndex = 1;
            this.tabPageNet.Tag = "netcfg";
            this.tabPageNet.Text = "网络配置";
            this.tabPageNet.UseVisualStyleBackColor = true;
            // 
            // textBoxConsole
            // 
            this.textBoxConsole.BackColor = System.Drawing.Color.White;
            this.textBoxConsole.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.textBoxConsole.Font = new System.Drawing.Font("宋体", 9F);
            this.textBoxConsole.Location = new System.Drawing.Point(0, 625);
            this.textBoxConsole.Multiline = true;
            this.textBoxConsole.Name = "textBoxConsole";
            this.textBoxConsole.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxConsole.Size = new System.Drawing.Size(1184, 119);
            this.textBoxConsole.TabIndex = 2;
            // 
            // contextMenuStripTab
            // 
            this.contextMenuStripTab.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.closeCurrentMenuItem,
            this.closeOtherMenuItem,
            this.closeAllMenuItem});
            this.contextMenuStripTab.Name = "contextMenuStripTab";
            this.contextMenuStripTab.Size = new System.Drawing.Size(161, 70);
            // 
            // closeCurrentMenuItem
            // 
            this.closeCurrentMenuItem.Name = "closeCurrentMenuItem";
            this.closeCurrentMenuItem.Size = new System.Drawing.Size(160, 22);
            this.closeCurrentMenuItem.Text = "关闭当前标签页";
            this.closeCurrentMenuItem.Click += new System.EventHandler(this.closeCurrentTab_Click);
            // 
            // closeOtherMenuItem
            // 
            this.closeOtherMenuItem.Name = "closeOtherMenuItem";
            this.closeOtherMenuItem.Size = new System.Drawing.Size(160, 22);
            this.closeOtherMenuItem.Text = "关闭其他标签页";
            this.closeOtherMenuItem.Click += new System.EventHandler(this.closeOtherTabs_Click);
            // 
            // closeAllMenuItem
            // 
            this.closeAllMenuItem.Name = "closeAllMenuItem";
            this.closeAllMenuItem.Size = new System.Drawing.Size(160, 22);
            this.closeAllMenuItem.Text = "关闭全部标签页";
            this.closeAllMenuItem.Click += new System.EventHandler(this.closeAllTabs_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1184, 744);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.textBoxConsole);
            this.Controls.Add(this.panelTop);
            this.Controls.Add(this.toolStrip);
            this.Font = new System.Drawing.Font("宋体", 12F);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MB 网关配置 V1.0";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.panelTop.ResumeLayout(false);
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.panelLeft.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPageDevices.ResumeLayout(false);
            this.contextMenuStripTab.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton btnNew;
        private System.Windows.Forms.ToolStripButton btnSave;
        private System.Windows.Forms.ToolStripButton btnOpen;
        private System.Windows.Forms.ToolStripSeparator tsSep1;
        private System.Windows.Forms.ToolStripLabel labelNetCard;
        private System.Windows.Forms.ToolStripComboBox comboBox_NetCard;
        private System.Windows.Forms.ToolStripButton btnRefreshNet;
        private System.Windows.Forms.ToolStripSeparator tsSep2;
        private System.Windows.Forms.ToolStripButton btnSearch;
        private System.Windows.Forms.ToolStripButton btnReadConfig;
        private System.Windows.Forms.ToolStripButton btnWriteConfig;
        private System.Windows.Forms.ToolStripSeparator tsSep3;
        private System.Windows.Forms.ToolStripButton btnReboot;
        private System.Windows.Forms.ToolStripButton btnRestore;
        private System.Windows.Forms.ToolStripButton btnFwUpdate;
        private System.Windows.Forms.ToolStripProgressBar progressFw;
        private System.Windows.Forms.ToolStripSeparator tsSep4;
        private System.Windows.Forms.ToolStripButton btnModel;
        private System.Windows.Forms.Panel panelTop;
        private System.Windows.Forms.Label labelModel;
        private System.Windows.Forms.Label labelModelTip;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.Panel panelLeft;
        private System.Windows.Forms.Label labelProtocol;
        private System.Windows.Forms.TreeView treeView;
        private IxsaNor.CustomView.CloseableTabControl tabControl;
        private System.Windows.Forms.TabPage tabPageDevices;
        private System.Windows.Forms.TabPage tabPageNet;
        private System.Windows.Forms.ListView listViewDevice;
        private System.Windows.Forms.ColumnHeader columnHeaderIp;
        private System.Windows.Forms.ColumnHeader columnHeaderMac;
        private System.Windows.Forms.ColumnHeader columnHeaderModel;
        private System.Windows.Forms.ColumnHeader columnHeaderVersion;
        private System.Windows.Forms.TextBox textBoxConsole;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripTab;
        private System.Windows.Forms.ToolStripMenuItem closeCurrentMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeOtherMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeAllMenuItem;
    }
}
