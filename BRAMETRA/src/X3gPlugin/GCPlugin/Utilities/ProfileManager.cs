/*
 * Stores named render profiles and traversal configs as small INI-style text files, either in a
 * global profile folder or in per-project folders under the application's temp directory. Profiles
 * hold image and camera settings in an [Image] section, plus one [Camera_Name] section per
 * document camera. Configs hold a single [Traversal] section. Loading reads each key through
 * ReadValue, then the matching IsWrongProfile overload repairs bad values, and a repaired object
 * is written back through SaveProfile or SaveConfig. Names listed in predefinedProfiles are built
 * in memory and are never written, deleted or renamed, and an OSPRay profile can own a template
 * file that moves along with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using X3G = X3g.Plugin;
using System.Drawing;
using System.Xml.Linq;
using System.IO;
using BRAMETRA.X3gPlugin.GCPlugin;
using System.Windows.Forms;
using BRAMETRA.X3gPlugin.GCPlugin.Res;
using BRAMETRA.X3gPlugin.GCPlugin.Views;

namespace BRAMETRA.X3gPlugin.GCPlugin.Utilities
{
    /// <summary>
    /// Holds no state besides the public fields below. The list fields are reused across calls, so
    /// a list returned by GetProfiles or GetConfigs is cleared and refilled by the next call to the
    /// same method.
    /// </summary>
    public class ProfileManager
    {
        public bool editMode;
        /// <summary>
        /// Captures the array reference from PluginMain when the manager is created. Entry 0 is the
        /// fallback profile in LoadProfile and the reference camera in IsWrongProfile, and
        /// LoadProfile indexes it directly when a profile file is missing.
        /// </summary>
        public string[] predefinedProfiles = PluginMain.predefinedProfiles;
        /// <summary>
        /// Filled by GetProfiles and handed to the caller as this same instance.
        /// </summary>
        public readonly List<string> Profiles = new List<string>();
        /// <summary>
        /// Filled by GetConfigs and handed to the caller as this same instance.
        /// </summary>
        public readonly List<string> Configs = new List<string>();
        /// <summary>
        /// Appended to a profile name to build its file path, e.g. "Office" is stored as
        /// "Office.ini" in the chosen profiles directory.
        /// </summary>
        public string profileExt = ".ini";
        /// <summary>
        /// Appended to a config name, so "Walls" is stored as "Walls.dat" in the project configs
        /// directory.
        /// </summary>
        public string configExt = ".dat";
        /// <summary>
        /// Suffix of the OSPRay template kept next to a profile file. Profile "Office" pairs with
        /// "Office-ospray.dwg", and copy, rename and delete keep the two names in step.
        /// </summary>
        public string profileOSPRayExt = "-ospray.dwg";

        public ProfileManager()
        {
        }

        /// <summary>
        /// Returns the configured global path as is, without creating or checking the folder,
        /// unlike the two project variants below.
        /// </summary>
        public string GetGlobalProfilesDir()
        {
            return PluginMain.mGlobalProfiles;
        }

        /// <summary>
        /// Retrieve and if doesn't exist, create a folder for profiles in the Tempdir Folder.
        /// </summary>
        /// <returns>String with path.</returns>
        public string GetProjectProfilesDir()
        {
            // The folder is created on demand, so callers can use the result right away.
            string dir = Path.Combine(PluginMain.AppSettings.getTempDir(), PluginMain.mProjectsProfiles);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // Checked again after the create call. An empty string signals that the folder still
            // could not be found.
            if (Directory.Exists(dir))
            {
                return dir;
            }
            return String.Empty;
        }

        /// <summary>
        /// Retrieve and if doesn't exist, create a folder for configs in the Tempdir Folder.
        /// </summary>
        /// <returns>String with path.</returns>
        public string GetProjectConfigsDir()
        {
            // Same create-on-demand rule as GetProjectProfilesDir, applied to the configs
            // subfolder of the temp directory.
            string dir = Path.Combine(PluginMain.AppSettings.getTempDir(), PluginMain.mProjectsConfigs);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            // Checked again after the create call. An empty string means the folder is still
            // absent.
            if (Directory.Exists(dir))
            {
                return dir;
            }
            return String.Empty;
        }

        /// <summary>
        /// Builds the profile list shown to the user. Licensed predefined profiles come first in
        /// array order, followed by licensed profile files found on disk. A file whose name matches
        /// a predefined profile is dropped, so that name appears only once.
        /// </summary>
        public List<string> GetProfiles(bool globalProfile)
        {
            string profilesDir = String.Empty;
            if (globalProfile)
            {
                profilesDir = GetGlobalProfilesDir();
            }
            else
            {
                profilesDir = GetProjectProfilesDir();
            }
            // Cleared before refilling because the same list instance is handed out on every call.
            Profiles.Clear();
            List<string> tempProfiles = new List<string>();
            List<string> allfiles = new List<string>();
            // Only ".ini" files are searched, and the name without its extension becomes the
            // profile name, e.g. "Office.ini" yields "Office".
            allfiles.AddRange(Directory.EnumerateFiles(profilesDir, "*.ini"));
            foreach (string file in allfiles)
            {
                tempProfiles.Add(Path.GetFileNameWithoutExtension(file));
            }
            foreach (string specialProfile in predefinedProfiles)
            {
                // Find returns null when no file shares the predefined name. Remove(null) then
                // just returns false, so absent names do no harm.
                tempProfiles.Remove(tempProfiles.Find(x => x == specialProfile));
            }
            foreach (GCPProfile specialProfile in GetPredefinedProfiles())
            {
                // IsLicensed reloads each profile and chooses its directory from whether a project
                // file is set, not from globalProfile.
                if (IsLicensed(specialProfile.Name))
                {
                    Profiles.Add(specialProfile.Name);
                }
            }
            // File-based profiles that fail the licence check are silently left out rather than
            // reported. GetNotLicensedProfiles gives that list.
            foreach (string profile in tempProfiles)
            {
                if (IsLicensed(profile))
                {
                    Profiles.Add(profile);
                }
            }
            return Profiles;
        }

        /// <summary>
        /// Lists configs by file name only, without loading them. A file that would fail to parse
        /// is still listed.
        /// </summary>
        public List<string> GetConfigs()
        {
            string configsDir = GetProjectConfigsDir();
           
            Configs.Clear();
            List<string> allfiles = new List<string>();
            // The search pattern is built from configExt, so it follows any change to that field.
            allfiles.AddRange(Directory.EnumerateFiles(configsDir, "*" + configExt));
            foreach (string file in allfiles)
            {
                Configs.Add(Path.GetFileNameWithoutExtension(file));
            }
            return Configs;
        }

        /// <summary>
        /// Reports which requested names have no ".ini" file in the chosen directory. Predefined
        /// names are never reported because they are never stored on disk.
        /// </summary>
        public List<string> GetMissingProfiles(List<string> profiles, bool globalProfile)
        {
            string profilesDir = String.Empty;
            if (globalProfile)
            {
                profilesDir = GetGlobalProfilesDir();
            }
            else
            {
                profilesDir = GetProjectProfilesDir();
            }
            List<string> missingProfiles = new List<string>();
            foreach (string profile in profiles)
            {
                if (!(predefinedProfiles.Contains(profile)))
                {
                    if (!File.Exists(Path.Combine(profilesDir, profile + ".ini")))
                        missingProfiles.Add(profile);
                }
            }
            // Duplicates are removed through a HashSet, so a name requested twice is reported
            // once. The result order follows the set's enumeration rather than the input order.
            HashSet<string> missingProfileSet = new HashSet<string>(missingProfiles);
            missingProfiles.Clear();
            missingProfiles.AddRange(missingProfileSet);
            return missingProfiles;
        }

        /// <summary>
        /// Returns the non-predefined names that IsLicensed rejects, deduplicated the same way as
        /// GetMissingProfiles.
        /// </summary>
        public List<string> GetNotLicensedProfiles(List<string> profiles, bool globalProfile)
        {
            string profilesDir = String.Empty;
            if (globalProfile)
            {
                profilesDir = GetGlobalProfilesDir();
            }
            else
            {
                profilesDir = GetProjectProfilesDir();
            }
            List<string> invalidProfiles = new List<string>();
            foreach (string profile in profiles)
            {
                if (!(predefinedProfiles.Contains(profile)))
                {
                    // Licensing is decided inside IsLicensed, which loads the profile from the
                    // directory selected by the project file setting.
                    if (!IsLicensed(profile))
                        invalidProfiles.Add(profile);
                }
            }
            HashSet<string> invalidProfileSet = new HashSet<string>(invalidProfiles);
            invalidProfiles.Clear();
            invalidProfiles.AddRange(invalidProfileSet);
            return invalidProfiles;
        }

        /// <summary>
        /// Creates new GCPProfile objects through the name constructor on every call, in the order
        /// of predefinedProfiles.
        /// </summary>
        public List<GCPProfile> GetPredefinedProfiles()
        {
            List<GCPProfile> predefinedProfileList = new List<GCPProfile>();
            GCPProfile profile = null;
            foreach (string profileString in predefinedProfiles)
            {
                profile = new GCPProfile(profileString);
                predefinedProfileList.Add(profile);
            }
            return predefinedProfileList;
        }

        /// <summary>
        /// The answer depends only on whether the name appears in predefinedProfiles.
        /// </summary>
        public bool isPredefinedProfile(string profileName, bool globalProfile)
        {
            bool result = false;
            if (predefinedProfiles.Contains(profileName))
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// Repairs a loaded profile in place and reports whether anything changed; LoadProfile uses
        /// that result to decide whether to write the file back. An out-of-range render style index
        /// is replaced. Each of the five camera fields is reset to the value from the first
        /// predefined profile whenever it differs.
        /// </summary>
        public bool IsWrongProfile(GCPProfile profile)
        {
            bool wrongProfile = false;

            System.Collections.Generic.IList<X3G.IRenderStyle> renderStyles = Utils.GetRenderStyles();
            int styleIndex = 0;
            // Example: with 6 render styles, a stored index of 7 is out of range. The loop then
            // assigns the index of every Realistic style it meets, so the last Realistic one wins.
            if (profile.RenderStyle >= renderStyles.Count)
            {
                foreach (X3G.IRenderStyle renderStyle in renderStyles)
                {
                    if (renderStyle.BaseMode == X3G.RenderStyleBaseMode.Realistic)
                    {
                        profile.RenderStyle = styleIndex;
                    }
                    styleIndex++;
                }
                // No Realistic style was found, so the index is clamped to the last style, e.g. 5
                // when there are 6 styles.
                if (profile.RenderStyle >= renderStyles.Count)
                {
                    profile.RenderStyle = renderStyles.Count - 1;
                }
                wrongProfile = true;
            }

            // This local list hides the field of the same name. Its entry 0 is the reference
            // camera.
            List<GCPProfile> predefinedProfiles = GetPredefinedProfiles();

            if (predefinedProfiles.Count > 0)
            {
                // Vectors are compared through IsSame with a tolerance of 0.000001. YMag and Fov
                // below are compared exactly.
                if (!(profile.EyeCamera.IsSame(predefinedProfiles[0].EyeCamera, 0.000001f)))
                {
                    profile.EyeCamera = predefinedProfiles[0].EyeCamera;
                    wrongProfile = true;
                }
                if (!(profile.CenterCamera.IsSame(predefinedProfiles[0].CenterCamera, 0.000001f)))
                {
                    profile.CenterCamera = predefinedProfiles[0].CenterCamera;
                    wrongProfile = true;
                }
                if (!(profile.UpCamera.IsSame(predefinedProfiles[0].UpCamera, 0.000001f)))
                {
                    profile.UpCamera = predefinedProfiles[0].UpCamera;
                    wrongProfile = true;
                }
                if (profile.YMagCamera != predefinedProfiles[0].YMagCamera)
                {
                    profile.YMagCamera = predefinedProfiles[0].YMagCamera;
                    wrongProfile = true;
                }
                if (profile.FovCamera != predefinedProfiles[0].FovCamera)
                {
                    profile.FovCamera = predefinedProfiles[0].FovCamera;
                    wrongProfile = true;
                }
            }
            return wrongProfile;
        }

        /// <summary>
        /// Flags a config whose Properties value is empty. Option is forced to "0" unless it is
        /// exactly "0" or "1", so "2" or "" both become "0" and the config counts as changed.
        /// </summary>
        public bool IsWrongProfile(GCPConfigs profile)
        {
            bool result = false;
            // Count() is zero when Properties holds nothing, which is what LoadConfig leaves when
            // the key is absent.
            if (profile.Properties.Count() == 0)
            {
                result = true;
            }

            // The comparison is exact text, so " 1" or "true" are also replaced by "0".
            if ((profile.Option != "0") && (profile.Option != "1"))
            {
                profile.Option = "0";
                result = true;
            }
            return result;
        }

        /// <summary>
        /// A profile passes unless its renderer is OSPRay. An OSPRay profile is licensed only when
        /// the OSPRay licence flag is set.
        /// </summary>
        public bool IsLicensed(string profile)
        {
            bool result = true;
            // No project file means the global directory is searched; otherwise the project
            // profiles directory is used.
            bool globalProfile = string.IsNullOrEmpty(PluginMain.AppSettings.ProjectFile);

            GCPProfile profileData = LoadProfile(profile, globalProfile);
            if (profileData == null)
            {
                result = false;
            }
            else if (profileData.Renderer == (int)GCPProfile.GCPRenderers.OSPRay)
            {
                // The flag is read on every call, so a licence change affects the next check.
                if (!PluginMain.FCIGLicense.IsOSPRayLicensed)
                {
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Looks the profile up in the directory chosen by the project file setting, the same way
        /// IsLicensed does.
        /// </summary>
        public bool ExistsProfile(string profile)
        {
            bool result = true;
            bool globalProfile = String.IsNullOrEmpty(PluginMain.AppSettings.ProjectFile);
            if (LoadProfile(profile, globalProfile) == null)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// The result mirrors whether LoadConfig finds the ".dat" file. LoadConfig can also rewrite
        /// a repaired config as a side effect.
        /// </summary>
        public bool ExistsConfig(string profile)
        {
            bool result = true;
            if (LoadConfig(profile) == null)
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Resolves a profile name to its settings. Predefined names are built in memory, and a
        /// missing file falls back to the first predefined profile. Otherwise each [Image] key is
        /// read with its own default, so a file holding only "Width=800" still loads with height
        /// 400, MaxRes 2000 and the other defaults.
        /// </summary>
        public GCPProfile LoadProfile(string profile, bool globalProfile)
        {
            if (predefinedProfiles.Contains(profile))
            {
                return new GCPProfile(profile);
            }
            string profilesDir = String.Empty;
            if (globalProfile)
            {
                profilesDir = GetGlobalProfilesDir();
            }
            else
            {
                profilesDir = GetProjectProfilesDir();
            }
            string profilePath = Path.Combine(profilesDir, profile + profileExt);
            if (!File.Exists(profilePath))
            {
                // Falls back to the first predefined profile instead of returning null.
                return new GCPProfile(predefinedProfiles[0]);
            }

            GCPProfile gcpProfile = new GCPProfile();
            bool readFailed = false;
            // Any parse failure jumps to the catch below. Fields after the failing key keep
            // whatever the parameterless constructor set, e.g. "Width=abc" stops the read before
            // Height.
            try
            {
                // Each ReadValue call rereads the whole file, so this block opens the file once
                // per key.
                gcpProfile.Renderer = Int32.Parse(ReadValue("Image", "Renderer", profilePath, "0"));
                gcpProfile.ViewFrom = Int32.Parse(ReadValue("Image", "ViewFrom", profilePath, "4"));
                gcpProfile.CameraName = ReadValue("Image", "CameraName", profilePath, Res.Res.sMsg_ImageViewFromTopLeft);
                gcpProfile.RenderStyle = Int32.Parse(ReadValue("Image", "RenderStyle", profilePath, "5"));
                gcpProfile.ImageFormat = Int32.Parse(ReadValue("Image", "ImageFormat", profilePath, "0"));
                // Boolean.Parse accepts "True" or "False" in any letter case, which matches what
                // bool.ToString writes in SaveProfile.
                gcpProfile.Transparent = Boolean.Parse(ReadValue("Image", "Transparent", profilePath, false.ToString()));
                gcpProfile.FixedResolution = Boolean.Parse(ReadValue("Image", "FixedResolution", profilePath, true.ToString()));
                gcpProfile.MaxRes = int.Parse(ReadValue("Image", "MaxRes", profilePath, "2000"));
                gcpProfile.Width = Int32.Parse(ReadValue("Image", "Width", profilePath, "400"));
                gcpProfile.Height = Int32.Parse(ReadValue("Image", "Height", profilePath, "400"));
                gcpProfile.ZoomToExtents = Boolean.Parse(ReadValue("Image", "ZoomToExtents", profilePath, true.ToString()));
                gcpProfile.ZoomFactor = Int32.Parse(ReadValue("Image", "ZoomFactor", profilePath, "5"));
                gcpProfile.TrueToScale = Boolean.Parse(ReadValue("Image", "TrueToScale", profilePath, true.ToString()));
                gcpProfile.GravitySpace = Int32.Parse(ReadValue("Image", "GravitySpace", profilePath, "10"));
                gcpProfile.ShadowPlaneEnabled = Boolean.Parse(ReadValue("Image", "ShadowPlaneEnabled", profilePath, false.ToString()));
                gcpProfile.Orthographic = Boolean.Parse(ReadValue("Image", "Orthographic", profilePath, false.ToString()));
                // Vector keys hold three numbers separated by ';', e.g. "0;-10;5". A value with a
                // different number of parts leaves the field unchanged. A number that fails to
                // parse gives the default GeVec3d instead of aborting the profile.
                string[] strValues = ReadValue("Image", "EyeCamera", profilePath, "0;0;0").Split(';');
                if (strValues.Count() == 3)
                {
                    X3G.GeVec3d vector3D = new X3G.GeVec3d();
                    try
                    {
                        // Parsed with the current culture, unlike CreateCameras, which turns
                        // commas into periods and uses the invariant culture.
                        vector3D = new X3G.GeVec3d(double.Parse(strValues[0]), double.Parse(strValues[1]), double.Parse(strValues[2]));
                    }
                    catch { }
                    gcpProfile.EyeCamera = vector3D;
                }
                strValues = ReadValue("Image", "CenterCamera", profilePath, "0;0;0").Split(';');
                if (strValues.Count() == 3)
                {
                    X3G.GeVec3d vector3D = new X3G.GeVec3d();
                    try
                    {
                        vector3D = new X3G.GeVec3d(double.Parse(strValues[0]), double.Parse(strValues[1]), double.Parse(strValues[2]));
                    }
                    catch { }
                    gcpProfile.CenterCamera = vector3D;
                }
                strValues = ReadValue("Image", "UpCamera", profilePath, "0;0;0").Split(';');
                if (strValues.Count() == 3)
                {
                    X3G.GeVec3d vector3D = new X3G.GeVec3d();
                    try
                    {
                        vector3D = new X3G.GeVec3d(double.Parse(strValues[0]), double.Parse(strValues[1]), double.Parse(strValues[2]));
                    }
                    catch { }
                    gcpProfile.UpCamera = vector3D;
                }
                // YMag and Fov are parsed outside any inner try, so a bad value here marks the
                // whole read as failed.
                gcpProfile.YMagCamera = double.Parse(ReadValue("Image", "YMagCamera", profilePath, "1"));
                gcpProfile.FovCamera = double.Parse(ReadValue("Image", "FovCamera", profilePath, "43.6"));
            }
            catch
            { readFailed = true; }
            // Name is set even after a failed read, so the caller still sees which profile was
            // asked for.
            gcpProfile.Name = profile;
            // Repairs are written back only after a clean read. A partially read profile is
            // returned without touching the stored file.
            if (!readFailed && IsWrongProfile(gcpProfile))
            {
                SaveProfile(gcpProfile, globalProfile);
            }

            return gcpProfile;
        }

        /// <summary>
        /// Returns null when the config file is absent. Otherwise it reads the three [Traversal]
        /// keys, repairs the result, and writes it back if IsWrongProfile reported a problem.
        /// </summary>
        public GCPConfigs LoadConfig(string profile)
        {
            string configsDir = GetProjectConfigsDir();
            
            string configPath = Path.Combine(configsDir, profile + configExt);
            if (!File.Exists(configPath))
            {
                return null;
            }

            GCPConfigs gcpConfig = new GCPConfigs();
            // Read errors are swallowed. A failure leaves the remaining fields at their
            // constructor defaults, and the config still goes through the repair check below.
            try
            {
                gcpConfig.Properties = ReadValue("Traversal", "Properties", configPath, String.Empty);
                gcpConfig.PropValues = ReadValue("Traversal", "PropValues", configPath, String.Empty);
                gcpConfig.Option = ReadValue("Traversal", "Option", configPath, "0");
            }
            catch { }
            gcpConfig.Name = profile;
            // An empty Properties value also counts as wrong, so such a config is rewritten even
            // when nothing in it was changed.
            if (IsWrongProfile(gcpConfig))
            {
                SaveConfig(gcpConfig);
            }
            return gcpConfig;
        }

        /// <summary>
        /// Writes a copy of a profile under its own name, or under "Name (n)" when that file
        /// already exists, and returns the copy with Saved showing whether the write succeeded.
        /// Null input, or a name that is empty or contains invalid file-name characters, returns
        /// null before anything is touched. oldProfileName identifies the profile whose OSPRay
        /// template is copied along.
        /// </summary>
        public GCPProfile CreateProfileFrom(GCPProfile existingProfile, string oldProfileName, bool globalProfile)
        {
            string suffix = " (";        
            if (existingProfile == null)
            {
                return null;
            }
            if (String.IsNullOrEmpty(existingProfile.Name) || (existingProfile.Name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0))
            {
                return null;
            }
             string profilesDir = String.Empty;
            if (globalProfile)
            {
                profilesDir = GetGlobalProfilesDir();
            }
            else
            {
                profilesDir = GetProjectProfilesDir();
            }
             // The copy is made field by field into a new object, so later edits to the returned
             // profile do not change existingProfile's own fields.
             GCPProfile gcpProfile = new GCPProfile();
            gcpProfile.Name = existingProfile.Name;
            gcpProfile.Renderer = existingProfile.Renderer;
            gcpProfile.ViewFrom = existingProfile.ViewFrom;
            gcpProfile.CameraName = existingProfile.CameraName;
            gcpProfile.RenderStyle = existingProfile.RenderStyle;
            gcpProfile.ImageFormat = existingProfile.ImageFormat;
            gcpProfile.Transparent = existingProfile.Transparent;
            gcpProfile.FixedResolution = existingProfile.FixedResolution;
            gcpProfile.MaxRes = existingProfile.MaxRes;
            gcpProfile.Width = existingProfile.Width;
            gcpProfile.Height = existingProfile.Height;
            gcpProfile.ZoomToExtents = existingProfile.ZoomToExtents;
            gcpProfile.ZoomFactor = existingProfile.ZoomFactor;
            gcpProfile.ShadowPlaneEnabled = existingProfile.ShadowPlaneEnabled;
            gcpProfile.Orthographic = existingProfile.Orthographic;
            gcpProfile.TrueToScale = existingProfile.TrueToScale;
            gcpProfile.GravitySpace = existingProfile.GravitySpace;
            gcpProfile.EyeCamera = existingProfile.EyeCamera;
            gcpProfile.CenterCamera = existingProfile.CenterCamera;
            gcpProfile.UpCamera = existingProfile.UpCamera;
            gcpProfile.YMagCamera = existingProfile.YMagCamera;
            gcpProfile.FovCamera = existingProfile.FovCamera;

            // If name already exist in directory, add \"(n)\" at the end where n is the number of duplicates of name.
            int i = 0;
            // Example: with "Plan.ini" and "Plan (1).ini" present, the loop tries "Plan (1)" and
            // then "Plan (2)", and stops at the first free name. The name is trimmed first, so "
            // Plan " is tested as "Plan".
            string profileOriginalTestName = gcpProfile.Name.Trim();
            string profileFinalName = profileOriginalTestName;
            string profilePath = Path.Combine(profilesDir, profileFinalName + profileExt);
            do
            {
                if (File.Exists(profilePath)) // If configuration exist then create a new name
                {
                    i++;
                    profileFinalName = profileOriginalTestName + suffix + i.ToString() + ")";
                    profilePath = Path.Combine(profilesDir, profileFinalName + profileExt);
                }
            } while (System.IO.File.Exists(profilePath));

            // Written from existingProfile's values, which equal the copy's because of the field
            // copy above. The layout matches SaveProfile so that LoadProfile and ReadValue can
            // read it back.
            List<string> iniLines = new List<string>();
            iniLines.Add("[Image]");
            iniLines.Add("Renderer=" + existingProfile.Renderer.ToString());
            iniLines.Add("ViewFrom=" + existingProfile.ViewFrom.ToString());
            iniLines.Add("CameraName=" + existingProfile.CameraName);
            iniLines.Add("RenderStyle=" + existingProfile.RenderStyle.ToString());
            iniLines.Add("ImageFormat=" + existingProfile.ImageFormat.ToString());
            iniLines.Add("Transparent=" + existingProfile.Transparent.ToString());
            iniLines.Add("FixedResolution=" + existingProfile.FixedResolution.ToString());
            iniLines.Add("MaxRes=" + existingProfile.MaxRes.ToString());
            iniLines.Add("Width=" + existingProfile.Width.ToString());
            iniLines.Add("Height=" + existingProfile.Height.ToString());
            iniLines.Add("ZoomToExtents=" + existingProfile.ZoomToExtents.ToString());
            iniLines.Add("ZoomFactor=" + existingProfile.ZoomFactor.ToString());
            iniLines.Add("ShadowPlaneEnabled=" + existingProfile.ShadowPlaneEnabled.ToString());
            iniLines.Add("Orthographic=" + existingProfile.Orthographic.ToString());
            iniLines.Add("TrueToScale=" + existingProfile.TrueToScale.ToString());
            iniLines.Add("GravitySpace=" + existingProfile.GravitySpace.ToString());
            iniLines.Add("EyeCamera=" + existingProfile.EyeCamera.x.ToString() + ";" + existingProfile.EyeCamera.y.ToString() + ";" + existingProfile.EyeCamera.z.ToString());
            iniLines.Add("CenterCamera=" + existingProfile.CenterCamera.x.ToString() + ";" + existingProfile.CenterCamera.y.ToString() + ";" + existingProfile.CenterCamera.z.ToString());
            iniLines.Add("UpCamera=" + existingProfile.UpCamera.x.ToString() + ";" + existingProfile.UpCamera.y.ToString() + ";" + existingProfile.UpCamera.z.ToString());
            iniLines.Add("YMagCamera=" + existingProfile.YMagCamera.ToString());
            iniLines.Add("FovCamera=" + existingProfile.FovCamera.ToString());

            // Every document camera except the one named "Camera" gets its own [Camera_Name]
            // section, which CreateCameras and GetExistingCameraNames read later.
            foreach (X3G.CameraEntity camera in Planner.Document.Cameras.GetAllCameras())
            {
                if (camera.Name != "Camera")
                {
                    X3G.GeVec3d eyeCamera = new X3G.GeVec3d();
                    X3G.GeVec3d centerCamera = new X3G.GeVec3d();
                    X3G.GeVec3d upCamera = new X3G.GeVec3d();
                    camera.GetLookAt(out eyeCamera, out centerCamera, out upCamera);
                    iniLines.Add("[Camera_" + camera.Name + "]");
                    iniLines.Add("EyeCamera=" + eyeCamera.x.ToString() + ";" + eyeCamera.y.ToString() + ";" + eyeCamera.z.ToString());
                    iniLines.Add("CenterCamera=" + centerCamera.x.ToString() + ";" + centerCamera.y.ToString() + ";" + centerCamera.z.ToString());
                    iniLines.Add("UpCamera=" + upCamera.x.ToString() + ";" + upCamera.y.ToString() + ";" + upCamera.z.ToString());
                    iniLines.Add("YMagCamera=" + camera.YMag.ToString());
                    iniLines.Add("FovCamera=" + camera.Fov.ToString());
                    // Orthographic is written only when true. CreateCameras treats a missing key
                    // as false.
                    if (camera.Projection == X3G.CameraProjection.Orthographic)
                    {
                        iniLines.Add("Orthographic=" + true.ToString());
                    }
                }
            }
            try
            {
                gcpProfile.Name = profileFinalName; // Saving the Profile with a new Unique Name if existing one is duplicate

                // Saved is set before the write and reset in the catch, so it ends false if
                // writing the file or copying the template throws.
                gcpProfile.Saved = true;
                System.IO.File.WriteAllLines(profilePath, iniLines);
                if (gcpProfile.Renderer == (int)GCPProfile.GCPRenderers.OSPRay)
                {
                    // The template is looked up under oldProfileName rather than the source's
                    // Name, and copied to the final unique name.
                    string templateOld = Path.Combine(profilesDir, oldProfileName + profileOSPRayExt);
                    string templateNew = Path.Combine(profilesDir, gcpProfile.Name + profileOSPRayExt);
                    if (File.Exists(templateOld))
                    {
                        File.Copy (templateOld, templateNew);
                    }
                }
            }
            catch
            { 
                gcpProfile.Saved = false;
            }
            return gcpProfile;
        }

        /// <summary>
        /// Uses the same unique-name scheme as CreateProfileFrom for ".dat" files in the project
        /// configs directory. An empty name, or one with invalid file-name characters, returns
        /// null. A failed write is ignored, and the copy is still returned with its final name.
        /// </summary>
        public GCPConfigs CreateConfigFrom(GCPConfigs existingProfile, string oldProfileName)
        {
            string suffix = " (";
            if (String.IsNullOrEmpty(existingProfile.Name) || (existingProfile.Name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0))
            {
                return null;
            }
            string configsDir = GetProjectConfigsDir();

            GCPConfigs gcpConfig = new GCPConfigs();
            gcpConfig.Name = existingProfile.Name;
            gcpConfig.Properties = existingProfile.Properties;
            gcpConfig.PropValues = existingProfile.PropValues;           
            gcpConfig.Option = existingProfile.Option;
            
            // If name already exist in directory, add \"(n)\" at the end where n is the number of duplicates of name.
            int i = 0;
            // Example: "Walls" with "Walls.dat" already taken becomes "Walls (1)". The name is
            // trimmed before the test.
            string configOriginalTestName = gcpConfig.Name.Trim();
            string configFinalName = configOriginalTestName;
            string configPath = Path.Combine(configsDir, configFinalName + configExt);
            do
            {
                if (File.Exists(configPath)) // If configuration exist then create a new name
                {
                    i++;
                    configFinalName = configOriginalTestName + suffix + i.ToString() + ")";
                    configPath = Path.Combine(configsDir, configFinalName + configExt);
                }
            } while (System.IO.File.Exists(configPath));

            // Written in the [Traversal] layout that LoadConfig and GetConfigPropsList read.
            List<string> iniLines = new List<string>();
            iniLines.Add("[Traversal]");
            iniLines.Add("Properties=" + existingProfile.Properties.ToString());
            iniLines.Add("PropValues=" + existingProfile.PropValues.ToString());
            iniLines.Add("Option=" + existingProfile.Option);
           
            try
            {
                gcpConfig.Name = configFinalName; // Saving the Profile with a new Unique Name if existing one is duplicate
                System.IO.File.WriteAllLines(configPath, iniLines);
            }
            catch
            { }
            return gcpConfig;
        }

        /// <summary>
        /// Overwrites the profile file with the current values and the document's cameras, and sets
        /// Saved on success. Predefined names are refused with false, so built-in profiles never
        /// get a file. A write error also returns false and leaves Saved as it was.
        /// </summary>
        public bool SaveProfile(GCPProfile profile, bool globalProfile)
        {
            bool result = true;

            if (predefinedProfiles.Contains(profile.Name))
            {
                result = false;
                return result;
            }
            
            string profilesDir = String.Empty;
            if (globalProfile)
            {
                profilesDir = GetGlobalProfilesDir();
            }
            else
            {
                profilesDir = GetProjectProfilesDir();
            }
            string profilePath = Path.Combine(profilesDir, profile.Name + profileExt);
          
            List<string> iniLines = new List<string>();
            iniLines.Add("[Image]");
            iniLines.Add("Renderer=" + profile.Renderer.ToString());
            iniLines.Add("ViewFrom=" + profile.ViewFrom.ToString());
            iniLines.Add("CameraName=" + profile.CameraName);
            iniLines.Add("RenderStyle=" + profile.RenderStyle.ToString());
            iniLines.Add("ImageFormat=" + profile.ImageFormat.ToString());
            iniLines.Add("Transparent=" + profile.Transparent.ToString());
            iniLines.Add("FixedResolution=" + profile.FixedResolution.ToString());
            iniLines.Add("MaxRes=" + profile.MaxRes.ToString());
            iniLines.Add("Width=" + profile.Width.ToString());
            iniLines.Add("Height=" + profile.Height.ToString());
            iniLines.Add("ZoomToExtents=" + profile.ZoomToExtents.ToString());
            iniLines.Add("ZoomFactor=" + profile.ZoomFactor.ToString());
            iniLines.Add("ShadowPlaneEnabled=" + profile.ShadowPlaneEnabled.ToString());
            iniLines.Add("Orthographic=" + profile.Orthographic.ToString());
            iniLines.Add("TrueToScale=" + profile.TrueToScale.ToString());
            iniLines.Add("GravitySpace=" + profile.GravitySpace.ToString());
            // Coordinates are joined with ';' using each number's default ToString, so the decimal
            // separator follows the current culture, e.g. "1,5;0;2" under a comma culture.
            iniLines.Add("EyeCamera=" + profile.EyeCamera.x.ToString() + ";" + profile.EyeCamera.y.ToString() + ";" + profile.EyeCamera.z.ToString());
            iniLines.Add("CenterCamera=" + profile.CenterCamera.x.ToString() + ";" + profile.CenterCamera.y.ToString() + ";" + profile.CenterCamera.z.ToString());
            iniLines.Add("UpCamera=" + profile.UpCamera.x.ToString() + ";" + profile.UpCamera.y.ToString() + ";" + profile.UpCamera.z.ToString());
            iniLines.Add("YMagCamera=" + profile.YMagCamera.ToString());
            iniLines.Add("FovCamera=" + profile.FovCamera.ToString());

            // Camera sections are rebuilt from the live document on every save. Cameras removed
            // from the document disappear from the file, and new ones are added.
            foreach (X3G.CameraEntity camera in Planner.Document.Cameras.GetAllCameras())
            {
                if (camera.Name != "Camera")
                {
                    X3G.GeVec3d eyeCamera = new X3G.GeVec3d();
                    X3G.GeVec3d centerCamera = new X3G.GeVec3d();
                    X3G.GeVec3d upCamera = new X3G.GeVec3d();
                    camera.GetLookAt(out eyeCamera, out centerCamera, out upCamera);
                    iniLines.Add("[Camera_" + camera.Name + "]");
                    iniLines.Add("EyeCamera=" + eyeCamera.x.ToString() + ";" + eyeCamera.y.ToString() + ";" + eyeCamera.z.ToString());
                    iniLines.Add("CenterCamera=" + centerCamera.x.ToString() + ";" + centerCamera.y.ToString() + ";" + centerCamera.z.ToString());
                    iniLines.Add("UpCamera=" + upCamera.x.ToString() + ";" + upCamera.y.ToString() + ";" + upCamera.z.ToString());
                    iniLines.Add("YMagCamera=" + camera.YMag.ToString());
                    iniLines.Add("FovCamera=" + camera.Fov.ToString());
                    if (camera.Projection == X3G.CameraProjection.Orthographic)
                    {
                        iniLines.Add("Orthographic=" + true.ToString());
                    }
                }
            }
            try
            {
                System.IO.File.WriteAllLines(profilePath, iniLines);
                profile.Saved = true;
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Writes the [Traversal] section to "&lt;Name&gt;.dat" in the project configs directory,
        /// replacing any existing file. Returns false only if the write throws.
        /// </summary>
        public bool SaveConfig(GCPConfigs profile)
        {
            bool result = true;

            string configsDir = GetProjectConfigsDir();
   
            string configPath = Path.Combine(configsDir, profile.Name + configExt);

            List<string> iniLines = new List<string>();
            iniLines.Add("[Traversal]");
            // A null Properties or PropValues throws here, outside the try below, so the exception
            // reaches the caller.
            iniLines.Add("Properties=" + profile.Properties.ToString());
            iniLines.Add("PropValues=" + profile.PropValues.ToString());
            iniLines.Add("Option=" + profile.Option);
            
            try
            {
                File.WriteAllLines(configPath, iniLines);
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Removes a stored profile and its OSPRay template. Predefined names return false, and
        /// files that are already absent count as success. An I/O error shows an error message box
        /// and returns false.
        /// </summary>
        public bool DeleteProfile(string profile, bool globalProfile)
        {
            if (predefinedProfiles.Contains(profile))
            {
                return false;
            }

            string profilesDir = String.Empty;
            if (globalProfile)
            {
                profilesDir = GetGlobalProfilesDir();
            }
            else
            {
                profilesDir = GetProjectProfilesDir();
            }
            string profilePath = Path.Combine(profilesDir, profile + profileExt);
            string templatePath = Path.Combine(profilesDir, profile + profileOSPRayExt);
            try
            {
                // The profile is deleted before the template, so an error on the template comes
                // after the profile file is already gone.
                if (File.Exists(profilePath))
                {
                    File.Delete(profilePath);
                }
                if (File.Exists(templatePath))
                {
                    File.Delete(templatePath);
                }
            }
            catch
            {
                // Uses the same delete messages as DeleteConfig below.
                System.Windows.Forms.MessageBox.Show(Res.Res.sMsg_Profile_DeleteProfileError, Res.Res.sMsg_Profile_DeleteProfile, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

         /// <summary>
         /// Deletes "&lt;name&gt;.dat" from the project configs directory. It follows the same
         /// rules as DeleteProfile: an absent file counts as success, and an error shows a message
         /// box.
         /// </summary>
         public bool DeleteConfig(string profile)
        {
            string configsDir = GetProjectConfigsDir();
    
            string configPath = Path.Combine(configsDir, profile + configExt);
  
            try
            {
                if (File.Exists(configPath))
                {
                    File.Delete(configPath);
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(Res.Res.sMsg_Profile_DeleteProfileError, Res.Res.sMsg_Profile_DeleteProfile, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Asks the user for a new name in the RenameProfile dialog, then moves the profile file
        /// and its OSPRay template if one exists. newProfile holds the new name only when true is
        /// returned. Cancel, an empty or invalid name, an existing target, or an I/O error all
        /// return false.
        /// </summary>
        public bool RenameProfile(string profile, bool globalProfile, out string newProfile)
        {
            newProfile = String.Empty;
            if (predefinedProfiles.Contains(profile))
            {
                return false;
            }
            string profilesDir = String.Empty;
            if (globalProfile)
            {
                profilesDir = GetGlobalProfilesDir();
            }
            else
            {
                profilesDir = GetProjectProfilesDir();
            }
           
           // ShowDialog blocks until the user closes the dialog, so this runs on the UI thread
           // like any modal WinForms dialog.
           RenameProfile renameDlg = new RenameProfile();
            renameDlg.textBox_Profile.Text = profile;
            renameDlg.ShowDialog();
            if (renameDlg.DialogResult == DialogResult.Cancel)
            {
                return false;
            }
            if (String.IsNullOrEmpty(renameDlg.textBox_Profile.Text) || (renameDlg.textBox_Profile.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0))
            {
                return false;
            }
            string newProfileName = renameDlg.textBox_Profile.Text;
            string newTemplateName = renameDlg.textBox_Profile.Text;
            // The extensions come from the shared PluginMain.FProfileManager instance rather than
            // this instance's fields.
            string newProfilePath = Path.Combine(profilesDir, newProfileName + PluginMain.FProfileManager.profileExt);
            string newTemplatePath = Path.Combine(profilesDir, newTemplateName + PluginMain.FProfileManager.profileOSPRayExt);
            // An existing target is reported with the formatted message and nothing is moved, so
            // no file is overwritten.
            if (File.Exists(newProfilePath))
            {
                System.Windows.Forms.MessageBox.Show(
                    String.Format(BRAMETRA.X3gPlugin.GCPlugin.Res.Res.sMsg_Profile_ProfileAlreadyExist, newProfileName));
                    return false;
            }
            string oldProfilePath = Path.Combine(profilesDir, profile + PluginMain.FProfileManager.profileExt);
            string oldTemplatePath = Path.Combine(profilesDir, profile + PluginMain.FProfileManager.profileOSPRayExt);
            try
            {
                // File.Move throws if the source profile file is missing; that case reaches the
                // error message box below.
                File.Move(oldProfilePath, newProfilePath);
                if (File.Exists(oldTemplatePath))
                {
                    File.Move(oldTemplatePath, newTemplatePath);
                }
                newProfile = newProfileName;
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(Res.Res.sMsg_Profile_RenameProfileError, Res.Res.sMsg_Profile_RenameProfile, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Config counterpart of RenameProfile. It reuses the same dialog and messages and moves
        /// only the ".dat" file in the project configs directory.
        /// </summary>
        public bool RenameConfig(string profile, out string newProfile)
        {
            newProfile = String.Empty;
           
            string configsDir = GetProjectConfigsDir();
           RenameProfile renameDlg = new RenameProfile();
            renameDlg.textBox_Profile.Text = profile;
            renameDlg.ShowDialog();
            if (renameDlg.DialogResult == DialogResult.Cancel)
            {
                return false;
            }
            if (String.IsNullOrEmpty(renameDlg.textBox_Profile.Text) || (renameDlg.textBox_Profile.Text.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0))
            {
                return false;
            }
            string newConfigName = renameDlg.textBox_Profile.Text;
            string newConfigPath = Path.Combine(configsDir, newConfigName + PluginMain.FProfileManager.configExt);
            // An existing target name is reported and left untouched.
            if (File.Exists(newConfigPath))
            {
                System.Windows.Forms.MessageBox.Show(
                    String.Format(BRAMETRA.X3gPlugin.GCPlugin.Res.Res.sMsg_Profile_ProfileAlreadyExist, newConfigName));
                    return false;
            }
            string oldConfigPath = Path.Combine(configsDir, profile + PluginMain.FProfileManager.configExt);
            try
            {
                File.Move(oldConfigPath, newConfigPath);
                newProfile = newConfigName;
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show(Res.Res.sMsg_Profile_RenameProfileError, Res.Res.sMsg_Profile_RenameProfile, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Reports the flag that SaveProfile and CreateProfileFrom set after writing.
        /// </summary>
        public bool isSaved(GCPProfile profile)
        {
            return profile.Saved;
        }

        /// <summary>
        /// Only OSPRay profiles can have a template. templateFile receives the expected path even
        /// when the file is missing, and stays empty for null or non-OSPRay profiles.
        /// </summary>
        public bool TemplateIsAvailable(GCPProfile profile, out string templateFile)
        {
            bool result = false;
            templateFile = String.Empty;
            if (profile == null)
            {
                return result;
            }
            if (profile.Renderer == (int)GCPProfile.GCPRenderers.OSPRay)
            {
                string profilesDir = String.Empty;
                // The directory follows the project file setting, as in IsLicensed.
                bool globalProfile = String.IsNullOrEmpty(PluginMain.AppSettings.ProjectFile);
                if (globalProfile)
                {
                    profilesDir = PluginMain.FProfileManager.GetGlobalProfilesDir();
                }
                else
                {
                    profilesDir = PluginMain.FProfileManager.GetProjectProfilesDir();
                }
                templateFile = Path.Combine(profilesDir, profile.Name + profileOSPRayExt);
                if (File.Exists(templateFile))
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Turns a config into the text "@(Properties),Option", e.g. Properties "A;B" and Option
        /// "1" give "@(A;B),1". Returns null when the file is missing and an empty string when the
        /// config fails IsWrongProfile. Nothing is written back here.
        /// </summary>
        public string GetConfigPropsList(string profile)
        {
            string result = String.Empty;

            string configsDir = GetProjectConfigsDir();
            
            string configPath = Path.Combine(configsDir, profile + configExt);
            if (!File.Exists(configPath))
            {
                return null;
            }

            GCPConfigs gcpConfig = new GCPConfigs();
            try
            {
                // Only Properties and Option are read; PropValues is not part of the text.
                gcpConfig.Properties = ReadValue("Traversal", "Properties", configPath, String.Empty);
               gcpConfig.Option = ReadValue("Traversal", "Option", configPath, "0");
         }
            catch { }
            gcpConfig.Name = profile;
            // An invalid Option is reset in memory by IsWrongProfile, but the check still returns
            // true, so the result stays empty.
            if (!IsWrongProfile(gcpConfig))
            {
                result = "@(" + gcpConfig.Properties + ")" + "," + gcpConfig.Option;
            }
            return result;
        }

        /// <summary>
        /// Returns the value of the first "key=value" line inside the given [section]. It returns
        /// defaultValue when the section or key is absent, or when the matching line has no '='.
        /// Section headers and keys are compared exactly, with no trimming or case folding, so
        /// "Width = 400" does not match the key "Width".
        /// </summary>
        public string ReadValue(string section, string key, string path, string defaultValue = "")
        {
            // Reads the whole file on every call. A missing or unreadable file throws to the
            // caller.
            string[] property_list = System.IO.File.ReadAllLines(path);
            string currentSection = "";
            foreach (var row in property_list)
            {
                // Any bracketed line switches the current section. Lines before the first header
                // sit in an empty section that never matches.
                if (row.StartsWith("[") && (row.EndsWith("]")))
                {
                    currentSection = row;
                    continue;
                }
                if (!currentSection.Equals("[" + section + "]"))
                    continue;

                // Splitting into at most two parts keeps any further '=' in the value, e.g.
                // "Name=a=b" returns "a=b".
                string[] keyValue = row.Split(new char[] { '=' }, 2);
                if (keyValue.Length >= 1 && keyValue[0] == key)
                {
                    // A bare "Width" line with no '=' splits into a single part, so the default is
                    // returned.
                    if (keyValue.Length < 2)
                        return defaultValue;
                    return keyValue[1];
                }
            }
            return defaultValue;
        }

        /// <summary>
        /// Recreates document cameras from the [Camera_Name] sections of the profile file and
        /// returns them in file order. A camera with the same name is updated in place; otherwise
        /// one is created. A missing file returns an empty list.
        /// </summary>
        public List<X3G.CameraEntity> CreateCameras(GCPProfile profile, bool globalProfile)
        {
            List<X3G.CameraEntity> cameras = new List<X3G.CameraEntity>();
            string profilesDir = String.Empty;
            if (globalProfile)
            {
                profilesDir = GetGlobalProfilesDir();
            }
            else
            {
                profilesDir = GetProjectProfilesDir();
            }
            string profilePath = Path.Combine(profilesDir, profile.Name + profileExt);
            if (!File.Exists(profilePath))
            {
                return cameras;
            }
            try
            {
                foreach (string property_sheet_line in System.IO.File.ReadAllLines(profilePath))
                {
                    string token1 = "[Camera_";
                    string token2 = "]";
                    if (property_sheet_line.StartsWith(token1) && (property_sheet_line.EndsWith(token2)))
                    {
                        // Example: "[Camera_North]" yields "North". The length leaves out the
                        // prefix and the closing bracket.
                        string cameraName = property_sheet_line.Substring(token1.Length, property_sheet_line.Length - token1.Length - 1);
                        string sectionCamera = "Camera_" + cameraName;

                        // A camera that already exists keeps its identity, and only its view and
                        // lens values are replaced below.
                        X3G.CameraEntity gcpCamera = Planner.Document.Cameras.GetCameraByName(cameraName);
                        if (Planner.Document.Cameras.GetCameraByName(cameraName) == null)
                        {
                            // A newly created camera gets a name chosen by the document, so it is
                            // renamed to the section name when the two differ.
                            gcpCamera = Planner.Document.Cameras.CreateCamera();
                            if (gcpCamera.Name != cameraName)
                            {
                                gcpCamera.Name = cameraName;
                            }
                        }

                        X3G.GeVec3d eyeCamera = new X3G.GeVec3d();
                        X3G.GeVec3d centerCamera = new X3G.GeVec3d();
                        X3G.GeVec3d upCamera = new X3G.GeVec3d();

                        // Commas become periods and parsing uses the invariant culture, so
                        // "1,5;0;2" saved under a comma culture reads as 1.5, 0 and 2. A bad
                        // number leaves that vector at the default GeVec3d.
                        string[] strValues = ReadValue(sectionCamera, "EyeCamera", profilePath, "0;0;0").Split(';');
                        if (strValues.Count() == 3)
                        {
                            try
                            {
                                eyeCamera = new X3G.GeVec3d(
                                    double.Parse(strValues[0].Replace (',', '.'), System.Globalization.CultureInfo.InvariantCulture),
                                    double.Parse(strValues[1].Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture),
                                    double.Parse(strValues[2].Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture));
                            } catch { }
                        }
                        strValues = ReadValue(sectionCamera, "CenterCamera", profilePath, "0;0;0").Split(';');
                        if (strValues.Count() == 3)
                        {
                            try
                            {
                                centerCamera = new X3G.GeVec3d(
                                    double.Parse(strValues[0].Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture),
                                    double.Parse(strValues[1].Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture),
                                    double.Parse(strValues[2].Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture));
                            } catch { }
                        }
                        strValues = ReadValue(sectionCamera, "UpCamera", profilePath, "0;0;0").Split(';');
                        if (strValues.Count() == 3)
                        {
                            try
                            {
                                upCamera = new X3G.GeVec3d(
                                    double.Parse(strValues[0].Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture),
                                    double.Parse(strValues[1].Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture),
                                    double.Parse(strValues[2].Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture));
                            } catch { }
                        }
                        // The "0;0;0" defaults apply when a vector key is missing from the
                        // section.
                        gcpCamera.SetLookAt(eyeCamera, centerCamera, upCamera);
                        // YMag and Fov use the current culture and have no inner try. A bad value
                        // jumps to the outer catch, which ends the loop and returns only the
                        // cameras collected so far.
                        gcpCamera.YMag = double.Parse(
                            ReadValue(sectionCamera, "YMagCamera", profilePath, "1"));
                        gcpCamera.Fov = double.Parse(
                            ReadValue(sectionCamera, "FovCamera", profilePath, "43.6"));
                        // Only a true value sets orthographic projection. A false or missing key
                        // leaves the camera's current projection unchanged.
                        if (bool.Parse(ReadValue(sectionCamera, "Orthographic", profilePath, "false")))
                        {
                            gcpCamera.Projection = X3G.CameraProjection.Orthographic;
                        }
                        // Each section costs several further full-file reads through ReadValue.
                        cameras.Add(gcpCamera);
                    }
                }
            }
            catch { }
            return cameras;
        }

        /// <summary>
        /// Takes a full file path rather than a profile name. Returns the names of its camera
        /// sections that match cameras already in the document.
        /// </summary>
        public List<string> GetExistingCameraNames(string profile)
        {
            List<string> existingCameras = new List<string>();
            if (!File.Exists(profile))
                return existingCameras;
            try
            {
                foreach (string property_sheet_line in System.IO.File.ReadAllLines(profile))
                {
                    string token1 = "[Camera_";
                    string token2 = "]";
                    if (property_sheet_line.StartsWith(token1) && (property_sheet_line.EndsWith(token2)))
                    {
                        string cameraName = property_sheet_line.Substring(token1.Length, property_sheet_line.Length - token1.Length - 1);
                        // Sections whose camera is not in the document are skipped. A read error
                        // is swallowed and ends the scan with the names found so far.
                        if (Planner.Document.Cameras.GetCameraByName(cameraName) != null)
                        {
                            existingCameras.Add(cameraName);
                        }
                    }
                }
            }
            catch { }

            return existingCameras;
        }
    }
}
