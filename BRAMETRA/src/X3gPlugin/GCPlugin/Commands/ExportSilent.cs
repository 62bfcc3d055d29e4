/*
 * Reads an INI configuration into one CreatorProfile per article, and renders one such profile to
 * an image file. ParseParameters splits a semicolon-separated argument string. ReadConfigFile
 * reads the file in two passes: the first collects values from the global.settings section, and
 * the second builds a profile for every other section, with global values taking precedence.
 * ExportSelectionForArticleSilent applies a profile's overrides to a rendering profile, opens a
 * template or a new planning, inserts the article, exports the image and deletes the article
 * again. All members are static; they share only GlobalLog and the plugin-wide state reached
 * through PluginMain and Planner.
 */
using BRAMETRA.Logging;
using BRAMETRA.X3gPlugin.GCPlugin.Utilities;
using IniParser;
using IniParser.Model;
using NGettext;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using X3g.Plugin;
using X3g.Plugin.Articles;
using X3g.Plugin.Components;

namespace BRAMETRA.X3gPlugin.GCPlugin.Commands
{
    internal class ExportSilent
    {
        /// <summary>
        /// One logger shared by every method here, so all messages from this class appear under the
        /// same logger name.
        /// </summary>
        private static readonly ILogger GlobalLog = LoggingFramework.GetLogger("Export Silent");

        /// <summary>
        /// Returns one, four or zero entries depending on how many ';'-separated parts the input
        /// has. pParams must not be null, since Split is called on it directly.
        /// </summary>
        public static List<string> ParseParameters(string pParams)
        {
            List<string> listPars = new List<string>();

            string[] parts = pParams.Split(';');

            // Split on a non-null string always yields at least one part, so this branch covers
            // exactly the input with no ';', which is returned unchanged as the single entry.
            if (parts.Count() == 0 || parts.Count() == 1)
            {
                listPars.Add(pParams);
            }
            else if (parts.Count() == 4)
            {
                listPars.Add(parts[0]);
                listPars.Add(parts[1]);
                listPars.Add(parts[2]);
                listPars.Add(parts[3]);
            }
            else if (parts.Count() == 3)
            {
                // Three parts are padded with an empty fourth entry, so callers see the same list
                // length as with four parts; "a;b;c" gives ["a","b","c",""].
                listPars.Add(parts[0]);
                listPars.Add(parts[1]);
                listPars.Add(parts[2]);
                listPars.Add(string.Empty);
            }

            // Two parts or five or more parts match no branch, so the list comes back empty; "a;b"
            // yields an empty list.
            return listPars;
        }
        /// <summary>
        /// A missing file returns an empty list without logging. The first section loop gathers
        /// global.settings values. The second loop creates one profile per remaining section, named
        /// after that section. Fields without any value keep their CreatorProfile defaults.
        /// </summary>
        public static List<CreatorProfile> ReadConfigFile(string configFile)
        {
            List<CreatorProfile> profiles = new List<CreatorProfile>();

            if (File.Exists(configFile))
            {
                try
                {
                    var parser = new FileIniDataParser();
                    IniParser.Model.IniData data = parser.ReadFile(configFile);

                    // Values from global.settings; a non-empty one here overrides the same key in
                    // every article section.
                    string ManufacturerId = string.Empty;
                    string ProgId = string.Empty;
                    string VarCode = string.Empty;
                    string VersionedName = string.Empty;
                    string PackageName = string.Empty;
                    string ExportFolder = string.Empty;

                    string ProfileName = string.Empty;
                    string ViewFrom = string.Empty;
                    string RenderStyle = string.Empty;
                    string ImageFormat = string.Empty;
                    string Width = string.Empty;
                    string Height = string.Empty;
                    string ShadowPlaneEnabled = string.Empty;
                    string Orthographic = string.Empty;

                    foreach(SectionData item in data.Sections)
                    {
                        /*   global settings     */
                        if(item.SectionName == "global.settings")
                        {
                            // Both this break and the one after the key loop leave the section
                            // loop, so only the first global.settings section is read, and an
                            // empty one stops the scan at once.
                            if(item.Keys.Count == 0)
                            {
                                break;
                            }

                            foreach(var kdata in item.Keys)
                            {
                                // Each recognised key name copies its value by name from the
                                // section. Keys with any other name are ignored.
                                if(kdata.KeyName == "ManufacturerId")
                                {
                                    if (!string.IsNullOrEmpty(kdata.KeyName))
                                    {
                                        ManufacturerId = item.Keys["ManufacturerId"];
                                    }
                                }
                                if (kdata.KeyName == "ProgId")
                                {
                                    if (!string.IsNullOrEmpty(kdata.KeyName))
                                    {
                                        ProgId = item.Keys["ProgId"];
                                    }
                                }
                                if (kdata.KeyName == "VarCode")
                                {
                                    if (!string.IsNullOrEmpty(kdata.KeyName))
                                    {
                                        VarCode = item.Keys["VarCode"];
                                    }
                                }

                                if (kdata.KeyName == "VersionedName")
                                {
                                    if (!string.IsNullOrEmpty(kdata.KeyName))
                                    {
                                        VersionedName= item.Keys["VersionedName"];
                                    }
                                }
                                if (kdata.KeyName == "PackageName")
                                {
                                    if (!string.IsNullOrEmpty(kdata.KeyName))
                                    {
                                        PackageName = item.Keys["PackageName"];
                                    }
                                }

                                if (kdata.KeyName == "ExportFolder")
                                {
                                    if (!string.IsNullOrEmpty(kdata.KeyName))
                                    {
                                        ExportFolder = item.Keys["ExportFolder"];
                                    }
                                }


                                // The profile.* keys carry rendering overrides. They are kept as
                                // raw strings here and are only parsed per section in the second
                                // pass.
                                if (kdata.KeyName == "profile.PELNEZAProfileName")
                                {
                                    if (!string.IsNullOrEmpty(kdata.KeyName))
                                    {
                                        ProfileName = item.Keys["profile.PELNEZAProfileName"];
                                    }
                                }
                                if (kdata.KeyName == "profile.ViewFrom")
                                {
                                    if (!string.IsNullOrEmpty(kdata.KeyName))
                                    {
                                        ViewFrom = item.Keys["profile.ViewFrom"];
                                    }
                                }
                                if (kdata.KeyName == "profile.RenderStyle")
                                {
                                    if (!string.IsNullOrEmpty(kdata.KeyName))
                                    {
                                        RenderStyle = item.Keys["profile.RenderStyle"];
                                    }
                                }
                                if (kdata.KeyName == "profile.ImageFormat")
                                {
                                    if (!string.IsNullOrEmpty(kdata.KeyName))
                                    {
                                        ImageFormat = item.Keys["profile.ImageFormat"];
                                    }
                                }
                                if (kdata.KeyName == "profile.Width")
                                {
                                    if (!string.IsNullOrEmpty(kdata.KeyName))
                                    {
                                        Width = item.Keys["profile.Width"];
                                    }
                                }
                                if (kdata.KeyName == "profile.Height")
                                {
                                    if (!string.IsNullOrEmpty(kdata.KeyName))
                                    {
                                        Height = item.Keys["profile.Height"];
                                    }
                                }
                                if (kdata.KeyName == "profile.ShadowPlaneEnabled")
                                {
                                    if (!string.IsNullOrEmpty(kdata.KeyName))
                                    {
                                        ShadowPlaneEnabled = item.Keys["profile.ShadowPlaneEnabled"];
                                    }
                                }
                                if (kdata.KeyName == "profile.Orthographic")
                                {
                                    if (!string.IsNullOrEmpty(kdata.KeyName))
                                    {
                                        Orthographic = item.Keys["profile.Orthographic"];
                                    }
                                }
                            }

                            break;
                        }
                    }

                    // Sections come in file order, so the returned profiles follow the order of
                    // the article sections in the file.
                    foreach (SectionData item in data.Sections)
                    {
                        if(item.SectionName != "global.settings")
                        {
                            CreatorProfile crProfile = new CreatorProfile();
                            string section = item.SectionName;
                            // The section header itself is the article number, so each article
                            // needs its own section.
                            crProfile.articleNr = section;


                            // The global value wins; the section's own key is consulted only when
                            // the global one is empty. The same pattern repeats for each field
                            // below.
                            if (!string.IsNullOrEmpty(ManufacturerId))
                            {
                                crProfile.manufacturerId = ManufacturerId;
                            }
                            else if(!string.IsNullOrEmpty(data[section]["ManufacturerId"]))
                            {
                                crProfile.manufacturerId = data[section]["ManufacturerId"];
                            }

                            if (!string.IsNullOrEmpty(ProgId))
                            {
                                crProfile.progId = ProgId;
                            }
                            else if (!string.IsNullOrEmpty(data[section]["ProgId"]))
                            {
                                crProfile.progId = data[section]["ProgId"];
                            }

                            if (!string.IsNullOrEmpty(VarCode))
                            {
                                crProfile.varCode = VarCode;
                            }
                            else if (!string.IsNullOrEmpty(data[section]["VarCode"]))
                            {
                                crProfile.varCode = data[section]["VarCode"];
                            }

                            if (!string.IsNullOrEmpty(VersionedName))
                            {
                                crProfile.versionedName = VersionedName;
                            }
                            else if (!string.IsNullOrEmpty(data[section]["VersionedName"]))
                            {
                                crProfile.versionedName = data[section]["VersionedName"];
                            }

                            if (!string.IsNullOrEmpty(PackageName))
                            {
                                crProfile.packageName = PackageName;
                            }
                            else if (!string.IsNullOrEmpty(data[section]["PackageName"]))
                            {
                                crProfile.packageName = data[section]["PackageName"];
                            }

                            if (!string.IsNullOrEmpty(ExportFolder))
                            {
                                crProfile.exportFolder = ExportFolder;
                            }
                            else if (!string.IsNullOrEmpty(data[section]["ExportFolder"]))
                            {
                                crProfile.exportFolder = data[section]["ExportFolder"];
                            }

                            if (!string.IsNullOrEmpty(ProfileName))
                            {
                                crProfile.PELNEZAProfileName = ProfileName;
                            }
                            else if (!string.IsNullOrEmpty(data[section]["profile.PELNEZAProfileName"]))
                            {
                                crProfile.PELNEZAProfileName = data[section]["profile.PELNEZAProfileName"];
                            }

                            // Shared scratch variable for the per-section values of the numeric
                            // and boolean overrides below.
                            string strValue = string.Empty;
                            try
                            {
                                // Each numeric override has its own try, so a bad value leaves
                                // only that field unset. If the global value does not parse, for
                                // example ViewFrom "abc", the exception skips the else-branch and
                                // the section's own value is never tried.
                                if (!string.IsNullOrEmpty(ViewFrom))
                                {
                                    crProfile.ViewFrom = int.Parse(ViewFrom);
                                }
                                else if (!string.IsNullOrEmpty(data[section]["profile.ViewFrom"]))
                                {
                                    strValue = data[section]["profile.ViewFrom"];
                                    if(!string.IsNullOrEmpty(strValue))
                                    {
                                        crProfile.ViewFrom = int.Parse(strValue);
                                    }
                                }
                            }
                            catch { }

                            try
                            {
                                if (!string.IsNullOrEmpty(RenderStyle))
                                {
                                    crProfile.RenderStyle = int.Parse(RenderStyle);
                                }
                                else if (!string.IsNullOrEmpty(data[section]["profile.RenderStyle"]))
                                {
                                    strValue = data[section]["profile.RenderStyle"];
                                    if (!string.IsNullOrEmpty(strValue))
                                    {
                                        crProfile.RenderStyle = int.Parse(strValue);
                                    }
                                }
                            }
                            catch { }

                            try
                            {
                                if (!string.IsNullOrEmpty(ImageFormat))
                                {
                                    crProfile.ImageFormat = int.Parse(ImageFormat);
                                }
                                else if (!string.IsNullOrEmpty(data[section]["profile.ImageFormat"]))
                                {
                                    strValue = data[section]["profile.ImageFormat"];
                                    if (!string.IsNullOrEmpty(strValue))
                                    {
                                        crProfile.ImageFormat = int.Parse(strValue);
                                    }
                                }
                            }
                            catch { }

                            try
                            {
                                if (!string.IsNullOrEmpty(Width))
                                {
                                    crProfile.Width = int.Parse(Width);
                                }
                                else if (!string.IsNullOrEmpty(data[section]["profile.Width"]))
                                {
                                    strValue = data[section]["profile.Width"];
                                    if (!string.IsNullOrEmpty(strValue))
                                    {
                                        crProfile.Width = int.Parse(strValue);
                                    }
                                }
                            }
                            catch { }

                            try
                            {
                                if (!string.IsNullOrEmpty(Height))
                                {
                                    crProfile.Height = int.Parse(Height);
                                }
                                else if (!string.IsNullOrEmpty(data[section]["profile.Height"]))
                                {
                                    strValue = data[section]["profile.Height"];
                                    if (!string.IsNullOrEmpty(strValue))
                                    {
                                        crProfile.Height = int.Parse(strValue);
                                    }
                                }
                            }
                            catch { }

                            // ShadowPlaneEnabled and Orthographic stay strings;
                            // ExportSelectionForArticleSilent later converts them with bool.Parse
                            // and ignores text that does not parse.
                            try
                            {
                                if (!string.IsNullOrEmpty(ShadowPlaneEnabled))
                                {
                                    crProfile.ShadowPlaneEnabled = ShadowPlaneEnabled;
                                }
                                else if (!string.IsNullOrEmpty(data[section]["profile.ShadowPlaneEnabled"]))
                                {
                                    strValue = data[section]["profile.ShadowPlaneEnabled"];
                                    if (!string.IsNullOrEmpty(strValue))
                                    {
                                        crProfile.ShadowPlaneEnabled = strValue;
                                    }
                                }
                            }
                            catch { }

                            try
                            {
                                if (!string.IsNullOrEmpty(Orthographic))
                                {
                                    crProfile.Orthographic = Orthographic;
                                }
                                else if (!string.IsNullOrEmpty(data[section]["profile.Orthographic"]))
                                {
                                    strValue = data[section]["profile.Orthographic"];
                                    if (!string.IsNullOrEmpty(strValue))
                                    {
                                        crProfile.Orthographic = strValue;
                                    }
                                }
                            }
                            catch { }


                            // Every non-global section adds a profile, even when it supplied no
                            // keys and all fields keep their defaults.
                            profiles.Add(crProfile);
                        }
                    }

                }
                catch(Exception ex)
                {
                    // Any exception, for example from unreadable INI syntax, is logged with the
                    // file name, and the profiles built before the failure are still returned.
                    GlobalLog.LogError("Error reading config file " + configFile);
                    GlobalLog.LogError(ex.Message);
                }
                
            }

            return profiles;
        }
        /// <summary>
        /// Exports one article image using crProfile. A profile value above -1, or a non-empty
        /// boolean string, overrides the stored rendering profile. The article is inserted into the
        /// current planning only for the duration of the export and removed afterwards.
        /// </summary>
        public static void ExportSelectionForArticleSilent(CreatorProfile crProfile)
        {
            // Reading GCP settings GCPSettings
            GCPSettings currSettings = PluginMain.AppSettings;

            // An empty ProjectFile setting selects sandbox mode for the profile lookup.
            bool isSandBoxMode = string.IsNullOrEmpty(currSettings.ProjectFile);
            GCPProfile profile = PluginMain.FProfileManager.LoadProfile(crProfile.PELNEZAProfileName, isSandBoxMode);

            // An unknown or unloadable profile name falls back to the first predefined profile.
            // This requires GetPredefinedProfiles to return at least one entry.
            if(profile == null)
            {
                profile = PluginMain.FProfileManager.GetPredefinedProfiles()[0];
            }

            // Values of -1 or below mean "not set" and leave the loaded profile's value in place.
            if (crProfile.ViewFrom > -1)
            {
                profile.ViewFrom = crProfile.ViewFrom;
            }
            if(crProfile.RenderStyle > -1)
            {
                profile.RenderStyle = crProfile.RenderStyle;
            }
            if (crProfile.ImageFormat > -1)
            {
                profile.ImageFormat = crProfile.ImageFormat;
            }
            if (crProfile.Width > -1)
            {
                profile.Width = crProfile.Width;
            }
            if (crProfile.Height > -1)
            {
                profile.Height = crProfile.Height;
            }

            // bool.Parse accepts only "true" or "false", ignoring case and surrounding whitespace.
            // Any other text throws, is caught, and leaves the profile's setting as it was.
            if (!string.IsNullOrEmpty(crProfile.ShadowPlaneEnabled))
            {
                bool valueSP = false;
                try
                {
                    valueSP = bool.Parse(crProfile.ShadowPlaneEnabled);
                    if(valueSP != profile.ShadowPlaneEnabled)
                    {
                        profile.ShadowPlaneEnabled = valueSP;
                    }
                }
                catch{}
            }
            if (!string.IsNullOrEmpty(crProfile.Orthographic))
            {
                bool valueF = false;
                try
                {
                    valueF = bool.Parse(crProfile.Orthographic);
                    if (valueF != profile.Orthographic)
                    {
                        profile.Orthographic = valueF;
                    }
                }
                catch{}
            }


            // The adjusted profile becomes the current settings profile before the license check,
            // so it stays in place even when that check ends the export.
            currSettings.Profile = profile;

            // Renderer value 1 needs the OSPRay license; without it the article is skipped with a
            // warning, before the planning or document is touched.
            if(profile.Renderer == 1)
            {
                if(!PluginMain.FCIGLicense.IsOSPRayLicensed)
                {
                    LoggerExtensions.LogWarning(GlobalLog, "Missing license! Article " + crProfile.articleNr + " not exported.");
                    return;
                }
            }

            // Template verification (to be loaded or create a new planning)
            string fileTemplate = string.Empty;
            // When the profile has a template file, it is loaded unless it is already the open
            // document. Otherwise a new planning replaces an open document, and with no document
            // name the current state is used as is.
            bool isTemplateLoaded = PluginMain.FProfileManager.TemplateIsAvailable(profile, out fileTemplate);

            string currDocumentName = Planner.Document.DocumentName;
            if (isTemplateLoaded)
            {
                // Load the planning file
                if(fileTemplate != currDocumentName)
                {
                    Planner.Document.LoadPlanning(fileTemplate);
                }
            }
            else
            {
                if(!string.IsNullOrEmpty(currDocumentName))
                {
                    Planner.Document.NewPlanning();
                }
            }

            //first try to insert 
            DbEntity artDbEntity = null;
            List<X3g.Plugin.DbEntity> _pictureDBEntities = new List<X3g.Plugin.DbEntity>();
            IArticleEntity article = null;
            ArticleEntity artEntity = null;
            // The first attempt inserts by manufacturer and program id. If that returns null,
            // insertion by versioned name and package name is tried with the same article number
            // and variant code.
            article = Planner.Articles.InsertArticle(crProfile.manufacturerId, 
                crProfile.progId, 
                crProfile.articleNr, 
                crProfile.varCode, 
                false, 
                PluginMain.artGeoMode);

            if (article == null)
            {
                GlobalLog.LogWarning("Article can not be inserted in plan using ManufacturerId and ProgId. Try with VersionedName and PackageName");

                artEntity = Planner.Articles.InsertArticleByPackage(crProfile.versionedName, 
                    crProfile.packageName, 
                    crProfile.articleNr, 
                    crProfile.varCode, 
                    false, 
                    PluginMain.artGeoMode);

                if(artEntity == null)
                {
                    GlobalLog.LogError("Article can not be inserted in plan using VersionedName and PackageName. Nothing to export!");
                }

            }

            // The export works on database entities, so whichever insertion succeeded is converted
            // to one, taking the id-based lookup for the first route and the entity property for
            // the package route.
            if(article != null || artEntity != null)
            {
                if(article != null)
                {
                    artDbEntity = DbEntity.FromId(article.Id);
                }
                else if(artEntity != null)
                {
                    artDbEntity = artEntity.Entity;
                }
                _pictureDBEntities.Add(artDbEntity);
            }

            if(article != null || artEntity != null)
            {
                string strArticeNr = crProfile.articleNr;

                // A per-article export folder replaces the global export path from the settings.
                string pathExport = currSettings.ExportPath;
                if(!string.IsNullOrEmpty(crProfile.exportFolder))
                {
                    pathExport = crProfile.exportFolder;
                }

                // The image name is the article number, followed by "-" and the formatted variant
                // code when that is non-empty. Article "A100" with formatted code "X1" gives
                // "A100-X1", and with an empty code just "A100".
                string strFormatedVarCode = Utils.GetFormatedVarCode(crProfile.varCode);

                string imageFileName = strArticeNr;
                if (!string.IsNullOrEmpty(strFormatedVarCode))
                {
                    imageFileName = imageFileName + "-" + strFormatedVarCode;
                }

                currSettings.Render.CurrentObj = new GCPMan { manufacturer = crProfile.manufacturerId, program = crProfile.progId, article = strArticeNr };

                // Wait blocks the calling thread until ExportImage finishes, so the article
                // deletion below never runs before the export. An exception thrown inside the task
                // surfaces from Wait as an AggregateException.
                System.Threading.Tasks.Task.Run(() => Export.ExportImage(pathExport, profile, _pictureDBEntities, imageFileName)).Wait();
            }
            else
            {
                // Reached when both insertion attempts returned null, in addition to the error
                // already logged for the package attempt.
                GlobalLog.LogError("An error occurred while inserting the article " + crProfile.articleNr + " into the plan.");
            }

            //remove article only for silent mode
            if (article != null || artEntity != null)
            {
                // Deleting the inserted entity leaves the planning without the article again, so
                // the next profile's export does not include it.
                if (artDbEntity != null)
                {
                    artDbEntity.Delete();
                }

                _pictureDBEntities.Clear();
                article = null;
                artEntity = null;
            }

        }

        /// <summary>
        /// Always logs the article number, manufacturer id and program id. Every other field is
        /// logged only when set: strings when non-empty, numbers when above -1. Versioned name and
        /// package name are never logged.
        /// </summary>
        public static void LogProfileDetails(CreatorProfile crProfile)
        {
            GlobalLog.LogInfo("Export article " + crProfile.articleNr + " with following settings:");

            GlobalLog.LogInfo(" * ArticleNr:" + crProfile.articleNr);
            GlobalLog.LogInfo(" * ManufacturerId:" + crProfile.manufacturerId);
            GlobalLog.LogInfo(" * ProgId:" + crProfile.progId);

            if (!string.IsNullOrEmpty(crProfile.varCode))
            {
                GlobalLog.LogInfo(" * VarCode:" + crProfile.varCode);
            }
            if (!string.IsNullOrEmpty(crProfile.exportFolder))
            {
                GlobalLog.LogInfo(" * ExportFolder:" + crProfile.exportFolder);
            }
            if (!string.IsNullOrEmpty(crProfile.PELNEZAProfileName))
            {
                GlobalLog.LogInfo(" * ProfileName:" + crProfile.PELNEZAProfileName);
            }
            if(crProfile.ViewFrom > -1)
            {
                GlobalLog.LogInfo(" * ViewFrom:" + crProfile.ViewFrom);
            }
            if(crProfile.RenderStyle > -1)
            {
                GlobalLog.LogInfo(" * RenderStyle:" + crProfile.RenderStyle);
            }
            if (crProfile.ImageFormat > -1)
            {
                GlobalLog.LogInfo(" * ImageFormat:" + crProfile.ImageFormat);
            }
            if (crProfile.Width > -1)
            {
                GlobalLog.LogInfo(" * Width:" + crProfile.Width);
            }
            if (crProfile.Height > -1)
            {
                GlobalLog.LogInfo(" * Height:" + crProfile.Height);
            }
            if (!string.IsNullOrEmpty(crProfile.ShadowPlaneEnabled))
            {
                GlobalLog.LogInfo(" * ShadowPlaneEnabled:" + crProfile.ShadowPlaneEnabled);
            }
            if (!string.IsNullOrEmpty(crProfile.Orthographic))
            {
                GlobalLog.LogInfo(" * Orthographic:" + crProfile.Orthographic);
            }
        }
        
        /// <summary>
        /// Returns true when the list was written and false when writing failed for any reason. The
        /// exception itself is neither logged nor passed on.
        /// </summary>
        public static bool WriteArticleToSilentList(string silentFile, List<string> artList)
        {
            bool ret = true;

            try
            {
                // Writes one article per line and replaces any existing content of silentFile,
                // creating the file if needed.
                File.WriteAllLines(silentFile, artList);
            }
            catch
            {
                ret = false;
            }

            return ret;
        }
  
    }
}
