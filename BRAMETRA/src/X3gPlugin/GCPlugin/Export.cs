/*
 * Turns catalog entries into exported files: it inserts an article into the planning, renders one
 * or more images of it, and collects its commercial data for export. InsertArticle prepares the
 * document and entity list and works out the article code. Render passes that code to ExportImage,
 * which builds the file name and hands off to the OpenGL or OSPRay path; Render then calls
 * ExportCommercialInformation. Commercial records accumulate in the static commInfoJson and
 * commInfoCsv lists across articles until SaveCommercialInformation writes the JSON list to disk.
 * Render-stop flags, the current profile and layer backups are shared through
 * PluginMain.AppSettings, so calls are expected to run one article at a time.
 */
using BRAMETRA.Logging;
using BRAMETRA.X3gPlugin.GCPlugin.Commands;
using BRAMETRA.X3gPlugin.GCPlugin.Res;
using BRAMETRA.X3gPlugin.GCPlugin.Utilities;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows.Forms;
using X3g.Plugin;
using X3g.Plugin.Articles;

namespace BRAMETRA.X3gPlugin.GCPlugin
{
    //*************************************************************************************************
    internal class Export
    {
        private static readonly ILogger GlobalLog = LoggingFramework.GetLogger("Export");

        /// <summary>
        /// Static timer with a 10000 ms (10 second) interval, shared by every caller of this class.
        /// </summary>
        private static System.Timers.Timer timerRender = new System.Timers.Timer(10000);  // Timer object
        /// <summary>
        /// Holds the OSPRay instance only while RenderImageOSPRay runs; it is reset to null right
        /// after each render.
        /// </summary>
        private static OSPRay myOsp = null;

        public static List<ArtProp> articleProperties = new List<ArtProp>();
        /// <summary>
        /// Accumulates one CommercialInfo per exported article until SaveCommercialInformation
        /// serializes the whole list.
        /// </summary>
        public static List<CommercialInfo> commInfoJson = new List<CommercialInfo>();
        /// <summary>
        /// Parallel text form of the same records, one semicolon-separated line per article, built
        /// in ExportCommercialInformation.
        /// </summary>
        public static List<string> commInfoCsv = new List<string>();

        private static GCPProfile mprofile;

        private static List<DbEntity> mtEntities;
        private static string mjobFile;

        /// <summary>
        /// Reads the commercial data of one article entity; returns null when the entity is not an
        /// article, has no information, cannot be instantiated or does not yield a basket item.
        /// </summary>
        public static CommercialInfo ExportCommInfo(X3g.Plugin.DbEntity artEnt)
        {
            IArticleEntity srcItem = Planner.Articles.GetArticleEntity(artEnt.Id);
            if (srcItem == null)
                return null;

            if (srcItem.GetInformation() == null)
                return null;

            // The instance is created with an empty language list; the languages used for
            // descriptions come from AvailableLanguages on the instance afterwards.
            IArticleInstance articleInstance = Planner.Articles.InstantiateArticle(srcItem, new List<String>().AsReadOnly());
            if (articleInstance == null)
                return null;

            var translations = articleInstance.AvailableLanguages;
            IBasketArticleItem basketItem = articleInstance.getArticleInformation(false) as IBasketArticleItem;

            if (basketItem != null)
            {
                List<Description> lsDesc = new List<Description>();

                string artNr_base = basketItem.GetArticleNumber(BasketArtNumType.Base);
                string artNr_final = basketItem.GetArticleNumber(BasketArtNumType.Final);
                string artNr_varcode = basketItem.GetArticleNumber(BasketArtNumType.VarCode);
                string manufacturer_id = basketItem.ManufacturerId;
                string series_id = basketItem.SeriesId;

                // One Description per available language, each holding short, long and feature
                // texts; an article with three languages yields three entries.
                foreach (var t in translations)
                {
                    string itemDesc_short = basketItem.GetDescription(BasketArtDescrType.Short, t);
                    string itemDesc_long = basketItem.GetDescription(BasketArtDescrType.Long, t);
                    string itemDesc_features = basketItem.GetDescription(BasketArtDescrType.Features, t);

                    Description desc = new Description(t, itemDesc_short, itemDesc_long, itemDesc_features);
                    lsDesc.Add(desc);
                }

                IBasketArticleCalculation calculation = basketItem.Calculation;
                string itemPrice_sale_value = string.Empty;
                string itemPrice_sale_currency = string.Empty;
                // Price fields stay empty strings when no single sales price exists, so the record
                // is still produced without a price.
                if (calculation.SalesPrice.Single != null)
                {
                    itemPrice_sale_value = calculation.SalesPrice.Single.Value.ToString();
                    itemPrice_sale_currency = calculation.SalesPrice.Single.Unit.ToString();
                }

                CommercialInfo commInfo = new CommercialInfo(artNr_base, artNr_final, artNr_varcode, manufacturer_id, series_id, lsDesc, itemPrice_sale_value, itemPrice_sale_currency);

                // The instance is closed on both the success and the non-basket branch before
                // returning.
                articleInstance.Close();
                return commInfo;
            }
            else
            {
                articleInstance.Close();
                return null;
            }
        }

        /// <summary>
        /// Ensures the export directory exists, then takes only the first filtered geometry entity
        /// as the source of commercial data; an empty filtered list is logged as an error and gives
        /// null.
        /// </summary>
        public static CommercialInfo ExportCommercialInfo(string exportPath, List<X3g.Plugin.DbEntity> tEntities, string baseArticleNumber)
        {
            if (string.IsNullOrEmpty(exportPath)) return null;

            //create export directory
            var exportDir = new DirectoryInfo(exportPath);
            if (!exportDir.Exists) exportDir.Create();

            //filter the entity list and get only one 3D geometry for exporting the commercial data
            List<X3g.Plugin.DbEntity> listEntities = Utils.FilterEntities(tEntities);
            if (listEntities.Count == 0)
            {
                GlobalLog.LogError("* Error exporting commercial info for article " + baseArticleNumber);
                return null;
            }

            //Export commercial info
            var commInfo = Export.ExportCommInfo(listEntities[0]); //commercial information

            if (commInfo == null)
                GlobalLog.LogError("* Error exporting commercial info for article " + baseArticleNumber);
            else
                GlobalLog.LogInfo("* Succesfully exported commercial info for article " + baseArticleNumber);
            return commInfo;
        }

        public static void ClearCommercialInformation()
        {
            // Only the JSON list is cleared here; commInfoCsv keeps its earlier lines.
            Export.commInfoJson.Clear();
        }
        public static void ExportCommercialInformation(string exportPath, List<X3g.Plugin.DbEntity> entities, string artCode)
        {
            // The whole step is skipped unless commercial info export is switched on in the
            // settings.
            if (!PluginMain.AppSettings.ExportCommInfo) return;

            CommercialInfo commInfo = Export.ExportCommercialInfo(exportPath, entities, artCode);
            if (commInfo != null)
            {
                Export.commInfoJson.Add(commInfo);

                // Each field is wrapped in double quotes and followed by ';'. The line holds five
                // article fields, the description count, four fields per description, then price
                // value and currency; with two languages that is 5 + 1 + 8 + 2 = 16 fields.
                string csv = "\"" + commInfo.artNr_base + "\";\"" + commInfo.artNr_final + "\";\"" + commInfo.artNr_varcode + "\";\"" + commInfo.manufacturer_id + "\";\"" + commInfo.series_id + "\";";
                csv += "\"" + commInfo.GetTextInfo().Count.ToString() + "\";";
                foreach (Commands.Description desc in commInfo.GetTextInfo())
                {
                    csv += "\"" + desc.description_lang + "\";\"" + desc.description_short + "\";\"" + desc.description_long + "\";\"" + desc.description_features + "\";";
                }
                csv += "\"" + commInfo.itemPrice_sale_value + "\";\"" + commInfo.itemPrice_sale_currency + "\"";
                Export.commInfoCsv.Add(csv);
            }

        }
        public static void SaveCommercialInformation()
        {
            // Writes only the accumulated JSON list; the CSV lines are not written by this method.
            if (!PluginMain.AppSettings.ExportCommInfo) return;

            string commDir = "Commercial Information";
            string dict = PluginMain.AppSettings.ExportPath;

            // The timestamp keeps every save in its own file, formatted as yyyy.MM.dd_HH.mm.ss.
            string strDateTime = System.DateTime.Now.ToString("yyyy.MM.dd_HH.mm.ss");

            if (!System.IO.Directory.Exists(System.IO.Path.Combine(PluginMain.AppSettings.ExportPath, commDir)))
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(PluginMain.AppSettings.ExportPath, commDir));  // the directory is from main OBJ export path
            }

            string projectName = System.IO.Path.GetFileNameWithoutExtension(PluginMain.AppSettings.ProjectFile);
            string filenameJson = System.IO.Path.Combine(PluginMain.AppSettings.ExportPath, commDir, strDateTime + "_CommInfo.json");

            // With a project file the name becomes "<timestamp>_CommInfo-<project>.json"; without
            // one it stays "<timestamp>_CommInfo.json".
            if (!string.IsNullOrEmpty(projectName)) filenameJson = System.IO.Path.Combine(PluginMain.AppSettings.ExportPath, commDir, strDateTime + "_CommInfo-" + projectName + ".json");


            var jsonOutput = Newtonsoft.Json.JsonConvert.SerializeObject(Export.commInfoJson);
            System.IO.File.WriteAllText(filenameJson, jsonOutput);
        }

        /// <summary>
        /// For every project type except MAN, copies the OBX file from the temp directory into
        /// ExportPath/OBX-Export/&lt;project name&gt;/, overwriting any earlier copy; copy failures
        /// are logged and not rethrown.
        /// </summary>
        public static void SaveObxFileToExportDir()
        {
            if (PluginMain.AppSettings.ProjectType != PRJType.MAN)
            {
                string projectFile = PluginMain.AppSettings.ProjectFile;
                string dst = PluginMain.AppSettings.ExportPath;
                string prjName = Path.GetFileNameWithoutExtension(projectFile);

                dst = Path.Combine(dst, "OBX-Export", prjName);

                string obxFileName = PluginMain.AppSettings.obxFile;
                string srcObx = Path.Combine(PluginMain.AppSettings.getTempDir(), obxFileName);
                string dstObx = Path.Combine(dst, obxFileName);

                if (!File.Exists(srcObx))
                {
                    GlobalLog.LogError("* OBX File " + srcObx + " does not exist and can not be copied in export folder!");
                    return;
                }


                try
                {
                    Directory.CreateDirectory(dst);
                    File.Copy(srcObx, dstObx, true);
                }
                catch (Exception ex)
                {
                    GlobalLog.LogError("* Error copying OBX File to export folder! (" + ex.Message + ")");
                }

            }

        }

        /// <summary>
        /// Renders one image of the filtered entities into exportPath and returns the full file
        /// path. The name depends on project type and the remove-name settings. The renderer is
        /// chosen from the profile, license and 2D setting, and the result is post-processed. An
        /// article with no geometry returns an empty string.
        /// </summary>
        public static async Task<string> ExportImage(string exportPath, GCPProfile profile, List<X3g.Plugin.DbEntity> tEntities, string baseArticleNumber)
        {
            string returnValue = string.Empty;

            if (!Directory.Exists(exportPath))
                Directory.CreateDirectory(exportPath);

            List<X3g.Plugin.DbEntity> renderEntities = Utilities.Utils.FilterEntities(tEntities);
            if (renderEntities.Count == 0)
            {
                GlobalLog.LogError("* The Article can not be rendered because does not contain a Geometry (" + PluginMain.AppSettings.Render.CurrentObj.manufacturer + "::" + PluginMain.AppSettings.Render.CurrentObj.program + "::" + PluginMain.AppSettings.Render.CurrentObj.article + ")");
                return returnValue;
            }

            // A profile without a camera name falls back to a resource text for the view part of
            // the file name.
            string viewFromName = profile.CameraName;
            if (string.IsNullOrEmpty(viewFromName))
                viewFromName = Res.Res.sMsg_ImageViewFromCamera;

            //Replace not allowed chars
            viewFromName = Utilities.Utils.ReplaceNotAllowedChars(viewFromName);

            string exportedFileName = string.Empty;

            // create the file name by the parameters
            if (PluginMain.AppSettings.ProjectType == PRJType.MAN)
            {
                // Starts as "<profile>-<view>"; for article A1, profile Std and camera Front the
                // default result is "A1-Std-Front.jpg".
                string nameSuffix = profile.Name + "-" + viewFromName;

                // The remove flags are fully honoured only when not exporting all cameras. With
                // all cameras, only RemoveProfileName applies, so each camera still gets a
                // distinct name.
                if (!PluginMain.AppSettings.ExportAllCameras)
                {
                    if (PluginMain.AppSettings.RemoveProfileName && PluginMain.AppSettings.RemoveCameraName)
                    {
                        nameSuffix = string.Empty;
                    }
                    else if (PluginMain.AppSettings.RemoveProfileName)
                    {
                        nameSuffix = viewFromName;
                    }
                    else if (PluginMain.AppSettings.RemoveCameraName)
                    {
                        nameSuffix = profile.Name;
                    }
                }
                else if (PluginMain.AppSettings.RemoveProfileName)
                {
                    nameSuffix = viewFromName;
                }

                // When path, article and suffix together exceed 245 characters, the article part
                // is cut to 230 minus path and suffix length and a random 1000..9998 number is
                // appended. With a 200-character path and 20-character suffix it keeps 10
                // characters, for example "ABCDEFGHIJ-4821".
                if (exportPath.Length + baseArticleNumber.Length + nameSuffix.Length > 245)
                {
                    int pathLength = exportPath.Length;
                    int suffixLength = nameSuffix.Length;

                    Random r = new Random();
                    int randomNumber = r.Next(1000, 9999);

                    baseArticleNumber = baseArticleNumber.Substring(0, Math.Max(0, 230 - pathLength - suffixLength)) + "-" + randomNumber.ToString();
                }

                // The dash is added only for a non-empty suffix, so removing both names gives just
                // "A1.jpg".
                if (!string.IsNullOrEmpty(nameSuffix))
                {
                    nameSuffix = "-" + nameSuffix;
                }

                string frompath_article = baseArticleNumber + nameSuffix + ".jpg";

                if (profile.ImageFormat == (int)ImageFormat.PNG)
                {
                    frompath_article = baseArticleNumber + nameSuffix + ".png";
                }
                exportedFileName = Utilities.Utils.ReplaceNotAllowedChars(frompath_article);
            }
            else if (PluginMain.AppSettings.ProjectType == PRJType.OBX)
            {
                // OBX names use "<article>#<view>"; here the view name, not the article, is
                // shortened with a random number when path and view exceed 240 characters.
                if (exportPath.Length + viewFromName.Length > 240)
                {
                    int pathLength = exportPath.Length;
                    int viewNameLength = viewFromName.Length;

                    Random r = new Random();
                    int randomNumber = r.Next(1000, 9999);

                    viewFromName = viewFromName.Substring(0, Math.Max(0, 230 - pathLength)) + "-" + randomNumber.ToString();
                }

                string frompath_article = baseArticleNumber + "#" + viewFromName + ".jpg";

                if (profile.ImageFormat == (int)ImageFormat.PNG)
                {
                    frompath_article = baseArticleNumber + "#" + viewFromName + ".png";
                }

                exportedFileName = frompath_article;
            }

            returnValue = Path.Combine(exportPath, exportedFileName);

            // Any older file with the same name is deleted first, so the later existence check
            // reflects only this render.
            if (File.Exists(returnValue)) File.Delete(returnValue);

            //new logic for renderer:
            if (profile.Renderer == 1 && (!PluginMain.FCIGLicense.IsOSPRayLicensed))  // If OSPRay use by the profile, but the license not unlocked ...
            {
                profile.Renderer = 0; // following insert using openGL, individually for the articles
            }
            // Inserting the article as 2D forces OpenGL regardless of the profile.
            if (PluginMain.AppSettings.InsertArticle2D)
            {
                profile.Renderer = (int)GCPProfile.GCPRenderers.OpenGL;
            }

            if (profile.Renderer == (int)GCPProfile.GCPRenderers.OpenGL)  //openGL:
            {
                returnValue = await RenderWithOpenGL(profile, renderEntities, returnValue);

                // OpenGL renders at an enlarged size when image quality improvement is on; this
                // step brings the image back to the profile size.
                if (PluginMain.AppSettings.ImproveImageQuality)
                {
                    Utilities.ImgMagick.scaleImageToOriginal(returnValue, profile);// wegen besserer Qualität                              
                }

                if (PluginMain.AppSettings.ReduceImageSize)
                {
                    Utilities.ImgMagick.ReduceImageSize(returnValue);
                }

                // Only the OpenGL branch records the rendered file name in the render settings.
                PluginMain.AppSettings.Render.RenderedImgName = returnValue;
            }
            else // OSPRay :
            {
                returnValue = await RenderWithOSPRay(profile, renderEntities, returnValue);

                //reduce
                if (PluginMain.AppSettings.ReduceImageSize)
                {
                    Utilities.ImgMagick.ReduceImageSize(returnValue);
                }
            }




            //schauen ob die Datei vorhanden ist
            if (File.Exists(returnValue))
            {
                GlobalLog.LogInfo("* Succesfully exported image " + returnValue);
            }
            else
            {
                GlobalLog.LogError("* Error exporting image " + returnValue + "(" + PluginMain.AppSettings.Render.CurrentObj.manufacturer + "::" + PluginMain.AppSettings.Render.CurrentObj.program + "::" + PluginMain.AppSettings.Render.CurrentObj.article + ")");
            }

            renderEntities = null;
            return returnValue;
        }

        /// <summary>
        /// Renders synchronously with the OpenGL renderer. It copies the profile camera into the
        /// renderer, renders, then copies storedCam back. The image is encoded in the profile
        /// format and written to imageName. Returns imageName on success and an empty string when
        /// rendering or writing fails.
        /// </summary>
        public static string RenderImage(GCPProfile profile, List<X3g.Plugin.DbEntity> tEntities, string imageName)
        {
            string returnvalue = imageName;
            X3g.Plugin.Image bmp = null;
            X3g.Plugin.ICamera cameraEntity = Utilities.Utils.GetCameraViewFromProfile(profile, tEntities);

            X3g.Plugin.ICamera storedCam = Planner.Renderer.OpenGL.Camera;

            try
            {
                Planner.Renderer.OpenGL.Camera.CopyFrom(cameraEntity);
            }
            catch (Exception ex)
            {
                GlobalLog.LogError("* Error backup camera : " + ex.Message);

            }

            int exportWidth = profile.Width;
            int exportHeight = profile.Height;

            // Small outputs are supersampled. The factor applies only when both width and height
            // fall into the same band: 300x300 becomes 600x600, 800x600 becomes 1200x900. 400x800
            // spans two bands and keeps factor 1, as do sizes of 2000 and above.
            if (PluginMain.AppSettings.ImproveImageQuality)
            {
                // computing new size of picture width and height
                double multWidth = 1;
                double multHeight = 1;

                if (profile.Width < 500 && profile.Height < 500)
                {
                    multWidth = 2;
                    multHeight = 2;
                }
                if (profile.Width >= 500 && profile.Width < 1000 && profile.Height >= 500 && profile.Height < 1000)
                {
                    multWidth = 1.5f;
                    multHeight = 1.5f;
                }
                if (profile.Width >= 1000 && profile.Width < 1500 && profile.Height >= 1000 && profile.Height < 1500)
                {
                    multWidth = 1.35;
                    multHeight = 1.35;
                }
                if (profile.Width >= 1500 && profile.Width < 2000 && profile.Height >= 1500 && profile.Height < 2000)
                {
                    multWidth = 1.15;
                    multHeight = 1.15;
                }

                exportWidth = Convert.ToInt32(profile.Width * multWidth);
                exportHeight = Convert.ToInt32(profile.Height * multHeight);
            }

            // A transparent profile gets a fully transparent black background, otherwise opaque
            // white.
            if (profile.Transparent)
            {
                Planner.Renderer.OpenGL.BackgroundColor = Color.FromArgb(0, 0, 0, 0);
            }
            else
            {
                Planner.Renderer.OpenGL.BackgroundColor = Color.FromArgb(255, 255, 255, 255);
            }

            try
            {
                bmp = Planner.Renderer.OpenGL.RenderImage(exportWidth, exportHeight, tEntities);
            }
            catch (Exception ex)
            {
                GlobalLog.LogError("* Error render image with OpenGL : " + ex.Message);

            }



            // Camera restoration runs after the render attempt even if rendering failed, since
            // both steps catch their own exceptions.
            try
            {
                Planner.Renderer.OpenGL.Camera.CopyFrom(storedCam);
            }
            catch (Exception ex)
            {
                GlobalLog.LogError("* Error restore camera : " + ex.Message);

            }

            storedCam = null;
            cameraEntity = null;

            if (bmp == null)
            {
                GlobalLog.LogError("Error exporting image " + imageName);

                return string.Empty;
            }
            // The image is encoded into memory first and then copied to a freshly created file; a
            // failure during the copy returns an empty string.
            using (Stream memoryStream = new MemoryStream())
            {
                if (profile.ImageFormat == (int)ImageFormat.JPG)
                    bmp.ToStream(memoryStream, ImageFormat.JPG);
                else if (profile.ImageFormat == (int)ImageFormat.PNG)
                    bmp.ToStream(memoryStream, ImageFormat.PNG);
                if (File.Exists(imageName)) File.Delete(imageName);
                using (FileStream file = new FileStream(imageName, FileMode.Create))
                {
                    try
                    {
                        memoryStream.Seek(0, SeekOrigin.Begin);
                        memoryStream.CopyTo(file);
                    }
                    catch
                    {
                        GlobalLog.LogError("Error exporting image " + imageName);

                        return string.Empty;
                    }
                }
            }

            return returnvalue;
        }

        /// <summary>
        /// Splits a semicolon-separated parameter string into nine fields in fixed order. All
        /// outputs are empty strings unless the input has exactly nine fields; "a;b;c" returns
        /// false, and eight separators with empty fields still return true.
        /// </summary>
        public static bool ParseParams(string pParams, out string pManId, out string pSerieId, out string pBaseArtNr, out string pVarCode, out string pViewFrom, out string pRenderMode, out string height, out string width,out string pOutput)
        {
            pManId = string.Empty;
            pSerieId = string.Empty;
            pBaseArtNr = string.Empty;
            pVarCode = string.Empty;
            pViewFrom = string.Empty;
            pRenderMode = string.Empty;
            height = string.Empty;
            width = string.Empty;
            pOutput = string.Empty;

            if (string.IsNullOrEmpty(pParams)) return false;

            string[] paramArray = pParams.Split(';');

            if (paramArray.Count() != 9) return false;

            pManId = paramArray[0];
            pSerieId = paramArray[1];
            pBaseArtNr = paramArray[2];
            pVarCode = paramArray[3];
            pViewFrom = paramArray[4];
            pRenderMode = paramArray[5];
            height = paramArray[6];
            width = paramArray[7];
            pOutput = paramArray[8];

            return true;
        }

        /// <summary>
        /// Reads ocd_article.csv from the folder with the system default encoding and returns the
        /// first field of every line that contains at least one ';'. A missing path or file gives
        /// an empty list.
        /// </summary>
        public static List<string> GetArticles(string path)
        {
            List<string> articles = new List<string>();

            if (string.IsNullOrEmpty(path)) return articles;


            string allowdfile = Path.Combine(path, "ocd_article.csv");

            // Does the file exist?
            if (!File.Exists(allowdfile)) return articles;

            // A line without ';' splits into one part and is skipped, so headers or blank lines
            // without separators are not returned.
            foreach (string line in System.IO.File.ReadAllLines(allowdfile, System.Text.Encoding.Default))
            {
                var parts = line.Split(';');
                if (parts.Count() > 1)
                {
                    articles.Add(parts[0]);
                }
            }
            return articles;
        }

        /// <summary>
        /// Asks through the stop dialog whether to stop the export. A Yes marks the stop as granted
        /// and returns an empty string. Otherwise it sets camera and background and runs
        /// RenderImage on a background task.
        /// </summary>
        public static async Task<string> RenderWithOpenGL(GCPProfile profile, List<X3g.Plugin.DbEntity> tEntities, string jobFile)
        {
            string openGLFile = string.Empty;

            if (Utilities.Utils.CallStopDialog() == DialogResult.Yes)
            {
                PluginMain.AppSettings.Render.StopExportRequestGranted = true;
                PluginMain.AppSettings.Render.RenderStopped = true;
            }
            else
            {
                // Answering No clears the pending stop request, so the dialog will not be raised
                // again until a new request is made.
                PluginMain.AppSettings.Render.StopExportRequested = false;
            }

            if (PluginMain.AppSettings.Render.StopExportRequestGranted) return openGLFile;

            X3g.Plugin.ICamera cameraEntity = Utilities.Utils.GetCameraViewFromProfile(profile, tEntities);

            X3g.Plugin.ICamera storedCam = Planner.Renderer.OpenGL.Camera;

            Planner.Renderer.OpenGL.Camera.CopyFrom(cameraEntity);

            // Same size bands as in RenderImage; the enlarged size computed here is not passed on,
            // since RenderImage computes its own from the profile.
            int exportWidth = profile.Width;
            int exportHeight = profile.Height;

            if (PluginMain.AppSettings.ImproveImageQuality)
            {
                // computing new size of picture width and height
                double multWidth = 1;
                double multHeight = 1;

                if (profile.Width < 500 && profile.Height < 500)
                {
                    multWidth = 2;
                    multHeight = 2;
                }
                if (profile.Width >= 500 && profile.Width < 1000 && profile.Height >= 500 && profile.Height < 1000)
                {
                    multWidth = 1.5f;
                    multHeight = 1.5f;
                }
                if (profile.Width >= 1000 && profile.Width < 1500 && profile.Height >= 1000 && profile.Height < 1500)
                {
                    multWidth = 1.35;
                    multHeight = 1.35;
                }
                if (profile.Width >= 1500 && profile.Width < 2000 && profile.Height >= 1500 && profile.Height < 2000)
                {
                    multWidth = 1.15;
                    multHeight = 1.15;
                }

                exportWidth = Convert.ToInt32(profile.Width * multWidth);
                exportHeight = Convert.ToInt32(profile.Height * multHeight);
            }

            if (profile.Transparent)
            {
                Planner.Renderer.OpenGL.BackgroundColor = Color.FromArgb(0, 0, 0, 0);
            }
            else
            {
                Planner.Renderer.OpenGL.BackgroundColor = Color.FromArgb(255, 255, 255, 255);
            }

            try
            {
                // On success the awaited result is returned here directly; the lines below run
                // only when the render task throws.
                return await Task.Factory.StartNew(() => openGLFile = RenderImage(profile, tEntities, jobFile));
            }
            catch (Exception ex)
            {
                GlobalLog.LogError("* Error render image with OpenGL : " + ex.Message);
            }

            Planner.Renderer.OpenGL.Camera.CopyFrom(storedCam);
            storedCam = null;
            cameraEntity = null;


            // In the failure path, a file name is reported only if the file actually exists;
            // otherwise the result is an empty string.
            if (!File.Exists(openGLFile))
            {
                openGLFile = string.Empty;
            }
            return openGLFile;
        }

        /// <summary>
        /// Runs RenderImageOSPRay on a background task and returns its result. After an exception
        /// it returns an empty string unless a file was already produced.
        /// </summary>
        public static async Task<string> RenderWithOSPRay(GCPProfile profile, List<X3g.Plugin.DbEntity> tEntities, string jobFile)
        {
            string ospRayFile = string.Empty;

            try
            {
                return await Task.Factory.StartNew(() => ospRayFile = RenderImageOSPRay(profile, tEntities, jobFile));
            }
            catch (Exception ex)
            {
                GlobalLog.LogError("* Error Render with OSPRay : " + ex.Message);
            }

            if (!File.Exists(ospRayFile))
            {
                ospRayFile = string.Empty;
            }

            return ospRayFile;

        }

        /// <summary>
        /// Creates a new OSPRay object per render and stores it in the shared static field, so
        /// concurrent calls would overwrite each other's reference.
        /// </summary>
        public static string RenderImageOSPRay(GCPProfile profile, List<X3g.Plugin.DbEntity> tEntities, string jobFile)
        {
            myOsp = new OSPRay();
            string returnvalue = myOsp.RenderCamera(profile, tEntities, jobFile);
            myOsp = null;
            return returnvalue;
        }


        /// <summary>
        /// Prepares the planning for one catalog entry. It loads profile and config, swaps in the
        /// template document or a new one while keeping cameras, and inserts the article. On
        /// success it fills the entity list, export path, article code and OFML instance for
        /// Render. Returns false when no article could be inserted.
        /// </summary>
        public static bool InsertArticle(
            GCPMan catEntry,
            out string exportPathForArticle,
            out GCPProfile selectedProfile,
            out GCPConfigs selectedConfig,
            out List<X3g.Plugin.DbEntity> tEntitiesImg,
            out string articleCode,
            out IOfmlArticleInstance ofmlArticleInstance
            )
        {
            bool returnValue = true;
            ofmlArticleInstance = null;

            GCPSettings settings = PluginMain.AppSettings;


            // Without an opened project the profile is loaded as a preset.
            bool isPreset = !PluginMain.AppSettings.IsProjectOpened();
            selectedProfile = PluginMain.FProfileManager.LoadProfile(catEntry.Profile, isPreset);
            // The loaded profile is also stored in the shared settings, where later steps read it.
            settings.Profile = selectedProfile;


            selectedConfig = PluginMain.FProfileManager.LoadConfig(catEntry.Config);

            if ((selectedProfile.Renderer == 1) && (!PluginMain.FCIGLicense.IsOSPRayLicensed))
            {
                GlobalLog.LogWarning("* Missing license for OSPRay renderer! Article " + catEntry.article + " is rendered with OpenGL.");
                // no OSPRay
                selectedProfile.Renderer = 0; // => OpenGL wird verwendet
            }

            string renderer = "OpenGL";
            if (selectedProfile.Renderer == (int)GCPProfile.GCPRenderers.OSPRay) renderer = "OSPRay";

            string viewFromName = selectedProfile.ViewFrom.ToString();
            // ViewFrom values above 6 stand for a named camera, so the camera name is logged
            // instead of the number.
            if (selectedProfile.ViewFrom > 6) viewFromName = selectedProfile.CameraName;

            if (selectedProfile.FixedResolution)
            {
                GlobalLog.LogInfo("* Profile: " + selectedProfile.Name + " / Renderer: " + renderer + " / View: " + viewFromName + " / Renderstyle: " + selectedProfile.RenderStyle.ToString() + " / Resolution: " + selectedProfile.Width + "x" + selectedProfile.Height);
            }
            else
            {
                GlobalLog.LogInfo("* Profile: " + selectedProfile.Name + " / Renderer: " + renderer + " / View: " + viewFromName + " / Renderstyle: " + selectedProfile.RenderStyle.ToString() + " / Resolution: " + selectedProfile.MaxRes);
            }

            //Prepare document for rendering
            string oldFilePath = string.Empty;

            bool templateIsAvail = PluginMain.FProfileManager.TemplateIsAvailable(selectedProfile, out oldFilePath);

            string activeDocumentName = Planner.Document.DocumentName;

            // A template is loaded only if it is not already the active document. Without a
            // template, an open document is replaced by a new planning. In both cases the planner
            // cameras are saved before and reloaded after.
            if (templateIsAvail)
            {
                if (oldFilePath != activeDocumentName)
                {
                    string storeCameras = Utilities.Utils.SavePlannerCameras();
                    Planner.Document.LoadPlanning(oldFilePath);
                    Utilities.Utils.LoadPlannerCameras(storeCameras);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(activeDocumentName))
                {
                    string storeCameras = Utilities.Utils.SavePlannerCameras();
                    Planner.Document.NewPlanning();
                    Utilities.Utils.LoadPlannerCameras(storeCameras);
                }

            }


            long preSnap = 0;
            long postSnap = 0;

            OfmlEval ofmlEval = new OfmlEval();

            String m_nbOfLinks = String.Empty;
            String m_msgLogText = String.Empty;



            GCPConfigs curConfig = PluginMain.FProfileManager.LoadConfig(catEntry.Config);
            bool hasMetaChanges = false;

            // A config with properties disables meta types while the article is inserted; they are
            // enabled again near the end of this method.
            if (curConfig != null)
            {
                if (!string.IsNullOrEmpty(curConfig.Properties))
                {
                    hasMetaChanges = true;
                    Traversal.DisableMetaTypes();
                }

            }


            DbEntity artEntity = null;
            tEntitiesImg = null;
            tEntitiesImg = new List<DbEntity>();
            IArticleEntity ofmlArticle = null;
            ArticleEntity pcon2020Artical = null;

            DbEntity grpArt = null;

            // Entries with a file name are inserted as graphics, grouped into a block under a
            // unique GUID name and wrapped as a user article. Other entries are inserted from the
            // catalog by manufacturer, program, article and variant code.
            if (!string.IsNullOrEmpty(catEntry.articleFileName))
            {
                IList<DbEntity> grouped = PluginMain.AppSettings.InsertGraphicArticle(catEntry);
                if (grouped != null)
                {
                    string groupName = System.Guid.NewGuid().ToString();
                    DbBlockReference blockReference = Planner.Blocks.Group(grouped, groupName);

                    ofmlArticle = Planner.Articles.CreateUserArticle(blockReference);
                    grouped = null;

                    // In 2D display mode the 2D layers are shown and the 3D layers hidden;
                    // otherwise only the 2D layers are hidden.
                    if (PluginMain.artGeoMode == ArticleGeometryMode.ShowAs2DArticle)
                    {
                        Utilities.Utils.Switch2DLayers(true);
                        Utilities.Utils.Switch3DLayers(false);
                    }
                    else
                    {
                        Utilities.Utils.Switch2DLayers(false);
                    }
                }
            }
            else
            {
                ofmlArticle = Planner.Articles.InsertArticle(catEntry.manufacturerId, catEntry.progId, catEntry.article, catEntry.varCode, true, PluginMain.artGeoMode);

                // A failed catalog insert falls back to inserting by package, if enabled. The
                // package names are looked up from the manufacturer folder and article number.
                if (ofmlArticle == null)
                {
                    if (PluginMain.AppSettings.InsertArticleByPackage)
                    {
                        string manFolder = PluginMain.FDlm.GetMan(catEntry.manufacturerId);

                        string packageCatalog = PluginMain.FDlm.GetCatalogPackageName(manFolder, catEntry.article);
                        string packageArticle = PluginMain.FDlm.GetArticlePackageName(manFolder, catEntry.article);

                        pcon2020Artical = Planner.Articles.InsertArticleByPackage(packageCatalog, packageArticle, catEntry.article, catEntry.varCode, true, PluginMain.artGeoMode);
                    }
                }


            }

            string refNo = string.Empty;
            string orderNo = catEntry.manufacturerId;
            string series = catEntry.progId;
            articleCode = catEntry.article;
            string commarticleCode = catEntry.basketId; //ArticleNumber from commercial interface; or empty

            string uuid = System.Guid.NewGuid().ToString();
            exportPathForArticle = string.Empty;

            if ((ofmlArticle != null) || (pcon2020Artical != null))
            {
                if (ofmlArticle != null)
                {
                    artEntity = DbEntity.FromId(ofmlArticle.Id);
                }
                else if (pcon2020Artical != null)
                {
                    artEntity = pcon2020Artical.Entity;
                }

                // The inserted entity is repositioned before it is handed to rendering as the only
                // entry of tEntitiesImg.
                artEntity = Utilities.Utils.MoveEntityToPosition(artEntity);
                tEntitiesImg.Add(artEntity);

                try
                {
                    // Following four lines : Needed for Export of properties!
                    List<string> articleLanguages = new List<string>();
                    // The entities are prepared before instantiation so the instance can later be
                    // used to export properties; failures here are logged and leave
                    // ofmlArticleInstance null without failing the insert.
                    Planner.Articles.PrepareArticleEntities();

                    IArticleEntity myArtEntity = Planner.Articles.GetArticleEntity(artEntity.Id);
                    IArticleInstance myArtInstance = Planner.Articles.InstantiateArticle(myArtEntity, articleLanguages.AsReadOnly());
                    ofmlArticleInstance = myArtInstance as IOfmlArticleInstance;

                }
                catch (Exception ex)
                {
                    GlobalLog.LogError("* Error preparing the article instance for the export of properties: " + ex.Message);
                }


                exportPathForArticle = Utilities.Utils.GetExportPath(catEntry, settings);


                string hex = Utilities.Utils.GetFormatedVarCode(catEntry.varCode);

                // The formatted variant code is appended unless RemoveVarCode is set; traversal
                // always appends it. Article T100 with hex 1A2B becomes "T100-1A2B".
                if ((!PluginMain.AppSettings.RemoveVarCode) || PluginMain.AppSettings.Render.IsTraversal)
                {
                    if (!string.IsNullOrEmpty(hex))
                    {
                        articleCode = articleCode + "-" + hex;
                    }

                }

                // A basket id replaces the catalog code entirely. Outside traversal it is used as
                // is ("B9"); in traversal the hex is appended ("B9-1A2B").
                if (!string.IsNullOrEmpty(commarticleCode))
                {
                    articleCode = commarticleCode;
                    if (PluginMain.AppSettings.Render.IsTraversal && !string.IsNullOrEmpty(hex))
                    {
                        articleCode = commarticleCode + "-" + hex;
                    }
                }

                GlobalLog.LogInfo("* Succesfully inserted the article into the plan.");
            }
            else
            {
                if (!string.IsNullOrEmpty(catEntry.articleFileName))
                {
                    GlobalLog.LogError("* An error occurred while inserting the article into the plan. (" + PluginMain.AppSettings.Render.CurrentObj.manufacturer + "::" + PluginMain.AppSettings.Render.CurrentObj.program + "::" + PluginMain.AppSettings.Render.CurrentObj.article + ") -> Please check if the file " + catEntry.articleFileName + " exist.");
                }
                else
                {
                    GlobalLog.LogError("* An error occurred while inserting the article into the plan. (" + PluginMain.AppSettings.Render.CurrentObj.manufacturer + "::" + PluginMain.AppSettings.Render.CurrentObj.program + "::" + PluginMain.AppSettings.Render.CurrentObj.article + ") -> Please see the pCon.planner PRO log for details.");
                }


                returnValue = false;
            }



            // Re-enables meta types on both the success and the failure path, matching the disable
            // step above.
            if (curConfig != null)
            {
                if (!string.IsNullOrEmpty(curConfig.Properties))
                {
                    Traversal.EnableMetaTypes();
                }
            }

            settings = null;
            ofmlArticle = null;
            pcon2020Artical = null;

            return returnValue;
        }

        /// <summary>
        /// Renders one inserted article. It hides configured layers, updates the progress dialog,
        /// and exports the image for the profile camera. With ExportAllCameras it also exports one
        /// image per other planning camera. It then records commercial info and restores layers.
        /// Returns false when the main image could not be produced.
        /// </summary>
        public static async Task<bool> Render(string exportPathForArticle, GCPProfile selectedProfile, GCPConfigs selectedConfig, List<X3g.Plugin.DbEntity> tEntitiesImg, string articleCode, int actualVal, int maxVal)
        {
            bool bReturn = true;
            string snapImg = string.Empty;

            //hide layers

            if ((!string.IsNullOrEmpty(PluginMain.AppSettings.HideLayers)) || (PluginMain.artGeoMode == ArticleGeometryMode.ShowAs2DArticle))
            {
                // The current layer state is saved before hiding so it can be restored at the end;
                // 2D display mode triggers this even without configured hidden layers.
                PluginMain.AppSettings.Render.Layers = Utilities.Utils.SavePlannerLayers();

                HideLayers();
            }


            if (selectedConfig != null)
            {
                PluginMain.pelnezaDlg.labelManufact.Text = " (" + selectedConfig.Name + ") " + actualVal.ToString() + " / " + maxVal.ToString() + " : " + articleCode;
            }
            else
            {
                PluginMain.pelnezaDlg.labelManufact.Text = actualVal.ToString() + " / " + maxVal.ToString() + " : " + articleCode;
            }

            // Integer division happens before the conversion to double, so 1 of 3 shows "33 %". A
            // maxVal of 0 throws a DivideByZeroException here.
            double prozent = (actualVal * 100) / (maxVal);
            PluginMain.pelnezaDlg.labelArticle.Text = Math.Round(prozent).ToString() + " %";

            // completed work with this article
            PluginMain.pelnezaDlg.progressBar1.Maximum = maxVal;
            PluginMain.pelnezaDlg.progressBar1.Value = actualVal;

            Utilities.Utils.ActivatePerspectiveView();


            // if export all cams is enabled the the export uses all cameras ignoring it it is a preset or a default camera
            if (PluginMain.AppSettings.ExportAllCameras)
            {
                // A ViewFrom of 6 is logged as the default camera; any other value is logged with
                // the profile's camera name.
                if (selectedProfile.ViewFrom == 6)
                {
                    GlobalLog.LogInfo("* Rendering default camera");
                }
                else
                {
                    GlobalLog.LogInfo("* Rendering selected camera in profile: " + selectedProfile.CameraName);
                }
            }

            if (tEntitiesImg.Count > 0)
            {
                snapImg = await ExportImage(exportPathForArticle, selectedProfile, tEntitiesImg, articleCode);
            }




            // The preview is not updated once a stop has been granted.
            if (!PluginMain.AppSettings.Render.StopExportRequestGranted)
                Utilities.Utils.SetImage(PluginMain.pelnezaDlg.pictureBox_Preview, PluginMain.pelnezaDlg.lbl_Resolution, snapImg);

            if (string.IsNullOrEmpty(snapImg))
            {
                bReturn = false;
            }

            // if is a article export (not preset) and export all cameras is active 
            // this will be exported X-Times with all cameras of the planning
            // the current selected camera and the default camera are ignored
            if ((PluginMain.AppSettings.ExportAllCameras) & bReturn)
            {
                foreach (CameraEntity camEx in Planner.Document.Cameras.GetAllCameras())
                {
                    // export only if current camera name not same with the current camera in profile
                    // so the selected camera in profile is skipped and rendered next after this loop(AT)
                    if (camEx.Name != selectedProfile.CameraName)
                    {
                        GCPProfile tmpProfile = PluginMain.FProfileManager.CreateProfileFrom(selectedProfile, "tmp", false);
                        tmpProfile.ViewFrom = 10;
                        tmpProfile.CameraName = camEx.Name;

                        GlobalLog.LogInfo("* Rendering camera " + camEx.Name);

                        if (tEntitiesImg.Count > 0)
                        {
                            snapImg = await ExportImage(exportPathForArticle, tmpProfile, tEntitiesImg, articleCode);
                        }

                        if (!PluginMain.AppSettings.Render.StopExportRequestGranted)
                            Utilities.Utils.SetImage(PluginMain.pelnezaDlg.pictureBox_Preview, PluginMain.pelnezaDlg.lbl_Resolution, snapImg);

                        PluginMain.FProfileManager.DeleteProfile(tmpProfile.Name, false);
                        tmpProfile = null;
                    }
                }

            }


            // Commercial info is exported whether or not rendering succeeded; the method itself
            // returns early unless enabled.
            ExportCommercialInformation(exportPathForArticle, tEntitiesImg, articleCode);


            //restore layers
            if (!string.IsNullOrEmpty(PluginMain.AppSettings.Render.Layers))
            {
                Utilities.Utils.LoadPlannerLayers(PluginMain.AppSettings.Render.Layers);
                PluginMain.AppSettings.Render.Layers = string.Empty;
            }

            selectedProfile = null;

            return bReturn;
        }

        /// <summary>
        /// Yields to a background task that sleeps about 5 ms; any exception from that task is
        /// swallowed.
        /// </summary>
        public async static Task SkipRender()
        {
            try
            {
                await Task.Factory.StartNew(() => { Thread.Sleep(5); return; });
            }
            catch (Exception)
            {
                // right behavior
            }
        }

        /// <summary>
        /// Hides every layer named in the semicolon-separated HideLayers setting; names with no
        /// matching layer in the document are skipped silently.
        /// </summary>
        public static void HideLayers()
        {
            if (string.IsNullOrEmpty(PluginMain.AppSettings.HideLayers)) return;

            String[] lstLayers = PluginMain.AppSettings.HideLayers.Split(';');
            if (lstLayers.Count() == 0) return;

            foreach (string oneLayer in lstLayers)
            {
                Layer tempLayer = Planner.Document.Layers.GetLayer(oneLayer);
                if (tempLayer != null)
                {
                    tempLayer.SetVisible(false);
                }

            }
        }
    }


}
