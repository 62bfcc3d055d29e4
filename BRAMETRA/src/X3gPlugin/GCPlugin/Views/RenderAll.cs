/*
 * Dialog that lists each valid manufacturer with its catalog and article counts, then renders the
 * articles of the checked ones one after another. When the form is shown, it builds the list and
 * stores each manufacturer's deduplicated articles in the row's Tag. Start gathers the Tags of the
 * checked rows and awaits RenderArticles. Stop state and counters live in the shared
 * PluginMain.AppSettings and its Render object. Stop and closing the form only set
 * StopExportRequested, which the loop reads through ProgressRender.CheckStopRequest before each
 * article. While a run is active the form refuses to close, and ExportPath is switched to
 * ExportAllPath.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

using BRAMETRA.Logging;
using BRAMETRA.X3gPlugin.GCPlugin.Utilities;

using X3g.Plugin.Articles;

namespace BRAMETRA.X3gPlugin.GCPlugin.Views
{
    /// <summary>
    /// Full export: renders every article of the checked manufacturers into the export all path
    /// </summary>
    public partial class RenderAll : Form
    {
        /// <summary>
        /// Logs exceptions thrown while rendering a single article; the loop goes on after logging.
        /// </summary>
        private static readonly ILogger GlobalLog = LoggingFramework.GetLogger("RenderAll");

        public RenderAll()
        {
            InitializeComponent();

            this.Text = Res.Res.sMsg_Export_FullExport;
            columnHeader_Manufacturer.Text = Res.Res.sMsg_Export_Manufacturers;
            columnHeader_Catalogs.Text = Res.Res.sMsg_Export_Catalogs;
            columnHeader_Articles.Text = Res.Res.sMsg_Export_Articles;
            btn_Start.Text = Res.Res.sMsg_Menu_Export;
            btn_Stop.Text = Res.Res.sMsg_Menu_Stop;
            btn_Close.Text = Res.Res.sMsg_Settings_Cancel;
            lbl_Status.Text = Res.Res.sMsg_Export_LoadingManufacturers;
            lbl_Articles.Text = string.Empty;
            // Start stays disabled until Shown has loaded the manufacturers; Stop is enabled only
            // while a run is active.
            btn_Start.Enabled = false;
            btn_Stop.Enabled = false;
        }

        #region Events

        /// <summary>
        /// Refresh paints the form first, so the wait cursor and the loading text set in the
        /// constructor are visible during the synchronous LoadManufacturers call on the UI thread.
        /// </summary>
        private void RenderAll_Shown(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            this.Refresh();
            LoadManufacturers();
            UpdateCheckedCount();
            btn_Start.Enabled = true;
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Closing during a run is cancelled and turned into a stop request; the form can only be
        /// closed once the loop has ended and ExportIsRuning is false again.
        /// </summary>
        private void RenderAll_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (PluginMain.AppSettings.ExportIsRuning)
            {
                e.Cancel = true;
                PluginMain.AppSettings.Render.StopExportRequested = true;
            }
        }

        private void listView_Manufacturers_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            UpdateCheckedCount();
        }

        /// <summary>
        /// async void because this is an event handler. Across the await, the controls that could
        /// start a second run or change the selection are disabled, and they are re-enabled when
        /// RenderArticles returns.
        /// </summary>
        private async void btn_Start_Click(object sender, EventArgs e)
        {
            List<GCPMan> articles = new List<GCPMan>();
            foreach (ListViewItem item in listView_Manufacturers.CheckedItems)
            {
                // Each Tag holds the list built by LoadManufacturers. Lists of several
                // manufacturers are concatenated in row order without further deduplication.
                articles.AddRange((List<GCPMan>)item.Tag);
            }

            // Zero when nothing is checked or when the checked manufacturers have no articles.
            if (articles.Count == 0)
            {
                MessageBox.Show(this, Res.Res.sMsg_Export_NothingSelectedForExport, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            btn_Start.Enabled = false;
            btn_Close.Enabled = false;
            listView_Manufacturers.Enabled = false;
            btn_Stop.Enabled = true;

            await RenderArticles(articles);

            btn_Stop.Enabled = false;
            listView_Manufacturers.Enabled = true;
            btn_Close.Enabled = true;
            btn_Start.Enabled = true;
        }

        private void btn_Stop_Click(object sender, EventArgs e)
        {
            // Only sets the flag; the loop checks it through ProgressRender.CheckStopRequest
            // before the next article.
            PluginMain.AppSettings.Render.StopExportRequested = true;
        }

        #endregion

        #region Manufacturers

        /// <summary>
        /// Lists the manufacturers with the count of their catalogs and articles
        /// </summary>
        private void LoadManufacturers()
        {
            // catalogsForExport is refilled with the catalogs of every listed manufacturer,
            // checked or not.
            listView_Manufacturers.Items.Clear();
            PluginMain.catalogsForExport.Clear();

            // the list of valid manufacturers replaces the project's valid catalogs: keep them
            List<string> validCatalogs = new List<string>(PluginMain.FDlm.ValidCatalogs);
            List<string> manufacturers = PluginMain.FDlm.GetValidManufacturers();
            // Clear plus UnionWith refills the same set object with the saved catalogs, so every
            // holder of that set sees the restored contents.
            PluginMain.FDlm.ValidCatalogs.Clear();
            PluginMain.FDlm.ValidCatalogs.UnionWith(validCatalogs);

            foreach (string man in manufacturers)
            {
                List<GCPCatalog> catalogs = GetCatalogs(man);
                PluginMain.catalogsForExport.AddRange(catalogs);

                List<GCPMan> articles = GetArticles(catalogs);

                // The row shows the display name followed by the code in parentheses; the Tag
                // carries the articles that Start collects.
                ListViewItem item = new ListViewItem(Utils.GetManufacturerName(man) + " (" + man + ")");
                item.SubItems.Add(catalogs.Count.ToString());
                item.SubItems.Add(articles.Count.ToString());
                item.Tag = articles;
                listView_Manufacturers.Items.Add(item);
            }
        }

        /// <summary>
        /// The catalog packages of a manufacturer
        /// </summary>
        private List<GCPCatalog> GetCatalogs(string man)
        {
            List<GCPCatalog> catalogs = new List<GCPCatalog>();

            foreach (Package p in Package.GetAll())
            {
                // The manufacturer match ignores case through ToLower, and packages without a
                // manufacturer are skipped.
                if (string.IsNullOrEmpty(p.Manufacturer) || p.Manufacturer.ToLower() != man.ToLower())
                    continue;

                // Only these three package types become catalogs; packages of any other type are
                // ignored.
                if (p.Type == PackageType.CatalogMeta || p.Type == PackageType.AdditionalMeta || p.Type == PackageType.AdditionalArticles)
                {
                    GCPCatalog catalog = new GCPCatalog();
                    catalog.package = p;
                    catalog.distributionRegion = p.DistributionRegion;
                    catalog.manufacturer = p.Manufacturer;
                    catalog.manufacturerId = p.ManufacturerId;
                    catalog.path = p.Path;
                    catalog.progId = p.ProgId;
                    catalog.program = p.Program;
                    catalog.programName = p.GetProgramName(PluginMain.AppSettings.DataLanguage);
                    // Only the major part of the version is kept, as a string.
                    catalog.majorVersion = p.Version.Major.ToString();
                    catalog.versionedName = p.VersionedName;
                    catalogs.Add(catalog);
                }
            }

            return catalogs;
        }

        /// <summary>
        /// The articles of the catalogs (each once), read from their databases
        /// </summary>
        private List<GCPMan> GetArticles(List<GCPCatalog> catalogs)
        {
            // the articles are read into the list of the project's catalog: keep the project's entries
            List<GCPMan> projectEntries = new List<GCPMan>(PluginMain.manCatalogsToSave);

            // The loop below relies on GetArticlesFromDB appending each catalog's articles to
            // manCatalogsToSave, so the list is emptied first. articlesForExport is also cleared
            // before it is passed in.
            PluginMain.manCatalogsToSave.Clear();
            PluginMain.articlesForExport.Clear();
            foreach (GCPCatalog catalog in catalogs)
            {
                // first marks where this catalog's entries begin. For example, if catalog A added
                // 5 entries, catalog B's entries start at index 5, so only B's entries are matched
                // against B's graphic info.
                int first = PluginMain.manCatalogsToSave.Count;
                PluginMain.AppSettings.GetArticlesFromDB(catalog, PluginMain.articlesForExport);

                // articles inserted from a graphic file of the catalog
                for (int i = first; i < PluginMain.manCatalogsToSave.Count; i++)
                {
                    GCPMan article = PluginMain.manCatalogsToSave[i];
                    string graphicInfo = PluginMain.AppSettings.GetGraphicArticleInfo(catalog, article.article);
                    if (!string.IsNullOrEmpty(graphicInfo))
                    {
                        // Articles without graphic info keep the values read from the database.
                        article.packageName = System.IO.Path.Combine(catalog.path, "cat");
                        article.articleFileName = graphicInfo;
                    }
                }
            }

            // Deduplicates on manufacturerId, progId and article joined with "::", and the first
            // occurrence wins. An article found in both a meta and an additional package therefore
            // keeps the entry, and any graphic info, of the earlier catalog in the list.
            List<GCPMan> articles = PluginMain.manCatalogsToSave
                .GroupBy(a => a.manufacturerId + "::" + a.progId + "::" + a.article)
                .Select(g => g.First())
                .ToList();

            // Puts back the entries saved on entry, so the scan leaves manCatalogsToSave as it
            // found it.
            PluginMain.manCatalogsToSave.Clear();
            PluginMain.manCatalogsToSave.AddRange(projectEntries);

            return articles;
        }

        #endregion

        #region Render

        /// <summary>
        /// Inserts and renders the articles, in a new planning every NewPlanningAfter articles
        /// </summary>
        private async Task RenderArticles(List<GCPMan> articles)
        {
            GCPSettings settings = PluginMain.AppSettings;
            Rendering render = settings.Render;
            int maxVal = articles.Count;

            string exportPath = settings.ExportPath;
            // The swap lasts for the whole run; the previous ExportPath is restored after the
            // loop.
            settings.ExportPath = settings.ExportAllPath;

            // ExportIsRuning blocks closing the form. Every counter and stop flag is reset, so
            // each run starts from zero.
            settings.ExportIsRuning = true;
            render.StopExportRequested = false;
            render.StopExportRequestGranted = false;
            render.RenderStopped = false;
            render.StepsActual = 0;
            render.ArticlesMax = maxVal;
            render.ArticlesActual = 0;
            render.ExportedAll = 0;
            render.ExportedOk = 0;
            render.ExportedError = 0;

            // Both this dialog's bar and the main dialog's bar are sized to the article count.
            progressBar_Articles.Maximum = maxVal;
            PluginMain.pelnezaDlg.progressBar1.Maximum = maxVal;

            PELNEZAMain.startTime = DateTime.Now;
            PELNEZAMain.StartTimerProgress();

            for (int i = 0; i < maxVal; i++)
            {
                try
                {
                    GCPMan article = articles[i];
                    int actualVal = i + 1;

                    // Checked before each article. After a stop, the remaining articles are
                    // counted neither as ok nor as error.
                    if (ProgressRender.CheckStopRequest())
                        break;

                    // With NewPlanningAfter 50, a new planning is made before indexes 50, 100 and
                    // so on; i > 0 prevents one before the first article. The cameras are saved
                    // and reloaded, so their settings carry over into the new planning. With 0,
                    // the modulo throws for every i from 1 upward, and each of those articles is
                    // counted as an error in the catch.
                    if (i > 0 && i % PluginMain.FDlm.NewPlanningAfter == 0)
                    {
                        string storeCameras = Utils.SavePlannerCameras();
                        Planner.Document.NewPlanning();
                        Utils.LoadPlannerCameras(storeCameras);
                    }

                    render.CurrentObj = article;
                    render.ArticlesActual = actualVal;
                    render.ExportedAll++;

                    lbl_Status.Text = Res.Res.sMsg_Export_StatusRendering + ": " + article.manufacturer + " / " + article.program + " / " + article.article;
                    // Integer percentage: article 3 of 8 gives 300 / 8 = 37. maxVal is at least 1
                    // here, because the loop only runs when it is positive.
                    lbl_Articles.Text = string.Format(Res.Res.sMsg_Export_ArticlesProcesed2, actualVal, maxVal, (actualVal * 100) / maxVal);
                    progressBar_Articles.Value = actualVal;

                    // While the render task is pending, the await hands control back to the
                    // message loop, which is how Stop clicks and close requests get handled
                    // mid-run. A false result counts as an error; an exception is counted in the
                    // catch.
                    if (await ProgressRender.RenderArticle(article, actualVal, maxVal, true))
                        render.ExportedOk++;
                    else
                        render.ExportedError++;
                }
                catch (Exception ex)
                {
                    render.ExportedError++;
                    GlobalLog.LogError("* " + Res.Res.sMsg_Export_AnErrorAppeared + ": " + ex.Message);
                }
            }

            // After ExportIsRuning is cleared, the form can be closed again.
            PELNEZAMain.timer.Stop();
            settings.ExportPath = exportPath;
            settings.ExportIsRuning = false;

            PluginMain.pelnezaDlg.UpdateUI_ExportTime();
            UpdateCheckedCount();

            // A run stopped early with no failures still reports that the export finished.
            if (render.ExportedError == 0)
                MessageBox.Show(this, Res.Res.sMsg_Export_ExportFinished, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show(this, Res.Res.sMsg_Export_ExportWithErrors, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        #endregion

        private void UpdateCheckedCount()
        {
            // Argument 0 is the total row count and argument 1 the checked count. This runs on
            // load, on every check change and after a run, replacing the rendering status text.
            lbl_Status.Text = string.Format(Res.Res.sMsg_Export_CheckedManufacturers, listView_Manufacturers.Items.Count, listView_Manufacturers.CheckedItems.Count);
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container; the controls themselves are disposed by base.Dispose
        /// through the Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The list has check boxes, whose ItemChecked events keep the count current. btn_Close is
        /// the CancelButton with DialogResult.Cancel, so Esc or a click closes the dialog through
        /// FormClosing.
        /// </summary>
        private void InitializeComponent()
        {
            this.listView_Manufacturers = new System.Windows.Forms.ListView();
            this.columnHeader_Manufacturer = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Catalogs = new System.Windows.Forms.ColumnHeader();
            this.columnHeader_Articles = new System.Windows.Forms.ColumnHeader();
            this.lbl_Status = new System.Windows.Forms.Label();
            this.progressBar_Articles = new System.Windows.Forms.ProgressBar();
            this.lbl_Articles = new System.Windows.Forms.Label();
            this.btn_Start = new System.Windows.Forms.Button();
            this.btn_Stop = new System.Windows.Forms.Button();
            this.btn_Close = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listView_Manufacturers
            // 
            this.listView_Manufacturers.CheckBoxes = true;
            this.listView_Manufacturers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader_Manufacturer,
            this.columnHeader_Catalogs,
            this.columnHeader_Articles});
            this.listView_Manufacturers.FullRowSelect = true;
            this.listView_Manufacturers.HideSelection = false;
            this.listView_Manufacturers.Location = new System.Drawing.Point(12, 12);
            this.listView_Manufacturers.Name = "listView_Manufacturers";
            this.listView_Manufacturers.Size = new System.Drawing.Size(456, 240);
            this.listView_Manufacturers.TabIndex = 0;
            this.listView_Manufacturers.UseCompatibleStateImageBehavior = false;
            this.listView_Manufacturers.View = System.Windows.Forms.View.Details;
            this.listView_Manufacturers.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listView_Manufacturers_ItemChecked);
            // 
            // columnHeader_Manufacturer
            // 
            this.columnHeader_Manufacturer.Width = 280;
            // 
            // columnHeader_Catalogs
            // 
            this.columnHeader_Catalogs.Width = 80;
            // 
            // columnHeader_Articles
            // 
            this.columnHeader_Articles.Width = 80;
            // 
            // lbl_Status
            // 
            this.lbl_Status.AutoEllipsis = true;
            this.lbl_Status.Location = new System.Drawing.Point(12, 260);
            this.lbl_Status.Name = "lbl_Status";
            this.lbl_Status.Size = new System.Drawing.Size(456, 18);
            this.lbl_Status.TabIndex = 1;
            // 
            // progressBar_Articles
            // 
            this.progressBar_Articles.Location = new System.Drawing.Point(12, 282);
            this.progressBar_Articles.Name = "progressBar_Articles";
            this.progressBar_Articles.Size = new System.Drawing.Size(456, 18);
            this.progressBar_Articles.TabIndex = 2;
            // 
            // lbl_Articles
            // 
            this.lbl_Articles.Location = new System.Drawing.Point(12, 306);
            this.lbl_Articles.Name = "lbl_Articles";
            this.lbl_Articles.Size = new System.Drawing.Size(456, 18);
            this.lbl_Articles.TabIndex = 3;
            // 
            // btn_Start
            // 
            this.btn_Start.Location = new System.Drawing.Point(212, 332);
            this.btn_Start.Name = "btn_Start";
            this.btn_Start.Size = new System.Drawing.Size(80, 26);
            this.btn_Start.TabIndex = 4;
            this.btn_Start.UseVisualStyleBackColor = true;
            this.btn_Start.Click += new System.EventHandler(this.btn_Start_Click);
            // 
            // btn_Stop
            // 
            this.btn_Stop.Location = new System.Drawing.Point(300, 332);
            this.btn_Stop.Name = "btn_Stop";
            this.btn_Stop.Size = new System.Drawing.Size(80, 26);
            this.btn_Stop.TabIndex = 5;
            this.btn_Stop.UseVisualStyleBackColor = true;
            this.btn_Stop.Click += new System.EventHandler(this.btn_Stop_Click);
            // 
            // btn_Close
            // 
            this.btn_Close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Close.Location = new System.Drawing.Point(388, 332);
            this.btn_Close.Name = "btn_Close";
            this.btn_Close.Size = new System.Drawing.Size(80, 26);
            this.btn_Close.TabIndex = 6;
            this.btn_Close.UseVisualStyleBackColor = true;
            // 
            // RenderAll
            // 
            this.CancelButton = this.btn_Close;
            this.ClientSize = new System.Drawing.Size(480, 370);
            this.Controls.Add(this.listView_Manufacturers);
            this.Controls.Add(this.lbl_Status);
            this.Controls.Add(this.progressBar_Articles);
            this.Controls.Add(this.lbl_Articles);
            this.Controls.Add(this.btn_Start);
            this.Controls.Add(this.btn_Stop);
            this.Controls.Add(this.btn_Close);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RenderAll";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.RenderAll_FormClosing);
            this.Shown += new System.EventHandler(this.RenderAll_Shown);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ListView listView_Manufacturers;
        private System.Windows.Forms.ColumnHeader columnHeader_Manufacturer;
        private System.Windows.Forms.ColumnHeader columnHeader_Catalogs;
        private System.Windows.Forms.ColumnHeader columnHeader_Articles;
        private System.Windows.Forms.Label lbl_Status;
        private System.Windows.Forms.ProgressBar progressBar_Articles;
        private System.Windows.Forms.Label lbl_Articles;
        private System.Windows.Forms.Button btn_Start;
        private System.Windows.Forms.Button btn_Stop;
        private System.Windows.Forms.Button btn_Close;

        #endregion
    }
}
