/*
 * Drives an export, or a preview, as a modal dialog: Shown awaits RunExport and then closes the
 * form. RunExport takes the articles from PELNEZAMain.listExportMAN or, failing that, the OBX
 * list, and resets the counters on settings.Render. It passes each article to RenderArticle, which
 * inserts it through Export.InsertArticle and then either renders images or writes only its
 * commercial information. A preview with no articles renders the planning's selection from
 * Render.RenderEntity instead. While settings.ExportIsRuning is true, closing the form is
 * cancelled and turned into a stop request, and before each article CheckStopRequest asks the user
 * whether to stop.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

using BRAMETRA.Logging;
using BRAMETRA.X3gPlugin.GCPlugin.Utilities;

using X3g.Plugin;
using X3g.Plugin.Articles;

namespace BRAMETRA.X3gPlugin.GCPlugin.Views
{
    /// <summary>
    /// Modal progress dialog that drives an export or a preview
    /// </summary>
    public partial class ProgressRender : Form
    {
        private static readonly ILogger GlobalLog = LoggingFramework.GetLogger("ProgressRender");

        // name of the image when the planning's selection is previewed
        private const string previewName = "Preview";

        /// <summary>
        /// True for a preview. In that case the journal is neither loaded nor written, commercial
        /// information and OBX are not saved, images are always rendered and no closing message is
        /// shown.
        /// </summary>
        private bool mPreview;

        public ProgressRender(bool preview)
        {
            InitializeComponent();

            mPreview = preview;

            if (preview)
                this.Text = Res.Res.sMsg_Profile_PreviewProfile;
            else
                this.Text = Res.Res.sMsg_Menu_Export;

            btn_Stop.Text = Res.Res.sMsg_Menu_Stop;
            lbl_Status.Text = string.Empty;
            lbl_Articles.Text = string.Empty;
            UpdateElapsedTime();
        }

        #region Events

        /// <summary>
        /// The await returns control to the message loop, so Stop and close clicks are handled
        /// during the export. Close runs only after RunExport has returned.
        /// </summary>
        private async void ProgressRender_Shown(object sender, EventArgs e)
        {
            await RunExport();
            this.Close();
        }

        private void ProgressRender_FormClosing(object sender, FormClosingEventArgs e)
        {
            // the dialog closes itself when the export is done, a close before is a stop request
            if (PluginMain.AppSettings.ExportIsRuning)
            {
                // Cancelling keeps the form open until RunExport finishes and clears
                // ExportIsRuning.
                e.Cancel = true;
                PluginMain.AppSettings.Render.StopExportRequested = true;
            }
        }

        private void btn_Stop_Click(object sender, EventArgs e)
        {
            PluginMain.AppSettings.Render.StopExportRequested = true;
        }

        private void timer_ElapsedTime_Tick(object sender, EventArgs e)
        {
            UpdateElapsedTime();
        }

        #endregion

        #region Export

        /// <summary>
        /// Inserts and renders each article to export, or the planning's selection for the preview
        /// </summary>
        private async Task RunExport()
        {
            GCPSettings settings = PluginMain.AppSettings;
            Rendering render = settings.Render;

            // listExportMAN wins when it is not null. The OBX list is used only otherwise, with
            // each entry wrapped in a new GCPMan.
            List<GCPMan> articles = new List<GCPMan>();
            if (PELNEZAMain.listExportMAN != null)
            {
                articles.AddRange(PELNEZAMain.listExportMAN);
            }
            else if (PELNEZAMain.listExportOBX != null)
            {
                foreach (GCPManOBX obx in PELNEZAMain.listExportOBX)
                {
                    articles.Add(new GCPMan(obx));
                }
            }

            // For example, a preview with no articles and 3 render entities renders the selection.
            // An export with no articles returns here before ExportIsRuning is set, so the form
            // closes at once.
            bool renderSelection = mPreview && articles.Count == 0 && render.RenderEntity != null && render.RenderEntity.Count > 0;
            if (articles.Count == 0 && !renderSelection)
            {
                // nothing to export, the reason was already shown
                return;
            }

            // This is at least 1, so the single selection item has a range and ShowStatus never
            // divides by zero.
            int maxVal = Math.Max(articles.Count, 1);

            // Set before the first await, so a close attempt during the run becomes a stop
            // request.
            settings.ExportIsRuning = true;
            render.ArticlesMax = maxVal;
            render.ArticlesActual = 0;
            render.ExportedAll = 0;
            render.ExportedOk = 0;
            render.ExportedError = 0;

            progressBar_Articles.Maximum = maxVal;
            PluginMain.pelnezaDlg.progressBar1.Maximum = maxVal;

            timer_ElapsedTime.Start();
            PELNEZAMain.StartTimerProgress();

            try
            {
                if (!mPreview)
                {
                    // Continuing loads the journal so already rendered articles are skipped.
                    // Otherwise the journal is cleared and every article renders again.
                    if (settings.ContinueRendering)
                        PELNEZAMain.renderJournal.LoadJournal();
                    else
                        PELNEZAMain.renderJournal.ClearJournal();
                }

                if (renderSelection)
                {
                    GCPProfile profile = PluginMain.FProfileManager.LoadProfile(render.ProfileName, !settings.IsProjectOpened());
                    settings.Profile = profile;

                    // A GCPMan carrying only the name Preview lets the status label and CurrentObj
                    // work as they do for an article; the selection counts as 1 of 1.
                    GCPMan selection = new GCPMan();
                    selection.article = previewName;
                    render.CurrentObj = selection;
                    render.ArticlesActual = 1;
                    render.ExportedAll = 1;
                    ShowStatus(Res.Res.sMsg_Export_StatusRendering, selection, 1, maxVal);

                    if (await Export.Render(settings.ExportPath, profile, null, render.RenderEntity, previewName, 1, maxVal))
                        render.ExportedOk++;
                    else
                        render.ExportedError++;
                }
                else
                {
                    for (int i = 0; i < articles.Count; i++)
                    {
                        GCPMan article = articles[i];
                        int actualVal = i + 1;

                        // Asked before each article. A true result breaks out, and the saving
                        // steps after the loop still run.
                        if (CheckStopRequest())
                            break;

                        render.CurrentObj = article;
                        render.ArticlesActual = actualVal;
                        // Incremented before the skip test, so ExportedAll also counts skipped
                        // articles, which count as neither ok nor error.
                        render.ExportedAll++;

                        if (!mPreview && settings.ContinueRendering && PELNEZAMain.renderJournal.IsAlreadyRendered(article))
                        {
                            GlobalLog.LogInfo("* " + Res.Res.sMsg_Export_StatusSkip + " " + article.manufacturer + "::" + article.program + "::" + article.article);
                            ShowStatus(Res.Res.sMsg_Export_StatusSkip, article, actualVal, maxVal);
                            continue;
                        }

                        ShowStatus(Res.Res.sMsg_Export_StatusRendering, article, actualVal, maxVal);

                        // A preview always renders images. An export follows
                        // ExportOptions.ExportImages and otherwise writes only commercial
                        // information.
                        if (await RenderArticle(article, actualVal, maxVal, mPreview || ExportOptions.ExportImages))
                        {
                            render.ExportedOk++;
                            // Only articles that succeeded are recorded, and only when recording
                            // is enabled.
                            if (!mPreview && !settings.DoNotRecordArticle)
                                PELNEZAMain.renderJournal.AddArticleToList(article);
                        }
                        else
                        {
                            render.ExportedError++;
                        }
                    }
                }

                if (!mPreview)
                {
                    Export.SaveCommercialInformation();

                    if (settings.ProjectType == PRJType.OBX)
                        Export.SaveObxFileToExportDir();

                    if (!settings.DoNotRecordArticle)
                        await PELNEZAMain.renderJournal.SaveJournal();
                }
            }
            catch (Exception ex)
            {
                // Any exception ends the whole run with one error counted. The remaining articles
                // are not processed, but the cleanup below still runs.
                render.ExportedError++;
                GlobalLog.LogError("* " + Res.Res.sMsg_Export_AnErrorAppeared + ": " + ex.Message);
            }

            PELNEZAMain.timer.Stop();
            timer_ElapsedTime.Stop();
            // Cleared before the message box, so closing is no longer blocked when Shown calls
            // Close.
            settings.ExportIsRuning = false;

            if (mPreview)
                return;

            PluginMain.pelnezaDlg.UpdateUI_ExportTime();

            // Skipped articles do not count as errors, so a run that skipped everything reports
            // success.
            if (render.ExportedError == 0)
                System.Windows.Forms.MessageBox.Show(this, Res.Res.sMsg_Export_ExportFinished, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                System.Windows.Forms.MessageBox.Show(this, Res.Res.sMsg_Export_ExportWithErrors, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Inserts one article into the planning and renders it with its profile
        /// </summary>
        /// <param name="images">false: only the commercial information of the article is exported</param>
        /// <returns>true if the article was exported</returns>
        internal static async Task<bool> RenderArticle(GCPMan article, int actualVal, int maxVal, bool images)
        {
            string exportPathForArticle;
            GCPProfile selectedProfile;
            GCPConfigs selectedConfig;
            List<DbEntity> tEntitiesImg;
            string articleCode;
            IOfmlArticleInstance ofmlArticleInstance;

            // On failure the outputs are not used. The article is logged with its manufacturer,
            // program and article, and the caller counts it as an error.
            if (!Export.InsertArticle(article, out exportPathForArticle, out selectedProfile, out selectedConfig, out tEntitiesImg, out articleCode, out ofmlArticleInstance))
            {
                GlobalLog.LogError("* " + Res.Res.sMsg_ErrorInsertingArticle + " (" + article.manufacturer + "::" + article.program + "::" + article.article + ")");
                return false;
            }

            if (!images)
            {
                // Returns true as soon as the commercial information call returns, without
                // rendering.
                Export.ExportCommercialInformation(exportPathForArticle, tEntitiesImg, articleCode);
                return true;
            }

            bool result = await Export.Render(exportPathForArticle, selectedProfile, selectedConfig, tEntitiesImg, articleCode, actualVal, maxVal);
            if (!result)
            {
                GlobalLog.LogError("* " + Res.Res.sMsg_ErrorRender + " (" + article.manufacturer + "::" + article.program + "::" + article.article + ")");
            }

            return result;
        }

        /// <summary>
        /// Asks the user whether a requested stop is meant
        /// </summary>
        /// <returns>true if the export has to stop</returns>
        internal static bool CheckStopRequest()
        {
            // Any answer other than Yes keeps the export running. On Yes the main dialog is
            // updated for the stop before returning.
            if (Utils.CallStopDialog() != DialogResult.Yes)
                return false;

            PluginMain.pelnezaDlg.UpdateUI_ExportStop();
            return true;
        }

        #endregion

        #region UI

        private void ShowStatus(string status, GCPMan article, int actualVal, int maxVal)
        {
            lbl_Status.Text = status + ": " + article.article;

            // The integer percent truncates: 3 of 8 gives 300 / 8 = 37.
            int percent = (actualVal * 100) / maxVal;
            lbl_Articles.Text = string.Format(Res.Res.sMsg_Export_ArticlesProcesed2, actualVal, maxVal, percent);
            progressBar_Articles.Value = actualVal;
        }

        private void UpdateElapsedTime()
        {
            TimeSpan elapsed = DateTime.Now.Subtract(PELNEZAMain.startTime);
            // Hours use TotalHours so runs past a day keep counting; for example, 26 hours 5
            // minutes 3 seconds shows 26:05:03.
            lbl_ElapsedTime.Text = Res.Res.sMsg_Export_ElapsedTime + ": " + string.Format("{0:00}:{1:00}:{2:00}", (int)elapsed.TotalHours, elapsed.Minutes, elapsed.Seconds);
        }

        #endregion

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

        /// <summary>
        /// The timer ticks every 1000 ms to refresh the elapsed time, and Shown and FormClosing are
        /// wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lbl_Status = new System.Windows.Forms.Label();
            this.progressBar_Articles = new System.Windows.Forms.ProgressBar();
            this.lbl_Articles = new System.Windows.Forms.Label();
            this.lbl_ElapsedTime = new System.Windows.Forms.Label();
            this.btn_Stop = new System.Windows.Forms.Button();
            this.timer_ElapsedTime = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lbl_Status
            // 
            this.lbl_Status.AutoEllipsis = true;
            this.lbl_Status.Location = new System.Drawing.Point(12, 12);
            this.lbl_Status.Name = "lbl_Status";
            this.lbl_Status.Size = new System.Drawing.Size(396, 18);
            this.lbl_Status.TabIndex = 0;
            // 
            // progressBar_Articles
            // 
            this.progressBar_Articles.Location = new System.Drawing.Point(12, 36);
            this.progressBar_Articles.Name = "progressBar_Articles";
            this.progressBar_Articles.Size = new System.Drawing.Size(396, 18);
            this.progressBar_Articles.TabIndex = 1;
            // 
            // lbl_Articles
            // 
            this.lbl_Articles.Location = new System.Drawing.Point(12, 62);
            this.lbl_Articles.Name = "lbl_Articles";
            this.lbl_Articles.Size = new System.Drawing.Size(396, 18);
            this.lbl_Articles.TabIndex = 2;
            // 
            // lbl_ElapsedTime
            // 
            this.lbl_ElapsedTime.Location = new System.Drawing.Point(12, 86);
            this.lbl_ElapsedTime.Name = "lbl_ElapsedTime";
            this.lbl_ElapsedTime.Size = new System.Drawing.Size(300, 18);
            this.lbl_ElapsedTime.TabIndex = 3;
            // 
            // btn_Stop
            // 
            this.btn_Stop.Location = new System.Drawing.Point(328, 110);
            this.btn_Stop.Name = "btn_Stop";
            this.btn_Stop.Size = new System.Drawing.Size(80, 26);
            this.btn_Stop.TabIndex = 4;
            this.btn_Stop.UseVisualStyleBackColor = true;
            this.btn_Stop.Click += new System.EventHandler(this.btn_Stop_Click);
            // 
            // timer_ElapsedTime
            // 
            this.timer_ElapsedTime.Interval = 1000;
            this.timer_ElapsedTime.Tick += new System.EventHandler(this.timer_ElapsedTime_Tick);
            // 
            // ProgressRender
            // 
            this.ClientSize = new System.Drawing.Size(420, 148);
            this.Controls.Add(this.lbl_Status);
            this.Controls.Add(this.progressBar_Articles);
            this.Controls.Add(this.lbl_Articles);
            this.Controls.Add(this.lbl_ElapsedTime);
            this.Controls.Add(this.btn_Stop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressRender";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ProgressRender_FormClosing);
            this.Shown += new System.EventHandler(this.ProgressRender_Shown);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label lbl_Status;
        private System.Windows.Forms.ProgressBar progressBar_Articles;
        private System.Windows.Forms.Label lbl_Articles;
        private System.Windows.Forms.Label lbl_ElapsedTime;
        private System.Windows.Forms.Button btn_Stop;
        private System.Windows.Forms.Timer timer_ElapsedTime;

        #endregion
    }
}
