/*
 * Works out which manufacturer catalogs the plugin may process, lets the user or caller pick one,
 * and looks up package and catalog data for articles. Execute fills ValidCatalogs and its snapshot
 * ValidCatalogsTemp from the license, or from every registered package when all manufacturers are
 * allowed. GetValidManufacturers and SelectManufacturer then restore PluginMain.FDlm.ValidCatalogs
 * from that snapshot, intersect it with the installed packages and narrow it again. So Execute has
 * to run first. The lookup methods each enumerate Package.GetAll or Catalog.GetAll afresh and
 * dispose every catalog object they open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;

using BRAMETRA.X3gPlugin.GCPlugin.Views;

using X3g.Plugin;
using X3g.Plugin.Articles;

namespace BRAMETRA.X3gPlugin.GCPlugin.Utilities
{
    /// <summary>
    /// Describes one DLM: its file, module, host id and the catalogs it covers.
    /// </summary>
    class DLMEntry
    {
        public string DlmFile { get; set; }
        public string Module { get; set; }
        public string HostId { get; set; }
        public readonly List<string> Catalogs = new List<string>();

        private static string PELNEZA_DLM = "pCon.planner_Pro"; //PELNEZA generic dlm
        private static string CONCERN_DLM = "CONCERN_";     //Concern specific DLM
        private static string PRIVATE_DLM = "PRIVATE";      //Private dlm

        /// <summary>
        /// Starts every string property as empty rather than null, so callers can compare or
        /// concatenate them without null checks.
        /// </summary>
        public DLMEntry()
        {
            DlmFile = string.Empty;
            Module = string.Empty;
            HostId = string.Empty;
        }
    }

    /// <summary>
    /// DLM handling class
    /// </summary>
    public class DLM
    {
        public string TempFolder { get; set; }
        public string DlmFolder { get; set; }

        public string DlmExeFile { get; set; }
        public string EHostIdExeFile { get; set; }
        public string EprDllFile { get; set; }
        public string DlmOutput { get; set; }

        /// <summary>
        /// Catalogs currently allowed; GetValidManufacturers and SelectManufacturer overwrite it,
        /// so it can shrink to a single selected catalog.
        /// </summary>
        public readonly HashSet<string> ValidCatalogs = new HashSet<string>();
        /// <summary>
        /// Snapshot filled only by Execute; it keeps the full allowed set so that later narrowing
        /// of ValidCatalogs can be undone.
        /// </summary>
        public readonly HashSet<string> ValidCatalogsTemp = new HashSet<string>();
        public readonly Dictionary<string, List<string>> ConcernCatalogs = new Dictionary<string, List<string>>();
        /// <summary>
        /// When true, the filtering methods skip the license check and accept every registered
        /// manufacturer.
        /// </summary>
        public bool PrivateDLMFound { get; set; }

        public bool RenderAll { get; set; }
        /// <summary>
        /// Defaults to 500 and is replaced by the value read from the RenderAll file, if that file
        /// exists.
        /// </summary>
        public int NewPlanningAfter { get; set; }

        /// <summary>
        /// Static, so the sorted list built by SelectManufacturer is the one the dialog loads and
        /// the one the chosen index is resolved against.
        /// </summary>
        private static List<KeyValuePair<string, string>> manufacturersList;
        /// <summary>
        /// Result of the last dialog: whether a choice was made and its index in manufacturersList,
        /// with -1 meaning no choice.
        /// </summary>
        private static bool bSelectedMan = false;
        private static int nSelectedManKey = -1;

        /// <summary>
        /// RenderAll starts false and NewPlanningAfter starts at 500 until CheckForRenderAllFile
        /// reads the settings file.
        /// </summary>
        public DLM()
        {
            TempFolder = string.Empty;
            DlmFolder = string.Empty;

            DlmExeFile = string.Empty;
            EHostIdExeFile = string.Empty;
            EprDllFile = string.Empty;
            DlmOutput = string.Empty;

            PrivateDLMFound = false;

            RenderAll = false;
            NewPlanningAfter = 500;
        }

        /// <summary>
        /// Get the catalogs for which we have a valid DLM
        /// </summary>
        /// <returns></returns>
        public List<string> GetValidManufacturers()
        {
            var result = new List<string>();

            // Restores the full allowed set from the snapshot, because an earlier call may have
            // narrowed ValidCatalogs down to one catalog.
            PluginMain.FDlm.ValidCatalogs.Clear();
            foreach (var valid in ValidCatalogsTemp)
            {
                PluginMain.FDlm.ValidCatalogs.Add(valid);
            }

            var catalogsDlmRegistrations = GetRegisteredManufacturers();
            var catalogsWithValidDlm = new List<string>();
            // Without private access, only installed manufacturers that also appear in the allowed
            // set are kept; with it, every installed manufacturer is kept.
            if (!PrivateDLMFound)
            {
                foreach (var catalog in catalogsDlmRegistrations)
                {
                    if (PluginMain.FDlm.ValidCatalogs.Contains(catalog))
                    {
                        catalogsWithValidDlm.Add(catalog);
                    }
                }
            }
            else
            {
                catalogsWithValidDlm.AddRange(catalogsDlmRegistrations);
            }

            // "brametra" is only a fallback. For example, [a, brametra] becomes [a], and an empty
            // list becomes [brametra], so the result is never empty.
            if (catalogsWithValidDlm.Count > 1)
            {
                catalogsWithValidDlm.Remove("brametra");
            }
            if (!catalogsWithValidDlm.Any())
            {
                catalogsWithValidDlm.Add("brametra");
            }

            // The final list is written both to PluginMain.FDlm.ValidCatalogs and to the returned
            // list, in the same order.
            PluginMain.FDlm.ValidCatalogs.Clear();
            result.Clear();
            foreach (var catalog in catalogsWithValidDlm)
            {
                PluginMain.FDlm.ValidCatalogs.Add(catalog);
                result.Add(catalog);
            }

            return result;
        }

        /// <summary>
        /// Open dialog window for the selection of a manufacturer catalog
        /// </summary>
        /// <return></return>
        private async Task ShowSelectManufacturerDialog()
        {
            // Clears the shared result first, so a dialog that is cancelled leaves no earlier
            // choice behind.
            bSelectedMan = false;
            nSelectedManKey = -1;

            var selectManFrm = new SelectMan();
            selectManFrm.LoadManList(manufacturersList);

            DialogResult result = selectManFrm.ShowDialog();
            // Any result other than Cancel counts as a selection, and the index is read before the
            // form is closed.
            if (result != DialogResult.Cancel)
            {
                bSelectedMan = true;
                nSelectedManKey = selectManFrm.GetSelectedManKey();
            }

            selectManFrm.Close();
        }

        /// <summary>
        /// Select the manufacturer
        /// </summary>
        /// <returns></returns>
        public string SelectManufacturer(bool showDialog, string validManufacturer)
        {
            string result = string.Empty;

            // Repeats the same restore, filter and "brametra" fallback steps as
            // GetValidManufacturers, so both methods start from the same candidate list.
            PluginMain.FDlm.ValidCatalogs.Clear();
            foreach (var valid in ValidCatalogsTemp)
            {
                PluginMain.FDlm.ValidCatalogs.Add(valid);
            }

            var catalogsDlmRegistrations = GetRegisteredManufacturers();
            var catalogsWithValidDlm = new List<string>();
            if (!PrivateDLMFound)
            {
                foreach (var catalog in catalogsDlmRegistrations)
                {
                    if (PluginMain.FDlm.ValidCatalogs.Contains(catalog))
                    {
                        catalogsWithValidDlm.Add(catalog);
                    }
                }
            }
            else
            {
                catalogsWithValidDlm.AddRange(catalogsDlmRegistrations);
            }

            if (catalogsWithValidDlm.Count > 1)
            {
                catalogsWithValidDlm.Remove("brametra");
            }
            if (catalogsWithValidDlm.Count == 0)
            {
                catalogsWithValidDlm.Add("brametra");
            }

            // Maps each catalog to its display name. Add would throw on a duplicate key, but
            // GetRegisteredManufacturers returns distinct values.
            var manufacturersListTemp = new Dictionary<string, string>();
            foreach (var catalog in catalogsWithValidDlm)
            {
                manufacturersListTemp.Add(catalog, Utils.GetManufacturerName(catalog));
            }
            // Sorts by display name rather than catalog id, so the dialog lists manufacturers
            // alphabetically by the names users see.
            manufacturersList = manufacturersListTemp.ToList();
            manufacturersList.Sort(
                delegate (KeyValuePair<string, string> pair1,
                KeyValuePair<string, string> pair2)
                {
                    return pair1.Value.CompareTo(pair2.Value);
                }
                );

            // With only one candidate there is nothing to choose, so it is selected without a
            // dialog or a caller value.
            if (manufacturersList.Count == 1)
            {
                ValidCatalogs.Clear();
                ValidCatalogs.Add(manufacturersList[0].Key);

                result = manufacturersList[0].Key;
            }
            else
            {
                string selMan = string.Empty;
                if (showDialog)
                {
                    #pragma warning disable 4014
                    // The method contains no await, so it runs synchronously, and the modal
                    // ShowDialog returns before the flags below are read.
                    ShowSelectManufacturerDialog();
                    #pragma warning restore 4014

                    // nSelectedManKey is used as an index into the sorted manufacturersList that
                    // the dialog was loaded from.
                    if (bSelectedMan)
                    {
                        selMan = manufacturersList.ElementAt(nSelectedManKey).Key;
                    }
                }
                else if (!string.IsNullOrEmpty(validManufacturer))
                {
                    // The caller's value is taken as given and is not checked against the
                    // candidate list.
                    selMan = validManufacturer;
                }

                // ValidCatalogs is narrowed to the single choice only when one was made. After a
                // cancel it is left holding the full restored set.
                if (!string.IsNullOrEmpty(selMan))
                {
                    ValidCatalogs.Clear();
                    ValidCatalogs.Add(selMan);
                }

                // Returns an empty string when the dialog is cancelled, or when no dialog is shown
                // and no manufacturer was passed in.
                result = selMan;
            }

            return result;
        }

        /// <summary>
        /// Check for private DLM of the all manufacturer
        /// </summary>
        public void CheckForPrivateDLM()
        {
            // This only ever sets the flag to true; it never clears it.
            if (PluginMain.FCIGLicense.ProcessAllMan)
            {
                PrivateDLMFound = true;
            }
        }

        /// <summary>
        /// Check for existance of a "RenderAll.txt" file in DLM folder
        /// </summary>
        public void CheckForRenderAllFile()
        {
            // The settings file is looked for inside DlmFolder, so DlmFolder must be set before
            // Execute runs.
            var renderAllFile = Path.Combine(DlmFolder, PluginMain.mRenderAll);
            if (File.Exists(renderAllFile))
            {
                RenderAll = true;
                GetRenderAllSettings(renderAllFile);
            }
        }

        /// <summary>
        /// Read RenderAll.txt and retrieve parameters for rendering
        /// </summary>
        public void GetRenderAllSettings(string sRenderAllFile)
        {
            var allLines = File.ReadLines(sRenderAllFile);
            foreach (var line in allLines)
            {
                var strLine = string.Empty;

                //Remove Comments
                if (line.Contains("#"))
                {
                    strLine = line.Substring(0, line.IndexOf("#", StringComparison.Ordinal)).Trim();
                }
                else
                {
                    strLine = line;
                }

                if (strLine.Contains("NewPlanningAfter="))
                {
                    // 17 is the length of "NewPlanningAfter=", so nStart points just past the "=".
                    // For example, "NewPlanningAfter=250 # x" becomes "NewPlanningAfter=250",
                    // which gives 250.
                    int nStart = strLine.IndexOf("NewPlanningAfter=", StringComparison.Ordinal) + 17;
                    int nEnd = strLine.Length;

                    // Any value that fails to parse, such as text or an empty remainder, falls
                    // back to the default of 500.
                    try
                    {
                        NewPlanningAfter = int.Parse(strLine.Substring(nStart, nEnd - nStart));
                    }
                    catch
                    {
                        NewPlanningAfter = 500;
                    }

                    // Only the first line containing the key is used; any later lines are ignored.
                    return;
                }
            }
        }

        /// <summary>
        /// Select DLM
        /// </summary>
        public void Execute()
        {
            // Both sets are cleared first. If the license lists no manufacturers, the early return
            // leaves them empty, without "brametra".
            ValidCatalogs.Clear();
            ValidCatalogsTemp.Clear();

            CheckForPrivateDLM();
            CheckForRenderAllFile();

            // With all-manufacturer access, the allowed set is simply every installed
            // manufacturer.
            if (PrivateDLMFound)
            {
                var valDlms = GetRegisteredManufacturers();
                foreach (var catalog in valDlms)
                {
                    ValidCatalogs.Add(catalog);
                    ValidCatalogsTemp.Add(catalog);
                }
            }
            else
            {
                var conStr = PluginMain.FCIGLicense.Manufacturers;

                if (string.IsNullOrEmpty(conStr))
                {
                    return;
                }

                // The license string is ";"-separated. Each entry is expanded to its manufacturer
                // list when the license gives one for it, otherwise it is used as a catalog name
                // itself.
                foreach (var con in conStr.Split(';'))
                {
                    var man = PluginMain.FCIGLicense.GetManListForConcern(con);
                    if (man != null && man.Count > 0)
                    {
                        foreach (var dlm in man)
                        {
                            ValidCatalogs.Add(dlm);
                            ValidCatalogsTemp.Add(dlm);
                        }
                    }
                    else
                    {
                        ValidCatalogs.Add(con);
                        ValidCatalogsTemp.Add(con);
                    }
                }

                // "brametra" is always allowed when licensed manufacturers exist, so the later
                // fallback can find it in the set.
                ValidCatalogs.Add("brametra");
                ValidCatalogsTemp.Add("brametra");
            }
        }

        /// <summary>
        /// Get a list of manufacturers for which DLMs are available
        /// </summary>
        /// <returns></returns>
        private List<string> GetRegisteredManufacturers()
        {
            // Collects manufacturers from packages that open as a catalog and have a non-empty
            // Manufacturer. The result is distinct and empty when no packages exist.
            var result = new List<string>();

            var packages = Package.GetAll();
            if (packages == null || packages.Count < 1)
            {
                return result.Distinct().ToList();
            }

            foreach (var package in packages)
            {
                var catalog = Catalog.Get(package);
                if (catalog != null)
                {
                    if (!string.IsNullOrEmpty(package.Manufacturer))
                    {
                        result.Add(package.Manufacturer);
                    }

                    // Each catalog is opened only to test that it exists, so it is disposed at
                    // once.
                    catalog.Dispose();
                    catalog = null;
                }
            }

            return result.Distinct().ToList();
        }

        /// <summary>
        /// Get manufacturer name
        /// </summary>
        /// <param name="man"></param>
        /// <returns></returns>
        public string GetManufacturerName(string man)
        {
            var result = string.Empty;

            // Starts from the current UI language, for example "de", and falls back when the
            // matching package lacks it.
            var language = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

            var packages = Package.GetAll();
            if (packages == null || packages.Count < 1)
            {
                return result;
            }

            foreach (var package in packages)
            {
                // The using block disposes the catalog on every iteration, including the one left
                // by break.
                using (var catalog = Catalog.Get(package))
                if (catalog != null)
                {
                    if (man == package.Manufacturer)
                    {
                        var languages = package.GetLanguages();

                        // Language choice: none listed gives "en"; a UI language of "de" with
                        // ["fr","en"] gives "en"; with ["fr","it"] it gives "fr".
                        if (languages.Count == 0)
                        {
                            language = "en";
                        }
                        else
                        {
                            if (!languages.Contains(language))
                            {
                                if (languages.Contains("en"))
                                {
                                    language = "en";
                                }
                                else
                                {
                                    language = languages[0];
                                }
                            }
                        }

                        // Only the first package whose Manufacturer matches is used; an unknown
                        // manufacturer returns an empty string.
                        result = package.GetManufacturerName(language);
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Retrieve manufacturer from manufacturer id
        /// </summary>
        /// <param name="manId"></param>
        /// <returns></returns>
        public string GetMan(string manId)
        {
            string result = string.Empty;
            var packages = Package.GetAll();

            foreach (var package in packages)
            {
                if (!string.IsNullOrEmpty(package.Manufacturer))
                {
                    // Returns the Manufacturer of the first package whose ManufacturerId matches,
                    // or an empty string if none does.
                    if (package.ManufacturerId == manId)
                    {
                        result = package.Manufacturer;
                        break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Retrieve program from program id
        /// </summary>
        /// <param name="manId"></param>
        /// <param name="progId"></param>
        /// <returns></returns>
        public string GetProgram(string manId, string progId)
        {
            string result = string.Empty;
            var packages = Package.GetAll();

            foreach (var package in packages)
            {
                if (!string.IsNullOrEmpty(package.Manufacturer))
                {
                    if (package.ManufacturerId == manId)
                    {
                        // There is no break, so when several packages match, the "program" value
                        // of the last one wins.
                        if (package.ProgramIds.Contains(progId))
                        {
                            result = package.GetValue("program", string.Empty);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Retrieve package name from article number
        /// </summary>
        /// <param name="man"></param>
        /// <param name="program"></param>
        /// <param name="article"></param>
        /// <returns></returns>
        public string GetPID(string man, string program, string article)
        {
            string result = string.Empty;
            var packages = Package.GetAll();

            foreach (var package in packages)
            {
                if (!string.IsNullOrEmpty(package.Manufacturer))
                {
                    // Only DLM, CAT and ALL packages are considered, and only the one matching
                    // both manufacturer and program contributes.
                    if (package.Type == PackageType.DLM || package.Type == PackageType.CAT || package.Type == PackageType.ALL)
                    {
                        package.GetCatalogPackages();
                        if (package.Manufacturer == man && package.Program == program)
                        {
                            // Builds a list of quoted names, each followed by a comma, starting
                            // with the package's versioned name.
                            if (!result.Contains(package.VersionedName))
                            {
                                result = result + "\"" + package.VersionedName + "\",";
                            }

                            // Every catalog of the same manufacturer is searched, not only the
                            // matched package, and each one is disposed in the finally block.
                            var catPackages = Catalog.GetAll();
                            foreach (var catPackage in catPackages)
                            {
                                try
                                {
                                    if (catPackage.Package.Manufacturer != man)
                                    {
                                        continue;
                                    }

                                    foreach (var item in catPackage.GetAllItems())
                                    {
                                        if (item.ArticleNumber == article && !string.IsNullOrEmpty(item.PackageName))
                                        {
                                            // Skips any name already present anywhere in the text.
                                            // Added names get "::" plus the matched package's
                                            // major version, e.g. "p::q" with version 2 gives
                                            // "p::q::2".
                                            if (!result.Contains(item.PackageName))
                                            {
                                                result = result + "\"" + item.PackageName + "::" + package.Version.Major + "\",";
                                            }
                                        }
                                    }
                                }
                                finally
                                {
                                    catPackage.Dispose();
                                }
                            }
                        }
                    }
                }
            }

            //remove last comma
            if (result.Length > 0)
            {
                // Drops the trailing comma, so one name plus one item gives "\"x\",\"p::q::2\"".
                // With no match the result is empty.
                result = result.Substring(0, (result.Length - 1));
            }

            return result;
        }

        /// <summary>
        /// Get registered package from article number
        /// </summary>
        /// <param name="man"></param>
        /// <param name="program"></param>
        /// <param name="article"></param>
        /// <returns></returns>
        public string GetRegPkg(string man, string program, string article)
        {
            string result = string.Empty;
            var packages = Package.GetAll();

            foreach (var package in packages)
            {
                if (!string.IsNullOrEmpty(package.Manufacturer))
                {
                    if (package.Type == PackageType.DLM || package.Type == PackageType.CAT || package.Type == PackageType.ALL)
                    {
                        package.GetCatalogPackages();
                        if (package.Manufacturer == man && package.Program == program)
                        {
                            var catPackages = Catalog.GetAll();
                            foreach (var catPackage in catPackages)
                            {
                                try
                                {
                                    // Once a result is found, continue rather than break lets the
                                    // finally block still dispose every remaining catalog from
                                    // GetAll.
                                    if (!string.IsNullOrEmpty(result))
                                    {
                                        continue;
                                    }

                                    if (catPackage.Package.Manufacturer != man)
                                    {
                                        continue;
                                    }

                                    foreach (var item in catPackage.GetAllItems())
                                    {
                                        if (string.IsNullOrEmpty(result) && item.ArticleNumber == article && !string.IsNullOrEmpty(item.PackageName))
                                        {
                                            // Expects PackageName in "a::b" form and takes its
                                            // first two parts, so "abc::def" gives "@abc_def".
                                            var split = item.PackageName.Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                                            result = "@" + split[0] + "_" + split[1];
                                        }
                                    }
                                }
                                finally
                                {
                                    catPackage.Dispose();
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Get all packages
        /// </summary>
        /// <param name="man"></param>
        /// <param name="program"></param>
        /// <returns></returns>
        public string GetPackages(string man, string program)
        {
            string result = string.Empty;
            var packages = Package.GetAll();

            foreach (var package in packages)
            {
                if (!string.IsNullOrEmpty(package.Manufacturer))
                {
                    if (package.Type == PackageType.DLM || package.Type == PackageType.CAT || package.Type == PackageType.ALL)
                    {
                        package.GetCatalogPackages();
                        if (package.Manufacturer == man && package.Program == program)
                        {
                            // There is no break, so with several matching packages the "depend"
                            // value of the last one is returned.
                            result = package.GetValue("depend", string.Empty);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Get the package name from article number
        /// </summary>
        /// <param name="man"></param>
        /// <param name="artNr"></param>
        /// <returns></returns>
        public string GetProgInfo(string man, string artNr)
        {
            var result = string.Empty;

            var catPackages = Catalog.GetAll();
            foreach (var catPackage in catPackages)
            {
                try
                {
                    // Stops searching after the first hit but keeps looping so that each catalog
                    // is still disposed.
                    if (!string.IsNullOrEmpty(result))
                    {
                        continue;
                    }

                    if (catPackage.Package.Manufacturer != man)
                    {
                        continue;
                    }

                    foreach (var item in catPackage.GetAllItems())
                    {
                        if (string.IsNullOrEmpty(result) && item.ArticleNumber == artNr)
                        {
                            // Returns the versioned name of the first catalog package of that
                            // manufacturer that holds the article number.
                            result = catPackage.Package.VersionedName;
                        }
                    }
                }
                finally
                {
                    catPackage.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Get database path informations from article number
        /// </summary>
        /// <param name="man"></param>
        /// <param name="program"></param>
        /// <param name="artNr"></param>
        /// <returns></returns>
        public string GetProgInfoDBPath(string man, string program, string artNr)
        {
            string result = string.Empty;
            var packages = Package.GetAll();

            foreach (var package in packages)
            {
                if (!string.IsNullOrEmpty(package.Manufacturer))
                {
                    if (package.Type == PackageType.DLM || package.Type == PackageType.CAT || package.Type == PackageType.ALL)
                    {
                        package.GetCatalogPackages();
                        if (package.Manufacturer == man && package.Program == program)
                        {
                            var catPackages = Catalog.GetAll();
                            foreach (var catPackage in catPackages)
                            {
                                try
                                {
                                    if (!string.IsNullOrEmpty(result))
                                    {
                                        continue;
                                    }

                                    if (catPackage.Package.Manufacturer != man)
                                    {
                                        continue;
                                    }

                                    foreach (var item in catPackage.GetAllItems())
                                    {
                                        if (string.IsNullOrEmpty(result) && item.ArticleNumber == artNr && !string.IsNullOrEmpty(item.PackageName))
                                        {
                                            var split = item.PackageName.Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
                                            // Turns the item's "a::b" PackageName plus the matched
                                            // package's major version into a path, e.g. "abc::def"
                                            // with version 3 gives "abc/def/3".
                                            result = split[0] + "/" + split[1] + "/" + package.Version.Major;
                                        }
                                    }
                                }
                                finally
                                {
                                    catPackage.Dispose();
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Get catalog package from all catalogs
        /// </summary>
        /// <param name="man"></param>
        /// <param name="artNr"></param>
        /// <returns></returns>
        public string GetCatalogPackageName(string man, string artNr)
        {
            string result = string.Empty;
            var catalogs = Catalog.GetAll();

            foreach (var catPackage in catalogs)
            {
                try
                {
                    if (!string.IsNullOrEmpty(result))
                    {
                        continue;
                    }

                    if (catPackage.Package.Manufacturer != man)
                    {
                        continue;
                    }

                    foreach (CatalogItem item in catPackage.GetAllItems())
                    {
                        if (string.IsNullOrEmpty(result) && item.ArticleNumber == artNr)
                        {
                            // Builds "::manufacturer::program::major" from the catalog package
                            // itself, e.g. "::m::p::2", rather than from the item.
                            result = "::" + catPackage.Package.Manufacturer + "::" + catPackage.Package.Program + "::" + catPackage.Package.Version.Major;
                        }
                    }
                }
                finally
                {
                    catPackage.Dispose();
                }
            }

            return result;
        }

        /// <summary>
        /// Get CatalogItem.PackageName from all catalogs
        /// </summary>
        /// <param name="man"></param>
        /// <param name="artNr"></param>
        /// <returns></returns>
        public string GetArticlePackageName(string man, string artNr)
        {
            string result = string.Empty;
            var catalogs = Catalog.GetAll();
            foreach (var catPackage in catalogs)
            {
                try
                {
                    if (!string.IsNullOrEmpty(result))
                    {
                        continue;
                    }

                    if (catPackage.Package.Manufacturer != man)
                    {
                        continue;
                    }

                    foreach (var item in catPackage.GetAllItems())
                    {
                        if (string.IsNullOrEmpty(result) && item.ArticleNumber == artNr)
                        {
                            // If the matching item's PackageName is empty, result stays empty and
                            // a later catalog can still supply a value.
                            result = item.PackageName;
                        }
                    }
                }
                finally
                {
                    catPackage.Dispose();
                }
            }

            return result;
        }
    }
}
