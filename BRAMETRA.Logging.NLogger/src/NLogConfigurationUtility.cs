using System;
using System.Globalization;

using NLog;
using NLog.Config;
using NLog.Targets;

namespace BRAMETRA.Logging.NLogger
{
    /// <summary>
    /// Provides additional support to NLog's configuration functionality.
    /// </summary>
    internal class NLogConfigurationUtility
    {
        /// <summary>
        /// The supplied configuration must not be null; Merge adds to this same instance rather
        /// than building a copy.
        /// </summary>
        public NLogConfigurationUtility( LoggingConfiguration currentConfig )
        {
            if ( currentConfig == null )
            {
                throw new ArgumentNullException( "currentConfig" );
            }

            CurrentConfiguration = currentConfig;
        }

        /// <summary>
        /// Loads the NLog configuration file.
        /// </summary>
        /// <param name="fileName">A file containing the NLog configuration.</param>
        /// <returns>An NLog Logging Configuration</returns>
        public static LoggingConfiguration LoadConfiguration( string fileName )
        {
            return new XmlLoggingConfiguration( fileName );
        }


        /// <summary>
        /// Merges the supplied configuration with the current configuration.
        /// </summary>
        public LoggingConfiguration Merge( string configurationFile )
        {
            // Errors while reading or parsing the file come out of here as they are, not wrapped
            // in NLogConfigurationException.
            LoggingConfiguration toMerge = LoadConfiguration( configurationFile );
            return Merge( toMerge );
        }


        /// <summary>
        /// Gets the current configuration.
        /// </summary>
        public LoggingConfiguration CurrentConfiguration
        {
            get;
            private set;
        }


        /// <summary>
        /// Merges the supplied configuration with the current configuration.
        /// </summary>
        /// <param name="configuration">The configuration to be merged with the current configuration.</param>
        private LoggingConfiguration Merge( LoggingConfiguration configuration )
        {
            // A null configuration is a no-op, and the current configuration comes back unchanged.
            if ( configuration != null )
            {
                // Steps run in the order variables, targets, rules, with no rollback: if a later
                // step throws, whatever was already added stays in the current configuration.
                MergeVariables( configuration );

                MergeTargets( configuration );

                MergeRules( configuration );
            }

            // This is the same instance passed to the constructor, now holding the merged entries.
            return CurrentConfiguration;
        }



        /// <summary>
        /// Merges the <see cref="Target"/> portion of an NLog configuration.
        /// </summary>
        private void MergeTargets( LoggingConfiguration configuration )
        {
            foreach ( Target target in configuration.AllTargets )
            {
                try
                {
                    CurrentConfiguration.AddTarget( target );
                }
                catch ( Exception e )
                {
                    // The first target that fails stops the merge, so the remaining targets and
                    // all rules are not added.
                    throw new NLogConfigurationException( string.Format( CultureInfo.InvariantCulture, "Failed to merge NLog Configuration. The target {0} could not be added.", target.Name ), e );
                }
            }
        }

        /// <summary>
        /// Merges the variable portion of an NLog configuration.
        /// </summary>
        private void MergeVariables( LoggingConfiguration configuration )
        {
            foreach ( var variable in configuration.Variables )
            {
                try
                {
                    // A variable name already defined in the current configuration makes Add
                    // throw, and that is rethrown here with the variable's name.
                    CurrentConfiguration.Variables.Add( variable.Key, variable.Value );
                }
                catch ( Exception e )
                {
                    throw new NLogConfigurationException( string.Format( CultureInfo.InvariantCulture, "Failed to merge NLog Configuration. The logging variable {0} could not be added.", variable.Key ), e );
                }
            }
        }

        /// <summary>
        /// Merges the <see cref="LoggingRule"/> portion of an NLog configuration.
        /// </summary>
        private void MergeRules( LoggingConfiguration configuration )
        {
            foreach ( LoggingRule rule in configuration.LoggingRules )
            {
                try
                {
                    // Merged rules go after the existing ones, so the current configuration's
                    // rules keep their place ahead of them.
                    CurrentConfiguration.LoggingRules.Add( rule );
                }
                catch ( Exception e )
                {
                    throw new NLogConfigurationException( string.Format( CultureInfo.InvariantCulture, "Failed to merge NLog Configuration. A rule could not be added [{0}].", rule.ToString() ), e );
                }
            }
        }
    }
}
