// Stand-in for the host program (the furniture planner): the OpenGL and OSPRay renderers. No real drawing:
// a rendered image has the requested size and is filled with the background.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace X3g.Plugin
{
    #region Renderers

    public class RendererManager
    {
        private readonly Dictionary<string, Renderer> mRenderers = new Dictionary<string, Renderer>
        {
            { "OSPRay", new Renderer() }
        };

        public OpenGLRenderer OpenGL { get; } = new OpenGLRenderer();

        /// <summary> The renderer with that name, null if the host has none </summary>
        public Renderer GetRenderer(string pName)
        {
            Renderer renderer;
            mRenderers.TryGetValue(pName, out renderer);
            return renderer;
        }
    }

    public class OpenGLRenderer
    {
        public ICamera Camera { get; } = new CameraEntity();
        public Color BackgroundColor { get; set; } = Color.White;

        public Image RenderImage(int pWidth, int pHeight, IList<DbEntity> pEntities)
        {
            return new Image(pWidth, pHeight, PixelFormat.RGBA8, Image.Fill(pWidth, pHeight, BackgroundColor));
        }
    }

    /// <summary>
    /// A progressive renderer: StartRendering runs its passes and reports them to the callback
    /// (StartRenderTask, then per pass SetFramebuffer, UpdateFrame, UpdateTaskProgress, at the end FinishedRendering).
    /// Settings (JSON): "passes" (number of passes), "backgroundType" ("Transparent" or a color background).
    /// </summary>
    public class Renderer
    {
        private string mSettings = "{\"passes\":4,\"shadowPlane\":false,\"backgroundFromView\":\"True\"}";
        private bool mFinish;

        public ICamera Camera { get; } = new CameraEntity();
        public IRenderCallback Callback { get; set; }

        public event EventHandler<RenderProgressChangedEventArgs> PassProgressChanged;

        public string WriteSettings()
        {
            return mSettings;
        }

        public void ReadSettings(string pSettings)
        {
            mSettings = pSettings;
        }

        public void StartRendering(int pWidth, int pHeight)
        {
            Match passes = Regex.Match(mSettings, "\"passes\"\\s*:\\s*(\\d+)");
            int steps = passes.Success ? int.Parse(passes.Groups[1].Value) : 1;
            bool transparent = Regex.IsMatch(mSettings, "\"backgroundType\"\\s*:\\s*\"Transparent\"");
            byte[] buffer = Image.Fill(pWidth, pHeight, transparent ? Color.Transparent : Color.White);

            mFinish = false;
            PassProgressChanged?.Invoke(this, new RenderProgressChangedEventArgs(0, true, false));
            Callback.StartRenderTask(steps, 0, 1);
            for (int step = 1; step <= steps && !mFinish; step++)
            {
                Callback.SetFramebuffer(buffer, pWidth, pHeight, PixelFormat.RGBA8);
                Callback.UpdateFrame();
                Callback.UpdateTaskProgress(step);
                PassProgressChanged?.Invoke(this, new RenderProgressChangedEventArgs(step * 100 / steps, false, false));
            }
            Callback.FinishedRendering(false);
            PassProgressChanged?.Invoke(this, new RenderProgressChangedEventArgs(100, false, true));
        }

        /// <summary> Ends the rendering after the current pass </summary>
        public void FinishRendering()
        {
            mFinish = true;
        }
    }

    public interface IRenderCallback
    {
        void StartRenderTask(int pNumSteps, int pTask, int pTaskCount);
        void SetFramebuffer(byte[] pBuffer, int pWidth, int pHeight, PixelFormat pFormat);
        void UpdateFrame();
        void UpdateTaskProgress(int pStep);
        void FinishedRendering(bool pError);
        bool RequestRestart();
    }

    public class RenderProgressChangedEventArgs : EventArgs
    {
        public int ProgressPercentage { get; private set; }
        public bool ProgressStarted { get; private set; }
        public bool ProgressFinished { get; private set; }

        public RenderProgressChangedEventArgs(int pPercentage, bool pStarted, bool pFinished)
        {
            ProgressPercentage = pPercentage;
            ProgressStarted = pStarted;
            ProgressFinished = pFinished;
        }
    }

    #endregion

    #region Images

    /// <summary> Pixel formats of a frame buffer: 8, 16 or 32 bits per channel, RGBA order </summary>
    public enum PixelFormat
    {
        RGBA8,
        RGBA16,
        RGBA32
    }

    public enum ImageFormat
    {
        JPG,
        PNG,
        EXR
    }

    /// <summary> A rendered image (RGBA, 8 bits per channel) </summary>
    public class Image : IDisposable
    {
        private readonly int mWidth;
        private readonly int mHeight;
        private readonly byte[] mBuffer;

        public Image(int pWidth, int pHeight, PixelFormat pFormat, byte[] pBuffer)
        {
            mWidth = pWidth;
            mHeight = pHeight;
            mBuffer = pBuffer;
        }

        /// <summary> Writes the image as JPEG or PNG (EXR is written only for float frame buffers, which the stand-in renderers never make) </summary>
        public void ToStream(Stream pStream, ImageFormat pFormat)
        {
            if (pFormat == ImageFormat.EXR)
            {
                throw new NotSupportedException("EXR");
            }

            using (Bitmap bitmap = new Bitmap(mWidth, mHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                // RGBA to the BGRA memory order of the bitmap
                byte[] bgra = new byte[mBuffer.Length];
                for (int i = 0; i < mBuffer.Length; i += 4)
                {
                    bgra[i] = mBuffer[i + 2];
                    bgra[i + 1] = mBuffer[i + 1];
                    bgra[i + 2] = mBuffer[i];
                    bgra[i + 3] = mBuffer[i + 3];
                }
                BitmapData data = bitmap.LockBits(new Rectangle(0, 0, mWidth, mHeight), ImageLockMode.WriteOnly, bitmap.PixelFormat);
                for (int row = 0; row < mHeight; row++)
                {
                    Marshal.Copy(bgra, row * mWidth * 4, data.Scan0 + row * data.Stride, mWidth * 4);
                }
                bitmap.UnlockBits(data);
                bitmap.Save(pStream, pFormat == ImageFormat.JPG ? System.Drawing.Imaging.ImageFormat.Jpeg : System.Drawing.Imaging.ImageFormat.Png);
            }
        }

        public void Dispose()
        {
        }

        /// <summary> RGBA buffer of one color </summary>
        internal static byte[] Fill(int pWidth, int pHeight, Color pColor)
        {
            byte[] buffer = new byte[pWidth * pHeight * 4];
            for (int i = 0; i < buffer.Length; i += 4)
            {
                buffer[i] = pColor.R;
                buffer[i + 1] = pColor.G;
                buffer[i + 2] = pColor.B;
                buffer[i + 3] = pColor.A;
            }
            return buffer;
        }
    }

    #endregion
}
