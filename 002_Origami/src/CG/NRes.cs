/*
 * Static loaders that fetch UI windows, items, icons, atlases, unit models, effects and plain
 * assets, then pass the result to a callback. For each category a flag in NConfig chooses the
 * source: 0 loads through NRes_LoadM from a resource path, and any other value loads an asset
 * bundle through LoadAB and then the named asset from it. Bundle paths use lowercase names under
 * fixed folders ending in .ab, while the asset inside is requested by its original name. Dispose
 * releases everything through NResBase.UnloadAll.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace CG
{
    /// <summary>
    /// NRes
    /// </summary>
    public class NRes : NResBase
    {
        public static void Init()
        {

        }

        public static void Dispose()
        {
            NResBase.UnloadAll();
        }




        /// <summary>
        /// 加载场景
        /// </summary>
        /// <param name="sceneName"></param>
        /// <param name="onEnd"></param>
        /// <returns></returns>
        public static List<string> LoadAB_Scene(string sceneName, Action onEnd)
        {
            // The scene name is first mapped through NResPath.P_Scene; the returned list is
            // whatever Load_G reports for that load.
            sceneName = NResPath.P_Scene(sceneName);
            return NRes_LoadAB.Load_G(sceneName, onEnd);
        }




        /// <summary>
        /// 加载AB
        /// </summary>
        /// <returns></returns>
        public static List<string> LoadAB(string path, Action<AssetBundle> onEnd)
        {
            // Load_G receives the raw path, but the loaded bundle is then looked up in the base
            // cache under NResPath.P_AB(path). If that entry is not an AssetBundle, onEnd receives
            // null.
            return NRes_LoadAB.Load_G(path, () =>
            {
                var o = GetAB(NResPath.P_AB(path));
                onEnd(o as AssetBundle);
            });
        }










        /// <summary>
        /// 加载界面
        /// </summary>
        /// <returns></returns>
        public static void Load_Window(int sw_id, Action<GameObject> onEnd)
        {
            // An unknown window id returns without calling onEnd, so a caller waiting on the
            // callback gets nothing.
            SWData wD = SW_Path0.GetWindowData(sw_id);
            if (wD == null)
            {
                return;
            }
            string path;
            //1 ==NConfig.AB_UI
            if (RENNOTIA.NConfig.AB_UI == 0)
            {
                // With AB_UI at 0, the prefab path comes from SW_Path0 by window name, and the
                // loaded prefab is passed on without being instantiated.
                path = SW_Path0.GetPrefabPath(wD._name);
                NRes_LoadM.Load(path, NResType.GameObject, (e) =>
                {
                    GameObject o = e._dataU as GameObject;
                    onEnd(o);
                });

                if (NDebug._enable)
                {
                    Debug.Log(string.Format("[加载] {0}", wD._name));
                }
            }
            else
            {
                // Example: a window named LoginPanel loads the bundle ui/loginpanel.ab and then
                // the asset LoginPanel from it.
                path = string.Format("ui/{0}.ab", wD._name.ToLower());
                LoadAB(path, (e) =>
                {
                    GameObject o = e.LoadAsset<GameObject>(wD._name);
                    onEnd(o);
                });

                if (NDebug._enable)
                {
                    Debug.Log(string.Format("[加载AB] {0}", wD._name));
                }
            }
        }




        /// <summary>
        /// 加载Item
        /// </summary>
        /// <returns></returns>
        public static void Load_RItem(string rItem, Action<GameObject> onEnd)
        {
            if (RENNOTIA.NConfig.AB_UI == 0)
            {
                // The folder prefix is looked up in _prefabPaths by item name and the name is
                // appended directly, so the stored prefix must end with a separator.
                string path = SW_Path0._prefabPaths[rItem] + rItem;
                NRes_LoadM.Load(path, NResType.GameObject, (e) =>
                {
                    GameObject o = e._dataU as GameObject;
                    onEnd(o);
                });
            }
            else
            {
                string path = string.Format("ui/{0}.ab", rItem.ToLower());
                LoadAB(path, (e) =>
                {
                    GameObject go = e.LoadAsset<GameObject>(rItem);
                    onEnd(go);
                });
            }
        }




        /// <summary>
        /// 加载图标
        /// </summary>
        /// <returns></returns>
        public static void Load_Ico(string path, Action<Origami.OAtlas> onEnd)
        {
            // Icons and atlases share the AB_Ico switch. In resource mode the path is rewritten by
            // P_Ico_Res; in bundle mode P_Ico_AB gives the bundle and P_Ico_Name gives the asset,
            // both built from the caller's original path.
            if (RENNOTIA.NConfig.AB_Ico == 0)
            {
                path = NResPath.P_Ico_Res(path);
                NRes_LoadM.Load(path, NResType.GameObject, (e) =>
                {
                    GameObject o = e._dataU as GameObject;
                    // The OAtlas component is read from the loaded prefab asset itself, and
                    // GetComponent returns null if the prefab has none.
                    var atl = o.GetComponent<Origami.OAtlas>();
                    onEnd(atl);
                });
            }
            else
            {
                string path2 = NResPath.P_Ico_AB(path);
                LoadAB(path2, (e) =>
                {
                    GameObject o = e.LoadAsset<GameObject>(NResPath.P_Ico_Name(path));
                    var atl = o.GetComponent<Origami.OAtlas>();
                    onEnd(atl);
                });
            }
        }






        /// <summary>
        /// 加载图集
        /// </summary>
        /// <returns></returns>
        public static void Load_Atlas(string atlas, Action<Origami.OAtlas> onEnd)
        {
            if (RENNOTIA.NConfig.AB_Ico == 0)
            {
                // Resource mode loads Atlas/<atlas>; bundle mode loads ui/<lowercase atlas>.ab.
                string path = "Atlas/" + (atlas);
                NRes_LoadM.Load(path, NResType.GameObject, (e) =>
                {
                    GameObject o = e._dataU as GameObject;
                    var atl = o.GetComponent<Origami.OAtlas>();
                    onEnd(atl);
                });
            }
            else
            {
                string path2 = string.Format("ui/{0}.ab", atlas.ToLower());
                LoadAB(path2, (e) =>
                {
                    GameObject o = e.LoadAsset<GameObject>(NResPath.P_Ico_Name(path2));
                    var atl = o.GetComponent<Origami.OAtlas>();
                    onEnd(atl);
                });
            }
        }




        /// <summary>
        /// 加载单位模型
        /// </summary>
        /// <returns></returns>
        public static void Load_Unit(string model, Action<GameObject> onEnd)
        {
            if (RENNOTIA.NConfig.AB_Unit == 0)
            {
                // Example: model Archer loads War/Unit/Archer from resources, or the bundle
                // u/b/archer.ab and the asset Archer from it.
                string path = string.Format("War/Unit/{0}", model);
                NRes_LoadM.Load(path, NResType.GameObject, (e) =>
                {
                    GameObject o = e._dataU as GameObject;
                    onEnd(o);
                });
            }
            else
            {
                string path = string.Format("u/b/{0}.ab", model.ToLower());
                LoadAB(path, (e) =>
                {
                    GameObject o = e.LoadAsset<GameObject>(model);
                    onEnd(o);
                });
            }
        }






        /// <summary>
        /// 加载特效
        /// </summary>
        /// <returns></returns>
        public static void Load_Effect(string dir, string name, Action<GameObject> onEnd)
        {
            if (RENNOTIA.NConfig.AB_Effect == 0)
            {
                // dir and name are joined as given, so Fx/Hit/ plus Spark gives Fx/Hit/Spark. Only
                // name is used for the bundle, giving fx/b/spark.ab.
                string path = dir + name;
                NRes_LoadM.Load(path, NResType.GameObject, (e) =>
                {
                    GameObject o = e._dataU as GameObject;
                    onEnd(o);
                });
            }
            else
            {
                string path = string.Format("fx/b/{0}.ab", name.ToLower());
                LoadAB(path, (e) =>
                {
                    GameObject o = e.LoadAsset<GameObject>(name);
                    onEnd(o);
                });
            }
        }

























        /// <summary>
        /// 加载文本
        /// </summary>
        /// <returns></returns>
        public static void Load_Text(string path, NResPathType pathType, Action<string> onEnd)
        {
            // Unlike the other loaders, this one forwards the caller's path type and handles a
            // null result by passing null to onEnd. Otherwise the payload in _dataO is cast to
            // string.
            NRes_LoadM.Load(path, NResType.TextAsset, pathType, (e) =>
            {

                if (e == null)
                {
                    onEnd(null);
                }
                else
                {
                    onEnd((string)e._dataO);
                }
            });
        }




        /// <summary>
        /// 加载外部树
        /// </summary>
        /// <returns></returns>
        public static void Load_ExternalBehaviorTree(string path, Action<ExternalBehaviorTree> onEnd)
        {
            NRes_LoadM.Load(path, NResType.ExternalBehaviorTree, (e) =>
            {
                // This is a direct cast, so a payload of another type throws instead of yielding
                // null.
                onEnd((ExternalBehaviorTree)e._dataU);
            });
        }




        /// <summary>
        /// 加载一个GameObject
        /// </summary>
        /// <returns></returns>
        public static void Load_GameObject(string path, Action<GameObject> onEnd)
        {
            NRes_LoadM.Load(path, NResType.GameObject, (e) =>
            {
                // Each call hands onEnd a new clone of the loaded prefab;
                // Load_GameObject_NoInstance below hands over the loaded asset itself.
                onEnd(GameObject.Instantiate(e._dataU as GameObject));
            });
        }

        /// <summary>
        /// 加载一个GameObject
        /// </summary>
        /// <returns></returns>
        public static void Load_GameObject_NoInstance(string path, Action<GameObject> onEnd)
        {
            NRes_LoadM.Load(path, NResType.GameObject, (e) =>
            {
                onEnd(e._dataU as GameObject);
            });
        }






        /// <summary>
        /// 加载图片
        /// </summary>
        /// <returns></returns>
        public static void Load_Texture(string path, Action<Texture2D> onEnd)
        {
            NRes_LoadM.Load(path, NResType.Texture2D, (e) =>
            {
                // as yields null when the payload is not a Texture2D; the same holds for the
                // audio, animation and material loaders below.
                onEnd(e._dataU as Texture2D);
            });
        }



        /// <summary>
        /// 加载音效
        /// </summary>
        /// <returns></returns>
        public static void Load_AudioClip(string path, Action<AudioClip> onEnd)
        {
            NRes_LoadM.Load(path, NResType.AudioClip, (e) =>
            {
                onEnd(e._dataU as AudioClip);
            });
        }


        /// <summary>
        /// 加载动画
        /// </summary>
        /// <returns></returns>
        public static void Load_AnimationClip(string path, Action<AnimationClip> onEnd)
        {
            NRes_LoadM.Load(path, NResType.AnimationClip, (e) =>
            {
                onEnd(e._dataU as AnimationClip);
            });
        }


        /// <summary>
        /// 加载材质
        /// </summary>
        /// <returns></returns>
        public static void Load_Material(string path, Action<Material> onEnd)
        {
            NRes_LoadM.Load(path, NResType.Material, (e) =>
            {
                onEnd(e._dataU as Material);
            });
        }
    }
}
