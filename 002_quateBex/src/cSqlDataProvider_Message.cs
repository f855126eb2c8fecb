/*
 * Saves a group bulletin board layout through one stored procedure scoped to the current SchoolId.
 * The save carries the pending, publish and cancel-pending flags.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using quateBex.nBusObjInterfaces.nGroups;
using clEnum;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace quateBex
{
    /// <summary>
    /// Add SqlDataProvider methods related to Bulletin Board Layout here.
    /// later, split by main interface object is the right thing to do.
    /// </summary>
    public partial class cSqlDataProvider
    {

        #region Bulletin Board
        /// <summary>
        /// Every flag is sent on each call, so PendingInd, ChangeLayout, PublishBulletinBoard and
        /// CancelPending reach the procedure together. The acting user comes from lastModifyUserId,
        /// not from the board object. bulletinBoard must be non-null, or reading its properties
        /// throws before any command runs.
        /// </summary>
        public void BulletinBoardLayoutSave(IBulletinBoard bulletinBoard, int lastModifyUserId)
        {
            using (System.Data.Common.DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_bulletin_board_layout_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@section_id", DbType.Int32, bulletinBoard.SectionId);
                _db.AddInParameter(dbCommand, "@association_id", DbType.Int32, bulletinBoard.AssociationId);
                _db.AddInParameter(dbCommand, "@layout_id", DbType.Int32, bulletinBoard.LayoutId);
                // Only LayoutXml goes through cNull.GetNull; the ids and flags are sent as given.
                _db.AddInParameter(dbCommand, "@layout_xml", DbType.Xml, cNull.GetNull(bulletinBoard.LayoutXml));
                _db.AddInParameter(dbCommand, "@pending_ind", DbType.Boolean, bulletinBoard.PendingInd);
                _db.AddInParameter(dbCommand, "@change_layout", DbType.Boolean, bulletinBoard.ChangeLayout);
                _db.AddInParameter(dbCommand, "@publish_bulletin_board", DbType.Boolean, bulletinBoard.PublishBulletinBoard);
                _db.AddInParameter(dbCommand, "@cancel_pending", DbType.Boolean, bulletinBoard.CancelPending);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, lastModifyUserId);

                _db.ExecuteNonQuery(dbCommand);
            }
        }
        #endregion

    }

}
