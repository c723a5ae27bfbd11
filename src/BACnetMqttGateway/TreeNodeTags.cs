#region Using Directives

using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Threading;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing.Text;
using Newtonsoft.Json;
using IxsaNor.BACnetMqttGateway.Model;

using Timer = System.Windows.Forms.Timer;

#endregion

namespace IxsaNor.BACnetMqttGateway
{
    /// <summary>
    /// 配置树节点的业务标签，按对象类型区分。
    /// </summary>
    public class SerialNodeTag
    {
        public String PortName;
        public SerialPortConfig Serial;
        public TreeNode Node;
    }

    public class ExternalSlaveNodeTag
    {
        public ExternalSlaveConfig Slave;
        /// <summary>该外部从站所在的列表（用于删除/上下移动）</summary>
        public List<ExternalSlaveConfig> Container;
        /// <summary>是否位于 TCP 通道分支</summary>
        public Boolean IsTcp;
        public Int32 Index;
        /// <summary>默认命名回退值</summary>
        public String AutoName;
        public TreeNode Node;
    }

    public class TcpMasterNodeTag
    {
        public MasterConfig Master;
        /// <summary>该主站所在的列表（用于删除/上下移动）</summary>
        public List<MasterConfig> Container;
        public Int32 Index;
        public TreeNode Node;
    }

    public class SlaveNodeTag
    {
        public SlaveConfig Slave;
        /// <summary>节点标题前缀</summary>
        public String Title;
        /// <summary>默认命名回退值</summary>
        public String AutoName;
        /// <summary>所在 TCP 通道</summary>
        public TcpChannelConfig Tcp;
        public TreeNode Node;
    }

    public class TcpNodeTag { }
    public class VirtualNodeTag { }

    public class BacnetNodeTag
    {
        public String Section;
        public String ObjectType;
    }

    public class MqttNodeTag
    {
        public MqttConnector Connector;
        public TreeNode Node;
    }

    public class MqttGroupNodeTag
    {
        public MqttGroupConfig Group;
        public MqttConnector Connector;
        public TreeNode Node;
    }

    public class NetConfigNodeTag { }
    public class DevicesNodeTag { }

    /// <summary>
    /// 将 TextWriter 输出重定向到 TextBox 的适配器（线程安全）。
    /// </summary>
    public class TextBoxWriter : TextWriter
    {
        /// <summary>
        /// Holds the target control; every write is marshalled onto the thread that owns it.
        /// </summary>
        private TextBox _textBox;

        public TextBoxWriter(TextBox textBox)
        {
            _textBox = textBox;
        }

        public override void Write(char value)
        {
            // Calls from a worker thread are queued with BeginInvoke rather than Invoke, so a
            // logging thread never blocks waiting on the UI thread.
            if (_textBox.InvokeRequired)
            {
                // The char is captured by the lambda, so each queued call appends its own
                // character even if the writer has moved on.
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
                // Queued appends from one thread run in the order they were posted, so text from a
                // single worker keeps its order.
                _textBox.BeginInvoke(new Action(() => _textBox.AppendText(value)));
            }
            else
            {
                _textBox.AppendText(value);
            }
        }

        /// <summary>
        /// The newline is appended in the same call, so a line and its terminator can't be split by
        /// another thread's output.
        /// </summary>
        public override void WriteLine(string value)
        {
            if (_textBox.InvokeRequired)
            {
                _textBox.BeginInvoke(new Action(() => _textBox.AppendText(value + Environment.NewLine)));
            }
            else
            {
                _textBox.AppendText(value + Environment.NewLine);
            }
        }

        /// <summary>
        /// Reports UTF-8 only for callers that ask; the text goes straight into the control as .NET
        /// strings.
        /// </summary>
        public override Encoding Encoding
        {
            get { return Encoding.UTF8; }
        }
    }
}
