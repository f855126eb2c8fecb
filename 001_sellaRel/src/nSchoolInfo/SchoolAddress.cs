/*
 * Holds one school's address and contact details for a single school level. It loads one address
 * or all of them through the school's info data provider and saves changes back. Every text setter
 * passes its value through StringUtility.ScrubText, and every setter also calls MakeDirty on the
 * base object. Before a save, FixStateProvince clears whichever of State or Province does not
 * apply to the country, so only one of the two is stored.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Security.Cryptography;

using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nSchoolInfo;

using clEnum.cEnum;
using sellaRel.nTools;




namespace sellaRel.nSchoolInfo
{
    /// <summary>
    /// Each property carries DALColumn naming the column it is matched to, and DataMember so it is
    /// included when the object is serialized.
    /// </summary>
    [DataContract]
    public class SchoolAddress : BaseObj, ISchoolAddress
    {
        private string _addressLine1 = null;
        private string _addressLine2 = null;
        private string _addressLine3 = null;
        private string _city = null;
        private string _state = null;
        private string _zip = null;
        private string _country = null;
        private string _province = null;
        private string _phone = null;
        private string _website = null;
        private string _fax = null;
        private string _schoolCode = null;
        private int _schoolLevelId;

        /// <summary>
        /// The school level this address belongs to; SchoolAddressGet takes the same kind of value
        /// to choose which row to read.
        /// </summary>
        [DALColumn("level_num")]
        [DataMember]
        public int SchoolLevelId
        {
            get { return _schoolLevelId; }
            set { MakeDirty(); this._schoolLevelId = value; }
        }


        [DALColumn("addressline1")]    //SchoolAddress
        [DataMember]
        public string AddressLine1
        {
            get { return _addressLine1; }
            set
            {
                MakeDirty();
                this._addressLine1 = StringUtility.ScrubText(value);
            }
        }
        [DALColumn("addressline2")]
        [DataMember]
        public string AddressLine2
        {
            get { return _addressLine2; }
            set
            {
                MakeDirty();
                this._addressLine2 = StringUtility.ScrubText(value);
            }
        }
        [DALColumn("addressline3")]
        [DataMember]
        public string AddressLine3
        {
            get { return _addressLine3; }
            set
            {
                MakeDirty();
                this._addressLine3 = StringUtility.ScrubText(value);
            }
        }

        [DALColumn("City")]
        [DataMember]
        public string City
        {
            get { return _city; }
            set
            {
                MakeDirty();
                this._city = StringUtility.ScrubText(value);
            }
        }

        [DALColumn("state_short")]
        [DataMember]
        public string State
        {
            get { return _state; }
            set
            {
                MakeDirty();
                this._state = StringUtility.ScrubText(value);
            }
        }

        [DALColumn("zip")]
        [DataMember]
        public string Zip
        {
            get { return _zip; }
            set
            {
                MakeDirty();
                this._zip = StringUtility.ScrubText(value);
            }
        }

        [DALColumn("country")]
        [DataMember]
        public string Country
        {
            get { return _country; }
            set
            {
                MakeDirty();
                this._country = StringUtility.ScrubText(value);
            }
        }

        [DALColumn("province")]
        [DataMember]
        public string Province
        {
            get { return _province; }
            set
            {
                MakeDirty();
                this._province = StringUtility.ScrubText(value);
            }
        }

        [DALColumn("phone_number")]
        [DataMember]
        public string Phone
        {
            get { return this._phone; }
            set
            {
                MakeDirty();
                this._phone = StringUtility.ScrubText(value);
            }
        }

        [DALColumn("url")]
        [DataMember]
        public string Website
        {
            get { return _website; }
            set
            {
                MakeDirty();
                this._website = StringUtility.ScrubText(value);
            }
        }

        [DALColumn("fax_number")]
        [DataMember]
        public string Fax
        {
            get { return _fax; }
            set { MakeDirty(); this._fax = StringUtility.ScrubText(value); }
        }

        [DALColumn("code")]
        [DataMember]
        public string SchoolCode
        {
            get { return _schoolCode; }
            set { MakeDirty(); this._schoolCode = StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// Picks the data provider for the given school, asks it for the address of one level, and
        /// fills a single SchoolAddress from the reader.
        /// </summary>
        public static SchoolAddress SchoolAddressGet(int schoolId, int loggedInUserId, int schoolLevelId)
        {
            IDataReader reader = ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId)).SchoolAddressGet(schoolLevelId);
             SchoolAddress mySchoolAddress = cCBO.FillType<SchoolAddress>(reader);
            return mySchoolAddress;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            // Nothing is saved when school_id is unset, because the provider is chosen by school
            // id; the method returns 0 in both cases.
            if (this.school_id != null)
            {
                // Runs first so the saved row holds only State or only Province. It changes this
                // object's own properties, and they stay cleared after the save.
                this.FixStateProvince();
               ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider((int)this.school_id)).SchoolAddressSave(loggedInUserId, (ISchoolAddress)this);
            }
            return 0;
        }

        /// <summary>
        /// Fills a list with one SchoolAddress per row that the school's provider returns.
        /// </summary>
        public static List<SchoolAddress> SchoolAddressList(int schoolId, int loggedInUserId)
        {
            IDataReader reader = ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId)).SchoolAddressList();

            return cCBO.FillList<SchoolAddress>(reader);
        }


        /// <summary>
        /// Keeps State only for the United States, matched without regard to case. Country "United
        /// States" clears Province, while "Canada", null or empty clears State. Both branches go
        /// through the property setters, so they also call MakeDirty.
        /// </summary>
        private void FixStateProvince()
        {

            if (!string.IsNullOrEmpty(Country) && Country.Equals("united states", StringComparison.OrdinalIgnoreCase))
            {
                this.Province = null;
            }
            else
            {
                this.State = null;
            }
        }


    }//classend
}
