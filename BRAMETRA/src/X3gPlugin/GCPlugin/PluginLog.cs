using BRAMETRA.Logging;
using BRAMETRA.Logging.NLogger;
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace BRAMETRA.X3gPlugin.GCPlugin
{
    /// <summary>
    /// Sets up logging and tracks at most one session; a null sessionId means no session is open.
    /// </summary>
    static class PluginLog
    {
        static int? sessionId;

        // Configure logging framework.
        // Tries to apply given configuration file, if not found or given, uses a default one logging only to plugin location.
        // 
        //  see NLoggerFactory.AppendConfiguration
        public static void Initialize()
        {
            // configure with package
            try
            {
                // The configuration is appended before the factory is handed to LoggingFramework.
                // Any failure goes to Trace only, so Initialize does not throw to the caller.
                NLoggerFactory.AppendConfiguration(GetConfigurationFile());
                LoggingFramework.Initialize(new NLoggerFactory(CultureInfo.InvariantCulture));
            }
            catch (Exception e)
            {
                Trace.TraceError("Failed to initialize NLog.");
                Trace.WriteLine(e, "PluginLog");
            }
        }

        // Convenience method for getting loggers without explicit using-clause import.
        // 
        // see LoggingFramework.GetLogger
        public static ILogger GetLogger()
        {
            return GetLogger("X3G-PELNEZA");
        }

        // Convenience method for getting loggers without explicit using-clause import.
        // 
        // see LoggingFramework.GetLogger
        public static ILogger GetLogger(string name)
        {
            return LoggingFramework.GetLogger(name);
        }

        internal static void StartSession(PluginMain plannerPlugin, string connectionToken)
        {
            // The open session is ended first, so its end line is logged before the new start
            // line.
            if (sessionId.HasValue)
            {
                EndSession();
            }

            // The id is the token's hash code and only labels log lines; two different tokens can
            // share an id.
            sessionId = connectionToken.GetHashCode();
            PluginMain.GlobalLog = GetLogger();
            PluginMain.GlobalLog.LogInfo("Starting new session {0} {1}", plannerPlugin.X3gGetName(), plannerPlugin.X3gGetVersion());
            PluginMain.GlobalLog.LogInfo("- plugin location: {0}", plannerPlugin.GetType().Assembly.Location);
            PluginMain.GlobalLog.LogInfo("- session id: {0}", sessionId);
            PluginMain.GlobalLog.LogInfo("- connection: {0}", connectionToken);
        }

        internal static void EndSession()
        {
            if (sessionId.HasValue)
            {
                ILogger log = GetLogger();
                log.LogInfo("Session {0} finished.", sessionId);
                log.LogInfo("");
            }

            sessionId = null;
        }

        private static string GetConfigurationFile()
        {
            var assemblyLocation = new FileInfo(typeof(PluginLog).Assembly.Location);
            // The config file is expected in the same folder as the plugin assembly.
            return Path.Combine(assemblyLocation.DirectoryName, "PluginLog.config");
        }
    }
}
