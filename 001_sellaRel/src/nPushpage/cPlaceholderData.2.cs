/*
 * Holds one person's name fields, salutations, graduation year and an optional sent date, fetched
 * from the pushpage provider as a single record. The two static overloads differ only in their
 * lookup key, an int UserID or a Guid SendID. Both cast the school's provider to
 * IDbDataProviderForPushpage and fill one object through cCBO.FillType. Unlike the other classes
 * here, this one does not derive from BaseObj.
 */
using System;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nPushpage
{
    public class cPlaceholderData
    {
        public cPlaceholderData()
        {

        }

        private string _Greeting;
        private string _FirstName;
        private string _LastName;
        private string _MiddleName;
        private string _Nickname;
        /// <summary>
        /// GradYear is held as a string, not a number.
        /// </summary>
        private string _GradYear;
        private string _Prefix;
        private string _Suffix;
        private string _MaidenName;
        private string _InformalSalutation;
        private string _FormalSalutation;
        /// <summary>
        /// The only nullable field. SentDate is null when no value was set, rather than
        /// DateTime.MinValue.
        /// </summary>
        private DateTime? _SentDate;


        [DALColumn("greeting")]
        public string Greeting
        {
            get
            {
                return _Greeting;
            }
            set
            {
                _Greeting = value;
            }
        }

        [DALColumn("firstname")]
        public string FirstName
        {
            get
            {
                return _FirstName;
            }
            set
            {
                _FirstName = value;
            }
        }

        [DALColumn("lastname")]
        public string LastName
        {
            get
            {
                return _LastName;
            }
            set
            {
                _LastName = value;
            }
        }

        [DALColumn("middlename")]
        public string MiddleName
        {
            get
            {
                return _MiddleName;
            }
            set
            {
                _MiddleName = value;
            }
        }

        [DALColumn("nickname")]
        public string Nickname
        {
            get
            {
                return _Nickname;
            }
            set
            {
                _Nickname = value;
            }
        }

        [DALColumn("grad_year")]
        public string GradYear
        {
            get
            {
                return _GradYear;
            }
            set
            {
                _GradYear = value;
            }
        }

        [DALColumn("prefix")]
        public string Prefix
        {
            get
            {
                return _Prefix;
            }
            set
            {
                _Prefix = value;
            }
        }

        [DALColumn("suffix")]
        public string Suffix
        {
            get
            {
                return _Suffix;
            }
            set
            {
                _Suffix = value;
            }
        }

        [DALColumn("maidenname")]
        public string MaidenName
        {
            get
            {
                return _MaidenName;
            }
            set
            {
                _MaidenName = value;
            }
        }

        [DALColumn("informal_salutation")]
        public string InformalSalutation
        {
            get
            {
                return _InformalSalutation;
            }
            set
            {
                _InformalSalutation = value;
            }
        }

        [DALColumn("formal_salutation")]
        public string FormalSalutation
        {
            get
            {
                return _FormalSalutation;
            }
            set
            {
                _FormalSalutation = value;
            }
        }

        /// <summary>
        /// Bound to sent_date, the same column name that cJobDetails binds to its non-nullable
        /// SendDate.
        /// </summary>
        [DALColumn("sent_date")]
        public DateTime? SentDate
        {
            get
            {
                return _SentDate;
            }
            set
            {
                _SentDate = value;
            }
        }
        

        /// <summary>
        /// This overload and the next keep the PlacehholderDataGet spelling. C# picks between them
        /// by whether the second argument is an int or a Guid.
        /// </summary>
        public static cPlaceholderData PlacehholderDataGet(int SchoolID, int UserID)
        {
            return cCBO.FillType<cPlaceholderData>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpagePlaceholdDataGet(UserID));
        }
        
        /// <summary>
        /// Looks the record up by the Guid SendID instead of by user ID.
        /// </summary>
        public static cPlaceholderData PlacehholderDataGet(int SchoolID, Guid SendID)
        {
            return cCBO.FillType<cPlaceholderData>(((IDbDataProviderForPushpage)DbProviderFactory.GetDbProvider(SchoolID)).PushpagePlaceholdDataGet(SendID));
        }
    }
}
