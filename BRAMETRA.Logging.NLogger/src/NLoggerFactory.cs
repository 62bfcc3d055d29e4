using System;
using NLog;

namespace BRAMETRA.Logging.NLogger
{
    public class NLoggerFactory : ILoggerFactory
    {
        private IFormatProvider loggingFormatProvider;

        public NLoggerFactory()
        {
        }

        public NLoggerFactory( IFormatProvider formatProvider )
        {
            this.loggingFormatProvider = formatProvider;
        }

        /// <summary>
        /// The default <see cref="NLoggerFactory"/>.
        /// </summary>
        public static readonly NLoggerFactory Default = new NLoggerFactory();

        /// <summary>
        /// Initializes the <see cref="NLoggerFactory"/> by merging the supplied configuration with the existing NLog configuration.
        /// All existing NLog Loggers will be reconfigured.
        /// </summary>
        /// <param name="configurationFile">A file containing an NLog configuration to be appended to the existing NLog Configuration.</param>
        public static void AppendConfiguration( string configurationFile )
        {
            // With no configuration loaded yet, the file becomes the whole configuration;
            // otherwise it is merged into the current one in place.
            if ( LogManager.Configuration == null )
            {
                LogManager.Configuration = NLogConfigurationUtility.LoadConfiguration( configurationFile );
            }
            else
            {
                var util = new NLogConfigurationUtility( LogManager.Configuration );
                LogManager.Configuration = util.Merge( configurationFile );
            }

            // Loggers created before this call keep their old rules until they are reconfigured
            // here.
            LogManager.ReconfigExistingLoggers();
        }

        /// <summary>
        /// Creates and returns an <see cref="ILogger"/>, configured by the current NLogConfiguration.
        /// </summary>
        /// <param name="name">The name of the new ILogger.</param>
        public ILogger Create( string name )
        {
            // Each call builds a new adapter; all of them share this factory's format provider,
            // which may be null.
            return new NLoggerAdapter( name, loggingFormatProvider );
        }
    }
}
