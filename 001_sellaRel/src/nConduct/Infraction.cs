/*
 * Represents an infraction type with its grade levels, access groups and consequences, and stores
 * it through the conduct data provider. The list properties GradeLevel, AccessGroup and
 * ConsequenceList are not sent as such: before each create or update the three Build methods
 * flatten them into XML strings on the same object, which is then handed to ConductInfractionSave.
 * From the items in GradeLevel and AccessGroup the Build methods read only GradeId or the access
 * group strings. The static methods read infraction lists for a school, optionally filtered by
 * approval requirement or for a set of students sent as XML.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using quateBex;
using nDalInterfaces = quateBex.nDalInterfaces;
using System.Xml.Linq;
using sellaRel.nP3Engine;

namespace sellaRel.nConduct
{
    [DataContractAttribute()]
    public class Infraction : BaseObj, quateBex.nBusObjInterfaces.nConduct.IInfraction
    {
        [DALColumn("infraction_id")]
        [DataMember()]
        public int InfractionId { get; set; }
        //this column name was changed to match Scripts conventions - name should have been description
        [DALColumn("infraction")]
        [DALColumn("description")]
        [DataMember()]
        public string Description { get; set; }
        [DataMember()]
        [DALColumn("sort_order")]
        public Int32 SortOrder { get; set; }
        [DALColumn("approval_required")]
        [DataMember()]
        public bool ApprovalRequired { get; set; }
        [DALColumn("inactive")]
        [DataMember()]
        public bool Inactive { get; set; }
        /// <summary>
        /// Each entry only supplies GradeId to BuildGradesXml; no other member of these Infraction
        /// items is read there.
        /// </summary>
        [DataMember()]
        public List<Infraction> GradeLevel {get; set;}
        /// <summary>
        /// Each entry supplies InfractionAccessGroupId, CanAdd, Visable and Notify to
        /// BuildAccessGroupsXml as the id, add, display and email attributes.
        /// </summary>
        [DataMember()]
        public List<Infraction> AccessGroup { get; set; }

        [DataMember()]
        [DALColumn("points")]
        public Nullable<int> Points { get; set; }

        [DataMember()]
        public string GradeId { get; set; }

        [DataMember()]
        public string GradeLevelXml { get; set; }

        [DataMember()]
        public string AccessGroupXml { get; set; }

        [DataMember()]
        public string InfractionAccessGroupId { get; set; }

        [DataMember()]
        public string CanAdd { get; set; }

        [DALColumn("notify")]
        [DataMember()]
        public string Notify { get; set; }

        [DALColumn("visable")]
        [DataMember()]
        public string Visable { get; set; }

        /// <summary>
        /// Set on the items passed to ConductInfractionTypeByStudentGet, which reads only this
        /// value from each.
        /// </summary>
        [DataMember()]
        public int StudentId { get; set; }

        [DataMember()]
        public List<Consequence> ConsequenceList { get; set; }
        /// <summary>
        /// Filled by BuildConsequenceXml and not marked as a DataMember, so it is not part of the
        /// data contract.
        /// </summary>
        public string ConsequenceListXml { get; set; }

        [DataMember()]
        [DALColumn("can_delete")]
        public Boolean CanDelete { get; set; }
        [DataMember()]
        [DALColumn("infraction_short")]
        public String InfractionShort { get; set; }
        [DataMember()]
        [DALColumn("faculty_access_ind")]
        public Boolean FacultyAccessInd { get; set; }

        /// <summary>
        /// Writes one grade element per GradeLevel entry; for GradeId values 3 and 4 the result is
        /// &lt;grades&gt;&lt;grade id="3" /&gt;&lt;grade id="4" /&gt;&lt;/grades&gt;. With
        /// GradeLevel null, GradeLevelXml becomes the empty string, so a previous value is always
        /// overwritten.
        /// </summary>
        public void BuildGradesXml()
        {
            /*
             * <grades>
                    <grade id="1" />
                </grades>
             */

            //build xml doc out
            StringBuilder sbXml = new StringBuilder();
            if (GradeLevel != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                // No declaration is written, so WriteStartDocument below adds no text and the
                // string starts at the root element.
                settings.OmitXmlDeclaration = true;


                using (XmlWriter writer = XmlWriter.Create(sbXml, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("grades");

                    foreach (Infraction grade in GradeLevel)
                    {
                        writer.WriteStartElement("grade");
                        writer.WriteAttributeString("id", grade.GradeId);
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
            }

            // Read after the writer has been closed, so all buffered output is already in the
            // builder.
            GradeLevelXml = sbXml.ToString();
        }

        /// <summary>
        /// Same pattern as BuildGradesXml: one group element per AccessGroup entry with four string
        /// attributes, and an empty string when AccessGroup is null.
        /// </summary>
        public void BuildAccessGroupsXml()
        {
            /*
             * <groups>
                    <group id="1" add="1" display="1" />
                    <group id="2" add="0" display="1" />
                </groups>
             */
            StringBuilder sbXml = new StringBuilder();
            if (AccessGroup != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;
                
                using (XmlWriter writer = XmlWriter.Create(sbXml, settings))
                {
                    writer.WriteStartDocument();
                    writer.WriteStartElement("groups");

                    foreach (Infraction accessGroup in AccessGroup)
                    {
                        writer.WriteStartElement("group");
                        writer.WriteAttributeString("id", accessGroup.InfractionAccessGroupId);
                        writer.WriteAttributeString("add", accessGroup.CanAdd);
                        writer.WriteAttributeString("display", accessGroup.Visable);
                        writer.WriteAttributeString("email", accessGroup.Notify);
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
            }

            AccessGroupXml = sbXml.ToString();
        }

        /// <summary>
        /// Builds a students XML list from the StudentId of each item, for ids 5 and 7
        /// &lt;students&gt;&lt;student id="5" /&gt;&lt;student id="7" /&gt;&lt;/students&gt;, and
        /// passes it with viewerId to ConductInfractionTypeGet. A null list sends the empty string,
        /// while an empty list sends &lt;students /&gt;.
        /// </summary>
        public static List<Infraction> ConductInfractionTypeByStudentGet(int schoolId, List<Infraction> studentIdList, int viewerId) {
            nDalInterfaces.IDbDataProviderForConduct dp = DbProviderFactory.GetDbProvider(schoolId) as nDalInterfaces.IDbDataProviderForConduct;

            System.Data.IDataReader dr = null;

            /* build up the xml input parameter 
            <students>
                <student id="1" />
                <student id="2" />
            </students>      
           */

            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            StringBuilder sbXml = new StringBuilder(string.Empty);

            if(studentIdList != null)
            {
                using (XmlWriter writer = XmlWriter.Create(sbXml, settings))
                {
                    writer.WriteStartElement("students");

                    foreach (Infraction student in studentIdList)
                    {
                        writer.WriteStartElement("student");
                        writer.WriteAttributeString("id", student.StudentId.ToString());
                        writer.WriteEndElement();
                    }

                    writer.WriteEndElement();
                    writer.Close();
                }
            }
            
            dr = dp.ConductInfractionTypeGet(sbXml.ToString(), viewerId);
            
            return sellaRel.cCBO.FillList<Infraction>(dr); 

        }

        /// <summary>
        /// Unlike the other Build methods, a null or empty ConsequenceList leaves
        /// ConsequenceListXml as it was instead of clearing it.
        /// </summary>
        public void BuildConsequenceXml()
        {
            /* sample return
             <consequences>
                  <consequence id="2" dscrp="Example 2" />
                  <consequence id="3" dscrp="Example 3" />
              </consequences>
             */
            if (ConsequenceList != null && ConsequenceList.Count > 0)
            {
                var xml = new XElement("consequences");

                foreach(var cons in ConsequenceList) {
                    XElement consequence = new XElement("consequence");
                    //null id is a new row
                    consequence.SetAttributeValue("id", cons.ConsequenceId.HasValue ? cons.ConsequenceId : 0);                   
                    // SetAttributeValue writes no attribute for a null value, so a new consequence
                    // with description Late, Amount 2 and no Timeframe becomes <consequence id="0"
                    // dscrp="Late" amount="2" />.
                    consequence.SetAttributeValue("dscrp", cons.Description);
                    consequence.SetAttributeValue("amount", cons.Amount);
                    consequence.SetAttributeValue("timeframe", cons.Timeframe);
                 
                    xml.Add(consequence);
                }
                // XElement.ToString indents child elements, so the string carries line breaks
                // between consequences.
                ConsequenceListXml = xml.ToString();
            }
        }

        /// <summary>
        /// Both branches run the same provider query with levelNum and gradeLevel; only a non-null
        /// approvalRequired trims the list in memory, so true keeps just the rows whose
        /// ApprovalRequired is true.
        /// </summary>
        public static List<Infraction> ConductInfractionGet(int schoolId, int? levelNum, int? gradeLevel, int loggedInUserId, bool? approvalRequired = null)
        {
            nDalInterfaces.IDbDataProviderForConduct dp = DbProviderFactory.GetDbProvider(schoolId) as nDalInterfaces.IDbDataProviderForConduct;
            if (approvalRequired != null)
            {
                //we got a value so the user only wants the 'approval required' or the 'no approval needed
                //do the filtering here due to the complex grouping of the query
                List<sellaRel.nConduct.Infraction> lInfraction = sellaRel.cCBO.FillList<sellaRel.nConduct.Infraction>(dp.ConductInfractionList(levelNum, gradeLevel));
                return lInfraction.FindAll(delegate(Infraction x) { return x.ApprovalRequired == approvalRequired.Value; });
            }
            else
            {
                return sellaRel.cCBO.FillList<sellaRel.nConduct.Infraction>(dp.ConductInfractionList(levelNum, gradeLevel));
            }
        }

        /// <summary>
        /// The three XML strings are rebuilt from the current lists before the object is passed to
        /// ConductInfractionSave, and the save's result is returned.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            nDalInterfaces.IDbDataProviderForConduct dp = DbProviderFactory.GetDbProvider(this.school_id.Value) as nDalInterfaces.IDbDataProviderForConduct;

            //convert multiple property sets into xml fields to pass to dal
            this.BuildGradesXml();
            this.BuildAccessGroupsXml();
            this.BuildConsequenceXml();

            // Runs only on create, after the XML is built and before the save; UpdateObject does
            // not call it.
            NotLoadedFromDb();

            return dp.ConductInfractionSave(this);
        }

        protected override int UpdateObject(int loggedInUserId)
        {

            nDalInterfaces.IDbDataProviderForConduct dp = DbProviderFactory.GetDbProvider(this.school_id.Value) as nDalInterfaces.IDbDataProviderForConduct;

            //convert multiple property sets into xml fields to pass to dal
            this.BuildGradesXml();
            this.BuildAccessGroupsXml();
            this.BuildConsequenceXml();

            // The save's result is discarded here and 0 is returned instead.
            dp.ConductInfractionSave(this);
            return 0;
        }

        /// <summary>
        /// Delete builds no XML and passes the object straight to ConductInfractionDelete.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            nDalInterfaces.IDbDataProviderForConduct dp = DbProviderFactory.GetDbProvider(this.school_id.Value) as nDalInterfaces.IDbDataProviderForConduct;
            return dp.ConductInfractionDelete(this);
        }

    }
}
