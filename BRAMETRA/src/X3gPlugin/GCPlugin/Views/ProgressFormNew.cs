/*
 * Loads the articles of every catalog in PluginMain.catalog into PluginMain.manCatalogsToSave. The
 * work runs on a BackgroundWorker started from the Shown event, so the window is visible before it
 * begins. DoWork reports progress before each catalog, calls GetArticlesFromDB, then adjusts the
 * entries appended during that call when graphic information exists for them. ProgressChanged and
 * RunWorkerCompleted run on the UI thread and update the label, the bar and the dialog result,
 * after which the form closes itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using BRAMETRA.X3gPlugin.GCPlugin.Utilities;

namespace BRAMETRA.X3gPlugin.GCPlugin.Views
{
    /// <summary>
    /// Progress window that reads the articles of the found catalog packages (PluginMain.catalog)
    /// into PluginMain.manCatalogsToSave and closes itself when done
    /// </summary>
    public partial class ProgressFormNew : Form
    {
        private BackgroundWorker worker;

        public ProgressFormNew()
        {
            InitializeComponent();

            this.Text = Res.Res.sMsg_Export_LoadingProgram;
            label_Progress.Text = Res.Res.sMsg_Export_LoadingProgram;
        }

        private void ProgressFormNew_Shown(object sender, EventArgs e)
        {
            progressBar1.Minimum = 0;
            // The bar counts catalogs. An empty catalog list gives Maximum 0, a single report of 0
            // and an immediate close.
            progressBar1.Maximum = PluginMain.catalog.Count;
            progressBar1.Value = 0;

            worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.ProgressChanged += new ProgressChangedEventHandler(worker_ProgressChanged);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            worker.RunWorkerAsync();
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            List<GCPArticles> articles = new List<GCPArticles>();
            int count = 0;

            foreach (GCPCatalog item in PluginMain.catalog)
            {
                // This is reported before the catalog is processed, so the value is the number of
                // catalogs already done. With 3 catalogs the reports are 0, 1, 2 and a final 3.
                worker.ReportProgress(count, item);

                // articles of the package
                int first = PluginMain.manCatalogsToSave.Count;
                // The loop below starts at the count read just before this call, so it visits only
                // entries appended to manCatalogsToSave during it.
                PluginMain.AppSettings.GetArticlesFromDB(item, articles);

                // articles inserted from a graphic file of the catalog
                for (int i = first; i < PluginMain.manCatalogsToSave.Count; i++)
                {
                    GCPMan article = PluginMain.manCatalogsToSave[i];
                    string graphicInfo = PluginMain.AppSettings.GetGraphicArticleInfo(item, article.article);
                    // A null or empty result leaves the entry's package and file name as they are.
                    // Otherwise the entry points to the catalog's cat subfolder and the returned
                    // file name.
                    if (!string.IsNullOrEmpty(graphicInfo))
                    {
                        article.packageName = Path.Combine(item.path, "cat");
                        article.articleFileName = graphicInfo;
                    }
                }

                count++;
            }

            worker.ReportProgress(count, null);
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Setting ProgressBar.Value above Maximum throws, so the reported count is clamped.
            progressBar1.Value = Math.Min(e.ProgressPercentage, progressBar1.Maximum);

            GCPCatalog item = e.UserState as GCPCatalog;
            if (item != null)
            {
                // Adds one because the value counts finished catalogs: while the second of 3
                // loads, the label shows 2 of 3.
                label_Progress.Text = string.Format(Res.Res.sMsg_Export_LoadingProgramProgress, e.ProgressPercentage + 1, PluginMain.catalog.Count, item.program);
            }
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown in DoWork arrives here as e.Error. The Abort result tells the
            // caller that loading failed.
            if (e.Error != null)
                MessageBox.Show(this, e.Error.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            this.DialogResult = e.Error == null ? DialogResult.OK : DialogResult.Abort;
            this.Close();
        }

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label_Progress = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.SuspendLayout();
            // 
            // label_Progress
            // 
            this.label_Progress.Location = new System.Drawing.Point(12, 12);
            this.label_Progress.Name = "label_Progress";
            this.label_Progress.Size = new System.Drawing.Size(376, 20);
            this.label_Progress.TabIndex = 0;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(12, 38);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(376, 20);
            this.progressBar1.TabIndex = 1;
            this.progressBar1.Visible = false;
            // 
            // ProgressFormNew
            // 
            this.ClientSize = new System.Drawing.Size(400, 72);
            this.ControlBox = false;
            this.Controls.Add(this.label_Progress);
            this.Controls.Add(this.progressBar1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ProgressFormNew";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Shown += new System.EventHandler(this.ProgressFormNew_Shown);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label_Progress;
        public System.Windows.Forms.ProgressBar progressBar1;

        #endregion
    }
}
