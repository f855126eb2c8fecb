/*
 * School-wide lookups and settings: mailbox, years, URLs, vendor parameters, grade and school
 * levels, departments, terms and durations, rooms, custom messages, name format, sections, logos,
 * starting pages, archived and featured content, navigation and addresses. Reads return
 * IDataReader or DataSet. Saves take flat arguments, a clBOI.nSchoolInfo business object or XML,
 * and several of them return an int.
 */
using System;
using System.Data;
using clBOI = quateBex.nBusObjInterfaces;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForSchoolInfo
    {
        /// <summary>
        /// The only member here that returns a plain string.
        /// </summary>
        string SchoolMailboxGet();

        /// <summary>
        /// published is nullable, so null can be passed instead of true or false.
        /// </summary>
        IDataReader SchoolYearGet(string school_year_label, bool? published);

        IDataReader SchoolYearDDLBGet(int display);

        IDataReader SchoolUrlGet();

        /// <summary>
        /// The integration type and parameter ID are typed as enums, so callers pass cEnum values
        /// rather than raw ints.
        /// </summary>
        IDataReader VendorParametersGet(int pVendorId, cEnum.IntgIntegrationType pIntType, cEnum.IntgParam paramId, bool hiddenInd);

        IDataReader GradeLevelsGet(int? levelNum, int? durationId, bool? admissionInd);

        /// <summary>
        /// The FsdPC reads take several level numbers as one CSV string rather than a single int.
        /// </summary>
        IDataReader GradeLevelsGetFsdPC(string levelNumCsv);

        IDataReader DepartmentUserGetList(int loggedInUserId, int userId);

        IDataReader DepartmentGetList(int loggedInUserId);

        IDataReader DepartmentGetListFsdPC(int deptType, string levNumCsv);

        IDataReader GetFacultyStaffDirResultsPC(bool dispDeptLevel, int? gradeId, int? deptId, string lastInit, string levels);

        IDataReader SchoolLevelGetList(int loggedInUserId);

        IDataReader SchoolLevelOfferingTypeList();

        IDataReader SchoolLevelsAndGradeLevelsList();

        IDataReader SchoolLevelGet(int schoolLevelID);

        int SchoolLevelSave(int loggedInUser, clBOI.nSchoolInfo.ISchoolLevel schoolLevel);

        IDataReader GradeLevelGet(int gradeLevelID);

        int GradeLevelAdd(int loggedInUser, clBOI.nSchoolInfo.IGradeLevelDetail gradeLevel);

        int GradeLevelUpdate(int loggedInUser, clBOI.nSchoolInfo.IGradeLevelDetail gradeLevel);

        int GradeLevelDelete(int loggedInUser, clBOI.nSchoolInfo.IGradeLevelDetail gradeLevel);

        IDataReader GradeLevelNameList(int loggedInUserId);

        IDataReader TermsGet(string schoolYear);

        /// <summary>
        /// gradeId and sectionId may be null, while overrideSectionTerm is a plain int.
        /// </summary>
        IDataReader DurationDropdownGet(int levelNum, string schoolYearLabel, int offeringType, int? gradeId, int? sectionId, int overrideSectionTerm);

        void DurationDelete(int durationId);

        IDataReader DurationPrep(int durationId);

        IDataReader RoomGet();

        IDataReader SchoolParamsMainView();

        IDataReader SchoolGroupsGet(string ContentIDs);

        IDataReader EmployeeInfoGetByUserId(int loggedInUserId, int userId);

        IDataReader CustomMessagesGet(int messageCategoryID, int isCustomized);

        IDataReader CustomMessageGet(int messageID);

        void CustomMessageSave(int messageID, string customText, int lastModifyID);

        IDataReader NameFormatGet();

        /// <summary>
        /// Ten positional arguments: association and offering type are enums, but deparmentId,
        /// gradeId and searchBy are adjacent plain ints, so the types do not check their order.
        /// </summary>
        IDataReader GetSections(int loggedInUserId,
                                        cEnum.AssociationEnum association,
                                        string schoolYearLabel,
                                        int levelNum,
                                        int durationId,
                                        cEnum.OfferingTypeEnum offeringType,
                                        int deparmentId,
                                        int gradeId,
                                        int searchBy,
                                        string title);

        IDataReader SchoolLevelDaysGet(int facultyId, DateTime myDayDate);

        /// <summary>
        /// Nine positional arguments, including four bools (currentYear, publishInd, admInd,
        /// admCurrentYearInd) that compile in any order. Roles travel as one XML string.
        /// </summary>
        void SchoolYearSaveEdit(DateTime beginSchoolYear,
                                               DateTime endSchoolYear,
                                               bool currentYear,
                                               string schoolYearLabel,
                                               bool publishInd,
                                               int masterUserId,
                                               string roleListXml,
                                               bool admInd,
                                               bool admCurrentYearInd);

        /// <summary>
        /// Thirteen arguments. numDaysDefault, prevYearEquivalent and seasonId may be null, and the
        /// int return is the only value handed back.
        /// </summary>
        int DurationSave(int durationId,
                                     DateTime beginDate,
                                     DateTime endDate,
                                     string shortDescription,
                                     string thisDuration,
                                     int sortOrder,
                                     int? numDaysDefault,
                                     int? prevYearEquivalent,
                                     int? seasonId,
                                     int offeringType,
                                     int levelNum,
                                     string schoolYear,
                                     int masterUserId);

        IDataReader DurationGet(int durationId);

        IDataReader SchoolServerDateGet();

        int SchoolLogoSave(clBOI.nSchoolInfo.ISchoolLogo logo);

        IDataReader SchoolLogoListGet();

        /// <summary>
        /// Unlike the other deletes here, this one returns a DataSet.
        /// </summary>
        DataSet SchoolLogoDelete(clBOI.nSchoolInfo.ISchoolLogo logo);

        IDataReader StartingPageListGet();

        void StartingPageSave(int loggedInUserId, clBOI.nSchoolInfo.IStartingPage sp);

        /// <summary>
        /// rowsPerPage and pageNumber are nullable paging inputs, and manage is a bool switch.
        /// </summary>
        IDataReader ArchivedContentListGet(bool manage, int loggedInUserId, int contentId, string search, int? rowsPerPage, int? pageNumber);

        IDataReader ArchivedContentSelectListGet(int contentId);

        void ArchivedContentSaveSelected(int loggedInUserId, clBOI.nSchoolInfo.IArchivedContent ac);

        /// <summary>
        /// contentPK is nullable, while contentId and associationId are required.
        /// </summary>
        void ArchivedContentDelete(int loggedInUserId, int contentId, int associationId, int? contentPK);

        IDataReader NavSettingsGet();

        void NavSettingsSave(int loggedInUserId, clBOI.nSchoolInfo.INavSettings ns);

        /// <summary>
        /// The featured list pages with nullable rowsPerPage and pageNumber. The select list
        /// instead takes nullable nbrDays, startDate and endDate.
        /// </summary>
        DataSet FeaturedContentListGet(int contentId,
                                       string search,
                                       int? rowsPerPage,
                                       int? pageNumber,
                                       int activeView);

        DataSet FeaturedContentSelectListGet(int contentId, int? nbrDays, DateTime? startDate, DateTime? endDate);

        /// <summary>
        /// Selections and sort order each travel as one XML string for a content ID.
        /// </summary>
        void FeaturedContentSaveSelected(int loggedInUserId, int contentId, string xml);

        void FeaturedContentDelete(int loggedInUserId, int contentId, int contentPK);

        void SaveFeaturedContentSortOrder(int contentId, string xml);

        IDataReader SchoolAddressGet(int schoolLevelId);

        int SchoolAddressSave(int loggedInUserId, clBOI.nSchoolInfo.ISchoolAddress schoolAddress);

        IDataReader SchoolAddressList();

        /// <summary>
        /// Keyed by a vendor, a cEnum.IntgIntegrationType and a cEnum.IntgParam.
        /// </summary>
        IDataReader VendorParametersGet(int pVendorId, cEnum.IntgIntegrationType pIntType, cEnum.IntgParam paramId);

        IDataReader SchoolLevelDaysGet(int schoolId, int facultyId, DateTime myDayDate);

        IDataReader SchoolServerDateGet(int schoolId);

        /// <summary>
        /// The sort order goes as XML and is keyed by SchoolId as well as contentId, unlike the
        /// other featured content calls.
        /// </summary>
        void SaveFeaturedContentSortOrder(int SchoolId, int contentId, string xml);
    }
}
