/*
 * Handlers for the profile editor controls of the PELNEZAMain form, plus the commands that create,
 * rename, import and export render profiles. Each control handler writes one value into the shared
 * selectedProfile, marks it unsaved, redraws the profile UI and usually persists it through
 * SaveProfile. When a project is open, the handler then flags the project as changed and refreshes
 * the form title. Enter and Click handlers set PluginMain.FProfileManager.editMode before any
 * value changes. The profile commands copy profile files between the global and project profile
 * directories, then rebuild comboBox_Profile from FProfileManager.Profiles.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BRAMETRA.X3gPlugin.GCPlugin.Properties;
using BRAMETRA.X3gPlugin.GCPlugin.Res;
using BRAMETRA.X3gPlugin.GCPlugin.Utilities;
using BRAMETRA.X3gPlugin.GCPlugin.Views;
using ImageMagick;
using Microsoft.Win32;
using X3g.Plugin;
using MessageBox = System.Windows.Forms.MessageBox;

namespace BRAMETRA.X3gPlugin.GCPlugin.Views
{
    public partial class PELNEZAMain : Form
    {
        private void comboBox_Renderer_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The handler does nothing when NoValueForComboSelected reports true. This guard
            // recurs in most handlers below, so nothing is written to the profile in that case.
            if (NoValueForComboSelected()) return;

            var oldValue = selectedProfile.Renderer;
            selectedProfile.Renderer = comboBox_Renderer.SelectedIndex;

            // The profile is saved and redrawn only when the index actually changed. The
            // project-level refresh below still runs even when the same renderer is picked again.
            if (selectedProfile.Renderer != oldValue)
            {
                selectedProfile.Saved = false;
                SetUIProfile(selectedProfile);
                SaveProfile(selectedProfile);
            }

            if (PluginMain.AppSettings.IsProjectOpened())
            {
                // The project is flagged unsaved only while noPreview is false. UpdateUI and the
                // title refresh run either way.
                if (!noPreview) PluginMain.AppSettings.SetSaved(false);
                UpdateUI();
                UpdateUI_SetProjectName();
            }
        }

        private void comboBox_ViewFrom_Click(object sender, EventArgs e)
        {
            PluginMain.FProfileManager.editMode = true;
        }

        private void comboBox_ViewFrom_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (NoValueForComboSelected()) return;

            // The camera name is taken from the displayed item text, so it follows whatever label
            // the combo shows for that index.
            selectedProfile.ViewFrom = comboBox_ViewFrom.SelectedIndex;
            selectedProfile.CameraName = comboBox_ViewFrom.GetItemText(comboBox_ViewFrom.SelectedItem);
            // Unlike the other combos, this one marks the profile unsaved even when the same index
            // is re-selected.
            selectedProfile.Saved = false;

            SetUIProfile(selectedProfile);
            // Persisting is skipped while an export runs, so the profile file is not rewritten
            // mid-export. The in-memory profile and the UI are still updated.
            if (PluginMain.AppSettings.ExportIsRuning == false) { SaveProfile(selectedProfile); }

            if (PluginMain.AppSettings.IsProjectOpened())
            {
                if (!noPreview) PluginMain.AppSettings.SetSaved(false);
                UpdateUI();
                UpdateUI_SetProjectName();
            }
        }

        private void comboBox_ViewFrom_MouseEnter(object sender, EventArgs e)
        {
            // A frame is rendered before LoadResourcesViewFrom runs, so the camera list is
            // reloaded as the pointer reaches the combo and before it can open.
            Planner.Viewer.RenderFrame();
            LoadResourcesViewFrom();
        }

        private void comboBox_RenderStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (NoValueForComboSelected()) return;

            var oldValue = selectedProfile.RenderStyle;
            selectedProfile.RenderStyle = comboBox_RenderStyle.SelectedIndex;

            if (selectedProfile.RenderStyle != oldValue)
            {
                selectedProfile.Saved = false;
                SetUIProfile(selectedProfile);
                SaveProfile(selectedProfile);
            }
        }

        private void comboBox_RenderStyle_MouseEnter(object sender, EventArgs e)
        {
            // The item list is rebuilt only when the number of available render styles differs
            // from the cached PluginMain.renderStyles. For example, a cached 5 against a fresh 6
            // triggers a rebuild, while equal counts leave the list as it is.
            if (PluginMain.renderStyles.Count != Utils.GetRenderStyles().Count)
            {
                // Items.Clear() resets the displayed text, so the current text is kept and
                // restored after the rebuild.
                string oldValue = comboBox_RenderStyle.Text;
                comboBox_RenderStyle.Items.Clear();
                PluginMain.renderStyles = Utils.GetRenderStyles();
                foreach (IRenderStyle renderStyle in PluginMain.renderStyles)
                {
                    // Known style names map to localized labels, and any other name is shown as it
                    // is. Items are added in the order GetRenderStyles returns them, so
                    // SelectedIndex keeps matching that list's position.
                    switch (renderStyle.Name)
                    {
                        case "Wireframe":
                            comboBox_RenderStyle.Items.Add(Res.Res.sMsg_RenderModeWireframe);
                            break;
                        case "HiddenLine":
                            comboBox_RenderStyle.Items.Add(Res.Res.sMsg_RenderModeHiddenLine);
                            break;
                        case "ToonColored":
                            comboBox_RenderStyle.Items.Add(Res.Res.sMsg_RenderModeTextured);
                            break;
                        // "Toon" and "ShadedSimple" both show the same colored label, so two
                        // entries can look identical while keeping distinct indices.
                        case "Toon":
                            comboBox_RenderStyle.Items.Add(Res.Res.sMsg_RenderModeColored);
                            break;
                        case "ShadedSimple":
                            comboBox_RenderStyle.Items.Add(Res.Res.sMsg_RenderModeColored);
                            break;
                        case "ShadedFull":
                            comboBox_RenderStyle.Items.Add(Res.Res.sMsg_RenderModeRealistic);
                            break;
                        default:
                            comboBox_RenderStyle.Items.Add(renderStyle.Name);
                            break;
                    }
                }
                comboBox_RenderStyle.Text = oldValue;
            }
        }


        private void comboBox_RenderStyle_Click(object sender, EventArgs e)
        {
            // Clicking alone marks the open project unsaved and refreshes the UI, before any
            // selection is made and with no noPreview check.
            PluginMain.FProfileManager.editMode = true;
            if (PluginMain.AppSettings.IsProjectOpened())
            {
                PluginMain.AppSettings.SetSaved(false);
                UpdateUI();
                UpdateUI_SetProjectName();
            }
        }

        private void comboBox_ImageFormat_Click(object sender, EventArgs e)
        {
            PluginMain.FProfileManager.editMode = true;
        }

        private void comboBox_ImageFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (NoValueForComboSelected()) return;

            var oldValue = selectedProfile.ImageFormat;
            selectedProfile.ImageFormat = comboBox_ImageFormat.SelectedIndex;

            // The same pattern as the renderer combo: save and redraw only on a real change, then
            // refresh the project state regardless.
            if (selectedProfile.ImageFormat != oldValue)
            {
                selectedProfile.Saved = false;
                SetUIProfile(selectedProfile);
                SaveProfile(selectedProfile);
            }

            if (PluginMain.AppSettings.IsProjectOpened())
            {
                if (!noPreview) PluginMain.AppSettings.SetSaved(false);
                UpdateUI();
                UpdateUI_SetProjectName();
            }
        }

        private void checkBox_Transparent_Click(object sender, EventArgs e)
        {
            PluginMain.FProfileManager.editMode = true;
            // With AutoCheck, WinForms raises CheckedChanged before Click, so this save writes the
            // value that CheckedChanged just copied into the profile.
            SaveProfile(selectedProfile);
        }

        /// <summary>
        /// CheckedChanged also fires when code sets Checked, for example while a profile is loaded
        /// into the UI. This handler therefore only updates memory, and the save happens in the
        /// Click handler.
        /// </summary>
        private void checkBox_Transparent_CheckedChanged(object sender, EventArgs e)
        {
            if (NoValueForComboSelected()) return;

            var oldValue = selectedProfile.Transparent;
            selectedProfile.Transparent = checkBox_Transparent.Checked;

            if (selectedProfile.Transparent != oldValue)
            {
                selectedProfile.Saved = false;
                SetUIProfile(selectedProfile);
            }

            if (PluginMain.AppSettings.IsProjectOpened())
            {
                if (!noPreview) PluginMain.AppSettings.SetSaved(false);
                UpdateUI();
                UpdateUI_SetProjectName();
            }
        }

        private void textBox_Width_Enter(object sender, EventArgs e)
        {
            PluginMain.FProfileManager.editMode = true;

        }

        private void textBox_Width_Leave(object sender, EventArgs e)
        {
            // Leaving the box commits the typed width through SetWidth, whatever way the focus
            // left.
            SetWidth(selectedProfile);
        }

        private void textBox_Width_KeyDown(object sender, KeyEventArgs e)
        {
            // Tab or Return commits the width and jumps to the height box with its text selected,
            // then reloads the preview. Suppressing the key stops the default handling of these
            // keys in the text box.
            if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Return)
            {
                SetWidth(selectedProfile);
                textBox_Height.SelectAll();
                textBox_Height.Focus();

                LoadPreview(false, selectedProfile);

                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private void textBox_Width_KeyUp(object sender, KeyEventArgs e)
        {
            // The flags set on KeyDown are reset here for the key release.
            e.Handled = false;
            e.SuppressKeyPress = false;
        }

        private void textBox_Height_Enter(object sender, EventArgs e)
        {
            PluginMain.FProfileManager.editMode = true;
        }

        private void textBox_Height_Leave(object sender, EventArgs e)
        {
            SetHeight(selectedProfile);
        }

        private void textBox_Height_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Return)
            {
                // This mirrors the width box: it commits the height and moves focus back to the
                // width box, so the two fields alternate on Tab or Return.
                SetHeight(selectedProfile);
                textBox_Width.SelectAll();
                textBox_Width.Focus();

                LoadPreview(false, selectedProfile);

                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private void textBox_Height_KeyUp(object sender, KeyEventArgs e)
        {
            e.Handled = false;
            e.SuppressKeyPress = false;
        }

        private void checkBox_ZoomToExtents_Click(object sender, EventArgs e)
        {
            if (NoValueForComboSelected()) return;

            PluginMain.FProfileManager.editMode = true;

            var oldValue = selectedProfile.ZoomToExtents;
            // On Click, Checked already holds the toggled state, so the new value is read
            // directly. The same holds for the shadow-plane and orthographic boxes below.
            selectedProfile.ZoomToExtents = checkBox_ZoomToExtents.Checked;

            if (selectedProfile.ZoomToExtents != oldValue)
            {
                selectedProfile.Saved = false;
                SetUIProfile(selectedProfile);
                SaveProfile(selectedProfile);
            }

            if (PluginMain.AppSettings.IsProjectOpened())
            {
                if (!noPreview) PluginMain.AppSettings.SetSaved(false);
                UpdateUI();
                UpdateUI_SetProjectName();
            }
        }

        private void checkBox_ShadowPlane_Click(object sender, EventArgs e)
        {
            if (NoValueForComboSelected()) return;

            PluginMain.FProfileManager.editMode = true;

            var oldValue = selectedProfile.ShadowPlaneEnabled;
            selectedProfile.ShadowPlaneEnabled = checkBox_ShadowPlane.Checked;

            if (selectedProfile.ShadowPlaneEnabled != oldValue)
            {
                selectedProfile.Saved = false;
                SetUIProfile(selectedProfile);
                SaveProfile(selectedProfile);
            }

            if (PluginMain.AppSettings.IsProjectOpened())
            {
                if (!noPreview) PluginMain.AppSettings.SetSaved(false);
                UpdateUI();
                UpdateUI_SetProjectName();
            }
        }

        private void checkBox_Orthographic_Click(object sender, EventArgs e)
        {
            if (NoValueForComboSelected()) return;

            PluginMain.FProfileManager.editMode = true;

            var oldValue = selectedProfile.Orthographic;
            selectedProfile.Orthographic = checkBox_Orthographic.Checked;

            if (selectedProfile.Orthographic != oldValue)
            {
                // Only for ViewFrom indices above 6 is the projection also applied to the document
                // camera found by CameraName. Lower indices change only the profile flag. When no
                // camera has that name, the camera step is skipped and the profile is still
                // updated.
                if (selectedProfile.ViewFrom > 6)
                {
                    CameraEntity camera = Planner.Document.Cameras.GetCameraByName(selectedProfile.CameraName);
                    if (camera != null)
                    {
                        if (selectedProfile.Orthographic)
                            camera.Projection = CameraProjection.Orthographic;
                        else
                            camera.Projection = CameraProjection.Perspective;
                    }
                }
                selectedProfile.Saved = false;
                SetUIProfile(selectedProfile);
                SaveProfile(selectedProfile);
            }

            if (PluginMain.AppSettings.IsProjectOpened())
            {
                if (!noPreview) PluginMain.AppSettings.SetSaved(false);
                UpdateUI();
                UpdateUI_SetProjectName();
            }
        }

        private void checkBox_FixedRes_Click(object sender, EventArgs e)
        {
            PluginMain.FProfileManager.editMode = true;
            // This is the same split as the transparency box: the save happens on Click, after
            // CheckedChanged has stored the new FixedResolution value.
            SaveProfile(selectedProfile);
        }

        private void checkBox_FixedRes_CheckedChanged(object sender, EventArgs e)
        {
            if (NoValueForComboSelected()) return;

            var oldValue = selectedProfile.FixedResolution;
            selectedProfile.FixedResolution = checkBox_FixedRes.Checked;

            if (selectedProfile.FixedResolution != oldValue)
            {
                selectedProfile.Saved = false;
                SetUIProfile(selectedProfile);
            }


            if (PluginMain.AppSettings.IsProjectOpened())
            {
                if (!noPreview) PluginMain.AppSettings.SetSaved(false);
                UpdateUI();
                UpdateUI_SetProjectName();
            }
        }

        private void textBox_MaxRes_Enter(object sender, EventArgs e)
        {
            PluginMain.FProfileManager.editMode = true;
        }

        private void textBox_MaxRes_Leave(object sender, EventArgs e)
        {
            // Leaving the box commits the typed value through SetMaxLength.
            SetMaxLength(selectedProfile);
        }

        private void textBox_MaxRes_KeyDown(object sender, KeyEventArgs e)
        {
            // Unlike the width and height pair, Tab or Return keeps focus on this box and
            // re-selects its text, then reloads the preview.
            if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Return)
            {
                SetMaxLength(selectedProfile);
                textBox_MaxRes.SelectAll();
                textBox_MaxRes.Focus();

                LoadPreview(false, selectedProfile);

                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private void textBox_MaxRes_KeyUp(object sender, KeyEventArgs e)
        {
            e.Handled = false;
            e.SuppressKeyPress = false;
        }

        private void btn_PreviewProfile_Click(object sender, EventArgs e)
        {
            PreviewProfile(selectedProfile);
        }



        /// <summary>
        /// Switch betwween Project/Plugin Profiles and Run Configuration Profiles
        /// </summary>
        /// <param name="pProfileType">"profile", "config" or empty to toggle</param>
        public void SwitchProfiles(string pProfileType)
        {
            // A null or empty argument toggles between the two views, based on whether
            // pnl_StandardProfile is visible now. "profile" and "config" force one view. Any other
            // string changes no visibility but still refreshes the panels.
            if (string.IsNullOrEmpty(pProfileType))
            {
                if (pnl_StandardProfile.Visible)
                {
                    pnl_Props.Visible = true;

                    pnl_NameProfile.Visible = false;
                    pnl_StandardProfile.Visible = false;
                    pnl_EditProfile.Visible = false;
                    pnl_PreviewProfile.Visible = false;
                    // The button image shows the view that is not currently displayed.
                    btn_EditProps.Image = Resources.acConfigurationProfile;
                }
                else
                {
                    pnl_Props.Visible = false;

                    pnl_NameProfile.Visible = true;
                    pnl_StandardProfile.Visible = true;
                    pnl_EditProfile.Visible = true;
                    pnl_PreviewProfile.Visible = true;
                    btn_EditProps.Image = Resources.acProfile;
                }
            }
            else
            {
                if (pProfileType == "profile")
                {
                    pnl_Props.Visible = false;

                    pnl_NameProfile.Visible = true;
                    pnl_StandardProfile.Visible = true;
                    pnl_EditProfile.Visible = true;
                    pnl_PreviewProfile.Visible = true;
                    btn_EditProps.Image = Resources.acProfile;
                }
                if (pProfileType == "config")
                {
                    pnl_Props.Visible = true;

                    pnl_NameProfile.Visible = false;
                    pnl_StandardProfile.Visible = false;
                    pnl_EditProfile.Visible = false;
                    pnl_PreviewProfile.Visible = false;
                    btn_EditProps.Image = Resources.acConfigurationProfile;
                }
            }

            // All five panels are repainted at once, so the switch shows without waiting for the
            // next paint cycle.
            pnl_Props.Refresh();
            pnl_NameProfile.Refresh();
            pnl_StandardProfile.Refresh();
            pnl_EditProfile.Refresh();
            pnl_PreviewProfile.Refresh();
        }



        private void NewProfile()
        {
            // With no project open, the command works on global profiles; otherwise it works on
            // the project's profiles. The same rule is used by the other profile commands.
            bool isGlobalProfile = !PluginMain.AppSettings.IsProjectOpened();
            // The new profile starts as a copy of the profile currently named in the combo. Only
            // its Name is changed before CreateProfileFrom receives it together with the old name.
            GCPProfile profileCurrent = PluginMain.FProfileManager.LoadProfile(comboBox_Profile.Text, isGlobalProfile);

            string profileNameOld = profileCurrent.Name;
            using (RenameProfile renameProfile = new RenameProfile())
            {
                renameProfile.Text = Res.Res.sMsg_Profile_NewProfile;
                renameProfile.lbl_Profile.Text = Res.Res.sMsg_Profile_ProfileName;
                renameProfile.textBox_Profile.Text = Res.Res.sMsg_Profile_NewProfile;


                renameProfile.ShowDialog();
                // Cancelling the name dialog returns before anything is created or saved.
                if (renameProfile.DialogResult == DialogResult.Cancel) { return; }
                profileCurrent.Name = renameProfile.textBox_Profile.Text;
            }
            GCPProfile profile = PluginMain.FProfileManager.CreateProfileFrom(profileCurrent, profileNameOld, isGlobalProfile);
            // A null result from CreateProfileFrom ends the command without touching the combo or
            // the project.
            if (profile == null) { return; }
            // The profile list is re-read from disk and the combo rebuilt, so the new profile
            // appears in it. It is then selected only if the list is non-empty.
            PluginMain.FProfileManager.GetProfiles(isGlobalProfile);

            comboBox_Profile.Items.Clear();
            foreach (string currentProfile in PluginMain.FProfileManager.Profiles)
            {
                comboBox_Profile.Items.Add(currentProfile);
            }
            if (PluginMain.FProfileManager.Profiles.Count > 0)
            {
                comboBox_Profile.Text = profile.Name;
                profileCurrent = PluginMain.FProfileManager.LoadProfile(profile.Name, isGlobalProfile);
            }
            if (isGlobalProfile)
            {
                MessageBox.Show(Res.Res.sMsg_Profile_GlobalProfiles, Res.Res.sMsg_Profile_Profiles, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // if the user wants to use the new profile, he has to assign to an article
                var profileAssignedToArticles = new List<string>();
                // The distinct profile names already used by catalog entries are gathered from the
                // list that matches the project type. For any other project type the list stays
                // empty, so the new profile is always reported as unassigned.
                if (PluginMain.AppSettings.ProjectType == PRJType.MAN)
                {
                    foreach (GCPMan articleSettings in PluginMain.listAllCatalogsInTree)
                    {
                        if (!profileAssignedToArticles.Contains(articleSettings.Profile))
                        {
                            profileAssignedToArticles.Add(articleSettings.Profile);
                        }
                    }
                }
                else if (PluginMain.AppSettings.ProjectType == PRJType.OBX)
                {
                    foreach (GCPManOBX articleSettings in PluginMain.obxCatalogsToSave)
                    {
                        if (!profileAssignedToArticles.Contains(articleSettings.Profile))
                        {
                            profileAssignedToArticles.Add(articleSettings.Profile);
                        }
                    }
                }
                // A new profile has no effect on output until an article uses it, so the user is
                // told when no catalog entry names it yet.
                if (profileCurrent != null && !profileAssignedToArticles.Contains(profileCurrent.Name))
                {
                    MessageBox.Show(string.Format(Res.Res.sMsg_Profile_ProfileNotYetAssigned + Environment.NewLine + Environment.NewLine + Res.Res.sMsg_Profile_ProfileAssignToArticle, profileCurrent.Name), Res.Res.sMsg_Profile_Profile, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            if (PluginMain.AppSettings.IsProjectOpened())
            {
                PluginMain.AppSettings.SetSaved(false);
                UpdateUI();
                UpdateUI_SetProjectName();
            }
        }

        private void RenameProfile()
        {
            // Predefined profiles cannot be renamed, so the command silently does nothing for
            // them.
            if (PluginMain.FProfileManager.predefinedProfiles.Contains(comboBox_Profile.Text)) { return; }
            string profileNameOld = comboBox_Profile.Text;
            bool isGlobalProfile = !PluginMain.AppSettings.IsProjectOpened();
            if (isGlobalProfile) { PluginMain.FProfileManager.GetGlobalProfilesDir(); }
            else { PluginMain.FProfileManager.GetProjectProfilesDir(); }
            string profileNew = string.Empty;

            // The file rename and the new-name prompt are left to FProfileManager.RenameProfile. A
            // false result aborts before the combo or the project changes.
            if (!PluginMain.FProfileManager.RenameProfile(comboBox_Profile.Text, isGlobalProfile, out profileNew)) { return; }

            PluginMain.FProfileManager.GetProfiles(isGlobalProfile);

            comboBox_Profile.Items.Clear();
            foreach (string currentProfile in PluginMain.FProfileManager.Profiles)
            {
                comboBox_Profile.Items.Add(currentProfile);
            }
            if (PluginMain.FProfileManager.Profiles.Count > 0)
            {
                comboBox_Profile.Text = profileNew;
                PluginMain.FProfileManager.LoadProfile(profileNew, isGlobalProfile);
            }
            // References to the old name are moved to the new one through UpdateProfileName after
            // the profile list is reloaded.
            UpdateProfileName(profileNameOld, profileNew);
            if (PluginMain.AppSettings.IsProjectOpened())
            {
                PluginMain.AppSettings.SetSaved(false);
                UpdateUI();
                UpdateUI_SetProjectName();
            }
        }

        // from File System Entry /Global Profiles into File System Entry /Project Profiles
        private void ImportProfile()
        {
            bool isGlobalProfile = !PluginMain.AppSettings.IsProjectOpened();
            // Import is only allowed with an open project, because the destination is the project
            // profile directory. Without a project, an info message is shown instead.
            if (isGlobalProfile) // only when Project is opened
            {
                MessageBox.Show(Res.Res.sMsg_Profile_ImportProfileInfo, Res.Res.sMsg_Profile_ImportProfile, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            string profileFrom = string.Empty;
            string profileOSPRayFrom = string.Empty;

            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.InitialDirectory = PluginMain.AppSettings.GetGlobalProfilesPath();
                openFileDialog.DefaultExt = "ini";
                openFileDialog.Filter = "Profile (*.ini)|*.ini";
                if (openFileDialog.ShowDialog() != DialogResult.OK) { return; }
                profileFrom = openFileDialog.FileName;
                // Each profile may have a companion file with the same base name and
                // profileOSPRayExt in the same folder. For example, picking Studio.ini looks for
                // Studio plus that extension next to it.
                profileOSPRayFrom = Path.Combine(Path.GetDirectoryName(profileFrom), Path.GetFileNameWithoutExtension(profileFrom) + PluginMain.FProfileManager.profileOSPRayExt);
            }

            if (!File.Exists(profileFrom)) { return; }
            // When the profile defines cameras whose names already exist in the planning, the user
            // must confirm overwriting them. "No" is the default button.
            if (PluginMain.FProfileManager.GetExistingCameraNames(profileFrom).Count > 0)
            {
                if (MessageBox.Show("This profile contains predefined cameras which already exists in planning. " +
                        "The cameras from profile will overwrite the existing cameras from planning. " +
                        "Do you want to continue?", "Camera", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No) { return; }
            }

            string profileName = Path.GetFileNameWithoutExtension(profileFrom);
            string profileOSPRayName = Path.GetFileNameWithoutExtension(profileFrom);

            string profileTo = Path.Combine(PluginMain.FProfileManager.GetProjectProfilesDir(), profileName + PluginMain.FProfileManager.profileExt);
            string profileOSPRayTo = Path.Combine(PluginMain.FProfileManager.GetProjectProfilesDir(), profileOSPRayName + PluginMain.FProfileManager.profileOSPRayExt);
            // On a name clash in the project directory, the user is asked for another name until
            // the target file is free. The main file and the companion file are always renamed
            // together, and cancelling aborts the import.
            if (File.Exists(profileTo))
            {
                do
                {
                    MessageBox.Show(string.Format(Res.Res.sMsg_Profile_ProfileAlreadyExist, profileName));
                    using (RenameProfile renameProfile = new RenameProfile())
                    {
                        renameProfile.Text = Res.Res.sMsg_Profile_RenameProfile;
                        renameProfile.lbl_Profile.Text = Res.Res.sMsg_Profile_NewProfileName;
                        renameProfile.textBox_Profile.Text = profileName;
                        renameProfile.ShowDialog();
                        if (renameProfile.DialogResult == DialogResult.Cancel) { return; }
                        profileName = renameProfile.textBox_Profile.Text;
                        profileOSPRayName = renameProfile.textBox_Profile.Text;
                        profileTo = Path.Combine(PluginMain.FProfileManager.GetProjectProfilesDir(), profileName + PluginMain.FProfileManager.profileExt);
                        profileOSPRayTo = Path.Combine(PluginMain.FProfileManager.GetProjectProfilesDir(), profileOSPRayName + PluginMain.FProfileManager.profileOSPRayExt);
                    }
                } while (File.Exists(profileTo));
            }

            try
            {
                // The main file is copied first and the companion only if it exists. Any exception
                // shows the import error and stops, and a main file already copied stays in place.
                File.Copy(profileFrom, profileTo);
                if (File.Exists(profileOSPRayFrom))
                {
                    File.Copy(profileOSPRayFrom, profileOSPRayTo);
                }
            }
            catch
            {
                MessageBox.Show(Res.Res.sMsg_Profile_ImportProfileError, Res.Res.sMsg_Profile_ImportProfile, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            PluginMain.FProfileManager.GetProfiles(isGlobalProfile);

            comboBox_Profile.Items.Clear();
            // After the reload, cameras are created for every project profile, not just the
            // imported one, while the combo list is rebuilt.
            foreach (string currentProfile in PluginMain.FProfileManager.Profiles)
            {
                GCPProfile profile = PluginMain.FProfileManager.LoadProfile(currentProfile, isGlobalProfile);
                PluginMain.FProfileManager.CreateCameras(profile, isGlobalProfile);
                comboBox_Profile.Items.Add(currentProfile);
            }
            GCPProfile profileCurrent = null;
            if (PluginMain.FProfileManager.Profiles.Count > 0)
            {
                // The imported profile is selected under its final name, which may be the one
                // chosen in the rename loop.
                comboBox_Profile.Text = profileName;

                profileCurrent = PluginMain.FProfileManager.LoadProfile(profileName, isGlobalProfile);
            }
            if (PluginMain.AppSettings.IsProjectOpened())
            {
                PluginMain.AppSettings.SetSaved(false);
                UpdateUI();
                UpdateUI_SetProjectName();
            }
            MessageBox.Show(string.Format(Res.Res.sMsg_Profile_ImportSuccesfully), Res.Res.sMsg_Profile_ImportProfile, MessageBoxButtons.OK, MessageBoxIcon.Information);
            if (!isGlobalProfile)
            {
                var profileAssignedToArticles = new List<string>();
                // The catalog tree list is always searched for assigned profiles. For OBX
                // projects, the OBX catalog entries are added, and duplicates there do not matter
                // for the Contains check.
                foreach (GCPMan articleStettings in PluginMain.listAllCatalogsInTree)
                {
                    if (!profileAssignedToArticles.Contains(articleStettings.Profile))
                    {
                        profileAssignedToArticles.Add(articleStettings.Profile);
                    }
                }
                if (PluginMain.AppSettings.ProjectType == PRJType.OBX)
                    profileAssignedToArticles.AddRange(PluginMain.obxCatalogsToSave.Select(article => article.Profile));
                if (!profileAssignedToArticles.Contains(profileCurrent.Name))
                {
                    MessageBox.Show(string.Format(Res.Res.sMsg_Profile_ProfileNotYetAssigned + Environment.NewLine + Environment.NewLine + Res.Res.sMsg_Profile_ProfileAssignToArticle, profileCurrent.Name), Res.Res.sMsg_Profile_Profile, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }

        // from File System Entry /Project Profiles into File System Entry /Global Profiles
        private void ExportProfile()
        {
            bool isGlobalProfile = !PluginMain.AppSettings.IsProjectOpened();
            // Export needs an open project, because it reads from the project profile directory.
            if (isGlobalProfile)
            {
                MessageBox.Show(Res.Res.sMsg_Profile_ExportProfileInfo, Res.Res.sMsg_Profile_ExportProfile, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            string profileFrom = comboBox_Profile.Text;
            string profileOSPRayFrom = comboBox_Profile.Text;

            // Predefined profiles are refused for export.
            if (PluginMain.FProfileManager.isPredefinedProfile(profileFrom, isGlobalProfile))
            {
                MessageBox.Show(Res.Res.sMsg_Profile_DoNotExportStandardProfile, Res.Res.sMsg_Profile_ExportProfile, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            string profileName = profileFrom;
            string profileOSPRayName = profileOSPRayFrom;

            // The source is always the project file named after the current combo text. Only the
            // destination name in the global directory can change in the loop below.
            string profileTo = Path.Combine(PluginMain.FProfileManager.GetProjectProfilesDir(), profileFrom + PluginMain.FProfileManager.profileExt);
            string profileFromExport = Path.Combine(PluginMain.FProfileManager.GetGlobalProfilesDir(), profileFrom + PluginMain.FProfileManager.profileExt);

            string profileOSPRayTo = Path.Combine(PluginMain.FProfileManager.GetProjectProfilesDir(), profileOSPRayFrom + PluginMain.FProfileManager.profileOSPRayExt);
            string profileOSPRayFromExport = Path.Combine(PluginMain.FProfileManager.GetGlobalProfilesDir(), profileOSPRayFrom + PluginMain.FProfileManager.profileOSPRayExt);
            // The user is asked for a new destination name until no global profile of that name
            // exists. The companion file follows the same name, and cancelling ends the export.
            if (File.Exists(profileFromExport))
            {
                do
                {
                    MessageBox.Show(string.Format(Res.Res.sMsg_Profile_ProfileAlreadyExist, profileName));
                    using (RenameProfile renameProfile = new RenameProfile())
                    {
                        renameProfile.Text = Res.Res.sMsg_Profile_RenameProfile;
                        renameProfile.lbl_Profile.Text = Res.Res.sMsg_Profile_NewProfileName;
                        renameProfile.textBox_Profile.Text = profileFrom;
                        renameProfile.ShowDialog();
                        if (renameProfile.DialogResult == DialogResult.Cancel) { return; }
                        profileName = renameProfile.textBox_Profile.Text;
                        profileOSPRayName = renameProfile.textBox_Profile.Text;
                    }

                    profileTo = Path.Combine(PluginMain.FProfileManager.GetProjectProfilesDir(), profileFrom + PluginMain.FProfileManager.profileExt);
                    profileFromExport = Path.Combine(PluginMain.FProfileManager.GetGlobalProfilesDir(), profileName + PluginMain.FProfileManager.profileExt);

                    profileOSPRayTo = Path.Combine(PluginMain.FProfileManager.GetProjectProfilesDir(), profileOSPRayFrom + PluginMain.FProfileManager.profileOSPRayExt);
                    profileOSPRayFromExport = Path.Combine(PluginMain.FProfileManager.GetGlobalProfilesDir(), profileOSPRayName + PluginMain.FProfileManager.profileOSPRayExt);
                } while (File.Exists(profileFromExport));
            }

            try
            {
                // The main file is copied into the global directory, and the companion only if the
                // project has one. Any exception shows the export error and returns before the
                // success message.
                File.Copy(profileTo, profileFromExport);
                if (File.Exists(profileOSPRayTo))
                {
                    File.Copy(profileOSPRayTo, profileOSPRayFromExport);
                }
            }
            catch
            {
                MessageBox.Show(Res.Res.sMsg_Profile_ExportProfileError, Res.Res.sMsg_Profile_ExportProfile, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The success message is formatted with the global profiles directory.
            MessageBox.Show(string.Format(Res.Res.sMsg_Profile_ExportSuccesfully, PluginMain.FProfileManager.GetGlobalProfilesDir()), Res.Res.sMsg_Profile_ExportProfile, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
