// Stand-in for the Unity 4 engine API (UnityEngine): the Android bridge, answered by a stand-in
// device. Settings.Secure "android_id" gives the device's id; other calls give default values.
namespace UnityEngine
{
	public static class AndroidJNI
	{
		/// <summary>Stand-in only: the stand-in device's id.</summary>
		public static string deviceId = "standin-device-0001";
		public static int AttachCurrentThread() { return 0; }
	}

	public class AndroidJavaObject
	{
		protected readonly string className;
		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public T GetStatic<T>(string fieldName)
		{
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity") return (T)(object)new AndroidJavaObject("android.app.Activity");
			return default(T);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			if (className == "android.app.Activity" && methodName == "getContentResolver") return (T)(object)new AndroidJavaObject("android.content.ContentResolver");
			return default(T);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			bool secure = className == "android.provider.Settings$Secure" && methodName == "getString" && args.Length == 2;
			if (secure && args[0] is AndroidJavaObject resolver && resolver.className == "android.content.ContentResolver" && (args[1] as string) == "android_id")
				return (T)(object)AndroidJNI.deviceId;
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
