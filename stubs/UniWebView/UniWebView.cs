// Stand-in for the UniWebView plug-in (a native web view for Unity). It shows no page and fetches
// nothing; it keeps the frame and URL it is given, and a message from the page can be handed to it.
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
    public string Url { get; private set; }
    public bool IsShowing { get; private set; }
    public bool ShowSpinnerWhileLoading { get; private set; }

    public void SetShowSpinnerWhileLoading(bool show) { ShowSpinnerWhileLoading = show; }
    public void Load(string url) { Url = url; }
    public bool Show() { IsShowing = true; return true; }
}

public struct UniWebViewMessage
{
    public string RawMessage { get; private set; }
    public string Scheme { get; private set; }
    public string Path { get; private set; }
    public Dictionary<string, string> Args { get; private set; }
}
