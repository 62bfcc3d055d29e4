/*
 * Opens the plug-in's main window on PluginHost's UI thread. It checks that the menu holds every
 * menu text from the resources, that the profile list begins with the predefined profiles, and
 * that the view and render-style lists are filled. It also checks that a window opened again comes
 * back at the position the previous one was left in.
 */
using System.Linq;
using System.Windows.Forms;

using Xunit;

using BRAMETRA.X3gPlugin.GCPlugin;
using BRAMETRA.X3gPlugin.GCPlugin.Res;
using BRAMETRA.X3gPlugin.GCPlugin.Views;

namespace X3GPELNEZA.Tests
{
    [Collection(PluginHost.Collection)]
    public class MainWindowTests
    {
        [Fact]
        public void OpensWithMenuAndProfilePanelAndKeepsItsPosition()
        {
            PluginHost.Run(() =>
            {
                // Clears dialog answers and message texts left by an earlier test in the
                // collection.
                PluginHost.Reset();
                PELNEZAMain window = PluginHost.OpenMainWindow();

                // The top-level menu items and their drop-down items are flattened into one list
                // of texts, so each expected text may sit at either level.
                var menu = PluginHost.Field<MenuStrip>(window, "menuStripGC");
                var texts = menu.Items.OfType<ToolStripMenuItem>().SelectMany(item => item.DropDownItems.Cast<ToolStripItem>().Concat(new[] { item })).Select(item => item.Text).ToList();
                foreach (string text in new[] { Res.sMsg_Menu_NewProject, Res.sMsg_Menu_OpenProject, Res.sMsg_Menu_SaveProject, Res.sMsg_Menu_SaveAsProject, Res.sMsg_Menu_CloseProject, Res.sMsg_Menu_Export, Res.sMsg_Menu_Settings, Res.sMsg_Menu_Help })
                {
                    Assert.Contains(text, texts);
                }

                var profiles = PluginHost.Field<ComboBox>(window, "comboBox_Profile").Items.Cast<object>().Select(item => item.ToString()).ToList();
                // The first four entries must be the predefined profiles in their order. Profiles
                // added later may follow them.
                Assert.Equal(PluginMain.predefinedProfiles, profiles.Take(4));
                Assert.NotEmpty(PluginHost.Field<ComboBox>(window, "comboBox_ViewFrom").Items);
                Assert.NotEmpty(PluginHost.Field<ComboBox>(window, "comboBox_RenderStyle").Items);

                // The window is moved and closed, then a new window is opened, which must appear
                // at the same point.
                window.Location = new System.Drawing.Point(123, 87);
                PluginHost.CloseMainWindow();

                window = PluginHost.OpenMainWindow();
                Assert.Equal(new System.Drawing.Point(123, 87), window.Location);
                PluginHost.CloseMainWindow();
            });
        }
    }
}
