using System;
using System.IO.Compression;

namespace BRAMETRA.X3gPlugin.GCPlugin
{
    public static class CommandLineArgs
    {
        // Example: X3G-PELNEZA.exe -obx -import

        /// <summary> Is the cmd arg (switch) is used </summary>
        public static bool IsCmdLineArgUsed(string cmdArg)
        {
            return !(GetIndexOfCmdLineArg(cmdArg) == -1);
        }

        /// <summary> Gets the folder of the exported element by import </summary>
        public static string GetCmdLineParam(string cmdArg)
        {
            string paramValue = string.Empty;
            
            string[] args = Environment.GetCommandLineArgs();

            int idxArg = GetIndexOfCmdLineArg(cmdArg);

            if (idxArg >= 0 && idxArg + 1 < args.Length)
            {
                paramValue = args[idxArg + 1];
            }

            // A following token that starts with "-" is taken as the next switch, so this switch
            // counts as having no value.
            if (paramValue.StartsWith("-"))
            {
                paramValue = "";
            }

            return paramValue;
        }

        private static int GetIndexOfCmdLineArg(string cmdArg)
        {
            // cmdArg is given without its leading dash; matching is exact and case-sensitive, and
            // only the first occurrence counts.
            return Array.IndexOf(Environment.GetCommandLineArgs(), "-" + cmdArg);
        }
    }
}
