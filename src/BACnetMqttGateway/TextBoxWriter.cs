/*
 * TextWriter that appends everything written to it to a TextBox. From a thread other than the
 * box's own, each write is posted with BeginInvoke and returns before the text appears; posted
 * appends run on the UI thread in the order they were posted.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace IxsaNor.BACnetMqttGateway
{
    /// <summary>
    /// 将 TextWriter 输出重定向到 TextBox 的适配器（线程安全）。
    /// </summary>
    public class TextBoxWriter : TextWriter
    {
        private TextBox _textBox;

        public TextBoxWriter(TextBox textBox)
        {
            _textBox = textBox;
        }

        public override void Write(char value)
        {
            if (_textBox.InvokeRequired)
            {
                // BeginInvoke does not wait, so a busy UI thread never blocks the writer; the char
                // is captured in the lambda.
                _textBox.BeginInvoke(new Action(() => _textBox.AppendText(value.ToString())));
            }
            else
            {
                _textBox.AppendText(value.ToString());
            }
        }

        public override void Write(string value)
        {
            if (_textBox.InvokeRequired)
            {
                _textBox.BeginInvoke(new Action(() => _textBox.AppendText(value)));
            }
            else
            {
                _textBox.AppendText(value);
            }
        }

        public override void WriteLine(string value)
        {
            if (_textBox.InvokeRequired)
            {
                // The line break is Environment.NewLine and is added in the same append, so the
                // text and its break are never split by another write.
                _textBox.BeginInvoke(new Action(() => _textBox.AppendText(value + Environment.NewLine)));
            }
            else
            {
                _textBox.AppendText(value + Environment.NewLine);
            }
        }

        public override Encoding Encoding
        {
            // Only reports UTF-8 to callers that ask; text reaches the box as .NET strings with no
            // encoding step.
            get { return Encoding.UTF8; }
        }
    }
}
