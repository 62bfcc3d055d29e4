/*
 * Models catalog and article selections for the plugin as property bags and trees. GCPManOBX
 * parses a basket XML element recursively into a tree of nodes. It reads manufacturer, series,
 * article number, text and catalog details from child elements and resolves names through
 * PluginMain.FDlm, and a GCPMan can be built from such a node. GCPMan.CreateModels groups a flat
 * list of article nodes under program nodes and manufacturer nodes, linked through Childrens.
 * GCPCatalog, GCPArticles and GCPOBXArticles hold per-catalog and per-article settings, and
 * several members read shared static state on PluginMain.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Globalization;
using System;


namespace BRAMETRA.X3gPlugin.GCPlugin.Utilities
{
    /// <summary>
    /// Catalog descriptor whose string members all start as empty strings, except versionedName,
    /// which the constructor leaves null. The package reference starts as null.
    /// </summary>
    [Serializable]
    public class GCPCatalog
    {
        public X3g.Plugin.Articles.Package package { get; set; }

        public string dataDir { get; set; }

        public string distributionRegion { get; set; }

        public string manufacturer { get; set; }

        public string manufacturerId { get; set; }

        public string packageDir { get; set; }

        public string path { get; set; }

        public string progId { get; set; }

        public string program { get; set; }

        public string programName { get; set; }

        public string programIds { get; set; }

        public string type { get; set; }

        public string majorVersion { get; set; }

        public string version { get; set; }

        public string versionedName { get; set; }

        public bool userDefined { get; set; }

        //ARTICLES
        public bool exportImage { get; set; }

        public bool exportDwg { get; set; }

        public string artNr { get; set; }

        /// <summary>
        /// Starts at -1 in the constructor; the same initial value is used by GCPMan, GCPArticles
        /// and GCPOBXArticles.
        /// </summary>
        public int catType { get; set; }

        public string catalogPkgName { get; set; }

        public string articlePkgName { get; set; }

        /// <summary>
        /// Both export flags start as true, so a new catalog is exported with image and drawing
        /// unless a caller clears them.
        /// </summary>
        public GCPCatalog()
        {
            this.package = null;
            this.dataDir = string.Empty;
            this.distributionRegion = string.Empty;
            this.manufacturer = string.Empty;
            this.manufacturerId = string.Empty;
            this.packageDir = string.Empty;
            this.path = string.Empty;
            this.progId = string.Empty;
            this.program = string.Empty;
            this.programName = string.Empty;
            this.programIds = string.Empty;
            this.type = string.Empty;
            this.majorVersion = string.Empty;
            this.version = string.Empty;
            this.userDefined = false;
            this.exportImage = true;
            this.exportDwg = true;
            this.artNr = string.Empty;
            this.catType = -1;
            this.catalogPkgName = string.Empty;
            this.articlePkgName = string.Empty;
        }
    }

    /// <summary>
    /// Node of the manufacturer, program and article tree. The isManufacturer, isProgram and
    /// isArticle flags decide how FormatTextItemMAN labels the node, and Childrens holds the nodes
    /// below it.
    /// </summary>
    [Serializable]
    public class GCPMan
    {
        public string basketId { get; set; }

        public bool Saved { get; set; }

        public bool isChecked { get; set; }

        /// <summary>
        /// Starts at 2 in the parameterless constructor, alongside isChecked being true; GCPManOBX
        /// uses the same pair of initial values.
        /// </summary>
        public int checkStatus { get; set; }

        public string name { get; set; }

        public bool isManufacturer { get; set; }

        public bool isProgram { get; set; }

        public bool isArticle { get; set; }

        public int catType { get; set; }

        public string articleFileName { get; set; }

        public string packageName { get; set; }

        public string programName { get; set; }

        public string catVarCode { get; set; }

        public string manufacturer { get; set; }

        public string manufacturerId { get; set; }

        public string program { get; set; }

        public string progId { get; set; }

        public string majorVersion { get; set; }

        public string versionedName { get; set; }

        public string article { get; set; }

        public string varCode { get; set; }

        public string distribution { get; set; }

        public string version { get; set; }

        public GCPMan Parent { get; set; }

        public List<GCPMan> Childrens { get; set; }

        public string Profile { get; set; }

        public string Config { get; set; }

        /// <summary>
        /// Returns the parent's manufacturer string, or the literal "none" for a root node;
        /// ToString uses it.
        /// </summary>
        public string ParentLabel
        {
            get
            {
                if (Parent != null)
                {
                    return Parent.manufacturer;
                }
                else
                {
                    return "none";
                }
            }
        }

        public int ChildCount { get; set; }

        /// <summary>
        /// The getter returns the same list as Childrens, and the setter replaces that list, so
        /// both properties always refer to one list object.
        /// </summary>
        public List<GCPMan> GetChildrens
        {
            get
            {
                ArrayList l = new ArrayList();
                if (this.isManufacturer || this.isProgram)
                    l.Add(new GCPMan().GetChildrens);

                return this.Childrens;
            }
            set { this.Childrens = value; }
        }

        public List<GCPArticles> DataForChildren { get; set; }

        /// <summary>
        /// Walks up the Parent chain by reference equality and returns true when model is this node
        /// or any of its ancestors. Recursion depth equals the node's depth in the tree, and a node
        /// whose Parent is null ends the walk.
        /// </summary>
        public bool IsAncestor(GCPMan model)
        {
            if (this == model)
            {
                return true;
            }

            if (Parent == null)
            {
                return false;
            }

            return Parent.IsAncestor(model);
        }

        /// <summary>
        /// A null manufacturer prints as "[]", so a root node with manufacturer "m1" gives "m1,
        /// parent: none".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}, parent: {1}", manufacturer ?? "[]", ParentLabel);
        }

        /// <summary>
        /// Builds the tree from a flat list of article nodes and returns program nodes followed by
        /// manufacturer nodes; a null input gives an empty list. Example: articles A(m1,p1),
        /// B(m1,p1) and C(m1,p2) give programs p1 with children A and B and p2 with child C. They
        /// also give one manufacturer m1 with children p1 and p2, and the result is [p1, p2, m1].
        /// </summary>
        public static List<GCPMan> CreateModels(List<GCPMan> articles)
        {
            List<GCPMan> models = new List<GCPMan>();
            List<GCPMan> programs = new List<GCPMan>();
            List<GCPMan> manufacturers = new List<GCPMan>();

            if (articles == null)
                return models;

            // One program candidate and one manufacturer candidate are created per article, even
            // when they repeat. The deduplication below then keeps the first candidate of each
            // group, so the programName carried by a manufacturer comes from its first article.
            foreach (var article in articles)
            {
                // The program node takes its name and catType from the article, and these become
                // the label data FormatTextItemMAN shows for programs.
                var pmodel = new GCPMan();
                pmodel.isProgram = true;
                pmodel.name = article.program;
                pmodel.program = article.program;
                pmodel.manufacturer = article.manufacturer;
                pmodel.programName = article.programName;
                pmodel.catType = article.catType;

                programs.Add(pmodel);

                var mmodel = new GCPMan();
                mmodel.isManufacturer = true;
                mmodel.name = article.manufacturer;
                mmodel.manufacturer = article.manufacturer;
                mmodel.programName = article.programName;
                manufacturers.Add(mmodel);
            }

            // Iterate over programs and search for a relative program
            // of the given item and add it to the program.

            // First build a list of manufacturers with no duplications
            var mans = manufacturers
                         .GroupBy(p => p.manufacturer)
                         .Select(g => g.First())
                         .ToList();

            // now build a list of programs with no duplications
            var progs = programs
                         .GroupBy(p => new { p.manufacturer, p.program })
                         .Select(g => g.First())
                         .ToList();

            // first add the program per article
            foreach (var article in articles)
            {
                // Matching uses the same manufacturer and program pair as the grouping above, so
                // every article finds its deduplicated program and is appended in input order.
                var prog = progs.Find(e => e.program == article.program && e.manufacturer == article.manufacturer);
                if (prog != null)
                {
                    // This needs Childrens to be a list, which the parameterless constructor used
                    // for every program node here guarantees. The Parent of the added node is not
                    // assigned.
                    prog.Childrens.Add(article);
                }
            }

            // second add manufacturer per program
            foreach (var prog in progs)
            {
                // Each program joins the single manufacturer node whose manufacturer string equals
                // its own.
                var man = mans.Find(e => e.manufacturer == prog.manufacturer);
                if (man != null)
                    man.Childrens.Add(prog);
            }

            models.AddRange(progs);
            models.AddRange(mans);

            // finally, the item tree
            return models;
        }

        /// <summary>
        /// Every string starts as an empty string and Childrens as an empty list. Profile takes the
        /// first entry of PluginMain.predefinedProfiles, so that array must hold at least one
        /// element before a node is created.
        /// </summary>
        public GCPMan()
        {
            this.isManufacturer = false;
            this.isProgram = false;
            this.isArticle = false;
            this.articleFileName = string.Empty;
            this.catType = -1;
            this.basketId = string.Empty;
            this.Saved = true;
            this.isChecked = true;
            this.checkStatus = 2;
            this.name = string.Empty;
            this.packageName = string.Empty;
            this.programName = string.Empty;
            this.versionedName = string.Empty;
            this.catVarCode = string.Empty;
            this.manufacturer = string.Empty;
            this.manufacturerId = string.Empty;
            this.program = string.Empty;
            this.progId = string.Empty;
            this.article = string.Empty;
            this.varCode = string.Empty;
            this.distribution = string.Empty;
            this.version = string.Empty;
            this.majorVersion = string.Empty;
            this.Profile = PluginMain.predefinedProfiles[0];
            this.Config = string.Empty;
            this.Parent = null;

            this.Childrens = new List<GCPMan>();
        }

        /// <summary>
        /// Copies only identity and catalog fields from a parsed basket node. Members not copied
        /// keep their type defaults, so name, programName and the other strings are null, catType
        /// is 0, the flags are false and Childrens is null rather than an empty list.
        /// </summary>
        public GCPMan(GCPManOBX manOBX)
        {
            this.isArticle = manOBX.isArticle;
            this.basketId = manOBX.basketId;
            // The basket node's catalog package name and catalog versioned name fill packageName
            // and versionedName.
            this.packageName = manOBX.catPackageName;
            this.majorVersion = manOBX.majorVersion;
            this.versionedName = manOBX.catVersionedName;
            this.catVarCode = manOBX.catVarCode;
            this.manufacturer = manOBX.manufacturer;
            this.manufacturerId = manOBX.manufacturerId;
            this.program = manOBX.program;
            this.progId = manOBX.progId;
            this.article = manOBX.article;
            this.varCode = manOBX.varCode;
            this.Profile = manOBX.Profile;
            this.Config = manOBX.Config;
        }

        /// <summary>
        /// Builds the display label from the node kind, testing manufacturer first, then program,
        /// then article; a node with none of the three flags gets an empty string.
        /// </summary>
        private static string FormatTextItemMAN(GCPMan node)
        {
            string tag = string.Empty;

            if (node.isManufacturer)
            {
                // Manufacturer labels come from Utils.GetManufacturerName rather than from the
                // node's own name.
                tag = Utils.GetManufacturerName(node.manufacturer);
            }
            else if (node.isProgram)
            {
                // A program with name "p1" and programName "Tables" is labelled "p1 (Tables)".
                tag = node.name + " (" + node.programName + ")";
            }
            else if (node.isArticle)
            {
                tag = node.name;

                // An article named "Chair" with varCode "V1" is labelled "Chair (V1)"; without a
                // variant code the label is just "Chair".
                if (!string.IsNullOrEmpty(node.varCode))
                {
                    tag = node.name + " (" + node.varCode + ")";
                }
            }

            return tag;
        }
    }

    /// <summary>
    /// One node of a parsed basket XML tree, which may be a folder, an article or a container
    /// element. The XElement constructor fills it and recurses into child elements.
    /// </summary>
    [Serializable]
    public class GCPManOBX
    {
        public string basketId { get; set; }

        public string obxName { get; set; }

        public bool isChecked { get; set; }

        public int checkStatus { get; set; }

        public string name { get; set; }

        public string Profile { get; set; }

        public string Config { get; set; }

        public bool hasChildrens { get; set; }

        public string rootName { get; set; }

        public bool isFolder { get; set; }

        public bool isArticle { get; set; }

        public string folderName { get; set; }

        public string manufacturer { get; set; }

        public string manufacturerId { get; set; }

        public string program { get; set; }

        public string progId { get; set; }

        public string article { get; set; }

        public string articleFinal { get; set; }

        public string varCode { get; set; }

        public string shortText { get; set; }

        public string majorVersion { get; set; }

        public string catVersionedName { get; set; }

        public string catPackageName { get; set; }

        public string catArticle { get; set; }

        public string catVarCode { get; set; }

        public string ParentId { get; set; }

        public string IndentCount { get; set; }

        public List<GCPManOBX> Childrens { get; set; }

        /// <summary>
        /// Leaves every member at its type default, including a null Childrens list.
        /// </summary>
        public GCPManOBX() { }

        /// <summary>
        /// Assignment order matters. isFolder and isArticle are set before the readers that test
        /// them, because GetFolderName returns empty unless isFolder is set and the article readers
        /// return empty unless isArticle is set. obxName is set before GetRootName, which uses it,
        /// and GetName runs only after every field it combines has been filled.
        /// </summary>
        public GCPManOBX(XElement xElement)
        {
            basketId = GetBasketId(xElement);
            obxName = "OBX File";
            hasChildrens = HasChildrens(xElement);
            rootName = GetRootName(xElement);
            isFolder = (xElement.Name == "bskFolder");
            isArticle = (xElement.Name == "bskArticle");
            folderName = GetFolderName(xElement);
            manufacturerId = GetManufacturerId(xElement);
            // Manufacturer and program names are looked up from the ids read just above. For
            // non-article elements those ids are empty strings, and the lookups receive them
            // unchanged.
            manufacturer = PluginMain.FDlm.GetMan(manufacturerId);
            progId = GetProgId(xElement);
            program = PluginMain.FDlm.GetProgram(manufacturerId, progId);
            article = GetArticleNr(xElement, "base");
            articleFinal = GetArticleNr(xElement, "final");
            varCode = GetArticleNr(xElement, "varcode");
            shortText = GetText(xElement, "short");
            string manName = PluginMain.FDlm.GetMan(manufacturerId);
            // Both package names are looked up by the manufacturer name and the base article
            // number read above.
            catPackageName = PluginMain.FDlm.GetCatalogPackageName(manName, article);
            catVersionedName = PluginMain.FDlm.GetArticlePackageName(manName, article);
            catArticle = GetArticleNr(xElement, "base");
            catVarCode = GetArticleNr(xElement, "varcode");
            majorVersion = GetCatalogInfo(xElement, "version");
            // Keeps only the part before the first dot, so a catalogInfo version of "2.3.1" gives
            // a majorVersion of "2". A version without a dot is kept whole.
            if (!string.IsNullOrEmpty(majorVersion) && majorVersion.Contains("."))
            {
                majorVersion = majorVersion.Substring(0, majorVersion.IndexOf("."));
            }

            isChecked = true;
            checkStatus = 2;
            name = GetName();
            Profile = PluginMain.predefinedProfiles[0];
            Config = string.Empty;
            ParentId = GetParentId(xElement);
            IndentCount = string.Empty;
            Childrens = new List<GCPManOBX>();

            // Recurses into child elements of the four kinds HasChildrens checks. The two name
            // lists must be kept in step so that hasChildrens agrees with what Childrens contains.
            if (xElement.HasElements)
            {
                foreach (XElement e in xElement.Elements())
                {
                    if ((e.Name == "cutBuffer") ||
                        (e.Name == "items") ||
                        (e.Name == "bskFolder") ||
                        (e.Name == "bskArticle"))
                    {
                        Childrens.Add(new GCPManOBX(e));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the basketId attribute of the enclosing element, or an empty string when that
        /// element has no attributes or an empty value. The element must have a parent, and a
        /// parent that has other attributes must also carry basketId.
        /// </summary>
        public string GetParentId(XElement xElement)
        {
            string parentId = string.Empty;

            if (xElement.Parent.HasAttributes && !string.IsNullOrEmpty(xElement.Parent.Attribute("basketId").Value))
            {
                parentId = xElement.Parent.Attribute("basketId").Value;
            }

            return parentId;
        }

        /// <summary>
        /// Returns the element's own basketId attribute, or an empty string when the element has no
        /// attributes or an empty value. An element with other attributes must carry basketId.
        /// </summary>
        public string GetBasketId(XElement xElement)
        {
            string basketId = string.Empty;

            if (xElement.HasAttributes && !string.IsNullOrEmpty(xElement.Attribute("basketId").Value))
            {
                basketId = xElement.Attribute("basketId").Value;
            }

            return basketId;
        }

        /// <summary>
        /// True as soon as one direct child is a cutBuffer, items, bskFolder or bskArticle element;
        /// other children, such as labels or article data, do not count.
        /// </summary>
        public bool HasChildrens(XElement xElement)
        {
            bool childrens = false;

            if (xElement.HasElements)
            {
                foreach (XElement e in xElement.Elements())
                {
                    if ((e.Name == "cutBuffer") ||
                        (e.Name == "items") ||
                        (e.Name == "bskFolder") ||
                        (e.Name == "bskArticle"))
                    {
                        childrens = true;
                        break;
                    }
                }
            }

            return childrens;
        }

        /// <summary>
        /// For a cutBuffer element, takes the root name from a versionInfo child, using "appKey
        /// appVersion" when attributes exist and the element text otherwise. It also stores "OBX
        /// File - &lt;name&gt;" in the static PluginMain.rootName.
        /// </summary>
        public string GetRootName(XElement xElement)
        {
            string rootName = string.Empty;

            if ((xElement.Name == "cutBuffer") && xElement.HasElements)
            {
                foreach (XElement e in xElement.Elements())
                {
                    if (e.Name == "versionInfo")
                    {
                        if (e.HasAttributes)
                        {
                            // A versionInfo element whose appKey is empty is skipped, and the loop
                            // goes on to the next versionInfo.
                            if (string.IsNullOrEmpty(e.Attribute("appKey").Value))
                                continue;

                            rootName = e.Attribute("appKey").Value + " " + e.Attribute("appVersion").Value;
                            PluginMain.rootName = obxName + " - " + rootName;
                            break;
                        }
                        else
                            rootName = e.Value;

                        PluginMain.rootName = obxName + " - " + rootName;
                    }
                }
            }

            // When nothing was found, the name falls back to obxName. A non-empty
            // PluginMain.rootName then overrides both results, so once a cutBuffer has been
            // parsed, every later node returns that shared value.
            if (string.IsNullOrEmpty(rootName))
                rootName = obxName;
            
            if (!string.IsNullOrEmpty(PluginMain.rootName))
                rootName = PluginMain.rootName;

            return rootName;
        }

        /// <summary>
        /// Article names join the parts chosen in the view settings with " | " and end with the
        /// short text when it is enabled. With no part enabled, the short text alone is used.
        /// Folders use their folder name, and every other node uses rootName.
        /// </summary>
        public string GetName()
        {
            var lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            string name = string.Empty;
            const string separator = " | ";

            bool manId = PluginMain.AppSettings.viewManId;
            bool progId = PluginMain.AppSettings.viewProgId;
            bool artNr = PluginMain.AppSettings.viewArtNr;
            bool shortTxt = PluginMain.AppSettings.viewShortText;

            if (isArticle)
            {
                string validManId = manId ? this.manufacturerId + separator : "";
                string validProgId = progId ? this.progId + separator : "";
                string validArtNr = artNr ? this.articleFinal + separator : "";
                string validShortText = shortTxt ? this.shortText : "";

                if (!(manId || progId || artNr || shortTxt))
                    name = this.shortText;
                else
                    name = $"{validManId}{validProgId}{validArtNr}{validShortText}";

                // Without short text the joined string ends in the three-character separator,
                // which is removed. With manufacturer id "M01" and article "A123" shown, "M01 |
                // A123 | " becomes "M01 | A123".
                if ((manId || progId || artNr) && (!shortTxt))
                    name = name.Remove(name.Length - 3, 3);
            }
            else if (isFolder)
            {
                name = folderName;
            }
            else
            {
                name = this.rootName;
            }

            return name;
        }

        /// <summary>
        /// Prefers a label whose lang attribute matches the current UI language and stops at it; an
        /// "en" label is remembered as a fallback. For example, with labels "de" and "en" and a
        /// French UI, the English text is returned.
        /// </summary>
        public string GetFolderName(XElement xElement)
        {
            var lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            string foldername = string.Empty;
            string foldername_en = string.Empty;

            if (isFolder && xElement.HasElements)
            {
                foreach (XElement e in xElement.Elements())
                {
                    if (e.Name == "label")
                    {
                        if (e.HasAttributes)
                        {
                            if (e.Attribute("lang").Value == "en")
                                foldername_en = e.Value;

                            if (e.Attribute("lang").Value == lang)
                            {
                                foldername = e.Value;
                                break;
                            }
                        }
                        else
                            foldername = e.Value;
                    }
                }
            }

            if (string.IsNullOrEmpty(foldername))
                foldername = foldername_en;

            return foldername;
        }

        /// <summary>
        /// Only article elements are searched. When several manufacturer children carry a non-empty
        /// id, the last one wins because the loop does not break.
        /// </summary>
        public string GetManufacturerId(XElement xElement)
        {
            string manid = string.Empty;

            if (isArticle && xElement.HasElements)
            {
                foreach (XElement e in xElement.Elements())
                {
                    if ((e.Name == "manufacturer") && (e.HasAttributes) && !string.IsNullOrEmpty(e.Attribute("id").Value))
                    {
                        manid = e.Attribute("id").Value;
                    }
                }
            }

            return manid;
        }

        /// <summary>
        /// Reads the id of a series child in the same way as the manufacturer id: article elements
        /// only, and the last matching child wins.
        /// </summary>
        public string GetProgId(XElement xElement)
        {
            string progId = string.Empty;

            if (isArticle && xElement.HasElements)
            {
                foreach (XElement e in xElement.Elements())
                {
                    if (e.Name == "series" && e.HasAttributes && !string.IsNullOrEmpty(e.Attribute("id").Value))
                    {
                        progId = e.Attribute("id").Value;
                    }
                }
            }

            return progId;
        }

        /// <summary>
        /// Returns the text of an artNr child whose type attribute equals the requested type, such
        /// as "base", "final" or "varcode". An artNr without attributes matches any type, and the
        /// last matching child wins.
        /// </summary>
        public string GetArticleNr(XElement xElement, string type)
        {
            string artnr = string.Empty;

            if (isArticle && xElement.HasElements)
            {
                foreach (XElement e in xElement.Elements())
                {
                    if (e.Name == "artNr")
                    {
                        if (e.HasAttributes)
                        {
                            if (e.Attribute("type").Value == type)
                            {
                                artnr = e.Value;
                            }
                        }
                        else
                            artnr = e.Value;
                    }
                }
            }

            return artnr;
        }

        /// <summary>
        /// Within a description whose type equals textFormat, a text in the current UI language is
        /// taken and ends the inner scan. Otherwise the first non-empty text is kept. A description
        /// without attributes contributes its whole element text instead.
        /// </summary>
        public string GetText(XElement xElement, string textFormat)
        {
            var lang = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            string shorttext = string.Empty;
            string shorttext_def = string.Empty;

            if (isArticle && xElement.HasElements)
            {
                foreach (XElement e in xElement.Elements())
                {
                    if (e.Name == "description")
                    {
                        if (e.HasAttributes)
                        {
                            // The inner break only leaves the text loop; later description
                            // elements are still visited and can replace the result.
                            if (e.Attribute("type").Value == textFormat && e.HasElements)
                            {
                                foreach (XElement x in e.Elements())
                                {
                                    if (x.Name == "text")
                                    {
                                        if (x.HasAttributes)
                                        {
                                            if (x.Attribute("lang").Value == lang)
                                                shorttext_def = x.Value;

                                            if (x.Attribute("lang").Value == lang)
                                            {
                                                shorttext = x.Value;
                                                break;
                                            }
                                            else
                                            {
                                                if (string.IsNullOrEmpty(shorttext))
                                                {
                                                    shorttext = x.Value;
                                                }
                                            }
                                        }
                                        else
                                            shorttext = x.Value;
                                    }
                                }
                            }
                        }
                        else
                            shorttext = e.Value;
                    }
                }
            }

            if (string.IsNullOrEmpty(shorttext))
                shorttext = shorttext_def;

            return shorttext;
        }

        /// <summary>
        /// Returns the named attribute of the first catalogInfo child that has attributes; a
        /// catalogInfo without attributes contributes its text and the scan continues. That
        /// attribute must exist on the element, and the constructor reads "version" from it.
        /// </summary>
        public string GetCatalogInfo(XElement xElement, string tag)
        {
            string catinfo = string.Empty;

            if (isArticle && xElement.HasElements)
            {
                foreach (XElement e in xElement.Elements())
                {
                    if (e.Name == "catalogInfo")
                    {
                        if (e.HasAttributes)
                        {
                            catinfo = e.Attribute(tag).Value;
                            break;
                        }
                        else
                            catinfo = e.Value;
                    }
                }
            }

            return catinfo;
        }

        /// <summary>
        /// Same lookup as GetCatalogInfo, applied to pdInfo children: the first attributed pdInfo
        /// supplies the named attribute.
        /// </summary>
        public string GetPDInfo(XElement xElement, string tag)
        {
            string pdinfo = string.Empty;
            if (isArticle && xElement.HasElements)
            {
                foreach (XElement e in xElement.Elements())
                {
                    if (e.Name == "pdInfo")
                    {
                        if (e.HasAttributes)
                        {
                            pdinfo = e.Attribute(tag).Value;
                            break;
                        }
                        else
                            pdinfo = e.Value;
                    }
                }
            }

            return pdinfo;
        }

        /// <summary>
        /// Finds the first itemPrice child whose type equals priceFormat and returns its priceType
        /// attribute. An itemPrice without attributes supplies its text but does not end the scan.
        /// </summary>
        public string GetPrice(XElement xElement, string priceFormat, string priceType)
        {
            string itemprice = string.Empty;

            if (isArticle && xElement.HasElements)
            {
                foreach (XElement e in xElement.Elements())
                {
                    if (e.Name == "itemPrice")
                    {
                        if (e.HasAttributes)
                        {
                            if (e.Attribute("type").Value == priceFormat)
                            {
                                itemprice = e.Attribute(priceType).Value;
                                break;
                            }
                        }
                        else
                            itemprice = e.Value;
                    }
                }
            }

            return itemprice;
        }
    }

    /// <summary>
    /// Per-article export row. The three export flags start as true and every string starts empty.
    /// </summary>
    public class GCPArticles
    {
        public bool exportArtNr { get; set; }

        public bool exportImage { get; set; }

        public bool exportDwg { get; set; }

        public string manufacturer { get; set; }

        public string manufacturerId { get; set; }

        public string progId { get; set; }

        public string program { get; set; }

        public string artNr { get; set; }

        public string distribution { get; set; }

        public string version { get; set; }

        public string varCode { get; set; }

        public string alternativeName { get; set; }

        public string profile { get; set; }

        public string config { get; set; }

        /// <summary>
        /// Starts at -1, matching the initial catType of the other types.
        /// </summary>
        public int catType { get; set; }

        public string catalogPkgName { get; set; }

        public string articlePkgName { get; set; }

        public GCPArticles()
        {
            this.exportArtNr = true;
            this.exportImage = true;
            this.exportDwg = true;

            this.manufacturer = string.Empty;
            this.manufacturerId = string.Empty;

            this.progId = string.Empty;
            this.program = string.Empty;
            this.artNr = string.Empty;
            this.distribution = string.Empty;
            this.version = string.Empty;
            this.varCode = string.Empty;
            this.catalogPkgName = string.Empty;
            this.articlePkgName = string.Empty;

            this.alternativeName = string.Empty;
            this.profile = string.Empty;
            this.config = string.Empty;
            this.catType = -1;
        }
    }

    /// <summary>
    /// Per-article export row for basket-based selections. It carries no catalog package name, only
    /// the article package name, and otherwise starts with the same defaults as GCPArticles.
    /// </summary>
    public class GCPOBXArticles
    {
        public bool exportArtNr { get; set; }

        public bool exportImage { get; set; }

        public bool exportDwg { get; set; }

        public string manufacturer { get; set; }

        public string manufacturerId { get; set; }

        public string progId { get; set; }

        public string program { get; set; }

        public string artNr { get; set; }

        public string distribution { get; set; }

        public string version { get; set; }

        public string varCode { get; set; }

        public string alternativeName { get; set; }

        public string profile { get; set; }

        public string config { get; set; }

        public int catType { get; set; }

        public string articlePkgName { get; set; }

        public GCPOBXArticles()
        {
            this.exportArtNr = true;
            this.exportImage = true;
            this.exportDwg = true;

            this.manufacturer = string.Empty;
            this.manufacturerId = string.Empty;

            this.progId = string.Empty;
            this.program = string.Empty;
            this.artNr = string.Empty;
            this.distribution = string.Empty;
            this.version = string.Empty;
            this.varCode = string.Empty;
            this.articlePkgName = string.Empty;

            this.alternativeName = string.Empty;
            this.profile = string.Empty;
            this.config = string.Empty;
            this.catType = -1;
        }
    }
}
