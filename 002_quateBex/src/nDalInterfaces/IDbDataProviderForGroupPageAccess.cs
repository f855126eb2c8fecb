/*
 * Declares the data calls behind group page access: readers that fetch settings, available user
 * types, options and content mask values, and void calls that save, delete or extend them. Each
 * read returns an open IDataReader, which holds its connection until the caller disposes it.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nGroups;

namespace quateBex.nDalInterfaces {
    public interface IDbDataProviderForGroupPageAccess {
        IDataReader GroupPageSettingsGet(string schoolYearLabel,
            int levelNum,
            int associationId,
            int? associationPK,
            int lastModifiedUserId);
        void GroupPageSettingsSave(IGroupPageAccess access);
        void GroupPageSettingsDelete(int AppAssociationGroupId,
            int? UserTypeId,
            int? associationId,
            string schoolYearLabel,
            int? levelNum);
        IDataReader GroupPageAvailableUserTypesGet(int AppAssociationGroupId);
        void GroupPageSettingsAddUserTypes(IGroupPageAccess access, string userTypeXml);
        /// <summary>
        /// Takes the same parameter list as GroupPageSettingsGet, so one set of context values can
        /// drive both reads.
        /// </summary>
        IDataReader GroupPageOptionsGet(string schoolYearLabel,
            int levelNum,
            int associationId,
            int? associationPK,
            int lastModifiedUserId);
        void GroupPageOptionsSave(int APpAssociationGroupId,
            string feedXml,
            string integrationXml,
            int lastModifiedUserId);
        IDataReader ContentMaskValuesGet();

        IDataReader GroupPageSettingsGet(string schoolYearLabel, int levelNum, int associationId, int associationPK);
    }
}
