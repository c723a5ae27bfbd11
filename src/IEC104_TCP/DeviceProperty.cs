using System.Collections.Generic;

namespace IxsaNor.IEC104_TCP
{
    /// <summary>
    /// 设备及其数据点（由设备页面填写，供导入数据点使用）
    /// </summary>
    public class DeviceProperty
    {
        public string name;
        /// <summary>
        /// Starts empty, so loops need no null check; a device with no points adds no rows.
        /// </summary>
        public List<DataPointProperty> dataPoints = new List<DataPointProperty>();
    }
}
