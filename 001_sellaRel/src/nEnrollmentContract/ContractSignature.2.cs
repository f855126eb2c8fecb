/*
 * Represents one person's signature on an enrollment contract and saves it through the school's
 * database provider. The static getter maps the provider's rows into a list of signatures for an
 * application form and key. The overridden create and update hooks from the base object both
 * refuse to save unless the acting user is the signature's own user. After a create, the returned
 * key is stored in ContractSignatureId, and IsSigned depends on that key.
 */
namespace sellaRel.nEnrollmentContract
{
    using sellaRel.nBlExceptions;
    using quateBex;
    using quateBex.nBusObjInterfaces.nEnrollmentContract;
    using quateBex.nDalInterfaces;
    using clEnum;
    using System;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract(Namespace = "")]
    public class ContractSignature : BaseObj, IContractSignature
    {
        /// <summary>
        /// This stays null until a row exists. It is either loaded from
        /// si_adm_contract_signature_id or set by CreateObject from the saved key.
        /// </summary>
        private int? _contractSignatureId;
        private int _contractId;
        private int _userId;
        private int _applicationFormId;
        private string _signedText;
        private DateTime _signedDate;
        private string _firstName;
        private string _lastName;
        private string _middleName;
        private string _prefix;
        private string _suffix;
        private bool _isAccepted;

        [DALColumn("si_adm_contract_signature_id"),
         DataMember]
        public int? ContractSignatureId {
            get { return _contractSignatureId; }
            set { _contractSignatureId = value; }
        }

        [DALColumn("contract_id"),
         DataMember]
        public int ContractId {
            get { return _contractId; }
            set { _contractId = value; }
        }

        [DataMember,
         DALColumn("user_id")]
        public int UserId {
            get { return _userId; }
            set { _userId = value; }
        }

        [DataMember,
         DALColumn("oa_application_form_id")]
        public int ApplicationFormId {
            get { return _applicationFormId; }
            set { _applicationFormId = value; }
        }

        [DALColumn("signed_text"),
         DataMember]
        public string SignedText {
            get { return _signedText; }
            set { _signedText = value; }
        }

        [DataMember,
         DALColumn("signed_date")]
        public DateTime SignedDate {
            get { return _signedDate; }
            set { _signedDate = value; }
        }

        [DALColumn("firstname"),
         DataMember]
        public string FirstName {
            get { return _firstName; }
            set { _firstName = value; }
        }

        [DataMember,
         DALColumn("lastname")]
        public string LastName {
            get { return _lastName; }
            set { _lastName = value; }
        }

        [DALColumn("middlename"),
         DataMember]
        public string MiddleName {
            get { return _middleName; }
            set { _middleName = value; }
        }

        [DataMember,
         DALColumn("prefix")]
        public string Prefix {
            get { return _prefix; }
            set { _prefix = value; }
        }

        [DataMember,
         DALColumn("suffix")]
        public string Suffix {
            get { return _suffix; }
            set { _suffix = value; }
        }

        [DataMember,
         DALColumn("accepted_ind")]
        public bool IsAccepted {
            get { return _isAccepted; }
            set { _isAccepted = value; }
        }

        /// <summary>
        /// Both conditions must hold. A row loaded with an id whose accepted_ind is false still
        /// reports false, and so does an accepted signature that has no id yet.
        /// </summary>
        [DataMember]
        public bool IsSigned {
            get {
                return ContractSignatureId.HasValue && IsAccepted;
            }
        }

        public static List<ContractSignature> ContractSignaturesRenderGet(int schoolId, int loggedInUserId, int applicationFormId, int keyId)
        {
            return cCBO.FillList<ContractSignature>(DbProviderFactory.GetDbProvider(schoolId).ContractSignaturesRenderGet(applicationFormId, keyId));
        }

        /// <summary>
        /// The log entry is written before the user check. A rejected attempt therefore still
        /// leaves a CreateObject entry in the log.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            // This reads school_id.Value, so the inherited school_id must be set before the object
            // is saved.
            cLogger.LogBLAction(school_id.Value,
                loggedInUserId,
                "ContractSignature.CreateObject",
                cEnum.ActionType.Crud_Operation);

            // Only the user who owns the signature may create it. Any other logged-in user gets a
            // cBLException with code Signature_Does_Not_Match_User, and nothing is saved.
            if (loggedInUserId != UserId) {
                throw new cBLException("Signature does not match the current user", ExceptionCode.Signature_Does_Not_Match_User);
            }
            var dp = DbProviderFactory.GetDbProvider(school_id.Value);

            var key = dp.ContractSignatureSave(this);
            // Storing the key makes the object refer to the saved row, which IsSigned needs.
            ContractSignatureId = key;

            return key;
        }

        /// <summary>
        /// Here the user check runs before logging, so a rejected update writes no log entry. The
        /// provider's returned key is returned, but ContractSignatureId is not reassigned.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            if (loggedInUserId != UserId) {
                throw new cBLException("Signature does not match the current user", ExceptionCode.Signature_Does_Not_Match_User);
            }

            cLogger.LogBLAction(school_id.Value,
                loggedInUserId,
                "ContractSignature.UpdateObject",
                cEnum.ActionType.Crud_Operation);

            var dp = DbProviderFactory.GetDbProvider(school_id.Value);

            var key = dp.ContractSignatureSave(this);
            return key;
        }
    }
}
