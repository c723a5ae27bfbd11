namespace IxsaNor.IEC104_TCP
{
    /// <summary>
    /// 数据点属性：tag 保存所属设备名称，markSelected 为导入窗口中的勾选状态
    /// </summary>
    public class DataPointProperty
    {
        public string name;
        public string dataType;
        public int modbusAddr;
        /// <summary>
        /// Typed object, so readers must cast. ImportDataForm never reads it.
        /// </summary>
        public object tag;
        /// <summary>
        /// Sets the initial checkbox state; only 导入 writes it back.
        /// </summary>
        public bool markSelected;
        public string address;
    }
}
