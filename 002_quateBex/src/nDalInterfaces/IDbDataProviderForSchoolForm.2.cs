using System.Data;

using quateBex.nBusObjInterfaces.nOnlineForm;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Data Access Layer - IDbDataProviderForSchoolForm Interface
    /// </summary>
    public interface IDbDataProviderForSchoolForm
    {
        IDataReader SchoolFormPersonaGet(int loggedInUserId,int personaId);
        IDataReader SchoolFormGet(int loggedInUserId, int onlineFormId);
        int SchoolFormSave(ISchoolForm form);
        DataSet OnlineFormNotificationsGet(int loggedInUserId, int onlineFormId);
        IDataReader SchoolFormRecipientsGet(int loggedInUserId, int? onlineFormId, int? personaId);
        IDataReader SchoolFormRecipientsFinder(int loggedInUserId, int? onlineFormId, int? roleId, string schoolYearLabel, int?gradeId, int? groupId, int? associationId, string searchText);
    }
}
