/*
 * Holds the ten labels a school gives its custom user fields and reads them from the data provider
 * in one call. Columns field1 to field10 map onto CustomField1 to CustomField10.
 */
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nUserManagement;

namespace sellaRel.nUserManagement
{
    /// <summary>
    /// The empty Namespace keeps serialized XML free of a data-contract namespace. The explicit
    /// DataMember names keep the serialized names fixed even if a property is renamed.
    /// </summary>
    [DataContract(Namespace = "")]
    public class CustomUserFieldLabel : BaseObj, ICustomUserFieldLabel
    {
        [DataMember(Name = "CustomField1")]
        [quateBex.DALColumn("field1")]
        public string CustomField1 { get; set; }

        [quateBex.DALColumn("field2")]
        [DataMember(Name = "CustomField2")]
        public string CustomField2 { get; set; }

        [quateBex.DALColumn("field3")]
        [DataMember(Name = "CustomField3")]
        public string CustomField3 { get; set; }

        [quateBex.DALColumn("field4")]
        [DataMember(Name = "CustomField4")]
        public string CustomField4 { get; set; }

        [DataMember(Name = "CustomField5")]
        [quateBex.DALColumn("field5")]
        public string CustomField5 { get; set; }

        [DataMember(Name = "CustomField6")]
        [quateBex.DALColumn("field6")]
        public string CustomField6 { get; set; }

        [DataMember(Name = "CustomField7")]
        [quateBex.DALColumn("field7")]
        public string CustomField7 { get; set; }

        [DataMember(Name = "CustomField8")]
        [quateBex.DALColumn("field8")]
        public string CustomField8 { get; set; }

        [DataMember(Name = "CustomField9")]
        [quateBex.DALColumn("field9")]
        public string CustomField9 { get; set; }

        [DataMember(Name = "CustomField10")]
        [quateBex.DALColumn("field10")]
        public string CustomField10 { get; set; }

        /// <summary>
        /// The provider call takes no arguments, so the labels depend only on which provider
        /// GetDbProvider returns for schoolId. FillType maps the single row of labels into one
        /// object.
        /// </summary>
        public static CustomUserFieldLabel CustomUserFieldLabelGet(int schoolId, int loggedInUserId)
        {
            var retval = FillType<CustomUserFieldLabel>(((quateBex.nDalInterfaces.IDbDataProviderForUser)sellaRel.DbProviderFactory
                .GetDbProvider(schoolId))
                .CustomUserFieldLabelGet());
            return retval;
        }

    }
}
