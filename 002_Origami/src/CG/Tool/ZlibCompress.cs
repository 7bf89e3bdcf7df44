/*
 * Decompresses zlib-format data, given either as raw bytes or as a Base64 string whose inflated
 * bytes are UTF-8 text.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace CG.Tool
{
    //zlib 解压
    public class ZlibCompress
    {
        public static byte[] DecompressBytes(byte[] b)
        {
            // ZLibStream expects a zlib header and checksum, not raw deflate or gzip, and
            // disposing it also closes the input MemoryStream.
            using (ZLibStream z = new ZLibStream(new MemoryStream(b), CompressionMode.Decompress))
            using (MemoryStream m = new MemoryStream())
            {
                z.CopyTo(m);
                return m.ToArray();
            }
        }
        //文本形式: base64 的 zlib 数据, 解出 utf8 文本
        public static string DecompressStringSys(string str)
        {
            return Encoding.UTF8.GetString(DecompressBytes(Convert.FromBase64String(str)));
        }
    }
}
