/*
 * Reads, saves and deletes, per user type, which parts of a group page are visible, and adds
 * several user types in one call. Each instance is one settings row. Its UserTypes list holds more
 * instances, and AddUserTypes packs their UserTypeId values into a small XML document for the
 * provider. Every database call picks its provider by school id, taken either from a parameter or
 * from the inherited school_id.
 */
namespace sellaRel.nGroups
{
    using quateBex;
    using quateBex.nBusObjInterfaces;
    using quateBex.nBusObjInterfaces.nGroups;
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class GroupPageAccess : BaseObj, IGroupPageAccess, IBaseObj
    {
        [DALColumn("aga_id"), DataMember]
        public int AppAssociationGroupId { get; set; }

        [DataMember, DALColumn("user_type_id")]
        public int UserTypeId { get; set; }

        /// <summary>
        /// One property with two column names, access_type and user_type_description, for the same
        /// text.
        /// </summary>
        [DALColumn("access_type"), DALColumn("user_type_description"), DataMember]
        public string UserType { get; set; }

        [DataMember, DALColumn("list_only")]
        public bool ListOnly { get; set; }

        [DataMember,DALColumn("bulletin_board")]
        public bool BulletinBoardAccess { get; set; }

        [DALColumn("topics_ind"), DataMember]
        public bool TopicAccess { get; set; }

        [DataMember, DALColumn("roster_ind")]
        public bool RosterAccess { get; set; }

        [DALColumn("assignment_ind"), DataMember]
        public bool AssignmentAccess { get; set; }

        [DALColumn("schedule_ind"), DataMember]
        public bool ScheduleAccess { get; set; }

        [DALColumn("start_date"), DataMember]
        public DateTime StartDate { get; set; }

        [DataMember, DALColumn("top_level")]
        public bool TopSection { get; set; }

        /// <summary>
        /// Input for buildUserTypeXml only; each entry adds nothing but its UserTypeId to the XML.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<GroupPageAccess> UserTypes { get; set; }

        public static System.Collections.Generic.List<GroupPageAccess> GetGroupPageAccess(int schoolId, string schoolYearLabel, int levelNum, int associationId, int? associationPK, int lastModfiedUserId)
        {
            return cCBO.FillList<GroupPageAccess>(DbProviderFactory.GetDbProvider(schoolId).GroupPageSettingsGet(schoolYearLabel, levelNum, associationId, associationPK, lastModfiedUserId));
        }

        public void GroupPageAccessSave()
        {
            // Uses the inherited school_id, which must have a value before this is called.
            DbProviderFactory.GetDbProvider(school_id.Value).GroupPageSettingsSave(this);
        }

        public static void GroupPageAccessDelete(int schoolId, int appAssociationGroupId, int? userTypeId, int? associationId, string schoolYearLabel, int? levelNum)
        {
            DbProviderFactory.GetDbProvider(schoolId).GroupPageSettingsDelete(appAssociationGroupId, userTypeId, associationId, schoolYearLabel, levelNum);
        }

        public static System.Collections.Generic.List<GroupPageAccess> AvailableUserTypesGet(int schoolId, int appAssocationGroupId)
        {
            return cCBO.FillList<GroupPageAccess>(DbProviderFactory.GetDbProvider(schoolId).GroupPageAvailableUserTypesGet(appAssocationGroupId));
        }

        public void AddUserTypes()
        {
            // Whatever the caller set, the added user types are sent with list-only access that
            // starts today.
            this.ListOnly = true;
            this.StartDate = DateTime.Today;
            DbProviderFactory.GetDbProvider(school_id.Value).GroupPageSettingsAddUserTypes(this, this.buildUserTypeXml());
        }

        public string buildUserTypeXml()
        {
            // Stays empty when UserTypes is null or has no entries, so the provider then gets an
            // empty string rather than an empty types element.
            string str = string.Empty;
            if ((this.UserTypes != null) && (this.UserTypes.Count > 0))
            {
                System.Text.StringBuilder output = new System.Text.StringBuilder();
                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings 
                {
                    CheckCharacters = true,
                    CloseOutput = true,
                    OmitXmlDeclaration = true
                };
                using (System.Xml.XmlWriter writer = System.Xml.XmlWriter.Create(output, settings))
                {
                    // OmitXmlDeclaration means no declaration is written; user types 3 and 7 give
                    // <types><type user_type_id="3" /><type user_type_id="7" /></types>.
                    writer.WriteStartDocument();
                    writer.WriteStartElement("types");
                    foreach (GroupPageAccess access in this.UserTypes)
                    {
                        writer.WriteStartElement("type");
                        writer.WriteAttributeString("user_type_id", access.UserTypeId.ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }
                // Read only after the writer is closed, so all buffered text has reached the
                // builder.
                str = output.ToString();
            }
            return str;
        }
    }
}
