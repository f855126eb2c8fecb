/*
 * Holds one phone type, with its id kept in the base internal_id and its name scrubbed on set. It
 * loads the school's full type list from that school's provider. Phone uses the list to turn a
 * type id into a name for access checks.
 */
#region

using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nTools;
using quateBex;
using quateBex.nDalInterfaces;

#endregion

namespace sellaRel.nUserManagement
{
   [DataContract(Namespace = "")]
   public class PhoneType : BaseObj
   {
      #region Fields

      private string _phone_type;

      #endregion

      #region Properties

      [DataMember(Name = "TypeId")]
      public int phone_type_id { get { return (internal_id == null) ? 0 : (int)internal_id; } set { internal_id = value; } }

      [DataMember(Name = "Type")]
      public string phone_type { get { return _phone_type; } set { _phone_type = StringUtility.ScrubText(value); } }

      #endregion

      #region Static Methods

      /// <summary>
      /// loggedInUserId is not passed on, so every caller gets the same list for the school.
      /// </summary>
      public static List<PhoneType> GetTypes(int schoolId, int loggedInUserId)
      {
         var rawPhoneTypeList = DbProviderFactory.GetDbProvider(schoolId).PhoneTypeGet();
         var phoneTypeList = cCBO.FillList<PhoneType>(rawPhoneTypeList);
         return phoneTypeList;
      }

      #endregion
   }
}
