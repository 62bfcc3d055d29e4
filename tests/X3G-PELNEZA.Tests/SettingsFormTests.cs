/*
 * Checks that the settings dialog, opened from the main window's menu, refuses a relative export
 * path and then keeps a flipped checkbox and a full export path. A dialog hook fills the form and
 * clicks OK twice, and the first click must leave the form open with one warning. Fresh settings
 * loaded with LoadGlobalSettings must then show both values, and the finally block restores the
 * old settings object, file and export folder.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Xunit;

using BRAMETRA.X3gPlugin.GCPlugin;
using BRAMETRA.X3gPlugin.GCPlugin.Res;
using BRAMETRA.X3gPlugin.GCPlugin.Utilities;
using BRAMETRA.X3gPlugin.GCPlugin.Views;

namespace X3GPELNEZA.Tests
{
    [Collection(PluginHost.Collection)]
    public class SettingsFormTests
    {
        [Fact]
        public void SettingsMenuRefusesInvalidExportPathAndSavesChangedValue()
        {
            PluginHost.Run(() =>
            {
                PluginHost.Reset();
                GCPSettings appSettings = PluginMain.AppSettings;
                string settingsFile = Path.Combine(PluginMain.mVarFolder, PluginMain.mAppSettings);
                // Null means no settings file existed, so cleanup deletes the one the test writes
                // instead of restoring bytes.
                byte[] savedFile = File.Exists(settingsFile) ? File.ReadAllBytes(settingsFile) : null;
                string exportPath = Path.Combine(PluginHost.Root, "SettingsExport");
                try
                {
                    PluginMain.AppSettings = new GCPSettings();
                    // The test sets the opposite of this default, so a saved change can't be
                    // mistaken for the default value.
                    bool removeVarCode = PluginMain.AppSettings.RemoveVarCode;
                    PELNEZAMain window = PluginHost.OpenMainWindow();

                    // first OK with a relative path (refused, the dialog stays), then OK with a full path
                    int clicks = 0;
                    // Stops the hook from queuing another round while one is still pending.
                    bool busy = false;
                    // Abort is only a start value; the assert needs the first click to replace it
                    // with None.
                    DialogResult afterRefusal = DialogResult.Abort;
                    PluginHost.Dialogs = form =>
                    {
                        if (!(form is SettingsForm) || busy) return;
                        busy = true;
                        // clicked after the timer tick, so that the message box it shows is answered
                        form.BeginInvoke((MethodInvoker)(() =>
                        {
                            PluginHost.Field<CheckBox>(form, "checkBox_RemoveVarCode").Checked = !removeVarCode;
                            PluginHost.Field<TextBox>(form, "textBox_ExportPath").Text = ++clicks == 1 ? "relative" : exportPath;
                            PluginHost.Field<Button>(form, "btn_Ok").PerformClick();
                            // None here means the refused OK left the form open.
                            if (clicks == 1) afterRefusal = form.DialogResult;
                            busy = false;
                        }));
                    };
                    var menu = PluginHost.Field<MenuStrip>(window, "menuStripGC");
                    // Clicking the menu item shows the settings dialog, which the hook then
                    // drives.
                    menu.Items.OfType<ToolStripMenuItem>().Single(item => item.Text == Res.sMsg_Menu_Settings).PerformClick();
                    PluginHost.CloseMainWindow();

                    Assert.Equal(2, clicks);
                    Assert.Equal(DialogResult.None, afterRefusal);
                    // Exactly one message is expected, so the accepted second OK must show none.
                    Assert.Equal(new[] { Res.sMsg_Settings_InvalidExportPath }, PluginHost.Messages);

                    // A new object makes the checks read from disk, not from values still held in
                    // memory.
                    PluginMain.AppSettings = new GCPSettings();
                    PluginMain.AppSettings.LoadGlobalSettings();
                    Assert.Equal(!removeVarCode, PluginMain.AppSettings.RemoveVarCode);
                    Assert.Equal(exportPath, PluginMain.AppSettings.ExportPath);
                }
                finally
                {
                    PluginHost.CloseMainWindow();
                    PluginMain.AppSettings = appSettings;
                    if (savedFile != null) File.WriteAllBytes(settingsFile, savedFile);
                    else File.Delete(settingsFile);
                    // Deletes the export folder and everything in it, if it exists.
                    if (Directory.Exists(exportPath)) Directory.Delete(exportPath, true);
                }
            });
        }
    }
}
