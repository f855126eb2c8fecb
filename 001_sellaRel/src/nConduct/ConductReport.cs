/*
 * Carries one reported conduct infraction between the pages and the database: its students,
 * descriptions, status, points, consequences and the access groups that may see it. Before saving,
 * the Build methods turn the list properties into XML strings stored on the same object.
 * CreateObject and UpdateObject call those methods first, so the provider reads current XML.
 * Creation sends the student XML, and updates send the consequence and access-group XML. The
 * static methods run read queries through the school's provider; ConductReportInfractionList first
 * turns its status and type lists into XML filter strings.
 */
using System;
using System.Text;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml;

using sellaRel;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using sellaRel.nConduct;
using quateBex.nBusObjInterfaces.nConduct;

namespace sellaRel.nConduct
{
    [DataContract]
    public class ConductReport : BaseObj, IConductReport
    {
        
        [DataMember]
        public int ConductReportId { get; set; }
        [DALColumn("infraction_id")]
        [DataMember]
        public int InfractionId { get; set; }
        /// <summary>
        /// Filled by BuildStudentXml from StudentIds, and it becomes an empty string when
        /// StudentIds is null.
        /// </summary>
        [DataMember]
        public string StudentIdXml { get; set; }
        [DALColumn("occurred_on_datetime")]
        [DataMember]
        public DateTime OccurredOnDatetime { get; set; }
        [DALColumn("occurred_on_date")]
        [DataMember]
        public DateTime OccurredOnDate { get; set; }
        [DALColumn("occurred_on_time")]
        [DataMember]
        public DateTime? OccurredOnTime { get; set; }
        [DataMember]
        public string DescriptionExternal { get; set; }
        [DataMember]
        public string DescriptionInternal { get; set; }
        [DALColumn("location")]
        [DataMember]
        public string Location { get; set; }
        [DALColumn("draft_ind")]
        [DataMember]
        public bool DraftInd { get; set; }
        /// <summary>
        /// Only the StudentId of each item is read, when BuildStudentXml writes the students XML.
        /// </summary>
        [DataMember]
        public List<ConductReport> StudentIds { get; set; }
        [DataMember]
        public string StudentId { get; set; }
        [DALColumn("reported_infraction_id")]
        [DataMember]
        public int ReportedInfractionId { get; set; }
        [DALColumn("student_name")]
        [DataMember]
        public string StudentName { get; set; }
        [DALColumn("thumb_filename")]
        [DataMember]
        public string ThumbFilename { get; set; }
        [DataMember]
        [DALColumn("infraction_type")]
        public string InfractionType { get; set; }
        [DataMember]
        [DALColumn("external_description")]
        public string ExternalDescription { get; set; }
        [DALColumn("internal_description")]
        [DataMember]
        public string InternalDescription { get; set; }
        [DALColumn("status_ind")]
        [DataMember]
        public int StatusInd { get; set; }
        [DataMember]
        [DALColumn("consequence")]
        public string Consequence { get; set; }
        [DALColumn("author_name")]
        [DataMember]
        public string AuthorName { get; set; }
        /// <summary>
        /// Read from the items of statuslist in ConductReportInfractionList to build the status
        /// filter.
        /// </summary>
        [DataMember]
        public int StatusId { get; set; }
        /// <summary>
        /// Read from the items of infractionTypeXml in ConductReportInfractionList to build the
        /// type filter.
        /// </summary>
        [DataMember]
        public int IFilterId { get; set; }
        [DataMember]
        [DALColumn("student_user_id")]
        public int StudentUserId { get; set; }
        [DataMember]
        [DALColumn("points")]
        public int Points {get;set;}

        /// <summary>
        /// Lacks DataMember, so it is left out of the data contract. BuildConsequenceXml sets it
        /// before an update.
        /// </summary>
        public string ConsequenceListXml { get; set; }
        [DataMember]
        [DALColumn("notes")]
        public string Notes { get; set; }
        /// <summary>
        /// Written by BuildAccessGroupsXml from AccessGroup.
        /// </summary>
        [DataMember]
        public string AccessGroupXml { get; set; }
        [DataMember]
        public List<InfractionAccessGroup> AccessGroup { get; set; }
        [DataMember]
        public List<Consequence> ConsequenceList { get; set; }
        [DALColumn("use_points_ind")]
        [DataMember]
        public bool UsePointsInd { get; set; }
        [DALColumn("approval_required")]
        [DataMember]
        public bool ApprovalRequired { get; set; }
        [DataMember]
        public bool Send { get; set; }
        // Build xml document of students
        public void BuildStudentXml()
        {
            StringBuilder basePartnershipXML = new StringBuilder();
            // With StudentIds null nothing is written, so StudentIdXml ends up as an empty string
            // rather than null.
            if (this.StudentIds != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;

                using (XmlWriter writer = XmlWriter.Create(basePartnershipXML, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("students");

                    // Each item yields one student element whose id attribute is its StudentId,
                    // e.g. ids 42 and 43 give two student elements under students.
                    foreach (ConductReport cr in this.StudentIds)
                    {
                        writer.WriteStartElement("student");
                        writer.WriteAttributeString("id"
                            , cr.StudentId);
 
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();

                    //closes the XML writer gracefully
                    writer.Close();
                }
                
            }
            this.StudentIdXml = basePartnershipXML.ToString();
        }


        // Build xml document of access groups
        public void BuildAccessGroupsXml()
        {
            StringBuilder basePartnershipXML = new StringBuilder();
            // With AccessGroup null nothing is written, and AccessGroupXml becomes an empty
            // string.
            if (this.AccessGroup != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;

                using (XmlWriter writer = XmlWriter.Create(basePartnershipXML, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("groups");

                    foreach (InfractionAccessGroup ag in this.AccessGroup)
                    {
                        // Each group becomes a group element with its id and three flags written
                        // as 1 or 0, e.g. AccessToAdd true, DisplayInd false and EmailInd true
                        // give add=1 display=0 email=1.
                        writer.WriteStartElement("group");
                        writer.WriteAttributeString("id"
                            , ag.InfractionAccessGroupId.ToString());
                        writer.WriteAttributeString("add"
                            , ag.AccessToAdd ? "1" : "0");
                        writer.WriteAttributeString("display"
                            , ag.DisplayInd ? "1" : "0");
                        writer.WriteAttributeString("email"
                            , ag.EmailInd ? "1" : "0");

                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();

                    //closes the XML writer gracefully
                    writer.Close();
                }

            }
            this.AccessGroupXml = basePartnershipXML.ToString();
        }

        // Build xml document of consequences
        public void BuildConsequenceXml()
        {
            // A null or empty ConsequenceList leaves ConsequenceListXml untouched, so a value from
            // an earlier call or assignment is kept and sent.
            if (ConsequenceList != null && ConsequenceList.Count > 0)
            {
                XElement consequence;
                XElement cons = new XElement("consequences");
                foreach (Consequence c in ConsequenceList)
                {
                    consequence = new XElement("consequence");
                    // A missing ConsequenceId is written as 0.
                    consequence.SetAttributeValue("id", c.ConsequenceId.HasValue ? c.ConsequenceId : 0);
                    // SetAttributeValue removes the attribute when the value is null, so a null
                    // Description yields no dscrp attribute.
                    consequence.SetAttributeValue("dscrp", c.Description);
                    if (c.ScheduledDate != null)
                    {
                        // LINQ to XML writes dates in XML date-time form, independent of the
                        // current culture.
                        consequence.SetAttributeValue("from_date", c.ScheduledDate);
                    }
                    if (c.ScheduledEndDate.HasValue)
                    {
                        consequence.SetAttributeValue("to_date", c.ScheduledEndDate);
                    }
                    cons.Add(consequence);
                }
                // XElement.ToString produces indented text with no XML declaration.
                ConsequenceListXml = cons.ToString();
            }

        }

        // gets conduct reported infractionid if it exists
        public static int ConductReportedInfractionGet(int schoolId, int personaId, int loggedInUserId)
        {
            // Returns the provider's integer as is.
            return DbProviderFactory.GetDbProvider(schoolId).ConductInfractionReportGet(personaId, loggedInUserId);
        }

         // gets selected conduct report
        public static ConductReport InfractionDetailGet(int schoolId,int loggedInUserId, int infractionId)
        {
            // Fills a single ConductReport from the provider's result for infractionId.
            return cCBO.FillType<ConductReport>(DbProviderFactory.GetDbProvider(schoolId).InfractionDetailGet(infractionId));
        }

        // gets list of conduct students by date range, level, grade, infraction and status
        public static List<ConductReport> ReviewInfractionStudentList(int schoolId, int loggedInUserId, int viewerId, DateTime startDate, DateTime endDate, int? levelNum, int? gradeId, int? infractionId, int statusInd)
        {
            // The nullable level, grade and infraction arguments reach the provider as given,
            // along with viewerId and the date range.
            return cCBO.FillList<ConductReport>(DbProviderFactory.GetDbProvider(schoolId).ReviewInfractionStudentList(viewerId, startDate, endDate, levelNum, gradeId, infractionId, statusInd));
        }

        // builds the list of conduct reports
        public static List<ConductReport> ConductReportInfractionList(int schoolId, int loggedInUserId, int viewerId, int viewerPersonaId, List<ConductReport> statuslist, List<ConductReport> infractionTypeXml, DateTime? fromDate, DateTime? toDate, string searchText, int startNum, int numRowsToReturn)
        {
            // One settings object serves both writers. Omitting the declaration makes each string
            // start at its root element.
            XmlWriterSettings settings = new XmlWriterSettings() { CheckCharacters = true, CloseOutput = true, OmitXmlDeclaration = true };

            StringBuilder statuses = new StringBuilder(string.Empty);
            // A null or empty statuslist leaves statuses empty, so the provider receives an empty
            // string for that filter.
            if (statuslist != null && statuslist.Count != 0)
            {
                using (XmlWriter writer = XmlWriter.Create(statuses, settings))
                {
                    writer.WriteStartElement("statuses");
                    foreach (ConductReport conductdata in statuslist)
                    {
                        // Each entry contributes its StatusId, e.g. statuses 1 and 3 give two
                        // status elements under statuses.
                        writer.WriteStartElement("status");
                        writer.WriteAttributeString("id", conductdata.StatusId.ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.Close();
                }
            }

            StringBuilder infractiontypes = new StringBuilder(string.Empty);
            // As with statuses, a null or empty list sends an empty string. Otherwise each entry's
            // IFilterId becomes a type element.
            if (infractionTypeXml != null && infractionTypeXml.Count != 0)
            {               
                using (XmlWriter writer = XmlWriter.Create(infractiontypes, settings))
                {
                    writer.WriteStartElement("types");
                    foreach (ConductReport conductdata in infractionTypeXml)
                    {
                        writer.WriteStartElement("type");
                        writer.WriteAttributeString("id", conductdata.IFilterId.ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.Close();
                }
            }
            // startNum and numRowsToReturn pass through unchanged for the provider to page the
            // result.
            return cCBO.FillList<ConductReport>(DbProviderFactory.GetDbProvider(schoolId).ConductReportInfractionList(viewerId, viewerPersonaId, statuses.ToString(), infractiontypes.ToString(), fromDate, toDate, searchText, startNum, numRowsToReturn));
        }

        /// <summary>
        /// Create/Save data in DB
        /// </summary>
        /// <param name="loggedInUserId">Logged In User</param>
        protected override int CreateObject(int loggedInUserId)
        {
            // Built first so that StudentIdXml reflects the current StudentIds when the provider
            // reads this object.
            this.BuildStudentXml();

            //  indicate to the db save procedures that we are creating
            this.NotLoadedFromDb();

            // Returns the provider's integer. school_id must have a value or .Value throws.
            return DbProviderFactory.GetDbProvider(school_id.Value).ConductReportSave(this);
        }

        /// <summary>
        /// Update/Save data in DB
        /// </summary>
        /// <param name="loggedInUserId">Logged In User</param>
        protected override int UpdateObject(int loggedInUserId)
        {
            // Both XML strings are rebuilt so the provider sees the current ConsequenceList and
            // AccessGroup. An empty ConsequenceList keeps the earlier ConsequenceListXml.
            this.BuildConsequenceXml();
            this.BuildAccessGroupsXml();
            DbProviderFactory.GetDbProvider(school_id.Value).ConductReportedInfractionUpdate(this);
            // Returns 0 whatever the update did.
            return 0;
        }
    }
}
