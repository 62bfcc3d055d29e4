using System;
using System.Collections.Generic;

namespace BRAMETRA.Logging
{
	// The entry point for all logging framework interaction.
	public static class LoggingFramework
	{
		/// <summary>
		/// Initializes the logging framework using the specified logger factory.
		/// </summary>
		public static void Initialize(ILoggerFactory loggerFactory)
		{
			if (loggerFactory == null)
			{
				throw new ArgumentNullException("loggerFactory");
			}

			lock (loggers)
			{
				// The same factory keeps the cache; a different one empties it, so later GetLogger
				// calls build loggers from the new factory.
				if (!ReferenceEquals(loggerFactory, LoggingFramework.loggerFactory))
				{
					LoggingFramework.loggerFactory = loggerFactory;
					loggers.Clear();
				}
			}
		}

		/// <summary>
		/// Gets the logger instance associated with this framework for the specified name.
		/// </summary>
		public static ILogger GetLogger(string name)
		{
			lock (loggers)
			{
				ILogger logger;
				if (!loggers.TryGetValue(name, out logger))
				{
					logger = loggerFactory.Create(name);
					loggers.Add(logger.Name, logger);
				}
				return logger;
			}
		}

		private static Dictionary<string, ILogger> loggers = new Dictionary<string, ILogger>();
		/// <summary>
		/// Active until Initialize is called; loggers already held by callers keep coming from it
		/// after the cache is cleared.
		/// </summary>
		private static ILoggerFactory loggerFactory = new TraceLoggerFactory();
	}
}
