/*
 * Wraps a GameObject as a generic UI container. It enables or disables components in children and
 * replays effects by switching the object off and on. It also times an effect with a coroutine on
 * an OEffectLayer, which it adds when absent.
 */
using CG;
using UnityEngine;
using Origami;

namespace RENNOTIA
{
    //通用UI容器
    public class UI_Con0 : UI_Base0
    {
        public UI_Con0(GameObject g)
        {
            _g = g;
            _t = g.transform;
        }

        public UI_Con0(Transform t)
        {
            _g = t.gameObject;
            _t = t;
        }

        //设置子对象组件是否Enabled
        public void SetEnabledInChildren<T>(bool enabled) where T : UnityEngine.Behaviour
        {
            T[] ls = this.GetComponentsInChildren<T>();
            for (int i = 0; i < ls.Length; i++)
            {
                ls[i].enabled = enabled;
            }
        }

        public void Play() //执行特效播放，可重复
        {
            Active = false;
            Active = true;
        }
        public void Play(float during, System.Action onEnd = null) //在指定时间内循环执行特效，完成后执行onEnd
        {
            OEffectLayer _layer = _t.GetComponent<OEffectLayer>();
            if (_layer == null)
            {
                _layer = _g.AddComponent<OEffectLayer>();
                // A layer added here starts at 1000; an existing one keeps its own value.
                _layer.Layer = 1000;
            }

            Active = false;
            Active = true;
            // The wait runs on the layer component, so onEnd runs after during seconds unless that
            // GameObject is deactivated or destroyed first.
            _layer.StartCoroutine(PlayEffect(during, onEnd));
        }
        System.Collections.IEnumerator PlayEffect(float during, System.Action onEnd)
        {
            yield return new UnityEngine.WaitForSeconds(during);
            if (onEnd != null)
            {
                onEnd();
            }
        }

        public void ResetLayer()
        {
            // Both overloads expect an OEffectLayer to exist already, for example one added by
            // Play(during, onEnd).
            _t.GetComponent<OEffectLayer>().ResetLayer();
        }
        public void ResetLayer(int layer)
        {
            _t.GetComponent<OEffectLayer>().Layer = layer;
        }
    }
}
