/*
 * Holds the host's manager objects, the logger, the message box and the plugin instance in static
 * fields, so any class can reach them through read-only properties without passing them around.
 * Initialize must run before any property is read; until then every property returns null. A later
 * call to Initialize replaces all eleven references at once, and nothing here checks for null
 * arguments.
 */
using BRAMETRA.Logging;
using X3g.Plugin;

namespace BRAMETRA.X3gPlugin.GCPlugin
{
    internal class Planner
    {
        private static IActionManager sActions;
        private static IAppManager sApp;
        private static BlockManager sBlocks;
        private static DocumentManager sDocument;
        private static IArticleManager sArticles;
        private static ViewManager sView;
        private static RendererManager sRenderer;
        private static GeometryManager sGeometry;
        private static ILogger sLogger;
        private static IMessageBox sMessageBox;
        private static Plugin sPlugin;

        /// <summary>
        /// Takes the references in the same order as the fields and stores each one as passed, so a
        /// null argument makes the matching property return null.
        /// </summary>
        public static void Initialize(IActionManager pActions,
                                      IAppManager pApp,
                                      BlockManager pBlocks,
                                      DocumentManager pDocument,
                                      IArticleManager pArticles,
                                      ViewManager pView,
                                      RendererManager pRenderer,
                                      GeometryManager pGeometry,
                                      ILogger pLogger,
                                      IMessageBox pMessageBox,
                                      Plugin pPlugin)
        {
            sActions = pActions;
            sApp = pApp;
            sBlocks = pBlocks;
            sDocument = pDocument;
            sArticles = pArticles;
            sView = pView;
            sRenderer = pRenderer;
            sGeometry = pGeometry;
            sLogger = pLogger;
            sMessageBox = pMessageBox;
            sPlugin = pPlugin;
        }

        /// <summary>
        /// Each property below only returns its field; none of them creates or checks the value.
        /// </summary>
        public static IActionManager Actions
        {
            get { return sActions; }
        }

        public static IAppManager App
        {
            get { return sApp; }
        }

        public static BlockManager Blocks
        {
            get { return sBlocks; }
        }

        public static DocumentManager Document
        {
            get { return sDocument; }
        }

        public static IArticleManager Articles
        {
            get { return sArticles; }
        }

        public static ViewManager Viewer
        {
            get { return sView; }
        }

        public static RendererManager Renderer
        {
            get { return sRenderer; }
        }

        public static GeometryManager Geometry
        {
            get { return sGeometry; }
        }

        public static ILogger Logger
        {
            get { return sLogger; }
        }

        public static IMessageBox MessageBox
        {
            get { return sMessageBox; }
        }

        public static Plugin Plugin
        {
            get { return sPlugin; }
        }
    }
}
