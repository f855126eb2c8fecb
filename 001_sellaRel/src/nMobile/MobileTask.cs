/*
 * Represents a mobile task, with its controller, action, icon and content, as returned for a
 * particular user, and loads those tasks from the school's database provider. The only derived
 * value is IconUrl, which is built from the object's school_id and IconFilename.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using clEnum;
using sellaRel.nMobile.nOld;
using System.ServiceModel.Activation;
using System.ServiceModel.Channels;
using System.Web.Hosting;
using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nMobile;



namespace sellaRel.nMobile
{
    [DataContract]
    public class MobileTask : BaseObj
    {
        [DataMember]
        [DALColumn("task_id")]
        public int TaskId { get; set; }

        /// <summary>
        /// Nullable, unlike MenuItem.ParentTaskId, so a task can carry no parent id at all.
        /// </summary>
        [DataMember]
        [DALColumn("parent_task_id")]
        public int? ParentTaskId { get; set; }

        [DataMember]
        [DALColumn("controller")]
        public string Controller { get; set; }

        [DataMember]
        [DALColumn("action")]
        public string Action { get; set; }

        [DataMember]
        [DALColumn("task_description")]
        public string TaskName { get; set; }

        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder { get; set; }

        [DataMember]
        [DALColumn("icon_filename")]
        public string IconFilename { get; set; }

        /// <summary>
        /// Empty when there is no icon file; otherwise a site-relative path under the school's
        /// ftpimages folder. For example, school 12 with cal.png gives
        /// /ftpimages/12/mobile/icon/cal.png.
        /// </summary>
        [DataMember]
        public string IconUrl
        {
            get 
            {
                if (string.IsNullOrEmpty(IconFilename))
                {
                    return string.Empty;
                }
                else
                {
                    return "/ftpimages/" + school_id.ToString() + "/mobile/icon/" + IconFilename;
                }
            }
        }

        [DataMember]
        [DALColumn("master_page")]
        public bool MasterPage { get; set; }

        [DataMember]
        [DALColumn("html_text")]
        public string HtmlText { get; set; }

        [DataMember]
        [DALColumn("url")]
        public string Url { get; set; }

        [DataMember]
        [DALColumn("new_window")]
        public bool UrlNewWindow { get; set; }

        

        /// <summary>
        /// The user id goes to the provider, which decides which tasks that user gets; the result
        /// is converted without further filtering.
        /// </summary>
        public static List<MobileTask> MobileTasksGet(int schoolId, int userId)
        {
            return FillList<MobileTask>(DbProviderFactory.GetDbProvider(schoolId).MobileTasksGet(userId));
        }

    }
}
