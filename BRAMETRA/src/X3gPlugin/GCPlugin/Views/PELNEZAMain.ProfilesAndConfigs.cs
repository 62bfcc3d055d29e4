/*
 * Manages render profiles (GCPProfile) and config profiles (GCPConfigs) for the main form. It
 * loads them into the dialog controls, saves them back from the controls and assigns them to the
 * selected nodes of the MAN or OBX tree, as chosen by PluginMain.AppSettings.ProjectType. It also
 * creates, renames, imports, exports and deletes config files and starts a preview render.
 * PluginMain.FProfileManager holds the profile and config lists: each reload calls its Get...
 * method first and then rebuilds the combobox from the refreshed list. Whether a project is open
 * decides between global and project scope, and whether the project is flagged unsaved and the UI
 * refreshed afterwards.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using BRAMETRA.X3gPlugin.GCPlugin.Utilities;
using NGettext;
using System.Windows.Forms;
using System.Linq;
using BRAMETRA.X3gPlugin.GCPlugin.Res;
using BRAMETRA.X3gPlugin.GCPlugin.Views;
using System.Drawing;
using X3g.Plugin;
using MessageBox = System.Windows.Forms.MessageBox;

namespace BRAMETRA.X3gPlugin.GCPlugin.Views
{
    public partial class PELNEZAMain : Form
    {
        #region Preview
        /// <summary>
        /// LoadPreview returns false only when no article is selected in the active tree and the
        /// filtered planner selection is empty, so this message stands for that one case.
        /// </summary>
        private void PreviewProfile(GCPProfile selectedProfile)
        {
            if (!LoadPreview(true, selectedProfile))
            {
                MessageBox.Show(Res.Res.sMsg_Profile_NothingSelected, Res.Res.sMsg_Profile_PreviewProfile, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
        #endregion
        #region Profile
        /// <summary>
        /// Deletes the profile named in comboBox_Profile, then reselects a neighbour and applies it
        /// to the selected tree nodes. Predefined profile names are left alone without any prompt.
        /// The delete, the reload and the following LoadProfile calls all use the same scope:
        /// global when no project is open, project otherwise.
        /// </summary>
        private void DeleteProfile()
        {
            // check if profile
            if (PluginMain.FProfileManager.predefinedProfiles.Contains(comboBox_Profile.Text))
                return;

            DialogResult res = MessageBox.Show(string.Format(Res.Res.sMsg_Profile_DeleteProfileQuestion, comboBox_Profile.Text), Res.Res.sMsg_Profile_DeleteProfile, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (res == System.Windows.Forms.DialogResult.No)
                return;

            bool isGlobalProfile = !PluginMain.AppSettings.IsProjectOpened();
            // The index is captured before deletion so the entry that slides into the freed slot
            // gets selected. Example: deleting index 2 of 5 leaves 4 entries and index 2 is kept;
            // deleting index 4 of 5 leaves 4, 4 is not below 4, so index 3 is used.
            var curIndex = comboBox_Profile.SelectedIndex;
            if (!PluginMain.FProfileManager.DeleteProfile(comboBox_Profile.Text, isGlobalProfile))
                return;

            // reload profile list
            PluginMain.FProfileManager.GetProfiles(isGlobalProfile);
            comboBox_Profile.Items.Clear();
            foreach (string profile in PluginMain.FProfileManager.Profiles)
            {
                comboBox_Profile.Items.Add(profile);
            }

            // load first profile
            if (PluginMain.FProfileManager.Profiles.Count > 0)
            {
                if(PluginMain.FProfileManager.Profiles.Count > curIndex) {
                    comboBox_Profile.SelectedIndex = curIndex;
                } else {
                    comboBox_Profile.SelectedIndex = PluginMain.FProfileManager.Profiles.Count - 1;
                }
                selectedProfile = PluginMain.FProfileManager.LoadProfile(comboBox_Profile.Text, isGlobalProfile);
            }
            // When LoadProfile yields null, the first predefined profile is loaded instead, so the
            // controls and tree nodes still get a profile.
            if(selectedProfile == null) {
                var predefinedProfile = PluginMain.FProfileManager.predefinedProfiles[0];
                selectedProfile = PluginMain.FProfileManager.LoadProfile(predefinedProfile, isGlobalProfile);
            }
            // GetProfile fills the controls; SetProfile then writes the profile name onto the
            // nodes currently selected in whichever tree matches the project type, and Invalidate
            // repaints that tree.
            GetProfile(selectedProfile);

            var prjType = PluginMain.AppSettings.ProjectType;
            if(prjType == PRJType.MAN && pelnezaTVMAN != null) {
                SetProfile(pelnezaTVMAN.SelectedNodes, selectedProfile);
                pelnezaTVMAN.Invalidate();
            } else if(prjType == PRJType.OBX && pelnezaTVOBX != null) {
                SetProfile(pelnezaTVOBX.SelectedNodes, selectedProfile);
                pelnezaTVOBX.Invalidate();
            }
            // Only an open project has a saved state and a project name to refresh; global profile
            // edits skip this.
            if (PluginMain.AppSettings.IsProjectOpened())
            {
                PluginMain.AppSettings.SetSaved(false);
                UpdateUI();
                UpdateUI_SetProjectName();
            }
        }

        /// <summary>
        /// Returns the profile name shared by all given nodes, or the localized "varies" text as
        /// soon as one differs. Example: profiles A, A, B gives A after the first two nodes, then
        /// the third differs and the loop breaks with the varies text. An empty list or another
        /// project type returns an empty string. Each node's Tag is cast directly, so every node
        /// must carry a GCPMan (MAN) or GCPManOBX (OBX).
        /// </summary>
        private string GetProfileState(IList items)
        {
            var prjType = PluginMain.AppSettings.ProjectType;
            string profileState = string.Empty;
            string profileStateHelper = string.Empty;
            int i = 0;
            if(prjType == PRJType.MAN) {
                foreach(TreeNode node in items) {
                    GCPMan obj = (GCPMan)node.Tag;
                    // The first node sets the reference value; later nodes are only compared
                    // against it.
                    if(i == 0) {
                        profileState = obj.Profile.ToString();
                        profileStateHelper = profileState;
                    } else {
                        if(profileStateHelper != obj.Profile.ToString()) {
                            profileState = Res.Res.sMsg_ProfileVaries;
                            break;
                        }
                    }
                    i++;
                }
            } else if(prjType == PRJType.OBX) {

                foreach(TreeNode node in items) {
                    GCPManOBX obj = (GCPManOBX)node.Tag;
                    if(i == 0) {
                        profileState = obj.Profile.ToString();
                        profileStateHelper = profileState;
                    } else {
                        if(profileStateHelper != obj.Profile.ToString()) {
                            profileState = Res.Res.sMsg_ProfileVaries;
                            break;
                        }
                    }
                    i++;
                }
            }
            return profileState;
        }

        /// <summary>
        /// Writes the profile name onto each selected node and its descendants. GetProfile runs
        /// first so the controls show the profile being assigned.
        /// </summary>
        private void SetProfile(IList items, GCPProfile selectedProfile)
        {
            GetProfile(selectedProfile);

            var prjType = PluginMain.AppSettings.ProjectType;
            if(prjType == PRJType.MAN) {
                foreach(TreeNode node in items) {
                    GCPMan obj = (GCPMan)node.Tag;

                    // In a MAN project the unsaved flag is set inside the loop, so an empty
                    // selection leaves the saved state unchanged.
                    PluginMain.AppSettings.SetSaved(false);
                    obj.Profile = selectedProfile.Name;
                    // A program node passes the profile to its direct article children.
                    if(obj.isProgram) {
                        foreach(GCPMan article in obj.Childrens) {
                            article.Profile = selectedProfile.Name;
                        }
                    }
                    // A manufacturer node covers exactly two levels below it: its programs and
                    // their articles.
                    if(obj.isManufacturer) {
                        foreach(GCPMan prog in obj.Childrens) {
                            prog.Profile = selectedProfile.Name;
                            foreach(GCPMan article in prog.Childrens) {
                                article.Profile = selectedProfile.Name;
                            }
                        }
                    }
                }
            } else if(prjType == PRJType.OBX) {
                // In an OBX project the unsaved flag is set before the loop, so it is set even
                // when no node is selected.
                PluginMain.AppSettings.SetSaved(false);
                foreach(TreeNode node in items) {
                    GCPManOBX obj = (GCPManOBX)node.Tag;
                    obj.Profile = selectedProfile.Name;
                    // OBX trees can nest to any depth, so children are handled by SetProfileRec
                    // instead of fixed loops.
                    if(obj.hasChildrens) {
                        foreach(GCPManOBX child in obj.Childrens) {
                            SetProfileRec(child, selectedProfile.Name);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Depth-first assignment of the profile name to a node and all its descendants; recursion
        /// depth equals the subtree depth.
        /// </summary>
        private void SetProfileRec(GCPManOBX obj, string profile)
        {
            obj.Profile = profile;
            if(obj.hasChildrens) {
                foreach(GCPManOBX child in obj.Childrens) {
                    SetProfileRec(child, profile);
                }
            }
        }

        /// <summary>
        /// Copies the selected view's camera (eye, look-at, up vector, YMag, field of view and
        /// projection) into the profile. Without a camera the profile is left untouched.
        /// </summary>
        private void SetCameraViewSettings(GCPProfile profile)
        {
            var camera = Planner.Viewer.SelectedView.Camera;
            if(camera == null)
                return;

            // These initial values are overwritten by the out parameters of GetLookAt.
            GeVec3d eye = new GeVec3d();
            GeVec3d lookAt = new GeVec3d();
            GeVec3d up = new GeVec3d();
            camera.GetLookAt(out eye, out lookAt, out up);
            profile.EyeCamera = eye;
            profile.CenterCamera = lookAt;
            profile.UpCamera = up;
            profile.YMagCamera = camera.YMag;
            profile.FovCamera = camera.Fov;
            // Only an orthographic projection sets the flag; any other projection counts as
            // perspective.
            if(camera.Projection == CameraProjection.Orthographic) {
                profile.Orthographic = true;
            } else {
                profile.Orthographic = false;
            }
        }

        /// <summary>
        /// Pushes a profile's values into the dialog controls and then adjusts control states
        /// through SetUIProfile. A null profile leaves the controls as they are.
        /// </summary>
        private void GetProfile(GCPProfile selectedProfile)
        {
            if (selectedProfile == null)
                return;

            // Setting ComboBox.SelectedIndex outside -1..Count-1 throws
            // ArgumentOutOfRangeException. The catch then selects the last item and tints the box
            // light yellow to mark the mismatch. Example: Renderer 5 with three items gives index
            // 2 and a yellow box. The same pattern guards ViewFrom and RenderStyle.
            try
            {
                comboBox_Renderer.SelectedIndex = selectedProfile.Renderer;
                comboBox_Renderer.BackColor = System.Drawing.Color.White;
            }
            catch
            {
                comboBox_Renderer.SelectedIndex = comboBox_Renderer.Items.Count - 1;
                comboBox_Renderer.BackColor = System.Drawing.Color.LightYellow;
            }

            try
            {
                comboBox_ViewFrom.SelectedIndex = selectedProfile.ViewFrom;
                comboBox_ViewFrom.BackColor = System.Drawing.Color.White;
            }
            catch
            {
                comboBox_ViewFrom.SelectedIndex = comboBox_ViewFrom.Items.Count - 1;
                comboBox_ViewFrom.BackColor = System.Drawing.Color.LightYellow;
            }

            try
            {
                comboBox_RenderStyle.SelectedIndex = selectedProfile.RenderStyle;
                comboBox_RenderStyle.BackColor = System.Drawing.Color.White;
            }
            catch
            {
                comboBox_RenderStyle.SelectedIndex = comboBox_RenderStyle.Items.Count - 1;
                comboBox_RenderStyle.BackColor = System.Drawing.Color.LightYellow;
            }

            comboBox_ImageFormat.SelectedIndex = selectedProfile.ImageFormat;
            checkBox_Transparent.Checked = selectedProfile.Transparent;
            checkBox_FixedRes.Checked = selectedProfile.FixedResolution;
            textBox_MaxRes.Text = selectedProfile.MaxRes.ToString();
            textBox_Width.Text = selectedProfile.Width.ToString();
            textBox_Height.Text = selectedProfile.Height.ToString();
            checkBox_ZoomToExtents.Checked = selectedProfile.ZoomToExtents;
            checkBox_ShadowPlane.Checked = selectedProfile.ShadowPlaneEnabled;
            checkBox_Orthographic.Checked = selectedProfile.Orthographic;

            // Must run after the combobox indices are set, because SetUIProfile reads
            // comboBox_ImageFormat and comboBox_Renderer to enable or disable dependent controls.
            SetUIProfile(selectedProfile);
        }

        /// <summary>
        /// Copies the control values into the profile and saves it through the profile manager.
        /// Nothing happens for predefined profile names or while FProfileManager.editMode is false.
        /// editMode is cleared after saving, so another call saves again only after editMode is set
        /// again.
        /// </summary>
        private void SaveProfile(GCPProfile selectedProfile)
        {

            if (PluginMain.FProfileManager.predefinedProfiles.Contains(comboBox_Profile.Text))
                return;


            if (!PluginMain.FProfileManager.editMode)
                return;

            bool isGlobalProfile = !PluginMain.AppSettings.IsProjectOpened();

            GCPProfile newProfile = selectedProfile;
            newProfile.Name = comboBox_Profile.Text;
            newProfile.Renderer = comboBox_Renderer.SelectedIndex;
            newProfile.ViewFrom = comboBox_ViewFrom.SelectedIndex;
            // Stores the displayed text of the ViewFrom entry; SetUIProfile later looks the camera
            // up by this name when ViewFrom is above 6.
            newProfile.CameraName = comboBox_ViewFrom.GetItemText(comboBox_ViewFrom.SelectedItem);
            newProfile.RenderStyle = comboBox_RenderStyle.SelectedIndex;
            newProfile.ImageFormat = comboBox_ImageFormat.SelectedIndex;
            newProfile.Transparent = checkBox_Transparent.Checked;

            // A width or height that fails int.Parse is ignored and the profile keeps its previous
            // value.
            try
            {
                newProfile.Width = int.Parse(textBox_Width.Text);
            }
            catch { }
            try
            {
                newProfile.Height = int.Parse(textBox_Height.Text);
            }
            catch { }
            newProfile.ZoomToExtents = checkBox_ZoomToExtents.Checked;
            newProfile.ShadowPlaneEnabled = checkBox_ShadowPlane.Checked;
            newProfile.Orthographic = checkBox_Orthographic.Checked;

            newProfile.UpCamera = selectedProfile.UpCamera;
            newProfile.CenterCamera = selectedProfile.CenterCamera;
            newProfile.EyeCamera = selectedProfile.EyeCamera;
            newProfile.YMagCamera = selectedProfile.YMagCamera;
            newProfile.FovCamera = selectedProfile.FovCamera;

            PluginMain.FProfileManager.SaveProfile(newProfile, isGlobalProfile);
            PluginMain.FProfileManager.editMode = false;
        }
        #endregion
        #region Render
        /// <summary>
        /// Collects what to render, resets the render state and runs the preview in a modal
        /// progress dialog. When an article is selected in the active tree, the planner selection
        /// is not read and RenderEntity and ProfileName stay as they were. Otherwise the filtered
        /// planner selection replaces RenderEntity. Returns false only for an empty selection
        /// without an article; otherwise it returns true after the dialog closes.
        /// </summary>
        public bool LoadPreview(bool useTemplate, GCPProfile selectedProfile)
        {
            IList<DbEntity> selection = null;
            bool isArticle = false;
            var prjType = PluginMain.AppSettings.ProjectType;
            if(prjType == PRJType.MAN) {
                GCPMan treeObject = pelnezaTVMAN.SelectedItem;
                if(treeObject != null && treeObject.isArticle == true)
                    isArticle = true;
            } else if(prjType == PRJType.OBX) {
                GCPManOBX treeObject = pelnezaTVOBX.SelectedItem;
                if(treeObject != null && treeObject.isArticle == true)
                    isArticle = true;
            }
            if (!isArticle)
            {
                selection = Planner.Document.GetSelection();
                selection = Utils.FilterEntities(selection);
                if (PluginMain.AppSettings.Render.RenderEntity == null)
                    PluginMain.AppSettings.Render.RenderEntity = new List<DbEntity>();
                PluginMain.AppSettings.Render.RenderEntity.Clear();
                PluginMain.AppSettings.Render.RenderEntity.AddRange(selection);
                PluginMain.AppSettings.Render.ProfileName = comboBox_Profile.Text;
            }

            // selection was assigned in the non-article branch above, so Count() is only reached
            // when selection is set.
            if (!isArticle && (selection.Count() == 0))
                return false;

            BRAMETRA.X3gPlugin.GCPlugin.Utilities.Utils.ClearImage(PluginMain.pelnezaDlg.pictureBox_Preview, PluginMain.pelnezaDlg.lbl_Resolution);

            // Stop flags and the step counter are cleared before PrepareExport and the progress
            // dialog, so an earlier run's stop request or progress does not carry over.
            PluginMain.AppSettings.Render.StopExportRequested = false;
            PluginMain.AppSettings.Render.StopExportRequestGranted = false;
            PluginMain.AppSettings.Render.RenderStopped = false;
            PluginMain.AppSettings.Render.StepsActual = 0;

            supressLog = true;
            startTime = DateTime.Now;
            timer.Elapsed += new System.Timers.ElapsedEventHandler(Timer_Elapsed);

            PrepareExport(out listExportMAN, out listExportOBX, selection, true);

            var progress = new ProgressRender(true);
            // ShowDialog blocks until the progress dialog closes; it is disposed right afterwards.
            progress.ShowDialog();
            progress.Dispose();
            return true;
        }
        #endregion
        #region Load/Save dialog
        /// <summary>
        /// Adjusts control states to the profile and the current combobox indices. Image format
        /// index 0 unchecks and disables transparency. Renderer index 0 enables render style and
        /// disables both OSPRay buttons; any other renderer does the reverse. Renderer width is
        /// matched to RenderStyle or ViewFrom accordingly.
        /// </summary>
        private void SetUIProfile(GCPProfile selectedProfile)
        {
            comboBox_Profile.Text = selectedProfile.Name;

            if (comboBox_ImageFormat.SelectedIndex == 0)
            {
                checkBox_Transparent.Checked = false;
                checkBox_Transparent.Enabled = false;
            }
            else
                checkBox_Transparent.Enabled = true;

            if (comboBox_Renderer.SelectedIndex == 0)
            {
                comboBox_Renderer.Width = comboBox_RenderStyle.Width;
                btn_OspRayUseCurrent.Enabled = false;
                btn_OspRayRemove.Enabled = false;

                comboBox_RenderStyle.Enabled = true;
            }
            else
            {
                comboBox_Renderer.Width = comboBox_ViewFrom.Width;
                btn_OspRayUseCurrent.Enabled = true;
                btn_OspRayRemove.Enabled = true;

                comboBox_RenderStyle.Enabled = false;
            }

            // Without a fixed resolution the free-resolution panel is shown and zoom-to-extents is
            // forced on and locked.
            if(selectedProfile.FixedResolution) {
                pnl_FreeRes.Visible = false;
                pnl_FixedRes.Visible = true;
                checkBox_ZoomToExtents.Enabled = true;
            } else {
                pnl_FreeRes.Visible = true;
                pnl_FixedRes.Visible = false;

                checkBox_ZoomToExtents.Checked = true;
                checkBox_ZoomToExtents.Enabled = false;
            }

            // Predefined profiles get both editing panels disabled, so their values cannot be
            // changed through this dialog.
            if (selectedProfile.Predefined)
            {
                pnl_StandardProfile.Enabled = false;
                pnl_EditProfile.Enabled = false;
            }
            else
            {
                pnl_StandardProfile.Enabled = true;
                pnl_EditProfile.Enabled = true;
            }

            // ViewFrom values above 6 are resolved through CameraName to a planner camera, and the
            // orthographic flag is synced from that camera's projection. If no camera has that
            // name, the profile and combobox fall back to index 6, which requires ViewFrom to hold
            // at least seven items.
            if (selectedProfile.ViewFrom > 6)
            {
                CameraEntity camera = Planner.Document.Cameras.GetCameraByName(selectedProfile.CameraName);
                if(camera != null) {
                    if (camera.Projection == CameraProjection.Orthographic)
                    {
                        selectedProfile.Orthographic = true;
                        checkBox_Orthographic.Checked = true;
                    } else {
                        selectedProfile.Orthographic = false;
                        checkBox_Orthographic.Checked = false;
                    }
                } else {
                    selectedProfile.ViewFrom = 6;
                    comboBox_ViewFrom.SelectedIndex = 6;
                }
            }
        }
        #endregion

        #region Enviro
        /// <summary>
        /// Saves the current planning as a temporary planner file with all cameras removed, then
        /// restores the cameras from the string captured first. The restore runs before the result
        /// is checked, so cameras come back even when saving fails. Afterwards the working
        /// directory is set to the desktop directory either way. Returns the result of
        /// SavePlanning.
        /// </summary>
        private bool SaveCurrentPlanningAsTemplateForOSPRay(string templateFile)
        {
            string savedCameras = Utils.SavePlannerCameras();

            foreach (CameraEntity camera in Planner.Document.Cameras.GetAllCameras())
            {
                // Only cameras that can be found again by name are deleted.
                CameraEntity tmpCamera = Planner.Document.Cameras.GetCameraByName(camera.Name);
                if (tmpCamera != null)
                {
                    Planner.Document.Cameras.DeleteCamera(camera);
                }
            }

            bool res = Planner.Document.SavePlanning(templateFile, DocumentFileFormat.DocumentFileFormatPlannerTemporaryFile, true);
            Utils.LoadPlannerCameras(savedCameras);
            Directory.SetCurrentDirectory(Utils.GetDesktopDir());
            if (!res)
                return false;

            return true;
        }
        #endregion

        /// <summary>
        /// Repaints only the OBX tree; the MAN tree is not touched.
        /// </summary>
        private void UpdateObjects()
        {
            pelnezaTVOBX.Invalidate();
        }

        #region ConfigProfiles
        /// <summary>
        /// Creates a new config as a copy of the config shown in comboBox_Config, or of a fresh
        /// GCPConfigs when that one cannot be loaded. copyStr keeps the source name before the
        /// user's new name is written onto copyConfig, and CreateConfigFrom receives both. Cancel
        /// in the name dialog returns before anything is created.
        /// </summary>
        private void NewConfig()
        {
            GCPConfigs newConfig = new GCPConfigs();
            GCPConfigs copyConfig = PluginMain.FProfileManager.LoadConfig(comboBox_Config.Text);
            string copyStr = String.Empty;
            if (copyConfig == null)
                copyConfig = newConfig;
            if (copyConfig != null)
                copyStr = copyConfig.Name;

            using (RenameProfile r = new RenameProfile())
            {
                r.Text = Res.Res.sMsg_Profile_NewProfile;
                r.lbl_Profile.Text = Res.Res.sMsg_Profile_ProfileName;
                r.textBox_Profile.Text = Res.Res.sMsg_Profile_NewConfigProfile;
                r.ShowDialog();
                if (r.DialogResult == DialogResult.Cancel)
                    return;

                copyConfig.Name = r.textBox_Profile.Text;
            }
            newConfig = PluginMain.FProfileManager.CreateConfigFrom(copyConfig, copyStr);
            if (newConfig == null)
                return;

            // reload profile list
            PluginMain.FProfileManager.GetConfigs();
            comboBox_Config.Items.Clear();
            foreach (string profile in PluginMain.FProfileManager.Configs)
            {
                comboBox_Config.Items.Add(profile);
            }

            // load new profile
            if (PluginMain.FProfileManager.Configs.Count > 0)
            {
                // The new config is selected by name after the list rebuild, and copyConfig is
                // reloaded so the check below uses the stored config.
                comboBox_Config.Text = newConfig.Name;
                copyConfig = PluginMain.FProfileManager.LoadConfig(newConfig.Name);
            }

            // Gathers the distinct config names already assigned to catalogs of the current
            // project type; if the new config is not among them, the user is told it still has to
            // be assigned.
            List<string> configList = new List<string>();
            var prjType = PluginMain.AppSettings.ProjectType;
            if(prjType == PRJType.MAN) {
                foreach(GCPMan obj in PluginMain.listAllCatalogsInTree) {
                    if(!configList.Contains(obj.Config))
                        configList.Add(obj.Config);
                }
            } else if(prjType == PRJType.OBX) {
                foreach(GCPManOBX obj in PluginMain.obxCatalogsToSave) {
                    if(!configList.Contains(obj.Config))
                        configList.Add(obj.Config);
                }
            }
            if(copyConfig != null && !configList.Contains(copyConfig.Name))
                MessageBox.Show(string.Format(Res.Res.sMsg_Profile_ProfileNotYetAssigned + Environment.NewLine + Environment.NewLine + Res.Res.sMsg_Profile_ProfileAssignToArticle, copyConfig.Name), Res.Res.sMsg_Profile_Profile, MessageBoxButtons.OK, MessageBoxIcon.Information);

            if (PluginMain.AppSettings.IsProjectOpened())
            {
                PluginMain.AppSettings.SetSaved(false);
                UpdateUI();
                UpdateUI_SetProjectName();
            }
        }

        /// <summary>
        /// Renames the selected config through the profile manager, which reports the new name
        /// through its out parameter. oldName is captured first because the combobox text is
        /// replaced during the reload. UpdateConfigName then receives both names so items using the
        /// old name can be updated.
        /// </summary>
        private void RenameConfig()
        {
            if (comboBox_Config.SelectedIndex < 0)
                return;

            var oldName = comboBox_Config.Text;
            PluginMain.FProfileManager.GetProjectConfigsDir();
            var newName = string.Empty;
            if(!PluginMain.FProfileManager.RenameConfig(comboBox_Config.Text, out newName))
                return;

            // reload profile list
            PluginMain.FProfileManager.GetConfigs();
            comboBox_Config.Items.Clear();
            foreach (string profile in PluginMain.FProfileManager.Configs)
            {
                comboBox_Config.Items.Add(profile);
            }

            // load renamed profile
            if (PluginMain.FProfileManager.Configs.Count > 0)
            {
                comboBox_Config.Text = newName;
                PluginMain.FProfileManager.LoadConfig(newName);
            }

            UpdateConfigName(oldName, newName);

            if (PluginMain.AppSettings.IsProjectOpened())
            {
                PluginMain.AppSettings.SetSaved(false);
                UpdateUI();
                UpdateUI_SetProjectName();
            }
        }

        /// <summary>
        /// Copies a .dat config chosen by the user into the project config folder. It requires an
        /// open project and otherwise only shows an info message. The dialog starts in the global
        /// profiles folder, and the target name is the source file name plus
        /// FProfileManager.configExt.
        /// </summary>
        private void ImportConfig()
        {
            bool isGlobalProfile = !PluginMain.AppSettings.IsProjectOpened();
            if (isGlobalProfile)
            {
                MessageBox.Show(Res.Res.sMsg_Profile_ImportProfileInfo, Res.Res.sMsg_Profile_ImportProfile, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            string importPath = string.Empty;
            using (OpenFileDialog openFileDialog1 = new OpenFileDialog())
            {
                openFileDialog1.InitialDirectory = PluginMain.AppSettings.GetGlobalProfilesPath();
                openFileDialog1.DefaultExt = "dat";
                openFileDialog1.Filter = "Config profile (*.dat)|*.dat";
                if (openFileDialog1.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return;
                importPath = openFileDialog1.FileName;
            }

            if (!File.Exists(importPath))
                return;

            var newProfileName = Path.GetFileNameWithoutExtension(importPath);
            var targetFile = Path.Combine(PluginMain.FProfileManager.GetProjectConfigsDir(), newProfileName + PluginMain.FProfileManager.configExt);

            // target file exists
            if (File.Exists(targetFile))
            {
                // Repeats until the target name is free. Example: A exists, the user enters A2; if
                // A2 exists too, the prompt appears again. Cancel aborts the import without
                // copying.
                do
                {
                    // already exists - rename needed!
                    MessageBox.Show(string.Format(Res.Res.sMsg_Profile_ProfileAlreadyExist, newProfileName));
                    using (RenameProfile r = new RenameProfile())
                    {
                        r.Text = Res.Res.sMsg_Profile_RenameProfile;
                        r.lbl_Profile.Text = Res.Res.sMsg_Profile_NewProfileName;
                        r.textBox_Profile.Text = newProfileName;
                        r.ShowDialog();
                        if (r.DialogResult == DialogResult.Cancel)
                            return;
                        newProfileName = r.textBox_Profile.Text;
                    }
                    targetFile = Path.Combine(PluginMain.FProfileManager.GetProjectConfigsDir(), newProfileName + PluginMain.FProfileManager.configExt);
                } while (File.Exists(targetFile));
            }

            // Any copy failure shows an error and stops before the list is reloaded.
            try
            {
                File.Copy(importPath, targetFile);
            }
            catch
            {
                MessageBox.Show(Res.Res.sMsg_Profile_ImportProfileError, Res.Res.sMsg_Profile_ImportProfile, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // reload profile list
            PluginMain.FProfileManager.GetConfigs();
            comboBox_Config.Items.Clear();
            foreach (string profile in PluginMain.FProfileManager.Configs)
            {
                comboBox_Config.Items.Add(profile);
            }

            // load new profile
            GCPConfigs config = null;
            if (PluginMain.FProfileManager.Configs.Count > 0)
            {
                comboBox_Config.Text = newProfileName;
                config = PluginMain.FProfileManager.LoadConfig(newProfileName);
            }

            if (PluginMain.AppSettings.IsProjectOpened())
            {
                PluginMain.AppSettings.SetSaved(false);
                UpdateUI();
                UpdateUI_SetProjectName();
            }
            MessageBox.Show(string.Format(Res.Res.sMsg_Profile_ImportSuccesfully), Res.Res.sMsg_Profile_ImportProfile, MessageBoxButtons.OK, MessageBoxIcon.Information);

            // The global case returned early, so isGlobalProfile is false here and this check
            // always runs.
            if (!isGlobalProfile)
            {
                List<string> configList = new List<string>();
                foreach(GCPMan obj in PluginMain.listAllCatalogsInTree) {
                    // MAN catalog configs are collected without empty names and the "varies"
                    // placeholder; OBX configs are appended unfiltered, which is harmless because
                    // the list is only used with Contains.
                    if(!string.IsNullOrEmpty(obj.Config) && obj.Config != BRAMETRA.X3gPlugin.GCPlugin.Res.Res.sMsg_ConfigVaries) {
                        if(!configList.Contains(obj.Config))
                            configList.Add(obj.Config);
                    }
                }
                if (PluginMain.AppSettings.ProjectType == PRJType.OBX)
                    configList.AddRange(PluginMain.obxCatalogsToSave.Select(obj => obj.Config));
                if(config != null && !configList.Contains(config.Name))
                    MessageBox.Show(string.Format(Res.Res.sMsg_Profile_ProfileNotYetAssigned + Environment.NewLine + Environment.NewLine + Res.Res.sMsg_Profile_ProfileAssignToArticle, config.Name), Res.Res.sMsg_Profile_Profile, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// Copies the selected config from the project config folder to the global profiles folder
        /// under the same name. If a file of that name already exists there, the user is asked for
        /// another target name until a free one is given. The source file is never renamed.
        /// </summary>
        private void ExportConfig()
        {
            var filename = comboBox_Config.Text;
            if (string.IsNullOrEmpty(filename))
                return;

            var newProfileName = filename;
            var sourceFile = Path.Combine(PluginMain.FProfileManager.GetProjectConfigsDir(), filename + PluginMain.FProfileManager.configExt);
            var targetFile = Path.Combine(PluginMain.FProfileManager.GetGlobalProfilesDir(), filename + PluginMain.FProfileManager.configExt);

            // target file exists
            if (File.Exists(targetFile))
            {
                do
                {
                    // already exists - rename needed!
                    MessageBox.Show(string.Format(Res.Res.sMsg_Profile_ProfileAlreadyExist, newProfileName));
                    using (RenameProfile r = new RenameProfile())
                    {
                        r.Text = Res.Res.sMsg_Profile_RenameProfile;
                        r.lbl_Profile.Text = Res.Res.sMsg_Profile_NewProfileName;
                        // Each rename prompt starts from the original config name, not the last
                        // name entered.
                        r.textBox_Profile.Text = filename;
                        r.ShowDialog();
                        if (r.DialogResult == DialogResult.Cancel)
                            return;
                        newProfileName = r.textBox_Profile.Text;
                    }
                    sourceFile = Path.Combine(PluginMain.FProfileManager.GetProjectConfigsDir(), filename + PluginMain.FProfileManager.configExt);
                    targetFile = Path.Combine(PluginMain.FProfileManager.GetGlobalProfilesDir(), newProfileName + PluginMain.FProfileManager.configExt);
                } while (File.Exists(targetFile));
            }

            // A failed copy shows an error and skips the success message, which names the global
            // folder.
            try
            {
                File.Copy(sourceFile, targetFile);
            }
            catch
            {
                MessageBox.Show(Res.Res.sMsg_Profile_ExportProfileError, Res.Res.sMsg_Profile_ExportProfile, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            MessageBox.Show(string.Format(Res.Res.sMsg_Profile_ExportSuccesfully, PluginMain.FProfileManager.GetGlobalProfilesDir()), Res.Res.sMsg_Profile_ExportProfile, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Deletes the selected config after confirmation and then reselects a neighbour, using the
        /// same index rule as DeleteProfile. Example: deleting index 1 of 3 keeps index 1, now the
        /// former third entry.
        /// </summary>
        private void DeleteConfig()
        {
            if (comboBox_Config.SelectedIndex < 0)
                return;

            DialogResult res = MessageBox.Show(string.Format(Res.Res.sMsg_Profile_DeleteProfileQuestion, comboBox_Config.Text), Res.Res.sMsg_Profile_DeleteProfile, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (res == System.Windows.Forms.DialogResult.No)
                return;

            var curIndex = comboBox_Config.SelectedIndex;
            if (!PluginMain.FProfileManager.DeleteConfig(comboBox_Config.Text))
                return;

            // reload profile list
            PluginMain.FProfileManager.GetConfigs();
            comboBox_Config.Items.Clear();
            foreach (string profile in PluginMain.FProfileManager.Configs)
            {
                comboBox_Config.Items.Add(profile);
            }
            // selectedConfig is cleared first, so an empty list passes null on to GetConfig and
            // SetConfig.
            selectedConfig = null;
            // load first profile
            if (PluginMain.FProfileManager.Configs.Count > 0)
            {
                if (PluginMain.FProfileManager.Configs.Count > curIndex) {
                    comboBox_Config.SelectedIndex = curIndex;
                } else {
                    comboBox_Config.SelectedIndex = PluginMain.FProfileManager.Configs.Count - 1;
                }
                selectedConfig = PluginMain.FProfileManager.LoadConfig(comboBox_Config.Text);
            }
            GetConfig(selectedConfig);

            // The reselected config, possibly null, is applied to the nodes selected in the tree
            // that matches the project type, and that tree is repainted.
            var prjType = PluginMain.AppSettings.ProjectType;
            if(prjType == PRJType.MAN && pelnezaTVMAN != null) {
                SetConfig(pelnezaTVMAN.SelectedNodes, selectedConfig);
                pelnezaTVMAN.Invalidate();
            } else if(prjType == PRJType.OBX && pelnezaTVOBX != null) {
                SetConfig(pelnezaTVOBX.SelectedNodes, selectedConfig);
                pelnezaTVOBX.Invalidate();
            }

            if (PluginMain.AppSettings.IsProjectOpened())
            {
                PluginMain.AppSettings.SetSaved(false);
                UpdateUI();
                UpdateUI_SetProjectName();
            }
        }
        #endregion

    }
}
