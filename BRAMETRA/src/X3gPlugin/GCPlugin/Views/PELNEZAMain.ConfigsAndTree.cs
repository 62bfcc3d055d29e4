/*
 * Handles the main form's profile-configuration panel and its catalog trees for two project types,
 * MAN and OBX, chosen by PluginMain.AppSettings.ProjectType. Choosing a configuration in
 * comboBox_Config loads it through PluginMain.FProfileManager, writes its name onto the catalogs
 * of the selected tree nodes and their descendants, and shows its option and property/value pairs.
 * Edits to the property list, made by drag and drop or the Delete key, and changes to the
 * included/excluded radio buttons are written straight back through the same manager. The trees
 * are rebuilt from the shared catalog lists in PluginMain: the MAN tree on a BackgroundWorker and
 * copied in when the worker completes, the OBX tree synchronously. The UpdateUI methods keep menu
 * items and status labels in step with whether a project is open, saved or exporting, and the
 * export list methods gather checked articles whose profile exists.
 */
using BRAMETRA.Logging;
using BRAMETRA.X3gPlugin.GCPlugin.Res;
using BRAMETRA.X3gPlugin.GCPlugin.Utilities;
using NGettext;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BRAMETRA.X3gPlugin.GCPlugin.Views
{
    public partial class PELNEZAMain : Form
    {
        /// <summary>
        /// Returns the config name shared by every catalog behind the given tree nodes, or the
        /// localized "varies" message as soon as one node differs. For example, configs A, A, B
        /// give the message at the third node. An empty list, or a project type that is neither MAN
        /// nor OBX, returns the empty string. Each node's Tag must hold a GCPMan or GCPManOBX
        /// matching the current project type, or the cast throws.
        /// </summary>
        private string GetConfigState(IList items)
        {
            var prjType = PluginMain.AppSettings.ProjectType;
            string config = string.Empty;
            string config_old = string.Empty;
            int counter = 0;

            if (prjType == PRJType.MAN)
            {
                foreach (TreeNode node in items)
                {
                    var catalog = (GCPMan)node.Tag;

                    // counter only tells the first node apart from the rest; config_old keeps the
                    // first node's value so each later node is compared against it.
                    if (counter == 0)
                    {
                        //Just the first element
                        config = catalog.Config.ToString();
                        config_old = config;
                    }
                    else if (config_old != catalog.Config.ToString())
                    {
                        //Mininum one is different
                        config = Res.Res.sMsg_ProfileVaries;
                        // Once one node differs the result can no longer change, so the loop stops
                        // early.
                        break;
                    }
                    counter++;
                }
            }
            else if (prjType == PRJType.OBX)
            {
                // Same comparison as the MAN branch, with the tag cast to GCPManOBX.
                foreach (TreeNode node in items)
                {
                    var catalog = (GCPManOBX)node.Tag;

                    if (counter == 0)
                    {
                        //Just the first element
                        config = catalog.Config.ToString();
                        config_old = config;
                    }
                    else if (config_old != catalog.Config.ToString())
                    {
                        //Mininum one is different
                        config = Res.Res.sMsg_ProfileVaries;
                        break;
                    }
                    counter++;
                }
            }
            return config;
        }

        /// <summary>
        /// Writes the chosen configuration's name onto each selected node's catalog and its
        /// descendants. It first refreshes the config panel from the same object through GetConfig.
        /// A null configuration writes the empty string, clearing the name on every node it
        /// reaches.
        /// </summary>
        private void SetConfig(IList items, GCPConfigs selectedConfig)
        {
            var config = string.Empty;

            GetConfig(selectedConfig);

            if (selectedConfig != null)
                config = selectedConfig.Name;

            var prjType = PluginMain.AppSettings.ProjectType;

            if (prjType == PRJType.MAN)
            {
                foreach (TreeNode node in items)
                {
                    var catalog = (GCPMan)node.Tag;

                    // In the MAN branch the project is marked unsaved inside the loop, so an empty
                    // selection leaves the saved flag untouched.
                    PluginMain.AppSettings.SetSaved(false);
                    catalog.Config = config;

                    // A program catalog passes the name only to its direct children, while a
                    // manufacturer catalog reaches two levels down, to children and grandchildren.
                    // A catalog flagged as both gets both passes.
                    if (catalog.isProgram)
                    {
                        foreach (var _child in catalog.Childrens)
                        {
                            _child.Config = config;
                        }
                    }

                    if (catalog.isManufacturer)
                    {
                        foreach (var child in catalog.Childrens)
                        {
                            child.Config = config;
                            foreach (var child_sub in child.Childrens)
                            {
                                child_sub.Config = config;
                            }
                        }
                    }
                }
            }
            else if (prjType == PRJType.OBX)
            {
                // Here the project is marked unsaved once before the loop, even when nothing is
                // selected.
                PluginMain.AppSettings.SetSaved(false);
                foreach (TreeNode node in items)
                {
                    var catalog = (GCPManOBX)node.Tag;
                    catalog.Config = config;

                    // OBX catalogs pass the name down to every depth through SetConfigRec, not
                    // just one or two levels.
                    if (catalog.hasChildrens)
                    {
                        foreach (var child in catalog.Childrens)
                        {
                            SetConfigRec(child, config);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first recursion that sets the config on obj and then on every descendant reached
        /// through hasChildrens and Childrens.
        /// </summary>
        private void SetConfigRec(GCPManOBX obj, string config)
        {
            obj.Config = config;

            if (obj.hasChildrens)
            {
                foreach (var child in obj.Childrens)
                {
                    SetConfigRec(child, config);
                }
            }
        }

        /// <summary>
        /// Shows a configuration in the panel. A null configuration only deselects the combo box
        /// and leaves the radio buttons and the property list as they are. Option "0" checks
        /// Included and "1" checks Excluded; any other value changes neither. Setting Checked
        /// raises the radio button's CheckedChanged handler, which saves that option back through
        /// SaveConfigOption.
        /// </summary>
        private void SetUIConfig(GCPConfigs selectedConfig)
        {
            List<PropsObjInfos> props = null;
            if (selectedConfig == null)
            {
                comboBox_Config.SelectedIndex = -1;
            }
            else
            {
                comboBox_Config.Text = selectedConfig.Name;
                if (selectedConfig.Option == "0")
                {
                    radioButton_Included.Checked = true;
                }
                else if (selectedConfig.Option == "1")
                {
                    radioButton_Excluded.Checked = true;
                }

                // Properties and PropValues are parallel comma-separated lists, the format
                // SaveConfigProperties writes. For example, Properties Color,Size with PropValues
                // "Red","XL" gives the rows Color/Red and Size/XL once the double quotes are
                // stripped.
                props = new List<PropsObjInfos>();
                string[] properties = selectedConfig.Properties.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                string[] values = selectedConfig.PropValues.Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                for (int i = 0; i < properties.Count(); i++)
                {
                    var ob = new PropsObjInfos();
                    ob.prop = properties[i];
                    // When values has fewer entries than properties, the index throws and the
                    // exception is swallowed, so that row keeps whatever propValue a new
                    // PropsObjInfos starts with.
                    try
                    {
                        ob.propValue = values[i].Replace("\"", "");
                    }
                    catch { }
                    props.Add(ob);
                }
            }

            if (props != null)
            {
                // The list is disabled and wrapped in BeginUpdate/EndUpdate while it is cleared
                // and refilled, so it repaints once at the end.
                objectList_PropTraversal.Enabled = false;
                objectList_PropTraversal.BeginUpdate();
                objectList_PropTraversal.Items.Clear();

                SetPropsObjectsToListView(objectList_PropTraversal, props);
                objectList_PropTraversal.EndUpdate();
                objectList_PropTraversal.Enabled = true;
                objectList_PropTraversal.Refresh();
            }

            props = null;
        }

        /// <summary>
        /// Appends one row per entry: the property in the first column, the value as a subitem, and
        /// the PropsObjInfos in Tag, where drag and drop, Delete and SaveConfigProperties read it
        /// back. Existing rows are kept, and a null list adds nothing.
        /// </summary>
        private void SetPropsObjectsToListView(ListView objListView, List<PropsObjInfos> props)
        {
            if (props == null)
                return;

            foreach (PropsObjInfos prop in props)
            {
                var lvi = new ListViewItem(prop.prop.ToString());
                lvi.SubItems.Add(prop.propValue.ToString());
                lvi.UseItemStyleForSubItems = false;
                lvi.Tag = prop;
                objListView.Items.Add(lvi);
            }
        }

        /// <summary>
        /// Forwards to SetUIConfig.
        /// </summary>
        private void GetConfig(GCPConfigs selectedConfig)
        {
            SetUIConfig(selectedConfig);
        }

        /// <summary>
        /// Persists the given config through FProfileManager, but only while the combo box has a
        /// selected item; with SelectedIndex -1 nothing is written.
        /// </summary>
        private void SaveConfig(GCPConfigs selectedConfig)
        {
            if (this.comboBox_Config.SelectedIndex < 0)
                return;

            var newConfig = selectedConfig;
            newConfig.Name = selectedConfig.Name;
            newConfig.Properties = selectedConfig.Properties;
            newConfig.PropValues = selectedConfig.PropValues;
            newConfig.Option = selectedConfig.Option;

            PluginMain.FProfileManager.SaveConfig(newConfig);
        }

        /// <summary>
        /// Reloads the configuration named by the combo box text and replaces its Properties and
        /// PropValues with the current rows, in list order, with each value wrapped in double
        /// quotes, then saves it. For example, rows Color/Red and Size/XL give Color,Size and
        /// "Red","XL". If no config loads under that name, nothing is saved.
        /// </summary>
        private void SaveConfigProperties()
        {
            GCPConfigs config = PluginMain.FProfileManager.LoadConfig(comboBox_Config.Text);
            if (config == null)
                return;

            List<string> properties = new List<string>();
            List<string> values = new List<string>();
            foreach (ListViewItem item in objectList_PropTraversal.Items)
            {
                var prop = (PropsObjInfos)item.Tag;
                properties.Add(prop.prop);
                values.Add("\"" + prop.propValue + "\"");
            }

            config.Properties = string.Join(",", properties);
            config.PropValues = string.Join(",", values);
            SaveConfig(config);
        }

        /// <summary>
        /// Does the same load-by-name and save, changing only Option, where "0" means included and
        /// "1" means excluded.
        /// </summary>
        private void SaveConfigOption(string option)
        {
            GCPConfigs config = PluginMain.FProfileManager.LoadConfig(comboBox_Config.Text);
            if (config == null)
                return;

            config.Option = option;
            SaveConfig(config);
        }

        /// <summary>
        /// Stores the loaded configuration in the form's selectedConfig field and applies it to the
        /// selected nodes of the tree for the current project type. It then invalidates that tree
        /// so the node captions repaint. If the matching tree does not exist, only the panel is
        /// refreshed. Menus and the project label are refreshed only while a project is open.
        /// </summary>
        private void comboBox_Config_SelectedIndexChanged(object sender, EventArgs e)
        {
            selectedConfig = PluginMain.FProfileManager.LoadConfig(comboBox_Config.Text);

            if (PluginMain.AppSettings.ProjectType == PRJType.MAN && pelnezaTVMAN != null)
            {
                SetConfig(pelnezaTVMAN.SelectedNodes, selectedConfig);
                pelnezaTVMAN.Invalidate();
            }
            else if (PluginMain.AppSettings.ProjectType == PRJType.OBX && pelnezaTVOBX != null)
            {
                SetConfig(pelnezaTVOBX.SelectedNodes, selectedConfig);
                pelnezaTVOBX.Invalidate();
            }
            else
            {
                GetConfig(selectedConfig);
            }

            if (PluginMain.AppSettings.IsProjectOpened())
            {
                UpdateUI();
                UpdateUI_SetProjectName();
            }
        }

        /// <summary>
        /// Starts a copy drag that carries the selected rows' PropsObjInfos as a
        /// List&lt;PropsObjInfos&gt;, the only data type the target list's DragOver accepts.
        /// </summary>
        private void objectList_Prop_ItemDrag(object sender, ItemDragEventArgs e)
        {
            objectList_Prop.DoDragDrop(objectList_Prop.SelectedItems.Cast<ListViewItem>().Select(item => (PropsObjInfos)item.Tag).ToList(), DragDropEffects.Copy);
        }

        private void objectList_PropTraversal_DragOver(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(typeof(List<PropsObjInfos>)) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        /// <summary>
        /// Adds only properties whose name is not already in the target list, so dragging Color
        /// twice keeps a single row. The whole list is then saved into the current config.
        /// </summary>
        private void objectList_PropTraversal_DragDrop(object sender, DragEventArgs e)
        {
            var props = (List<PropsObjInfos>)e.Data.GetData(typeof(List<PropsObjInfos>));
            var known = objectList_PropTraversal.Items.Cast<ListViewItem>().Select(item => ((PropsObjInfos)item.Tag).prop).ToList();
            SetPropsObjectsToListView(objectList_PropTraversal, props.Where(prop => !known.Contains(prop.prop)).ToList());
            SaveConfigProperties();
        }

        /// <summary>
        /// The Delete key removes every selected row and then saves the remaining list; other keys
        /// do nothing.
        /// </summary>
        private void objectList_PropTraversal_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Delete)
                return;

            foreach (ListViewItem item in objectList_PropTraversal.SelectedItems)
            {
                objectList_PropTraversal.Items.Remove(item);
            }
            SaveConfigProperties();
        }

        /// <summary>
        /// Both radio buttons raise CheckedChanged when the selection moves between them. Only the
        /// one that became checked saves, so one user change writes the option once.
        /// </summary>
        private void radioButton_Included_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton_Included.Checked)
                SaveConfigOption("0");
        }

        private void radioButton_Excluded_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton_Excluded.Checked)
                SaveConfigOption("1");
        }

        /// <summary>
        /// Sets which menu items are enabled from the app state. It does nothing while an export
        /// runs, so the settings made by UpdateUI_ExportStarted stay in place. New and Open are
        /// always enabled, and Save is enabled only while there are unsaved changes.
        /// </summary>
        private void UpdateUI()
        {
            if (PluginMain.AppSettings.ExportIsRuning)
                return;

            SetMenuItemNew(true);
            SetMenuItemOpen(true);

            if (PluginMain.AppSettings.IsProjectOpened())
            {
                if (PluginMain.AppSettings.Saved)
                    SetMenuItemSave(false);
                else
                    SetMenuItemSave(true);

                SetMenuItemSaveAs(true);
                SetMenuItemClose(true);
                SetMenuItemExportStart(true);
            }
            else
            {
                SetMenuItemSave(false);
                SetMenuItemSaveAs(false);
                SetMenuItemClose(false);
                SetMenuItemExportStart(false);
            }

            // With an empty tree, Save and Save As are disabled even for an open project.
            // Otherwise Save follows the saved flag and Save As is enabled, overriding the
            // project-open branch above.
            if (GetItemCountFromTree() == 0)
            {
                SetMenuItemSave(false);
                SetMenuItemSaveAs(false);
                return;
            }

            if (PluginMain.AppSettings.Saved)
                SetMenuItemSave(false);
            else
                SetMenuItemSave(true);
            SetMenuItemSaveAs(true);
        }

        /// <summary>
        /// Writes the progress caption and the percentage. For example, actual 3, max 12 and
        /// article A give "3 / 12 : A" and "25 %". A varCode longer than 45 characters is cut to 45
        /// characters plus "...", and a non-empty Config is put in front as " (cfg) ". A maxVal of
        /// 0 shows 0 %.
        /// </summary>
        private void UpdateUI_Progress(GCPMan obj, int actualVal, int maxVal)
        {
            string progress = actualVal.ToString() + " / " + maxVal.ToString() + " : " + obj.article;

            if (!string.IsNullOrWhiteSpace(obj.varCode))
            {
                string vc_append = string.Empty;
                int vc_end = obj.varCode.Length;

                if (vc_end > 45)
                {
                    vc_end = 45;
                    vc_append = "...";
                }
                progress = actualVal.ToString() + " / " + maxVal.ToString() + " : " + obj.article + " (" + obj.varCode.Substring(0, vc_end) + vc_append + ")";
            }

            if (!string.IsNullOrEmpty(obj.Config))
            {
                progress = " (" + obj.Config + ") " + progress;
            }

            labelManufact.Text = progress;
            labelManufact.Refresh();

            double percent = maxVal == 0 ? 0 : actualVal * 100.0 / maxVal;
            labelArticle.Text = Math.Round(percent).ToString() + " %";
            labelArticle.Refresh();
            // The ProgressBar throws ArgumentOutOfRangeException when Value falls outside its
            // Minimum–Maximum range, so that range must cover actualVal.
            this.progressBar1.Value = actualVal;
        }

        private void UpdateUI_ClearProjectName()
        {
            label_Project.Text = string.Empty;
            label_Project.Refresh();
        }

        /// <summary>
        /// Empties the combo box and both property lists; the radio buttons are not reset.
        /// </summary>
        private void UpdateUI_ClearConfig()
        {
            comboBox_Config.Items.Clear();
            objectList_Prop.Items.Clear();
            objectList_PropTraversal.Items.Clear();
        }

        private void UpdateUI_CreatingProject()
        {
            label_Project.Text = Res.Res.sMsg_Project_CreatingProject;
            label_Project.Refresh();
        }

        private void UpdateUI_LoadingProject()
        {
            label_Project.Text = Res.Res.sMsg_Project_LoadingProject;
            label_Project.Refresh();
        }

        /// <summary>
        /// Shows the project file name, with "*" while it is unsaved, and the number of loaded
        /// nodes. GetNodeCount(true) counts nodes in every subtree, so folders, manufacturers and
        /// programs count alongside articles. An open project with no nodes clears the to-save list
        /// for its type and shows the no-project text. With no project open, the save, close and
        /// export menu items are disabled.
        /// </summary>
        private void UpdateUI_SetProjectName()
        {
            if (PluginMain.AppSettings.ExportIsRuning)
                return;

            int counter = 0;

            if (PluginMain.AppSettings.IsProjectOpened())
            {
                if (PluginMain.AppSettings.ProjectType == PRJType.MAN)
                {
                    counter = pelnezaTVMAN.GetNodeCount(true);
                }
                else if (PluginMain.AppSettings.ProjectType == PRJType.OBX)
                {
                    counter = pelnezaTVOBX.GetNodeCount(true);
                }

                if (counter == 0)
                {
                    if (PluginMain.AppSettings.ProjectType == PRJType.MAN)
                    {
                        PluginMain.manCatalogsToSave.Clear();
                    }
                    else if (PluginMain.AppSettings.ProjectType == PRJType.OBX)
                    {
                        PluginMain.obxCatalogsToSave.Clear();
                    }
                    label_Project.Text = Res.Res.sMsg_Project_NoProject;
                }
                else
                    label_Project.Text = PluginMain.AppSettings.ProjectFile;

                if (counter > 0 && !PluginMain.AppSettings.Saved)
                {
                    label_Project.Text = PluginMain.AppSettings.ProjectFile + "*";
                    SetMenuItemSave(true);
                }
            }
            else
            {
                label_Project.Text = Res.Res.sMsg_Project_NoProject;
                SetMenuItemSave(false);
                SetMenuItemSaveAs(false);
                SetMenuItemClose(false);
                SetMenuItemExportStart(false);
            }

            labelManufact.Text = string.Format(Res.Res.sMsg_Project_LoadedArticles, counter.ToString());
            labelArticle.Text = "";

            label_Project.Refresh();
            labelManufact.Refresh();
            labelArticle.Refresh();
        }

        /// <summary>
        /// Disables the GC panel and the file menu items for the duration of an export; the
        /// export-start item is not changed here.
        /// </summary>
        private void UpdateUI_ExportStarted()
        {
            panelGC.Enabled = false;
            SetMenuItemNew(false);
            SetMenuItemOpen(false);
            SetMenuItemSave(false);
            SetMenuItemSaveAs(false);
            SetMenuItemClose(false);
        }

        /// <summary>
        /// Re-enables the panel and file menu items after an export, with Save enabled only while
        /// changes are unsaved.
        /// </summary>
        private void UpdateUI_ExportStopped()
        {
            panelGC.Enabled = true;
            SetMenuItemNew(true);
            SetMenuItemOpen(true);

            if (PluginMain.AppSettings.Saved)
                SetMenuItemSave(false);
            else
                SetMenuItemSave(true);

            SetMenuItemSaveAs(true);
            SetMenuItemClose(true);
        }

        public void UpdateUI_ExportRendering()
        { }

        /// <summary>
        /// Shows the stop-request message in labelStop; UpdateUI_ExportClear empties it again.
        /// </summary>
        public void UpdateUI_ExportStop()
        {
            labelStop.Text = Res.Res.sMsg_Export_StopMessageReceived;
            labelStop.Refresh();
        }

        public void UpdateUI_ExportClear()
        {
            labelStop.Text = string.Empty;
            labelStop.Refresh();
        }

        /// <summary>
        /// Needs startTime set when the export began. It hides both render bars and shows the
        /// elapsed hour, minute and second components using sMsg_Export_FinishTime. It then logs a
        /// cancellation note if the stop request was granted, followed by the total, OK and error
        /// counts and the finish time. The error line adds the see-log hint only when the error
        /// count is non-zero.
        /// </summary>
        public void UpdateUI_ExportTime()
        {
            //Die Zeit in Sekunden ermitteln
            endTime = DateTime.Now;
            TimeSpan difference = endTime.Subtract(startTime);

            labelStop.Text = string.Empty;
            labelStop.Refresh();

            progressBar_Render.Visible = false;
            progressBar_RenderAll.Visible = false;

            var msg = string.Format(Res.Res.sMsg_Export_FinishTime, difference.Hours, difference.Minutes, difference.Seconds);
            labelManufact.Text = msg;
            labelManufact.Refresh();

            if (PluginMain.AppSettings.Render.StopExportRequestGranted)
                GlobalLog.LogInfo(Res.Res.sMsg_Export_ProcessCanceledByUser + "!");

            string msg2 = string.Empty;
            msg2 += string.Format(Res.Res.sMsg_ExportTotalArticles, PluginMain.AppSettings.Render.ExportedAll.ToString());
            GlobalLog.LogInfo(msg2);

            msg2 = string.Empty;
            msg2 += string.Format(Res.Res.sMsg_ExportArticlesOk, PluginMain.AppSettings.Render.ExportedOk.ToString());
            GlobalLog.LogInfo(msg2);

            msg2 = string.Empty;
            if (PluginMain.AppSettings.Render.ExportedError == 0)
            {
                msg2 += string.Format(Res.Res.sMsg_ExportArticlesError, PluginMain.AppSettings.Render.ExportedError);
            }
            else
            {
                msg2 += string.Format(Res.Res.sMsg_ExportArticlesError, PluginMain.AppSettings.Render.ExportedError) + " (" +
                        Res.Res.sMsg_ExportSeeLogFile + ")";
            }
            GlobalLog.LogInfo(msg2);
            GlobalLog.LogInfo(msg);
        }

        private void UpdateUI_ShowProgressBar()
        {
            progressBar_Render.Visible = true;
            progressBar_RenderAll.Visible = true;
        }

        private void UpdateUI_HideProgressBar()
        {
            progressBar_Render.Visible = false;
            progressBar_RenderAll.Visible = false;
        }

        /// <summary>
        /// Rebuilds the MAN models from manCatalogsToSave. It then appends to listAllCatalogsInTree
        /// the raw catalogs plus the first program catalog for each distinct program and the first
        /// manufacturer catalog for each distinct manufacturer. Only those manufacturer catalogs
        /// become tree roots, and their Childrens form the subtrees.
        /// </summary>
        private void ProcessTree_MAN()
        {
            PluginMain.manCatalogs.Clear();
            PluginMain.manCatalogs.AddRange(GCPMan.CreateModels(PluginMain.manCatalogsToSave));
            PluginMain.listAllCatalogsInTree.AddRange(PluginMain.manCatalogsToSave);

            List<string> programs = new List<string>();
            List<GCPMan> pgmcatalogs = new List<GCPMan>();
            // The first catalog wins for each key, so three catalogs sharing program P1 add one
            // entry.
            foreach (var catalog in PluginMain.manCatalogs)
            {
                //add program catalogs
                if (catalog.isProgram && !programs.Contains(catalog.program))
                {
                    pgmcatalogs.Add(catalog);
                    programs.Add(catalog.program);
                }
            }
            PluginMain.listAllCatalogsInTree.AddRange(pgmcatalogs);

            List<string> manufacturers = new List<string>();
            List<GCPMan> mancatalogs = new List<GCPMan>();
            foreach (var catalog in PluginMain.manCatalogs)
            {
                //add manufacturers
                if (catalog.isManufacturer && !manufacturers.Contains(catalog.manufacturer))
                {
                    mancatalogs.Add(catalog);
                    manufacturers.Add(catalog.manufacturer);
                }
            }
            PluginMain.listAllCatalogsInTree.AddRange(mancatalogs);

            // The tree control is recreated and shows a placeholder node until the worker's
            // completion handler clears Nodes and copies in the finished tree. AddNodesMAN returns
            // at once, so InitializeProfiles and the preview reset run before the tree is filled.
            DeletePelnezaTvMAN();
            CreatePelnezaTvMAN();
            SetDoubleBuffered(pelnezaTVMAN);
            pelnezaTVMAN.Nodes.Clear();
            pelnezaTVMAN.Nodes.Add("Loading articles. Please wait ...");
            pelnezaTVMAN.Refresh();
            AddNodesMAN(pelnezaTVMAN.Nodes, mancatalogs);

            InitializeProfiles();
            Utils.ClearImage(pictureBox_Preview, lbl_Resolution);
        }

        /// <summary>
        /// Keeps only catalogs that have a basketId and replaces obxCatalogs with that filtered
        /// list by way of obxCatalogsLoaded. Roots are the kept catalogs with no ParentId; deeper
        /// levels come from Childrens, not from ParentId.
        /// </summary>
        private void ProcessTree_OBX()
        {
            List<GCPManOBX> root_items = new List<GCPManOBX>();

            PluginMain.obxCatalogsLoaded.Clear();
            foreach (var catalog in PluginMain.obxCatalogs)
            {
                if (string.IsNullOrEmpty(catalog.ParentId))
                {
                    if (!string.IsNullOrEmpty(catalog.basketId))
                        root_items.Add(catalog);
                }

                if (!string.IsNullOrEmpty(catalog.basketId))
                    PluginMain.obxCatalogsLoaded.Add(catalog);
            }

            PluginMain.obxCatalogs.Clear();
            PluginMain.obxCatalogs.AddRange(PluginMain.obxCatalogsLoaded);

            DeletePelnezaTvOBX();
            CreatePelnezaTvOBX();

            SetDoubleBuffered(pelnezaTVOBX);
            pelnezaTVOBX.Enabled = false;
            pelnezaTVOBX.BeginUpdate();

            // The tree gets its own ImageLists holding checkbox-state images 0–2 and plus/minus
            // images 0–1. This needs at least three images in imageList_CheckBox and two in
            // imageList_PlusMinus.
            pelnezaTVOBX.mImgList_CheckBox = new ImageList();
            pelnezaTVOBX.mImgList_CheckBox.Images.Add(imageList_CheckBox.Images[0]);
            pelnezaTVOBX.mImgList_CheckBox.Images.Add(imageList_CheckBox.Images[1]);
            pelnezaTVOBX.mImgList_CheckBox.Images.Add(imageList_CheckBox.Images[2]);

            pelnezaTVOBX.mImgList_PlusMinus = new ImageList();
            pelnezaTVOBX.mImgList_PlusMinus.Images.Add(imageList_PlusMinus.Images[0]);
            pelnezaTVOBX.mImgList_PlusMinus.Images.Add(imageList_PlusMinus.Images[1]);

            pelnezaTVOBX.Nodes.Clear();
            pelnezaTVOBX.SelectedNodes.Clear();
            pelnezaTVOBX.Tag = PluginMain.obxCatalogs;

            AddNodesOBX(pelnezaTVOBX.Nodes, root_items);

            // Roots mirrors the top-level nodes. TopNode scrolls to the first root, which is
            // guarded for an empty tree.
            foreach (TreeNode element in pelnezaTVOBX.Nodes)
            {
                pelnezaTVOBX.Roots.Add(element);
            }

            pelnezaTVOBX.ExpandAll();

            if (pelnezaTVOBX.Roots.Count > 0)
            {
                pelnezaTVOBX.TopNode = pelnezaTVOBX.Roots[0];
            }

            pelnezaTVOBX.EndUpdate();
            pelnezaTVOBX.Enabled = true;

            InitializeProfiles();
            Utils.ClearImage(pictureBox_Preview, lbl_Resolution);
        }

        /// <summary>
        /// Builds the caption for a MAN node: the manufacturer's display name, "name (programName)"
        /// for a program, or an article's name with its variant code in parentheses, e.g. "Chair
        /// (A1)". Any other node gets an empty string. The manufacturer check comes first, so it
        /// wins over the other flags.
        /// </summary>
        private string FormatTextItemMAN(GCPMan node)
        {
            string tmpItemText = string.Empty;

            if (node.isManufacturer)
                tmpItemText = Utils.GetManufacturerName(node.manufacturer);
            else if (node.isProgram)
                tmpItemText = node.name + " (" + node.programName + ")";
            else if (node.isArticle)
            {
                tmpItemText = node.name;
                if (!string.IsNullOrEmpty(node.varCode))
                    tmpItemText = node.name + " (" + node.varCode + ")";
            }

            return tmpItemText;
        }

        /// <summary>
        /// Uses the article name or the folder name, and an empty string for anything else.
        /// </summary>
        private string FormatTextItemOBX(GCPManOBX node)
        {
            string tmpItemText = string.Empty;

            if (node.isArticle)
                tmpItemText = node.name;
            else if (node.isFolder)
                tmpItemText = node.folderName;

            return tmpItemText;
        }

        /// <summary>
        /// Builds the tree on a BackgroundWorker. The argument array order [worker, nodes, message]
        /// must match the unpacking in bw_DoWork. Calling CancelAsync makes RecursiveLoop stop
        /// descending.
        /// </summary>
        private void AddNodesMAN(TreeNodeCollection parentNodeCollection, List<GCPMan> nodes)
        {
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(bw_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            worker.WorkerSupportsCancellation = true;
            var _args = new object[] { worker, nodes, "Adding nodes..." };
            worker.RunWorkerAsync(_args);
        }

        /// <summary>
        /// Builds the nodes inside a throwaway TreeView on the worker thread and hands its Nodes
        /// collection back as a one-element array in e.Result, which bw_RunWorkerCompleted unpacks.
        /// </summary>
        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            var _args = e.Argument as object[];
            var _worker = _args[0] as BackgroundWorker;
            var nodes = _args[1] as List<GCPMan>;
            var msg_text = _args[2].ToString();

            TreeView tv = new TreeView();
            TreeNodeCollection parentNodeCollection = tv.Nodes;
            RecursiveLoop(parentNodeCollection, nodes, _worker);

            e.Result = new object[] { parentNodeCollection };
        }

        /// <summary>
        /// Replaces pelnezaTVMAN's contents with clones of the worker's top-level nodes; cloning
        /// copies each subtree along with it. The first node becomes Root. SetParentStatus is
        /// called on the first grandchild under each child of Root that has children, and then the
        /// manufacturers are expanded.
        /// </summary>
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            var nodes = (e.Result as object[])[0] as TreeNodeCollection;

            pelnezaTVMAN.Enabled = false;
            pelnezaTVMAN.BeginUpdate();

            pelnezaTVMAN.mImgList_CheckBox = new ImageList();
            pelnezaTVMAN.mImgList_CheckBox.Images.Add(imageList_CheckBox.Images[0]);
            pelnezaTVMAN.mImgList_CheckBox.Images.Add(imageList_CheckBox.Images[1]);
            pelnezaTVMAN.mImgList_CheckBox.Images.Add(imageList_CheckBox.Images[2]);

            pelnezaTVMAN.mImgList_PlusMinus = new ImageList();
            pelnezaTVMAN.mImgList_PlusMinus.Images.Add(imageList_PlusMinus.Images[0]);
            pelnezaTVMAN.mImgList_PlusMinus.Images.Add(imageList_PlusMinus.Images[1]);

            pelnezaTVMAN.Nodes.Clear();
            pelnezaTVMAN.SelectedNodes.Clear();

            foreach (TreeNode item in nodes)
            {
                pelnezaTVMAN.Nodes.Add((TreeNode)item.Clone());
            }

            if (pelnezaTVMAN.Nodes.Count > 0)
            {
                pelnezaTVMAN.Root = pelnezaTVMAN.Nodes[0];

                foreach (TreeNode child in pelnezaTVMAN.Root.Nodes)
                {
                    if (child.Nodes.Count > 0)
                        pelnezaTVMAN.SetParentStatus(child.Nodes[0]);
                }

                pelnezaTVMAN.ExpandManufacturer();
            }

            pelnezaTVMAN.EndUpdate();
            pelnezaTVMAN.Enabled = true;
        }

        /// <summary>
        /// Depth-first: each catalog becomes a node keyed by its name, then gets its caption from
        /// FormatTextItemMAN and its check state from isChecked before the method recurses into
        /// non-empty Childrens. Cancellation is checked only when a call starts, so a level already
        /// being looped still finishes adding its siblings.
        /// </summary>
        private void RecursiveLoop(TreeNodeCollection collection, List<GCPMan> nodes, BackgroundWorker worker)
        {
            if (worker.CancellationPending)
                return;

            foreach (var node in nodes)
            {
                var child = collection.Add(node.name, node.name);
                child.Tag = node;
                child.Text = FormatTextItemMAN(node);
                child.Checked = node.isChecked;

                if (node.Childrens != null && node.Childrens.Count > 0)
                {
                    RecursiveLoop(child.Nodes, node.Childrens, worker);
                }
            }
            return;
        }

        /// <summary>
        /// Runs synchronously. Every node starts checked whatever its catalog says, and only
        /// folders are descended into.
        /// </summary>
        private void AddNodesOBX(TreeNodeCollection parentNodeCollection, List<GCPManOBX> nodes)
        {
            foreach (var node in nodes)
            {
                var child = parentNodeCollection.Add(node.name);
                child.Tag = node;
                child.Text = FormatTextItemOBX(node);
                child.Checked = true;
                if (node.isFolder && node.Childrens != null && node.Childrens.Count > 0)
                {
                    AddNodesOBX(child.Nodes, node.Childrens);
                }
            }
            return;
        }

        private void ProcessTreeLV_MAN(bool sync) { }

        /// <summary>
        /// Applies the same basketId filter as ProcessTree_OBX without rebuilding the tree. With
        /// sync, it collects the Profile of every entry in listAllCatalogsInTreeOBX and asks
        /// FProfileManager which are missing. They count as global profiles when no project is
        /// open, and predefined profiles are fetched only if some are missing. Without sync, every
        /// root is checked.
        /// </summary>
        private void ProcessTreeLV_OBX(bool sync)
        {
            List<GCPManOBX> root_items = new List<GCPManOBX>();

            PluginMain.obxCatalogsLoaded.Clear();
            foreach (var catalog in PluginMain.obxCatalogs)
            {
                if (string.IsNullOrEmpty(catalog.ParentId))
                {
                    if (!string.IsNullOrEmpty(catalog.basketId))
                        root_items.Add(catalog);
                }

                if (!string.IsNullOrEmpty(catalog.basketId))
                    PluginMain.obxCatalogsLoaded.Add(catalog);
            }

            PluginMain.obxCatalogs.Clear();
            PluginMain.obxCatalogs.AddRange(PluginMain.obxCatalogsLoaded);

            if (sync)
            {
                //Check if the list of predefined profiles is complete
                //Otherwise load the missing from client logic
                bool isGlobalProfile = !PluginMain.AppSettings.IsProjectOpened();
                List<string> profiles = new List<string>();

                foreach (GCPManOBX item in PluginMain.listAllCatalogsInTreeOBX)
                {
                    profiles.Add(item.Profile);
                }
                var missingProfiles = PluginMain.FProfileManager.GetMissingProfiles(profiles, isGlobalProfile);

                List<GCPProfile> defprofiles = new List<GCPProfile>();
                if (missingProfiles.Count > 0)
                    defprofiles.AddRange(PluginMain.FProfileManager.GetPredefinedProfiles());
            }
            else
            {
                MarkAllArticlesForExport();
            }
            InitializeProfiles();
            Utils.ClearImage(pictureBox_Preview, lbl_Resolution);
        }

        /// <summary>
        /// Works out the profile to display. A node without children returns its own Profile. A
        /// node with children ignores its own Profile and compares each child's resolved profile
        /// with the first child's Profile, returning that Profile or the "varies" message. For
        /// example, children resolving to P and P give P, while P and Q give the message.
        /// </summary>
        private string GetProfile(GCPManOBX x)
        {
            string fprofile = x.Profile;

            if (x.hasChildrens == true)
            {
                fprofile = x.Childrens[0].Profile;

                foreach (GCPManOBX c in x.Childrens)
                {
                    if (GetProfile(c) != fprofile)
                    {
                        fprofile = Res.Res.sMsg_ProfileVaries;
                        break;
                    }
                }
            }

            return fprofile;
        }

        private void ExpandFirstManufacturer()
        {
            pelnezaTVMAN.Root.Expand();
        }

        private void MarkAllManufacturersForExport()
        {
            pelnezaTVMAN.Root.Checked = true;
        }

        /// <summary>
        /// Checks each top-level OBX node.
        /// </summary>
        private void MarkAllArticlesForExport()
        {
            foreach (TreeNode item in pelnezaTVOBX.Roots)
            {
                item.Checked = true;
            }
        }

        /// <summary>
        /// Collects the checked articles in manCatalogsToSave whose profile exists. errorProfiles
        /// gets the profile of every checked article, found or not, and ExportWithMissingProfiles
        /// decides whether to go on; a refusal returns an empty list. An empty result also shows
        /// the nothing-selected message, so callers receive an empty list in both cases.
        /// </summary>
        private List<GCPMan> GetArticleListToExport()
        {
            List<string> errorProfiles = new List<string>();
            List<GCPMan> articles = new List<GCPMan>();

            foreach (var element in PluginMain.manCatalogsToSave)
            {
                if (element.isArticle && element.isChecked)
                {
                    errorProfiles.Add(element.Profile);
                    if (PluginMain.FProfileManager.ExistsProfile(element.Profile))
                        articles.Add(element);
                }
            }

            //Show dialog with error confirmation
            if (!ExportWithMissingProfiles(errorProfiles))
            {
                articles.Clear();
                return articles;
            }

            if (articles.Count == 0)
            {
                MessageBox.Show(Res.Res.sMsg_Export_NothingSelectedForExport);
                return articles;
            }

            return articles;
        }

        /// <summary>
        /// Same collection and confirmation as GetArticleListToExport, run over obxCatalogsToSave.
        /// </summary>
        private List<GCPManOBX> GetArticleListToExportObx()
        {
            List<string> errorProfiles = new List<string>();
            List<GCPManOBX> articles = new List<GCPManOBX>();

            foreach (var element in PluginMain.obxCatalogsToSave)
            {
                if (element.isArticle && element.isChecked)
                {
                    errorProfiles.Add(element.Profile);
                    if (PluginMain.FProfileManager.ExistsProfile(element.Profile))
                        articles.Add(element);
                }
            }

            //Show dialog with error confirmation
            if (!ExportWithMissingProfiles(errorProfiles))
            {
                articles.Clear();
                return articles;
            }

            if (articles.Count == 0)
            {
                MessageBox.Show(Res.Res.sMsg_Export_NothingSelectedForExport);
                return articles;
            }

            return articles;
        }
    }
}
