// Stand-in for the host program (the furniture planner): the installed OFML packages and catalogs, read from a
// sample OFML data folder (setting X3G_OFML_DATA, default the folder OfmlData beside this assembly, copied from stubs/Data).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace X3g.Plugin.Articles
{
    #region Packages

    public enum PackageType
    {
        PriceList,
        CatalogArticles,
        CatalogMeta,
        AdditionalArticles,
        AdditionalMeta,
        DLM,
        CAT,
        ALL
    }

    /// <summary>
    /// An installed package: the folder &lt;data&gt;/&lt;manufacturer&gt;/&lt;program&gt;/&lt;version&gt; with its package.ini
    /// (manufacturer, manufacturer_id, program, program_ids, version, region, types, languages, manufacturer_name.&lt;lang&gt;,
    /// program_name.&lt;lang&gt;, ...). The folder is installed once per package type listed in "types".
    /// </summary>
    public class Package
    {
        private readonly Dictionary<string, string> mValues;

        public PackageType Type { get; private set; }
        public string Path { get; private set; }
        public string DataDir { get; private set; }
        public string PackageDir { get; private set; }
        public string Manufacturer { get { return GetValue("manufacturer", string.Empty); } }
        public string ManufacturerId { get { return GetValue("manufacturer_id", string.Empty); } }
        public string Program { get { return GetValue("program", string.Empty); } }
        public string ProgramIds { get { return GetValue("program_ids", string.Empty); } }
        public string ProgId { get { return ProgramIds.Split(',')[0]; } }
        public string DistributionRegion { get { return GetValue("region", string.Empty); } }
        public Version Version { get { return new Version(GetValue("version", "1.0.0")); } }
        public string VersionedName { get { return "::" + Manufacturer + "::" + Program + "::" + Version.Major; } }

        private Package(string pPath, Dictionary<string, string> pValues, PackageType pType)
        {
            Path = pPath;
            DataDir = OfmlData.Folder;
            PackageDir = pPath.Substring(OfmlData.Folder.Length).TrimStart(System.IO.Path.DirectorySeparatorChar);
            mValues = pValues;
            Type = pType;
        }

        public static IList<Package> GetAll()
        {
            List<Package> packages = new List<Package>();
            if (!Directory.Exists(OfmlData.Folder))
            {
                return packages;
            }

            foreach (string ini in Directory.GetFiles(OfmlData.Folder, "package.ini", SearchOption.AllDirectories).OrderBy(f => f))
            {
                Dictionary<string, string> values = File.ReadAllLines(ini).Where(l => !l.StartsWith("#") && l.Contains("="))
                    .ToDictionary(l => l.Substring(0, l.IndexOf('=')).Trim(), l => l.Substring(l.IndexOf('=') + 1).Trim());
                string types;
                values.TryGetValue("types", out types);
                foreach (string type in (types ?? string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    packages.Add(new Package(System.IO.Path.GetDirectoryName(ini), values, (PackageType)Enum.Parse(typeof(PackageType), type.Trim())));
                }
            }
            return packages;
        }

        public string GetValue(string pKey, string pDefault)
        {
            string value;
            return mValues.TryGetValue(pKey, out value) ? value : pDefault;
        }

        public IList<string> GetLanguages()
        {
            return GetValue("languages", string.Empty).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        public string GetManufacturerName(string pLanguage)
        {
            return GetValue("manufacturer_name." + pLanguage, Manufacturer);
        }

        public string GetProgramName(string pLanguage)
        {
            return GetValue("program_name." + pLanguage, Program);
        }

        public IList<Catalog> GetCatalogPackages()
        {
            Catalog catalog = Catalog.Get(this);
            return catalog == null ? new List<Catalog>() : new List<Catalog> { catalog };
        }
    }

    #endregion

    #region Catalogs

    /// <summary> The catalog of a package: cat/article.csv (article number; package name; ...) </summary>
    public class Catalog : IDisposable
    {
        public Package Package { get; private set; }

        private Catalog(Package pPackage)
        {
            Package = pPackage;
        }

        /// <summary> The catalog of the package, null if it has none </summary>
        public static Catalog Get(Package pPackage)
        {
            return File.Exists(System.IO.Path.Combine(pPackage.Path, "cat", "article.csv")) ? new Catalog(pPackage) : null;
        }

        /// <summary> The catalogs of all installed package folders </summary>
        public static IList<Catalog> GetAll()
        {
            return Package.GetAll().GroupBy(p => p.Path).Select(g => Get(g.First())).Where(c => c != null).ToList();
        }

        public IList<CatalogItem> GetAllItems()
        {
            return File.ReadAllLines(System.IO.Path.Combine(Package.Path, "cat", "article.csv"))
                .Where(l => !l.StartsWith("#"))
                .Select(l => l.Replace("\"", string.Empty).Split(';'))
                .Where(f => f.Length > 1)
                .Select(f => new CatalogItem(f[0], f[1]))
                .ToList();
        }

        public void Dispose()
        {
        }
    }

    public class CatalogItem
    {
        public string ArticleNumber { get; private set; }

        /// <summary> Package of the article: "manufacturer::program" </summary>
        public string PackageName { get; private set; }

        internal CatalogItem(string pArticleNumber, string pPackageName)
        {
            ArticleNumber = pArticleNumber;
            PackageName = pPackageName;
        }
    }

    #endregion

    #region OFML evaluation

    /// <summary>
    /// Evaluates OFML code. The stand-in knows the calls on article objects: t.enableMetaTypes(n),
    /// ::ofml::xoi::xOiCreateArticle(c, NULL, NULL, @man_program, "article", "varcode", ...), obj.getPropSpecs(),
    /// obj.getPropValue(prop), obj.getXArticleSpec(@VarCode), obj.getName(), c.remove(obj), ::ofml::oi::oiExists(obj).
    /// Other code gives an empty answer.
    /// </summary>
    public class OfmlEval
    {
        // article objects by name: package folder, article number, variant code
        private static readonly Dictionary<string, string[]> sObjects = new Dictionary<string, string[]>();
        private static int sCount;
        private static bool sMetaTypes = true;

        public string Eval(string pCode)
        {
            Match m;
            if ((m = Regex.Match(pCode, @"^t\.enableMetaTypes\((\d)\)$")).Success)
            {
                sMetaTypes = m.Groups[1].Value == "1";
                return string.Empty;
            }
            if ((m = Regex.Match(pCode, @"xOiCreateArticle\(c, NULL, NULL, (\S+), ""([^""]*)"", ""([^""]*)""")).Success)
            {
                string regPkg = m.Groups[1].Value;
                Package package = Package.GetAll().FirstOrDefault(p => "@" + p.Manufacturer + "_" + p.Program == regPkg
                    && OfmlData.GetArticle(p.Path, m.Groups[2].Value, null, null) != null);
                if (package == null)
                {
                    return "NULL";
                }
                string name = "_oi" + (++sCount);
                sObjects[name] = new[] { package.Path, m.Groups[2].Value, m.Groups[3].Value };
                return name;
            }
            if ((m = Regex.Match(pCode, @"^::ofml::oi::oiExists\((\S+)\)$")).Success)
            {
                return sObjects.ContainsKey(m.Groups[1].Value) ? "1" : "0";
            }
            if ((m = Regex.Match(pCode, @"^c\.remove\((\S+)\)$")).Success)
            {
                sObjects.Remove(m.Groups[1].Value);
                return string.Empty;
            }
            if ((m = Regex.Match(pCode, @"^(\w+)\.(\w+)\((.*)\)$")).Success && sObjects.ContainsKey(m.Groups[1].Value))
            {
                string[] obj = sObjects[m.Groups[1].Value];
                Dictionary<string, string> values = OfmlData.GetPropertyValues(obj[0], obj[1], obj[2]);
                switch (m.Groups[2].Value)
                {
                    case "getName":
                        return m.Groups[1].Value;
                    case "getPropValue":
                        string value;
                        return values.TryGetValue(m.Groups[3].Value, out value) ? value : "NULL";
                    case "getXArticleSpec":
                        return OfmlData.GetVarCode(obj[0], obj[1], obj[2]);
                    case "getPropSpecs":
                        // one list per property: [name, "label", type, group, class, "value", changeable, state, position]; [] without properties
                        if (values.Count == 0) return "[]";
                        return "[ " + string.Join(", ", values.Select((v, i) => "[" + v.Key + ", \"" + v.Key + "\", @choice, NULL, NULL, \"" + v.Value + "\", 1, 3, " + i + "]")) + "]";
                }
            }
            return string.Empty;
        }
    }

    #endregion

    #region Data

    /// <summary>
    /// The sample OFML data: package folders with db/ocd_article.csv (ArticleID;ArtType;Manufacturer;Series;ShortTextNo;LongTextNo),
    /// db/ocd_artshorttext.csv and ocd_artlongtext.csv (TextID;Language;LineNo;Text), db/ocd_price.csv (ArticleID;Variantcondition;Type;Level;
    /// Rule;TextID;PriceValue;FixValue;Currency;...), db/properties.csv (ArticleID;Property;Value|Value|...;Default) and cat/article.csv.
    /// A variant code is "Property=Value;Property=Value".
    /// </summary>
    internal static class OfmlData
    {
        public const string Setting = "X3G_OFML_DATA";

        public static string Folder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable(Setting);
                if (string.IsNullOrEmpty(folder))
                {
                    folder = Path.Combine(Path.GetDirectoryName(typeof(OfmlData).Assembly.Location), "OfmlData");
                }
                return Path.GetFullPath(folder);
            }
        }

        public static List<string[]> ReadCsv(string pFolder, string pFile)
        {
            string file = Path.Combine(pFolder, "db", pFile);
            if (!File.Exists(file))
            {
                return new List<string[]>();
            }
            return File.ReadAllLines(file).Where(l => l.Length > 0 && !l.StartsWith("#")).Select(l => l.Replace("\"", string.Empty).Split(';')).ToList();
        }

        /// <summary> Row of the article in db/ocd_article.csv (manufacturer and series checked when given), null if there is none </summary>
        public static string[] GetArticle(string pFolder, string pArticleNumber, string pManufacturerId, string pSeries)
        {
            return ReadCsv(pFolder, "ocd_article.csv").FirstOrDefault(r => r.Length > 5 && r[0] == pArticleNumber
                && (pManufacturerId == null || r[2] == pManufacturerId) && (pSeries == null || r[3] == pSeries));
        }

        /// <summary> Package folder of the article of an entity, null for an entity that is no catalog article </summary>
        public static string GetArticleFolder(DbEntity pEntity)
        {
            if (pEntity == null || !pEntity.IsArticleEntity)
            {
                return null;
            }
            return Package.GetAll().Select(p => p.Path).FirstOrDefault(f => GetArticle(f, pEntity.ArticleNumber, pEntity.ManufacturerId, pEntity.ProgramId) != null);
        }

        /// <summary> Property values of an article: the defaults, changed by the variant code </summary>
        public static Dictionary<string, string> GetPropertyValues(string pFolder, string pArticleNumber, string pVarCode)
        {
            Dictionary<string, string> values = ReadCsv(pFolder, "properties.csv").Where(r => r[0] == pArticleNumber).ToDictionary(r => r[1], r => r[3]);
            foreach (string pair in (pVarCode ?? string.Empty).Split(';'))
            {
                string[] kv = pair.Split('=');
                if (kv.Length == 2 && values.ContainsKey(kv[0]))
                {
                    values[kv[0]] = kv[1];
                }
            }
            return values;
        }

        public static IList<string> GetPropertyChoices(string pFolder, string pArticleNumber, string pProperty)
        {
            return ReadCsv(pFolder, "properties.csv").Where(r => r[0] == pArticleNumber && r[1] == pProperty).SelectMany(r => r[2].Split('|')).ToList();
        }

        public static string GetVarCode(string pFolder, string pArticleNumber, string pVarCode)
        {
            return string.Join(";", GetPropertyValues(pFolder, pArticleNumber, pVarCode).Select(v => v.Key + "=" + v.Value));
        }
    }

    #endregion
}
