/*
 * Edits the multi-port TCP section of a passthrough configuration. LoadConfig copies MultiPort's
 * listen port, connection limit and external slave list into the text boxes and grid. SaveConfig
 * parses them back into that same MultiPortConfig object, either through Flush or whenever one of
 * the text boxes loses focus. RefreshRole reads the direction from the first serial port's Mode
 * and enables either the listen group or the slave table, so it must be called again after that
 * Mode changes. Until LoadConfig has stored a non-null MultiPort, saving does nothing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxsaNor.ModbusGateway.Config;
using IxsaNor.ModbusGateway.Model;

namespace IxsaNor.ModbusGateway.UserControls
{
    /// <summary>
    /// 串口多从（多对一）透传 —— TCP 侧配置面板。
    /// 方向：
    ///   Slave 串口 → TCP：网关作为 TCP 主站连接外部，需填「外部从站表」（IP+端口+从站号）。
    ///   Master 串口 ← TCP：网关作为 TCP 从站等待，需填「监听端口 + 最大连接数」。
    /// 帧格式（RTU/ASCII）与负责的从站号在左侧 COM1/COM2 节点配置，本控件不涉及。
    /// </summary>
    [DesignerCategory("Code")]
    public class UserControlMultiTcp : UserControl, IConfigFlush
    {
        /// <summary>
        /// Kept so RefreshRole can read Serials[0].Mode later.
        /// </summary>
        private PassthroughConfig _pt;
        /// <summary>
        /// Target of every save; null means nothing loaded, and saves return early.
        /// </summary>
        private MultiPortConfig _tcp;

        public UserControlMultiTcp()
        {
            InitializeComponent();
        }

        public void LoadConfig(PassthroughConfig pt)
        {
            _pt = pt;
            _tcp = pt == null ? null : pt.MultiPort;
            // Without a MultiPort section the controls keep their designer defaults (502 and 32),
            // and RefreshRole is not run.
            if (_tcp == null) return;

            textBoxListenPort.Text = _tcp.ListenPort.ToString();
            textBoxMaxConn.Text = _tcp.MaxConnections.ToString();

            // Cleared before refilling so that reloading does not duplicate rows.
            dataGridViewSlaves.Rows.Clear();
            if (_tcp.ExternalSlaves != null)
            {
                foreach (ExternalSlaveConfig es in _tcp.ExternalSlaves)
                {
                    if (es == null) continue;
                    // The ids become one comma-joined cell, e.g. [1,2,3] shows as "1,2,3", the
                    // same form SaveConfig splits again.
                    string ids = es.SlaveIds == null
                        ? ""
                        : string.Join(",", SlaveIdsToArray(es.SlaveIds));
                    dataGridViewSlaves.Rows.Add(es.Ip, es.Port.ToString(), ids);
                }
            }

            RefreshRole();
        }

        /// <summary>按 Serials[0].Mode 的主从方向，切换监听/外部从站两组控件的启用状态与方向提示文字。</summary>
        public void RefreshRole()
        {
            if (_pt == null)
                return;

            bool isSlaveSerialMode = false;
            if (_pt.Serials != null && _pt.Serials.Count > 0
                && !string.IsNullOrEmpty(_pt.Serials[0].Mode))
            {
                // Any Mode containing lowercase "slave", such as "rtu_slave", counts as slave
                // direction, where the gateway dials out as TCP master.
                isSlaveSerialMode = _pt.Serials[0].Mode.IndexOf("slave") >= 0;
            }

            // The listen group and the slave-table controls are always enabled oppositely, so only
            // the set used by the current direction is editable.
            groupBoxListen.Enabled = !isSlaveSerialMode;
            dataGridViewSlaves.Enabled = isSlaveSerialMode;
            btnAddSlave.Enabled = isSlaveSerialMode;
            btnDeleteSlave.Enabled = isSlaveSerialMode;

            labelDirTip.Text = isSlaveSerialMode
                ? "当前：网关作为 TCP 主站（连接方向）——配置外部从站 IP、端口与从站号；监听参数在本方向不使用。"
                : "当前：网关作为 TCP 从站（监听方向）——配置监听端口与最大连接数；外部从站表在本方向不使用。";
        }
        public void Flush()
        {
            SaveConfig(_tcp);
        }
        private void SaveConfig(MultiPortConfig tcp)
        {
            if (tcp == null) return;

            int n;
            // A box that fails to parse, e.g. left empty, keeps the previous value instead of
            // writing zero.
            if (int.TryParse(textBoxListenPort.Text, out n)) tcp.ListenPort = n;
            if (int.TryParse(textBoxMaxConn.Text, out n)) tcp.MaxConnections = n;

            // The list is rebuilt from the grid on each save, so rows deleted in the grid also
            // vanish from the config.
            tcp.ExternalSlaves = new List<ExternalSlaveConfig>();
            foreach (DataGridViewRow row in dataGridViewSlaves.Rows)
            {
                if (row.IsNewRow) continue;
                string ip = row.Cells[0].Value == null ? "" : row.Cells[0].Value.ToString().Trim();
                // Rows without an IP are dropped together with their port and ids.
                if (ip.Length == 0) continue;

                ExternalSlaveConfig es = new ExternalSlaveConfig();
                es.Ip = ip;
                // An unparseable port leaves es.Port at the value a new ExternalSlaveConfig starts
                // with.
                if (row.Cells[1].Value != null && int.TryParse(row.Cells[1].Value.ToString(), out n))
                    es.Port = n;

                string ids = row.Cells[2].Value == null ? "" : row.Cells[2].Value.ToString();
                foreach (string token in ids.Split(','))
                {
                    int id;
                    // Non-numeric, out-of-range (outside 0–247) or repeated tokens are silently
                    // dropped: "1, 2,x,2,300" yields [1,2].
                    if (int.TryParse(token.Trim(), out id) && id >= 0 && id <= 247 && !es.SlaveIds.Contains(id))
                        es.SlaveIds.Add(id);
                }

                tcp.ExternalSlaves.Add(es);
            }
        }
        /// <summary>
        /// Produces the string array that string.Join needs in LoadConfig.
        /// </summary>
        private static string[] SlaveIdsToArray(List<int> ids)
        {
            string[] a = new string[ids.Count];
            for (int i = 0; i < ids.Count; i++) a[i] = ids[i].ToString();
            return a;
        }

        /// <summary>
        /// Wired to both text boxes' Leave events, so edits reach _tcp even before Flush is called.
        /// </summary>
        private void onLeave(object sender, EventArgs e)
        {
            if (_tcp != null)
                SaveConfig(_tcp);
        }

        private void digitOnly(object sender, KeyPressEventArgs e)
        {
            // Lets only digits and backspace (char 8) through; pasted text is not filtered here,
            // so SaveConfig's TryParse is what rejects non-numeric input.
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != (char)8)
                e.Handled = true;
        }

        private void btnAddSlave_Click(object sender, EventArgs e)
        {
            // New rows start with an empty IP and port 502; SaveConfig skips them until an IP is
            // typed.
            dataGridViewSlaves.Rows.Add("", "502", "");
        }

        private void btnDeleteSlave_Click(object sender, EventArgs e)
        {
            DataGridViewRow row = dataGridViewSlaves.CurrentRow;
            // Removes a row only when one is both current and selected; with FullRowSelect, a row
            // click normally makes both true.
            if (row == null || dataGridViewSlaves.SelectedRows.Count == 0)
                return;
            dataGridViewSlaves.Rows.Remove(row);
        }

        private void dataGridViewSlaves_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on headers arrive with index -1 and are ignored.
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
                return;
            if (dataGridViewSlaves.IsCurrentCellInEditMode)
                return;
            // Enters edit mode on the first click with the cell text selected, instead of needing
            // a second click.
            dataGridViewSlaves.BeginEdit(true);
        }
        #region 设计器生成代码

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
        this.groupBoxListen = new System.Windows.Forms.GroupBox();
        this.labelListenPort = new System.Windows.Forms.Label();
        this.textBoxListenPort = new System.Windows.Forms.TextBox();
        this.labelMaxConn = new System.Windows.Forms.Label();
        this.textBoxMaxConn = new System.Windows.Forms.TextBox();
        this.labelDirTip = new System.Windows.Forms.Label();
        this.dataGridViewSlaves = new System.Windows.Forms.DataGridView();
        this.colIp = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colPort = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.colSlaveIds = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.btnAddSlave = new System.Windows.Forms.Button();
        this.btnDeleteSlave = new System.Windows.Forms.Button();
        this.labelRouteHint = new System.Windows.Forms.Label();
        this.groupBoxListen.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSlaves)).BeginInit();
        this.SuspendLayout();
        // 
        // groupBoxListen
        // 
        this.groupBoxListen.Controls.Add(this.labelListenPort);
        this.groupBoxListen.Controls.Add(this.textBoxListenPort);
        this.groupBoxListen.Controls.Add(this.labelMaxConn);
        this.groupBoxListen.Controls.Add(this.textBoxMaxConn);
        this.groupBoxListen.Dock = System.Windows.Forms.DockStyle.Top;
        this.groupBoxListen.Location = new System.Drawing.Point(0, 0);
        this.groupBoxListen.Margin = new System.Windows.Forms.Padding(4);
        this.groupBoxListen.Name = "groupBoxListen";
        this.groupBoxListen.Padding = new System.Windows.Forms.Padding(4);
        this.groupBoxListen.Size = new System.Drawing.Size(800, 60);
        this.groupBoxListen.TabIndex = 9;
        this.groupBoxListen.TabStop = false;
        this.groupBoxListen.Text = "TCP 监听参数（网关作为 TCP 从站方向）";
        // 
        // labelListenPort
        // 
        this.labelListenPort.AutoSize = true;
        this.labelListenPort.Location = new System.Drawing.Point(4, 29);
        this.labelListenPort.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.labelListenPort.Name = "labelListenPort";
        this.labelListenPort.Size = new System.Drawing.Size(80, 16);
        this.labelListenPort.TabIndex = 0;
        this.labelListenPort.Text = "监听端口:";
        // 
        // textBoxListenPort
        // 
        this.textBoxListenPort.Location = new System.Drawing.Point(92, 26);
        this.textBoxListenPort.Margin = new System.Windows.Forms.Padding(4);
        this.textBoxListenPort.Name = "textBoxListenPort";
        this.textBoxListenPort.Size = new System.Drawing.Size(132, 26);
        this.textBoxListenPort.TabIndex = 1;
        this.textBoxListenPort.Text = "502";
        this.textBoxListenPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.digitOnly);
        this.textBoxListenPort.Leave += new System.EventHandler(this.onLeave);
        // 
        // labelMaxConn
        // 
        this.labelMaxConn.AutoSize = true;
        this.labelMaxConn.Location = new System.Drawing.Point(232, 29);
        this.labelMaxConn.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.labelMaxConn.Name = "labelMaxConn";
        this.labelMaxConn.Size = new System.Drawing.Size(96, 16);
        this.labelMaxConn.TabIndex = 2;
        this.labelMaxConn.Text = "最大连接数:";
        // 
        // textBoxMaxConn
        // 
        this.textBoxMaxConn.Location = new System.Drawing.Point(336, 26);
        this.textBoxMaxConn.Margin = new System.Windows.Forms.Padding(4);
        this.textBoxMaxConn.Name = "textBoxMaxConn";
        this.textBoxMaxConn.Size = new System.Drawing.Size(132, 26);
        this.textBoxMaxConn.TabIndex = 3;
        this.textBoxMaxConn.Text = "32";
        this.textBoxMaxConn.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.digitOnly);
        this.textBoxMaxConn.Leave += new System.EventHandler(this.onLeave);
        // 
        // labelDirTip
        // 
        this.labelDirTip.Dock = System.Windows.Forms.DockStyle.Top;
        this.labelDirTip.ForeColor = System.Drawing.Color.Gray;
        this.labelDirTip.Location = new System.Drawing.Point(0, 60);
        this.labelDirTip.Name = "labelDirTip";
        this.labelDirTip.Size = new System.Drawing.Size(800, 40);
        this.labelDirTip.TabIndex = 8;
        this.labelDirTip.Text = "监听端口用于“主站串口”方向（网关作为 TCP 从站等待外部连接）；外部从站表用于“从站串口”方向（网关作为 TCP 主站连接外部设备），两者可同时启用。";
        this.labelDirTip.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // dataGridViewSlaves
        // 
        this.dataGridViewSlaves.AllowUserToAddRows = false;
        this.dataGridViewSlaves.AllowUserToDeleteRows = false;
        this.dataGridViewSlaves.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right));
        this.dataGridViewSlaves.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.dataGridViewSlaves.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIp,
            this.colPort,
            this.colSlaveIds});
        this.dataGridViewSlaves.Location = new System.Drawing.Point(4, 104);
        this.dataGridViewSlaves.Margin = new System.Windows.Forms.Padding(4);
        this.dataGridViewSlaves.Name = "dataGridViewSlaves";
        this.dataGridViewSlaves.RowHeadersWidth = 30;
        this.dataGridViewSlaves.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this.dataGridViewSlaves.Size = new System.Drawing.Size(792, 354);
        this.dataGridViewSlaves.TabIndex = 4;
        this.dataGridViewSlaves.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewSlaves_CellClick);
        // 
        // colIp
        // 
        this.colIp.HeaderText = "IP";
        this.colIp.Name = "colIp";
        this.colIp.Width = 170;
        // 
        // colPort
        // 
        this.colPort.HeaderText = "端口";
        this.colPort.Name = "colPort";
        this.colPort.Width = 90;
        // 
        // colSlaveIds
        // 
        this.colSlaveIds.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        this.colSlaveIds.HeaderText = "从站号（多个用英文逗号分隔，0=所有从站）";
        this.colSlaveIds.Name = "colSlaveIds";
        // 
        // btnAddSlave
        // 
        this.btnAddSlave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.btnAddSlave.Location = new System.Drawing.Point(4, 466);
        this.btnAddSlave.Margin = new System.Windows.Forms.Padding(4);
        this.btnAddSlave.Name = "btnAddSlave";
        this.btnAddSlave.Size = new System.Drawing.Size(100, 33);
        this.btnAddSlave.TabIndex = 5;
        this.btnAddSlave.Text = "添加";
        this.btnAddSlave.UseVisualStyleBackColor = true;
        this.btnAddSlave.Click += new System.EventHandler(this.btnAddSlave_Click);
        // 
        // btnDeleteSlave
        // 
        this.btnDeleteSlave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.btnDeleteSlave.Location = new System.Drawing.Point(124, 466);
        this.btnDeleteSlave.Margin = new System.Windows.Forms.Padding(4);
        this.btnDeleteSlave.Name = "btnDeleteSlave";
        this.btnDeleteSlave.Size = new System.Drawing.Size(100, 33);
        this.btnDeleteSlave.TabIndex = 6;
        this.btnDeleteSlave.Text = "删除";
        this.btnDeleteSlave.UseVisualStyleBackColor = true;
        this.btnDeleteSlave.Click += new System.EventHandler(this.btnDeleteSlave_Click);
        // 
        // labelRouteHint
        // 
        this.labelRouteHint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.labelRouteHint.AutoEllipsis = true;
        this.labelRouteHint.ForeColor = System.Drawing.Color.DimGray;
        this.labelRouteHint.Location = new System.Drawing.Point(4, 503);
        this.labelRouteHint.Name = "labelRouteHint";
        this.labelRouteHint.Size = new System.Drawing.Size(773, 38);
        this.labelRouteHint.TabIndex = 7;
        this.labelRouteHint.Text = "转发规则：按从站号把数据转发到对应 IP:端口；从站号多个用英文逗号分隔（如 1,2,3），范围 1-247；从站号为 0 时所有从站都转发到这个地址端口。从站号为0是不能再配置其它站号。";
        // 
        // UserControlMultiTcp
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.dataGridViewSlaves);
        this.Controls.Add(this.labelRouteHint);
        this.Controls.Add(this.btnDeleteSlave);
        this.Controls.Add(this.btnAddSlave);
        this.Controls.Add(this.labelDirTip);
        this.Controls.Add(this.groupBoxListen);
        this.Font = new System.Drawing.Font("宋体", 12F);
        this.Margin = new System.Windows.Forms.Padding(4);
        this.Name = "UserControlMultiTcp";
        this.Size = new System.Drawing.Size(800, 547);
        this.groupBoxListen.ResumeLayout(false);
        this.groupBoxListen.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSlaves)).EndInit();
        this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.GroupBox groupBoxListen;
        private System.Windows.Forms.Label labelListenPort;
        private System.Windows.Forms.TextBox textBoxListenPort;
        private System.Windows.Forms.Label labelMaxConn;
        private System.Windows.Forms.TextBox textBoxMaxConn;
        private System.Windows.Forms.Label labelDirTip;
        private System.Windows.Forms.DataGridView dataGridViewSlaves;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIp;
        private System.Windows.Forms.DataGridViewTextBoxColumn colPort;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSlaveIds;
        private System.Windows.Forms.Button btnAddSlave;
        private System.Windows.Forms.Button btnDeleteSlave;
        private System.Windows.Forms.Label labelRouteHint;
        #endregion
    }
}
