/*
 * Redirects TextWriter output into a WinForms TextBox, posting each append to the control's UI
 * thread with BeginInvoke when called from another thread.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace IxsaNor.ModbusGateway
{
    public class TextBoxWriter : TextWriter
    {
        private TextBox _textBox;

        public TextBoxWriter(TextBox textBox) {
            _textBox = textBox;
        }

        public override void Write(char value) {
            if (_textBox.InvokeRequired) {
                // BeginInvoke returns at once, so each character queues its own call, and the
                // queued appends run in call order.
                _textBox.BeginInvoke(new Action(() => _textBox.AppendText(value.ToString())));
            }
            else {
                _textBox.AppendText(value.ToString());
            }
        }

        public override void Write(string value) {
            if (_textBox.InvokeRequired) {
                _textBox.BeginInvoke(new Action(() => _textBox.AppendText(value)));
            }
            else {
                _textBox.AppendText(value);
            }
        }

        /// <summary>
        /// The text and Environment.NewLine are appended in one call, so other queued writes cannot
        /// split them.
        /// </summary>
        public override void WriteLine(string value) {
            if (_textBox.InvokeRequired) {
                _textBox.BeginInvoke(new Action(() => _textBox.AppendText(value + Environment.NewLine)));
            }
            else {
                _textBox.AppendText(value + Environment.NewLine);
            }
        }

        public override Encoding Encoding {
            // The encoding is only reported to callers, since text reaches the TextBox as .NET
            // strings without being encoded.
            get { return Encoding.UTF8; }
        }
    }
}
