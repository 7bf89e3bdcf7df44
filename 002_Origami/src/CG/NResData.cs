/*
 * Carries one load result: an engine object, a plain data value, or both when a text asset
 * supplies its text.
 */
namespace CG
{
    //加载结果
    public class NResData
    {
        public UnityEngine.Object _dataU; //引擎对象
        public object _dataO; //数据, 如文本

        public NResData(UnityEngine.Object dataU, object dataO)
        {
            _dataU = dataU;
            _dataO = dataO;
        }
    }
}
