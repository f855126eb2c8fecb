/*
 * Online form storage: per-persona and per-form reads, saving a form with its payment XML,
 * notifications, recipient lists and a recipient finder, unsubmitting, deleting, exporting, form
 * type lookup, emergency contacts and medical overrides.
 */
using System.Data;

using clBOI = quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nOnlineForm;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForSchoolForm
    {
        IDataReader SchoolFormPersonaGet(int loggedInUserId, int personaId);

        IDataReader SchoolFormGet(int loggedInUserId, int onlineFormId);

        int SchoolFormSave(clBOI.nOnlineForm.ISchoolForm form, string paymentXML);

        DataSet OnlineFormNotificationsGet(int loggedInUserId, int onlineFormId);

        /// <summary>
        /// Every filter except the logged-in user may be null, including the Selected and Submitted
        /// bools, so each can be left out.
        /// </summary>
        IDataReader SchoolFormRecipientsGet(int loggedInUserId, int? onlineFormId, int? personaId, bool? Selected, bool? Submitted);

        IDataReader SchoolFormRecipientsFinder(int loggedInUserId, int? onlineFormId, int? formType, int? roleId, string schoolYearLabel, int? gradeId, int? groupId, int? associationId, string searchText);

        void OnlineFormUnsubmit(clBOI.nOnlineForm.IOnlineFormData formData);

        void OnlineFormDataDelete(clBOI.nOnlineForm.IOnlineFormData formData);

        IDataReader OnlineFormExportGet(int loggedInUserId, int onlineFormId);

        IDataReader OnlineFormTypeGet(int? formTypeId = null, int? onlineFormId = null);

        /// <summary>
        /// Adds a contact from a business object and returns rows.
        /// </summary>
        IDataReader SchoolFormEmergencyContactAdd(clBOI.nOnlineForm.IFormEmergencyContactAdd contact);

        void MedicalFormOverride(clBOI.nOnlineForm.IOnlineFormData formData);

        int SchoolFormSave(ISchoolForm form);

        IDataReader SchoolFormRecipientsGet(int loggedInUserId, int? onlineFormId, int? personaId);

        IDataReader SchoolFormRecipientsFinder(int loggedInUserId, int? onlineFormId, int? roleId, string schoolYearLabel, int?gradeId, int? groupId, int? associationId, string searchText);
    }
}
