/*
 * Serves school-wide settings and lookups: mailbox, years, URLs, vendor parameters, grade levels,
 * departments, the faculty and staff directory, terms and durations, rooms, groups, custom
 * messages, sections, logos, starting pages, archived and featured content, and navigation
 * settings. Reads mostly return a forward-only IDataReader, with a few DataSets. Nullable
 * arguments mark values a caller may leave unset, and lists travel as CSV or XML strings.
 */
using System;
using System.Data;

namespace quateBex.nDalInterfaces
{

    /// <summary>
    /// Data Access Layer - IDbDataProviderForSchoolInfo Interface
    /// 
    /// Programmer Notes : Data Access Layer - Interface to be used with the Provider Layer to wrap functionality of the BPProvider which uses the
    /// Enterprise Library 
    /// </summary>
    public interface IDbDataProviderForSchoolInfo
    {
        /// <summary>
        /// Returns the mailbox as a string, so there is no reader to close.
        /// </summary>
        string SchoolMailboxGet();

        /// <summary>
        /// published is nullable, so a caller may pass no value for it.
        /// </summary>
        IDataReader SchoolYearGet(string school_year_label, bool? published);
        IDataReader SchoolYearDDLBGet(int display);
        IDataReader SchoolUrlGet();

        /// <summary>
        /// Keyed by a vendor, a cEnum.IntgIntegrationType and a cEnum.IntgParam.
        /// </summary>
        IDataReader VendorParametersGet(int pVendorId, cEnum.IntgIntegrationType pIntType, cEnum.IntgParam paramId);

        /// <summary>
        /// All three filters are nullable.
        /// </summary>
        IDataReader GradeLevelsGet(int? levelNum, int? durationId, bool? admissionInd);
        /// <summary>
        /// Takes levels as one CSV string rather than a single level.
        /// </summary>
        IDataReader GradeLevelsGetFsdPC(string levelNumCsv);

        IDataReader DepartmentUserGetList(int loggedInUserId, int userId);
        IDataReader DepartmentGetList(int loggedInUserId);
        IDataReader DepartmentGetListFsdPC(int deptType, string levNumCsv);

        /// <summary>
        /// gradeId and deptId are nullable, while lastInit and levels are plain strings.
        /// </summary>
        IDataReader GetFacultyStaffDirResultsPC(bool dispDeptLevel, int? gradeId,
          int? deptId, string lastInit, string levels);

        IDataReader SchoolLevelGetList(int loggedInUserId);
        IDataReader TermsGet(string schoolYear);
        /// <summary>
        /// Deletes by ID only, with no modifying user.
        /// </summary>
        void DurationDelete(int durationId);
        IDataReader DurationPrep(int durationId);
        IDataReader RoomGet();
        IDataReader SchoolParamsMainView();

        IDataReader SchoolGroupsGet(string ContentIDs);

        IDataReader EmployeeInfoGetByUserId(int loggedInUserId,int userId);

        /// <summary>
        /// isCustomized is an int rather than a bool.
        /// </summary>
        IDataReader CustomMessagesGet(int messageCategoryID, int isCustomized);
        IDataReader CustomMessageGet(int messageID);
        /// <summary>
        /// Saves the text for one message along with the ID of whoever changed it.
        /// </summary>
        void CustomMessageSave(int messageID, string customText, int lastModifyID);

        IDataReader NameFormatGet();

        /// <summary>
        /// Uses cEnum.AssociationEnum and cEnum.OfferingTypeEnum for the association and offering
        /// type. searchBy is an int passed beside the title string.
        /// </summary>
        IDataReader GetSections(int loggedInUserId, cEnum.AssociationEnum association,
          string schoolYearLabel, int levelNum, int durationId, cEnum.OfferingTypeEnum offeringType,
          int deparmentId, int gradeId, int searchBy, string title);
        
        IDataReader SchoolLevelDaysGet(int schoolId, int facultyId, DateTime myDayDate);

        /// <summary>
        /// The year is bounded by its begin and end dates, and roleId is passed as a string.
        /// </summary>
        void SchoolYearSaveEdit(DateTime beginSchoolYear, DateTime endSchoolYear, bool currentYear, string schoolYearLabel,
          bool publishInd, int masterUserId, string roleId, bool admInd, bool admCurrentYearInd);

        /// <summary>
        /// numDaysDefault, prevYearEquivalent and seasonId are nullable, while the rest must be
        /// given.
        /// </summary>
        void DurationSave(int durationId, DateTime beginDate, DateTime endDate, string shortDescription, string thisDuration, 
          int sortOrder, int? numDaysDefault, int? prevYearEquivalent, int? seasonId,
          int offeringType, int levelNum, string schoolYear, int masterUserId);
        IDataReader DurationGet(int durationId);

        IDataReader SchoolServerDateGet(int schoolId);


        /// <summary>
        /// The save returns an int, while SchoolLogoDelete returns a DataSet.
        /// </summary>
        int SchoolLogoSave(quateBex.nBusObjInterfaces.nSchoolInfo.ISchoolLogo logo);
        IDataReader SchoolLogoListGet();
        DataSet SchoolLogoDelete(quateBex.nBusObjInterfaces.nSchoolInfo.ISchoolLogo logo);


        IDataReader StartingPageListGet();
        void StartingPageSave(int loggedInUserId, quateBex.nBusObjInterfaces.nSchoolInfo.IStartingPage sp);


        /// <summary>
        /// rowsPerPage and pageNumber are nullable, so paging may be left unset, and manage is a
        /// bool switch.
        /// </summary>
        IDataReader ArchivedContentListGet(bool manage,int loggedInUserId, int contentId, string search, int? rowsPerPage, int? pageNumber);
        IDataReader ArchivedContentSelectListGet(int contentId);
        void ArchivedContentSaveSelected(int loggedInUserId, quateBex.nBusObjInterfaces.nSchoolInfo.IArchivedContent ac);
        /// <summary>
        /// contentPK is nullable.
        /// </summary>
        void ArchivedContentDelete(int loggedInUserId, int contentId, int associationId, int? contentPK);
        IDataReader NavSettingsGet();
        void NavSettingsSave(int loggedInUserId, quateBex.nBusObjInterfaces.nSchoolInfo.INavSettings ns);

        /// <summary>
        /// Featured content reads return DataSets, and their paging is nullable as in the archived
        /// list.
        /// </summary>
        DataSet FeaturedContentListGet(int contentId, string search, int? rowsPerPage, int? pageNumber, int activeView);
        /// <summary>
        /// nbrDays and both range dates are nullable.
        /// </summary>
        DataSet FeaturedContentSelectListGet(int contentId, int? nbrDays, DateTime? startDate, DateTime? endDate);
        /// <summary>
        /// The selection travels as one XML string.
        /// </summary>
        void FeaturedContentSaveSelected(int loggedInUserId, int contentId, string xml);
        void FeaturedContentDelete(int loggedInUserId, int contentId, int contentPK);
        /// <summary>
        /// The sort order goes as XML and is keyed by SchoolId as well as contentId, unlike the
        /// other featured content calls.
        /// </summary>
        void SaveFeaturedContentSortOrder(int SchoolId, int contentId, string xml);
    }
}
