namespace BRAMETRA.X3gPlugin.GCPlugin.Commands
{
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Linq;

    using BRAMETRA.X3gPlugin.GCPlugin.Utilities;

    internal class OBXImport
    {
        public static List<GCPManOBX> xElements = new List<GCPManOBX>();

        /// <summary>
        /// Depth-first, with each element added before its children. Only bskFolder and bskArticle
        /// are followed; any other child is skipped along with its whole subtree.
        /// </summary>
        private static void AddChildren(List<XElement> Nodes, XElement Node)
        {
            foreach (XElement c in Node.Elements())
            {
                if (c.Name == "bskFolder" || c.Name == "bskArticle")
                {
                    Nodes.Add(c);
                    AddChildren(Nodes, c);
                }
            }
        }

        /// <summary>
        /// Flattens every items element and its folder/article descendants into one list, in
        /// document order. A missing file returns false, and malformed XML throws from
        /// XDocument.Load.
        /// </summary>
        public static bool LoadOBXFile(string obxFile, out List<XElement> articles)
        {
            articles = new List<XElement>();
            List<XElement> nodes = new List<XElement>();

            if (!File.Exists(obxFile))
            {
                return false;
            }

            var obxXml = XDocument.Load(obxFile);
            if (obxXml == null)
            {
                return false;
            }

            nodes.AddRange(obxXml.Descendants("items"));

            List<XElement> list = new List<XElement>();
            if (nodes != null)
            {
                foreach (XElement node in nodes)
                {
                    // The item-nodes contain multiple tags for folder-infos and tags for article infos
                    // to simplifiy the parsing of the articles, restructure the xml and move every article
                    // node to the root of the xml (with all children)
                    if (node.Name == "items" || node.Name == "bskFolder" || node.Name == "bskArticle")
                    {
                        list.Add(node);
                        AddChildren(list, node);
                    }
                }
            }

            articles.AddRange(list);
            return true;
        }
    }
}
