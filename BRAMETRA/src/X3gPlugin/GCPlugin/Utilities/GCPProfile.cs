using System;
using X3G = X3g.Plugin;

namespace BRAMETRA.X3gPlugin.GCPlugin.Utilities
{
    /// <summary>
    /// Image settings of a profile (kept as .ini file by the ProfileManager)
    /// </summary>
    public class GCPProfile
    {
        #region Renderers
        /// <summary> Values of Renderer (index in the renderer list) </summary>
        public enum GCPRenderers
        {
            /// <summary>
            /// Renderer stores the index, so OpenGL is 0 and OSPRay is 1. Reordering would change
            /// the meaning of stored profiles.
            /// </summary>
            OpenGL,
            OSPRay
        }
        #endregion

        public string Name { get; set; }
        public bool Predefined { get; set; }
        public bool Saved { get; set; }

        public int Renderer { get; set; }
        public int ViewFrom { get; set; }
        public string CameraName { get; set; }
        public int RenderStyle { get; set; }
        public int ImageFormat { get; set; }
        public bool Transparent { get; set; }
        public bool FixedResolution { get; set; }
        public int MaxRes { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool ZoomToExtents { get; set; }
        public int ZoomFactor { get; set; }
        public bool TrueToScale { get; set; }
        public int GravitySpace { get; set; }
        public bool ShadowPlaneEnabled { get; set; }
        public bool Orthographic { get; set; }

        public X3G.GeVec3d EyeCamera { get; set; }
        public X3G.GeVec3d CenterCamera { get; set; }
        public X3G.GeVec3d UpCamera { get; set; }
        public double YMagCamera { get; set; }
        public double FovCamera { get; set; }

        /// <summary>
        /// Initializes a new profile with the default settings (the ones ProfileManager.LoadProfile falls back to).
        /// </summary>
        public GCPProfile()
        {
            Name = String.Empty;
            Predefined = false;
            Saved = true;

            Renderer = (int)GCPRenderers.OpenGL;
            ViewFrom = 4;
            CameraName = Res.Res.sMsg_ImageViewFromTopLeft;
            RenderStyle = 5;
            ImageFormat = 0;
            Transparent = false;
            FixedResolution = true;
            MaxRes = 2000;
            Width = 400;
            Height = 400;
            ZoomToExtents = true;
            ZoomFactor = 5;
            TrueToScale = true;
            GravitySpace = 10;
            ShadowPlaneEnabled = false;
            Orthographic = false;

            EyeCamera = new X3G.GeVec3d();
            CenterCamera = new X3G.GeVec3d();
            UpCamera = new X3G.GeVec3d();
            YMagCamera = 1;
            FovCamera = 43.6;
        }

        /// <summary>
        /// Initializes a predefined profile (PluginMain.predefinedProfiles) with its settings.
        /// </summary>
        /// <param name="profileName">Name of the predefined profile.</param>
        public GCPProfile(string profileName) : this()
        {
            Name = profileName;
            Predefined = true;

            if (profileName == Res.Res.sMsg_DefaultProfile1)
            {
                // Hidden line - Orthographic
                RenderStyle = 1;
                Orthographic = true;
            }
            else if (profileName == Res.Res.sMsg_DefaultProfile2)
            {
                // Photorealistic - Perspective
                Renderer = (int)GCPRenderers.OSPRay;
            }
            else if (profileName == Res.Res.sMsg_DefaultProfile3)
            {
                // Photorealistic - Variable aspect ratio: only the longest edge is fixed
                Renderer = (int)GCPRenderers.OSPRay;
                // With FixedResolution off, only the longest edge is fixed, so the aspect ratio
                // follows the model.
                FixedResolution = false;
            }
        }
    }
}
