/*
 * Binds a SerialConfig to a WinForms panel of serial-port fields. LoadConfig copies the model into
 * the controls under a loading flag and hides rows according to SerialPanelOptions. SaveConfig
 * writes the controls back into the same SerialConfig object. Change and Leave handlers call
 * SaveConfig so the model follows each edit, and a mode change also raises ModeChanged. Rows are
 * hidden by zeroing their table row heights, and the table is then resized to the sum of the
 * remaining heights.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using IxsaNor.ModbusGateway.Config;
using IxsaNor.ModbusGateway.Model;

namespace IxsaNor.ModbusGateway.UserControls
{
    /// <summary>串口参数面板用显示/行为装配选项</summary>
    public class SerialPanelOptions
    {
        /// <summary>显示帧格式下拉</summary>
        public bool ShowFrame = false;
        /// <summary>显示负责从站号编辑区</summary>
        public bool ShowSlaveAddresses = false;
        /// <summary>显示工作模式下拉</summary>
        public bool ShowMode = true;
        /// <summary>显示命令/轮询周期/超时</summary>
        public bool ShowTiming = true;
    }

    /// <summary>
    /// 串口参数配置用户控件
    /// </summary>
    public class UserControlSerialPort : UserControl, IConfigFlush
    {
        private SerialConfig _serial;
        /// <summary>
        /// True only inside LoadConfig. Setting SelectedIndex and Text there raises change events,
        /// and this flag makes those handlers and SaveConfig skip writing half-loaded values back.
        /// </summary>
        private bool _loading = false;
        public event Action ModeChanged;

        private static readonly string[] ModeNames = { "未设置", "RTU主站", "RTU从站", "ASCII主站", "ASCII从站" };
        /// <summary>
        /// Parallel to the mode combo's item order: the selected index is used directly as an index
        /// into this array, so reordering either one breaks the mapping.
        /// </summary>
        private static readonly string[] ModeValues = { "", "rtu_master", "rtu_slave", "ascii_master", "ascii_slave" };

        private SerialPanelOptions _options = new SerialPanelOptions();

        /// <summary>
        /// Each entry is a label/editor pair whose position equals its table row, and LayoutRows
        /// relies on that order.
        /// </summary>
        private Control[][] rows;

        private IContainer components = null;
        private Label labelTitle;
        private Label labelMode;
        private ComboBox comboBoxMode;
        private Label labelFrame;
        private ComboBox comboBoxFrame;
        private Label labelBaudrate;
        private ComboBox comboBoxBaudrate;
        private Label labelDatabits;
        private ComboBox comboBoxDatabits;
        private Label labelStopbits;
        private ComboBox comboBoxStopbits;
        private Label labelParity;
        private ComboBox comboBoxParity;
        private Label labelCmdInterval;
        private TextBox textBoxCmdInterval;
        private Label labelPollCycle;
        private TextBox textBoxPollCycle;
        private Label labelTimeout;
        private TextBox textBoxTimeout;
        private Label labelSlaveAddresses;
        private TextBox textBoxSlaveAddresses;
        private Label labelSlaveAddressesTip;
        private TableLayoutPanel tableLayout;

        public UserControlSerialPort()
        {
            this.InitializeComponent();
            this.rows = new Control[][]
            {
                new Control[] { this.labelMode, this.comboBoxMode },
                new Control[] { this.labelFrame, this.comboBoxFrame },
                new Control[] { this.labelBaudrate, this.comboBoxBaudrate },
                new Control[] { this.labelDatabits, this.comboBoxDatabits },
                new Control[] { this.labelStopbits, this.comboBoxStopbits },
                new Control[] { this.labelParity, this.comboBoxParity },
                new Control[] { this.labelCmdInterval, this.textBoxCmdInterval },
                new Control[] { this.labelPollCycle, this.textBoxPollCycle },
                new Control[] { this.labelTimeout, this.textBoxTimeout },
                new Control[] { this.labelSlaveAddresses, this.textBoxSlaveAddresses },
            };
        }

        public SerialConfig Serial
        {
            get { return _serial; }
        }

        public void LoadConfig(SerialConfig serial, SerialPanelOptions options)
        {
            _loading = true;
            _serial = serial;
            // A null options argument falls back to defaults, so only the mode and timing rows
            // show alongside the fixed line settings.
            _options = options ?? new SerialPanelOptions();
            comboBoxMode.SelectedIndex = ModeToIndex(serial.Mode);
            // Frame index 1 means ASCII, chosen when the stored mode begins with "ascii". Anything
            // else, including null, shows RTU.
            comboBoxFrame.SelectedIndex = serial.Mode != null && serial.Mode.StartsWith("ascii") ? 1 : 0;
            comboBoxBaudrate.Text = serial.Baudrate.ToString();
            comboBoxDatabits.Text = serial.Databits.ToString();
            comboBoxStopbits.Text = serial.Stopbits.ToString();
            comboBoxParity.Text = Capitalize(serial.Parity);
            textBoxCmdInterval.Text = serial.CommandIntervalMs.ToString();
            textBoxPollCycle.Text = serial.PollCycleMs.ToString();
            textBoxTimeout.Text = serial.TimeoutMs.ToString();
            textBoxSlaveAddresses.Text = ConfigIO.JoinAddresses(serial.SlaveAddresses);

            LayoutRows();

            _loading = false;
        }

        public void Flush() => SaveConfig();

        /// <summary>保存UI到 SerialConfig 模型</summary>
        public void SaveConfig()
        {
            // Does nothing before the first LoadConfig or while it is running.
            if (_serial == null || _loading) return;
            if (_options.ShowMode)
                _serial.Mode = ModeValues[comboBoxMode.SelectedIndex < 0 ? 0 : comboBoxMode.SelectedIndex];
            // Runs after the mode step, so with both rows shown the frame choice overrides the
            // protocol part while keeping master/slave. For example, "rtu_slave" with frame ASCII
            // becomes "ascii_slave", and an empty mode with RTU becomes "rtu_master".
            if (_options.ShowFrame)
            {
                bool ascii = (comboBoxFrame.SelectedIndex == 1);
                string baseMode = (_serial.Mode != null && _serial.Mode.IndexOf("slave") >= 0) ? "slave" : "master";
                _serial.Mode = (ascii ? "ascii_" : "rtu_") + baseMode;
            }
            int val;
            // Text that does not parse leaves the previous model value unchanged.
            if (int.TryParse(comboBoxBaudrate.Text, out val)) _serial.Baudrate = val;
            if (int.TryParse(comboBoxDatabits.Text, out val)) _serial.Databits = val;
            if (int.TryParse(comboBoxStopbits.Text, out val)) _serial.Stopbits = val;
            // Stored lowercase, so "Even" becomes "even"; Capitalize maps it back on load.
            _serial.Parity = string.IsNullOrEmpty(comboBoxParity.Text) ? "none" : comboBoxParity.Text.ToLowerInvariant();
            if (_options.ShowTiming)
            {
                if (int.TryParse(textBoxCmdInterval.Text, out val)) _serial.CommandIntervalMs = val;
                if (int.TryParse(textBoxPollCycle.Text, out val)) _serial.PollCycleMs = val;
                if (int.TryParse(textBoxTimeout.Text, out val)) _serial.TimeoutMs = val;
            }
            if (_options.ShowSlaveAddresses)
            {
                _serial.SlaveAddresses = ConfigIO.ParseAddresses(textBoxSlaveAddresses.Text);
                // Rewrites the box with the normalized list only when it differs, so unchanged
                // text does not raise TextChanged again.
                string normalized = ConfigIO.JoinAddresses(_serial.SlaveAddresses);
                if (textBoxSlaveAddresses.Text != normalized)
                    textBoxSlaveAddresses.Text = normalized;
            }
        }

        /// <summary>根据 _options 隐藏不需要的行、刷新表格高度。改变显隐不触发事件</summary>
        private void LayoutRows()
        {
            // Index i matches rows[i]. The line settings at indices 2–5 are always visible, and
            // the rest follow the options.
            bool[] visible = new bool[] { false, false, true, true, true, true, false, false, false, false };
            visible[0] = _options.ShowMode;
            visible[1] = _options.ShowFrame;
            visible[6] = _options.ShowTiming;
            visible[7] = _options.ShowTiming;
            visible[8] = _options.ShowTiming;
            visible[9] = _options.ShowSlaveAddresses;
            for (int i = 0; i < rows.Length; i++)
            {
                rows[i][0].Visible = visible[i];
                rows[i][1].Visible = visible[i];
                SetRowVisible(i, visible[i]);
            }
            labelSlaveAddressesTip.Visible = _options.ShowSlaveAddresses;
            // Index rows.Length (10) is the tip row, whose label spans two columns.
            SetRowVisible(rows.Length, _options.ShowSlaveAddresses);
            // Height is the top padding plus all row heights. With default options, eight 32-pixel
            // rows show, giving 2 + 256 = 258.
            int height = this.tableLayout.Padding.Top;
            for (int i = 0; i < this.tableLayout.RowStyles.Count; i++)
                height += (int)this.tableLayout.RowStyles[i].Height;
            this.tableLayout.Height = height;
            this.tableLayout.PerformLayout();
        }

        private void SetRowVisible(int row, bool visible)
        {
            // Field rows are 32 pixels and the tip row is 121. Hidden rows get 0 so they take no
            // space.
            this.tableLayout.RowStyles[row].Height = visible ? (row < rows.Length ? 32f : 121f) : 0f;
        }

        private void ComboBoxMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_loading) return;
            SaveConfig();
            // Raised after SaveConfig, so listeners read the updated Mode.
            if (ModeChanged != null) ModeChanged();
        }

        private void comboBoxFrame_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_loading) return;
            SaveConfig();
        }

        /// <summary>
        /// Also wired to SelectedIndexChanged of baud rate, data bits, stop bits and parity. It has
        /// no loading check of its own and relies on the one in SaveConfig.
        /// </summary>
        private void OnLeaveHandler(object sender, EventArgs e)
        {
            SaveConfig();
        }

        private void textBoxDigitOnly_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Lets through only digits and backspace (char 8).
            if (!Char.IsDigit(e.KeyChar) && e.KeyChar != (char)8)
                e.Handled = true;
        }

        private void textBoxAddresses_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (Char.IsControl(e.KeyChar)) return;
            if (Char.IsDigit(e.KeyChar)) return;
            if (e.KeyChar == ' ' || e.KeyChar == '\t') return;
            // Accepts both ASCII and full-width commas and semicolons as separators, plus spaces,
            // tabs and control keys.
            if (e.KeyChar == ',' || e.KeyChar == '，') return;
            if (e.KeyChar == ';' || e.KeyChar == '；') return;
            e.Handled = true;
        }

        private void validateAddressesBox(object sender, EventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb == null) return;
            // Turns the box red whenever the text fails ConfigIO.IsValidAddresses; this is
            // rechecked on every change.
            tb.BackColor = ConfigIO.IsValidAddresses(tb.Text) ? System.Drawing.SystemColors.Window : System.Drawing.Color.Red;
        }

        private static int ModeToIndex(string mode)
        {
            // Unknown or null modes map to index 0, the unset entry, which SaveConfig would write
            // back as an empty mode.
            for (int i = 0; i < ModeValues.Length; i++)
                if (ModeValues[i] == mode) return i;
            return 0;
        }

        private static string Capitalize(string parity)
        {
            // The result must match a parity combo item. Anything other than odd or even, compared
            // case-insensitively, shows as None.
            if (string.IsNullOrEmpty(parity)) return "None";
            string p = parity.ToLowerInvariant();
            if (p == "odd") return "Odd";
            if (p == "even") return "Even";
            return "None";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the 11-row table: ten field rows whose indices must match rows and LayoutRows,
        /// plus the tip row at index 10.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelTitle = new Label();
            this.labelMode = new Label();
            this.comboBoxMode = new ComboBox();
            this.labelFrame = new Label();
            this.comboBoxFrame = new ComboBox();
            this.labelBaudrate = new Label();
            this.comboBoxBaudrate = new ComboBox();
            this.labelDatabits = new Label();
            this.comboBoxDatabits = new ComboBox();
            this.labelStopbits = new Label();
            this.comboBoxStopbits = new ComboBox();
            this.labelParity = new Label();
            this.comboBoxParity = new ComboBox();
            this.labelCmdInterval = new Label();
            this.textBoxCmdInterval = new TextBox();
            this.labelPollCycle = new Label();
            this.textBoxPollCycle = new TextBox();
            this.labelTimeout = new Label();
            this.textBoxTimeout = new TextBox();
            this.labelSlaveAddresses = new Label();
            this.textBoxSlaveAddresses = new TextBox();
            this.labelSlaveAddressesTip = new Label();
            this.tableLayout = new TableLayoutPanel();
            this.tableLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelTitle
            // 
            this.labelTitle.Dock = DockStyle.Top;
            this.labelTitle.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold);
            this.labelTitle.Location = new System.Drawing.Point(0, 0);
            this.labelTitle.Margin = new Padding(4, 0, 4, 0);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Padding = new Padding(7, 0, 0, 0);
            this.labelTitle.Size = new System.Drawing.Size(539, 26);
            this.labelTitle.TabIndex = 21;
            this.labelTitle.Text = "串口参数";
            this.labelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelMode
            // 
            this.labelMode.AutoSize = true;
            this.labelMode.Location = new System.Drawing.Point(10, 5);
            this.labelMode.Margin = new Padding(0, 3, 4, 0);
            this.labelMode.Name = "labelMode";
            this.labelMode.Size = new System.Drawing.Size(80, 16);
            this.labelMode.TabIndex = 0;
            this.labelMode.Text = "工作模式:";
            // 
            // comboBoxMode
            // 
            this.comboBoxMode.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxMode.Items.AddRange(new object[] { "未设置", "RTU主站", "RTU从站", "ASCII主站", "ASCII从站" });
            this.comboBoxMode.Location = new System.Drawing.Point(150, 2);
            this.comboBoxMode.Margin = new Padding(0);
            this.comboBoxMode.Name = "comboBoxMode";
            this.comboBoxMode.Size = new System.Drawing.Size(239, 24);
            this.comboBoxMode.TabIndex = 1;
            this.comboBoxMode.SelectedIndexChanged += new EventHandler(this.ComboBoxMode_SelectedIndexChanged);
            // 
            // labelFrame
            // 
            this.labelFrame.AutoSize = true;
            this.labelFrame.Location = new System.Drawing.Point(10, 37);
            this.labelFrame.Margin = new Padding(0, 3, 4, 0);
            this.labelFrame.Name = "labelFrame";
            this.labelFrame.Size = new System.Drawing.Size(64, 16);
            this.labelFrame.TabIndex = 2;
            this.labelFrame.Text = "帧格式:";
            // 
            // comboBoxFrame
            // 
            this.comboBoxFrame.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxFrame.Items.AddRange(new object[] { "RTU", "ASCII" });
            this.comboBoxFrame.Location = new System.Drawing.Point(150, 34);
            this.comboBoxFrame.Margin = new Padding(0);
            this.comboBoxFrame.Name = "comboBoxFrame";
            this.comboBoxFrame.Size = new System.Drawing.Size(239, 24);
            this.comboBoxFrame.TabIndex = 3;
            this.comboBoxFrame.SelectedIndexChanged += new EventHandler(this.comboBoxFrame_SelectedIndexChanged);
            // 
            // labelBaudrate
            // 
            this.labelBaudrate.AutoSize = true;
            this.labelBaudrate.Location = new System.Drawing.Point(10, 69);
            this.labelBaudrate.Margin = new Padding(0, 3, 4, 0);
            this.labelBaudrate.Name = "labelBaudrate";
            this.labelBaudrate.Size = new System.Drawing.Size(64, 16);
            this.labelBaudrate.TabIndex = 4;
            this.labelBaudrate.Text = "波特率:";
            // 
            // comboBoxBaudrate
            // 
            this.comboBoxBaudrate.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxBaudrate.Items.AddRange(new object[] { "2400", "4800", "9600", "19200", "38400", "57600", "115200", "230400", "460800", "921600" });
            this.comboBoxBaudrate.Location = new System.Drawing.Point(150, 66);
            this.comboBoxBaudrate.Margin = new Padding(0);
            this.comboBoxBaudrate.Name = "comboBoxBaudrate";
            this.comboBoxBaudrate.Size = new System.Drawing.Size(239, 24);
            this.comboBoxBaudrate.TabIndex = 5;
            this.comboBoxBaudrate.SelectedIndexChanged += new EventHandler(this.OnLeaveHandler);
            // 
            // labelDatabits
            // 
            this.labelDatabits.AutoSize = true;
            this.labelDatabits.Location = new System.Drawing.Point(10, 101);
            this.labelDatabits.Margin = new Padding(0, 3, 4, 0);
            this.labelDatabits.Name = "labelDatabits";
            this.labelDatabits.Size = new System.Drawing.Size(64, 16);
            this.labelDatabits.TabIndex = 6;
            this.labelDatabits.Text = "数据位:";
            // 
            // comboBoxDatabits
            // 
            this.comboBoxDatabits.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxDatabits.Items.AddRange(new object[] { "7", "8" });
            this.comboBoxDatabits.Location = new System.Drawing.Point(150, 98);
            this.comboBoxDatabits.Margin = new Padding(0);
            this.comboBoxDatabits.Name = "comboBoxDatabits";
            this.comboBoxDatabits.Size = new System.Drawing.Size(239, 24);
            this.comboBoxDatabits.TabIndex = 7;
            this.comboBoxDatabits.SelectedIndexChanged += new EventHandler(this.OnLeaveHandler);
            // 
            // labelStopbits
            // 
            this.labelStopbits.AutoSize = true;
            this.labelStopbits.Location = new System.Drawing.Point(10, 133);
            this.labelStopbits.Margin = new Padding(0, 3, 4, 0);
            this.labelStopbits.Name = "labelStopbits";
            this.labelStopbits.Size = new System.Drawing.Size(64, 16);
            this.labelStopbits.TabIndex = 8;
            this.labelStopbits.Text = "停止位:";
            // 
            // comboBoxStopbits
            // 
            this.comboBoxStopbits.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxStopbits.Items.AddRange(new object[] { "1", "2" });
            this.comboBoxStopbits.Location = new System.Drawing.Point(150, 130);
            this.comboBoxStopbits.Margin = new Padding(0);
            this.comboBoxStopbits.Name = "comboBoxStopbits";
            this.comboBoxStopbits.Size = new System.Drawing.Size(239, 24);
            this.comboBoxStopbits.TabIndex = 9;
            this.comboBoxStopbits.SelectedIndexChanged += new EventHandler(this.OnLeaveHandler);
            // 
            // labelParity
            // 
            this.labelParity.AutoSize = true;
            this.labelParity.Location = new System.Drawing.Point(10, 165);
            this.labelParity.Margin = new Padding(0, 3, 4, 0);
            this.labelParity.Name = "labelParity";
            this.labelParity.Size = new System.Drawing.Size(64, 16);
            this.labelParity.TabIndex = 10;
            this.labelParity.Text = "校验位:";
            // 
            // comboBoxParity
            // 
            this.comboBoxParity.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxParity.Items.AddRange(new object[] { "None", "Odd", "Even" });
            this.comboBoxParity.Location = new System.Drawing.Point(150, 162);
            this.comboBoxParity.Margin = new Padding(0);
            this.comboBoxParity.Name = "comboBoxParity";
            this.comboBoxParity.Size = new System.Drawing.Size(239, 24);
            this.comboBoxParity.TabIndex = 11;
            this.comboBoxParity.SelectedIndexChanged += new EventHandler(this.OnLeaveHandler);
            // 
            // labelCmdInterval
            // 
            this.labelCmdInterval.AutoSize = true;
            this.labelCmdInterval.Location = new System.Drawing.Point(10, 197);
            this.labelCmdInterval.Margin = new Padding(0, 3, 4, 0);
            this.labelCmdInterval.Name = "labelCmdInterval";
            this.labelCmdInterval.Size = new System.Drawing.Size(112, 16);
            this.labelCmdInterval.TabIndex = 12;
            this.labelCmdInterval.Text = "命令间隔(ms):";
            // 
            // textBoxCmdInterval
            // 
            this.textBoxCmdInterval.Location = new System.Drawing.Point(150, 194);
            this.textBoxCmdInterval.Margin = new Padding(0);
            this.textBoxCmdInterval.Name = "textBoxCmdInterval";
            this.textBoxCmdInterval.Size = new System.Drawing.Size(239, 26);
            this.textBoxCmdInterval.TabIndex = 13;
            this.textBoxCmdInterval.Text = "0";
            this.textBoxCmdInterval.KeyPress += new KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxCmdInterval.Leave += new EventHandler(this.OnLeaveHandler);
            // 
            // labelPollCycle
            // 
            this.labelPollCycle.AutoSize = true;
            this.labelPollCycle.Location = new System.Drawing.Point(10, 229);
            this.labelPollCycle.Margin = new Padding(0, 3, 4, 0);
            this.labelPollCycle.Name = "labelPollCycle";
            this.labelPollCycle.Size = new System.Drawing.Size(112, 16);
            this.labelPollCycle.TabIndex = 14;
            this.labelPollCycle.Text = "轮询周期(ms):";
            // 
            // textBoxPollCycle
            // 
            this.textBoxPollCycle.Location = new System.Drawing.Point(150, 226);
            this.textBoxPollCycle.Margin = new Padding(0);
            this.textBoxPollCycle.Name = "textBoxPollCycle";
            this.textBoxPollCycle.Size = new System.Drawing.Size(239, 26);
            this.textBoxPollCycle.TabIndex = 15;
            this.textBoxPollCycle.Text = "1000";
            this.textBoxPollCycle.KeyPress += new KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxPollCycle.Leave += new EventHandler(this.OnLeaveHandler);
            // 
            // labelTimeout
            // 
            this.labelTimeout.AutoSize = true;
            this.labelTimeout.Location = new System.Drawing.Point(10, 261);
            this.labelTimeout.Margin = new Padding(0, 3, 4, 0);
            this.labelTimeout.Name = "labelTimeout";
            this.labelTimeout.Size = new System.Drawing.Size(80, 16);
            this.labelTimeout.TabIndex = 16;
            this.labelTimeout.Text = "超时(ms):";
            // 
            // textBoxTimeout
            // 
            this.textBoxTimeout.Location = new System.Drawing.Point(150, 258);
            this.textBoxTimeout.Margin = new Padding(0);
            this.textBoxTimeout.Name = "textBoxTimeout";
            this.textBoxTimeout.Size = new System.Drawing.Size(239, 26);
            this.textBoxTimeout.TabIndex = 17;
            this.textBoxTimeout.Text = "1000";
            this.textBoxTimeout.KeyPress += new KeyPressEventHandler(this.textBoxDigitOnly_KeyPress);
            this.textBoxTimeout.Leave += new EventHandler(this.OnLeaveHandler);
            // 
            // labelSlaveAddresses
            // 
            this.labelSlaveAddresses.AutoSize = true;
            this.labelSlaveAddresses.Location = new System.Drawing.Point(10, 293);
            this.labelSlaveAddresses.Margin = new Padding(0, 3, 4, 0);
            this.labelSlaveAddresses.Name = "labelSlaveAddresses";
            this.labelSlaveAddresses.Size = new System.Drawing.Size(96, 16);
            this.labelSlaveAddresses.TabIndex = 18;
            this.labelSlaveAddresses.Text = "负责从站号:";
            // 
            // textBoxSlaveAddresses
            // 
            this.textBoxSlaveAddresses.Location = new System.Drawing.Point(150, 290);
            this.textBoxSlaveAddresses.Margin = new Padding(0);
            this.textBoxSlaveAddresses.Name = "textBoxSlaveAddresses";
            this.textBoxSlaveAddresses.Size = new System.Drawing.Size(239, 26);
            this.textBoxSlaveAddresses.TabIndex = 19;
            this.textBoxSlaveAddresses.TextChanged += new EventHandler(this.validateAddressesBox);
            this.textBoxSlaveAddresses.KeyPress += new KeyPressEventHandler(this.textBoxAddresses_KeyPress);
            this.textBoxSlaveAddresses.Leave += new EventHandler(this.OnLeaveHandler);
            // 
            // labelSlaveAddressesTip
            // 
            this.tableLayout.SetColumnSpan(this.labelSlaveAddressesTip, 2);
            this.labelSlaveAddressesTip.ForeColor = System.Drawing.Color.Gray;
            this.labelSlaveAddressesTip.Location = new System.Drawing.Point(150, 326);
            this.labelSlaveAddressesTip.Margin = new Padding(0, 4, 0, 0);
            this.labelSlaveAddressesTip.Name = "labelSlaveAddressesTip";
            this.labelSlaveAddressesTip.Size = new System.Drawing.Size(400, 117);
            this.labelSlaveAddressesTip.TabIndex = 20;
            this.labelSlaveAddressesTip.Text = "多个站号用逗号分隔，如 1,2,3（范围 1-247）；\r\n做主站（网关作 TCP 从站）按TCP端接收站号对应到串口站号。\r\n做从站（网关作 TCP 主站）按站号过滤数据，将站号与TCP主站配置对应。";
            // 
            // tableLayout
            // 
            this.tableLayout.ColumnCount = 3;
            this.tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140F));
            this.tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 240F));
            this.tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 170F));
            this.tableLayout.Controls.Add(this.labelMode, 0, 0);
            this.tableLayout.Controls.Add(this.comboBoxMode, 1, 0);
            this.tableLayout.Controls.Add(this.labelFrame, 0, 1);
            this.tableLayout.Controls.Add(this.comboBoxFrame, 1, 1);
            this.tableLayout.Controls.Add(this.labelBaudrate, 0, 2);
            this.tableLayout.Controls.Add(this.comboBoxBaudrate, 1, 2);
            this.tableLayout.Controls.Add(this.labelDatabits, 0, 3);
            this.tableLayout.Controls.Add(this.comboBoxDatabits, 1, 3);
            this.tableLayout.Controls.Add(this.labelStopbits, 0, 4);
            this.tableLayout.Controls.Add(this.comboBoxStopbits, 1, 4);
            this.tableLayout.Controls.Add(this.labelParity, 0, 5);
            this.tableLayout.Controls.Add(this.comboBoxParity, 1, 5);
            this.tableLayout.Controls.Add(this.labelCmdInterval, 0, 6);
            this.tableLayout.Controls.Add(this.textBoxCmdInterval, 1, 6);
            this.tableLayout.Controls.Add(this.labelPollCycle, 0, 7);
            this.tableLayout.Controls.Add(this.textBoxPollCycle, 1, 7);
            this.tableLayout.Controls.Add(this.labelTimeout, 0, 8);
            this.tableLayout.Controls.Add(this.textBoxTimeout, 1, 8);
            this.tableLayout.Controls.Add(this.labelSlaveAddresses, 0, 9);
            this.tableLayout.Controls.Add(this.textBoxSlaveAddresses, 1, 9);
            this.tableLayout.Controls.Add(this.labelSlaveAddressesTip, 1, 10);
            this.tableLayout.Location = new System.Drawing.Point(0, 26);
            this.tableLayout.Margin = new Padding(0);
            this.tableLayout.Name = "tableLayout";
            this.tableLayout.Padding = new Padding(10, 2, 0, 0);
            this.tableLayout.RowCount = 11;
            this.tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            this.tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            this.tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            this.tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            this.tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            this.tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            this.tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            this.tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            this.tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            this.tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 32F));
            this.tableLayout.RowStyles.Add(new RowStyle(SizeType.Absolute, 121F));
            this.tableLayout.Size = new System.Drawing.Size(539, 429);
            this.tableLayout.TabIndex = 22;
            // 
            // UserControlSerialPort
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.tableLayout);
            this.Controls.Add(this.labelTitle);
            this.Font = new System.Drawing.Font("宋体", 12F);
            this.Margin = new Padding(4);
            this.Name = "UserControlSerialPort";
            this.Size = new System.Drawing.Size(539, 455);
            this.tableLayout.ResumeLayout(false);
            this.tableLayout.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
