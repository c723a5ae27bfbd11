namespace IxsaNor.ModbusGateway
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
            this.labelMode = new System.Windows.Forms.ToolStripLabel();
            this.comboBoxMode = new System.Windows.Forms.ToolStripComboBox();
            this.tsSep2 = new System.Windows.Forms.ToolStripSeparator();
            this.labelNetCard = new System.Windows.Forms.ToolStripLabel();
            this.comboBox_NetCard = new System.Windows.Forms.ToolStripComboBox();
            this.btnRefreshNet = new System.Windows.Forms.ToolStripButton();
            this.tsSep3 = new System.Windows.Forms.ToolStripSeparator();
            this.btnSearch = new System.Windows.Forms.ToolStripButton();
            this.btnReadConfig = new System.Windows.Forms.ToolStripButton();
            this.btnWriteConfig = new System.Windows.Forms.ToolStripButton();
            this.tsSep4 = new System.Windows.Forms.ToolStripSeparator();
            this.btnReboot = new System.Windows.Forms.ToolStripButton();
            this.btnRestore = new System.Windows.Forms.ToolStripButton();
            this.btnFwUpdate = new System.Windows.Forms.ToolStripButton();
            this.progressFw = new System.Windows.Forms.ToolStripProgressBar();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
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
            this.toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.tabControl.SuspendLayout();
            this.tabPageDevices.SuspendLayout();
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
            this.labelMode,
            this.comboBoxMode,
            this.tsSep2,
            this.labelNetCard,
            this.comboBox_NetCard,
            this.btnRefreshNet,
            this.tsSep3,
            this.btnSearch,
            this.btnReadConfig,
            this.btnWriteConfig,
            this.tsSep4,
            this.btnReboot,
            this.btnRestore,
            this.btnFwUpdate,
            this.progressFw});
            this.toolStrip.Location = new System.Drawing.Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new System.Drawing.Size(1184, 25);
            this.toolStrip.TabIndex = 3;
            // 
            // btnNew
            // 
            this.btnNew.Name = "btnNew";
            this.btnNew.Text = "新建";
            this.btnNew.ToolTipText = "新建配置";
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnSave
            // 
            this.btnSave.Name = "btnSave";
            this.btnSave.Text = "保存";
            this.btnSave.ToolTipText = "保存配置";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Text = "打开";
            this.btnOpen.ToolTipText = "打开配置";
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // tsSep1
            // 
            this.tsSep1.Name = "tsSep1";
            // 
            // labelMode
            // 
            this.labelMode.Name = "labelMode";
            this.labelMode.Text = "工作模式:";
            // 
            // comboBoxMode
            // 
            this.comboBoxMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMode.Items.AddRange(new object[] { "映射模式", "透传模式" });
            this.comboBoxMode.Name = "comboBoxMode";
            this.comboBoxMode.Size = new System.Drawing.Size(100, 25);
            this.comboBoxMode.ToolTipText = "映射模式：串口/TCP 数据映射到内部寄存器；透传模式：串口与 TCP 直接转发";
            this.comboBoxMode.SelectedIndexChanged += new System.EventHandler(this.comboBoxMode_SelectedIndexChanged);
            // 
            // tsSep2
            // 
            this.tsSep2.Name = "tsSep2";
            // 
            // labelNetCard
            // 
            this.labelNetCard.Name = "labelNetCard";
            this.labelNetCard.Text = "网卡:";
            // 
            // comboBox_NetCard
            // 
            this.comboBox_NetCard.Name = "comboBox_NetCard";
            this.comboBox_NetCard.Size = new System.Drawing.Size(212, 25);
            this.comboBox_NetCard.ToolTipText = "本机网卡 IP（UDP 通信本地地址）";
            // 
            // btnRefreshNet
            // 
            this.btnRefreshNet.Name = "btnRefreshNet";
            this.btnRefreshNet.Text = "刷新";
            this.btnRefreshNet.ToolTipText = "刷新本机网卡列表";
            this.btnRefreshNet.Click += new System.EventHandler(this.btnRefreshNet_Click);
            // 
            // tsSep3
            // 
            this.tsSep3.Name = "tsSep3";
            // 
            // btnSearch
            // 
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Text = "搜索设备";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // btnReadConfig
            // 
            this.btnReadConfig.Name = "btnReadConfig";
            this.btnReadConfig.Text = "读取配置";
            this.btnReadConfig.Click += new System.EventHandler(this.btnReadConfig_Click);
            // 
            // btnWriteConfig
            // 
            this.btnWriteConfig.Name = "btnWriteConfig";
            this.btnWriteConfig.Text = "配置设备";
            this.btnWriteConfig.Click += new System.EventHandler(this.btnWriteConfig_Click);
            // 
            // tsSep4
            // 
            this.tsSep4.Name = "tsSep4";
            // 
            // btnReboot
            // 
            this.btnReboot.Name = "btnReboot";
            this.btnReboot.Text = "重启设备";
            this.btnReboot.Click += new System.EventHandler(this.btnReboot_Click);
            // 
            // btnRestore
            // 
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Text = "恢复出厂设置";
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // btnFwUpdate
            // 
            this.btnFwUpdate.Name = "btnFwUpdate";
            this.btnFwUpdate.Text = "更新固件";
            this.btnFwUpdate.Click += new System.EventHandler(this.btnFwUpdate_Click);
            // 
            // progressFw
            // 
            this.progressFw.Name = "progressFw";
            this.progressFw.Size = new System.Drawing.Size(133, 22);
            this.progressFw.Visible = false;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer.Location = new System.Drawing.Point(0, 25);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Panel1.Controls.Add(this.treeView);
            this.splitContainer.Panel1.Controls.Add(this.labelProtocol);
            this.splitContainer.Panel2.Controls.Add(this.tabControl);
            this.splitContainer.Size = new System.Drawing.Size(1184, 600);
            this.splitContainer.SplitterDistance = 233;
            this.splitContainer.SplitterWidth = 5;
            this.splitContainer.TabIndex = 1;
            // 
            // treeView
            // 
            this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView.HideSelection = false;
            this.treeView.Name = "treeView";
            this.treeView.TabIndex = 0;
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            this.treeView.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.treeView_NodeMouseClick);
            // 
            // labelProtocol
            // 
            this.labelProtocol.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(240)))), ((int)(((byte)(255)))));
            this.labelProtocol.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelProtocol.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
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
            this.tabControl.Name = "tabControl";
            this.tabControl.Padding = new System.Drawing.Point(12, 4);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabPageDevices
            // 
            this.tabPageDevices.Controls.Add(this.listViewDevice);
            this.tabPageDevices.Name = "tabPageDevices";
            this.tabPageDevices.Padding = new System.Windows.Forms.Padding(4);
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
            this.listViewDevice.Name = "listViewDevice";
            this.listViewDevice.TabIndex = 0;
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
            this.tabPageNet.Name = "tabPageNet";
            this.tabPageNet.Padding = new System.Windows.Forms.Padding(4);
            this.tabPageNet.Tag = "netcfg";
            this.tabPageNet.Text = "网络配置";
            this.tabPageNet.UseVisualStyleBackColor = true;
            // 
            // textBoxConsole
            // 
            this.textBoxConsole.BackColor = System.Drawing.Color.White;
            this.textBoxConsole.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.textBoxConsole.Font = new System.Drawing.Font("宋体", 9F);
            this.textBoxConsole.Multiline = true;
            this.textBoxConsole.Name = "textBoxConsole";
            this.textBoxConsole.ReadOnly = true;
            this.textBoxConsole.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxConsole.Size = new System.Drawing.Size(1184, 119);
            this.textBoxConsole.TabIndex = 2;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1184, 744);
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.textBoxConsole);
            this.Controls.Add(this.toolStrip);
            this.Font = new System.Drawing.Font("宋体", 12F);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Modbus 网关配置 V1.0";
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            this.tabControl.ResumeLayout(false);
            this.tabPageDevices.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton btnNew;
        private System.Windows.Forms.ToolStripButton btnSave;
        private System.Windows.Forms.ToolStripButton btnOpen;
        private System.Windows.Forms.ToolStripSeparator tsSep1;
        private System.Windows.Forms.ToolStripLabel labelMode;
        private System.Windows.Forms.ToolStripComboBox comboBoxMode;
        private System.Windows.Forms.ToolStripSeparator tsSep2;
        private System.Windows.Forms.ToolStripLabel labelNetCard;
        private System.Windows.Forms.ToolStripComboBox comboBox_NetCard;
        private System.Windows.Forms.ToolStripButton btnRefreshNet;
        private System.Windows.Forms.ToolStripSeparator tsSep3;
        private System.Windows.Forms.ToolStripButton btnSearch;
        private System.Windows.Forms.ToolStripButton btnReadConfig;
        private System.Windows.Forms.ToolStripButton btnWriteConfig;
        private System.Windows.Forms.ToolStripSeparator tsSep4;
        private System.Windows.Forms.ToolStripButton btnReboot;
        private System.Windows.Forms.ToolStripButton btnRestore;
        private System.Windows.Forms.ToolStripButton btnFwUpdate;
        private System.Windows.Forms.ToolStripProgressBar progressFw;
        private System.Windows.Forms.SplitContainer splitContainer;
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
    }
}
