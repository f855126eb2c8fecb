/*
 * Names an online-application form element by id and name, and loads the elements for one form
 * type from the school's data provider. Name is left out of JSON when it is null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using quateBex;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;

namespace sellaRel.nOnlineApplication
{
    [DataContract(Namespace = "")]
    public class Element
    {
        [DataMember()]
        [DALColumn("oa_element_id")]
        public int? Id { get; set; }

        [DataMember()]
        [DALColumn("element_name")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Name { get; set; }

        /// <summary>
        /// The provider result is mapped onto Element objects by the DALColumn names oa_element_id
        /// and element_name, so the list holds one Element per returned row.
        /// </summary>
        public static List<Element> ElementGet(int schoolId, int loggedInUserId, int formType)
        {
            List<Element> elements = cCBO.FillList<Element>(((IDbDataProviderForOnlineApplication)DbProviderFactory.GetDbProvider(schoolId)).ApplicationFormElementGet(formType));

            return elements;
        }
    }
}
