/*
 * Plain data classes, one per kind of configuration tree node, that link a node back to the
 * configuration objects it displays. Most hold references to the live config object and, where it
 * applies, the list containing it and its index there. Edits made through a tag therefore change
 * the configuration itself. The empty classes carry no data, so only their type tells one node
 * kind from another.
 */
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
        /// <summary>
        /// The node carrying this tag, kept so code that holds only the tag can reach the node.
        /// </summary>
        public TreeNode Node;
    }

    public class ExternalSlaveNodeTag
    {
        public ExternalSlaveConfig Slave;
        /// <summary>该外部从站所在的列表（用于删除/上下移动）</summary>
        public List<ExternalSlaveConfig> Container;
        /// <summary>是否位于 TCP 通道分支</summary>
        public Boolean IsTcp;
        /// <summary>
        /// Position of Slave within Container; it matches the list only as long as that list is not
        /// reordered or changed.
        /// </summary>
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
        /// <summary>
        /// Position of Master within Container, with the same dependence on the list staying
        /// unchanged.
        /// </summary>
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

    /// <summary>
    /// Empty marker tags: only their type identifies the node.
    /// </summary>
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
}
