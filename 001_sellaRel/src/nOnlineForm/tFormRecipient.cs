/*
 * Models form recipients and groups them under the users they regard, both when reading from the
 * database and when writing back as XML. FormRecipient is one flat row that pairs a recipient with
 * a regarded user and a form id. FormRegarding holds one regarded user and its list of those rows.
 * The three fetch methods load flat rows through the school's provider and pass them to
 * ParseRecipients, which filters by form id when one is given and then groups by regarded user.
 * BuildRecipientsXml flattens the grouped structure back into rec elements for saving.
 */
using System;
using System.Data;
using System.Xml.Linq;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;

using quateBex;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nOnlineForm
{
    /// <summary>
    /// One row per recipient and regarded-user pair. RegardingUserId and RegardingName together
    /// form the key that ParseRecipients groups on.
    /// </summary>
    [DataContract(Namespace = "")]
    public class FormRecipient : BaseObj
    {
        #region Declarations

        private int _UserId;
        [DALColumn("recipient_user_id")]
        [DataMember]
        public int UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        private string _Name;
        [DALColumn("recipient_name")]
        [DataMember]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private int _RegardingUserId;
        [DataMember]
        [DALColumn("regarding_user_id")]
        public int RegardingUserId
        {
            get { return _RegardingUserId; }
            set { _RegardingUserId = value; }
        }

        private int _RelId;
        [DataMember]
        [DALColumn("rel_id")]
        public int RelId
        {
            get { return _RelId; }
            set { _RelId = value; }
        }

        private bool _Selected;
        [DataMember]
        [DALColumn("selected_ind")]
        public bool Selected 
        {
            get { return _Selected; }
            set { _Selected = value; }
        }

        /// <summary>
        /// ParseRecipients uses this to keep only the rows for one form. Like RegardingName, it has
        /// no DataMember, so it is left out of serialized output.
        /// </summary>
        private int? _ApplicationFormId;
        [DALColumn("oa_application_form_id")]
        public int? ApplicationFormId
        {
            get { return _ApplicationFormId; }
            set { _ApplicationFormId = value; }
        }

        private string _RegardingName;
        [DALColumn("regarding_name")]
        public string RegardingName
        {
            get { return _RegardingName; }
            set { _RegardingName = value; }
        }

        #endregion Declarations

        public FormRecipient() { }
    }

    /// <summary>
    /// Groups recipients under one regarded user. UserId and Name are copied from the grouping key,
    /// not loaded by a separate query.
    /// </summary>
    [DataContract(Namespace = "")]
    public class FormRegarding : BaseObj
    {
        #region Declarations

        private int _UserId;
        [DataMember]
        [DALColumn("regarding_user_id")]
        public int UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        private string _Name;
        [DataMember]
        [DALColumn("regarding_name")]
        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        private List<FormRecipient> _Recipients;
        [DataMember]
        public List<FormRecipient> Recipients
        {
            get { return _Recipients; }
            set { _Recipients = value; }
        }
        #endregion Declarations

        /// <summary>
        /// Fetch All Recipients for the specified school and application form.
        /// </summary>
        public static List<FormRegarding> FormRecipientsGet(int schoolId, int loggedInUserId, int onlineFormId)
        {
            // The form id goes both to the query and to ParseRecipients, so the result holds only
            // rows whose ApplicationFormId equals onlineFormId.
            cList<FormRecipient> recipients =
                cCBO.FillList<FormRecipient>(((IDbDataProviderForSchoolForm)DbProviderFactory.GetDbProvider(schoolId))
                                            .SchoolFormRecipientsGet(loggedInUserId, onlineFormId, null));

            return ParseRecipients(recipients, onlineFormId);
        }

        /// <summary>
        /// Fill the recipients of a list of school forms
        /// </summary>
        public static List<SchoolForm> FormRecipientsFill(int schoolId, int loggedInUserId, int personaId, List<SchoolForm> forms)
        {
            // One query for the persona, made with no form id and shared by all forms; each form
            // then gets its own filtered grouping. forms must not be null, because the loop walks
            // it directly.
            cList<FormRecipient> recipients =
                cCBO.FillList<FormRecipient>(((IDbDataProviderForSchoolForm)DbProviderFactory.GetDbProvider(schoolId))
                                            .SchoolFormRecipientsGet(loggedInUserId, null, personaId));

            foreach (SchoolForm form in forms)
            {
                form.UsersRegarding = ParseRecipients(recipients, form.ApplicationFormId);
            }

            return forms;
        }

        /// <summary>
        /// Fetch All Recipients for the specified school and application form.  If no
        ///     applicationFormId is provided, it fetches all recipients on the system
        ///     this user may send an online form to.
        /// </summary>
        public static List<FormRegarding> FormRecipientsFinder(int schoolId, int loggedInUserId, int? onlineFormId,
                                                                int? roleId, string schoolYearLabel, int? gradeId,
                                                                int? groupId, int? associationId, string searchText)
        {
            cList<FormRecipient> recipients =
                cCBO.FillList<FormRecipient>(((IDbDataProviderForSchoolForm)DbProviderFactory.GetDbProvider(schoolId))
                                            .SchoolFormRecipientsFinder(loggedInUserId, onlineFormId,
                                                                        roleId, schoolYearLabel, gradeId,
                                                                        groupId, associationId, searchText));

            // When onlineFormId is null, no rows are filtered out and every row found is grouped.
            return ParseRecipients(recipients, onlineFormId);
        }

        /// <summary>
        /// Internal method to parse the recipients collection fetched from the database
        /// </summary>
        private static List<FormRegarding> ParseRecipients(List<FormRecipient> recipients, int? onlineFormId)
        {
            // Always returns a list, which is empty when recipients is null or empty, so callers
            // can iterate without checking for null.
            List<FormRegarding> r = new List<FormRegarding>();

            if (recipients != null
                && recipients.Count > 0)
            {
                IEnumerable<FormRecipient> impRecipients;
                // The lifted == on int? means a row with a null ApplicationFormId never matches a
                // non-null onlineFormId.
                if (onlineFormId != null)
                    impRecipients =
                        recipients.Where(rec => rec.ApplicationFormId == onlineFormId);
                else
                    impRecipients =
                        recipients;

                // Anonymous types compare by value, so rows fall into one group only when both id
                // and name agree. Example: rows (regarding 5 A, recipient 7), (5 A, 8) and (6 B,
                // 7) give two entries, 5 with recipients 7 and 8 and 6 with recipient 7, in order
                // of first appearance.
                var items =
                    from rec in impRecipients
                    group rec by (new { uid = rec.RegardingUserId, uname = rec.RegardingName}) into grp
                    select grp;

                foreach (var g in items)
                {
                    FormRegarding f = new FormRegarding() {UserId = g.Key.uid, Name = g.Key.uname};
                    f.Recipients = g.ToList<FormRecipient>();
                    r.Add(f);
                }
            }

            return r;
        }

        /// <summary>
        /// Build the xml string of the regarding/recipient structure
        /// </summary>
        public static String BuildRecipientsXml(List<FormRegarding> usersRegarding)
        {
            // Stays null when usersRegarding is null or empty. A non-empty list whose entries have
            // no recipients still yields an empty recipients element.
            string recipientsXml = null;

            var recipientNodes = new XElement("recipients");
            if (usersRegarding != null
                && usersRegarding.Count > 0)
            {
                XElement node;
                foreach (FormRegarding u in usersRegarding)
                {
                    if (u.Recipients != null && u.Recipients.Count > 0)
                    {
                        foreach (FormRecipient r in u.Recipients)
                        {
                            node = new XElement("rec");
                            node.SetAttributeValue("reg_user_id", u.UserId);
                            node.SetAttributeValue("rec_user_id", r.UserId);
                            // Convert.ToInt32 maps the flag to 1 or 0. For example, regarded user
                            // 5 with selected recipient 7 gives a rec element with reg_user_id 5,
                            // rec_user_id 7 and sel 1.
                            node.SetAttributeValue("sel", Convert.ToInt32(r.Selected));
                            recipientNodes.Add(node);
                        }
                    }
                }

                recipientsXml = recipientNodes.ToString();
            }

            return recipientsXml;
        }
    }
}
