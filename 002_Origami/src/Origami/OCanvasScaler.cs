/*
 * Keeps its RectTransform sized to the screen in pixels. Awake sets the size without notifying
 * anyone. Each frame, Update compares the stored size with the screen; on a change it resizes
 * first and then runs the listeners, so they see the new size.
 */
using UnityEngine;

namespace Origami
{
    /// <summary>
    /// 画布尺寸跟随屏幕; 屏幕尺寸改变时运行 OnScreenChange
    /// </summary>
    public class OCanvasScaler : MonoBehaviour
    {
        public OActions OnScreenChange = new OActions();
        private Vector2 _screen;

        private void Awake()
        {
            SetSize();
        }

        private void Update()
        {
            if (_screen != new Vector2(Screen.width, Screen.height))
            {
                SetSize();
                OnScreenChange.Run();
            }
        }

        private void SetSize()
        {
            _screen = new Vector2(Screen.width, Screen.height);
            GetComponent<RectTransform>().sizeDelta = _screen;
        }
    }
}
