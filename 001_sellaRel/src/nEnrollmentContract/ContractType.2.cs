/*
 * Describes a kind of enrollment contract and loads, saves and deletes it through the school's
 * database provider. The instance create and update hooks stamp the acting user as last modifier
 * before saving. The static get and delete methods take the school id directly. The
 * comma-separated list of related school years is kept out of serialization and exposed instead as
 * a string array.
 */
namespace sellaRel.nEnrollmentContract
{
    using quateBex;
    using quateBex.nBusObjInterfaces.nEnrollmentContract;
    using quateBex.nDalInterfaces;
    using clEnum;
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    public class ContractType : BaseObj, IContractType
    {
        private int? _contractTypeId;
        private int? _categoryId;
        private string _name;
        private bool? _active;
        private string _type;
        private bool _inUse;
        private string _relatedSchoolYears;

        [DALColumn("contract_type_id"),
         DataMember]
        public int? ContractTypeId {
            get { return _contractTypeId; }
            set { _contractTypeId = value; }
        }

        [DataMember,
         DALColumn("category_id")]
        public int? CategoryId {
            get { return _categoryId; }
            set { _categoryId = value; }
        }

        [DataMember]
        public string Name {
            get { return _name; }
            set { _name = value; }
        }

        [DALColumn("active_ind"),
         DataMember]
        public bool? Active {
            get { return _active; }
            set { _active = value; }
        }

        [DataMember,
         DALColumn("description")]
        public string Type {
            get { return _type; }
            set { _type = value; }
        }

        [DataMember,
         DALColumn("in_use")]
        public bool InUse {
            get { return _inUse; }
            set { _inUse = value; }
        }

        /// <summary>
        /// This has a column mapping but no DataMember, so it is not serialized. Callers see it
        /// only through SchoolYears.
        /// </summary>
        [DALColumn("related_school_years")]
        public string RelatedSchoolYears {
            get { return _relatedSchoolYears; }
            set { _relatedSchoolYears = value; }
        }
        [DataMember]
        public string[] SchoolYears {
            // A null value gives an empty array. Otherwise the value is split on commas with no
            // trimming, so "A,B" gives ["A","B"] and "A, B" gives ["A"," B"].
            get {
                var tuple = new string[]{};
                if (RelatedSchoolYears != null) {
                    tuple = RelatedSchoolYears.Split(',');
                }
                return tuple;
            }
        }
        public static List<ContractType> ContractTypeGet(int schoolId, int loggedInUserId, int? Id, bool? Active)
        {
            // Id and Active are passed to the provider unchanged, including when they are null.
            return cCBO.FillList<ContractType>(DbProviderFactory.GetDbProvider(schoolId).ContractTypeGet(Id, Active));
        }

        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value,
                loggedInUserId,
                "ContractType.CreateObject",
                cEnum.ActionType.Crud_Operation);
            // The modifier is set before the save so that the written row records who created it.
            this.last_modify_user_id = loggedInUserId;

            // The key returned by the save becomes the new ContractTypeId, and its value is
            // returned.
            ContractTypeId = DbProviderFactory.GetDbProvider(school_id.Value).ContractTypeSave(this);

            return ContractTypeId.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value,
                loggedInUserId,
               "ContractType.UpdateObject",
                cEnum.ActionType.Crud_Operation);

            this.last_modify_user_id = loggedInUserId;
            
            // The save's return value is ignored here. The method returns the existing
            // ContractTypeId, so ContractTypeId must already hold a value.
            DbProviderFactory.GetDbProvider(school_id.Value).ContractTypeSave(this);

            return ContractTypeId.Value;
        }

        public static void DeleteContractType(int schoolId, int loggedInUserId, int contractTypeId)
        {
            // The deletion is logged first and then passed to the provider by id. No object
            // instance or user check is involved.
            cLogger.LogBLAction(schoolId,
                    loggedInUserId,
                   "ContractType.DeleteObject",
                   cEnum.ActionType.Crud_Operation);
            DbProviderFactory.GetDbProvider(schoolId).ContractTypeDelete(contractTypeId);
        }
    }
}
