/*
 * Maps one calendar row plus three child lists (role access, filters, filter access) and moves
 * them between callers and the school's database provider. CalendarGet loads the main record and,
 * only when one comes back, runs three more per-calendar queries to fill the child lists.
 * CreateObject and UpdateObject, which override BaseObj hooks, first turn non-empty Access and
 * Filters lists into the AccessXml and FiltersXml strings and then pass the whole object to the
 * same CalendarMgmtSave call. DeleteObject needs only the school and PresetId. Both XML builders
 * write a root "i" element with one child element per list item.
 */
namespace sellaRel.nCalendar
{
    using sellaRel.nBlExceptions;

    using quateBex.nBusObjInterfaces.nCalendar;

    using clEnum;

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;
    using System.Xml.Serialization;
    using quateBex;
    using Newtonsoft.Json;

    /// <summary>
    /// CalendarMgmt object. This object inherits from the base Business object for general
    /// proerties and methods that are used for all business objects.
    /// </summary>
    public class CalendarMgmt : BaseObj, ICalendarMgmt
    {

        #region Constants

        /// <summary>
        /// Error Constants
        /// </summary>
        protected const string ErrorDuplicateCalendar = "Duplicate Calendar Error";

        #endregion

        #region Attributes

        /// <summary>
        /// Nullable; DeleteObject reads PresetId.Value, so it must be set before a delete or that
        /// call throws InvalidOperationException.
        /// </summary>
        [DataMember, DALColumn("preset_id")]
        public int? PresetId { get; set; }

        [DataMember, DALColumn("preset_type_id")]
        public int? PresetTypeId { get; set; }

        [DataMember, DALColumn("user_id")]
        public int PresetUserId { get; set; }

        [DataMember, DALColumn("calendar")]
        public string Name { get; set; }
        
        [DataMember, DALColumn("sort_order")]
        public int? SortOrder { get; set; }

        /// <summary>
        /// CalendarCategory.CalendarCategoryListGet attaches each calendar to the category whose
        /// CategoryId equals this value.
        /// </summary>
        [DataMember, DALColumn("category_id")]
        public int CategoryId { get; set; }

        [DataMember, DALColumn("edit_ind")]
        public int EditInd { get; set; }

        [DataMember, DALColumn("status_ind")]
        public int StatusInd { get; set; }

        [DataMember, DALColumn("delete_ind")]
        public int DeleteInd { get; set; }

        [DataMember, DALColumn("display_on_nav")]
        public bool DisplayOnNav { get; set; }

        [DataMember, DALColumn("inc_practice")]
        public bool IncPractice { get; set; }

        /// <summary>
        /// On save this is replaced by XML built from Access when that list has items; otherwise
        /// whatever value it already holds is sent unchanged.
        /// </summary>
        [DataMember, DALColumn("access_xml")]
        public string AccessXml { get; set; }

        [DataMember, DALColumn("background_color")]
        public string BackgroundColor { get; set; }

        [DataMember, DALColumn("text_color")]
        public string TextColor { get; set; }

        [DataMember, DALColumn("filters_xml")]
        public string FiltersXml { get; set; }

        /// <summary>
        /// CalendarGet sets this to 1 on every calendar it loads; list loads leave whatever the
        /// column gave.
        /// </summary>
        [DataMember, DALColumn("mode")]
        public int Mode { get; set; }

        [DataMember, DALColumn("access_desc")]
        public string AccessDesc { get; set; }

        [DataMember, DALColumn("filters_desc")]
        public string FiltersDesc { get; set; }

        #endregion

        /// <summary>
        /// Both save paths call Count() on this list, so it must be non-null before CreateObject or
        /// UpdateObject runs; CalendarGet fills it from CalendarMgmtAccess.CalendarMgmtAccessGet.
        /// </summary>
        [DataMember, DALSubInfo(typeof(CalendarMgmtAccess))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        private List<CalendarMgmtAccess> Access { get; set; }

        [DataMember, DALSubInfo(typeof(CalendarMgmtFilter))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        private List<CalendarMgmtFilter> Filters { get; set; }

        /// <summary>
        /// Loaded by CalendarGet but not read by either save path in this class.
        /// </summary>
        [DataMember]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        [DALSubInfo(typeof(CalendarMgmtFilterAccess))]
        private List<CalendarMgmtFilterAccess> FilterAccess { get; set; }

        /// <summary>
        /// Gets a list of CalendarMgmt objects.
        /// </summary>
        /// <param name="schoolId">The school ID to get the information for.</param>
        /// <param name="loggedInUserId">The user ID to get the information for.</param>
        /// <param name="categoryId">The category ID to get the information for.</param>
        /// <returns>A list of CalendarMgmt objects.</returns>
        public static List<CalendarMgmt> CalendarListGet(int schoolId, int loggedInUserId, int? categoryId)
        {
            // categoryId is passed straight to the provider, including null; CalendarCategory uses
            // this result and groups it by CategoryId.
            var reader = DbProviderFactory.GetDbProvider(schoolId).CalendarMgmtListGet(loggedInUserId, categoryId);
            var events = cCBO.FillList<CalendarMgmt>(reader);
            return events;
        }

        /// <summary>
        /// Gets a CalendarMgmt objects.
        /// </summary>
        ///  <param name="schoolId">The school ID to get the information for.</param>
        /// <param name="loggedInUserId">The user ID to get the information for.</param>
        /// <param name="presetId">The calendar ID to get the information for.</param>
        /// <returns>A CalendarMgmt object.</returns>
        public static CalendarMgmt CalendarGet(int schoolId, int loggedInUserId, int presetId)
        {
            var reader = DbProviderFactory.GetDbProvider(schoolId).CalendarMgmtGet(loggedInUserId, presetId);
            var calendar = cCBO.FillType<CalendarMgmt>(reader);
            // When no row is found, the null result is returned without running the three child
            // queries.
            if (calendar != null)
            {
                calendar.Access = CalendarMgmtAccess.CalendarMgmtAccessGet(schoolId, loggedInUserId, presetId);
                calendar.Filters = CalendarMgmtFilter.CalendarMgmtFiltersGet(schoolId, loggedInUserId, presetId);
                calendar.FilterAccess = CalendarMgmtFilterAccess.CalendarMgmtFilterAccessGet(schoolId, loggedInUserId, presetId);
                calendar.Mode = 1;
            }
            return calendar;
        }

        /// <summary>
        /// Inserts a new CalendarMgmt object within the database.
        /// </summary>
        /// <param name="loggedInUserId">The ID of the user requesting the action.</param>
        /// <returns>The primary key ID of the inserted CalendarMgmt.</returns>
        protected override int CreateObject(int loggedInUserId)
        {
            var procId = 0;
            try
            {
                cLogger.LogBLAction(school_id.Value, loggedInUserId, "CalendarMgmt.CreateObject", cEnum.ActionType.Update);

                // An empty list leaves AccessXml untouched, so an empty selection does not
                // overwrite the stored access XML.
                if (Access.Count() > 0)
                {
                    AccessXml = GenerateAccessXml(Access);
                }

                if (Filters.Count() > 0)
                {
                    FiltersXml = GenerateFiltersXml(Filters);
                }

                procId = DbProviderFactory.GetDbProvider(school_id.Value).CalendarMgmtSave(loggedInUserId, this);
            }
            catch (System.Data.SqlClient.SqlException exception)
            {
                // Duplicate names are recognised only by this substring in the SQL error text. Any
                // other SqlException is rethrown by the bare throw with its stack trace intact.
                if (exception.Message.Contains(ErrorDuplicateCalendar))
                {
                    // The SQL error number travels as a string in the business exception so
                    // callers can still see it.
                    throw new cBLException(exception.Message, ExceptionCode.DuplicateCalendarName, "CalendarMgmt", exception.Number.ToString());
                }
                throw;
            }

            return procId;
        }

        /// <summary>
        /// Updates the CalendarMgmt object within the database.
        /// </summary>
        /// <param name="loggedInUserId">The ID of the user requesting the action.</param>
        /// <returns>The primary key ID of the updated CalendarMgmt.</returns>
        protected override int UpdateObject(int loggedInUserId)
        {
            // Same serialization and save as CreateObject, but a SqlException here, including a
            // duplicate name, propagates as is.
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "CalendarMgmt.UpdateObject", cEnum.ActionType.Update);
            if (Access.Count() > 0)
            {
                AccessXml = GenerateAccessXml(Access);
            }

            if (Filters.Count() > 0)
            {
                FiltersXml = GenerateFiltersXml(Filters);
            }

            var procId = DbProviderFactory.GetDbProvider(school_id.Value).CalendarMgmtSave(loggedInUserId, this);

            return procId;
        }

        /// <summary>
        /// Deletes the CalendarMgmt object from the database.
        /// </summary>
        /// <param name="loggedInUserId">The ID of the user requesting the action.</param>
        /// <returns>Always 0.</returns>
        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "CalendarMgmt.DeleteObject", cEnum.ActionType.Update);

            // Requires school_id and PresetId to be set; the return value is a constant and
            // carries no result from the provider.
            DbProviderFactory.GetDbProvider(school_id.Value).CalendarMgmtDelete(school_id.Value, this.PresetId.Value, loggedInUserId);

            return 0;
        }

        /// <summary>
        /// Builds the role access XML. Example: roles 5 (selected) and 7 (not) give
        /// &lt;i&gt;&lt;access id="5" selected="1" /&gt;&lt;access id="7" selected="0"
        /// /&gt;&lt;/i&gt;, with no XML declaration because OmitXmlDeclaration is set.
        /// </summary>
        private static string GenerateAccessXml(List<CalendarMgmtAccess> accessList)
        {
            var builder = new StringBuilder();
            var settings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };

            var writer = XmlWriter.Create(builder, settings);
            writer.WriteStartDocument();

            writer.WriteStartElement("i");

            foreach (var access in accessList)
            {
                writer.WriteStartElement("access");

                writer.WriteAttributeString(
                    "id", 
                    access.RoleId.ToString(CultureInfo.InvariantCulture));

                // The bool is written as 1 or 0, not as true or false.
                int selectedVal = access.SelectedInd ? 1 : 0;
                writer.WriteAttributeString(
                    "selected", 
                    selectedVal.ToString(CultureInfo.InvariantCulture));

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndDocument();
            // Close flushes the writer's buffer into builder; reading builder before this could
            // return incomplete XML.
            writer.Close();

            return builder.ToString();
        }

        /// <summary>
        /// Builds the filter XML, where "id" holds AssociationId and "pk" holds FilterId. Example:
        /// association 3 with filter 12 selected gives &lt;i&gt;&lt;filter id="3" pk="12"
        /// selected="1" /&gt;&lt;/i&gt;.
        /// </summary>
        private static string GenerateFiltersXml(List<CalendarMgmtFilter> filterList)
        {
            var builder = new StringBuilder();
            var settings = new XmlWriterSettings { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };

            var writer = XmlWriter.Create(builder, settings);
            writer.WriteStartDocument();

            writer.WriteStartElement("i");

            foreach (var filter in filterList)
            {
                writer.WriteStartElement("filter");

                writer.WriteAttributeString(
                    "id",
                    filter.AssociationId.ToString(CultureInfo.InvariantCulture));

                writer.WriteAttributeString(
                    "pk",
                    filter.FilterId.ToString(CultureInfo.InvariantCulture));

                // The bool is written as 1 or 0, as in GenerateAccessXml.
                int selectedVal = filter.SelectedInd ? 1 : 0;
                writer.WriteAttributeString(
                    "selected",
                    selectedVal.ToString(CultureInfo.InvariantCulture));

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndDocument();
            // Must come before builder.ToString() for the same flush reason as in
            // GenerateAccessXml.
            writer.Close();

            return builder.ToString();
        }
    }
}
