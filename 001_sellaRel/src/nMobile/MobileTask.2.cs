/*
 * Loads the tasks the mobile site offers a given user and maps each result row onto a MobileTask.
 * Each DALColumn attribute ties a property to a column of the row. MobileTasksGet picks the
 * school's data provider, asks it for the user's rows, and has cCBO.FillList build the list.
 * IconUrl is not read from a column; it is built from IconFilename and the school_id that BaseObj
 * supplies.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Web;
using System.Web.Caching;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nMobile
{
    public class MobileTask : BaseObj
    {
        private int _taskId;
        [DALColumn("task_id")]
        public int TaskId
        {
            get { return _taskId; }
            set { _taskId = value; }
        }
        /// <summary>
        /// Nullable, so a row whose parent_task_id is null maps to null rather than to 0.
        /// </summary>
        private int? _parentTaskId;
        [DALColumn("parent_task_id")]
        public int? ParentTaskId
        {
            get { return _parentTaskId; }
            set { _parentTaskId = value; }
        }
        private string _controller;
        [DALColumn("controller")]
        public string Controller
        {
            get { return _controller; }
            set { _controller = value; }
        }
        private string _action;
        [DALColumn("action")]
        public string Action
        {
            get { return _action; }
            set { _action = value; }
        }
        private string _taskName;
        [DALColumn("task_description")]
        public string TaskName
        {
            get { return _taskName; }
            set { _taskName = value; }
        }
        private int _sortOrder;
        [DALColumn("sort_order")]
        public int SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }
        private string _iconFilename;
        [DALColumn("icon_filename")]
        public string IconFilename
        {
            get
            {
                return _iconFilename;
            }
            set { _iconFilename = value; }
        }
        /// <summary>
        /// Derived from IconFilename, with no column of its own.
        /// </summary>
        public string IconUrl
        {
            get
            {
                // For example, a school_id of 12 and an IconFilename of "home.png" give
                // "/ftpimages/12/mobile/icon/home.png". A null or empty filename gives an empty
                // string rather than a bare folder path.
                return !string.IsNullOrEmpty(this.IconFilename) ? "/ftpimages/" + this.school_id.ToString() + "/mobile/icon/" + this.IconFilename : string.Empty;
            }
        }
        private bool _masterPage;
        [DALColumn("master_page")]
        public bool MasterPage
        {
            get { return _masterPage; }
            set { _masterPage = value; }
        }
        private string _htmlText;
        [DALColumn("html_text")]
        public string HtmlText
        {
            get { return _htmlText; }
            set { _htmlText = value; }
        }
        private string _url;
        [DALColumn("url")]
        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }
        private bool _urlNewWindow;
        [DALColumn("new_window")]
        public bool UrlNewWindow
        {
            get { return _urlNewWindow; }
            set { _urlNewWindow = value; }
        }

        /// <summary>
        /// The school id selects which provider answers, and the user id is passed on to filter the
        /// tasks. The order and content of the list are whatever the provider's result holds.
        /// </summary>
        public static List<MobileTask> MobileTasksGet(int schoolId, int userId)
        {
            // The explicit cast throws InvalidCastException if the school's provider does not
            // implement IDbDataProviderForMobile.
            IDbDataProviderForMobile provider = (IDbDataProviderForMobile)DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<MobileTask>(provider.MobileTasksGet(userId));
        }
    }
}
