/*
 * Callback that returns a Json.NET JArray when asked for tags.
 */
using Newtonsoft.Json.Linq;

namespace IxsaNor.IEC104_TCP
{
    public interface IMqttTagGetCallback
    {
        JArray GetMqttTag();
    }
}
