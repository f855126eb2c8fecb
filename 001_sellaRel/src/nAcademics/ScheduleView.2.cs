/*
 * Describes a schedule view row, with its viewer type, view id, owner and display name, and loads
 * those rows. ScheduleViewType gets the school's data provider, casts it to
 * IDbDataProviderForSchedule, calls ScheduleViewerType with the user and showid, and passes the
 * resulting reader to cCBO.FillList.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using sellaRel;
using quateBex;
using quateBex.nDalInterfaces;

namespace sellaRel.nAcademics
{
    [DataContract(Namespace = "")]
    public class ScheduleView : BaseObj
    {
        #region Member Variables
        private int _viewerType;
        private int _viewId;
        private string _scheduleOwner;
        private string _viewName;
        #endregion

        #region Properties
        [DALColumn("viewer_type")]
        [DataMember]
        public int ViewerType
        {
            get { return _viewerType; }
            set { _viewerType = value; }
        }

        [DataMember]
        [DALColumn("view_id")]
        public int ViewId
        {
            get { return _viewId; }
            set { _viewId = value; }
        }

        [DataMember]
        [DALColumn("schedule_owner")]
        public string ScheduleOwner
        {
            get { return _scheduleOwner; }
            set { _scheduleOwner = value; }
        }

        /// <summary>
        /// The property name, backing field _viewName and column show_schedule_name all differ; the
        /// serialized name is ShowScheduleName, because DataMember takes the member name.
        /// </summary>
        [DALColumn("show_schedule_name")]
        [DataMember]
        public string ShowScheduleName
        {
            get { return _viewName; }
            set { _viewName = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// The public method name differs from the provider call it makes, ScheduleViewerType;
        /// showid and loggedInUserId are passed on unchanged.
        /// </summary>
        public static List<ScheduleView> ScheduleViewType(int schoolId, int loggedInUserId, int showid)
        {
            IDbDataProviderForSchedule dataProvider = (IDbDataProviderForSchedule)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader dataReader = dataProvider.ScheduleViewerType(loggedInUserId, showid);
            cList<ScheduleView> cboList = cCBO.FillList<ScheduleView>(dataReader);
            return cboList;
        }
        #endregion

    }
}
