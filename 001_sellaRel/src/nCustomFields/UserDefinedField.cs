/*
 * Describes a school's custom field definitions and loads or saves them through that school's
 * custom-field data provider. Every call gets the provider from DbProviderFactory.GetDbProvider
 * for a school id and casts it to IDbDataProviderForCustomFields. The static list methods turn the
 * returned rows into objects with cCBO.FillList. The overridden create, update and delete hooks
 * select the provider with the school_id held by BaseObj, not with SchoolId. A save passes the
 * attached Table together with the field. The two enums put names to the numeric data type and
 * location index ids.
 */
using System;
using System.Collections.Generic;

using System.Runtime.Serialization;

using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nCustomFields;
using quateBex.nDalInterfaces;


namespace sellaRel.nCustomFields
{
    [DataContract]
    public class UserDefinedField : BaseObj, IUserDefinedField
    {
        // use field definitions that are set by DBA to determine proper control input
        public enum FieldDataTypes
        { 
            /// <summary>
            /// The numbers matter. UserDefinedFieldData casts DataTypeId straight to this enum, so
            /// a stored id of 4 is handled as DateTime. An id outside 1 to 9 matches no case there.
            /// Its display value then stays null and its XML value stays empty.
            /// </summary>
            CheckBox = 1,
            CheckBoxList = 2,
            Currency = 3,
            DateTime = 4,
            DropDown = 5,
            Number = 6,
            TextInput = 7,
            TextParagraph = 8,
            YesNo = 9
        }

        // use location indices that are set by DBA to determine proper location/sub-location hierarchy
        public enum LocationIndices
        { 
            /// <summary>
            /// The shown methods take the location index as a plain int, so nothing checks a passed
            /// id against these names.
            /// </summary>
            GeneralInformation = 1,
            Addresses = 2,
            Room = 3,
            OfferingAcademic = 4,
            OfferingAthletics = 5,
            OfferingAdvisory = 6,
            OfferingActivity = 7,
            OfferingCommunity = 8,
            OfferingDorm = 9,
            SectionAcademic = 10,
            SectionAthletics = 11,
            SectionAdvisory = 12,
            SectionActivity = 13,
            SectionCommunity = 14,
            SectionDorm = 15,
        }

        [DataMember]
        [DALColumn("school_id")]
        public int SchoolId { get; set; }

        [DataMember]
        [DALColumn("udf_field_id")]
        public int FieldId { get; set; }

        [DataMember]
        [DALColumn("field_name")]
        public string FieldName { get; set; }

        [DataMember]
        [DALColumn("udf_table_id")]
        public int TableId { get; set; }

        [DataMember]
        [DALColumn("table_name")]
        public string TableName { get; set; }

        [DataMember]
        [DALColumn("udf_data_type_id")]
        public int DataTypeId { get; set; }

        [DataMember]
        [DALColumn("data_type_description")]
        public string DataType { get; set; }

        [DataMember]
        [DALColumn("udf_location_index_id")]
        public int LocationIndexId { get; set; }

        [DataMember]
        [DALColumn("location_description")]
        public string Location { get; set; }

        [DataMember]
        [DALColumn("status")]
        public bool Active { get; set; }

        [DataMember]
        [DALColumn("unique_ind")]
        [DALColumn("unique")]
        public bool Unique { get; set; }

        [DataMember]
        [DALColumn("required_ind")]
        [DALColumn("required")]
        public bool Required { get; set; }

        [DataMember]
        [DALColumn("in_use")]
        public bool InUse { get; set; }

        [DataMember]
        [DALColumn("udf_location_id")]
        public int LocationId { get; set; }

        [DataMember]
        [DALColumn("udf_sub_location_id")]
        public int SubLocationId { get; set; }

        [DataMember]
        [DALColumn("sub_location_description")]
        public string SubLocation { get; set; }

        [DataMember]
        [DALColumn("use_abbreviation")]
        public bool UseAbbreviation { get; set; }
        /// <summary>
        /// This property has no DataMember or DALColumn, so it is not serialized and not filled
        /// from query rows. Callers must set it before a save, because create and update both pass
        /// it to UserDefinedFieldSave.
        /// </summary>
        public UserDefinedTable Table { get; set; }

        /// <summary>
        /// Returns every field definition for the school. The loggedInUserId argument is not passed
        /// to the provider.
        /// </summary>
        public static List<UserDefinedField> UserDefinedFieldList(int schoolId, int loggedInUserId)
        {
            return cCBO.FillList<UserDefinedField>(((IDbDataProviderForCustomFields)DbProviderFactory.GetDbProvider(schoolId)).UserDefinedFieldList());
        }

        /// <summary>
        /// Location rows are returned as UserDefinedField objects, so this one class also serves as
        /// the row shape for the location list.
        /// </summary>
        public static List<UserDefinedField> LocationsGet(int schoolId, int loggedInUserId)
        {
            return cCBO.FillList<UserDefinedField>(((IDbDataProviderForCustomFields)DbProviderFactory.GetDbProvider(schoolId)).UserDefinedLocationsGet());
        }

        /// <summary>
        /// NotLoadedFromDb runs before the save. The result of UserDefinedFieldSave is returned to
        /// the caller.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            return ((IDbDataProviderForCustomFields)DbProviderFactory.GetDbProvider(school_id.Value)).UserDefinedFieldSave(this, Table);
        }

        /// <summary>
        /// Uses the same provider call as create, but discards its result and always returns 0.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            ((IDbDataProviderForCustomFields)DbProviderFactory.GetDbProvider(school_id.Value)).UserDefinedFieldSave(this, Table);
            return 0;
        }

        /// <summary>
        /// NotLoadedFromDb runs before the provider delete, the same order CreateObject uses.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            ((IDbDataProviderForCustomFields)DbProviderFactory.GetDbProvider(school_id.Value)).UserDefinedFieldDelete(this);
            return 0;
        }

        /// <summary>
        /// Same as UserDefinedFieldList, but limited by the provider to one location index id.
        /// </summary>
        public static List<UserDefinedField> UserDefinedFieldsByLocation(int schoolId, int loggedInUserId, int locationIndexId)
        {
            return cCBO.FillList<UserDefinedField>(((IDbDataProviderForCustomFields)DbProviderFactory.GetDbProvider(schoolId)).UserDefinedFieldsByLocation(locationIndexId));
        }
    }
}
