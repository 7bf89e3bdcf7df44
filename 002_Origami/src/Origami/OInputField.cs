/*
 * Re-raises InputField's end-edit, value-changed and submit handling through OActions lists, so
 * callers subscribe with OActions instead of UnityEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Origami
{
    public class OInputField : InputField
    {
        public OActions<string> onSubmit = new OActions<string>();
        public OActions<string> OnEndEdit = new OActions<string>();
        public OActions<string> OnValueChanged = new OActions<string>();

        /// <summary>
        /// Listeners are attached once here. The protected virtual handlers let subclasses step in
        /// before the OActions run.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            onEndEdit.AddListener(f_OnEndEdit);
            onValueChanged.AddListener(f_OnValueChanged);
        }

        protected virtual void f_OnValueChanged(string s)
        {
            OnValueChanged.Run(s);
        }

        protected virtual void f_OnEndEdit(string s)
        {
            OnEndEdit.Run(s);
        }

        /// <summary>
        /// Runs after the base submit handling and passes the field's current text.
        /// </summary>
        public override void OnSubmit(BaseEventData eventData)
        {
            base.OnSubmit(eventData);
            onSubmit.Run(text);
        }
    }
}
