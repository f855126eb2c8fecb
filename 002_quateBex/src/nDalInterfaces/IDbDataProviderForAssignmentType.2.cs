using System.Data;
using quateBex.nBusObjInterfaces.nAcademics;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForAssignmentType
    {
        IDataReader AssignmentTypeGetBySection(int sectionId);
        IDataReader AssignmentTypesGet();
        IDataReader AssignmentTypesView();
        IDataReader AssignmentTypeGet(int assignmentTypeId);
        void AssignmentTypeSave(IAssignmentType assignmentType);
        void AssignmentTypeDelete(int assignmentTypeId);
    }
}
