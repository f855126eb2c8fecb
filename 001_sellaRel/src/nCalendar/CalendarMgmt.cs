/*
 * Represents one managed calendar of a school: its display settings, its category, and the role
 * access and filter lists tied to it. Static methods load either a list of calendars or a single
 * calendar. The single load adds its access, filter and filter-access lists, each from its own
 * provider query. The create and update overrides flatten the Access and Filters lists into the
 * AccessXml and FiltersXml strings and then send the whole object to one save call. They also turn
 * a database error whose message contains the duplicate-calendar text into a business-layer
 * exception. Delete uses only the preset id.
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
using System.Linq;

using System.Runtime.Serialization;
using System.Text;
using System.Web;
using System.Xml;

    namespace sellaRel.nCalendar
    {
        [DataContract]
        public class CalendarMgmt : BaseObj, ICalendarMgmt
        {
            /// <summary>
            /// This text is matched as a substring of the SqlException message in create and
            /// update, so the database error must contain exactly this phrase for the duplicate
            /// case to be recognized.
            /// </summary>
            protected const string ErrorDuplicateCalendar = "Duplicate Calendar Error";
            /// <summary>
            /// Get/Set ID
            /// </summary>
            [DataMember]
            [DALColumn("preset_id")]
            public int? PresetId { get; set; }
            /// <summary>
            /// Get/Set PresetTypeId
            /// </summary>
            [DALColumn("preset_type_id")]
            [DataMember]
            public int? PresetTypeId { get; set; }
            /// <summary>
            /// Get/Set UserId
            /// </summary>
            [DALColumn("user_id")]
            [DataMember]
            public int PresetUserId { get; set; }
            /// <summary>
            /// Get/Set Name
            /// </summary>
            [DALColumn("calendar")]
            [DataMember]
            public string Name { get; set; }
            /// <summary>
            /// Get/Set SortOrder
            /// </summary>
            [DALColumn("sort_order")]
            [DataMember]
            public int? SortOrder { get; set; }
            /// <summary>
            /// Get/Set CategoryId
            /// </summary>
            [DataMember]
            [DALColumn("category_id")]
            public int CategoryId { get; set; }
            /// <summary>
            /// Get/Set EditInd
            /// </summary>
            [DALColumn("edit_ind")]
            [DataMember]
            public int EditInd { get; set; }
            /// <summary>
            /// Get/Set StatusInd
            /// </summary>
            [DataMember]
            [DALColumn("status_ind")]
            public int StatusInd { get; set; }
            /// <summary>
            /// Get/Set DeleteInd
            /// </summary>
            [DataMember]
            [DALColumn("delete_ind")]
            public int DeleteInd { get; set; }
            /// <summary>
            /// Get/Set DisplayOnNav
            /// </summary>
            [DALColumn("display_on_nav")]
            [DataMember]
            public bool DisplayOnNav { get; set; }
            /// <summary>
            /// Get/Set IncPractice
            /// </summary>
            [DALColumn("inc_practice")]
            [DataMember]
            public bool IncPractice { get; set; }
            /// <summary>
            /// Get/Set AccessXml
            /// </summary>
            [DataMember]
            [DALColumn("access_xml")]
            public string AccessXml { get; set; }
            /// <summary>
            /// Get/Set BackgroundColor
            /// </summary>
            [DALColumn("background_color")]
            [DataMember]
            public string BackgroundColor { get; set; }
            /// <summary>
            /// Get/Set TextColor
            /// </summary>
            [DALColumn("text_color")]
            [DataMember]
            public string TextColor { get; set; }
            /// <summary>
            /// Get/Set FiltersXml
            /// </summary>
            [DALColumn("filters_xml")]
            [DataMember]
            public string FiltersXml { get; set; }
            /// <summary>
            /// Get/Set Mode
            /// </summary>
            [DataMember]
            [DALColumn("mode")]
            public int Mode { get; set; }
            /// <summary>
            /// Get/Set AccessDesc
            /// </summary>
            [DALColumn("access_desc")]
            [DataMember]
            public string AccessDesc { get; set; }
            /// <summary>
            /// Get/Set FiltersDesc
            /// </summary>
            [DataMember]
            [DALColumn("filters_desc")]
            public string FiltersDesc { get; set; }
            /// <summary>
            /// Get/Set CalendarMgmtAccess list
            /// </summary>
            [DALSubInfo(typeof(CalendarMgmtAccess))]
            [DataMember]
            [JsonProperty(TypeNameHandling= TypeNameHandling.Objects)]
            private List<CalendarMgmtAccess> Access { get; set; }
            /// <summary>
            /// Get/Set CalendarMgmtFilter list
            /// </summary>
            [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
            [DataMember]
            [DALSubInfo(typeof(CalendarMgmtFilter))]
            private List<CalendarMgmtFilter> Filters { get; set; }
            /// <summary>
            /// Get/Set CalendarMgmtFilterAccess list
            /// </summary>
            [DataMember]
            [JsonProperty(TypeNameHandling = TypeNameHandling.Objects)]
            [DALSubInfo(typeof(CalendarMgmtFilterAccess))]
            private List<CalendarMgmtFilterAccess> FilterAccess { get; set; }
            /// <summary>
            /// Get list of calendars
            /// </summary>
            /// <param name="schoolId"></param>
            /// <param name="loggedInUserId"></param>
            /// <param name="categoryId"></param>
            /// <returns></returns>
            public static List<CalendarMgmt> CalendarListGet(int schoolId, int loggedInUserId, int? categoryId)
            {
                // Same provider lookup as the other loaders: found by school id and cast to the
                // calendar interface.
                var db = (IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId);
                IDataReader reader = db.CalendarMgmtListGet(loggedInUserId, categoryId);

                // Each reader row becomes one calendar. Unlike CalendarGet, this method makes no
                // extra calls for access, filter or filter-access lists.
                cList<CalendarMgmt> calendarList = cCBO.FillList<CalendarMgmt>(reader);
                return calendarList;
            }

            /// <summary>
            /// Get calendar object and all sub info (access rights, calendar filters and filter access)
            /// </summary>
            /// <param name="schoolId"></param>
            /// <param name="loggedInUserId"></param>
            /// <param name="presetId"></param>
            /// <returns></returns>
            public static CalendarMgmt CalendarGet(int schoolId, int loggedInUserId, int presetId)
            {
                var db = (IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId);
                IDataReader reader = db.CalendarMgmtGet(loggedInUserId, presetId);
                // The calendar row is read first; when nothing comes back, the null check below
                // skips all sub-list loading and null is returned.
                CalendarMgmt calendar = cCBO.FillType<CalendarMgmt>(reader);
                if (calendar != null)
                {
                    // Each sub-list is loaded by its own provider call keyed on the same presetId,
                    // so a found calendar costs four calls in all.
                    calendar.Access = CalendarMgmtAccess.CalendarMgmtAccessGet(schoolId, loggedInUserId, presetId);
                    calendar.Filters = CalendarMgmtFilter.CalendarMgmtFiltersGet(schoolId, loggedInUserId, presetId);
                    calendar.FilterAccess = CalendarMgmtFilterAccess.CalendarMgmtFilterAccessGet(schoolId, loggedInUserId, presetId);
                    // Mode is set to 1 only on this path, after the sub-lists load; calendars from
                    // CalendarListGet keep whatever was read for the mode column.
                    calendar.Mode = 1; 
                }
                return calendar;
            }

            /// <summary>
            /// Add a new calendar
            /// </summary>
            /// <param name="loggedInUserId"></param>
            /// <returns></returns>
            protected override int CreateObject(int loggedInUserId)
            {
                try
                {
                    // Access and Filters must not be null here, because Count() is called on them.
                    // When a list is empty, the existing AccessXml or FiltersXml value is left as
                    // it is and sent unchanged.
                    if (Access.Count() > 0)
                    {
                        AccessXml = GenerateAccessXml(Access);
                    }
                    if (Filters.Count() > 0)
                    {
                        FiltersXml = GenerateFiltersXml(Filters);
                    }
                    // school_id comes from BaseObj and must have a value, or .Value throws before
                    // any database work.
                    var db = (IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(school_id.Value);
                    // The whole object goes to CalendarMgmtSave, including the freshly built XML
                    // strings, and the int it returns is this method's result; FilterAccess is not
                    // turned into XML for the save.
                    return db.CalendarMgmtSave(loggedInUserId, this);
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    // Only errors whose message contains the duplicate text become a cBLException
                    // with DuplicateRecordError. That exception carries the message, the name
                    // CalendarMgmt and the SQL error number as a string. Every other SqlException
                    // is rethrown with its original stack by the bare throw.
                    if (ex.Message.Contains(ErrorDuplicateCalendar))
                    {
                        throw new sellaRel.nBlExceptions.cBLException(ex.Message, nBlExceptions.ExceptionCode.DuplicateRecordError, "CalendarMgmt", ex.Number.ToString());
                    }
                    throw;
                }
                
            }
            /// <summary>
            /// Update an existing calendar
            /// </summary>
            /// <param name="loggedInUserId"></param>
            /// <returns></returns>
            protected override int UpdateObject(int loggedInUserId)
            {
                try
                {
                    // Same steps as CreateObject, ending in the same CalendarMgmtSave call.
                    // Nothing passed to the provider marks this as an update apart from the
                    // object's own fields.
                    if (Access.Count() > 0)
                    {
                        AccessXml = GenerateAccessXml(Access);
                    }
                    if (Filters.Count() > 0)
                    {
                        FiltersXml = GenerateFiltersXml(Filters);
                    }
                    var db = (IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(school_id.Value);
                    return db.CalendarMgmtSave(loggedInUserId, this);
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    // Same duplicate-error mapping as in CreateObject.
                    if (ex.Message.Contains(ErrorDuplicateCalendar))
                    {
                        throw new sellaRel.nBlExceptions.cBLException(ex.Message, nBlExceptions.ExceptionCode.DuplicateRecordError, "CalendarMgmt", ex.Number.ToString());
                    }
                    throw;
                }
            }
            /// <summary>
            /// Delete an existing calendar
            /// </summary>
            /// <param name="loggedInUserId"></param>
            /// <returns></returns>
            protected override int DeleteObject(int loggedInUserId)
            {
                // Both school_id and PresetId must be set, and the delete is keyed only on the
                // preset id.
                var db = (IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(school_id.Value);
                db.CalendarMgmtDelete(this.PresetId.Value, loggedInUserId);
                // Always returns 0, whatever the provider call did.
                return 0;
                
            }
            /// <summary>
            /// Generate access XML used in the save method
            /// </summary>
            /// <param name="accessList"></param>
            /// <returns></returns>
            private static string GenerateAccessXml(List<CalendarMgmtAccess> accessList)
            {
                // Builds <i><access id="12" selected="1"/>...</i>, one element per entry in list
                // order, with no XML declaration.
                var sb = new StringBuilder();
                var settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;

                using (var writer = XmlWriter.Create(sb, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("i");
                    foreach (var access in accessList)
                    {
                        writer.WriteStartElement("access");
                        // The id attribute carries RoleId; PersonaId, SortOrder and the
                        // description texts are not written.
                        writer.WriteAttributeString("id", access.RoleId.ToString(CultureInfo.InvariantCulture));
                        // SelectedInd is written as 1 or 0, so true gives selected="1".
                        int value = access.SelectedInd ? 1 : 0;
                        writer.WriteAttributeString("selected", value.ToString(CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
                return sb.ToString();
            }
            /// <summary>
            /// Generate filter XML used in the save method
            /// </summary>
            /// <param name="filterList"></param>
            /// <returns></returns>
            private static string GenerateFiltersXml(List<CalendarMgmtFilter> filterList)
            {
                // Builds <i><filter id="4" pk="9" selected="0"/>...</i>, one element per filter in
                // list order, with no XML declaration.
                var sb = new StringBuilder();
                var settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;

                using (var writer = XmlWriter.Create(sb, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("i");
                    foreach (var filter in filterList)
                    {
                        writer.WriteStartElement("filter");
                        // id holds the AssociationId and pk holds the FilterId, so AssociationId 4
                        // with FilterId 9 yields id="4" pk="9"; the other filter fields are not
                        // written.
                        writer.WriteAttributeString("id", filter.AssociationId.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("pk", filter.FilterId.ToString(CultureInfo.InvariantCulture));
                        // SelectedInd is turned into 1 or 0 the same way as in the access XML.
                        int value = filter.SelectedInd ? 1 : 0;
                        writer.WriteAttributeString("selected", value.ToString(CultureInfo.InvariantCulture));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
                return sb.ToString();
            }
        }
    }
