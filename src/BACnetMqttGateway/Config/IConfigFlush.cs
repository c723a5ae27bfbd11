/*
 * Interface with a single Flush method for configuration implementers.
 */
namespace IxsaNor.BACnetMqttGateway.Config
{
    public interface IConfigFlush
    {
        void Flush(); 
    }
}
