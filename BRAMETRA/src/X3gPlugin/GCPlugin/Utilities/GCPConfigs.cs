using System;

namespace BRAMETRA.X3gPlugin.GCPlugin.Utilities
{
    /// <summary>
    /// Config profile (kept as .dat file by the ProfileManager): the article properties used for the traversal
    /// </summary>
    public class GCPConfigs
    {
        public string Name { get; set; }

        /// <summary> Property names, separated by comma </summary>
        public string Properties { get; set; }

        /// <summary> Property values, separated by comma, in the order of Properties </summary>
        public string PropValues { get; set; }

        /// <summary> "0": the properties are included in the configuration, "1": excluded </summary>
        public string Option { get; set; }

        /// <summary>
        /// A new profile starts with Option "0", so its properties are included. The other fields
        /// start empty rather than null.
        /// </summary>
        public GCPConfigs()
        {
            Name = String.Empty;
            Properties = String.Empty;
            PropValues = String.Empty;
            Option = "0";
        }
    }
}
