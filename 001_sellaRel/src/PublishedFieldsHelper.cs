/*
 * Wraps FieldAccess to decide whether one user may view a profile field of another user within a
 * single school. The school id given at construction is passed to every rule load.
 * GetPublishedFields returns a FieldAccess with published rules already loaded. That object can be
 * given to the five-argument CheckViewAccess, which checks it as it is and loads nothing. The
 * four-argument CheckViewAccess builds its own FieldAccess on each call, so it reloads rules for
 * every field it checks.
 */
using sellaRel.nAuthorization;

namespace sellaRel
{
    /// <summary>
    /// The Profile Manager and Profile saveProfile classes were using FieldAccess in a very convoluted way.
    /// We're going to use PublishedFieldsHelper to encapsulate the GetPublishFields and GetProfileFields work that each of them was using.
    /// Tracker #932336
    /// </summary>
    public class PublishedFieldsHelper
    {
        /// <summary>
        /// Set once in the constructor and never changed, so one helper only ever loads rules for
        /// one school.
        /// </summary>
        private readonly int _schoolId;

        /// <summary>
        /// Construct a fresh, brand-new PublishedFieldsHelper.
        /// </summary>
        /// <param name="schoolId">PublishedFieldsHelper needs to know schoolId, because otherwise it can't do its job, which is just filling the access RuleSets.</param>
        public PublishedFieldsHelper(int schoolId)
        {
            _schoolId = schoolId;
        }

        /// <summary>
        /// Builds a FieldAccess object with the published fields filled in for the given users.
        /// </summary>
        /// <param name="loggedInUserId">The loggedInUserId which may be different from the userIdToView in certain contexts (such as Family Profile).</param>
        /// <param name="userId">The userIdToView which may be different from the loggedInUserId in certain contexts (such as Family Profile).</param>
        /// <returns>A fieldAccess object.</returns>
        public FieldAccess GetPublishedFields(int loggedInUserId, int userId)
        {
            // A new FieldAccess is made on each call, so the returned object holds only the
            // published rules for this pair of users.
            var fieldAccess = new FieldAccess();
            fieldAccess.GetPublishFields(loggedInUserId, userId, _schoolId);
            return fieldAccess;
        }

        /// <summary>
        /// This method belongs here instead of ProfileManager, and/or duplicated in ProfileSaveManager, and/or in client end controllers.
        /// </summary>
        /// <param name="loggedInUserId">The loggedInUserId which may be different from the userIdToView in certain contexts (such as Family Profile).</param>
        /// <param name="fieldName">The FieldAccess.FieldList value for which you wish to check view access.</param>
        /// <param name="userIdToView">The userId whose Profile they are aiming to view, which may be different from the logged in userId in certain contexts (such as a parent viewing their child's Profile).</param>
        /// <param name="usePublishedFields">An indicator of whether to use Published Fields rather than just do a Profile check.</param>
        /// <param name="isAdmin">So if Published Field access is overridden as YES for administrators, they don't have to play games with ProfileFieldPublished_IndividualRestrictionForProfile and then PublishField_RestrictByGroupForProfile to make it work.</param>
        /// <returns>A bool indicating whether user has view permissions.</returns>
        public bool CheckViewAccess(int loggedInUserId, FieldAccess.FieldList fieldName, int userIdToView, bool usePublishedFields, bool isAdmin)
        {
            // Each call starts from an empty FieldAccess, so no rules carry over between calls or
            // between user pairs.
            var fieldAccess = new FieldAccess();

            if (usePublishedFields)
            {
                // Published rules and profile rules are both loaded for the viewer and target
                // before the check, because the publish_or_profile access type below is checked
                // against both sets.
                fieldAccess.GetPublishFields(loggedInUserId, userIdToView, _schoolId);
                fieldAccess.GetProfileFields(loggedInUserId, userIdToView, _schoolId);
                return fieldAccess.CheckViewAccess(fieldName, usePublishedFields, isAdmin, FieldAccess.FieldAccessType.publish_or_profile);
            }
            // When usePublishedFields is false, nothing is loaded for either user id. The answer
            // then comes from the empty FieldAccess and the isAdmin flag alone, through the
            // overload that takes no access type.
            return fieldAccess.CheckViewAccess(fieldName, usePublishedFields, isAdmin);
        }

        /// <summary>
        /// This method belongs here instead of ProfileManager, and/or duplicated in ProfileSaveManager, and/or in client end controllers.
        /// </summary>
        /// <param name="fieldName">The FieldAccess.FieldList value for which you wish to check view access.</param>
        /// <param name="usePublishedFields">An indicator of whether to use Published Fields rather than just do a Profile check.</param>
        /// <param name="access">The accessRuleSets built up for the user whose Profile they are aiming to view, which may be different from the logged in user in certain contexts (such as a parent viewing their child's Profile).</param>
        /// <param name="isAdmin">So if Published Field access is overridden as YES for administrators, they don't have to play games with ProfileFieldPublished_IndividualRestrictionForProfile and then PublishField_RestrictByGroupForProfile to make it work.</param>
        /// <param name="accessType">The FieldAccessType to check against.</param>
        /// <returns>A bool indicating whether user has view permissions.</returns>
        public bool CheckViewAccess(FieldAccess.FieldList fieldName, bool usePublishedFields, FieldAccess access, bool isAdmin, FieldAccess.FieldAccessType accessType)
        {
            // Only the caller's access object is used here, and _schoolId is not used. The caller
            // must already have loaded it for the right users and school, for example through
            // GetPublishedFields.
            return access.CheckViewAccess(fieldName, usePublishedFields, isAdmin, accessType);
        }
    }
}
