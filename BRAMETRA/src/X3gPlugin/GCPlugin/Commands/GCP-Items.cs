/*
 * Simple data holders used by the plugin's commands: article property triples, layer visibility,
 * camera parameters, and commercial article data with per-language descriptions. Description and
 * CommercialInfo store null or empty string arguments as empty strings, so their text properties
 * start out non-null. CommercialInfo can produce a semicolon-separated header whose language block
 * repeats once per description it holds.
 */
using System;
using System.Collections.Generic;
using X3g.Plugin;
using X3g.Plugin.Articles;
using X3g.Plugin.Metadata;


namespace BRAMETRA.X3gPlugin.GCPlugin.Commands
{
    #region ArtProperty type utility
    public class ArtProp
    {
        public string KeyName { get; set; }
        public string KeyValue { get; set; }
        public string Value { get; set; }

        /// <summary>
        /// The parameterless constructor starts all three properties as empty strings rather than
        /// null.
        /// </summary>
        public ArtProp()
        {
            KeyName = String.Empty;
            KeyValue = String.Empty;
            Value = String.Empty;
        }

        public ArtProp(Utilities.GCPMan item)
        {

        }

        public ArtProp(Utilities.GCPManOBX item)
        {

        }
    }
    #endregion

    #region Class LayerInfo
    public class LayerInfo
    {
        public string Name { get; set; }
        public bool Visible { get; set; }
    }
    #endregion

    #region Class CameraInfo
    public class CameraInfo
    {
        public string Name { get; set; }
        public double DofAperture { get; set; }
        public double DofDistance { get; set; }
        public bool DofEnabled { get; set; }
        public double YMag { get; set; }
        public double Fov { get; set; }
        public CameraProjection Projection { get; set; }
        public GeVec3d Eye { get; set; }
        public GeVec3d Center { get; set; }
        public GeVec3d Up { get; set; }
    }
    #endregion

    #region Class CommercialInfo
    /// <summary>
    /// One language's set of texts. Each constructor argument that is null or empty is stored as an
    /// empty string.
    /// </summary>
    public class Description
    {
        public string description_lang { get; set; }
        public string description_short { get; set; }
        public string description_long { get; set; }
        public string description_features { get; set; }

        public Description(string lang, string sText, string lText, string fText)
        {
            description_lang = string.IsNullOrEmpty(lang) ? string.Empty : lang;
            description_short = string.IsNullOrEmpty(sText) ? string.Empty : sText;
            description_long = string.IsNullOrEmpty(lText) ? string.Empty : lText;
            description_features = string.IsNullOrEmpty(fText) ? string.Empty : fText;
        }
    }
    public class CommercialInfo
    {
        public string artNr_base { get; set; }
        public string artNr_final { get; set; }
        public string artNr_varcode { get; set; }

        public string manufacturer_id { get; set; }
        public string series_id { get; set; }

        public List<Description> ListDescription { get; set; }

        public string itemPrice_sale_value { get; set; }
        public string itemPrice_sale_currency { get; set; }


        /// <summary>
        /// listTextInfo must not be null, because the foreach reads it directly. Its items are
        /// copied into a new list, so later changes to the caller's list do not affect this object,
        /// but the Description objects themselves are shared.
        /// </summary>
        public CommercialInfo(string artNrBase, 
            string artNrFinal, 
            string varCode,
            string manId, 
            string serId, 
            List<Description> listTextInfo,
            string spValue, 
            string spCurr)
        {

            artNr_base = string.IsNullOrEmpty(artNrBase) ? string.Empty : artNrBase;
            artNr_final = string.IsNullOrEmpty(artNrFinal) ? string.Empty : artNrFinal;
            artNr_varcode = string.IsNullOrEmpty(varCode) ? string.Empty : varCode;

            manufacturer_id = string.IsNullOrEmpty(manId) ? string.Empty : manId;
            series_id = string.IsNullOrEmpty(serId) ? string.Empty : serId;

            ListDescription = new List<Description>();
            foreach (Description item in listTextInfo)
            {
                ListDescription.Add(item);
            }

            itemPrice_sale_value = string.IsNullOrEmpty(spValue) ? string.Empty : spValue;
            itemPrice_sale_currency = string.IsNullOrEmpty(spCurr) ? string.Empty : spCurr;
        }

        /// <summary>
        /// Builds 6 fixed columns, then 4 per description, then 2 price columns. With two
        /// descriptions that gives 6 + 8 + 2 = 16 names, with
        /// "Language;ShortText;LongText;FeaturesText;" appearing twice.
        /// </summary>
        public string GetHeader()
        {
            string strHeader = "ArticleNumberBase;ArticleNumberFinal;VariantCode;ManufacturerId;SeriesId;LanguageCount;";
            for (int i = 0; i < ListDescription.Count; i++)
            {
                strHeader = strHeader + "Language;ShortText;LongText;FeaturesText;";
            }
            strHeader = strHeader + "itemPriceSaleValue;itemPriceSaleCurrency";

            return strHeader;
        }


        /// <summary>
        /// Returns the internal list itself, not a copy, so callers that add or remove items change
        /// this object's descriptions and the header built from them.
        /// </summary>
        public List<Description> GetTextInfo()
        {
            return ListDescription;
        }
    }
    #endregion

 

}
