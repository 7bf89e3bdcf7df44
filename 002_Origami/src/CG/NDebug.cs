/*
 * Holds one global debug switch, a static flag that starts false.
 */
namespace CG
{
    //调试开关
    public class NDebug
    {
        public static bool _enable;
    }
}
