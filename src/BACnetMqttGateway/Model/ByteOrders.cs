/*
 * Checks byte-order strings against a fixed list of four layouts and falls back to "DCBA" for any
 * value not in that list.
 */
namespace IxsaNor.BACnetMqttGateway.Model
{
    public static class ByteOrders
    {
        public const string Default = "DCBA";
        public static readonly string[] Items = new[] { "ABCD", "DCBA", "BADC", "CDAB" };

        public static bool IsValid(string v)
        {
            foreach (var x in Items) if (x == v) return true;
            return false;
        }

        public static string Normalize(string v)
        {
            return IsValid(v) ? v : Default;
        }

        public static int IndexOf(string v)
        {
            for (int i = 0; i < Items.Length; i++) if (Items[i] == v) return i;
            // For null or unlisted input this recurses once on Default, which is in Items, so it
            // returns 1.
            return IndexOf(Default);
        }
    }
}
