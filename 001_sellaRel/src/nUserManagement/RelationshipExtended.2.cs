/*
 * Extends a relationship with the related person's name and per-relationship settings such as
 * residence, primary, contact and parental flags. One query returns a user's relationships and
 * passes rows through a filtering reader when only view permission applies; another reads the
 * settings. The two save methods serialize a list of settings into different XML strings for the
 * data provider. Like the settings read, they require an admin caller unless it is the
 * external-system id. The nested reader hides id columns of users who don't publish their page and
 * drops private rows.
 */
using System.Collections.Generic;
using System.Linq;
using sellaRel.nAuthorization;
using sellaRel.nBlExceptions;
using quateBex;
using Newtonsoft.Json;
using clEnum;
using clEnum.cEnum;
using System;
using System.Runtime.Serialization;
using System.Data;
using quateBex.DalServices.nParameters;
using System.Text;
using System.Xml.Linq;

namespace sellaRel.nUserManagement
{
    [DataContract(Namespace = "")]
    public class RelationshipExtended : Relationship
    {
        /// <summary>
        /// Hides the base constant with the same value; the settings methods here compare against
        /// this one.
        /// </summary>
        public new const int UserIdForExternalSystem = 100045;

        #region phantom properties

        private int _id;

        [DALColumn("id")]
        [DALColumn("relid")]
        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Alias of short_description1, so writes here are scrubbed too.
        /// </summary>
        public string Short_description
        {
            get
            {
                return short_description1;
            }
            set
            {
                short_description1 = value;
            }
        }

        [DataMember]
        public string Firstname { get; set; }
        [DataMember]
        public string Lastname { get; set; }
        [DataMember]

        public string Nickname { get; set; }

        public string Grad_year { get; set; }

        [WebApiNotExposed]
        public bool Publish_user_page { get; set; }

        [WebApiNotExposed]
        public bool Privacy_ind { get; set; }

        [DataMember]
        [DALColumn("primary_ind")]
        [WebApiNotExposed]
        public bool PrimaryInd { get; set; }

        [DataMember]
        [DALColumn("resides_with")]
        [WebApiNotExposed]
        public bool ResidesWith { get; set; }


        [WebApiNotExposed]
        [DataMember]
        [DALColumn("no_contact")]
        public bool NoContact { get; set; }

        [DataMember]
        [WebApiNotExposed]
        public string Comment { get; set; }

        [DataMember]
        public bool DeleteInd { get; set; }

        [DataMember]
        [DALColumn("show_parent")]
        public bool ShowParent { get; set; }
        #endregion phantom properties
        #region queries

        public static cList<RelationshipExtended> RelationshipExtendedGetByUser(int schoolId, int loggedInUserId, int userId,
                                                            eTypeOfPermission ePermission)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "RelationshipExtendedGetByUser");

            // The reader is opened before the permission check, so the denied path below must
            // close it itself.
            var preDR = DbProviderFactory.GetDbProvider(schoolId).RelationshipExtendedGetByUser(userId);

            IDataReader dr;
            // Only View permission goes through the published-fields check; every other permission
            // value reads the rows unfiltered.
            if (ePermission == eTypeOfPermission.View)
            {
                var pubHelper = new PublishedFieldsHelper(schoolId);
                var loggedInUserCanView = pubHelper.CheckViewAccess(loggedInUserId, FieldAccess.FieldList.relationships, userId, true);

                // A denied viewer gets an empty list, not an exception, so callers can't tell it
                // apart from a user without relationships.
                if (!loggedInUserCanView)
                {
                    preDR.Close();
                    return new cList<RelationshipExtended>();
                }

                // Rows are read through the enforcer defined below instead of through the raw
                // reader.
                dr = new RelationshipPublishedFieldsEnforcer(preDR);
            }
            else
            {
                dr = preDR;
            }

            var list = cCBO.FillList<RelationshipExtended>(dr);

            // Each item is stamped with the requested school id after filling.
            foreach (var itm in list)
            {
                itm.school_id = schoolId;
            }

            return list;
        }

        public static List<RelationshipExtended> RelationshipExtendedSettingsGet(int schoolId, int loggedInUserId, int userId)
        {
            // loggedInUserId != UserIdForExternalSystem is there because the integration does not run in the context
            // of a school user.  BE VERY CAREFUL!
            if (loggedInUserId != UserIdForExternalSystem)
            {
                bool isAdmin = nAuthorization.AccessFuncs.UserIsAdminInCategory(schoolId, loggedInUserId);
                if (!isAdmin)
                {
                    throw new cBLException("Not authorized.", ExceptionCode.INSUFFICIENT_CREDENTIALS);
                }
            }

            cLogger.LogBLAction(schoolId, loggedInUserId, "RelationshipExtendedSettingsGet");

            // Both the target user and the caller are passed to the provider.
            var dr = DbProviderFactory.GetDbProvider(schoolId).RelationshipSettingsGet(userId, loggedInUserId);

            var list = cCBO.FillList<RelationshipExtended>(dr);

            foreach (var itm in list)
            {
                itm.school_id = schoolId;
            }

            return list;
        }

        public static void RelationshipExtendedSettingsSave(int schoolId, int loggedInUserId, int userId, List<RelationshipExtended> relList)
        {
            // loggedInUserId != UserIdForExternalSystem is there because the integration does not run in the context
            // of a school user.  BE VERY CAREFUL!
            if (loggedInUserId != UserIdForExternalSystem)
            {
                bool isAdmin = nAuthorization.AccessFuncs.UserIsAdminInCategory(schoolId, loggedInUserId);
                if (!isAdmin)
                {
                    throw new cBLException("Not authorized.", ExceptionCode.INSUFFICIENT_CREDENTIALS);
                }
            }
            // An empty list returns after the authorization check, with nothing logged or written.
            if (relList.Count <= 0)
            {
                return;
            }

            StringBuilder xBuilder = new StringBuilder();

            // Every item needs rel_id, give_parental_access and list_as_parent set, since their
            // Value is read; booleans are written as 1 or 0. With Id 12, rel_id 3 and all flags
            // false, the entry starts <nD><rlid>12</rlid><rsid>3</rsid><cbR>0</cbR>.
            foreach (var r in relList)
            {
                xBuilder.Append("<nD>");
                xBuilder.Append(AddField("rlid", r.Id.ToString()));
                xBuilder.Append(AddField("rsid", r.rel_id.Value.ToString()));
                xBuilder.Append(AddField("cbR", r.ResidesWith ? "1" : "0"));
                xBuilder.Append(AddField("cbP", r.PrimaryInd ? "1" : "0"));
                xBuilder.Append(AddField("cbC", r.NoContact ? "1" : "0"));
                xBuilder.Append(AddField("cbPA", r.give_parental_access.Value ? "1" : "0"));
                xBuilder.Append(AddField("cbL", r.list_as_parent.Value ? "1" : "0"));
                xBuilder.Append(AddField("tbN", r.Comment));
                xBuilder.Append("</nD>");
            }

            cLogger.LogBLAction(schoolId, loggedInUserId, "RelationshipExtendedSettingsSave", ActionType.Update);

            // The items are wrapped in a single nR root and sent with userId; the caller id is not
            // passed.
            DbProviderFactory.GetDbProvider(schoolId).RelationshipSettingsSave(userId, "<nR>"
                                                                                + xBuilder.ToString() + "</nR>");
        }

        public static void RelationshipExtendedSettingsSaveAndDelete(int schoolId, int loggedInUserId, int userId, List<RelationshipExtended> relList)
        {
            // loggedInUserId != UserIdForExternalSystem is there because the integration does not run in the context
            // of a school user.  BE VERY CAREFUL!
            if (loggedInUserId != UserIdForExternalSystem)
            {
                bool isAdmin = nAuthorization.AccessFuncs.UserIsAdminInCategory(schoolId, loggedInUserId);
                if (!isAdmin)
                {
                    throw new cBLException("Not authorized.", ExceptionCode.INSUFFICIENT_CREDENTIALS);
                }
            }

            // As in the save above, an empty list returns without logging or writing.
            if (relList.Count <= 0)
                return;

            var xml = new XElement("Rels");
            foreach (var r in relList)
            {
                var xelt = new XElement("Rel");
                // rel_id is written through Nullable.ToString, which gives an empty string when it
                // has no value. user_id1, user_id2 and the two nullable flags must be set, because
                // their Value is read.
                xelt.SetAttributeValue("rel_id", r.rel_id.ToString());
                xelt.SetAttributeValue("user_id1", r.user_id1.Value.ToString());
                xelt.SetAttributeValue("user_id2", r.user_id2.Value.ToString());
                xelt.SetAttributeValue("parental_access_ind", r.give_parental_access.Value ? "1" : "0");
                xelt.SetAttributeValue("list_as_parent", r.list_as_parent.Value ? "1" : "0");
                xelt.SetAttributeValue("primary_ind", r.PrimaryInd ? "1" : "0");
                xelt.SetAttributeValue("resides_with", r.ResidesWith ? "1" : "0");
                xelt.SetAttributeValue("no_contact", r.NoContact ? "1" : "0");
                // XElement escapes attribute text itself, and a null Comment leaves the comment
                // attribute out.
                xelt.SetAttributeValue("comment", r.Comment);
                xelt.SetAttributeValue("delete_ind", r.DeleteInd ? "1" : "0");

                xml.Add(xelt);
            }

            cLogger.LogBLAction(schoolId, loggedInUserId, "RelationshipExtendedSettingsSave", ActionType.Update);

            // Unlike the plain save, this sends the caller's id, and the XML carries both user ids
            // and a delete flag for each relationship.
            DbProviderFactory.GetDbProvider(schoolId).RelationshipSettingsSaveAndDelete(loggedInUserId,
                                                                                            xml.ToString());
        }

        #endregion

        #region private regionh

        /// <summary>
        /// Wraps escaped text in an element. For example, AddField("tbN", "a&lt;b") gives
        /// &lt;tbN&gt;a&amp;lt;b&lt;/tbN&gt;; a null value escapes to null and yields an empty
        /// element.
        /// </summary>
        private static string AddField(string elementName, string elementValue)
        {
            return String.Format("<{0}>{1}</{0}>", elementName, System.Security.SecurityElement.Escape(elementValue));
        }
        #endregion private regionh

        #region classes

        // This class is used to limit what fields are available in a Relationship DataReader.
        public class RelationshipPublishedFieldsEnforcer : PublishedFieldsDataReader
        {
            public RelationshipPublishedFieldsEnforcer(IDataReader dataReader) : base(dataReader)
            {
            }

            /// <summary>
            /// Only the id pair tied to a user is checked. If the row's id equals user_id2, then id
            /// and user_id2 are shown only when publish_user_page is true, and the same holds for
            /// user_id1. For id 7, user_id1 3, user_id2 7 and publish_user_page 0, id and user_id2
            /// are hidden while user_id1 stays visible. All other fields pass.
            /// </summary>
            protected override bool IsFieldAllowed(string name)
            {
                // While the wrapped reader is not open, no row can be inspected, so every field is
                // allowed.
                if (!_drIsReallyOpen)
                    return true;

                if ((name == "user_id2" || name == "id") && Convert.ToInt32(_dr["id"]) == Convert.ToInt32(_dr["user_id2"]))
                {
                    return !(_dr["publish_user_page"] is DBNull) && Convert.ToBoolean(_dr["publish_user_page"]);
                }

                if ((name == "user_id1" || name == "id") && Convert.ToInt32(_dr["id"]) == Convert.ToInt32(_dr["user_id1"]))
                {
                    return !(_dr["publish_user_page"] is DBNull) && Convert.ToBoolean(_dr["publish_user_page"]);
                }


                return true;
            }

            /// <summary>
            /// A row is rejected only when privacy_ind is non-null and true; null or false keeps
            /// it.
            /// </summary>
            protected override bool isRecordAllowed()
            {

                if (!(_dr["privacy_ind"] is DBNull) && Convert.ToBoolean(_dr["privacy_ind"]))
                {
                    return false;
                }

                return true;
            }
        }

        #endregion classes
    }
}
