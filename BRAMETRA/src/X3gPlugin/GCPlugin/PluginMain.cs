/*
 * Serves as the host's plugin entry point and as a static store shared by the plugin's windows and
 * export code: view flags, folders, file names, catalog lists and the license, profile and DLM
 * objects. X3gInitialize sets the UI language, registers the one action key, fills Planner, starts
 * logging and subscribes to feature changes. X3gAction handles that key: while the plugin is not
 * marked licensed it reads features from the host and runs SetDLM, then it either runs a silent
 * export when arguments are given or opens the main window. App_FeaturesChanged clears the license
 * state so the next action reads the features again.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using X3g.Plugin;
using Newtonsoft.Json;
using BRAMETRA.Logging;

using BRAMETRA.X3gPlugin.GCPlugin.Utilities;
using BRAMETRA.X3gPlugin.GCPlugin.Views;
using BRAMETRA.X3gPlugin.GCPlugin.Properties;
using BRAMETRA.X3gPlugin.GCPlugin.Commands;

namespace BRAMETRA.X3gPlugin.GCPlugin
{
    public class PluginMain : X3g.Plugin.Plugin
    {
        // --- Logging ---
        public static BRAMETRA.Logging.ILogger GlobalLog;

        // --- Licensing ---
        public const string PELNEZA_Module_Main = "license.el.X3G-PELNEZA";
        /// <summary>
        /// Feature keys for the host's feature queries; each add-on key extends the main key after
        /// a colon.
        /// </summary>
        public const string PELNEZA_Module_OSPRay = "license.el.X3G-PELNEZA:brametra.x3g-pelneza.ospray";
        public const string PELNEZA_Module_Man = "license.el.X3G-PELNEZA:brametra.x3g-pelneza.manufacturer";
        public const string PELNEZA_Module_AllMan = "license.el.X3G-PELNEZA:brametra.x3g-pelneza.all-manufacturer";

        // --- Main window ---
        public static PELNEZAMain pelnezaDlg = null;
        public const string GCWindowName = "X3G-PELNEZA_PELNEZAPluginWindowName";

        /// <summary> Used to determinate the export em/image format </summary>
        public static List<GCPMan> tmpArticleList = new List<GCPMan>();
        public static List<GCPManOBX> tmpArticleListOBX = new List<GCPManOBX>();

        /// <summary>
        /// Starts at FALLBACK; nothing in this class changes it.
        /// </summary>
        public static ArticleGeometryMode artGeoMode = ArticleGeometryMode.FALLBACK;

        /// <summary> Used for the search by keyword(s) to set the cancel </summary>
        public static bool bCancelSearch = false;

        /// <summary> Used for expand/collaps of all nodes in catalog tree </summary>
        public static string rootName = string.Empty;

        /// <summary> View settings </summary>
        public static bool viewManId = false;
        public static bool viewProgId = false;
        public static bool viewArtNr = false;
        public static bool viewShortText = true;

        public static IList<IRenderStyle> renderStyles = null;
        public static List<CameraEntity> listPlannerCams = new List<CameraEntity>();
        public static List<CameraInfo> listCameraInfo = new List<CameraInfo>();
        public static string listCameraStr = string.Empty;

        public static int countRendered = 0;
        public static string FileNameRendered = string.Empty;

        /// <summary> Folders </summary>
        public static string sPluginPath = "";

        /// <summary> Main PELNEZA folder </summary>
        public static string mPELNEZAFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PeltaVo", "X3G-PELNEZA");

        /// <summary> Folder for exporting the 3D object files with rendered images to an user defined folder </summary>
        public static string mExportFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PeltaVo", "X3G-PELNEZA", "Export");

        /// <summary> Folder for projects </summary>
        public static string mProjectsFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PeltaVo", "X3G-PELNEZA", "Projects");

        /// <summary> Folder for global profiles </summary>
        public static string mGlobalProfiles = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PeltaVo", "X3G-PELNEZA", "Profiles");

        /// <summary> Folder for icons </summary>
        public static string mVarFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PeltaVo", "X3G-PELNEZA", "var");

        /// <summary> Default profiles </summary>
        public static string[] predefinedProfiles = { Res.Res.sMsg_DefaultProfile0, Res.Res.sMsg_DefaultProfile1, Res.Res.sMsg_DefaultProfile2, Res.Res.sMsg_DefaultProfile3 };

        /// <summary> DLM </summary>
        public static string dlmfolder = "dlm";
        /// <summary>
        /// Bare file names; SetDLM combines them with the temp folder or hands them to FDlm, which
        /// receives the folders separately.
        /// </summary>
        public static string dlmexe = "dlmcut.exe";
        public static string ehostidexe = "ehostid.exe";
        public static string eprdll = "epr.dll";
        public static string dlmOutput = "tmp84p.txt";

        /// <summary> DLM global </summary>
        public static DLM FDlm = new DLM();

        /// <summary> License global </summary>
        public static PELNEZALicense FCIGLicense = new PELNEZALicense();

        /// <summary> Profile manager global </summary>
        public static ProfileManager FProfileManager = new ProfileManager();

        /// <summary> File extension </summary>
        public static string obxExtension = "obx";
        /// <summary>
        /// Extensions are stored without a leading dot.
        /// </summary>
        public static string projectExtension = "pelneza";
        public static string journalExtension = "journal";
        public static string projectFile = "gc.pelneza";
        public static string settingsFile = "gc.txt";
        public static string catalogFile = "gc.cat";
        public static string catalogFilterPrefix = "filter_";
        public static string catalogLayoutFile = "gc.layout";
        public static string mProjectsProfiles = "Profiles";
        public static string mProjectsConfigs = "Configs";
        public static string mPrjHistory = "PrjList.dat";      
        public static string mAppSettings = "AppSettings.dat";
        public static string mRenderAll = "RenderAll";
        public static string mExportSilentFile = "pelneza_silent_export.txt";

        /// <summary> App settings properties </summary> 
        public static GCPSettings AppSettings = new GCPSettings();

        /// <summary> Catalog and articles entities used for project saving and export </summary>
        public static List<GCPCatalog> catalog = new List<GCPCatalog>();
        public static List<GCPCatalog> catalogsForExport = new List<GCPCatalog>();
        public static List<GCPArticles> articlesForExport = new List<GCPArticles>();

        /// <summary> Selected node text </summary>
        public static string SelectedItemText = "";

        /// <summary> The whole catalogs entity * used only by the plugin </summary>
        public static List<GCPMan> manCatalogs = new List<GCPMan>();
        public static List<GCPMan> manCatalogsToSave = new List<GCPMan>();
        public static List<GCPMan> manCatalogsLoaded = new List<GCPMan>();
        public static List<GCPMan> listAllCatalogsInTree = new List<GCPMan>();  // this is nodes list

        /// <summary> List with expanded objects </summary>
        public static List<GCPMan> listExpandedObj = new List<GCPMan>();

        // ---------------------------------------------------------------------------------------
        // obx membership
        // ---------------------------------------------------------------------------------------
        public static List<GCPManOBX> obxCatalogs = new List<GCPManOBX>();
        public static List<GCPManOBX> obxCatalogsToSave = new List<GCPManOBX>();
        public static List<GCPManOBX> obxCatalogsLoaded = new List<GCPManOBX>();
        public static List<GCPManOBX> listAllCatalogsInTreeOBX = new List<GCPManOBX>();  // this is nodes list
        public static List<GCPManOBX> listExpandedObjOBX = new List<GCPManOBX>();

        public override string X3gGetGlobalIdentifier()
        {
            return "A149540A449F7311B35EAB1A4D42134F";
        }

        public override string X3gGetName()
        {
            return "X3G-PELNEZA";
        }

        public override string X3gGetVendor()
        {
            return "PeltaVo GmbH";
        }

        public override string X3gGetDescription()
        {
            return "Catalog Image Generator";
        }

        public override string X3gGetVersion()
        {
            return typeof(PluginMain).Assembly.GetName().Version.ToString(3);
        }

        // --- Action keys ---
        private const string ActionKeyGC = "BRAMETRA::X3G-PELNEZA::PELNEZA";

        public static string sParamExportSilentImage = "";

        public override bool X3gInitialize(string pPluginPath)
        {
            InitializePluginUILanguage();

            // X3gAction compares against the same key string, so registering and handling both
            // depend on ActionKeyGC.
            X3gActions.RegisterAction(ActionKeyGC);

            // The Plugin has to initialize first the Planner before any class tries to use it.
            Planner.Initialize(X3gActions, X3gApp, Document.Blocks, Document, X3gArticles, Viewer, Renderers, Geometry, Planner.Logger, Planner.MessageBox, this);

            // Runs after Planner.Initialize, so Planner's properties are already set when the
            // logging session starts.
            PluginLog.Initialize();
            PluginLog.StartSession(this, "Plugin initialized");

            sPluginPath = pPluginPath;
            
            // Subscribe to the planner's events
            Planner.App.FeaturesChanged += new EventHandler(App_FeaturesChanged);

            // Initialization reports success unconditionally; an exception thrown above propagates
            // to the host instead.
            return true;
        }

        public override void X3gFinalize()
        {
            base.X3gFinalize();
        }

        public override void X3gAction(string pActionKey, string pArguments)
        {
            // Handle the actions from the action keys above, depending on their value
            if (pActionKey == ActionKeyGC)
            {
                // Features are read only while the plugin is not marked licensed; once it is
                // licensed, later actions skip the host query and SetDLM until the flag is
                // cleared, as App_FeaturesChanged does.
                if (!FCIGLicense.IsPluginLicensed)
                {
                    GetPELNEZAFeatures();
                    SetDLM();
                }

                // When the plugin is licensed, non-empty arguments choose the silent export and
                // never open the window, while empty or null arguments open it.
                if (FCIGLicense.IsPluginLicensed && !string.IsNullOrEmpty(pArguments))
                {
                    ExportSilentFile(pArguments);
                }
                else if (FCIGLicense.IsPluginLicensed)
                {
                    OpenGCWindow();
                }
                else
                {
                    // Reached when the feature query left IsPluginLicensed false; the user sees a
                    // plain Windows Forms box, not the host's IMessageBox.
                    GlobalLog.LogError("X3G-PELNEZA Plugin is not licensed.");
                    System.Windows.Forms.MessageBox.Show(Res.Res.sMsg_PluginNotLicensed);
                }
            }
        }

        /// <summary>
        /// No host event is handled.
        /// </summary>
        public override void X3gEvent(EventType pEventType, object pParameter)
        {
        }

        public override bool X3gSetWindowContent(Window pWindow)
        {
            return true;
        }

        private void GetPELNEZAFeatures()
        {
            // Reused for both out calls below; GetFeatureInfoForProp resets it to false on entry,
            // so one feature's expiry never carries over into the next check.
            bool bIsExpired = false;

            // License
            GlobalLog.LogInfo("*** Licensing ***");
            GlobalLog.LogInfo("***");

            // Plugin
            if (Planner.App.IsFeatureEnabled(PELNEZA_Module_Main))
            {
                GlobalLog.LogInfo("*** The Plugin is licensed");
                FCIGLicense.IsPluginLicensed = true;
            }
            else
            {
                GlobalLog.LogInfo("*** The Plugin is not licensed");
            }

            // Processing all Manufacturers (Dealer)
            if (Planner.App.IsFeatureEnabled(PELNEZA_Module_AllMan))
            {
                // The returned text is ignored; only the expiry flag decides whether all
                // manufacturers are unlocked.
                GetFeatureInfoForProp(PELNEZA_Module_AllMan, "", out bIsExpired);

                if (!bIsExpired)
                {
                    GlobalLog.LogInfo("*** [Dealer] All Manufacturers are unlocked and can be processed");
                    FCIGLicense.ProcessAllMan = true;
                }
            }
            
            // Partial Man (Standard)
            if (Planner.App.IsFeatureEnabled(PELNEZA_Module_Man))
            {
                // Reads the "Man" property of the feature as raw text and logs it unchanged.
                string properties = GetFeatureInfoForProp(PELNEZA_Module_Man, "Man", out bIsExpired);

                if (!bIsExpired)
                {
                    if (String.IsNullOrEmpty(properties))
                    {
                        GlobalLog.LogInfo("*** [Standard] There are no Manufacturers unlocked in your license.");
                    }
                    else
                    {
                        GlobalLog.LogInfo("*** [Standard] Following Manufacturers are unlocked and can be processed: " + properties);
                    }

                    // An empty property still overwrites Manufacturers with an empty string, while
                    // an expired feature leaves the previous value in place.
                    FCIGLicense.Manufacturers = properties;
                }
            }

            // OSPRay
            FCIGLicense.IsOSPRayLicensed = true;

            GlobalLog.LogInfo("***");
            GlobalLog.LogInfo("*****************");
        }

        /// <summary>
        /// Resets the license and DLM flags without querying the host, so X3gAction sees the plugin
        /// as unlicensed on its next call and repeats GetPELNEZAFeatures and SetDLM.
        /// </summary>
        private void App_FeaturesChanged(object pSender, EventArgs pEventArgs)
        {
            FDlm.RenderAll = false;
            FDlm.PrivateDLMFound = false;
            FCIGLicense.IsPluginLicensed = false;
            FCIGLicense.ProcessAllMan = false;
            FCIGLicense.Manufacturers = string.Empty;
        }

        // ---------------------------------------------------------------------------------------
        // GetFeatureInfo
        // ---------------------------------------------------------------------------------------
        public static string GetFeatureInfoForProp(string pFeature, string pProp, out bool bIsExpired)
        {
            // Returns the value stored under key pProp inside the feature's properties object, and
            // reports through bIsExpired whether its expires_at lies before the current UTC time.
            // Example: {"properties":{"Man":"A;B"}} with pProp "Man" returns "A;B" and leaves
            // bIsExpired false. Any failure is logged and yields the value found so far, often
            // empty.
            string sProperties = string.Empty;
            bIsExpired = false;

            try
            {
                // If Planner.App is missing or the host returns an empty answer, the method
                // returns an empty string and a false expiry flag.
                if (Planner.App == null) { return sProperties; }

                string jsonFeatureStr = Planner.App.GetFeatureInfo(pFeature);
                if (string.IsNullOrEmpty(jsonFeatureStr)) { return sProperties; }

                // Top-level values deserialize as general objects, and nested JSON objects come
                // back as Json.NET tokens whose ToString gives their JSON text, which is why the
                // properties value is parsed a second time below.
                Dictionary<string, object> values = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonFeatureStr);

                foreach (KeyValuePair<string, object> featureObj in values)
                {
                    string strKey = featureObj.Key;
                    object objValue = featureObj.Value;

                    // Both keys are checked on every entry, so the order of properties and
                    // expires_at in the JSON does not matter.
                    if (strKey == "properties")
                    {
                        var properties = JsonConvert.DeserializeObject<Dictionary<string, string>>(objValue.ToString());

                        foreach (KeyValuePair<string, string> property in properties)
                        {
                            string jsonKeyProp = property.Key;
                            string jsronValueProp = property.Value;

                            // Keys in a dictionary are unique, so at most one property matches and
                            // is copied; the comparison is case-sensitive.
                            if (jsonKeyProp == pProp)
                            {
                                sProperties = jsronValueProp;
                            }
                        }
                    }

                    if (strKey == "expires_at")
                    {
                        if (objValue != null) // the feature does contain an expiration date
                        {
                            DateTime tCurrentUTCTime = System.DateTime.UtcNow;
                            // DateTime.Parse uses the current culture; a value it cannot read
                            // throws, is logged by the catch below and leaves bIsExpired false.
                            DateTime tExpireUTCTime = DateTime.Parse(objValue.ToString());
                            // The expiry instant itself still counts as valid; only a strictly
                            // later current time marks the feature as expired.
                            if (tCurrentUTCTime > tExpireUTCTime) { bIsExpired = true; }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                GlobalLog.LogError("GetFeatureInfo error! " + pFeature + " : " + ex.Message);
            }

            return sProperties;
        }

        private void InitializePluginUILanguage()
        {
            // Reduces the UI culture to its neutral language, for example de-AT becomes de, and
            // makes that the UI culture of the calling thread so resource lookups use the language
            // alone.
            string lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            if (lang != null)
            {
                try
                {
                    // An unknown name throws CultureNotFoundException, which is swallowed and
                    // leaves the thread culture unchanged.
                    CultureInfo newCulture = CultureInfo.GetCultureInfo(lang);
                    Thread.CurrentThread.CurrentUICulture = newCulture;
                }
                catch (CultureNotFoundException)
                {
                }
            }
        }

        private void OpenGCWindow()
        {
            // A form that was closed or hidden reports Visible as false, so a new window replaces
            // the old reference instead of reusing it; the host's main window becomes its owner.
            if (pelnezaDlg == null || !pelnezaDlg.Visible)
            {
                pelnezaDlg = new PELNEZAMain();
                pelnezaDlg.Show(Planner.App.GetMainWindow());
            }
            else
            {
                // An open window is restored if minimized and otherwise only raised; no second
                // instance is created.
                if (pelnezaDlg.WindowState == FormWindowState.Minimized)
                {
                    pelnezaDlg.WindowState = FormWindowState.Normal;
                }
                else
                {
                    pelnezaDlg.BringToFront();
                }
            }
        }

        private void ExportSilentFile(string pArguments)
        {
            // Global settings are loaded before the config is read, so each export runs with the
            // saved settings.
            AppSettings.LoadGlobalSettings();

            // Only the first parsed parameter is used, as a file or folder path.
            string silentFile = ExportSilent.ParseParameters(pArguments)[0];
            // A folder path gets the fixed file name mExportSilentFile appended; any other path is
            // read as the config file itself.
            if (Directory.Exists(silentFile))
            {
                silentFile = Path.Combine(silentFile, mExportSilentFile);
            }

            // Profiles run one at a time in the order the config file returns them, and each is
            // logged before its export.
            foreach (CreatorProfile crProfile in ExportSilent.ReadConfigFile(silentFile))
            {
                ExportSilent.LogProfileDetails(crProfile);
                ExportSilent.ExportSelectionForArticleSilent(crProfile);
            }
        }

        private void SetDLM()
        {
            string dlmexe = PluginMain.dlmexe;
            string ehostidexe = PluginMain.ehostidexe;
            string eprdll = PluginMain.eprdll;

            // Writes the two embedded resources into the temp folder under the names FDlm receives
            // below, overwriting files already there.
            File.WriteAllBytes(Path.Combine(Path.GetTempPath(), ehostidexe), Resources.ehostid);
            File.WriteAllBytes(Path.Combine(Path.GetTempPath(), eprdll), Resources.epr);

            // FDlm receives the folders and the bare file names separately: the temp folder, and
            // the dlm subfolder of the plugin path stored by X3gInitialize.
            FDlm.TempFolder = Path.GetTempPath();
            FDlm.DlmFolder = Path.Combine(sPluginPath, dlmfolder);
            FDlm.DlmExeFile = dlmexe;
            FDlm.EHostIdExeFile = ehostidexe;
            FDlm.EprDllFile = eprdll;
            FDlm.DlmOutput = dlmOutput;
            FDlm.Execute();

            // Removes the three file names from the temp folder after Execute returns; errors
            // while deleting are ignored, so cleanup cannot stop the action.
            try
            {
                File.Delete(Path.Combine(Path.GetTempPath(), dlmexe));
                File.Delete(Path.Combine(Path.GetTempPath(), ehostidexe));
                File.Delete(Path.Combine(Path.GetTempPath(), eprdll));
            }
            catch
            {
                // do nothing
            }
        }
    }
}
