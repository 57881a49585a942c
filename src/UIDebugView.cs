/*
 * Runtime debug overlay drawn with immediate-mode GUI. A draggable square button toggles a row of
 * tools: a log viewer, saving the log to disk, switching the API host between two servers, and a
 * manifest-driven hotfix download. Start routes every Unity log message into a bounded buffer that
 * OnGUI renders later, and any message that is not a plain Log is kept separately and shown on its
 * own. Create keeps a single instance on a new GameObject. The hotfix coroutine compares a server
 * manifest with the local one, downloads changed entries under the data path, rewrites the local
 * manifest, and quits when every download succeeded.
 */
using UnityEngine;
using LuaInterface;
using System.Collections.Generic;
using System;
using System.IO;
using System.Text;
using System.Collections;
using Extension;
using Framework;
using Logger = Extension.Logger;

public class UIDebugView : MonoBehaviour
{

    #region --Window--
    static UIDebugView _instance;

    /// <summary>
    /// Position and size of the draggable toggle button; the tool row is laid out to its right and
    /// at its height, so moving it moves the whole bar.
    /// </summary>
    Rect unfoldBtnRect = new Rect(600, 0, 40, 40);
    Vector2 startMousePos;

    /// <summary>
    /// dragAble marks a press that began on the toggle button; dragDistance sums that press's
    /// movement so that a real drag can be told apart from a click.
    /// </summary>
    bool dragAble;
    float dragDistance;
    /// <summary>
    /// isCloseBtns is only ever set to true, so once closed the overlay stays hidden; isShowBtns
    /// switches between the full and the collapsed tool row.
    /// </summary>
    bool isOpenLog;
    bool isCloseBtns;
    bool isShowBtns = true;

    /// <summary>
    /// Returns the existing overlay or builds one on a fresh GameObject named _debug, so repeated
    /// calls through this method never create a second one.
    /// </summary>
    public static UIDebugView Create()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject("_debug");
            _instance = go.AddComponent<UIDebugView>();
        }
        return _instance;
    }

    /// <summary>
    /// The log buffer and style must exist before the callback is registered, since LogHandler uses
    /// both.
    /// </summary>
    void Start()
    {
        InitLogView();
        InitHostView();
        Application.logMessageReceived += LogHandler;

    }

    void OnGUI()
    {
        // Raw mouse events are handled first so the toggle button can be dragged; clamping, layout
        // and drawing follow below.
        var evt = Event.current;
        switch (evt.type)
        {
            case EventType.MouseDown:
                startMousePos = evt.mousePosition;
                dragAble = unfoldBtnRect.Contains(startMousePos);
                dragDistance = 0;
                break;
            case EventType.MouseDrag:
                if (dragAble)
                {
                    // Adds the Manhattan movement since the last drag event; e.g. moving from
                    // (100,50) to (103,46) adds 3 + 4 = 7.
                    dragDistance += Math.Abs(evt.mousePosition.x - startMousePos.x) + Math.Abs(evt.mousePosition.y - startMousePos.y);

                    unfoldBtnRect.x += (evt.mousePosition.x - startMousePos.x);
                    unfoldBtnRect.y += (evt.mousePosition.y - startMousePos.y);

                    // Resetting the reference point makes the next event add only fresh movement
                    // rather than the total since the press.
                    startMousePos = evt.mousePosition;
                }
                break;
            case EventType.MouseUp:
                if (dragAble)
                {
                    dragAble = false;

                    // A drag of more than one unit consumes the MouseUp, so the button drawn later
                    // never sees the release and the drag does not also toggle the row; a still
                    // press falls through and counts as a click.
                    if (dragDistance > 1)
                    {
                        evt.Use();
                        dragDistance = 0;
                    }
                }
                break;
        }

        if (isCloseBtns)
        {
            return;
        }

        // Clamping and toggling happen before layout, so the row below uses this frame's button
        // position.
        DrawUnfoldButton();

        GUILayout.BeginVertical();

        if (isShowBtns)
        {
            // 起始点
            GUILayout.Space(unfoldBtnRect.y);
            GUILayout.BeginHorizontal();

            // Indents the row by the button's x, its width and a 3-pixel gap, so the row starts
            // just right of the toggle button.
            GUILayout.Space(unfoldBtnRect.x + unfoldBtnRect.width + 3);

            DrawLogButton();

            DrawSaveLogButton();

            DrawHostButton();

            DrawHotfixButton();

            GUILayout.EndHorizontal();
        }
        else
        {
            // 起始点
            GUILayout.Space(unfoldBtnRect.y);
            GUILayout.BeginHorizontal();

            GUILayout.Space(unfoldBtnRect.x + unfoldBtnRect.width + 3);
         
            // In the collapsed row the log buttons show only while an error is pending or the log
            // view is open, the hotfix button only while a download runs, and a close button is
            // added.
            if (!string.IsNullOrEmpty(errLog) || isOpenLog)
            {
                DrawLogButton();

                DrawSaveLogButton();
            }

            if (isHotfix)
            {
                DrawHotfixButton();
            }

            if (!isCloseBtns)
            {
                DrawCloseDebugButton();
            }

            GUILayout.EndHorizontal();
        }

        // When the button sits in the lower half of the screen, a negative space pulls the
        // following log view back up by the offset and row height, with one extra button height
        // when collapsed, so the view is drawn near the top instead of below the button.
        if (unfoldBtnRect.y > maxHeight)
        {
            GUILayout.Space(isShowBtns ? -(unfoldBtnRect.y + unfoldBtnRect.height) : -(unfoldBtnRect.y + 2 * unfoldBtnRect.height));
        }

        GUILayout.EndVertical();

        DrawLogView();
    }

    void DrawUnfoldButton()
    {
        float width=0;
        if (isShowBtns)
        {
            // Width reserved for the expanded row when clamping: the buttons take 180 + 62 + 180 +
            // 180 = 602, and the 220 extra with a hotfix running matches the hotfix button
            // widening from 180 to 400.
            width = unfoldBtnRect.width + (isHotfix ? 840 : 620);
        }
        else
        {
            // The collapsed row reserves 252 for the log pair only while it is shown and 400 only
            // while a hotfix runs.
            width = unfoldBtnRect.width + (!string.IsNullOrEmpty(errLog) || isOpenLog ? (180 + 12 + 40 + 20) : 0) + (isHotfix ? 400 : 0);
        }
        // Keeps the button and its row on screen; e.g. on a 1280-wide screen with the expanded row
        // and no hotfix, x is clamped to 0..1280 - (40 + 620) = 620.
        unfoldBtnRect.x = Mathf.Clamp(unfoldBtnRect.x, 0, Screen.width - width);
        unfoldBtnRect.y = Mathf.Clamp(unfoldBtnRect.y, 0, Screen.height - unfoldBtnRect.height);

        if (GUI.Button(unfoldBtnRect, ""))
        {
            isShowBtns = !isShowBtns;
        }
    }

    void OnDestroy()
    {
        // Unsubscribing stops the static log event from calling into a destroyed component.
        Application.logMessageReceived -= LogHandler;
    }
    #endregion


    #region --LOG--
    /// <summary>
    /// maxHeight is the log view height, half the screen height as measured in InitLogView;
    /// maxScroll is how far the rendered text overflows that height.
    /// </summary>
    float maxHeight;
    float maxScroll;
    Vector2 logScroll;
    /// <summary>
    /// sb is the rolling log text shared by the viewer and the save button; errLog holds the latest
    /// non-Log message with its stack trace until the log button clears it.
    /// </summary>
    StringBuilder sb;
    string errLog;

    GUIStyle style;
    GUIContent content;
    Color color;

    void InitLogView()
    {
        isOpenLog = false;
        sb = new StringBuilder();
        maxHeight = Screen.height * 0.5f;

        style = new GUIStyle();
        style.fontSize = 20;
        style.wordWrap = true;
        style.normal.textColor = Color.white;
        // The white background is tinted at draw time through GUI.backgroundColor, which color
        // sets to black at 30% opacity.
        style.normal.background = Texture2D.whiteTexture;
        color = Color.black;
        color.a = .3f;

        content = new GUIContent();
    }
    void LogHandler(string condition, string stackTrace, LogType type)
    {
        sb.AppendLine(condition);

        // Trims from the front in 100-character steps until the buffer holds at most 15000
        // characters, so the oldest text goes first and a line can be cut part-way; e.g. 15250
        // characters lose 300.
        while (sb.Length > 15000)
        {
            sb.Remove(0, 100);
        }
        content.text = sb.ToString();
        // Measures the text at full screen width; if the view was within 50 units of the bottom it
        // snaps to the new bottom so that it follows new output, otherwise the reader's scroll
        // position is kept.
        maxScroll = style.CalcHeight(content, Screen.width) - maxHeight;
        if (maxScroll - logScroll.y < 50)
        {
            logScroll.y = maxScroll;
        }

        // Warnings, errors, asserts and exceptions all overwrite errLog, and DrawLogView then
        // shows that text in place of the scroll view.
        if (type != LogType.Log)
        {
            errLog = string.Format("{0}\n{1}", condition, stackTrace);
        }
    }

    void DrawLogButton()
    {
        if (GUILayout.Button("DebugLog", GUILayout.Width(180), GUILayout.Height(40)))
        {
            // Toggling the view also dismisses the pending error text.
            isOpenLog = !isOpenLog;
            errLog = null;
        }
    }

    void DrawSaveLogButton()
    {
        if (GUILayout.Button("SaveLog", GUILayout.Width(62), GUILayout.Height(40)))
        {
            // Writes the whole current buffer to debug.txt under the data path as UTF-8 without a
            // byte order mark, replacing any earlier file.
            string filePath = ExtensionUtil.GetDataPath() + "/debug.txt";
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
            var sw = new StreamWriter(filePath, false, new UTF8Encoding(false));
            sw.Write(sb.ToString());
            sw.Close();
        }
    }

    void DrawLogView()
    {
        // A pending error takes priority: its text area replaces the log view until the log button
        // clears it.
        if (string.IsNullOrEmpty(errLog))
        {
            if (isOpenLog)
            {
                // These widths are set on the current shared skin, so every scroll view drawn
                // after this uses 30-pixel scrollbars.
                GUI.skin.verticalScrollbar.fixedWidth = 30;
                GUI.skin.verticalScrollbarThumb.fixedWidth = 30;
                logScroll = GUILayout.BeginScrollView(logScroll, GUILayout.Width(Screen.width), GUILayout.Height(maxHeight));

                GUI.backgroundColor = color;
                GUILayout.Label(sb.ToString(), style);

                GUILayout.EndScrollView();
            }
        }
        else
        {
            GUILayout.TextArea(errLog);
        }
    }
    #endregion

    #region --Host-- && Host 版本显示状态
    /// <summary>
    /// Which of the two API servers is in use; the name is also the host button's label.
    /// </summary>
    protected enum Host
    {
        Local, // 内网
        Online // 外网
    }

    Host host;
    string hostUrl;

    /// <summary>
    /// Reads the active server from the host in AppConfig.ApiUrl. In both branches hostUrl ends up
    /// holding the host used for Online: in the Local case it is taken from AppConfig.OnlineHost.
    /// </summary>
    void InitHostView()
    {
        hostUrl = new Uri(AppConfig.ApiUrl).Host;
        if (hostUrl.Contains("corp.example"))
        {
            host = Host.Local;
            hostUrl = AppConfig.OnlineHost;
        }
        else
            host = Host.Online;
    }

    void DrawHostButton()
    {
        if (GUILayout.Button(host.ToString(), GUILayout.Width(180), GUILayout.Height(40)))
        {
            // Switching only works while a LoginView or HotfixPromptView object exists in the
            // scene; otherwise the click is ignored.
            if (GameObject.Find("LoginView") == null && GameObject.Find("HotfixPromptView") == null)
                return;

            string tmpHostUrl = string.Empty;
            switch (this.host)
            {
                case Host.Local:
                    this.host = Host.Online;
                    tmpHostUrl = hostUrl;
                    break;
                case Host.Online:
                    this.host = Host.Local;
                    tmpHostUrl = GetLocalUrl();
                    break;
            }


            // Both endpoints are rebuilt over plain http from the chosen host.
            AppConfig.ApiUrl = string.Format("http://{0}/api.php", tmpHostUrl);
            AppConfig.ReportUrl = string.Format("http://{0}/report.php", tmpHostUrl);
            LuaManager lua = ExtensionUtil.GetLuaManager();
            if (lua != null)
            {
                // 更新 Lua 文件中对接域名的变量
                lua.CallLuaFunction("Http.UpdateHttp");
            }
        }
    }

    /// <summary>
    /// Fixed host and path for the Local server, inserted verbatim as the host part of the URLs.
    /// </summary>
    string GetLocalUrl()
    {
        // 内网后台服务器 id_ucenter
        return "api.corp.example/id_ucenter/web";
    }
    #endregion

    #region --Hotfix--

    /// <summary>
    /// Read through AppConfig on every use, so a changed hotfix URL applies to the next download.
    /// </summary>
    static string HOTFIX_URL { get { return AppConfig.HotfixUrl; } }

    string hotfixTip = string.Empty;
    /// <summary>
    /// isHotfix is true while DownloadHotfix runs; it blocks a second start and widens the button
    /// so it can show hotfixTip.
    /// </summary>
    bool isHotfix = false;

    void DrawHotfixButton()
    {
        if (GUILayout.Button(isHotfix ? hotfixTip : "Hotfix", GUILayout.Width(isHotfix ? 400 : 180), GUILayout.Height(40)))
        {
            // A download starts only in debug mode and only when none is already running.
            if (!isHotfix && AppConfig.DebugMode)
            {
                isHotfix = true;
                StartCoroutine(DownloadHotfix());
            }
        }
    }

    /// <summary>
    /// Every exit path clears isHotfix, so the button works again after a failure, a no-op, or a
    /// finished run.
    /// </summary>
    IEnumerator DownloadHotfix()
    {
        string serverText = string.Empty;
        string localText = string.Empty;

        //Download Server file
        string serverFile = HOTFIX_URL + string.Format("/data_v{0}.txt", "1");
        Logger.LogDebug("Server file " + serverFile);
        WWW www = new WWW(serverFile);
        yield return www;
        // A request error or an empty manifest ends the run without touching any local file.
        if (www.error != null)
        {
            Logger.LogError(www.error);
            isHotfix = false;
            yield break;
        }
        else if (www.isDone)
        {
            if (!string.IsNullOrEmpty(www.text))
            {
                serverText = www.text;
            }
            else
            {
                Logger.LogError("服务器清单文件缺失");

                isHotfix = false;

                yield break;
            }
        }

        //Get Local file
        string localFile = string.Format("{0}{1}.txt", ExtensionUtil.GetDataPath(), AppConfig.DataDirectoryName);
        Logger.LogDebug("Local file " + localFile);
        if (File.Exists(localFile))
        {
            localText = File.ReadAllText(localFile);
        }

        //Local file & server file compare
        Dictionary<string, string> serverFiles = GetFileList(serverText);
        Dictionary<string, string> localFiles = GetFileList(localText);

        List<string> downloadList = new List<string>();

        // The version entry is compared as an integer, with a missing local value treated as
        // int.MinValue. If the server value is greater, Clear drops anything queued so far, every
        // server entry is queued once and the loop stops; e.g. local 3 and server 4 queue
        // everything. An equal or lower server version only skips that entry.
        foreach (var file in serverFiles.Keys)
        {
            //避免文件列表缺失问题(如果没安装模式，版本正常，但是本地文件列表缺失的话，判断为需全更文件)
            if (file.Equals("version"))
            {
                if ((!localFiles.ContainsKey(file) || !serverFiles[file].Equals(localFiles[file])))
                {
                    int localVersion = localFiles.ContainsKey(file) ? int.Parse(localFiles[file].Trim()) : int.MinValue;
                    int serverVersion = int.Parse(serverFiles[file].Trim());
                    if (serverVersion > localVersion)
                    {
                        downloadList.Clear();
                        downloadList.AddRange(serverFiles.Keys);
                        break;
                    }
                }
                continue;
            }

            //增加
            if (!localFiles.ContainsKey(file) || !serverFiles[file].Equals(localFiles[file]))
            {
                downloadList.Add(file);
            }
        }

        Logger.LogDebug("Download list count: " + downloadList.Count);
        if (downloadList.Count == 0)
        {
            // With nothing to download, the tip is shown for three seconds before the button
            // resets.
            hotfixTip = "当前没有需要更新的文件";
            yield return new WaitForSeconds(3);
            hotfixTip = string.Empty;
            isHotfix = false;
        }
        else
        {
            //Download
            int total = downloadList.Count;
            int succeed = 0;

            for (int i = 0; i < total; i++)
            {
                string file = downloadList[i];
                bool isSuccess = false;
                // The version entry has no file to fetch and counts as a success, so its value is
                // still recorded in the local manifest.
                if (file.Equals("version"))
                {
                    isSuccess = true;
                }
                else
                {
                    // Entry names are appended as they are to the hotfix URL, while the save path
                    // appends them to the data path without their first character.
                    string url = HOTFIX_URL + file;

                    Logger.LogDebug(string.Format("Download current {0}, total {1},\nUrl {2}", i + 1, total, url));
                    hotfixTip = string.Format("正在下载更新文件,当前第{0}个, 总共{1}个", i + 1, total);

                    www = new WWW(url);
                    yield return www;
                    if (www.error != null)
                    {
                        Logger.LogError(string.Format("下载文件失败, url {0},\n文件:{1},\nError:{2}", url, file, www.error));
                    }
                    else if (www.isDone
                             && www.bytes != null && www.bytes.Length > 0)
                    {
                        try
                        {
                            var outputPath = ExtensionUtil.GetDataPath();
                            var path = outputPath + file.Substring(1);
                            // Rejects entries whose resolved path leaves the data folder, for
                            // example through .. segments; the exception is caught below, so that
                            // entry simply counts as failed.
                            if (!IsInsideFolder(outputPath, path))
                            {
                                throw new IOException("Invalid file path " + file);
                            }

                            var dir = Path.GetDirectoryName(path);
                            if (!Directory.Exists(dir))
                            {
                                Directory.CreateDirectory(dir);
                            }

                            Logger.LogDebug("Save file " + path + ", size " + www.bytes.Length);

                            File.WriteAllBytes(path, www.bytes);

                            isSuccess = true;
                        }
                        catch (Exception e)
                        {
                            Logger.LogError(e.Message);
                        }

                    }
                }

                // Only successful entries copy their server value into the local manifest, so a
                // failed entry still differs and is queued again on the next run.
                if (isSuccess)
                {
                    if (localFiles.ContainsKey(file))
                    {
                        localFiles[file] = serverFiles[file];
                    }
                    else
                    {
                        localFiles.Add(file, serverFiles[file]);
                    }
                    succeed++;
                }
            }

            //Update local file
            StringBuilder sb = new StringBuilder();
            foreach (var file in localFiles.Keys)
            {
                sb.Append(file + "|" + localFiles[file] + "\n");
            }
            File.WriteAllText(localFile, sb.ToString());

            hotfixTip = string.Format("成功下载文件{0}个, 总共{1}个{2}", succeed, total, succeed == total ? ", 游戏即将退出..." : string.Empty);
            Logger.LogDebug(string.Format("Download finish, succeed {0}, total {1} ", succeed, total));

            yield return new WaitForSeconds(1);
            hotfixTip = string.Empty;
            isHotfix = false;

            // The application quits only when every queued entry succeeded, after the result has
            // shown for one second.
            if (succeed == total)
                Application.Quit();
        }
    }

    /// <summary>
    /// Resolves both paths to absolute form and requires the target to start with the base plus a
    /// trailing separator, so a sibling such as data2 does not pass as inside data. An empty base
    /// means the current directory, and the comparison is ordinal and case-sensitive.
    /// </summary>
    private static bool IsInsideFolder(string baseDir, string path)
    {
        string root = Path.GetFullPath(string.IsNullOrEmpty(baseDir) ? "." : baseDir);
        if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()) && !root.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
        {
            root += Path.DirectorySeparatorChar;
        }
        return Path.GetFullPath(path).StartsWith(root, StringComparison.Ordinal);
    }

    /// <summary>
    /// Parses newline-separated name|value lines into trimmed pairs. Blank lines and lines without
    /// a bar are skipped, fields after the second are ignored, and the trim removes the carriage
    /// return of CRLF endings. A duplicate name makes Add throw; the error is logged, parsing
    /// stops, and the entries read before it are still returned.
    /// </summary>
    public static Dictionary<string, string> GetFileList(string text)
    {
        Dictionary<string, string> files = new Dictionary<string, string>();
        if (!string.IsNullOrEmpty(text))
        {
            try
            {
                string[] texts = text.Split('\n');
                foreach (var item in texts)
                {
                    if (!string.IsNullOrEmpty(item.Trim()))
                    {
                        string[] names = item.Split('|');
                        if (names.Length >= 2)
                            files.Add(names[0].Trim(), names[1].Trim());
                    }
                }
            }
            catch (Exception error)
            {
                Logger.LogError(error.Message);
            }
        }
        return files;
    }


    #endregion

    #region --CloseBtns--

    private void DrawCloseDebugButton()
    {
        if (GUILayout.Button("CloseDebug", GUILayout.Width(180), GUILayout.Height(40)))
        {
            // OnGUI returns early once this is set, so the overlay stays hidden for the rest of
            // the component's life.
            isCloseBtns = true;
        }
    }
    #endregion


}
