/*
 * Checks the static LoggingFramework with its trace-based factory: one logger per name, labelled
 * trace lines for each level with Debug left out, a fallback line when the logger is null, a
 * single logger for threads racing on a new name, and refusal of a null factory. LoggingFramework
 * and Trace.Listeners are process-wide. The class therefore joins a collection that never runs in
 * parallel, and the first test restores both in its finally block.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;

using BRAMETRA.Logging;
using Xunit;

namespace X3GPELNEZA.Tests
{
    /// <summary>
    /// Tests that change the process-wide logging state (LoggingFramework, Trace listeners, NLog's LogManager) run in this
    /// collection, one at a time and never beside another collection.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class LoggingStateCollection
    {
        /// <summary>
        /// Shared by the Collection attributes of LoggingTests and NLoggerTests, so those classes
        /// run one after another.
        /// </summary>
        public const string Name = "Logging state";
    }

    /// <summary>
    /// Joining this collection keeps these tests from running beside NLoggerTests, which also
    /// changes global logging state.
    /// </summary>
    [Collection(LoggingStateCollection.Name)]
    public class LoggingTests
    {
        /// <summary>
        /// Collects the lines written to the trace.
        /// </summary>
        private class LineListener : TraceListener
        {
            /// <summary>
            /// Holds the text passed to Write until the next WriteLine, so a line written in pieces
            /// is stored as one entry.
            /// </summary>
            private readonly StringBuilder current = new StringBuilder();

            public readonly List<string> Lines = new List<string>();

            public override void Write(string message)
            {
                current.Append(message);
            }

            public override void WriteLine(string message)
            {
                // The message is appended to whatever Write gathered before, and the buffer is
                // emptied for the next line.
                Lines.Add(current.Append(message).ToString());
                current.Clear();
            }
        }

        [Fact]
        public void TraceLoggersWriteLabeledLinesPerNameAndDebugIsSilent()
        {
            var listener = new LineListener();
            Trace.Listeners.Add(listener);
            try
            {
                LoggingFramework.Initialize(new TraceLoggerFactory());
                ILogger logger = LoggingFramework.GetLogger("LoggingTests.Category");
                // Asking twice for the same name must return the same instance, and a different
                // name a different one.
                Assert.Same(logger, LoggingFramework.GetLogger("LoggingTests.Category"));
                Assert.NotSame(logger, LoggingFramework.GetLogger("LoggingTests.Other"));

                // With {0} as 1.5 and {1} as "two", the expected line reads "1.5 of two".
                logger.LogInfo("{0} of {1}", 1.5, "two");
                logger.LogWarning("careful");
                // The format {0:0.00} with 2.25 gives "2.25".
                logger.LogError("failed at {0:0.00}", 2.25);
                // Debug output is expected to produce no line at all, so it is missing from the
                // expected list.
                logger.LogDebug("not shown");
                ((ILogger)null).LogError("without logger");

                // Only lines starting with this test's names or the fallback label are compared,
                // so other trace output in the process does not disturb the check.
                Assert.Equal(new[]
                    {
                        "LoggingTests.Category: Information: 1.5 of two",
                        "LoggingTests.Category: Warning: careful",
                        "LoggingTests.Category: Error: failed at 2.25",
                        "NULL-LoggerFallback: Error: without logger"
                    },
                    listener.Lines.FindAll(l => l.StartsWith("LoggingTests.") || l.StartsWith("NULL-LoggerFallback")));
            }
            finally
            {
                // The listener is removed and the framework is reinitialized even when an
                // assertion fails, so later tests start with the trace factory and no extra
                // listener.
                Trace.Listeners.Remove(listener);
                LoggingFramework.Initialize(new TraceLoggerFactory());
            }
        }

        [Fact]
        public void ThreadsAskingForTheSameNewNameAtOnceGetOneLogger()
        {
            // Each of the 300 rounds uses a name not asked for before. Each round is therefore a
            // fresh race to create a logger.
            const int rounds = 300;
            // All four threads meet at the barrier before each request, so they ask for the new
            // name at nearly the same moment.
            var start = new Barrier(4);
            var loggers = new object[rounds, 4];
            Thread[] threads = Enumerable.Range(0, 4).Select(i => new Thread(() =>
            {
                for (int round = 0; round < rounds; round++)
                {
                    start.SignalAndWait();
                    // An exception is stored in the logger's place, so the test fails at its
                    // Assert.Same instead of the exception being lost on a worker thread.
                    try { loggers[round, i] = LoggingFramework.GetLogger("LoggingTests.Thread" + round); }
                    catch (Exception e) { loggers[round, i] = e; }
                }
            })).ToArray();
            foreach (Thread thread in threads) thread.Start();
            foreach (Thread thread in threads) thread.Join();

            for (int round = 0; round < rounds; round++)
            {
                // After all threads have joined, the logger registered for each name must be the
                // very object that every thread received.
                ILogger logger = LoggingFramework.GetLogger("LoggingTests.Thread" + round);
                for (int i = 0; i < 4; i++) Assert.Same(logger, loggers[round, i]);
            }
        }

        [Fact]
        public void InitializeRefusesNull()
        {
            // Initialize is expected to reject a null factory with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => LoggingFramework.Initialize(null));
        }
    }
}
