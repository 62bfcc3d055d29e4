/*
 * Holds the shared progress, stop-request and result state of one render or export run. Code
 * running the export updates the counters and flags, and ResetAll puts everything back to a fresh
 * state before a new run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using NGettext;

using X3g.Plugin;
using X3g.Plugin.Articles;

namespace BRAMETRA.X3gPlugin.GCPlugin.Utilities
{
    /// <summary>
    /// Rendering class, used for screenshot and live rendering during export
    /// </summary>
    public class Rendering
    {
        public X3g.Plugin.Renderer RenderOSPRay { get; set; }

        //Rendering main progress count
        public int Progress { get; set; }

        //Rendering main progress weight
        public int StepsMax { get; set; }

        //Actual processing step
        public int StepsActual { get; set; }

        public GCPMan CurrentObj { get; set; }

        public int ArticlesMax { get; set; }
        public int ArticlesActual { get; set; }

        //Stop the export
        public bool StopExportRequested { get; set; }
        public bool StopExportRequestGranted { get; set; }
        public bool RenderStarted { get; set; }
        public bool RenderStopped { get; set; }
        public int ExportedAll { get; set; }
        public int ExportedOk { get; set; }
        public int ExportedError { get; set; }
        public string RenderedImgName { get; set; } = string.Empty;
        public string ProfileName { get; set; } = string.Empty;
        public string ConfigName { get; set; } = string.Empty;
        /// <summary>
        /// Null until ResetAll runs, because it has no initializer, unlike the string properties.
        /// </summary>
        public List<DbEntity> RenderEntity { get; set; }
        public string Layers { get; set; } = string.Empty;
        public bool IsTraversal { get; set; }

        /// <summary>
        /// Call before each run. It zeroes all counters, clears the stop and start flags, the names
        /// and CurrentObj, and gives RenderEntity a new empty list. RenderOSPRay is left unchanged.
        /// </summary>
        public void ResetAll()
        {
            Progress = 0;
            StepsMax = 0;
            StepsActual = 0;
            ArticlesMax = 0;
            ArticlesActual = 0;
            CurrentObj = null;
            StopExportRequested = false;
            StopExportRequestGranted = false;
            RenderStarted = false;
            RenderStopped = false;
            ExportedAll = 0;
            ExportedOk = 0;
            ExportedError = 0;
            RenderedImgName = string.Empty;
            ProfileName = string.Empty;
            ConfigName = string.Empty;
            RenderEntity = new List<DbEntity>();
            Layers = string.Empty;
            IsTraversal = false;
        }
    }
}
