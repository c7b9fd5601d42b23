// Stand-in for the Unity engine: plain device stand-ins (Android Java bridge, Handheld, the old iPhone* names); they answer defaults.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args) {}
		public void Call(string methodName, params object[] args) {}
		public T Call<T>(string methodName, params object[] args) => Default<T>();
		public T Get<T>(string fieldName) => Default<T>();
		public T GetStatic<T>(string fieldName) => Default<T>();
		public void Dispose() {}

		// A Java object answer is an empty stand-in object, so a chain of calls goes on.
		static T Default<T>() => typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(null) : default;
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) {}
	}

	public static class Handheld
	{
		public static void ClearShaderCache() {}
	}

	public enum iPhoneNetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class iPhoneSettings
	{
		public static iPhoneNetworkReachability internetReachability => Enum.Parse<iPhoneNetworkReachability>(Application.internetReachability.ToString());
	}

	public static class iPhoneInput
	{
		public static Vector3 acceleration => EngineHost.Acceleration;
	}
}
