// Stand-in for UniWebView (UniWebView, UniWebViewMessage, UniWebViewEdgeInsets,
// UniWebViewTransitionEdge): a web view that shows no page. It records what it loads and shows,
// and the host delivers page messages and closes. It is a stand-in, not the library.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum UniWebViewTransitionEdge { None, Bottom }

public class UniWebViewEdgeInsets
{
    public int top, left, bottom, right;
    public UniWebViewEdgeInsets(int top, int left, int bottom, int right)
    {
        this.top = top; this.left = left; this.bottom = bottom; this.right = right;
    }
}

public class UniWebViewMessage
{
    public string rawMessage, scheme, path;
    public Dictionary<string, string> args = new Dictionary<string, string>();

    // Parses "scheme://path?key=value&key=value", unescaping keys and values.
    public UniWebViewMessage(string rawMessage)
    {
        this.rawMessage = rawMessage;
        int i = rawMessage.IndexOf("://", StringComparison.Ordinal);
        scheme = i < 0 ? "" : rawMessage.Substring(0, i);
        string rest = i < 0 ? rawMessage : rawMessage.Substring(i + 3);
        int q = rest.IndexOf('?');
        path = Uri.UnescapeDataString(q < 0 ? rest : rest.Substring(0, q));
        if (q < 0) return;
        foreach (var pair in rest.Substring(q + 1).Split('&'))
        {
            if (pair.Length == 0) continue;
            int e = pair.IndexOf('=');
            string key = Uri.UnescapeDataString(e < 0 ? pair : pair.Substring(0, e));
            args[key] = e < 0 ? "" : Uri.UnescapeDataString(pair.Substring(e + 1));
        }
    }
}

public class UniWebView : MonoBehaviour
{
    public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
    public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

    public event LoadCompleteDelegate OnLoadComplete;
    public event ReceivedMessageDelegate OnReceivedMessage;
    public event WebViewShouldCloseDelegate OnWebViewShouldClose;

    public UniWebViewEdgeInsets insets = new UniWebViewEdgeInsets(0, 0, 0, 0);
    public bool toolBarShow;

    // What the view holds, for the host: the page loaded and whether it is shown.
    public string Url { get; private set; }
    public bool IsShown { get; private set; }
    readonly HashSet<string> schemes = new HashSet<string> { "uniwebview" };

    public void AddUrlScheme(string scheme) { schemes.Add(scheme); }
    public void Load(string url) { Url = url; }
    public void CleanCache() { }
    public void CleanCookie() { }

    public void Show(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction)
    {
        IsShown = true;
        finishAction?.Invoke();
    }

    public void Hide(bool fade, UniWebViewTransitionEdge direction, float duration, Action finishAction)
    {
        IsShown = false;
        finishAction?.Invoke();
    }

    // Host: the page goes to url. A registered scheme raises OnReceivedMessage (returns true);
    // any other url is loaded.
    public bool DeliverMessage(string url)
    {
        var message = new UniWebViewMessage(url);
        if (!schemes.Contains(message.scheme)) { Load(url); return false; }
        OnReceivedMessage?.Invoke(this, message);
        return true;
    }

    // Host: the user closes the view (toolbar Done or Back); it hides if the handler agrees.
    public void DeliverClose()
    {
        if (OnWebViewShouldClose == null || OnWebViewShouldClose(this)) IsShown = false;
    }
}
