/*
 * Checks NLoggerFactory against NLog's global LogManager. AppendConfiguration loads a first file,
 * then merges a second one, keeping the variables and rules of both and throwing when a variable
 * repeats. Loggers write at the mapped NLog levels, format with the factory's culture and pass
 * exceptions on. Tests read the written lines from memory targets named in the data files. Each
 * test begins and ends with no configuration, because LogManager is process-wide.
 */
using System;
using System.Globalization;
using System.IO;

using BRAMETRA.Logging;
using BRAMETRA.Logging.NLogger;
using NLog;
using NLog.Targets;
using Xunit;

using ILogger = BRAMETRA.Logging.ILogger;
using LogLevel = BRAMETRA.Logging.LogLevel;

namespace X3GPELNEZA.Tests
{
    [Collection(LoggingStateCollection.Name)]
    public class NLoggerTests : IDisposable
    {
        public NLoggerTests()
        {
            // Starts from an empty configuration, so AppendConfiguration loads its first file
            // instead of merging into an earlier test's setup.
            LogManager.Configuration = null;
        }

        public void Dispose()
        {
            LogManager.Configuration = null;
        }

        /// <summary>
        /// The data files are looked up under Data/Logging in the test output folder.
        /// </summary>
        private static string DataFile(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Logging", name);
        }

        private static MemoryTarget Memory(string name)
        {
            // If no target has this name, FindTargetByName yields null and the cast keeps it null,
            // which the NotNull check relies on.
            return (MemoryTarget)LogManager.Configuration.FindTargetByName(name);
        }

        [Fact]
        public void AppendConfigurationLoadsThenMergesAndRefusesRepeatedVariables()
        {
            NLoggerFactory.AppendConfiguration(DataFile("First.config"));
            Assert.NotNull(Memory("first"));

            NLoggerFactory.AppendConfiguration(DataFile("Second.config"));
            // After the merge, variables from both files must be present, along with the two
            // rules.
            Assert.True(LogManager.Configuration.Variables.ContainsKey("firstLayout"));
            Assert.True(LogManager.Configuration.Variables.ContainsKey("secondLayout"));
            Assert.Equal(2, LogManager.Configuration.LoggingRules.Count);

            ILogger logger = new NLoggerFactory().Create("Second.Merged");
            logger.LogWarning("merged");
            logger.LogInfo("below the second rule");
            // The expected strings show the first target taking both the warning and the info, and
            // the second target taking only the warning, because its rule does not accept Info.
            Assert.Equal(new[] { "Warn|Second.Merged|merged|", "Info|Second.Merged|below the second rule|" }, Memory("first").Logs);
            Assert.Equal(new[] { "Second.Merged: merged" }, Memory("second").Logs);

            // A file repeating a variable that is already defined must make the merge throw.
            Assert.Throws<NLogConfigurationException>(() => NLoggerFactory.AppendConfiguration(DataFile("RepeatedVariable.config")));
        }

        [Fact]
        public void LoggerWritesAtMappedLevelsWithItsCultureAndPassesExceptions()
        {
            NLoggerFactory.AppendConfiguration(DataFile("First.config"));
            // With de-DE the decimal separator is a comma, so 1.5 is written as "1,5".
            ILogger logger = new NLoggerFactory(new CultureInfo("de-DE")).Create("Levels");

            logger.WriteMessage(LogLevel.Debug, "debug {0}", 1.5);
            logger.WriteMessage(LogLevel.Information, "info {0}", 2.5);
            logger.WriteMessage(LogLevel.Warning, "warning");
            // The exception's message "broken" is expected in the last field of the target's line.
            logger.WriteMessage(LogLevel.Error, "error", new InvalidOperationException("broken"));

            Assert.Equal(new[]
                {
                    "Debug|Levels|debug 1,5|",
                    "Info|Levels|info 2,5|",
                    "Warn|Levels|warning|",
                    "Error|Levels|error|broken"
                },
                Memory("first").Logs);
        }
    }
}
