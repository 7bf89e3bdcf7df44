/*
 * Shows a VideoPlayer's output in this raw image. Awake finds the required VideoPlayer, gives it a
 * RenderTexture of o_VideoSize, displays that texture and picks up any existing OEventClick.
 * Setting VideoSize rebuilds the texture at the new size. AddUIEvent and RemoveUIEvent attach or
 * detach the click component.
 */
namespace Origami
{

    using UnityEngine;
    using UnityEngine.Video;
    using Origami.OGUI;

    /// <summary>视频播放器</summary>
    [RequireComponent(typeof(VideoPlayer))]
    public class OVideoPlayer : ORawImage
    {
        [SerializeField] protected VideoPlayer o_VideoPlayer;
        [SerializeField] protected Vector2Int o_VideoSize = new Vector2Int(1280, 720);
        [SerializeField] protected OEventClick o_UIEvent;

        /// <summary>视频播放器核心：VideoPlayer</summary>
        public VideoPlayer VideoPlayer {
            get { return o_VideoPlayer; }
            set { o_VideoPlayer = value; }
        }
        /// <summary>设置视频尺寸：TargetTexture尺寸</summary>
        public Vector2Int VideoSize {
            get { return o_VideoSize; }
            set {
                // Without a player the set is ignored, and the stored size does not change either.
                if (o_VideoPlayer == null) return;

                o_VideoSize = value;

                // A new texture is made on each set, replacing and destroying the old one, and also
                // assigned to this image so the display follows it.
                Destroy(o_VideoPlayer.targetTexture);
                o_VideoPlayer.targetTexture = new RenderTexture(o_VideoSize.x, o_VideoSize.y, 0);
                texture = o_VideoPlayer.targetTexture;
            }
        }

        public OEventClick UIEvent { get { return o_UIEvent; } }

        public void AddUIEvent() {
            // An existing click component is reused before a new one is added, so repeated calls
            // do not stack components.
            if (o_UIEvent != null) return;

            o_UIEvent = transform.GetComponent<OEventClick>();
            if (o_UIEvent == null)
                o_UIEvent = gameObject.AddComponent<OEventClick>();
        }
        public void RemoveUIEvent() {
            o_UIEvent = null;
            // DestroyImmediate removes the component in the same frame instead of at the end of
            // it.
            DestroyImmediate(gameObject.GetComponent<OEventClick>());
        }

        protected override void Awake() {
            base.Awake();


            o_VideoPlayer = transform.GetComponent<VideoPlayer>();
            // The texture is created with a depth buffer of 0 bits.
            o_VideoPlayer.targetTexture = new RenderTexture(o_VideoSize.x, o_VideoSize.y, 0);
            texture = o_VideoPlayer.targetTexture;

            o_UIEvent = transform.GetComponent<OEventClick>();
        }

    }
}
