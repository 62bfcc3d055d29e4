/*
 * Keeps a record of which articles have already been rendered, identified by six string fields,
 * and stores that record as XML in a journal file. Every RenderJournal instance shares one static
 * list, so the order of calls matters. LoadJournal replaces the list from the file, and
 * AddArticleToList and IsAlreadyRendered work only on the list in memory. SaveJournal writes the
 * list back to the file. The file's location depends on the project type. Errors while loading,
 * saving or deleting the file are caught and produce no result or message.
 */
namespace BRAMETRA.X3gPlugin.GCPlugin.Commands
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Xml.Serialization;

    using BRAMETRA.X3gPlugin.GCPlugin.Utilities;

    /// <summary>
    /// XmlSerializer needs a public parameterless constructor and public read/write properties. The
    /// six properties together form the key that identifies a rendered article.
    /// </summary>
    [Serializable]
    public class GCPManJournal
    {
        #region Properties

        public string basketId { get; set; }

        public string manufacturerId { get; set; }

        public string program { get; set; }

        public string progId { get; set; }

        public string article { get; set; }

        public string varCode { get; set; }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Since XmlSerializer calls this constructor first, any field missing from a journal
        /// element stays empty rather than null.
        /// </summary>
        public GCPManJournal()
        {
            this.basketId = string.Empty;
            this.manufacturerId = string.Empty;
            this.program = string.Empty;
            this.progId = string.Empty;
            this.article = string.Empty;
            this.varCode = string.Empty;
        }

        #endregion
    }

    public class RenderJournal
    {
        #region Static Fields

        /// <summary>
        /// Static, so every RenderJournal instance sees the same entries. Nothing here removes
        /// duplicates.
        /// </summary>
        public static List<GCPManJournal> RenderedArticles = new List<GCPManJournal>();

        #endregion

        #region Public Methods

        public string GetJournalFile()
        {
            string result = string.Empty;
            GCPSettings appSettings = PluginMain.AppSettings;
            string exportPath = appSettings.ExportPath;

            // For example, ExportPath "D:\out" with manufacturer "abc" gives
            // D:\out\abc\abc.<journalExtension>.
            if (PluginMain.AppSettings.ProjectType == PRJType.MAN)
            {
                string manuf = appSettings.manufacturer;
                result = Path.Combine(exportPath, manuf, manuf + "." + PluginMain.journalExtension);
            }
            else
            {
                // For example, ExportPath "D:\out" with ProjectFile "C:\p\shop.obx" gives
                // D:\out\OBX-Export\shop\shop.<journalExtension>.
                if (PluginMain.AppSettings.ProjectType == PRJType.OBX)
                {
                    string obxName = Path.GetFileNameWithoutExtension(appSettings.ProjectFile);
                    result = Path.Combine(exportPath, "OBX-Export", obxName, obxName + "." + PluginMain.journalExtension);
                }
            }

            // Any other project type returns an empty path. File.Exists then reports false, and
            // Load and Delete do nothing.
            return result;
        }

        /// <summary>
        /// Copies only the key fields from the GCPMan. There is no duplicate check, so callers test
        /// IsAlreadyRendered first.
        /// </summary>
        public void AddArticleToList(GCPMan article)
        {
            GCPManJournal renderedArticle = new GCPManJournal();
            renderedArticle.basketId = article.basketId;
            renderedArticle.manufacturerId = article.manufacturerId;
            renderedArticle.program = article.program;
            renderedArticle.progId = article.progId;
            renderedArticle.article = article.article;
            renderedArticle.varCode = article.varCode;

            RenderJournal.RenderedArticles.Add(renderedArticle);

            renderedArticle = null;
        }

        public bool IsAlreadyRendered(GCPMan article)
        {
            bool result = false;
            GCPManJournal renderedArticle = new GCPManJournal();
            renderedArticle.basketId = article.basketId;
            renderedArticle.manufacturerId = article.manufacturerId;
            renderedArticle.program = article.program;
            renderedArticle.progId = article.progId;
            renderedArticle.article = article.article;
            renderedArticle.varCode = article.varCode;

            // A linear scan using ordinal string equality on all six fields. For example, a
            // different varCode alone means no match.
            if (RenderJournal.RenderedArticles.Any(
                    i =>
                    i.basketId == renderedArticle.basketId && i.manufacturerId == renderedArticle.manufacturerId
                    && i.program == renderedArticle.program && i.progId == renderedArticle.progId
                    && i.article == renderedArticle.article && i.varCode == renderedArticle.varCode))
            {
                result = true;
            }

            renderedArticle = null;

            return result;
        }

        public void ClearJournal()
        {
            // Only the memory is cleared. The journal file stays until DeleteJournal runs or
            // SaveJournal overwrites it.
            RenderJournal.RenderedArticles.Clear();
        }

        public void DeleteJournal()
        {
            string journalFile = this.GetJournalFile();

            if (!File.Exists(journalFile))
            {
                return;
            }

            // Errors from deletion, such as a locked file, are ignored.
            try
            {
                File.Delete(journalFile);
            }
            catch
            {
            }
        }

        public void LoadJournal()
        {
            string journalFile = this.GetJournalFile();

            // If there is no journal file, the list in memory stays as it is.
            if (!File.Exists(journalFile))
            {
                return;
            }

            TextReader textReader = null;
            try
            {
                XmlSerializer deserializer = new XmlSerializer(typeof(List<GCPManJournal>));
                textReader = new StreamReader(journalFile);
                List<GCPManJournal> objectFromXml = (List<GCPManJournal>)deserializer.Deserialize(textReader);

                // The list is cleared only after deserialization succeeds, so an unreadable file
                // leaves the current entries untouched.
                RenderJournal.RenderedArticles.Clear();
                RenderJournal.RenderedArticles.AddRange(objectFromXml);
            }
            catch (Exception)
            {
            }
            finally
            {
                if (textReader != null)
                {
                    textReader.Close();
                }
            }
        }

        public async Task SaveJournal()
        {
            string journalFile = this.GetJournalFile();

            TextWriter writer = null;
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(List<GCPManJournal>));
                // The false argument overwrites an existing journal instead of appending to it.
                writer = new StreamWriter(journalFile, false);

                // Serialization runs on a worker task. The finally block runs only after this task
                // completes.
                await Task.Factory.StartNew(() => serializer.Serialize(writer, RenderJournal.RenderedArticles));
            }
            catch (Exception)
            {
            }
            finally
            {
                if (writer != null)
                {
                    // Closing flushes the buffered XML to disk. Without it the file could be left
                    // incomplete.
                    writer.Close();
                }
            }
        }

        #endregion
    }
}
