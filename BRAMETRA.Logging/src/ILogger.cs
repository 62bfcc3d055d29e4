using System;

namespace BRAMETRA.Logging
{
	// Provides support for logging at different levels.
	public interface ILogger
	{
		// The identifier for the logging location.
		string Name { get; }

		// Support for writing log messages at a given level.
		void WriteMessage(LogLevel level, string message);
		/// <summary>
		/// In TraceLogger the message is a composite format string, formatted with the invariant
		/// culture; the two-argument overload writes it verbatim.
		/// </summary>
		void WriteMessage(LogLevel level, string message, params object[] parameters);
		void WriteMessage(LogLevel level, IFormatProvider formatProvider, string format, params object[] parameters);
		/// <summary>
		/// In TraceLogger the message and the exception go out as two separate lines, message
		/// first.
		/// </summary>
		void WriteMessage(LogLevel level, string message, Exception exception, params object[] parameters);
		void WriteMessage(LogLevel level, IFormatProvider formatProvider, string format, Exception exception, params object[] parameters);
		void WriteMessage(LogLevel level, string message, Exception exception);
		void WriteMessage(LogLevel level, Exception exception);
	}
}
