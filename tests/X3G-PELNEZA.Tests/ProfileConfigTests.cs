/*
 * Drives the plug-in's main window on PluginHost's UI thread to test profiles, which are kept as
 * .ini files, and configs, kept as .dat files. It covers creating, renaming, exporting, importing
 * and deleting them, restoring a profile's settings, and assigning configs to articles and
 * folders. Buttons are clicked and protected handlers raised through PluginHost.Field and
 * PluginHost.Call instead of real input. Name and file dialogs opened by a click are answered by
 * the PluginHost.Dialogs callback, which AnswerName or NewProject sets before the click. Message
 * boxes are answered with PluginHost.MessageAnswer, and their texts collected in
 * PluginHost.Messages. The plug-in's static state and folders are shared between tests, so tests
 * clean up the files they create and call Reset first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using Xunit;

using BRAMETRA.X3gPlugin.GCPlugin;
using BRAMETRA.X3gPlugin.GCPlugin.Res;
using BRAMETRA.X3gPlugin.GCPlugin.Utilities;
using BRAMETRA.X3gPlugin.GCPlugin.Views;
using X3g.Plugin;

namespace X3GPELNEZA.Tests
{
    /// <summary>
    /// Profiles and configs through the main window: the buttons of both panels with the name and file dialogs,
    /// each profile setting kept in its .ini, the config's properties dropped from an article and kept in its .dat.
    /// </summary>
    [Collection(PluginHost.Collection)]
    public class ProfileConfigTests
    {
        [Fact]
        public void NewGlobalProfileIsListedAndItsSettingsSurviveAReloadFromItsIni()
        {
            PluginHost.Run(() =>
            {
                PluginHost.Reset();
                PELNEZAMain window = PluginHost.OpenMainWindow();
                ComboBox profiles = PluginHost.Field<ComboBox>(window, "comboBox_Profile");
                // With no project open, the new profile is expected as a global one in the global
                // profiles folder.
                string ini = Path.Combine(PluginMain.mGlobalProfiles, "Catalog large.ini");

                // The answer must be set before the click, because the name dialog opens inside
                // PerformClick and is answered while it is shown.
                AnswerName("Catalog large");
                PluginHost.Field<Button>(window, "btn_NewProfile").PerformClick();
                Assert.Contains("Catalog large", profiles.Items.Cast<string>());
                Assert.Equal("Catalog large", profiles.Text);
                Assert.True(File.Exists(ini));
                Assert.Contains(Res.sMsg_Profile_GlobalProfiles, PluginHost.Messages);

                // each setting as the user edits it; the view from a camera of the planning
                CameraEntity camera = Planner.Document.Cameras.CreateCamera();
                camera.Name = "Shop window";
                // The view-from list is entered first, as the mouse would do. The later check
                // expects entry 7 to be the camera "Shop window".
                PluginHost.Call(window, "comboBox_ViewFrom_MouseEnter", null, EventArgs.Empty);
                Choose(window, "comboBox_ViewFrom", 7);
                Choose(window, "comboBox_RenderStyle", 2);
                Choose(window, "comboBox_ImageFormat", 1);
                Tick(window, "checkBox_Transparent");
                // The box is ticked twice, so it ends as it began. The reload expects it checked,
                // so the first tick turns fixed resolution off to allow the maximum resolution to
                // be entered, and the second turns it back on for the width and height.
                Tick(window, "checkBox_FixedRes");
                EnterText(window, "textBox_MaxRes", "1500");
                Tick(window, "checkBox_FixedRes");
                EnterText(window, "textBox_Width", "640");
                EnterText(window, "textBox_Height", "480");
                // This single tick is expected to leave zoom-to-extents unchecked after the
                // reload.
                Tick(window, "checkBox_ZoomToExtents");
                Tick(window, "checkBox_ShadowPlane");
                Tick(window, "checkBox_Orthographic");
                Choose(window, "comboBox_Renderer", 1);

                // reload: the planning loses the camera, the window is opened again and the profile chosen
                Planner.Document.Cameras.DeleteCamera(camera);
                PluginHost.CloseMainWindow();
                window = PluginHost.OpenMainWindow();
                profiles = PluginHost.Field<ComboBox>(window, "comboBox_Profile");
                // Choosing the profile in the new window is what loads its settings from the .ini.
                profiles.SelectedItem = "Catalog large";

                Assert.Equal(1, PluginHost.Field<ComboBox>(window, "comboBox_Renderer").SelectedIndex);
                Assert.Equal("Shop window", PluginHost.Field<ComboBox>(window, "comboBox_ViewFrom").Text);
                Assert.Equal(CameraProjection.Orthographic, Planner.Document.Cameras.GetCameraByName("Shop window").Projection);
                Assert.Equal(2, PluginHost.Field<ComboBox>(window, "comboBox_RenderStyle").SelectedIndex);
                Assert.Equal(1, PluginHost.Field<ComboBox>(window, "comboBox_ImageFormat").SelectedIndex);
                Assert.True(PluginHost.Field<CheckBox>(window, "checkBox_Transparent").Checked);
                Assert.True(PluginHost.Field<CheckBox>(window, "checkBox_FixedRes").Checked);
                Assert.Equal("1500", PluginHost.Field<TextBox>(window, "textBox_MaxRes").Text);
                Assert.Equal("640", PluginHost.Field<TextBox>(window, "textBox_Width").Text);
                Assert.Equal("480", PluginHost.Field<TextBox>(window, "textBox_Height").Text);
                Assert.False(PluginHost.Field<CheckBox>(window, "checkBox_ZoomToExtents").Checked);
                Assert.True(PluginHost.Field<CheckBox>(window, "checkBox_ShadowPlane").Checked);
                Assert.True(PluginHost.Field<CheckBox>(window, "checkBox_Orthographic").Checked);

                PluginHost.CloseMainWindow();
                // The profile file and camera are removed because the folders and planning
                // document are shared with later tests.
                File.Delete(ini);
                Planner.Document.Cameras.DeleteCamera(Planner.Document.Cameras.GetCameraByName("Shop window"));
            });
        }

        [Fact]
        public void ProjectProfileIsAssignedRenamedExportedImportedBackAndDeleted()
        {
            PluginHost.Run(() =>
            {
                // NewProject opens a manufacturer project from the sample file and waits until its
                // tree is filled.
                PELNEZAMain window = NewProject(PRJType.MAN);
                ComboBox profiles = PluginHost.Field<ComboBox>(window, "comboBox_Profile");
                string projectProfiles = PluginMain.FProfileManager.GetProjectProfilesDir();
                // The first article lies under the first node below the tree's root.
                TreeNode article = PELNEZAMain.pelnezaTVMAN.Root.Nodes[0].Nodes[0];

                AnswerName("Front view");
                PluginHost.Field<Button>(window, "btn_NewProfile").PerformClick();
                Assert.True(File.Exists(Path.Combine(projectProfiles, "Front view.ini")));
                // A left click on the article shows its profile, expected to be the first
                // predefined one until another is chosen.
                ClickNode(window, article, MouseButtons.Left);
                Assert.Equal(PluginMain.predefinedProfiles[0], profiles.Text);
                // Choosing a profile while the article is selected assigns it to the article.
                profiles.SelectedItem = "Front view";
                Assert.Equal("Front view", ((GCPMan)article.Tag).Profile);

                // nothing selected: the rename alone brings the article along
                PELNEZAMain.pelnezaTVMAN.SelectedNodes = new ArrayList();
                AnswerName("Front view 2");
                PluginHost.Field<Button>(window, "btn_RenameProfile").PerformClick();
                Assert.Contains("Front view 2", profiles.Items.Cast<string>());
                Assert.DoesNotContain("Front view", profiles.Items.Cast<string>());
                // Only the renamed file remains. The old .ini must be gone, not copied.
                Assert.Equal(new[] { "Front view 2.ini" }, Directory.GetFiles(projectProfiles, "Front*").Select(Path.GetFileName));
                Assert.Equal("Front view 2", ((GCPMan)article.Tag).Profile);

                // Exporting is expected to write the profile under the same name into the global
                // profiles folder.
                string exported = Path.Combine(PluginMain.mGlobalProfiles, "Front view 2.ini");
                PluginHost.Field<Button>(window, "btn_ExportProfile").PerformClick();
                Assert.True(File.Exists(exported));
                Assert.Contains(string.Format(Res.sMsg_Profile_ExportSuccesfully, PluginMain.mGlobalProfiles), PluginHost.Messages);

                // the name is taken in the project: the import asks for another
                AnswerName("Front view 3", exported);
                PluginHost.Field<Button>(window, "btn_ImportProfile").PerformClick();
                Assert.Contains("Front view 3", profiles.Items.Cast<string>());
                Assert.Equal("Front view 3", profiles.Text);
                Assert.True(File.Exists(Path.Combine(projectProfiles, "Front view 3.ini")));

                // Yes confirms the deletion question. It deletes only the selected profile, "Front
                // view 3", and the other must remain.
                PluginHost.MessageAnswer = DialogResult.Yes;
                PluginHost.Field<Button>(window, "btn_DeleteProfile").PerformClick();
                Assert.DoesNotContain("Front view 3", profiles.Items.Cast<string>());
                Assert.False(File.Exists(Path.Combine(projectProfiles, "Front view 3.ini")));
                Assert.Contains("Front view 2", profiles.Items.Cast<string>());

                PluginHost.CloseMainWindow();
                File.Delete(exported);
            });
        }

        [Fact]
        public void ConfigOfTwoDroppedPropertiesExcludedIsSavedRenamedAndAssigned()
        {
            PluginHost.Run(() =>
            {
                PELNEZAMain window = NewProject(PRJType.MAN);
                ComboBox configs = PluginHost.Field<ComboBox>(window, "comboBox_Config");
                ListView props = PluginHost.Field<ListView>(window, "objectList_Prop");
                ListView config = PluginHost.Field<ListView>(window, "objectList_PropTraversal");
                TreeNode article = PELNEZAMain.pelnezaTVMAN.Root.Nodes[0].Nodes[0];

                // After btn_EditProps the same btn_NewProfile creates a config instead of a
                // profile, as the config list receiving the name shows.
                PluginHost.Field<Button>(window, "btn_EditProps").PerformClick();
                AnswerName("Seat colour");
                PluginHost.Field<Button>(window, "btn_NewProfile").PerformClick();
                Assert.Equal(new[] { "Seat colour" }, configs.Items.Cast<string>());

                // the article's properties by its context menu, then the config chosen for it
                ClickNode(window, article, MouseButtons.Right);
                // The article's context menu item for properties fills the property list. The
                // expected pairs come from the sample article.
                PELNEZAMain.pelnezaTVMAN.ContextMenuStrip.Items.Cast<ToolStripItem>().First(item => item.Text == Res.sMsg_MenuItem_GetProperties).PerformClick();
                Assert.Equal(new[] { "Cover=fabric", "Color=grey" }, props.Items.Cast<ListViewItem>().Select(item => item.Text + "=" + item.SubItems[1].Text));
                configs.SelectedItem = "Seat colour";
                Assert.Equal("Seat colour", ((GCPMan)article.Tag).Config);

                // both properties dragged into the config's list, excluded
                foreach (ListViewItem item in props.Items)
                {
                    item.Selected = true;
                }
                // A drag from the property list is imitated with a DataObject holding the items'
                // PropsObjInfos tags. DragOver must allow Copy before DragDrop is called with the
                // same arguments.
                var data = new DataObject(props.SelectedItems.Cast<ListViewItem>().Select(item => (PropsObjInfos)item.Tag).ToList());
                var drag = new DragEventArgs(data, 0, 0, 0, DragDropEffects.Copy, DragDropEffects.None);
                PluginHost.Call(window, "objectList_PropTraversal_DragOver", config, drag);
                Assert.Equal(DragDropEffects.Copy, drag.Effect);
                PluginHost.Call(window, "objectList_PropTraversal_DragDrop", config, drag);
                // Choosing Excluded is expected to write Option=1 into the config file.
                PluginHost.Field<RadioButton>(window, "radioButton_Excluded").PerformClick();

                string dat = Path.Combine(PluginMain.FProfileManager.GetProjectConfigsDir(), "Seat colour.dat");
                // The .dat keeps one [Traversal] section with comma-separated property names,
                // quoted values in the same order, and the option.
                Assert.Equal(new[] { "[Traversal]", "Properties=Cover,Color", "PropValues=\"fabric\",\"grey\"", "Option=1" }, File.ReadAllLines(dat));

                // nothing selected: the rename alone brings the article along
                PELNEZAMain.pelnezaTVMAN.SelectedNodes = new ArrayList();
                AnswerName("Seat");
                PluginHost.Field<Button>(window, "btn_RenameProfile").PerformClick();
                Assert.Equal(new[] { "Seat" }, configs.Items.Cast<string>());
                Assert.Equal("Seat", configs.Text);
                // After the rename, the old .dat must no longer exist under its previous name.
                Assert.False(File.Exists(dat));
                Assert.Equal("Seat", ((GCPMan)article.Tag).Config);

                // the Delete key takes the selected entry out of the config
                config.Items[0].Selected = true;
                PluginHost.Call(window, "objectList_PropTraversal_KeyDown", config, new KeyEventArgs(Keys.Delete));
                Assert.Equal(new[] { "[Traversal]", "Properties=Color", "PropValues=\"grey\"", "Option=1" }, File.ReadAllLines(Path.Combine(PluginMain.FProfileManager.GetProjectConfigsDir(), "Seat.dat")));

                PluginHost.CloseMainWindow();
            });
        }

        [Fact]
        public void ConfigIsExportedImportedBackUnderAnotherNameAndDeleted()
        {
            PluginHost.Run(() =>
            {
                PELNEZAMain window = NewProject(PRJType.MAN);
                ComboBox configs = PluginHost.Field<ComboBox>(window, "comboBox_Config");
                string projectConfigs = PluginMain.FProfileManager.GetProjectConfigsDir();
                PluginHost.Field<Button>(window, "btn_EditProps").PerformClick();
                AnswerName("Legs");
                PluginHost.Field<Button>(window, "btn_NewProfile").PerformClick();

                // Like profiles, an exported config is expected to land in the global profiles
                // folder under the same name.
                string exported = Path.Combine(PluginMain.mGlobalProfiles, "Legs.dat");
                PluginHost.Field<Button>(window, "btn_ExportProfile").PerformClick();
                Assert.True(File.Exists(exported));
                Assert.Contains(string.Format(Res.sMsg_Profile_ExportSuccesfully, PluginMain.mGlobalProfiles), PluginHost.Messages);

                AnswerName("Legs 2", exported);
                PluginHost.Field<Button>(window, "btn_ImportProfile").PerformClick();
                // The names are sorted before comparing, because the list order is not part of the
                // check.
                Assert.Equal(new[] { "Legs", "Legs 2" }, configs.Items.Cast<string>().OrderBy(name => name));
                Assert.Equal("Legs 2", configs.Text);
                Assert.True(File.Exists(Path.Combine(projectConfigs, "Legs 2.dat")));

                // Only the selected config, "Legs 2", is deleted after the confirmation, so "Legs"
                // remains.
                PluginHost.MessageAnswer = DialogResult.Yes;
                PluginHost.Field<Button>(window, "btn_DeleteProfile").PerformClick();
                Assert.Equal(new[] { "Legs" }, configs.Items.Cast<string>());
                Assert.False(File.Exists(Path.Combine(projectConfigs, "Legs 2.dat")));

                PluginHost.CloseMainWindow();
                File.Delete(exported);
            });
        }

        [Fact]
        public void NewProfileOrConfigWithAnEmptyNameIsRefused()
        {
            PluginHost.Run(() =>
            {
                PluginHost.Reset();
                PELNEZAMain window = PluginHost.OpenMainWindow();
                ComboBox profiles = PluginHost.Field<ComboBox>(window, "comboBox_Profile");
                // The list and the folder are captured first, so the empty name can be shown to
                // change neither.
                string[] listed = profiles.Items.Cast<string>().ToArray();
                string[] files = Directory.GetFiles(PluginMain.mGlobalProfiles);

                // This answer stays set, so the second new-config click below is also answered
                // with the empty name.
                AnswerName(string.Empty);
                PluginHost.Field<Button>(window, "btn_NewProfile").PerformClick();
                Assert.Equal(listed, profiles.Items.Cast<string>());
                Assert.Equal(files, Directory.GetFiles(PluginMain.mGlobalProfiles));

                ComboBox configs = PluginHost.Field<ComboBox>(window, "comboBox_Config");
                listed = configs.Items.Cast<string>().ToArray();
                files = Directory.GetFiles(PluginMain.FProfileManager.GetProjectConfigsDir());
                PluginHost.Field<Button>(window, "btn_EditProps").PerformClick();
                PluginHost.Field<Button>(window, "btn_NewProfile").PerformClick();
                Assert.Equal(listed, configs.Items.Cast<string>());
                Assert.Equal(files, Directory.GetFiles(PluginMain.FProfileManager.GetProjectConfigsDir()));
                // An empty name must be refused without any message box.
                Assert.Empty(PluginHost.Messages);

                PluginHost.CloseMainWindow();
            });
        }

        [Fact]
        public void GlobalProfileAndConfigAreRenamedAndDeletedInAWindowOpenedAgain()
        {
            PluginHost.Run(() =>
            {
                PluginHost.Reset();
                // Opening and closing once first makes the test run in a window that is opened
                // again.
                PluginHost.OpenMainWindow();
                PluginHost.CloseMainWindow();
                PELNEZAMain window = PluginHost.OpenMainWindow();
                ComboBox profiles = PluginHost.Field<ComboBox>(window, "comboBox_Profile");
                AnswerName("Studio");
                PluginHost.Field<Button>(window, "btn_NewProfile").PerformClick();

                AnswerName("Studio 2");
                PluginHost.Field<Button>(window, "btn_RenameProfile").PerformClick();
                Assert.Contains("Studio 2", profiles.Items.Cast<string>());
                Assert.DoesNotContain("Studio", profiles.Items.Cast<string>());
                Assert.Equal(new[] { "Studio 2.ini" }, Directory.GetFiles(PluginMain.mGlobalProfiles, "Studio*").Select(Path.GetFileName));

                PluginHost.MessageAnswer = DialogResult.Yes;
                PluginHost.Field<Button>(window, "btn_DeleteProfile").PerformClick();
                Assert.DoesNotContain("Studio 2", profiles.Items.Cast<string>());
                Assert.Empty(Directory.GetFiles(PluginMain.mGlobalProfiles, "Studio*"));

                // the same for a config
                ComboBox configs = PluginHost.Field<ComboBox>(window, "comboBox_Config");
                string configsDir = PluginMain.FProfileManager.GetProjectConfigsDir();
                PluginHost.Field<Button>(window, "btn_EditProps").PerformClick();
                AnswerName("Arms");
                PluginHost.Field<Button>(window, "btn_NewProfile").PerformClick();
                AnswerName("Arms 2");
                PluginHost.Field<Button>(window, "btn_RenameProfile").PerformClick();
                Assert.Equal(new[] { "Arms 2" }, configs.Items.Cast<string>());
                Assert.Equal(new[] { "Arms 2.dat" }, Directory.GetFiles(configsDir).Select(Path.GetFileName));

                // MessageAnswer is still Yes from the profile deletion above, so this deletion is
                // confirmed too.
                PluginHost.Field<Button>(window, "btn_DeleteProfile").PerformClick();
                Assert.Empty(configs.Items);
                Assert.Empty(Directory.GetFiles(configsDir));

                PluginHost.CloseMainWindow();
            });
        }

        [Fact]
        public void ConfigChosenForAnObxFolderGoesToItsArticles()
        {
            PluginHost.Run(() =>
            {
                // For OBX, NewProject returns without waiting for the manufacturer tree.
                PELNEZAMain window = NewProject(PRJType.OBX);
                TreeNode folder = PELNEZAMain.pelnezaTVOBX.Nodes[0];
                // The folder is selected before the config is created, so the new config is
                // assigned to it.
                PELNEZAMain.pelnezaTVOBX.SelectedNodes = new ArrayList { folder };

                PluginHost.Field<Button>(window, "btn_EditProps").PerformClick();
                AnswerName("Oak");
                PluginHost.Field<Button>(window, "btn_NewProfile").PerformClick();

                Assert.Equal("Oak", ((GCPManOBX)folder.Tag).Config);
                // Each article in the folder takes the config, while its profile stays the first
                // predefined one.
                Assert.All(folder.Nodes.Cast<TreeNode>().Select(node => (GCPManOBX)node.Tag), article =>
                {
                    Assert.Equal("Oak", article.Config);
                    Assert.Equal(PluginMain.predefinedProfiles[0], article.Profile);
                });

                PluginHost.CloseMainWindow();
            });
        }

        [Fact]
        public void ProfileCopyKeepsItsResolutionAndADottedNameIsListedWhole()
        {
            PluginHost.Run(() =>
            {
                // A copy of a profile that is not fixed-resolution and whose name contains a dot
                // must keep both values. Its full name, dot included, must be listed.
                GCPProfile source = new GCPProfile(PluginMain.predefinedProfiles[0]) { Name = "Shelf 1.5", FixedResolution = false, MaxRes = 1500 };
                GCPProfile copy = PluginMain.FProfileManager.CreateProfileFrom(source, source.Name, true);
                try
                {
                    Assert.False(copy.FixedResolution);
                    Assert.Equal(1500, copy.MaxRes);
                    Assert.Contains(copy.Name, PluginMain.FProfileManager.GetProfiles(true));
                }
                finally
                {
                    // The copy is deleted even if an assertion fails, because the profile folder
                    // is shared.
                    PluginMain.FProfileManager.DeleteProfile(copy.Name, true);
                }
            });
        }

        [Fact]
        public void AnArticleWithoutPropertiesHasAnEmptyPropertyList()
        {
            PluginHost.Run(() => Assert.Empty(Traversal.GetProperties("@lumaro_lamp", "L90", string.Empty)));
        }

        #region Helpers

        /// <summary> Opens the main window and makes a new project through the menu (an OBX one of the sample file). </summary>
        private static PELNEZAMain NewProject(PRJType type)
        {
            // Reset comes first, so answers from an earlier test cannot answer this project's
            // dialogs.
            PluginHost.Reset();
            PELNEZAMain window = PluginHost.OpenMainWindow();
            // SelectPrjType is answered with the radio button for the type, then OK. The callback
            // also offers every form to AnswerFileDialog with the sample file, and
            // AnswerFileDialog ignores any form without a file dialog behind it.
            PluginHost.Dialogs = form =>
            {
                if (form is SelectPrjType)
                {
                    PluginHost.Field<RadioButton>(form, type == PRJType.MAN ? "radioButton_Manufacturer" : "radioButton_Dealer").Checked = true;
                    PluginHost.Field<Button>(form, "btn_Ok").PerformClick();
                }
                PluginHost.AnswerFileDialog(form, Path.Combine(Path.GetDirectoryName(typeof(ProfileConfigTests).Assembly.Location), "Data", "sample.obx"));
            };
            // Clicking the first top-level menu item opens the project dialogs, which the callback
            // answers while they are shown.
            PluginHost.Field<MenuStrip>(window, "menuStripGC").Items[0].PerformClick();
            // The callback is cleared, so later dialogs are not answered with the project choices.
            PluginHost.Dialogs = null;
            if (type == PRJType.OBX)
            {
                return window;
            }

            // the tree is filled in the background (it shows a node without object till then)
            DateTime end = DateTime.Now.AddSeconds(30);
            while (PELNEZAMain.pelnezaTVMAN == null || PELNEZAMain.pelnezaTVMAN.Nodes.Count == 0 || PELNEZAMain.pelnezaTVMAN.Nodes[0].Tag == null || !PELNEZAMain.pelnezaTVMAN.Enabled)
            {
                Assert.True(DateTime.Now < end, "the manufacturer tree was not filled");
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return window;
        }

        /// <summary> Selects the node of the manufacturer tree and clicks it. </summary>
        private static void ClickNode(PELNEZAMain window, TreeNode node, MouseButtons button)
        {
            PELNEZAMain.pelnezaTVMAN.SelectedNodes = new ArrayList { node };
            // The handler receives one click of the given button at point 0,0, with the node
            // already selected as a real click would leave it.
            PluginHost.Call(window, "PelnezaTVMAN_MouseClick", PELNEZAMain.pelnezaTVMAN, new MouseEventArgs(button, 1, 0, 0, 0));
        }

        /// <summary> Answers the next name dialogs (new, rename, name taken) with the name, a file dialog with the file. </summary>
        private static void AnswerName(string name, string file = null)
        {
            PluginHost.Dialogs = form =>
            {
                // Every shown form goes to AnswerFileDialog first, which returns without doing
                // anything unless the form belongs to a file dialog.
                PluginHost.AnswerFileDialog(form, file);
                RenameProfile dialog = form as RenameProfile;
                if (dialog == null) return;
                // The name is entered and OK pressed. The callback stays set until it is replaced
                // or reset, so it answers each later name dialog with the same name.
                dialog.textBox_Profile.Text = name;
                PluginHost.Field<Button>(dialog, "btn_OK").PerformClick();
            };
        }

        /// <summary> Opens the list and chooses the entry, as the user does. </summary>
        private static void Choose(PELNEZAMain window, string comboBox, int index)
        {
            ComboBox box = PluginHost.Field<ComboBox>(window, comboBox);
            // The protected OnClick is raised first, as opening the list would, before the entry
            // is chosen.
            PluginHost.Call(box, "OnClick", EventArgs.Empty);
            box.SelectedIndex = index;
        }

        /// <summary> Clicks the check box. </summary>
        private static void Tick(PELNEZAMain window, string checkBox)
        {
            // Raising the protected OnClick toggles the box through the same path as a mouse
            // click, so click handlers run.
            PluginHost.Call(PluginHost.Field<CheckBox>(window, checkBox), "OnClick", EventArgs.Empty);
        }

        /// <summary> Enters the text into the box and leaves it. </summary>
        private static void EnterText(PELNEZAMain window, string textBox, string text)
        {
            TextBox box = PluginHost.Field<TextBox>(window, textBox);
            // Enter and Leave surround the change, so handlers that act on leaving the box see the
            // new text.
            PluginHost.Call(box, "OnEnter", EventArgs.Empty);
            box.Text = text;
            PluginHost.Call(box, "OnLeave", EventArgs.Empty);
        }

        #endregion
    }
}
