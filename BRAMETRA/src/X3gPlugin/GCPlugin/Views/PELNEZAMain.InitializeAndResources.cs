/*
 * Handles the tree view's clicks, initializes the form, fills the localized labels and combo
 * boxes, and checks resolution edits made to the selected profile. A left or right click in the
 * tree loads the profile and config that fit the selected nodes into the editing controls. A right
 * click also rebuilds the context menu. The noPreview flag is raised while those values are pushed
 * into the controls and lowered afterwards. Settings are loaded before the profile list is built
 * because profile loading reads IsProjectOpened to choose between global and project profiles. The
 * shared fields selectedProfile and selectedConfig hold what the double-click handler and the
 * resolution setters work on, and each resolution setter saves the profile and marks an open
 * project unsaved.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using BRAMETRA.X3gPlugin.GCPlugin.Properties;
using BRAMETRA.X3gPlugin.GCPlugin.Res;
using BRAMETRA.X3gPlugin.GCPlugin.Utilities;
using ImageMagick;
using X3g.Plugin;
using MessageBox = System.Windows.Forms.MessageBox;

namespace BRAMETRA.X3gPlugin.GCPlugin.Views
{
    public partial class PELNEZAMain : Form
    {
        #region TreeView

        /// <summary>
        /// A right click throws away the previous context menu and builds a new one that fits the
        /// current selection. A left click only reloads the profile and config into the controls.
        /// Any other button does nothing.
        /// </summary>
        private void PelnezaTVOBX_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                //------ Right click ------
                pelnezaTVOBX.ContextMenuStrip?.Dispose();
                // Clearing the reference here means that the early return below for an empty
                // selection leaves the tree with no context menu at all, not with a stale one.
                pelnezaTVOBX.ContextMenuStrip = null;

                IList selNodes = pelnezaTVOBX.SelectedNodes;

                if (selNodes.Count == 0)
                {
                    return;
                }

                //Refresh preview and resolution
                Utils.ClearImage(pictureBox_Preview, lbl_Resolution);

                // Each pass overwrites the flag, so it ends up holding the isArticle value of the
                // last selected node. A node whose Tag is not a GCPManOBX makes the cast throw.
                bool isArticle = false;
                foreach (var selectedItem in selNodes)
                {
                    isArticle = ((GCPManOBX)((TreeNode)selectedItem).Tag).isArticle;
                }

                //-------
                var itemGetProps = new ToolStripMenuItem();
                // Every menu item is created up front. Which of them reach the menu depends on the
                // selection count, isArticle, the profile's renderer and the filter state, all
                // checked further down.
                itemGetProps.Text = Res.Res.sMsg_MenuItem_GetProperties;
                itemGetProps.ToolTipText = Res.Res.sMsg_MenuItem_ToolTip_GetProperties;
                itemGetProps.Image = Resources.acProfileImport_16;
                itemGetProps.Click += TStripMenuItemGetProperties_Click;

                var itemClear = new ToolStripMenuItem();
                itemClear.Text = Res.Res.sMsg_MenuItem_ClearConfigProfile;
                itemClear.ToolTipText = Res.Res.sMsg_MenuItem_ToolTip_ClearConfigProfile;
                itemClear.Image = Resources.acProfileImport_16;
                itemClear.Click += TStripMenuItemClearConfigProfile_Click;

                var itemInsert = new ToolStripMenuItem();
                itemInsert.Text = Res.Res.sMsg_MenuItem_InsertArticle;
                itemInsert.ToolTipText = Res.Res.sMsg_MenuItem_ToolTip_InsertArticle;
                itemInsert.Image = Resources.acProfileImport_16;
                itemInsert.Click += TStripMenuItemInsertArticle_Click;

                var itemOpenTemplate = new ToolStripMenuItem();
                itemOpenTemplate.Text = Res.Res.sMsg_MenuItem_OpenTemplate;
                itemOpenTemplate.ToolTipText = Res.Res.sMsg_MenuItem_ToolTip_OpenTemplate;
                itemOpenTemplate.Image = Resources.acProfileImport_16;
                itemOpenTemplate.Click += TStripMenuItemOpenTemplate_Click;
 
                var itemViewManId = new ToolStripMenuItem();
                // The four view toggles start checked or unchecked from the current AppSettings
                // flags, and each one gets both a Click and a CheckedChanged handler.
                itemViewManId.Checked = PluginMain.AppSettings.viewManId;
                itemViewManId.Text = Res.Res.sMsg_MenuItem_ViewManId;
                itemViewManId.Click += TStripMenuItemViewManId_Click;
                itemViewManId.CheckedChanged += TStripMenuItemViewManId_CheckedChanged;

                var itemViewProgId = new ToolStripMenuItem();
                itemViewProgId.Checked = PluginMain.AppSettings.viewProgId;
                itemViewProgId.Text = Res.Res.sMsg_MenuItem_ViewProgId;
                itemViewProgId.Click += TStripMenuItemViewProgId_Click;
                itemViewProgId.CheckedChanged += TStripMenuItemViewProgId_CheckedChanged;

                var itemViewArtNr = new ToolStripMenuItem();
                itemViewArtNr.Checked = PluginMain.AppSettings.viewArtNr;
                itemViewArtNr.Text = Res.Res.sMsg_MenuItem_ViewArtNr;
                itemViewArtNr.Click += TStripMenuItemViewArtNr_Click;
                itemViewArtNr.CheckedChanged += TStripMenuItemViewArtNr_CheckedChanged;

                var itemViewShortText = new ToolStripMenuItem();
                itemViewShortText.Checked = PluginMain.AppSettings.viewShortText;
                itemViewShortText.Text = Res.Res.sMsg_MenuItem_ViewShortText;
                itemViewShortText.Click += TStripMenuItemViewShortText_Click;
                itemViewShortText.CheckedChanged += TStripMenuItemViewShortText_CheckedChanged;


                var itemCollapseAll = new ToolStripMenuItem();
                itemCollapseAll.Text = Res.Res.sMsg_MenuItem_CollapseAll;
                itemCollapseAll.Image = Resources.acCollapseAll;
                itemCollapseAll.Click += TStripMenuItemCollapseAll_Click;

                var itemExpendAll = new ToolStripMenuItem();
                itemExpendAll.Text = Res.Res.sMsg_MenuItem_ExpandAll;
                itemExpendAll.Image = Resources.acExpandAll;
                itemExpendAll.Click += TStripMenuItemExpandAll_Click;

                var itemCheckAll = new ToolStripMenuItem();
                // When IsTreeFiltered reports a filter, the check-all and uncheck-all items take
                // their filtered wording. Their click handlers stay the same in both cases.
                if (IsTreeFiltered())
                {
                    itemCheckAll.Text = Res.Res.sMsg_MenuItem_CheckAllFiltered;
                }
                else
                {
                    itemCheckAll.Text = Res.Res.sMsg_MenuItem_CheckAll;
                }
                itemCheckAll.Image = Resources.acCheckAll;
                itemCheckAll.Click += TStripMenuItemCheckAll_Click;

                var itemUnCheckAll = new ToolStripMenuItem();
                if (IsTreeFiltered())
                {
                    itemUnCheckAll.Text = Res.Res.sMsg_MenuItem_UncheckAllFiltered;
                }
                else
                {
                    itemUnCheckAll.Text = Res.Res.sMsg_MenuItem_UncheckAll;
                }
                itemUnCheckAll.Image = Resources.acUnCheckAll;
                itemUnCheckAll.Click += TStripMenuItemUnCheckAll_Click;


                //----
                ContextMenuStrip ctxMenuStrip = new ContextMenuStrip();
                // noPreview stays true while the profile and config for the selection are written
                // into the controls. It goes back to false only after both have been loaded.
                noPreview = true;

                // When no project is open, profiles are resolved from the global set. Otherwise
                // they come from the project's own set.
                bool isGlobalProfile = !(PluginMain.AppSettings.IsProjectOpened());

                // GetProfileState turns the selected nodes into one profile name for LoadProfile.
                // A null result sends the code to the fallback branch below.
                String profileState = GetProfileState(selNodes);
                GCPProfile thisProfile = PluginMain.FProfileManager.LoadProfile(profileState, isGlobalProfile);
                if (thisProfile != null)
                {
                    GetProfile(thisProfile);
                }
                else
                {
                    // This should really never happen!
                    MessageBox.Show(string.Format(Res.Res.sMsg_Profile_MissingProfileInfoRender, profileState),
                        Res.Res.sMsg_Profile_MissingProfiles, MessageBoxButtons.OK, MessageBoxIcon.Information);

                    // The fallback loads the first predefined profile, shows it, and assigns it to
                    // every selected node. Inside a project this changes project data, so the
                    // project is marked unsaved and the title and UI are refreshed.
                    String defaultProfile = PluginMain.FProfileManager.predefinedProfiles[0];
                    thisProfile = PluginMain.FProfileManager.LoadProfile(defaultProfile, isGlobalProfile);
                    GetProfile(thisProfile);
                    SetProfile(pelnezaTVOBX.SelectedNodes, thisProfile);
                    if (!isGlobalProfile)
                    {
                        PluginMain.AppSettings.SetSaved(false);
                        UpdateUI();
                        UpdateUI_SetProjectName();
                    }
                }

                // Config loading has no null fallback. GetConfig receives whatever LoadConfig
                // returns for the selection's config name.
                String configState = GetConfigState(selNodes);
                GCPConfigs configs = PluginMain.FProfileManager.LoadConfig(configState);
                GetConfig(configs);

                noPreview = false;

                // Insert appears only for exactly one selected article. Open Template also needs
                // renderer 1, which is the OSPRay entry that LoadResources puts at index 1, after
                // OpenGL, only when OSPRay is licensed.
                if (selNodes.Count == 1 & isArticle)
                {
                    ctxMenuStrip.Items.Add(itemInsert);
                    if (thisProfile.Renderer == 1 && PluginMain.FCIGLicense.IsOSPRayLicensed)
                    {
                        ctxMenuStrip.Items.Add(itemOpenTemplate);
                    }
                }

                // The filtered and unfiltered layouts differ only in the collapse-all and
                // expand-all items and their separator. Those are left out while the tree is
                // filtered.
                if (!pelnezaTVOBX.Filtered)
                {
                    ctxMenuStrip.Items.Add(itemGetProps);
                    // The count is always above zero here because of the earlier return, so this
                    // separator depends on isArticle alone.
                    if (selNodes.Count > 0 & isArticle) ctxMenuStrip.Items.Add(new ToolStripSeparator());
                    ctxMenuStrip.Items.Add(itemClear);
                    ctxMenuStrip.Items.Add(new ToolStripSeparator());
                    ctxMenuStrip.Items.Add(itemViewManId);
                    ctxMenuStrip.Items.Add(itemViewProgId);
                    ctxMenuStrip.Items.Add(itemViewArtNr);
                    ctxMenuStrip.Items.Add(itemViewShortText);
                    ctxMenuStrip.Items.Add(new ToolStripSeparator());
                    ctxMenuStrip.Items.Add(itemCollapseAll);
                    ctxMenuStrip.Items.Add(itemExpendAll);
                    ctxMenuStrip.Items.Add(new ToolStripSeparator());
                    ctxMenuStrip.Items.Add(itemCheckAll);
                    ctxMenuStrip.Items.Add(itemUnCheckAll);
                }
                else
                {
                    ctxMenuStrip.Items.Add(itemGetProps);
                    if (selNodes.Count > 0 & isArticle) ctxMenuStrip.Items.Add(new ToolStripSeparator());
                    ctxMenuStrip.Items.Add(itemClear);
                    ctxMenuStrip.Items.Add(new ToolStripSeparator());
                    ctxMenuStrip.Items.Add(itemViewManId);
                    ctxMenuStrip.Items.Add(itemViewProgId);
                    ctxMenuStrip.Items.Add(itemViewArtNr);
                    ctxMenuStrip.Items.Add(itemViewShortText);
                    ctxMenuStrip.Items.Add(new ToolStripSeparator());
                    ctxMenuStrip.Items.Add(itemCheckAll);
                    ctxMenuStrip.Items.Add(itemUnCheckAll);
                }
                pelnezaTVOBX.ContextMenuStrip = ctxMenuStrip;
                return;
            }

            // Left click
            if (e.Button == MouseButtons.Left)
            {
                // The same profile and config loading as for a right click, but without the
                // null-profile fallback. When no profile is found, the controls keep showing the
                // values they had before.
                IList selNodes = pelnezaTVOBX.SelectedNodes;

                if (selNodes.Count == 0) return;

                Utils.ClearImage(pictureBox_Preview, lbl_Resolution);

                noPreview = true;
                bool isGlobalProfile = !(PluginMain.AppSettings.IsProjectOpened());
                string profileState = GetProfileState(selNodes);
                GCPProfile thisProfile = PluginMain.FProfileManager.LoadProfile(profileState, isGlobalProfile);
                if (thisProfile != null)
                {
                    GetProfile(thisProfile);
                }
                string configState = GetConfigState(selNodes);
                GCPConfigs configs = PluginMain.FProfileManager.LoadConfig(configState);
                GetConfig(configs);

                noPreview = false;
            }
        }

        #endregion

        #region Managers

        /// <summary>
        /// Reloads the profile and config named by the two combo boxes' current text, not by the
        /// clicked node. It stores them in selectedProfile and selectedConfig and then asks
        /// LoadPreview to render with that profile.
        /// </summary>
        private void PelnezaTVOBX_DoubleClick(object sender, EventArgs e)
        {
            bool isGlobalProfile = !(PluginMain.AppSettings.IsProjectOpened());
            selectedProfile = PluginMain.FProfileManager.LoadProfile(comboBox_Profile.Text, isGlobalProfile);
            GetProfile(selectedProfile);
            selectedConfig = PluginMain.FProfileManager.LoadConfig(comboBox_Config.Text);
            GetConfig(selectedConfig);

            LoadPreview(true, selectedProfile);
        }

        /// <summary>
        /// Each control is hidden before it is disposed, and each field is set to null so later
        /// code can tell that it is gone. Either control may already be null when this runs.
        /// </summary>
        private void DeletePelnezaTvOBX()
        {
            if (ucpcOBX != null)
            {
                ucpcOBX.Visible = false;
                ucpcOBX.Dispose();
            }

            ucpcOBX = null;

            if (pelnezaTVOBX != null)
            {
                pelnezaTVOBX.Visible = false;
                pelnezaTVOBX.Dispose();
            }

            pelnezaTVOBX = null;
        }

        #endregion

        #region General

        /// <summary>
        /// Steps run in this order: subscribe to the plugin log, set the localized texts, load
        /// global and then project settings, build the menu, and then load the profiles, which
        /// depend on the settings just loaded.
        /// </summary>
        private void Initialize()
        {
            DoubleBuffered = true;
            GCPPluginLog.Logging += GCPPluginLog_Logging;

            // -------
            LoadResources();

            // load settings
            PluginMain.AppSettings.LoadGlobalSettings();
            PluginMain.AppSettings.LoadProjectSettings();


            // artGeoMode is changed only when InsertArticle2D is set. If it is not set, PluginMain
            // keeps whatever mode it already holds.
            if (PluginMain.AppSettings.InsertArticle2D)
            {
                PluginMain.artGeoMode = ArticleGeometryMode.ShowAs2DArticle;
            }

            BuildMenu(menuStripGC);

            labelManufact.Text = string.Empty;
            labelArticle.Text = string.Empty;
            lbl_Resolution.Text = string.Empty;
            progressBar1.Visible = false;

            InitializeProfiles();

            // The properties panel is placed exactly over the profile panel, so the two take turns
            // in the same spot on the form.
            pnl_Props.Location = pnl_Profile.Location;
            btn_EditProps.Image = Resources.acProfile;

            Utils.ClearImage(pictureBox_Preview, lbl_Resolution);

            // Startup menu state: New and Open are enabled, while Save, Save As, Close and Export
            // Start are disabled.
            SetMenuItemNew(true);
            SetMenuItemOpen(true);
            SetMenuItemSave(false);
            SetMenuItemSaveAs(false);
            SetMenuItemClose(false);
            SetMenuItemExportStart(false);

            UpdateUI();
            UpdateUI_SetProjectName();
            UpdateUI_ExportClear();

            progressBar_Render.Visible = false;
            progressBar_RenderAll.Visible = false;
        }

        /// <summary>
        /// Asks the manager for the profile list in global or project scope and refills the combo
        /// from it. LoadResources runs again after GetCamerasFromProfiles, so every combo is
        /// rebuilt. When the list is empty nothing is selected, and selectedProfile keeps its
        /// earlier value.
        /// </summary>
        private void InitializeProfiles()
        {
            bool isGlobalProfile = !(PluginMain.AppSettings.IsProjectOpened());

            PluginMain.FProfileManager.GetProfiles(isGlobalProfile);
            comboBox_Profile.Items.Clear();

            foreach (String profile in PluginMain.FProfileManager.Profiles)
            {
                comboBox_Profile.Items.Add(profile);
            }

            Utils.GetCamerasFromProfiles();

            LoadResources();

            if (comboBox_Profile.Items.Count > 0)
            {
                comboBox_Profile.SelectedIndex = 0;
                selectedProfile = PluginMain.FProfileManager.LoadProfile(comboBox_Profile.Text, isGlobalProfile);
                GetProfile(selectedProfile);
            }
        }

        /// <summary>
        /// Refills the config combo from the manager and leaves it with no selection (index -1), so
        /// the user has to pick a config.
        /// </summary>
        private void InitializeConfigs()
        {
            PluginMain.FProfileManager.GetConfigs();
            comboBox_Config.Items.Clear();

            foreach (String config in PluginMain.FProfileManager.Configs)
            {
                comboBox_Config.Items.Add(config);
            }

            comboBox_Config.SelectedIndex = -1;
        }

        /// <summary>
        /// Gathers the profile name of every catalog in the tree and asks the manager which of them
        /// are missing. The user is offered an import only when exactly one is missing, and the
        /// file is then copied from the global profiles directory into the project's.
        /// </summary>
        private void ImportDefaultProfile()
        {
            // True when no project file is set yet. The flag is passed as the global-scope
            // argument to GetMissingProfiles, GetProfiles and LoadProfile.
            bool bIsNewProject = (string.IsNullOrEmpty(PluginMain.AppSettings.ProjectFile));

            List<string> artProfiles = new List<string>();

            foreach (GCPMan gcpMan in PluginMain.listAllCatalogsInTree)
            {
                artProfiles.Add(gcpMan.Profile);
            }

            List<string> listNotInProject = PluginMain.FProfileManager.GetMissingProfiles(artProfiles, bIsNewProject);

            if (listNotInProject.Count == 1)
            {
                string importProfile = listNotInProject[0];

                if (MessageBox.Show("The new project was created with a default profile different from standard profiles.\n" +
                                    "Do you want to import this profile in the project?"
                                    , Res.Res.sMsg_Profile_MissingProfiles, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                                   MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    // Copy
                    string src = Path.Combine(PluginMain.FProfileManager.GetGlobalProfilesDir(), importProfile + PluginMain.FProfileManager.profileExt);
                    string dst = Path.Combine(PluginMain.FProfileManager.GetProjectProfilesDir(), importProfile + PluginMain.FProfileManager.profileExt);
                    // File.Copy does not overwrite, so it throws when the target already exists.
                    // That exception and any other are discarded, and the combo is refreshed
                    // anyway.
                    try { System.IO.File.Copy(src, dst); }
                    catch { }

                    // Refresh Profiles ComboBox
                    PluginMain.FProfileManager.GetProfiles(bIsNewProject);
                    comboBox_Profile.Items.Clear();
                    foreach (String profile in PluginMain.FProfileManager.Profiles)
                    {
                        comboBox_Profile.Items.Add(profile);
                    }

                    // Select the imported Profile
                    if (PluginMain.FProfileManager.Profiles.Count > 0)
                    {
                        // selectedProfile is loaded directly here. GetProfile is not called in
                        // this method, so the editing controls are not refreshed by it.
                        comboBox_Profile.Text = importProfile;
                        selectedProfile = PluginMain.FProfileManager.LoadProfile(importProfile, bIsNewProject);
                    }
                }
            }
        }

        #endregion

        #region Resources

        /// <summary>
        /// Sets the window title from the plugin description and version, then all localized
        /// labels. The renderer combo always holds OpenGL at index 0 and holds OSPRay at index 1
        /// only when licensed, and other code reads Renderer as that index.
        /// </summary>
        private void LoadResources()
        {
            // -------
            Text = Planner.Plugin.X3gGetDescription() + " " + Planner.Plugin.X3gGetVersion();

            // ------- Search
            lbl_Search.Text = Res.Res.sMsg_Search;

            btn_Search.Text = Res.Res.sMsg_Search_Filter;
            btn_Reset.Text = Res.Res.sMsg_Search_ClearFilter;

            // ------- Profiles
            lbl_Profile_Profile.Text = Res.Res.sMsg_Profile_Profile;
            lbl_Profile_View.Text = Res.Res.sMsg_Profile_View;
            lbl_Profile_RenderStyle.Text = Res.Res.sMsg_Profile_RenderStyle;
            lbl_Profile_ImageFormat.Text = Res.Res.sMsg_Profile_ImageFormat;
            lbl_Profile_Resolution.Text = Res.Res.sMsg_Profile_Resolution;
            lbl_Profile_MaxRes.Text = Res.Res.sMsg_Profile_MaxResolution;

            checkBox_Transparent.Text = Res.Res.sMsg_Profile_Transparent;
            checkBox_ZoomToExtents.Text = Res.Res.sMsg_Profile_ZoomToExtents;
            checkBox_ShadowPlane.Text = Res.Res.sMsg_Profile_ShowShadowPlane;
            checkBox_Orthographic.Text = Res.Res.sMsg_Profile_Orthographic;

            comboBox_Renderer.Items.Clear();
            comboBox_Renderer.Items.Add(Res.Res.sMsg_Renderer_OpenGL);
            if (PluginMain.FCIGLicense.IsOSPRayLicensed)
            {
                comboBox_Renderer.Items.Add(Res.Res.sMsg_Renderer_OSPRay);
            }

            LoadResourcesViewFrom();
            LoadResourcesRenderStyle();

            // The shadow-plane and orthographic boxes are reset to unchecked every time resources
            // are reloaded, including the reload from InitializeProfiles.
            checkBox_ShadowPlane.Checked = false;
            checkBox_Orthographic.Checked = false;

            comboBox_ImageFormat.Items.Clear();
            comboBox_ImageFormat.Items.Add(Res.Res.sMsg_ImageFormatJpg);
            comboBox_ImageFormat.Items.Add(Res.Res.sMsg_ImageFormatPng);

            // ------- Configs
            lbl_Profile_Config.Text = Res.Res.sMsg_ConfigurationProfile;

            // ------- PropView
            lbl_PropConfiguration.Text = Res.Res.sMsg_ArticleProperties;
            lbl_PropList.Text = Res.Res.sMsg_PropertiesForConfiguration;

            groupBox_Option.Text = Res.Res.sMsg_ThesePropertiesWillBe;
            radioButton_Included.Text = Res.Res.sMsg_IncludedInConfiguration;
            radioButton_Excluded.Text = Res.Res.sMsg_ExcludedFromConfiguration;

            // Column 0 of both property lists gets the property caption and column 1 gets the
            // value caption, so each list needs at least two columns.
            objectList_Prop.Columns[0].Text = Res.Res.sMsg_Property;
            objectList_Prop.Columns[1].Text = Res.Res.sMsg_PropertyValue;

            objectList_PropTraversal.Columns[0].Text = Res.Res.sMsg_Property;
            objectList_PropTraversal.Columns[1].Text = Res.Res.sMsg_PropertyValue;
        }

        private void LoadResourcesViewFrom()
        {
            // The old index is kept so the selection can be restored after the rebuild. The seven
            // fixed views take indices 0 to 6, with the camera view at 6, and the document's
            // cameras follow from 7 on.
            int i = comboBox_ViewFrom.SelectedIndex;
            comboBox_ViewFrom.Items.Clear();

            comboBox_ViewFrom.Items.Add(Res.Res.sMsg_ImageViewFromFront);
            comboBox_ViewFrom.Items.Add(Res.Res.sMsg_ImageViewFromLeft);
            comboBox_ViewFrom.Items.Add(Res.Res.sMsg_ImageViewFromRight);
            comboBox_ViewFrom.Items.Add(Res.Res.sMsg_ImageViewFromAbove);
            comboBox_ViewFrom.Items.Add(Res.Res.sMsg_ImageViewFromTopLeft);
            comboBox_ViewFrom.Items.Add(Res.Res.sMsg_ImageViewFromTopRight);
            comboBox_ViewFrom.Items.Add(Res.Res.sMsg_ImageViewFromCamera);

            var cameras = Planner.Document.Cameras.GetAllCameras();

            foreach (CameraEntity camera in cameras)
            {
                comboBox_ViewFrom.Items.Add(camera.Name);
            }

            // Example: with two cameras there are 9 items, and index 8 is chosen. If one camera is
            // deleted the list shrinks to 8, the test 8 > 8 fails, and the selection falls back to
            // 6. A starting index of -1 passes the test and leaves nothing selected.
            if (comboBox_ViewFrom.Items.Count > i)
            {
                comboBox_ViewFrom.SelectedIndex = i;
            }
            else
            {
                comboBox_ViewFrom.SelectedIndex =
                  6; //Don't work properly if selected a camera that had been deleted afterwards
            }
        }

        /// <summary>
        /// Replaces PluginMain.renderStyles and adds exactly one combo entry per style, in the same
        /// order, so combo index i always names renderStyles[i].
        /// </summary>
        private void LoadResourcesRenderStyle()
        {
            comboBox_RenderStyle.Items.Clear();

            PluginMain.renderStyles = Utils.GetRenderStyles();

            foreach (IRenderStyle r in PluginMain.renderStyles)
            {
                // Known internal style names are shown with localized labels. Any other style is
                // listed under its raw name, so it still keeps its matching index.
                switch (r.Name)
                {
                    case ("Wireframe"):
                        {
                            comboBox_RenderStyle.Items.Add(Res.Res.sMsg_RenderModeWireframe);
                            break;
                        }
                    case ("HiddenLine"):
                        {
                            comboBox_RenderStyle.Items.Add(Res.Res.sMsg_RenderModeHiddenLine);
                            break;
                        }
                    case ("ToonColored"):
                        {
                            comboBox_RenderStyle.Items.Add(Res.Res.sMsg_RenderModeColored);
                            break;
                        }
                    case ("Toon"):
                        {
                            comboBox_RenderStyle.Items.Add(Res.Res.sMsg_RenderModeTextured);
                            break;
                        }
                    case ("ShadedSimple"):
                        {
                            comboBox_RenderStyle.Items.Add(Res.Res.sMsg_RenderModeShaded);
                            break;
                        }
                    case ("ShadedFull"):
                        {
                            comboBox_RenderStyle.Items.Add(Res.Res.sMsg_RenderModeRealistic);
                            break;
                        }
                    default:
                        {
                            comboBox_RenderStyle.Items.Add(r.Name);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Each tooltip appears after 100 ms. tp3 serves both the import and the export buttons.
        /// </summary>
        private void AddToolTips()
        {
            ToolTip tp1 = new ToolTip();
            ToolTip tp2 = new ToolTip();
            ToolTip tp3 = new ToolTip();
            ToolTip tp4 = new ToolTip();
            ToolTip tp5 = new ToolTip();
            ToolTip tp6 = new ToolTip();
            ToolTip tp7 = new ToolTip();
            ToolTip tp8 = new ToolTip();
            ToolTip tp9 = new ToolTip();
            ToolTip tp10 = new ToolTip();
            ToolTip tp11 = new ToolTip();
            ToolTip tp12 = new ToolTip();
            // ------- Profiles
            tp1.InitialDelay = 100;
            tp2.InitialDelay = 100;
            tp3.InitialDelay = 100;
            tp4.InitialDelay = 100;
            tp5.InitialDelay = 100;
            tp6.InitialDelay = 100;
            tp7.InitialDelay = 100;
            tp8.InitialDelay = 100;
            tp9.InitialDelay = 100;
            tp10.InitialDelay = 100;
            tp11.InitialDelay = 100;
            tp12.InitialDelay = 100;

            tp1.SetToolTip(btn_NewProfile, Res.Res.sMsg_Profile_NewProfile);
            tp2.SetToolTip(btn_RenameProfile, Res.Res.sMsg_Profile_RenameProfile);
            tp3.SetToolTip(btn_ImportProfile, Res.Res.sMsg_Profile_ImportProfile);
            tp3.SetToolTip(btn_ExportProfile, Res.Res.sMsg_Profile_ExportProfile);
            tp4.SetToolTip(btn_DeleteProfile, Res.Res.sMsg_Profile_DeleteProfile);
            tp6.SetToolTip(btn_PreviewProfile, Res.Res.sMsg_Profile_PreviewProfile);
            tp7.SetToolTip(btn_OspRayUseCurrent, Res.Res.sMsg_Profile_AssignTemplateFile);
            tp8.SetToolTip(btn_OspRayRemove, Res.Res.sMsg_Profile_RemoveTemplateFile);
            tp9.SetToolTip(btn_GetCameraProfile, Res.Res.sMsg_Profile_GetCameraProfile);
            tp10.SetToolTip(btn_SetCameraProfile, Res.Res.sMsg_Profile_SetCameraProfile);

            tp11.SetToolTip(checkBox_FixedRes, Res.Res.sMsg_Profile_SwitchResolution);

            tp12.SetToolTip(comboBox_Profile, Res.Res.sMsg_Profile_ComboBoxProfiles);

        }
        /// <summary>
        /// Returns true if any of the four combos has no selection. The width, height and
        /// max-resolution setters then return at once and leave the profile untouched.
        /// </summary>
        private bool NoValueForComboSelected()
        {
            if (comboBox_Renderer.SelectedIndex == -1 || comboBox_ViewFrom.SelectedIndex == -1 ||
                comboBox_RenderStyle.SelectedIndex == -1 || comboBox_ImageFormat.SelectedIndex == -1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Applies width and then height from their text boxes. The max resolution is not part of
        /// this.
        /// </summary>
        private void SetAllProfileValues(GCPProfile selectedProfile)
        {
            SetWidth(selectedProfile);
            SetHeight(selectedProfile);
        }

        /// <summary>
        /// The text is clamped to the range 10 to 5000 before it is stored. For example, "3"
        /// becomes "10" and "7000" becomes "5000". Text that int.Parse cannot read, including
        /// values outside the int range, puts the old value back and returns focus to the box.
        /// </summary>
        private void SetMaxLength(GCPProfile selectedProfile)
        {
            if (NoValueForComboSelected())
            {
                return;
            }

            int beforeMax = selectedProfile.MaxRes;
            try
            {
                if (int.Parse(textBox_MaxRes.Text) < 10)
                {
                    textBox_MaxRes.Text = "10";
                }
                if (int.Parse(textBox_MaxRes.Text) > 5000)
                {
                    textBox_MaxRes.Text = "5000";
                }
                selectedProfile.MaxRes = int.Parse(textBox_MaxRes.Text);
                // Only a real change sets editMode, marks the profile unsaved, refreshes the
                // profile UI and saves the profile.
                if (selectedProfile.MaxRes != beforeMax)
                {
                    PluginMain.FProfileManager.editMode = true;
                    selectedProfile.Saved = false;
                    SetUIProfile(selectedProfile);
                    SaveProfile(selectedProfile);
                }
            }
            catch
            {
                selectedProfile.MaxRes = beforeMax;
                textBox_MaxRes.Text = beforeMax.ToString();
                textBox_MaxRes.Focus();
            }

            // In an open project this runs after every call, even when the value did not change or
            // parsing failed. The project is then marked unsaved and its title refreshed.
            if (PluginMain.AppSettings.IsProjectOpened())
            {
                PluginMain.AppSettings.SetSaved(false);
                UpdateUI();
                UpdateUI_SetProjectName();
            }
        }

        /// <summary>
        /// Follows the same steps as SetMaxLength but with no range clamp, so any value int.Parse
        /// accepts, including zero or a negative number, is stored. A parse or overflow exception
        /// puts the previous width back.
        /// </summary>
        private void SetWidth(GCPProfile selectedProfile)
        {
            if (NoValueForComboSelected())
            {
                return;
            }

            int beforeWidth = selectedProfile.Width;
            try
            {
                selectedProfile.Width = int.Parse(textBox_Width.Text);
                if (selectedProfile.Width != beforeWidth)
                {
                    PluginMain.FProfileManager.editMode = true;
                    selectedProfile.Saved = false;
                    SetUIProfile(selectedProfile);
                    SaveProfile(selectedProfile);
                }
            }
            catch
            {
                selectedProfile.Width = beforeWidth;
                textBox_Width.Text = beforeWidth.ToString();
                textBox_Width.Focus();
            }

            if (PluginMain.AppSettings.IsProjectOpened())
            {
                PluginMain.AppSettings.SetSaved(false);
                UpdateUI();
                UpdateUI_SetProjectName();
            }
        }

        /// <summary>
        /// Mirrors SetWidth for the height box. It uses the same revert-and-focus on a parse
        /// failure and the same save only on a real change.
        /// </summary>
        private void SetHeight(GCPProfile selectedProfile)
        {
            if (NoValueForComboSelected())
            {
                return;
            }

            int beforeHeight = selectedProfile.Height;
            try
            {
                selectedProfile.Height = int.Parse(textBox_Height.Text);
                if (selectedProfile.Height != beforeHeight)
                {
                    PluginMain.FProfileManager.editMode = true;
                    selectedProfile.Saved = false;
                    SetUIProfile(selectedProfile);
                    SaveProfile(selectedProfile);
                }
            }
            catch
            {
                selectedProfile.Height = beforeHeight;
                textBox_Height.Text = beforeHeight.ToString();
                textBox_Height.Focus();
            }

            // Like the width setter, this marks an open project unsaved whether or not the height
            // actually changed.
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
