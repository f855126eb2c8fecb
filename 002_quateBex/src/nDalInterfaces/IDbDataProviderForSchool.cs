/*
 * Departments, courses and prerequisites, sports and seasons, teams, levels of play, blocks and
 * payment services are stored here. Each save or delete takes the logged-in user plus a business
 * object from clBOI.nSchool.
 */
using System.Data;
using clBOI = quateBex.nBusObjInterfaces;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForSchool
    {
        DataSet DepartmentGet(int departmentId);

        int DepartmentSave(int loggedInUser, clBOI.nSchool.IDepartment department);

        void DepartmentDelete(int loggedInUser, clBOI.nSchool.IDepartment department);

        /// <summary>
        /// The department's employee blocks travel as one string, and the chair's faculty user ID
        /// is passed separately.
        /// </summary>
        void DepartmentEmployeeSave(int departmentId, int recType, int levelNum, int facultyUserIdChair, string employeeBlockList, int masterUserId);

        IDataReader DepartmentWithOfferdCourse(int levelNum, int durationId);

        //*****Course *******
        IDataReader CourseGet(int offeringId);

        int CourseSave(int loggedInUser, clBOI.nSchool.ICourse course);

        void CourseDelete(int loggedInUser, clBOI.nSchool.ICourse course);

        void CourseStatusSave(int loggedInUser, clBOI.nSchool.ICourse course);

        IDataReader CoursePrerequisiteGet(int offeringId);
        //**** Sports ****

        DataSet SportGet(int departmentId);

        int SportSave(int loggedInUser, clBOI.nSchool.ISport sport);

        /// <summary>
        /// SportDelete and TeamDelete return an int, while DepartmentDelete, CourseDelete and
        /// BlockDelete return nothing.
        /// </summary>
        int SportDelete(int loggedInUser, clBOI.nSchool.ISport sport);

        /// <summary>
        /// Returns a bool for one department and season pair.
        /// </summary>
        bool CanEditSeasonCheck(int departmentId, int seasonId);
        // ***** Team *****

        IDataReader TeamGet(int teamId);

        int TeamSave(int loggedInUser, clBOI.nSchool.ITeam team);

        int TeamDelete(int loggedInUser, clBOI.nSchool.ITeam team);

        void TeamStatusSave(int loggedInUser, clBOI.nSchool.ITeam team);

        // **** Level of Play ****

        IDataReader LevelofPlayGet();

        int LevelofPlaySave(int loggedInUser, clBOI.nSchool.ILevelofPlay lp);

        // ***** Block *****

        IDataReader BlockList(int levelNum);

        int BlockSave(int loggedInUser, clBOI.nSchool.IBlock block);
        
        void BlockDelete(int loggedInUser, clBOI.nSchool.IBlock block);
        
        /// <summary>
        /// Sort order is saved in a separate call, from the same IBlock object that BlockSave
        /// takes.
        /// </summary>
        void BlockSaveSort(int loggedInUser, clBOI.nSchool.IBlock block);

        IDataReader BlockListActive(int levelNum, int offeringType);

        IDataReader BlockListScheduleSet(int offeringType, int levelNum, int durationId, string schoolYearLabel);

        /// <summary>
        /// blockList is a single string that covers many blocks.
        /// </summary>
        IDataReader CourseLinkOption(int offeringId, int blockTypeId, string blockList);

        IDataReader PaymentServicesGet(int masterUserId);

    }
}
