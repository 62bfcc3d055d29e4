/*
 * Gives every ILogger, including a null reference, a set of level-named methods. Each LogDebug,
 * LogError, LogInfo and LogWarning overload wraps its arguments in a delegate that calls the
 * matching ILogger.WriteMessage overload with a fixed LogLevel. It then hands that delegate to
 * InvokeWithFallback, which swaps a null logger for one shared TraceLogger. The delegate runs at
 * once on the calling thread, so the write is finished when the extension returns. Nothing is
 * caught here, so anything WriteMessage throws reaches the caller.
 */
using System;

namespace BRAMETRA.Logging
{
	// Helper methods for simlifying interaction with the logging object model.
	public static class LoggerExtensions
	{
		/// <summary>
		/// Every call made on a null logger shares this logger. Being a TraceLogger, it sends
		/// Error, Warning and Information text to System.Diagnostics.Trace under this fixed
		/// category and drops Debug text, so LogDebug on a null logger produces no output.
		/// </summary>
		private static readonly ILogger FallbackLogger = new TraceLogger("NULL-LoggerFallback");

		#region Debug Log Channel
		/// <summary>
		/// Reaches WriteMessage(level, message), which TraceLogger writes without passing it
		/// through string.Format, so braces in the text need no escaping.
		/// </summary>
		public static void LogDebug(this ILogger logger, string message)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Debug, message); });
		}

		/// <summary>
		/// Chosen for calls such as LogDebug(log, "Took {0} ms", 12). The arguments travel as one
		/// array, and TraceLogger formats them with the invariant culture into "Took 12 ms".
		/// </summary>
		public static void LogDebug(this ILogger logger, string message, params object[] parameters)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Debug, message, parameters); });
		}

		/// <summary>
		/// Lets the caller pick the culture; a German CultureInfo turns 1.5 into "1,5", where the
		/// culture-less overload gives "1.5".
		/// </summary>
		public static void LogDebug(this ILogger logger, IFormatProvider formatProvider, string format, params object[] parameters)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Debug, formatProvider, format, parameters); });
		}

		public static void LogDebug(this ILogger logger, string message, Exception exception, params object[] parameters)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Debug, message, exception, parameters); });
		}

		public static void LogDebug(this ILogger logger, IFormatProvider formatProvider, string format, Exception exception, params object[] parameters)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Debug, formatProvider, format, exception, parameters); });
		}

		/// <summary>
		/// A call LogDebug(log, "Failed", ex) binds here rather than to a params overload, because
		/// C# prefers a method that applies without expanding params. TraceLogger then writes the
		/// message and the exception as two separate lines.
		/// </summary>
		public static void LogDebug(this ILogger logger, string message, Exception exception)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Debug, message, exception); });
		}

		/// <summary>
		/// Only the exception is written, as its ToString text in TraceLogger, so the exception
		/// passed must not be null.
		/// </summary>
		public static void LogDebug(this ILogger logger, Exception exception)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Debug, exception); });
		}
		#endregion

		#region Error Log Channel
		/// <summary>
		/// The Error, Information and Warning regions repeat the Debug overload set one for one and
		/// differ only in the LogLevel passed.
		/// </summary>
		public static void LogError(this ILogger logger, string message)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Error, message); });
		}

		public static void LogError(this ILogger logger, string message, params object[] parameters)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Error, message, parameters); });
		}

		public static void LogError(this ILogger logger, IFormatProvider formatProvider, string format, params object[] parameters)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Error, formatProvider, format, parameters); });
		}

		public static void LogError(this ILogger logger, string message, Exception exception, params object[] parameters)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Error, message, exception, parameters); });
		}

		public static void LogError(this ILogger logger, IFormatProvider formatProvider, string format, Exception exception, params object[] parameters)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Error, formatProvider, format, exception, parameters); });
		}

		public static void LogError(this ILogger logger, string message, Exception exception)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Error, message, exception); });
		}

		public static void LogError(this ILogger logger, Exception exception)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Error, exception); });
		}
		#endregion

		#region Information Log Channel
		/// <summary>
		/// TraceLogger labels this output "Information", the LogLevel name.
		/// </summary>
		public static void LogInfo(this ILogger logger, string message)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Information, message); });
		}

		public static void LogInfo(this ILogger logger, string message, params object[] parameters)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Information, message, parameters); });
		}

		public static void LogInfo(this ILogger logger, IFormatProvider formatProvider, string format, params object[] parameters)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Information, formatProvider, format, parameters); });
		}

		public static void LogInfo(this ILogger logger, string message, Exception exception, params object[] parameters)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Information, message, exception, parameters); });
		}

		public static void LogInfo(this ILogger logger, IFormatProvider formatProvider, string format, Exception exception, params object[] parameters)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Information, formatProvider, format, exception, parameters); });
		}

		public static void LogInfo(this ILogger logger, string message, Exception exception)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Information, message, exception); });
		}

		public static void LogInfo(this ILogger logger, Exception exception)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Information, exception); });
		}
		#endregion

		#region Warning Log Channel
		public static void LogWarning(this ILogger logger, string message)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Warning, message); });
		}

		public static void LogWarning(this ILogger logger, string message, params object[] parameters)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Warning, message, parameters); });
		}

		public static void LogWarning(this ILogger logger, IFormatProvider formatProvider, string format, params object[] parameters)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Warning, formatProvider, format, parameters); });
		}

		public static void LogWarning(this ILogger logger, string message, Exception exception, params object[] parameters)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Warning, message, exception, parameters); });
		}

		public static void LogWarning(this ILogger logger, IFormatProvider formatProvider, string format, Exception exception, params object[] parameters)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Warning, formatProvider, format, exception, parameters); });
		}

		public static void LogWarning(this ILogger logger, string message, Exception exception)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Warning, message, exception); });
		}

		public static void LogWarning(this ILogger logger, Exception exception)
		{
			InvokeWithFallback(logger, delegate(ILogger o) { o.WriteMessage(LogLevel.Warning, exception); });
		}
		#endregion

		#region Private Test Seam
		/// <summary>
		/// The delegate is invoked exactly once, with either the caller's logger or FallbackLogger.
		/// </summary>
		private static void InvokeWithFallback(ILogger logger, Action<ILogger> loggingAction)
		{
			if (logger == null)
			{
				// Only the local parameter is replaced; the caller's variable stays null, so each
				// later call on it takes this branch again.
				logger = FallbackLogger;
			}
			loggingAction(logger);
		}
		#endregion
	}
}
