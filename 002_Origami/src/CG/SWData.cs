/*
 * Holds a window's name, looked up by numeric id in SW_Path0.
 */
namespace CG
{
    //窗口数据
    public class SWData
    {
        public string _name;

        public SWData(string name)
        {
            _name = name;
        }
    }
}
