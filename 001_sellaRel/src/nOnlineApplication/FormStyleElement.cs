/*
 * Holds one styled element of a form, named and targeted by a selector. StyleProperties has no
 * column mapping and is attached by FormStyle.FormStyleGet.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace sellaRel.nOnlineApplication
{
    [DataContract(Namespace = "")]
    public class FormStyleElement
    {
        [DataMember]
        [quateBex.DALColumn("oa_style_element_id")]
        public Int32 StyleElementId { get; set; }

        [DataMember]
        [quateBex.DALColumn("name")]
        public String Name { get; set; }

        [DataMember]
        [quateBex.DALColumn("selector")]
        public String Selector { get; set; }

        [DataMember]
        public List<FormStyleProperty> StyleProperties { get; set; }
    }
}
