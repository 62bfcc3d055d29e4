using BRAMETRA.Logging;
using BRAMETRA.Logging.NLogger;
using BRAMETRA.X3gPlugin.GCPlugin.Res;
using BRAMETRA.X3gPlugin.GCPlugin.Utilities;
using BRAMETRA.X3gPlugin.GCPlugin.Views;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using X3g.Plugin;
using MessageBox = System.Windows.Forms.MessageBox;
using X3g.Plugin.Articles;
using DataColumn = System.Data.DataColumn;

namespace BRAMETRA.X3gPlugin.GCPlugin.Views
{
    public partial class PELNEZAMain : Form
    {
        #region Form Methods

        /// <summary>
        /// Renames every reference to a profile in the tree of the current project type. Matching
        /// uses string ==, which is exact and case-sensitive. If that tree doesn't exist, nothing
        /// changes.
        /// </summary>
        private void UpdateProfileName(string oldName, string newName)
        {
            switch (PluginMain.AppSettings.ProjectType)
            {
                case PRJType.MAN:
                    if (pelnezaTVMAN == null)
                    {
                        break;
                    }

                    // Restore the full tree first so the loop below reaches every object, not only
                    // the matches of the current search.
                    if (pelnezaTVMAN.Filtered)
                    {
                        pelnezaTVMAN.RestoreTree();
                    }

                    foreach (GCPMan obj in pelnezaTVMAN.Objects)
                    {
                        if (obj.Profile == oldName)
                        {
                            obj.Profile = newName;
                        }
                    }

                    // Changing Profile on the objects doesn't repaint the tree, so the tree is
                    // redrawn here.
                    pelnezaTVMAN.Invalidate();
                    break;
                case PRJType.OBX:
                    if (pelnezaTVOBX == null)
                    {
                        break;
                    }

                    if (pelnezaTVOBX.Filtered)
                    {
                        pelnezaTVOBX.RestoreTree();
                    }

                    foreach (GCPManOBX obj in pelnezaTVOBX.Objects)
                    {
                        if (obj.Profile == oldName)
                        {
                            obj.Profile = newName;
                        }
                    }

                    pelnezaTVOBX.Invalidate();
                    break;
            }
        }

        /// <summary>
        /// Same as UpdateProfileName, but for the Config field.
        /// </summary>
        private void UpdateConfigName(string oldName, string newName)
        {
            switch (PluginMain.AppSettings.ProjectType)
            {
                case PRJType.MAN:
                    if (pelnezaTVMAN == null)
                    {
                        break;
                    }

                    // Restore before renaming so objects hidden by a filter get renamed too.
                    if (pelnezaTVMAN.Filtered)
                    {
                        pelnezaTVMAN.RestoreTree();
                    }

                    foreach (GCPMan obj in pelnezaTVMAN.Objects)
                    {
                        if (obj.Config == oldName)
                        {
                            obj.Config = newName;
                        }
                    }

                    pelnezaTVMAN.Invalidate();
                    break;
                case PRJType.OBX:
                    if (pelnezaTVOBX == null)
                    {
                        break;
                    }

                    if (pelnezaTVOBX.Filtered)
                    {
                        pelnezaTVOBX.RestoreTree();
                    }

                    foreach (GCPManOBX obj in pelnezaTVOBX.Objects)
                    {
                        if (obj.Config == oldName)
                        {
                            obj.Config = newName;
                        }
                    }

                    pelnezaTVOBX.Invalidate();
                    break;
            }
        }

        /// <summary>
        /// Both lists are cleared before refilling, so calling this again doesn't add duplicates.
        /// Afterwards the save list holds the tree objects in tree order. The tree of the current
        /// project type must exist.
        /// </summary>
        private void PrepareCatalogForSave()
        {
            if (PluginMain.AppSettings.ProjectType == PRJType.MAN)
            {
                PluginMain.manCatalogsToSave.Clear();
                PluginMain.listExpandedObj.Clear();
                foreach (GCPMan man in pelnezaTVMAN.Objects)
                { 
                    PluginMain.listExpandedObj.Add(man);
                }
                PluginMain.manCatalogsToSave.AddRange(PluginMain.listExpandedObj);
            }
            else if (PluginMain.AppSettings.ProjectType == PRJType.OBX)
            {
                PluginMain.obxCatalogsToSave.Clear();
                PluginMain.listExpandedObjOBX.Clear();
                foreach (GCPManOBX obx in pelnezaTVOBX.Objects)
                { 
                    PluginMain.listExpandedObjOBX.Add(obx);
                }
                PluginMain.obxCatalogsToSave.AddRange(PluginMain.listExpandedObjOBX);
            }
        }

        /// <summary>
        /// Depth-first walk that collects a node before its children, keeping only objects whose
        /// checkStatus is 2. For example, root(2) with children A(0) and B(2) gives [root, B]. A
        /// null node gives an empty list. Every Tag in the subtree must hold a GCPMan, or the cast
        /// throws.
        /// </summary>
        private List<GCPMan> GetCheckedObjects(TreeNode node)
        {
            List<GCPMan> treeNodeObject = new List<GCPMan>();
            if (node == null)
            {
                return treeNodeObject;
            }

            GCPMan obj = (GCPMan)node.Tag;
            if (obj.checkStatus == 2)
            {
                treeNodeObject.Add(obj);
            }

            foreach (TreeNode tn in node.Nodes)
            {
                treeNodeObject.AddRange(GetCheckedObjects(tn));
            }

            return treeNodeObject;
        }

        private void PELNEZAMain_Load(object sender, EventArgs e)
        {
            // The profile combo box is active at start. The custom message box installed here is
            // removed again in PELNEZAMain_FormClosed.
            AddToolTips();
            RestoreWindowPosition();
            PluginMain.pelnezaDlg.SwitchProfiles("profile");
            X3g.Plugin.MessageBox.CustomMessageBox = new CustomMessageBox();
        }

        /// <summary>
        /// The flag is reset first, so only the checks below can block closing. The form stays open
        /// while an export runs or when the user cancels the save prompt. Otherwise an open project
        /// is closed before the form goes away.
        /// </summary>
        private void PELNEZAMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            e.Cancel = false;
            if (PluginMain.AppSettings.ExportIsRuning)
            {
                e.Cancel = true;
                return;
            }

            if (PluginMain.AppSettings.IsProjectOpened())
            {
                if (!AskForSave())
                {
                    e.Cancel = true;
                    return;
                }

                CloseProject();
            }
        }

        private void PELNEZAMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            SaveWindowPosition();
            // Set in PELNEZAMain_Load and removed here, so the custom box doesn't outlive this
            // form.
            X3g.Plugin.MessageBox.CustomMessageBox = null;
            DeletePelnezaTvMAN();
            DeletePelnezaTvOBX();
        }

        private void pnl_Obx_Paint(object sender, PaintEventArgs e)
        {
        }

        private void pictureBox_Preview_Paint(object sender, PaintEventArgs e)
        {
            Utils.SetOutlineColor(e, pictureBox_Preview.ClientRectangle);
        }

        private void panel_PropTraversal_Paint(object sender, PaintEventArgs e)
        {
            Utils.SetOutlineColor(e, panel_PropTraversal.ClientRectangle);
        }

        private void panel_Props_Paint(object sender, PaintEventArgs e)
        {
            Utils.SetOutlineColor(e, panel_Props.ClientRectangle);
        }

        private void panelGC_Paint(object sender, PaintEventArgs e)
        {
        }

        private void pnl_Filter_Paint(object sender, PaintEventArgs e)
        {
        }

        private void pnl_PELNEZATreeView_Paint(object sender, PaintEventArgs e)
        {
        }

        private void pnl_PELNEZATreeView_MouseMove(object sender, MouseEventArgs e)
        {
        }

        #endregion

        #region "Menu Properties Item"

        private void TStripMenuItemGetProperties_Click(object sender, EventArgs e)
        {
            // activate config name combobox
            PluginMain.pelnezaDlg.SwitchProfiles("config");
            // clear list of properties
            objectList_Prop.Enabled = false;
            objectList_Prop.BeginUpdate();
            objectList_Prop.Items.Clear();
            objectList_Prop.EndUpdate();
            objectList_Prop.Enabled = true;

            // clear properties list of selected profile
            // config name doesn't exist at list so nothing to show as properties
            if (PluginMain.FProfileManager.LoadConfig(comboBox_Config.Text) == null)
            {
                // clear list of properties
                objectList_PropTraversal.Enabled = false;
                objectList_PropTraversal.BeginUpdate();
                objectList_PropTraversal.Items.Clear();
                objectList_PropTraversal.EndUpdate();
                objectList_PropTraversal.Enabled = true;
            }

            var prjType = PluginMain.AppSettings.ProjectType;
            
            GCPMan selItem = new GCPMan();
            switch (prjType)
            {
                case PRJType.MAN:
                    selItem = pelnezaTVMAN.SelectedItem;
                    break;
                case PRJType.OBX:
                    // An OBX item is wrapped in a GCPMan so one code path serves both project
                    // types.
                    selItem = new GCPMan(pelnezaTVOBX.SelectedItem);
                    break;
            }

            if (selItem == null)
            {
                return;
            }

            // clear list of properties
            objectList_Prop.Enabled = false;
            objectList_Prop.BeginUpdate();
            objectList_Prop.Items.Clear();
            objectList_Prop.EndUpdate();
            objectList_Prop.Enabled = true;
            objectList_Prop.Refresh(); // make sure the list is refreshed

            // change text of label over list of properties
            lbl_PropConfiguration.Text = Res.Res.sMsg_GettingProperties;
            // Refresh paints the label right away, before the property lookup below runs on the UI
            // thread.
            lbl_PropConfiguration.Refresh();

            // get properties
            string pkgId = PluginMain.FDlm.GetRegPkg(selItem.manufacturer, selItem.program, selItem.article);
            string articleNr = selItem.article;
            string variantId = selItem.varCode;

            // An empty package id means no registered package was found for this manufacturer,
            // program and article.
            if (!string.IsNullOrEmpty(pkgId))
            {
                List<PropsObjInfos> props = new List<PropsObjInfos>();
                props = Traversal.GetProperties(pkgId, articleNr, variantId);

                // refresh list
                objectList_Prop.Enabled = false;
                objectList_Prop.BeginUpdate();
                objectList_Prop.Items.Clear();
                SetPropsObjectsToListView(objectList_Prop, props);
                objectList_Prop.EndUpdate();
                objectList_Prop.Enabled = true;
                // change label text
                lbl_PropConfiguration.Text = Res.Res.sMsg_ArticleProperties;
                lbl_PropConfiguration.Refresh();

                props = null;
            }
            else
            {
                // change label text
                lbl_PropConfiguration.Text = Res.Res.sMsg_ArticleProperties;
                lbl_PropConfiguration.Refresh();
                System.Windows.Forms.MessageBox.Show("ERROR creating article!" + Environment.NewLine + "Please check log file.");
            }
        }

        private void TStripMenuItemClearConfigProfile_Click(object sender, EventArgs e)
        {
            var prjType = PluginMain.AppSettings.ProjectType;
            switch (prjType)
            {
                case PRJType.MAN:
                    GCPMan selItemMAN = new GCPMan();
                    selItemMAN = pelnezaTVMAN.SelectedItem;
                    if (selItemMAN == null)
                    {
                        return;
                    }

                    // Clears the config on all selected nodes, not only on the item checked above.
                    SetConfig(pelnezaTVMAN.SelectedNodes, null);
                    pelnezaTVMAN.Invalidate();
                    break;
                case PRJType.OBX:
                    GCPMan selItem = new GCPMan(pelnezaTVOBX.SelectedItem);
                    if (selItem == null)
                    {
                        return;
                    }

                    SetConfig(pelnezaTVOBX.SelectedNodes, null);
                    pelnezaTVOBX.Invalidate();
                    break;
            }
        }

        #endregion

        #region "Menu Article Item"

        private void TStripMenuItemInsertArticle_Click(object sender, EventArgs ev)
        {
            StripMenuItemInsertArticle_Click();
        }

        private void StripMenuItemInsertArticle_Click()
        {
            var prjType = PluginMain.AppSettings.ProjectType;

            GCPMan selectedItemAsMAN = new GCPMan();
            switch (prjType)
            {
                case PRJType.MAN:
                    selectedItemAsMAN = pelnezaTVMAN.SelectedItem;
                    break;
                case PRJType.OBX:
                    selectedItemAsMAN = new GCPMan(pelnezaTVOBX.SelectedItem);
                    break;
            }

            if (selectedItemAsMAN == null)
            {
                return;
            }

            // Meta types stay disabled during the whole insertion and are enabled again at the end
            // of this method.
            Traversal.DisableMetaTypes();

            DbEntity dbEntityInsert = null;
            List<DbEntity> list = new List<DbEntity>();
            IArticleEntity entity = null;
            ArticleEntity articleEntity = null;

            IList<DbEntity> entityInserted = null; 

            // insert graphical article from file into the plan
            if (!string.IsNullOrEmpty(selectedItemAsMAN.articleFileName))
            {
                // A set file name takes priority: the article then comes from that file, and the
                // catalog insert is skipped.
                entityInserted = PluginMain.AppSettings.InsertGraphicArticle(selectedItemAsMAN);
            }
            else
            {
                // insert entity into the plan
                entity = Planner.Articles.InsertArticle(
                    selectedItemAsMAN.manufacturerId,
                    selectedItemAsMAN.progId,
                    selectedItemAsMAN.article,
                    selectedItemAsMAN.varCode, false, PluginMain.artGeoMode);


                // Package insertion is only a fallback. It runs when the direct insert returned
                // nothing and the setting allows it.
                if (entity == null && PluginMain.AppSettings.InsertArticleByPackage)
                {
                    string manName = PluginMain.FDlm.GetMan(selectedItemAsMAN.manufacturerId);
                    string catalogPackageName = PluginMain.FDlm.GetCatalogPackageName(manName, selectedItemAsMAN.article);
                    string articlePackageName = PluginMain.FDlm.GetArticlePackageName(manName, selectedItemAsMAN.article);


                    articleEntity = Planner.Articles.InsertArticleByPackage(
                        catalogPackageName,
                        articlePackageName,
                        selectedItemAsMAN.article,
                        selectedItemAsMAN.varCode, false, PluginMain.artGeoMode);
                }
            }

            // move entity to position and add to the list
            // we do this to avoid X3g-GC to delete our article

            if (entity != null || articleEntity != null)
            {
                // If both results were set, the direct insert wins. Only one of them is set by the
                // code above.
                if (entity != null)
                {
                    dbEntityInsert = DbEntity.FromId(entity.Id);
                }
                else if (articleEntity != null)
                {
                    dbEntityInsert = articleEntity.Entity;
                }
                dbEntityInsert = Utils.MoveEntityToPosition(dbEntityInsert);
                list.Add(dbEntityInsert);
            }
            else if (entityInserted != null) // we have inserted an entity from a file (JSON, XML or B30)
            {
                foreach (DbEntity dbEntity in entityInserted)
                {
                    // Only entities that are articles are moved and listed. Other entities from
                    // the file stay where they were inserted.
                    if (Planner.Articles.IsArticle(dbEntity.Id))
                    {
                        entity = Planner.Articles.GetArticleEntity(dbEntity.Id);
                        dbEntityInsert = DbEntity.FromId(entity.Id);
                        dbEntityInsert = Utils.MoveEntityToPosition(dbEntityInsert);
                        list.Add(dbEntityInsert);
                    }
                }
            }
            else
            {
                // Reached only when neither the catalog nor the file path produced anything.
                GlobalLog.LogError("* An error occurred while inserting the article into the plan. (" + selectedItemAsMAN.manufacturerId + "::" + selectedItemAsMAN.program + "::" + selectedItemAsMAN.article + ") -> Please check if the file " + selectedItemAsMAN.articleFileName + " exist.");
            }
            Traversal.EnableMetaTypes();
        }

        private void TStripMenuItemOpenTemplate_Click(object sender, EventArgs e)
        {
            GCPMan selItemMAN = new GCPMan();
            var prjType = PluginMain.AppSettings.ProjectType;

            switch (prjType)
            {
                case PRJType.MAN:
                    selItemMAN = pelnezaTVMAN.SelectedItem;
                    break;
                case PRJType.OBX:
                    selItemMAN = new GCPMan(pelnezaTVOBX.SelectedItem);
                    break;
            }

            if (selItemMAN == null)
            {
                return;
            }

            bool existLocal = !PluginMain.AppSettings.IsProjectOpened();
            GCPProfile profile = PluginMain.FProfileManager.LoadProfile(selItemMAN.Profile, existLocal);
            string templPath = string.Empty;
            if (PluginMain.FProfileManager.TemplateIsAvailable(profile, out templPath))
            {
                // The template is loaded from a copy with a unique name and the original
                // extension, so the profile's own file is not the one opened. An existing copy is
                // overwritten.
                string tempTemplatePath = Path.Combine(PluginMain.AppSettings.getTempDir(),
                    Guid.NewGuid() + Path.GetExtension(templPath));
                // Cameras are saved before loading the template and restored afterwards, so the
                // current view survives the load.
                File.Copy(templPath, tempTemplatePath, true);

                // save planner cameras
                var savedCameras = Utils.SavePlannerCameras();

                // load template into planner 
                Planner.Document.LoadPlanning(tempTemplatePath);

                // read planner cameras
                Utils.LoadPlannerCameras(savedCameras);

                // switch back to normal directory
                Directory.SetCurrentDirectory(Utils.GetDesktopDir());
            }
            else
            {
                System.Windows.Forms.MessageBox.Show(Res.Res.sMsg_Profile_TemplateDoesNotExist,
                    Res.Res.sMsg_Profile_ImportProfile,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
        }

        #endregion

        #region "Menu catalogTree Item"

        private void TStripMenuItemUnCheckAll_Click(object sender, EventArgs e)
        {
            var prjType = PluginMain.AppSettings.ProjectType;
            switch (prjType)
            {
                case PRJType.MAN:
                    pelnezaTVMAN.UncheckMainNodes(pelnezaTVMAN.Nodes);
                    break;
                case PRJType.OBX:
                    pelnezaTVOBX.UncheckAllNodes(pelnezaTVOBX.Nodes);
                    break;
            }
        }

        private void TStripMenuItemCheckAll_Click(object sender, EventArgs e)
        {
            var prjType = PluginMain.AppSettings.ProjectType;
            switch (prjType)
            {
                case PRJType.MAN:
                    pelnezaTVMAN.CheckMainNodes(pelnezaTVMAN.Nodes);
                    break;
                case PRJType.OBX:
                    pelnezaTVOBX.CheckAllNodes(pelnezaTVOBX.Nodes);
                    break;
            }
        }

        private void TStripMenuItemExpandAll_Click(object sender, EventArgs e)
        {
            var prjType = PluginMain.AppSettings.ProjectType;
            switch (prjType)
            {
                case PRJType.MAN:
                    pelnezaTVMAN.ExpandAll();
                    break;
                case PRJType.OBX:
                    pelnezaTVOBX.ExpandAll();
                    break;
            }
        }

        private void TStripMenuItemCollapseAll_Click(object sender, EventArgs e)
        {
            var prjType = PluginMain.AppSettings.ProjectType;
            switch (prjType)
            {
                case PRJType.MAN:
                    pelnezaTVMAN.CollapseAll();
                    break;
                case PRJType.OBX:
                    pelnezaTVOBX.CollapseAll();
                    break;
            }
        }

        /// <summary>
        /// Changing Checked raises CheckedChanged, which rebuilds the tree labels with the new view
        /// settings.
        /// </summary>
        private void TStripMenuItemViewShortText_CheckedChanged(object sender, EventArgs e)
        {
            UpdateObjects();
        }

        private void TStripMenuItemViewShortText_Click(object sender, EventArgs e)
        {
            // Short text can't be switched off while the id and article-number views are all off,
            // so at least one label part remains shown.
            if (!PluginMain.AppSettings.viewManId && !PluginMain.AppSettings.viewProgId && !PluginMain.AppSettings.viewArtNr)
            {
                PluginMain.AppSettings.viewShortText = true;
                (sender as ToolStripMenuItem).Checked = true;
            }
            else
            {
                PluginMain.AppSettings.viewShortText = !(sender as ToolStripMenuItem).Checked;
                (sender as ToolStripMenuItem).Checked = !(sender as ToolStripMenuItem).Checked;
            }
        }

        private void TStripMenuItemViewArtNr_CheckedChanged(object sender, EventArgs e)
        {
            UpdateObjects();
        }

        private void TStripMenuItemViewArtNr_Click(object sender, EventArgs e)
        {
            PluginMain.AppSettings.viewArtNr = !(sender as ToolStripMenuItem).Checked;
            (sender as ToolStripMenuItem).Checked = !(sender as ToolStripMenuItem).Checked;

            // When this click leaves the id and article-number views all off, short text is forced
            // on.
            if (!PluginMain.AppSettings.viewManId && !PluginMain.AppSettings.viewProgId && !PluginMain.AppSettings.viewArtNr)
            {
                PluginMain.AppSettings.viewShortText = true;
                (sender as ToolStripMenuItem).Checked = true;
            }
        }

        private void TStripMenuItemViewProgId_CheckedChanged(object sender, EventArgs e)
        {
            UpdateObjects();
        }

        private void TStripMenuItemViewProgId_Click(object sender, EventArgs e)
        {
            // Same rule as for the article number: clearing the last id view turns short text on.
            PluginMain.AppSettings.viewProgId = !(sender as ToolStripMenuItem).Checked;
            (sender as ToolStripMenuItem).Checked = !(sender as ToolStripMenuItem).Checked;
            if (!PluginMain.AppSettings.viewManId && !PluginMain.AppSettings.viewProgId && !PluginMain.AppSettings.viewArtNr)
            {
                PluginMain.AppSettings.viewShortText = true;
                (sender as ToolStripMenuItem).Checked = true;
            }
        }

        private void TStripMenuItemViewManId_CheckedChanged(object sender, EventArgs e)
        {
            UpdateObjects();
        }

        private void TStripMenuItemViewManId_Click(object sender, EventArgs e)
        {
            // Same rule as for the article number: clearing the last id view turns short text on.
            PluginMain.AppSettings.viewManId = !(sender as ToolStripMenuItem).Checked;
            (sender as ToolStripMenuItem).Checked = !(sender as ToolStripMenuItem).Checked;
            if (!PluginMain.AppSettings.viewManId && !PluginMain.AppSettings.viewProgId && !PluginMain.AppSettings.viewArtNr)
            {
                PluginMain.AppSettings.viewShortText = true;
                (sender as ToolStripMenuItem).Checked = true;
            }
        }

        #endregion

        private void GCPPluginLog_Logging(object sender, LogEventArgs e)
        {
            if (supressLog)
            {
                e.SetSilent();
            }
        }

        #region "Helper methods"

        /// <summary>
        /// True when either tree is filtered, whatever the current project type is.
        /// </summary>
        private bool IsTreeFiltered()
        {
            return PluginMain.AppSettings.IsFiltered(pelnezaTVMAN) || PluginMain.AppSettings.IsFiltered(pelnezaTVOBX);
        }

        /// <summary>
        /// With nothing unsaved, no prompt appears and the result is true. Cancel is the default
        /// button and the only answer that returns false. Yes saves first, and No continues without
        /// saving.
        /// </summary>
        private bool AskForSave()
        {
            bool proceed = true;
            if (!PluginMain.AppSettings.Saved)
            {
                DialogResult result = DialogResult.Cancel;
                result = System.Windows.Forms.MessageBox.Show(Res.Res.sMsg_Project_SaveProjectQuestion, "Catalog Image Generator",
                        MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);
                if (result == DialogResult.Cancel)
                {
                    proceed = false;
                    return proceed;
                }

                if (result == DialogResult.Yes)
                {
                    this.SaveProject(false);
                }
            }

            return proceed;
        }

        private GCPProfile GetSelectedProfile()
        {
            GCPProfile selectedProfile = null;
            // Loads the profile named in the combo box text. GetProfile is called even when no
            // profile was found.
            bool existLocal = !PluginMain.AppSettings.IsProjectOpened(); // if no project is opened then only check local otherwise X3G can also have it...
            selectedProfile = PluginMain.FProfileManager.LoadProfile(comboBox_Profile.Text, existLocal);
            GetProfile(selectedProfile);
            return selectedProfile;
        }

        /// <summary>
        /// Returns false only when profiles are missing and the user answers No. When nothing is
        /// missing it returns true without asking.
        /// </summary>
        private bool ExportWithMissingProfiles(List<string> profiles)
        {
            bool proceed = true;

            // check if there are missing profiles
            List<string> listMissingProfiles = PluginMain.FProfileManager.GetMissingProfiles(profiles, false);
            List<string> listmissingProfilesToShow = new List<string>();
            // The message lists at most five names and adds three "." lines after them. For
            // example, eight missing profiles show five names and then the three dots.
            if (listMissingProfiles.Count > 5)
            {
                listmissingProfilesToShow = listMissingProfiles.GetRange(0, 5);
                listmissingProfilesToShow.Add(".");
                listmissingProfilesToShow.Add(".");
                listmissingProfilesToShow.Add(".");
            }
            else
            {
                listmissingProfilesToShow.AddRange(listMissingProfiles);
            }

            string missingProfiles = string.Join(Environment.NewLine, listmissingProfilesToShow);
            string mText = string.Format(Res.Res.sMsg_Profile_MissingProfilesNotExport, missingProfiles);

            if (listMissingProfiles.Count > 0)
            {
                if (System.Windows.Forms.MessageBox.Show(mText, Res.Res.sMsg_Profile_MissingProfiles,
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question,
                        MessageBoxDefaultButton.Button1) == DialogResult.No)
                {
                    proceed = false;
                }
            }

            return proceed;
        }

        /// <summary>
        /// Builds the export list for the current project type. Both out lists start as null, and
        /// only the list for the active type can be filled. A false result also resets the
        /// export-running flag and the export UI, so callers only need to stop.
        /// </summary>
        private bool PrepareExport(
            out IList<GCPMan> listToExportMAN, 
            out IList<GCPManOBX> listToExportOBX,
            IList<DbEntity> dbEntity,
            bool preview)
        {
            bool proceed = true;
            listToExportMAN = null;
            listToExportOBX = null;
            try
            {
                // Commercial information is cleared before each run so none of it carries over
                // from a previous export.
                Export.ClearCommercialInformation();
                // generate image with one object
                if (PluginMain.AppSettings.ProjectType == PRJType.MAN)
                {
                    // Preview exports only the selected item, and only when it is an article.
                    if (preview)
                    {
                        GCPMan singleObject = pelnezaTVMAN.SelectedItem;
                        List<GCPMan> singleObjectList = new List<GCPMan>(); 
                        if (singleObject.isArticle)
                        {
                            singleObjectList.Add(singleObject);
                            listToExportMAN = singleObjectList;
                        }
                    }
                    else // render all in list
                    {
                        listToExportMAN = GetArticleListToExport();
                        // An empty list means there is nothing to render, so the export is
                        // cancelled.
                        if (listToExportMAN.Count == 0)
                        {
                            proceed = false;
                        }
                    }
                }
                else if (PluginMain.AppSettings.ProjectType == PRJType.OBX)
                {
                    if (preview)
                    {
                        GCPManOBX singleObjectOBX = pelnezaTVOBX.SelectedItem;
                        GCPMan singleObject = new GCPMan(singleObjectOBX);
                        List<GCPManOBX> singleObjectList = new List<GCPManOBX>();
                        if (singleObject.isArticle)
                        {
                            singleObjectList.Add(singleObjectOBX);
                            listToExportOBX = singleObjectList;
                        }
                    }
                    else // render all in list
                    {
                        listToExportOBX = GetArticleListToExportObx();
                        if (listToExportOBX.Count == 0)
                        {
                            proceed = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalLog.LogError("* " + Res.Res.sMsg_Export_AnErrorAppeared + ": " + ex.Message);
                proceed = false;
            }

            // A non-null entity list forces a true result even when building the tree list failed
            // or came back empty. The caller then works from the given entities instead of the
            // tree.
            if (dbEntity != null)
            {
                proceed = true;
            }

            if (!proceed)
            {
                PluginMain.AppSettings.ExportIsRuning = false;
                UpdateUI_ExportClear();
                UpdateUI_ExportStopped();
                UpdateUI();
            }

            return proceed;
        }

        #endregion

        #region "Filter Tree"

        /// <summary>
        /// Does nothing when no project is open or the search text is empty.
        /// </summary>
        private void SearchAndFilter()
        {
            if (!PluginMain.AppSettings.IsProjectOpened())
            {
                return;
            }

            if (!string.IsNullOrEmpty(txt_Search.Text))
            {
                int itemsCount = 0;
                // change cursor to wait
                Cursor.Current = Cursors.WaitCursor;
                switch (PluginMain.AppSettings.ProjectType)
                {
                    case PRJType.MAN:
                        // The full tree is backed up before filtering so that ResetFiltering can
                        // bring it back.
                        pelnezaTVMAN.BackupTree();
                        itemsCount = pelnezaTVMAN.FilterTree(txt_Search.Text);
                        // The tree is expanded only when there are matches. The notification
                        // reports the count even when it is zero.
                        if (itemsCount > 0)
                        {
                            pelnezaTVMAN.ExpandAll();
                        }

                        break;
                    case PRJType.OBX:
                        pelnezaTVOBX.BackupTree();
                        itemsCount = pelnezaTVOBX.FilterTree(txt_Search.Text);
                        if (itemsCount > 0)
                        {
                            pelnezaTVOBX.ExpandAll();
                        }

                        break;
                }

                // change cursor
                Cursor.Current = Cursors.Default;

                Planner.App.PopUpNotification(string.Format(Res.Res.sMsg_Search_ItemsFound, itemsCount));
            }
        }

        private void ResetFiltering(bool clearText)
        {
            // The search text is cleared even when no project is open, because this runs before
            // the project check.
            if (clearText)
            {
                txt_Search.Text = string.Empty;
            }
            if (!PluginMain.AppSettings.IsProjectOpened())
            {
                return;
            }

            switch (PluginMain.AppSettings.ProjectType)
            {
                case PRJType.MAN:
                    if (PluginMain.AppSettings.IsFiltered(pelnezaTVMAN))
                    {
                        pelnezaTVMAN.RestoreTree(true);
                    }

                    break;
                case PRJType.OBX:
                    if (PluginMain.AppSettings.IsFiltered(pelnezaTVOBX))
                    {
                        pelnezaTVOBX.RestoreTree(true);
                    }

                    break;
            }
        }

        #endregion

        #region "UI Events"

        private void txt_Search_KeyDown(object sender, KeyEventArgs e)
        {
            // Tab and Return start the search. SuppressKeyPress keeps the key from being passed on
            // to the text box.
            if (e.KeyCode == Keys.Tab || e.KeyCode == Keys.Return)
            {
                SearchAndFilter();
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }

        private void txt_Search_KeyUp(object sender, KeyEventArgs e)
        {
            e.Handled = false;
            e.SuppressKeyPress = false;
        }

        private void btn_Search_Click(object sender, EventArgs e)
        {
            SearchAndFilter();
        }

        private void btn_Reset_Click(object sender, EventArgs e)
        {
            ResetFiltering(true);
        }

        #endregion

        #region "Traversal"
        /// <summary>
        /// Returns null as soon as any step fails. The information object is fetched only to check
        /// that it exists. Release a returned instance with CloseArticleInstance.
        /// </summary>
        private IArticleInstance GetArticleInstance(DbEntity dbEntity)
        {
            IArticleEntity arEntity = Planner.Articles.GetArticleEntity(dbEntity.Id);
            if (arEntity == null)
            {
                return null;
            }

            var ai = arEntity.GetInformation();
            if (ai == null)
            {
                return null;
            }

            var ainst = Planner.Articles.InstantiateArticle(arEntity, (new List<string>()).AsReadOnly());
            if (ainst == null)
            {
                return null;
            }

            return ainst;
        }

        private ReadOnlyCollection<X3g.Plugin.PropertyValue> GetPropValuesForProp(DbEntity dbEntity, string tProperty)
        {
            ReadOnlyCollection<X3g.Plugin.PropertyValue> propValueSet = null;

            var propProvider = dbEntity.GetPropertyProvider();
            var props = propProvider.GetProperties();
            foreach (var p in props)
            {
                if (p.Key.Contains(tProperty))
                {
                    propValueSet = p.ValueSet;
                }
            }

            return propValueSet;
        }

        /// <summary>
        /// Unlike GetPropValuesForProp, this looks up the exact key and returns null when the
        /// property isn't found.
        /// </summary>
        private X3g.Plugin.PropertyValue GetPropValueForProp(DbEntity dbEntity, string tProperty)
        {
            X3g.Plugin.PropertyValue propValue = null;

            var propProvider = dbEntity.GetPropertyProvider();
            var prop = propProvider.GetProperty(tProperty);
            if (prop != null)
            {
                propValue = prop.Value;
            }

            return propValue;
        }

        /// <summary>
        /// A missing property is skipped silently, and the entity stays unchanged.
        /// </summary>
        private void SetProperyForProp(DbEntity dbEntity, string tProperty, X3g.Plugin.PropertyValue tPropValue)
        {
            var propProvider = dbEntity.GetPropertyProvider();
            var prop = propProvider.GetProperty(tProperty);
            if(prop == null)
            {
                return;
            }

            prop.SetValue(tPropValue, false);
        }

        private void CloseArticleInstance(IArticleInstance tArticleInstance)
        {
            if (tArticleInstance != null)
            {
                tArticleInstance.Close();
            }
        }

        /// <summary>
        /// Opens an article instance, lists every property key with its name, and then lists the
        /// value set of the UT_B key in a message box. Returns null when the article entity, its
        /// information or the instance can't be obtained.
        /// </summary>
        private DbEntity ConfigureArticle(DbEntity dbEntity)
        {
            DbEntity retDbEntity = null;

            // get the articleEntity from the DbEntity
            IArticleEntity arEntity = Planner.Articles.GetArticleEntity(dbEntity.Id);
            if (arEntity == null)
            {
                return null;
            }
            var ai = arEntity.GetInformation();
            if (ai == null)
            {
                return null;
            }

            // get article instance
            var ainst = Planner.Articles.InstantiateArticle(arEntity, (new List<string>()).AsReadOnly());
            if (ainst == null)
            {
                return null;
            }

            ReadOnlyCollection<IProperty> props = dbEntity.GetPropertyProvider().GetProperties();

            string allvalues = string.Empty;
            string utbValues = string.Empty;
            foreach (IProperty p in props)
            {
                var value = p.Value;
                allvalues = allvalues + p.Key + " (" + p.Name + ")" + Environment.NewLine;
                // Exact key comparison here, unlike the substring match in GetPropValuesForProp.
                if (p.Key == "plydesign::plydesign::@UT_B")
                {
                    foreach (PropertyValue pv in p.ValueSet)
                    {
                        utbValues = utbValues + pv.ValueAsString + Environment.NewLine;
                    }
                }
            }

            // close opend article instance 
            if (ainst != null)
            {
                // The instance opened above is closed before the message box blocks, so it isn't
                // held open while the dialog waits.
                ainst.Close();
            }

            System.Windows.Forms.MessageBox.Show(allvalues + Environment.NewLine + Environment.NewLine + utbValues);

            return retDbEntity;
        }
        #endregion
    }
}
