/*
 * Edits the settings of one master connection through text boxes bound to a MasterConfig.
 * LoadConfig fills the boxes from the config and shows defaults for missing values, with a loading
 * flag that blocks write-back. Each box's Leave event, and Flush, write trimmed text and accepted
 * numbers back into that same MasterConfig object.
 */
using System;
using System.Windows.Forms;
using IxsaNor.BACnetMqttGateway.Config;
using IxsaNor.BACnetMqttGateway.Model;

namespace IxsaNor.BACnetMqttGateway.UserControls
{
    /// <summary>
    /// 主站参数编辑面板（= 一条 TCP 连接）：主站名 / 从站 IP / 从站端口 / 超时 / 命令间隔 / 轮询周期。
    /// </summary>
    public partial class UserControlTcpMaster : UserControl, IConfigFlush
    {
        private MasterConfig _master;
        /// <summary>
        /// True only while LoadConfig fills the boxes, so any SaveOnLeave call in that window
        /// changes nothing.
        /// </summary>
        private bool _loading;

        public UserControlTcpMaster()
        {
            InitializeComponent();
        }

        public void LoadConfig(MasterConfig master, string autoName)
        {
            _loading = true;
            _master = master;

            // A null or empty name shows autoName, which reaches the config only once SaveOnLeave
            // runs.
            textBoxName.Text = string.IsNullOrEmpty(master.Name) ? autoName : master.Name;
            textBoxSlaveIp.Text = master.SlaveIp ?? "";
            // The defaults 502, 1000, 0 and 500 are only shown; the config's nullable fields stay
            // null until a save parses them.
            textBoxSlavePort.Text = (master.SlavePort.HasValue ? master.SlavePort.Value : 502).ToString();
            textBoxTimeout.Text = (master.TimeoutMs.HasValue ? master.TimeoutMs.Value : 1000).ToString();
            textBoxCmdInterval.Text = (master.CommandIntervalMs.HasValue ? master.CommandIntervalMs.Value : 0).ToString();
            textBoxPollCycle.Text = (master.PollCycleMs.HasValue ? master.PollCycleMs.Value : 500).ToString();

            _loading = false;
        }

        /// <summary>供外部调用：兜底同步当前输入。</summary>
        public void Flush()
        {
            SaveOnLeave(null, EventArgs.Empty);
        }

        private void SaveOnLeave(object sender, EventArgs e)
        {
            if (_master == null || _loading) return;
            _master.Name = textBoxName.Text.Trim();
            _master.SlaveIp = textBoxSlaveIp.Text.Trim();
            int v;
            // Empty or rejected text keeps the earlier value. For example, a port of "0" is
            // ignored, while the command interval accepts 0.
            if (int.TryParse(textBoxSlavePort.Text, out v) && v > 0) _master.SlavePort = v;
            if (int.TryParse(textBoxTimeout.Text, out v) && v > 0) _master.TimeoutMs = v;
            if (int.TryParse(textBoxCmdInterval.Text, out v) && v >= 0) _master.CommandIntervalMs = v;
            if (int.TryParse(textBoxPollCycle.Text, out v) && v > 0) _master.PollCycleMs = v;
        }

        private void textBoxDigitOnly_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Backspace passes so digits can be deleted. Pasted text skips this filter, so
            // SaveOnLeave still checks with TryParse.
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != '\b')
                e.Handled = true;
        }
    }
}
