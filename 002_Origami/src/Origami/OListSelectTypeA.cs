/*
 * Steps an integer index through 0..MaxNum-1 with two click buttons, wrapping at the ends if
 * IsLoop is set. Each accepted step updates the label through the onShowText formatter and then
 * raises onValueChange. Awake wires the buttons through Init.
 */
using Origami.OGUI;
using System;
using UnityEngine;
namespace Origami
{
    public class OListSelectTypeA : MonoBehaviour
    {
        public OText ShowText;
        public bool IsLoop;
        public Func<int, string> onShowText;
        public int Value
        {
            get
            {
                return o_CIndex;
            }

            // Setting Value skips any range check and always refreshes the label and raises
            // onValueChange, even when the value is unchanged.
            set
            {
                o_CIndex = value;
                RunShowText();
                onValueChange.Run(o_CIndex);
            }
        }

        [SerializeField]
        protected int o_CIndex;


        [SerializeField]
        protected OEventClick o_BtnAdd;

        public OEventClick BtnAdd
        {
            get
            {
                return o_BtnAdd;
            }

            // Assigning a button attaches its handler to the button's click list straight away.
            set
            {
                o_BtnAdd = value;
                AddBtnEvent(o_BtnAdd, AddValue);
            }
        }

        [SerializeField]
        protected OEventClick o_BtnReduce;

        public OEventClick BtnReduce
        {
            get
            {
                return o_BtnReduce;
            }

            set
            {
                o_BtnReduce = value;
                AddBtnEvent(o_BtnReduce, ReduceValue);
            }
        }

        /// <summary>
        /// Number of entries. A value of 0 makes both buttons do nothing.
        /// </summary>
        public int MaxNum = 0;

        public OActions<int> onValueChange = new OActions<int>();

        public void Awake()
        {
            Init();
        }

        public void Init()
        {
            AddBtnEvent(o_BtnAdd, AddValue);
            AddBtnEvent(o_BtnReduce, ReduceValue);
        }
        void AddBtnEvent(OEventClick btn, Action<OEventClick, UnityEngine.EventSystems.PointerEventData> onRun)
        {
            if (btn != null && onRun != null)
            {
                btn.OnClickEvent.Add(onRun);
            }
        }
        /// <summary>
        /// Example with MaxNum 3 and index 2: the step gives 3. With IsLoop this wraps to 0 and
        /// notifies. Without IsLoop it is clamped back to 2, and neither the label nor
        /// onValueChange is touched.
        /// </summary>
        void AddValue(OEventClick t, UnityEngine.EventSystems.PointerEventData e)
        {
            if(MaxNum == 0)
            {
                return;
            }
            o_CIndex++;
            if(o_CIndex >= MaxNum)
            {
                if (IsLoop)
                {
                    o_CIndex = 0;
                    RunShowText();
                    onValueChange.Run(o_CIndex);
                }
                else
                {
                    o_CIndex = MaxNum -1;

                }
            }
            else
            {
                RunShowText();
                onValueChange.Run(o_CIndex);
            }
        }
        /// <summary>
        /// The reverse of AddValue: stepping below 0 wraps to MaxNum - 1 when looping, and
        /// otherwise clamps to 0 without notifying.
        /// </summary>
        void ReduceValue(OEventClick t, UnityEngine.EventSystems.PointerEventData e)
        {
            if (MaxNum == 0)
            {
                return;
            }
            o_CIndex--;
            if (o_CIndex < 0)
            {
                if (IsLoop)
                {
                    o_CIndex = MaxNum - 1;
                    RunShowText();
                    onValueChange.Run(o_CIndex);
                }
                else
                {
                    o_CIndex = 0;
                }
            }
            else
            {
                RunShowText();
                onValueChange.Run(o_CIndex);
            }
        }

        void RunShowText()
        {
            // The label is only written when both the text component and the formatter are set.
            if(ShowText != null && onShowText != null)
            {
                ShowText.Text = onShowText(o_CIndex);
            }
        }
    }
}
