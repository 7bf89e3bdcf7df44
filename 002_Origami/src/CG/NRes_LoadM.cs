/*
 * Loads one resource synchronously and reports it through the callback. Stream mode ignores the
 * type and reads the file as text through NResBase, which checks the persistent directory first.
 * Resources mode loads by path with the Unity type taken from _types.
 */
using System;
using UnityEngine;

namespace CG
{
    //加载资源: Stream下文本找不到时回调null, Resources下找不到时回调_dataU为null的结果
    public class NRes_LoadM
    {
        /// <summary>
        /// Indexed by the NResType value, so the entries must keep the enum's order.
        /// </summary>
        static readonly Type[] _types = { typeof(GameObject), typeof(TextAsset), typeof(Texture2D), typeof(AudioClip), typeof(AnimationClip), typeof(Material), typeof(BehaviorDesigner.Runtime.ExternalBehaviorTree) };

        public static void Load(string path, NResType type, Action<NResData> onEnd)
        {
            Load(path, type, NResPathType.Resources, onEnd);
        }

        public static void Load(string path, NResType type, NResPathType pathType, Action<NResData> onEnd)
        {
            if (pathType == NResPathType.Stream)
            {
                //Stream下读文本
                NResBase.Load_Text(path, (str) =>
                {
                    onEnd(str == null ? null : new NResData(null, str));
                });
                return;
            }

            UnityEngine.Object o = Resources.Load(path, _types[(int)type]);
            TextAsset txt = o as TextAsset;
            // Only text assets fill _dataO with their text; every other type leaves it null.
            onEnd(new NResData(o, txt == null ? null : txt.text));
        }
    }
}
