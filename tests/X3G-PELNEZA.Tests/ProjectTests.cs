/*
 * These tests drive the plugin's main window: each body runs inside PluginHost.Run, builds a
 * project through NewProject, then reads the trees from the static PELNEZAMain.pelnezaTVMAN and
 * pelnezaTVOBX fields. Private handlers and controls are reached by name through PluginHost.Call
 * and PluginHost.Field, and modal dialogs are answered by whatever callback is in
 * PluginHost.Dialogs when they open. Dump flattens a tree into one string per node, so a snapshot
 * taken before Save As can be compared with the tree after Open. PluginMain keeps static lists
 * that the tests share, so a test that adds entries removes them again. The xUnit collection
 * attribute keeps these tests from running in parallel with the others in that collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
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
    /// Projects through the main window: new manufacturer and OBX projects on the host stand-in's sample catalog,
    /// save as, close, open (dialog and recent list), the tree's commands and its search.
    /// </summary>
    [Collection(PluginHost.Collection)]
    public class ProjectTests
    {
        /// <summary>
        /// The sample file is resolved next to the test assembly, so Data/sample.obx must be copied
        /// to the output folder.
        /// </summary>
        private static readonly string SampleObx = Path.Combine(Path.GetDirectoryName(typeof(ProjectTests).Assembly.Location), "Data", "sample.obx");

        [Fact]
        public void NewManufacturerProjectShowsManufacturerProgramsAndArticlesWithCounts()
        {
            PluginHost.Run(() =>
            {
                PELNEZAMain window = NewProject(PRJType.MAN);

                TreeNode root = PELNEZAMain.pelnezaTVMAN.Root;
                Assert.True(((GCPMan)root.Tag).isManufacturer);
                Assert.Equal("Brametra", root.Text);
                Assert.Equal(2, ((GCPMan)root.Tag).GetChildrens.Count);
                Assert.Equal(new[] { "chair (Chairs)", "desk (Desks)" }, Texts(root.Nodes));
                // Article counts per program follow node order: chair has two articles and desk
                // has three, which matches the texts checked below.
                Assert.Equal(new[] { 2, 3 }, root.Nodes.Cast<TreeNode>().Select(node => ((GCPMan)node.Tag).GetChildrens.Count));
                Assert.Equal(new[] { "C10", "C20" }, Texts(root.Nodes[0].Nodes));
                Assert.Equal(new[] { "D100", "D140", "D180" }, Texts(root.Nodes[1].Nodes));
                // Every article gathered for saving carries the manufacturer id read from the
                // catalog.
                Assert.All(PluginMain.manCatalogsToSave, article => Assert.Equal("BRA", article.manufacturerId));

                PluginHost.CloseMainWindow();
            });
        }

        [Fact]
        public void NewObxProjectShowsTheFoldersAndArticlesOfTheFile()
        {
            PluginHost.Run(() =>
            {
                // NewProject waits only for the manufacturer tree, so the OBX tree is read right
                // after the menu click.
                PELNEZAMain window = NewProject(PRJType.OBX);

                TreeNodeCollection folders = PELNEZAMain.pelnezaTVOBX.Nodes;
                Assert.Equal(new[] { "Office", "Meeting" }, Texts(folders));
                Assert.Equal(new[] { "Desk 140", "Office chair" }, Texts(folders[0].Nodes));
                // The file's two "Visitor chair" entries stay as two separate nodes.
                Assert.Equal(new[] { "Desk 180", "Visitor chair", "Visitor chair" }, Texts(folders[1].Nodes));
                // An article node's Tag holds the manufacturer, program and variant code read from
                // the file.
                GCPManOBX desk = (GCPManOBX)folders[0].Nodes[0].Tag;
                Assert.Equal("brametra", desk.manufacturer);
                Assert.Equal("desk", desk.program);
                Assert.Equal("Top=oak;Frame=black", desk.varCode);

                PluginHost.CloseMainWindow();
            });
        }

        [Fact]
        public void SaveAsCloseAndOpenRestoreTheManufacturerTree()
        {
            PluginHost.Run(() =>
            {
                PELNEZAMain window = NewProject(PRJType.MAN);
                PELNEZATreeViewMAN tree = PELNEZAMain.pelnezaTVMAN;
                TreeNode chairs = tree.Root.Nodes[0];
                TreeNode desks = tree.Root.Nodes[1];

                // uncheck D100 by its check box, give C10 another profile and D140 a config
                PluginHost.Call(tree, "PELNEZATreeViewMAN_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(desks.Nodes[0], MouseButtons.Left, 1, 70, desks.Nodes[0].Bounds.Y));
                // The profile combo applies to the selected nodes, so C10 is selected first. D140
                // keeps profile 0, which gives a differing value to compare after the reopen.
                tree.SelectedNodes = new ArrayList { chairs.Nodes[0] };
                PluginHost.Field<ComboBox>(window, "comboBox_Profile").SelectedItem = PluginMain.predefinedProfiles[2];
                // The config has to exist in the profile manager and in the combo's items before
                // it can be selected for D140.
                PluginMain.FProfileManager.CreateConfigFrom(new GCPConfigs { Name = "Top in oak" }, string.Empty);
                ComboBox configs = PluginHost.Field<ComboBox>(window, "comboBox_Config");
                configs.Items.Add("Top in oak");
                tree.SelectedNodes = new ArrayList { desks.Nodes[1] };
                configs.SelectedItem = "Top in oak";
                // The column width is set to an odd value so the reopen can show that the tree
                // layout is saved with the project.
                tree.colCatalogs.Width = 333;
                string[] before = Dump(tree.Nodes);
                Assert.Contains(before, line => line.StartsWith("brametra/desk/D100 checked=False"));
                Assert.Contains("brametra/chair/C10 checked=True profile=" + PluginMain.predefinedProfiles[2] + " config=", before);
                Assert.Contains("brametra/desk/D140 checked=True profile=" + PluginMain.predefinedProfiles[0] + " config=Top in oak", before);

                // A GUID in the name keeps each run's project file apart from the files of earlier
                // runs.
                string file = Path.Combine(PluginHost.Root, "Projects", "man-" + Guid.NewGuid().ToString("N") + ".pelneza");
                // The answer must be in place before the click, because the save dialog opens
                // modally during the click. Menu index 3 is used as Save As here.
                AnswerFileDialog(file);
                ClickMenu(window, 3);
                Assert.True(File.Exists(file));
                // The saved project is a zip archive, and it must hold both the catalog entry and
                // the catalog layout entry.
                using (ZipArchive zip = ZipFile.OpenRead(file))
                {
                    Assert.Contains(PluginMain.catalogFile, zip.Entries.Select(entry => entry.FullName));
                    Assert.Contains(PluginMain.catalogLayoutFile, zip.Entries.Select(entry => entry.FullName));
                }

                // Menu index 4 closes the project: the static tree becomes null and the project
                // label falls back to the no-project text.
                ClickMenu(window, 4);
                Assert.Null(PELNEZAMain.pelnezaTVMAN);
                Assert.Equal(Res.sMsg_Project_NoProject, PluginHost.Field<Label>(window, "label_Project").Text);

                // open by the dialog
                AnswerFileDialog(file);
                // Menu index 1 opens the file. The manufacturer tree is refilled in the
                // background, hence the wait.
                ClickMenu(window, 1);
                WaitForManufacturerTree();
                // An equal dump shows that check states, profiles and configs all survive the
                // round trip.
                Assert.Equal(before, Dump(PELNEZAMain.pelnezaTVMAN.Nodes));
                Assert.Equal(333, PELNEZAMain.pelnezaTVMAN.colCatalogs.Width);
                Assert.Contains("Top in oak", PluginHost.Field<ComboBox>(window, "comboBox_Config").Items.Cast<string>());

                // open from the recent list
                ClickMenu(window, 4);
                Assert.Null(PELNEZAMain.pelnezaTVMAN);
                // The Open item's drop-down lists recent projects with the full path as their
                // text.
                ToolStripMenuItem open = (ToolStripMenuItem)PluginHost.Field<MenuStrip>(window, "menuStripGC").Items[1];
                open.DropDownItems.Cast<ToolStripItem>().First(item => item.Text == file).PerformClick();
                WaitForManufacturerTree();
                Assert.Equal(before, Dump(PELNEZAMain.pelnezaTVMAN.Nodes));
                // Opening from the list records that file as the current project in the settings.
                Assert.Equal(file, PluginMain.AppSettings.ProjectFile);

                PluginHost.CloseMainWindow();
            });
        }

        [Fact]
        public void SaveAsCloseAndOpenRestoreTheObxTree()
        {
            PluginHost.Run(() =>
            {
                PELNEZAMain window = NewProject(PRJType.OBX);
                PELNEZATreeViewOBX tree = PELNEZAMain.pelnezaTVOBX;
                // This node is the second "Visitor chair" in the Meeting folder. A click at x 50
                // unchecks it, which the assert right after checks.
                TreeNode chair = tree.Nodes[1].Nodes[2];
                PluginHost.Call(tree, "PELNEZATreeViewOBX_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(chair, MouseButtons.Left, 1, 50, chair.Bounds.Y));
                Assert.False(((GCPManOBX)chair.Tag).isChecked);
                string[] before = Dump(tree.Nodes);

                string file = Path.Combine(PluginHost.Root, "Projects", "obx-" + Guid.NewGuid().ToString("N") + ".pelneza");
                AnswerFileDialog(file);
                ClickMenu(window, 3);
                ClickMenu(window, 4);
                Assert.Null(PELNEZAMain.pelnezaTVOBX);

                AnswerFileDialog(file);
                ClickMenu(window, 1);
                // The project type comes back as OBX from the file alone, and the OBX tree can be
                // read without waiting.
                Assert.Equal(PRJType.OBX, PluginMain.AppSettings.ProjectType);
                Assert.Equal(before, Dump(PELNEZAMain.pelnezaTVOBX.Nodes));

                PluginHost.CloseMainWindow();
            });
        }

        [Fact]
        public void CheckAllUncheckAllExpandAndCollapseTheTree()
        {
            PluginHost.Run(() =>
            {
                PELNEZAMain window = NewProject(PRJType.MAN);
                PELNEZATreeViewMAN tree = PELNEZAMain.pelnezaTVMAN;
                // The model objects are captured before the commands, so the asserts check the
                // models rather than the nodes.
                List<GCPMan> all = tree.Objects.Cast<GCPMan>().ToList();
                List<TreeNode> nodes = Nodes(tree.Nodes).ToList();

                PluginHost.Call(window, "TStripMenuItemUnCheckAll_Click", null, EventArgs.Empty);
                Assert.All(all, obj => Assert.False(obj.isChecked));
                PluginHost.Call(window, "TStripMenuItemCheckAll_Click", null, EventArgs.Empty);
                Assert.All(all, obj => Assert.True(obj.isChecked));

                PluginHost.Call(window, "TStripMenuItemExpandAll_Click", null, EventArgs.Empty);
                // Only nodes that have children can be expanded, so leaf articles are left out of
                // both checks.
                Assert.All(nodes.Where(node => node.Nodes.Count > 0), node => Assert.True(node.IsExpanded));
                PluginHost.Call(window, "TStripMenuItemCollapseAll_Click", null, EventArgs.Empty);
                Assert.All(nodes.Where(node => node.Nodes.Count > 0), node => Assert.False(node.IsExpanded));

                PluginHost.CloseMainWindow();
            });
        }

        [Fact]
        public void SearchFiltersTheTreeAndResetBringsItBack()
        {
            PluginHost.Run(() =>
            {
                PELNEZAMain window = NewProject(PRJType.MAN);
                string[] all = Dump(PELNEZAMain.pelnezaTVMAN.Nodes);
                TextBox search = PluginHost.Field<TextBox>(window, "txt_Search");

                // "D1" matches D100, D140 and D180 only. The chair program drops out, and the desk
                // program stays with all three articles.
                search.Text = "D1";
                PluginHost.Field<Button>(window, "btn_Search").PerformClick();
                Assert.True(PELNEZAMain.pelnezaTVMAN.Filtered);
                Assert.Equal(new[] { "desk (Desks)" }, Texts(PELNEZAMain.pelnezaTVMAN.Root.Nodes));
                Assert.Equal(new[] { "D100", "D140", "D180" }, Texts(PELNEZAMain.pelnezaTVMAN.Root.Nodes[0].Nodes));

                // Reset clears the search text and brings back a tree whose dump equals the one
                // taken before the search.
                PluginHost.Field<Button>(window, "btn_Reset").PerformClick();
                Assert.False(PELNEZAMain.pelnezaTVMAN.Filtered);
                Assert.Equal(string.Empty, search.Text);
                Assert.Equal(all, Dump(PELNEZAMain.pelnezaTVMAN.Nodes));

                PluginHost.CloseMainWindow();
            });
        }

        [Fact]
        public void SearchWithEmptyTextLeavesTheTree()
        {
            PluginHost.Run(() =>
            {
                PELNEZAMain window = NewProject(PRJType.MAN);
                string[] all = Dump(PELNEZAMain.pelnezaTVMAN.Nodes);

                // An empty search text must not set the Filtered flag, and the nodes stay as they
                // were.
                PluginHost.Field<TextBox>(window, "txt_Search").Text = string.Empty;
                PluginHost.Field<Button>(window, "btn_Search").PerformClick();
                Assert.False(PELNEZAMain.pelnezaTVMAN.Filtered);
                Assert.Equal(all, Dump(PELNEZAMain.pelnezaTVMAN.Nodes));

                PluginHost.CloseMainWindow();
            });
        }

        [Fact]
        public void ManufacturerTreeKeepsItsOwnSelectionCheckedNodesAndBackup()
        {
            PluginHost.Run(() =>
            {
                PELNEZAMain window = NewProject(PRJType.MAN);
                PELNEZATreeViewMAN tree = PELNEZAMain.pelnezaTVMAN;
                PluginHost.Call(window, "TStripMenuItemCheckAll_Click", null, EventArgs.Empty);
                TreeNode c10 = tree.Root.Nodes[0].Nodes[0];
                tree.SelectedNodes = new ArrayList { c10 };
                int all = Nodes(tree.Nodes).Count();

                // the checked nodes leave the selection as it is; another tree does not take it
                Assert.Equal(all, tree.CheckedNodes.Count);
                Assert.Equal(all, tree.CheckedNodes.Count);
                new PELNEZATreeViewMAN().Dispose();
                Assert.Equal(new ArrayList { c10 }, tree.SelectedNodes);

                // a search that finds nothing is restored
                tree.BackupTree();
                Assert.Equal(0, tree.FilterTree("nothing"));
                tree.RestoreTree();
                Assert.Equal(all, Nodes(tree.Nodes).Count());

                // a manufacturer without articles gives an empty tree
                PluginHost.Call(window, "bw_RunWorkerCompleted", null, new RunWorkerCompletedEventArgs(new object[] { new TreeView().Nodes }, null, false));
                Assert.Empty(tree.Nodes);

                PluginHost.CloseMainWindow();
            });
        }

        [Fact]
        public void ObxTreeChecksCollapsedFoldersAndKeepsItsOwnSelectionCheckedNodesAndBackup()
        {
            PluginHost.Run(() =>
            {
                PELNEZAMain window = NewProject(PRJType.OBX);
                PELNEZATreeViewOBX tree = PELNEZAMain.pelnezaTVOBX;
                TreeNode meeting = tree.Nodes[1];
                int all = Nodes(tree.Nodes).Count();

                // checking all while the folders are collapsed checks the folders wholly
                tree.ExpandAll();
                tree.UncheckAllNodes(tree.Nodes);
                tree.CollapseAll();
                tree.CheckAllNodes(tree.Nodes);
                Assert.Equal(2, ((GCPManOBX)meeting.Tag).checkStatus);

                tree.SelectedNodes = new ArrayList { meeting.Nodes[0] };
                Assert.Equal(all, tree.CheckedNodes.Count);
                Assert.Equal(all, tree.CheckedNodes.Count);
                // Building and disposing a second OBX tree must leave this tree's selection
                // untouched.
                new PELNEZATreeViewOBX().Dispose();
                Assert.Equal(new ArrayList { meeting.Nodes[0] }, tree.SelectedNodes);

                tree.BackupTree();
                tree.RestoreTree();
                Assert.Equal(all, Nodes(tree.Nodes).Count());

                // a folder whose articles have other profiles shows that its profile varies
                var folder = new GCPManOBX { hasChildrens = true, Childrens = new List<GCPManOBX> { new GCPManOBX { Profile = "A" }, new GCPManOBX { Profile = "B" } } };
                // GetProfile is private and overloaded, so it is looked up by its GCPManOBX
                // parameter type. A folder whose two children have profiles A and B yields the
                // profile-varies text.
                MethodInfo getProfile = typeof(PELNEZAMain).GetMethod("GetProfile", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(GCPManOBX) }, null);
                Assert.Equal(Res.sMsg_ProfileVaries, getProfile.Invoke(window, new object[] { folder }));

                PluginHost.CloseMainWindow();
            });
        }

        [Fact]
        public void CatalogArticlesAreReadPastBadRowsAndLeftoverFilesAndAFailureIsShown()
        {
            PluginHost.Run(() =>
            {
                // The host is reset before the package folders with their db and cat subfolders
                // are built on disk.
                PluginHost.Reset();
                string package = Path.Combine(PluginHost.Root, "Package-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(Path.Combine(package, "db"));
                Directory.CreateDirectory(Path.Combine(package, "cat"));
                GCPCatalog catalog = new GCPCatalog { path = package, manufacturer = "brametra" };

                // a row without program leaves the rows after it
                File.WriteAllLines(Path.Combine(package, "db", "ocd_article.csv"), new[] { "X1;S;BRA;;X1_S;X1_L", "X2;S;BRA;DESK;X2_S;X2_L" });
                int before = PluginMain.manCatalogsToSave.Count;
                PluginMain.AppSettings.GetArticlesFromDB(catalog, new List<GCPArticles>());
                Assert.Equal(new[] { "X2" }, PluginMain.manCatalogsToSave.Skip(before).Select(article => article.name));
                PluginMain.manCatalogsToSave.RemoveRange(before, PluginMain.manCatalogsToSave.Count - before);

                // files left in the temporary folder by an earlier run
                string temp = Path.Combine(Path.GetTempPath(), "gcp_temp");
                Directory.CreateDirectory(temp);
                File.WriteAllText(Path.Combine(temp, "left.csv"), string.Empty);
                // The archive holds article.csv and resource.csv with quoted rows for X2. The file
                // name in resource.csv is what GetGraphicArticleInfo returns for X2, even with the
                // leftover file present.
                using (ZipArchive zip = ZipFile.Open(Path.Combine(package, "cat", "xcf.zip"), ZipArchiveMode.Create))
                {
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry("article.csv").Open())) writer.Write("\"X2\";\"\";\"\";\"\";\"G\";\"\";\"\"");
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry("resource.csv").Open())) writer.Write("\"X2\";\"\";\"\";\"ZF\";\"x2.dwg\"");
                }
                Assert.Equal("x2.dwg", PluginMain.AppSettings.GetGraphicArticleInfo(catalog, "X2"));
                // The leftover file is placed again, and the article CSV is swapped for an empty
                // pdata.ebase. The read must still end with the gcp_temp folder removed.
                Directory.CreateDirectory(temp);
                File.WriteAllText(Path.Combine(temp, "left.csv"), string.Empty);
                File.Delete(Path.Combine(package, "db", "ocd_article.csv"));
                File.WriteAllText(Path.Combine(package, "db", "pdata.ebase"), string.Empty);
                PluginMain.AppSettings.GetArticlesFromDB(catalog, new List<GCPArticles>());
                Assert.False(Directory.Exists(temp));

                // a package whose graphics archive cannot be read is reported, not taken as read
                string broken = Path.Combine(PluginHost.Root, "Package-" + Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(Path.Combine(broken, "db"));
                Directory.CreateDirectory(Path.Combine(broken, "cat"));
                File.WriteAllLines(Path.Combine(broken, "db", "ocd_article.csv"), new[] { "X3;S;BRA;DESK;X3_S;X3_L" });
                // The xcf.zip written here is plain text, so it cannot be opened as an archive.
                File.WriteAllText(Path.Combine(broken, "cat", "xcf.zip"), "no archive");
                // The catalog list holds only the broken package while the progress form reads it.
                // The form must end with Abort and record exactly one message. Both shared lists
                // are put back afterwards.
                PluginMain.catalog.Clear();
                PluginMain.catalog.Add(new GCPCatalog { path = broken, manufacturer = "brametra" });
                before = PluginMain.manCatalogsToSave.Count;
                using (ProgressFormNew progress = new ProgressFormNew())
                {
                    Assert.Equal(DialogResult.Abort, progress.ShowDialog());
                }
                PluginMain.catalog.Clear();
                PluginMain.manCatalogsToSave.RemoveRange(before, PluginMain.manCatalogsToSave.Count - before);
                Assert.Single(PluginHost.Messages);

                // programs of the same name of two manufacturers each keep their articles
                List<GCPMan> models = GCPMan.CreateModels(new List<GCPMan>
                {
                    new GCPMan { isArticle = true, manufacturer = "brametra", program = "desk" },
                    new GCPMan { isArticle = true, manufacturer = "lumaro", program = "desk" }
                });
                Assert.Equal(new[] { 1, 1 }, models.Where(model => model.isProgram).Select(program => program.Childrens.Count));
            });
        }

        [Fact]
        public void DataFolderInformationGathersEveryCatalogAndItsDependencies()
        {
            // This test has no PluginHost.Run because it works on folders only.
            string root = Path.Combine(PluginHost.Root, "Data-" + Guid.NewGuid().ToString("N"));
            foreach (string program in new[] { "one", "two" })
            {
                // Each program gets the folder layout root/man/program/EU/1/cat with one
                // article.csv row.
                string cat = Path.Combine(root, "man", program, "EU", "1", "cat");
                Directory.CreateDirectory(cat);
                // The seventh field of the row is what the scan collects into dsr.depends.
                File.WriteAllText(Path.Combine(cat, "article.csv"), "A;B;C;D;E;F;::base::" + program);
            }

            // The results are read from the static dsr.depends and dsr.infos. They are sorted
            // because the scan order is not asserted.
            new dsr(root, null).Execute();

            Assert.Equal(new[] { "::base::one", "::base::two" }, dsr.depends.OrderBy(d => d));
            Assert.Equal(new[] { "one", "two" }, dsr.infos.Select(info => info.program).OrderBy(p => p));
        }

        [Fact]
        public void SelectManGivesTheIndexOfTheChosenManufacturer()
        {
            PluginHost.Run(() =>
            {
                using (SelectMan dialog = new SelectMan())
                {
                    dialog.LoadManList(new List<KeyValuePair<string, string>> { new KeyValuePair<string, string>("brametra", "Brametra"), new KeyValuePair<string, string>("lumaro", "Lumaro Lighting") });
                    PluginHost.Reset();
                    // The callback picks the second entry and presses OK while the dialog is shown
                    // modally.
                    PluginHost.Dialogs = form =>
                    {
                        PluginHost.Field<ListBox>(form, "listBox_Man").SelectedIndex = 1;
                        PluginHost.Field<Button>(form, "btn_Ok").PerformClick();
                    };
                    Assert.Equal(DialogResult.OK, dialog.ShowDialog());
                    // GetSelectedManKey returns the list index of the chosen entry, 1 here, and
                    // the list shows each entry as "name (key)".
                    Assert.Equal(1, dialog.GetSelectedManKey());
                    Assert.Equal("Lumaro Lighting (lumaro)", PluginHost.Field<ListBox>(dialog, "listBox_Man").SelectedItem);
                }
            });
        }

        #region Helpers

        /// <summary> Opens the main window and makes a new project of the type through the menu, answering its dialogs. </summary>
        private static PELNEZAMain NewProject(PRJType type)
        {
            // One callback answers both dialogs of the New command: the project-type form gets its
            // radio button and OK, and any other form is answered as a file dialog with the sample
            // OBX. The callback is cleared after the click so later dialogs are not answered by
            // it.
            PluginHost.Reset();
            PELNEZAMain window = PluginHost.OpenMainWindow();
            PluginHost.Dialogs = form =>
            {
                if (form is SelectPrjType)
                {
                    PluginHost.Field<RadioButton>(form, type == PRJType.MAN ? "radioButton_Manufacturer" : "radioButton_Dealer").Checked = true;
                    PluginHost.Field<Button>(form, "btn_Ok").PerformClick();
                }
                else
                {
                    PluginHost.AnswerFileDialog(form, SampleObx);
                }
            };
            ClickMenu(window, 0);
            PluginHost.Dialogs = null;
            // Only the manufacturer tree is filled in the background, so only that type needs the
            // wait.
            if (type == PRJType.MAN)
            {
                WaitForManufacturerTree();
            }
            return window;
        }

        private static void ClickMenu(PELNEZAMain window, int index)
        {
            // The index counts the menu strip's top-level items: 0 is New, 1 Open, 3 Save As and 4
            // Close, as the tests use them.
            PluginHost.Field<MenuStrip>(window, "menuStripGC").Items[index].PerformClick();
        }

        /// <summary> Answers the next file dialog with the file. </summary>
        private static void AnswerFileDialog(string file)
        {
            // The callback stays set until it is replaced, so it must be installed before the
            // click that opens the dialog.
            PluginHost.Dialogs = form => PluginHost.AnswerFileDialog(form, file);
        }

        /// <summary> The manufacturer tree is filled in the background: waits for it. </summary>
        private static void WaitForManufacturerTree()
        {
            // The tree is ready when it exists, has a first node with a Tag, and is enabled again.
            // DoEvents pumps messages so the worker's completion handler can run on this thread.
            // The wait gives up with a failed assert after 30 seconds.
            DateTime end = DateTime.Now.AddSeconds(30);
            while (PELNEZAMain.pelnezaTVMAN == null || PELNEZAMain.pelnezaTVMAN.Nodes.Count == 0 || PELNEZAMain.pelnezaTVMAN.Nodes[0].Tag == null || !PELNEZAMain.pelnezaTVMAN.Enabled)
            {
                Assert.True(DateTime.Now < end, "the manufacturer tree was not filled");
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
        {
            // Nodes are yielded depth-first, each before its children: Brametra, chair, C10, C20,
            // desk, D100 and so on.
            return nodes.Cast<TreeNode>().SelectMany(node => new[] { node }.Concat(Nodes(node.Nodes)));
        }

        private static string[] Texts(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().Select(node => node.Text).ToArray();
        }

        /// <summary> Each node as its path, check state, profile and config. </summary>
        private static string[] Dump(TreeNodeCollection nodes)
        {
            return Nodes(nodes).Select(node =>
            {
                // A manufacturer-tree node carries a GCPMan. Any other node is taken to be an OBX
                // node.
                GCPMan man = node.Tag as GCPMan;
                if (man != null)
                {
                    // a manufacturer or program shows the profile and config of its articles
                    if (!man.isArticle)
                        return (man.isManufacturer ? man.manufacturer : man.manufacturer + "/" + man.program) + " checked=" + man.isChecked;
                    return man.manufacturer + "/" + man.program + "/" + man.article + " checked=" + man.isChecked + " profile=" + man.Profile + " config=" + man.Config;
                }
                GCPManOBX obx = (GCPManOBX)node.Tag;
                // OBX lines use the node's FullPath, so the folder name is part of each line,
                // along with the basket id, which keeps apart the two same-named chairs.
                return node.FullPath + " " + obx.basketId + " checked=" + obx.isChecked + " profile=" + obx.Profile + " config=" + obx.Config;
            }).ToArray();
        }

        #endregion
    }
}
