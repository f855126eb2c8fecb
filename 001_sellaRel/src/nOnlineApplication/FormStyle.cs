/*
 * Loads a form's style as a list of style elements, each carrying its own style properties. The
 * data comes from one provider call that returns two tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using System.Data;

namespace sellaRel.nOnlineApplication
{
    [DataContract(Namespace = "")]
    public class FormStyle : BaseObj
    {
        [DataMember]
        [DALColumn("oa_application_form_id")]
        public Int32? FormId { get; set; }
        [DataMember]
        public List<FormStyleElement> StyleElements { get; set; }

        public static FormStyle FormStyleGet(Int32 schoolId, Int32? loggedInUserId, Int32 formId)
        {
            return FormStyleGet(schoolId, loggedInUserId, formId, false);
        }

        public static FormStyle FormStyleGet(Int32 schoolId, Int32? loggedInUserId, Int32? formId, bool defaultInd)
        {
            var result = new FormStyle();
            result.FormId = formId;
            var provider = DbProviderFactory.GetDbProvider(schoolId);
            DataSet ds = ((IDbDataProviderForOnlineApplication)provider).FormStyleGet(formId, defaultInd);
            // Table 0 holds the elements and table 1 the properties; both tables must be present
            // or the indexing throws.
            result.StyleElements = (List<FormStyleElement>)cCBO.FillList<FormStyleElement>(ds.Tables[0].CreateDataReader());
            cList<FormStyleProperty> styleProperties = (cList<FormStyleProperty>)cCBO.FillList<FormStyleProperty>(ds.Tables[1].CreateDataReader());

            // Groups properties under elements by StyleElementId. Every element gets a fresh list,
            // which is empty when nothing matches. Properties whose element id matches no row in
            // table 0 are dropped. Each element scans the whole property list.
            foreach (FormStyleElement el in result.StyleElements)
            {
                el.StyleProperties = new List<FormStyleProperty>();
                el.StyleProperties.AddRange(styleProperties.Where(p => p.StyleElementId == el.StyleElementId));
            }

            return result;
        }
    }
}
