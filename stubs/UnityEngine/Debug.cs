// Stand-in for the Unity engine's Debug (the engine is not part of this project): writes to standard error and hands the message, with the stack of the call for warnings and errors, to the registered log callback.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		internal static Application.LogCallback callback;
		static bool _inCallback;

		public static void Log(object message)
		{
			Write(message, "", LogType.Log);
		}

		public static void LogWarning(object message)
		{
			Write(message, new System.Diagnostics.StackTrace(1, true).ToString(), LogType.Warning);
		}

		public static void LogError(object message)
		{
			Write(message, new System.Diagnostics.StackTrace(1, true).ToString(), LogType.Error);
		}

		internal static void Exception(Exception e)
		{
			Write(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception);
		}

		static void Write(object message, string stackTrace, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.Error.WriteLine(type == LogType.Log ? text : type + ": " + text + (type == LogType.Exception ? "\n" + stackTrace : ""));
			if (callback != null && !_inCallback)
			{
				_inCallback = true;
				try
				{
					callback(text, stackTrace, type);
				}
				finally
				{
					_inCallback = false;
				}
			}
		}
	}
}
