/*
 * Describes a block of fields on an online application form and loads the blocks for one form.
 * Each property pairs a private field with a DALColumn name and a DataMember mark, so one object
 * serves both the data-reader fill in FieldBlockGet and data contract serialization. FieldBlockGet
 * gets the school's database provider, asks it for the form's field elements, and hands the reader
 * to cCBO.FillList to build the list.
 */
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nDalInterfaces;
using clEnum;
using sellaRel.nBlExceptions;
using sellaRel.nTools;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Web;

namespace sellaRel.nOnlineApplication
{
    [DataContract(Namespace = "")]
    public class Block : BaseObj
    {
        private int? _id;
        private string _name;
        private int? _blockMultipleInd;
        private int _blockInstances;
        private bool _blockRequired;
        private int _blockInUseInd;
        private string _blockUsedInSection;
        private int? _blockUsedInSectionId;
        [DALColumn("oa_block_id")]
        [DataMember()]
        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }
        [DataMember()]
        [DALColumn("block_name")]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        [DALColumn("multiple_ind")]
        [DataMember()]
        public int? BlockMultipleInd
        {
            get { return _blockMultipleInd; }
            set { _blockMultipleInd = value; }
        }
        [DataMember()]
        [DALColumn("block_instances")]
        public int BlockInstances
        {
            get { return _blockInstances; }
            set { _blockInstances = value; }
        }
        [DALColumn("block_required")]
        [DataMember()]
        public bool BlockRequired
        {
            get { return _blockRequired; }
            set { _blockRequired = value; }
        }
        [DALColumn("block_in_use_ind")]
        [DataMember()]
        public int BlockInUseInd
        {
            get { return _blockInUseInd; }
            set { _blockInUseInd = value; }
        }
        /// <summary>
        /// Json.NET leaves this out when null. For a string the default value is also null, so both
        /// settings drop the same case.
        /// </summary>
        [DataMember()]
        [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore, DefaultValueHandling = Newtonsoft.Json.DefaultValueHandling.Ignore)]
        [DALColumn("block_used_in_section")]
        public string BlockUsedInSection
        {
            get { return _blockUsedInSection; }
            set { _blockUsedInSection = value; }
        }
        /// <summary>
        /// Only a null id is dropped from JSON. A zero id is still written, unlike
        /// BlockUsedInSection, which also skips default values.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute(NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore)]
        [DALColumn("block_used_in_section_id")]
        [DataMember()]
        public int? BlockUsedInSectionId
        {
            get { return _blockUsedInSectionId; }
            set { _blockUsedInSectionId = value; }
        }

        /// <summary>
        /// The school id picks the database provider, and applicationFormId with formType choose
        /// what the provider reads. A null applicationFormId is passed to the provider as it is.
        /// </summary>
        public static List<Block> FieldBlockGet(int schoolId, int loggedInUserId, int? applicationFormId, int formType)
        {
            // The cast needs the school's provider to implement the online-application interface,
            // or it throws InvalidCastException.
            IDbDataProviderForOnlineApplication pDbProvider = (IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(schoolId);
            IDataReader pReader;
            List<Block> fieldBlocks;

            pReader = pDbProvider.ApplicationFormFieldElementGet(applicationFormId, formType);
            // Each row in the reader becomes one Block in the returned list.
            fieldBlocks = cCBO.FillList<Block>(pReader);

            return fieldBlocks;
        }
    }
}
