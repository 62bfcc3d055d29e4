using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace BRAMETRA.X3gPlugin.GCPlugin.Utilities
{
    public static partial class Utils
    {
        #region Catalog

        /// <summary> The catalog file keeps the objects of the tree, so the OBX folders keep their childrens </summary>
        private static readonly JsonSerializerSettings catalogJsonSettings = new JsonSerializerSettings
        {
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
            Formatting = Formatting.Indented
        };

        /// <summary>
        /// Path of the catalog file in the project folder
        /// </summary>
        private static string GetCatalogFile()
        {
            return Path.Combine(PluginMain.AppSettings.getTempDir(), PluginMain.catalogFile);
        }

        /// <summary>
        /// Saves the entries of the catalog tree (articles of the manufacturer or the OBX items)
        /// with their check state, profile and config in the catalog file of the project
        /// </summary>
        public static void SaveCatalog()
        {
            string json = string.Empty;

            // For any other project type json stays empty, so the file is overwritten with empty
            // text. LoadCatalog then reads a null list and uses an empty one.
            if (PluginMain.AppSettings.ProjectType == PRJType.MAN)
            {
                // manufacturer and program entries are built again from the articles
                json = JsonConvert.SerializeObject(PluginMain.manCatalogsToSave.Where(x => x.isArticle).ToList(), catalogJsonSettings);
            }
            else if (PluginMain.AppSettings.ProjectType == PRJType.OBX)
            {
                json = JsonConvert.SerializeObject(PluginMain.obxCatalogsToSave, catalogJsonSettings);
            }

            File.WriteAllText(GetCatalogFile(), json);
        }

        /// <summary>
        /// Loads the entries of the catalog tree from the catalog file of the project.
        /// If the catalog was reloaded from the packages, only the states of the saved articles are taken.
        /// </summary>
        public static void LoadCatalog()
        {
            string catalogFile = GetCatalogFile();
            if (!File.Exists(catalogFile))
                return;

            string json = File.ReadAllText(catalogFile);

            if (PluginMain.AppSettings.ProjectType == PRJType.MAN)
            {
                // The ?? covers an empty file, for which deserialization returns null.
                List<GCPMan> entries = JsonConvert.DeserializeObject<List<GCPMan>>(json, catalogJsonSettings) ?? new List<GCPMan>();

                if (PluginMain.AppSettings.ReloadCatalog)
                {
                    foreach (GCPMan article in PluginMain.manCatalogsToSave)
                    {
                        // Articles are matched on manufacturer, program, article and variant code,
                        // and the first match wins. Unmatched articles keep their current state;
                        // saved entries that match no article are dropped.
                        GCPMan saved = entries.Find(x => x.manufacturer == article.manufacturer && x.program == article.program && x.article == article.article && x.varCode == article.varCode);
                        if (saved == null)
                            continue;

                        article.isChecked = saved.isChecked;
                        article.checkStatus = saved.checkStatus;
                        article.Profile = saved.Profile;
                        article.Config = saved.Config;
                    }
                }
                else
                {
                    // Without a reload, the saved entries replace the whole list.
                    PluginMain.manCatalogsToSave.Clear();
                    PluginMain.manCatalogsToSave.AddRange(entries);
                }
            }
            else if (PluginMain.AppSettings.ProjectType == PRJType.OBX)
            {
                List<GCPManOBX> entries = JsonConvert.DeserializeObject<List<GCPManOBX>>(json, catalogJsonSettings) ?? new List<GCPManOBX>();

                // Both lists are filled from the same deserialized entries.
                PluginMain.obxCatalogs.Clear();
                PluginMain.obxCatalogs.AddRange(entries);
                PluginMain.obxCatalogsToSave.Clear();
                PluginMain.obxCatalogsToSave.AddRange(entries);
            }
        }

        /// <summary>
        /// Gets the manufacturer of the articles saved in the catalog file of the project
        /// </summary>
        /// <returns>the manufacturer, empty if none was saved</returns>
        public static string LoadManufacturerFromCatalog()
        {
            string catalogFile = GetCatalogFile();
            if (!File.Exists(catalogFile))
                return string.Empty;

            // Read as GCPMan whatever the project type; entries?. covers an empty file. The first
            // entry with a manufacturer is taken.
            List<GCPMan> entries = JsonConvert.DeserializeObject<List<GCPMan>>(File.ReadAllText(catalogFile), catalogJsonSettings);
            GCPMan entry = entries?.Find(x => !string.IsNullOrEmpty(x.manufacturer));

            return entry == null ? string.Empty : entry.manufacturer;
        }

        /// <summary>
        /// Get manufacturer name from the packages of the manufacturer
        /// </summary>
        /// <param name="man">manufacturer</param>
        /// <returns>the name in the UI language, empty if the manufacturer has no package</returns>
        public static string GetManufacturerName(string man)
        {
            return PluginMain.FDlm.GetManufacturerName(man);
        }

        #endregion
    }
}
