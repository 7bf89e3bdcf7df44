/*
 * Holds the UI root and its layer containers, finds them by name when it wakes, and keeps them
 * sized to the canvas. Awake keeps the parent alive across scene loads, runs Init and then stores
 * this instance in the static I, which the position helpers read. Init copies the canvas
 * RectTransform size into Root and each layer. It also registers a handler on the scaler's
 * screen-change list so later sizes are copied too. The helpers convert a world point into a local
 * point in Root.
 */
using Origami.OGUI;
using UnityEngine;

namespace Origami
{
    /// <summary>
    /// UIRoot
    /// </summary>
    public class UIRoot : MonoBehaviour
    {
        public static UIRoot I;
        public RectTransform Root;
        public OCanvasScaler CanvasScaler;
        public Camera UICamera;
        public Transform Root_Temp;
        public RectTransform Root_Base0,Root_Base1,Root_Base2,Root_Base3;
        public RectTransform Root_Main0,Root_Main1,Root_Main2,Root_Main3,Root_Main4,Root_Main5,Root_Main6;
        public RectTransform Root_Top0,Root_Top1,Root_Top2,Root_Top3,Root_Top4,Root_Top5;
        public RectTransform Root_Load, Root_Tip, Root_Net, Root_Mask, WindowMask;
        public OImage WindowMaskImage;
        public OEventClick WindowMaskEvent;
        public float UIScale
        {
            get
            {
                // Returns only the x component of the parent's local scale.
                return transform.parent.localScale.x;
            }
        }
        private void Awake()
        {
            DontDestroyOnLoad(transform.parent);
            Init();
            I = this;
        }
        /// <summary>
        /// Setting copies one size into Root, each Root_Base, Root_Main and Root_Top container, the
        /// Load, Tip, Net and Mask roots, and WindowMask. Root_Temp is a plain Transform and is not
        /// resized. Getting returns only Root's size.
        /// </summary>
        public Vector2 ScreenSize
        {
            set
            {
                Root.sizeDelta = value;


                Root_Base0.sizeDelta = value;
                Root_Base1.sizeDelta = value;
                Root_Base2.sizeDelta = value;
                Root_Base3.sizeDelta = value;


                Root_Main0.sizeDelta = value;
                Root_Main1.sizeDelta = value;
                Root_Main2.sizeDelta = value;
                Root_Main3.sizeDelta = value;
                Root_Main4.sizeDelta = value;
                Root_Main5.sizeDelta = value;
                Root_Main6.sizeDelta = value;


                Root_Top0.sizeDelta = value;
                Root_Top1.sizeDelta = value;
                Root_Top2.sizeDelta = value;
                Root_Top3.sizeDelta = value;
                Root_Top4.sizeDelta = value;
                Root_Top5.sizeDelta = value;


                Root_Load.sizeDelta = value;
                Root_Tip.sizeDelta = value;
                Root_Net.sizeDelta = value;
                Root_Mask.sizeDelta = value;
                WindowMask.sizeDelta = value;
            }
            get
            {
                return Root.sizeDelta;
            }
        }
        public void Init()
        {
            Root = transform.GetComponent<RectTransform>();
            CanvasScaler = transform.parent.GetComponent<OCanvasScaler>();

            // Transform.Find without a slash looks only at direct children. A missing or renamed
            // child returns null, and the GetComponent call on it throws, leaving the fields after
            // it unset.
            UICamera = transform.Find("UICamera").GetComponent<Camera>();
            Root_Temp = transform.Find("Root_Temp");


            Root_Base0 = transform.Find("Root_Base0").GetComponent<RectTransform>();
            Root_Base1 = transform.Find("Root_Base1").GetComponent<RectTransform>();
            Root_Base2 = transform.Find("Root_Base2").GetComponent<RectTransform>();
            Root_Base3 = transform.Find("Root_Base3").GetComponent<RectTransform>();

            Root_Main0 = transform.Find("Root_Main0").GetComponent<RectTransform>();
            Root_Main1 = transform.Find("Root_Main1").GetComponent<RectTransform>();
            Root_Main2 = transform.Find("Root_Main2").GetComponent<RectTransform>();
            Root_Main3 = transform.Find("Root_Main3").GetComponent<RectTransform>();
            Root_Main4 = transform.Find("Root_Main4").GetComponent<RectTransform>();
            Root_Main5 = transform.Find("Root_Main5").GetComponent<RectTransform>();
            Root_Main6 = transform.Find("Root_Main6").GetComponent<RectTransform>();

            Root_Top0 = transform.Find("Root_Top0").GetComponent<RectTransform>();
            Root_Top1 = transform.Find("Root_Top1").GetComponent<RectTransform>();
            Root_Top2 = transform.Find("Root_Top2").GetComponent<RectTransform>();
            Root_Top3 = transform.Find("Root_Top3").GetComponent<RectTransform>();
            Root_Top4 = transform.Find("Root_Top4").GetComponent<RectTransform>();
            Root_Top5 = transform.Find("Root_Top5").GetComponent<RectTransform>();

            Root_Tip = transform.Find("Root_Tip").GetComponent<RectTransform>();
            Root_Net = transform.Find("Root_Net").GetComponent<RectTransform>();
            Root_Mask = transform.Find("Root_Mask").GetComponent<RectTransform>();

            Root_Load = transform.Find("Root_Load").GetComponent<RectTransform>();
            WindowMask = transform.Find("WindowMask").GetComponent<RectTransform>();
            WindowMaskImage = WindowMask.GetComponent<OImage>();
            WindowMaskEvent = WindowMask.GetComponent<OEventClick>();

            // The size comes from the RectTransform of the object holding OCanvasScaler, which is
            // this object's parent.
            ScreenSize = CanvasScaler.transform.GetComponent<RectTransform>().sizeDelta;
            // Reading the scaler's size again on each screen change keeps every layer matching the
            // canvas after the first sizing above.
            CanvasScaler.OnScreenChange.Add(delegate 
            {
                ScreenSize = CanvasScaler.transform.GetComponent<RectTransform>().sizeDelta;
            });
        }
        /// <summary>
        /// Projects a world point through the UI camera into screen space, then maps it into Root's
        /// local space with the same camera. The result is measured from Root's pivot. This needs
        /// Awake to have set I.
        /// </summary>
        public static Vector2 GetCanvasPos(Vector3 worldPos)
        {
            Vector2 p;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(I.Root, I.UICamera.WorldToScreenPoint(worldPos), I.UICamera, out p);
            return p;
        }
        /// <summary>
        /// Works like GetCanvasPos, but Camera.main projects the world point, for objects in the 3D
        /// scene. The UI camera still maps the screen point into Root.
        /// </summary>
        public static Vector2 GetCanvasPos3D(Vector3 worldPos)
        {
            Vector2 p;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(I.Root, Camera.main.WorldToScreenPoint(worldPos), I.UICamera, out p);
            return p;
        }
    }
}
