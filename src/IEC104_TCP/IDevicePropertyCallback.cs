/*
 * Callback that supplies a list of DeviceProperty objects on request.
 */
using System.Collections.Generic;

namespace IxsaNor.IEC104_TCP
{
    public interface IDevicePropertyCallback
    {
        List<DeviceProperty> OnGetDeviceProperty();
    }
}
