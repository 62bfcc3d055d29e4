using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using BRAMETRA.X3gPlugin.GCPlugin.Commands;
using Newtonsoft.Json;
using X3g.Plugin;
using Image = System.Drawing.Image;
using MessageBox = System.Windows.Forms.MessageBox;

namespace BRAMETRA.X3gPlugin.GCPlugin.Utilities
{
    public static partial class Utils
    {
        #region Strings and files

        /// <summary> Characters that are not allowed in a file name (on Windows) </summary>
        private static readonly char[] notAllowedChars = Path.GetInvalidFileNameChars().Union(new[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' }).ToArray();

        /// <summary>
        /// Replaces the characters that are not allowed in a file name with '_'
        /// </summary>
        public static string ReplaceNotAllowedChars(string text)
        {
            // Only these characters change, so "a/b:c" gives "a_b_c" while dots and spaces stay.
            foreach (char c in notAllowedChars)
            {
                text = text.Replace(c, '_');
            }
            return text;
        }

        /// <summary>
        /// Shortens a text with "..." so that it fits into the given width when drawn with the font
        /// </summary>
        public static string TrimStringToTextLength(string text, Font font, int width)
        {
            if (TextRenderer.MeasureText(text, font).Width <= width)
                return text;

            string trimmed = text;
            // Removes one character at a time until the text plus "..." fits. If even "..." is too
            // wide, the result is just "...".
            while (trimmed.Length > 0 && TextRenderer.MeasureText(trimmed + "...", font).Width > width)
            {
                trimmed = trimmed.Substring(0, trimmed.Length - 1);
            }
            return trimmed + "...";
        }

        /// <summary>
        /// Formats a variant code for file names: the hexadecimal MD5 hash of the code, empty for no code
        /// </summary>
        public static string GetFormatedVarCode(string varCode)
        {
            if (string.IsNullOrEmpty(varCode))
                return string.Empty;

            using (MD5 md5 = MD5.Create())
            {
                // BitConverter gives "AB-CD-..." in upper case. Without the dashes this is always
                // 32 hex characters, whatever the length or characters of the code, and the same
                // code always gives the same name.
                byte[] hash = md5.ComputeHash(Encoding.UTF8.GetBytes(varCode));
                return BitConverter.ToString(hash).Replace("-", string.Empty);
            }
        }

        /// <summary>
        /// Desktop folder of the user (the user folder where there is none)
        /// </summary>
        public static string GetDesktopDir()
        {
            string dir = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            if (!Directory.Exists(dir))
                dir = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            return dir;
        }

        /// <summary>
        /// Export folder of an article: the manufacturer and program folders in the export path,
        /// for OBX projects the folder of the project in "OBX-Export" (where the OBX file is copied)
        /// </summary>
        public static string GetExportPath(GCPMan catEntry, GCPSettings settings)
        {
            if (settings.ProjectType == PRJType.OBX)
            {
                // OBX exports do not use catEntry; only the manufacturer and program folder names
                // are cleaned, not ExportPath.
                return Path.Combine(settings.ExportPath, "OBX-Export", Path.GetFileNameWithoutExtension(settings.ProjectFile));
            }
            return Path.Combine(settings.ExportPath, ReplaceNotAllowedChars(catEntry.manufacturer), ReplaceNotAllowedChars(catEntry.program));
        }

        #endregion

        #region Dialog

        /// <summary>
        /// Draws the frame of a panel
        /// </summary>
        public static void SetOutlineColor(PaintEventArgs e, Rectangle rect)
        {
            ControlPaint.DrawBorder(e.Graphics, rect, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        /// <summary>
        /// Shows an image file in the preview, scaled to fit, and its resolution
        /// </summary>
        public static void SetImage(PictureBox pictureBox, Label label, string imageFile)
        {
            if (string.IsNullOrEmpty(imageFile) || !File.Exists(imageFile))
            {
                ClearImage(pictureBox, label);
                return;
            }

            try
            {
                // read from a stream, so the file stays free for the export
                using (FileStream stream = new FileStream(imageFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                using (Image image = Image.FromStream(stream))
                {
                    // The scale is capped at 1, so images are only shrunk, never enlarged.
                    // Example: a 200x100 box and an 800x200 image give min(0.25, 0.5) = 0.25, a
                    // 200x50 preview.
                    double scale = Math.Min(1.0, Math.Min((double)pictureBox.Width / image.Width, (double)pictureBox.Height / image.Height));
                    // The preview is a new bitmap, so it outlives the image and stream disposed
                    // below. Math.Max keeps each side at least 1 pixel.
                    Bitmap preview = new Bitmap(image, Math.Max(1, (int)(image.Width * scale)), Math.Max(1, (int)(image.Height * scale)));

                    // Disposes the old preview before the new one is set.
                    ClearImage(pictureBox, label);
                    pictureBox.Image = preview;
                    // The label shows the size of the file's image, not of the preview.
                    label.Text = Res.Res.sMsg_Profile_Resolution + ": " + image.Width + " x " + image.Height;
                }
            }
            catch (Exception)
            {
                // the image is still being written by the renderer: the preview keeps the last one
            }
        }

        /// <summary>
        /// Clears the preview and its resolution
        /// </summary>
        public static void ClearImage(PictureBox pictureBox, Label label)
        {
            // The image is detached before it is disposed, so the PictureBox never paints a
            // disposed image.
            Image image = pictureBox.Image;
            pictureBox.Image = null;
            if (image != null)
                image.Dispose();

            label.Text = string.Empty;
        }

        /// <summary>
        /// Asks the user whether the export has to stop, once a stop was requested
        /// </summary>
        /// <returns>Yes if the export stops, No if it goes on (or no stop was requested)</returns>
        public static DialogResult CallStopDialog()
        {
            Rendering render = PluginMain.AppSettings.Render;

            if (!render.StopExportRequested)
                return DialogResult.No;
            // Once the user has agreed to stop, later calls return Yes without asking again.
            if (render.StopExportRequestGranted)
                return DialogResult.Yes;

            // No is the default button, so Enter keeps the export running.
            DialogResult result = MessageBox.Show(Res.Res.sMsg_Export_CancelQuestion, Res.Res.sMsg_Menu_Export, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (result == DialogResult.Yes)
            {
                render.StopExportRequestGranted = true;
            }
            else
            {
                // Answering No clears the request, so later calls return No until a new stop is
                // requested.
                render.StopExportRequested = false;
            }
            return result;
        }

        #endregion

        #region Profiles

        /// <summary>
        /// Render styles of the planner (the profile keeps the index)
        /// </summary>
        public static IList<IRenderStyle> GetRenderStyles()
        {
            return Planner.Viewer.GetRenderStyles();
        }

        /// <summary>
        /// Creates in the planning the cameras kept in the profiles, so the view list offers them
        /// </summary>
        public static void GetCamerasFromProfiles()
        {
            // Without an open project, the global profiles are used.
            bool globalProfile = !PluginMain.AppSettings.IsProjectOpened();
            foreach (string profile in PluginMain.FProfileManager.Profiles)
            {
                PluginMain.FProfileManager.CreateCameras(PluginMain.FProfileManager.LoadProfile(profile, globalProfile), globalProfile);
            }
        }

        /// <summary>
        /// Saves the profiles with the cameras of the planning
        /// </summary>
        public static void SaveProfiles()
        {
            bool globalProfile = !PluginMain.AppSettings.IsProjectOpened();
            foreach (string profile in PluginMain.FProfileManager.Profiles)
            {
                PluginMain.FProfileManager.SaveProfile(PluginMain.FProfileManager.LoadProfile(profile, globalProfile), globalProfile);
            }
        }

        #endregion

        #region Planning

        /// <summary>
        /// Keeps the articles of a list of entities (the ones to render)
        /// </summary>
        public static List<DbEntity> FilterEntities(IList<DbEntity> entities)
        {
            return entities.Where(entity => Planner.Articles.IsArticle(entity.Id)).ToList();
        }

        /// <summary>
        /// Moves an inserted article so that the insert point (0,0) lies at its left, middle or right
        /// (setting InsertPosition: "7" left, "8" middle, "9" right)
        /// </summary>
        public static DbEntity MoveEntityToPosition(DbEntity entity)
        {
            GeVec3d min, max;
            if (!entity.GetExtents(out min, out max))
                return entity;

            // Any InsertPosition other than "8" or "9" counts as left. Example: extents -50..150
            // with "8" give x = 50; moving by -50 gives -100..100.
            double x = min.x;
            if (PluginMain.AppSettings.InsertPosition == "8")
                x = (min.x + max.x) / 2;
            else if (PluginMain.AppSettings.InsertPosition == "9")
                x = max.x;

            // An entity already at its position, or without extents, is not moved.
            if (x != 0)
                entity.Move(new GeVec3d(-x, 0, 0));

            return entity;
        }

        /// <summary>
        /// Switches the perspective projection on in the active view of the planner
        /// </summary>
        public static void ActivatePerspectiveView()
        {
            Planner.Viewer.SelectedView.Camera.Projection = CameraProjection.Perspective;
            Planner.Viewer.RenderFrame();
        }

        /// <summary>
        /// Keeps the cameras of the planning (to put them back after a new or loaded planning)
        /// </summary>
        /// <returns>The cameras as JSON text</returns>
        public static string SavePlannerCameras()
        {
            List<CameraInfo> cameras = new List<CameraInfo>();
            foreach (CameraEntity camera in Planner.Document.Cameras.GetAllCameras())
            {
                GeVec3d eye, center, up;
                camera.GetLookAt(out eye, out center, out up);
                cameras.Add(new CameraInfo
                {
                    Name = camera.Name,
                    DofAperture = camera.DofAperture,
                    DofDistance = camera.DofDistance,
                    DofEnabled = camera.DofEnabled,
                    YMag = camera.YMag,
                    Fov = camera.Fov,
                    Projection = camera.Projection,
                    Eye = eye,
                    Center = center,
                    Up = up
                });
            }
            return JsonConvert.SerializeObject(cameras);
        }

        /// <summary>
        /// Puts back the cameras kept by SavePlannerCameras (creating the missing ones)
        /// </summary>
        public static void LoadPlannerCameras(string cameras)
        {
            if (string.IsNullOrEmpty(cameras))
                return;

            foreach (CameraInfo info in JsonConvert.DeserializeObject<List<CameraInfo>>(cameras))
            {
                // Cameras are matched by name; a new one is created only when no camera has the
                // name. Cameras not in the list are left as they are.
                CameraEntity camera = Planner.Document.Cameras.GetCameraByName(info.Name);
                if (camera == null)
                {
                    camera = Planner.Document.Cameras.CreateCamera();
                    camera.Name = info.Name;
                }
                camera.SetLookAt(info.Eye, info.Center, info.Up);
                camera.DofAperture = info.DofAperture;
                camera.DofDistance = info.DofDistance;
                camera.DofEnabled = info.DofEnabled;
                camera.YMag = info.YMag;
                camera.Fov = info.Fov;
                camera.Projection = info.Projection;
            }
        }

        /// <summary>
        /// Keeps the visibility of the layers of the planning
        /// </summary>
        /// <returns>The layers as JSON text</returns>
        public static string SavePlannerLayers()
        {
            List<LayerInfo> layers = new List<LayerInfo>();
            foreach (Layer layer in Planner.Document.Layers.GetAllLayers())
            {
                layers.Add(new LayerInfo { Name = layer.Name, Visible = layer.IsVisible });
            }
            return JsonConvert.SerializeObject(layers);
        }

        /// <summary>
        /// Puts back the visibility of the layers kept by SavePlannerLayers
        /// </summary>
        public static void LoadPlannerLayers(string layers)
        {
            foreach (LayerInfo info in JsonConvert.DeserializeObject<List<LayerInfo>>(layers))
            {
                Layer layer = Planner.Document.Layers.GetLayer(info.Name);
                // Saved layers that are no longer in the planning are skipped.
                if (layer != null)
                    layer.SetVisible(info.Visible);
            }
        }

        /// <summary>
        /// Shows or hides the 2D layers of the planning (the layers named with "2D")
        /// </summary>
        public static void Switch2DLayers(bool visible)
        {
            foreach (Layer layer in Planner.Document.Layers.GetAllLayers().Where(l => Is2DLayer(l)))
            {
                layer.SetVisible(visible);
            }
        }

        /// <summary>
        /// Shows or hides the 3D layers of the planning (all but the 2D layers)
        /// </summary>
        public static void Switch3DLayers(bool visible)
        {
            foreach (Layer layer in Planner.Document.Layers.GetAllLayers().Where(l => !Is2DLayer(l)))
            {
                layer.SetVisible(visible);
            }
        }

        private static bool Is2DLayer(Layer layer)
        {
            // Case-insensitive substring test, so "Plan 2d" counts as a 2D layer as well.
            return layer.Name.IndexOf("2D", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        #endregion

        #region Camera

        /// <summary>
        /// Builds the camera for the view of a profile: a camera of the planning (ViewFrom > 6),
        /// the camera kept in the profile (ViewFrom 6, fitted to the articles with ZoomToExtents)
        /// or a view of the articles from the front, left, right, above, top left or top right (ViewFrom 0 to 5).
        /// For a profile with the longest edge only (no fixed resolution) it sets the width and height of the image.
        /// </summary>
        public static ICamera GetCameraViewFromProfile(GCPProfile profile, List<DbEntity> entities)
        {
            GeVec3d eye = profile.EyeCamera;
            GeVec3d center = profile.CenterCamera;
            GeVec3d up = profile.UpCamera;
            double fov = profile.FovCamera;
            double yMag = profile.YMagCamera;
            bool fit = profile.ZoomToExtents;

            // With ViewFrom > 6 but no camera of that name, the profile camera below is used. If
            // its eye equals its center, the top-left view is used instead.
            CameraEntity plannerCamera = profile.ViewFrom > 6 ? Planner.Document.Cameras.GetCameraByName(profile.CameraName) : null;
            if (plannerCamera != null)
            {
                plannerCamera.GetLookAt(out eye, out center, out up);
                fov = plannerCamera.Fov;
                yMag = plannerCamera.YMag;
                // A planner camera is used as it is, but the image size is still derived from the
                // extents seen from it.
                fit = false;
            }
            else if (profile.ViewFrom < 6 || Length(Sub(eye, center)) == 0)
            {
                // direction from the articles to the eye: front, left, right, above, top left, top right (z up, front towards -y)
                double[][] directions = { new double[] { 0, -1, 0 }, new double[] { -1, 0, 0 }, new double[] { 1, 0, 0 }, new double[] { 0, 0, 1 }, new double[] { -1, -1, 1 }, new double[] { 1, -1, 1 } };
                // ViewFrom 6 or above only gets here with eye equal to center, and then falls back
                // to index 4 (top left). The vectors are not unit length; they are normalized
                // below.
                double[] d = directions[profile.ViewFrom < 6 ? profile.ViewFrom : 4];
                center = new GeVec3d(0, 0, 0);
                eye = new GeVec3d(d[0], d[1], d[2]);
                // Looking straight down, a z up vector would be parallel to the view direction.
                // The cross product would then be zero and Normalize would give NaN, so +y is used
                // as up.
                up = profile.ViewFrom == 3 ? new GeVec3d(0, 1, 0) : new GeVec3d(0, 0, 1);
                fit = true;
            }

            // extents of the articles seen from the camera
            GeVec3d min, max;
            if (GetExtents(entities, out min, out max))
            {
                // dir and right are unit vectors at right angles, so upView is a unit vector too.
                GeVec3d dir = Normalize(Sub(eye, center));
                GeVec3d right = Normalize(Cross(up, dir));
                GeVec3d upView = Cross(dir, right);
                GeVec3d mid = new GeVec3d((min.x + max.x) / 2, (min.y + max.y) / 2, (min.z + max.z) / 2);

                double halfWidth = 0, halfHeight = 0, depth = 0;
                // Projects the 8 box corners on the view axes. halfWidth and halfHeight are the
                // largest sideways offsets from mid; depth is how far the box reaches from mid
                // toward the eye.
                foreach (double cx in new[] { min.x, max.x })
                    foreach (double cy in new[] { min.y, max.y })
                        foreach (double cz in new[] { min.z, max.z })
                        {
                            GeVec3d corner = new GeVec3d(cx - mid.x, cy - mid.y, cz - mid.z);
                            halfWidth = Math.Max(halfWidth, Math.Abs(Dot(corner, right)));
                            halfHeight = Math.Max(halfHeight, Math.Abs(Dot(corner, upView)));
                            depth = Math.Max(depth, Dot(corner, dir));
                        }

                // A fixed resolution keeps Width and Height; otherwise the profile itself is
                // changed. Example: MaxRes 1000, halfWidth 2, halfHeight 1 give a 1000 x 500
                // image.
                if (!profile.FixedResolution && halfWidth > 0 && halfHeight > 0)
                {
                    if (halfWidth >= halfHeight)
                    {
                        profile.Width = profile.MaxRes;
                        profile.Height = Math.Max(1, (int)Math.Round(profile.MaxRes * halfHeight / halfWidth));
                    }
                    else
                    {
                        profile.Height = profile.MaxRes;
                        profile.Width = Math.Max(1, (int)Math.Round(profile.MaxRes * halfWidth / halfHeight));
                    }
                }

                if (fit)
                {
                    double aspect = (double)profile.Width / profile.Height;
                    // The half height the view must show so that both the width and the height fit
                    // the image aspect.
                    double halfView = Math.Max(halfHeight, halfWidth / aspect);
                    // fov is in degrees; fov * PI / 360 is half the angle in radians. Adding depth
                    // fits the front of the box, not its middle. Example: fov 60, halfView 1,
                    // depth 0.5 give 0.5 + 1 / tan 30° ≈ 2.23.
                    double distance = depth + halfView / Math.Tan(fov * Math.PI / 360);

                    center = mid;
                    eye = new GeVec3d(mid.x + dir.x * distance, mid.y + dir.y * distance, mid.z + dir.z * distance);
                    up = upView;
                    // The orthographic view shows yMag in height, so twice the half view.
                    yMag = 2 * halfView;
                }
            }

            // This is the renderer's own camera, so each call overwrites the view set by the
            // previous one.
            ICamera camera = Planner.Renderer.OpenGL.Camera;
            camera.SetLookAt(eye, center, up);
            camera.Fov = fov;
            camera.YMag = yMag;
            camera.Projection = profile.Orthographic ? CameraProjection.Orthographic : CameraProjection.Perspective;
            return camera;
        }

        /// <summary>
        /// Bounding box of entities
        /// </summary>
        private static bool GetExtents(List<DbEntity> entities, out GeVec3d min, out GeVec3d max)
        {
            // Entities without extents are skipped. With none left, the result is false and min
            // and max stay zero vectors.
            bool found = false;
            min = new GeVec3d();
            max = new GeVec3d();
            foreach (DbEntity entity in entities)
            {
                GeVec3d entityMin, entityMax;
                if (!entity.GetExtents(out entityMin, out entityMax))
                    continue;

                // The first entity with extents sets the box; later ones only widen it.
                min = found ? new GeVec3d(Math.Min(min.x, entityMin.x), Math.Min(min.y, entityMin.y), Math.Min(min.z, entityMin.z)) : entityMin;
                max = found ? new GeVec3d(Math.Max(max.x, entityMax.x), Math.Max(max.y, entityMax.y), Math.Max(max.z, entityMax.z)) : entityMax;
                found = true;
            }
            return found;
        }

        private static GeVec3d Sub(GeVec3d a, GeVec3d b)
        {
            return new GeVec3d(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        private static double Dot(GeVec3d a, GeVec3d b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }

        private static GeVec3d Cross(GeVec3d a, GeVec3d b)
        {
            return new GeVec3d(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }

        private static double Length(GeVec3d a)
        {
            return Math.Sqrt(Dot(a, a));
        }

        private static GeVec3d Normalize(GeVec3d a)
        {
            double length = Length(a);
            // A zero-length vector gives NaN components. The eye == center check above keeps this
            // from happening for the view direction.
            return new GeVec3d(a.x / length, a.y / length, a.z / length);
        }

        #endregion
    }
}
