/*
 * Drives the startup update flow through four singleton windows. NWUpdateCheck reads the local
 * version file and downloads the server info. It then compares versions and either ends the check,
 * offers a new installer, or loads one or two compressed verData lists into NUpdate before
 * deciding whether files need fetching. When they do, NWUpdateStart runs the download, polls its
 * progress into a bar and labels, and resets the game when it ends. NWUpdateSelect offers the same
 * start after a network check and shows the total size. NWLogin_Bg is the background window; its
 * loading label is hidden when the download window opens.
 */
using System;
using System.Collections;
using MongoDB.Bson;
using MongoDB.Bson.Serialization;
using Origami;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CG;
using CG.Tool;

using ZEx;

namespace RENNOTIA
{
    //================================================================================
    //更新
    public class NWUpdateCheck : SBaseUI
    {
        /// <summary>
        /// Single live instance: Show reuses it, Dispose destroys its GameObject and clears it, and
        /// Close only hides it. The other three windows here follow the same pattern.
        /// </summary>
        public static NWUpdateCheck I;
        public UI_Lbl0 _lblDes;

        public NWUpdateCheck()
        {
        }
        public static void Dispose()
        {
            if (I != null)
            {
                UnityEngine.Object.Destroy(I._g);
                I = null;
            }
        }
        public static void Show()
        {
            if (I != null)
            {
                I._g.SetActive(true);
                return;
            }

            NRes.Load_Window(1388460, (c) =>
            {
                // The loaded prefab is cloned and Unity's "(Clone)" suffix is removed. Adding the
                // component makes Awake run, at once if the clone is active or when it is
                // activated below, and Awake starts the version check.
                c = UnityEngine.Object.Instantiate(c);
                c.name = c.name.Replace("(Clone)", string.Empty);
                I = c.AddComponent<NWUpdateCheck>();

                NGameObj.AddChild_Pos0(UIRoot.I.Root_Main0, c.transform);
                if (!c.activeSelf)
                {
                    c.SetActive(true);
                }
            });
        }
        public static void Close()
        {
            if (I != null)
            {
                I._g.SetActive(false);
            }
        }

        public override void Awake()
        {
            base.Awake();

            _lblDes = new UI_Lbl0(_t.Find("_lblDes"));
            UnityEngine.Debug.Log("自定义链接位置:" + GD.GetPath("com/config.db"));
            Check();
        }
        private void Check()
        {
            //步骤1：读取程序版本verID.txt
            NResBase.Load_Text("verID.txt", (str) =>
            {
                // NConfig._ver must be set before LoadEnd runs, because LoadEnd compares it with
                // the server's version.
                NConfig._ver = new CsVer(str.Trim());
                StartCoroutine(GetServerInfo(LoadEnd));
            });
        }
        //检查更新结束
        public void CheckEnd()
        {
            // Reports this startup step as finished to NApp, then destroys the select and progress
            // windows and this one. Dispose clears each I, so a later Show loads a fresh window.
            NApp.I.InitEnd_One();

            NWUpdateSelect.Dispose();
            NWUpdateStart.Dispose();

            Dispose();
        }
        //检查更新
        private void ToUpdate()
        {
            // Fetches the update list and builds the normal update set. It switches to the
            // progress window when anything needs downloading; otherwise it ends the check
            // directly.
            NUpdate._data.GetUpdateDatas(() =>
            {
                NUpdate.Init_UpdateNormal();
                if (NUpdate._updateNormal.NeedLoad())
                {
                    Close();
                    NWUpdateStart.Show();
                }
                else
                {
                    CheckEnd();
                }
            });
        }
        /// <summary>
        /// Chooses the update route from the local version (curVer) and the server's (updateVer).
        /// Partial-update mode goes straight to Update_Ver, and equal version strings end the
        /// check. A different _v1 means a new installer is needed, so the player is only offered
        /// the download.
        /// </summary>
        private void LoadEnd()
        {
            CsVer curVer = NConfig._ver;
            CsVer updateVer = NUpdate._data._updateVer;
            if (NUpdate.IsUpdatePart())
            {
                Update_Ver();
                return;
            }

            if (curVer._ver == updateVer._ver)
            {
                CheckEnd();//当前以是最新版本，不需要更新
                return;
            }

            //安装包更新
            if (curVer._v1 != updateVer._v1)
            {
                // The tip's callback asks the SDK bridge to download the package from
                // GetNewApkUrl. The check stops here, and CheckEnd is not reached on this path.
                string str = OManager0.Text.GetByKey("cg@58");
                OManager0.Confirm.Tip(str, () =>
                {
                    BsonDocument doc = new BsonDocument();
                    doc.Add("fileName", string.Empty);
                    doc.Add("url", NUpdate._data.GetNewApkUrl());
                    NSDK0.Run("Download", doc);
                }, false);

                return;
            }

            //局部更新
            if (curVer._verB != updateVer._verB)
            {
                // The flag is set whenever _verB differs, before the route is chosen below.
                NUpdate._isStartUpdatePart = true;
            }

            // Update_1 fetches the base version's list as well as the target's. It is chosen when
            // _verB differs and the target is not IsVer0, or when the local _n3 is ahead of the
            // target's. Example: with equal _verB, a local _n3 of 5 against a target of 3 gives
            // Update_1, while a local 2 gives Update_0.
            if (curVer._verB != updateVer._verB && !updateVer.IsVer0)
            {
                Update_1();
            }
            else
            {
                if (curVer._n3 > updateVer._n3)
                {
                    Update_1();
                }
                else
                {
                    Update_0();
                }
            }
        }
        /// <summary>
        /// In partial-update mode only the target version decides: IsVer0 needs just its own list;
        /// otherwise the base list is fetched too.
        /// </summary>
        private void Update_Ver()
        {
            CsVer updateVer = NUpdate._data._updateVer;
            if (updateVer.IsVer0)
            {
                Update_0();
            }
            else
            {
                Update_1();
            }
        }
        /// <summary>
        /// Downloads two verData.bytes lists one after the other, first under GetVer0() and then
        /// under _ver. Each is zlib-decompressed, read as ASCII and added with its version tag.
        /// ToUpdate runs only after both lists are added.
        /// </summary>
        private void Update_1()
        {
            //主干更新
            CsVer t = NUpdate._data._updateVer;
            string url = NUpdate._data.GetDownloadUrl(t.GetVer0() + "/verData.bytes");
            StartCoroutine(this.GetUpdateInfo(url, (b) =>
            {
                //====局部更新
                b = ZlibCompress.DecompressBytes(b);
                string str = System.Text.Encoding.ASCII.GetString(b);
                NUpdate._data.AddDataItem_Up(str, t.GetVer0());

                string url2 = NUpdate._data.GetDownloadUrl(t._ver + "/verData.bytes");
                StartCoroutine(this.GetUpdateInfo(url2, (b2) =>
                {
                    b2 = ZlibCompress.DecompressBytes(b2);
                    string str2 = System.Text.Encoding.ASCII.GetString(b2);
                    NUpdate._data.AddDataItem_Up(str2, t._ver);
                    ToUpdate();
                }));
            }));
        }
        /// <summary>
        /// Single-list variant: only the target version's verData.bytes is fetched before ToUpdate.
        /// </summary>
        private void Update_0()
        {
            //(个人)更新
            CsVer t = NUpdate._data._updateVer;
            string url = NUpdate._data.GetDownloadUrl(t._ver + "/verData.bytes");
            StartCoroutine(this.GetUpdateInfo(url, (b) =>
            {
                b = ZlibCompress.DecompressBytes(b);
                string str = System.Text.Encoding.ASCII.GetString(b);
                NUpdate._data.AddDataItem_Up(str, t._ver);
                ToUpdate();
            }));
        }

        /// <summary>
        /// Fetches the server info text. On a network error it shows a retry prompt and, when that
        /// is confirmed, restarts itself with the same endFn, so endFn runs only after a response
        /// without error.
        /// </summary>
        private IEnumerator GetServerInfo(Action endFn)
        {
            string url = NConfig.ServerUrl;
            WWW wr = new WWW(url);
            yield return wr;
            if (string.IsNullOrEmpty(wr.error) != true)
            {
                Debug.LogError(wr.error + "  =  " + url);
                wr.Dispose();
                string str = OManager0.Text.GetByKey("cg@24");
                OManager0.Confirm.Tip(str, () =>
                {
                    StartCoroutine(this.GetServerInfo(endFn));
                }, false);
                yield break;
            }

            if (wr.isDone == true)
            {
                string str = wr.text;
                // Text starting with WBCG is compressed. The four-character prefix is skipped,
                // plus one more character if the first is a byte-order mark (char 65279), and the
                // rest is decompressed before NUpdate.Init reads it.
                if (str.StartsWith("WBCG"))
                {
                    int n = 4;
                    if (Convert.ToInt32(str[0]) == 65279)
                    {
                        n++;
                    }
                    string dataZ = ZString.Substring(str, n, str.Length - 2);
                    str = ZlibCompress.DecompressStringSys(dataZ);
                }

                Debug.Log(str);
                NUpdate.Init(str);
            }
            wr.Dispose();

            endFn();
        }
        /// <summary>
        /// Binary download with a 5-second timeout. Errors show the same retry prompt as
        /// GetServerInfo, and a request that ends without error but is not done is started again.
        /// </summary>
        private IEnumerator GetUpdateInfo(string url, Action<byte[]> endFn)
        {
            var wr = UnityWebRequest.Get(url);
            wr.timeout = 5;
            yield return wr.SendWebRequest();

            if (string.IsNullOrEmpty(wr.error) != true)
            {
                Debug.LogError(wr.error + "  =  " + url);
                wr.Dispose();
                string str = OManager0.Text.GetByKey("cg@24");
                OManager0.Confirm.Tip(str, () =>
                {
                    StartCoroutine(this.GetUpdateInfo(url, endFn));
                }, false);
                yield break;
            }

            if (wr.isDone == true)
            {
                byte[] b = wr.downloadHandler.data;
                endFn(b);
            }
            else
            {
                StartCoroutine(this.GetUpdateInfo(url, endFn));
            }
            wr.Dispose();
        }
    }
    //================================================================================
    //更新二选一
    public class NWUpdateSelect : SBaseUI
    {
        public static NWUpdateSelect I;
        public UI_Btn0 _btnOK;
        public UI_Btn0 _btnOK2;
        public UI_Lbl0 _lblF;
        public UI_Lbl0 _lblSize;

        public NWUpdateSelect()
        {
        }
        public static void Dispose()
        {
            if (I != null)
            {
                UnityEngine.Object.Destroy(I._g);
                I = null;
            }
        }
        public static void Show()
        {
            if (I != null)
            {
                I._g.SetActive(true);
                return;
            }

            NRes.Load_Window(1689143, (c) =>
            {
                c = UnityEngine.Object.Instantiate(c);
                c.name = c.name.Replace("(Clone)", string.Empty);
                I = c.AddComponent<NWUpdateSelect>();

                NGameObj.AddChild_Pos0(UIRoot.I.Root_Main0, c.transform);
                if (!c.activeSelf)
                {
                    c.SetActive(true);
                }
            });
        }
        public static void Close()
        {
            if (I != null)
            {
                I._g.SetActive(false);
            }
        }

        public override void Awake()
        {
            base.Awake();

            _btnOK = new UI_Btn0(_t.Find("_btnOK"));
            _btnOK.onClick = OnBtnClick;
            _btnOK2 = new UI_Btn0(_t.Find("_btnOK2"));
            _btnOK2.onClick = OnBtnClick;
            _lblF = new UI_Lbl0(_t.Find("_lblF"));
            _lblSize = new UI_Lbl0(_t.Find("_lblSize"));

            // Shows the total size in megabytes by dividing _sizeT by 1048576 (1024×1024); for
            // example, 3145728 gives "3.00 MB".
            _lblSize.Text = (NUpdate._updateNormal._sizeT / 1048576f).ToString("#0.00 MB");
        }

        //0.无网络 1.Wifi 2.移动网络
        private static int GetNetState()
        {
            // Maps Application.internetReachability to 0, 1 or 2; any value outside the three
            // cases falls through to 0.
            NetworkReachability s = Application.internetReachability;
            switch (s)
            {
            case NetworkReachability.NotReachable: return 0;
            case NetworkReachability.ReachableViaLocalAreaNetwork: return 1;
            case NetworkReachability.ReachableViaCarrierDataNetwork: return 2;
            default: break;
            }
            return 0;
        }

        private void OnBtnClick(UI_Btn0 btn, UnityEngine.EventSystems.PointerEventData e)
        {
            switch (btn.Name)
            {
            case "_btnOK":
            case "_btnOK2":
                // Both buttons behave alike. With no network only a message is shown and the
                // window stays open; Wi-Fi and mobile data both hide this window and open the
                // progress window.
                int n = NWUpdateSelect.GetNetState();
                switch (n)
                {
                case 0: //无网络
                    OManager0.Confirm.MsgByKey("cg@24");
                    break;

                case 1: //WIFI
                    Close();
                    NWUpdateStart.Show();
                    break;

                case 2: //移动网络
                    Close();
                    NWUpdateStart.Show();
                    break;
                }
                break;

            default:
                break;
            }
        }
    }
    //================================================================================
    public class NWUpdateStart : SBaseUI
    {
        public static NWUpdateStart I;
        public UI_Ico0 _icoBar;
        public UI_Lbl0 _lblSize;
        public UI_Lbl0 _lblNum;
        public NUpdateNormal _u;
        /// <summary>
        /// _cPer is the latest downloaded fraction, GetSize() over _sizeT; _ct is the Time.time
        /// after which Update refreshes again.
        /// </summary>
        public float _cPer;
        private float _ct;

        public NWUpdateStart()
        {
        }
        public static void Dispose()
        {
            if (I != null)
            {
                UnityEngine.Object.Destroy(I._g);
                I = null;
            }
        }
        public static void Show()
        {
            if (I != null)
            {
                I._g.SetActive(true);
                return;
            }

            NRes.Load_Window(1415909, (c) =>
            {
                c = UnityEngine.Object.Instantiate(c);
                c.name = c.name.Replace("(Clone)", string.Empty);
                I = c.AddComponent<NWUpdateStart>();

                NGameObj.AddChild_Pos0(UIRoot.I.Root_Main0, c.transform);
                if (!c.activeSelf)
                {
                    c.SetActive(true);
                }
            });
        }
        public static void Close()
        {
            if (I != null)
            {
                I._g.SetActive(false);
            }
        }

        public override void Awake()
        {
            base.Awake();

            _icoBar = new UI_Ico0(_t.Find("_icoBar"));
            _lblSize = new UI_Lbl0(_t.Find("_lblSize"));
            _lblNum = new UI_Lbl0(_t.Find("_lblNum"));

            _u = NUpdate._updateNormal;
            UpdateInfo();

            // Starts the download with the three handlers below. NWLogin_Bg.I must already exist,
            // because its loading label is hidden next.
            NUpdate.Start_UpdateNormal(xz_onMsg, xz_onTip, xz_endFn);

            NWLogin_Bg.I._lblLoading.Active = false;
        }
        private void xz_endFn()
        {
            // Forces a full bar, then resets the game with NApp.ResetGame(true) after 0.8 seconds.
            _icoBar._img.fillAmount = 1f;

            NApp._timer.RunDelay(.8f, (n) =>
            {
                NApp.ResetGame(true);
            });
        }
        private void xz_onTip(string e)
        {
            // Error text from the updater is shown after the localized prefix stored under key
            // o@11.
            OManager0.Confirm.Msg(OManager0.Text.GetByKey("o@11") + e);
        }
        /// <summary>
        /// Progress messages are ignored; progress is polled in Update instead.
        /// </summary>
        private void xz_onMsg(string e, string arg)
        {
        }
        private string GetKB(int n)
        {
            // Divides by 1024 and formats with no decimals: 3000 gives 2.93, shown as "3".
            return (n / 1024f).ToString("#0");
        }
        private void UpdateInfo()
        {
            _lblSize.SetArgs(GetKB(_u.GetSize()), GetKB(_u._sizeT));
            _lblNum.SetArgs(_u._n, _u._nT);
            // This is float division, so a _sizeT of 0 yields NaN or infinity instead of throwing.
            _cPer = (float)_u.GetSize() / (float)_u._sizeT;

            // The bar only ever moves forward; a smaller fraction leaves it where it is.
            if (_cPer > _icoBar._img.fillAmount)//屏蔽掉一个缺陷
            {
                _icoBar._img.fillAmount = _cPer;
            }
        }
        public void Update()
        {
            // Limits UpdateInfo to at most once per 0.3 seconds of game time.
            if (_ct < Time.time)
            {
                _ct = Time.time + 0.3f;
                UpdateInfo();
            }
        }
    }
    //================================================================================
    public class NWLogin_Bg : SBaseUI
    {
        public static NWLogin_Bg I;
        public UI_Ico0 _icoBg;
        public UI_Lbl0 _lblLoading;
        public bool IsInited;

        public NWLogin_Bg()
        {
        }
        public static void Dispose()
        {
            if (I != null)
            {
                UnityEngine.Object.Destroy(I._g);
                I = null;
            }
        }
        /// <summary>
        /// If the window exists, it is reactivated and endFn runs at once. Otherwise endFn waits
        /// until the window is loaded, its background streamed in, a frame ended, and the window
        /// parented under Root_Base0.
        /// </summary>
        public static void Show(Action endFn)
        {
            if (I != null)
            {
                I._g.SetActive(true);
                if (endFn != null)
                {
                    endFn();
                }
                return;
            }

            NRes.Load_Window(696936, (c) =>
            {
                c = UnityEngine.Object.Instantiate(c);
                c.name = c.name.Replace("(Clone)", string.Empty);
                I = c.AddComponent<NWLogin_Bg>();
                I.Init(()=>
                {
                    NGameObj.AddChild_Pos0(UIRoot.I.Root_Base0, c.transform);
                    if (!c.activeSelf)
                    {
                        c.SetActive(true);
                    }
                    if (endFn != null)
                    {
                        endFn();
                    }
                });
            });
        }
        public static void Close()
        {
            if (I != null)
            {
                I._g.SetActive(false);
            }
        }

        /// <summary>
        /// Left empty so that adding the component does not run the base setup; Init calls
        /// base.Awake itself before it looks up children.
        /// </summary>
        public override void Awake()
        {
            
        }

        public void Init(Action endFn)
        {
            base.Awake();

            _icoBg = new UI_Ico0(_t.Find("_icoBg"));
            _lblLoading = new UI_Lbl0(_t.Find("_lblLoading"));

            // The continuation runs only after the background image callback, and LoadEnd delays
            // it to the end of that frame.
            _icoBg.SetImg_Stream("Login/Login_Bg.jpg", () =>
            {
                StartCoroutine(LoadEnd(endFn));
            });

        }

        IEnumerator LoadEnd(Action endFn)
        {
            yield return new WaitForEndOfFrame();
            if (endFn != null)
            {
                endFn();
            }
        }
    }
}
