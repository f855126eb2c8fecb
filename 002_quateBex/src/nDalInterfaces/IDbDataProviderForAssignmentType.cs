/*
 * Declares assignment-type reads that return open readers and writes that take an IAssignmentType
 * or its id. AssignmentTypePerfomanceGet adds viewer and persona ids to its section and student
 * arguments.
 */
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
        IDataReader AssignmentTypePerfomanceGet(int leadSectionId, int studentUserId, int viewerId, int viewerPersonaId);
    }
}
