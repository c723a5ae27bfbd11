/*
 * Edits one serial-to-TCP pair held in a PairConfig. LoadConfig passes the serial part to the
 * embedded serial editor and copies the TCP fields into text boxes. Flush, or leaving any text
 * box, writes those boxes back into the same object. The serial editor's ModeChanged event re-runs
 * updateTcpEnable, so which TCP boxes are editable follows the serial side's slave flag. After
 * loading and after each Leave, PortConflictChecker is asked about the listen port, and any name
 * it returns is shown in red.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IxsaNor.ModbusGateway.Config;
using IxsaNor.ModbusGateway.Model;
namespace IxsaNor.ModbusGateway.UserControls
{
    public class UserControlPair : UserControl, IConfigFlush
    {
        private PairConfig _pair;

        /// <summary>
        /// True while LoadConfig fills the boxes; saveTcp returns early while it is set.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// Set by the owning form. It receives the TCP listen port and the serial port and returns
        /// a conflicting name, or null for none. If it is left null, no error is ever shown.
        /// </summary>
        public Func<int, string, string> PortConflictChecker;

        private IContainer components;

        private Label labelTitle;

        private UserControlSerialPort serialEditor;

        private GroupBox groupBoxTcp;

        private Label labelTcpMode;

        private Label labelIp;

        private TextBox textBoxIp;

        private Label labelPort;

        private TextBox textBoxPort;

        private Label labelListenPort;

        private TextBox textBoxListenPort;

        private Label labelMaxConn;

        private TextBox textBoxMaxConn;

        private Label labelPortError;

        private TableLayoutPanel tableLayoutPanel1;

        private void serialEditor_ModeChanged()
        {
            updateTcpEnable();
        }

        public UserControlPair()
        {
            InitializeComponent();
        }

        public void LoadConfig(PairConfig pair)
        {
            _loading = true;
            _pair = pair;
            // 连接方式由模式联动自动决定, 不暴露成独立下拉框
            SerialPanelOptions opts = new SerialPanelOptions();
            opts.ShowTiming = false;
            serialEditor.LoadConfig(pair.Serial, opts);
            if (pair.Tcp == null)
            {
                // A missing Tcp section is created on the passed object itself, so the caller's
                // config changes even if Flush is never called.
                pair.Tcp = new PassthroughTcpConfig();
            }
            textBoxIp.Text = pair.Tcp.Ip;
            textBoxPort.Text = pair.Tcp.Port.ToString();
            textBoxListenPort.Text = pair.Tcp.ListenPort.ToString();
            textBoxMaxConn.Text = pair.Tcp.MaxConnections.ToString();
            updateTcpEnable();
            _loading = false;
            // Runs only after _loading is cleared.
            refreshPortError();
        }

        public void Flush()
        {
            // The serial editor saves its own part first, then the TCP boxes are written.
            serialEditor.Flush();
            saveTcp();
        }

        /// <summary>
        /// 主从模式联动: 串口做主站 -> 网关做 TCP 从站(监听侧); 串口做从站 -> 网关做 TCP 客户端.
        /// 连接方式成了由模式派生的隐元, 故界面不提供 TcpControl 下拉, 而是用一条灰字提示.
        /// </summary>
        private void updateTcpEnable()
        {
            if (_pair != null)
            {
                bool serialSlave = _pair.Serial.IsSlaveMode;
                // If the serial side is a slave, IP and Port are enabled and ListenPort and
                // MaxConn are disabled. A serial master gives the reverse.
                textBoxIp.Enabled = serialSlave;
                textBoxPort.Enabled = serialSlave;
                textBoxListenPort.Enabled = !serialSlave;
                textBoxMaxConn.Enabled = !serialSlave;
                labelTcpMode.Text = (serialSlave
                    ? "串口做从站 -> 网关作为 TCP 主站，主动连接外部 TCP 从站"
                    : "串口做主站 -> 网关作为 TCP 从站，监听外部 TCP 主站");
            }
        }

        private void saveTcp()
        {
            if (_pair == null || _loading)
            {
                return;
            }
            if (_pair.Tcp == null)
            {
                _pair.Tcp = new PassthroughTcpConfig();
            }
            _pair.Tcp.Ip = textBoxIp.Text.Trim();
            int port;
            // An empty box, or a number too large for int such as "99999999999", fails TryParse
            // and leaves the stored value unchanged.
            if (int.TryParse(textBoxPort.Text, out port))
            {
                _pair.Tcp.Port = port;
            }
            int listenPort;
            if (int.TryParse(textBoxListenPort.Text, out listenPort))
            {
                _pair.Tcp.ListenPort = listenPort;
            }
            int maxConn;
            if (int.TryParse(textBoxMaxConn.Text, out maxConn))
            {
                _pair.Tcp.MaxConnections = maxConn;
            }
        }

        private void refreshPortError()
        {
            if (labelPortError == null || _pair == null || _pair.Serial == null)
            {
                return;
            }
            string conflict = null;
            // With no checker or no Tcp section, conflict stays null and the label is hidden.
            if (PortConflictChecker != null && _pair.Tcp != null)
            {
                conflict = PortConflictChecker(_pair.Tcp.ListenPort, _pair.Serial.Port);
            }
            // If the checker returns "COM3", the label reads "与 COM3 监听端口相同".
            labelPortError.Text = (conflict == null ? "" : "与 " + conflict + " 监听端口相同");
            labelPortError.Visible = conflict != null;
        }

        private void onLeave(object sender, EventArgs e)
        {
            saveTcp();
            refreshPortError();
        }

        private void digitOnly(object sender, KeyPressEventArgs e)
        {
            // Only digits and backspace reach the box. Other keys are marked handled and dropped.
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

        private void InitializeComponent()
        {
            labelTitle = new Label();
            serialEditor = new UserControlSerialPort();
            groupBoxTcp = new GroupBox();
            tableLayoutPanel1 = new TableLayoutPanel();
            labelIp = new Label();
            labelPort = new Label();
            textBoxMaxConn = new TextBox();
            textBoxListenPort = new TextBox();
            textBoxPort = new TextBox();
            textBoxIp = new TextBox();
            labelListenPort = new Label();
            labelMaxConn = new Label();
            labelTcpMode = new Label();
            labelPortError = new Label();
            groupBoxTcp.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            SuspendLayout();
            // labelTitle
            labelTitle.Dock = DockStyle.Top;
            labelTitle.Font = new Font("宋体", 12f, FontStyle.Bold);
            labelTitle.Location = new Point(0, 0);
            labelTitle.Margin = new Padding(4, 0, 4, 0);
            labelTitle.Name = "labelTitle";
            labelTitle.Padding = new Padding(7, 0, 0, 0);
            labelTitle.Size = new Size(693, 40);
            labelTitle.TabIndex = 2;
            labelTitle.Text = "串口与 TCP 配置";
            labelTitle.TextAlign = ContentAlignment.MiddleLeft;
            // serialEditor
            serialEditor.AutoSize = true;
            serialEditor.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            serialEditor.Dock = DockStyle.Top;
            serialEditor.Font = new Font("宋体", 12f);
            serialEditor.Location = new Point(0, 40);
            serialEditor.Margin = new Padding(4);
            serialEditor.Name = "serialEditor";
            serialEditor.Size = new Size(693, 455);
            serialEditor.TabIndex = 1;
            serialEditor.ModeChanged += serialEditor_ModeChanged;
            // groupBoxTcp
            groupBoxTcp.Controls.Add(labelPortError);
            groupBoxTcp.Controls.Add(tableLayoutPanel1);
            groupBoxTcp.Controls.Add(labelTcpMode);
            groupBoxTcp.Dock = DockStyle.Fill;
            groupBoxTcp.Location = new Point(0, 495);
            groupBoxTcp.Margin = new Padding(0);
            groupBoxTcp.Name = "groupBoxTcp";
            groupBoxTcp.Padding = new Padding(0);
            groupBoxTcp.Size = new Size(693, 145);
            groupBoxTcp.TabIndex = 0;
            groupBoxTcp.TabStop = false;
            groupBoxTcp.Text = "TCP 端参数";
            // tableLayoutPanel1
            tableLayoutPanel1.ColumnCount = 3;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 140f));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 240f));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            tableLayoutPanel1.Controls.Add(labelIp, 0, 0);
            tableLayoutPanel1.Controls.Add(labelPort, 0, 1);
            tableLayoutPanel1.Controls.Add(textBoxMaxConn, 1, 3);
            tableLayoutPanel1.Controls.Add(textBoxListenPort, 1, 2);
            tableLayoutPanel1.Controls.Add(textBoxPort, 1, 1);
            tableLayoutPanel1.Controls.Add(textBoxIp, 1, 0);
            tableLayoutPanel1.Controls.Add(labelListenPort, 0, 2);
            tableLayoutPanel1.Controls.Add(labelMaxConn, 0, 3);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 19);
            tableLayoutPanel1.Margin = new Padding(0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.Padding = new Padding(10, 0, 0, 0);
            tableLayoutPanel1.RowCount = 5;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 32f));
            tableLayoutPanel1.RowStyles.Add(new RowStyle());
            tableLayoutPanel1.Size = new Size(693, 126);
            tableLayoutPanel1.TabIndex = 10;
            // labelIp
            labelIp.Anchor = AnchorStyles.Left;
            labelIp.AutoSize = true;
            labelIp.Location = new Point(10, 7);
            labelIp.Margin = new Padding(0, 0, 4, 0);
            labelIp.Name = "labelIp";
            labelIp.Size = new Size(120, 16);
            labelIp.TabIndex = 1;
            labelIp.Text = "外部TCP从站IP:";
            // labelPort
            labelPort.Anchor = AnchorStyles.Left;
            labelPort.AutoSize = true;
            labelPort.Location = new Point(10, 37);
            labelPort.Margin = new Padding(0, 0, 4, 0);
            labelPort.Name = "labelPort";
            labelPort.Size = new Size(48, 16);
            labelPort.TabIndex = 3;
            labelPort.Text = "端口:";
            // textBoxMaxConn
            textBoxMaxConn.Location = new Point(150, 90);
            textBoxMaxConn.Margin = new Padding(0);
            textBoxMaxConn.Name = "textBoxMaxConn";
            textBoxMaxConn.Size = new Size(239, 26);
            textBoxMaxConn.TabIndex = 8;
            textBoxMaxConn.KeyPress += digitOnly;
            textBoxMaxConn.Leave += onLeave;
            // textBoxListenPort
            textBoxListenPort.Location = new Point(150, 60);
            textBoxListenPort.Margin = new Padding(0);
            textBoxListenPort.Name = "textBoxListenPort";
            textBoxListenPort.Size = new Size(239, 26);
            textBoxListenPort.TabIndex = 6;
            textBoxListenPort.KeyPress += digitOnly;
            textBoxListenPort.Leave += onLeave;
            // textBoxPort
            textBoxPort.Location = new Point(150, 30);
            textBoxPort.Margin = new Padding(0);
            textBoxPort.Name = "textBoxPort";
            textBoxPort.Size = new Size(239, 26);
            textBoxPort.TabIndex = 4;
            textBoxPort.KeyPress += digitOnly;
            textBoxPort.Leave += onLeave;
            // textBoxIp
            textBoxIp.Location = new Point(150, 2);
            textBoxIp.Margin = new Padding(0);
            textBoxIp.Name = "textBoxIp";
            textBoxIp.Size = new Size(239, 26);
            textBoxIp.TabIndex = 2;
            textBoxIp.Leave += onLeave;
            // labelListenPort
            labelListenPort.Anchor = AnchorStyles.Left;
            labelListenPort.AutoSize = true;
            labelListenPort.Location = new Point(10, 67);
            labelListenPort.Margin = new Padding(0, 0, 4, 0);
            labelListenPort.Name = "labelListenPort";
            labelListenPort.Size = new Size(80, 16);
            labelListenPort.TabIndex = 5;
            labelListenPort.Text = "监听端口:";
            // labelMaxConn
            labelMaxConn.Anchor = AnchorStyles.Left;
            labelMaxConn.AutoSize = true;
            labelMaxConn.Location = new Point(10, 97);
            labelMaxConn.Margin = new Padding(0, 0, 4, 0);
            labelMaxConn.Name = "labelMaxConn";
            labelMaxConn.Size = new Size(96, 16);
            labelMaxConn.TabIndex = 7;
            labelMaxConn.Text = "最大连接数:";
            // labelTcpMode
            labelTcpMode.AutoSize = true;
            labelTcpMode.ForeColor = Color.Gray;
            labelTcpMode.Location = new Point(17, 30);
            labelTcpMode.Margin = new Padding(4, 0, 4, 0);
            labelTcpMode.Name = "labelTcpMode";
            labelTcpMode.Size = new Size(0, 16);
            labelTcpMode.TabIndex = 0;
            // labelPortError
            labelPortError.ForeColor = Color.Red;
            labelPortError.Location = new Point(420, 79);
            labelPortError.Margin = new Padding(4, 0, 4, 0);
            labelPortError.Name = "labelPortError";
            labelPortError.Size = new Size(247, 27);
            labelPortError.TabIndex = 9;
            labelPortError.Visible = false;
            // UserControlPair
            AutoScaleDimensions = new SizeF(8f, 16f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(groupBoxTcp);
            Controls.Add(serialEditor);
            Controls.Add(labelTitle);
            Font = new Font("宋体", 12f);
            Margin = new Padding(4);
            Name = "UserControlPair";
            Size = new Size(693, 640);
            groupBoxTcp.ResumeLayout(false);
            groupBoxTcp.PerformLayout();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
