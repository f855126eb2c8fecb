/*
 * Searches a school's users by role and maps each hit onto a small record: names, graduation year,
 * display name and thumbnail file. UserGetByRole converts the graduation-year text to a number and
 * hands it, with the search text, search type and role list, to the school's provider. Every text
 * property passes its value through StringUtility.ScrubText in the setter. Values filled from the
 * reader and values set by callers are therefore both stored scrubbed.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

using quateBex;
using clEnum;
using quateBex.nDalInterfaces;
using sellaRel.nTools;

namespace sellaRel.nUserManagement
{
    /// <summary>
    /// 
    /// </summary>
    [DataContract]
    public class UserSearch : BaseObj
    {
        /// <summary>
        /// 
        /// </summary>
        [DataMember]
        [DALColumn("id")]
        public int UserId { get; set; }

        /// <summary>
        /// 
        /// </summary>
        private string _firstname = null;
        [DataMember]
        [DALColumn("firstname")]
        public string FirstName
        {
            get { return _firstname; }
            // Only the scrubbed value is stored; the raw input is never kept. The same pattern
            // repeats for every text field below.
            set { _firstname = StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// 
        /// </summary>
        private string _lastname = null;
        [DataMember]
        [DALColumn("lastname")]
        public string LastName
        {
            get { return _lastname; }
            set { _lastname = StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// 
        /// </summary>
        private string _nickname = null;
        [DataMember]
        [DALColumn("nickname")]
        public string NickName
        {
            get { return _nickname; }
            set { _nickname = StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// 
        /// </summary>
        private string _maidenname = null;
        [DataMember]
        [DALColumn("maidenname")]
        public string MaidenName
        {
            get { return _maidenname; }
            set { _maidenname = StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// 
        /// </summary>
        private string _grad_year = null;
        [DataMember]
        [DALColumn("grad_year")]
        public string GradYear
        {
            get { return _grad_year; }
            set { _grad_year = StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// 
        /// </summary>
        private string _full_name = null;
        [DataMember]
        [DALColumn("full_name")]
        public string FullNameDisplay
        {
            get { return _full_name; }
            set { _full_name = StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// 
        /// </summary>
        private string _thumb_filename = null;
        [DataMember]
        [DALColumn("thumb_filename")]
        public string ThumbFilename
        {
            get { return _thumb_filename; }
            set { _thumb_filename = StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// 
        /// </summary>
        public static List<UserSearch> UserGetByRole(int schoolId, int loggedInUserId, string SearchValue, int SearchType, string SearchRoles, string GradYear)
        {
            // Convert.ToInt32 turns null into 0 and "7" into 7. It throws FormatException on an
            // empty string or other non-numeric text, before any database call.
            int iGradYears = Convert.ToInt32(GradYear);
            IDbDataProviderForUser provider = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(schoolId);
            // The provider's reader goes straight into FillList. SearchValue, SearchType and
            // SearchRoles are forwarded as given, with no parsing here.
            List<UserSearch> result = cCBO.FillList<UserSearch>(provider.UserGetByRole(SearchValue, SearchType, SearchRoles, iGradYears));

            return result;
        }
    }
}
