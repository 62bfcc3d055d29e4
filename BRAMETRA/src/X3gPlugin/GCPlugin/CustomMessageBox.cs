/*
 * Implements IMessageBox without showing any dialog: both Show overloads write the text to the
 * internal error log and answer as if the first choice was made, so callers never wait on user
 * input.
 */
using BRAMETRA.Logging;
using X3g.Plugin;

namespace BRAMETRA.X3gPlugin.GCPlugin
{
    class CustomMessageBox : IMessageBox
    {
        private static readonly ILogger GlobalLog = LoggingFramework.GetLogger("Internal error messages");

        #region Custom message box

        /// <summary>
        /// Custom message box
        /// </summary>
        /// <param name="pIcon">message box icons</param>
        /// <param name="pText">text displayed</param>
        /// <param name="pDefaultButtonIdx">default button id</param>
        /// <param name="pEscapeButtonIdx">escape button id</param>
        public int Show(MessageBox.Icon pIcon, string pText, string pButton0, string pButton1, string pButton2, int pDefaultButtonIdx, int pEscapeButtonIdx)
        {
            GlobalLog.LogError(pText);
            return 0;
        }

        /// <summary>
        /// The literal 0 converts implicitly to any enum, so this returns the Button value whose
        /// number is 0, whatever name that has.
        /// </summary>
        public MessageBox.Button Show(MessageBox.Icon pIcon, string pText, MessageBox.Button pButton0, MessageBox.Button pButton1, MessageBox.Button pButton2, int pDefaultButtonIdx, int pEscapeButtonIdx)
        {
            GlobalLog.LogError(pText);
            return 0;
        }

        #endregion
    }
}
