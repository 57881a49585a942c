/*
 * Boots the client and decides whether the packaged resources must be unpacked before play. On
 * Awake it compares the stored resource version with the built-in app version and checks for a
 * marker file. When both pass it starts at once; otherwise it broadcasts "extract_confirm".
 * Extraction and hot-fix downloads both unzip on a worker thread while a coroutine polls a shared
 * state (0 running, 1 ok, 2 failed) and broadcasts "update_message" progress. StartGameApp records
 * the version and starts resources and Lua. Only after that does _appinit let pause events reach
 * Lua.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.IO;
using System.Threading;
using UnityEngine;
using Extension;

namespace Framework
{
    public class AppManager : ManagerComponent
    {
        /// <summary>
        /// Set only at the end of StartGameApp; until then OnApplicationPause forwards nothing to
        /// Lua.
        /// </summary>
        private bool _appinit;
        /// <summary>
        /// Built-in version number, parsed in Awake and written to PlayerPrefs once the game
        /// starts, so the next launch can skip extraction.
        /// </summary>
        private int _appver;
        /// <summary>
        /// Version saved by the last successful start; 0 when the key is absent, as on first launch
        /// or after ExtractResource deletes it.
        /// </summary>
        private int _resver;
        /// <summary>
        /// Worker of the most recent StartThread call; each call overwrites it, and it is aborted
        /// once polling sees a finished state.
        /// </summary>
        private Thread _thread;

        public AppManager()
        {

        }

        private void Awake()
        {
            // Keeps the manager alive across scene changes, since GameManager loads and unloads
            // another scene additively.
            GameObject.DontDestroyOnLoad(this.gameObject);
            Application.targetFrameRate = 60;
            _appinit = false;
            _appver = Convert.ToInt32("1170");
            // The default of 0 makes a fresh install fail the check in CheckGameVersion and go
            // through extraction.
            _resver = PlayerPrefs.GetInt("com.selvolor.dominoqq", 0);
            CheckGameVersion();
        }

        /// <summary>
        /// 检查游戏版本
        /// </summary>
        private void CheckGameVersion()
        {
            var dataPath = ExtensionUtil.GetDataPath();
            string outfile = string.Format("{0}{1}.txt", dataPath, AppConfig.DataDirectoryName); //test file for chack game res
            // Both conditions must hold to skip extraction: for example a stored 0 forces
            // extraction even when the marker file exists, and a missing marker forces it even
            // when the versions match.
            if (_resver >= _appver && File.Exists(outfile))
            {
                StartCoroutine(StartGameApp());
            }
            else
            {
                StartCoroutine(ExtractConfirm());
            }
        }

        private IEnumerator ExtractConfirm()
        {
            // Defers the broadcast by one frame.
            yield return 0;
            // The enumerator is only created here and sent as the message payload; nothing runs
            // until a listener starts it.
            AppMessenger.Broadcast("extract_confirm", ExtractResource());
        }

        /// <summary>
        /// 解压游戏资源
        /// </summary>
        private IEnumerator ExtractResource()
        {
            // Cleared first so that an interrupted extraction leaves version 0 and the next launch
            // extracts again.
            PlayerPrefs.DeleteKey("com.selvolor.dominoqq");
            string srcPath = ExtensionUtil.GetStreamingAssetsUrl();
            string resPath = ExtensionUtil.GetDataPath();
            // Wipes the whole data directory, including any earlier hot-fix content, before
            // unpacking afresh.
            if (Directory.Exists(resPath))
            {
                Directory.Delete(resPath, true);
            }
            Directory.CreateDirectory(resPath);
            string srcfile = string.Format("{0}{1}.data", srcPath, AppConfig.DataDirectoryName); //source file
            string resfile = string.Format("{0}{1}.data", resPath, AppConfig.DataDirectoryName); //decompress file
            if (File.Exists(resfile))
            {
                File.Delete(resfile);
            }
            string msg = UITextUtils.Get("正在解压游戏资源...不需要消耗流量");
            AppMessenger.Broadcast("update_message", msg, 0.0f);
            // On Android, StreamingAssets sit inside the package and cannot be read with File, so
            // the archive is fetched with WWW; other platforms copy it directly.
            if (Application.platform == RuntimePlatform.Android)
            {
                WWW www = new WWW(srcfile);
                yield return www;
                if (www.isDone)
                {
                    File.WriteAllBytes(resfile, www.bytes);
                }
                www.Dispose();
            }
            else
            {
                File.Copy(srcfile, resfile, true);
            }

            // Shared with the worker: 0 while running, 1 on success, 2 on failure; the worker
            // deletes the copied archive either way.
            int state = 0;
            StartThread(() =>
            {
                bool isok = ArchiveUtility.ExtractZip(resfile, resPath);
                File.Delete(resfile);
                state = isok ? 1 : 2;
            });
            float value = 0.0f;
            while (state == 0)
            {
                // Simulated progress: 0.005 every 0.02 s reaches about 0.9 after roughly 180 steps
                // (about 3.6 s). It then holds until the worker sets state.
                if (value < 0.9)
                {
                    value += 0.005f;
                    AppMessenger.Broadcast("update_message", msg, value);
                }
                yield return new WaitForSeconds(0.02f);
            }
            if (_thread != null)
            {
                _thread.Abort();
            }
            // Success chains straight into StartGameApp within this coroutine. Failure leaves the
            // failure text at the last progress value, and the stored version stays cleared.
            if (state == 1)
            {
                msg = UITextUtils.Get("游戏资源解压完成");
                AppMessenger.Broadcast("update_message", msg, 1.0f);
                yield return StartGameApp();
            }
            else
            {
                msg = UITextUtils.Get("游戏资源加载失败...");
                AppMessenger.Broadcast("update_message", msg, value);
                yield break;
            }
        }

        /// <summary>
        /// 启动游戏
        /// </summary>
        private IEnumerator StartGameApp()
        {
            // Saved before Lua starts, so later launches skip extraction even if the Lua startup
            // below fails.
            PlayerPrefs.SetInt("com.selvolor.dominoqq", _appver);
            string msg = UITextUtils.Get("正在检测游戏版本...");
            AppMessenger.Broadcast("update_message", msg, 1.0f);
            // Order matters: resources are initialised, one frame passes, and only then is Lua
            // started. Lua's search path points at the extracted data, and the Version script runs
            // after that.
            ResManager.Initialize();
            yield return new WaitForEndOfFrame();
            LuaManager.StartLua();
            LuaManager.RunFile("Version");
            LuaManager.CallLuaFunction("Version.OnVersion"); //call lua
            _appinit = true;
            // Created only after _appinit is set.
            NativeCall.Create(this.gameObject);
            AppMessenger.Broadcast("update_message", msg, 1.0f);
        }

        public void NotifyUpdateComplete()
        {
            // Sends an empty text at full progress under the "update_complete" key.
            this.AppMessenger.Broadcast("update_complete", string.Empty, 1f);
        }

        public void DownloadGameRes(string url, float size)
        {
            // The caller's size always replaces the default of OnDownloadGameRes; it is used only
            // for the progress text.
            StartCoroutine(OnDownloadGameRes(url, size));
        }

        /// <summary>
        /// Download progress is mapped to 0–0.9 and unzipping to 0.9–1.0 of the bar.
        /// </summary>
        private IEnumerator OnDownloadGameRes(string url, float size = 1000 * 1000)
        {
            string msg = UITextUtils.Get("正在下载游戏资源...");
            AppMessenger.Broadcast("update_message", msg, 0.0f);
            string dataPath = ExtensionUtil.GetDataPath();
            string outfile = string.Format("{0}{1}_hotfix.data", dataPath, AppConfig.DataDirectoryName);
            WWW www = new WWW(url);
            while (!www.isDone)
            {
                yield return 0;
                // The error is checked every frame; the first error broadcasts "update_failed" and
                // ends the coroutine without writing anything.
                if (string.IsNullOrEmpty(www.error))
                {
                    // Example: size 2,000,000 at progress 0.5 shows FormatSizeKb(1,000,000) over
                    // FormatSizeKb(2,000,000), with the bar at 0.45.
                    msg = string.Format("{0}/{1}", ExtensionUtil.FormatSizeKb(size * www.progress), ExtensionUtil.FormatSizeKb(size));
                    AppMessenger.Broadcast("update_message", msg, www.progress * 0.9f);
                }
                else
                {
                    msg = UITextUtils.Get("Download error!");
                    AppMessenger.Broadcast("update_failed", msg, www.progress);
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
                // Same state protocol as extraction, but the archive is unpacked over the existing
                // data path without clearing it.
                int state = 0;
                StartThread(() =>
                {
                    bool isok = ArchiveUtility.ExtractZip(outfile, dataPath);
                    File.Delete(outfile);
                    state = isok ? 1 : 2;
                });
                msg = UITextUtils.Get("正在启动游戏...");
                float value = 0.9f;
                // The bar rises 0.01 per frame from 0.9, so it reaches 1.0 in about ten frames and
                // then holds.
                while (state == 0)
                {
                    if (value < 1.0f)
                    {
                        value += 0.01f;
                        AppMessenger.Broadcast("update_message", msg, value);
                    }
                    yield return 0;
                }
                if (_thread != null)
                {
                    _thread.Abort();
                }
                if (state == 1)
                {
                    // Resources are reinitialised and the Version script re-run so that the newly
                    // unpacked files take effect; StartLua is not called again.
                    ResManager.Initialize();
                    LuaManager.RunFile("Version");
                    LuaManager.CallLuaFunction("Version.OnVersion");
                }
                else
                {
                    AppMessenger.Broadcast("update_failed", UITextUtils.Get("游戏资源下载失败..."), 1.0f);
                    Extension.Logger.LogError("Decompress file error:" + outfile);
                    yield break;
                }
            }
            else
            {
                www.Dispose();
                AppMessenger.Broadcast("update_failed", UITextUtils.Get("游戏资源下载失败..."), 1.0f);
            }
        }


        private void OnApplicationPause(bool pause)
        {
            // Before startup finishes, pause and resume are ignored entirely.
            if (_appinit)
            {
                if (pause)
                {
                    NativeCall.AddSceneData(SceneData.Home, "Pause");
                    LuaManager.CallLuaFunction("Game.OnGamePause");
                }
                else
                {
                    NativeCall.AddSceneData(SceneData.Home, "Resume");
                    LuaManager.CallLuaFunction("Game.OnGameResume");
                }
            }
        }

        private void Update()
        {
            if (Input.anyKeyDown)
            {
                // Any key press triggers the check, but only Escape is ever forwarded to Lua;
                // other keys are dropped.
                OnDispatcherKeyboard(KeyCode.Escape);
            }
        }

        private void OnDispatcherKeyboard(KeyCode key)
        {
            if (Input.GetKeyDown(key))
            {
                LuaManager.CallLuaFunction("Game.OnKeyboard", (int)key);
            }
        }

        private void OnDestroy()
        {
            if (LuaManager != null)
            {
                // Lua gets its Game.OnDestroy call before the state is disposed.
                LuaManager.CallLuaFunction("Game.OnDestroy");
                LuaManager.DisposeLua();
            }
        }

        /// <summary>
        /// Starts the work at once and replaces _thread, so only the latest worker can be aborted.
        /// </summary>
        private void StartThread(ThreadStart work)
        {
            _thread = new Thread(work);
            _thread.Start();
        }
    }
}
