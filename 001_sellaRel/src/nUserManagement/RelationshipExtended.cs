/*
 * Extends a relationship with the related person's names and the per-relationship settings:
 * resides with, primary, no contact, comment and delete flag. It reads and saves those settings. A
 * read by user can run through a published-fields reader that hides private rows and unpublished
 * ids when only READ permission is asked for. The settings calls require an admin unless the
 * caller is the external-system id. The two save paths write the list as XML, one by hand-built
 * element text and one through LINQ to XML, and pass it to the provider in one call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security;
using System.Text;
using System.Web;
using BLL = quateBex;
using clEnum.cEnum;
using quateBex;
using System.Xml.Linq;
using sellaRel.nBlExceptions;
using System.Runtime.Serialization;
using sellaRel.nAuthorization;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nUserManagement;

namespace sellaRel.nUserManagement
{
    [DataContract(Namespace = "")]
    public class RelationshipExtended : Relationship
    {
        /// <summary>
        /// Same value as the base constant; the admin checks in this class compare against this
        /// one.
        /// </summary>
        public const int UserIdForExternalSystem = 100045;

        [DALColumn("relid"), DALColumn("id")]
        public int Id { get; set; }

        /// <summary>
        /// This is used to map with filter and other columns.
        /// </summary>
        public string Short_description
        {
            // Reads and writes short_description1, so a value set here is scrubbed the same way.
            get { return short_description1; }
            set { short_description1 = value; }
        }

        [DataMember]
        public string Firstname
        { get; set; }

        [DataMember]
        public string Lastname
        { get; set; }

        [DataMember]
        public string Nickname
        { get; set; }

        public string Grad_year
        { get; set; }


        [WebApiNotExposed]
        public bool Publish_user_page
        { get; set; }

        [WebApiNotExposed]
        public bool Privacy_ind
        { get; set; }

        [WebApiNotExposed]
        [DALColumn("primary_ind")]
        [DataMember]
        public bool PrimaryInd
        { get; set; }

        [WebApiNotExposed]
        [DALColumn("resides_with")]
        [DataMember]
        public bool ResidesWith
        { get; set; }

        [WebApiNotExposed]
        [DALColumn("no_contact")]
        [DataMember]
        public bool NoContact
        { get; set; }

        [WebApiNotExposed]
        [DataMember]
        public string Comment
        { get; set; }

        [DataMember]
        public bool DeleteInd
        { get; set; }

        [DALColumn("show_parent")]
        [DataMember]
        public bool ShowParent
        { get; set; }

        /// <summary>
        /// Returns a collection of objects of this type based on the passed in search criteria.
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static cList<RelationshipExtended> RelationshipExtendedGetByUser(int schoolId, int loggedInUserId, int userId, eTypeOfPermission ePermission)
        {

            // With READ permission the caller must pass CheckViewAccess on the relationships field
            // for this user, or an empty list comes back. When allowed, rows are read through
            // RelationshipPublishedFieldsEnforcer; any other permission reads the raw rows.
            using (IDataReader rawDr = DbProviderFactory.GetDbProvider(schoolId).RelationshipExtendedGetByUser(userId))
            {
                IDataReader drList = null;

                try
                {
                    if (ePermission == eTypeOfPermission.READ)
                    {
                        var helper = new PublishedFieldsHelper(schoolId);

                        var hasAccess = helper.CheckViewAccess(loggedInUserId, FieldAccess.FieldList.relationships, userId, true, false);
                        if (hasAccess == false)
                        {
                            return new cList<RelationshipExtended>();
                        }
                        drList = new RelationshipPublishedFieldsEnforcer(rawDr);
                    }
                    else
                    {
                        drList = rawDr;
                    }

                    cList<RelationshipExtended> relexList = cCBO.FillList<RelationshipExtended>(drList);

                    foreach (var relex in relexList)
                    {
                        relex.school_id = schoolId;
                    }

                    return relexList;
                }
                finally
                {
                    // Disposes whichever reader was filled from, the wrapper or rawDr itself. On
                    // the early empty return drList is still null, and only the using disposes
                    // rawDr.
                    if (drList != null)
                        drList.Dispose();
                }
            }

        }

        public static List<RelationshipExtended> RelationshipExtendedSettingsGet(int schoolId, int loggedInUserId, int userId)
        {
            // Non-admins other than the external-system id get PERMISSION_ERROR before any read.
            if (loggedInUserId != UserIdForExternalSystem)
            {
                var tmpIsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, loggedInUserId);
                if (!tmpIsAdmin)
                {
                    throw new cBLException("Not authorized.", ExceptionCode.PERMISSION_ERROR);
                }
            }

            IDataReader drList = DbProviderFactory.GetDbProvider(schoolId).RelationshipSettingsGet(userId, loggedInUserId);

            cList<RelationshipExtended> relexList = cCBO.FillList<RelationshipExtended>(drList);

            foreach (var relex in relexList)
            {
                relex.school_id = schoolId;
            }

            return relexList;
        }

        public static void RelationshipExtendedSettingsSave(int schoolId, int loggedInUserId, int userId, List<RelationshipExtended> relList)
        {
            if (loggedInUserId != UserIdForExternalSystem)
            {
                var tmpIsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, loggedInUserId);
                if (!tmpIsAdmin)
                {
                    throw new cBLException("Not authorized.", ExceptionCode.PERMISSION_ERROR);
                }
            }

            // An empty list returns without calling the provider, so nothing is saved; a null list
            // throws on Count.
            if (relList.Count <= 0) return;

            StringBuilder sb = new StringBuilder();
            // Example: Id 12, rel_id 3, ResidesWith true, parental access true and the other flags
            // false give
            // <nD><rlid>12</rlid><rsid>3</rsid><cbR>1</cbR><cbP>0</cbP><cbC>0</cbC><cbPA>1</cbPA><cbL>0</cbL><tbN>…</tbN></nD>.
            foreach (RelationshipExtended rel in relList)
            {
                sb.Append("<nD>");

                sb.Append(AddField("rlid", rel.Id.ToString()));
                // rel_id, give_parental_access and list_as_parent must have values, or .Value
                // throws before the provider is called.
                sb.Append(AddField("rsid", rel.rel_id.Value.ToString()));
                sb.Append(AddField("cbR", rel.ResidesWith ? "1" : "0"));
                sb.Append(AddField("cbP", rel.PrimaryInd ? "1" : "0"));
                sb.Append(AddField("cbC", rel.NoContact ? "1" : "0"));
                sb.Append(AddField("cbPA", rel.give_parental_access.Value ? "1" : "0"));
                sb.Append(AddField("cbL", rel.list_as_parent.Value ? "1" : "0"));
                // A null Comment becomes an empty tbN element, since SecurityElement.Escape
                // returns null for null and string.Format writes that as empty text.
                sb.Append(AddField("tbN", rel.Comment));

                sb.Append("</nD>");
            }

            DbProviderFactory.GetDbProvider(schoolId).RelationshipSettingsSave(userId, "<nR>" + sb.ToString() + "</nR>");
        }

        public static void RelationshipExtendedSettingsSaveAndDelete(int schoolId, int loggedInUserId, int userId, List<RelationshipExtended> relList)
        {

            if (loggedInUserId != UserIdForExternalSystem)
            {
                var tmpIsAdmin = AccessFuncs.UserIsAdminInCategory(schoolId, loggedInUserId);
                if (!tmpIsAdmin)
                {
                    throw new cBLException("Not authorized.", ExceptionCode.PERMISSION_ERROR);
                }
            }

            if (relList.Count <= 0) return;

            // Here each relationship becomes a Rel element with attributes, and LINQ to XML
            // escapes the values itself.
            XElement relsElem = new XElement("Rels");

            foreach (RelationshipExtended rel in relList)
            {
                XElement relElem = new XElement("Rel");
                // rel_id is converted without .Value, so a null rel_id does not throw here;
                // user_id1, user_id2, give_parental_access and list_as_parent must all be set.
                relElem.SetAttributeValue("rel_id", rel.rel_id.ToString());
                relElem.SetAttributeValue("user_id1", rel.user_id1.Value.ToString());
                relElem.SetAttributeValue("user_id2", rel.user_id2.Value.ToString());
                relElem.SetAttributeValue("parental_access_ind", rel.give_parental_access.Value ? "1" : "0");
                relElem.SetAttributeValue("list_as_parent", rel.list_as_parent.Value ? "1" : "0");
                relElem.SetAttributeValue("primary_ind", rel.PrimaryInd ? "1" : "0");
                relElem.SetAttributeValue("resides_with", rel.ResidesWith ? "1" : "0");
                relElem.SetAttributeValue("no_contact", rel.NoContact ? "1" : "0");
                // SetAttributeValue removes the attribute when given null, so a null Comment gives
                // a Rel element with no comment attribute.
                relElem.SetAttributeValue("comment", rel.Comment);
                relElem.SetAttributeValue("delete_ind", rel.DeleteInd ? "1" : "0");
                relsElem.Add(relElem);
            }

            // Example: one row with rel_id 3, users 5 and 8 and DeleteInd true is sent as
            // <Rels><Rel rel_id="3" user_id1="5" user_id2="8" … delete_ind="1" /></Rels>.
            DbProviderFactory.GetDbProvider(schoolId).RelationshipSettingsSaveAndDelete(loggedInUserId, relsElem.ToString());

        }

        static string AddField(string elementName, string elementValue)
        {
            // SecurityElement.Escape turns &, <, >, quotes and apostrophes into entities, so
            // AddField("tbN", "a<b") yields <tbN>a&lt;b</tbN>.
            return string.Format("<{0}>{1}</{0}>", elementName, SecurityElement.Escape(elementValue));
        }

        /// <summary>
        /// Supplies the field and record checks for PublishedFieldsDataReader, based on the current
        /// row of the wrapped reader.
        /// </summary>
        public class RelationshipPublishedFieldsEnforcer : PublishedFieldsDataReader
        {
            public RelationshipPublishedFieldsEnforcer(IDataReader dataReader)
                : base(dataReader)
            {

            }
            protected override bool IsFieldAllowed(string name)
            {
                // Before the underlying reader is open there is no row to inspect, so every field
                // is allowed.
                if (_drIsReallyOpen == false)
                {
                    return true;
                }

                // Have to at least check user_id2 here, where resulset is against user_id1.
                if (name == "user_id2" || name == "id")
                {
                    // These conversions need id, user_id1 and user_id2 in the row with non-null
                    // values, because Convert throws InvalidCastException on DBNull. A null
                    // publish_user_page denies the field, as false does.
                    if (Convert.ToInt32(_dr["id"]) == Convert.ToInt32(_dr["user_id2"]))
                    {
                        return !(_dr["publish_user_page"] is DBNull) && Convert.ToBoolean(_dr["publish_user_page"]);
                    }
                }

                // Have to at least check user_id1 here, where resulset is against user_id2.
                if (name == "user_id1" || name == "id")
                {
                    // Example: a row with id 8, user_id1 5, user_id2 8 and publish_user_page false
                    // denies id and user_id2. user_id1 passes, because 8 differs from 5.
                    if (Convert.ToInt32(_dr["id"]) == Convert.ToInt32(_dr["user_id1"]))
                    {
                        return !(_dr["publish_user_page"] is DBNull) && Convert.ToBoolean(_dr["publish_user_page"]);
                    }
                }
                return true;
            }

            protected override bool isRecordAllowed()
            {
                // A row with privacy_ind true is reported as not allowed; every other row is
                // allowed.
                if (!(_dr["privacy_ind"] is DBNull) && Convert.ToBoolean(_dr["privacy_ind"]))
                {
                    return false;
                }

                return true;
            }
        }
    }
}
