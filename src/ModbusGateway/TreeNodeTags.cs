using System.Collections.Generic;
using IxsaNor.ModbusGateway.Model;
using System.Windows.Forms;

namespace IxsaNor.ModbusGateway
{
    /// <summary>
    /// 串口节点的扩展信息
    /// </summary>
    public class SerialNodeTag
    {
        /// <summary>
        /// 串口名
        /// </summary>
        public string PortName;

        /// <summary>
        /// 是否用于映射模式
        /// </summary>
        public bool IsMapping;

        /// <summary>
        /// 串口信息
        /// </summary>
        public SerialConfig Serial;

        /// <summary>
        /// 串口节点
        /// </summary>
        public TreeNode Node;
    }

    /// <summary>
    /// 主站主机节点信息
    /// </summary>
    public class MasterNodeTag
    {
        /// <summary>
        /// 主机信息
        /// </summary>
        public MasterSlaveConfig Master;

        /// <summary>
        /// 主机列表
        /// </summary>
        public List<MasterSlaveConfig> Container;

        /// <summary>
        /// 是否为TCP主机节点
        /// </summary>
        public bool IsTcp;

        /// <summary>
        /// 主机树节点
        /// </summary>
        public TreeNode Node;
    }

    /// <summary>
    /// 从站节点
    /// </summary>
    public class SlaveNodeTag
    {
        /// <summary>
        /// 从机信息
        /// </summary>
        public SlaveBaseConfig Slave;

        /// <summary>
        /// 节点的标题
        /// </summary>
        public string Title;

        /// <summary>
        /// 该配置节点的TCP节点设置
        /// </summary>
        public TcpConfig Tcp;
    }

    /// <summary>
    /// 一个点位节点
    /// </summary>
    public class RequestNodeTag
    {
        /// <summary>
        /// 通讯点位信息
        /// </summary>
        public MasterRequestConfig Request;
    }

    /// <summary>
    /// TCP配置节点
    /// </summary>
    public class TcpNodeTag
    {
        /// <summary>
        /// TCP模式下的配置信息
        /// </summary>
        public TcpConfig Tcp;
    }

    /// <summary>
    /// 透传配对
    /// </summary>
    public class PairNodeTag
    {
        /// <summary>
        /// 配对信息
        /// </summary>
        public PairConfig Pair;

        /// <summary>
        /// 配对节点
        /// </summary>
        public TreeNode Node;
    }

    /// <summary>
    /// 透传配置节点
    /// </summary>

    public class PassthroughNodeTag
    {
        // empty tag - used as marker node
    }

    /// <summary>
    /// TCP配置节点（透传模式下的监听配置）
    /// </summary>

    public class TcpConfigNodeTag
    {
        // empty tag - used as marker node
    }

    /// <summary>
    /// 配置命名空间
    /// </summary>

    public class SectionNodeTag
    {
        /// <summary>
        /// 配置命名空间名称
        /// </summary>
        public string Section;

    }

    /// <summary>
    /// 配置文件映射树节点
    /// </summary>

    public class NetConfigNodeTag
    {
        // empty tag - used as marker node
    }

    /// <summary>
    /// Marker tag for the devices group node; like the other empty tags, the node's role is told
    /// only by the tag's type.
    /// </summary>
    public class DevicesNodeTag
    {
        // empty tag - used as marker node
    }
}
