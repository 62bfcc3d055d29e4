/*
 * Scans a data root laid out as manufacturer, series, distribution region and version directories,
 * and builds it into a tree of nested objects inside the dsr constructor. Each level asks the
 * private utils class for the names of the next level; utils keeps them in static arrays that
 * every call overwrites, so each constructor reads its array right after the call. version_class
 * classifies a version by its cat and db folders and reads OCD version data. Execute needs the
 * built tree and fills the static catalogs, depends and infos lists, taking manufacturer and
 * program IDs from ocd_article.csv. LaunchCommandLineApp separately runs ebdump.exe.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Diagnostics;
using System.Windows;


namespace BRAMETRA.X3gPlugin.GCPlugin.Utilities
{
    /*

    manufacturers
        manufacturer       
            series

   * */

    public class dsr
    {
        // static
        public static string Root { get; set; }
        public static string Template { get; set; }
        public static string Temp { get; set; }
        public static string Output { get; set; }

        /// <summary>
        /// The manufacturer tree built by the constructor; Execute walks it four levels deep in
        /// each of its passes.
        /// </summary>
        public List<manufacturer_class> manufacturers { get; set; }

        /// <summary>
        /// Working values shared by Execute, GetManID and GetProgID; they hold the IDs of the
        /// manufacturer and version being processed at the moment.
        /// </summary>
        public static string manID { get; set; }
        public static string progID { get; set; }

        /// <summary>
        /// Outputs of Execute; each call replaces all three lists with new ones.
        /// </summary>
        public static List<string> catalogs { get; set; }
        public static List<string> depends { get; set; }
        public static List<info_class> infos { get; set; }

        /// <summary>
        /// Set by Execute when a series named basicssc is found; nothing in this class resets them
        /// to false or empty.
        /// </summary>
        public static bool bExistBasicsSC { get; set; }
        public static string basicsSC_Path { get; set; }

        /// <summary>
        /// Sets the static Root, so every dsr instance and every version_class file check uses the
        /// root given last. With an empty or null catalogID every manufacturer directory is loaded;
        /// otherwise only the one whose name matches it case-insensitively.
        /// </summary>
        public dsr(string path_input, string catalogID)
        {
            Root = path_input;

            utils.GetManufacturers(path_input);

            manufacturers = new List<manufacturer_class>();

            foreach (string manufacturer in utils.manufacturers)
            {
                if (string.IsNullOrEmpty(catalogID) || (manufacturer.ToLowerInvariant() == catalogID.ToLowerInvariant()))
                {
                    manufacturer_class MC = new manufacturer_class(path_input, manufacturer);
                    manufacturers.Add(MC);
                }
            }

        }

        public class manufacturer_class
        {
            public string manufacturer { get; set; }

            public List<string> registration_files { get; set; }

            public List<program_class> series { get; set; }

            public manufacturer_class(string path, string man)
            {
                this.manufacturer = man;

                registration_files = new List<string>();

                // The nested program_class constructor calls GetDistributionRegions, which
                // reassigns utils.series. foreach evaluated the array once, though, so this loop
                // keeps walking the series read here.
                utils.GetSeries(path, man);

                this.series = new List<program_class>();
                foreach (string serie in utils.series)
                {
                    program_class PC = new program_class(path, man, serie);
                    series.Add(PC);
                }

            }

        }

        public class program_class
        {
            public string program { get; set; }
            public List<distribution_region_class> distribution_regions { get; set; }

            public program_class(string path, string man, string ser)
            {
                this.program = ser;

                // utils.distribution_regions is copied into objects at once, because the next call
                // overwrites it.
                utils.GetDistributionRegions(path, man, ser);

                this.distribution_regions = new List<distribution_region_class>();
                foreach (string distrib in utils.distribution_regions)
                {
                    distribution_region_class DRC = new distribution_region_class(path, man, ser, distrib);
                    distribution_regions.Add(DRC);
                }

            }

        }

        public class distribution_region_class
        {
            public string distribution_region { get; set; }

            public List<version_class> versions { get; set; }

            public distribution_region_class(string path, string man, string ser, string distrib)
            {

                distribution_region = distrib;

                utils.GetVersions(path, man, ser, distrib);

                versions = new List<version_class>();
                foreach (string ver in utils.versions)
                {
                    version_class VC = new version_class(path, man, ser, distrib, ver);
                    versions.Add(VC);
                }

            }

        }

        /// <summary>
        /// One version directory: the paths of its subfolders relative to Root, written with
        /// forward slashes, plus OCD version data and a catalog type derived from which folders
        /// exist.
        /// </summary>
        public class version_class
        {
            public string version { get; set; }

            public string proginfoCSVFile_path { get; set; }
            public bool bProginfoCSVFile_exists { get; set; }
            public string catPath { get; set; }
            public string dbPath { get; set; }
            public string etcPath { get; set; }
            public string htmlPath { get; set; }
            public string imagePath { get; set; }
            public string matPath { get; set; }
            public string metaPath { get; set; }
            public string oamPath { get; set; }
            public string OCDVer { get; set; }
            public string release_version { get; set; }

            public string catalogType { get; set; }

            public string depends { get; set; }

            public version_class(string path, string man, string ser, string distrib, string ver)
            {

                version = ver;

                bProginfoCSVFile_exists = false;
                // The proginfo.csv location is manufacturer/series/version, without the
                // distribution region that the subfolder paths below include. It is kept even when
                // the file is missing; only the flag stays false.
                proginfoCSVFile_path = Path.Combine(man, ser, ver);
                if (File.Exists(Path.Combine(Root, proginfoCSVFile_path, "proginfo.csv")))
                {
                    bProginfoCSVFile_exists = true;
                }

                catPath = Path.Combine(man, ser, distrib, ver, "cat");
                // The stored relative path uses forward slashes, and the same is done for every
                // subfolder path below.
                catPath = catPath.Replace("\\", "/");

                // catPath is cleared when the folder is missing, or when it exists but holds none
                // of article.csv, structure.csv and text.csv; any one of the three is enough to
                // keep it.
                if (!Directory.Exists(Path.Combine(Root, catPath)))
                {
                    catPath = "";
                }
                else
                {
                    string path_ART = Path.Combine(Root, catPath, "article.csv");
                    string path_STR = Path.Combine(Root, catPath, "structure.csv");
                    string path_TXT = Path.Combine(Root, catPath, "text.csv");

                    if (!File.Exists(path_ART) && !File.Exists(path_STR) && !File.Exists(path_TXT))
                    {
                        catPath = "";
                    }
                }

                dbPath = Path.Combine(man, ser, distrib, ver, "db");
                dbPath = dbPath.Replace("\\", "/");

                // Without a db folder, dbPath and OCDVer become empty and release_version stays
                // null, so Execute keeps info_class's default release version.
                if (!Directory.Exists(Path.Combine(Root, dbPath)))
                {
                    dbPath = "";
                    OCDVer = "";
                }
                else
                {
                    OCDVer = GetOCDVersion(Path.Combine(Root, dbPath));
                    release_version = GetOCDreleaseVersion(Path.Combine(Root, dbPath));
                }

                // These subfolder paths are stored whether or not the folders exist.
                etcPath = Path.Combine(man, ser, distrib, ver, "etc");
                etcPath = etcPath.Replace("\\", "/");

                htmlPath = Path.Combine(man, ser, distrib, ver, "html");
                htmlPath = htmlPath.Replace("\\", "/");

                imagePath = Path.Combine(man, ser, distrib, ver, "image");
                imagePath = imagePath.Replace("\\", "/");

                matPath = Path.Combine(man, ser, distrib, ver, "mat");
                matPath = matPath.Replace("\\", "/");

                metaPath = Path.Combine(man, ser, distrib, ver, "meta");
                metaPath = metaPath.Replace("\\", "/");

                oamPath = Path.Combine(man, ser, distrib, ver, "oam");
                oamPath = oamPath.Replace("\\", "/");

                // With neither cat nor db the type is "found" and the constructor stops here. Cat
                // without db gives "catalog", and any db gives "product" even when cat is present;
                // a version holding cat/article.csv and a db folder ends up as "product".
                if (string.IsNullOrEmpty(catPath) && string.IsNullOrEmpty(dbPath))
                {
                    catalogType = "found";
                    return;
                }

                if (!string.IsNullOrEmpty(catPath) && string.IsNullOrEmpty(dbPath))
                {
                    catalogType = "catalog";
                }

                if (!string.IsNullOrEmpty(dbPath))
                {
                    catalogType = "product";
                }





            }

            /// <summary>
            /// Returns field 0 of db/ocd_version.csv only when the file has exactly one line with
            /// at least four semicolon-separated fields; otherwise it returns an empty string. For
            /// the line "a;b;c;d" the result is "a".
            /// </summary>
            private string GetOCDVersion(string dbpath)
            {
                string result = "";

                if (string.IsNullOrEmpty(dbpath))
                {
                    return result;
                }

                string csvFilePath = Path.Combine(dbpath, "ocd_version.csv");

                if (!File.Exists(csvFilePath))
                {
                    return result;
                }

                string[] Zeilen = File.ReadAllLines(csvFilePath, Encoding.Default);

                if (Zeilen.Count() == 1)
                {
                    string[] Zeile = Zeilen[0].Split(';');

                    if (Zeile.Count() > 3)
                    {
                        result = Zeile[0];
                    }
                }

                return result;
            }

            /// <summary>
            /// Same rules as GetOCDVersion, but returns field 2, so "c" for the line "a;b;c;d".
            /// </summary>
            private string GetOCDreleaseVersion(string dbpath)
            {
                string result = "";

                if (string.IsNullOrEmpty(dbpath))
                {
                    return result;
                }

                string csvFilePath = Path.Combine(dbpath, "ocd_version.csv");

                if (!File.Exists(csvFilePath))
                {
                    return result;
                }

                string[] Zeilen = File.ReadAllLines(csvFilePath, Encoding.Default);

                if (Zeilen.Count() == 1)
                {
                    string[] Zeile = Zeilen[0].Split(';');

                    if (Zeile.Count() > 3)
                    {
                        result = Zeile[2]; //release_version
                    }
                }

                return result;
            }


        }

        /// <summary>
        /// Flat record that Execute fills once per version, copying names, IDs and paths from the
        /// tree. The constructor gives every string a non-null starting value.
        /// </summary>
        public class info_class
        {
            public string manufacturer { get; set; }
            public string manufacturer_id { get; set; }
            public string program { get; set; }
            public string program_id { get; set; }
            public string languages { get; set; }
            public string distribution_region { get; set; }
            public string version { get; set; }
            public string release_version { get; set; }
            public string release_date { get; set; }
            public string release_timestamp { get; set; }
            public string cat_type { get; set; }
            public List<string> depends { get; set; }
            public string OCDVersion { get; set; }
            public string pd_format { get; set; }

            //proginfo
            public string proginfodb_path { get; set; }
            public bool bproginfocsv_exists { get; set; }
            public string productdb { get; set; }

            //paths
            public string cat_path { get; set; }
            public string productdb_path { get; set; }
            public string etc_path { get; set; }
            public string html_path { get; set; }
            public string image_path { get; set; }
            public string mat_path { get; set; }
            public string meta_path { get; set; }
            public string oam_path { get; set; }

            public info_class()
            {
                manufacturer = "";
                manufacturer_id = "";
                program = "";
                program_id = "";
                // These defaults hold where Execute doesn't overwrite them: languages is never set
                // by Execute, and release_version stays "1.0.0" when the version has no release
                // version.
                languages = "en;de;es;fr";
                distribution_region = "";
                version = "";
                release_version = "1.0.0";
                release_date = "";
                release_timestamp = "";
                cat_type = "";
                depends = new List<string>();
                OCDVersion = "";
                pd_format = "";

                proginfodb_path = "";
                bproginfocsv_exists = false;
                productdb = "";
                cat_path = "";
                productdb_path = "";
                etc_path = "";
                html_path = "";
                image_path = "";
                mat_path = "";
                meta_path = "";
                oam_path = "";

            }
        }

        /// <summary>
        /// Directory-listing helpers that keep their results in static fields. Each Get method
        /// replaces its field, so a caller must read it before the same method runs again.
        /// </summary>
        private class utils
        {
            public static string[] manufacturers;
            public static string[] series;
            public static string[] distribution_regions;
            public static string[] versions;
            public static string DBPath;

            public static void GetManufacturers(string path)
            {
                // These top-level directory names are not treated as manufacturers; List.Remove
                // matches exactly, including case.
                string[] delete = new[] { "dlm", "profiles", "registry", "_Pakete" };

                // Only the directory names are kept, not the full paths.
                string[] manufacturers_all = (from d in Directory.GetDirectories(path, "*.*", SearchOption.TopDirectoryOnly)
                                              select new DirectoryInfo(d)
                                                  into info
                                              select info.Name)
                    .ToArray();

                List<string> manufacturers_new = new List<string>();
                manufacturers_new.AddRange(manufacturers_all);

                foreach (string d in delete)
                {
                    manufacturers_new.Remove(d);
                }

                manufacturers = manufacturers_new.ToArray();
            }

            public static void GetSeries(string path, string manufacturer)
            {
                series = (from d in Directory.GetDirectories(Path.Combine(path, manufacturer))
                          select new System.IO.DirectoryInfo(d)
                              into info
                              select info.Name)
                    .ToArray();
            }

            /// <summary>
            /// Lists the series directory's subfolders and keeps as regions those not made of
            /// digits alone: of "DE", "123" and "EU1", only "123" is dropped. The raw listing is
            /// first stored in series, overwriting it.
            /// </summary>
            public static void GetDistributionRegions(string path, string manufacturer, string serie)
            {
                series = (from d in Directory.GetDirectories(Path.Combine(path, manufacturer, serie))
                          select new System.IO.DirectoryInfo(d)
                              into info
                              select info.Name)
                    .ToArray();

                List<string> regions = new List<string>();
                List<string> to_delete = new List<string>();

                regions.AddRange(series);

                foreach (string region in regions)
                {
                    // Removing every digit leaves an empty string only when the name has no other
                    // characters.
                    if (string.IsNullOrEmpty(Regex.Replace(region, @"[0-9]", string.Empty)))
                    {
                        to_delete.Add(region);
                    }
                }

                // Removal runs in a second loop because a List can't be changed while foreach is
                // walking it.
                foreach (string del in to_delete)
                {
                    regions.Remove(del);
                }

                distribution_regions = regions.ToArray();

            }

            public static void GetVersions(string path, string manufacturer, string serie, string distribution_region)
            {
                versions = (from d in Directory.GetDirectories(Path.Combine(path, manufacturer, serie, distribution_region))
                            select new System.IO.DirectoryInfo(d)
                                into info
                                select info.Name)
                    .ToArray();
            }

            /// <summary>
            /// Sets DBPath to manufacturer/series/region/version/name for the first subfolder named
            /// db in any case, keeping that folder's own casing. If there is none, DBPath keeps its
            /// earlier value.
            /// </summary>
            public static void GetDBPath(string path, string manufacturer, string serie, string distribution_region, string version)
            {
                string[] dirs = (from d in Directory.GetDirectories(Path.Combine(path, manufacturer, serie, distribution_region, version))
                                 select new System.IO.DirectoryInfo(d)
                                     into info
                                     select info.Name)
                    .ToArray();

                foreach (string t in dirs)
                {
                    if (t.ToLowerInvariant() == "db")
                    {
                        DBPath = Path.Combine(manufacturer, serie, distribution_region, version, t);
                        return;
                    }
                }

            }

        }

        /// <summary>
        /// Runs ebdump.exe from the given folder, with that folder as working directory and no
        /// window, on the given file. Returns false when the process exits with code 1 or can't be
        /// started; any other exit code counts as success. error receives the standard error text
        /// or the exception message.
        /// </summary>
        public static bool LaunchCommandLineApp(string path, string ebaseFile, out string error)
        {
            bool result = true;

            error = "";

            // Use ProcessStartInfo class
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.CreateNoWindow = true;
            startInfo.UseShellExecute = false;
            startInfo.WorkingDirectory = path;
            startInfo.RedirectStandardError = true;
            startInfo.RedirectStandardOutput = true;
            startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Hidden;
            startInfo.FileName = Path.Combine(path, "ebdump.exe");
            // A non-empty file name has any surrounding quotes trimmed and is wrapped in one pair,
            // so a path with spaces stays one argument; null or empty is passed as is.
            startInfo.Arguments = string.IsNullOrEmpty(ebaseFile) ? ebaseFile : "\"" + ebaseFile.Trim('"') + "\"";

            try
            {
                // Start the process with the info we specified.
                // Call WaitForExit and then the using statement will close.
                using (Process exeProcess = Process.Start(startInfo))
                {
                    // Standard output is drained asynchronously while standard error is read to
                    // its end, so a full output pipe can't stall the child while this thread waits
                    // on stderr.
                    exeProcess.BeginOutputReadLine();
                    error = exeProcess.StandardError.ReadToEnd();
                    exeProcess.WaitForExit();
                    if (exeProcess.ExitCode == 1)
                    {
                        result = false;
                    }
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                result = false;
            }


            return result;
        }


        /// <summary>
        /// Walks the tree in four passes: list catalog-type versions, collect their dependencies,
        /// rewrite those dependencies with release version and region, then build one info_class
        /// per version. Needs the constructor to have built manufacturers, and always returns true.
        /// </summary>
        public bool Execute()
        {
            bool result = true;

            catalogs = new List<string>();
            depends = new List<string>();
            infos = new List<info_class>();

            // check for catalogs
            for (int i = 0; i < manufacturers.Count; i++)
            {
                for (int j = 0; j < manufacturers[i].series.Count; j++)
                {
                    for (int k = 0; k < manufacturers[i].series[j].distribution_regions.Count; k++)
                    {
                        for (int m = 0; m < manufacturers[i].series[j].distribution_regions[k].versions.Count; m++)
                        {
                            if (manufacturers[i].series[j].distribution_regions[k].versions[m].catalogType == "catalog")
                            {
                                // Adds one entry per catalog version, so a program with catalogs
                                // in several regions or versions appears more than once.
                                catalogs.Add("::" + manufacturers[i].manufacturer + "::" + manufacturers[i].series[j].program + "::");
                            }
                        }
                    }
                }
            }

            for (int i = 0; i < manufacturers.Count; i++)
            {
                for (int j = 0; j < manufacturers[i].series.Count; j++)
                {
                    for (int k = 0; k < manufacturers[i].series[j].distribution_regions.Count; k++)
                    {
                        for (int m = 0; m < manufacturers[i].series[j].distribution_regions[k].versions.Count; m++)
                        {
                            string path = manufacturers[i].series[j].distribution_regions[k].versions[m].catPath;

                            if (manufacturers[i].series[j].distribution_regions[k].versions[m].catalogType == "catalog")
                            {
                                // Adds only dependencies not yet in the list; GetAllDepends has
                                // already removed repeats within one file.
                                depends.AddRange(GetAllDepends(path).Where(d => !depends.Contains(d)));
                            }
                        }
                    }
                }
            }

            if (depends != null)
            {
                List<string> dependsNew = new List<string>();

                foreach (var depend in depends)
                {
                    string manNEW = "";
                    string progNEW = "";

                    // A dependency of the form "::X::Y" splits into "", "X" and "Y". Any other
                    // number of parts leaves manNEW and progNEW empty, so it matches no program
                    // and adds nothing.
                    string[] parts = depend.Split(new string[] { "::" }, StringSplitOptions.None);

                    if (parts.Count() == 3)
                    {
                        manNEW = parts[1];
                        progNEW = parts[2];
                    }

                    for (int i = 0; i < manufacturers.Count; i++)
                    {
                        for (int j = 0; j < manufacturers[i].series.Count; j++)
                        {
                            for (int k = 0; k < manufacturers[i].series[j].distribution_regions.Count; k++)
                            {
                                for (int m = 0; m < manufacturers[i].series[j].distribution_regions[k].versions.Count; m++)
                                {
                                    // Each version of each region of the matching program adds one
                                    // entry, e.g. "::X::Y::2.1/DE" for release version 2.1 in
                                    // region DE. A null release version leaves nothing between
                                    // "::" and "/".
                                    if (manufacturers[i].manufacturer == manNEW && manufacturers[i].series[j].program == progNEW)
                                    {
                                        //new ::Catalogs::standardcatalog2::2.8.0_231
                                        dependsNew.Add("::" + manNEW + "::" + progNEW + "::" + manufacturers[i].series[j].distribution_regions[k].versions[m].release_version + "/" + manufacturers[i].series[j].distribution_regions[k].distribution_region);
                                    }
                                }
                            }
                        }
                    }
                }

                // The rewritten list replaces the original only when both have the same number of
                // entries; otherwise depends keeps the unexpanded "::X::Y" form.
                if (dependsNew.Count > 0 && dependsNew.Count == depends.Count)
                {
                    depends.Clear();
                    depends = dependsNew;
                }
            }

            for (int i = 0; i < manufacturers.Count; i++)
            {
                // manID is reset for each manufacturer and taken from the first version whose db
                // folder yields one; the empty check skips GetManID for later versions.
                manID = "";

                for (int j = 0; j < manufacturers[i].series.Count; j++)
                {
                    for (int k = 0; k < manufacturers[i].series[j].distribution_regions.Count; k++)
                    {
                        for (int m = 0; m < manufacturers[i].series[j].distribution_regions[k].versions.Count; m++)
                        {
                            /// hier alle manID einlesen....
                            string path_db = manufacturers[i].series[j].distribution_regions[k].versions[m].dbPath;

                            //Man ID
                            if (String.IsNullOrEmpty(manID))
                            {
                                GetManID(path_db);
                            }

                            //ManID check
                            if (manufacturers[i].series[j].program == "basicssc")
                            {
                                // For a series named basicssc the flag is set and the path
                                // manufacturer/series/version, without region, is stored; with
                                // several versions, the last one visited wins.
                                bExistBasicsSC = true;
                                basicsSC_Path = Path.Combine(manufacturers[i].manufacturer, manufacturers[i].series[j].program, manufacturers[i].series[j].distribution_regions[k].versions[m].version);
                                basicsSC_Path = basicsSC_Path.Replace("\\", "/");
                            }

                        }
                    }
                }



                for (int j = 0; j < manufacturers[i].series.Count; j++)
                {
                    for (int k = 0; k < manufacturers[i].series[j].distribution_regions.Count; k++)
                    {
                        for (int m = 0; m < manufacturers[i].series[j].distribution_regions[k].versions.Count; m++)
                        {
                            //prod id
                            progID = "";

                            // progID was cleared just before, so GetProgID collects the IDs of
                            // this version only.
                            GetProgID(manufacturers[i].series[j].distribution_regions[k].versions[m].dbPath);

                            // A manufacturer directory named scx, in any case, gets the ID "SC"
                            // when its ocd_article.csv gave none; later versions then see manID
                            // already set.
                            if (string.IsNullOrEmpty(manID))
                            {
                                if (manufacturers[i].manufacturer.ToLowerInvariant() == "scx")
                                {
                                    manID = "SC";
                                }
                            }

                            info_class ic = new info_class();


                            ic.manufacturer = manufacturers[i].manufacturer;
                            ic.manufacturer_id = manID;
                            ic.program = manufacturers[i].series[j].program;
                            ic.program_id = progID;
                            ic.cat_type = manufacturers[i].series[j].distribution_regions[k].versions[m].catalogType;
                            ic.distribution_region = manufacturers[i].series[j].distribution_regions[k].distribution_region;
                            ic.version = manufacturers[i].series[j].distribution_regions[k].versions[m].version;
                            // Both values come from the local clock when each record is built, so
                            // records from one run can differ.
                            ic.release_date = DateTime.Now.ToString("yyyy-MM-dd");
                            ic.release_timestamp = DateTime.Now.ToString("yyyyMMddHHmmss");
                            ic.bproginfocsv_exists = manufacturers[i].series[j].distribution_regions[k].versions[m].bProginfoCSVFile_exists;
                            ic.proginfodb_path = manufacturers[i].series[j].distribution_regions[k].versions[m].proginfoCSVFile_path;
                            ic.cat_path = manufacturers[i].series[j].distribution_regions[k].versions[m].catPath;
                            ic.productdb_path = manufacturers[i].series[j].distribution_regions[k].versions[m].dbPath;
                            ic.etc_path = manufacturers[i].series[j].distribution_regions[k].versions[m].etcPath;
                            ic.html_path = manufacturers[i].series[j].distribution_regions[k].versions[m].htmlPath;
                            ic.image_path = manufacturers[i].series[j].distribution_regions[k].versions[m].imagePath;
                            ic.mat_path = manufacturers[i].series[j].distribution_regions[k].versions[m].matPath;
                            ic.meta_path = manufacturers[i].series[j].distribution_regions[k].versions[m].metaPath;
                            ic.oam_path = manufacturers[i].series[j].distribution_regions[k].versions[m].oamPath;
                            ic.OCDVersion = manufacturers[i].series[j].distribution_regions[k].versions[m].OCDVer;

                            // release version --> only valid for product
                            string s_release_version = manufacturers[i].series[j].distribution_regions[k].versions[m].release_version;
                            if (!string.IsNullOrEmpty(s_release_version))
                            {
                                ic.release_version = s_release_version;
                            }
                            infos.Add(ic);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reads db/ocd_article.csv below Root and sets the static manID to field 2 of the first
        /// line with at least five semicolon-separated fields; later lines don't change it. Returns
        /// true when manID is non-empty afterwards. A missing path or file returns false and leaves
        /// manID as it was.
        /// </summary>
        private bool GetManID(string db_path)
        {
            bool result = false;

            if (string.IsNullOrEmpty(db_path))
            {
                return result;
            }

            string ocdFile = Path.Combine(Root, db_path, "ocd_article.csv");

            if (!File.Exists(ocdFile))
            {
                return result;
            }

            string[] text = File.ReadAllLines(ocdFile, Encoding.Default);

            foreach (string s in text)
            {
                string[] value = s.Split(';');

                if (value.Count() > 4)
                {
                    if (string.IsNullOrEmpty(manID))
                    {
                        manID = value[2];
                    }
                }
            }

            if (!string.IsNullOrEmpty(manID))
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Appends field 3 of every line with at least five fields to progID, joined by ';' and
        /// without repeats: lines with "A", "B", "A" give "A;B". It builds on whatever progID
        /// already holds, which is why Execute clears it before each call.
        /// </summary>
        private void GetProgID(string db_path)
        {
            if (string.IsNullOrEmpty(db_path))
            {
                return;
            }

            string ocdFile = Path.Combine(Root, db_path, "ocd_article.csv");

            if (!File.Exists(ocdFile))
            {
                return;
            }

            string[] text = File.ReadAllLines(ocdFile, Encoding.Default);

            foreach (string s in text)
            {
                string[] value = s.Split(';');

                if (value.Count() > 4)
                {
                    if (string.IsNullOrEmpty(progID))
                    {
                        progID = value[3];
                    }
                    else if (!progID.Split(';').Contains(value[3]))
                    {
                        progID = progID + ";" + value[3];
                    }
                }
            }



        }

        /// <summary>
        /// Strips one pair of double quotes only when the text starts with a quote and the next
        /// quote is the last character. "\"abc\"" becomes abc, while "\"a\"b\"" is returned
        /// unchanged because its second quote isn't at the end.
        /// </summary>
        private string GetTextBetweenQuotes(string text)
        {
            string result = text;

            int openingQuote = result.IndexOf("\"", 0, 1);
            int closingQuote = result.IndexOf("\"", 1, result.Length - 1);

            if (openingQuote == 0 && closingQuote == (result.Length - 1))
            {
                result = result.Substring(1, result.Length - 2);
            }

            return result;
        }


        /// <summary>
        /// Collects the distinct non-empty values of field 6 from cat/article.csv, using only lines
        /// with exactly seven semicolon-separated fields; a missing file yields an empty list.
        /// Execute later splits each value on "::".
        /// </summary>
        private List<string> GetAllDepends(string cat_path)
        {
            List<string> ret = new List<string>();

            string depFile = Path.Combine(Root, cat_path, "article.csv");

            if (!File.Exists(depFile))
            {
                return ret;
            }

            string[] text = File.ReadAllLines(depFile, Encoding.Default);

            foreach (string s in text)
            {
                string[] value = s.Split(';');

                if (value.Count() == 7)
                {
                    if (!string.IsNullOrEmpty(value[6]) && !ret.Contains(value[6]))
                    {
                        ret.Add(value[6]);
                    }
                }
            }

            return ret;
        }



    }
}
