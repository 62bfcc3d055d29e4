/*
 * Sends OFML expressions through OfmlEval to switch meta types, to read property specs from a
 * temporary article, and to read property values and the variant code of an existing article. Each
 * method builds an expression string, evaluates it with a new OfmlEval, and returns or parses the
 * reply text. GetProperties creates an article object in c and, once it exists, removes it again
 * on both of its return paths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using X3g.Plugin.Articles;

namespace BRAMETRA.X3gPlugin.GCPlugin.Utilities
{
    public class Traversal
    {
        /// <summary>
        /// Turns meta types on by evaluating the expression with argument 1; DisableMetaTypes below
        /// sends 0, and neither reply is checked.
        /// </summary>
        public static void EnableMetaTypes()
        {
            string code = string.Empty;
            string erg = string.Empty;

            OfmlEval oiEval = new OfmlEval();

            code = "t.enableMetaTypes(1)";
            oiEval.Eval(code);
        }

        public static void DisableMetaTypes()
        {
            string code = string.Empty;
            string erg = string.Empty;

            OfmlEval oiEval = new OfmlEval();
            code = "t.enableMetaTypes(0)";
            oiEval.Eval(code);
        }

        /// <summary>
        /// Returns the name and value of each property whose spec field 7 is "3", for the given
        /// package, article and variant code. Returns null if the article can't be created or
        /// yields no specs; otherwise it returns a list, which may be empty.
        /// </summary>
        public static List<PropsObjInfos> GetProperties(string pRegPkg, string pArticle, string pVarCode)
        {
            List<PropsObjInfos> poiList = new List<PropsObjInfos>();

            string code = string.Empty;
            string erg = string.Empty;
            string oi_n = string.Empty;

            OfmlEval oiEval = new OfmlEval();

            // Meta types are switched off before the article is created; nothing in this method
            // switches them back on.
            DisableMetaTypes();

            //Create Objekt
            code = "::ofml::xoi::xOiCreateArticle(c, NULL, NULL, " + pRegPkg + ", \"" + pArticle + "\", \"" + pVarCode + "\", @VarCode, @lite, NULL, 0)";

            // pRegPkg goes into the expression unquoted, while article and variant code are
            // quoted. The reply is the new object's reference, which later expressions use as
            // their receiver.
            erg = oiEval.Eval(code);
            if (erg == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(erg))
            {
                return null;
            }

            // A NULL reply, in any letter case, means no object was created, so there is nothing
            // to remove.
            if (erg.ToUpperInvariant() == "NULL")
            {
                return null;
            }


            //letzten Eintrag von erg im code stehen haben
            code = erg + ".getPropSpecs()";
            string propSpecs = oiEval.Eval(code);

            if (string.IsNullOrEmpty(propSpecs))
            {
                // The created object is removed from c before giving up, so it isn't left behind.
                oiEval.Eval("c.remove(" + erg + ")");
                return null;
            }

            // Cuts two characters from the front and one from the end, then splits the rest at
            // "]," into one chunk per property spec.
            propSpecs = propSpecs.Substring(2, Math.Max(0, propSpecs.Length - 3));

            string[] propSpecList = propSpecs.Split(new string[] { "]," }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string propSpec in propSpecList)
            {
                // Each chunk loses its first character and is split at commas; only chunks with at
                // least nine fields are looked at.
                string[] specFields = propSpec.Substring(1, propSpec.Length - 1).Split(',');

                if (specFields.Count() > 8)
                {
                    if (specFields[7].Trim().Equals("3"))
                    {
                        PropsObjInfos poi = new PropsObjInfos();

                        string p = specFields[0].Trim();
                        poi.prop = p;
                        // The name can still start with '[' after the cuts, so it is stripped
                        // here.
                        if (p[0] == '[')
                        {
                            poi.prop = p.Substring(1, p.Length - 1);
                        }
                        // Field 5 is the value, trimmed and with every double quote removed.
                        poi.propValue = specFields[5].Trim().Replace("\"", "");

                        poiList.Add(poi);
                    }
                }
            }


            //entferne article
            code = erg + ".getName()";
            // The object's name is fetched first, then the object is removed from c and the name
            // is passed to oiExists.
            oi_n = oiEval.Eval(code);
            code = "c.remove(" + erg + ")";
            oiEval.Eval(code);
            code = "::ofml::oi::oiExists(" + oi_n + ")";
            oiEval.Eval(code);

            oiEval = null;
            return poiList;
        }

        /// <summary>
        /// Builds a file-name fragment from the listed properties of an existing article by
        /// prefixing each value with an underscore. For props "A,B" with values x and y, the text
        /// before ReplaceNotAllowedChars is "_x_y".
        /// </summary>
        public static string GetVarCodeForFileName(string pArticle, string pProps)
        {
            string[] props = pProps.Split(',');

            if (props.Count() == 0)
            {
                return string.Empty;
            }

            //return value
            string code = string.Empty;
            string erg = string.Empty;
            string propValue = string.Empty;

            string propValues = string.Empty;

            OfmlEval oiEval = new OfmlEval();
            foreach (string s in props)
            {
                //get value from article
                code = pArticle + ".getPropValue(" + s + ")";
                // pArticle is the article's OFML reference, and each property name is inserted as
                // given, without trimming or quoting.
                propValue = oiEval.Eval(code);

                propValues = propValues + "_" + propValue;
            }

            oiEval = null;

            //replace not allowed file chars
            propValues = Utils.ReplaceNotAllowedChars(propValues);

            return propValues;

        }


        /// <summary>
        /// Returns the evaluator's raw reply for the article's variant code, with no check for null
        /// or empty.
        /// </summary>
        public static string GetVarCode(string pArticle)
        {
            string code = string.Empty;
            string erg = string.Empty;
            OfmlEval oiEval = new OfmlEval();

            code = pArticle + ".getXArticleSpec(@VarCode)";
            erg = oiEval.Eval(code);
            return erg;
        }

        public static void SetTraversalSetting(string section, string setting, string value)
        {
        }

        /// <summary>
        /// Returns an empty string for any section and setting; SetTraversalSetting above stores
        /// nothing.
        /// </summary>
        public static string GetTraversalSetting(string section, string setting)
        {
            return string.Empty;
        }
    }
}
