/*
 * Shows a web page in a native UniWebView overlay when the scene starts and removes it when
 * returning to the main menu. Start creates the view, sizes it, hooks the close, orientation and
 * message callbacks, then loads and shows the page. A "goto" message from the page opens its url
 * argument outside the app.
 */
using UnityEngine;
using UnityEngine.UI;

public class MoreAppsManager : MonoBehaviour
{
    UniWebView webView;

    const string WEBSITE_URL = "https://kidsapps.example/tests/KidsExploration/UniWebView/more-apps.html";

    void Start()
    {
        GameObject uniwebview = new GameObject("UniWebView");
        webView = uniwebview.AddComponent<UniWebView>();
        webView.SetShowSpinnerWhileLoading (true);
        float xAnchor = 0;
		// (h - 0.7h) / 2 puts the top at 15% of the screen height. Together with the 0.85h height,
		// a 1000-pixel screen gives a top of 150 and a bottom of 1000.
		float yAnchor = (Screen.height - Screen.height * 0.7f)/2f;
        webView.Frame = new Rect(xAnchor, yAnchor, Screen.width, Screen.height * 0.85f);

        webView.OnShouldClose += (view) => {
            webView = null;
            return true;
        };

        webView.OnPageFinished += (view, statusCode, url) => {
        };

        webView.OnOrientationChanged += (view, orientation) => {
            webView.Frame = new Rect(xAnchor, yAnchor, Screen.width * 0.8f, Screen.height * 0.8f);
        };

        webView.Load (WEBSITE_URL);
        webView.Show ();

        webView.OnMessageReceived += delegate(UniWebView view, UniWebViewMessage message) {
            if (message.Path.Equals("goto"))
            {
                Application.OpenURL(message.Args["url"]);
            }
        };
    }

    public void MainMenuButtonPressed()
    {
        Destroy(webView);
        LoadingManager.m_Instance.UnloadScene("MoreApps");
        LoadingManager.m_Instance.LoadScene("MainMenu");
    }

	public void RemoveWebView()
	{
		Destroy(webView);
	}
}
