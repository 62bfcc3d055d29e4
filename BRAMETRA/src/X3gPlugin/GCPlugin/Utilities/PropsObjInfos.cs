using System;

namespace BRAMETRA.X3gPlugin.GCPlugin.Utilities
{
    /// <summary>
    /// One property of an article and its value
    /// </summary>
    public class PropsObjInfos
    {
        /// <summary>
        /// Both start empty rather than null, so readers need no null check.
        /// </summary>
        public string prop { get; set; }
        public string propValue { get; set; }

        public PropsObjInfos()
        {
            prop = String.Empty;
            propValue = String.Empty;
        }
    }
}
