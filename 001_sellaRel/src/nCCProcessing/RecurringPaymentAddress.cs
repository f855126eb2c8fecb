/*
 * Carries a recurring gift's id and its billing address fields; Update writes them through the
 * school's provider as the given user.
 */
using System.Runtime.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nCCProcessing;
using quateBex.nDalInterfaces;

namespace sellaRel.nCCProcessing {
   [DataContract]
    public class RecurringPaymentAddress : BaseObj, IRecurringPaymentAddress {
   #region properties and fields
      [DataMember]
      [DALColumn("ps_recurring_payment_id")]
      public int RecurringPaymentId {
         get;
         set;
      }

      [DataMember]
      [DALColumn("street_address")]
      public string StreetAddress {
         get;
         set;
      }

      [DataMember]
      [DALColumn("city")]
      public string City {
         get;
         set;
      }

      [DataMember]
      [DALColumn("state")]
      public string State {
         get;
         set;
      }

      [DataMember]
      [DALColumn("post_code")]
      public string PostCode {
         get;
         set;
      }

      [DataMember]
      [DALColumn("country")]
      public string Country {
         get;
         set;
      }
    #endregion

   #region methods
      /// <summary>
      /// The schoolId argument picks the provider, and this object's own school_id is not used
      /// here. The provider's result is returned unchanged.
      /// </summary>
      public int Update(int schoolId, int userId) {
         return DbProviderFactory.GetDbProvider((int) schoolId).RecurringPaymentUpdateAddress(this, userId );
      }
   #endregion
    }
}
