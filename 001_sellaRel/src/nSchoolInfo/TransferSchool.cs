/*
 * Holds a transfer school's name, two contacts, address, type and flags. Its methods list, read,
 * save, status-save and delete these records through the school's database provider. Every text
 * property runs its value through StringUtility.ScrubText on set, so reads return the scrubbed
 * form and not necessarily what was assigned. Before any create or update, FixStateProvince keeps
 * only one of State or Province, chosen by Country. Creation writes the id the provider returns
 * back onto TransferSchoolId, while update and delete return 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using sellaRel.nTools;
using quateBex.nBusObjInterfaces.nSchoolInfo;
using quateBex.nDalInterfaces;

namespace sellaRel.nSchoolInfo
{
    [DataContract]
    public class TransferSchool : BaseObj, ITransferSchool
    {
        /// <summary>
        /// Nullable so a record can lack an id; CreateObject sets it to 0 before saving and then to
        /// the id the provider returns.
        /// </summary>
        [DALColumn("transfer_school_id"),DataMember]
        public int? TransferSchoolId
        { get; set; }

        private string _name;
        /// <summary>
        /// This and every text property below scrub the value in the setter. DataContract
        /// serialization sets data members through these setters, so values that arrive by
        /// deserialization are scrubbed as well.
        /// </summary>
        [DALColumn("short_description"), DataMember]
        public string Name //short_description
        {
            get { return _name; }
            set { _name = StringUtility.ScrubText(value); }
        }
        
        private string _primaryContact;
        [DataMember, DALColumn("primary_contact")]
        public string PrimaryContact
        {
            get { return _primaryContact; }
            set { _primaryContact = StringUtility.ScrubText(value); }
        }

        private string _primaryContactTitle;
        [DataMember, DALColumn("primary_title")]
        public string PrimaryContactTitle
        {
            get { return _primaryContactTitle; }
            set { _primaryContactTitle = StringUtility.ScrubText(value); }
        }

        private string _primaryContactPhone;
        [DALColumn("primary_phone"), DataMember]
        public string PrimaryContactPhoneNumber
        {
            get { return _primaryContactPhone; }
            set { _primaryContactPhone = StringUtility.ScrubText(value); }
        }

         private string _primaryContactEmail;
         [DALColumn("primary_email"), DataMember]
         public string PrimaryContactEmailAddress
         {
             get { return _primaryContactEmail; }
             set { _primaryContactEmail = StringUtility.ScrubText(value); }
         }

         private string _primaryContactFax;
         [DataMember, DALColumn("primary_fax")]
         public string PrimaryContactFaxNumber
         {
             get { return _primaryContactFax; }
             set { _primaryContactFax = StringUtility.ScrubText(value); }
         }

         private string _secondaryContact;
        [DataMember, DALColumn("secondary_contact")]
        public string SecondaryContact
        {
            get { return _secondaryContact; }
            set { _secondaryContact = StringUtility.ScrubText(value); }
        }

        private string _secondaryContactTitle;
        [DataMember, DALColumn("secondary_title")]
        public string SecondaryContactTitle
        {
            get { return _secondaryContactTitle; }
            set { _secondaryContactTitle = StringUtility.ScrubText(value); }
        }

        private string _secondaryContactPhone;
        [DALColumn("secondary_phone"), DataMember]
        public string SecondaryContactPhoneNumber
        {
            get { return _secondaryContactPhone; }
            set { _secondaryContactPhone = StringUtility.ScrubText(value); }
        }


        private string _secondaryContactEmail;
        [DataMember, DALColumn("secondary_email")]
        public string SecondaryContactEmailAddress
        {
            get { return _secondaryContactEmail; }
            set { _secondaryContactEmail = StringUtility.ScrubText(value); }
        }

        private string _secondaryContactFax;
        [DALColumn("secondary_fax"),DataMember]
        public string SecondaryContactFaxNumber
        {
            get { return _secondaryContactFax; }
            set { _secondaryContactFax = StringUtility.ScrubText(value); }
        }

        private string _addressLine1;
        [DALColumn("addressline1"), DataMember]
        public string AddressLine1
        {
            get { return _addressLine1; }
            set { _addressLine1 = StringUtility.ScrubText(value); }
        }

        private string _addressLine2;
        [DALColumn("addressline2"), DataMember]
        public string AddressLine2
        {
            get { return _addressLine2; }
            set { _addressLine2 = StringUtility.ScrubText(value); }
        }

        private string _addressLine3;
        [DALColumn("addressline3"), DataMember]
        public string AddressLine3
        {
            get { return _addressLine3; }
            set { _addressLine3 = StringUtility.ScrubText(value); }
        }

        private string _city;
        [DALColumn("city"),DataMember]
        public string City
        {
            get { return _city; }
            set { _city = StringUtility.ScrubText(value); }
        }

        private string _state;
        /// <summary>
        /// Kept only when Country equals "united states" in any letter case; otherwise
        /// FixStateProvince assigns null through this setter before saving.
        /// </summary>
        [DALColumn("state_short"), DataMember]
        public string State
        {
            get { return _state; }
            set { _state = StringUtility.ScrubText(value); }
        }

        private string _zip;
        [DALColumn("zip"), DataMember]
        public string Zip
        {
            get { return _zip; }
            set { _zip = StringUtility.ScrubText(value); }
        }

        private string _country;
        [DALColumn("country"), DataMember]
        public string Country
        {
            get { return _country; }
            set { _country = StringUtility.ScrubText(value); }
        }

        private string _province;
        /// <summary>
        /// FixStateProvince assigns null through this setter when Country is "united states" in any
        /// letter case, so a US record is saved with State alone.
        /// </summary>
        [DALColumn("province"), DataMember]
        public string Province
        {
            get { return _province; }
            set { _province = StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// Nullable, so a record may be saved with no type.
        /// </summary>
        [DALColumn("transfer_school_type_id"),DataMember]
        public int? TransferSchoolTypeId
        {
            get;
            set;
        }      

        [DataMember, DALColumn("inactive_ind")]
        public Boolean Inactive
        {
            get;
            set;
        }

        [DALColumn("use_as_chosen_school"), DataMember]
        public Boolean UseAsChosenSchool
        {
            get;
            set;
        }

        [DataMember, DALColumn("inquiry_form")]
        public Boolean UseOnInquiryForm
        {
            get;
            set;
        }
        
        [DALColumn("can_remove"), DataMember]
        public Boolean CanDelete
        {
            get;
            set;
        }
        #region static methods

        /// <summary>
        /// The using block closes the reader once cCBO.FillList has built the list.
        /// </summary>
        public static List<TransferSchool> TransferSchoolList(int schoolId, int loggedInUserId)
        {
            List<TransferSchool> list = null;

            using (IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).TransferSchoolList())
            {
                list = cCBO.FillList<TransferSchool>(rdr, false);
            }

            return list;
        }

        /// <summary>
        /// Returns null when the provider gives no rows and the record when it gives one; Single
        /// throws InvalidOperationException if more than one row comes back.
        /// </summary>
        public static TransferSchool TransferSchoolGet(int schoolId, int transferSchoolId, int loggedInUserId)
        {
            TransferSchool result = null;
            using (IDataReader rdr = DbProviderFactory.GetDbProvider(schoolId).TransferSchoolGet(transferSchoolId))
            {
                var list = cCBO.FillList<TransferSchool>(rdr, false);
                if (list.Count > 0)
                    result = list.Single();
            }
            return result;
        }

        /// <summary>
        /// Picks the provider from the schoolId argument, not from the record's own school_id, and
        /// passes the whole record to TransferSchoolStatusSave.
        /// </summary>
        public static void TransferSchoolStatusSave(int schoolId, int loggedInUserId, TransferSchool team)
        {

            DbProviderFactory.GetDbProvider(schoolId).TransferSchoolStatusSave(loggedInUserId, team);
        }

        #endregion

        #region Create Object

        /// <summary>
        /// Resets TransferSchoolId to 0, fixes State and Province, saves, then stores the returned
        /// id on the object and returns it. The save therefore sees the zeroed id and the adjusted
        /// address fields.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            this.TransferSchoolId = 0;
            FixStateProvince();
            this.TransferSchoolId = DbProviderFactory.GetDbProvider(this.school_id.Value).TransferSchoolSave(loggedInUserId, this);
            return this.TransferSchoolId.Value;
        }

        #endregion

        protected override int UpdateObject(int loggedInUserId)
        {
            // Runs FixStateProvince before saving, as creation does, so an update also writes at
            // most one of State and Province.
            FixStateProvince();
            DbProviderFactory.GetDbProvider(this.school_id.Value).TransferSchoolSave(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// Deletes through the provider with the logged-in user id; it does not run
        /// FixStateProvince and always returns 0.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(this.school_id.Value).TransferSchoolDelete(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// For example, Country "United States" keeps State "CA" and assigns null to Province,
        /// while Country "Canada" or a null Country assigns null to State and keeps Province. The
        /// comparison is ordinal and ignores case but does not trim, so " united states" with a
        /// leading space takes the non-US branch.
        /// </summary>
        private void FixStateProvince()
        {
            if (string.Equals(this.Country, "united states", StringComparison.OrdinalIgnoreCase))
            {
                this.Province = null;                
            }
            else
            {
                this.State = null;
            }
        }
    }
}
