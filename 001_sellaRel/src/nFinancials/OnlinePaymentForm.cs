/*
 * Holds a school's online payment form setup: the gateway settings id, confirmation text, ACH
 * flag, custom labels, the staff roles to notify, and a confirmation notification message.
 * OnlinePaymentFormForSchool reads four result sets from one reader (form rows, labels, selected
 * roles, all roles) in that fixed order. It then loads the notification message in a separate
 * call. Creating or updating writes the form through the data provider and then saves the
 * notification. Labels and selected roles are turned into XML through LabelsXml and
 * StaffNotificationXml.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

using System.Runtime.Serialization;
using sellaRel.nNotification;
using sellaRel.nTools;
using sellaRel.nUserManagement;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nFinancials;
using quateBex.nDalInterfaces;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class OnlinePaymentForm : BaseObj, IOnlinePaymentForm
    {
        [DataMember, DALColumn("id")]
        public int? Id { get; set; }

         /// <summary>
         /// OnlinePayment.SubmitPayment refuses to go on when this is 0 or less.
         /// </summary>
         [DataMember, DALColumn("fc_ccpe_settings_id")]
        public int SettingsId { get; set; }

         [DataMember, DALColumn("thankyou")]
         public string Confirmation { get; set; }

         [DataMember, DALColumn("ach")]
         public bool Ach { get; set; }
         /// <summary>
         /// Must be set before CreateObject or UpdateObject, because SaveNotification writes to it
         /// without a null check.
         /// </summary>
         [DataMember]
        public cNotificationMessage Notification { get; set; }

        [DataMember]
        public List<OnlinePaymentFormLabels> Labels;
        /// <summary>
        /// Generate Xml for Labels listing to pass to stored proc
        /// </summary>
        public string LabelsXml
        {
            get
            {
                if (Labels != null)
                    return Labels.Where(r => r.BaseId > 0).ToXml("custom_labels", (writer, item) =>
                                                                     {
                                                                         writer.WriteAttributeString("base_label_id", item.BaseId.ToString());
                                                                         writer.WriteAttributeString("custom_label_id", item.CustomId.ToString());
                                                                         writer.WriteAttributeString("label", item.Text);
                                                                     });
                return "";
            }
        }


        /// <summary>
        /// The roles that the user needs to receive as a notification when a new request is submitted
        /// </summary>
        [DataMember]
        public List<Role> StaffNotificationRolesSelected { get; set; }
        /// <summary>
        /// Get all of the roles in the system. Of these roles display those selected above as checked
        /// </summary>
        [DataMember]
        public List<Role> StaffNotificationRoles { get; set; }
        /// <summary>
        /// Generate Xml for StaffNotificationRolesSelected to pass to stored proc
        /// </summary>
        public string StaffNotificationXml
        {
            get
            {
                if (StaffNotificationRolesSelected != null)
                    return StaffNotificationRolesSelected.ToXml("roles", (writer, item) =>
                                                                      writer.WriteAttributeString("id", item.role_id.ToString()));
                // Unlike the other Xml properties in these files, a null list yields an empty
                // roles element rather than an empty string.
                return "<roles />";
            }
        }

        public static OnlinePaymentForm OnlinePaymentFormForSchool(int schoolId, int loggedInUserId)
        {
            OnlinePaymentForm result;
            using (var reader = DbProviderFactory.GetDbProvider(schoolId).OnlinePaymentFormList(loggedInUserId))
            {
                var results = cCBO.FillList<OnlinePaymentForm>(reader, false);
                // When the school has no form row, a fresh form is used, so the result is never
                // null and its SettingsId is 0.
                result = results.DefaultIfEmpty(new OnlinePaymentForm()).First();
                // The NextResult calls must stay in step with the order of the result sets:
                // labels, then selected roles, then all roles.
                reader.NextResult();
                var labels = cCBO.FillList<OnlinePaymentFormLabels>(reader, false);
                if (result != null) result.Labels = labels;
                reader.NextResult();
                result.StaffNotificationRolesSelected = cCBO.FillList<Role>(reader, false);
                reader.NextResult();
                result.StaffNotificationRoles = cCBO.FillList<Role>(reader, false);
            }
            // The notification is looked up by the online-payment-form type and confirmation
            // status, with Context used for both context arguments.
            var res = cNotificationMessage.NotificationMessageGet(schoolId, (int) cNotificationMessage.TypeEnum.OnlinePaymentForm,
                                                                  (int) cNotificationMessage.StatusEnum.Confirmation,
                                                                  (int) cNotificationMessage.ContextLabelEnum.Context,
                                                                  (int) cNotificationMessage.ContextLabelEnum.Context);
            if (res.Count>0 && result != null)
            {
                // Only the first match is used; when none is found, Notification is left unset.
                result.Notification = res.FirstOrDefault();
            }
            return result;
        }

        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            // The form is saved first and the notification second, so a failing notification save
            // comes after the form has already been written.
            Id = DbProviderFactory.GetDbProvider(school_id.Value).OnlinePaymentFormSave(loggedInUserId, this);
            SaveNotification(loggedInUserId);
            return Id.Value;
        }
        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            DbProviderFactory.GetDbProvider(school_id.Value).OnlinePaymentFormSave(loggedInUserId, this);
            SaveNotification(loggedInUserId);
            return 0;
        }

        /// <summary>
        /// Stamps the school, user and context values onto the message, then builds its update XML,
        /// and only then saves it, so the XML is built from the values just set.
        /// </summary>
        internal void SaveNotification(int loggedInUserId)
        {
            Notification.school_id = school_id.Value;
            Notification.TypeID = (int)cNotificationMessage.StatusEnum.Confirmation;
            Notification.last_modify_user_id = loggedInUserId;
            Notification.ContextValue = (int)cNotificationMessage.ContextLabelEnum.Context;
            Notification.ContextLabelID = (int) cNotificationMessage.ContextLabelEnum.Context;
            Notification.SetUpdateMessageXML();
            Notification.NotificationMessageSave(loggedInUserId);
        }

    }
    /// <summary>
    /// A custom label paired with the base label it replaces; Slug is read from the database but is
    /// not written by LabelsXml.
    /// </summary>
    [DataContract]
    public class OnlinePaymentFormLabels
    {
        [DALColumn("base_label_id"), DataMember]
        public int BaseId { get; set; }
        [DALColumn("custom_label_id"), DataMember]
        public int CustomId { get; set; }
        /// <summary>
        /// Text of the label.
        /// </summary>
        [DataMember, DALColumn("label")]
        public string Text { get; set; }

        [DataMember, DALColumn("slug")]
        public string Slug { get; set; }
    }
}
