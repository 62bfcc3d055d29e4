/*
 * Holds one article entry and its profile overrides, and starts every field at a sentinel so any
 * value the export file leaves out stays recognisably unset.
 */
using System;

namespace BRAMETRA.X3gPlugin.GCPlugin.Commands
{
    #region Class CreatorProfile
    /// <summary>
    /// One article of the silent export file with the profile values that overwrite the PELNEZA profile
    /// (int values: -1 = not set, string values: empty = not set)
    /// </summary>
    public class CreatorProfile
    {
        public string articleNr { get; set; }
        public string manufacturerId { get; set; }
        public string progId { get; set; }
        public string varCode { get; set; }
        public string versionedName { get; set; }
        public string packageName { get; set; }
        public string exportFolder { get; set; }

        public string PELNEZAProfileName { get; set; }
        public int ViewFrom { get; set; }
        public int RenderStyle { get; set; }
        public int ImageFormat { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        /// <summary>
        /// These two are strings rather than bools like their GCPProfile counterparts, so the empty
        /// string can serve as a third, unset state.
        /// </summary>
        public string ShadowPlaneEnabled { get; set; }
        public string Orthographic { get; set; }

        public CreatorProfile()
        {
            articleNr = String.Empty;
            manufacturerId = String.Empty;
            progId = String.Empty;
            varCode = String.Empty;
            versionedName = String.Empty;
            packageName = String.Empty;
            exportFolder = String.Empty;

            PELNEZAProfileName = String.Empty;
            // -1 lies below every ViewFrom value the camera code handles (0 to 5 for fixed
            // directions, 6 for the kept camera, above 6 for a planner camera), so it cannot pass
            // for a real view.
            ViewFrom = -1;
            RenderStyle = -1;
            ImageFormat = -1;
            // A negative width or height can never be a real image size.
            Width = -1;
            Height = -1;
            ShadowPlaneEnabled = String.Empty;
            Orthographic = String.Empty;
        }
    }
    #endregion
}
