using System;
using System.IO;
using System.Runtime.InteropServices;
using BRAMETRA.Logging;
using ImageMagick;

namespace BRAMETRA.X3gPlugin.GCPlugin.Utilities
{
    /// <summary>
    /// Image post-processing of the exported images with ImageMagick
    /// </summary>
    internal static class ImgMagick
    {
        private static readonly ILogger GlobalLog = LoggingFramework.GetLogger("ImgMagick");

        /// <summary>
        /// dlopen flag: resolve every symbol when the library loads rather than on first call.
        /// </summary>
        private const int RTLD_NOW = 0x2;
        /// <summary>
        /// dlopen flag: the library's own symbols take precedence over those already loaded in the
        /// process, so it keeps its own GLib.
        /// </summary>
        private const int RTLD_DEEPBIND = 0x8;

        [DllImport("libdl.so.2")]
        private static extern IntPtr dlopen(string fileName, int flags);

        /// <summary>
        /// On Linux the native ImageMagick library carries its own GLib: loaded after System.Drawing (libgdiplus),
        /// it would bind to the GLib already in the process and abort. Loading it first with its own symbols
        /// (RTLD_DEEPBIND) avoids that; Magick.NET then gets this library. Only the file of the machine's architecture loads.
        /// </summary>
        static ImgMagick()
        {
            // On Windows nothing is preloaded and Magick.NET loads its native library in the usual
            // way.
            if (Environment.OSVersion.Platform != PlatformID.Unix) return;

            try
            {
                // The native files are expected in the directory of the Magick.NET assembly.
                string dir = Path.GetDirectoryName(typeof(MagickImage).Assembly.Location);
                foreach (string arch in new[] { "x64", "arm64" })
                {
                    // dlopen reports failure by returning a null handle rather than by throwing,
                    // so the file for the other architecture is skipped silently. The catch only
                    // sees errors from the call itself, such as libdl.so.2 not being found.
                    dlopen(Path.Combine(dir, "Magick.Native-Q8-" + arch + ".dll"), RTLD_NOW | RTLD_DEEPBIND);
                }
            }
            catch (Exception ex)
            {
                GlobalLog.LogError("* Error loading ImageMagick : " + ex.Message);
            }
        }

        /// <summary>
        /// Scales an image rendered bigger (for a better quality) back to the size of the profile.
        /// </summary>
        /// <param name="imageFile">The rendered image, overwritten.</param>
        /// <param name="profile">The profile with the wanted width and height.</param>
        public static void scaleImageToOriginal(string imageFile, GCPProfile profile)
        {
            if (!File.Exists(imageFile)) return;

            try
            {
                using (MagickImage image = new MagickImage(imageFile))
                {
                    // When the size already matches, the file is left unchanged and is not
                    // rewritten.
                    if (image.Width == profile.Width && image.Height == profile.Height) return;

                    MagickGeometry size = new MagickGeometry((uint)profile.Width, (uint)profile.Height);
                    // Forces the exact profile size even if the aspect ratio changes. For example,
                    // 2000x1000 becomes exactly 800x600. Without this, Resize would fit the image
                    // inside the box and keep the aspect ratio.
                    size.IgnoreAspectRatio = true;
                    image.Resize(size);
                    // The file is overwritten in place. On any error the caller keeps the unscaled
                    // file, because the error is only logged.
                    image.Write(imageFile);
                }
            }
            catch (Exception ex)
            {
                GlobalLog.LogError("* Error scaling image " + imageFile + " : " + ex.Message);
            }
        }

        /// <summary>
        /// Reduces the file size of an exported image (lossless compression).
        /// </summary>
        /// <param name="imageFile">The image file (JPG or PNG), overwritten.</param>
        public static void ReduceImageSize(string imageFile)
        {
            if (!File.Exists(imageFile)) return;

            try
            {
                ImageOptimizer optimizer = new ImageOptimizer();
                optimizer.OptimalCompression = true;
                // Formats the optimizer does not support are left as they are.
                if (optimizer.IsSupported(imageFile))
                {
                    optimizer.LosslessCompress(imageFile);
                }
            }
            catch (Exception ex)
            {
                GlobalLog.LogError("* Error reducing image size " + imageFile + " : " + ex.Message);
            }
        }

        /// <summary>
        /// Converts an EXR image written by the OSPRay renderer to the image format of the profile.
        /// The converted image gets the same name with the new extension; the EXR file is deleted.
        /// </summary>
        /// <param name="exrFile">The EXR image.</param>
        /// <param name="format">"jpg" or "png".</param>
        public static void convertImageFromExrTo(string exrFile, string format)
        {
            // For example, "out/img.exr" with "png" gives "out/img.png".
            string imageFile = Path.ChangeExtension(exrFile, format);

            // Unlike the other methods, errors here propagate to the caller. The EXR file is
            // deleted only after a successful write, so it is kept on failure.
            using (MagickImage image = new MagickImage(exrFile))
            {
                if (format == "jpg")
                {
                    image.BackgroundColor = MagickColors.White;
                    // JPEG has no alpha channel, so transparent pixels are flattened onto the
                    // white background set above.
                    image.Alpha(AlphaOption.Remove);
                    image.Write(imageFile, MagickFormat.Jpeg);
                }
                else
                {
                    // Any value other than exactly "jpg" (the comparison is case-sensitive) is
                    // written as PNG.
                    image.Write(imageFile, MagickFormat.Png);
                }
            }

            File.Delete(exrFile);
        }
    }
}
