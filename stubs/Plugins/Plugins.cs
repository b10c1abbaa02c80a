// Stand-ins for plugins that are not available here: Google Analytics (writes each screen and
// event it is given to the log), the BlurBehind camera image effect (an enabled flag and the
// viewport that its calls set) and the screenshot plugin's event.
using System;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public static GoogleAnalyticsV3 instance;

    void Awake() { instance = this; }

    public void LogScreen(string title) { Debug.Log("Analytics: screen " + title); }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("Analytics: event " + eventCategory + "/" + eventAction + "/" + eventLabel + "/" + value);
    }
}

/// <summary>Blurs what lies behind the UI while enabled; SetViewport limits it to the camera being drawn.</summary>
public class BlurBehind : MonoBehaviour
{
    public static bool viewportSet { get; private set; }
    public static Rect viewport { get; private set; }

    public static void SetViewport()
    {
        Camera camera = Camera.current;
        viewport = new Rect(0, 0, camera.pixelWidth, camera.pixelHeight);
        viewportSet = true;
    }

    public static void ResetViewport()
    {
        viewport = new Rect(0, 0, Screen.width, Screen.height);
        viewportSet = false;
    }
}

public static class ScreenshotHandler
{
    static Action finished;

    public static event Action ScreenshotFinishedSaving { add { finished += value; } remove { finished -= value; } }

    /// <summary>How many handlers wait for the event.</summary>
    public static int listeners { get { return finished?.GetInvocationList().Length ?? 0; } }
}
