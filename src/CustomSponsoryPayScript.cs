/*
 * On Unity's Start, gets the plugin instance, enables logging, reads the device's Android ID as
 * the user id, then starts the plugin with an app id, that id and the security token, keeping the
 * token Start returns.
 */
using UnityEngine;
using SponsorPay;

public class CustomSponsoryPayScript : MonoBehaviour
{

	private SponsorPayPlugin sponsorPayPlugin = null;
	private string securityToken = "YOUR_SECURITY_TOKEN";
	private string userId = string.Empty;
	private string credentialsToken = string.Empty;

	// Use this for initialization
	void Start ()
	{
		sponsorPayPlugin = SponsorPayPluginMonoBehaviour.PluginInstance;

		sponsorPayPlugin.EnableLogging (true);

		// Read before the plugin's Start, which takes it as an argument.
		userId = getUserId ();

		credentialsToken = sponsorPayPlugin.Start ("YOUR_APP_ID", userId, securityToken);
	}

	public string getUserId ()
	{
		AndroidJavaClass jUnityPlayer = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jActivity = jUnityPlayer.GetStatic<AndroidJavaObject> ("currentActivity");
		AndroidJavaObject jContentResolver = jActivity.Call<AndroidJavaObject> ("getContentResolver");
		AndroidJavaClass jSettingsSecure = new AndroidJavaClass ("android.provider.Settings$Secure");
		// Mirrors the Java call Settings.Secure.getString(activity.getContentResolver(),
		// "android_id"), so it depends on the Android JNI bridge.
		return jSettingsSecure.CallStatic<string> ("getString", jContentResolver, "android_id");
	}
}
