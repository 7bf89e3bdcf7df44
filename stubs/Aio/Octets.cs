// Stand-in for Aio's Octets and OctetsStream, the byte buffer and its reader (the Aio network library is not on this
// machine). Format of this stand-in: a size is a LEB128 varint (7 bits a byte, low bits first, high bit = more),
// a string is its UTF-8 byte count as a size, then the bytes.
using System.Text;

namespace Aio
{
    public class Octets
    {
        internal byte[] _bytes;
        public static Octets Wrap(byte[] bytes) { return new Octets { _bytes = bytes }; }
    }

    public class OctetsStream
    {
        readonly byte[] _b;
        int _pos;
        public OctetsStream(Octets o) { _b = o._bytes; }

        public int UnmarshalSize()
        {
            int v = 0;
            for (int shift = 0; ; shift += 7)
            {
                byte c = _b[_pos++];
                v |= (c & 0x7F) << shift;
                if (c < 0x80) return v;
            }
        }

        public string UnmarshalString()
        {
            int n = UnmarshalSize();
            string s = Encoding.UTF8.GetString(_b, _pos, n);
            _pos += n;
            return s;
        }
    }
}
