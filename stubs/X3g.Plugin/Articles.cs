// Stand-in for the host program (the furniture planner): articles of the planning, their commercial data and properties,
// taken from the sample OFML data (see OfmlData).
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using X3g.Plugin.Articles;
using X3g.Plugin.Components;
using X3g.Plugin.Metadata;

namespace X3g.Plugin
{
    #region Article manager

    public interface IArticleManager
    {
        IArticleEntity InsertArticle(string pManufacturerId, string pProgramId, string pArticleNumber, string pVarCode, bool pSilent, ArticleGeometryMode pMode);
        ArticleEntity InsertArticleByPackage(string pCatalogPackage, string pArticlePackage, string pArticleNumber, string pVarCode, bool pSilent, ArticleGeometryMode pMode);
        IArticleEntity CreateUserArticle(DbBlockReference pBlock);
        IArticleEntity GetArticleEntity(long pId);
        IArticleInstance InstantiateArticle(IArticleEntity pArticle, ReadOnlyCollection<string> pLanguages);
        bool IsArticle(long pId);
        void PrepareArticleEntities();
    }

    /// <summary> How the geometry of an inserted article is shown </summary>
    public enum ArticleGeometryMode
    {
        FALLBACK,
        ShowAs2DArticle
    }

    /// <summary>
    /// Inserts catalog articles into the planning: an article is found in the db/ocd_article.csv of an installed package
    /// </summary>
    public class ArticleManager : IArticleManager
    {
        public IArticleEntity InsertArticle(string pManufacturerId, string pProgramId, string pArticleNumber, string pVarCode, bool pSilent, ArticleGeometryMode pMode)
        {
            Package package = Package.GetAll().FirstOrDefault(p => OfmlData.GetArticle(p.Path, pArticleNumber, pManufacturerId, pProgramId) != null);
            return Insert(package, pManufacturerId + "::" + pProgramId, pArticleNumber, pVarCode, pSilent, pMode);
        }

        public ArticleEntity InsertArticleByPackage(string pCatalogPackage, string pArticlePackage, string pArticleNumber, string pVarCode, bool pSilent, ArticleGeometryMode pMode)
        {
            Package package = Package.GetAll().FirstOrDefault(p => (p.VersionedName == pCatalogPackage || p.Manufacturer + "::" + p.Program == pArticlePackage)
                && OfmlData.GetArticle(p.Path, pArticleNumber, null, null) != null);
            return Insert(package, pCatalogPackage, pArticleNumber, pVarCode, pSilent, pMode);
        }

        private ArticleEntity Insert(Package pPackage, string pWhere, string pArticleNumber, string pVarCode, bool pSilent, ArticleGeometryMode pMode)
        {
            if (pPackage == null)
            {
                if (!pSilent)
                {
                    Logger.Host.Write("Article " + pArticleNumber + " (" + pWhere + ") is not in the installed catalogs.");
                }
                return null;
            }

            string[] row = OfmlData.GetArticle(pPackage.Path, pArticleNumber, null, null);
            DbEntity entity = new DbEntity();
            entity.IsArticleEntity = true;
            entity.ArticleNumber = pArticleNumber;
            entity.ManufacturerId = row[2];
            entity.ProgramId = row[3];
            entity.VarCode = pVarCode ?? string.Empty;
            if (pMode == ArticleGeometryMode.ShowAs2DArticle)
            {
                entity.Max = new GeVec3d(entity.Max.x, entity.Max.y, entity.Min.z);
            }

            DocumentManager.Current.Entities.Add(entity);
            DocumentManager.Current.Selection.Clear();
            DocumentManager.Current.Selection.Add(entity);
            return new ArticleEntity(entity);
        }

        /// <summary> Makes a block of the planning a user article (an article without catalog data) </summary>
        public IArticleEntity CreateUserArticle(DbBlockReference pBlock)
        {
            pBlock.IsArticleEntity = true;
            pBlock.ArticleNumber = pBlock.Name;
            return new ArticleEntity(pBlock);
        }

        public IArticleEntity GetArticleEntity(long pId)
        {
            DbEntity entity = DbEntity.FromId(pId);
            return IsArticle(pId) ? new ArticleEntity(entity) : null;
        }

        /// <summary> Commercial data of a catalog article (null for a user article) </summary>
        public IArticleInstance InstantiateArticle(IArticleEntity pArticle, ReadOnlyCollection<string> pLanguages)
        {
            DbEntity entity = DbEntity.FromId(pArticle.Id);
            string folder = OfmlData.GetArticleFolder(entity);
            return folder == null ? null : new ArticleInstance(entity, folder);
        }

        public bool IsArticle(long pId)
        {
            DbEntity entity = DbEntity.FromId(pId);
            return entity != null && entity.IsArticleEntity;
        }

        /// <summary> Brings the article data of the planning up to date (always up to date here) </summary>
        public void PrepareArticleEntities()
        {
        }
    }

    #endregion

    #region Article instances and basket items

    public interface IArticleEntity
    {
        long Id { get; }
        ArticleInformation GetInformation();
    }

    public interface IArticleInstance
    {
        IList<string> AvailableLanguages { get; }
        object getArticleInformation(bool pWithSubArticles);
        void Close();
    }

    public interface IOfmlArticleInstance : IArticleInstance
    {
    }

    public enum BasketArtNumType
    {
        Base,
        Final,
        VarCode
    }

    public enum BasketArtDescrType
    {
        Short,
        Long,
        Features
    }

    public interface IBasketArticleItem
    {
        string ManufacturerId { get; }
        string SeriesId { get; }
        IBasketArticleCalculation Calculation { get; }
        string GetArticleNumber(BasketArtNumType pType);
        string GetDescription(BasketArtDescrType pType, string pLanguage);
    }

    public interface IBasketArticleCalculation
    {
        BasketPrice SalesPrice { get; }
    }

    public class BasketPrice
    {
        /// <summary> Price of one piece, null when the article has no price </summary>
        public BasketAmount Single { get; internal set; }
    }

    public class BasketAmount
    {
        public double Value { get; internal set; }
        public string Unit { get; internal set; }
    }

    /// <summary> An article of the planning with its commercial data (texts db/ocd_artshorttext.csv, ocd_artlongtext.csv; prices db/ocd_price.csv) </summary>
    internal class ArticleInstance : IOfmlArticleInstance, IBasketArticleItem, IBasketArticleCalculation
    {
        private readonly DbEntity mEntity;
        private readonly string mFolder;
        private readonly string[] mArticle;

        public ArticleInstance(DbEntity pEntity, string pFolder)
        {
            mEntity = pEntity;
            mFolder = pFolder;
            mArticle = OfmlData.GetArticle(pFolder, pEntity.ArticleNumber, null, null);
        }

        public IList<string> AvailableLanguages
        {
            get { return OfmlData.ReadCsv(mFolder, "ocd_artshorttext.csv").Where(t => t[0] == mArticle[4]).Select(t => t[1]).Distinct().ToList(); }
        }

        public object getArticleInformation(bool pWithSubArticles)
        {
            return this;
        }

        public void Close()
        {
        }

        public string ManufacturerId { get { return mArticle[2]; } }
        public string SeriesId { get { return mArticle[3]; } }
        public IBasketArticleCalculation Calculation { get { return this; } }

        public string GetArticleNumber(BasketArtNumType pType)
        {
            return pType == BasketArtNumType.VarCode ? OfmlData.GetVarCode(mFolder, mEntity.ArticleNumber, mEntity.VarCode) : mEntity.ArticleNumber;
        }

        public string GetDescription(BasketArtDescrType pType, string pLanguage)
        {
            if (pType == BasketArtDescrType.Features)
            {
                return string.Join("\n", OfmlData.GetPropertyValues(mFolder, mEntity.ArticleNumber, mEntity.VarCode).Select(p => p.Key + ": " + p.Value));
            }

            string file = pType == BasketArtDescrType.Short ? "ocd_artshorttext.csv" : "ocd_artlongtext.csv";
            string textId = pType == BasketArtDescrType.Short ? mArticle[4] : mArticle[5];
            return string.Join("\n", OfmlData.ReadCsv(mFolder, file).Where(t => t[0] == textId && t[1] == pLanguage).Select(t => t[3]));
        }

        /// <summary> Base price (level B) plus the surcharges (level X) whose variant condition "Property=Value" the article has </summary>
        public BasketPrice SalesPrice
        {
            get
            {
                Dictionary<string, string> values = OfmlData.GetPropertyValues(mFolder, mEntity.ArticleNumber, mEntity.VarCode);
                List<string[]> rows = OfmlData.ReadCsv(mFolder, "ocd_price.csv").Where(r => r[0] == mEntity.ArticleNumber
                    && (r[3] == "B" || (r[3] == "X" && values.Any(v => v.Key + "=" + v.Value == r[1])))).ToList();
                BasketPrice price = new BasketPrice();
                if (rows.Count > 0)
                {
                    price.Single = new BasketAmount
                    {
                        Value = rows.Sum(r => double.Parse(r[6], CultureInfo.InvariantCulture)),
                        Unit = rows[0][8]
                    };
                }
                return price;
            }
        }
    }

    #endregion

    #region Properties

    public interface IProperty
    {
        string Key { get; }
        string Name { get; }
        PropertyValue Value { get; }
        ReadOnlyCollection<PropertyValue> ValueSet { get; }
        void SetValue(PropertyValue pValue, bool pRegenerate);
    }

    public class PropertyValue
    {
        public string ValueAsString { get; private set; }

        public PropertyValue(string pValue)
        {
            ValueAsString = pValue;
        }
    }

    /// <summary> A property of an article entity (db/properties.csv); its value is kept in the variant code of the entity </summary>
    internal class ArticleProperty : IProperty
    {
        private readonly DbEntity mEntity;
        private readonly string mFolder;

        public ArticleProperty(DbEntity pEntity, string pFolder, string pName)
        {
            mEntity = pEntity;
            mFolder = pFolder;
            Name = pName;
        }

        public string Key { get { return mEntity.ManufacturerId + "::" + mEntity.ProgramId + "::@" + Name; } }
        public string Name { get; private set; }

        public PropertyValue Value
        {
            get { return new PropertyValue(OfmlData.GetPropertyValues(mFolder, mEntity.ArticleNumber, mEntity.VarCode)[Name]); }
        }

        public ReadOnlyCollection<PropertyValue> ValueSet
        {
            get { return OfmlData.GetPropertyChoices(mFolder, mEntity.ArticleNumber, Name).Select(v => new PropertyValue(v)).ToList().AsReadOnly(); }
        }

        public void SetValue(PropertyValue pValue, bool pRegenerate)
        {
            Dictionary<string, string> values = OfmlData.GetPropertyValues(mFolder, mEntity.ArticleNumber, mEntity.VarCode);
            values[Name] = pValue.ValueAsString;
            mEntity.VarCode = string.Join(";", values.Select(v => v.Key + "=" + v.Value));
        }
    }

    internal class PropertyProvider : IPropertyProvider
    {
        private readonly List<IProperty> mProperties = new List<IProperty>();

        public PropertyProvider(DbEntity pEntity)
        {
            string folder = OfmlData.GetArticleFolder(pEntity);
            if (folder != null)
            {
                foreach (string name in OfmlData.GetPropertyValues(folder, pEntity.ArticleNumber, string.Empty).Keys)
                {
                    mProperties.Add(new ArticleProperty(pEntity, folder, name));
                }
            }
        }

        public ReadOnlyCollection<IProperty> GetProperties()
        {
            return mProperties.AsReadOnly();
        }

        /// <summary> The property with this key or name, null if there is none </summary>
        public IProperty GetProperty(string pKey)
        {
            return mProperties.FirstOrDefault(p => p.Key == pKey || p.Name == pKey);
        }
    }

    #endregion
}

namespace X3g.Plugin.Components
{
    /// <summary> Properties of an entity </summary>
    public interface IPropertyProvider
    {
        ReadOnlyCollection<IProperty> GetProperties();
        IProperty GetProperty(string pKey);
    }
}

namespace X3g.Plugin.Metadata
{
    /// <summary> Information on the article of an article entity </summary>
    public class ArticleInformation
    {
    }
}

namespace X3g.Plugin.Articles
{
    /// <summary> An article entity of the planning </summary>
    public class ArticleEntity : IArticleEntity
    {
        public DbEntity Entity { get; private set; }
        public long Id { get { return Entity.Id; } }

        internal ArticleEntity(DbEntity pEntity)
        {
            Entity = pEntity;
        }

        public ArticleInformation GetInformation()
        {
            return new ArticleInformation();
        }
    }
}
