/*
 * Callback contract: update gets an untyped ArrayList, result gets a Result.
 */
using System.Collections;

namespace IxsaNor.TCP_IEC104.Udp
{
    public interface UdpInterface
    {
        void update(ArrayList r);
        void result(Result r);
    }
}
