/*
 * Declares data-access contracts for store and commerce, gradebooks, grading, groups and
 * offerings, inquiries, lists and links, media, medical records, messaging, mobile settings and
 * related areas. Each interface holds method signatures only, with no state or bodies. Reads
 * return either an IDataReader, which is forward-only and IDisposable so the caller must dispose
 * it, or a DataSet held in memory that can carry several tables. Writes return void, an int, a
 * bool, a string or a result set, depending on the member, and many take batch data as one string
 * plus the acting user's id. Every implementing class must supply every member, so changing a
 * signature here breaks implementations and callers at compile time.
 */
namespace quateBex.nDalInterfaces {
    using System;
    using System.Collections.Generic;
    using System.Data;
    using nBusObjInterfaces = quateBex.nBusObjInterfaces;

    /// <summary>
    /// The commerce contract spans categories, logos, statuses, reservation periods, catalog items
    /// with sizes, colors, images and product groups, carts, orders, balance transfers, gateway
    /// accounts, card logs and recurring payments.
    /// </summary>
    public interface IDbDataProviderForFormsCommerce {
        /// <summary>
        /// Two overloads share this name, and the argument count alone decides which is bound: no
        /// argument binds the parameterless form, a bool binds this one.
        /// </summary>
        IDataReader StoreCategoryList(bool showPublic);
        IDataReader StoreCategoryList();
        /// <summary>
        /// Both category writes return void, so the caller gets no result back to check; the save
        /// takes the whole batch as one string.
        /// </summary>
        void StoreCategoriesSave(string xml, int last_modify_user_id);
        void StoreCategoryDelete(int category_id, int last_modify_user_id);
        IDataReader StoreLogoCategoriesGet(int categoryId);
        IDataReader StoreLogoProductGet(int productId);
        IDataReader StoreLogoProductView(int productId);
        /// <summary>
        /// Unlike most writes here, this save and the two logo deletes return an IDataReader, which
        /// the caller must dispose even when it reads nothing from it.
        /// </summary>
        IDataReader StoreLogoCategoryItemSave(int logo_catId, int logo_catSort, string catDesc, int last_modify_user_id, bool active, string logoXml);
        IDataReader StoreLogoCategoryItemDelete(int categoryId, int last_modify_user_id);
        IDataReader StoreLogoItemDelete(int logoId, int last_modify_user_id);
        IDataReader StoreStatusGet();
        void StoreStatusSave(string status_xml, int last_modify_user_id);
        void StoreStatusDelete(int status_id, int last_modify_user_id);
        IDataReader StoreReservationPeriodsView(string schoolYearLabel);
        IDataReader StoreReservationPeriodGet(int reservation_id);
        IDataReader StoreReservationPeriodDurationsGet(int reservation_id, string school_year_label);
        /// <summary>
        /// Every argument is required: begin and end are plain DateTime values, fee_type is a short
        /// and fee a decimal. StoreReservationPeriodDurationsGet takes the same reservation_id and
        /// school_year_label pair.
        /// </summary>
        void StoreReservationPeriodSave(int reservation_id, string short_description, DateTime begin, DateTime end, short fee_type, decimal fee, string school_year_label, string duration_xml, int last_modify_user_id);
        void StoreReservationPeriodDelete(int reservation_id, int last_modify_user_id);
        IDataReader StoreCatalogViewManager(int category_id, string user_xml);
        IDataReader StoreCatalogView(int category_id, bool isPublic);
        IDataReader StoreCatalogUserView(int category_id, bool isPublic);
        IDataReader StoreCatalogItemView(int product_id);
        /// <summary>
        /// This member takes 28 positional parameters, with runs of adjacent strings (sale_label to
        /// logo_xml, feeNumber to group_assoc_xml) and adjacent decimals (price, cost). Swapping
        /// two values of the same type still compiles, so named arguments are safer. Publish and
        /// shipping are typed enums, while gender is a short. Renaming a parameter here breaks any
        /// caller that uses named arguments.
        /// </summary>
        int StoreCatalogItemSave(int product_Id, DateTime dateAdded, string name, clEnum.cEnum.StoreProductPublishOption publish, bool featured_item, bool tax_ind, int category_id, short gender, int inventory_count,
                                int sort, decimal price, decimal cost, bool saleItem, string sale_label, decimal salePrice, string short_desc, string long_desc, string logo_xml,
                                int last_modify_user_id, clEnum.cEnum.StoreProductShippingOption shipping, string feeNumber, string isbn, string publisher, string vendor, string author, string edition, string copyright, string group_assoc_xml);
        void StoreCatalogItemImageDelete(int product_id, int last_modify_user_id, string thumbXml, string fullXml);
        /// <summary>
        /// This save takes the same four arguments, in the same order, as the image delete. It
        /// returns a List of DataSet objects, so the caller must index into the list to reach each
        /// set.
        /// </summary>
        System.Collections.Generic.List<DataSet> StoreCatalogItemImageSave(int product_id, int last_modify_user_id, string thumbXml, string fullXml);
        /// <summary>
        /// Sizes and colors share one shape: a view by product_id, a save taking a batch string,
        /// and a delete keyed by product_id together with the size or color id.
        /// </summary>
        IDataReader StoreCatalogItemSizeView(int product_id);
        void StoreCatalogItemSizeSave(int product_id, string size_xml, int last_modify_user_id);
        void StoreCatalogItemSizeDelete(int product_id, int size_id, int last_modify_user_id);
        IDataReader StoreCatalogItemColorView(int product_id);
        void StoreCatalogItemColorSave(int product_id, string color_xml, int last_modify_user_id);
        void StoreCatalogItemColorDelete(int product_id, int color_id, int last_modify_user_id);
        void StoreCatalogItemDelete(int product_id);
        /// <summary>
        /// offering_type, academic_ind and level_num are plain ints here, whereas the group members
        /// take clEnum.cEnum.OfferingTypeEnum, so an enum value must be cast before it is passed.
        /// </summary>
        IDataReader StoreProductAssocDepartmentGet(int offering_type, int academic_ind, int level_num);
        /// <summary>
        /// All six arguments are ints in a fixed order, so a swapped department_id and grade_id
        /// compiles unnoticed.
        /// </summary>
        IDataReader StoreProductGroupGet(int product_id, int offering_type, int level_num, int department_id, int grade_id, int offering_id);
        void StoreProductGroupSave(int product_id, int offering_id, string group_xml, string member_xml, int last_modify_user_id);
        /// <summary>
        /// This returns a DataSet held in memory, unlike the reader that StoreProductGroupGet
        /// returns.
        /// </summary>
        DataSet StoreProductGroupView(int product_id);
        void StoreProductGroupDelete(int product_id, int group_id, int faculty_user_id, int last_modify_user_id);
        /// <summary>
        /// Cart members are keyed by the string cart_guid rather than a user id, and
        /// StoreCartRemove also takes an int cart_id.
        /// </summary>
        void StoreCartAdd(string cart_guid, string cart_xml);
        IDataReader StoreCartView(string cart_guid);
        void StoreCartRemove(string cart_guid, int cart_id);
        void StoreCartUpdate(string cart_guid, string cart_xml);
        /// <summary>
        /// This takes the same cart_guid as the cart members, plus separate order and item strings,
        /// and returns an int, unlike the void cart writes.
        /// </summary>
        int StoreOrderSave(string cart_guid, string orderinfo_xml, string iteminfo_xml, bool multi_order, int category_id);
        /// <summary>
        /// StoreOrderItemsView, StoreOrderInfoView and StoreOrderDelete all take an application id,
        /// an order number and a failure flag, so callers must carry all three together.
        /// </summary>
        IDataReader StoreOrderItemsView(int application_id, int order_number, bool is_failure, bool is_submitted);
        IDataReader StoreOrderRoleGet();
        /// <summary>
        /// from_date and to_date are non-nullable, so the caller must always supply both. No null
        /// can stand for an open range, unlike the DateTime? dates in OnMessageLogList.
        /// </summary>
        IDataReader StoreOrderView(int application_id, int status_id, bool show_failed, int reservation_id, short order_type, DateTime from_date, DateTime to_date);
        IDataReader StoreOrderInfoView(int applicationId, int orderNumber, bool isFailure, int viewerId);
        DataSet StoreOrderUserInfoView(int userId, int userOnBehalf);
        /// <summary>
        /// StoreOrderUpdate takes only order_num, with no application id or failure flag, unlike
        /// the three-value key the order reads use.
        /// </summary>
        void StoreOrderUpdate(int order_num, int status_id, string cardnum, string orderinfo_xml, int modified_user, string iteminfo_xml);
        void StoreOrderDelete(int application_id, int order_num, bool is_failure);
        IDataReader StoreProductChargesCreditView(int userId, int categoryId, string schoolYearLabel);
        IDataReader StoreProductMaterialsView(int userId, int reservationId);
        IDataReader StoreTransferRoleGet();
        IDataReader StoreTransferBalanceView(int roleId, int categoryId, string firstname, string lastname);
        void StoreTransferBalanceSave(string xmlUser, int lastModifyUserId, int categoryId);
        IDataReader StoreUserView(int viewerId);
        IDataReader StoreSettingGet(int Store);
        /// <summary>
        /// GatewayAccountGenericGet and the two-argument GatewayAccountGet have identical parameter
        /// lists, so only the member name picks between them. The one-argument overload drops pk.
        /// </summary>
        IDataReader GatewayAccountGenericGet(int categoryId, int pk);
        IDataReader GatewayAccountGet(int categoryId, int pk);
        IDataReader GatewayAccountGet(int categoryId);
        /// <summary>
        /// The three log saves take business-object interfaces from nCCProcessing rather than loose
        /// values, and each returns an int.
        /// </summary>
        int CreditCardFailureLogSave(nBusObjInterfaces.nCCProcessing.IFailureLog failureLog);
        int CreditCardTransactionLogSave(nBusObjInterfaces.nCCProcessing.ITransactionLog transactionLog);
        /// <summary>
        /// These two lists take no arguments. RecurringPaymentAdvanceNextDate, RecurringPaymentStop
        /// and RecurringPaymentGetDetail are keyed by recurringPaymentId, while the address and
        /// card updates take an object plus userId.
        /// </summary>
        IDataReader RecurringPaymentGetList();
        IDataReader PendingRecurringPaymentGetList();
        int SavePaymentServiceLog(nBusObjInterfaces.nCCProcessing.IPaymentServiceLog log);
        int RecurringPaymentAdvanceNextDate(int recurringPaymentId);
        /// <summary>
        /// Stop returns a bool and takes the acting userId. The two updates return an int, and
        /// RecurringPaymentAdvanceNextDate takes no user id at all.
        /// </summary>
        bool RecurringPaymentStop(int recurringPaymentId, int userId);
        int RecurringPaymentUpdateAddress(nBusObjInterfaces.nCCProcessing.IRecurringPaymentAddress recurringPaymentAddress, int userId);
        int RecurringPaymentUpdateCc(nBusObjInterfaces.nCCProcessing.IRecurringPaymentCc recurringPaymentCc, int userId);
        IDataReader RecurringPaymentGetDetail(int recurringPaymentId);
    }

    /// <summary>
    /// The gradebook contract covers grid reads for a section and marking period, cumulative-grade
    /// calculations, setup, display options and a per-user list of gradebooks.
    /// </summary>
    public interface IDbDataProviderForGradeBook {
        /// <summary>
        /// The limited read shares the school, section and marking-period triple with
        /// GradeBookMainGet, but takes a single string in place of the date, ordering and grouping
        /// arguments.
        /// </summary>
        IDataReader GradeBookMainGetLimited(int schoolId, int sectionId, int markingPeriodId, string xml);
        /// <summary>
        /// dateOne and dateTwo are non-nullable DateTime values, while GradeBookDisplayOptionSave
        /// takes its range as the strings dfrom and dto. Values taken from that save must be
        /// converted before they are passed here.
        /// </summary>
        IDataReader GradeBookMainGet(int schoolId, int sectionId, int markingPeriodId, DateTime dateOne, DateTime dateTwo, int assignOrDue, int orderBy, int groupBy);
        /// <summary>
        /// studentUserList is one string rather than a collection. GradeBookCalculateCumGradeYear
        /// has the same shape but names its period markingPeriodIdCurrent.
        /// </summary>
        IDataReader GradeBookCalculateCumGrade(int schoolId, int sectionId, int markingPeriodId, string studentUserList, int orderBy);
        IDataReader GradeBookMainSectionGet(int schoolId, int sectionId, int facultyUserId);
        /// <summary>
        /// This setup save takes an iGradeBookSetup object, while GradeBookSetupSave takes loose
        /// values and a setupDetail string.
        /// </summary>
        void GradeBookMainSetupSave(nBusObjInterfaces.nGradeBook.iGradeBookSetup setup);
        IDataReader GradeBookMyDayGradebooks(int userid);
        void GradeBookGridSave(int sectionId, int markingPeriodId, string xml, int masterUserId);
        IDataReader GradeBookSetupGet(int schoolId, int sectionId, int setupBy);
        void GradeBookSetupSave(int schoolId, int sectionId, int setupBy, string setupDetail, int masterUserId);
        IDataReader GradeBookDisplayOptionGet(int schoolId, int sectionId, int markingPeriodId, int userId);
        /// <summary>
        /// This member takes 18 positional parameters. After highlightCumGrade come groupBy and
        /// then six bools in a row, so a swapped pair compiles unnoticed and named arguments are
        /// safer. highlightCumGrade is decimal?, so null is a legal value.
        /// </summary>
        void GradeBookDisplayOptionSave(int schoolId, int sectionId, int markingPeriodId, int userId, string orderby, string aord, string weeks, string dfrom, string dto, bool displayCumGrade, decimal? highlightCumGrade, int groupBy, bool viewableByAdvisor, bool viewableByDormsup, bool viewableByStudent, bool viewableByParent, bool viewableByMyAdvisor, bool displayCumGradeYear);
        IDataReader GradeBookCalculateCumGradeYear(int schoolId, int sectionId, int markingPeriodIdCurrent, string studentUserList, int orderBy);
    }

    /// <summary>
    /// Id types vary across these members: sectionId is a string in GradingRecordStandardSave and
    /// an int elsewhere, and reviewStatus is a byte in the review save but int? in the assessment
    /// save.
    /// </summary>
    public interface IDbDataProviderForGrading {
        /// <summary>
        /// mydayDate and sectionId are nullable, so a caller may pass null for either.
        /// </summary>
        IDataReader GradingMyDayGradeplans(int userId, DateTime? mydayDate, int? sectionId);
        IDataReader GradingSectionsByGradeplan(int userId, int GradePlanId);
        IDataReader GradingRecordStandardGrade(int GradePlanId, int SectionId);
        IDataReader GradingRecordStandardStudent(int sectionId, int gradePlanId, int loggedInUserId);
        /// <summary>
        /// studentUserId is int? here but a string in the review and assessment saves. gradeType is
        /// a byte, so an int variable needs an explicit cast.
        /// </summary>
        void GradingRecordStandardSave(string sectionId, int gradeId, int? studentUserId, byte gradeType, string score, string comment, bool incomplete, int masterUserId);
        IDataReader GradingRecordStandardReviewSave(int sectionId, int gradePlanId, byte reviewStatus, string studentUserId, int masterUserId);
        IDataReader GradingRecordAssessmentSave(int sectionId, int gradePlanId, string gradeId, string studentUserId, int? reviewStatus, int masterUserId);
        /// <summary>
        /// The signature allows a null formulaId alongside a separate formulaXml string, and
        /// studentXml carries the students as one string.
        /// </summary>
        IDataReader GradingFormulaApply(int gradeId, int sectionId, string studentXml, int? formulaId, string formulaXml, int masterUserId);
    }

    /// <summary>
    /// The rubric save takes an nContent.IAcademicContent object plus a group string and returns an
    /// int. The delete needs the sectionId as well as the id.
    /// </summary>
    public interface IDbDataProviderForGradingRubric {
        IDataReader GradingRubricForSectionGet(int sectionID, int dateFilter);
        int GradingRubricSave(nBusObjInterfaces.nContent.IAcademicContent content, string groupXML);
        void GradingRubricDelete(int id, int lastModifyUserId, int sectionId);
    }

    /// <summary>
    /// GroupPageSettingsGet is keyed by school year label, levelNum, associationId and
    /// associationPK. ContentMaskValuesGet takes no arguments.
    /// </summary>
    public interface IDbDataProviderForGroupPageAccess {
        IDataReader GroupPageSettingsGet(string schoolYearLabel, int levelNum, int associationId, int associationPK);
        IDataReader ContentMaskValuesGet();
    }

    /// <summary>
    /// The group contract covers group lists, sections, offerings, enrollment, owners and faculty,
    /// access checks and integration access.
    /// </summary>
    public interface IDbDataProviderForGroups {
        /// <summary>
        /// This member takes 15 positional parameters. pagingStart and pagingEnd are adjacent ints
        /// and the last three are bools, so positional calls can swap them silently.
        /// </summary>
        IDataReader GetGroupList(int userId,
                                 int memberLevel,
                                 clEnum.cEnum.AssociationEnum association,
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
        IDataReader GetGroupMembership(clEnum.cEnum.AssociationEnum association, int sectionId, int membershipType);
        IDataReader GetGroupListByChild(int userId, clEnum.cEnum.AssociationEnum association, string schoolYearLabel, bool currentEnrollmentOnly);

        /// <summary>
        /// SectionInfoGet and the two GroupContent members return DataSet objects, whereas most
        /// other reads here return readers the caller must dispose.
        /// </summary>
        DataSet SectionInfoGet(int loggedInUserId, int sectionId, int associationId);
        void SectionDelete(int sectionId, int loggedInUserId);
        /// <summary>
        /// levelNum is int? here, while OfferingSave takes a plain int levelNum.
        /// </summary>
        void OfferedSectionDelete(int offeringId, int durationId, int parentSectionId, clEnum.cEnum.OfferingTypeEnum offeringType, int? levelNum, int lastModifyUserId);
        IDataReader OfferingGet(int offeringId);
        /// <summary>
        /// Every filter except offeringType is nullable, and title and code are strings, which also
        /// accept null.
        /// </summary>
        IDataReader OfferingsGet(clEnum.cEnum.OfferingTypeEnum offeringType, int? levelFilter, int? gradeFilter, int? recordType, int? status, string title, string code);
        IDataReader SectionGetByOffering(int offeringId, int durationId, string schoolYearLabel);

        /// <summary>
        /// OfferingSave returns an int. permissions is a short, and the department-grade and photo
        /// data go in as strings.
        /// </summary>
        int OfferingSave(clEnum.cEnum.OfferingTypeEnum offeringType, string courseCode, string courseTitle, string courseDescription, int courseLength, int levelNum, bool published, bool inactive, short permissions, int loggedInUser, string departmentGradeXml, string photoXml);
        void OfferingDelete(int offeringId, int loggedInUserId);
        int OfferingOffer(int loggedInUserId, string offeringXml, clEnum.cEnum.OfferingTypeEnum offeringType);
        IDataReader EnrollmentGet(int loggedInUserId, int sectionId);
        /// <summary>
        /// offeringType is a plain int here, unlike the OfferingTypeEnum parameters around it.
        /// enrollDate is required, while EnrollmentDrop takes dropDate as DateTime?.
        /// </summary>
        void EnrollmentAdd(int durationId, int offeringType, string enrollmentItems, DateTime enrollDate, int loggedInUserId);
        /// <summary>
        /// The drop takes student, duration, offering and section ids together, plus
        /// changedSections and scheduleError flags and a comment string.
        /// </summary>
        void EnrollmentDrop(int studentId, int durationId, int offeringId, int sectionId, DateTime? dropDate, bool changedSections, bool scheduleError, string comment, int loggedInUserId);
        IDataReader GroupOwnerRoleGet(clEnum.cEnum.OfferingTypeEnum offeringType);
        /// <summary>
        /// GroupOwnerAddPrep takes a userList string and returns a reader. GroupOwnerAdd takes its
        /// section ids as one string rather than an int.
        /// </summary>
        IDataReader GroupOwnerAddPrep(string userList, int sectionId, clEnum.cEnum.OfferingTypeEnum offeringType);
        IDataReader GroupOwnerTypeGet(clEnum.cEnum.OfferingTypeEnum offeringType);
        void GroupOwnerAdd(string sectionIdList, clEnum.cEnum.OfferingTypeEnum offeringType, string newOwnerXml, int loggedInUserId, string modifiedBy);
        void RosterManagementSave(int sectionId, int lastModifyUserId, string ownersXml, string membersXml);
        IDataReader FacultyView(int sectionId);
        void FacultyDelete(int sectionId, int userId, int loggedInUserId);

        IDataReader GroupAccessGet(int loggedInUser, clEnum.cEnum.AssociationEnum associationId, int pk, string schoolYearLabel);
        DataSet GroupContentAccessGet(int loggedInUser, int agId);
        DataSet GroupContentLayoutGet(int agSchoolId, int agId);
        /// <summary>
        /// GroupAccessCheckSingle and HasGradeData return readers rather than bools, so the caller
        /// reads any answer from the rows and then disposes the reader.
        /// </summary>
        IDataReader GroupAccessCheckSingle(int loggedInUserId, int AssocId, int SectionId);
        IDataReader HasGradeData(int userId, int sectionId);
        IDataReader ManageBlocksGet(int levelNum, clEnum.cEnum.OfferingTypeEnum offeringType, int loggedInUserId, int? blockTypeId, int? inactiveInd);
        /// <summary>
        /// The integration-access get, save and reset share the association, pk and school-year
        /// key. The section read takes associationId as a plain int and no pk.
        /// </summary>
        IDataReader GroupIntegrationAccessGet(clEnum.cEnum.AssociationEnum associationId, int pk, string schoolYearLabel);
        void GroupIntegrationAccessSave(clEnum.cEnum.AssociationEnum associationId, int pk, string schoolYearLabel, string xml, int lastModifyUserId);
        void GroupIntegrationAccessReset(clEnum.cEnum.AssociationEnum associationId, int pk, string schoolYearLabel, int lastModifyUserId);
        IDataReader GroupIntegrationAccessSectionGet(int associationId, string schoolYearLabel);
        /// <summary>
        /// The sections go in as one string, and singleSave is a separate flag.
        /// </summary>
        void OfferSectionSave(int durationId, int offeringId, int parentSectionId, string sectionList, int lastModifyUserId, bool singleSave);
    }

    /// <summary>
    /// The preference read takes only userId, while the update also takes guidedTourId and an int
    /// optionValue, so the read returns one bool per user rather than one per tour.
    /// </summary>
    public interface IDbDataProviderForGuidedTour {
        void GuidedTourUpdateUserPreference(int userId, int optionValue, int guidedTourId);
        bool GuidedTourUserPreferenceGet(int userId);
    }

    /// <summary>
    /// ImpersonateGetList filters by roleId, while ImpersonateGetListAllRole drops that argument.
    /// LogImpersonate takes both user ids.
    /// </summary>
    public interface IDbDataProviderForImpersonate {
        IDataReader ImpersonateGetList(string searchType, string searchValue, int roleId);
        IDataReader ImpersonateGetListAllRole(string searchType, string searchValue);
        void LogImpersonate(int userid, int impUserId);

    }

    /// <summary>
    /// The lookups take nullable ids, so null is a legal argument. Each list update takes a whole
    /// batch as one string together with loggedInUserId.
    /// </summary>
    public interface IDbDataProviderForInquiry {
        IDataReader InqCurrentGradeGet(int? sendingGradeId);
        void InqCurrentGradeListUpdate(string gradesXml, int loggedInUserId);
        IDataReader InqReferralTypeGet(int? referralTypeId);
        void InqReferralTypeListUpdate(string referralTypeXml, int loggedInUserId);
        IDataReader InqSourceGet(int? sourceId);
        void InqSourceListUpdate(string sourcesXml, int loggedInUserId);
        IDataReader OnboardInquiryMigrationStatusGet(int loggedInUserId);
        /// <summary>
        /// reImport is bool?, so callers can pass true, false or null.
        /// </summary>
        void OnboardInquiryFormImport(int loggedInUserId, bool? reImport);
        void OnboardInquiryDataMigrate(int loggedInUserId);
    }

    public interface IDbDataProviderForInterests {
        /// <summary>
        /// categoryId defaults to null. A call through this interface uses this default, while a
        /// call through an implementing class type uses whatever default that class declares.
        /// </summary>
        DataSet InterestCategoryGet(int? categoryId = null);
        /// <summary>
        /// The saves return an int, the deletes take the whole object rather than an id, and the
        /// sort order goes in as one string.
        /// </summary>
        int InterestCategorySave(nBusObjInterfaces.nInterests.IInterestCategory category);
        void InterestCategoryDelete(nBusObjInterfaces.nInterests.IInterestCategory category);
        int InterestSave(nBusObjInterfaces.nInterests.IInterest interest);
        void InterestDelete(nBusObjInterfaces.nInterests.IInterest interest);
        void InterestSortSave(string sortXML, int loggedInUserId);
    }

    /// <summary>
    /// This interface writes quateBex.nBusObjInterfaces in full where the others use the alias, and
    /// both forms name the same namespace.
    /// </summary>
    public interface IDbDataProviderForIntermediateLM {
        IDataReader ListManagerDirectoryGet(int? directoryId, int? Id);
        IDataReader ListManagerListsGet(int directoryId);
        int ListManagerSave(quateBex.nBusObjInterfaces.nIntermediateLM.IDirectory directory);
        IDataReader CriteriaListGet(int id, int? directoryId);
        /// <summary>
        /// searchId is int? and the member returns an int. CriteriaResultsGet also takes a nullable
        /// searchId.
        /// </summary>
        int CriteriaFieldDataSave(string CriteriaXML, int lastModifyUserId, int? searchId);
        IDataReader CriteriaResultsGet(int? searchId, string criteriaXML);
        void ListManagerDelete(int savedSearchId);
        void ListManagerUpdateStatus(int savedSearchId, bool activeInd, int lastModifyUserId, string searchName);
        void CriteriaFieldDataExportSave(int searchId, int userId, string criteriaXML);
        /// <summary>
        /// This takes the same searchId and userId pair as CriteriaFieldDataExportSave and returns
        /// a string.
        /// </summary>
        string CriteriaFieldDataExportPop(int searchId, int userId);
    }

    public interface IDbDataProviderForLearningProfile {
        IDataReader FormList(int formTypeId, int statusInd);
        IDataReader FormUserDetail(int userId, int formId, int formInstanceId);
        DataSet FormFieldView(int formId, int formInstanceId);
        int FormInstanceSave(int loggedInUser, nBusObjInterfaces.nLearningProfile.IFormInstance instance);
    }

    /// <summary>
    /// Link saves return a DataSet and link deletes return an IDataReader. Category saves return an
    /// int.
    /// </summary>
    public interface IDbDataProviderForLink {
        IDataReader LinkItemsViewPC(int pUserId, clEnum.cEnum.AssociationEnum association, int pk, bool onlyShowPublic, int numberItemsToShow, bool bySubCategory, int serverLevel);
        DataSet LinkItemSave(int loggedInUserId, nBusObjInterfaces.nContent.ILink linkItem, string photoXml, string groupXml);
        IDataReader LinkItemDelete(int loggedInUserId, int groupID, int id, bool needApproval, int option, int contextValue);
        DataSet LinkManageGet(int userId, int accessLevel, int groupId, int contextLabelId, int contextValue, bool showLive, int serverLevel);
        /// <summary>
        /// LinkCategoryList and ListCategoryList share one paging shape: a search string plus
        /// nullable rowsPerPage and pageNumber.
        /// </summary>
        IDataReader LinkCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);
        IDataReader LinkCategoryDetailView(int categoryId, int contentId);
        int LinkCategorySave(int loggedInUserId, nBusObjInterfaces.nContent.ILinkCategory category);
        IDataReader LinkCategoryDelete(int loggedInUserId, int categoryId);
    }

    public interface IDbDataProviderForList {
        /// <summary>
        /// onlyShowPublic is bool? here, while LinkItemsViewPC takes a plain bool.
        /// </summary>
        DataSet ListItemsViewPC(int categoryId, int? listId, bool? onlyShowPublic, int loggedInUserId);
        IDataReader ListCategoryList(int loggedInUserId, string search, int? rowsPerPage, int? pageNumber);
        IDataReader ListCategoryDetailView(int loggedInUserId, int categoryId);
        IDataReader ListManageGet(int groupId, int contextLabelId, int contextValue, int dateFilter);
        DataSet ListDetailGet(int loggedInUserId, int listItemId);
        void SaveListSortOrder(int loggedInUserId, int categoryId, string xml);
        int ListCategorySave(int loggedInUserId, nBusObjInterfaces.nContent.IListCategory category);
        IDataReader ListCategoryDelete(int loggedInUserId, int categoryId);
        /// <summary>
        /// ListItemSave returns a reader, which must be disposed, while ListItemDelete returns
        /// void.
        /// </summary>
        IDataReader ListItemSave(int loggedInUserId, nBusObjInterfaces.nContent.IList listItem, string photosXml, string groupXml);
        void ListItemDelete(int loggedInUserId, int id, int groupId, int option);
    }

    /// <summary>
    /// ListDetailsGet, AdvancedListRun and BasicListSqlGet each take userID and savedListID.
    /// AdvancedListRun also takes numberOfRows and returns a DataSet.
    /// </summary>
    public interface IDbDataProviderForListManager {
        IDataReader ListDetailsGet(int userID, int savedListID);
        DataSet AdvancedListRun(int userID, int savedListID, int numberOfRows);
        IDataReader BasicListSqlGet(int userID, int savedListID);
        /// <summary>
        /// BasicListRun takes only a string, with no user or list id, and returns a DataSet.
        /// </summary>
        DataSet BasicListRun(string listSql);
    }

    public interface IDbDataProviderForLogging {
        IDataReader SchoolLogsGet();
        int OnMessageLogSave(nBusObjInterfaces.nLog.IOnMessageLog onMessageLog);
        /// <summary>
        /// startDate and endDate are DateTime?, so either may be null, and typeList and actionList
        /// are strings.
        /// </summary>
        IDataReader OnMessageLogList(int siteId, string filter, DateTime? startDate, DateTime? endDate, string typeList, string actionList);
        IDataReader onMessagePendingList(int pk, int type);
    }

    /// <summary>
    /// The media contract covers page settings, categories, albums and their files, section media
    /// and featured items.
    /// </summary>
    public interface IDbDataProviderForMedia {
        DataSet MediaPageSettingsViewGet(int loggedInUserId);
        IDataReader MediaPageCategoriesGet(int loggedInUserId);
        IDataReader PhotoItem_MLGetByUser(int userId);
        IDataReader MediaCategoriesViewGet(int loggedInUserId, string associationIdCsv);

        // Media Library
        IDataReader MediaAlbumGet(int loggedInUserId, int display_groups, clEnum.cEnum.AssociationEnum associationId, clEnum.cEnum.ContentEnum contentId, int? categoryId, string includeGroupsXml, bool onlyShowPublic, int viewBy, DateTime? sDate, DateTime? eDate, bool onMessageInd);
        IDataReader PhotoItem_MLAlbumList(int loggedInUserId, int albumId, string searchString, string includeGroupsXml, bool logView);
        DataSet MediaAlbumDetailGet(int loggedInUserId, int albumId, bool logView);
        IDataReader MediaAttachedGet(int loggedInUserId, int contentId, int pk);
        IDataReader BrightcoveSettingsGet();
        DataSet AlbumSave(int loggedInUserId, nBusObjInterfaces.nMedia.IAlbum album, string groupXml, string fileXml);
        /// <summary>
        /// Seven int parameters in a row make positional swaps compile silently.
        /// </summary>
        void MediaAlbumDelete(int loggedInUserId, int contentId, int albumID, int categoryId, int contextLabelId, int contextValue, int option);
        IDataReader MediaAlbumFilesGet(int albumId, int fileId, bool processedOnly);
        DataSet MediaAlbumView(int loggedInUserId, int albumId, bool logView, bool processedOnly);
        IDataReader SectionMediaGet(int loggedInUserId, int displayGroups, int association, int contentId, int pk, bool onlyShowPublic, int viewBy);
        DataSet SectionMediaManage(int contentId, int categoryId, int contextLabelId, int contextValue);
        IDataReader MediaFeaturedGet(int loggedInUserId, int schoolid, int? startAt, int? endAt);
    }

    /// <summary>
    /// Lookup lists take no arguments. Notes, history, allergies, conditions and medications each
    /// follow one shape: a list by studentId, a void Prep taking an id and the record object, and a
    /// Save and a Delete taking the acting user and the object, each returning an int.
    /// </summary>
    public interface IDbDataProviderForMedical {
        IDataReader MedicalAllergyList();
        IDataReader MedicalConditionList();
        IDataReader MedicalHistoryCategoryList();
        IDataReader MedicalNoteTypeList();
        IDataReader MedicalVisitOutcomeList();
        IDataReader MedicalVisitReasonList();
        IDataReader MedicalVisitScreeningList();

        IDataReader MedicalMedicationList();

        IDataReader StudentMedicalNoteList(int studentId);
        /// <summary>
        /// This returns nothing, so a result can reach the caller only through changes to the note
        /// object passed in.
        /// </summary>
        void StudentMedicalNotePrep(int noteId, nBusObjInterfaces.nMedical.IStudentMedicalNote note);
        int StudentMedicalNoteSave(int loggedInUser, nBusObjInterfaces.nMedical.IStudentMedicalNote note);
        int StudentMedicalNoteDelete(int loggedInUser, nBusObjInterfaces.nMedical.IStudentMedicalNote note);

        IDataReader StudentMedicalHistoryList(int studentId);
        void StudentMedicalHistoryPrep(int historyId, nBusObjInterfaces.nMedical.IStudentMedicalHistory history);
        int StudentMedicalHistorySave(int loggedInUser, nBusObjInterfaces.nMedical.IStudentMedicalHistory history);
        int StudentMedicalHistoryDelete(int loggedInUser, nBusObjInterfaces.nMedical.IStudentMedicalHistory history);

        IDataReader StudentMedicalAllergyList(int studentId);
        void StudentMedicalAllergyPrep(int id, nBusObjInterfaces.nMedical.IStudentMedicalAllergy allergy);
        int StudentMedicalAllergySave(int loggedInUserId, nBusObjInterfaces.nMedical.IStudentMedicalAllergy allergy);
        int StudentMedicalAllergyDelete(int loggedInUserId, nBusObjInterfaces.nMedical.IStudentMedicalAllergy allergy);

        IDataReader StudentMedicalConditionList(int studentId);
        void StudentMedicalConditionPrep(int id, nBusObjInterfaces.nMedical.IStudentMedicalCondition condition);
        int StudentMedicalConditionSave(int loggedInUserId, nBusObjInterfaces.nMedical.IStudentMedicalCondition condition);
        int StudentMedicalConditionDelete(int loggedInUserId, nBusObjInterfaces.nMedical.IStudentMedicalCondition condition);

        IDataReader StudentMedicationList(int studentId);
        void StudentMedicationPrep(int id, nBusObjInterfaces.nMedical.IStudentMedication medication);
        int StudentMedicationSave(int loggedInUser, nBusObjInterfaces.nMedical.IStudentMedication medication);
        int StudentMedicationDelete(int loggedInUser, nBusObjInterfaces.nMedical.IStudentMedication medication);

        IDataReader MedicalVisitList(int studentId);
        /// <summary>
        /// Visits break the pattern: MedicalVisitGet takes an id and a visit object and returns a
        /// reader, and there is no Prep or Delete for visits.
        /// </summary>
        IDataReader MedicalVisitGet(int id, nBusObjInterfaces.nMedical.IMedicalVisit visit);
        int MedicalVisitAdd(int loggedInUserId, nBusObjInterfaces.nMedical.IMedicalVisit visit);
        int MedicalVisitNoteAdd(int loggedInUserId, nBusObjInterfaces.nMedical.IMedicalVisitNote visitNote);
    }

    public interface IDbDataProviderForMessage {
        /// <summary>
        /// archiveStatus is a plain int, while pageNumber, fromDate and toDate are nullable.
        /// </summary>
        IDataReader MessageInboxGet(int loggedInUserId, int archiveStatus, int? pageNumber, DateTime? fromDate, DateTime? toDate, string searchTerm);
        int ConversationSave(int loggedInUser, nBusObjInterfaces.nMessage.IConversation conversation, nBusObjInterfaces.nMessage.IMessage message);
        int MessageSave(int loggedInUser, nBusObjInterfaces.nMessage.IMessage message);
        int MessageLogSave(int loggedInUser, int fromUserId);
        int ConversationArchive(int loggedInUser, nBusObjInterfaces.nMessage.IConversation conversation, bool unArchive);
        /// <summary>
        /// markAsRead is a flag on a read, and startDate is a non-nullable DateTime.
        /// </summary>
        IDataReader MessageConversationGet(int conversationId, int loggedInUserId, bool markAsRead, DateTime startDate, int archiveStatus);
        IDataReader MessageRecipSource(int loggedInUserId, string schoolYearLabel);
    }

    public interface IDbDataProviderForMessagePodium {
        /// <summary>
        /// contextValue, numRows and year are nullable, while messageType is required.
        /// </summary>
        IDataReader MessagePodiumList(int loggedInUserId, int contextLabelId, int? contextValue, int messageType, int? numRows, int? year);
        IDataReader MessagePodiumDetail(int loggedInUserId, int messageId);
        int MessagePodiumSave(int loggedInUser, nBusObjInterfaces.nContent.IMessagePodium message);
        void MessagePodiumDelete(int loggedInUser, nBusObjInterfaces.nContent.IMessagePodium message);
    }

    public interface IDbDataProviderForMobile {
        IDataReader MobileTasksGet(int loggedInUserId);

        IDataReader MobileSettingsGet();
        /// <summary>
        /// These overloads differ only by settings type, nMobile.iSettings or
        /// nMobile.nOld.iSettings, so a bare null argument is ambiguous and does not compile.
        /// </summary>
        void MobileSettingsSave(nBusObjInterfaces.nMobile.iSettings settings);
        void MobileSettingsSave(nBusObjInterfaces.nMobile.nOld.iSettings settings);

        IDataReader MobileMenuOldGet();
        IDataReader MobileMenuTypeGet();
        IDataReader MobileMenuContentGet(int MenuTypeId);
        IDataReader MobileMenuItemGet(int MenuId);
        /// <summary>
        /// The nOld menu item save returns void, while the nMobile overload below returns a
        /// DataSet, so which result comes back depends on the argument's static type.
        /// </summary>
        void MobileMenuItemSave(nBusObjInterfaces.nMobile.nOld.iMenuItem menuitem);
        bool MobileMenuSortCheck(int MenuId, int SortOrder);
        void MobileMenuItemDelete(nBusObjInterfaces.nMobile.nOld.iMenuItem menuitem);

        DataSet MobileMenuGet();
        IDataReader MobilePageTypeGet();
        IDataReader MobileMenuMasterPageGet();
        IDataReader MobileMenuMasterPageRolesGet(int TaskId);
        DataSet MobileMenuItemSave(nBusObjInterfaces.nMobile.iMenuItem menuitem);
        /// <summary>
        /// The nMobile delete returns a string, while the nOld overload returns void.
        /// </summary>
        string MobileMenuItemDelete(nBusObjInterfaces.nMobile.iMenuItem menuitem);
        IDataReader MobileMenuHtmlPages();

        DataSet MobileStyleGet();
        /// <summary>
        /// The style is saved as separate strings plus an int navigationType.
        /// </summary>
        void MobileStyleSave(string fileTimeStamp, string logo, string styleXml, int navigationType, string favicon);
        IDataReader MobileLogsGet();
    }

    /// <summary>
    /// MonitorTeamSave takes the acting user and returns an int, MonitorTeamDelete takes only the
    /// object, and MonitorTeamMemberDelete takes both ids and loggedInUserId.
    /// </summary>
    public interface IDbDataProviderForMonitorTeam {
        DataSet MonitorTeamList(int categoryId);
        int MonitorTeamSave(int loggedInUser, nBusObjInterfaces.nMonitorTeam.IMonitorTeam mt);
        void MonitorTeamDelete(nBusObjInterfaces.nMonitorTeam.IMonitorTeam mt);
        void MonitorTeamMemberDelete(int monitorTeamId, int memberId, int loggedInUserId);
    }
}
