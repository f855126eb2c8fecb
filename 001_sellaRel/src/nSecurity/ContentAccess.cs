/*
 * Asks the school's provider whether a user may download a named file or see one content item. The
 * file check first rejects an empty file name, and the content type is passed to the provider as
 * its integer value.
 */
namespace sellaRel.nSecurity
{
	using quateBex;
	using System;
	using System.Xml.Serialization;

	public class ContentAccess
	{
		public static bool CheckDownloadAccess(Int32 SchoolId, int UserId, string FileName)
		{
			if (string.IsNullOrEmpty(FileName))
				throw new Exception("Invalid FileName Parameter");
			return DbProviderFactory.GetDbProvider(SchoolId).CheckDownloadAccess(UserId, FileName);
		}

		public static bool HasContentAccess(Int32 SchoolId, int UserId, clEnum.cEnum.ContentEnum contentType, int contentItemId)
		{
			return DbProviderFactory.GetDbProvider(SchoolId).HasContentAccess(UserId, (int)contentType, contentItemId);
		}
	}
}
