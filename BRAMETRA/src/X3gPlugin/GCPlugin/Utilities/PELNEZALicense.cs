using System;
using System.Collections.Generic;

namespace BRAMETRA.X3gPlugin.GCPlugin.Utilities
{
    /// <summary>
    /// Licence state of the plug-in, filled by PluginMain from the host's features
    /// </summary>
    public class PELNEZALicense
    {
        /// <summary> The plug-in feature is enabled </summary>
        public bool IsPluginLicensed { get; set; }

        /// <summary> All manufacturers may be processed (dealer) </summary>
        public bool ProcessAllMan { get; set; }

        /// <summary> The OSPRay renderer may be used </summary>
        public bool IsOSPRayLicensed { get; set; }

        /// <summary> Licensed manufacturer ids separated by semicolon (property "Man" of the manufacturer feature) </summary>
        public string Manufacturers { get; set; }

        public PELNEZALicense()
        {
            IsPluginLicensed = false;
            ProcessAllMan = false;
            // Unlike the other flags, OSPRay starts as allowed and stays so unless it is set to
            // false.
            IsOSPRayLicensed = true;
            Manufacturers = String.Empty;
        }

        /// <summary>
        /// Get the manufacturers of a concern
        /// </summary>
        /// <param name="concern">Id from Manufacturers</param>
        /// <returns>The concern's manufacturers, or null when the id is no known concern</returns>
        public List<string> GetManListForConcern(string concern)
        {
            // TryGetValue leaves result at null when the concern is not found, so null is returned
            // in that case.
            List<string> result = null;
            PluginMain.FDlm.ConcernCatalogs.TryGetValue(concern, out result);
            return result;
        }
    }
}
