namespace sellaRel.nCalendar
{
    using quateBex;
    using quateBex.nBusObjInterfaces.nCalendar;

    using clEnum;

    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;

    using Newtonsoft.Json;

    /// <summary>
    /// CalendarCategory object. This object inherits from the base Business object for general
    /// proerties and methods that are used for all business objects.
    /// </summary>
    [KnownType(typeof(CalendarMgmt))]
    public class CalendarCategory : BaseObj, ICalendarCategory
    {
        #region Attributes

        [DALColumn("category_id"), DataMember]
        public int CategoryId { get; set; }

        [DALColumn("short_description"), DataMember]
        public string CategoryName { get; set; }

        [DALColumn("sort_ind"), DataMember]
        public bool SortInd { get; set; }

        [DALColumn("add_ind"), DataMember]
        public bool AddInd { get; set; }

        [DALColumn("sort_order"), DataMember]
        public int SortOrder { get; set; }

        [DALColumn("category_description"), DataMember]
        public string CategoryDesc { get; set; }

        #endregion

        [DALSubInfo(typeof(CalendarMgmt)), DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        private List<CalendarMgmt> Calendars { get; set; }

        /// <summary>
        /// The method is used to retrieve all calendar categories for a given school and user.
        /// </summary>
        /// <param name="schoolId">The school ID to get the information for.</param>
        /// <param name="loggedInUserId">The user ID to get the information for.</param>
        /// <param name="categoryId">The category ID for which to get the information.</param>
        /// <returns>A list of CalendarCategory objects.</returns>
        public static List<CalendarCategory> CalendarCategoriesGet(int schoolId, int loggedInUserId, int? categoryId)
        {
            var reader = DbProviderFactory.GetDbProvider(schoolId).CalendarCategoryListGet(loggedInUserId, categoryId);
            var categories = cCBO.FillList<CalendarCategory>(reader);
            return categories;
        }

        /// <summary>
        /// The method is used to retrieve all calendar categories for a given school and user.
        /// </summary>
        /// <param name="schoolId">The school ID to get the information for.</param>
        /// <param name="loggedInUserId">The user ID to get the information for.</param>
        /// <param name="categoryId">The category ID for which to get the information.</param>
        /// <returns>A list of CalendarCategory objects.</returns>
        public static List<CalendarCategory> CalendarCategoryListGet(int schoolId, int loggedInUserId, int? categoryId)
        {
            var categories = CalendarCategoriesGet(schoolId, loggedInUserId, categoryId);
            var calendars = CalendarMgmt.CalendarListGet(schoolId, loggedInUserId, categoryId);
            foreach (var category in categories)
            {
                category.Calendars = calendars.FindAll(calendar => calendar.CategoryId == category.CategoryId);
            }
            return categories;
        }

        /// <summary>
        /// Updates the sort order for the specified category.
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="category"></param>
        /// <returns></returns>
        public static int UpdateCategoryCalendarSort(int schoolId, int loggedInUserId, List<CalendarCategory> category)
        {
            int categoryId = 0;

            if (category != null && category.Count > 0)
            {
                cLogger.LogBLAction(schoolId, loggedInUserId, "CalendarCategory.UpdateCategoryCalendarSort", cEnum.ActionType.Update);

                categoryId = category[0].CategoryId;

                DbProviderFactory.GetDbProvider(schoolId).CalendarCategorySortSave(schoolId, categoryId, GenerateCalendarXml(category[0].Calendars), loggedInUserId).Close();
            }

            return categoryId;
        }

        /// <summary>
        /// Generate calendar xml for updating sort order of category calendars.
        /// </summary>
        /// <param name="calendars">calendar list</param>
        /// <returns>generated xml with all calendar ids and sort orders</returns>
        private static string GenerateCalendarXml(List<CalendarMgmt> calendars)
        {
            var builder = new StringBuilder();
            var settings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };

            var writer = XmlWriter.Create(builder, settings);
            writer.WriteStartDocument();

            writer.WriteStartElement("calendars");

            foreach (var calendar in calendars)
            {
                writer.WriteStartElement("calendar");

                writer.WriteAttributeString(
                    "preset_id",
                    calendar.PresetId.Value.ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("sort_order", Convert.ToString(calendar.SortOrder)); 
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();

            return builder.ToString();
        }

        #region SubClass

        public class CalendarCategoryBase
        {
            #region Attributes

            [DataMember, DALColumn("preset_id")]
            public int CategoryId { get; set; }

            [DALColumn("preset_type_id"), DataMember]
            public string CategoryName { get; set; }

            [DALColumn("sort_order"), DataMember]
            public int SortOrder { get; set; }
            #endregion
        }

        #endregion
    }
}
