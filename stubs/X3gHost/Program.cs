// Stand-in for the host program: loads the plug-in X3G-PELNEZA.dll from a folder and shows a host main window
// with one button per action the plug-in registers.
//   X3gHost.exe [plug-in folder]   (default: BRAMETRA/src/bin/Debug/net48 of this repository)
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace X3gHost
{
    static class Program
    {
        private const string PluginFile = "X3G-PELNEZA.dll";

        [STAThread]
        static int Main(string[] args)
        {
            string pluginFolder = Path.GetFullPath(args.Length > 0 ? args[0] : DefaultPluginFolder());
            string pluginFile = Path.Combine(pluginFolder, PluginFile);
            if (!File.Exists(pluginFile))
            {
                Console.Error.WriteLine("Plug-in not found: " + pluginFile);
                return 1;
            }

            // the libraries of the plug-in lie beside it
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string file = Path.Combine(pluginFolder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };

            Assembly assembly = Assembly.LoadFrom(pluginFile);
            Type pluginType = assembly.GetTypes().First(t => typeof(X3g.Plugin.Plugin).IsAssignableFrom(t) && !t.IsAbstract);
            X3g.Plugin.Plugin plugin = (X3g.Plugin.Plugin)Activator.CreateInstance(pluginType);

            Application.EnableVisualStyles();
            HostWindow window = new HostWindow(plugin);
            ((X3g.Plugin.AppManager)plugin.X3gApp).MainWindow = window;

            if (!plugin.X3gInitialize(pluginFolder))
            {
                Console.Error.WriteLine("The plug-in did not initialize.");
                return 1;
            }

            window.AddActions();
            Application.Run(window);
            plugin.X3gFinalize();
            return 0;
        }

        /// <summary> The build output of the plug-in, found from this program's folder (stubs/X3gHost/bin/&lt;config&gt;/net48) </summary>
        private static string DefaultPluginFolder()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            string repo = Path.GetFullPath(Path.Combine(dir, "..", "..", "..", "..", ".."));
            return Path.Combine(repo, "BRAMETRA", "src", "bin", "Debug", "net48");
        }
    }
}
