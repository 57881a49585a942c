/*
 * Downloads named asset packs on demand and reports to a Lua callback as (status, progress), with
 * status taken from LoadStatus as an int. The zip is saved to the data path and unpacked on a
 * worker thread while a coroutine polls a shared state. On success the version string is stored
 * under assetName_Version, which IsAssetUpToDate compares against.
 */
using DG.Tweening;
using LuaInterface;
using System.Collections;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Extension;

namespace Framework
{
    public class LoadManager : ManagerComponent
    {
        /// <summary>
        /// Sent to Lua as ints: Loading 0, LoadComplete 1, LoadFail 2.
        /// </summary>
        private enum LoadStatus
        {
            Loading,
            LoadComplete,
            LoadFail
        }

        public LoadManager() : base()
        {
        }


        public bool IsAssetUpToDate(string assetName, string assetVer)
        {
            // Compares against the version saved by the last successful load of that asset.
            string verCache = PlayerPrefs.GetString(assetName + "_Version");
            return verCache == assetVer;
        }

        /// <summary>
        /// 加载游戏资源
        /// </summary>
        public void LoadAsset(string assetName, string assetVer, string url, LuaFunction func)
        {
            StartCoroutine(OnLoadAsset(assetName, assetVer, url, func));
        }

        IEnumerator OnLoadAsset(string assetName, string assetVer, string url, LuaFunction func)
        {
            string dataPath = ExtensionUtil.GetDataPath();
            // The temporary archive is named after the asset, so two loads of the same name use
            // the same file.
            string outfile = string.Format("{0}load_{1}.data", dataPath, assetName);
            WWW www = new WWW(url);
            while (!www.isDone)
            {
                yield return 0;
                if (string.IsNullOrEmpty(www.error))
                {
                    // Download progress is scaled to 0–0.9.
                    func.Call((int)LoadStatus.Loading, www.progress * 0.9);
                }
                else
                {
                    func.Call((int)LoadStatus.LoadFail, 0);
                    Extension.Logger.LogError("Download error:" + www.error + ", progress:" + www.progress);
                    www.Dispose();
                    yield break;
                }
            }
            yield return 0;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                if (File.Exists(outfile))
                {
                    File.Delete(outfile);
                }
                File.WriteAllBytes(outfile, www.bytes);
                www.Dispose();
                int state = 0;
                // The thread is kept locally, so overlapping loads each abort only their own
                // worker.
                Thread _thread = StartThread(() =>
                {
                    bool isok = ArchiveUtility.ExtractZip(outfile, dataPath);
                    File.Delete(outfile);
                    state = isok ? 1 : 2;
                });
                // The value climbs 0.005 per frame from 0.9, reaching 1.0 in about twenty frames.
                float value = 0.9f;
                while (state == 0)
                {
                    if (value < 1.0f)
                    {
                        value += 0.005f;
                        func.Call((int)LoadStatus.Loading, value);
                    }
                    yield return 0;
                }
                if (_thread != null)
                {
                    _thread.Abort();
                }
                if (state == 1)
                {
                    // The version is saved only after a successful unzip, so a failed load leaves
                    // the old version and IsAssetUpToDate still differs.
                    PlayerPrefs.SetString(assetName + "_Version", assetVer);
                    func.Call((int)LoadStatus.LoadComplete, 1);
                }
                else
                {
                    func.Call((int)LoadStatus.LoadFail, 0);
                    Extension.Logger.LogError("Decompress file error:" + outfile);
                    yield break;
                }
            }
            else
            {
                www.Dispose();
                func.Call((int)LoadStatus.LoadFail, 0);
            }
        }

        /// <summary>
        /// Returns the started thread instead of storing it in a field.
        /// </summary>
        private Thread StartThread(ThreadStart work)
        {
            Thread _thread = new Thread(work);
            _thread.Start();
            return _thread;
        }
    }
}
