/*
 * A serializable pair of a string id and a description for a drop-down list, with no column
 * mappings and no methods of its own.
 */
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nCommon;
using quateBex.nDalInterfaces;
using sellaRel;

namespace sellaRel.nCommon {
   [DataContract]
   public class cDropdownItem : BaseObj {

#region properties and fields
      [DataMember]
      public string dd_id {
         get;
         set;
      }

      [DataMember]
      public string dd_description {
         get;
         set;
      }
#endregion

       // Members that only cDropdownItem.2.cs had (that copy stays out of the build).
        public cDropdownItem() : base()
        {       

        }
   }
}
