using System.Collections.Generic;

using NLog;


namespace BRAMETRA.Logging.NLogger
{
    /// <summary>
    /// Converts between the generic <see cref="LogLevel"/>s and NLog's <see cref="NLog.LogLevel"/>s.
    /// </summary>
    internal class NLogLevelConverter
    {
        /// <summary>
        /// Converts a Logging Foundation level into an NLog log level.
        /// </summary>
        /// <param name="level">A <see cref="LogLevel"/>.</param>
        /// <returns>An <see cref="NLog.LogLevel"/> that represents the same level of detail.</returns>
        public NLog.LogLevel Convert( LogLevel level )
        {
            // Throws KeyNotFoundException for any level missing from the map; only Debug, Error,
            // Information and Warning have entries.
            return logLevel2NLogLevel[ level ];
        }

        /// <summary>
        /// Mapping of ILogger log levels to NLog log levels.
        /// </summary>
        /// <remarks>
        /// This mapping is static, ideally it would actually exist within the NLog library as well and therefore this code wouldn't be necessary.
        /// </remarks>
        private static Dictionary<LogLevel, NLog.LogLevel> logLevel2NLogLevel = CreateLevelMap();

        private static Dictionary<LogLevel, NLog.LogLevel> CreateLevelMap()
        {
            var map = new Dictionary<LogLevel, NLog.LogLevel>();

            // A LogLevel value added later needs its own line here, otherwise Convert throws for
            // it instead of falling back to a default.
            map[ LogLevel.Debug ] = NLog.LogLevel.Debug;
            map[ LogLevel.Error ] = NLog.LogLevel.Error;
            map[ LogLevel.Information ] = NLog.LogLevel.Info;
            map[ LogLevel.Warning ] = NLog.LogLevel.Warn;

            return map;
        }
    }
}
