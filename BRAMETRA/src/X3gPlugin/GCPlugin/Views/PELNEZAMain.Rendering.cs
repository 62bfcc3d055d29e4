using System;
using System.Collections.Generic;
using System.Windows.Forms;

using BRAMETRA.X3gPlugin.GCPlugin.Commands;
using BRAMETRA.X3gPlugin.GCPlugin.Utilities;

using X3g.Plugin;

using L = BRAMETRA.Logging.LoggingFramework;
using ILogger = BRAMETRA.Logging.ILogger;


namespace BRAMETRA.X3gPlugin.GCPlugin.Views {
    /// <summary>
    /// Form to handle UI for CallAfterRender plugin
    /// </summary>
    public partial class PELNEZAMain : Form {
        
        static readonly ILogger GlobalLog = L.GetLogger("Main Form");

        public static Logger GCPPluginLog = Planner.Plugin.Log;

        public static bool supressLog = false;

        #region for rendering

        #region global variables

        // render journal for ImageMagick --draw
        public static RenderJournal renderJournal = new RenderJournal();

        #endregion global variables

        #endregion for rendering

        #region for Export

        public static IList<GCPMan> listExportMAN = null;

        public static IList<GCPManOBX> listExportOBX = null;

        /// <summary>
        /// The interval is 1000 ms, so once StartTimerProgress runs, Elapsed repeats every second.
        /// </summary>
        public static System.Timers.Timer timer = new System.Timers.Timer(1000);
        public static IList<GCPMan> listToExport = null;
        public static IList<GCPManOBX> listToExportObx = null;
        public static DateTime startTime = DateTime.Now;
        public static DateTime endTime = DateTime.Now.AddSeconds(1);
        #endregion for Export

        // for status display
        delegate void SetProgress(string imgName);

        // for status display
        delegate void SetStatusText(GCPMan obj, int actualVal, int maxVal);
        static bool bExportCanStart = false;

        #region Progress timer

        /// <summary>
        /// Starts the timer that shows the render progress in the main window
        /// </summary>
        public static void StartTimerProgress()
        {
            timer.Start();
        }

        /// <summary>
        /// Shows the rendered image and the status of the export each second (runs off the UI thread)
        /// </summary>
        private void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed is raised on a thread-pool thread, so the form is reached only through
            // Invoke, which needs a created handle and throws once the form is disposed.
            if (!IsHandleCreated || IsDisposed)
                return;

            Rendering render = PluginMain.AppSettings.Render;

            if (!string.IsNullOrEmpty(render.RenderedImgName))
            {
                SetProgress setProgress = new SetProgress(UpdateUI_RenderedImage);
                // Invoke blocks this timer thread until the UI thread has applied the image.
                Invoke(setProgress, new object[] { render.RenderedImgName });
            }

            // With no current object or a maximum of zero there is nothing to show, and the
            // progress display stays as it was.
            if (render.CurrentObj != null && render.ArticlesMax > 0)
            {
                SetStatusText setStatusText = new SetStatusText(UpdateUI_Progress);
                Invoke(setStatusText, new object[] { render.CurrentObj, render.ArticlesActual, render.ArticlesMax });
            }
        }

        private void UpdateUI_RenderedImage(string imgName)
        {
            // The name can be set before the file is written; a missing file leaves the current
            // preview untouched.
            if (System.IO.File.Exists(imgName))
            {
                Utils.SetImage(pictureBox_Preview, lbl_Resolution, imgName);
            }
        }

        #endregion
        
        #region UserControls and -variables

        // for UserControl size calculations (DisplayPanel in constructor)
        static ucPanelColumnsMAN ucpcMAN = new ucPanelColumnsMAN();
        // wrapper for using PELNEZATreeViewMAN and PELNEZAMain shorter
        public static PELNEZATreeViewMAN pelnezaTVMAN = new PELNEZATreeViewMAN();
        static ucPanelColumnsOBX ucpcOBX = new ucPanelColumnsOBX();
        public static PELNEZATreeViewOBX pelnezaTVOBX = new PELNEZATreeViewOBX();

        #endregion UserControls and -variables
        
    }
}
