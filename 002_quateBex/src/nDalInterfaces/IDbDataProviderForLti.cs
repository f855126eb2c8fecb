/*
 * Declares the data calls for LTI tool integration: launch data, an audit trail of launch, landing
 * and outcome, the provider and tool gallery, saving and deleting providers and tools, tool
 * placement, outcome checks and results.
 */
using System.Data;
using quateBex.nBusObjInterfaces.nLti;

namespace quateBex.nDalInterfaces {
    public interface IDbDataProviderForLti {
        /// <summary>
        /// Returns a DataSet, so all launch data is loaded before the call returns.
        /// </summary>
        DataSet LtiLaunchDataGet(int userId, int toolIndexId, int contextLabelId, int contextValue, string returnUrl);
        IDataReader LtiAuditLaunch(int userId, int toolIndexId, int contextLabelId, int contextValue, int pt, bool nav, string returnUrl);
        IDataReader LtiAuditLand(int userId, int auditLogId, bool error, string notes);
        IDataReader LtiAuditOutcome(int userId, int toolIndexId, int contextLabelId, int contextValue, string notes, string request, string response);
        IDataReader LtiGalleryListGet(int userId);
        IDataReader LtiProviderListGet(int userId, int scope);
        DataSet LtiProviderGet(int userId, int providerId);
        /// <summary>
        /// Provider fields and their parameters are saved in one call, with the parameters sent as
        /// XML.
        /// </summary>
        int LtiProviderSave(int modifyUserId, string parametersXml, ILtiProvider provider);
        void LtiProviderDelete(int modifyUserId, int providerId);
        DataSet LtiToolGet(int toolId);
        int LtiToolSave(int modifyUserId, string groupsXml, string parametersXml, ILtiTool tool);
        void LtiToolDelete(int modifyUserId, int option, int toolId);
        IDataReader LtiToolPlacementListGet(int contextLabelId, int contextValue, int itemId, int userId, bool impersonating);
        IDataReader LtiVerifyOutcome(int userId, int ltiToolIndexId, int contextLabelId, int contextValue, string consumerkey);
        IDataReader LtiResultGet(int userId, int assignmentIndexId);
        /// <summary>
        /// grade is a nullable double, so a result can be saved without a grade.
        /// </summary>
        IDataReader LtiResultSave(int userId, int assignmentIndexId, double? grade);
    }
}
