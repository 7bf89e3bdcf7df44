/*
 * Shows a frame-rate readout in the top-right corner through OnGUI, refreshed about twice a
 * second. Update counts frames; once Time.time passes _nextTime it divides the count by the
 * elapsed time, stores the result in fps and the label text, and ResetNextTime starts a new 0.5
 * second window. Each Create call adds a new object, and Awake points the static FPS at the latest
 * one.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Origami.Help
{
    /// <summary>
    /// FPS
    /// </summary>
    public class OFPS : MonoBehaviour
    {
        public static OFPS FPS;
        private GUIContent _fpsContent;
        private GUIStyle _fpsStyle;
        private Rect _fpsRect;

        private float _startTime;
        private float _nextTime;
        private int _frameN = 0;
        public double fps;

        public static void Create()
        {
            GameObject g = new GameObject("FPS");
            g.AddComponent<OFPS>();
        }

        void Awake()
        {
            DontDestroyOnLoad(this);
            _fpsContent = new GUIContent();
            _fpsStyle = new GUIStyle();

            // Integer math on the longer screen side: 1920 gives 20 * 1920 / 1280 = 30, and 800
            // gives 12.
            _fpsStyle.fontSize = 20 * (Screen.width > Screen.height ? Screen.width : Screen.height) / 1280;
            _fpsStyle.normal.textColor = Color.white;
            _fpsStyle.alignment = TextAnchor.UpperRight;
            _fpsRect = new Rect(10, 10, Screen.width - 20, _fpsStyle.fontSize + 20);

            FPS = this;
        }

        void OnGUI()
        {
            GUI.Label(_fpsRect, _fpsContent, _fpsStyle);
        }

        void Update()
        {
            _frameN++;

            if (Time.time > _nextTime)
            {
                // For example, 31 frames over 0.5 s gives 62.0; the first window is measured from
                // time 0, since both times start at zero.
                fps = Math.Round((float)_frameN / (Time.time - _startTime), 1);
                _fpsContent.text = fps + " fps";
                ResetNextTime();
            }
        }

        /// <summary>
        /// 重置计算时间
        /// </summary>
        private void ResetNextTime()
        {
            _frameN = 0;
            _startTime = Time.time;
            _nextTime = _startTime + 0.5f;
        }
    }
}
