/*
 * Login log messages that stamp their creation time and pick their MqLabels label in the
 * constructor; the API variant runs the base constructor first, then replaces LoginLog with
 * APILoginLog and adds a school name.
 */
using System;

namespace quateBex.nLog
{
    [Serializable]
    public class cLoginLogMessage : BaseLogMessage
    {
        int _school_id;
        int _user_id;
        int _result;
        string _user_name;
        string _password;
        string _ip;
        DateTime _log_date;

        public cLoginLogMessage()
        {
            // Local time at construction; callers may overwrite it through log_date.
            _log_date = DateTime.Now;
            _mqLabel = MqLabels.LoginLog;
        }

        public int school_id { get { return _school_id; } set { _school_id = value; } }
        public int user_id { get { return _user_id; } set { _user_id = value; } }
        public int result { get { return _result; } set { _result = value; } }
        public string user_name { get { return _user_name; } set { _user_name = value; } }
        /// <summary>
        /// The setter discards its value and _password is never assigned here, so password always
        /// reads null.
        /// </summary>
        public string password { get { return _password; } set { } }
        public string ip { get { return _ip; } set { _ip = value; } }
        public DateTime log_date { get { return _log_date; } set { _log_date = value; } }
    }

    [Serializable]
    public class cAPILoginLogMessage : cLoginLogMessage
    {
        public cAPILoginLogMessage()
        {
            _mqLabel = MqLabels.APILoginLog;
        }
        string _school_name;
        public string school_name { get { return _school_name; } set { _school_name = value; } }
    }
}
