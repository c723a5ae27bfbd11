/*
 * Edits a TcpChannelConfig in place through seven numeric text boxes. LoadConfig copies the
 * config's values into the boxes and keeps a reference to the object. Leaving any box, or calling
 * Flush, re-parses every box and writes back only the values that parse and meet their lower
 * bound.
 */
using System;
using System.Windows.Forms;
using IxsaNor.BACnetMqttGateway.Config;
using IxsaNor.BACnetMqttGateway.Model;

namespace IxsaNor.BACnetMqttGateway.UserControls
{
    public partial class UserControlTcp : UserControl, IConfigFlush
    {
        private TcpChannelConfig _tcp;
        /// <summary>
        /// Set while LoadConfig fills the boxes, so SaveOnLeave does nothing until loading ends.
        /// </summary>
        private bool _loading;

        public UserControlTcp()
        {
            InitializeComponent();
        }

        public void LoadConfig(TcpChannelConfig tcp)
        {
            _loading = true;
            _tcp = tcp;
            textBoxMasterLocalPort.Text = tcp.MasterLocalPort.ToString();
            textBoxSlaveListenPort.Text = tcp.SlaveListenPort.ToString();
            textBoxMaxConnections.Text = tcp.MaxConnections.ToString();
            textBoxCmdInterval.Text = tcp.CommandIntervalMs.ToString();
            textBoxPollCycle.Text = tcp.PollCycleMs.ToString();
            textBoxTimeout.Text = tcp.TimeoutMs.ToString();
            // A null WriteRetry is shown as 1, so the next save stores 1.
            textBoxWriteRetry.Text = (tcp.WriteRetry ?? 1).ToString();
            _loading = false;
        }

        public void Flush()
        {
            // Commits edits in a box that still has focus, because its Leave event has not fired
            // yet.
            SaveOnLeave(null, EventArgs.Empty);
        }

        private void SaveOnLeave(object sender, EventArgs e)
        {
            if (_tcp == null || _loading) return;
            int v;

            // Text that fails to parse (including an empty box) or falls below the bound keeps the
            // old value. For example, "0" is accepted here and for interval and retry, but "0"
            // fails v > 0 for the other four fields.
            if (int.TryParse(textBoxMasterLocalPort.Text, out v) && v >= 0)
                _tcp.MasterLocalPort = v;
            if (int.TryParse(textBoxSlaveListenPort.Text, out v) && v > 0)
                _tcp.SlaveListenPort = v;
            if (int.TryParse(textBoxMaxConnections.Text, out v) && v > 0)
                _tcp.MaxConnections = v;
            if (int.TryParse(textBoxCmdInterval.Text, out v) && v >= 0)
                _tcp.CommandIntervalMs = v;
            if (int.TryParse(textBoxPollCycle.Text, out v) && v > 0)
                _tcp.PollCycleMs = v;
            if (int.TryParse(textBoxTimeout.Text, out v) && v > 0)
                _tcp.TimeoutMs = v;
            if (int.TryParse(textBoxWriteRetry.Text, out v) && v >= 0)
                _tcp.WriteRetry = v;
        }

        private void textBoxDigitOnly_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Character code 8 is backspace; it is let through so digits can still be deleted.
            if (!char.IsDigit(e.KeyChar) && e.KeyChar != 8) e.Handled = true;
        }
    }
}
