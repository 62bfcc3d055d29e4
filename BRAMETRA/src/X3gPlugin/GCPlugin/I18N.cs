/*
 * Translates UI strings through an NGettext catalog that is loaded lazily on the first lookup from
 * a .mo file in the executing assembly's folder. The full UI culture name is tried first, then the
 * two-letter language code. If neither file opens, an empty catalog is used, so lookups return the
 * id they were given.
 */
using BRAMETRA.Logging;
using NGettext;
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace BRAMETRA.X3gPlugin.GCPlugin
{
    internal class I18N
    {
        private static readonly ILogger GlobalLog = LoggingFramework.GetLogger("I18N");

        private static ICatalog mCatalog = null;

        private static void Init()
        {
            string path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\";
            // For a UI culture of de-AT this builds "<assembly folder>\de-AT.mo"; a failure to
            // open or parse the file is swallowed and leaves mCatalog null.
            string language = path + CultureInfo.CurrentUICulture.Name + ".mo";

            try
            {
                using (Stream stream = File.OpenRead(language))
                {
                    mCatalog = new Catalog(stream, CultureInfo.CurrentCulture);
                }
            }
            catch (Exception)
            {
                mCatalog = null;
            }

            // Fallback name, e.g. de-AT becomes de.mo; it is built either way but only opened when
            // the first load failed.
            language = path + CultureInfo.CurrentUICulture.TwoLetterISOLanguageName + ".mo";
            if (mCatalog == null)
            {
                try
                {
                    using (Stream stream = File.OpenRead(language))
                    {
                        mCatalog = new Catalog(stream, CultureInfo.CurrentCulture);
                    }
                }
                catch (Exception)
                {
                    mCatalog = null;
                }
            }

            if (mCatalog == null)
            {
                // Even the empty catalog makes mCatalog non-null, so later calls to _ skip Init.
                mCatalog = new Catalog();
            }
        }

        /// <summary>
        /// The catalog is loaded once and kept for the process, so a later change of UI culture is
        /// not picked up.
        /// </summary>
        public static string _(string pId)
        {
            if (mCatalog == null)
            {
                Init();
            }

            return mCatalog.GetString(pId);
        }
    }
}
