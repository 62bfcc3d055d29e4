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
