/*
 * Holds a style sheet's id and short description, and lists a school's sheets from one of two
 * sources: the brirofen web service or the school's own database provider.
 */
using System;
using System.Collections.Generic;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nSite.nStyle
{
    public class cStyleSheet : BaseObj
    {
        private int _StyleID;
        [DALColumn("style_id")]
        public int StyleID
        {
            get
            {
                return _StyleID;
            }
            set
            {
                _StyleID = value;
            }
        }
        private string _ShortDescription;
        [DALColumn("short_description")]
        public string ShortDescription
        {
            get
            {
                return _ShortDescription;
            }
            set
            {
                _ShortDescription = value;
            }
        }


        /// <summary>
        /// Converts each service item into this type, running StyleID through Convert.ToInt32. A
        /// null reply gives null, while an empty array gives an empty list.
        /// </summary>
        public static List<cStyleSheet> StyleSheetsApiGet(int SchoolID)
        {
            List<cStyleSheet> rtnStyle = null;

            sellaRel.brirofen.Service ds = new sellaRel.brirofen.Service();
            sellaRel.brirofen.cStyleSheet[] sheets = ds.StyleSheetsGet(SchoolID);

            if (sheets != null)
            {
                rtnStyle = new List<cStyleSheet>();

                foreach (sellaRel.brirofen.cStyleSheet item in sheets)
                {
                    cStyleSheet sheet = new cStyleSheet();
                    sheet.StyleID = Convert.ToInt32(item.StyleID);
                    sheet.ShortDescription = item.ShortDescription;
                    rtnStyle.Add(sheet);
                }
            }
            return rtnStyle;
        }

        public static List<cStyleSheet> StyleSheetsGet(int SchoolID)
        {
            // The cast throws InvalidCastException if the school's provider does not implement
            // IDbDataProviderForStyle.
            return cCBO.FillList<cStyleSheet>(((IDbDataProviderForStyle)DbProviderFactory.GetDbProvider(SchoolID)).StyleSheetsGet());

        }

    }
}
