// Stand-in for the host program (the furniture planner): the plug-in base class and the application services it hands to a plug-in.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace X3g.Plugin
{
    #region Plugin

    /// <summary>
    /// Base class of a plug-in: the host creates the subclass, calls X3gInitialize, then X3gAction for its registered actions
    /// </summary>
    public abstract class Plugin
    {
        // one planner application: every plug-in sees the same document, articles, views and renderers
        private static readonly AppManager sApp = new AppManager();
        private static readonly Logger sLog = new Logger();
        private static readonly DocumentManager sDocument = new DocumentManager();
        private static readonly ArticleManager sArticles = new ArticleManager();
        private static readonly ViewManager sViewer = new ViewManager();
        private static readonly RendererManager sRenderers = new RendererManager();
        private static readonly GeometryManager sGeometry = new GeometryManager();

        private readonly ActionManager mActions = new ActionManager();

        public IActionManager X3gActions { get { return mActions; } }
        public IAppManager X3gApp { get { return sApp; } }
        public DocumentManager Document { get { return sDocument; } }
        public IArticleManager X3gArticles { get { return sArticles; } }
        public ViewManager Viewer { get { return sViewer; } }
        public RendererManager Renderers { get { return sRenderers; } }
        public GeometryManager Geometry { get { return sGeometry; } }
        public Logger Log { get { return sLog; } }

        public abstract string X3gGetGlobalIdentifier();
        public abstract string X3gGetName();
        public abstract string X3gGetVendor();
        public abstract string X3gGetDescription();
        public abstract string X3gGetVersion();
        public abstract bool X3gInitialize(string pPluginPath);

        public virtual void X3gFinalize()
        {
        }

        public abstract void X3gAction(string pActionKey, string pArguments);

        public virtual void X3gEvent(EventType pEventType, object pParameter)
        {
        }

        public virtual bool X3gSetWindowContent(Window pWindow)
        {
            return false;
        }
    }

    /// <summary> Events the host passes to X3gEvent </summary>
    public enum EventType
    {
        DocumentChanged
    }

    /// <summary> Window of the host that a plug-in may fill (X3gSetWindowContent) </summary>
    public class Window
    {
    }

    #endregion

    #region Actions

    public interface IActionManager
    {
        void RegisterAction(string pActionKey);
    }

    /// <summary> Actions registered by one plug-in; the host offers one command per key </summary>
    public class ActionManager : IActionManager
    {
        public List<string> Keys { get; } = new List<string>();

        public void RegisterAction(string pActionKey)
        {
            Keys.Add(pActionKey);
        }
    }

    #endregion

    #region Application

    public interface IAppManager
    {
        event EventHandler FeaturesChanged;
        bool IsFeatureEnabled(string pFeature);
        string GetFeatureInfo(string pFeature);
        IWin32Window GetMainWindow();
        void PopUpNotification(string pText);
    }

    /// <summary>
    /// Application services; the licence of every feature is refused here
    /// </summary>
    public class AppManager : IAppManager
    {
        /// <summary> The host main window (set by the host program) </summary>
        public IWin32Window MainWindow { get; set; }

        /// <summary> Raised when the licensed features change: never here, the licence stays refused </summary>
        public event EventHandler FeaturesChanged
        {
            add { }
            remove { }
        }

        public bool IsFeatureEnabled(string pFeature)
        {
            return false;
        }

        public string GetFeatureInfo(string pFeature)
        {
            return null;
        }

        public IWin32Window GetMainWindow()
        {
            return MainWindow;
        }

        /// <summary> Shows the text for a few seconds in a small window that does not take the focus </summary>
        public void PopUpNotification(string pText)
        {
            Form popUp = new Form();
            popUp.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            popUp.ShowInTaskbar = false;
            popUp.StartPosition = FormStartPosition.CenterScreen;
            popUp.ClientSize = new Size(320, 60);
            popUp.Controls.Add(new Label { Text = pText, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });

            Timer timer = new Timer { Interval = 3000 };
            timer.Tick += (sender, e) => { timer.Dispose(); popUp.Close(); };
            timer.Start();
            popUp.Show(MainWindow);
        }
    }

    /// <summary> Geometry services of the host (handed to the plug-in, not used by it) </summary>
    public class GeometryManager
    {
    }

    #endregion

    #region Log

    /// <summary>
    /// Log of the host; a plug-in may silence messages in the Logging event
    /// </summary>
    public class Logger
    {
        internal static Logger Host { get; private set; }

        public event EventHandler<LogEventArgs> Logging;

        public Logger()
        {
            Host = this;
        }

        internal void Write(string pMessage)
        {
            LogEventArgs args = new LogEventArgs(pMessage);
            Logging?.Invoke(this, args);
            if (!args.IsSilent)
            {
                Trace.WriteLine(pMessage, "X3g");
            }
        }
    }

    public class LogEventArgs : EventArgs
    {
        public string Message { get; private set; }
        public bool IsSilent { get; private set; }

        public LogEventArgs(string pMessage)
        {
            Message = pMessage;
        }

        public void SetSilent()
        {
            IsSilent = true;
        }
    }

    #endregion

    #region Message box

    /// <summary>
    /// Message boxes of the host; a plug-in may set its own implementation
    /// </summary>
    public static class MessageBox
    {
        public enum Icon
        {
            Information,
            Warning,
            Error,
            Question
        }

        public enum Button
        {
            Ok,
            Cancel,
            Yes,
            No
        }

        public static IMessageBox CustomMessageBox { get; set; }
    }

    public interface IMessageBox
    {
        int Show(MessageBox.Icon pIcon, string pText, string pButton0, string pButton1, string pButton2, int pDefaultButtonIdx, int pEscapeButtonIdx);
        MessageBox.Button Show(MessageBox.Icon pIcon, string pText, MessageBox.Button pButton0, MessageBox.Button pButton1, MessageBox.Button pButton2, int pDefaultButtonIdx, int pEscapeButtonIdx);
    }

    #endregion
}
