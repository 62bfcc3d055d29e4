/*
 * Drives the plug-in's main window end to end on the host's renderers: NewProject opens the
 * window, makes a new project through the menu while a PluginHost.Dialogs handler answers the
 * project-type and file dialogs, and for a manufacturer project waits until the article tree is
 * filled. Tests then check articles with CheckOnly, run the export menu item through Export, and
 * compare the files under a fresh export folder with the names the plug-in is expected to build.
 * Each dialog handler is set just before a menu click and cleared after it returns, so it only
 * answers the forms that click opens. Every test starts with PluginHost.Reset and ends by closing
 * the main window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using Xunit;

using BRAMETRA.X3gPlugin.GCPlugin;
using BRAMETRA.X3gPlugin.GCPlugin.Res;
using BRAMETRA.X3gPlugin.GCPlugin.Utilities;
using BRAMETRA.X3gPlugin.GCPlugin.Views;

namespace X3GPELNEZA.Tests
{
    /// <summary>
    /// Export, preview and render all through the main window, on the host stand-in's renderers
    /// (which give an image of the asked size and format).
    /// </summary>
    [Collection(PluginHost.Collection)]
    public class ExportTests
    {
        /// <summary>
        /// The sample OBX file lies in a Data folder beside the test assembly; NewProject gives it
        /// to every file dialog.
        /// </summary>
        private static readonly string SampleObx = Path.Combine(Path.GetDirectoryName(typeof(ExportTests).Assembly.Location), "Data", "sample.obx");

        [Fact]
        public void ExportOfTwoCheckedArticlesWritesTheirImagesAndCommercialInformation()
        {
            PluginHost.Run(() =>
            {
                PELNEZAMain window = NewProject(PRJType.MAN);
                // Keeping profile and camera names makes the file names follow the
                // article-profile-camera pattern that ImageName builds.
                PluginMain.AppSettings.RemoveProfileName = false;
                PluginMain.AppSettings.RemoveCameraName = false;
                CheckOnly("C10", "D140");

                Export(window, true, false);
                // The two flags are set back to true and saved so that later tests read them from
                // the global settings.
                PluginMain.AppSettings.RemoveProfileName = true;
                PluginMain.AppSettings.RemoveCameraName = true;
                PluginMain.AppSettings.SaveGlobalSettings();

                // The expected names assume the export used the first predefined profile.
                GCPProfile profile = new GCPProfile(PluginMain.predefinedProfiles[0]);
                string chair = ImageName("chair", "C10", profile);
                string desk = ImageName("desk", "D140", profile);
                // The lists must match exactly, so an image of any unchecked article fails the
                // test.
                Assert.Equal(new[] { chair, desk }.OrderBy(f => f), Images(PluginMain.AppSettings.ExportPath));
                AssertImage(chair, profile.Width, profile.Height, ImageFormat.Jpeg);
                AssertImage(desk, profile.Width, profile.Height, ImageFormat.Jpeg);

                // Single also fails if the export wrote more than one commercial-information file.
                string commInfo = Directory.GetFiles(Path.Combine(PluginMain.AppSettings.ExportPath, "Commercial Information"), "*_CommInfo*.json").Single();
                Assert.Contains("\"C10\"", File.ReadAllText(commInfo));
                Assert.Contains("\"D140\"", File.ReadAllText(commInfo));
                Assert.Equal(new[] { Res.sMsg_Export_ExportFinished }, PluginHost.Messages);

                PluginHost.CloseMainWindow();
            });
        }

        [Fact]
        public void ContinueRenderingSkipsTheArticlesOfTheJournal()
        {
            PluginHost.Run(() =>
            {
                PELNEZAMain window = NewProject(PRJType.MAN);
                CheckOnly("C10", "D140");

                // Export leaves DoNotRecordArticle unchecked, so this run records both articles in
                // the journal.
                Export(window, false, false);
                string[] images = Images(PluginMain.AppSettings.ExportPath);
                Assert.Equal(2, images.Length);
                foreach (string image in images)
                {
                    File.Delete(image);
                }

                // The images were deleted, so an empty folder after continuing shows the recorded
                // articles were skipped rather than rendered again.
                Export(window, false, true);
                Assert.Empty(Images(PluginMain.AppSettings.ExportPath));

                PluginHost.CloseMainWindow();
            });
        }

        [Fact]
        public void ObxExportNamesItsImagesArticleAndCameraAndCopiesTheObx()
        {
            PluginHost.Run(() =>
            {
                PELNEZAMain window = NewProject(PRJType.OBX);
                GCPProfile profile = new GCPProfile(PluginMain.predefinedProfiles[0]);
                // Only OBX entries marked as articles are expected to get an image.
                string[] basketIds = PluginMain.obxCatalogs.Where(obx => obx.isArticle).Select(obx => obx.basketId).ToArray();

                Export(window, false, false);

                string folder = Path.Combine(PluginMain.AppSettings.ExportPath, "OBX-Export", Path.GetFileNameWithoutExtension(PluginMain.AppSettings.ProjectFile));
                string camera = Utils.ReplaceNotAllowedChars(profile.CameraName);
                // Each image is named basket id, "#", then the cleaned camera name, inside
                // OBX-Export and a folder named after the project file.
                Assert.Equal(basketIds.Select(id => Path.Combine(folder, id + "#" + camera + ".jpg")).OrderBy(f => f), Images(PluginMain.AppSettings.ExportPath));
                Assert.True(File.Exists(Path.Combine(folder, PluginMain.AppSettings.obxFile)));

                PluginHost.CloseMainWindow();
            });
        }

        [Fact]
        public void OSPRayProfileExportGoesThroughTheRenderCallback()
        {
            PluginHost.Run(() =>
            {
                PELNEZAMain window = NewProject(PRJType.MAN);
                CheckOnly("C20");
                PELNEZAMain.pelnezaTVMAN.SelectedNodes = new ArrayList { Article("C20") };
                PluginHost.Field<ComboBox>(window, "comboBox_Profile").SelectedItem = PluginMain.predefinedProfiles[2];
                // With StepsMax reset to 0, a later value can only come from the render callback;
                // the host's OSPRay renderer runs 4 passes by its default settings, calling
                // StartRenderTask(4, 0, 1) and then UpdateTaskProgress with 1 to 4, which gives
                // StepsMax 4 and StepsActual 4.
                PluginMain.AppSettings.Render.StepsMax = 0;

                Export(window, false, false);

                GCPProfile profile = new GCPProfile(PluginMain.predefinedProfiles[2]);
                Assert.Equal(GCPProfile.GCPRenderers.OSPRay, (GCPProfile.GCPRenderers)profile.Renderer);
                string image = Images(PluginMain.AppSettings.ExportPath).Single();
                Assert.Equal("C20.jpg", Path.GetFileName(image));
                AssertImage(image, profile.Width, profile.Height, ImageFormat.Jpeg);
                // the passes of the ray tracer are counted by the render callback only
                Assert.Equal(4, PluginMain.AppSettings.Render.StepsMax);
                Assert.Equal(4, PluginMain.AppSettings.Render.StepsActual);

                PluginHost.CloseMainWindow();
            });
        }

        [Fact]
        public void PreviewShowsTheImageOfTheSelectedArticleAndItsResolution()
        {
            PluginHost.Run(() =>
            {
                PELNEZAMain window = NewProject(PRJType.MAN);
                PELNEZAMain.pelnezaTVMAN.SelectedNodes = new ArrayList { Article("D180") };

                // The preview button's handler is called directly with the article selected above.
                PluginHost.Call(window, "btn_PreviewProfile_Click", null, EventArgs.Empty);

                GCPProfile profile = new GCPProfile(PluginMain.predefinedProfiles[0]);
                Assert.NotNull(window.pictureBox_Preview.Image);
                Assert.Equal(Res.sMsg_Profile_Resolution + ": " + profile.Width + " x " + profile.Height, window.lbl_Resolution.Text);
                // A preview must not leave the export flag set.
                Assert.False(PluginMain.AppSettings.ExportIsRuning);
                Assert.Empty(PluginHost.Messages);

                PluginHost.CloseMainWindow();
            });
        }

        [Fact]
        public void ExportWithNoArticleCheckedShowsNothingSelected()
        {
            PluginHost.Run(() =>
            {
                PELNEZAMain window = NewProject(PRJType.MAN);
                // With every article unchecked, the export has nothing to render.
                PluginHost.Call(window, "TStripMenuItemUnCheckAll_Click", null, EventArgs.Empty);

                Export(window, false, false);

                Assert.Equal(new[] { Res.sMsg_Export_NothingSelectedForExport }, PluginHost.Messages);
                Assert.Empty(Images(PluginMain.AppSettings.ExportPath));

                PluginHost.CloseMainWindow();
            });
        }

        [Fact]
        public void RenderAllWritesTheImagesOfTheCheckedManufacturer()
        {
            PluginHost.Run(() =>
            {
                string dlmFolder = Path.Combine(PluginMain.sPluginPath, PluginMain.dlmfolder);
                string renderAllFile = Path.Combine(dlmFolder, PluginMain.mRenderAll);
                Directory.CreateDirectory(dlmFolder);
                // Text after "#" is a comment in the render-all file; a new planning is asked for
                // every two articles.
                File.WriteAllText(renderAllFile, "NewPlanningAfter=2 # a new planning every two articles");
                try
                {
                    // the action reads the plug-in's dlm folder before its licence check refuses
                    PluginHost.Plugin.X3gAction("BRAMETRA::X3G-PELNEZA::PELNEZA", "");
                    Assert.True(PluginMain.FDlm.RenderAll);
                    PluginHost.Reset();
                    PELNEZAMain window = PluginHost.OpenMainWindow();
                    PluginMain.AppSettings.ExportAllPath = Path.Combine(PluginHost.Root, "ExportAll-" + Guid.NewGuid().ToString("N"));

                    // The full-export item is expected as the last entry of the menu strip.
                    ToolStripItem fullExport = PluginHost.Field<MenuStrip>(window, "menuStripGC").Items.Cast<ToolStripItem>().Last();
                    Assert.Equal(Res.sMsg_Export_FullExport, fullExport.Text);

                    bool started = false;
                    string listed = null;
                    // The handler can see the render-all form more than once; the started flag
                    // tells the first visit, which checks the manufacturer and starts, from a
                    // later one with Start enabled again, which closes the form.
                    PluginHost.Dialogs = form =>
                    {
                        if (!(form is RenderAll)) return;
                        Button start = PluginHost.Field<Button>(form, "btn_Start");
                        ListView list = PluginHost.Field<ListView>(form, "listView_Manufacturers");
                        if (!started && start.Enabled)
                        {
                            ListViewItem brametra = list.Items.Cast<ListViewItem>().Single(item => item.Text.EndsWith("(brametra)"));
                            // SubItems begins with the item's own text, so the joined string is
                            // the row text followed by its other columns.
                            listed = string.Join(";", brametra.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(sub => sub.Text));
                            brametra.Checked = true;
                            started = true;
                            start.PerformClick();
                        }
                        else if (started && start.Enabled)
                        {
                            PluginHost.Field<Button>(form, "btn_Close").PerformClick();
                        }
                    };
                    fullExport.PerformClick();
                    PluginHost.Dialogs = null;

                    Assert.Equal("Brametra (brametra);2;5", listed);
                    string all = PluginMain.AppSettings.ExportAllPath;
                    // With a new planning after every two articles, the five articles go into
                    // plannings of 2, 2 and 1, so the last planning holds one entity.
                    Assert.Equal(new[] { "chair/C10.jpg", "chair/C20.jpg", "desk/D100.jpg", "desk/D140.jpg", "desk/D180.jpg" }.Select(f => Path.Combine(all, "brametra", f)), Images(all));
                    Assert.Equal(new[] { Res.sMsg_Export_ExportFinished }, PluginHost.Messages);
                    // the fifth article is in a new planning
                    Assert.Single(PluginHost.Plugin.Document.ModelSpace.GetEntities());
                }
                finally
                {
                    File.Delete(renderAllFile);
                    // Clearing the flag and the file keeps later tests out of render-all mode.
                    PluginMain.FDlm.RenderAll = false;
                    PluginHost.CloseMainWindow();
                }
            });
        }

        [Fact]
        public void FailedRenderGivesNoImageAndTheObxCopyMakesItsFolder()
        {
            PluginHost.Run(() =>
            {
                PELNEZAMain window = NewProject(PRJType.OBX);
                // One empty entity is enough for both render calls below.
                List<X3g.Plugin.DbEntity> entities = new List<X3g.Plugin.DbEntity> { new X3g.Plugin.DbEntity() };
                string image = Path.Combine(PluginHost.Root, "Failed-" + Guid.NewGuid().ToString("N") + ".jpg");

                // the OpenGL renderer gives no image of width 0
                Assert.Equal(string.Empty, BRAMETRA.X3gPlugin.GCPlugin.Export.RenderImage(new GCPProfile(PluginMain.predefinedProfiles[0]) { Width = -1 }, entities, image));

                // a host without the OSPRay renderer
                FieldInfo renderers = typeof(X3g.Plugin.RendererManager).GetField("mRenderers", BindingFlags.NonPublic | BindingFlags.Instance);
                // The host's renderer table is private, so it is reached by reflection to remove
                // the OSPRay entry and put the same object back in the finally block.
                var hostRenderers = (Dictionary<string, X3g.Plugin.Renderer>)renderers.GetValue(Planner.Renderer);
                X3g.Plugin.Renderer ospray = hostRenderers["OSPRay"];
                hostRenderers.Remove("OSPRay");
                try
                {
                    // Without an OSPRay renderer in the host, the call is still expected to return
                    // the image path it was given.
                    Assert.Equal(image, new OSPRay().RenderCamera(new GCPProfile(PluginMain.predefinedProfiles[2]), entities, image));
                }
                finally
                {
                    hostRenderers["OSPRay"] = ospray;
                }

                // the OBX file goes into a project folder that the export folder does not have yet
                BRAMETRA.X3gPlugin.GCPlugin.Export.SaveObxFileToExportDir();
                string projectFolder = Path.Combine(PluginMain.AppSettings.ExportPath, "OBX-Export", Path.GetFileNameWithoutExtension(PluginMain.AppSettings.ProjectFile));
                // SaveObxFileToExportDir has to create the project folder itself, as the new
                // export folder does not contain it.
                Assert.True(File.Exists(Path.Combine(projectFolder, PluginMain.AppSettings.obxFile)));

                PluginHost.CloseMainWindow();
            });
        }

        #region Helpers

        /// <summary> Opens the main window and makes a new project of the type through the menu, with its own export folder. </summary>
        private static PELNEZAMain NewProject(PRJType type)
        {
            PluginHost.Reset();
            PELNEZAMain window = PluginHost.OpenMainWindow();
            PluginHost.Dialogs = form =>
            {
                if (form is SelectPrjType)
                {
                    // A manufacturer project picks the manufacturer option, any other type the
                    // dealer option.
                    PluginHost.Field<RadioButton>(form, type == PRJType.MAN ? "radioButton_Manufacturer" : "radioButton_Dealer").Checked = true;
                    PluginHost.Field<Button>(form, "btn_Ok").PerformClick();
                }
                else
                {
                    // Every other form shown during the menu click is answered as a file dialog
                    // with the sample OBX.
                    PluginHost.AnswerFileDialog(form, SampleObx);
                }
            };
            ClickMenu(window, 0);
            PluginHost.Dialogs = null;

            DateTime end = DateTime.Now.AddSeconds(30);
            // The manufacturer tree fills after the menu click returns, so the loop pumps window
            // messages until the first node has a tag and the tree is enabled, failing after 30
            // seconds; OBX projects do not wait.
            while (type == PRJType.MAN && (PELNEZAMain.pelnezaTVMAN == null || PELNEZAMain.pelnezaTVMAN.Nodes.Count == 0 || PELNEZAMain.pelnezaTVMAN.Nodes[0].Tag == null || !PELNEZAMain.pelnezaTVMAN.Enabled))
            {
                Assert.True(DateTime.Now < end, "the manufacturer tree was not filled");
                Application.DoEvents();
                Thread.Sleep(10);
            }

            // A new export folder per test keeps Images from seeing files of earlier tests.
            PluginMain.AppSettings.ExportPath = Path.Combine(PluginHost.Root, "Export-" + Guid.NewGuid().ToString("N"));
            return window;
        }

        /// <summary> Exports the checked articles through the menu, answering the export options and the save reminder. </summary>
        private static void Export(PELNEZAMain window, bool commInfo, bool continueRendering)
        {
            // Cleared first so that assertions see only the messages of this export.
            PluginHost.Messages.Clear();
            PluginHost.Dialogs = form =>
            {
                if (form is ExportOptions)
                {
                    PluginHost.Field<CheckBox>(form, "checkBox_Images").Checked = true;
                    PluginHost.Field<RadioButton>(form, "radioButton_SelectedView").Checked = true;
                    PluginHost.Field<CheckBox>(form, "checkBox_CommInfo").Checked = commInfo;
                    PluginHost.Field<CheckBox>(form, "checkBox_ContinueRendering").Checked = continueRendering;
                    PluginHost.Field<CheckBox>(form, "checkBox_DoNotRecordArticle").Checked = false;
                    PluginHost.Field<Button>(form, "btn_Ok").PerformClick();
                }
                else if (form is InfoDialog)
                {
                    // The info dialog is the save reminder; confirming it lets the export go on.
                    PluginHost.Field<Button>(form, "btn_Ok").PerformClick();
                }
            };
            ClickMenu(window, 6);
            PluginHost.Dialogs = null;

            // Commercial information is switched off and saved so that a later export does not
            // start with that option on.
            PluginMain.AppSettings.ExportCommInfo = false;
            PluginMain.AppSettings.SaveGlobalSettings();
        }

        /// <summary> Unchecks all articles, then checks these by their check boxes. </summary>
        private static void CheckOnly(params string[] articles)
        {
            PluginHost.Call(PluginMain.pelnezaDlg, "TStripMenuItemUnCheckAll_Click", null, EventArgs.Empty);
            foreach (string article in articles)
            {
                TreeNode node = Article(article);
                // The click is sent at x 70 on the node's row, the position the tree's handler
                // treats as the check box; the assertion then proves the article was checked.
                PluginHost.Call(PELNEZAMain.pelnezaTVMAN, "PELNEZATreeViewMAN_NodeMouseClick", PELNEZAMain.pelnezaTVMAN, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 70, node.Bounds.Y));
                Assert.True(((GCPMan)node.Tag).isChecked);
            }
        }

        private static TreeNode Article(string article)
        {
            // Articles sit two levels down, under the program nodes below the root; Single fails
            // if the article is missing or appears twice.
            return PELNEZAMain.pelnezaTVMAN.Root.Nodes.Cast<TreeNode>().SelectMany(program => program.Nodes.Cast<TreeNode>()).Single(node => ((GCPMan)node.Tag).article == article);
        }

        private static void ClickMenu(PELNEZAMain window, int index)
        {
            PluginHost.Field<MenuStrip>(window, "menuStripGC").Items[index].PerformClick();
        }

        /// <summary> Image file of a manufacturer project's article: article-profile-camera. </summary>
        private static string ImageName(string program, string article, GCPProfile profile)
        {
            // The camera name is cleaned on its own and then again as part of the whole name.
            string name = Utils.ReplaceNotAllowedChars(article + "-" + profile.Name + "-" + Utils.ReplaceNotAllowedChars(profile.CameraName) + ".jpg");
            return Path.Combine(PluginMain.AppSettings.ExportPath, "brametra", program, name);
        }

        /// <summary> The images in the folder and below it. </summary>
        private static string[] Images(string folder)
        {
            // A folder the export never created counts as holding no images instead of throwing.
            if (!Directory.Exists(folder)) return new string[0];
            // The same default string ordering is used for the expected lists, so the assertions
            // can compare them element by element.
            return Directory.GetFiles(folder, "*.*", SearchOption.AllDirectories).Where(f => f.EndsWith(".jpg") || f.EndsWith(".png")).OrderBy(f => f).ToArray();
        }

        private static void AssertImage(string file, int width, int height, ImageFormat format)
        {
            using (System.Drawing.Image image = System.Drawing.Image.FromFile(file))
            {
                Assert.Equal(width, image.Width);
                Assert.Equal(height, image.Height);
                Assert.Equal(format, image.RawFormat);
            }
        }

        #endregion
    }
}
