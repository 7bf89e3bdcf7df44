/*
 * Calls the Android Java class's static Run with the command name and its arguments serialized as
 * JSON.
 */
using MongoDB.Bson;
using UnityEngine;

namespace RENNOTIA
{
    //平台SDK: 命令和参数(json)经安卓桥交给平台
    public class NSDK0
    {
        public static void Run(string name, BsonDocument args)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.rennotia.NSDK");
            jc.CallStatic("Run", name, args.ToJson());
        }
    }
}
