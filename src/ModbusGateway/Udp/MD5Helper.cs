/*
 * Hashes text or a byte range with MD5 and returns the 16-byte digest as a 32-character uppercase
 * hex string. The string overload encodes its input as UTF-8 first, so it gives the same result as
 * the byte overload run over those UTF-8 bytes.
 */
using System.Security.Cryptography;
using System.Text;

namespace IxsaNor.ModbusGateway.Udp
{
    /// <summary>
    /// 常用 MD5 封装工具
    /// 用于计算字符串和字节数组的 MD5 值
    /// </summary>
    public static class MD5Helper
    {
        /// <summary>
        /// 获取字符串的 MD5 值
        /// </summary>
        /// <param name="input">输入字符串</param>
        /// <returns>MD5 值（32位大写十六进制字符串）</returns>
        public static string GetMd5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                // 将字符串按 UTF-8 编码转换为字节数组
                byte[] data = Encoding.UTF8.GetBytes(input);

                // 计算 MD5 哈希值
                byte[] hash = md5.ComputeHash(data);

                // 将字节数组转换为大写十六进制字符串
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    // X2 writes each byte as exactly two uppercase hex digits, so 10 becomes 0A
                    // and the result is always 32 characters long.
                    sb.Append(hash[i].ToString("X2"));
                }

                return sb.ToString();
            }
        }
        /// <summary>
        /// Hashes only count bytes starting at offset, so a partly filled buffer can be checked
        /// without copying it. ComputeHash throws if that range falls outside the array.
        /// </summary>
        public static string GetMd5Hash(byte[] buffer, int offset, int count)
        {
            using (var md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(buffer, offset, count);
                StringBuilder sb = new StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                    sb.Append(hash[i].ToString("X2"));
                return sb.ToString();
            }
        }
    }
}
