/*
 * Handles departments, courses, sports, teams, levels of play and blocks. Each has a read, plus
 * writes that take the acting user and the entity as an object. Saves and deletes return an int,
 * while status and sort saves return nothing. Department and sport reads return a DataSet; the
 * rest return a forward-only IDataReader.
 */
using System.Data;

using quateBex.nBusObjInterfaces.nSchool;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Data Access Layer - IDbDataProviderForSchool Interface
    /// 
    /// Programmer Notes : Data Access Layer - Interface to be used with the Provider Layer to wrap functionality of the BPProvider which uses the
    /// Enterprise Library 
    /// </summary>
    public interface IDbDataProviderForSchool
    {

        DataSet DepartmentGet(int departmentId);
        int DepartmentSave(int loggedInUser, IDepartment department);
        int DepartmentDelete(int loggedInUser, IDepartment department);
        /// <summary>
        /// A department's employees go as one block list string, along with the chair, the record
        /// type and the level.
        /// </summary>
        void DepartmentEmployeeSave(int departmentId, int recType, int levelNum, int facultyUserIdChair, string employeeBlockList, int masterUserId);

        IDataReader CourseGet(int offeringId);
        int CourseSave(int loggedInUser, ICourse course);
        int CourseDelete(int loggedInUser, ICourse course);
        void CourseStatusSave(int loggedInUser, ICourse course);

        DataSet SportGet(int departmentId);
        int SportSave(int loggedInUser, ISport sport);
        int SportDelete(int loggedInUser, ISport sport);

        IDataReader TeamGet(int teamId);
        int TeamSave(int loggedInUser, ITeam team);
        int TeamDelete(int loggedInUser, ITeam team);
        void TeamStatusSave(int loggedInUser, ITeam team);


        IDataReader LevelofPlayGet();
        int LevelofPlaySave(int loggedInUser, ILevelofPlay lp);

        /// <summary>
        /// Reads blocks for a level. BlockListActive below also takes an offering type.
        /// </summary>
        IDataReader BlockList(int levelNum);
        int BlockSave(int loggedInUser, IBlock block);
        int BlockDelete(int loggedInUser, IBlock block);
        /// <summary>
        /// The sort order is saved from the block object, and no int is returned.
        /// </summary>
        void BlockSaveSort(int loggedInUser, IBlock block);

        IDataReader BlockListActive(int levelNum, int offeringType);

        IDataReader DepartmentWithOfferdCourse(int levelNum, int durationId);

        IDataReader CoursePrerequisiteGet(int offeringId);

        /// <summary>
        /// Returns a bool for one department and season pair.
        /// </summary>
        bool CanEditSeasonCheck(int departmentId, int seasonId);

        IDataReader BlockListScheduleSet(int offeringType, int levelNum, int durationId, string schoolYearLabel);

        /// <summary>
        /// blockList is a single string that covers many blocks.
        /// </summary>
        IDataReader CourseLinkOption(int offeringId, int blockTypeId, string blockList);

        IDataReader PaymentServicesGet(int masterUserId);
    }
}
