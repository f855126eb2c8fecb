/*
 * Holds one language a user speaks and loads the full list of languages for a user. The loader
 * asks the school's provider for that user's rows and maps each row into a UserLanguage through
 * cCBO.FillList.
 */
#region USING ...

using System.Collections.Generic;
using System;
using System.Xml.Serialization;

using quateBex;
using clEnum;

using quateBex.nBusObjInterfaces.nUserManagement;

using quateBex.nDalInterfaces;

using System.Runtime.Serialization;

#endregion


namespace sellaRel.nUserManagement
{
	[Serializable]
    [DataContract(Namespace = "")] 
public class UserLanguage: BaseObj, IUserLanguage
	{
          /// <summary>
          /// The data-contract names differ from the property names, so serialized output shows
          /// UserLanguageId, LanguageId and LanguageDesc instead.
          /// </summary>
          [DataMember(Name = "UserLanguageId")] 
		  public int user_language_id {get; set;}

          [DataMember(Name = "LanguageId")] 
		  public int language_id {get; set;}

          [DataMember(Name = "LanguageDesc")] 
		  public string value_name {get; set;}



        public static List<UserLanguage> UserLanguagesGet( 
				int schoolId,
				int userId )
		{
			
				return (List<UserLanguage>) cCBO.FillList<UserLanguage>(
					((IDbDataProviderForUser) DbProviderFactory.GetDbProvider( schoolId )).UserLanguagesGet(
														userId));
		}

	} // end of class
}
