/*
 * Reads and saves one user's publishing and privacy flags for a school. PublishParamGet fills the
 * three column-mapped flags from the provider's reader, then stamps the school and user ids onto
 * the object. UpdateObject later uses that school id to pick the provider and hands the whole
 * object to the save call.
 */
using System.Runtime.Serialization;
using System.Data;

using quateBex;
using quateBex.nBusObjInterfaces.nUserManagement;
using quateBex.nDalInterfaces;

namespace sellaRel.nUserManagement
{
	/// <summary>
	/// 
	/// </summary>
	[DataContract]
	public class PublishParam : BaseObj, IPublishParam
	{
		/// <summary>
		/// 
		/// </summary>
		[DataMember()]
		public int UserId { get; set; }
		
		/// <summary>
		/// 
		/// </summary>
		[DataMember]
		[DALColumn("allow_dir_user_hide")]
		public bool AllowHide { get; set; }
		
        /// <summary>
        /// 
        /// </summary>
		[DataMember]
		[DALColumn("privacy_ind")]
		public bool Privacy { get; set; }

		/// <summary>
		/// 
		/// </summary>
		[DataMember]
		[DALColumn("publish_user_page")]
		public bool Publish { get; set; }
		
		/// <summary>
		/// 
		/// </summary>
		public static PublishParam PublishParamGet(int schoolId, int userId)
		{
			IDbDataProviderForUser provider = (IDbDataProviderForUser) DbProviderFactory.GetDbProvider(schoolId);
			IDataReader dr = provider.PublishParamsGet(userId);

			PublishParam obj = cCBO.FillType<PublishParam>(dr);
            // UpdateObject reads school_id.Value, so this assignment is what lets a fetched object
            // be saved back through the same school's provider.
            obj.school_id = schoolId;
			obj.UserId = userId;

			return obj;
		}

		/// <summary>
		/// 
		/// </summary>
		protected override int UpdateObject(int loggedInUserId)
		{			
            IDbDataProviderForUser provider = (IDbDataProviderForUser)DbProviderFactory.GetDbProvider(school_id.Value);
			provider.PublishParamsSave(this);

			return 1;
		}
	}	
}
