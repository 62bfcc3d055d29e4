/*
 * Starts a fresh PluginMain the way the host does, then runs its registered action without a
 * licence. Only the "not licensed" message box may appear, and no main window may be opened. After
 * the UI step, the NLog file target is flushed and read, to check that the session start and the
 * licence refusal were logged.
 */
using System.IO;
using System.Linq;

using NLog;
using NLog.Targets;
using Xunit;

using BRAMETRA.X3gPlugin.GCPlugin;
using X3g.Plugin;

namespace X3GPELNEZA.Tests
{
    [Collection(PluginHost.Collection)]
    public class PluginStartTests
    {
        [Fact]
        public void HostStartsPluginAndItsActionIsRefusedWithoutLicence()
        {
            PluginHost.Run(() =>
            {
                PluginHost.Reset();
                var plugin = new PluginMain();
                // Initialization must succeed and register the plug-in's action under its full
                // key.
                Assert.True(plugin.X3gInitialize(Path.GetDirectoryName(typeof(PluginMain).Assembly.Location)));
                Assert.Contains("BRAMETRA::X3G-PELNEZA::PELNEZA", ((ActionManager)plugin.X3gActions).Keys);

                // The message box this shows is answered by PluginHost's timer, which records the
                // box's text in Messages.
                plugin.X3gAction("BRAMETRA::X3G-PELNEZA::PELNEZA", "");

                Assert.Equal(new[] { BRAMETRA.X3gPlugin.GCPlugin.Res.Res.sMsg_PluginNotLicensed }, PluginHost.Messages);
                Assert.False(PluginMain.FCIGLicense.IsPluginLicensed);
                Assert.Null(PluginMain.pelnezaDlg);
            });

            // Flush writes any pending events to disk before the log file is read. Single requires
            // that exactly one file target is configured.
            LogManager.Flush();
            var target = LogManager.Configuration.AllTargets.OfType<FileTarget>().Single();
            // Rendering with a null event resolves the target's file-name layout to the actual
            // path.
            string log = File.ReadAllText(target.FileName.Render(LogEventInfo.CreateNullEvent()));
            Assert.Contains("Starting new session X3G-PELNEZA", log);
            Assert.Contains("X3G-PELNEZA Plugin is not licensed.", log);
        }
    }
}
