/*
 * Handles links between pairs of users: listing them, creating and deleting them by the two user
 * IDs and a cEnum.eUserRelationship type, and reading and saving per-user settings as XML.
 */
using System.Data;

using clEnum;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Data Access Layer - IDbDataProviderForRelationship Interface
    /// 
    /// Programmer Notes : Data Access Layer - Interface to be used with the Provider Layer to wrap functionality of the BPProvider which uses the
    /// Enterprise Library 
    /// </summary>
    public interface IDbDataProviderForRelationship
    {
        IDataReader RelationshipGet();
        /// <summary>
        /// Nullable user and relationship IDs let either filter be left unset, while pageNum and
        /// pageSize page the results.
        /// </summary>
        IDataReader RelationshipGet(int? userId, int? relId, int pageNum, int pageSize);
        IDataReader RelationshipExtendedGetByUser(int userId);

        /// <summary>
        /// listAsParent and grantParentalAccess are nullable, so a new link can leave them unset.
        /// </summary>
        void RelationshipCreate(int userId1, int userId2, cEnum.eUserRelationship relationshipType, 
            int flag, bool? listAsParent, bool? grantParentalAccess);
        void RelationshipDelete(int userId1, int userId2, cEnum.eUserRelationship relationshipType);

        IDataReader RelationshipSettingsGet(int userId, int requestorId);
        void RelationshipSettingsSave(int userId, string relXml);
        /// <summary>
        /// Takes the modifying user rather than the owning user, unlike RelationshipSettingsSave.
        /// </summary>
        void RelationshipSettingsSaveAndDelete(int modifyUserId, string relXml);
    }
}
