// Stand-in for the phone's Java side, reached through the engine's JNI bridge: it answers the calls that
// read the device's Settings.Secure "android_id", an id this stand-in phone makes when it first boots. Off
// Android (Application.platform) there is no Java side, and making a Java object throws.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		static readonly Dictionary<string, string> secureSettings = new Dictionary<string, string> { ["android_id"] = Guid.NewGuid().ToString("N").Substring(0, 16) };
		readonly string className;

		public AndroidJavaObject(string className, params object[] args)
		{
			if (Application.platform != RuntimePlatform.Android)
				throw new InvalidOperationException("JNI is only there on Android");
			this.className = className;
		}

		public T GetStatic<T>(string fieldName) => (T)Answer(fieldName, null);

		public T Call<T>(string methodName, params object[] args) => (T)Answer(methodName, args);

		public T CallStatic<T>(string methodName, params object[] args) => (T)Answer(methodName, args);

		object Answer(string member, object[] args) => (className + "." + member) switch
		{
			"com.unity3d.player.UnityPlayer.currentActivity" => new AndroidJavaObject("android.app.Activity"),
			"android.app.Activity.getContentResolver" => new AndroidJavaObject("android.content.ContentResolver"),
			"android.provider.Settings$Secure.getString" => secureSettings[(string)args[1]],
			_ => throw new InvalidOperationException("java.lang.NoSuchMethodError: " + className + "." + member)
		};
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}
}
