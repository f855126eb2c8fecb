/*
 * A data-contract record of one audited field change on a user: the user and key, the field name,
 * the values before and after, when it changed, and handled and downloaded flags. Every property
 * carries a DataMember attribute for serialization with an empty namespace. All except HostId also
 * carry a DALColumn name, which is used when reader rows are mapped. UserAuditLogGet checks its
 * filters in turn and throws cBLException on the first one that fails. It then hands the filters
 * to the school's provider and maps every returned row into a UserAudit list. Unlike the other
 * types here, this class does not derive from BaseObj.
 */
using System;
using System.Collections.Generic;

namespace sellaRel.nUserManagement
{
    using System;
    using System.Collections.Generic;

    using System.Runtime.Serialization;

    using sellaRel;
    using quateBex;
    using quateBex.nBusObjInterfaces.nUserManagement;
    using quateBex.nDalInterfaces;
    using clEnum.cEnum;
    using sellaRel.nBlExceptions;

    [System.Runtime.Serialization.DataContractAttribute(Namespace = "")]
    public class UserAudit
    {
        private string _hostId;

        private int _userId;

        private int _primaryKey;

        private string _fieldName;

        private string _sourceBefore;

        private string _sourceAfter;

        private DateTime _changeDate;

        private bool _handledInd;

        /// <summary>
        /// Set explicitly to false, which is the same as the bool default.
        /// </summary>
        private bool _downloadedInd = false;

        [System.Runtime.Serialization.DataMemberAttribute()]
        public string HostId
        {
            get
            {
                return this._hostId;
            }
            set
            {
                this._hostId = value;
            }
        }

        /// <summary>
        /// The user id is read from a column named whid, not user_id.
        /// </summary>
        [quateBex.DALColumn("whid")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int UserId
        {
            get
            {
                return this._userId;
            }
            set
            {
                this._userId = value;
            }
        }

        [quateBex.DALColumn("primary_key")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PrimaryKey
        {
            get
            {
                return this._primaryKey;
            }
            set
            {
                this._primaryKey = value;
            }
        }

        [quateBex.DALColumn("field_name")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string FieldName
        {
            get
            {
                return this._fieldName;
            }
            set
            {
                this._fieldName = value;
            }
        }

        [quateBex.DALColumn("source_before")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SourceBefore
        {
            get
            {
                return this._sourceBefore;
            }
            set
            {
                this._sourceBefore = value;
            }
        }

        [quateBex.DALColumn("source_after")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string SourceAfter
        {
            get
            {
                return this._sourceAfter;
            }
            set
            {
                this._sourceAfter = value;
            }
        }

        [quateBex.DALColumn("change_date")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime ChangeDate
        {
            get
            {
                return this._changeDate;
            }
            set
            {
                this._changeDate = value;
            }
        }

        [quateBex.DALColumn("handled_ind")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool HandledInd
        {
            get
            {
                return this._handledInd;
            }
            set
            {
                this._handledInd = value;
            }
        }

        [quateBex.DALColumn("downloaded")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DownloadedInd
        {
            get
            {
                return this._downloadedInd;
            }
            set
            {
                this._downloadedInd = value;
            }
        }

        /// <summary>
        /// Nothing reaches the database until every check passes. roleId and baseRoleId are strings
        /// passed through unchanged, as are the two flags and report.
        /// </summary>
        public static List<UserAudit> UserAuditLogGet(int schoolId
                                                , string roleId
                                                , string baseRoleId
                                                , DateTime startDate
                                                , DateTime endDate
                                                , bool downloadInd
                                                , bool handleInd
                                                , int report)
        {
            // The call fails only when both role strings are null or empty; either one alone is
            // enough.
            if (string.IsNullOrEmpty(roleId)
               && string.IsNullOrEmpty(baseRoleId))
                throw new cBLException("roleId or baseRoleId must be not null", ExceptionCode.LogicalError);

            if (string.IsNullOrEmpty(startDate.ToString()))
                throw new cBLException("startDate must be included", ExceptionCode.LogicalError);

            if (string.IsNullOrEmpty(endDate.ToString()))
                throw new cBLException("endDate must be included", ExceptionCode.LogicalError);

            // Equal dates pass and give a zero-length span.
            if (startDate > endDate)
                throw new cBLException("endDate must be after startDate", ExceptionCode.InvalidValue);

            // ts.Days counts whole days only, so a span of 365 days and 23 hours still passes.
            // Dates 366 days apart fail with InvalidValue.
            TimeSpan ts = endDate - startDate;
            if (ts.Days > 365)
                throw new cBLException("startDate and endDate must be with 1 year.", ExceptionCode.InvalidValue);
            

            // schoolId is used twice: to choose the provider, and as the first query argument.
            List<UserAudit> result = cCBO.FillList<UserAudit>(
                DbProviderFactory.GetDbProvider(schoolId).UserAuditLogGet(schoolId
																		, roleId
                                                                        , baseRoleId, startDate
                                                                        , endDate
                                                                        , downloadInd
                                                                        , handleInd
                                                                        , report));
            return result;
        }
    }
}
