/*
 * Represents one access grant on a user file, a role or association with its publish and expiry
 * dates, filled from provider rows by cCBO. The two static getters differ only in which provider
 * query they call and what they pass to it.
 */
using System;
using System.Collections.Generic;

using quateBex;
using System.Data.SqlClient;
using quateBex.nDalInterfaces;

namespace sellaRel.nUserFile
{
	[Serializable]
	public class FileAccessGroup : BaseObj
	{
		/// <summary>
		/// Values 1 and 2 are read from the access_category_id column, so they must match the
		/// stored numbers.
		/// </summary>
		public enum AccessTypes { Association=1, Role=2 }

		#region Member Variables
		int _FileID;
		int _RoleID;
		string _RoleDescription;
		DateTime _PublishDate;
		DateTime _ExpireDate;
		AccessTypes _AccessType;

		// Not stored in DB
		bool _Remove;
		#endregion

		#region Public Properties
		[DALColumn("user_file_id")]
		public int FileID
		{
			get { return _FileID; }
			set { _FileID = value; }
		}

		[DALColumn("role_id")]
		public int RoleID
		{
			get { return _RoleID; }
			set { _RoleID = value; }
		}

		[DALColumn("access_group")]
		public string RoleDescription
		{
			get { return _RoleDescription; }
			set { _RoleDescription = value; }
		}

		[DALColumn("publish_date")]
		public DateTime PublishDate
		{
			get { return _PublishDate; }
			set { _PublishDate = value; }
		}

		[DALColumn("expire_date")]
		public DateTime ExpireDate
		{
			get { return _ExpireDate; }
			set { _ExpireDate = value; }
		}

		[DALColumn("access_category_id")]
		public AccessTypes AccessType
		{
			get { return _AccessType; }
			set { _AccessType = value; }
		}

		/// <summary>
		/// Has no column mapping; it starts false and changes only when a caller sets it.
		/// </summary>
		public bool Remove
		{
			get { return _Remove; }
			set { _Remove = value; }
		}
		#endregion

		#region Public Methods
		public static List<FileAccessGroup> GetAllAccessGroups(int schoolID, int viewerID)
		{
			return cCBO.FillList<FileAccessGroup>(
			    ((IDbDataProviderForUserFiles) DbProviderFactory.GetDbProvider(schoolID))
			        .UserFileGetAllAccessGroups(viewerID));
		}

		public static List<FileAccessGroup> GetAccessGroupDDLB(int schoolID, int viewerID)
		{
			// Passes 0 as the first argument whatever the caller wants; only viewerID varies.
			return cCBO.FillList<FileAccessGroup>(
			    ((IDbDataProviderForUserFiles) DbProviderFactory.GetDbProvider(schoolID))
			        .UserFileGetAvailableAccessGroups(0, viewerID));
		}
		#endregion
	}
}
