/*
 * Describes one saved assignment view preset and loads presets for a user. Each property carries a
 * DALColumn attribute naming the result column it corresponds to. The two static methods share one
 * path: get the data provider for the given school, cast it to IDbDataProviderForAssignment, ask
 * it for a reader, and pass that reader to cCBO to build the objects. AssignmentViewMenuGet yields
 * a list, and AssignmentViewGet yields a single object for one preset.
 */
using System.Collections.Generic;
using System.Data;
using System.Web;
using quateBex;
using quateBex.nDalExceptions;
using quateBex.nDalInterfaces;
using quateBex.nDB;

namespace sellaRel.nAcademics
{
    public class AssignmentView : BaseObj
    {
        #region Member Variables
        private int _presetId;
        private int _userId;
        /// <summary>
        /// An int tied to the calendar column; the field name does not match the column, so trace
        /// its value by the column name.
        /// </summary>
        private int _presetName;
        private int _sortOrder;
        /// <summary>
        /// ViewByOptions has Assigned as 0, so an unset view-by reads as Assigned; GroupByOptions
        /// has no member for 0, so an unset _defaultGroupBy holds an unnamed value.
        /// </summary>
        private ViewByOptions _defaultViewBy;
        private GroupByOptions _defaultGroupBy;
        #endregion

        #region Properties
        [DALColumn("preset_id")]
        public int PresetId
        {
            get { return _presetId; }
            set { _presetId = value; }
        }

        [DALColumn("user_id")]
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        [DALColumn("calendar")]
        public int PresetName
        {
            get { return _presetName; }
            set { _presetName = value; }
        }

        [DALColumn("sort_order")]
        public int SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }

        [DALColumn("default_assign_viewby")]
        public ViewByOptions DefaultViewBy
        {
            get { return _defaultViewBy; }
            set { _defaultViewBy = value; }
        }

        [DALColumn("default_assign_groupby")]
        public GroupByOptions DefaultGroupBy
        {
            get { return _defaultGroupBy; }
            set { _defaultGroupBy = value; }
        }

        #endregion

        #region Method Functions

        public static List<AssignmentView> AssignmentViewMenuGet(int schoolId, int userId)
        {
            IDataReader reader = null;

            IDbDataProviderForAssignment dataProvider = (IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolId);
            reader = dataProvider.AssignmentViewMenuGet(userId);

            return cCBO.FillList<AssignmentView>(reader);
        }

        public static AssignmentView AssignmentViewGet(int schoolId, int userId, int presetId)
        {
            IDataReader reader = null;

            IDbDataProviderForAssignment dataProvider = (IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolId);
            reader = dataProvider.AssignmentViewGet(userId, presetId);

            return cCBO.FillType<AssignmentView>(reader);
        }

        #endregion
    

        #region Enums
        public enum ViewByOptions
        {
            Assigned = 0,
            Pending = 1,
            Due = 2,
            LongRunning = 3
        }

        public enum GroupByOptions
        {
            Assignment = 1,
            Course = 2
        }

        #endregion
    }
}
