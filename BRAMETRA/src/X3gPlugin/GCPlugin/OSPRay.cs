/*
 * Renders the given entities through the planner's OSPRay renderer into an image file.
 * RenderCamera copies the profile's camera to the renderer, backs up its JSON settings and applies
 * overrides from the profile. It then hides every model entity not being exported, attaches a
 * MyOsprayCallback with the output path and starts rendering. Afterwards it restores the settings,
 * detaches the progress handler and callback, clears the shared renderer reference and shows the
 * hidden entities again. The profile is kept in a static field that ConvertOSPRaySettings reads,
 * so RenderCamera must set it first.
 */
using BRAMETRA.X3gPlugin.GCPlugin.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using X3g.Plugin;

namespace BRAMETRA.X3gPlugin.GCPlugin
{
    internal class OSPRay
    {
        /// <summary>
        /// Set by RenderCamera and read by ConvertOSPRaySettings; being static, it is shared by all
        /// instances.
        /// </summary>
        static GCPProfile mProfile;
        /// <summary>
        /// Settings JSON captured before the overrides and read back into the renderer after
        /// rendering.
        /// </summary>
        static string ospraySettings;

        public string RenderCamera(GCPProfile profile, List<DbEntity> tEntities, string jobFile)
        {
            string helpJobFilePath = jobFile;

            // With nothing to render, the given path is returned unchanged and the renderer is not
            // touched.
            if (tEntities.Count == 0)
            {
                return helpJobFilePath;
            }

            mProfile = profile;

            // bool that determines if the export should be rendered in high quality
            bool renderHQ = true;

            // get camera with fov acc. to chosen method in dialogue
            ICamera cameraOldSetting = Utils.GetCameraViewFromProfile(profile, tEntities);

            // Kept in shared app settings so MyOsprayCallback can call FinishRendering on it;
            // reset to null at the end.
            PluginMain.AppSettings.Render.RenderOSPRay = Planner.Renderer.GetRenderer("OSPRay");

            // Without a renderer or a camera nothing is rendered, and the path comes back
            // unchanged.
            if (PluginMain.AppSettings.Render.RenderOSPRay != null && cameraOldSetting != null)
            {
                PluginMain.AppSettings.Render.RenderOSPRay.PassProgressChanged += RenderOSPRay_PassProgressChanged;

                // supply ospray with temporaryCamera transform without fov 
                PluginMain.AppSettings.Render.RenderOSPRay.Camera.CopyFrom(cameraOldSetting);

                // The backup must be taken before MakeOspraySetting rewrites the settings.
                ospraySettings = BackupOspraySetting(PluginMain.AppSettings.Render.RenderOSPRay);
                MakeOspraySetting(PluginMain.AppSettings.Render.RenderOSPRay, renderHQ);

                // render needs to be transparent and saved as .jpg, convert to png first
                if (mProfile.Transparent && profile.ImageFormat == (int)ImageFormat.JPG)
                {
                    // This changes the caller's profile object itself, and the returned path
                    // switches to .png, e.g. view.jpg becomes view.png.
                    profile.ImageFormat = (int)ImageFormat.PNG;
                    helpJobFilePath = Path.Combine(Path.GetDirectoryName(helpJobFilePath), Path.GetFileNameWithoutExtension(helpJobFilePath) + ".png");
                }

                // assign background fov here
                Planner.Viewer.Background.Fov = cameraOldSetting.Fov;
                cameraOldSetting = null;

                // export only this entity
                List<DbEntity> helpEntities = HideOtherEntitites(tEntities);

                // The callback receives the possibly switched profile and path, so the transparent
                // case is written as PNG.
                PluginMain.AppSettings.Render.RenderOSPRay.Callback = new MyOsprayCallback(profile, helpJobFilePath);

                // start rendering
                PluginMain.AppSettings.Render.RenderOSPRay.StartRendering(profile.Width, profile.Height);

                // Cleanup undoes setup: settings first, then the event handler, then the callback
                // and shared reference, then entity visibility.
                RestoreOspraySetting(PluginMain.AppSettings.Render.RenderOSPRay, ospraySettings);
                PluginMain.AppSettings.Render.RenderOSPRay.PassProgressChanged -= RenderOSPRay_PassProgressChanged;
                PluginMain.AppSettings.Render.RenderOSPRay.Callback = null;
                PluginMain.AppSettings.Render.RenderOSPRay = null;

                ShowEntitites(helpEntities);
            }

            return helpJobFilePath;
        }

        /// <summary>
        /// ProgressStarted is checked before ProgressFinished; only events with neither flag update
        /// the percentage.
        /// </summary>
        private void RenderOSPRay_PassProgressChanged(object sender, RenderProgressChangedEventArgs e)
        {
            if (e.ProgressStarted)
            {
                PluginMain.AppSettings.Render.RenderStarted = true;
                PluginMain.AppSettings.Render.RenderStopped = false;
            }
            else if (e.ProgressFinished)
            {
                PluginMain.AppSettings.Render.RenderStarted = false;
                PluginMain.AppSettings.Render.RenderStopped = true;
            }
            else
            {
                PluginMain.AppSettings.Render.Progress = e.ProgressPercentage;
            }
        }

        private List<DbEntity> HideOtherEntitites(List<DbEntity> tEntities)
        {
            List<DbEntity> entitiesHidden = new List<DbEntity>();

            // hide other entities
            foreach (DbEntity entityModel in Planner.Document.ModelSpace.GetEntities())
            {
                // With one selected entity the ids are compared directly; otherwise each model
                // entity is searched for in the list.
                if (tEntities.Count == 1)
                {
                    if (entityModel.Id != tEntities[0].Id)
                    {
                        entityModel.IsVisible = false;
                        // Recorded so that ShowEntitites makes exactly these entities visible
                        // again.
                        entitiesHidden.Add(entityModel);
                    }
                }
                else
                {
                    if (!tEntities.Exists(lEntity => lEntity.Id == entityModel.Id))
                    {
                        entityModel.IsVisible = false;
                        entitiesHidden.Add(entityModel);
                    }
                }
            }

            return entitiesHidden;
        }

        private void ShowEntitites(List<DbEntity> tEntities)
        {
            if (tEntities.Count == 0)
            {
                return;
            }

            foreach (DbEntity entityModel in tEntities)
            {
                entityModel.IsVisible = true;
            }
        }

        private void MakeOspraySetting(Renderer render, bool inHQ)
        {
            string tOpRaySettings = render.WriteSettings();
            render.ReadSettings(ConvertOSPRaySettings(tOpRaySettings, inHQ));
        }

        public string ConvertOSPRaySettings(string currentSetting, bool inHQ)
        {
            // Settings are handled as a flat key/value map, so keys not touched below pass through
            // a JSON round trip unchanged.
            var dict = JsonConvert.DeserializeObject<Dictionary<string, Object>>(currentSetting);

            // settings from profile
            dict["shadowPlane"] = mProfile.ShadowPlaneEnabled;
            // Transparent output sets backgroundType; otherwise the key is removed from the
            // settings that are read back.
            if (mProfile.Transparent)
            {
                dict["backgroundType"] = "Transparent";
                // false.ToString() stores the string "False", not a JSON boolean.
                dict["backgroundFromView"] = false.ToString();
            }
            else if (dict.ContainsKey("backgroundType"))
            {
                dict.Remove("backgroundType");
            }

            // return string
            string modifiedSetting = JsonConvert.SerializeObject(dict);
            return modifiedSetting;
        }

        private string BackupOspraySetting(Renderer render)
        {
            // The renderer's current settings as a JSON string, later handed to
            // RestoreOspraySetting.
            return render.WriteSettings();
        }

        private void RestoreOspraySetting(Renderer render, string settings)
        {
            render.ReadSettings(settings);
        }
    }
}
