/*
 * Sends log messages to System.Diagnostics.Trace. Each TraceLogger owns a LogWriters container
 * tied to its Name, and every WriteMessage overload picks the writer for the level and forwards
 * its arguments. The LogWriter base funnels each overload down to the single abstract
 * WriteLine(string). Writers are made lazily, one per level per logger: Debug gets one that
 * discards text, while the other levels get one that prefixes the level name and calls
 * Trace.WriteLine with the logger name as category.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
namespace BRAMETRA.Logging
{
	// See http://msdn.microsoft.com/en-us/library/system.diagnostics.tracesource.aspx for details on tracing.
	internal class TraceLogger : ILogger
	{
		private LogWriters writers;

		public TraceLogger(string name)
		{
			// A null name becomes the empty string, so Name and the trace category are never null.
			if (name == null)
			{
				Name = string.Empty;
			}
			else
			{
				Name = name;
			}

			writers = new LogWriters(Name);
		}

		#region Properties
		public string Name { get; private set; }
		#endregion

		#region Public Interface
		public void WriteMessage(LogLevel level, string message)
		{
			// Binds to the abstract WriteLine(string) rather than the params overload, so the text
			// is written as is and never run through string.Format.
			writers[level].WriteLine(message);
		}

		public void WriteMessage(LogLevel level, string message, params object[] parameters)
		{
			// Here the message is a format string. It goes through string.Format with the
			// invariant culture even when parameters is empty, so a literal brace must be written
			// "{{".
			writers[level].WriteLine(message, parameters);
		}

		public void WriteMessage(LogLevel level, IFormatProvider formatProvider, string format, params object[] parameters)
		{
			writers[level].WriteLine(formatProvider, format, parameters);
		}

		public void WriteMessage(LogLevel level, string message, Exception exception, params object[] parameters)
		{
			writers[level].WriteLine(message, exception, parameters);
		}

		public void WriteMessage(LogLevel level, IFormatProvider formatProvider, string format, Exception exception, params object[] parameters)
		{
			writers[level].WriteLine(formatProvider, format, exception, parameters);
		}

		public void WriteMessage(LogLevel level, string message, Exception exception)
		{
			writers[level].WriteLine(message, exception);
		}

		public void WriteMessage(LogLevel level, Exception exception)
		{
			writers[level].WriteLine(exception);
		}
		#endregion

		#region Writer Support Classes
		// Base class for all output channels
		private abstract class LogWriter
		{
			protected LogWriter(string category)
			{
				Category = category;
			}

			#region Properties
			public string Category { get; private set; }
			#endregion

			#region Interface
			public virtual void WriteLine(string message, params object[] parameters)
			{
				WriteLine(LoggingCulture, message, parameters);
			}

			public virtual void WriteLine(IFormatProvider formatProvider, string format, params object[] parameters)
			{
				string message = string.Format(formatProvider, format, parameters);
				WriteLine(message);
			}

			public virtual void WriteLine(string message, Exception exception, params object[] parameters)
			{
				// The exception goes out as a second, separately labelled trace line, e.g. "Error:
				// Save failed" and then "Error: " followed by the exception's ToString text.
				WriteLine(message, parameters);
				WriteLine(exception);
			}

			public virtual void WriteLine(IFormatProvider formatProvider, string format, Exception exception, params object[] parameters)
			{
				WriteLine(formatProvider, format, parameters);
				WriteLine(exception);
			}

			public virtual void WriteLine(string message, Exception exception)
			{
				WriteLine(message);
				WriteLine(exception);
			}

			public void WriteLine(Exception exception)
			{
				// The base implementation does not provide special display support for exception information.
				WriteLine(exception.ToString());
			}

			public abstract void WriteLine(string message);
			#endregion

			/// <summary>
			/// Every writer shares this culture, both for culture-less format calls and for the
			/// label prefix.
			/// </summary>
			protected static readonly CultureInfo LoggingCulture = CultureInfo.InvariantCulture;
		}

		// The LogWriter class that serves as the placeholder in the situation where no "future implemented" log level exists.
		private class DebugLogWriter : LogWriter
		{
			public DebugLogWriter(string category)
				: base(category)
			{ }

			// Override WriteLine so that there is no output generated.
			public override void WriteLine(string message)
			{ }
		}

		// The container of output channel objects.
		private class LogWriters
		{
			public LogWriters(string category)
			{
				Category = category;
			}

			#region Properties
			public string Category { get; private set; }

			public LogWriter this[LogLevel level]
			{
				get
				{
					LogWriter writer;
					// The lock covers only lookup and creation, so two threads asking for the same
					// level share one writer; the write itself runs outside the lock.
					lock (writersLock)
					{
						if (!writers.TryGetValue(level, out writer))
						{
							writer = CreateLogWriter(level, Category);
							writers.Add(level, writer);
						}
					}
					return writer;
				}
			}
			#endregion

			private readonly Dictionary<LogLevel, LogWriter> writers = new Dictionary<LogLevel, LogWriter>();
			private readonly object writersLock = new object();

			// The factory method that creates a log writer based on a reference log level.
			private static LogWriter CreateLogWriter(LogLevel level, string category)
			{
				// For unimplemented level, return something with no output.
				if (level == LogLevel.Debug)
				{
					// Debug text is swallowed here, so Debug calls never reach Trace.
					return new DebugLogWriter(category);
				}

				// Normal case.
				return new TraceLogWriter(level, category);
			}
		}

		// The LogWriter class that corresponds to the log levels Information, Warning, and Error.
		private class TraceLogWriter : LogWriter
		{
			private readonly LogLevel logLevel;
			private readonly string logLevelLabel;

			public TraceLogWriter(LogLevel level, string category)
				: base(category)
			{
				logLevel = level;
				// The label is the enum name, so the prefix is "Error", "Warning" or
				// "Information", computed once per writer.
				logLevelLabel = logLevel.ToString();
			}

			public override void WriteLine(string message)
			{
				string labeledMessage = string.Format(LoggingCulture, "{0}: {1}", logLevelLabel, message);
				// Trace adds the category, so a standard listener shows a Warning from logger "Db"
				// as "Db: Warning: Disk low".
				Trace.WriteLine(labeledMessage, Category);
			}
		}
		#endregion
	}
}
