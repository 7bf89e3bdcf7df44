/*
 * Keeps a multi-select state over a list of clickable buttons and shows it on each button in one
 * of three ways. A click on any button in ListBtn reaches ListSelect, which toggles that button
 * through Select. Select keeps the chosen buttons in SelectBtn, oldest first, within MaxNum. Every
 * change of state is raised through OnChange with the button's index in ListBtn. OnChangeSelect,
 * attached in Awake, turns each change into a colour tint, shown or hidden child objects, or a
 * pooled tag marker. ListBtn must be filled before Init runs, since Init hooks the clicks and
 * resets every mark to unselected.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using Origami.OGUI;

namespace Origami
{
    /// <summary>
    /// 點選列表(複數點選)，有多種選取方式
    /// Color: 改變顏色
    /// Active: 切換選取/取消物件
    /// Tag: 顯示打勾等物件
    /// </summary>
    public class OListSelectTypeC : MonoBehaviour
    {
        /// <summary>
        /// Template for the Tag mode marker. On first Tag use it is hidden and becomes the first
        /// pooled marker, and clones made from it share its name.
        /// </summary>
        [SerializeField]
        protected GameObject o_PutTagObject;
        /// <summary>
        /// Pool of hidden markers waiting to be placed, created lazily in OnChangeSelect.
        /// </summary>
        private Queue<GameObject> _quePutTagObject;
        [SerializeField]
        protected bool o_IsAutoCannel = true; //當超過目標大小，如果自動取消最先選的
        [SerializeField]
        protected bool o_CanCannel = true; //是否可以手動取消
        [SerializeField]
        protected int o_MaxNum = 1;
        [SerializeField]
        protected List<OEventClick> o_SelectBtn = new List<OEventClick>();
        [SerializeField]
        protected List<OEventClick> o_ListBtn = new List<OEventClick>();

        //選取標記方式
        /// <summary>
        /// 選取標記方式
        /// </summary>
        public enum EmSelectType
        {
            None,
            Color,
            Active,
            Tag
        }
        [SerializeField]
        protected EmSelectType o_SelectType = EmSelectType.Color;
        [SerializeField]
        protected Color o_SelectColor = Color.white;
        [SerializeField]
        protected Color o_CannelColor = Color.gray;

        //激活選取物件: 所在索引名字沿用o_Select管理
        [SerializeField]
        protected string o_SelectActivePath = "Select";
        //激活取消物件: 所在索引名字沿用o_Select管理
        [SerializeField]
        protected string o_CannelActivePath = "Cannel";

        //放置標誌物件路徑
        [SerializeField]
        protected string o_PutTagPath = string.Empty;

        /// <summary>
        /// 改變時觸發執行，提供(索引，是否有被選中)參數
        /// </summary>
        public OActions<int, bool> OnChange = new OActions<int, bool>();
        /// <summary>
        /// Raised only when a button becomes selected, right after OnChange; deselection does not
        /// raise it.
        /// </summary>
        public OActions<int> OnSelect = new OActions<int>();

        public List<OEventClick> ListBtn
        {
            get
            {
                return o_ListBtn;
            }
        }

        public List<OEventClick> SelectBtn
        {
            get
            {
                return o_SelectBtn;
            }
        }

        public int MaxNum
        {
            get
            {
                return o_MaxNum;
            }
            set
            {
                o_MaxNum = value;
            }
        }

        public bool IsAutoCannel
        {
            get
            {
                return o_IsAutoCannel;
            }
            set
            {
                o_IsAutoCannel = value;
            }
        }

        public bool CanCannel
        {
            get
            {
                return o_CanCannel;
            }
            set
            {
                o_CanCannel = value;
            }
        }

        /// <summary>
        /// OnChangeSelect has to be attached before Init, because Init's reset calls go through
        /// OnChange and would otherwise leave the old marks on screen.
        /// </summary>
        public void Awake()
        {
            OnChange.Add(OnChangeSelect);
            Init();
        }

        /// <summary>
        /// 需要事先增加ListBtn item
        /// </summary>
        public void Init()
        {
            o_SelectBtn.Clear();
            // Init resets the selection list and marks. The click handler is unhooked first, so a
            // repeated call leaves ListSelect on each button once.
            for (int i = 0; i < ListBtn.Count; i++)
            {
                if (ListBtn[i] != null)
                {
                    ListBtn[i].OnClickEvent.Remove(ListSelect);
                    ListBtn[i].OnClickEvent.Add(ListSelect);
                }
                // Runs for every index, including null slots, which OnChangeSelect skips.
                OnChange.Run(i, false);
            }
        }

        /// <summary>
        /// Resets everything, then selects one button; an index out of range leaves nothing
        /// selected.
        /// </summary>
        public void Init(int index)
        {
            Init();
            Select(index);
        }


        public EmSelectType SelectType
        {
            get
            {
                return o_SelectType;
            }
            set
            {
                o_SelectType = value;
            }
        }


        public Color SelectColor
        {
            get
            {
                return o_SelectColor;
            }
            set
            {
                o_SelectColor = value;
            }
        }

        public Color CannelColor
        {
            get
            {
                return o_CannelColor;
            }
            set
            {
                o_CannelColor = value;
            }
        }

        public string SelectActivePath
        {
            get
            {
                return o_SelectActivePath;
            }
            set
            {
                o_SelectActivePath = value;
            }
        }

        public string CannelActivePath
        {
            get
            {
                return o_CannelActivePath;
            }
            set
            {
                o_CannelActivePath = value;
            }
        }

        public string PutTagPath
        {
            get
            {
                return o_PutTagPath;
            }
            set
            {
                o_PutTagPath = value;
            }
        }

        public GameObject PutTagObject
        {
            get
            {
                return o_PutTagObject;
            }
            set
            {
                o_PutTagObject = value;
            }
        }

        /// <summary>
        /// 這個項目有被選到
        /// </summary>
        private void OnChangeSelect(int index, bool isSelect)
        {
            // Called for every OnChange; the index must lie inside ListBtn, and null entries are
            // ignored.
            if (ListBtn[index] == null)
            {
                return;
            }
            switch (o_SelectType)
            {
                case EmSelectType.None:
                    //不处理
                    break;
                case EmSelectType.Color:
                    // Passing true also tints Image components on inactive children, so they show
                    // the right colour once enabled.
                    Image[] img = ListBtn[index].GetComponentsInChildren<Image>(true);
                    for (int i = 0; i < img.Length; i++)
                    {
                        img[i].color = (isSelect ? o_SelectColor : o_CannelColor);
                    }
                    break;

                // Both paths are looked up under the button with Transform.Find; a missing child
                // is skipped, so a button may carry only one of the two.
                case EmSelectType.Active:
                    //false的项目直接关闭隐藏
                    Transform SelectObj = ListBtn[index].transform.Find(o_SelectActivePath);
                    Transform CannelObj = ListBtn[index].transform.Find(o_CannelActivePath);

                    if (SelectObj != null)
                    {
                        SelectObj.gameObject.SetActive(isSelect);
                    }
                    if (CannelObj != null)
                    {
                        CannelObj.gameObject.SetActive(!isSelect);
                    }
                    break;

                case EmSelectType.Tag:
                    // Without a template there is nothing to place, so Tag mode does nothing.
                    if (o_PutTagObject == null)
                    {
                        return;
                    }
                    //放置 被选到 的标记
                    //放置 没选到 的标记
                    Transform putTagObject = ListBtn[index].transform.Find(o_PutTagPath);
                    // If no child matches the path, the marker is put directly under the button.
                    if (putTagObject == null)
                    {
                        putTagObject = ListBtn[index].transform;
                    }

                    // On the first Tag call the template itself is hidden and pooled, so the first
                    // selection reuses it rather than cloning.
                    if (_quePutTagObject == null)
                    {
                        //下一个被取出的物件,排在最後被取出
                        _quePutTagObject = new Queue<GameObject>();
                        _quePutTagObject.Enqueue(o_PutTagObject);
                        //关闭原本的物件,留下母體
                        o_PutTagObject.SetActive(false);
                    }
                    if (isSelect)
                    {
                        // An empty pool means every marker is already placed, so one more is
                        // cloned under this list object; markers are kept for reuse rather than
                        // destroyed.
                        if (_quePutTagObject.Count == 0)
                        {
                            //如果沒空位,複製产生物件
                            GameObject newTagObject = Instantiate(o_PutTagObject, transform);
                            //名稱命名為母體名称,方便後續判斷
                            newTagObject.name = o_PutTagObject.name;
                            _quePutTagObject.Enqueue(newTagObject);
                        }
                        //取出一個新物件
                        GameObject tagObject = _quePutTagObject.Dequeue();
                        // World position is kept during reparenting, then reset so the marker sits
                        // at the holder's origin.
                        tagObject.transform.SetParent(putTagObject, true);
                        tagObject.transform.localPosition = Vector3.zero;
                        tagObject.SetActive(true);
                    }
                    else
                    {
                        //名称等于母體名称, 只收回显示中的标记 (隐藏的已在池中)
                        foreach (Transform findObj in putTagObject)
                        {
                            // Only direct children of the holder are scanned, and the loop stops
                            // at the first match, so one deselect returns at most one marker.
                            if (findObj.name == o_PutTagObject.name && findObj.gameObject.activeSelf)
                            {
                                _quePutTagObject.Enqueue(findObj.gameObject);
                                findObj.gameObject.SetActive(false);
                                break;
                            }
                        }

                    }

                    break;
            }

        }

        /// <summary>
        /// Appends a button at the next index and hooks its click to ListSelect; its marks are not
        /// reset here.
        /// </summary>
        public void AddSelectBtn(OEventClick btn)
        {
            ListBtn.Add(btn);
            btn.OnClickEvent.Add(ListSelect);
        }

        /// <summary>
        /// 選取目標,欲手動取消選中參數為false
        /// </summary>
        public void Select(int index, bool isSelect = true)
        {
            // Out-of-range indices are ignored, including the -1 that IndexOf gives for an unknown
            // button.
            if (index >= o_ListBtn.Count)
            {
                return;
            }
            if (index < 0)
            {
                return;
            }
            if (isSelect == true)
            {
                //已选中的不再加入
                if (o_SelectBtn.Contains(ListBtn[index]))
                {
                    return;
                }
                // Example: MaxNum 2 with A and B selected. Picking C with auto-cancel raises
                // OnChange(A, false), leaves SelectBtn as [B, C], then raises OnChange(C, true)
                // and OnSelect(C). Without auto-cancel the pick is dropped and nothing is raised.
                if (o_MaxNum > o_SelectBtn.Count)
                {
                    //还没满容量直接填入选取列表
                    o_SelectBtn.Add(ListBtn[index]);
                    OnChange.Run(index, isSelect);
                    OnSelect.Run(index);
                }
                else
                {
                    //满了可以自动取消最先的选择
                    if (o_IsAutoCannel)
                    {
                        // The oldest entry is deselected before it is removed. Its mark is cleared
                        // before the new one is placed, which lets Tag mode reuse the freed
                        // marker.
                        OnChange.Run(ListBtn.IndexOf(o_SelectBtn[0]), !isSelect);
                        o_SelectBtn.RemoveAt(0);

                        o_SelectBtn.Add(ListBtn[index]);
                        OnChange.Run(index, isSelect);
                        OnSelect.Run(index);
                    }
                }
            }
            else
            {
                //选择想要取消的选項
                if (o_SelectBtn.Contains(ListBtn[index]) && o_CanCannel)
                {
                    // Deselecting is refused when CanCannel is false, even for a selected button.
                    o_SelectBtn.Remove(ListBtn[index]);
                    OnChange.Run(index, isSelect);
                }
            }
        }

        /// <summary>
        /// 從list中找到被點選按鈕對應的索引,切換其選取狀態
        /// </summary>
        private void ListSelect(OEventClick t, PointerEventData e)
        {
            // A click on a selected button asks for deselection, which CanCannel can refuse. A
            // click on an unselected one asks for selection, which MaxNum and IsAutoCannel decide.
            Select(ListBtn.IndexOf(t), !o_SelectBtn.Contains(t));
        }

    }
}
