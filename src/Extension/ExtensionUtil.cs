/*
 * Static helpers that find the app's manager components through AppSystem, supply paths, MD5
 * hashes, timestamps and number formatting, and forward calls to UI widget components on a given
 * GameObject. The class keeps no state of its own; every result comes from the looked-up managers,
 * Unity APIs or the components found with GetComponent. Most widget wrappers do nothing when the
 * component is absent, while others dereference it directly and so need it present. Callbacks
 * arrive as LuaFunction objects and reach widgets either as the object itself or as its Call or
 * CallOnce method.
 */
using DG.Tweening;
using LuaInterface;
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using Framework;
using System.Linq;

namespace Extension
{
    public static class ExtensionUtil
    {
        #region Manager

        /// <summary>
        /// Each manager getter returns null while AppSystem.Instance is missing; otherwise it
        /// returns whatever FindComponent yields, so callers still have to handle a null result.
        /// </summary>
        static public AppManager GetAppManager()
        {
            if (AppSystem.Instance == null) return null;
            return AppSystem.Instance.FindComponent<AppManager>();
        }

        static public LuaManager GetLuaManager()
        {
            if (AppSystem.Instance == null) return null;
            return AppSystem.Instance.FindComponent<LuaManager>();
        }

        static public ViewManager GetViewManager()
        {
            if (AppSystem.Instance == null) return null;
            return AppSystem.Instance.FindComponent<ViewManager>();
        }

        static public GameManager GetGameManager()
        {
            if (AppSystem.Instance == null) return null;
            return AppSystem.Instance.FindComponent<GameManager>();
        }

        static public ResManager GetResManager()
        {
            if (AppSystem.Instance == null) return null;
            return AppSystem.Instance.FindComponent<ResManager>();
        }

        static public NetManager GetNetManager()
        {
            if (AppSystem.Instance == null) return null;
            return AppSystem.Instance.FindComponent<NetManager>();
        }

        static public SoundManager GetSoundManager()
        {
            if (AppSystem.Instance == null) return null;
            return AppSystem.Instance.FindComponent<SoundManager>();
        }

        static public LoadManager GetLoadManager()
        {
            if (AppSystem.Instance == null) return null;
            return AppSystem.Instance.FindComponent<LoadManager>();
        }

        /// <summary>
        /// Frees memory in three steps: managed objects first, then Unity assets with no remaining
        /// references, then the Lua heap when a LuaManager can be found.
        /// </summary>
        static public void CollectGarbage()
        {
            System.GC.Collect();
            // UnloadUnusedAssets returns an asynchronous operation that isn't awaited here, so
            // asset unloading may still be running when this method returns.
            Resources.UnloadUnusedAssets();
            var lua = ExtensionUtil.GetLuaManager();
            if (lua != null)
            {
                lua.CollectGarbage();
            }
        }

        #endregion

        #region Utils

        /// <summary>
        /// Picks a writable root folder by platform. On mobile it sits under persistentDataPath. In
        /// the macOS editor it sits beside the Assets folder, so a dataPath of "/Proj/Assets" gives
        /// "/Proj/GameFramework/". Every other platform gets the fixed "c:/GameFramework/".
        /// </summary>
        static public string GetDataPath()
        {
            string path = "GameFramework";
            if (Application.isMobilePlatform)
            {
                return Application.persistentDataPath + "/" + path + "/";
            }
            else if (Application.platform == RuntimePlatform.OSXEditor)
            {
                // The text up to and including the last '/' of dataPath is the project folder,
                // because the Assets segment comes after it.
                int i = Application.dataPath.LastIndexOf('/');
                return Application.dataPath.Substring(0, i + 1) + path + "/";
            }
            return "c:/" + path + "/";
        }

        static public string GetStreamingAssetsUrl()
        {
            return Application.streamingAssetsPath + "/";
        }

        static public string GetResLoadPath()
        {
            return "Assets/GameFramework/ResLoad/";
        }

        /// <summary>
        /// Returns the numeric value of Unity's RuntimePlatform enum member for the running
        /// platform.
        /// </summary>
        static public int GetPlatformId()
        {
            return (int)Application.platform;
        }

        /// <summary>
        /// Hashes the UTF-8 bytes of the string and writes each of the 16 digest bytes as two
        /// lowercase hex digits, giving a 32-character string in the same format as ComputeFileMd5.
        /// </summary>
        public static string ComputeMd5(string source)
        {
            MD5CryptoServiceProvider md5Hasher = new MD5CryptoServiceProvider();
            byte[] sourceData = System.Text.Encoding.UTF8.GetBytes(source);
            byte[] md5Data = md5Hasher.ComputeHash(sourceData, 0, sourceData.Length);
            md5Hasher.Clear();
            string destString = string.Empty;
            for (int i = 0; i < md5Data.Length; i++)
            {
                // Convert.ToString(b, 16) gives a single digit for bytes below 16, so PadLeft
                // restores the leading zero. For example, 0x0a becomes "0a" rather than "a".
                destString += System.Convert.ToString(md5Data[i], 16).PadLeft(2, '0');
            }
            // The loop already yields 32 characters for a 16-byte digest, so this padding leaves
            // the result unchanged.
            destString = destString.PadLeft(32, '0');
            return destString;
        }

        /// <summary>
        /// Streams the file through MD5 instead of loading it whole and returns lowercase hex. Any
        /// failure, such as a missing file or a denied read, is rethrown as a plain Exception that
        /// carries only the original message after a "md5file() fail" prefix.
        /// </summary>
        public static string ComputeFileMd5(String file)
        {
            try
            {
                byte[] md5data;
                using (FileStream fileStream = new FileStream(file, FileMode.Open, FileAccess.Read))
                using (MD5 md5 = MD5.Create())
                    md5data = md5.ComputeHash(fileStream);

                StringBuilder sbMd5 = new StringBuilder();
                for (int i = 0; i < md5data.Length; i++)
                {
                    sbMd5.Append(md5data[i].ToString("x2"));
                }
                return sbMd5.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception("md5file() fail, error:" + ex.Message);
            }
        }

        /// <summary>
        /// Concatenates the current tick count, the device identifier and a random int, then hashes
        /// the result with ComputeMd5, so the id is always 32 hex characters.
        /// </summary>
        static public string GenerateUniqueId()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(System.DateTime.Now.Ticks);
            sb.Append(SystemInfo.deviceUniqueIdentifier);
            // Random.Range with int arguments excludes the upper bound, so the value lies in 0 to
            // int.MaxValue - 1.
            sb.Append(UnityEngine.Random.Range(0, int.MaxValue));
            return ComputeMd5(sb.ToString());
        }

        /// <summary>
        /// Gives the time in seconds since the start of 1970 as a double, with the fractional part
        /// taken from milliseconds. For example, 1.5 seconds after that moment yields 1.5.
        /// </summary>
        static public double GetUnixTimestamp()
        {
            TimeSpan ts = new TimeSpan(DateTime.UtcNow.Ticks - new DateTime(1970, 1, 1, 0, 0, 0).Ticks);
            return ts.TotalMilliseconds / 1000;
        }

        static public void QuitApplication()
        {
            Application.Quit();
        }

        /// <summary>
        /// Reads the whole file into memory and wraps the bytes in a LuaByteBuffer; when the file
        /// doesn't exist, no read happens.
        /// </summary>
        static public LuaByteBuffer LoadFileBuffer(string path)
        {
            if (File.Exists(path))
            {
                var fileData = File.ReadAllBytes(path);
                return new LuaByteBuffer(fileData);
            }
            return (LuaByteBuffer)(MemoryStream)null;
        }

        /// <summary>
        /// Shortens a value to at most two decimals with a K, M or B suffix once its magnitude
        /// reaches 10000. For example, 1234567 gives "1.23M" and 25000 gives "25K". Rounding can
        /// reach the next scale's size, so 999999 gives "1000K". The decimal separator follows the
        /// current culture.
        /// </summary>
        static public string FormatLongRounded(this long num)
        {
            // The bounds are exclusive on both sides, so -9999 through 9999 print in full, with no
            // suffix.
            if (num < 10000 && num > -10000)
            {
                return num.ToString();
            }
            else if (num < 1000000 && num > -1000000)
            {
                return Math.Round(num / 1000.0, 2) + "K";
            }
            else if (num < 1000000000 && num > -1000000000)
            {
                return Math.Round(num / 1000000.0, 2) + "M";
            }

            return Math.Round(num / 1000000000.0, 2) + "B";
        }

        /// <summary>
        /// Uses integer division, which truncates toward zero, so 19999 gives "19K" and -15500
        /// gives "-15K". No decimals ever appear.
        /// </summary>
        static public string FormatLongTruncated(long num)
        {
            if (num < 10000 && num > -10000)
            {
                return num.ToString();
            }
            else if (num < 1000000 && num > -1000000)
            {
                return num / 1000 + "K";
            }
            else if (num < 1000000000 && num > -1000000000)
            {
                return num / 1000000 + "M";
            }

            return num / 1000000000 + "B";
        }

        /// <summary>
        /// Below one million in magnitude it prints the full value with group separators, so 999999
        /// gives "999,999" in an English culture. Above that it shows whole millions, so 2500000000
        /// gives "2,500M" and 1999999 gives "1M".
        /// </summary>
        static public string FormatLongMillions(long num)
        {
            if (num < 1000000 && num > -1000000)
            {
                return num.ToString("N0");
            }
            return (num / 1000000).ToString("N0") + "M";
        }

        /// <summary>
        /// Same thresholds and rounding as FormatLongRounded, but for doubles. Below 10000 in
        /// magnitude it prints every digit the default ToString gives, for example "1234.5678". NaN
        /// fails every comparison and reaches the "B" branch.
        /// </summary>
        static public string FormatDoubleShort(double num)
        {
            if (num < 10000 && num > -10000)
            {
                return num.ToString();
            }
            else if (num < 1000000 && num > -1000000)
            {
                return Math.Round(num / 1000.0, 2) + "K";
            }
            else if (num < 1000000000 && num > -1000000000)
            {
                return Math.Round(num / 1000000.0, 2) + "M";
            }

            return Math.Round(num / 1000000000.0, 2) + "B";
        }

        /// <summary>
        /// Turns text such as "1.5K" into 1500 and "2,000" into 2000. It returns 0 for null, empty
        /// or unparsable text, because TryParse writes 0 to its out value on failure.
        /// </summary>
        static public double ParseAbbreviatedNumber(string source)
        {
            double destNum = 0f;
            if (!string.IsNullOrEmpty(source))
            {
                double[] nums = { 1000000000000, 1000000000, 1000000, 1000 };
                string[] units = { "T", "B", "M", "K" };
                // Upper-casing lets "1.5k" match the "K" unit, and dropping commas removes group
                // separators before parsing.
                source = source.ToUpper();
                source = source.Replace(",", string.Empty);
                // Units are checked from largest to smallest and the first one found wins. Every
                // occurrence of that letter is removed before parsing, so "3B" gives 3000000000,
                // while "1KM" matches "M", leaves "1K" and returns 0.
                for (int i = 0; i < units.Length; i++)
                {
                    if (source.Contains(units[i]))
                    {
                        source = source.Replace(units[i], string.Empty);
                        if (double.TryParse(source, out destNum))
                            destNum = destNum * nums[i];
                        return destNum;
                    }
                }
                double.TryParse(source, out destNum);
            }
            return destNum;
        }

        /// <summary>
        /// Formats with group separators and no decimals, according to the current culture; for
        /// example, 1234567 gives "1,234,567".
        /// </summary>
        static public string FormatWithThousands(this long num)
        {
            return num.ToString("N0");
        }

        /// <summary>
        /// Treats the input as kilobytes and switches to megabytes with a factor of 1000, not 1024,
        /// once the size exceeds 1000. For example, 1536 gives "1.5M", while exactly 1000 stays
        /// "1000K".
        /// </summary>
        static public string FormatSizeKb(float size)
        {
            if (size > 1000)
            {
                return Math.Round(size * 0.001f, 1) + "M";
            }
            else
            {
                return size + "K";
            }
        }

        static public void OpenUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return;
            Application.OpenURL(url);
        }

        static public void OpenWebUrl(string url)
        {
            if (string.IsNullOrEmpty(url)) return;
            if (url.StartsWith("market://"))
            {
                OpenUrl(url);
                return;
            }
            var webView = UIUniWebView.Create(null);
            webView.OpenWebView(url, 0, 0);
        }

        /// <summary>
        /// Like the single-argument overload, but func is handed over as the web view's close
        /// delegate through CallOnce. On the market path no view is created, so func is disposed at
        /// once instead.
        /// </summary>
        static public void OpenWebUrl(string url, LuaFunction func)
        {
            if (url.StartsWith("market://"))
            {
                if (func != null)
                {
                    func.Dispose();
                }
                OpenUrl(url);
                return;
            }
            var webView = UIUniWebView.Create(func != null ? func.CallOnce : (UIUniWebView.CloseViewDelegate)null);
            webView.OpenWebView(url, 0, 0);
        }

        /// <summary>
        /// length must not be negative when the text is longer than it, because Substring throws
        /// ArgumentOutOfRangeException for a negative length.
        /// </summary>
        static public string TruncateString(string strText, int length)
        {
            if (strText.Length > length)
            {
                return strText.Substring(0, length);
            }
            return strText;
        }

        /// <summary>
        /// Takes the text between the last '/' and the last '.'. For example, "ui/icons/coin.png"
        /// gives "coin"; with no '.' after the last '/', the text runs to the end.
        /// </summary>
        static public string GetFileNameWithoutExtension(string spriteName)
        {
            // When there is no '/', LastIndexOf returns -1, so i becomes 0 and the name starts at
            // the beginning.
            int i = spriteName.LastIndexOf("/") + 1;
            int j = spriteName.LastIndexOf(".");
            // A '.' inside a folder name lies before i. For example, "a.b/c" gives i = 4 and j =
            // 1, so j moves to the end and the result is "c".
            if (j < i) j = spriteName.Length;
            return spriteName.Substring(i, (j - i));
        }

        /// <summary>
        /// Loads by name through the ResManager without a null check, so it needs AppSystem and its
        /// ResManager to exist.
        /// </summary>
        static public GameObject LoadGameObject(string name)
        {
            var rs = GetResManager();
            return rs.LoadPrefab(name);
        }

        /// <summary>
        /// Doesn't copy go itself. It sets the activation flag on the UICustomPrefab component,
        /// which must be present, and returns that component's target.
        /// </summary>
        static public GameObject InstantiatePrefab(GameObject go, bool isActiveAtInstantiate = true)
        {
            var widget = go.GetComponent<UICustomPrefab>();
            widget.isActiveAtInstantiate = isActiveAtInstantiate;
            return widget.target;
        }

        /// <summary>
        /// The angle is in degrees around the Z axis (Vector3.forward); for example, (1,0,0) at 90
        /// becomes about (0,1,0).
        /// </summary>
        static public Vector3 RotateVectorAroundZ(Vector3 target, float angle)
        {
            return Quaternion.AngleAxis(angle, Vector3.forward) * target;
        }

        /// <summary>
        /// The three ad methods only forward to UIVideoAds; unityFirst defaults to true and is
        /// passed on unchanged.
        /// </summary>
        static public void ShowVideoAds(LuaFunction func, bool unityFirst = true)
        {
            UIVideoAds.Create(func, unityFirst);
        }

        static public void PlayVideoAds()
        {
            UIVideoAds.PlayVideoAds();
        }

        static public void StopVideoAds()
        {
            UIVideoAds.StopVideoAds();
        }
        #endregion

        #region EndlessScroll

        /// <summary>
        /// The endless-scroll wrappers below quietly do nothing when the GameObject lacks the
        /// scroll component. Otherwise they forward the call or set the field directly.
        /// </summary>
        static public void ResetScrollChildPositions(GameObject go)
        {
            var widget = go.GetComponent<UIEndlessSwapScroll>();
            if (widget != null)
            {
                widget.ResetChildPositions();
            }
        }

        static public void SetScrollUpdateItemCallback(GameObject go, LuaFunction func)
        {
            var widget = go.GetComponent<UIEndlessSwapScroll>();
            if (widget != null)
            {
                // Assigning the delegate replaces any earlier callback. The lambda captures func
                // and forwards all four values on each item update, so func must not be null by
                // the time an update fires.
                widget.onUpdateItem = (item, wrapIndex, state, realIndex) =>
                {
                    func.Call(item, wrapIndex, state, realIndex);
                };
            }
        }

        static public void PlayEndlessScroll(GameObject go, int speed)
        {
            var widget = go.GetComponent<UIEndlessSwapScroll>();
            if (widget != null)
            {
                widget.Play(speed);
            }
        }

        static public void SetEndlessScrollSpeed(GameObject go, int speed)
        {
            var widget = go.GetComponent<UIEndlessSwapScroll>();
            if (widget != null)
            {
                // Sets the speed field only and doesn't start the scroll; PlayEndlessScroll both
                // starts it and passes a speed.
                widget.runSpeed = speed;
            }
        }

        static public void StopEndlessScroll(GameObject go)
        {
            var widget = go.GetComponent<UIEndlessSwapScroll>();
            if (widget != null)
            {
                widget.Stop();
            }
        }

        static public void SetSmoothScrollUpdateItemCallback(GameObject go, LuaFunction func)
        {
            var widget = go.GetComponent<UIEndlessSwapSmoothScroll>();
            if (widget != null)
            {
                widget.onUpdateItem = (item, wrapIndex, state, realIndex) =>
                {
                    func.Call(item, wrapIndex, state, realIndex);
                };
            }
        }

        static public void PlaySmoothScroll(GameObject go, int speed)
        {
            var widget = go.GetComponent<UIEndlessSwapSmoothScroll>();
            if (widget != null)
            {
                widget.Play(speed);
            }
        }

        static public void SetSmoothScrollSpeed(GameObject go, int speed)
        {
            var widget = go.GetComponent<UIEndlessSwapSmoothScroll>();
            if (widget != null)
            {
                widget.runSpeed = speed;
            }
        }

        /// <summary>
        /// Stop runs first and isSpring is assigned after it, so the new value affects only what
        /// the widget does next.
        /// </summary>
        static public void StopSmoothScroll(GameObject go, bool isSpring = false)
        {
            var widget = go.GetComponent<UIEndlessSwapSmoothScroll>();
            if (widget != null)
            {
                widget.Stop();
                widget.isSpring = isSpring;
            }
        }

        /// <summary>
        /// Returns the move state enum as an int, or 0 when the smooth-scroll component is absent.
        /// </summary>
        static public int GetSmoothScrollMoveState(GameObject go)
        {
            var widget = go.GetComponent<UIEndlessSwapSmoothScroll>();
            if (widget != null)
            {
                return (int)widget.moveState;
            }
            return 0;
        }

        static public float GetSmoothScrollStopDistance(GameObject go)
        {
            var widget = go.GetComponent<UIEndlessSwapSmoothScroll>();
            if (widget != null)
            {
                return widget.GetStopDistance();
            }
            return 0f;
        }

        static public void SetSmoothScrollStoppedCallback(GameObject go, LuaFunction luaFunction)
        {
            var widget = go.GetComponent<UIEndlessSwapSmoothScroll>();
            // A null luaFunction leaves any earlier stopped callback in place rather than clearing
            // it.
            if (widget != null && luaFunction != null)
            {
                widget.stoppedCallback = luaFunction;
            }
        }

        /// <summary>
        /// Uses UIEndlessSwapScroll, not the smooth variant, and passes the wrap indexes straight
        /// to its ResetItemsPos.
        /// </summary>
        static public void ResetScrollItemsPos(GameObject go, int[] wrapIndexes)
        {
            var widget = go.GetComponent<UIEndlessSwapScroll>();
            if (widget != null)
            {
                widget.ResetItemsPos(wrapIndexes);
            }
        }
        #endregion

        #region TextureMask

        /// <summary>
        /// Forwards a cell position and visibility flag to UITextureMask, and does nothing when the
        /// mask component is absent.
        /// </summary>
        static public void UpdateTextureMask(GameObject go, int row, int column, bool isShow)
        {
            var widget = go.GetComponent<UITextureMask>();
            if (widget != null)
            {
                widget.UpdateMaskTexture(row, column, isShow);
            }
        }

        static public void ResetTextureMask(GameObject go)
        {
            var widget = go.GetComponent<UITextureMask>();
            if (widget != null)
            {
                widget.Reset();
            }
        }
        #endregion

        #region UIDragPoker

        static public void CreateDragPoker(GameObject go, LuaFunction func)
        {
            // The method group func.Call is formed right away, so func must not be null.
            UIDragPoker.Create(go, func.Call);
        }

        static public void DestroyDragPoker(GameObject go, bool destroy)
        {
            // The destroy flag is passed to the widget's own Destroy method, and nothing happens
            // when the component is absent.
            var widget = go.GetComponent<UIDragPoker>();
            if (widget != null)
            {
                widget.Destroy(destroy);
            }
        }
        #endregion

        #region UIDragSlotBar
        static public void CreateDragSlotBar(GameObject go, LuaFunction func)
        {
            UIDragSlotBar.Create(go, func.Call);
        }
        #endregion

        #region UISpriteFill

        /// <summary>
        /// Requires a UISpriteFillProgress component, since there is no null check; the body is the
        /// same as StartSpriteFillProgressWithCallback.
        /// </summary>
        static public void StartSpriteFillProgress(GameObject go, float value, LuaFunction func)
        {
            var widget = go.GetComponent<UISpriteFillProgress>();
            widget.StartProgress(value, func);
        }

        static public void PlaySpriteFill(GameObject go, float duration)
        {
            var widget = go.GetComponent<UISpriteFill>();
            if (widget != null)
            {
                widget.Play(duration);
            }
        }

        static public void StopSpriteFill(GameObject go)
        {
            var widget = go.GetComponent<UISpriteFill>();
            if (widget != null)
            {
                widget.Stop();
            }
        }

        static public void StartSpriteFillProgressWithCallback(GameObject go, float value, LuaFunction func)
        {
            var widget = go.GetComponent<UISpriteFillProgress>();
            widget.StartProgress(value, func);
        }

        #endregion

        #region UIUserPhoto

        /// <summary>
        /// The UIUserPhoto wrappers assume the component exists. This overload passes a null
        /// callback, while the other forwards func.
        /// </summary>
        static public void SetUserPhoto(GameObject go, int sex, string url)
        {
            var widget = go.GetComponent<UIUserPhoto>();
            widget.SetPhoto(sex, url, null);
        }

        static public void SetUserPhoto(GameObject go, int sex, string url, LuaFunction func)
        {
            var widget = go.GetComponent<UIUserPhoto>();
            widget.SetPhoto(sex, url, func);
        }

        static public void LoadUserPhoto(GameObject go, string url, LuaFunction func)
        {
            var widget = go.GetComponent<UIUserPhoto>();
            widget.LoadPhoto(url, func);
        }

        /// <summary>
        /// Both GameObjects need a UIUserPhoto component; the source widget is handed to
        /// EasingPhoto together with the resource URL.
        /// </summary>
        static public void CopyUserPhotoEasing(GameObject go, GameObject srcGo, string resUrl, LuaFunction func)
        {
            var widget = go.GetComponent<UIUserPhoto>();
            var srcWidget = srcGo.GetComponent<UIUserPhoto>();
            widget.EasingPhoto(srcWidget, resUrl, func);
        }

        #endregion

        #region UITextureLoader

        /// <summary>
        /// The UITextureLoader wrappers dereference the component directly, so it must be on the
        /// GameObject; this overload loads with no callback.
        /// </summary>
        static public void SetTextureImage(GameObject go, string url)
        {
            var widget = go.GetComponent<UITextureLoader>();
            widget.SetImage(url, null);
        }

        static public void SetTextureImage(GameObject go, string url, LuaFunction func)
        {
            var widget = go.GetComponent<UITextureLoader>();
            widget.SetImage(url, func);
        }

        static public void ClearTextureImage(GameObject go, string url)
        {
            var widget = go.GetComponent<UITextureLoader>();
            widget.ClearImage(url);
        }

        /// <summary>
        /// Static call on UITextureLoader, so no GameObject is involved.
        /// </summary>
        static public void ClearTextureCache(string url)
        {
            UITextureLoader.ClearCache(url);
        }

        static public void ClearMainTexture(GameObject go)
        {
            var widget = go.GetComponent<UITextureLoader>();
            widget.ClearMainTexture();
        }

        /// <summary>
        /// Takes the asset name as the text between the last '/' and the last '.', using the same
        /// rule as GetFileNameWithoutExtension. When a bundle with that name exists, the texture
        /// loads synchronously into the UITexture; otherwise UITextureLoader fetches the URL.
        /// </summary>
        static public void SetTextureFromCacheOrLoad(GameObject go, string url)
        {
            var i = url.LastIndexOf("/") + 1;
            var j = url.LastIndexOf(".");
            if (j < i) j = url.Length;
            var assetName = url.Substring(i, (j - i));
            var rs = ExtensionUtil.GetResManager();
            // Needs the ResManager to exist, and on this branch needs a UITexture component on go.
            if (rs.BundleExists(assetName))
            {
                Texture2D t2d = rs.LoadAsset<Texture2D>(assetName);
                UITexture uiTexture = go.GetComponent<UITexture>();
                uiTexture.mainTexture = t2d;
            }
            else
            {
                var widget = go.GetComponent<UITextureLoader>();
                widget.SetImage(url, null);
            }
        }
        #endregion

        #region UIDragScrollEx

        /// <summary>
        /// The drag-swap wrappers do nothing when UIDragSwapItem is absent; the callback is stored
        /// as the LuaFunction itself, replacing any earlier one.
        /// </summary>
        static public void SetDragSwapItemEnable(GameObject go, bool isEnable)
        {
            var widget = go.GetComponent<UIDragSwapItem>();
            if (widget != null)
            {
                widget.SetEnable(isEnable);
            }
        }

        static public void SetDragSwapItemCallback(GameObject go, LuaFunction func)
        {
            var widget = go.GetComponent<UIDragSwapItem>();
            if (widget != null)
            {
                widget.callback = func;
            }
        }

        static public void SwapDragObjects(GameObject go, GameObject go1, GameObject go2)
        {
            var widget = go.GetComponent<UIDragSwapItem>();
            if (widget != null)
            {
                widget.SwapObject(go1, go2);
            }
        }
        #endregion

        #region UISwapScrollView

        static public void SetSwapScrollInitializeCallback(GameObject go, LuaFunction func)
        {
            var widget = go.GetComponent<UISwapScrollView>();
            if (widget != null)
            {
                // func.Call is bound here, so a null func throws even when the widget exists.
                widget.onInitializeItem = func.Call;
            }
        }

        static public void SetSwapScrollMaxIndex(GameObject go, int maxIndex)
        {
            var widget = go.GetComponent<UISwapScrollView>();
            if (widget != null)
            {
                // Sets the field only, without calling any refresh on the view.
                widget.maxIndex = maxIndex;
            }
        }

        static public void ResetSwapScrollPositions(GameObject go)
        {
            var widget = go.GetComponent<UISwapScrollView>();
            if (widget != null)
            {
                widget.ResetChildPositions();
            }
        }

        static public void ResetSwapScrollToBottom(GameObject go)
        {
            var widget = go.GetComponent<UISwapScrollView>();
            if (widget != null)
            {
                widget.ResetPositionsToBottom();
            }
        }

        static public void ResetSwapScrollToIndex(GameObject go, int startIndex)
        {
            var widget = go.GetComponent<UISwapScrollView>();
            if (widget != null)
            {
                widget.ResetPositionsToIndex(startIndex);
            }
        }

        /// <summary>
        /// Unlike the checked wrappers around it, this one needs UISwapScrollView to be present and
        /// deleteItem to be non-null.
        /// </summary>
        static public void DeleteSwapScrollItem(GameObject go, GameObject deleteItem)
        {
            var widget = go.GetComponent<UISwapScrollView>();
            widget.DeleteItem(deleteItem.transform);
        }

        static public void UpdateSwapScrollItems(GameObject go)
        {
            var widget = go.GetComponent<UISwapScrollView>();
            if (widget != null)
            {
                widget.UpdateItems();
            }
        }

        /// <summary>
        /// Needs both the UISwapScrollView component and a non-null child, since it passes
        /// child.transform.
        /// </summary>
        static public void AddSwapScrollChild(GameObject go, GameObject child)
        {
            var widget = go.GetComponent<UISwapScrollView>();
            widget.AddChild(child.transform);
        }

        static public void ResetSwapScrollAwake(GameObject go)
        {
            var widget = go.GetComponent<UISwapScrollView>();
            widget.ResetAwake();
        }


        /// <summary>
        /// Returns the widget's ListBottomDirectionOfClipBottom value unchanged; the component must
        /// be present.
        /// </summary>
        static public int GetSwapScrollListBottomDirection(GameObject go) {
            var widget = go.GetComponent<UISwapScrollView>();
            return widget.ListBottomDirectionOfClipBottom();
        }
        #endregion
        #region UISwapMoveScrollView
        /// <summary>
        /// All arguments go straight to MoveItemToCenter; the GameObject must carry a
        /// UISwapMoveScrollView.
        /// </summary>
        static public void MoveSwapItemToCenter(GameObject go, bool isForward, int swapIndex, int cycle, float duration)
        {
            var widget = go.GetComponent<UISwapMoveScrollView>();
            widget.MoveItemToCenter(isForward, swapIndex, cycle, duration);
        }

        static public void SetSwapMoveType(GameObject go, int typeIndex)
        {
            var widget = go.GetComponent<UISwapMoveScrollView>();
            widget.SetMoveType(typeIndex);
        }

        /// <summary>
        /// Points the drag handler on go at the UIScrollView on scrollViewGo; if that component is
        /// missing, the field is set to null.
        /// </summary>
        static public void BindDragScrollView(GameObject go, GameObject scrollViewGo)
        {
            var widget = go.GetComponent<UIDragScrollView>();
            var scrollWidget = scrollViewGo.GetComponent<UIScrollView>();
            widget.scrollView = scrollWidget;
        }
        #endregion

        #region UIAutoLayout

        static public void DoAutoLayoutAdaption(GameObject go)
        {
            var widget = go.GetComponent<UIAutoLayout>();
            widget.DoAdaption();
        }

        static public Vector2 GetAutoLayoutLastItemPos(GameObject go)
        {
            var widget = go.GetComponent<UIAutoLayout>();
            return widget.GetLastItemPos();
        }

        /// <summary>
        /// Appends to the layout's adaptionWidgets list without checking for duplicates. A
        /// GameObject without a UIWidget adds a null entry.
        /// </summary>
        static public void AddAutoLayoutWidget(GameObject go, GameObject widget)
        {
            var layout = go.GetComponent<UIAutoLayout>();
            var uiWidget = widget.GetComponent<UIWidget>();
            layout.adaptionWidgets.Add(uiWidget);
        }

        #endregion

        #region UIRollingSwapScroll

        /// <summary>
        /// As with the swap-scroll callback, func.Call is bound at once and replaces any earlier
        /// initializer.
        /// </summary>
        static public void SetRollingScrollInitializeCallback(GameObject go, LuaFunction func)
        {
            var widget = go.GetComponent<UIRollingSwapScroll>();
            if (widget != null)
            {
                widget.onInitializeItem = func.Call;
            }
        }

        /// <summary>
        /// The delay is passed on as an int unchanged.
        /// </summary>
        static public void StartRollingAutoScroll(GameObject go, int delay)
        {
            var widget = go.GetComponent<UIRollingSwapScroll>();
            if (widget != null)
            {
                widget.DoAutoScroll(delay);
            }
        }

        static public void ResetRollingScrollPositions(GameObject go)
        {
            var widget = go.GetComponent<UIRollingSwapScroll>();
            if (widget != null)
            {
                widget.ResetChildPositions();
            }
        }

        #endregion

        #region UILabel
        /// <summary>
        /// Meant to run during a click. It tests the label text under UICamera.lastWorldPosition
        /// and calls func with no arguments only when a non-empty URL lies there; the URL itself
        /// isn't passed.
        /// </summary>
        static public void InvokeOnUrlClick(GameObject go, LuaFunction func)
        {
            var widget = go.GetComponent<UILabel>();
            if (widget != null)
            {
                string targetUrl = widget.GetUrlAtPosition(UICamera.lastWorldPosition);
                if (!string.IsNullOrEmpty(targetUrl))
                {
                    func.Call();
                }
            }
        }

        #endregion

        #region UIExpandSwapScroll

        static public void SetExpandScrollInitializeCallback(GameObject go, LuaFunction func)
        {
            var widget = go.GetComponent<UIExpandSwapScroll>();
            if (widget != null)
            {
                widget.onInitializeItem = func.Call;
            }
        }

        /// <summary>
        /// The reset flag goes to the widget with maxIndex; the wrapper does nothing when the
        /// component is absent.
        /// </summary>
        static public void SetExpandScrollMaxIndex(GameObject go, int maxIndex, bool reset)
        {
            var widget = go.GetComponent<UIExpandSwapScroll>();
            if (widget != null)
            {
                widget.SetMaxIndex(maxIndex, reset);
            }
        }
        static public void ResetExpandScrollPositions(GameObject go)
        {
            var widget = go.GetComponent<UIExpandSwapScroll>();
            if (widget != null)
            {
                widget.ResetChildPositions();
            }
        }

        static public void ResetExpandScrollToBottom(GameObject go)
        {
            var widget = go.GetComponent<UIExpandSwapScroll>();
            if (widget != null)
            {
                widget.ResetPositionsToBottom();
            }
        }

        /// <summary>
        /// Forwards the item index and expand state; nothing happens without the component.
        /// </summary>
        static public void ExpandScrollItem(GameObject go, int index, bool isExpand)
        {
            var widget = go.GetComponent<UIExpandSwapScroll>();
            if (widget != null)
            {
                widget.ExpandItem(index, isExpand);
            }
        }

        #endregion

        #region UIProgressFillAmount

        /// <summary>
        /// The fill-amount wrappers need UIProgressFillAmount present. Play receives the duration,
        /// the target value and whether to start from the beginning.
        /// </summary>
        static public void PlayFillAmountProgress(GameObject go, float time, float toValue, bool isBegin)
        {
            var widget = go.GetComponent<UIProgressFillAmount>();
            widget.Play(time, toValue, isBegin);
        }
        static public void StopFillAmountProgress(GameObject go)
        {
            var widget = go.GetComponent<UIProgressFillAmount>();
            widget.Stop();
        }
        static public void SetFillAmountLuaCallback(GameObject go, LuaFunction func)
        {
            var widget = go.GetComponent<UIProgressFillAmount>();
            widget.SetLuaFunc(func);
        }
        #endregion

        #region UIRotationAnimation

        /// <summary>
        /// Needs a UIRotationAnimation component; the angle is passed on unchanged.
        /// </summary>
        static public void PlayRotationAnimation(GameObject go, float angle)
        {
            var widget = go.GetComponent<UIRotationAnimation>();
            widget.Play(angle);
        }
        #endregion

        #region UIBallCollision
        /// <summary>
        /// The draw string and func go to the widget unchanged; ResetBallCollision also needs the
        /// component.
        /// </summary>
        static public void PlayBallCollision(GameObject go, string draw, LuaFunction func)
        {
            var widget = go.GetComponent<UIBallCollision>();
            widget.Play(draw, func);
        }
        static public void ResetBallCollision(GameObject go)
        {
            var widget = go.GetComponent<UIBallCollision>();
            widget.ResetBall();
        }

        #endregion

        #region UISwapOrderRollScrollView
        static public void ResetSwapOrderRollPositions(GameObject go)
        {
            var widget = go.GetComponent<UISwapOrderRollScrollView>();
            if (widget != null)
            {
                widget.ResetChildPositions();
            }
        }

        /// <summary>
        /// The number is passed to PlayScroll; the three roll wrappers do nothing when the
        /// component is absent.
        /// </summary>
        static public void PlaySwapOrderRoll(GameObject go, int number)
        {
            var widget = go.GetComponent<UISwapOrderRollScrollView>();
            if (widget != null)
            {
                widget.PlayScroll(number);
            }
        }

        static public void SetSwapOrderRollSpeed(GameObject go, int speed)
        {
            var widget = go.GetComponent<UISwapOrderRollScrollView>();
            if (widget != null)
            {
                widget.runSpeed = speed;
            }
        }
        #endregion



        #region UICamera


        /// <summary>
        /// Each call subscribes a new delegate, so adding the same func twice makes it fire twice
        /// per click.
        /// </summary>
        static public void AddClickListener(LuaFunction func)
        {
            if (func != null)
            {
                UICamera.onClick += func.Call;
            }
        }

        static public void RemoveClickListener(LuaFunction func)
        {
            if (func != null)
            {
                // Removal works because delegates compare equal when they wrap the same method on
                // the same instance, so the same LuaFunction object must be passed as when it was
                // added.
                UICamera.onClick -= func.Call;
            }
        }

        /// <summary>
        /// Pixel coordinates from the legacy Input system, with z always 0.
        /// </summary>
        static public Vector3 GetMousePosition()
        {
            return Input.mousePosition;
        }

        #endregion


        #region System

        static public int GetScreenWidth()
        {
            return Screen.width;
        }

        static public int GetScreenHeight()
        {
            return Screen.height;
        }

        #endregion



        #region String

        /// <summary>
        /// Null or empty text is returned as is. Otherwise string.Format runs, and it throws
        /// FormatException when a placeholder index exceeds the number of args.
        /// </summary>
        static public string FormatIfNotEmpty(string text, params object[] args)
        {
            if (!string.IsNullOrEmpty(text))
            {
                text = string.Format(text, args);
            }
            return text;
        }

        #endregion

        #region Color

        /// <summary>
        /// Adds a leading '#' when it's missing, so "ff0000" and "#ff0000" parse the same way.
        /// White is kept only for null or empty input; otherwise the result is whatever
        /// TryParseHtmlString writes to color.
        /// </summary>
        static public Color ParseHtmlColor(string colorString)
        {
            var color = Color.white;
            if (!string.IsNullOrEmpty(colorString))
            {
                if (!colorString.StartsWith("#"))
                {
                    colorString = "#" + colorString;
                }
                ColorUtility.TryParseHtmlString(colorString, out color);
            }
            return color;
        }

        #endregion

    }
}
