/*
 * Wraps an OImage and its RectTransform, exposing size and display properties. It sets the image
 * from an atlas icon, a streamed texture, a resource texture, a URL or a named atlas sprite.
 * _imgPath records the last requested source: a request for the same source finishes at once, and
 * an asynchronous result whose source is no longer current is dropped. Loaders with an onEnd
 * parameter call it on every path, including stale, missing and failed loads. URL images use
 * static caches, so all instances reuse a downloaded sprite and concurrent requests for one URL
 * share one download.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Origami;
using CG;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Video;


namespace RENNOTIA
{
    //图片对象
    public class UI_Ico0 : UI_Base0
    {
        public RectTransform _rt;
        public OImage _img;
        public static Material m_gray;
        public static Material m_grayA;
        /// <summary>
        /// URL-to-sprite cache shared by all instances; LoadImage treats a null from its indexer as
        /// not cached.
        /// </summary>
        private static CG.Dict<string, Sprite> _dictTemp = new CG.Dict<string, Sprite>();
        /// <summary>
        /// Callbacks waiting on a URL download in progress; an entry exists only while that
        /// download runs.
        /// </summary>
        private static CG.Dict<string, OActions> _dictTempOnEnd = new CG.Dict<string, OActions>();
        public UI_Ico0(UI_Base0 b)
        {
            Init(b._t);
            InitCom();
        }
        public UI_Ico0(Transform t)
        {
            Init(t);
            InitCom();
        }
        public UI_Ico0(Transform t, string path)
        {
            Init(t.Find(path));
            InitCom();
        }
        public UI_Ico0(GameObject g)
        {
            Init(g);
            InitCom();
        }

        public void InitCom()
        {
            _rt = _g.GetComponent<RectTransform>();
            // The OImage is looked up on the same object, and both components must be present for
            // the properties below.
            _img = _rt.GetComponent<OImage>();
        }

        public float Alpha
        {
            get { return _img.Alpha; }
            set { _img.Alpha = value; }
        }

        public OAtlas Atlas
        {
            get { return _img.Atlas; }
            set { _img.Atlas = value; }
        }

        public bool IsGray
        {
            get { return _img.IsGray; }
            set { _img.IsGray = value; }
        }

        public Sprite Sprite
        {
            set { _img.sprite = value; }
        }

        public void Snap()
        {
            _img.SetNativeSize();
        }

        public Vector2 Size
        {
            get { return _rt.sizeDelta; }
            set { _rt.sizeDelta = value; }
        }
        public float Height
        {
            get { return _rt.sizeDelta.y; }
            set { _rt.sizeDelta = new Vector2(_rt.sizeDelta.x, value); }
        }
        public float Width
        {
            get { return _rt.sizeDelta.x; }
            set { _rt.sizeDelta = new Vector2(value, _rt.sizeDelta.y); }
        }

        /// <summary>
        /// 图片路径
        /// </summary>
        private string _imgPath;
        public string ImgPath
        {
            get
            {
                return _imgPath;
            }
        }

        private void SetIco1(string name, string path, System.Action onEnd)
        {
            if (_imgPath == name)
            {
                if (onEnd != null)
                {
                    onEnd();
                }
                return;
            }

            _imgPath = name;

            if (path == string.Empty)
            {
                Debug.LogError("Ico不存在：" + name);
                // Cleared again so a later call with the same name is not skipped by the check
                // above.
                _imgPath = null;
                if (onEnd != null)
                {
                    onEnd();
                }
                return;
            }

            NRes.Load_Ico(path, (ls) =>
            {

                // A newer request replaced this one while it loaded, so onEnd still runs but the
                // image is not changed.
                if (_imgPath != name)
                {
                    if (onEnd != null)
                    {
                        onEnd();
                    }
                    return;
                }

                _img.SetAtlas(ls, name);
                if (onEnd != null)
                {
                    onEnd();
                }
            });
        }
        public void SetImg_Stream(string imgPath, System.Action onEnd = null)
        {
            string path = NResPath.P_Img_Stream(imgPath);
            SetImg_Stream0(path, onEnd);
        }
        public void SetImg_Stream0(string imgPath, System.Action onEnd = null)
        {
            if (_imgPath == imgPath)
            {
                if (onEnd != null)
                {
                    onEnd();
                }
                return;
            }

            _imgPath = imgPath;

            string path = imgPath;
            NRes.Load_Texture(path, (tex) =>
            {
                if (_imgPath != imgPath)
                {
                    if (onEnd != null)
                    {
                        onEnd();
                    }
                    return;
                }

                if (tex == null)
                {
                    Debug.LogError("图片不存在：" + path);
                    if (onEnd != null)
                    {
                        onEnd();
                    }
                    return;
                }

                // A pivot of Vector2.zero puts the sprite's pivot at its bottom-left corner,
                // unlike the centered pivot of URL images.
                _img.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                if (onEnd != null)
                {
                    onEnd();
                }
            });
        }

        public void SetImg_Url(string url, System.Action onEnd = null)
        {
            if (SUI.I == null)
            {
                if (onEnd != null)
                {
                    onEnd();
                }
                return;
            }

            // The old image is cleared so nothing stale shows while the download runs.
            Atlas = null;
            Sprite = null;

            _imgPath = url;
            _imgUrl = url;
            
            SUI.I.StartCoroutine(LoadImage(url, () =>
            {
                // The sprite is assigned only if no later request has replaced this URL.
                if (_imgPath == url)
                {
                    Sprite = _dictTemp[_imgUrl];
                }
                if (onEnd != null)
                {
                    onEnd();
                }
            }));
        }
        IEnumerator LoadImage(string url, Action onEnd)
        {
            // Example: with three overlapping requests for an uncached URL, the first starts the
            // download and registers its onEnd. The other two add theirs to the same OActions, and
            // all three run together when the download finishes.
            Sprite sp = _dictTemp[url];
            if (sp == null)
            {
                if (_dictTempOnEnd.ContainsKey(url) == false)
                {
                    var www = new WWW(url);

                    _dictTempOnEnd.Add(url, new OActions());
                    _dictTempOnEnd[url].Add(onEnd);

                    while (!www.isDone)
                    {
                        yield return new WaitForEndOfFrame();
                    }

                    if (string.IsNullOrEmpty(www.error))
                    {
                        sp = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f));

                        _dictTemp.Add(url, sp);
                    }

                    // Waiting callbacks run whether or not the download succeeded. The entry is
                    // then removed, so a later cache miss starts a new download.
                    _dictTempOnEnd[url].Run();
                    _dictTempOnEnd.Remove(url);

                    www.Dispose();
                }
                else
                {
                    _dictTempOnEnd[url].Add(onEnd);
                }
            }
            else
            {
                if (onEnd != null)
                {
                    onEnd();
                }
            }
        }
        /// <summary>
        /// Same flow as SetImg_Stream0, except imgPath goes straight to NRes.Load_Texture without
        /// the stream path mapping.
        /// </summary>
        public void SetImg_Resources(string imgPath, System.Action onEnd = null)
        {
            if (_imgPath == imgPath)
            {
                if (onEnd != null)
                {
                    onEnd();
                }
                return;
            }

            _imgPath = imgPath;

            NRes.Load_Texture(imgPath, (tex) =>
            {
                if (_imgPath != imgPath)
                {
                    if (onEnd != null)
                    {
                        onEnd();
                    }
                    return;
                }

                if (tex == null)
                {
                    Debug.LogError("图片不存在：" + imgPath);
                    if (onEnd != null)
                    {
                        onEnd();
                    }
                    return;
                }

                _img.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                if (onEnd != null)
                {
                    onEnd();
                }
            });
        }

        public string SpriteName
        {
            get
            {
                return _img.SpriteName;
            }
            set
            {
                if (_img.SpriteName != value)
                {
                    _img.SpriteName = value;
                }
            }
        }
        public void SetSprite(string atlas, string spriteName)
        {
            //图集图片, 不再对应路径
            _imgPath = null;
            // When the same atlas is already loaded, only the sprite name changes and no load is
            // needed.
            if (_img.Atlas != null)
            {
                if (_img.Atlas.name == atlas)
                {
                    this.SpriteName = spriteName;
                    return;
                }
            }

            // Otherwise the atlas loads and SetAtlas applies it with the sprite. This method takes
            // no callback, so callers cannot wait for it.
            NRes.Load_Atlas(atlas, (o) =>
            {
                _img.SetAtlas(o, spriteName);
            });
        }

        /// <summary>
        /// URL of the latest SetImg_Url call, read when the cached sprite is assigned.
        /// </summary>
        private string _imgUrl;
    }
}
