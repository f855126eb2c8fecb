/*
 * Carries one criteria category, with its id and name, each filled from the column named in its
 * DALColumn attribute.
 */
namespace sellaRel.nIntermediateLM
{
    using quateBex;
    using System.CodeDom.Compiler;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;
    using System.Resources;
    using System.Web;
    using System.Xml.Serialization;
    using Newtonsoft.Json;

    [DataContract]
    public class Category : BaseObj
    {
        #region Properties

        [DataMember]
        [DALColumn("criteria_category_id")]
        public int Id
        { get; set; }

        [DataMember]
        [DALColumn("criteria_name")]
        public string Name
        { get; set; }
        #endregion
    }
}
