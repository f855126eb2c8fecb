/*
 * Holds one transfer school record, with two contacts, an address and several usage flags, and
 * loads and saves it through the school's transfer-school data provider. Every property setter
 * calls MakeDirty before storing its value. The string setters turn null or empty input into null
 * and trim everything else. The static methods log the action, then read a list or a single record
 * through cCBO.FillList, or pass a status change straight to the provider. The create and update
 * overrides first run FixStateProvince so that at most one of State and Province is non-null, then
 * save. Create also writes the id returned by the provider back into TransferSchoolId.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using sellaRel;
using quateBex;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using quateBex.nDalInterfaces;

namespace sellaRel.nSchoolInfo
{
    /// <summary>
    /// Class Definition for TransferSchool
    /// DESCRIPTION:  
    /// Transfer school for application school that the previous school has attended
    /// This object is filled using cCBO.FillList and cDAO.DataDBReader()
    /// </summary>

    [DataContract]
    public class TransferSchool : BaseObj, ITransferSchool
    {  

        [DataMember]
        [DALColumn("transfer_school_id")]
        public int? TransferSchoolId
        {
            get { return _transferSchoolId; }
            // MakeDirty runs on every assignment, even when the new value equals the old one, so
            // any set marks the object dirty.
            set { MakeDirty(); _transferSchoolId = value; }
        }
        [DataMember]
        [DALColumn("short_description")]
        public string Name
        {
            get { return _name; }
            // Normalises input. Null or "" is stored as null, and " Oak Hill " becomes "Oak Hill".
            // Whitespace-only text such as "   " passes the empty check and is stored as "" after
            // trimming. Every string property below follows the same rule.
            set { MakeDirty(); _name = String.IsNullOrEmpty(value) ? null : value.Trim(); }
        }
        [DataMember]
        [DALColumn("primary_contact")]
        public string PrimaryContact
        {
            get { return _primaryContact; }
            set { MakeDirty(); _primaryContact = String.IsNullOrEmpty(value) ? null : value.Trim(); }
        }
        [DataMember]
        [DALColumn("primary_title")]
        public string PrimaryContactTitle
        {
            get { return _primaryContactTitle; }
            set { MakeDirty(); _primaryContactTitle = String.IsNullOrEmpty(value) ? null : value.Trim(); }
        }
        [DataMember]
        [DALColumn("primary_phone")]
        public string PrimaryContactPhoneNumber
        {
            get { return _primaryContactPhone; }
            set { MakeDirty(); _primaryContactPhone = String.IsNullOrEmpty(value) ? null : value.Trim(); }
        }
        [DataMember]
        [DALColumn("primary_email")]
        public string PrimaryContactEmailAddress
        {
            get { return _primaryContactEmail; }
            set { MakeDirty(); _primaryContactEmail = String.IsNullOrEmpty(value) ? null : value.Trim(); }
        }
        [DataMember]
        [DALColumn("primary_fax")]
        public string PrimaryContactFaxNumber
        {
            get { return _primaryContactFax; }
            set { MakeDirty(); _primaryContactFax = String.IsNullOrEmpty(value) ? null : value.Trim(); }
        }
        [DataMember]
        [DALColumn("secondary_contact")]
        public string SecondaryContact
        {
            get { return _secondaryContact; }
            set { MakeDirty(); _secondaryContact = String.IsNullOrEmpty(value) ? null : value.Trim(); }
        }
        [DataMember]
        [DALColumn("secondary_title")]
        public string SecondaryContactTitle
        {
            get { return _secondaryContactTitle; }
            set { MakeDirty(); _secondaryContactTitle = String.IsNullOrEmpty(value) ? null : value.Trim(); }
        }
        [DataMember]
        [DALColumn("secondary_phone")]
        public string SecondaryContactPhoneNumber
        {
            get { return _secondaryContactPhone; }
            set { MakeDirty(); _secondaryContactPhone = String.IsNullOrEmpty(value) ? null : value.Trim(); }
        }
        [DataMember]
        [DALColumn("secondary_email")]
        public string SecondaryContactEmailAddress
        {
            get { return _secondaryContactEmail; }
            set { MakeDirty(); _secondaryContactEmail = String.IsNullOrEmpty(value) ? null : value.Trim(); }
        }
        [DataMember]
        [DALColumn("secondary_fax")]
        public string SecondaryContactFaxNumber
        {
            get { return _secondaryContactFax; }
            set { MakeDirty(); _secondaryContactFax = String.IsNullOrEmpty(value) ? null : value.Trim(); }
        }
        [DataMember]
        [DALColumn("addressline1")]
        public string AddressLine1
        {
            get { return _addressLine1; }
            set { MakeDirty(); _addressLine1 = String.IsNullOrEmpty(value) ? null : value.Trim(); }
        }
        [DataMember]
        [DALColumn("addressline2")]
        public string AddressLine2
        {
            get { return _addressLine2; }
            set { MakeDirty(); _addressLine2 = String.IsNullOrEmpty(value) ? null : value.Trim(); }
        }
        [DataMember]
        [DALColumn("addressline3")]
        public string AddressLine3
        {
            get { return _addressLine3; }
            set { MakeDirty(); _addressLine3 = String.IsNullOrEmpty(value) ? null : value.Trim(); }
        }
        [DataMember]
        [DALColumn("city")]
        public string City
        {
            get { return _city; }
            set { MakeDirty(); _city = String.IsNullOrEmpty(value) ? null : value.Trim(); }
        }
        [DataMember]
        [DALColumn("state_short")]
        public string State
        {
            // State and Province are both settable, but FixStateProvince clears one of them before
            // each create or update.
            get { return _state; }
            set { MakeDirty(); _state = String.IsNullOrEmpty(value) ? null : value.Trim(); }
        }
        [DataMember]
        [DALColumn("zip")]
        public string Zip
        {
            get { return _zip; }
            set { MakeDirty(); _zip = String.IsNullOrEmpty(value) ? null : value.Trim(); }
        }
        [DataMember]
        [DALColumn("country")]
        public string Country
        {
            get { return _country; }
            set { MakeDirty(); _country = String.IsNullOrEmpty(value) ? null : value.Trim(); }
        }
        /// <summary>
        /// Nullable like TransferSchoolId, so a record can be stored without a type id.
        /// </summary>
        [DataMember]
        [DALColumn("transfer_school_type_id")]
        public int? TransferSchoolTypeId
        {
            get { return _transferSchoolTypeId; }
            set { MakeDirty(); _transferSchoolTypeId = value; }
        }
        [DataMember]
        [DALColumn("province")]
        public string Province
        {
            get { return _province; }
            set { MakeDirty(); _province = String.IsNullOrEmpty(value) ? null : value.Trim(); }
        }
        /// <summary>
        /// Inactive, UseAsChosenSchool, UseOnInquiryForm and CanDelete are plain flags. Their
        /// column names differ from the property names, for example inactive_ind for Inactive and
        /// can_remove for CanDelete.
        /// </summary>
        [DataMember]
        [DALColumn("inactive_ind")]
        public bool Inactive
        {
            get { return _inactive; }
            set { MakeDirty(); _inactive = value; }
        }
        [DataMember]
        [DALColumn("use_as_chosen_school")]
        public bool UseAsChosenSchool
        {
            get { return _useAsChosenSchool; }
            set { MakeDirty(); _useAsChosenSchool = value; }
        }
        [DataMember]
        [DALColumn("inquiry_form")]
        public bool UseOnInquiryForm
        {
            get { return _useOnInquiryForm; }
            set { MakeDirty(); _useOnInquiryForm = value; }
        }
        [DataMember]
        [DALColumn("can_remove")]
        public bool CanDelete
        {
            get { return _canDelete; }
            set { MakeDirty(); _canDelete = value; }
        }
        //
        // P r i v a t e   V a r i a b l e s
        //

        private int? _transferSchoolId;
        /// <summary>
        /// Backing fields. String fields set through the properties hold either null or trimmed
        /// text.
        /// </summary>
        private String _name;
        private String _primaryContact;
        private String _primaryContactTitle;
        private String _primaryContactPhone;
        private String _primaryContactEmail;
        private String _primaryContactFax;
        private String _secondaryContact;
        private String _secondaryContactTitle;
        private String _secondaryContactPhone;
        private String _secondaryContactEmail;
        private String _secondaryContactFax;
        private String _addressLine1;
        private String _addressLine2;
        private String _addressLine3;
        private String _city;
        private String _state;
        private String _zip;
        private String _country;
        private int? _transferSchoolTypeId;
        private String _province;
        private bool _inactive;
        private bool _useAsChosenSchool;
        private bool _useOnInquiryForm;
        private bool _canDelete;

        //
        // S t a t i c   F u n c t i o n s
        //

        public static List<TransferSchool> TransferSchoolList(Int32 schoolId, Int32 loggedInUserId)
        {
            // create a new database logging record
            cLogger.LogBLAction(schoolId, loggedInUserId, "TransferSchool.TransferSchoolList", clEnum.cEnum.ActionType.Read);

            List<TransferSchool> ret = null;

            // get the database provider 
            IDbDataProviderForTransferSchool dal = (IDbDataProviderForTransferSchool)DbProviderFactory.GetDbProvider(schoolId);

            // The using block disposes the reader once FillList has consumed it, including when
            // mapping throws.
            using (IDataReader iDR = dal.TransferSchoolList())
            {
                ret = cCBO.FillList<TransferSchool>(iDR, false);
            }
            // Returns whatever FillList produced from the provider's rows.
            return ret;
        }

        public static TransferSchool TransferSchoolGet(Int32 schoolId, Int32 transferSchoolId, Int32 loggedInUserId)
        {
            // create a new database logging record
            cLogger.LogBLAction(schoolId, loggedInUserId, "TransferSchool.TransferSchoolGet", clEnum.cEnum.ActionType.Read);

            // Stays null when the provider yields no row for transferSchoolId.
            TransferSchool transferSchool = null;

            // get the database provider 
            IDbDataProviderForTransferSchool dal = (IDbDataProviderForTransferSchool)DbProviderFactory.GetDbProvider(schoolId);

            using (IDataReader iDR = dal.TransferSchoolGet(transferSchoolId))
            {
                cList<TransferSchool> transferSchoolList = cCBO.FillList<TransferSchool>(iDR, false);
                // The null and count check lets a missing id return null rather than fail.
                if (transferSchoolList != null && transferSchoolList.Count > 0)
                {
                    // Single throws InvalidOperationException if more than one row comes back, so
                    // a duplicate id surfaces as an exception rather than a silent pick of one
                    // row.
                    transferSchool = transferSchoolList.Single<TransferSchool>();
                }

            }
            return transferSchool;
        }

        /// <summary>
        /// Only logs and forwards the object to the provider, which decides which fields a status
        /// save uses. The parameter named team is the TransferSchool being saved.
        /// </summary>
        public static void TransferSchoolStatusSave(Int32 schoolId, Int32 loggedInUserId, TransferSchool team)
        {
            // create a new database logging record
            cLogger.LogBLAction(schoolId, loggedInUserId, "TransferSchool.TransferSchoolStatusSave", clEnum.cEnum.ActionType.Write);

            // get the database provider 
            IDbDataProviderForTransferSchool dal = (IDbDataProviderForTransferSchool)DbProviderFactory.GetDbProvider(schoolId);

            dal.TransferSchoolStatusSave(loggedInUserId, team);
        }

        protected override Int32 CreateObject(Int32 loggedInUserId)
        {
            // The id is set to 0 before the save and then overwritten with the provider's return
            // value. For example, 0 becomes 57 if the provider returns 57. Both assignments go
            // through the setter, so each also marks the object dirty.
            TransferSchoolId = 0;
            // write a record to the log
            cLogger.LogBLAction((Int32)this.school_id, loggedInUserId, "TransferSchool.CreateObject", clEnum.cEnum.ActionType.Write);


            // Runs before the provider lookup and save, so the saved record carries at most one of
            // State and Province.
            FixStateProvince();
            // get the provider for the database
            IDbDataProviderForTransferSchool dal = (IDbDataProviderForTransferSchool)DbProviderFactory.GetDbProvider((Int32)this.school_id);

            // save the record
            TransferSchoolId= dal.TransferSchoolSave(loggedInUserId, this);

            // Returns 0 even though the new id is kept in TransferSchoolId.
            return 0;  
        }
        protected override Int32 UpdateObject(Int32 loggedInUserId)
        {
            // write a record to the log
            cLogger.LogBLAction((Int32)this.school_id, loggedInUserId, "TransferSchool.UpdateObject", clEnum.cEnum.ActionType.Write);

            // Applies the same State and Province rule as create. Update leaves TransferSchoolId
            // unchanged.
            FixStateProvince();

            // get the provider for the database
            IDbDataProviderForTransferSchool dal = (IDbDataProviderForTransferSchool)DbProviderFactory.GetDbProvider((Int32)this.school_id);

            // save the record
            dal.TransferSchoolSave(loggedInUserId, this);

            return 0;
        }

        /// <summary>
        /// No FixStateProvince call here, so the object is passed to the provider as it stands.
        /// </summary>
        protected override Int32 DeleteObject(Int32 loggedInUserId)
        {
            // write a record to the log
            cLogger.LogBLAction((Int32)this.school_id, loggedInUserId, "TransferSchool.DeleteObject", clEnum.cEnum.ActionType.Write);

            // get the provider for the database
            IDbDataProviderForTransferSchool dal = (IDbDataProviderForTransferSchool)DbProviderFactory.GetDbProvider((Int32)this.school_id);

            // delete the record
            dal.TransferSchoolDelete(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// Keeps State only for United States addresses. Country is lowercased before comparing, so
        /// "United States" or "UNITED STATES" clears Province. "USA", any other country, an empty
        /// Country or a null Country clears State. Both assignments go through the setters, so
        /// either branch marks the object dirty.
        /// </summary>
        private void FixStateProvince()
        {
            //enforce that one of state or province must be null
            if (!string.IsNullOrEmpty(Country) && Country.ToLower() == "united states")
            {
                Province = null;
            }
            else
            {
                State = null;
            }
        }
    }
}
