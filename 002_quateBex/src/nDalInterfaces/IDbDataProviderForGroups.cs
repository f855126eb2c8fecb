/*
 * Declares the data calls for class groups: listing and membership, sections and offerings,
 * enrollment, group owners and faculty, access checks, blocks and per-group integration access.
 * Most reads return an open IDataReader that the caller must read and dispose. A few return a
 * DataSet, which is already filled in memory and can carry several tables. Batch inputs such as
 * departments, owners, members and enrollment items travel as XML or list strings whose layout the
 * implementation sets, so callers must match it.
 */
using System;
using System.Data;
using clEnum.cEnum;

namespace quateBex.nDalInterfaces {
    public interface IDbDataProviderForGroups {
        /// <summary>
        /// Takes fifteen positional arguments, many of them adjacent bools and ints, so a swapped
        /// pair still compiles; naming the arguments at the call site guards against that.
        /// </summary>
        IDataReader GetGroupList(int userId,
            int memberLevel,
            AssociationEnum association,
            string schoolYearLabel,
            bool currentEnrollmentOnly,
            int viewerId,
            bool childGroups,
            int childId,
            int categoryId,
            string searchText,
            int pagingStart,
            int pagingEnd,
            bool onlyListedGroups,
            bool onlyPublishedGroups,
            bool allPermissionLevels);
        IDataReader GetContextGroupList(int userId);
        IDataReader GetGroupMembership(AssociationEnum association, int sectionId, int membershipType);
        IDataReader GetGroupListByChild(int userId, AssociationEnum association, string schoolYearLabel, bool currentEnrollmentOnly);
        /// <summary>
        /// Returns a DataSet rather than a reader, so the result is fully loaded and no connection
        /// stays open after the call.
        /// </summary>
        DataSet SectionInfoGet(int loggedInUserId, int sectionId, int associationId);
        void SectionDelete(int sectionId, int loggedInUserId);
        void OfferedSectionDelete(int offeringId, int durationId, int parentSectionId, OfferingTypeEnum offeringType, int? levelNum, int lastModifyUserId);
        /// <summary>
        /// Takes its create options as three separately typed values plus clearExisting;
        /// BulkSectionCreateCheck takes the same levelNum, durationId and departmentXml, so a
        /// caller can run the check with the inputs it then passes here.
        /// </summary>
        void BulkSectionCreate(int levelNum, int durationId, int masterUserId, CreateCourseSection createCourseSection, CalculatedLowerMin calculatedLowerMin, CalculatedHigherMax calculatedLHigherMax, CourseWithoutRequest coursesWithoutRequests, bool clearExisting, string departmentXml);
        IDataReader BulkSectionCreateCheck(int levelNum, int durationId, string departmentXml);
        IDataReader OfferingGet(int offeringId);
        IDataReader OfferingsGet(OfferingTypeEnum offeringType,
            int? levelFilter,
            int? gradeFilter,
            int? recordType,
            int? status,
            string title,
            string code);
        IDataReader SectionGetByOffering(int offeringId, int durationId, string schoolYearLabel);
        int OfferingSave(OfferingTypeEnum offeringType,
            string courseCode,
            string courseTitle,
            string courseDescription,
            int courseLength,
            int levelNum,
            bool published,
            bool inactive,
            short permissions,
            int loggedInUser,
            string departmentGradeXml,
            string photoXml);
        void OfferingDelete(int offeringId, int loggedInUserId);
        int OfferingOffer(int loggedInUserId,
            string offeringXml,
            OfferingTypeEnum offeringType);
        IDataReader EnrollmentGet(int loggedInUserId, int sectionId);
        void EnrollmentAdd(int durationId,
            int offeringType,
            string enrollmentItems,
            DateTime enrollDate,
            int loggedInUserId);
        /// <summary>
        /// dropDate is nullable, so the caller may leave the drop date unset; what a null date
        /// leads to is decided by the implementation.
        /// </summary>
        void EnrollmentDrop(int studentId,
            int durationId,
            int offeringId,
            int sectionId,
            DateTime? dropDate,
            bool changedSections,
            bool scheduleError,
            string comment,
            int loggedInUserId);
        IDataReader GroupOwnerRoleGet(OfferingTypeEnum offeringType);
        IDataReader GroupOwnerAddPrep(string userList, int sectionId, OfferingTypeEnum offeringType);
        IDataReader GroupOwnerTypeGet(OfferingTypeEnum offeringType);
        void GroupOwnerAdd(string sectionIdList,
            OfferingTypeEnum offeringType,
            string newOwnerXml,
            int loggedInUserId,
            string modifiedBy);
        /// <summary>
        /// sectionId may be null, and owners and members are sent together as two XML strings in
        /// one call.
        /// </summary>
        void RosterManagementSave(int? sectionId, int lastModifyUserId, string ownersXml, string membersXml);
        IDataReader FacultyView(int sectionId);
        void FacultyDelete(int sectionId, int userId, int loggedInUserId);
        IDataReader GroupAccessGet(int loggedInUser,
            AssociationEnum associationId,
            int pk,
            string schoolYearLabel);
        DataSet GroupContentAccessGet(int loggedInUser, int agId);
        DataSet GroupContentLayoutGet(int agSchoolId, int agId);
        IDataReader GroupAccessCheckSingle(int loggedInUserId, int AssocId, int SectionId);
        IDataReader HasGradeData(int userId, int sectionId);
        IDataReader ManageBlocksGet(int levelNum,
            OfferingTypeEnum offeringType,
            int loggedInUserId,
            int? blockTypeId,
            int? inactiveInd);
        IDataReader GroupIntegrationAccessGet(AssociationEnum associationId, int pk, string schoolYearLabel);
        /// <summary>
        /// GroupIntegrationAccessGet, Save and Reset share the key of association, pk and school
        /// year label, so the three calls reach the same settings when given the same values.
        /// </summary>
        void GroupIntegrationAccessSave(AssociationEnum associationId,
            int pk,
            string schoolYearLabel,
            string xml,
            int lastModifyUserId);
        void GroupIntegrationAccessReset(AssociationEnum associationId,
            int pk,
            string schoolYearLabel,
            int lastModifyUserId);
        IDataReader GroupIntegrationAccessSectionGet(int associationId, string schoolYearLabel);
        IDataReader OfferSave(int durationId,
            int offeringId,
            UpdateOfferStatusAction actionInd,
            int lastModifyUserId);
        int OfferSectionSave(int durationId,
            int offeringId,
            int parentSectionId,
            string sectionList,
            int lastModifyUserId,
            bool singleSave);

        void RosterManagementSave(int sectionId, int lastModifyUserId, string ownersXml, string membersXml);
    }
}
