using System;
using System.Collections.Generic;
using System.Linq;
using X3g.Plugin.Articles;

namespace BRAMETRA.X3gPlugin.GCPlugin.Utilities
{
    public class Traversal
    {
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

        public static List<PropsObjInfos> GetProperties(string pRegPkg, string pArticle, string pVarCode)
        {
            List<PropsObjInfos> poiList = new List<PropsObjInfos>();

            string code = string.Empty;
            string erg = string.Empty;
            string oi_n = string.Empty;

            OfmlEval oiEval = new OfmlEval();

            DisableMetaTypes();

            //Create Objekt
            code = "::ofml::xoi::xOiCreateArticle(c, NULL, NULL, " + pRegPkg + ", \"" + pArticle + "\", \"" + pVarCode + "\", @VarCode, @lite, NULL, 0)";

            erg = oiEval.Eval(code);
            if (erg == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(erg))
            {
                return null;
            }

            if (erg.ToUpperInvariant() == "NULL")
            {
                return null;
            }


            //letzten Eintrag von erg im code stehen haben
            code = erg + ".getPropSpecs()";
            string output_1 = oiEval.Eval(code);

            if (string.IsNullOrEmpty(output_1))
            {
                oiEval.Eval("c.remove(" + erg + ")");
                return null;
            }

            output_1 = output_1.Substring(2, Math.Max(0, output_1.Length - 3));

            string[] s1 = output_1.Split(new string[] { "]," }, StringSplitOptions.RemoveEmptyEntries);

            foreach (string s2 in s1)
            {
                string[] s3 = s2.Substring(1, s2.Length - 1).Split(',');

                if (s3.Count() > 8)
                {
                    if (s3[7].Trim().Equals("3"))
                    {
                        PropsObjInfos poi = new PropsObjInfos();

                        string p = s3[0].Trim();
                        poi.prop = p;
                        if (p[0] == '[')
                        {
                            poi.prop = p.Substring(1, p.Length - 1);
                        }
                        poi.propValue = s3[5].Trim().Replace("\"", "");

                        poiList.Add(poi);
                    }
                }
            }


            //entferne article
            code = erg + ".getName()";
            oi_n = oiEval.Eval(code);
            code = "c.remove(" + erg + ")";
            oiEval.Eval(code);
            code = "::ofml::oi::oiExists(" + oi_n + ")";
            oiEval.Eval(code);

            oiEval = null;
            return poiList;
        }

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
            string tmp = string.Empty;

            string propValues = string.Empty;

            OfmlEval oiEval = new OfmlEval();
            foreach (string s in props)
            {
                //get value from article
                code = pArticle + ".getPropValue(" + s + ")";
                tmp = oiEval.Eval(code);

                propValues = propValues + "_" + tmp;
            }

            oiEval = null;

            //replace not allowed file chars
            propValues = Utils.ReplaceNotAllowedChars(propValues);

            return propValues;

        }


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

        public static string GetTraversalSetting(string section, string setting)
        {
            return string.Empty;
        }
    }
}
