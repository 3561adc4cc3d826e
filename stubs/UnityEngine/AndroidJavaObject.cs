// Stand-in for the Unity engine's bridge to Java classes, found by simple name in stubs/Android.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		private readonly object _instance;

		public AndroidJavaObject(string className)
		{
			Type type = typeof(AndroidJavaObject).Assembly.GetType("Android." + className.Substring(className.LastIndexOf('.') + 1));
			if (type == null)
				throw new Exception("java.lang.ClassNotFoundException: " + className);
			_instance = Activator.CreateInstance(type);
		}

		public void Call(string methodName, params object[] args) { Invoke(methodName, args); }

		public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }

		private object Invoke(string methodName, object[] args)
		{
			// Matches by name alone; Unity picks the Java overload by argument signature.
			return _instance.GetType().GetMethod(methodName).Invoke(_instance, args);
		}
	}
}
