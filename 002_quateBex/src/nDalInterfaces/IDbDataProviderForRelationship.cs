/*
 * Reads and writes user-to-user relationships: listing them, creating and removing a pair, and
 * saving relationship settings supplied as XML.
 */
using System.Data;
using clBOI = quateBex.nBusObjInterfaces;
using clEnum;

namespace quateBex.nDalInterfaces
{
    public interface IDbDataProviderForRelationship
    {
        IDataReader RelationshipGet();

        /// <summary>
        /// This overload pages the list: userId and relId may be null, and pageNum with pageSize
        /// select the slice.
        /// </summary>
        IDataReader RelationshipGet(int? userId, int? relId, int pageNum, int pageSize);

        IDataReader RelationshipExtendedGetByUser(int userId);

        /// <summary>
        /// Create a New Relationship
        /// </summary>
        void RelationshipCreate(int userId1, int userId2, cEnum.eUserRelationship relationshipType,
            int flag, bool? listAsParent, bool? grantParentalAccess);


        /// <summary>
        /// Remove a relationship between two users
        /// </summary>
        void RelationshipDelete(int userId1, int userId2, cEnum.eUserRelationship relationshipType);

        IDataReader RelationshipSettingsGet(int userId, int requestorId);

        void RelationshipSettingsSave(int userId, string relXml);

        /// <summary>
        /// Unlike RelationshipSettingsSave, this call takes the modifying user rather than the
        /// subject user.
        /// </summary>
        void RelationshipSettingsSaveAndDelete(int modifyUserId, string relXml);

    }
}
