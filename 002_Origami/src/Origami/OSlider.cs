/*
 * Slider that forwards each change of its value to the OnValueChanged OActions list, hooked to the
 * UnityEvent in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Origami
{
    /// <summary>
    /// Slider
    /// </summary>
    public class OSlider : Slider
    {
        public OActions<float> OnValueChanged = new OActions<float>();

        protected override void Awake()
        {
            onValueChanged.AddListener(RunOnValueChanged);
        }

        public void RunOnValueChanged(float v)
        {
            OnValueChanged.Run(v);
        }



    }
}
