/*
 * Holds one notification option record: action option, option type, reminder time and value, user,
 * option value and description. Static lookups and one instance save all go through the school's
 * IDbDataProviderForNotification, and the lookups map results with cCBO.FillList.
 * FindSelectedOption wraps a reference option and offers two predicates for searching option
 * lists.
 */
using System;
using System.Collections.Generic;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nNotification;
using clEnum;

namespace sellaRel.nNotification
{
    [Serializable]
    public class cNotificationOption : BaseObj, iNotificationOption
    {
        private Int32 _action_option_id;
        public Int32 action_option_id
        {
            get { return _action_option_id; }
            set { _action_option_id = value; }
        }

        private Int32 _option_type_id;
        public Int32 option_type_id
        {
            get { return _option_type_id; }
            set { _option_type_id = value; }
        }

        private string _option_type;
        public string option_type
        {
            get { return _option_type; }
            set { _option_type = value; }
        }

        private string _reminder_time;
        public string reminder_time
        {
            get { return _reminder_time; }
            set { _reminder_time = value; }
        }

        private Int32 _reminder_value;

        public Int32 reminder_value
        {
            get { return _reminder_value; }
            set { _reminder_value = value; }
        }
        
        private string _options;
        public string options
        {
            get { return _options; }
            set { _options = value; }
        }

        private Int32 _user_id;
        public Int32 user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        private Int32 _option_value;
        public Int32 option_value
        {
            get { return _option_value; }
            set { _option_value = value; }
        }

        private string _option_description;
        public string option_description
        {
            get { return _option_description; }
            set { _option_description = value; }
        }

        /// <summary>
        /// Wraps the option to compare against and exposes MatchOne and MatchTwo as Predicate
        /// delegates, ready for List.Find, Exists or FindAll. The parameterless constructor leaves
        /// value null, so an option must be supplied before either predicate runs, or it throws
        /// NullReferenceException.
        /// </summary>
        public class FindSelectedOption
        {
            private cNotificationOption value;
            public Predicate<cNotificationOption> MatchOne;
            public Predicate<cNotificationOption> MatchTwo;

            public FindSelectedOption()
            {
                MatchOne = new Predicate<cNotificationOption>(_MatchOne);
                MatchTwo = new Predicate<cNotificationOption>(_MatchTwo);
            }

            public FindSelectedOption(cNotificationOption o)
            {
                MatchOne = new Predicate<cNotificationOption>(_MatchOne);
                MatchTwo = new Predicate<cNotificationOption>(_MatchTwo);
                value = o;
            }

            /// <summary>
            /// Requires both action_option_id and option_value to match. With value {4, 2}, an
            /// option {4, 3} fails here but passes MatchTwo.
            /// </summary>
            private bool _MatchOne(cNotificationOption o)
            {
                if (value.action_option_id == o.action_option_id && value.option_value == o.option_value)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// Matches on action_option_id alone, so any option value under the same action option
            /// counts.
            /// </summary>
            private bool _MatchTwo(cNotificationOption o)
            {
                if (value.action_option_id == o.action_option_id)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Lists options for ActionID, resolving the provider from SchoolID.
        /// </summary>
        public static List<cNotificationOption> NotificationOptionsView(int SchoolID, int ActionID)
        {
            List<cNotificationOption> l = cCBO.FillList<cNotificationOption>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(SchoolID)).NotificationOptionView(ActionID));
            return l;
        }

        /// <summary>
        /// Takes only the school ID, so whatever filtering happens is left to the provider.
        /// </summary>
        public static List<cNotificationOption> NotificationOptionsReminder(int schoolID)
        {
            List<cNotificationOption> l = cCBO.FillList<cNotificationOption>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(schoolID)).NotificationOptionsReminder());
            return l;
        }

        /// <summary>
        /// Passes this object to the provider; school_id must be set, since its Value picks the
        /// provider.
        /// </summary>
        public void NotificationOptionsSave()
        {
            ((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(school_id.Value)).NotificationOptionsSave(this);
        }

        public static List<cNotificationOption> NotificationOptionsUserView(int SchoolID, int ActionID, int UserID)
        {
            List<cNotificationOption> l = cCBO.FillList<cNotificationOption>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(SchoolID)).NotificationOptionUserView(ActionID, UserID));
            return l;
        }

        /// <summary>
        /// ContentID is a cEnum.ContentEnum handed to the provider as given.
        /// </summary>
        public static List<cNotificationOption> NotificationOptionsCategory(int SchoolID, int UserID, cEnum.ContentEnum ContentID)
        {
            List<cNotificationOption> l = cCBO.FillList<cNotificationOption>(((IDbDataProviderForNotification)DbProviderFactory.GetDbProvider(SchoolID)).NotificationOptionsCategory(UserID, ContentID));
            return l;
        }
    }
}
