/*
 * Declares numbered codes in the nested namespace clEnum.cEnum. Each enum stands alone, with no
 * shared state and no call order between them. Most values are explicit integers that other code
 * stores or compares, so renumbering a member changes what existing stored numbers mean. Several
 * enums give one value more than one name; such aliases compare equal, and Enum.ToString or
 * Enum.GetName on that value may return any of its names. Members written without a value take the
 * previous member's value plus one, and where no member is 0, default(T) or a zero-initialized
 * field holds an unnamed value.
 */
namespace clEnum
{
    namespace cEnum
    {
        /// <summary>
        /// Enumerations for Contextual Labels
        /// </summary>
        public enum ContextLabelEnum
        {
            /// <summary>
            /// Empty is 0, so an unset field of this type reads as Empty; the numbers 11 and 13 are
            /// not used.
            /// </summary>
            Empty = 0,
            Lesson = 1,
            Course = 2,
            Team = 3,
            MainSport = 4,
            Assignment = 5,
            Magazine = 6,
            Volume = 7,
            Registration = 8,
            User = 9,
            Department = 10,
            Affinity = 12,
            GradYear = 14,
            Roles = 15,
            AthleticAnnouncements = 16,
            GivingForm = 17,
            InquiryForm = 18,
            EmailForm = 19,
            Comments = 20,
            Mentor = 21,
            Advisory = 22,
            Dorm = 23,
            Activity = 24,
            EventRegistration = 25,
            AdmissionsCommunication = 26,

            // Added for WorldSpan AnatomyTV Integration - March 18, 2011
            Topic = 27,

            // Added for Resource Board
            ResourceBoardContainer = 28,

            // Added for Inquiry
            CandidateFamilyPhotos = 29,

            // Added for onBoard
            OnBoardInquiryForm = 30,

            Message = 31,

            SchoolForm = 32,
            EnrollmentContractForm = 33,
            /// <summary>
            /// THREAD_CLASS_MGR names ClassStudents before it is declared, which C# allows for
            /// constants, so it takes 34. ROLE_ID and Role likewise share 15 with Roles, so
            /// printing 34 or 15 may give any of the names that value carries.
            /// </summary>
            THREAD_CLASS_MGR = ClassStudents,
            ClassStudents = 34,
            ROLE_ID = Roles,
            RegGroupHeadID = 35,
            VolunteerGroupHeadID = 36,
            Role = Roles
        }

        /// <summary>
        /// Values run 1 through 28 with no gaps; zero is not a member, so
        /// default(CustomMessageType) matches no name.
        /// </summary>
        public enum CustomMessageType
        {
            SignInHelpInstructions = 1,
            SignInHelpConfirmation = 2,
            LoginDisabled = 3,
            ProfileNotFound = 4,
            LDAPEnabled = 5,
            SignInPage = 6,
            AccessDenied = 7,
            NonSupportedBrowser = 8,
            SignInText = 9,
            ProfileValidationBadEmail = 10,
            ProfileValidationMissingEmail = 11,
            ProfileValidationProfileData = 12,
            MyNotificationsEmailText = 13,
            MyNotificationsTextDevice = 14,
            MyNotificationsNoEmailAccess = 15,
            MyNotificationIntroText = 16,
            MyNotificationBulkEmailCheckboxLabel = 17,
            MyNotificationBulkEmailLabel = 18,
            MyNotificationBulkEmailIntroText = 19,
            MyNotificationBulkEmailNone = 20,
            DirectoryIntro = 21,
            MyContactsNoContactsLabel = 22,
            MyContactsNoContactsIntro = 23,
            DirectoryNoResults = 24,
            MyContactsNoResultsText = 25,
            SignInP3 = 26,
            AccountSettings = 27,
            LoginSettings = 28
        }

        public enum CustomPageActionEnum
        {
            /// <summary>
            /// None is 0, so an action that is never assigned reads as None.
            /// </summary>
            None = 0,
            LoadFirstChild = 1,
            URL = 2,
            Shortcut = 3
        }

        public enum DataCollectionType
        {
            /// <summary>
            /// None here is 1, not 0, so a zero-initialized field is not None and matches no
            /// member; the values run without gaps up to 17.
            /// </summary>
            None = 1,
            Test = 2,
            FinancialAid = 3,
            Reference = 4,
            Communication = 5,
            Decision = 6,
            Interview = 7,
            ApplicationForm = 8,
            Contract = 9,
            Enrollment = 10,
            School = 11,
            Visit = 12,
            Inquiry = 13,
            FamilyPhoto = 14,
            AgeVerification = 15,
            EduSupport = 16,
            AdmEvent = 17
        }

        public enum DeleteMode
        {
            /// <summary>
            /// RemoveForThisUserOnly is 0, so it is also what an unassigned DeleteMode holds.
            /// </summary>
            RemoveForThisUserOnly = 0,
            RemoveForAllUsers = 1,
            Unpublish = 2,
            Copy = 3,
            /// <summary>
            /// none and share are lowercase aliases of Unpublish (2) and Copy (3), so a value
            /// parsed from either name equals that member, and printing it may yield either name.
            /// </summary>
            none = Unpublish,
            share = Copy
        }

        /// <summary>
        /// Email Conversion types
        /// </summary>
        public enum EmcTypeId
        {
            /// <summary>
            /// Zero is not a member, so only 1 and 2 name a conversion type.
            /// </summary>
            TorbeRaUser = 1,
            NonTorbeRaUser = 2

        }

        /// <summary>
        /// Enumeration list for Export Calendar menu
        /// </summary>
        public enum ExportType
        {
            /// <summary>
            /// None is -1 rather than 0, so default(ExportType) is iCal, not None; a field that
            /// must start as None has to be set explicitly.
            /// </summary>
            None = -1,
            iCal = 0,
            vCal = 1
        }

        /// <summary>
        /// Types of File Uploads.
        /// </summary>
        public enum FileTypeEnum
        {
            Photo = 1,
            Audio = 2,
            Video = 3,
            GroupTextPhoto = 4,
            Miscellaneous = 5
        }

        /// <summary>
        /// Performs operations for custom actions in page templates
        /// </summary>
        public enum FormActionEnum
        {
            /// <summary>
            /// No values are given, so _default is 0 and _defaultupload is 1; the leading
            /// underscores are part of the names that Enum.Parse and ToString use.
            /// </summary>
            _default,
            _defaultupload
        }

        public enum FormFieldType
        {
            /// <summary>
            /// Only Textbox has a value; the others count up from it, so ListboxSingle is 2 and
            /// BlankRow is 9, while 0 stays unnamed.
            /// </summary>
            Textbox = 1,
            ListboxSingle,
            RadioButtonList,
            Checkbox,
            TextArea,
            TextExplanation,
            ListboxMultiple,
            SectionHeader,
            BlankRow
        }

        /// <summary>
        /// Indicates group permission level <br/>
        /// Access to the select options under the calendar.<br/>
        /// The access to add events to the calendar would be through the same Access restriction down before. 
        /// </summary>
        public enum GroupPermissionLevel
        {
            /// <summary>
            /// NotSet is 0, so a level that is never assigned reads as NotSet.
            /// </summary>
            NotSet = 0,
            ListedAnyone = 1,
            ListedWithPermission = 2,
            UnlistedInviteOnly = 3,
            SmartGroup = 4
        }

        public enum IconTypes
        {
            /// <summary>
            /// Values run 0 through 180 without gaps in declaration order, so add is also the
            /// default, and the next free number is 181.
            /// </summary>
            add = 0,
            arrows_up = 1,
            arrows_down = 2,
            arrows_left = 3,
            arrows_right = 4,
            blank = 5,
            collapse = 6,
            email = 7,
            expand = 8,
            help = 9,
            info = 10,
            maximize = 11,
            mode = 12,
            mode_off = 13,
            photo = 14,
            remove = 15,
            security_secure = 16,
            security_private = 17,
            signin = 18,
            signout = 19,
            zoom = 20,
            calendar = 21,
            day = 22,
            week = 23,
            month = 24,
            year = 25,
            list = 26,
            grid = 27,
            more_down = 28,
            prereq = 29,
            rejected = 30,
            approved = 31,
            taken = 32,
            enrolled = 33,
            alert = 34,
            edit = 35,
            ch_menu = 36,
            close = 37,
            xml = 38,
            task_menu = 39,
            shared_info = 40,
            dd_icon = 41,
            fullview = 42,
            rss_feed = 43,
            ical_feed = 44,
            grouptype_icon = 45,
            assign_major = 46,
            assign_major_off = 47,
            assign_attach = 48,
            assign_attach_off = 49,
            assign_link = 50,
            assign_link_off = 51,
            details_view = 52,
            details_view_off = 53,
            details_close = 54,
            grid_off = 55,
            day_off = 56,
            list_off = 57,
            month_off = 58,
            week_off = 59,
            calendar_off = 60,
            trans_arrow_up = 61,
            trans_arrow_right = 62,
            trans_arrow_down = 63,
            trans_arrow_left = 64,
            camera = 65,
            video = 66,
            audio = 67,
            featured = 68,
            trans_grid = 69,
            trans_list = 70,
            trans_thumb = 71,
            audio_large = 72,
            video_large = 73,
            play = 74,
            podcast = 75,
            pt_1 = 76,
            pt_2 = 77,
            pt_3 = 78,
            vote = 79,
            ct_announcement_large = 80,
            ct_announcement_small = 81,
            ct_download_large = 82,
            ct_download_small = 83,
            ct_event_large = 84,
            ct_event_small = 85,
            ct_link_large = 86,
            ct_link_small = 87,
            ct_news_large = 88,
            ct_news_small = 89,
            ct_form_small = 90,
            ct_form_large = 91,
            ct_group_small = 92,
            ct_group_large = 93,
            search = 94,
            favorite = 95,
            menu = 96,
            arrow_left_off = 97,
            arrow_left_on = 98,
            arrow_right_off = 99,
            arrow_right_on = 100,
            pause_button = 101,
            stop_button = 102,
            play_button = 103,
            audio_small = 104,
            photo_small = 105,
            pager_on = 106,
            pager_off = 107,
            views = 108,
            video_small = 109,
            download = 110,
            slideshow = 111,
            external_link = 112,
            ct_scoreboard_small = 113,
            ct_scoreboard_large = 114,
            ct_assignment_small = 115,
            ct_assignment_large = 116,
            ct_media_small = 117,
            ct_media_large = 118,
            search_large = 119,
            button_icon_map = 120,
            button_icon_list = 121,
            button_icon_grid = 122,
            button_icon_print = 123,
            button_icon_relationship = 124,
            button_icon_contact_add = 125,
            button_icon_contact_del = 126,
            button_icon_profile = 127,
            arrow_small_right = 128,
            arrow_small_down = 129,
            map = 130,
            button_icon_wheel = 131,
            ct_directory_small = 132,
            ct_directory_large = 133,
            ct_mycontacts_small = 134,
            ct_mycontacts_large = 135,
            ct_announcement_large_bw = 136,
            ct_announcement_small_bw = 137,
            ct_download_large_bw = 138,
            ct_download_small_bw = 139,
            ct_event_large_bw = 140,
            ct_event_small_bw = 141,
            ct_link_large_bw = 142,
            ct_link_small_bw = 143,
            ct_news_large_bw = 144,
            ct_news_small_bw = 145,
            ct_form_small_bw = 146,
            ct_form_large_bw = 147,
            ct_group_small_bw = 148,
            ct_group_large_bw = 149,
            ct_scoreboard_small_bw = 150,
            ct_scoreboard_large_bw = 151,
            ct_assignment_small_bw = 152,
            ct_assignment_large_bw = 153,
            ct_media_small_bw = 154,
            ct_media_large_bw = 155,
            ct_directory_small_bw = 156,
            ct_directory_large_bw = 157,

            // additional custom web icons generated by DszChange #24956
            ct_portal_small = 158,
            /// <summary>
            /// The portal and my-contacts entries from here to 163 follow the ct_ pattern above,
            /// small, large and _bw variants, each with its own number and nothing in the enum
            /// linking the variants.
            /// </summary>
            ct_portal_large = 159,
            ct_portal_small_bw = 160,
            ct_portal_large_bw = 161,
            ct_mycontacts_small_bw = 162,
            ct_mycontacts_large_bw = 163,

            // new webapp icons generated from -
            // http://typicons.com/
            // DszChange #25656
            webapp_black_down = 164,
            webapp_black_up = 165,
            webapp_white_down = 166,
            webapp_admin = 167,
            webapp_favorite = 168,
            webapp_groups = 169,
            webapp_roles = 170,

            webapp_menu = 171,
            generic_profile = 172,
            button_icon_thumb = 173,
            large_drop_arrow = 174,

            admin_large = 175,
            admin_small = 176,

            ct_attendance_large = 177,
            ct_attendance_small = 178,

            ct_schedule_large = 179,
            ct_schedule_small = 180
        }

        /// <summary>
        /// Generic Integration Types
        /// </summary>
        public enum IntegrationAuthenticationType
        {            
            /// <summary>
            /// Numbering starts at 1 and skips 8, so PostRedirect is 9; 0 names no type.
            /// </summary>
            EmbeddedUrl = 1,
            ReferringURL = 2,
            ServerScript = 3,
            IP = 4,
            VendorAccess = 5,
            VendorRedirect = 6,
            Settings = 7,
            PostRedirect = 9
        }
        public enum IntegrationVendor
        {
            /// <summary>
            /// Two vendor ids, 1 and 2; C# allows the trailing comma after the last member.
            /// </summary>
            ScheduleStar = 1,
            LeagueMinder = 2,
        }
        /// <summary>
        /// Generic input types that can be used by the intgForm UI generator
        /// </summary>
        public enum IntgFormFields
        {
            /// <summary>
            /// Only None has a value; the rest count up from it, Textbox 1 through RadioList 10, so
            /// inserting a line shifts every later number.
            /// </summary>
            None = 0,
            Textbox,
            Password,
            Checkbox,
            Textarea,
            RoleList,
            VendorKeyGenerator,
            ResourceList,
            Dropdown,
            DatePicker,
            RadioList
        }
        /// <summary>
        /// Integration Types
        /// </summary>
        public enum IntgIntegrationType
        {
            /// <summary>
            /// None is Int32.MinValue rather than 0, so default(IntgIntegrationType) matches no
            /// member, and a check against None alone does not catch a field left at zero.
            /// </summary>
            None = -2147483648, // Int32.MinValue,
            SchoolSSO = 1, 
            UserSSO = 2,
            ExternalAuthentication = 3,
            DataIn = 4,
            DataInOut = 5,
            DataOut = 6,
            Channel = 7,
            UserSSO2 = 8,
            UserAuthentication = 9, 
        
                /// <summary>
                /// From here most members alias the base types above: the vendor-named members and
                /// Import map to DataIn 4, UserSSO 2, DataOut 6 or UserSSO2 8. A stored 4 therefore
                /// cannot tell which alias was meant, and Enum.ToString on it may print any of
                /// those names.
                /// </summary>
                VendorSchoolDude = DataIn, 
                VendorIxnorexNetsuite = DataIn,
       
                VendorUserVoice = UserSSO,
                VendorInResonance = UserSSO,
                VendorMoodle = UserSSO,
                
                Vendor2Unify = DataOut,                                

                VendorAlertNow = UserSSO2, 
                VendorNaviance = UserSSO,
                VendorExchange = DataIn,
                /// <summary>
                /// BUNDLE_CDL through Inbox add the new numbers 10 to 18 between the aliases, while
                /// IntegrationAuthenticate and AUTHENTICATION are 3 and MediaGallery is 17.
                /// </summary>
                BUNDLE_CDL = 10,
                BUNDLE = 11,
                API = 12,
                Import = DataIn,
                Opengradeselection = DataIn,
                GoogleDrive = 13,
                GoogleSso = 14,
                GoogleGroup = 15,
                IntegrationAuthenticate = ExternalAuthentication,
                AUTHENTICATION = ExternalAuthentication,
                Admissions = 16,
                MultimediaIds = 17,
                MediaGallery = MultimediaIds,
                Inbox = 18

        }
        /// <summary>
        /// Queued Job Actions in import and export utility.
        /// </summary>
        public enum IntgJobScheduler
        {
            /// <summary>
            /// Ids are explicit and skip 2, 3, 16 and 18 to 20, so a new job needs a number checked
            /// against this list.
            /// </summary>
            SchoolDude = 1,
            AlertNow = 4,
            _2Unify = 5,
            Netsuite = 6, 
            SeniorSystems = 7,
            Naviance = 8,
            Exchange = 9,
            Veracross = 10,
            PCR = 11,
            SeniorSystemsAcademics = 12,
            GoogleApps = 13,
            Connect5 = 14,
            ConnectEE = 15,
            BBMS = 17,
            ICalImport = 21    
        }
        public enum IntgLinkActions
        {
            /// <summary>
            /// Declaration order differs from numeric order: Find 1, Ignore 2, Create 3, Unlink 4,
            /// Detail 5. The trailing notes give one direction per action.
            /// </summary>
            Find = 1,           // Right       
            Create = 3,         // Up right
            Unlink = 4,         // Down left 
            Ignore = 2,         // Left
            Detail = 5          // Down
        }
        /// <summary>
        /// Integration Match Status
        /// </summary>
        public enum IntgMatchStatus
        {
            /// <summary>
            /// Unselected is -1, so a zero-initialized status is none of these; declaration order
            /// is also not numeric order.
            /// </summary>
            Unselected = -1,
            UnmatchedVendorItems = 3,
            UnmatchedWhItems = 2,
            Matched = 1,
            Ignored = 4
        }
        /// <summary>
        /// Generic Column objects
        /// </summary>
        public enum IntgObject
        {
            // SchoolDude0
            Building = 1,
            /// <summary>
            /// Room is 2 after Building's 1; the members run to 9 and the last jumps to 30. The two
            /// members marked XmlIgnore carry System.Xml.Serialization.XmlIgnoreAttribute, which
            /// XmlSerializer consults when it maps this enum's members.
            /// </summary>
            Room = 2,
            // GleeWorks
            Events = 3,
            //XMLIgnore
            [System.Xml.Serialization.XmlIgnore]
            user_main = 4,
            // PickATime
            PracticeSchedule = 5,
            // com_users
            User = 6,
            // address
            Address = 7,
            // phone
            Phone = 8,
            // Navience
            Occupation = 9,
            //XMLIgnore
            [System.Xml.Serialization.XmlIgnore]
            IxnorexGradeLevel = 30
        }
        /// <summary>
        /// Flags marks the enum as a bit set over ulong, and each user field is a single bit from 1
        /// through 128, so fields combine with |. For example, User_Email | User_UserName is 8 + 16
        /// = 24, and ToString on 24 prints both names.
        /// </summary>
        [System.Flags]
        public enum IntgObjectField : ulong // Comment: Removed User_NiceName 
        {
            /// <summary>
            /// All sets all 64 bits, including bits no member names, so (mask &amp; field) != 0
            /// holds for every field when mask is All, and HasFlag(All) is true only for a value
            /// with every bit set.
            /// </summary>
            All = 0XFFFFFFFFFFFFFFFF,
            User_MaidenName = (ulong)1,
            User_NickName = (ulong)2,
            User_Gender = (ulong)4,
            User_Email = (ulong)8,
            User_UserName = (ulong)16,
            User_Prefix = (ulong)32,
            User_Suffix = (ulong)64,
            User_MiddleName = (ulong)128
        }
        /// <summary>
        /// Integration Parameter
        /// </summary>
        public enum IntgParam
        {
            /// <summary>
            /// None is Int32.MinValue, and notdefined, unset and NONE below are aliases of it, so 0
            /// is not the id of any parameter.
            /// </summary>
            None = -2147483648, // Int32.MinValue,
            ScheduleStarId = 1,
            LeaugeMinderId = 2,
            AccountId = 3,
            PassCode = 4,
            EventGroupId = 5,
            EventVisibility = 6,
            PickATimeId = 7,
            ResourceCode = 8,
            Username = 9,
            Password = 10,
            AccountId2 = 11,
            DatabaseId = 12,
            xDontUse = 13,
            UserId_CurContext = 14,
            ClientId = 15,
            SchoolCode = 16,
            Secret = 17,
            UserEmail = 18,
            DataMartId = 19,
            UserId = 20,
            SystemId = 21,
            Domain = 22,
            SchoolName_WH = 23,
            AuthToken_WH = 25,
            Timestamp_WH = 26,
            GroupId_WH = 27,
            AppId_WH = 28,
            WebServiceDomain = 29,
            ParticipatingRoles = 32,
            MyBackpackDomain = 33,
            SignInMessage = 34,
            AccentColorR = 35,
            AccentColorG = 36,
            AccentColorB = 37,
            PrimaryLDAPServer = 42,
            SecondaryLDAPServer = 43,
            SeniorSystemsAuthToken = 44,
            FatherCell = 45,
            MotherCell = 46,
            StudentGroup = 47,
            GraduatedGroup = 48,
            WithdrawnGroup = 49,
            MoodleLoginURL = 50,
            MoodleSecretKey = 52, //We use 52 in order to keep it sync with previous Connect version.
            PickATimeUserKey = 53,
            NavianceSSOUrl = 54,
            ExchangeWebServiceUrl = 56,
            /// <summary>
            /// CalendarPath, StartDate and CalendarTimeFrame have no value and count up from
            /// ExchangeWebServiceUrl's 56, taking 57, 58 and 59 as their trailing notes say;
            /// changing 56 moves all three.
            /// </summary>
            CalendarPath,       //57  
            StartDate,           //58
            CalendarTimeFrame,  //59
            /// <summary>
            /// DefaultGroup resumes explicit numbering at 60, right after the three implicit
            /// members, so a larger value above them would make one of them collide with 60 without
            /// any compile error.
            /// </summary>
            DefaultGroup = 60,
            AlumGroups = 61,
            SyncUsername = 62,
            Username_CurContext = 63,
            SharedSecretKey = 65, 
            GuestLoginLinkLabel = 66, 
            GenericUrl = 67,
            EmailType = 68,
            CcEmailType = 69,
            Home2PhoneType = 70,
            BusinessPhoneType = 71, 
            WirelessPhoneType = 72,
            Password_PCR = 74,
            Password_VC = 75,
            SecurityKey = 76,
            GenericURL2 = 77, 
            GenericURL3 = 78, 
            GenericURL4 = 79,
            ProvisionUsers = 84,
            SSOErrorMessage = 85,
            UpdateEmail = 86,
            FacultyCell = 90,
            ARGroup = 91,
            EnrollDate = 93,
            SchoolId_WH = 94,
            /// <summary>
            /// ShiftAddressLines is 103 though it sits before 95, since explicit values make
            /// declaration order irrelevant; it follows EnableGroups at 102.
            /// </summary>
            ShiftAddressLines = 103,            
            SendGrades = 95, //(SendGrades - formerly IPodiumComPath; now enabled for all)
            Active = 96,
            Primary = 97,
            SyncDNPFields = 98,
            ExcludeDepartments = 99, //(formerly called IPodiumExcludeDepartments)
            ExcludeCourses = 100,
            SyncSSPassword = 101, //no longer used, but don't recycle 
            EnableGroups = 102,
            /// <summary>
            /// The EE block runs from 108 through 121 without gaps, and 104 to 107 are unused.
            /// </summary>
            EESyncUsers = 108,
            EEUserSyncInd = 109,
            EESyncAcademics = 110,
            EEAcademicSyncInd = 111,
            EESyncAttendance = 112,
            EEAttendanceSyncInd = 113,
            EESyncMPGrades = 114,
            EEGradesSyncInd = 115,
            EEApiURL = 116,
            EEDatabaseID = 117,
            EEDatabaseKey = 118,
            EEApiVendorID = 119,
            EEApiVendorKey = 120,
            EEAccessToken = 121,
            notdefined = None,
            unset = None,
            NONE = None,
            /// <summary>
            /// The last two members take 122 and 123, continuing after EEAccessToken at 121.
            /// </summary>
            Power_School_Web_Srv_Path = 122,
            SENIOR_SYSTEMS_SERVICE_URL = 123
        }
        public enum IntgParamGroup 
        {
            /// <summary>
            /// Three explicit group ids, 29, 30 and 34; none is 0.
            /// </summary>
            iPodium = 29,
            SeniorSystems = 30,
            Moodle = 34
        }
        /// <summary>
        /// Current list of vendors in master list of clEnum.
        /// </summary>
        public enum IntgVendor
        {
            /// <summary>
            /// None is -1, and NONE and na below alias it, so default(IntgVendor) is 0, which no
            /// member names.
            /// </summary>
            None = -1,
            InfoTrac = 3,//  === Newspaper Source Plus
            EBSCOHost = 4,//  === Go eBSCO
            SIRS = 5,
            Facts_On_File = 6,
            EncyclopediaBritannica = 7,
            OxfordUniversityPress = 8,
            // vendor ids 10 and 11 are both Infosnap, 
            // but having different method of data transfer..one by SSO and the other one....
            // By Data Mart...
            // Hence distinguishing through two different ids...
            Infosnap_DS_RE = 10,
            Infosnap_DS_EE = 11,
            Schedule_Star = 15,
            Leauge_Minder = 16,
            School_Dude = 17,
            PickATime = 18,
            GleeWorks = 20,
            AlertNow = 22,  
            Digication = 23,
            _2Unify = 24,
            IxnorexNetsuite = 25,  
            SeniorSystems = 26,  //aka Traversetech, MyBackpack

            // Article databases
            WilsonWeb = 27, //also uses IntgPlatform Academics
            CQPress = 28,
            ColumbiaUniversityPress = 29,
            AccessScience = 30,
            Accessible = 31,
            UserVoice = 32,
            TeenHealth = 33,
            CIAO = 34,
            ELibrary = 35,
            CultureGrams = 36,
            NewBookPopSci = 38,
            LandsAndPeople = 39,
            AmericaTheBeautiful = 40,
            NewBookKnowledge = 41,  
            GrolierCumbre = 42,
            GrolierMultimedia = 43,
            EncylopediaAmericana = 44,
            APImages = 45,
            ABC_CLIO = 46,
            WorldBook = 47, //data Stored in CE
            SelveTo = 48,//data Stored in CE - fixed load

             iPodium = 49,//  data Stored in CE
             inRESONANCE = 50,  
            
            //Directory integration is different than other vendors as integration type is preselected as user sso and directory things are just setting
            ActiveDirectory = 54,
            /// <summary>
            /// This member and the five after it have no value and take 55 through 59 by counting
            /// up from the 54 above, so any line added or removed in this run renumbers the rest.
            /// </summary>
            NovelleDirectory,
            OpenDirectory,
            Moodle,     //Added here to start the grouping of Learning Management Systems
            
            OxfordEnglishDictionary, 
            InfosnapEnrollment,
            
            /// <summary>
            /// This member is explicit at 66, and the block below drops back to 61 through 64;
            /// explicit values may appear in any order as long as none repeats.
            /// </summary>
            Naviance = 66,
            
            // Apps   
            Aperture = 61,
            LightRoom = 62,
            Picassa = 63,
            iPhoto = 64,
            
            FacebookFanPage = 68,
            /// <summary>
            /// This member has no value and so is 69, one more than the 68 above. Because 70 is
            /// held by a member further down, raising 68 by one would give two names the value 70
            /// without any compile error.
            /// </summary>
            Exchange,  
            Veracross = 71,
            PCR = 76,
            
            NetDirectories = 70,
            Wikispaces = 72,
            Wordpress = 73, 

            WebServiceApi = 75,

            Domino = 77,            
            Brightcove = 78,
            GoogleApps = 79,

            MagnusHealth = 81,
            
            SchoolVolunteer = 82,
            
            FireSign = 83,
            Evertrue = 84,
            PTCWizard = 85,
            ProofGroup = 86,
            CareFlow = 87,
            Connect5 = 89,
            /// <summary>
            /// This member has no value and so is 90, one more than the 89 above, and 91 is the
            /// next explicit id.
            /// </summary>
            Vidigami,

            GoogleCalendar = 91,
            FACTS = 92,
            WHPlugin = 93,
            SBStandalone = 94,
            ConnectEE = 95,
            BBPS = 96,
            ICalImport = 97,
            OCC = 98,
            
            
            //For Executing Unit Tests where we want to simulate vendor hit
            TestVendorSucceed = 100000,
            TestVendorFail = 200000,
            /// <summary>
            /// From here most entries are aliases that reuse the values of members declared above
            /// or below, so they add no ids, and Enum.ToString on such a value may print the alias
            /// instead.
            /// </summary>
            EEConnect = ConnectEE,
            Educationeditor = ConnectEE,
            GoogleDrive = 99,
            Google = GoogleApps,
            CCLA_SSO = 100,
            VERACROSS = Veracross,
            SENIORWEB = SeniorSystems,
            NONE = None,
            Sapphire = 101,
            PowerSchools_IC = 102,
            PCR_Inc = PCR,
            SENIOR_SYSTEMS = SeniorSystems,
            VERACROSS_HOP = Veracross,
            V5_PCR = PCR,
            LDAPEDIR = NovelleDirectory,
            LDAPDOMINO = Domino,
            /// <summary>
            /// LDAPGENERIC refers to Novell before its declaration, which C# permits for constants,
            /// so it takes 103.
            /// </summary>
            LDAPGENERIC = Novell,
            Edirectory = NovelleDirectory,
            /// <summary>
            /// Novell at 103 is the highest real id; 99 through 102 are the other new numbers in
            /// this tail.
            /// </summary>
            Novell = 103,
            na = None,
            BrightcoveIds = Brightcove,
            brightcove = Brightcove
        } /* As the list of vendors increases we need to make sure that it doesn't overlap with other platform content providers etc. It's best if we keep all paltform ids to a unique range */
        public enum IntgVendorCategory
        {
            /// <summary>
            /// Category ids are explicit with gaps, leaving 3, 5, 10, 11, 14 and 15 unused; none is
            /// 0.
            /// </summary>
            LibraryResources = 1,
            Academics = 2,
            Data = 4,
            Athletics = 6,
            SchoolCustom = 7,
            CallDialer = 8,
            Content = 9,
            LDAPAuthentication = 12,
            CustomerFeedback = 13,
            Forms = 16,
            SIS = 17,
            Mobile = 18, 
            AlumniCommunities = 19
        }
        /// <summary>
        /// Type of layout - used in Layout and Setting tables
        /// </summary>
        public enum LayoutTypeEnum
        {
            /// <summary>
            /// Values start at 1 with no gaps to 5, so zero names no layout type.
            /// </summary>
            Site = 1,
            ApplicationTask = 2,
            Portal = 3,
            ContentPage = 4,
            Content = 5
        }

        public enum LevelOrganizeBy
        {
            /// <summary>
            /// NotApplicable is 0, so it is the default.
            /// </summary>
            NotApplicable = 0,
            ByDepartment = 1,
            ByGrade = 2
        }
        
        public enum LogActionTypeEnum
        {
            /// <summary>
            /// DB and MSMQ below are aliases of Database 1 and MessageQ 2.
            /// </summary>
            None = 0,
            Database = 1,
            MessageQ = 2,
            Custom = 3,
            DB = Database,
            MSMQ = MessageQ
        }
        public enum LogTypeEnum
        {
            /// <summary>
            /// Only some members have values, and the rest count up. Podium is 1, SillLog through
            /// Apptegic take 7 to 12, App is set to 13, which matches that count, and Api, Page and
            /// Mobile take 14, 15 and 16.
            /// </summary>
            ExceptionLog = 0,
            Podium,
            Omniture = 2,
            UserLogin = 3,
            DirectorySearch = 4,
            SecurityLog = 5,
            GoogleAnalytics = 6,
            SillLog,
            BLLog,
            APILogin,
            HubSpot,
            VisiStat,
            Apptegic,
            App = 13,
            Api,
            Page,
            Mobile,
            /// <summary>
            /// BL, Security, DataAccessException and Exceptions alias 8, 5, 0 and 0, so three names
            /// share 0, the default.
            /// </summary>
            BL = BLLog,
            Security = SecurityLog,
            DataAccessException = ExceptionLog,
            Exceptions = ExceptionLog
        }
        
        public enum MentorMemberLevelEnum
        {
           /// <summary>
           /// Mentee is 0, so an unset level reads as Mentee.
           /// </summary>
           Mentee = 0,
           Mentor = 1
        }

        public enum MessEnum
        {
          /// <summary>
          /// Codes run 0 to 8; Required is 0 and so is what a zero-initialized field holds.
          /// </summary>
          Required =0,
          InvalidDate=1,
          ConfirmNotEqualNew=2,
          OldPasswordNotExists=3,
          InvalidURL=4,
          InvalidEmail=5,
          InvalidCreditCard=6,
          InvalidZIP=7,
          InvalidPhone=8
        }

        /// <summary>
        /// Enumeration for notification actions in the table cnNotifyAction.  The key field
        ///  for the table is a unique id which should be kept consistent with the action
        ///  name in order to have a durable join between a record in the notification table
        ///  and an entry in this Enumeration.
        /// </summary>        
        public enum NotificationAction
        {
            /// <summary>
            /// Ids are explicit, not in declaration order: NewClassNote is 31 though it sits after
            /// 2, and 30 and 40 are unused, so a new action must pick a number not already listed.
            /// </summary>
            OnlineDonation = 1,
            ClassnoteAdded = 2,
            NewClassNote = 31,
            AgentLetterAdded = 3,

            /// <summary>
            /// Profile Update applies to three different notifications:
            /// -- Updating a parent or alumni profile
            /// -- Updating a parent
            /// -- Updating a parent
            /// </summary>
            ProfileUpdate = 4,

            Password = 5,
            CustomForm = 6,
            AdmissionInquiry = 7,
            StorePurchaseCredit = 8,
            Comment = 9,

            /// <summary>
            /// Currently not used 
            /// </summary>
            StorePurchaseCheck = 10,
            NewsCommentSubmitted = 11,
            ProfessionalMentorRegistrationSubmitted = 12,
            ProfessionalMenteeRegistrationSubmitted = 13,
            UniversityMentorRegistrationSubmitted = 14,
            UniversityMenteeRegistrationSubmitted = 15,
            ProfessionalMentorRegistrationConfirm = 16,
            ProfessionalMenteeRegistrationConfirm = 17,
            UniversityMentorRegistrationConfirm = 18,
            UniversityMenteeRegistrationConfirm = 19,
            ProfessionalMentorRegistrationApproved = 20,
            ProfessionalMenteeRegistrationApproved = 21,
            UniversityMentorRegistrationApproved = 22,
            UniversityMenteeRegistrationApproved = 23,
            ProfessionalMentorRegistrationDenied = 24,
            ProfessionalMenteeRegistrationDenied = 25,
            UniversityMentorRegistrationDenied = 26,
            UniversityMenteeRegistrationDenied = 27,
            EventRegistration = 28,
            EventRegistrationProcessed = 29,
            AdmissionsEmail = 32,
            CommunityGroupProposed = 33,
            CommunityGroupInvitation = 34,
            CommunityGroupDeclined = 35,
            CommunityGroupApproved = 36,
            CommunityGroupMembershipDeclined = 37,
            Username = 38,
            UserLockedOut = 39,

            /// <summary>
            /// Announcement Posted is tied to AthleticScheduleAnnouncement.
            /// </summary>
            AnnouncementPosted = 41,
            GameAdded = 42,
            GameChanged = 43,
            GameReminder = 44,
            GameResultPosted = 45,
            GameSchedulePublished = 46,
            PracticeAdded = 47,
            PracticeChanged = 48,
            PracticeReminder = 49,
            PracticeSchedulePublished = 50,
            StorePurchaseStudentAccount = 51,
            StorePurchasePickup = 52,
            NewsPosted = 53,
            AssignmentAdded = 54,
            AssignmentEdited = 55,
            InboxMessageReceived = 56,

            /// <summary>
            /// 57 - 65 are onBoard Notification Codes added for onBoard V2
            /// </summary>
            OnlineApplicationSubmitted = 57,
            SendOnBoardOfficialNotesEmail = 58,
            NewAccountCreated = 59,
            CandidateAssigned = 60,
            PasswordURL = 61,
            OnlineContractSubmitted = 62,
            OnlineContractProcessed = 63,
            onBoardInquirySubmitted = 64,

            SchoolFormSubmitted = 65,
            OnlineContractReminder=66,
            SchoolFormReminder = 67,
            /// <summary>
            /// SFISent and ContractDue alias 64 and 66, so they compare equal to those members, and
            /// a switch cannot list both names of one value as separate cases.
            /// </summary>
            SFISent = onBoardInquirySubmitted,
            ContractDue = OnlineContractReminder,
            /// <summary>
            /// Payment notifications take 68 to 71, continuing after 67.
            /// </summary>
            PaymentNotificationEvent = 68,
            PaymentNotificationDF = 69,
            PaymentNotificationVolunteer = 70,
            PaymentNotificationAPP2 = 71
        }

        public enum NotificationType
        {
          /// <summary>
          /// The base types are 1 to 5; the three names at the end alias 2, 1 and 4.
          /// </summary>
          Administration =1,
          Confirmation = 2,
          DataPush = 3,
          Email =4,
          MyNotifications = 5,
          SFISentMessage = Confirmation,
          SFIReceivedMessage = Administration,
          ContractExpireReminder = Email
        }

        public enum PodiumFrontEndStatuses
        {
            /// <summary>
            /// Active is 0, so a zero-initialized status reads as Active rather than Inactive.
            /// </summary>
            Active = 0, 
            Inactive = 1,
            Unavailable = 2
        }

        public enum PortalMenuDisplayModeEnum  
        {                
            /// <summary>
            /// Dropdown is 0, so it is the default display mode.
            /// </summary>
            Dropdown = 0,
            Tabs = 1            
        }

        public enum ProfileChangeReport
        {
            /// <summary>
            /// Only User has a value; the rest count up, ending with UserAll at 5.
            /// </summary>
            User = 0,
            UserAndPhone,
            UserAndAddress,
            UserAndEducation,
            UserAndOccupation,
            UserAll
        }

        public enum PropertyComparison
        {
            /// <summary>
            /// NotSet is -1 and the next three count up from it: Equal 0, NotEqual 1,
            /// ContainsNonPrimitives 2. The aliases after them reuse those numbers (Unknown and
            /// AllowReflectionToContinue 2, UNINITIALIZED -1, FirstIsEqual 1, AllIsEqual 0), so
            /// default(PropertyComparison) is Equal.
            /// </summary>
            NotSet = -1,
            Equal,
            NotEqual,
            ContainsNonPrimitives,
            Unknown = ContainsNonPrimitives,
            UNINITIALIZED = NotSet,
            FirstIsEqual = NotEqual,
            AllowReflectionToContinue = ContainsNonPrimitives,
            AllIsEqual = Equal
        }

        /// <summary>
        /// Search fields for Inquiry Match Form — which is not really a form
        /// </summary>
        public enum SearchFields
        {
            /// <summary>
            /// Ids run 1 to 26 but skip 20.
            /// </summary>
            firstname = 1,
            lastname = 2,
            maiden = 3,
            gradyear = 4,
            email = 5,
            city = 6,
            state = 7,
            province = 8,
            zip = 9,
            country = 10,
            region = 11,
            note = 12,
            business = 13,
            occupation = 14,
            industry = 15,
            university = 16,
            major = 17,
            advice = 18,
            prof_degree = 19,
            occupation_group = 21,
            industry_group = 22,
            university_group = 23,
            degree_group = 24,
            employment_status = 25,
            major_group = 26
        }

        public enum StoreCartType
        {
            /// <summary>
            /// ShoppingCart is 0, so it is the default cart type.
            /// </summary>
            ShoppingCart = 0,
            ReservationPeriodShoppingCart = 1
        }

        public enum StoreProductPublishOption
        {
            /// <summary>
            /// NotPublished is 0, so a product whose option is never set reads as unpublished.
            /// </summary>
            NotPublished = 0,
            PubPublic = 1,
            PubPrivate = 2,
            ByReservation = 3
        }

        public enum StoreProductShippingOption
        {
            /// <summary>
            /// ShipOnly is 0 and the default, and Pickup and Ship below alias PickupOnly 1 and
            /// ShipOnly 0.
            /// </summary>
            ShipOnly = 0,
            PickupOnly = 1,
            PickupShip = 2,
            Pickup = PickupOnly,
            Ship = ShipOnly
        }

        public enum StoreResFeeTypeEnum
        {
            /// <summary>
            /// None is 0, so an unset fee type reads as no fee.
            /// </summary>
            None = 0,
            Percentage = 1,
            FlatRate = 2
        }

        public enum StudentMedicationDosageFrequencies
        {
            /// <summary>
            /// EveryDay is 0, so it is the default frequency.
            /// </summary>
            EveryDay = 0,
            AsNeeded = 1,
            SpecificDays = 2
        }

        public enum TaskNavLocationEnum
        {
            /// <summary>
            /// Explicit ids skip 2 and 4; None is 0.
            /// </summary>
            None = 0,
            Role = 1,
            UserNavLower = 3,
            UserNavLowerFooter = 5,
            UserNavUpper = 6
        }

        public enum TaskTypeEnum
        {
            /// <summary>
            /// Ids skip 5 after CustomWeb, and zero names no task type.
            /// </summary>
            Application = 1,
            Content = 2,
            Portal = 3,
            CustomWeb = 4,
            PageEngine = 6
        }

        /// <summary>
        /// enum for user email validation
        /// </summary>
        public enum TokenPart
        {
            /// <summary>
            /// No values are given, so UserID is 0 and SchoolName is 1.
            /// </summary>
            UserID, 
            SchoolName
        }
        public enum TransferSchoolType
        {
            /// <summary>
            /// School types run 1 to 6, so 0 names none.
            /// </summary>
            Private = 1,

            Public = 2,
            
            Home = 3,

            International = 4,

            Charter = 5,

            Parochial = 6
        }
    }
}
