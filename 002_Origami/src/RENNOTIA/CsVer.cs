/*
 * Parses a version string a.b.c; for "2.3.7", _v1 is "2", _verB is "2.3", _n3 is 7 and GetVer0
 * gives "2.3.0".
 */
namespace RENNOTIA
{
    //版本号 a.b.c: a 安装包, a.b 分支, c 分支内的步
    public class CsVer
    {
        public string _ver;
        public string _v1;
        public string _verB;
        public int _n3;

        public CsVer(string ver)
        {
            _ver = ver;
            // Fewer than three parts throws an index error, and a non-numeric third part throws in
            // int.Parse.
            string[] s = ver.Split('.');
            _v1 = s[0];
            _verB = s[0] + "." + s[1];
            _n3 = int.Parse(s[2]);
        }
        //分支的起点
        public bool IsVer0
        {
            get
            {
                return _n3 == 0;
            }
        }
        public string GetVer0()
        {
            return _verB + ".0";
        }
    }
}
