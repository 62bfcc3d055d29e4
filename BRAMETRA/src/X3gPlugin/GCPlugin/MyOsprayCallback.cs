/*
 * Receives frames from the OSPRay renderer and writes them as image files next to the target path
 * given to the constructor. SetFramebuffer stores the latest buffer, size and pixel format;
 * UpdateFrame writes it as a progress image and FinishedRendering writes the final one under the
 * same name, so each write overwrites the last. RGBA16 and RGBA32 frames are written as EXR and
 * then converted by ImgMagick to the profile's JPG or PNG, while other formats are written
 * directly in that format. Each written name is published through PluginMain.AppSettings.Render,
 * and UpdateTaskProgress feeds step counts and stop requests into the same shared state.
 */
using BRAMETRA.Logging;
using BRAMETRA.X3gPlugin.GCPlugin.Utilities;
using System;
using System.IO;
using X3g.Plugin;

namespace BRAMETRA.X3gPlugin.GCPlugin
{
    internal class MyOsprayCallback : IRenderCallback
    {
        private static readonly ILogger Log = LoggingFramework.GetLogger("OSPRayCallback");

        /// <summary>
        /// Only the folder and base name of this path are used; the extension is replaced for each
        /// output format.
        /// </summary>
        private string mFilename;
        /// <summary>
        /// Latest frame from SetFramebuffer, held by reference and not copied; it is null before
        /// the first frame, after a zero-width frame and after FinishedRendering.
        /// </summary>
        private byte[] mBuffer;
        private PixelFormat mFormat;
        /// <summary>
        /// -1 means no frame has arrived yet; the size is only used while mBuffer is non-null.
        /// </summary>
        private int mWidth = -1;
        private int mHeight = -1;
        /// <summary>
        /// The profile's ImageFormat picks JPG or PNG output; only those two values are handled.
        /// </summary>
        private GCPProfile mProfile;

        /// <summary>
        /// Deletes any file already at the target path so a file left by an earlier run does not
        /// stay there.
        /// </summary>
        public MyOsprayCallback(GCPProfile profile, string filename)
        {
            mProfile = profile;
            mFilename = filename;

            if (File.Exists(mFilename))
            {
                File.Delete(mFilename);
            }
        }

        /// <summary>
        /// Writes the final image only when no error was reported and a frame is held. In every
        /// branch the buffer is cleared at the end.
        /// </summary>
        void IRenderCallback.FinishedRendering(bool pError)
        {
            if (!pError && mBuffer != null)
            {
                try
                {
                    using (var img = new Image(mWidth, mHeight, mFormat, mBuffer))
                    {
                        string tmpImgName = string.Empty;
                        // High-precision frames always go to EXR first, whatever the profile says,
                        // e.g. target view.jpg with an RGBA32 frame gives view.exr in the same
                        // folder.
                        if (mFormat == PixelFormat.RGBA16 || mFormat == PixelFormat.RGBA32)
                        {
                            tmpImgName = Path.Combine(Path.GetDirectoryName(mFilename), Path.GetFileNameWithoutExtension(mFilename) + ".exr");
                        }
                        else
                        {
                            if (mProfile.ImageFormat == (int)ImageFormat.JPG)
                            {
                                tmpImgName = Path.Combine(Path.GetDirectoryName(mFilename), Path.GetFileNameWithoutExtension(mFilename) + ".jpg");
                            }
                            else if (mProfile.ImageFormat == (int)ImageFormat.PNG)
                            {
                                tmpImgName = Path.Combine(Path.GetDirectoryName(mFilename), Path.GetFileNameWithoutExtension(mFilename) + ".png");
                            }
                        }

                        try
                        {
                            // The old file is deleted first because File.OpenWrite does not
                            // truncate, so a shorter new image would keep trailing bytes of the
                            // old one.
                            if (File.Exists(tmpImgName))
                            {
                                File.Delete(tmpImgName);
                            }

                            using (var outstram = File.OpenWrite(tmpImgName))
                            {
                                if (mFormat == PixelFormat.RGBA16 || mFormat == PixelFormat.RGBA32)
                                {
                                    img.ToStream(outstram, X3g.Plugin.ImageFormat.EXR);
                                }
                                else
                                {
                                    if (mProfile.ImageFormat == (int)ImageFormat.JPG)
                                    {
                                        img.ToStream(outstram, X3g.Plugin.ImageFormat.JPG);
                                    }
                                    else if (mProfile.ImageFormat == (int)ImageFormat.PNG)
                                    {
                                        img.ToStream(outstram, X3g.Plugin.ImageFormat.PNG);
                                    }
                                }
                            }

                            // The EXR written above becomes the input for ImgMagick, which
                            // receives the EXR path and the target extension.
                            if (mFormat == PixelFormat.RGBA16 || mFormat == PixelFormat.RGBA32)
                            {
                                if (mProfile.ImageFormat == (int)ImageFormat.JPG)
                                {
                                    ImgMagick.convertImageFromExrTo(tmpImgName, "jpg");
                                }
                                else if (mProfile.ImageFormat == (int)ImageFormat.PNG)
                                {
                                    ImgMagick.convertImageFromExrTo(tmpImgName, "png");
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // A write or conversion failure is only logged, and RenderedImgName
                            // below is still set to the intended name.
                            Log.LogError("* Exception thrown: " + e.Message);
                        }

                        // assign image to view so we can save it with transactions
                        PluginMain.AppSettings.Render.RenderedImgName = tmpImgName;
                    }
                }
                catch (Exception e1)
                {
                    // Failures outside the inner try, such as building the Image, end here and
                    // leave RenderedImgName unchanged.
                    Log.LogError("* Error: Can not write image file \"" + mFilename + "\". Exception thrown: " + e1.Message);
                }
            }
            else if (pError)
            {
                // Of the three branches, only this one calls FinishRendering.
                Log.LogError("* Error: Received error in FinishedRendering(pError = true), consult pCon.planner logs");
                // important to set the finish rendering var so the progress dialog can close
                PluginMain.AppSettings.Render.RenderOSPRay.FinishRendering();
            }
            else
            {
                // Reached when no error was reported but no usable frame is held, e.g. only
                // zero-width frames arrived.
                Log.LogError("* Error: Imagebuffer is nullptr");
            }
            // Drops the frame reference, so a later UpdateFrame logs an error instead of writing
            // the image again.
            mBuffer = null;
        }

        bool IRenderCallback.RequestRestart()
        {
            // Always declines a restart request.
            return false;
        }

        void IRenderCallback.SetFramebuffer(byte[] pBuffer, int pWidth, int pHeight, PixelFormat pFormat)
        {
            // A width of zero or less clears the held frame, so later writes are skipped; the
            // height is not checked.
            if (pWidth > 0)
            {
                mBuffer = pBuffer;
                mWidth = pWidth;
                mHeight = pHeight;
                mFormat = pFormat;
            }
            else
            {
                mBuffer = null;
            }
        }

        void IRenderCallback.StartRenderTask(int pNumSteps, int pTask, int pTaskCount)
        {
            // The current task's step count becomes the progress maximum; pTask and pTaskCount are
            // ignored.
            PluginMain.AppSettings.Render.StepsMax = pNumSteps;
        }

        /// <summary>
        /// Uses the same naming and conversion as FinishedRendering, so each progress image
        /// overwrites the previous one and the final result overwrites the last.
        /// </summary>
        void IRenderCallback.UpdateFrame()
        {
            if (mBuffer != null)
            {
                try
                {
                    // copy that can be overwritten by progress image creation
                    using (var img = new Image(mWidth, mHeight, mFormat, mBuffer))
                    {
                        string imgFileName = string.Empty;
                        if (mFormat == PixelFormat.RGBA16 || mFormat == PixelFormat.RGBA32)
                        {
                            imgFileName = Path.Combine(Path.GetDirectoryName(mFilename), Path.GetFileNameWithoutExtension(mFilename) + ".exr");
                        }
                        else
                        {
                            if (mProfile.ImageFormat == (int)ImageFormat.JPG)
                            {
                                imgFileName = Path.Combine(Path.GetDirectoryName(mFilename), Path.GetFileNameWithoutExtension(mFilename) + ".jpg");
                            }
                            else if (mProfile.ImageFormat == (int)ImageFormat.PNG)
                            {
                                imgFileName = Path.Combine(Path.GetDirectoryName(mFilename), Path.GetFileNameWithoutExtension(mFilename) + ".png");
                            }
                        }

                        // Unlike FinishedRendering, failures while writing a progress frame are
                        // dropped without logging.
                        try
                        {
                            if (File.Exists(imgFileName))
                            {
                                File.Delete(imgFileName);
                            }

                            using (var outstram = File.OpenWrite(imgFileName))
                            {
                                if (mFormat == PixelFormat.RGBA16 || mFormat == PixelFormat.RGBA32)
                                {
                                    img.ToStream(outstram, X3g.Plugin.ImageFormat.EXR);
                                }
                                else
                                {
                                    if (mProfile.ImageFormat == (int)ImageFormat.JPG)
                                    {
                                        img.ToStream(outstram, X3g.Plugin.ImageFormat.JPG);
                                    }
                                    else if (mProfile.ImageFormat == (int)ImageFormat.PNG)
                                    {
                                        img.ToStream(outstram, X3g.Plugin.ImageFormat.PNG);
                                    }
                                }
                            }

                            if (mFormat == PixelFormat.RGBA16 || mFormat == PixelFormat.RGBA32)
                            {
                                if (mProfile.ImageFormat == (int)ImageFormat.JPG)
                                {
                                    ImgMagick.convertImageFromExrTo(imgFileName, "jpg");
                                }
                                else if (mProfile.ImageFormat == (int)ImageFormat.PNG)
                                {
                                    ImgMagick.convertImageFromExrTo(imgFileName, "png");
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                        // assign image to view so we can show the progress in the app
                        PluginMain.AppSettings.Render.RenderedImgName = imgFileName;
                        // Runs after every frame even when the write failed, with RenderedImgName
                        // already set to the intended name.
                        Views.PELNEZAMain.StartTimerProgress();
                    }
                }
                catch (Exception)
                {
                    // do nothing, it happens because we are using a copy
                }
            }
            else
            {
                // Hit by frames that arrive before SetFramebuffer, after a zero-width frame or
                // after FinishedRendering.
                Log.LogError("* Error: Imagebuffer is nullptr");
            }
        }

        void IRenderCallback.UpdateTaskProgress(int pStep)
        {
            // StepsActual is measured against the StepsMax set in StartRenderTask.
            PluginMain.AppSettings.Render.StepsActual = pStep;
            Views.PELNEZAMain.StartTimerProgress();
            // Checked on every step: a Yes from Utils.CallStopDialog grants the stop and ends the
            // render through FinishRendering. Any other result clears StopExportRequested, so a
            // request answered No is dropped.
            if (Utils.CallStopDialog() == System.Windows.Forms.DialogResult.Yes)
            {                
                PluginMain.AppSettings.Render.StopExportRequestGranted = true;
                PluginMain.AppSettings.Render.RenderOSPRay.FinishRendering();
            }
            else
            {
                PluginMain.AppSettings.Render.StopExportRequested = false;
            }
        }
    }
}
