/*
 * Defines the named integer codes in namespace clEnum.cEnum for display options, feed kinds,
 * offering modes and types, form types, page layouts, roles and photo sizes. Several enums add
 * alias members that reuse another member's value, so different names parse to the same number,
 * and turning such a number back into text can yield any one of its names. Members with an
 * explicit value keep it wherever they sit in the source. A member without one gets the previous
 * member's value plus one, so inserting or reordering such members renumbers the ones after them.
 */
using System.Xml.Serialization;        

namespace clEnum
{
    namespace cEnum
    {
        /// <summary>
        /// DisplayNone is 0, so an unassigned field or default(FacDisplayOptions) reads as
        /// DisplayNone.
        /// </summary>
        public enum FacDisplayOptions
        {
            /// <summary> Nothing is shown.
            /// </summary>   
            DisplayNone = 0,

            /// <summary>
            /// Displays the Results for all the faculties.
            /// </summary>
            DisplayAll = 1
        }

        /// <summary>
        /// RssFeed is 0 and is the default. The alias members below add names, not values, so
        /// Enum.GetValues still returns only 0 through 4.
        /// </summary>
        public enum FeedType
        {
            RssFeed = 0,
            ICalFeed = 1,
            Podcast = 2,
            PageContentFeed = 3,
            Category = 4,
            /// <summary>
            /// ICal, iCal and Calendar all equal ICalFeed (1). A case-sensitive Enum.Parse accepts
            /// "ICal" and "iCal" as separate names, but both give 1, so ignoring case cannot pick a
            /// different value.
            /// </summary>
            ICal = ICalFeed,
            iCal = ICalFeed,
            RSS = RssFeed,
            Calendar = ICalFeed,
            Rss = RssFeed
        }

        /// <summary>
        /// No member has an explicit value, so they are numbered by position: AcademicContent is 0
        /// and MentorGroups is 9. Inserting a member above another shifts every later number.
        /// </summary>
        public enum OfferingModeEnum
        { 
            AcademicContent, 
            CourseManagement,
            AdvancedAcademics,
            CommunityGroups,
            AthleticContent, 
            AthleticGroups,
            AdvisoryGroup,
            DormGroup,
            ActivityGroup,
            MentorGroups
            
        }
        /// <summary>
        /// No member has the value 7, so casting 7 gives a value that Enum.IsDefined rejects and
        /// ToString prints as "7".
        /// </summary>
        public enum OfferingTypeEnum   
        {
            School = 0,
            AcademicCourse = 1, 
            Activity = 2,
            Advisory = 3,
            DormitoryResidence = 4,
            Transcript = 5,            
            //IP offering preview
            OfferedCourse = 6,            
            //Transcript integration
            SchoolWideAwards = 8,
            Athletic = 9,
            Admissions = 10,
            Affinity = 11,
            Mentor = 12,
            Events = 13,
            /// <summary>
            /// Team and the six names after it that are set to Athletic all equal 9, and Course
            /// equals 1. The names athletics and Athletics differ only in case, so a
            /// case-insensitive parse of either gives 9.
            /// </summary>
            Team = Athletic,
            athletics = Athletic,
            AthleticsTeams = Athletic,
            AthleticTeam = Athletic,
            Course = AcademicCourse,
            Athletics = Athletic,
            AthleticEvent = Athletic,
            /// <summary>
            /// All has the single value 9, the same as Athletic, so a test against All matches
            /// exactly the Athletic value and nothing else.
            /// </summary>
            All = Athletic
        }
    
        /// <summary>
        /// The values are distinct powers of two from 1 to 64, so an OR of them can be split back
        /// apart; for example, Application | Inquiry is 5. The enum has no Flags attribute, so
        /// ToString on 5 prints "5", not the two names, and no member is 0, so the default value
        /// has no name.
        /// </summary>
        public enum OnlineFormType
        {
            
            Application = 1,
            Contract = 2,
            Inquiry = 4,
            Acknowledgement_Permission = 8,
            Emergency_Contacts = 16,
            Profile_Updates = 32,
            Blank_Form = 64
        }
        /// <summary>
        /// Standard is 0, so an unassigned value reads as Standard.
        /// </summary>
        public enum PageFunctionType
        {
            Standard = 0,
            AthleticTeamPage = 1,
            AthleticOpponentPage = 2,
            AthleticLocationPage = 3
        }
        /// <summary>
        /// Default is 0, so an unassigned value reads as Default rather than Left or Right.
        /// </summary>
        public enum PageShiftEnum 
        {
          Default = 0,
          Left = 1,
          Right = 2
        }
        /// <summary>
        /// The numbering starts at 1 and runs without gaps to 26. Because no member is 0,
        /// default(PageTemplateEnum) matches no layout.
        /// </summary>
        public enum PageTemplateEnum 
        {
            OneColumn = 1,
            TwoColumn = 2,
            TwoColumnWideLeft = 3,
            TwoColumnWideRight = 4,
            ThreeColumn = 5,
            OneTopTwoBottom = 6,
            OneTopTwoBottomWideLeft = 7,
            OneTopTwoBottomWideRight = 8,
            OneTopThreeBottom = 9,
            TwoTopOneBottom = 10,    
            TwoTopWideLeftOneBottom = 11, 
            TwoTopWideRightOneBottom = 12,
            ThreeTopOneBottom = 13,
            TwoTopThreeBottom = 14,
            TwoTopWideLeftThreeBottom = 15,
            TwoTopWideRightThreeBottom = 16,   
            OneTopTwoMiddleThreeBottom = 17,
            OneTopTwoMiddleWideLeftThreeBottom = 18,
            OneTopTwoMiddleWideRightThreeBottom = 19,
            OneTopThreeMiddleOneBottom = 20,
            OneTopThreeMiddleTwoBottom = 21,
            OneTopThreeMiddleTwoBottomWideLeft = 22,
            OneTopThreeMiddleTwoBottomWideRight = 23,
            OneTopTwoMiddleOneBottom = 24,
            OneTopTwoMiddleWideLeftOneBottom = 25,
            OneTopTwoMiddleWideRightOneBottom = 26,
            /// <summary>
            /// From here on, each underscore-style name is an alias set to one of the layouts
            /// above. For example, TwoColumnLeftMajor equals TwoColumnWideLeft (3), so the number
            /// of distinct values stays at 26.
            /// </summary>
            TwoColumnLeftMajor = TwoColumnWideLeft,
            TwoColumnRightMajor = TwoColumnWideRight,
            OneTop_TwoBottom = OneTopTwoBottom,
            OneTop_TwoBottom_LeftMajor = OneTopTwoBottomWideLeft,
            OneTop_TwoBottom_RightMajor = OneTopTwoBottomWideRight,
            OneTop_ThreeBottom = OneTopThreeBottom,
            TwoTop_OneBottom = TwoTopOneBottom,
            TwoTop_OneBottom_LeftMajor = TwoTopWideLeftOneBottom,
            TwoTop_OneBottom_RightMajor = TwoTopWideRightOneBottom,
            ThreeTop_OneBottom = ThreeTopOneBottom,
            TwoTop_ThreeBottom = TwoTopThreeBottom,
            TwoTop_ThreeBottom_LeftMajor = TwoTopWideLeftThreeBottom,
            TwoTop_ThreeBottom_RightMajor = TwoTopWideRightThreeBottom,
            OneTop_TwoMiddle_ThreeBottom = OneTopTwoMiddleThreeBottom,
            OneTop_TwoMiddle_ThreeBottom_LeftMajor = OneTopTwoMiddleWideLeftThreeBottom,
            OneTop_TwoMiddle_ThreeBottom_RightMajor = OneTopTwoMiddleWideRightThreeBottom,
            OneTop_ThreeMiddle_OneBottom = OneTopThreeMiddleOneBottom,
            OneTop_ThreeMiddle_TwoBottom = OneTopThreeMiddleTwoBottom,
            OneTop_ThreeMiddle_TwoBottom_LeftMajor = OneTopThreeMiddleTwoBottomWideLeft,
            OneTop_ThreeMiddle_TwoBottom_RightMajor = OneTopThreeMiddleTwoBottomWideRight,
            OneTop_TwoMiddle_OneBottom = OneTopTwoMiddleOneBottom,
            OneTop_TwoMiddle_OneBottom_LeftMajor = OneTopTwoMiddleWideLeftOneBottom,
            OneTop_TwoMiddle_OneBottom_RightMajor = OneTopTwoMiddleWideRightOneBottom
        }
        /// <summary>
        /// Roles marked with * have special functionality in code
        /// </summary>
        public enum ParentRoleEnum
        {
            /// <summary>
            /// *
            /// </summary>
            AllSchoolRole = 1,  

            /// <summary>
            /// *
            /// </summary>
            PlatformManagerRole = 2,

            /// <summary>
            /// No member of ParentRoleEnum has the value 0, so an uninitialized field of this type
            /// holds a number with no name. Members are grouped by purpose, not by value.
            /// </summary>
            ApplicationDeveloperRole = 3,

            /// <summary>
            /// *
            /// </summary>
            ProductionDeveloperRole = 4,

            SupportProfessionalRole = 5,
            SalesProfessionalRole = 6,
            DesignerRole = 7,
            ProjectLeadRole = 8,

            /// <summary>
            /// *
            /// </summary>
            PageManagerRole = 9,

            /// <summary>
            /// *
            /// </summary>
            ContentEditorRole = 12,

            /// <summary>
            /// *
            /// </summary>
            StudentRole = 14,

            /// <summary>
            /// *
            /// </summary>
            TeacherRole = 15,

            /// <summary>
            /// *
            /// </summary>
            ParentRole = 16,

            /// <summary>
            /// *
            /// </summary>
            AlumniRole = 17,

            /// <summary>
            /// *
            /// </summary>
            CoachRole = 18,

            /// <summary>
            /// include past and current advisors
            /// </summary>
            CommunityGroupManagerRole = 19,

            /// <summary>
            /// *
            /// </summary>
            PublicRole = 20,

            AuctionManagerRole = 25,
            ClassifiedManagerRole = 26,

            /// <summary>
            /// *
            /// </summary>
            InquiryManagerRole = 27,

            GivingManagerRole = 28,

            /// <summary>
            /// *
            /// </summary>
            MentorManagerRole = 29,

            RegistrationManagerRole = 30,
            PushpageManagerRole = 31,
            StoreManagerRole = 32,
            AlumniGroupManagerRole = 34,

            /// <summary>
            /// *
            /// </summary>
            ClassAgentRole = 39,

            PasswordManagerRole = 40,
            MentorRole = 41,
            MenteeRole = 42,
            MMLManagerRole = 104,

            AthleticGroupManagerRole = 271,

            /// <summary>
            /// *
            /// </summary>
            NonTeachingStaffRole = 332,

            AcademicGroupManagerRole = 523,

            /// <summary>
            /// Current candidates only
            /// </summary>
            CandidateRole = 554,

            PastCandidateRole = 555,
            TrusteeRole = 556,
            PastTrusteeRole = 557,
            FriendRoleRole = 558,
            PastTeacherRole = 559,

            PastNonTeachingStaffRole = 560,
            PastCoachRole = 561,
            PastStudentRole = 562,

            ParentofCandidateRole = 563,
            ParentofPastCandidateRole = 564,
            ParentofPastStudentRole = 565,
            ParentofAlumniRole = 566,

            SystemGroupManagerRole = 1455,

            ContentManagerRole = 1492,

            OfficialRole = 1579,
            PastOfficialRole = 1580,

            CommentsManagerRole = 2151,
            CommunityGroupOwnerRole = 2382,

            ScheduleManagerRole = 2385,
            AttendanceManagerRole = 2872,
            MonitoringTeamRole = 3030,

            DormGroupManagerRole = 3176,
            ActivityGroupManagerRole = 3177,
            AdvisoryGroupManagerRole = 3178,

            OnlineSignupManagerRole = 3254,

            AdvisorRole = 4337,
            PastAdvisorRole = 4338,

            DormSupervisorRole = 4343,
            PastDormSupervisorRole = 4344,

            ActivityLeaderRole = 4623,
            PastActivityLeaderRole = 4624,

            WebmailManagerRole = 4857,
            GradeBookManagerRole = 4861,
            GradingManagerRole = 5278,

            // RolePermission_Internal only
            Reviewer = 6951,

            SeniorSystemsManagerRole = 7777,
            AwardManagerRole = 7953,

            /// <summary>
            /// DataManager (9926) comes before AdmissionsManager (8457) in the source, but explicit
            /// values ignore position. Enum.GetValues returns members sorted by value, not in
            /// source order.
            /// </summary>
            DataManager = 9926,
            AdmissionsManager = 8457,

            /// <summary>
            /// IncomingStudent (22) and ParentOfIncomingStudent (23) fall in the low range next to
            /// the roles numbered 1 to 20, even though they are declared among values in the
            /// thousands.
            /// </summary>
            IncomingStudent = 22,
            EducationalConsultant = 10102,
            ParentOfIncomingStudent = 23,
            AdmissionsStaff = 9061,

            InfosnapApplicationManagerRole = 10104,
            WebServiceApiManagerRole = 10108,
            DatashuttleManager = 10110,
            MailMergeManager = 10130,

            MoodleManagerRole = 10120,
            PickATimeManagerRole = 10123,
            GleeWorksManagerRole = 10125,
            FacebookFanPageManagerRole = 10141,
            /// <summary>
            /// Pushpage2010EditorRole (10140) sits just below FacebookFanPageManagerRole (10141),
            /// and the 101xx values here are spread with gaps.
            /// </summary>
            Pushpage2010EditorRole=10140,
            FiresignManagerRole = 10144,
            VenueVisionManagerRole = 10145,
            InfosnapEnrollmentManagerRole = 10146,
            Pushpage2010ManagerRole=10147,
            WordpressManager = 10150,
            MagnusHealthManagerRole = 10153,
            SchoolVolunteerManagerRole = 10155,
            EvertrueManagerRole = 10154,
            CareFlowManagerRole = 10162,
            VidigamiManagerRole = 10166,
            GoogleCalendarManagerRole = 10167,
            FACTSManagerRole = 10168,
            WHPluginManagerRole = 10169,
            SBStandaloneManagerRole = 10170,

            PaymentServicesManager = 10172,
            ConnectEeManager = 10173,
            OccManager = 10174,
            Nurse = 10175,
            PastNurse = 10176,
            PendingNurse = 10177,

            // Needed for APPROVALS
            PendingTeacher = 10114,
            /// <summary>
            /// PendingCoach and the four members after it have no explicit value, so they count on
            /// from PendingTeacher: 10115, 10116, 10117, 10118 and 10119. A sixth implicit member
            /// added after PendingActivityLeader would get 10120, which is MoodleManagerRole's
            /// value, so it would silently become an alias instead of a new role.
            /// </summary>
            PendingCoach,
            PendingNonTeachingStaff,
            PendingAdvisor,
            PendingDormSupervisor,
            PendingActivityLeader,

            // Possible New Potential Naviance (Cross site cross content) Roles
            GrandparentRole = 10180,

            /// <summary>
            /// The values 10181 to 10197 that follow GrandparentRole (10180) are all explicit and
            /// consecutive, so no implicit member lies between them.
            /// </summary>
            GrandparentOfIncomingStudent = 10181,
            GrandarentofCandidateRole = 10182,
            GrandparentofPastCandidateRole = 10183,
            GrandparentofPastStudentRole = 10184,
            GrandparentofAlumniRole = 10185,
            prospective_student = 10186,
            applicant = 10187,
            student_prospective_nb = 10188,
            student_applicant_nb = 10189,
            open_house = 10190,
            tour = 10191,
            CounselorOfCandidate = 10192,
            GeneralOfCandidate = 10193,
            GuardianOfCandidate = 10194,
            PrimaryGuardianOfCandidate = 10195,
            RecommenderOfCandidate = 10196,
            SecondaryGuardianOfCandidate = 10197
        }

        /// <summary>
        /// Standard is 0 and is the default. The other two members have no explicit values.
        /// </summary>
        public enum PhotoSizeEnum
        {
            Standard = 0,
            /// <summary>
            /// Thumb is 1 and Zoom is 2 by position, so adding a member between them would renumber
            /// Zoom.
            /// </summary>
            Thumb,
            Zoom
        }
    }
}
