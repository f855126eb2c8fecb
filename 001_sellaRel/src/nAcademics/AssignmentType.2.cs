using System;
using System.Collections.Generic;
using quateBex.nDalInterfaces;
using quateBex;
using quateBex.nBusObjInterfaces.nAcademics;
using System.Runtime.Serialization;
using System.Security.Policy;



namespace sellaRel.nAcademics
{
    /// <summary>
    /// Business object representation of the Assignment_Type database table.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class AssignmentType : BaseObj, IAssignmentType
    {
        private int _assignmentTypeId;
        /// <summary>
        /// The non-null assignmentTypeId 
        /// </summary>
        [DataMember]
        public int AssignmentTypeId
        {
            get
            {
                return this._assignmentTypeId;
            }
            set
            {
                this._assignmentTypeId = value;
            }
        }

        /// <summary>
        /// The non-null assignmentTypeId 
        /// </summary>
        [DALColumn("AssignmentTypeId")]
        [DALColumn("assignment_type_id")]
        public int? TypeId {
            get
            {
                return this._assignmentTypeId;
            }
            set
            {
                this._assignmentTypeId = value.HasValue ? value.Value : 0;
            }
        }

        private string _shortDescription;
        [DALColumn("short_description")]
        [DataMember(Name = "Type")]
        [DALColumn("AssignmentType")]
        public string ShortDescription
        {
            get
            {
                return this._shortDescription;
            }
            set
            {
                this._shortDescription = value;
            }
        }

        private bool _major;
        [DataMember]
        public bool Major
        {
            get
            {
                return this._major;
            }
            set
            {
                this._major = value;
            }
        }

        private string _code;
        [DataMember]
        public string Code
        {
            get
            {
                return this._code;
            }
            set
            {
                this._code = value;
            }
        }

        private List<IAssignmentTypeSectionLink> _assignmentTypeSectionLinks;
        [DataMember]
        public List<IAssignmentTypeSectionLink> AssignmentTypeSectionLinks
        {
            get
            {
                return this._assignmentTypeSectionLinks;
            }
            set
            {
                this._assignmentTypeSectionLinks = value;
            }
        }

        private bool _usedOnAssignment;
        [DALColumn("used_on_assignment")]
        [DataMember]
        public bool UsedOnAssignment
        {
            get
            {
                return this._usedOnAssignment;
            }
            set
            {
                this._usedOnAssignment = value;
            }
        }

        private bool _usedInGradebook;
        [DataMember]
        [DALColumn("used_in_gradebook")]
        public bool UsedInGradeBook {
            get { return _usedInGradebook; }
            set { _usedInGradebook = value; }
        }

        #region Public Static Functions (The core functions of this class.)

        /// <summary>
        /// Gets all the AssignmentType records for this school.
        /// </summary>
        /// <param name="schoolId">School id for connection information.</param>
        /// <returns>A List of AssignmentType business objects.</returns>
        public static List<AssignmentType> AssignmentTypesForSchool(int schoolId)
        {
            if (schoolId > 0)
            {
                return cCBO.FillList<AssignmentType>(((IDbDataProviderForAssignmentType)DbProviderFactory.GetDbProvider(schoolId)).AssignmentTypesGet());
            }
            return new List<AssignmentType>();
        }

        /// <summary>
        /// Gets AssignmentType records for a specific section.
        /// </summary>
        /// <param name="schoolId">School id for connection information.</param>
        /// <param name="sectionId">The section to gather AssignmentTypes for.</param>
        /// <returns>A List of AssignmentType business objects.</returns>
        public static List<AssignmentType> AssignmentTypesForSection(int schoolId, int sectionId)
        {
            if (schoolId > 0 && sectionId > 0)
            {
                return cCBO.FillList<AssignmentType>(((IDbDataProviderForAssignmentType)DbProviderFactory.GetDbProvider(schoolId)).AssignmentTypeGetBySection(sectionId));
            }
            return new List<AssignmentType>();
        }

        /// <summary>
        /// Gets all the AssignmentType records for this school.
        /// </summary>
        /// <param name="schoolId">School id for connection information.</param>
        /// <returns>A List of AssignmentType business objects.</returns>
        public static List<AssignmentType> AssignmentTypesView(int schoolId)
        {
            return cCBO.FillList<AssignmentType>(((IDbDataProviderForAssignmentType)DbProviderFactory.GetDbProvider(schoolId)).AssignmentTypesView());
        }

        /// <summary>
        /// Gets a specific instance of an AssignmentType record for this school.
        /// </summary>
        /// <param name="schoolId">School id for connection information.</param>
        /// <param name="assignmentTypeId">The specific instance of AssignmentType to get.</param>
        /// <returns>An instance of AssignmentType business object.</returns>
        public static AssignmentType AssignmentTypeGet(int schoolId, int assignmentTypeId)
        {
            return cCBO.FillType<AssignmentType>(((IDbDataProviderForAssignmentType)DbProviderFactory.GetDbProvider(schoolId)).AssignmentTypeGet(assignmentTypeId));
        }

        #endregion

        #region Protected Functions

        /// <summary>
        /// Functional abstract method that performs the SQL Insert command.
        /// </summary>
        /// <param name="loggedInUserId">The user id of the user that is performing this action.</param>
        /// <returns>An integer that reflects the error state where a value greater than 0 is error free.</returns>
        protected override int CreateObject(int loggedInUserId)
        {
            this.last_modify_user_id = loggedInUserId;
            ((IDbDataProviderForAssignmentType)DbProviderFactory.GetDbProvider((int)this.school_id)).AssignmentTypeSave(this);
            return 0;
        }

        /// <summary>
        /// Functional abstract method that performs the SQL Update command.
        /// </summary>
        /// <param name="loggedInUserId">The user id of the user that is performing this action.</param>
        /// <returns>An integer that reflects the error state where a value greater than 0 is error free.</returns>
        protected override int UpdateObject(int loggedInUserId)
        {
            this.last_modify_user_id = loggedInUserId;
            ((IDbDataProviderForAssignmentType)DbProviderFactory.GetDbProvider((int)this.school_id)).AssignmentTypeSave(this);
            return 0;
        }

        /// <summary>
        /// Functional abstract method that performs the SQL Delete command.
        /// </summary>
        /// <param name="loggedInUserId">The user id of the user that is performing this action.</param>
        /// <returns>An integer that reflects the error state where a value greater than 0 is error free.</returns>
        protected override int DeleteObject(int loggedInUserId)
        {
            ((IDbDataProviderForAssignmentType)DbProviderFactory.GetDbProvider((int)this.school_id)).AssignmentTypeDelete(this.AssignmentTypeId);
            return 0;
        }
        #endregion
    }
}
