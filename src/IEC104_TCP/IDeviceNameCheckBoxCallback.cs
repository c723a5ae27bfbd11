/*
 * Callback returning a bool for a given device name string.
 */
namespace IxsaNor.IEC104_TCP
{
    public interface IDeviceNameCheckBoxCallback
    {
        bool OnCheckDevice(string name);
    }
}
