/*
 * Supports building schedules. It saves sections for an offering and duration, saves a job for a
 * year, offering type, level and duration, reads and saves fulfilled requests by block, and logs a
 * job view.
 */
using System.Data;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Data Access Layer - IDbDataProviderForScheduleMaker Interface
    /// 
    /// Programmer Notes : Data Access Layer - Interface to be used with the Provider Layer to wrap functionality of the BPProvider which uses the
    /// Enterprise Library 
    /// </summary>
    public interface IDbDataProviderForScheduleMaker
    {
        /// <summary>
        /// Sections arrive as one list string, so a single call saves many.
        /// </summary>
        void ScheduleMakerSectionSave(int durationId, int offeringId, string sectionList, int masterUserId);
        void ScheduleMakerJobSave(string schoolYearlabel, int offeringTypeId, int levelNum, int durationId, int masterUserId);

        DataSet ScheduleMakerFulfilledRequestByBlock(int offeringId, int durationId);
        void ScheduleMakerJobViewLogSave(int masterUserId);

        /// <summary>
        /// Members for one section go in as XML, with the modifying user.
        /// </summary>
        void ScheduleMakerFulfilledRequestByBlockSave(int sectionId, int lastModifyUserId, string membersXml);
    }
}
