/*
 * Sends a Tapjoy connect request on Android at start, with a flag enabling plugin logging, and
 * logs the result through handlers subscribed to static plugin events while the component is
 * enabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomTapJoyScript : MonoBehaviour
{
    public CustomTapJoyScript() {}

    private static string ENABLE_LOGGING_ANDROID = "enable_logging";

    private void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            // Attaches the current thread to the Java VM before the plugin call.
            AndroidJNI.AttachCurrentThread();
        }

        Dictionary<string, object> connectFlags = new Dictionary<string, object>();
        // Other platforms send no connect request here.
        if (Application.platform == RuntimePlatform.Android)
        {
            connectFlags.Add(ENABLE_LOGGING_ANDROID, true);
            TapjoyPlugin.RequestTapjoyConnect("YOUR_TAPJOY_APP_ID", "YOUR_TAPJOY_SECRET_KEY", connectFlags);
        }
    }

    private void OnEnable()
    {
        // Paired with OnDisable so static events stop calling a disabled component.
        TapjoyPlugin.connectCallSucceeded += HandleTapjoyConnectSuccess;
        TapjoyPlugin.connectCallFailed += HandleTapjoyConnectFailed;
    }

    private void OnDisable()
    {
        TapjoyPlugin.connectCallSucceeded -= HandleTapjoyConnectSuccess;
        TapjoyPlugin.connectCallFailed -= HandleTapjoyConnectFailed;
    }

    public void HandleTapjoyConnectSuccess()
    {
        Debug.Log("C#: HandleTapjoyConnectSuccess");
    }

    public void HandleTapjoyConnectFailed()
    {
        Debug.Log("C#: HandleTapjoyConnectFailed");
    }
}
