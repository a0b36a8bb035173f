/*
 * Static wrappers over Unity's Debug logging. Because of Conditional("ENABLE_LOGS"), calls to
 * these methods, including evaluation of their arguments, are removed at compile time unless that
 * symbol is defined where the call is compiled.
 */
using UnityEngine;
using System.Diagnostics;

namespace Game
{
	public class Log
	{
		
		[Conditional("ENABLE_LOGS")]
		public static void Info(object message, UnityEngine.Object context = null)
		{
			// Without a context the plain overload is used, so no object is highlighted for the
			// message.
			if (context == null)
			{
				global::UnityEngine.Debug.Log(message);
			}
			else
			{
				global::UnityEngine.Debug.Log(message, context);
			}
		}

		/// <summary>
		/// Formatting is done by Debug.LogFormat, so the format string follows string.Format rules.
		/// </summary>
		[Conditional("ENABLE_LOGS")]
		public static void InfoFormat(string format, params object[] args)
		{
			global::UnityEngine.Debug.LogFormat(format, args);
		}

		[Conditional("ENABLE_LOGS")]
		public static void Error(object message, UnityEngine.Object context = null)
		{
			if (context == null)
			{
				global::UnityEngine.Debug.LogError(message);
			}
			else
			{
				global::UnityEngine.Debug.LogError(message, context);
			}
		}

		[Conditional("ENABLE_LOGS")]
		public static void ErrorFormat(string format, params object[] args)
		{
			global::UnityEngine.Debug.LogErrorFormat(format, args);;
		}
	}
}
