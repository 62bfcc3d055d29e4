/*
 * Holds the plugin's application and project settings and carries out the project lifecycle around
 * them. Installed catalog packages are scanned into PluginMain.catalog, and article numbers are
 * read from each package's CSV or database files into PluginMain.manCatalogsToSave. A project
 * lives as files in a working folder under the system temp path: opening extracts a project zip
 * into it, and saving zips it back. A small key=value settings file inside that folder records the
 * project type, source file, manufacturer and export path, while user preferences go to a separate
 * INI file through GetAppSetting and SetAppSetting. Most methods read and write
 * PluginMain.AppSettings rather than the instance they are called on, so the global instance is
 * the one that carries state.
 */
using BRAMETRA.Logging;
using BRAMETRA.X3gPlugin.GCPlugin.Res;
using BRAMETRA.X3gPlugin.GCPlugin.Views;
using IniParser;
using IniParser.Model;
using static BRAMETRA.X3gPlugin.GCPlugin.Planner;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using X3g.Plugin;
using MessageBox = System.Windows.Forms.MessageBox;
using X3g.Plugin.Articles;

namespace BRAMETRA.X3gPlugin.GCPlugin.Utilities
{
  public class GCPSettings
  {
    /// <summary>
    /// Shared by all instances; used here only to log a failed database dump in GetArticlesFromDB.
    /// </summary>
    private static readonly ILogger GlobalLog = LoggingFramework.GetLogger("Settings");

    public string OFMLPath { get; set; }
    public string obxFile { get; set; }
    public string manufacturer { get; set; }
    public string TempDir { get; set; }

    /// <summary>
    /// Chooses between the manufacturer path and the OBX-file path in CreateNewProject and
    /// OpenProject; LoadFromFile maps the stored text OBX to OBX and anything else to MAN.
    /// </summary>
    public PRJType ProjectType { get; set; }
    public string ProjectFile { get; set; }
    public string ProjectPath { get; set; }

    public string ExportPath { get; set; }
    public string ExportAllPath { get; set; }

    public string ProfilePath { get; set; }

    /// <summary>
    /// Changed through SetSaved, which always writes the global instance. It is false after
    /// CreateNewProject and after OpenProject had to recover the manufacturer, and true after a
    /// successful SaveProject.
    /// </summary>
    public bool Saved { get; set; }
    public string DataLanguage { get; set; }

    public GCPProfile Profile { get; set; }

    public bool ExportIsRuning { get; set; }
    /// <summary>
    /// Read from the INI file. When true, OpenProject rebuilds the catalog list of a MAN project
    /// from the installed packages before loading the saved catalog.
    /// </summary>
    public bool ReloadCatalog { get; set; }
    public bool ArticleInCatalogTree { get; set; }
    public bool ShowSaveInfo { get; set; }
    public bool RemoveVarCode { get; set; }
    public bool RemoveProfileName { get; set; }
    public bool RemoveCameraName { get; set; }
    public bool ReduceImageSize { get; set; }
    public bool ImproveImageQuality { get; set; }
    public bool ExportAllCameras { get; set; }
    public bool ExportCommInfo { get; set; }
    public bool ContinueRendering { get; set; }
    public bool DoNotRecordArticle { get; set; }
    /// <summary>
    /// Starting folder for the open and save dialogs. Each dialog replaces it with the chosen
    /// file's folder and persists it at once through SaveGlobalSettings.
    /// </summary>
    public string LastUsedPath { get; set; }

    public bool viewManId { get; set; }
    public bool viewProgId { get; set; }
    public bool viewArtNr { get; set; }
    public bool viewShortText { get; set; }

    public bool InsertArticleByPackage { get; set; }
    public bool InsertArticle2D { get; set; }
    /// <summary>
    /// Both values are kept as plain text and round-tripped through the INI file unchanged.
    /// </summary>
    public string HideLayers { get; set; }
    public string InsertPosition { get; set; }

    /// <summary>
    /// Kept as semicolon-separated text. LoadGlobalSettings resets both to the same literals as the
    /// constructor before reading stored values, so a missing INI entry restores the default.
    /// </summary>
    public string MainFormPosition { get; set; }
    public string SettingsFormPosition { get; set; }

    public bool ForceClose { get; set; }

    public Rendering Render { get; set; }

    /// <summary>
    /// Static so the values survive CreateNewProject replacing PluginMain.AppSettings with a fresh
    /// instance. tmpPrjType carries the project type across that swap, and bSelectedProject carries
    /// the outcome of the type dialog.
    /// </summary>
    private static PRJType tmpPrjType;
    private static bool bSelectedProject;

    /// <summary>
    /// Initializes an empty, new instance of the <see cref="GCPSettings"/> class.
    /// </summary>
    public GCPSettings()
    {
      OFMLPath = "C:\\EasternGraphics\\";
      obxFile = "";
      manufacturer = "";
      ProjectType = PRJType.MAN;

      ProjectFile = "";
      // GetDefaultProjectPath and GetGlobalProfilesPath create their folders if absent, so
      // constructing an instance touches the file system; the export path is only returned, not
      // created.
      ProjectPath = GetDefaultProjectPath();

      ExportPath = GetDefaultExportPath();
      ExportAllPath = GetDefaultExportPath();

      ProfilePath = GetGlobalProfilesPath();

      Saved = true;
      DataLanguage = "en";
      ExportIsRuning = false;
      ReloadCatalog = false;
      ArticleInCatalogTree = true;
      ShowSaveInfo = true;
      RemoveVarCode = true;
      RemoveProfileName = true;
      RemoveCameraName = true;
      ReduceImageSize = true;
      ImproveImageQuality = true;
      ExportAllCameras = false;
      ExportCommInfo = false;
      ContinueRendering = true;
      DoNotRecordArticle = false;
      // Until the user picks a file, the dialogs start in the export folder.
      LastUsedPath = GetDefaultExportPath();

      viewManId = false;
      viewProgId = false;
      viewArtNr = false;
      viewShortText = true;

      InsertArticleByPackage = true;
      InsertArticle2D = false;
      HideLayers = "";
      InsertPosition = "7";

      MainFormPosition = "600;200;870;570";
      SettingsFormPosition = "600;200;560;500";

      // This deletes the whole project working folder, so constructing a new settings object
      // discards any unsaved project files extracted there.
      ClearTempDir();

      ForceClose = false;

      Render = new Rendering();
    }

    /// <summary>
    /// Rebuilds PluginMain.catalog from installed packages whose manufacturer appears in
    /// FDlm.ValidCatalogs, keeping only additional-article and additional-meta packages.
    /// manCatalogsToSave is cleared as well, so article rows from an earlier scan do not mix in.
    /// The manufacturer is lowercased before the lookup, so ValidCatalogs entries must be lowercase
    /// to match.
    /// </summary>
    public void GetOnlyOFMLCatalogs()
    {
      Cursor.Current = Cursors.WaitCursor;
      PluginMain.manCatalogsToSave.Clear();
      PluginMain.catalog.Clear();
      // The UI language is only the first candidate. Each package below may replace it, and the
      // replaced value carries into the next package's check instead of going back to the UI
      // language.
      DataLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

      foreach (Package p in Package.GetAll())
      {
        if (string.IsNullOrEmpty(p.Manufacturer) == false && PluginMain.FDlm.ValidCatalogs.Contains(p.Manufacturer.ToLower()))
        {
          if (p.Type == PackageType.AdditionalMeta || p.Type == PackageType.AdditionalArticles)
          {
            IList<string> lang = p.GetLanguages();
            // Example: UI language de with a package offering en and fr gives en. A later package
            // offering only fr then gives fr, because en is not in its list. A package with no
            // languages at all forces en.
            if (lang.Count == 0)
              DataLanguage = "en";
            else
            {
              if (lang.Contains(DataLanguage) == false)
              {
                if (lang.Contains("en"))
                  DataLanguage = "en";
                else
                  DataLanguage = lang[0];
              }
            }

            GCPCatalog catalog = new GCPCatalog();
            catalog.package = p;
            catalog.dataDir = p.DataDir;
            catalog.distributionRegion = p.DistributionRegion;
            catalog.manufacturer = p.Manufacturer;
            catalog.manufacturerId = p.ManufacturerId;
            catalog.packageDir = p.PackageDir;
            catalog.path = p.Path;
            catalog.progId = p.ProgId;
            catalog.program = p.Program;
            // The program name is read in the language just settled for this package.
            catalog.programName = p.GetProgramName(DataLanguage);
            catalog.programIds = p.ProgramIds;
            catalog.type = p.Type.ToString();
            catalog.majorVersion = p.Version.Major.ToString();
            // For a version with Major 2, Minor 1, Build 5 this gives 2.1.5, while majorVersion
            // above is 2. An exception here leaves version at the catalog's default.
            try { catalog.version = p.Version.Major.ToString() + "." + p.Version.Minor.ToString() + "." + p.Version.Build.ToString(); }
            catch { }
            // Maps the package type to a number. Only types admitted by the filter above reach
            // this chain, so this method can only produce 3 or 4.
            if (p.Type == PackageType.PriceList) catalog.catType = 0;
            else if (p.Type == PackageType.CatalogArticles) catalog.catType = 1;
            else if (p.Type == PackageType.CatalogMeta) catalog.catType = 2;
            else if (p.Type == PackageType.AdditionalArticles) catalog.catType = 3;
            else if (p.Type == PackageType.AdditionalMeta) catalog.catType = 4;

            PluginMain.catalog.Add(catalog);
          }
        }
      }
      // With no matching packages the progress dialog is skipped and the cursor restored.
      // Otherwise ProgressFormNew runs modally, and this call returns only after it closes.
      if (PluginMain.catalog.Count == 0)
      {
        Cursor.Current = Cursors.Default;
        return;
      }

      ProgressFormNew frm = new ProgressFormNew();
      frm.progressBar1.Visible = true;
      frm.ShowDialog();
      Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// The same scan narrowed to one manufacturer. The package manufacturer is lowercased before
    /// the comparison, but man is used as given, so callers must pass it in lowercase: a package
    /// manufacturer ABC matches man abc but not ABC.
    /// </summary>
    public void GetOnlyOFMLCatalogs(string man)
    {
      Cursor.Current = Cursors.WaitCursor;
      PluginMain.manCatalogsToSave.Clear();
      PluginMain.catalog.Clear();
      DataLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

      foreach (Package p in Package.GetAll())
      {
        if (string.IsNullOrEmpty(p.Manufacturer) == false && PluginMain.FDlm.ValidCatalogs.Contains(p.Manufacturer.ToLower()) && p.Manufacturer.ToLower() == man.ToString())
        {
          if (p.Type == PackageType.AdditionalMeta || p.Type == PackageType.AdditionalArticles)
          {
            IList<string> lang = p.GetLanguages();
            if (lang.Count == 0)
              DataLanguage = "en";
            else
            {
              if (lang.Contains(DataLanguage) == false)
              {
                if (lang.Contains("en"))
                  DataLanguage = "en";
                else
                  DataLanguage = lang[0];
              }
            }

            GCPCatalog catalog = new GCPCatalog();
            catalog.package = p;
            catalog.dataDir = p.DataDir;
            catalog.distributionRegion = p.DistributionRegion;
            catalog.manufacturer = p.Manufacturer;
            catalog.manufacturerId = p.ManufacturerId;
            catalog.packageDir = p.PackageDir;
            catalog.path = p.Path;
            catalog.progId = p.ProgId;
            catalog.program = p.Program;
            catalog.programName = p.GetProgramName(DataLanguage);
            catalog.programIds = p.ProgramIds;
            catalog.type = p.Type.ToString();
            catalog.majorVersion = p.Version.Major.ToString();
            try { catalog.version = p.Version.Major.ToString() + "." + p.Version.Minor.ToString() + "." + p.Version.Build.ToString(); }
            catch { }
            // Under this filter only additional articles (3) or additional meta (4) can occur.
            if (p.Type == PackageType.PriceList) catalog.catType = 0;
            else if (p.Type == PackageType.CatalogArticles) catalog.catType = 1;
            else if (p.Type == PackageType.CatalogMeta) catalog.catType = 2;
            else if (p.Type == PackageType.AdditionalArticles) catalog.catType = 3;
            else if (p.Type == PackageType.AdditionalMeta) catalog.catType = 4;

            PluginMain.catalog.Add(catalog);
          }
        }
      }
      if (PluginMain.catalog.Count == 0)
      {
        Cursor.Current = Cursors.Default;
        return;
      }

      ProgressFormNew frm = new ProgressFormNew();
      frm.progressBar1.Visible = true;
      frm.ShowDialog();
      Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Like GetOnlyOFMLCatalogs, but also admits catalog-meta packages and records each package's
    /// versioned name. CreateNewProject calls it for MAN projects, and OpenProject calls it when
    /// ReloadCatalog is set.
    /// </summary>
    public void GetOFMLCatalogs()
    {
      Cursor.Current = Cursors.WaitCursor;
      PluginMain.manCatalogsToSave.Clear();
      PluginMain.catalog.Clear();
      DataLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

      foreach (Package p in Package.GetAll())
      {
        if (string.IsNullOrEmpty(p.Manufacturer) == false && PluginMain.FDlm.ValidCatalogs.Contains(p.Manufacturer.ToLower()))
        {
          if (p.Type == PackageType.CatalogMeta || p.Type == PackageType.AdditionalMeta || p.Type == PackageType.AdditionalArticles)
          {
            IList<string> lang = p.GetLanguages();
            if (lang.Count == 0)
              DataLanguage = "en";
            else
            {
              if (lang.Contains(DataLanguage) == false)
              {
                if (lang.Contains("en"))
                  DataLanguage = "en";
                else
                  DataLanguage = lang[0];
              }
            }

            GCPCatalog catalog = new GCPCatalog();
            catalog.package = p;
            catalog.dataDir = p.DataDir;
            catalog.distributionRegion = p.DistributionRegion;
            catalog.manufacturer = p.Manufacturer;
            catalog.manufacturerId = p.ManufacturerId;
            catalog.packageDir = p.PackageDir;
            catalog.path = p.Path;
            catalog.progId = p.ProgId;
            catalog.program = p.Program;
            catalog.programName = p.GetProgramName(DataLanguage);
            catalog.programIds = p.ProgramIds;
            catalog.type = p.Type.ToString();
            catalog.majorVersion = p.Version.Major.ToString();
            // Of the three scans, only this one sets versionedName; AddArticlesFromDB copies that
            // value into every article entry.
            catalog.versionedName = p.VersionedName;
            try { catalog.version = p.Version.Major.ToString() + "." + p.Version.Minor.ToString() + "." + p.Version.Build.ToString(); }
            catch { }
            // Here catType can be 2, 3 or 4.
            if (p.Type == PackageType.PriceList) catalog.catType = 0;
            else if (p.Type == PackageType.CatalogArticles) catalog.catType = 1;
            else if (p.Type == PackageType.CatalogMeta) catalog.catType = 2;
            else if (p.Type == PackageType.AdditionalArticles) catalog.catType = 3;
            else if (p.Type == PackageType.AdditionalMeta) catalog.catType = 4;

            PluginMain.catalog.Add(catalog);
          }
        }
      }
      if (PluginMain.catalog.Count == 0)
      {
        Cursor.Current = Cursors.Default;
        return;
      }

      ProgressFormNew frm = new ProgressFormNew();
      frm.progressBar1.Visible = true;
      frm.ShowDialog();
      Cursor.Current = Cursors.Default;
    }

    /// <summary>
    /// Runs the same language fallback over every installed package of the three meta or additional
    /// types, with no manufacturer filter. It returns whatever value the last package leaves, and
    /// it also updates DataLanguage as a side effect.
    /// </summary>
    public string GetDataLanguage()
    {
      DataLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;

      foreach (Package p in Package.GetAll())
      {
        if (p.Type == PackageType.CatalogMeta || p.Type == PackageType.AdditionalMeta || p.Type == PackageType.AdditionalArticles)
        {
          IList<string> lang = p.GetLanguages();
          if (lang.Count == 0)
            DataLanguage = "en";
          else
          {
            if (lang.Contains(DataLanguage) == false)
            {
              if (lang.Contains("en"))
                DataLanguage = "en";
              else
                DataLanguage = lang[0];
            }
          }
        }
      }
      return DataLanguage;
    }

    /// <summary>
    /// Looks up the resource value for one catalog article number. The article must appear in
    /// article.csv in a row with exactly seven fields and a state field of G or PEC. Then
    /// resource.csv rows with exactly five fields, the same number and type ZF or PEC supply the
    /// value from their fifth field. Quotes are stripped from compared fields. When several rows
    /// match, the last one wins; no match returns an empty string.
    /// </summary>
    public string GetGraphicArticleInfo(GCPCatalog item, string catArtNr)
    {
      string graphicInfo = string.Empty;

      string dataFolder = Path.Combine(item.path, "cat");

      string dataArchive = Path.Combine(dataFolder, "xcf.zip");
      string dataArticle = Path.Combine(dataFolder, "article.csv");
      string dataResource = Path.Combine(dataFolder, "resource.csv");

      // Loose CSV files in the cat folder take precedence; the zip is used only when either of
      // them is missing.
      if (File.Exists(dataArticle) && File.Exists(dataResource))
      {
        string[] lines = File.ReadAllLines(dataArticle, System.Text.Encoding.Default);
        foreach (string line in lines)
        {
          string[] aLine = line.Split(';');
          if (aLine.Count() != 7) continue;

          string _catArtNr = aLine[0].Replace("\"", "");
          string artState = aLine[4].Replace("\"", "");

          if (catArtNr != _catArtNr) continue;

          if (artState == "G" || artState == "PEC")
          {
            // resource.csv is re-read for every matching article row; with one match per article
            // number this is a single read.
            string[] lines2 = File.ReadAllLines(dataResource, System.Text.Encoding.Default);
            foreach (string line2 in lines2)
            {
              string[] aLine2 = line2.Split(';');
              if (aLine2.Count() != 5) continue;

              string _catArtNr2 = aLine2[0].Replace("\"", "");
              string resType = aLine2[3].Replace("\"", "");

              if (catArtNr != _catArtNr2) continue;

              if (resType == "ZF" || resType == "PEC")
              {
                graphicInfo = aLine2[4].Replace("\"", "");
              }
            }
          }
        }
      }
      else if (File.Exists(dataArchive))
      {
        // The shared gcp_temp folder is wiped first, since GetArticlesFromDB uses the same folder.
        // File.Copy and ExtractToFile do not overwrite, so leftover files would make them throw.
        string tempFolder = Path.Combine(Path.GetTempPath(), "gcp_temp");

        string tmpDataArchive = Path.Combine(tempFolder, "xcf.zip");
        string tmpDataArticle = Path.Combine(tempFolder, "article.csv");
        string tmpDataResource = Path.Combine(tempFolder, "resource.csv");

        if (Directory.Exists(tempFolder))
          Directory.Delete(tempFolder, true);
        Directory.CreateDirectory(tempFolder);

        File.Copy(dataArchive, tmpDataArchive);

        using (ZipArchive archive = ZipFile.OpenRead(tmpDataArchive))
        {
          // An entry whose resolved path falls outside the temp folder is skipped rather than
          // extracted. For example, a name starting with ..\ resolves above gcp_temp and fails the
          // prefix check.
          string destinationRoot = Path.GetFullPath(tempFolder) + Path.DirectorySeparatorChar;
          foreach (ZipArchiveEntry entry in archive.Entries)
          {
            string destinationPath = Path.GetFullPath(Path.Combine(tempFolder, entry.FullName));
            if (!destinationPath.StartsWith(destinationRoot, StringComparison.OrdinalIgnoreCase)) continue;
            entry.ExtractToFile(destinationPath);
          }
        }

        // If the archive holds no article.csv, ReadAllLines throws and the exception leaves this
        // method; only the final folder deletion is guarded.
        string[] lines = File.ReadAllLines(tmpDataArticle, System.Text.Encoding.Default);
        foreach (string line in lines)
        {
          string[] aLine = line.Split(';');
          if (aLine.Count() != 7) continue;

          string _catArtNr = aLine[0].Replace("\"", "");
          string artState = aLine[4].Replace("\"", "");

          if (catArtNr != _catArtNr) continue;

          if (artState == "G" || artState == "PEC")
          {
            string[] lines2 = File.ReadAllLines(tmpDataResource, System.Text.Encoding.Default);
            foreach (string line2 in lines2)
            {
              string[] aLine2 = line2.Split(';');
              if (aLine2.Count() != 5) continue;

              string _catArtNr2 = aLine2[0].Replace("\"", "");
              string resType = aLine2[3].Replace("\"", "");

              if (catArtNr != _catArtNr2) continue;

              if (resType == "ZF" || resType == "PEC")
              {
                graphicInfo = aLine2[4].Replace("\"", "");
              }
            }
          }
        }
        // A cleanup failure is ignored; the next call deletes the folder before use anyway.
        try
        {
          Directory.Delete(tempFolder, true);
        }
        catch { }
      }
      return graphicInfo;
    }

    /// <summary>
    /// Adds an entry to PluginMain.manCatalogsToSave for each article row of a package's db folder.
    /// A ready ocd_article.csv is read directly. Otherwise the pdata.ebase database is copied into
    /// gcp_temp together with the embedded ebdump.exe and ebase.dll, LaunchCommandLineApp is run on
    /// that folder, and the CSV expected there is read.
    /// </summary>
    public void GetArticlesFromDB(GCPCatalog item, List<GCPArticles> articles)
    {
      string dataFolder = Path.Combine(item.path, "db");
      string dataDB = Path.Combine(dataFolder, "pdata.ebase");

      string dataArticle = Path.Combine(dataFolder, "ocd_article.csv");

      if (File.Exists(dataArticle))
      {
        AddArticlesFromDB(dataArticle, item, articles);
      }
      else if (File.Exists(dataDB))
      {
        string errorMessage = string.Empty;
        string tempFolder = Path.Combine(Path.GetTempPath(), "gcp_temp");

        string tmpDataBase = Path.Combine(tempFolder, "pdata.ebase");
        string tmpDataArticle = Path.Combine(tempFolder, "ocd_article.csv");

        if (Directory.Exists(tempFolder))
          Directory.Delete(tempFolder, true);
        Directory.CreateDirectory(tempFolder);

        string appEbdump = "ebdump.exe";
        string appEbase = "ebase.dll";
        // The program and its library are written next to the database copy, so the whole dump
        // step works inside the temp folder.
        File.WriteAllBytes(Path.Combine(tempFolder, appEbdump), Properties.Resources.ebdump);
        File.WriteAllBytes(Path.Combine(tempFolder, appEbase), Properties.Resources.ebase);

        File.Copy(dataDB, tmpDataBase);
        // A failure is only logged. The next step still runs and simply adds nothing if
        // ocd_article.csv is absent.
        if (!dsr.LaunchCommandLineApp(tempFolder, tmpDataBase, out errorMessage))
          GlobalLog.LogError("* Error reading the articles of " + item.path + ": " + errorMessage);

        AddArticlesFromDB(tmpDataArticle, item, articles);

        try
        {
          Directory.Delete(tempFolder, true);
        }
        catch { }
      }
    }

    /// <summary>
    /// Parses semicolon-separated rows in which field 0 is the article number, field 2 the
    /// manufacturer id and field 3 the program id; a row needs at least five fields. Example:
    /// A1;x;M;P;y yields article A1, manufacturer id M and program id P. Rows with any of those
    /// three empty are skipped, and quotes are not stripped here. All other values come from the
    /// catalog item.
    /// </summary>
    private void AddArticlesFromDB(string sourceFileName, GCPCatalog item, List<GCPArticles> articles)
    {
      // A missing file adds nothing and raises no error.
      if (File.Exists(sourceFileName) == false) return;

      string[] lines = File.ReadAllLines(sourceFileName, System.Text.Encoding.Default);
      foreach (string line in lines)
      {
        string manId = string.Empty;
        string progId = string.Empty;
        string artNr = string.Empty;

        string[] aLine = line.Split(';');
        if (aLine.Count() > 4)
        {
          manId = aLine[2];
          progId = aLine[3];
          artNr = aLine[0];
          if (string.IsNullOrEmpty(manId) || string.IsNullOrEmpty(progId) || string.IsNullOrEmpty(artNr))
          {
            continue;
          }
          GCPMan gcpMan = new GCPMan();
          gcpMan.isArticle = true;
          gcpMan.name = artNr;
          gcpMan.manufacturerId = manId;
          gcpMan.manufacturer = item.manufacturer;
          gcpMan.progId = progId;
          gcpMan.program = item.program;
          gcpMan.article = artNr;
          gcpMan.distribution = item.distributionRegion;
          gcpMan.majorVersion = item.majorVersion;
          gcpMan.version = item.version;
          gcpMan.programName = item.programName;
          gcpMan.catType = item.catType;
          gcpMan.versionedName = item.versionedName;
          PluginMain.manCatalogsToSave.Add(gcpMan);
        }
      }
    }

    /// <summary>
    /// Inserts an article's drawing into the current document from item.packageName combined with
    /// item.articleFileName. The file is copied into a fresh gcp_art_temp folder. A .pec file is
    /// opened as a zip, and only a root entry named document.dwg is extracted and inserted; a .dwg
    /// file is inserted directly. Returns the inserted entities, or null when the source is
    /// missing, the extension is neither, or no document.dwg is found. It also returns null when
    /// anything throws before insertion, since all exceptions are swallowed.
    /// </summary>
    public IList<DbEntity> InsertGraphicArticle(GCPMan item)
    {
      IList<DbEntity> dbs = null;
      string fileName = "document.dwg";

      string tempFolder = Path.Combine(Path.GetTempPath(), "gcp_art_temp");

      string sourcePackage = item.packageName;
      string articleFileName = item.articleFileName;

      string sourceArticle = Path.Combine(sourcePackage, articleFileName);
      string tmpArticleFile = Path.Combine(tempFolder, articleFileName);

      string filePath = tmpArticleFile;

      if (File.Exists(sourceArticle))
      {
        try
        {
          if (Directory.Exists(tempFolder))
            Directory.Delete(tempFolder, true);
          Directory.CreateDirectory(tempFolder);

          FileInfo fi = new FileInfo(tmpArticleFile);
          // articleFileName may contain subfolders, so the target's directory is created before
          // the copy.
          fi.Directory.Create();
          File.Copy(sourceArticle, tmpArticleFile, true);
          if (fi.Extension.ToLowerInvariant() == ".pec")
          {
            using (ZipArchive archive = ZipFile.OpenRead(tmpArticleFile))
            {
              foreach (ZipArchiveEntry entry in archive.Entries)
              {
                if (entry.FullName == "document.dwg")
                {
                  entry.ExtractToFile(Path.Combine(tempFolder, entry.FullName));
                }
              }
            }
            filePath = Path.Combine(tempFolder, fileName);
            if (File.Exists(filePath))
            {
              dbs = Document.InsertPlanning(filePath, false);
            }
          }
          else if (fi.Extension.ToLowerInvariant() == ".dwg")
          {
            if (File.Exists(tmpArticleFile))
            {
              dbs = Document.InsertPlanning(tmpArticleFile, false);
            }
          }
          // Deletion runs after InsertPlanning returns. If it throws, the catch hides it and the
          // entities already in dbs are still returned.
          Directory.Delete(tempFolder, true);
        }
        catch { }
      }
      return dbs;
    }

    /// <summary>
    /// Deletes the whole project working folder; getTempDir recreates it empty on its next call.
    /// </summary>
    public void ClearTempDir()
    {
      string tempDir = getTempDir();
      if (Directory.Exists(tempDir))
        Directory.Delete(tempDir, true);
    }

    /// <summary>
    /// Returns the gc folder under the system temp path, creating it if needed, and returns an
    /// empty string only if the folder still does not exist afterwards. CreateNewProject,
    /// OpenProject and SaveProject all treat this folder as the unpacked project.
    /// </summary>
    public string getTempDir()
    {
      string tempDir = Path.Combine(Path.GetTempPath(), "gc");
      if (Directory.Exists(tempDir) == false)
      {
        Directory.CreateDirectory(tempDir);
      }
      if (Directory.Exists(tempDir))
        return tempDir;
      else
        return string.Empty;
    }

    /// <summary>
    /// Creates PluginMain.mProjectsFolder on demand, so callers can rely on the returned folder
    /// existing.
    /// </summary>
    public string GetDefaultProjectPath()
    {
      string projectsFolder = PluginMain.mProjectsFolder;
      if (Directory.Exists(projectsFolder) == false)
        Directory.CreateDirectory(projectsFolder);

      return projectsFolder;
    }

    public string GetGlobalProfilesPath()
    {
      string profilesFolder = PluginMain.mGlobalProfiles;
      if (Directory.Exists(profilesFolder) == false)
        Directory.CreateDirectory(profilesFolder);

      return profilesFolder;
    }

    public string GetDefaultExportPath()
    {
      return PluginMain.mExportFolder;
    }

    public void SetOFMLPath(string path)
    {
      OFMLPath = path;
    }

    /// <summary>
    /// Writes the [Common] project settings into the folder of the given path, under the name
    /// PluginMain.settingsFile, not into the path itself. CreateNewProject passes a path inside the
    /// working folder, so the settings land there and are later zipped by SaveProject. Project
    /// type, OBX file and manufacturer come from PluginMain.AppSettings, and the export path from
    /// this instance. Returns false if the write throws.
    /// </summary>
    public bool SaveToFile(string projectFileName)
    {
      bool saved = true;
      string SettingsFile = Path.Combine(Path.GetDirectoryName(projectFileName), PluginMain.settingsFile);
      string CatalogFile = Path.Combine(Path.GetDirectoryName(projectFileName), PluginMain.catalogFile);
      List<string> settings = new List<string>();
      List<string> manCatalogsToSave = new List<string>();
      settings.Add("[Common]");
      settings.Add("ProjectType=" + PluginMain.AppSettings.ProjectType.ToString());
      settings.Add("ObxFile=" + PluginMain.AppSettings.obxFile);
      settings.Add("Manufacturer=" + PluginMain.AppSettings.manufacturer);
      settings.Add("ExportPath=" + this.ExportPath);

      try
      {
        File.WriteAllLines(SettingsFile, settings);
      }
      catch
      {
        saved = false;
      }

      return saved;
    }

    /// <summary>
    /// Reads key=value lines. Lines without '=' are dropped, which also skips the [Common] header.
    /// A value keeps only the text between the first and second '='. A repeated key makes
    /// ToDictionary throw, and this method does not catch it. Project type, OBX file and
    /// manufacturer go to PluginMain.AppSettings, and the export path to this instance. Returns
    /// false only when the file is missing.
    /// </summary>
    public bool LoadFromFile(string fileName)
    {
      if (File.Exists(fileName))
      {
        var dic = File.ReadAllLines(fileName)
           .Select(x => x.Split('='))
           .Where(x => x.Length > 1)
           .ToDictionary(x => x[0].Trim(), x => x[1]);

        if (dic.ContainsKey("ProjectType"))
        {
          string sPrjType = string.Empty;
          sPrjType = dic["ProjectType"];
          // Any stored value other than OBX, including an unknown one, becomes MAN.
          PluginMain.AppSettings.ProjectType = PRJType.MAN;
          if (sPrjType == "OBX")
            PluginMain.AppSettings.ProjectType = PRJType.OBX;
        }
        if (dic.ContainsKey("ObxFile"))
          PluginMain.AppSettings.obxFile = dic["ObxFile"];
        if (dic.ContainsKey("Manufacturer"))
          PluginMain.AppSettings.manufacturer = dic["Manufacturer"];
        if (dic.ContainsKey("ExportPath"))
        {
          this.ExportPath = dic["ExportPath"];
          // A stored export folder that no longer exists falls back to the default export path.
          if (!Directory.Exists(this.ExportPath))
            this.ExportPath = GetDefaultExportPath();
        }

        return true;
      }
      return false;
    }

    /// <summary>
    /// The method contains no await, so it runs synchronously and bSelectedProject is final when
    /// the call returns. Any dialog result other than Cancel counts as a selection.
    /// </summary>
    private async Task ShowSelectProjectTypeDialog()
    {
      bSelectedProject = false;
      SelectPrjType dialogForm = new SelectPrjType();
      DialogResult result = dialogForm.ShowDialog();
      if (result != DialogResult.Cancel)
      {
        bSelectedProject = true;
      }
      dialogForm.Close();
    }

    /// <summary>
    /// Builds a new project in the working folder, and the order of steps matters. The type dialog
    /// runs, and the type is read from the current global settings. PluginMain.AppSettings is then
    /// replaced by a fresh instance, whose constructor empties the working folder, and the saved
    /// type and global preferences are put back. A MAN project then picks a manufacturer and scans
    /// catalogs; an OBX project picks a file, parses its groups and copies the file into the
    /// working folder. Returns false on any cancel or failure.
    /// </summary>
    public bool CreateNewProject()
    {
      string obxFileName = string.Empty;
      ShowSelectProjectTypeDialog();
      tmpPrjType = PluginMain.AppSettings.ProjectType;
      if (!bSelectedProject) return false;
      // From here on the global instance is new. LoadGlobalSettings and GetOFMLCatalogs below
      // still run on this old object. LoadGlobalSettings writes to PluginMain.AppSettings, so the
      // new instance receives the preferences, but the DataLanguage set by GetOFMLCatalogs stays
      // on the old object.
      PluginMain.AppSettings = new GCPSettings();
      PluginMain.AppSettings.ProjectType = tmpPrjType;
      LoadGlobalSettings();
      if (PluginMain.AppSettings.ProjectType == PRJType.MAN)
      {
        string _man = PluginMain.FDlm.SelectManufacturer(true, string.Empty);
        if (string.IsNullOrEmpty(_man)) return false;
        PluginMain.AppSettings.ProjectType = PRJType.MAN;
        PluginMain.AppSettings.manufacturer = _man;
        // For this one manufacturer key, the ofml catalog is also admitted, so the following scan
        // picks up those packages too.
        if (_man == "brametra") PluginMain.FDlm.ValidCatalogs.Add("ofml");
        GetOFMLCatalogs();
      }
      else if (PluginMain.AppSettings.ProjectType == PRJType.OBX)
      {
        using (OpenFileDialog dlg = new OpenFileDialog())
        {
          string PrjFilter = Res.Res.sMsg_FilterObx;
          string initialDir = PluginMain.AppSettings.GetDefaultProjectPath();
          if (!string.IsNullOrEmpty(PluginMain.AppSettings.LastUsedPath)) initialDir = PluginMain.AppSettings.LastUsedPath;
          dlg.InitialDirectory = initialDir;
          dlg.DefaultExt = PluginMain.obxExtension;
          dlg.Filter = PrjFilter;
          DialogResult result = dlg.ShowDialog();
          if (result != DialogResult.OK) return false;
          obxFileName = dlg.FileName;
          PluginMain.AppSettings.LastUsedPath = Path.GetDirectoryName(obxFileName);
          SaveGlobalSettings();
        }
        Cursor.Current = Cursors.WaitCursor;
        PluginMain.FDlm.SelectManufacturer(false, string.Empty);
        List<XElement> obxGroups = new List<XElement>();
        BRAMETRA.X3gPlugin.GCPlugin.Commands.OBXImport.LoadOBXFile(obxFileName, out obxGroups);
        PluginMain.obxCatalogs.Clear();
        PluginMain.obxCatalogsLoaded.Clear();
        PluginMain.obxCatalogsToSave.Clear();
        // Each group becomes one GCPManOBX. The three lists then hold the same objects, so a
        // change made through one list is visible through the others.
        foreach (XElement grp in obxGroups)
        {
          PluginMain.obxCatalogs.Add(new GCPManOBX(grp));
        }
        PluginMain.obxCatalogsLoaded.AddRange(PluginMain.obxCatalogs);
        PluginMain.obxCatalogsToSave.AddRange(PluginMain.obxCatalogs);
        Cursor.Current = Cursors.Default;
      }

      // A new project gets a default name in the projects folder, so IsProjectOpened reports true
      // even before the first save.
      PluginMain.AppSettings.ProjectFile = Path.Combine(PluginMain.AppSettings.GetDefaultProjectPath(), Res.Res.sMsg_Project_NewProject + "." + PluginMain.projectExtension);
      string tempProjectFile = Path.Combine(PluginMain.AppSettings.getTempDir(), PluginMain.projectFile);

      try
      {
        if (PluginMain.AppSettings.ProjectType == PRJType.OBX)
        {
          string obxInitFile = Path.GetFileName(obxFileName);
          string obxTempFile = Path.Combine(Path.GetDirectoryName(tempProjectFile), obxInitFile);
          // The OBX file is copied into the working folder and only its bare name is stored, so
          // the project zip carries its own copy. File.Copy throws if a file of that name is
          // already there, which makes this method return false.
          File.Copy(obxFileName, obxTempFile);
          PluginMain.AppSettings.obxFile = obxInitFile;
        }
      }
      catch { return false; }
      // SaveToFile uses only the folder part of this path, so the settings file is written into
      // the working folder.
      if (!PluginMain.AppSettings.SaveToFile(tempProjectFile)) return false;
      PluginMain.AppSettings.SetSaved(false);

      return true;
    }

    /// <summary>
    /// Opens a project zip, asking for one when prjFile is empty. The working folder is emptied,
    /// the archive is extracted into it, and its settings file is loaded. For a MAN project the
    /// manufacturer is resolved; when the stored key gives no name, it is recovered from the
    /// catalog and the project is marked unsaved. The project is refused if that manufacturer has
    /// no valid catalog and no private DLM was found. Any exception shows an error message and
    /// returns false.
    /// </summary>
    public bool OpenProject(string prjFile)
    {
      bool fileOpened = true;
      string PrjFileName = prjFile;

      if (string.IsNullOrEmpty(prjFile))
      {
        using (OpenFileDialog dlg = new OpenFileDialog())
        {
          string PrjFilter = Res.Res.sMsg_FilterPelneza;
          string initialDir = PluginMain.AppSettings.GetDefaultProjectPath();
          if (!string.IsNullOrEmpty(PluginMain.AppSettings.LastUsedPath)) initialDir = PluginMain.AppSettings.LastUsedPath;
          dlg.InitialDirectory = initialDir;
          dlg.DefaultExt = PluginMain.projectExtension;
          dlg.Filter = PrjFilter;
          DialogResult result = dlg.ShowDialog();
          if (result != DialogResult.OK) return false;
          PrjFileName = dlg.FileName;
          PluginMain.AppSettings.LastUsedPath = Path.GetDirectoryName(PrjFileName);
          SaveGlobalSettings();
        }
      }
      Cursor.Current = Cursors.WaitCursor;
      try
      {
        PluginMain.AppSettings.ClearTempDir();
        string tempFolder = PluginMain.AppSettings.getTempDir();
        // ExtractToDirectory fails when a target file already exists, which is why the folder is
        // cleared first.
        ZipFile.ExtractToDirectory(PrjFileName, PluginMain.AppSettings.getTempDir());

        PluginMain.AppSettings.ProjectFile = PrjFileName;

        string SettingsFile = Path.Combine(PluginMain.AppSettings.getTempDir(), PluginMain.settingsFile);
        if (File.Exists(SettingsFile))
          PluginMain.AppSettings.LoadFromFile(SettingsFile);

        bool saved = true;

        if (PluginMain.AppSettings.ProjectType == PRJType.MAN)
        {
          string manName = Utils.GetManufacturerName(PluginMain.AppSettings.manufacturer);
          if (string.IsNullOrEmpty(manName))
          {
            PluginMain.AppSettings.manufacturer = Utils.LoadManufacturerFromCatalog();
            manName = Utils.GetManufacturerName(PluginMain.AppSettings.manufacturer);
            saved = false;
            if (string.IsNullOrEmpty(manName))
            {
              MessageBox.Show(string.Format(Res.Res.sMsg_ManufacturerNotRegistered, manName + " (" + PluginMain.AppSettings.manufacturer + ")"), Res.Res.sMsg_Menu_OpenProject, MessageBoxButtons.OK, MessageBoxIcon.Information);
              return false;
            }
          }

          PluginMain.FDlm.SelectManufacturer(false, string.Empty);
          if (!PluginMain.FDlm.ValidCatalogs.Contains(PluginMain.AppSettings.manufacturer) && !PluginMain.FDlm.PrivateDLMFound)
          {
            MessageBox.Show(string.Format(Res.Res.sMsg_NoDlmFound, manName + " (" + PluginMain.AppSettings.manufacturer + ")"), Res.Res.sMsg_Menu_OpenProject, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
          }

          // Only with the ReloadCatalog preference set are the installed packages rescanned for
          // this manufacturer.
          if (PluginMain.AppSettings.ReloadCatalog)
          {
            PluginMain.FDlm.SelectManufacturer(false, PluginMain.AppSettings.manufacturer);
            GetOFMLCatalogs();
          }
        }
        else
          PluginMain.FDlm.GetValidManufacturers();
        Utils.LoadCatalog();

        PluginMain.AppSettings.SetSaved(saved);
      }
      catch
      {
        fileOpened = false;
        MessageBox.Show(Res.Res.sMsg_Project_ErrorOpeningProject);
      }
      Cursor.Current = Cursors.Default;
      return fileOpened;
    }

    /// <summary>
    /// Zips the working folder into the project file. With an empty argument the user picks a
    /// target; with any other argument the path used is the ProjectFile property, not the argument
    /// itself.
    /// </summary>
    public void SaveProject(string projectFile)
    {
      string PrjFileName = projectFile;
      if (string.IsNullOrEmpty(projectFile))
      {
        using (SaveFileDialog dlg = new SaveFileDialog())
        {
          string PrjFilter = "Catalog Image Generator (*." + PluginMain.projectExtension + ")|*." + PluginMain.projectExtension;
          string initialDir = PluginMain.AppSettings.GetDefaultProjectPath();
          if (!string.IsNullOrEmpty(PluginMain.AppSettings.LastUsedPath)) initialDir = PluginMain.AppSettings.LastUsedPath;
          dlg.InitialDirectory = initialDir;
          dlg.DefaultExt = PluginMain.projectExtension;
          dlg.Filter = PrjFilter;
          dlg.FileName = Path.GetFileNameWithoutExtension(PluginMain.AppSettings.ProjectFile);
          if (dlg.ShowDialog() != DialogResult.OK) return;
          PrjFileName = dlg.FileName;
          PluginMain.AppSettings.LastUsedPath = Path.GetDirectoryName(PrjFileName);
          SaveGlobalSettings();
        }
      }
      else
        PrjFileName = ProjectFile;
      try
      {
        // The archive is built under a GUID name in the target folder first, and the old project
        // file is deleted only after that succeeds, so a failed zip leaves the previous file
        // intact. Errors are shown in a message box and leave Saved unchanged.
        string tempFile = Path.Combine(Path.GetDirectoryName(PrjFileName), Guid.NewGuid().ToString() + "." + PluginMain.projectExtension);
        ZipFile.CreateFromDirectory(PluginMain.AppSettings.getTempDir(), tempFile);
        if (File.Exists(PrjFileName))
          File.Delete(PrjFileName);
        File.Copy(tempFile, PrjFileName);
        if (File.Exists(tempFile))
          File.Delete(tempFile);
        PluginMain.AppSettings.ProjectFile = PrjFileName;
        PluginMain.AppSettings.SetSaved(true);
      }
      catch (Exception x) { MessageBox.Show(x.Message); }
    }

    /// <summary>
    /// Copies preferences from the INI file into PluginMain.AppSettings. Form positions and both
    /// export paths are reset to their defaults before reading, so an empty entry restores the
    /// default. Boolean entries that are missing or do not parse as True or False leave the current
    /// value. InsertPosition, HideLayers and LastUsedPath also keep their current value when their
    /// entry is empty.
    /// </summary>
    public void LoadGlobalSettings()
    {
      bool boolValue = false;
      string sData = string.Empty;

      PluginMain.AppSettings.MainFormPosition = "600;200;870;570";
      sData = GetAppSetting("InitialLocation", "PELNEZAMain");
      if (!string.IsNullOrEmpty(sData))
        PluginMain.AppSettings.MainFormPosition = sData;

      PluginMain.AppSettings.SettingsFormPosition = "600;200;560;500";
      sData = GetAppSetting("InitialLocation", "SettingsForm");
      if (!string.IsNullOrEmpty(sData))
        PluginMain.AppSettings.SettingsFormPosition = sData;

      if (bool.TryParse(GetAppSetting("Catalog", "ArticleInCatalogTree"), out boolValue))
        PluginMain.AppSettings.ArticleInCatalogTree = boolValue;

      if (bool.TryParse(GetAppSetting("Catalog", "ReloadCatalog"), out boolValue))
        PluginMain.AppSettings.ReloadCatalog = boolValue;

      PluginMain.AppSettings.ExportPath = GetDefaultExportPath();
      sData = GetAppSetting("Export", "ExportPath");
      if (!string.IsNullOrEmpty(sData))
        PluginMain.AppSettings.ExportPath = sData;

      if (bool.TryParse(GetAppSetting("Export", "ShowSaveInfo"), out boolValue))
        PluginMain.AppSettings.ShowSaveInfo = boolValue;

      if (bool.TryParse(GetAppSetting("Export", "RemoveVarCode"), out boolValue))
        PluginMain.AppSettings.RemoveVarCode = boolValue;

      if (bool.TryParse(GetAppSetting("Export", "RemoveProfileName"), out boolValue))
        PluginMain.AppSettings.RemoveProfileName = boolValue;

      if (bool.TryParse(GetAppSetting("Export", "RemoveCameraName"), out boolValue))
        PluginMain.AppSettings.RemoveCameraName = boolValue;

      if (bool.TryParse(GetAppSetting("Export", "ExportAllCameras"), out boolValue))
        PluginMain.AppSettings.ExportAllCameras = boolValue;

      if (bool.TryParse(GetAppSetting("Export", "ExportCommInfo"), out boolValue))
        PluginMain.AppSettings.ExportCommInfo = boolValue;

      if (bool.TryParse(GetAppSetting("Export", "InsertArticleByPackage"), out boolValue))
        PluginMain.AppSettings.InsertArticleByPackage = boolValue;

      if (bool.TryParse(GetAppSetting("Export", "InsertArticle2D"), out boolValue))
        PluginMain.AppSettings.InsertArticle2D = boolValue;
 
      sData = GetAppSetting("Export", "InsertPosition");
      if (!string.IsNullOrEmpty(sData))
        PluginMain.AppSettings.InsertPosition = sData;

      sData = GetAppSetting("Export", "HideLayers");
      if (!string.IsNullOrEmpty(sData))
        PluginMain.AppSettings.HideLayers = sData;

      if (bool.TryParse(GetAppSetting("Image", "ImproveImageQuality"), out boolValue))
        PluginMain.AppSettings.ImproveImageQuality = boolValue;

      if (bool.TryParse(GetAppSetting("Image", "ReduceImageSize"), out boolValue))
        PluginMain.AppSettings.ReduceImageSize = boolValue;

      sData = GetAppSetting("Common", "LastUsedPath");
      if (!string.IsNullOrEmpty(sData))
        PluginMain.AppSettings.LastUsedPath = sData;

      PluginMain.AppSettings.ExportAllPath = GetDefaultExportPath();
      sData = GetAppSetting("Common", "ExportAllPath");
      if (!string.IsNullOrEmpty(sData))
        PluginMain.AppSettings.ExportAllPath = sData;
    }

    /// <summary>
    /// Writes every preference back. Booleans are stored via ToString as True or False, which
    /// bool.TryParse in LoadGlobalSettings reads back. Each of the 19 calls reads and rewrites the
    /// whole INI file, and SetAppSetting swallows any failure, so a partly written set can go
    /// unnoticed.
    /// </summary>
    public void SaveGlobalSettings()
    {
      SetAppSetting("InitialLocation", "PELNEZAMain", PluginMain.AppSettings.MainFormPosition);
      SetAppSetting("InitialLocation", "SettingsForm", PluginMain.AppSettings.SettingsFormPosition);
      SetAppSetting("Catalog", "ArticleInCatalogTree", PluginMain.AppSettings.ArticleInCatalogTree.ToString());
      SetAppSetting("Catalog", "ReloadCatalog", PluginMain.AppSettings.ReloadCatalog.ToString());
      SetAppSetting("Export", "ExportPath", PluginMain.AppSettings.ExportPath);
      SetAppSetting("Export", "ShowSaveInfo", PluginMain.AppSettings.ShowSaveInfo.ToString());
      SetAppSetting("Export", "RemoveVarCode", PluginMain.AppSettings.RemoveVarCode.ToString());
      SetAppSetting("Export", "RemoveProfileName", PluginMain.AppSettings.RemoveProfileName.ToString());
      SetAppSetting("Export", "RemoveCameraName", PluginMain.AppSettings.RemoveCameraName.ToString());
      SetAppSetting("Export", "ExportAllCameras", PluginMain.AppSettings.ExportAllCameras.ToString());
      SetAppSetting("Export", "ExportCommInfo", PluginMain.AppSettings.ExportCommInfo.ToString());
      SetAppSetting("Export", "InsertArticleByPackage", PluginMain.AppSettings.InsertArticleByPackage.ToString());
      SetAppSetting("Export", "InsertArticle2D", PluginMain.AppSettings.InsertArticle2D.ToString());
      SetAppSetting("Export", "InsertPosition", PluginMain.AppSettings.InsertPosition.ToString());
      SetAppSetting("Export", "HideLayers", PluginMain.AppSettings.HideLayers.ToString());
      SetAppSetting("Image", "ImproveImageQuality", PluginMain.AppSettings.ImproveImageQuality.ToString());
      SetAppSetting("Image", "ReduceImageSize", PluginMain.AppSettings.ReduceImageSize.ToString());
      SetAppSetting("Common", "LastUsedPath", PluginMain.AppSettings.LastUsedPath);
      SetAppSetting("Common", "ExportAllPath", PluginMain.AppSettings.ExportAllPath);
    }

    /// <summary>
    /// Store a setting value in an application setting file, 
    /// creates files if they does not already exists
    /// Uses file based ini parser 
    /// </summary>
    public static void SetAppSetting(string section, string setting, string value)
    {
      // The INI file lives in PluginMain.mVarFolder, which is created on the first write if
      // missing.
      string settingsFile = Path.Combine(PluginMain.mVarFolder, PluginMain.mAppSettings);

      try
      {
        DirectoryInfo dirs = new DirectoryInfo(PluginMain.mVarFolder);
        if (dirs.Exists == false)
        {
          dirs.Create();
        }

        FileIniDataParser parser = new FileIniDataParser();

        // create file if not already exists 
        if (File.Exists(settingsFile) == false)
        {
          IniData toWrite = new IniData();
          toWrite[section][setting] = value;

          // Write the content to the settings file
          parser.WriteFile(settingsFile, toWrite, null);
        }
        else
        {
          // An existing file is read and rewritten whole, so other sections and keys survive the
          // update of one value.
          IniData toWrite = parser.ReadFile(settingsFile);
          toWrite[section][setting] = value;

          // Write the content to the settings file
          parser.WriteFile(settingsFile, toWrite, null);
        }
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Get a setting value from a application setting file
    /// Uses file based ini parser
    /// </summary>
    public static string GetAppSetting(string section, string setting)
    {
      // A missing file or any read error yields an empty string, which the callers treat as not
      // set.
      string sRetVal = string.Empty;
      string settingsFile = Path.Combine(PluginMain.mVarFolder, PluginMain.mAppSettings);

      // Check if the settings file exists
      if (File.Exists(settingsFile))
      {
        try
        {
          // Parse the file
          var parser = new FileIniDataParser();
          var parsedData = parser.ReadFile(settingsFile);

          // Simply read the setting  
          sRetVal = parsedData[section][setting];
        }
        catch (Exception)
        {
        }
      }

      return sRetVal;
    }

    /// <summary>
    /// Reloads the project settings from the working folder; nothing changes if the file is absent.
    /// </summary>
    public void LoadProjectSettings()
    {
      string SettingsFile = Path.Combine(PluginMain.AppSettings.getTempDir(), PluginMain.settingsFile);
      if (File.Exists(SettingsFile))
        PluginMain.AppSettings.LoadFromFile(SettingsFile);
    }

    /// <summary>
    /// Always writes the global instance, whichever object it is called on.
    /// </summary>
    public void SetSaved(bool state)
    {
      PluginMain.AppSettings.Saved = state;
    }

    /// <summary>
    /// Returns the Filtered flag of either project tree-view type; any other TreeView, or null,
    /// gives false.
    /// </summary>
    public bool IsFiltered(TreeView treeView)
    {
      bool bFiltered = false;

      PELNEZATreeViewMAN myTreeViewMAN = treeView as PELNEZATreeViewMAN;
      PELNEZATreeViewOBX myTreeViewOBX = treeView as PELNEZATreeViewOBX;

      if (myTreeViewMAN != null)
      {
        bFiltered = myTreeViewMAN.Filtered;
      }
      else if (myTreeViewOBX != null)
      {
        bFiltered = myTreeViewOBX.Filtered;
      }
      return bFiltered;
    }

    public bool IsProjectOpened()
    {
      // Any non-empty ProjectFile counts as open. Because CreateNewProject sets a default name, a
      // new unsaved project also counts.
      if (string.IsNullOrEmpty(PluginMain.AppSettings.ProjectFile)) return false;
      return true;
    }
  }
}
