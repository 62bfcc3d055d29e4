/*
 * Adapts the library's logger interface to an NLog Logger. Every WriteMessage overload builds a
 * LogEventInfo through CreateLogEventInfo, which maps the level, stamps the logger name and local
 * time, and applies the adapter's default format provider. The overload then adds parameters, an
 * exception or a per-call provider, and hands the event to Log. A provider passed to a single call
 * replaces the constructor's provider only when it is not null.
 */
using System;
using NLog;

namespace BRAMETRA.Logging.NLogger
{
    /// <summary>
    /// Provides an implementation of <see cref="ILogger"/> that adapts NLog to the Logging Foundation.
    /// </summary>
    internal class NLoggerAdapter : ILogger
    {
        /// <summary>
        /// The backing NLog Logger.
        /// </summary>
        private Logger logger;

        /// <summary>
        /// Default format provider for every event; it stays null when the one-argument constructor
        /// is used.
        /// </summary>
        private IFormatProvider loggingFormatProvider;

        /// <summary>
        /// Shared by all adapters. Convert maps only Debug, Information, Warning and Error, and any
        /// other level makes its dictionary lookup throw KeyNotFoundException.
        /// </summary>
        private static NLogLevelConverter logLevelConverter = new NLogLevelConverter();

        /// <summary>
        /// Initializes a new instance of the <see cref="NLoggerAdapter"/> class that wraps an NLog <see cref="Logger"/>, configured with the specified name.
        /// </summary>
        /// <param name="loggerName">The name of the NLog <see cref="Logger"/> to create.</param>
        public NLoggerAdapter( string loggerName )
        {
            logger = LogManager.GetLogger( loggerName );
        }

        public NLoggerAdapter( string loggerName, IFormatProvider formatProvider )
            : this( loggerName )
        {
            loggingFormatProvider = formatProvider;
        }

        public string Name
        {
            get
            {
                return logger.Name;
            }
        }

        public void WriteMessage( LogLevel level, string message )
        {
            var logInfo = CreateLogEventInfo( level, message );
            Log( logInfo );
        }

        public void WriteMessage( LogLevel level, string message, params object[] parameters )
        {
            var logInfo = CreateLogEventInfo( level, message );
            // NLog treats Message as a format string and fills in these parameters when the event
            // is rendered.
            logInfo.Parameters = parameters;

            Log( logInfo );
        }

        public void WriteMessage( LogLevel level, IFormatProvider formatProvider, string format, params object[] parameters )
        {
            var logInfo = CreateLogEventInfo( level, format );
            logInfo.Parameters = parameters;

            // A null provider keeps the adapter's default, which CreateLogEventInfo has already
            // set, instead of clearing it.
            if ( formatProvider != null )
            {
                logInfo.FormatProvider = formatProvider;
            }

            Log( logInfo );
        }

        public void WriteMessage( LogLevel level, string message, Exception exception, params object[] parameters )
        {
            var logInfo = CreateLogEventInfo( level, message );
            logInfo.Parameters = parameters;
            logInfo.Exception = exception;

            Log( logInfo );
        }

        public void WriteMessage( LogLevel level, IFormatProvider formatProvider, string format, Exception exception, params object[] parameters )
        {
            var logInfo = CreateLogEventInfo( level, format );
            logInfo.Parameters = parameters;
            logInfo.Exception = exception;

            if ( formatProvider != null )
            {
                logInfo.FormatProvider = formatProvider;
            }

            Log( logInfo );
        }

        public void WriteMessage( LogLevel level, string message, Exception exception )
        {
            var logInfo = CreateLogEventInfo( level, message );
            logInfo.Exception = exception;

            Log( logInfo );
        }

        public void WriteMessage( LogLevel level, Exception exception )
        {
            // The exception's own message becomes the log text, so exception must not be null
            // because its Message is read here.
            var logInfo = CreateLogEventInfo( level, exception.Message );
            logInfo.Exception = exception;

            Log( logInfo );
        }

        private LogEventInfo CreateLogEventInfo( LogLevel level, string message )
        {
            var nLogLevel = logLevelConverter.Convert( level );

            return CreateLogEventInfo( nLogLevel, message );
        }

        private LogEventInfo CreateLogEventInfo( NLog.LogLevel level, string message )
        {
            var logInfo = new LogEventInfo();
            logInfo.LoggerName = logger.Name;
            // The timestamp is local time, not UTC.
            logInfo.TimeStamp = DateTime.Now;
            logInfo.Message = message;
            logInfo.Level = level;
            logInfo.FormatProvider = loggingFormatProvider;

            return logInfo;
        }

        private void Log( LogEventInfo logEvent )
        {
            // Passing the adapter's type as the wrapper type lets NLog skip this class's frames
            // when it resolves call-site information, so layouts report the code that called
            // WriteMessage.
            logger.Log( typeof( NLoggerAdapter ), logEvent );
        }
    }
}
