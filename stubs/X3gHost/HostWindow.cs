// Stand-in for the host program: its main window, with one button per registered plug-in action.
using System.Drawing;
using System.Windows.Forms;

namespace X3gHost
{
    public class HostWindow : Form
    {
        private readonly X3g.Plugin.Plugin mPlugin;
        private readonly FlowLayoutPanel mActions = new FlowLayoutPanel();

        public HostWindow(X3g.Plugin.Plugin pPlugin)
        {
            mPlugin = pPlugin;
            Text = "X3g host - " + pPlugin.X3gGetName() + " " + pPlugin.X3gGetVersion();
            ClientSize = new Size(480, 120);
            mActions.Dock = DockStyle.Fill;
            mActions.Padding = new Padding(10);
            Controls.Add(mActions);
        }

        /// <summary> One button per action the plug-in registered; a click calls X3gAction(key, "") </summary>
        public void AddActions()
        {
            foreach (string key in ((X3g.Plugin.ActionManager)mPlugin.X3gActions).Keys)
            {
                Button button = new Button { Text = key, AutoSize = true, Name = key };
                button.Click += (sender, e) => mPlugin.X3gAction(key, string.Empty);
                mActions.Controls.Add(button);
            }
        }
    }
}
