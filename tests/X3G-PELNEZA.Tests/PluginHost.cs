using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;

using BRAMETRA.X3gPlugin.GCPlugin;
using BRAMETRA.X3gPlugin.GCPlugin.Utilities;
using BRAMETRA.X3gPlugin.GCPlugin.Views;

namespace X3GPELNEZA.Tests
{
    /// <summary>
    /// Starts the plug-in on the host stand-in as the host does (new PluginMain, X3gInitialize), behind the licence
    /// check, with its folders in a temporary folder, and runs the window tests on one UI thread.
    /// </summary>
    public static class PluginHost
    {
        /// <summary> The tests that use the plug-in's static state run one after another. </summary>
        public const string Collection = "Plug-in";

        /// <summary>
        /// Steps for the UI thread, taken in the order Run adds them.
        /// </summary>
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();

        /// <summary>
        /// A new folder for each test run, so runs never share profile or project files.
        /// </summary>
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "pelneza-tests-" + Guid.NewGuid().ToString("N"));

        public static PluginMain Plugin;

        private static Thread uiThread;

        private static void Start()
        {
            // One thread for all tests: controls can only be used on the thread that made them.
            uiThread = new Thread(() =>
            {
                // as on the host's UI thread, background work reports back to this thread
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                foreach (Action action in work.GetConsumingEnumerable()) action();
            });
            // Adding never completes, so the loop waits forever; as a background thread it does
            // not keep the test process alive.
            uiThread.IsBackground = true;
            // Windows Forms dialogs and drag and drop need a single-threaded apartment.
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.Start();

            // uiThread is set by now, so this Run does not start a second thread. The folders are
            // set before the plug-in starts, so it works in the temporary folder.
            Run(() =>
            {
                PluginMain.mPELNEZAFolder = Root;
                PluginMain.mExportFolder = Path.Combine(Root, "Export");
                PluginMain.mProjectsFolder = Path.Combine(Root, "Projects");
                PluginMain.mGlobalProfiles = Path.Combine(Root, "Profiles");
                PluginMain.mVarFolder = Path.Combine(Root, "var");
                PluginMain.AppSettings = new GCPSettings();

                // The answering starts before the plug-in, so dialogs shown while it starts are
                // answered too.
                StartAnswering();
                Plugin = new PluginMain();
                Plugin.X3gInitialize(Path.GetDirectoryName(typeof(PluginMain).Assembly.Location));
            });
        }

        /// <summary>
        /// After a timeout the thread may still be in that step, and every later step would wait
        /// behind it, so later steps fail at once.
        /// </summary>
        private static bool stuck;

        /// <summary> Runs the action on the UI thread and waits for it; its exception is thrown here, and a step that does not end fails. </summary>
        public static void Run(Action action)
        {
            if (uiThread == null) Start();
            if (stuck) throw new TimeoutException("the UI thread is still in an earlier step");
            // Captured so that rethrowing on the test thread keeps the original stack trace.
            ExceptionDispatchInfo error = null;
            var done = new ManualResetEventSlim();
            work.Add(() =>
            {
                try { action(); }
                catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                finally { done.Set(); }
            });
            if (!done.Wait(TimeSpan.FromMinutes(2)))
            {
                stuck = true;
                throw new TimeoutException("the step did not end on the UI thread");
            }
            // Rethrown only after the step has ended, on the calling thread.
            error?.Throw();
        }

        /// <summary> Opens the main window as the licensed action does (PluginMain.OpenGCWindow). </summary>
        public static PELNEZAMain OpenMainWindow()
        {
            PluginMain.pelnezaDlg = new PELNEZAMain();
            PluginMain.pelnezaDlg.Show();
            // Lets the messages queued by showing the window run before the test uses it.
            Application.DoEvents();
            return PluginMain.pelnezaDlg;
        }

        /// <summary> Closes the main window without questions. </summary>
        public static void CloseMainWindow()
        {
            if (PluginMain.pelnezaDlg == null) return;
            // Marked saved, so closing asks nothing.
            PluginMain.AppSettings.SetSaved(true);
            PluginMain.pelnezaDlg.Close();
            // Cleared so CloseMainWindow is a no-op until a window is opened again.
            PluginMain.pelnezaDlg = null;
            Application.DoEvents();
        }

        /// <summary> Answers each modal dialog other than a message box while it is shown. </summary>
        public static Action<Form> Dialogs;

        /// <summary> The answer given to message boxes, and their texts. </summary>
        public static DialogResult MessageAnswer = DialogResult.OK;
        public static readonly List<string> Messages = new List<string>();

        private static System.Windows.Forms.Timer answering;

        private static void StartAnswering()
        {
            // Ticks still come while a modal dialog runs its own message loop, so a dialog is
            // answered while the click that opened it has not returned.
            answering = new System.Windows.Forms.Timer { Interval = 50 };
            answering.Tick += (s, e) =>
            {
                // Copied first, because answering closes forms and so changes OpenForms.
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (!form.Visible || !form.Modal) continue;
                    // The message box class and its text field are private to the Windows Forms
                    // implementation, so they are reached by name; if the field is missing,
                    // GetValue throws a NullReferenceException.
                    if (form.GetType().Name == "MessageBoxForm")
                    {
                        Messages.Add((string)form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form));
                        // Setting DialogResult on a modal form closes it.
                        form.DialogResult = MessageAnswer;
                    }
                    else if (Dialogs != null)
                    {
                        Dialogs(form);
                    }
                }
            };
            answering.Start();
        }

        /// <summary> Forgets the answers and texts of the last test. </summary>
        public static void Reset()
        {
            // The answers are static and shared by all tests, so each test clears them first.
            Dialogs = null;
            MessageAnswer = DialogResult.OK;
            Messages.Clear();
        }

        /// <summary> Answers a file dialog (a form under Mono) with the file, from the file's folder: the dialog may start in a folder that is gone. </summary>
        public static void AnswerFileDialog(Form form, string file)
        {
            FieldInfo owner = form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance);
            FileDialog dialog = owner == null ? null : owner.GetValue(form) as FileDialog;
            // Any other form is left alone, so every dialog handler may call this.
            if (dialog == null) return;
            object view = typeof(FileDialog).GetField("mwfFileView", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
            // The folder is changed before the name is typed and the button is clicked.
            view.GetType().GetMethod("ChangeDirectory", new[] { typeof(object), typeof(string) }).Invoke(view, new object[] { null, Path.GetDirectoryName(file) });
            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).Text = file;
            ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog)).PerformClick();
        }

        /// <summary> A private field of the object (a control of a form). </summary>
        public static T Field<T>(object owner, string name)
        {
            // Only fields declared on the runtime type or public are found; private fields of a
            // base class are not, and an unknown name ends in a NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).GetValue(owner);
        }

        /// <summary> Calls a private method of the object (an event handler of a form). </summary>
        public static object Call(object owner, string name, params object[] args)
        {
            // Protected methods inherited from a base class, such as OnClick, are found; an
            // overloaded name throws AmbiguousMatchException.
            return owner.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Invoke(owner, args);
        }
    }
}

namespace X3GPELNEZA.Tests
{
    /// <summary>
    /// Tests of this collection never run alongside any other test, since they share the UI thread
    /// and the plug-in's statics.
    /// </summary>
    [Xunit.CollectionDefinition(PluginHost.Collection, DisableParallelization = true)]
    public class PluginCollection
    {
    }
}
