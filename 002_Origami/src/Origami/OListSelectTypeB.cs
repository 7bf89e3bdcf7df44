/*
 * Drives a drop-down style selector. One button toggles a menu open or closed, and each button in
 * ListBtn selects the index of its own position in the list. The open state is kept in
 * o_IsShowMenu and announced through OnChangeMenu. With ShowType.Tween, the menu object is shown
 * or hidden by playing the tween. Awake calls Init, which subscribes the buttons and sets the
 * tween to the stored open state without animating.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Origami
{
    public class OListSelectTypeB : MonoBehaviour
    {
        [SerializeField]
        protected int o_SelectNum;

        [SerializeField]
        protected OGUI.OEventClick o_Btn;
        public List<OGUI.OEventClick> ListBtn = new List<OGUI.OEventClick>();
        [SerializeField]
        protected bool o_IsShowMenu;

        /// <summary>
        /// When false, ChangeMenu ignores both opening and closing requests.
        /// </summary>
        public bool CanShowMenu = true;

        public OActions<bool> OnChangeMenu = new OActions<bool>();
        public OActions<int> OnSelect = new OActions<int>();

        public OActions<int> OnSelectNumChange = new OActions<int>();

        [SerializeField]
        protected TweenBase o_Tween;

        [SerializeField]
        protected ShowType o_ShowType;

        public enum ShowType
        {
            Tween,
            None,
        }

        public bool IsShowMenu
        {
            get
            {
                return o_IsShowMenu;
            }
        }


        /// <summary>
        /// When set, picking an entry closes the menu before the selection is raised.
        /// </summary>
        [SerializeField]
        protected bool o_IsSelectCloseMenu = true;
        public bool IsSelectChangeMenu
        {
            get
            {
                return o_IsSelectCloseMenu;
            }

            set
            {
                o_IsSelectCloseMenu = value;
            }
        }
        public OGUI.OEventClick Btn
        {
            get
            {
                return o_Btn;
            }
        }

        public int SelectNum
        {
            get
            {
                return o_SelectNum;
            }

            // OnSelectNumChange fires only when the value actually changes.
            set
            {
                if (o_SelectNum == value)
                {
                    return;
                }
                o_SelectNum = value;
                OnSelectNumChange.Run(o_SelectNum);
            }
        }

        public TweenBase Tween
        {
            get
            {
                return o_Tween;
            }

            set
            {
                o_Tween = value;

            }
        }

        public void Awake()
        {
            Init();
        }

        public void Init()
        {
            Init(IsShowMenu);

        }

        /// <summary>
        /// Subscribes the toggle and entry buttons, snaps the tween to the requested state, sets
        /// its object active to match, and raises OnChangeMenu once.
        /// </summary>
        public void Init(bool isShowMenu)
        {
            o_IsShowMenu = isShowMenu;
            if (Btn != null)
            {
                Btn.OnClickEvent.Add(ChangeMenu);
            }
            for (int i = 0; i < ListBtn.Count; i++)
            {
                if (ListBtn[i] != null)
                {
                    ListBtn[i].OnClickEvent.Add(ListSelect);
                }
            }
            if (Tween != null)
            {
                Tween.Reset(!IsShowMenu);
                Tween.gameObject.SetActive(IsShowMenu);
            }
            OnChangeMenu.Run(IsShowMenu);
        }

        /// <summary>
        /// The button is appended, so its index is the list count before the call.
        /// </summary>
        public void AddSelectBtn(OGUI.OEventClick btn)
        {
            ListBtn.Add(btn);
          
            btn.OnClickEvent.Add(ListSelect);
        }


        /// <summary>
        /// Sets the index directly and always raises OnSelectNumChange, even when the index is
        /// unchanged, so listeners can sync to the starting value.
        /// </summary>
        public void Init(bool isShowMenu, int index)
        {
            Init(isShowMenu);
            o_SelectNum = index;
            OnSelectNumChange.Run(index);
        }

        /// <summary>
        /// OnSelect is raised on every call, even when SelectNum did not change.
        /// </summary>
        public void Select(int index)
        {
            SelectNum = index;
            OnSelect.Run(o_SelectNum);
        }

        void ListSelect(OGUI.OEventClick t, UnityEngine.EventSystems.PointerEventData d)
        {
            if (IsSelectChangeMenu)
            {
                ChangeMenu(false);
            }
            // IndexOf gives -1 for a button that is not in ListBtn.
            Select(ListBtn.IndexOf(t));
        }

        void ChangeMenu(OGUI.OEventClick t, UnityEngine.EventSystems.PointerEventData d)
        {
            ChangeMenu(!IsShowMenu);
        }

        public void ChangeMenu(bool isShowMenu)
        {
            if (!CanShowMenu)
            {
                return;
            }
            o_IsShowMenu = isShowMenu;
            OnChangeMenu.Run(IsShowMenu);
            // In Tween mode the object is activated first so the animation is visible in both
            // directions. Earlier end callbacks are cleared so only one remains, and it reads
            // IsShowMenu when the tween ends, hiding the object after a close. In None mode only
            // the state and the event change.
            switch(o_ShowType)
            {
                case ShowType.Tween:
                    if (Tween != null)
                    {
                        Tween.gameObject.SetActive(true);
                        Tween.Play(IsShowMenu);
                        Tween.ClearOnTweenEnd();
                        Tween.AddOnTweenEnd(() =>
                        {
                            Tween.gameObject.SetActive(IsShowMenu);
                        });
                    }
                    break;
                case ShowType.None:
                  
                    break;
            }
        }
    }
}
