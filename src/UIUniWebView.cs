/*
 * Wraps the web view in one shared instance that opens a page, closes on request and forwards page
 * messages to Lua. Create makes or reuses the instance and sets the close callback. OpenWebView
 * hooks up the event handlers and shows the page. CloseWebView unhooks them, hides the view,
 * clears the cache and cookies, and calls the close callback once.
 */
using System.Collections.Generic;
using System.Text;
using LuaInterface;
using UnityEngine;

public class UIUniWebView : UniWebView
{
	const string ArgClose = "Close";
    public delegate void CloseViewDelegate();
    public CloseViewDelegate onCloseView;

    private static GameObject goView = null;
    private static UIUniWebView webView = null;

	public static UIUniWebView Create(CloseViewDelegate callback = null)
    {
        if (webView == null)
        {
            if(goView == null)
            {
				goView = new GameObject();
			}
            webView = goView.AddComponent<UIUniWebView>();
        }
        // Each Create replaces any earlier close callback.
        webView.onCloseView = callback;
		return webView;
	}

	public void OpenWebView(string url, int v = 0, int h = 0)
	{
		insets = new UniWebViewEdgeInsets(v, h, v, h);
		// Opens and closes must pair: each open adds the handlers again, and only a close removes
		// them.
		OnLoadComplete += OnLoadCompleteHandler;
		OnReceivedMessage += OnReceivedMessageHandler;
		OnWebViewShouldClose += OnWebViewShouldCloseHandler;
		toolBarShow = true;
		// Links with the game scheme arrive as messages instead of page loads.
		AddUrlScheme("game");
		Load(url);
		Show(false, UniWebViewTransitionEdge.None, 0.4f, null);
	}

	public void CloseWebView()
	{
		OnLoadComplete -= OnLoadCompleteHandler;
		OnReceivedMessage -= OnReceivedMessageHandler;
		OnWebViewShouldClose -= OnWebViewShouldCloseHandler;
		Hide(true, UniWebViewTransitionEdge.Bottom, 0.4f, null);
        CleanCache();
        CleanCookie();
        if (onCloseView !=null )
        {
            onCloseView();
            onCloseView = null;
        }
    }

	private void OnLoadCompleteHandler(UniWebView webView, bool success, string errorMessage)
	{
		
	}

	private void OnReceivedMessageHandler(UniWebView webView, UniWebViewMessage message)
	{
		switch (message.path)
		{
			case ArgClose:
				CloseWebView();
                break;
			// Any other path closes the view and forwards the message. For example, path share
			// with arg id=7 becomes {"func":"share","id":"7"}.
			default:
				CloseWebView();
				SendWebMessage(message);
                break;
		}
	}

	private bool OnWebViewShouldCloseHandler(UniWebView webView)
	{
		CloseWebView();
		return true;
	}

	/// <summary>
	/// 向lua发送网页消息
	/// </summary>
	/// <param name="message"></param>
	private void SendWebMessage(UniWebViewMessage message)
	{
		StringBuilder builder = LuaInterface.StringBuilderCache.Acquire();
		builder.Append("{");
		// Builds a flat JSON object of string values from the path and arguments.
		builder.AppendFormat("\"func\":\"{0}\"", Escape(message.path));
		Dictionary<string, string> dict = message.args;
		if (dict != null)
		{
			foreach (var kv in dict)
			{
				builder.AppendFormat(",\"{0}\":\"{1}\"", Escape(kv.Key), Escape(kv.Value));
			}
		}
		builder.Append("}");
		NativeCall.CallLua("OnWebMessage", LuaInterface.StringBuilderCache.GetStringAndRelease(builder));
	}

	// Quotes, backslashes and control characters become \u escapes, so a value stays one JSON string.
	private static string Escape(string text)
	{
		StringBuilder builder = new StringBuilder();
		foreach (char c in text)
		{
			if (c == '"' || c == '\\' || c < ' ') builder.AppendFormat("\\u{0:x4}", (int)c);
			else builder.Append(c);
		}
		return builder.ToString();
	}
}
