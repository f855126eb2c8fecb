/*
 * Holds one subscriber of a notification action: user ID, name, email, number, option type and
 * category. Its one lookup, NotificationSubscribersGet, gets the subscribers for an action through
 * the school's IDbDataProviderForNotification and maps them with cCBO.FillList.
 */
using System.Collections.Generic;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nNotification
{
    public class cNotificationSubscriber : BaseObj
    {
        #region Constructors

        public cNotificationSubscriber()
        { }

        #endregion Constructors

        #region Details

        private int _UserID;

        [DALColumn("user_id")]
        public int UserID
        {
            get { return _UserID; }
            set { _UserID = value; }
        }

        private string _FirstName;

        public string FirstName
        {
            get { return _FirstName; }
            set { _FirstName = value; }
        }

        private string _LastName;

        public string LastName
        {
            get { return _LastName; }
            set { _LastName = value; }
        }

        private string _Email;

        public string Email
        {
            get { return _Email; }
            set { _Email = value; }
        }

        private string _Number;

        public string Number
        {
            get { return _Number; }
            set { _Number = value; }
        }

        private string _OptionType;

        [DALColumn("option_type")]
        public string OptionType
        {
            get { return _OptionType; }
            set { _OptionType = value; }
        }

        /// <summary>
        /// Is tagged with the column my_category, not category.
        /// </summary>
        private string _Category;

        [DALColumn("my_category")]
        public string Category
        {
            get { return _Category; }
            set { _Category = value; }
        }

        #endregion Details

        #region Lookup Methods

        /// <summary>
        /// Resolves the provider from SchoolID and passes ActionID and viewer to it unchanged;
        /// nothing here checks viewer.
        /// </summary>
        public static List<cNotificationSubscriber> NotificationSubscribersGet(int SchoolID, int ActionID, int viewer)
        {
            List<cNotificationSubscriber> l = cCBO.FillList<cNotificationSubscriber>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(SchoolID)).NotificationSubscribersGet(ActionID, viewer));
            return l;
        }
        #endregion Lookup Methods

    }
}
