/*
 * Declares the reads of learning profile forms, a user's form detail and the form fields, and the
 * save of a filled form instance.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nLearningProfile;

namespace quateBex.nDalInterfaces {
    public interface IDbDataProviderForLearningProfile {
        IDataReader FormList(int formTypeId, int statusInd);
        IDataReader FormUserDetail(int userId, int formId, int formInstanceId);
        DataSet FormFieldView(int formId, int formInstanceId);
        int FormInstanceSave(int loggedInUser, IFormInstance instance);
    }
}
