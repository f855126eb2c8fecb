/*
 * Schedule-maker storage: saving sections and jobs, reading fulfilled requests by block, section
 * conflicts and department seat counts as DataSets, and saving student scheduling jobs.
 */
using System.Data;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForScheduleMaker
    {
        void ScheduleMakerSectionSave(int durationId, int offeringId, string sectionList, int masterUserId);

        /// <summary>
        /// Grades, departments, format and settings all travel as strings, so six of the ten
        /// positional arguments are strings that compile in any order.
        /// </summary>
        void ScheduleMakerJobSave(string schoolYearlabel,
                                  int offeringTypeId,
                                  int levelNum,
                                  int durationId,
                                  int masterUserId,
                                  string format,
                                  string settings,
                                  string grades,
                                  string departments,
                                  string snapshotName);

        DataSet ScheduleMakerFulfilledRequestByBlock(int offeringId, int durationId);

        void ScheduleMakerJobViewLogSave(int masterUserId);

        /// <summary>
        /// The members of one section arrive as a single XML string.
        /// </summary>
        void ScheduleMakerFulfilledRequestByBlockSave(int sectionId, int lastModifyUserId, string membersXml);

        DataSet OfferSectionConflictList(int durationId, int numSection);

        DataSet DepartmentSeatGet(string schoolYear, int offeringType, int levelNum, int durationId);

        DataSet DepartmentSeatStudentGet(string schoolYear, int offeringType, int levelNum, int durationId);

        /// <summary>
        /// enrollmentInd and ignoreRoomCapacityInd are adjacent bools, so swapping them still
        /// compiles.
        /// </summary>
        void ScheduleMakerStudentJobSave(string schoolYear,
                                         int offeringType,
                                         int levelNum,
                                         int durationId,
                                         bool enrollmentInd,
                                         bool ignoreRoomCapacityInd,
                                         int lastModifyUserId, string snapshotName);

        void ScheduleMakerJobSave(string schoolYearlabel, int offeringTypeId, int levelNum, int durationId, int masterUserId);
    }
}
