/*
 * Wraps FieldAccess calls so that callers pass only user ids, with the school id fixed when the
 * helper is built. GetPublishedFields returns a FieldAccess loaded with published fields. The two
 * CheckViewAccess overloads decide whether a field may be viewed: one creates and loads its own
 * FieldAccess, and the other hands the question to a FieldAccess the caller already holds.
 */
using sellaRel.nAuthorization;

namespace sellaRel
{
	public class PublishedFieldsHelper
	{
		private readonly int _schoolId;

		public PublishedFieldsHelper( int schoolId )
		{
			_schoolId = schoolId;
		}

		public FieldAccess GetPublishedFields( int loggedInUserId, int userId )
		{
			FieldAccess publishedFields = new FieldAccess();
			publishedFields.GetPublishFields( loggedInUserId, userId, _schoolId );
			return publishedFields;
		}

		public bool CheckViewAccess( int loggedInUserId, FieldAccess.FieldList fieldName, int userIdToView, bool usePublishedFields, bool isAdmin )
		{
			FieldAccess fieldAccess = new FieldAccess();
			bool viewAccess = false;

			if ( usePublishedFields )
			{
				// Published and profile fields are both loaded before the check, so that
				// publish_or_profile has both sets to consult.
				fieldAccess.GetPublishFields( loggedInUserId, userIdToView, _schoolId );
				fieldAccess.GetProfileFields( loggedInUserId, userIdToView, _schoolId );
				viewAccess = fieldAccess.CheckViewAccess( fieldName, usePublishedFields, isAdmin, FieldAccess.FieldAccessType.publish_or_profile );
			}
			else
			{
				// Nothing is loaded into the new FieldAccess on this path, and the three-argument
				// check is used instead.
				viewAccess = fieldAccess.CheckViewAccess( fieldName, usePublishedFields, isAdmin );
			}

			return viewAccess;
		}

		/// <summary>
		/// Lets a caller reuse one loaded FieldAccess across many checks without reloading it; a
		/// null access throws NullReferenceException.
		/// </summary>
		public bool CheckViewAccess( FieldAccess.FieldList fieldName, bool usePublishedFields, FieldAccess access, bool isAdmin, FieldAccess.FieldAccessType accessType )
		{
			return access.CheckViewAccess( fieldName, usePublishedFields, isAdmin, accessType );
		}
	}
}
