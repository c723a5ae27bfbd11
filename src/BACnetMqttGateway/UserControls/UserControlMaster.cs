/*
 * Edits one external slave's polling parameters and its four register tag sections in a WinForms
 * panel. LoadConfig copies the slave's values into the fields under the _loading flag, then builds
 * one tag list per tab. SaveOnLeave writes the fields back into the same slave object whenever a
 * text box loses focus or a choice changes, and Flush runs it before flushing each tag list. The
 * tag lists are kept in _tagLists, which the duplicate-name check walks across sections. Toggling
 * numbering from 1 flushes and then rebuilds the lists with the new display offset.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using IxsaNor.BACnetMqttGateway.Config;
using IxsaNor.BACnetMqttGateway.Model;

namespace IxsaNor.BACnetMqttGateway.UserControls
{
    /// <summary>
    /// 从站参数 + 寄存器标签：
    /// - 从站名（自动生成，用户可改）
    /// - 从站站号
    /// - 线路字节序（下拉四种：ABCD/DCBA/BADC/CDAB）
    /// - 超时（仅串口从站显示）
    /// - 读合并上限（寄存器/位）；单寄存器写；地址从1开始。
    /// 寄存器标签：TabControl 显示 4 类；地址从1开始只在编辑层整体 offset。
    /// </summary>
    public class UserControlMaster : UserControl, IConfigFlush
    {
        /// <summary>
        /// Edited in place: SaveOnLeave writes straight into this object, and it stays null until
        /// LoadConfig runs.
        /// </summary>
        private ExternalSlaveConfig _slave;
        private GatewayConfig _config;
        private bool _isTcp;
        /// <summary>
        /// Assigning control values in LoadConfig raises SelectedIndexChanged and CheckedChanged,
        /// which call SaveOnLeave and AddressOne_CheckedChanged; this flag makes both return, so a
        /// half-filled form is never written back to the slave.
        /// </summary>
        private bool _loading;
        private IContainer components;
        private Label labelTitle;
        private TableLayoutPanel tableParams;
        private Label labelName;
        private TextBox textBoxName;
        private Label labelSlaveId;
        private TextBox textBoxSlaveId;
        private Label labelByteOrder;
        private ComboBox comboBoxByteOrder;
        private Label labelTimeout;
        private TextBox textBoxTimeout;
        private Label labelReadMaxRegs;
        private TextBox textBoxReadMaxRegs;
        private Label labelReadMaxBits;
        private TextBox textBoxReadMaxBits;
        private CheckBox checkBoxSingleWrite;
        private CheckBox checkBoxAddressOne;
        private Label labelByteOrderHint;
        private TabControl tabRegister;
        private TabPage tabPageCoils;
        private TabPage tabPageDiscrete;
        private TabPage tabPageInput;
        private TabPage tabPageHolding;
        /// <summary>
        /// Holds one list per tab, cleared and refilled by setupTagTabs; checkDuplicateName
        /// searches it.
        /// </summary>
        private readonly List<UserControlTagList> _tagLists = new List<UserControlTagList>();

        public UserControlMaster()
        {
            InitializeComponent();
        }

        /// <summary>
        /// autoName is shown only when the slave has no name; isTcp picks the title and hides the
        /// timeout row.
        /// </summary>
        public void LoadConfig(ExternalSlaveConfig slave, bool isTcp, string autoName, GatewayConfig config)
        {
            _loading = true;
            _slave = slave;
            _config = config;
            _isTcp = isTcp;
            textBoxName.Text = string.IsNullOrEmpty(slave.Name) ? autoName : slave.Name;
            textBoxSlaveId.Text = slave.SlaveId.ToString();
            comboBoxByteOrder.SelectedIndex = ByteOrders.IndexOf(slave.RegisterByteOrder);
            // An unset nullable flag shows as unchecked.
            checkBoxSingleWrite.Checked = slave.SingleRegisterWrite.HasValue && slave.SingleRegisterWrite.Value;
            checkBoxAddressOne.Checked = slave.AddressFromOne.HasValue && slave.AddressFromOne.Value;
            // Unset limits show 125 registers, 2000 bits and 1000 ms; the slave keeps null until a
            // later save parses the box and stores the shown number.
            textBoxReadMaxRegs.Text = (slave.ReadMaxRegisters.HasValue ? slave.ReadMaxRegisters.Value : 125).ToString();
            textBoxReadMaxBits.Text = (slave.ReadMaxBits.HasValue ? slave.ReadMaxBits.Value : 2000).ToString();
            textBoxTimeout.Text = (slave.TimeoutMs.HasValue ? slave.TimeoutMs.Value : 1000).ToString();
            labelTitle.Text = isTcp ? "TCP 从站参数（主站轮询）" : "串口从站参数（主站轮询）";
            labelTimeout.Visible = !isTcp;
            textBoxTimeout.Visible = !isTcp;
            setupTagTabs(slave.Registers, config);
            _loading = false;
        }

        private void setupTagTabs(RegisterSetConfig registers, GatewayConfig config)
        {
            _tagLists.Clear();
            // A slave with no register set gets an empty one so that all four tabs are still
            // built. This object is assigned back to the slave so that added tags are kept.
            if (registers == null)
            {
                registers = new RegisterSetConfig();
                _slave.Registers = registers;
            }
            addTagList(tabPageCoils, registers.Coils, "coils", config);
            addTagList(tabPageDiscrete, registers.DiscreteInputs, "discrete_inputs", config);
            addTagList(tabPageInput, registers.InputRegisters, "input_registers", config);
            addTagList(tabPageHolding, registers.HoldingRegisters, "holding_registers", config);
        }

        private void addTagList(TabPage page, RegisterSectionConfig section, string regType, GatewayConfig config)
        {
            // Removes the list from an earlier build, so rebuilding replaces the control rather
            // than stacking a second one.
            page.Controls.Clear();
            UserControlTagList tagList = new UserControlTagList();
            tagList.Dock = DockStyle.Fill;
            // The tag lists are built before _loading is cleared, so this reads the checkbox value
            // that was just loaded, and the offset is fixed at creation. After loading,
            // AddressOne_CheckedChanged builds the lists again.
            tagList.AddressOffset = checkBoxAddressOne.Checked ? 1 : 0;
            tagList.LoadConfig(section, regType, TagTypes.DisplayName(regType) + "标签", TagHint(regType, false), config, false, false);
            tagList.DuplicateChecker = checkDuplicateName;
            page.Controls.Add(tagList);
            _tagLists.Add(tagList);
        }

        /// <summary>
        /// Returns a message naming the first other section that already has the name, or null; the
        /// list asking is skipped here. Example: adding "T1" to holding registers while coils holds
        /// "T1" returns the coils section title.
        /// </summary>
        private string checkDuplicateName(UserControlTagList self, string name)
        {
            foreach (UserControlTagList tagList in _tagLists)
            {
                if (!ReferenceEquals(tagList, self) && tagList.HasName(name))
                {
                    return "「" + tagList.SectionTitle + "」中的标签重名";
                }
            }
            return null;
        }

        /// <summary>
        /// With isSlave true, every type gets one text, plus the bit line for the two register
        /// types; this control passes false, so each type gets its own access text. Unknown types
        /// get only the address line.
        /// </summary>
        public static string TagHint(string regType, bool isSlave)
        {
            string bitHint = regType == "input_registers" || regType == "holding_registers" ? "bit = 寄存器内第几位（0..15，仅 bool）。" : "";
            if (isSlave)
            {
                return "本机从站：默认读写（access 已保存，暂不开放配置）。" + bitHint + "地址 = 绝对地址。";
            }
            if (regType == "coils")
            {
                return "类型固定 bool；默认读写，可改为只读（ro 时写拒绝）。地址 = 绝对地址。";
            }
            if (regType == "discrete_inputs")
            {
                return "类型固定 bool；恒只读（协议侧无写功能码，不可配置）。地址 = 绝对地址。";
            }
            if (regType == "input_registers")
            {
                return "恒只读（协议侧无写功能码，不可配置）。" + bitHint + "地址 = 绝对地址。";
            }
            if (regType == "holding_registers")
            {
                return "默认读写，可改为只读（ro 时协议侧写拒绝）。" + bitHint + "地址 = 绝对地址。";
            }
            return "地址 = 绝对地址。";
        }

        /// <summary>
        /// Parameters are saved first, then each tag list writes its own section.
        /// </summary>
        public void Flush()
        {
            SaveOnLeave(null, EventArgs.Empty);
            foreach (UserControlTagList tagList in _tagLists)
            {
                tagList.Flush();
            }
        }

        private void SaveOnLeave(object sender, EventArgs e)
        {
            if (_slave == null || _loading)
            {
                return;
            }
            // The name is stored trimmed and may end up empty; the next LoadConfig then shows
            // autoName again.
            _slave.Name = textBoxName.Text.Trim();
            int value;
            // Empty text, or a number too large for int such as "99999999999", fails the parse and
            // keeps the old ID.
            if (int.TryParse(textBoxSlaveId.Text, out value))
            {
                _slave.SlaveId = value;
            }
            _slave.RegisterByteOrder = ByteOrders.Normalize(comboBoxByteOrder.Text);
            _slave.SingleRegisterWrite = checkBoxSingleWrite.Checked;
            // Stored as true or null, never false, unlike SingleRegisterWrite, which stores false.
            _slave.AddressFromOne = checkBoxAddressOne.Checked ? (bool?)true : null;
            // Zero, empty or overflowing input keeps the previous limit, so a limit is never set
            // below 1 here.
            if (int.TryParse(textBoxReadMaxRegs.Text, out value) && value > 0)
            {
                _slave.ReadMaxRegisters = value;
            }
            if (int.TryParse(textBoxReadMaxBits.Text, out value) && value > 0)
            {
                _slave.ReadMaxBits = value;
            }
            // A serial slave's timeout box holding a positive number is stored. For a TCP slave the
            // box is hidden, so the timeout is cleared to null. An empty or zero box keeps the old
            // timeout. _isTcp is asked rather than Visible, which is also false while the page is
            // on a tab not in view.
            if (!_isTcp && int.TryParse(textBoxTimeout.Text, out value) && value > 0)
            {
                _slave.TimeoutMs = value;
                return;
            }
            if (_isTcp)
            {
                _slave.TimeoutMs = null;
            }
        }

        private void AddressOne_CheckedChanged(object sender, EventArgs e)
        {
            // Ignores the change made by LoadConfig itself, whose tag lists already use the loaded
            // offset.
            if (_loading)
            {
                return;
            }
            // Numbering from 1 only shifts what the tag lists display and edit. The stored
            // addresses stay absolute, so toggling does not rewrite any tags: the grids are saved
            // with the offset they were shown with, then shown again with the new one.
            Flush();
            setupTagTabs(_slave.Registers, _config);
        }

        /// <summary>
        /// Digits and backspace ('\b') pass through; every other typed key is marked handled and
        /// never reaches the box.
        /// </summary>
        private void textBoxDigitOnly_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != '\b')
            {
                e.Handled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docks the title and the three-row parameter table at the top and the register tabs in
        /// the remaining space. It wires the text boxes' Leave, the byte-order SelectedIndexChanged
        /// and the single-write CheckedChanged to SaveOnLeave, and the numbering checkbox to
        /// AddressOne_CheckedChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelTitle = new System.Windows.Forms.Label();
            this.tableParams = new System.Windows.Forms.TableLayoutPanel();
            this.labelName = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.labelSlaveId = new System.Windows.Forms.Label();
            this.textBoxSlaveId = new System.Windows.Forms.TextBox();
            this.labelByteOrder = new System.Windows.Forms.Label();
            this.comboBoxByteOrder = new System.Windows.Forms.ComboBox();
            this.labelTimeout = new System.Windows.Forms.Label();
            this.textBoxTimeout = new System.Windows.Forms.TextBox();
            this.labelReadMaxRegs = new System.Windows.Forms.Label();
            this.textBoxReadMaxRegs = new System.Windows.Forms.TextBox();
            this.labelReadMaxBits = new System.Windows.Forms.Label();
            this.textBoxReadMaxBits = new System.Windows.Forms.TextBox();
            this.checkBoxSingleWrite = new System.Windows.Forms.CheckBox();
            this.checkBoxAddressOne = new System.Windows.Forms.CheckBox();
            this.labelByteOrderHint = new System.Windows.Forms.Label();
            this.tabRegister = new System.Windows.Forms.TabControl();
            this.tabPageCoils = new System.Windows.Forms.TabPage();
            this.tabPageDiscrete = new System.Windows.Forms.TabPage();
            this.tabPageInput = new System.Windows.Forms.TabPage();
            this.tabPageHolding = new System.Windows.Forms.TabPage();
            this.tableParams.SuspendLayout();
            this.tabRegister.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelTitle.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
            this.labelTitle.Location = new System.Drawing.Point(0, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Padding = new System.Windows.Forms.Padding(7, 0, 0, 0);
            this.labelTitle.Size = new System.Drawing.Size(940, 33);
            this.labelTitle.TabIndex = 0;
            this.labelTitle.Text = "从站参数（主站轮询）";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tableParams
            // 
            this.tableParams.AutoSize = true;
            this.tableParams.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableParams.ColumnCount = 7;
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 135F));
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 135F));
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 180F));
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 135F));
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 165F));
            this.tableParams.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableParams.Controls.Add(this.labelName, 0, 0);
            this.tableParams.Controls.Add(this.textBoxName, 1, 0);
            this.tableParams.Controls.Add(this.labelSlaveId, 2, 0);
            this.tableParams.Controls.Add(this.textBoxSlaveId, 3, 0);
            this.tableParams.Controls.Add(this.labelByteOrder, 4, 0);
            this.tableParams.Controls.Add(this.comboBoxByteOrder, 5, 0);
            this.tableParams.Controls.Add(this.labelTimeout, 0, 1);
            this.tableParams.Controls.Add(this.textBoxTimeout, 1, 1);
            this.tableParams.Controls.Add(this.labelReadMaxRegs, 2, 1);
            this.tableParams.Controls.Add(this.textBoxReadMaxRegs, 3, 1);
            this.tableParams.Controls.Add(this.labelReadMaxBits, 4, 1);
            this.tableParams.Controls.Add(this.textBoxReadMaxBits, 5, 1);
            this.tableParams.Controls.Add(this.checkBoxSingleWrite, 0, 2);
            this.tableParams.Controls.Add(this.checkBoxAddressOne, 3, 2);
            this.tableParams.Controls.Add(this.labelByteOrderHint, 4, 2);
            this.tableParams.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableParams.Location = new System.Drawing.Point(0, 33);
            this.tableParams.Name = "tableParams";
            this.tableParams.Padding = new System.Windows.Forms.Padding(6, 4, 6, 4);
            this.tableParams.RowCount = 3;
            this.tableParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableParams.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableParams.Size = new System.Drawing.Size(940, 110);
            this.tableParams.TabIndex = 1;
            // 
            // labelName
            // 
            this.labelName.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelName.Location = new System.Drawing.Point(9, 9);
            this.labelName.Name = "labelName";
            this.labelName.Size = new System.Drawing.Size(129, 24);
            this.labelName.TabIndex = 0;
            this.labelName.Text = "从站名:";
            this.labelName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxName
            // 
            this.textBoxName.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxName.Location = new System.Drawing.Point(144, 8);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(194, 26);
            this.textBoxName.TabIndex = 1;
            this.textBoxName.Leave += new System.EventHandler(this.SaveOnLeave);
            // 
            // labelSlaveId
            // 
            this.labelSlaveId.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelSlaveId.Location = new System.Drawing.Point(344, 9);
            this.labelSlaveId.Name = "labelSlaveId";
            this.labelSlaveId.Size = new System.Drawing.Size(129, 24);
            this.labelSlaveId.TabIndex = 2;
            this.labelSlaveId.Text = "从站号:";
            this.labelSlaveId.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxSlaveId
            // 
            this.textBoxSlaveId.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxSlaveId.Location = new System.Drawing.Point(479, 8);
            this.textBoxSlaveId.Name = "textBoxSlaveId";
            this.textBoxSlaveId.Size = new System.Drawing.Size(174, 26);
            this.textBoxSlaveId.TabIndex = 3;
            this.textBoxSlaveId.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxSlaveId.Leave += new System.EventHandler(this.SaveOnLeave);
            // 
            // labelByteOrder
            // 
            this.labelByteOrder.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelByteOrder.Location = new System.Drawing.Point(659, 9);
            this.labelByteOrder.Name = "labelByteOrder";
            this.labelByteOrder.Size = new System.Drawing.Size(129, 24);
            this.labelByteOrder.TabIndex = 4;
            this.labelByteOrder.Text = "线路字节序:";
            this.labelByteOrder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // comboBoxByteOrder
            // 
            this.comboBoxByteOrder.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.comboBoxByteOrder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxByteOrder.Items.AddRange(new object[] { "ABCD", "DCBA", "BADC", "CDAB" });
            this.comboBoxByteOrder.Location = new System.Drawing.Point(794, 9);
            this.comboBoxByteOrder.Name = "comboBoxByteOrder";
            this.comboBoxByteOrder.Size = new System.Drawing.Size(159, 24);
            this.comboBoxByteOrder.TabIndex = 5;
            this.comboBoxByteOrder.SelectedIndexChanged += new System.EventHandler(this.SaveOnLeave);
            // 
            // labelTimeout
            // 
            this.labelTimeout.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelTimeout.Location = new System.Drawing.Point(9, 43);
            this.labelTimeout.Name = "labelTimeout";
            this.labelTimeout.Size = new System.Drawing.Size(129, 24);
            this.labelTimeout.TabIndex = 6;
            this.labelTimeout.Text = "超时(ms):";
            this.labelTimeout.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxTimeout
            // 
            this.textBoxTimeout.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxTimeout.Location = new System.Drawing.Point(144, 42);
            this.textBoxTimeout.Name = "textBoxTimeout";
            this.textBoxTimeout.Size = new System.Drawing.Size(194, 26);
            this.textBoxTimeout.TabIndex = 7;
            this.textBoxTimeout.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxTimeout.Leave += new System.EventHandler(this.SaveOnLeave);
            // 
            // labelReadMaxRegs
            // 
            this.labelReadMaxRegs.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelReadMaxRegs.Location = new System.Drawing.Point(344, 43);
            this.labelReadMaxRegs.Name = "labelReadMaxRegs";
            this.labelReadMaxRegs.Size = new System.Drawing.Size(129, 24);
            this.labelReadMaxRegs.TabIndex = 8;
            this.labelReadMaxRegs.Text = "读合并上限(寄):";
            this.labelReadMaxRegs.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxReadMaxRegs
            // 
            this.textBoxReadMaxRegs.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxReadMaxRegs.Location = new System.Drawing.Point(479, 42);
            this.textBoxReadMaxRegs.Name = "textBoxReadMaxRegs";
            this.textBoxReadMaxRegs.Size = new System.Drawing.Size(174, 26);
            this.textBoxReadMaxRegs.TabIndex = 9;
            this.textBoxReadMaxRegs.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxReadMaxRegs.Leave += new System.EventHandler(this.SaveOnLeave);
            // 
            // labelReadMaxBits
            // 
            this.labelReadMaxBits.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.labelReadMaxBits.Location = new System.Drawing.Point(659, 43);
            this.labelReadMaxBits.Name = "labelReadMaxBits";
            this.labelReadMaxBits.Size = new System.Drawing.Size(129, 24);
            this.labelReadMaxBits.TabIndex = 10;
            this.labelReadMaxBits.Text = "读合并上限(位):";
            this.labelReadMaxBits.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxReadMaxBits
            // 
            this.textBoxReadMaxBits.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.textBoxReadMaxBits.Location = new System.Drawing.Point(794, 42);
            this.textBoxReadMaxBits.Name = "textBoxReadMaxBits";
            this.textBoxReadMaxBits.Size = new System.Drawing.Size(159, 26);
            this.textBoxReadMaxBits.TabIndex = 11;
            this.textBoxReadMaxBits.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxReadMaxBits.Leave += new System.EventHandler(this.SaveOnLeave);
            // 
            // checkBoxSingleWrite
            // 
            this.checkBoxSingleWrite.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tableParams.SetColumnSpan(this.checkBoxSingleWrite, 3);
            this.checkBoxSingleWrite.Location = new System.Drawing.Point(9, 75);
            this.checkBoxSingleWrite.Name = "checkBoxSingleWrite";
            this.checkBoxSingleWrite.Size = new System.Drawing.Size(464, 27);
            this.checkBoxSingleWrite.TabIndex = 12;
            this.checkBoxSingleWrite.Text = "单寄存器写（FC05/FC06 逐寄存器，否则 FC15/FC16 整点）";
            this.checkBoxSingleWrite.CheckedChanged += new System.EventHandler(this.SaveOnLeave);
            // 
            // checkBoxAddressOne
            // 
            this.checkBoxAddressOne.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.checkBoxAddressOne.Location = new System.Drawing.Point(479, 75);
            this.checkBoxAddressOne.Name = "checkBoxAddressOne";
            this.checkBoxAddressOne.Size = new System.Drawing.Size(174, 27);
            this.checkBoxAddressOne.TabIndex = 14;
            this.checkBoxAddressOne.Text = "地址从1开始";
            this.checkBoxAddressOne.CheckedChanged += new System.EventHandler(this.AddressOne_CheckedChanged);
            // 
            // labelByteOrderHint
            // 
            this.labelByteOrderHint.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tableParams.SetColumnSpan(this.labelByteOrderHint, 3);
            this.labelByteOrderHint.ForeColor = System.Drawing.SystemColors.GrayText;
            this.labelByteOrderHint.Location = new System.Drawing.Point(659, 77);
            this.labelByteOrderHint.Name = "labelByteOrderHint";
            this.labelByteOrderHint.Size = new System.Drawing.Size(272, 24);
            this.labelByteOrderHint.TabIndex = 13;
            this.labelByteOrderHint.Text = "字节序默认 DCBA（小端），必选";
            // 
            // tabRegister
            // 
            this.tabRegister.Controls.Add(this.tabPageCoils);
            this.tabRegister.Controls.Add(this.tabPageDiscrete);
            this.tabRegister.Controls.Add(this.tabPageInput);
            this.tabRegister.Controls.Add(this.tabPageHolding);
            this.tabRegister.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabRegister.Location = new System.Drawing.Point(0, 143);
            this.tabRegister.Name = "tabRegister";
            this.tabRegister.SelectedIndex = 0;
            this.tabRegister.Size = new System.Drawing.Size(940, 417);
            this.tabRegister.TabIndex = 2;
            // 
            // tabPageCoils
            // 
            this.tabPageCoils.Location = new System.Drawing.Point(4, 26);
            this.tabPageCoils.Name = "tabPageCoils";
            this.tabPageCoils.Padding = new System.Windows.Forms.Padding(2);
            this.tabPageCoils.Size = new System.Drawing.Size(932, 387);
            this.tabPageCoils.TabIndex = 0;
            this.tabPageCoils.Text = "线圈";
            this.tabPageCoils.UseVisualStyleBackColor = true;
            // 
            // tabPageDiscrete
            // 
            this.tabPageDiscrete.Location = new System.Drawing.Point(4, 26);
            this.tabPageDiscrete.Name = "tabPageDiscrete";
            this.tabPageDiscrete.Padding = new System.Windows.Forms.Padding(2);
            this.tabPageDiscrete.Size = new System.Drawing.Size(932, 387);
            this.tabPageDiscrete.TabIndex = 1;
            this.tabPageDiscrete.Text = "离散输入";
            this.tabPageDiscrete.UseVisualStyleBackColor = true;
            // 
            // tabPageInput
            // 
            this.tabPageInput.Location = new System.Drawing.Point(4, 26);
            this.tabPageInput.Name = "tabPageInput";
            this.tabPageInput.Padding = new System.Windows.Forms.Padding(2);
            this.tabPageInput.Size = new System.Drawing.Size(932, 387);
            this.tabPageInput.TabIndex = 2;
            this.tabPageInput.Text = "输入寄存器";
            this.tabPageInput.UseVisualStyleBackColor = true;
            // 
            // tabPageHolding
            // 
            this.tabPageHolding.Location = new System.Drawing.Point(4, 26);
            this.tabPageHolding.Name = "tabPageHolding";
            this.tabPageHolding.Padding = new System.Windows.Forms.Padding(2);
            this.tabPageHolding.Size = new System.Drawing.Size(932, 387);
            this.tabPageHolding.TabIndex = 3;
            this.tabPageHolding.Text = "保持寄存器";
            this.tabPageHolding.UseVisualStyleBackColor = true;
            // 
            // UserControlMaster
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabRegister);
            this.Controls.Add(this.tableParams);
            this.Controls.Add(this.labelTitle);
            this.Font = new System.Drawing.Font("宋体", 12F);
            this.Name = "UserControlMaster";
            this.Size = new System.Drawing.Size(940, 560);
            this.tableParams.ResumeLayout(false);
            this.tableParams.PerformLayout();
            this.tabRegister.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
