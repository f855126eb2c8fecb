/*
 * Loads calendar categories for a school and user, optionally narrowed to one category, and can
 * attach to each category the calendars whose CategoryId matches it. Categories and calendars come
 * from two separate provider queries that are joined in memory. Saving works the other way. The
 * calendars of the first category passed in become a small XML string of preset ids and sort
 * orders, which goes to the provider along with that category's id. The Calendars list is private,
 * so only this class fills it, and callers see it only through serialization.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nCalendar;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;

using System.Runtime.Serialization;
using System.Text;
using System.Web;
using System.Xml;

    namespace sellaRel.nCalendar
    {
        /// <summary>
        /// KnownType lets the data contract serializer accept CalendarMgmt objects that appear
        /// inside a category, as they do in the Calendars list.
        /// </summary>
        [KnownType(typeof(CalendarMgmt))]
        [DataContract]
        public class CalendarCategory : BaseObj, ICalendarCategory
        {
            #region ICalendarCategory Members
            /// <summary>
            /// Get/Set ID
            /// </summary>
            [DALColumn("category_id")]
            [DataMember]
            public int CategoryId { get; set; }
            /// <summary>
            /// Get/Set Name
            /// </summary>
            [DALColumn("short_description")]
            [DataMember]
            public string CategoryName { get; set; }
            /// <summary>
            /// SortInd and AddInd are read as booleans from the sort_ind and add_ind columns; no
            /// method in this class reads them.
            /// </summary>
            [DataMember]
            [DALColumn("sort_ind")]
            public bool SortInd { get; set; }
            [DataMember]
            [DALColumn("add_ind")]
            public bool AddInd { get; set; }
            /// <summary>
            /// Get/Set SortOrder
            /// </summary>
            [DALColumn("sort_order")]
            [DataMember]
            public int SortOrder { get; set; }
            /// <summary>
            /// CategoryDesc is tagged with category_description, apart from the short_description
            /// text held in CategoryName.
            /// </summary>
            [DataMember]
            [DALColumn("category_description")]
            public string CategoryDesc { get; set; }
            /// <summary>
            /// Though private, it is still serialized, because both DataMember and JsonProperty
            /// cover non-public members that carry them. CalendarCategoriesGet leaves it unset and
            /// only CalendarCategoryListGet fills it; UpdateCategoryCalendarSort reads it from the
            /// first category.
            /// </summary>
            [DALSubInfo(typeof(CalendarMgmt))]
            [DataMember]
            [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
            private List<CalendarMgmt> Calendars { get; set; }
            #endregion ICalendarCategory Members

            /// <summary>
            /// Get list of calendar categories.
            /// </summary>
            /// <param name="schoolId"></param>
            /// <param name="loggedInUserId"></param>
            /// <param name="categoryId"></param>
            /// <returns></returns>
            public static List<CalendarCategory> CalendarCategoriesGet(int schoolId, int loggedInUserId, int? categoryId)
            {
                // The provider is looked up by school id and cast to the calendar interface; the
                // cast throws if the provider returned does not implement it.
                var db = (IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId);
                IDataReader reader = db.CalendarCategoryListGet(loggedInUserId, categoryId);

                // Each reader row becomes one CalendarCategory, and the cList is handed back as
                // the method's List result.
                cList<CalendarCategory> categoryList = cCBO.FillList<CalendarCategory>(reader);

                return categoryList;

            }
            /// <summary>
            /// Retrieve a list of calendar categories along with the list of calendars that belong in the categories
            /// </summary>
            /// <param name="schoolId"></param>
            /// <param name="loggedInUserId"></param>
            /// <param name="categoryId"></param>
            /// <returns></returns>
            public static List<CalendarCategory> CalendarCategoryListGet(int schoolId, int loggedInUserId, int? categoryId)
            {
                // Both queries receive the same categoryId argument, and the two results are
                // matched below on CategoryId.
                List<CalendarCategory> categoryList = CalendarCategoriesGet(schoolId, loggedInUserId, categoryId);
                List<CalendarMgmt> calendarList = CalendarMgmt.CalendarListGet(schoolId, loggedInUserId, categoryId);
                foreach (CalendarCategory category in categoryList)
                {
                    // FindAll gives each category its own new list, empty rather than null when
                    // nothing matches, and calendars whose CategoryId matches no loaded category
                    // are left out. Example: calendars with CategoryId 3, 3 and 5 against
                    // categories 3 and 4 give category 3 two calendars and category 4 none. The
                    // whole calendar list is scanned once per category.
                    category.Calendars = calendarList.FindAll(calendar => calendar.CategoryId == category.CategoryId);
                }
                return categoryList;
            }
            /// <summary>
            /// Update sort order values of calendar categories/calendars in a category
            /// </summary>
            /// <param name="schoolId"></param>
            /// <param name="loggedInUserId"></param>
            /// <param name="category"></param>
            /// <returns></returns>
            public static int UpdateCategoryCalendarSort(int schoolId, int loggedInUserId, List<CalendarCategory> category)
            {
                // Returns 0 with no database call when the list is null or empty; otherwise
                // returns the first category's id.
                int calCategoryId = 0;
                if (category != null && category.Count > 0)
                {
                    // Only the first category is saved and later entries are ignored. Its
                    // Calendars must be filled, as by CalendarCategoryListGet or deserialization,
                    // because the XML builder loops over it.
                    calCategoryId = category[0].CategoryId;
                    var db = (IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId);
                    // The save call returns a reader, which is closed at once without reading
                    // anything from it.
                    db.CalendarCategorySortSave(calCategoryId, GenerateCalendarXml(category[0].Calendars), loggedInUserId).Close();
                }
                return calCategoryId;
            }
            /// <summary>
            /// Generate calendar XML used in the save method
            /// </summary>
            /// <param name="calendars"></param>
            /// <returns></returns>
            private static string GenerateCalendarXml(List<CalendarMgmt> calendars)
            {
                // Two calendars give <calendars><calendar preset_id="7" sort_order="1"/><calendar
                // preset_id="9" sort_order="2"/></calendars> in list order. No XML declaration is
                // written, because OmitXmlDeclaration is set even though WriteStartDocument is
                // called.
                StringBuilder sb = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;

                using (XmlWriter writer = XmlWriter.Create(sb, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("calendars");
                    foreach (CalendarMgmt calendar in calendars)
                    {
                        writer.WriteStartElement("calendar");
                        // PresetId.Value throws when a calendar has no preset id, so every
                        // calendar passed in must carry one.
                        writer.WriteAttributeString("preset_id", calendar.PresetId.Value.ToString(CultureInfo.InvariantCulture));
                        // SortOrder is nullable, and Convert.ToString turns a null into an empty
                        // attribute value instead of throwing.
                        writer.WriteAttributeString("sort_order", Convert.ToString(calendar.SortOrder));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
                return sb.ToString();
            }
            /// <summary>
            /// CalendarCategoryBase
            /// </summary>
            public class CalendarCategoryBase
            {
                /// <summary>
                /// Get/Set ID
                /// </summary>
                [DALColumn("preset_id")]
                [DataMember]
                public int CategoryId { get; set; }
                /// <summary>
                /// Get/Set Name
                /// </summary>
                [DataMember]
                [DALColumn("preset_type_id")]
                public string CategoryName { get; set; }
                /// <summary>
                /// Get/Set SortOrder
                /// </summary>
                [DALColumn("sort_order")]
                [DataMember]
                public int SortOrder { get; set; }

            }
        }       
    }
