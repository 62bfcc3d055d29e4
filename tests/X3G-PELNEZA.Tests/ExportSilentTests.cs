/*
 * Tests the silent export, which writes one image per article section of a settings-style file, by
 * writing such a file into a new folder and calling the plug-in's ExportSilentFile method through
 * PluginHost. The helper ExportSilentFile snapshots the writable GCPSettings properties, the
 * render state, the settings file and the planning before the call, and puts them back in a
 * finally block so later tests in the same collection start from the same state. It also notes the
 * log file's length first, so the text it returns holds only the lines this export wrote.
 * AssertImage checks each written file's format and pixel size.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

using NLog;
using NLog.Targets;
using Xunit;

using BRAMETRA.X3gPlugin.GCPlugin;
using BRAMETRA.X3gPlugin.GCPlugin.Utilities;

namespace X3GPELNEZA.Tests
{
    /// <summary>
    /// The silent export as the licensed action starts it with a folder argument (PluginMain.ExportSilentFile): the
    /// licence check of the host stand-in always refuses, so the tests call that method behind it.
    /// </summary>
    [Collection(PluginHost.Collection)]
    public class ExportSilentTests
    {
        [Fact]
        public void ExportsEachArticleOfTheFileAsImageAndSkipsOneNotInTheCatalog()
        {
            string exportFolder = Path.Combine(PluginHost.Root, "Silent", "Images");

            // global.settings wins over the articles' own values; C20 is found by VersionedName and PackageName
            string log = ExportSilentFile(new[]
            {
                "[global.settings]",
                "ExportFolder = " + exportFolder,
                "profile.ImageFormat = 1",
                "[D140]",
                "ManufacturerId = BRA",
                "ProgId = DESK",
                "profile.ImageFormat = 0",
                "profile.Width = 320",
                "profile.Height = 240",
                "[C20]",
                "ManufacturerId = BRA",
                "ProgId = NONE",
                "VersionedName = ::brametra::chair::1",
                "PackageName = brametra::chair",
                "profile.Width = 150",
                "profile.Height = 200",
                "[X999]",
                "ManufacturerId = BRA",
                "ProgId = DESK"
            });

            string[] images = Directory.GetFiles(exportFolder).OrderBy(file => file).ToArray();
            Assert.Equal(2, images.Length);
            Assert.StartsWith("C20", Path.GetFileName(images[0]));
            Assert.StartsWith("D140", Path.GetFileName(images[1]));
            // D140's own profile.ImageFormat = 0 is overridden by the global value 1, so both
            // files are PNG, while width and height still come from each article's section.
            AssertImage(images[0], ImageFormat.Png, 150, 200);
            AssertImage(images[1], ImageFormat.Png, 320, 240);
            // X999 yields no image, so the export must log the failed insert and go on with the
            // other sections.
            Assert.Contains("An error occurred while inserting the article X999 into the plan.", log);
        }

        [Fact]
        public void WithoutExportFolderTheImageGoesToTheExportPathOfTheSettings()
        {
            string exportPath = Path.Combine(PluginHost.Root, "SilentSettings", "Images");

            // The file has no ExportFolder, so the image can only land in the export path written
            // into the settings file.
            ExportSilentFile(new[] { "[D100]", "ManufacturerId = BRA", "ProgId = DESK" }, exportPath);

            string image = Directory.GetFiles(exportPath).Single();
            Assert.StartsWith("D100", Path.GetFileName(image));
            // With no profile values in the section, the test expects a 400 x 400 JPEG.
            AssertImage(image, ImageFormat.Jpeg, 400, 400);
        }

        [Fact]
        public void AnArticleThatCannotBeRenderedIsLoggedAndTheNextOneExported()
        {
            string exportFolder = Path.Combine(PluginHost.Root, "SilentFailure", "Images");

            // no image of width 0: the renderer fails
            string log = ExportSilentFile(new[]
            {
                "[D100]",
                "ManufacturerId = BRA",
                "ProgId = DESK",
                "ExportFolder = " + exportFolder,
                "profile.Width = 0",
                "[D180]",
                "ManufacturerId = BRA",
                "ProgId = DESK",
                "ExportFolder = " + exportFolder
            });

            // D100 asks for width 0, and the host's OpenGL renderer then gives an empty buffer
            // that no bitmap can be made from; D180 is still exported.
            Assert.StartsWith("D180", Path.GetFileName(Directory.GetFiles(exportFolder).Single()));
            // The failure is logged with manufacturer, program and article joined by "::".
            Assert.Contains("(BRA::DESK::D100)", log);
        }

        /// <summary>
        /// Writes the silent-export file into a new folder and exports it through the action's method with the folder as
        /// argument (with the export path of the settings file when given); returns the log lines it wrote. Puts back the
        /// settings, their file and the planning, and checks that the inserted articles are removed again.
        /// </summary>
        private static string ExportSilentFile(string[] lines, string exportPath = null)
        {
            // A new folder per call keeps the silent-export files of different tests apart.
            string folder = Path.Combine(PluginHost.Root, "Silent-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, PluginMain.mExportSilentFile), lines);

            string log = null;
            PluginHost.Run(() =>
            {
                PluginHost.Reset();
                GCPSettings settings = PluginMain.AppSettings;
                // Reference-typed property values are kept as references, not copies, so the
                // Render members changed by the export are saved separately below.
                var values = typeof(GCPSettings).GetProperties().Where(p => p.CanWrite).ToDictionary(p => p, p => p.GetValue(settings));
                GCPMan currentObj = settings.Render.CurrentObj;
                string renderedImage = settings.Render.RenderedImgName;
                string settingsFile = Path.Combine(PluginMain.mVarFolder, PluginMain.mAppSettings);
                // Null means there was no settings file, and the finally block then deletes the
                // one the export wrote.
                byte[] savedFile = File.Exists(settingsFile) ? File.ReadAllBytes(settingsFile) : null;
                string document = Planner.Document.DocumentName;
                // The entity count is compared after the export to check that every inserted
                // article was removed again.
                int entities = Planner.Document.ModelSpace.GetEntities().Count;

                // The log file name is a layout, so it is rendered with a null event; Single fails
                // unless exactly one file target is configured.
                string logFile = LogManager.Configuration.AllTargets.OfType<FileTarget>().Single().FileName.Render(LogEventInfo.CreateNullEvent());
                long logStart = File.Exists(logFile) ? new FileInfo(logFile).Length : 0;
                try
                {
                    if (exportPath != null) GCPSettings.SetAppSetting("Export", "ExportPath", exportPath);

                    PluginHost.Call(PluginHost.Plugin, "ExportSilentFile", folder);

                    // Asserted inside the try so that a failing count still restores the settings
                    // and planning.
                    Assert.Equal(entities, Planner.Document.ModelSpace.GetEntities().Count);
                }
                finally
                {
                    foreach (var value in values) value.Key.SetValue(settings, value.Value);
                    settings.Render.CurrentObj = currentObj;
                    settings.Render.RenderedImgName = renderedImage;
                    if (savedFile != null) File.WriteAllBytes(settingsFile, savedFile);
                    else File.Delete(settingsFile);
                    // The planning is reloaded only if the export switched to another document.
                    if (Planner.Document.DocumentName != document) Planner.Document.LoadPlanning(document);
                }

                // Flushing first makes the buffered log lines reach the file before it is read.
                LogManager.Flush();
                // FileShare.ReadWrite is needed because the logger may still hold the file open
                // for writing.
                using (var stream = new FileStream(logFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    stream.Seek(logStart, SeekOrigin.Begin);
                    log = new StreamReader(stream).ReadToEnd();
                }
            });
            return log;
        }

        private static void AssertImage(string file, ImageFormat format, int width, int height)
        {
            using (var image = Image.FromFile(file))
            {
                // RawFormat is compared by the format's Guid, so a PNG check fails on a JPEG file
                // whatever its name.
                Assert.Equal(format, image.RawFormat);
                Assert.Equal(new Size(width, height), image.Size);
            }
        }
    }
}
