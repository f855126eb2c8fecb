/*
 * Describes a learning-profile form as a row-mapped object: its type, order, name, status, dates,
 * author and permission flags. Two static methods load such forms. Each method logs a View action,
 * casts the school's data provider to IDbDataProviderForLearningProfile, and lets cCBO fill
 * objects from what the provider returns. Setters only store values, and nothing here saves a
 * form.
 */
using quateBex;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using clEnum;

namespace sellaRel.nLearningProfile
{
    public class LearningProfileForm : BaseObj
    {
        private int _formId;
        [DataMember]
        [DALColumn("form_id", typeof(int))]
        public int FormId
        {
            get { return this._formId; }
            set { this._formId = value; }
        }
        /// <summary>
        /// Nullable, unlike FormId, so a form can be held without an instance id.
        /// </summary>
        private int? _formInstanceId;
        [DataMember]
        [DALColumn("form_instance_id", false, typeof(int))]
        public int? FormInstanceId
        {
            get { return this._formInstanceId; }
            set { this._formInstanceId = value; }
        }

        private int _formTypeId;
        [DataMember]
        [DALColumn("form_type_id", typeof(int))]
        public int FormTypeId
        {
            get { return this._formTypeId; }
            set { this._formTypeId = value; }
        }

        private int _sortOrder;
        [DataMember]
        [DALColumn("sort_order", typeof(int))]
        public int SortOrder
        {
            get { return this._sortOrder; }
            set { this._sortOrder = value; }
        }

        /// <summary>
        /// The property name differs from its column: the value is read from short_description.
        /// </summary>
        private string _formName;
        [DataMember]
        [DALColumn("short_description", typeof(string))]
        public string FormName
        {
            get { return this._formName; }
            set { this._formName = value; }
        }

        private bool _canDelete;
        [DataMember]
        [DALColumn("can_delete", typeof(bool))]
        public bool CanDelete
        {
            get { return this._canDelete; }
            set { this._canDelete = value; }
        }

        private byte _statusInd;
        [DataMember]
        [DALColumn("status_ind", typeof(byte))]
        public byte StatusInd
        {
            get { return this._statusInd; }
            set { this._statusInd = value; }
        }

        private bool _approvalRequired;
        [DataMember]
        [DALColumn("approval_required", typeof(bool))]
        public bool ApprovalRequired
        {
            get { return this._approvalRequired; }
            set { this._approvalRequired = value; }
        }

        private bool _canInactivate;
        [DataMember]
        [DALColumn("can_inactivate", typeof(bool))]
        public bool CanInactivate
        {
            get { return this._canInactivate; }
            set { this._canInactivate = value; }
        }

        private DateTime _activeBeginDate;
        [DataMember]
        [DALColumn("active_begin_date", typeof(DateTime))]
        public DateTime ActiveBeginDate
        {
            get { return this._activeBeginDate; }
            set { this._activeBeginDate = value; }
        }

        /// <summary>
        /// Non-nullable here, while FormInstance holds ActiveEndDate as DateTime?, so this type
        /// cannot represent a missing end date as null.
        /// </summary>
        private DateTime _activeEndDate;
        [DataMember]
        [DALColumn("active_end_date", typeof(DateTime))]
        public DateTime ActiveEndDate
        {
            get { return this._activeEndDate; }
            set { this._activeEndDate = value; }
        }

        private string _author;
        [DataMember]
        [DALColumn("author", typeof(string))]
        public string Author
        {
            get { return this._author; }
            set { this._author = value; }
        }


        #region Static

        /// <summary>
        /// Returns every form the provider yields for the given formTypeId and statusInd filters.
        /// loggedInUserId is used only for the log entry. The cast throws InvalidCastException if
        /// the school's provider does not implement IDbDataProviderForLearningProfile. statusInd is
        /// passed as an int, although the StatusInd property is a byte.
        /// </summary>
        public static List<LearningProfileForm> FormList(int schoolId, int loggedInUserId, int formTypeId, int statusInd)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "LearningProfileForm.FormList", cEnum.ActionType.View);
            List<LearningProfileForm> out_lOut = cCBO.FillList<LearningProfileForm>(((quateBex.nDalInterfaces.IDbDataProviderForLearningProfile)DbProviderFactory.GetDbProvider(schoolId)).FormList(formTypeId, statusInd));
            return out_lOut;
        }

        /// <summary>
        /// Fetches one form for userId and the given form and instance ids through FillType, which
        /// builds a single object instead of a list. As in FormList, loggedInUserId only feeds the
        /// log.
        /// </summary>
        public static LearningProfileForm FormUserDetail(int schoolId, int loggedInUserId, int userId, int formId, int formInstanceId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "LearningProfileForm.FormUserDetail", cEnum.ActionType.View);
            LearningProfileForm out_o = cCBO.FillType<LearningProfileForm>(((quateBex.nDalInterfaces.IDbDataProviderForLearningProfile)DbProviderFactory.GetDbProvider(schoolId)).FormUserDetail(userId, formId, formInstanceId));
            return out_o;
        }
        #endregion

    }
}
