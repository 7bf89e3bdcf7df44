// Stand-in for UnityEngine.UI's Selectable, InputField, Toggle and Slider (engine not on this machine).
// The event system is the caller of the handlers (tests and host call them); key input is setting `text`.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, ISelectHandler
    {
        /// <summary>
        /// A plain field here, unlike Unity's property, so an enclosing CanvasGroup cannot block
        /// input.
        /// </summary>
        public bool interactable = true;
        // 选中时的外观切换不模拟: 没有调用方读它
        public virtual void OnSelect(BaseEventData eventData) { }
    }

    public class InputField : Selectable, ISubmitHandler, IDeselectHandler
    {
        string m_Text = string.Empty;
        bool _editing;
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();

        public string text
        {
            get { return m_Text; }
            set
            {
                value = value ?? string.Empty;
                if (m_Text == value) return;
                m_Text = value;
                onValueChanged.Invoke(m_Text);
            }
        }
        // 选中或提交键开始编辑; 失去焦点结束编辑
        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            Activate();
        }
        public virtual void OnSubmit(BaseEventData eventData) { Activate(); }
        void Activate()
        {
            if (IsActive() && interactable) _editing = true;
        }
        public virtual void OnDeselect(BaseEventData eventData)
        {
            if (!_editing) return;
            _editing = false;
            onEndEdit.Invoke(m_Text);
        }
    }

    /// <summary>
    /// The body is empty here, while Unity's Toggle has isOn, onValueChanged and a click handler
    /// that flips it.
    /// </summary>
    public class Toggle : Selectable
    {
    }

    public class Slider : Selectable
    {
        float m_MinValue, m_MaxValue = 1, m_Value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }
        // 限制在 min/max 之间, 改变时通知
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = value < m_MinValue ? m_MinValue : value > m_MaxValue ? m_MaxValue : value;
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
