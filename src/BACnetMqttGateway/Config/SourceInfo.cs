using System;
using Newtonsoft.Json.Linq;
using IxsaNor.BACnetMqttGateway.Model;

namespace IxsaNor.BACnetMqttGateway.Config
{
    /// <summary>一个点表变量源的描述信息</summary>
    public class SourceInfo
    {
        /// <summary>唯一的源路径</summary>
        public string Path;

        /// <summary>变量名</summary>
        public string Name;

        /// <summary>变量的数据类型（bool/int16/float32/...）</summary>
        public string Type;

        /// <summary>所属者的名称</summary>
        public string Owner;

        /// <summary>桥接变量引用的源，非桥接变量为 null</summary>
        public string BridgeSrc;

        /// <summary>该源可写</summary>
        public bool Writable;
    }
}
