// Stand-in of the Unity engine: UnityEngine.Debug (log lines to standard output).
using System;
using System.Reflection;

namespace UnityEngine
{
	public static class Debug
	{
		static void Write(string prefix, object message)
		{
			Console.WriteLine(prefix + (message == null ? "Null" : message.ToString()));
		}

		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogFormat(string format, params object[] args) { Write("", string.Format(format, args)); }
		public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }
		public static void LogErrorFormat(string format, params object[] args) { Write("Error: ", string.Format(format, args)); }
		public static void LogException(Exception exception, Object context) { LogException(exception); }

		/// <summary>One line: the exception (unwrapped from reflection calls) and where it was thrown.</summary>
		public static void LogException(Exception exception)
		{
			while (exception is TargetInvocationException && exception.InnerException != null) exception = exception.InnerException;
			string where = (exception.StackTrace ?? "").Split('\n')[0].Trim();
			Write("Exception: ", exception.GetType().FullName + ": " + exception.Message + (where.Length > 0 ? " " + where : ""));
		}

		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
	}
}
