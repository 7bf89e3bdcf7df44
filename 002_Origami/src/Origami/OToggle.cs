/*
 * A Toggle that, after the base selection handling, passes the same event data to every action in
 * OnToggleSelect.
 */
namespace Origami
{
    using UnityEngine;
    using UnityEngine.UI;
    using CG;
    using UnityEngine.EventSystems;

    public class OToggle : Toggle
    {
        public OText Text;

        public Origami.OActions<BaseEventData> OnToggleSelect = new OActions<BaseEventData>();
        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            OnToggleSelect.Run(eventData);
        }
    }

}
