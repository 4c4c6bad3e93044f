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
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }

		/// <summary>One line: the exception (unwrapped from reflection calls) and where it was thrown.</summary>
		public static void LogException(Exception exception)
		{
			while (exception is TargetInvocationException && exception.InnerException != null) exception = exception.InnerException;
			string where = (exception.StackTrace ?? "").Split('\n')[0].Trim();
			Write("Exception: ", exception.GetType().FullName + ": " + exception.Message + (where.Length > 0 ? " " + where : ""));
		}
	}
}
