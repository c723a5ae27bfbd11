/*
 * Edits one Modbus slave configuration: the slave address, register byte order, the two
 * function-code swap flags, optional TCP listen settings, and four register tabs, each hosted by a
 * UserControlRegister. LoadConfig copies the model objects into the controls. SaveOnLeave writes
 * the control values back into those same objects whenever a field loses focus or a selection
 * changes. Flush pushes the basic fields and then every register page. The constructor gives the
 * pages empty placeholder configs, so nothing reaches a real model until LoadConfig has been
 * called.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxsaNor.ModbusGateway.Config;
using IxsaNor.ModbusGateway.Model;

namespace IxsaNor.ModbusGateway.UserControls
{
    // ============================================================
    // UserControlSlave —— 从站配置界面
    // 作用：管理Modbus从站的基本参数，及4种寄存器（线圈、离散输入、输入寄存器、保持寄存器）的配置管理。
    // 功能：
    // 1、基本配置：配置从站地址、字节序和功能码互换等功能，提供界面控件以便用户进行相应的配置操作。
    // 2、寄存器配置：提供不同类型寄存器的配置管理功能，通过UserControlRegister子控件实现对每种寄存器的具体配置。
    // 依赖关系：
    // 1、与Modbus从站配置进行数据交互，以加载和保存配置信息。
    // 2、通过引用UserControlRegister子控件，实现对寄存器配置的具体操作。
    // ============================================================
    public class UserControlSlave : UserControl, IConfigFlush
    {
        private SlaveBaseConfig _slave;
        private TcpConfig _tcp;
        /// <summary>
        /// True only while LoadConfig fills the controls. Setting SelectedIndex or Checked there
        /// raises events wired to SaveOnLeave, and this guard stops half-loaded values from being
        /// written back.
        /// </summary>
        private bool _loading;
        private UserControlRegister regCoils;          // 线圈
        private UserControlRegister regDiscrete;      // 离散输入
        private UserControlRegister regInput;           // 输入寄存器（带字节序）
        private UserControlRegister regHolding;        // 保持寄存器（带字节序）

        private IContainer components;
        private Label labelTitle;
        private Panel panelBasic;
        private Label labelSlaveAddress;
        private TextBox textBoxSlaveAddress;
        private Label labelByteOrder;
        private ComboBox comboBoxByteOrder;
        private GroupBox groupBoxFunctionSwap;
        private CheckBox checkBoxFc01Fc02;
        private CheckBox checkBoxFc03Fc04;
        private Label labelSwapTip;
        private TabControl tabControl;
        private TabPage tabPageCoils;
        private TabPage tabPageDiscrete;
        private TabPage tabPageInput;
        private TabPage tabPageHolding;
        private GroupBox groupBoxTcp;
        private Label labelListenPort;
        private TextBox textBoxListenPort;
        private Label labelMaxConn;
        private TextBox textBoxMaxConn;
        private Label label1;

        public UserControlSlave()
        {
            InitializeComponent();
            regCoils = createRegisterPage(tabPageCoils, "线圈配置");
            regDiscrete = createRegisterPage(tabPageDiscrete, "离散输入配置");
            regInput = createRegisterPage(tabPageInput, "输入寄存器配置");
            regHolding = createRegisterPage(tabPageHolding, "保持寄存器配置");
        }

        /// <summary>
        /// Docks a register editor into the tab and loads it with a fresh RegisterConfig, so the
        /// page can be shown before LoadConfig swaps in the real register set.
        /// </summary>
        private UserControlRegister createRegisterPage(TabPage page, string title)
        {
            var ucr = new UserControlRegister { Dock = DockStyle.Fill };
            page.Controls.Add(ucr);
            ucr.LoadConfig(new RegisterConfig(), title, false, false);
            return ucr;
        }

        public void LoadConfig(SlaveBaseConfig slave) { LoadConfig(slave, null); }
        public void LoadConfig(SlaveBaseConfig slave, DataMapConfig dm)
        {
            LoadConfig(slave, dm, null);
        }
        /// <summary>
        /// A null tcp hides the TCP group, and SaveOnLeave then leaves TCP settings alone. A null
        /// dm passes -1 as every register count. Missing Registers or FunctionSwap objects are
        /// created on the caller's slave object itself.
        /// </summary>
        public void LoadConfig(SlaveBaseConfig slave, DataMapConfig dm, TcpConfig tcp)
        {
            _loading = true;
            _slave = slave;
            _tcp = tcp;
            groupBoxTcp.Visible = tcp != null;
            if (tcp != null) { textBoxListenPort.Text = tcp.SlaveListenPort.ToString(); textBoxMaxConn.Text = tcp.MaxConnections.ToString(); }
            if (slave.Registers == null) slave.Registers = new RegisterSetConfig();
            if (slave.FunctionSwap == null) slave.FunctionSwap = new FunctionSwapConfig();
            textBoxSlaveAddress.Text = slave.SlaveAddress.ToString();
            // The index is cleared first so that a stored text matching no list item leaves it at
            // -1. It then falls back to item 0. For example, "CDAB" selects index 4, while an
            // empty or unknown value ends on "None".
            comboBoxByteOrder.SelectedIndex = -1;
            if (!string.IsNullOrEmpty(slave.RegisterByteOrder)) comboBoxByteOrder.Text = slave.RegisterByteOrder;
            if (comboBoxByteOrder.SelectedIndex < 0) comboBoxByteOrder.SelectedIndex = 0;  // "None"
            checkBoxFc01Fc02.Checked = slave.FunctionSwap.Fc01Fc02Swap;
            checkBoxFc03Fc04.Checked = slave.FunctionSwap.Fc03Fc04Swap;
            // With no data map, each register page gets -1 as its count.
            int cCoils = dm == null ? -1 : dm.CoilsCount, cDiscrete = dm == null ? -1 : dm.DiscreteInputsCount, cInput = dm == null ? -1 : dm.InputRegistersCount, cHolding = dm == null ? -1 : dm.HoldingRegistersCount;
            regCoils.LoadConfig(slave.Registers.Coils, "线圈配置", false, false, cCoils);
            regDiscrete.LoadConfig(slave.Registers.DiscreteInputs, "离散输入配置", false, false, cDiscrete);
            regInput.LoadConfig(slave.Registers.InputRegisters, "输入寄存器配置", true, true, cInput);
            regHolding.LoadConfig(slave.Registers.HoldingRegisters, "保持寄存器配置", true, true, cHolding);
            _loading = false;
        }

        /// <summary>
        /// Saves the basic fields explicitly, because a text box that still has focus has not
        /// raised Leave yet. Each register page is then flushed in turn.
        /// </summary>
        public void Flush()
        {
            SaveOnLeave(null, EventArgs.Empty);
            regCoils.Flush();
            regDiscrete.Flush();
            regInput.Flush();
            regHolding.Flush();
        }

        private void SaveOnLeave(object sender, EventArgs e)
        {
            // Does nothing before the first LoadConfig and while one is in progress.
            if (_slave == null || _loading) return;
            int addr;
            // Empty or unparsable text keeps the previous model value.
            if (int.TryParse(textBoxSlaveAddress.Text, out addr)) _slave.SlaveAddress = addr;
            // The list is drop-down only, so Text is empty only when nothing is selected.
            if (!string.IsNullOrEmpty(comboBoxByteOrder.Text)) _slave.RegisterByteOrder = comboBoxByteOrder.Text;
            if (_slave.FunctionSwap == null) _slave.FunctionSwap = new FunctionSwapConfig();
            _slave.FunctionSwap.Fc01Fc02Swap = checkBoxFc01Fc02.Checked;
            _slave.FunctionSwap.Fc03Fc04Swap = checkBoxFc03Fc04.Checked;
            // TCP fields are written only when LoadConfig received a TcpConfig.
            if (_tcp != null)
            {
                int lp, mc;
                if (int.TryParse(textBoxListenPort.Text, out lp)) _tcp.SlaveListenPort = lp;
                if (int.TryParse(textBoxMaxConn.Text, out mc)) _tcp.MaxConnections = mc;
            }
        }

        private void textBoxDigitOnly_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets only digits and backspace (character 8) through.
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != 8) e.Handled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides layout, this wires SaveOnLeave to Leave on the address, port and connection
        /// boxes, to SelectedIndexChanged on the byte-order list, and to CheckedChanged on both
        /// swap boxes.
        /// </summary>
        private void InitializeComponent()
        {
            labelTitle = new Label();
            panelBasic = new Panel();
            labelSlaveAddress = new Label();
            textBoxSlaveAddress = new TextBox();
            labelByteOrder = new Label();
            comboBoxByteOrder = new ComboBox();
            groupBoxFunctionSwap = new GroupBox();
            checkBoxFc01Fc02 = new CheckBox();
            checkBoxFc03Fc04 = new CheckBox();
            labelSwapTip = new Label();
            groupBoxTcp = new GroupBox();
            labelListenPort = new Label();
            textBoxListenPort = new TextBox();
            labelMaxConn = new Label();
            textBoxMaxConn = new TextBox();
            tabControl = new TabControl();
            tabPageCoils = new TabPage();
            tabPageDiscrete = new TabPage();
            tabPageInput = new TabPage();
            tabPageHolding = new TabPage();
            label1 = new Label();
            panelBasic.SuspendLayout();
            groupBoxFunctionSwap.SuspendLayout();
            groupBoxTcp.SuspendLayout();
            tabControl.SuspendLayout();
            SuspendLayout();
            // labelTitle
            labelTitle.Dock = DockStyle.Top;
            labelTitle.Font = new Font("宋体", 12f, FontStyle.Bold);
            labelTitle.Location = new Point(0, 0);
            labelTitle.Margin = new Padding(4, 0, 4, 0);
            labelTitle.Name = "labelTitle";
            labelTitle.Padding = new Padding(7, 0, 0, 0);
            labelTitle.Size = new Size(1008, 24);
            labelTitle.TabIndex = 2;
            labelTitle.Text = "从站参数";
            labelTitle.TextAlign = ContentAlignment.MiddleLeft;
            // panelBasic
            panelBasic.Controls.Add(label1);
            panelBasic.Controls.Add(labelSlaveAddress);
            panelBasic.Controls.Add(textBoxSlaveAddress);
            panelBasic.Controls.Add(labelByteOrder);
            panelBasic.Controls.Add(comboBoxByteOrder);
            panelBasic.Controls.Add(groupBoxFunctionSwap);
            panelBasic.Controls.Add(groupBoxTcp);
            panelBasic.Dock = DockStyle.Top;
            panelBasic.Location = new Point(0, 24);
            panelBasic.Margin = new Padding(4);
            panelBasic.Name = "panelBasic";
            panelBasic.Size = new Size(1008, 181);
            panelBasic.TabIndex = 1;
            // labelSlaveAddress
            labelSlaveAddress.Location = new Point(4, 7);
            labelSlaveAddress.Margin = new Padding(4, 0, 4, 0);
            labelSlaveAddress.Name = "labelSlaveAddress";
            labelSlaveAddress.Size = new Size(120, 27);
            labelSlaveAddress.TabIndex = 0;
            labelSlaveAddress.Text = "从站地址:";
            // textBoxSlaveAddress
            textBoxSlaveAddress.Location = new Point(132, 4);
            textBoxSlaveAddress.Margin = new Padding(4);
            textBoxSlaveAddress.Name = "textBoxSlaveAddress";
            textBoxSlaveAddress.Size = new Size(159, 26);
            textBoxSlaveAddress.TabIndex = 1;
            textBoxSlaveAddress.Text = "1";
            textBoxSlaveAddress.KeyPress += textBoxDigitOnly_KeyPress;
            textBoxSlaveAddress.Leave += SaveOnLeave;
            // labelByteOrder
            labelByteOrder.Location = new Point(4, 41);
            labelByteOrder.Margin = new Padding(4, 0, 4, 0);
            labelByteOrder.Name = "labelByteOrder";
            labelByteOrder.Size = new Size(120, 27);
            labelByteOrder.TabIndex = 2;
            labelByteOrder.Text = "字节序:";
            // comboBoxByteOrder
            comboBoxByteOrder.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxByteOrder.Items.AddRange(new object[] { "None", "ABCD", "DCBA", "BADC", "CDAB" });
            comboBoxByteOrder.Location = new Point(132, 38);
            comboBoxByteOrder.Margin = new Padding(4);
            comboBoxByteOrder.Name = "comboBoxByteOrder";
            comboBoxByteOrder.Size = new Size(159, 24);
            comboBoxByteOrder.TabIndex = 3;
            comboBoxByteOrder.SelectedIndexChanged += SaveOnLeave;
            // groupBoxFunctionSwap
            groupBoxFunctionSwap.Controls.Add(checkBoxFc01Fc02);
            groupBoxFunctionSwap.Controls.Add(checkBoxFc03Fc04);
            groupBoxFunctionSwap.Controls.Add(labelSwapTip);
            groupBoxFunctionSwap.Location = new Point(4, 72);
            groupBoxFunctionSwap.Margin = new Padding(4);
            groupBoxFunctionSwap.Name = "groupBoxFunctionSwap";
            groupBoxFunctionSwap.Padding = new Padding(4);
            groupBoxFunctionSwap.Size = new Size(480, 102);
            groupBoxFunctionSwap.TabIndex = 4;
            groupBoxFunctionSwap.TabStop = false;
            groupBoxFunctionSwap.Text = "功能码互换";
            // checkBoxFc01Fc02
            checkBoxFc01Fc02.Location = new Point(8, 18);
            checkBoxFc01Fc02.Margin = new Padding(4);
            checkBoxFc01Fc02.Name = "checkBoxFc01Fc02";
            checkBoxFc01Fc02.Size = new Size(187, 27);
            checkBoxFc01Fc02.TabIndex = 0;
            checkBoxFc01Fc02.Text = "FC01↔FC02 互换";
            checkBoxFc01Fc02.CheckedChanged += SaveOnLeave;
            // checkBoxFc03Fc04
            checkBoxFc03Fc04.Location = new Point(203, 18);
            checkBoxFc03Fc04.Margin = new Padding(4);
            checkBoxFc03Fc04.Name = "checkBoxFc03Fc04";
            checkBoxFc03Fc04.Size = new Size(187, 27);
            checkBoxFc03Fc04.TabIndex = 1;
            checkBoxFc03Fc04.Text = "FC03↔FC04 互换";
            checkBoxFc03Fc04.CheckedChanged += SaveOnLeave;
            // labelSwapTip
            labelSwapTip.AutoSize = true;
            labelSwapTip.ForeColor = Color.Gray;
            labelSwapTip.Location = new Point(8, 49);
            labelSwapTip.Margin = new Padding(4, 0, 4, 0);
            labelSwapTip.Name = "labelSwapTip";
            labelSwapTip.Size = new Size(416, 48);
            labelSwapTip.TabIndex = 2;
            labelSwapTip.Text = "仅影响映射区数据源，响应帧保留原功能码\r\nFC01 FC02互换时，FC01读离散输入，FC02读线圈\r\nFC03 FC04互换时，FC03读输入寄存器，FC04读保持寄存器";
            // groupBoxTcp
            groupBoxTcp.Controls.Add(labelListenPort);
            groupBoxTcp.Controls.Add(textBoxListenPort);
            groupBoxTcp.Controls.Add(labelMaxConn);
            groupBoxTcp.Controls.Add(textBoxMaxConn);
            groupBoxTcp.Location = new Point(492, 72);
            groupBoxTcp.Margin = new Padding(4);
            groupBoxTcp.Name = "groupBoxTcp";
            groupBoxTcp.Padding = new Padding(4);
            groupBoxTcp.Size = new Size(480, 102);
            groupBoxTcp.TabIndex = 3;
            groupBoxTcp.TabStop = false;
            groupBoxTcp.Text = "TCP服务参数";
            // labelListenPort
            labelListenPort.AutoSize = true;
            labelListenPort.Location = new Point(8, 23);
            labelListenPort.Margin = new Padding(4, 0, 4, 0);
            labelListenPort.Name = "labelListenPort";
            labelListenPort.Size = new Size(136, 16);
            labelListenPort.TabIndex = 0;
            labelListenPort.Text = "TCP从站监听端口:";
            // textBoxListenPort
            textBoxListenPort.Location = new Point(152, 19);
            textBoxListenPort.Margin = new Padding(4);
            textBoxListenPort.Name = "textBoxListenPort";
            textBoxListenPort.Size = new Size(145, 26);
            textBoxListenPort.TabIndex = 1;
            textBoxListenPort.Text = "502";
            textBoxListenPort.Leave += SaveOnLeave;
            // labelMaxConn
            labelMaxConn.AutoSize = true;
            labelMaxConn.Location = new Point(8, 56);
            labelMaxConn.Margin = new Padding(4, 0, 4, 0);
            labelMaxConn.Name = "labelMaxConn";
            labelMaxConn.Size = new Size(96, 16);
            labelMaxConn.TabIndex = 2;
            labelMaxConn.Text = "最大连接数:";
            // textBoxMaxConn
            textBoxMaxConn.Location = new Point(152, 53);
            textBoxMaxConn.Margin = new Padding(4);
            textBoxMaxConn.Name = "textBoxMaxConn";
            textBoxMaxConn.Size = new Size(145, 26);
            textBoxMaxConn.TabIndex = 3;
            textBoxMaxConn.Text = "32";
            textBoxMaxConn.Leave += SaveOnLeave;
            // tabControl
            tabControl.Controls.Add(tabPageCoils);
            tabControl.Controls.Add(tabPageDiscrete);
            tabControl.Controls.Add(tabPageInput);
            tabControl.Controls.Add(tabPageHolding);
            tabControl.Dock = DockStyle.Fill;
            tabControl.Location = new Point(0, 205);
            tabControl.Margin = new Padding(4);
            tabControl.Name = "tabControl";
            tabControl.SelectedIndex = 0;
            tabControl.Size = new Size(1008, 512);
            tabControl.TabIndex = 0;
            // tabPageCoils
            tabPageCoils.Location = new Point(4, 26);
            tabPageCoils.Margin = new Padding(4);
            tabPageCoils.Name = "tabPageCoils";
            tabPageCoils.Padding = new Padding(4);
            tabPageCoils.Size = new Size(1000, 403);
            tabPageCoils.TabIndex = 0;
            tabPageCoils.Text = "线圈";
            // tabPageDiscrete
            tabPageDiscrete.Location = new Point(4, 26);
            tabPageDiscrete.Margin = new Padding(4);
            tabPageDiscrete.Name = "tabPageDiscrete";
            tabPageDiscrete.Padding = new Padding(4);
            tabPageDiscrete.Size = new Size(1000, 403);
            tabPageDiscrete.TabIndex = 1;
            tabPageDiscrete.Text = "离散输入";
            // tabPageInput
            tabPageInput.Location = new Point(4, 26);
            tabPageInput.Margin = new Padding(4);
            tabPageInput.Name = "tabPageInput";
            tabPageInput.Padding = new Padding(4);
            tabPageInput.Size = new Size(1000, 403);
            tabPageInput.TabIndex = 2;
            tabPageInput.Text = "输入寄存器";
            // tabPageHolding
            tabPageHolding.Location = new Point(4, 26);
            tabPageHolding.Margin = new Padding(4);
            tabPageHolding.Name = "tabPageHolding";
            tabPageHolding.Padding = new Padding(4);
            tabPageHolding.Size = new Size(1000, 482);
            tabPageHolding.TabIndex = 3;
            tabPageHolding.Text = "保持寄存器";
            // label1
            label1.Font = new Font("宋体", 9f);
            label1.ForeColor = SystemColors.GrayText;
            label1.Location = new Point(299, 45);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new Size(505, 21);
            label1.TabIndex = 5;
            label1.Text = "一搬此处不需要选择字节序，默认使用映射配置中的字节序即可。";
            // UserControlSlave
            AutoScaleDimensions = new SizeF(8f, 16f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tabControl);
            Controls.Add(panelBasic);
            Controls.Add(labelTitle);
            Font = new Font("宋体", 12f);
            Margin = new Padding(4);
            Name = "UserControlSlave";
            Size = new Size(1008, 717);
            panelBasic.ResumeLayout(false);
            panelBasic.PerformLayout();
            groupBoxFunctionSwap.ResumeLayout(false);
            groupBoxFunctionSwap.PerformLayout();
            groupBoxTcp.ResumeLayout(false);
            groupBoxTcp.PerformLayout();
            tabControl.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
