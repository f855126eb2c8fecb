/*
 * Carries one recipient's name, salutation and send-date values used to personalise a message, and
 * loads them from the school's database. Each property's DALColumn attribute names the result
 * column it is tied to. Both static lookups ask DbProviderFactory for the given school's provider,
 * run the placeholder query keyed either by user or by send, and return whatever cCBO.FillType
 * builds from that result. The class keeps no state between calls.
 */
using System;
using clEnum;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nPushpage
{
    public class cPlaceholderData
    {
        #region Data members

        private string _Greeting;
        private string _FirstName;
        private string _LastName;
        private string _MiddleName;
        private string _Nickname;
        private string _GradYear;
        private string _Prefix;
        private string _Suffix;
        private string _MaidenName;
        private string _InformalSalutation;
        private string _FormalSalutation;
        /// <summary>
        /// Nullable so the object can express an absent send date; a plain DateTime would default
        /// to DateTime.MinValue instead.
        /// </summary>
        private DateTime? _SentDate;

        #endregion

        #region Properties

        [quateBex.DALColumn("greeting")]
        public string Greeting
        {
            get { return _Greeting; }
            set { _Greeting = value; }
        }

        [quateBex.DALColumn("firstname")]
        public string FirstName
        {
            get { return _FirstName; }
            set { _FirstName = value; }
        }

        [quateBex.DALColumn("lastname")]
        public string LastName
        {
            get { return _LastName; }
            set { _LastName = value; }
        }

        [quateBex.DALColumn("middlename")]
        public string MiddleName
        {
            get { return _MiddleName; }
            set { _MiddleName = value; }
        }

        [quateBex.DALColumn("nickname")]
        public string Nickname
        {
            get { return _Nickname; }
            set { _Nickname = value; }
        }

        [quateBex.DALColumn("grad_year")]
        public string GradYear
        {
            get { return _GradYear; }
            set { _GradYear = value; }
        }

        [quateBex.DALColumn("prefix")]
        public string Prefix
        {
            get { return _Prefix; }
            set { _Prefix = value; }
        }

        [quateBex.DALColumn("suffix")]
        public string Suffix
        {
            get { return _Suffix; }
            set { _Suffix = value; }
        }

        [quateBex.DALColumn("maidenname")]
        public string MaidenName
        {
            get { return _MaidenName; }
            set { _MaidenName = value; }
        }

        [quateBex.DALColumn("informal_salutation")]
        public string InformalSalutation
        {
            get { return _InformalSalutation; }
            set { _InformalSalutation = value; }
        }

        [quateBex.DALColumn("formal_salutation")]
        public string FormalSalutation
        {
            get { return _FormalSalutation; }
            set { _FormalSalutation = value; }
        }

        [quateBex.DALColumn("sent_date")]
        public DateTime? SentDate
        {
            get { return _SentDate; }
            set { _SentDate = value; }
        }



        #endregion

        #region static methods

        /// <summary>
        /// Looks up by numeric user ID. SchoolID only selects which provider runs the query and is
        /// not passed on to it.
        /// </summary>
        public static cPlaceholderData PlacehholderDataGet(int SchoolID, int UserID)
        {
            return cCBO.FillType<cPlaceholderData>
                (DbProviderFactory.GetDbProvider(SchoolID).PushpagePlaceholdDataGet(UserID));

        }
        /// <summary>
        /// Overload keyed by a send's Guid instead of a user ID. The compiler picks it when the
        /// second argument is a Guid, and it calls the provider method of the same name with that
        /// Guid.
        /// </summary>
        public static cPlaceholderData PlacehholderDataGet(int SchoolID, Guid SendID)
        {
            return cCBO.FillType<cPlaceholderData>
                (DbProviderFactory.GetDbProvider(SchoolID).PushpagePlaceholdDataGet(SendID));

        }

        #endregion

        // Members that only cPlaceholderData.2.cs had (that copy stays out of the build).
        public cPlaceholderData()
        {

        }
    }
}
