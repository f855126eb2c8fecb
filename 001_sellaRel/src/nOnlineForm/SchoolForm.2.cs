/*
 * Loads and saves school online forms tied to a persona, together with the users each form regards
 * and their recipients. ListGet reads all forms for a persona and then attaches recipients with
 * one more query through FormRegarding.FormRecipientsFill. FormGet reads a single form, then its
 * notifications and its recipients. CreateObject and UpdateObject write the form row first, then
 * save the confirmation, admin and reminder notifications in that order, and queue the reminder
 * only when one is set. The recipient structure reaches the database as the XML string that
 * RecipientsXml exposes.
 */
using System;

using System.Runtime.Serialization;
using System.Collections.Generic;

using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nOnlineForm;

using clEnum;
using clGlobal;
using sellaRel.nBlExceptions;

namespace sellaRel.nOnlineForm
{
    [DataContract(Namespace = "")]
    public class SchoolForm : OnlineForm, ISchoolForm
    {
        #region Declarations
        
        /// <summary>
        /// Must be at least 1 when CommonValidation runs, so the default of 0 fails it.
        /// </summary>
        private int _PersonaId;
        [DataMember]
        [DALColumn("persona_id")]
        public int PersonaId
        {
            set { _PersonaId = value; }
            get { return _PersonaId; }
        }

        /// <summary>
        /// Filled by FormGet and ListGet with one entry per regarded user, each holding its own
        /// recipients; RecipientsXml is derived from this list.
        /// </summary>
        private List<FormRegarding> _UsersRegarding;
        [DataMember]
        public List<FormRegarding> UsersRegarding
        {
            get { return _UsersRegarding; }
            set { _UsersRegarding = value; }
        }

        /// <summary>
        /// Rebuilt from UsersRegarding on every read, so it always reflects the current list. It
        /// carries no DataMember, so the data contract serializer leaves it out. It is null when
        /// UsersRegarding is null or empty.
        /// </summary>
        public String RecipientsXml
        {
            get
            {
                return FormRegarding.BuildRecipientsXml(this.UsersRegarding);
            }
        }
        #endregion Declarations

        /// <summary>
        /// Makes two database calls however many forms come back: one for the forms and one for
        /// every recipient of the persona, which FormRecipientsFill then splits across the forms by
        /// form id.
        /// </summary>
        public static List<SchoolForm> ListGet(int schoolId, int loggedInUserId, int personaId)
        {
            //Get List of Forms
            cList<SchoolForm> forms =
                cCBO.FillList<SchoolForm>(((IDbDataProviderForSchoolForm)DbProviderFactory.GetDbProvider(schoolId))
                                          .SchoolFormPersonaGet(loggedInUserId, personaId));

            return FormRegarding.FormRecipientsFill(schoolId, loggedInUserId, personaId, forms);
        }

        public static SchoolForm FormGet(int schoolId, int loggedInUserId, int applicationFormId)
        {
            //Get the School Form
            SchoolForm sF =
                cCBO.FillType<SchoolForm>(((IDbDataProviderForSchoolForm)DbProviderFactory.GetDbProvider(schoolId))
                                    .SchoolFormGet(loggedInUserId, applicationFormId));

            // A null from FillType means no form was read; null is returned as is and no
            // notification or recipient lookups are made.
            if (sF != null)
            {
                //Get the notifications assigned to the form
                sF.NotificationsGet(schoolId, loggedInUserId);
                //Get the Recipients and make them available
                sF.UsersRegarding = FormRegarding.FormRecipientsGet(schoolId, loggedInUserId, applicationFormId);
            }

            return sF;
        }

        /// <summary>
        /// Common validation functions for all saving activities
        /// </summary>
        protected override void CommonValidation()
        {
            // Rejects zero and negative ids, so a form saved without PersonaId ever being set
            // fails here.
            if (PersonaId < 1)
            {
                throw new cBLException("Persona is required.", ExceptionCode.OnlineForm_PersonaRequired);
            }
        }

        /// <summary>
        /// Create Form
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            // Logs the create action before any write. The value SchoolFormSave returns becomes
            // ApplicationFormId, which is stored on this object before the notification saves run
            // and is also what the method returns.
            cLogger.LogBLAction((int)school_id, loggedInUserId,
                "SchoolForm.CreateObject", clEnum.cEnum.ActionType.Create);

            //Save the basic data
            this.ApplicationFormId =
                ((IDbDataProviderForSchoolForm)DbProviderFactory.GetDbProvider(this.school_id.Value))
                                    .SchoolFormSave(this);

            //Save notifications attachments [confirmation notification]
            NotificationSave(this.ConfirmNotification, null, 
                (int)cEnum.NotificationType.Confirmation, (int)cEnum.NotificationAction.SchoolFormSubmitted, 
                (int)cEnum.ContextLabelEnum.SchoolForm, loggedInUserId);
            
            //Save notifications attachments [admin notification]
            NotificationSave(this.AdminNotification, this.AdminRecipients,
                (int)cEnum.NotificationType.Administration, (int)cEnum.NotificationAction.SchoolFormSubmitted,
                (int)cEnum.ContextLabelEnum.SchoolForm, loggedInUserId);
            
            //Save notifications attachments [reminder]
            NotificationSave(this.RemindNotification, null,
                (int)cEnum.NotificationType.Email, (int)cEnum.NotificationAction.SchoolFormReminder,
                (int)cEnum.ContextLabelEnum.SchoolForm, loggedInUserId);

            //Save notification recipients [reminder]
            if (this.RemindNotification != null)
                NotificationQueueManage(this.RemindNotification);

            // The id returned here is the one just assigned from SchoolFormSave.
            return (int)this.ApplicationFormId;
        }

        /// <summary>
        /// Update Form
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            // Unlike CreateObject, the result of SchoolFormSave is not stored here, so
            // ApplicationFormId keeps the value already on the object and that value is returned.
            // The notification steps that follow are the same as in CreateObject.
            cLogger.LogBLAction((int)school_id, loggedInUserId,
                "SchoolForm.UpdateObject", clEnum.cEnum.ActionType.Update);

            //Save the basic data
            ((IDbDataProviderForSchoolForm)DbProviderFactory.GetDbProvider(this.school_id.Value))
                                    .SchoolFormSave(this);
            
            //Save notifications attachments [confirmation notification]
            NotificationSave(this.ConfirmNotification, null,
                (int)cEnum.NotificationType.Confirmation, (int)cEnum.NotificationAction.SchoolFormSubmitted,
                (int)cEnum.ContextLabelEnum.SchoolForm, loggedInUserId);

            //Save notifications attachments [admin notification]
            NotificationSave(this.AdminNotification, this.AdminRecipients,
                (int)cEnum.NotificationType.Administration, (int)cEnum.NotificationAction.SchoolFormSubmitted,
                (int)cEnum.ContextLabelEnum.SchoolForm, loggedInUserId);

            //Save notifications attachments [reminder]
            NotificationSave(this.RemindNotification, null,
                (int)cEnum.NotificationType.Email, (int)cEnum.NotificationAction.SchoolFormReminder,
                (int)cEnum.ContextLabelEnum.SchoolForm, loggedInUserId);

            //Save notification recipients [reminder]
            if (this.RemindNotification != null)
                NotificationQueueManage(this.RemindNotification);

            return (int)this.ApplicationFormId;
        }
    }
}
