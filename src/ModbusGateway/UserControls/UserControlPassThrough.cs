/*
 * Lets the user choose between one-to-one and multi-port passthrough and, for multi-port, the
 * master/slave direction of the serial ports. LoadConfig sets the radio buttons from
 * PassthroughType and the first serial port's Mode while _loading suppresses their handlers.
 * Afterwards, a type change only swaps the visible panel and raises TypeChanged for the host. A
 * direction change rewrites every serial Mode at once through SaveRoles. Flush runs SaveRoles
 * again so the config matches the radios even if no event fired.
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
    /// 透传模式控件，串口主从下有两种透传，透传类型选择：
    /// 1) 一对一透传：一个串口对应一个 TCP 连接；
    /// 2) 多对一透传：多个串口共享一个 TCP 连接；
    ///    - 主从方向：由《多对一透传》页的 radioMaster/radioSlave 设置，写入各串口的 Mode；
    ///    - 帧格式 Mode、负责从站号 SlaveIds 均分别在左侧 COM1/COM2 标签页中配置。
    /// </summary>
    public class UserControlPassThrough : UserControl, IConfigFlush
    {
        /// <summary>
        /// The configuration being edited; SaveRoles and Flush do nothing while it is null.
        /// </summary>
        private GatewayConfig _config;
        /// <summary>
        /// True only while LoadConfig sets the radios, so the CheckedChanged handlers, Flush and
        /// SaveRoles all skip that window.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// Raised with true when multi-port is chosen and false for one-to-one; never raised by
        /// LoadConfig.
        /// </summary>
        public event Action<bool> TypeChanged;

        public UserControlPassThrough()
        {
            InitializeComponent();
        }

        public void LoadConfig(GatewayConfig config)
        {
            _loading = true;
            _config = config;
            // An empty passthrough section is created so later reads of config.Passthrough are not
            // null.
            if (config.Passthrough == null)
                config.Passthrough = new PassthroughConfig();

            ConfigIO.EnsurePassthroughPorts(config);

            // Any other value, including null, is shown as one-to-one.
            bool isMulti = config.PassthroughType == "multi_port_passthrough";
            radioPair.Checked = !isMulti;
            radioMulti.Checked = isMulti;
            applyVisibility(isMulti);

            // 主从方向由 Serials[0].Mode 决定。
            List<SerialConfig> serials = config.Passthrough.Serials;
            // This is the same rule RefreshRole uses: slave when Serials[0].Mode contains "slave";
            // master when there are no ports or Mode is null.
            bool isSlave = serials != null && serials.Count > 0
                && serials[0].Mode != null && serials[0].Mode.IndexOf("slave") >= 0;
            radioMaster.Checked = !isSlave;
            radioSlave.Checked = isSlave;

            _loading = false;
        }

        public void Flush()
        {
            if (_config == null || _config.Passthrough == null || _loading)
                return;
            SaveRoles();
        }

        private void applyVisibility(bool multi)
        {
            groupBoxPair.Visible = !multi;
            panelMulti.Visible = multi;
        }

        private void SaveRoles()
        {
            if (_config == null || _config.Passthrough == null || _loading)
                return;
            List<SerialConfig> serials = _config.Passthrough.Serials;
            if (serials == null)
                return;
            // Every port receives the same direction suffix, which keeps the directions consistent
            // across ports.
            string modeSuffix = radioSlave.Checked ? "slave" : "master";
            for (int i = 0; i < serials.Count; i++)
            {
                SerialConfig sc = serials[i];
                if (sc == null)
                    continue;
                // Only the frame-format prefix survives: "ascii_master" becomes "ascii_slave" when
                // slave is chosen, while a null or non-ascii Mode becomes "rtu_" plus the
                // direction.
                bool hasAscii = sc.Mode != null && sc.Mode.StartsWith("ascii");
                sc.Mode = (hasAscii ? "ascii_" : "rtu_") + modeSuffix;
            }
        }

        private void radioPassType_CheckedChanged(object sender, EventArgs e)
        {
            if (_loading)
                return;
            RadioButton rb = sender as RadioButton;
            // One switch raises CheckedChanged on both buttons, once unchecking and once checking;
            // reacting only to the checked one runs the body once.
            if (rb == null || !rb.Checked)
                return;
            applyVisibility(radioMulti.Checked);
            // The delegate is copied to a local first so the null check and the call use the same
            // value.
            Action<bool> handler = TypeChanged;
            if (handler != null)
                handler(radioMulti.Checked);
        }

        private void roleRadio_CheckedChanged(object sender, EventArgs e)
        {
            if (_loading)
                return;
            RadioButton rb = sender as RadioButton;
            // As in the type handler, only the newly checked button triggers SaveRoles, so one
            // click rewrites the Modes once.
            if (rb == null || !rb.Checked)
                return;
            SaveRoles();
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
            this.labelTitle = new System.Windows.Forms.Label();
            this.panelType = new System.Windows.Forms.Panel();
            this.labelPassType = new System.Windows.Forms.Label();
            this.radioPair = new System.Windows.Forms.RadioButton();
            this.radioMulti = new System.Windows.Forms.RadioButton();
            this.groupBoxPair = new System.Windows.Forms.GroupBox();
            this.labelPairTip = new System.Windows.Forms.Label();
            this.panelMulti = new System.Windows.Forms.Panel();
            this.groupBoxRole = new System.Windows.Forms.GroupBox();
            this.labelRoleTip = new System.Windows.Forms.Label();
            this.labelRoleMode = new System.Windows.Forms.Label();
            this.radioMaster = new System.Windows.Forms.RadioButton();
            this.radioSlave = new System.Windows.Forms.RadioButton();
            this.panelType.SuspendLayout();
            this.groupBoxPair.SuspendLayout();
            this.panelMulti.SuspendLayout();
            this.groupBoxRole.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTitle.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
            this.labelTitle.Location = new System.Drawing.Point(0, 0);
            this.labelTitle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Padding = new System.Windows.Forms.Padding(7, 0, 0, 0);
            this.labelTitle.Size = new System.Drawing.Size(1063, 23);
            this.labelTitle.TabIndex = 3;
            this.labelTitle.Text = "透传模式";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelType
            // 
            this.panelType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(246)))), ((int)(((byte)(252)))));
            this.panelType.Controls.Add(this.labelPassType);
            this.panelType.Controls.Add(this.radioPair);
            this.panelType.Controls.Add(this.radioMulti);
            this.panelType.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelType.Location = new System.Drawing.Point(0, 23);
            this.panelType.Margin = new System.Windows.Forms.Padding(4);
            this.panelType.Name = "panelType";
            this.panelType.Size = new System.Drawing.Size(1063, 28);
            this.panelType.TabIndex = 2;
            // 
            // labelPassType
            // 
            this.labelPassType.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
            this.labelPassType.Location = new System.Drawing.Point(4, 6);
            this.labelPassType.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelPassType.Name = "labelPassType";
            this.labelPassType.Size = new System.Drawing.Size(100, 21);
            this.labelPassType.TabIndex = 0;
            this.labelPassType.Text = "透传方式:";
            // 
            // radioPair
            // 
            this.radioPair.Location = new System.Drawing.Point(112, 1);
            this.radioPair.Margin = new System.Windows.Forms.Padding(4);
            this.radioPair.Name = "radioPair";
            this.radioPair.Size = new System.Drawing.Size(333, 27);
            this.radioPair.TabIndex = 1;
            this.radioPair.Text = "一对一（一个串口对应一个 TCP 连接）";
            this.radioPair.CheckedChanged += new System.EventHandler(this.radioPassType_CheckedChanged);
            // 
            // radioMulti
            // 
            this.radioMulti.Location = new System.Drawing.Point(453, 0);
            this.radioMulti.Margin = new System.Windows.Forms.Padding(4);
            this.radioMulti.Name = "radioMulti";
            this.radioMulti.Size = new System.Drawing.Size(347, 27);
            this.radioMulti.TabIndex = 2;
            this.radioMulti.Text = "多对一（多个串口共享一个 TCP 连接）";
            this.radioMulti.CheckedChanged += new System.EventHandler(this.radioPassType_CheckedChanged);
            // 
            // groupBoxPair
            // 
            this.groupBoxPair.Controls.Add(this.labelPairTip);
            this.groupBoxPair.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxPair.Location = new System.Drawing.Point(0, 51);
            this.groupBoxPair.Name = "groupBoxPair";
            this.groupBoxPair.Size = new System.Drawing.Size(1063, 67);
            this.groupBoxPair.TabIndex = 1;
            this.groupBoxPair.TabStop = false;
            this.groupBoxPair.Text = "一对一透传";
            // 
            // labelPairTip
            // 
            this.labelPairTip.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelPairTip.ForeColor = System.Drawing.Color.Gray;
            this.labelPairTip.Location = new System.Drawing.Point(3, 22);
            this.labelPairTip.Name = "labelPairTip";
            this.labelPairTip.Padding = new System.Windows.Forms.Padding(11, 0, 0, 0);
            this.labelPairTip.Size = new System.Drawing.Size(1057, 42);
            this.labelPairTip.TabIndex = 0;
            this.labelPairTip.Text = "请在左侧树中点击 COM1 / COM2 节点，在右侧分别配置该串口参数与对应的 TCP 端参数。串口做从站时网关作为 TCP 主站去连外部设备；串口做主站时网关作为 TCP 从站等待外部连接。";
            this.labelPairTip.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelMulti
            // 
            this.panelMulti.AutoScroll = true;
            this.panelMulti.Controls.Add(this.groupBoxRole);
            this.panelMulti.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMulti.Location = new System.Drawing.Point(0, 118);
            this.panelMulti.Margin = new System.Windows.Forms.Padding(4);
            this.panelMulti.Name = "panelMulti";
            this.panelMulti.Size = new System.Drawing.Size(1063, 238);
            this.panelMulti.TabIndex = 0;
            // 
            // groupBoxRole
            // 
            this.groupBoxRole.Controls.Add(this.labelRoleTip);
            this.groupBoxRole.Controls.Add(this.labelRoleMode);
            this.groupBoxRole.Controls.Add(this.radioMaster);
            this.groupBoxRole.Controls.Add(this.radioSlave);
            this.groupBoxRole.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxRole.Location = new System.Drawing.Point(0, 0);
            this.groupBoxRole.Margin = new System.Windows.Forms.Padding(4);
            this.groupBoxRole.Name = "groupBoxRole";
            this.groupBoxRole.Padding = new System.Windows.Forms.Padding(4);
            this.groupBoxRole.Size = new System.Drawing.Size(1063, 108);
            this.groupBoxRole.TabIndex = 0;
            this.groupBoxRole.TabStop = false;
            this.groupBoxRole.Text = "串口主从（多对一透传）";
            // 
            // labelRoleTip
            // 
            this.labelRoleTip.ForeColor = System.Drawing.Color.Gray;
            this.labelRoleTip.Location = new System.Drawing.Point(4, 58);
            this.labelRoleTip.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelRoleTip.Name = "labelRoleTip";
            this.labelRoleTip.Padding = new System.Windows.Forms.Padding(11, 0, 0, 0);
            this.labelRoleTip.Size = new System.Drawing.Size(1013, 42);
            this.labelRoleTip.TabIndex = 0;
            this.labelRoleTip.Text = "两个串口的主从方向必须一致；帧格式（RTU/ASCII）与“负责从站号”请在左侧树 COM1 / COM2 标签页中配置（从站号多个用英文逗号分隔，如 1,2,3，范围 1-247）。";
            this.labelRoleTip.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelRoleMode
            // 
            this.labelRoleMode.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
            this.labelRoleMode.Location = new System.Drawing.Point(4, 32);
            this.labelRoleMode.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.labelRoleMode.Name = "labelRoleMode";
            this.labelRoleMode.Size = new System.Drawing.Size(93, 27);
            this.labelRoleMode.TabIndex = 1;
            this.labelRoleMode.Text = "串口主从:";
            // 
            // radioMaster
            // 
            this.radioMaster.Location = new System.Drawing.Point(105, 27);
            this.radioMaster.Margin = new System.Windows.Forms.Padding(4);
            this.radioMaster.Name = "radioMaster";
            this.radioMaster.Size = new System.Drawing.Size(347, 27);
            this.radioMaster.TabIndex = 2;
            this.radioMaster.Text = "主站（网关作为 TCP 从站，等待外部连接）";
            this.radioMaster.CheckedChanged += new System.EventHandler(this.roleRadio_CheckedChanged);
            // 
            // radioSlave
            // 
            this.radioSlave.Location = new System.Drawing.Point(453, 27);
            this.radioSlave.Margin = new System.Windows.Forms.Padding(4);
            this.radioSlave.Name = "radioSlave";
            this.radioSlave.Size = new System.Drawing.Size(360, 27);
            this.radioSlave.TabIndex = 3;
            this.radioSlave.Text = "从站（网关作为 TCP 主站，连接外部设备）";
            this.radioSlave.CheckedChanged += new System.EventHandler(this.roleRadio_CheckedChanged);
            // 
            // UserControlPassThrough
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.panelMulti);
            this.Controls.Add(this.groupBoxPair);
            this.Controls.Add(this.panelType);
            this.Controls.Add(this.labelTitle);
            this.Font = new System.Drawing.Font("宋体", 12F);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "UserControlPassThrough";
            this.Size = new System.Drawing.Size(1063, 356);
            this.panelType.ResumeLayout(false);
            this.groupBoxPair.ResumeLayout(false);
            this.panelMulti.ResumeLayout(false);
            this.groupBoxRole.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Panel panelType;
        private System.Windows.Forms.Label labelPassType;
        private System.Windows.Forms.RadioButton radioPair;
        private System.Windows.Forms.RadioButton radioMulti;
        private System.Windows.Forms.GroupBox groupBoxPair;
        private System.Windows.Forms.Label labelPairTip;
        private System.Windows.Forms.Panel panelMulti;
        private System.Windows.Forms.GroupBox groupBoxRole;
        private System.Windows.Forms.Label labelRoleTip;
        private System.Windows.Forms.Label labelRoleMode;
        private System.Windows.Forms.RadioButton radioMaster;
        private System.Windows.Forms.RadioButton radioSlave;
        #endregion
    }
}
