/*
 * Reads text items for the current school and a given user. TextItemGet fetches one text with an
 * optional public-only filter. EditableTextGet fetches the detail of one editable text. Both
 * return open readers the caller must close.
 */
using System;
using System.Data;
using System.Data.Common;
using quateBex.nBusObjInterfaces.nContent;
using clEnum;

namespace quateBex
{
    public partial class cSqlDataProvider
    {
        public IDataReader TextItemGet(int loggedInUserId, int textId, bool? onlyShowPublic)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.vText"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserId);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, textId);
                // The public-only flag is sent only when set, so null leaves the choice to the
                // procedure's default, while false is sent explicitly.
                if (onlyShowPublic != null) _db.AddInParameter(dbCommand, "@onlyShowPublic", DbType.Boolean, onlyShowPublic);
                return _db.ExecuteReader(dbCommand);
            }
        }
        /// <summary>
        /// Takes the same school, user and id inputs as TextItemGet, but runs the text detail
        /// procedure and has no public filter.
        /// </summary>
        public IDataReader EditableTextGet(int loggedInUserID, int editableTextId)
        {
            using (System.Data.Common.DbCommand dbCommand = _db.GetStoredProcCommand("dbo.cm_text_detail"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, this.SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, loggedInUserID);
                _db.AddInParameter(dbCommand, "@id", DbType.Int32, editableTextId);
                return _db.ExecuteReader(dbCommand);
            }
        }
    }
}
