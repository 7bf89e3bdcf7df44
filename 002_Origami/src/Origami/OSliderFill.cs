/*
 * Keeps a value from 0 to 1 and mirrors it onto an OImage's FillValue, raising OnChange on every
 * assignment.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Origami
{
    public class OSliderFill : MonoBehaviour
    {
        [SerializeField]
        protected OImage o_Bar;  
        [Range(0, 1)]
        [SerializeField]
        protected float o_Value = 1.0f;

        /// <summary>
        /// 值被改變時
        /// </summary>
        public OActions<float> OnChange = new OActions<float>();

        public float Value
        {
            get
            {
                return o_Value;
            }
            set
            {
                // The bar is updated first, and OnChange runs even when the value is unchanged or
                // no bar is set.
                o_Value = value;
                SetBar();
                OnChange.Run(o_Value);
            }
        }

        public OImage Bar
        {
            get
            {
                return o_Bar;
            }
            set
            {
                // Assigning a bar doesn't refresh its fill until Value is next set.
                o_Bar = value;
            }
        }
        private void SetBar()
        {
            if (o_Bar != null)
            {
                o_Bar.FillValue = o_Value;
            }

        }

    }
}
