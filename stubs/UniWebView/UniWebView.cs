// Stand-in for the UniWebView plug-in (a native web view for Unity). It shows no page and fetches
// nothing; it keeps the frame it is given, and a message from the page can be handed to it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate bool ShouldCloseDelegate(UniWebView webView);
    public delegate void PageFinishedDelegate(UniWebView webView, int statusCode, string url);
    public delegate void OrientationChangedDelegate(UniWebView webView, ScreenOrientation orientation);
    public delegate void MessageReceivedDelegate(UniWebView webView, UniWebViewMessage message);

    public event ShouldCloseDelegate OnShouldClose;
    public event PageFinishedDelegate OnPageFinished;
    public event OrientationChangedDelegate OnOrientationChanged;
    public event MessageReceivedDelegate OnMessageReceived;

    public Rect Frame { get; set; }

    public void SetShowSpinnerWhileLoading(bool show) { }
    public void Load(string url) { }
    public bool Show() { return true; }

    /// <summary>Host side (not the plug-in's API): the page sends a message such as
    /// "uniwebview://goto?url=...", which reaches OnMessageReceived.</summary>
    public void ReceiveMessageFromPage(string rawMessage)
    {
        if (OnMessageReceived != null) OnMessageReceived(this, new UniWebViewMessage(rawMessage));
    }
}

public struct UniWebViewMessage
{
    public string Path { get; private set; }
    public Dictionary<string, string> Args { get; private set; }

    /// <summary>Parses "scheme://path?key=value&amp;key=value"; keys and values are URL-decoded.</summary>
    public UniWebViewMessage(string rawMessage)
    {
        int schemeEnd = rawMessage.IndexOf("://", StringComparison.Ordinal);
        string rest = schemeEnd < 0 ? rawMessage : rawMessage.Substring(schemeEnd + 3);
        int queryStart = rest.IndexOf('?');
        Path = Uri.UnescapeDataString(queryStart < 0 ? rest : rest.Substring(0, queryStart));
        Args = new Dictionary<string, string>();
        if (queryStart < 0) return;
        foreach (string pair in rest.Substring(queryStart + 1).Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int equals = pair.IndexOf('=');
            string key = Uri.UnescapeDataString(equals < 0 ? pair : pair.Substring(0, equals));
            Args[key] = equals < 0 ? "" : Uri.UnescapeDataString(pair.Substring(equals + 1));
        }
    }
}
