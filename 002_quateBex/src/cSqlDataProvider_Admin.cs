/*
 * Reads, saves and deletes a user's test score records through stored procedures, each call scoped
 * to the current SchoolId. The read returns an open reader, and the save returns the id that the
 * procedure writes to an output parameter.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;

using quateBex.nBusObjInterfaces.nTestScore;
using Microsoft.Practices.EnterpriseLibrary.Data;

using clEnum;

namespace quateBex
{
    /// <summary>
    /// Add SqlDataProvider methods here.
    /// later, split by main interface object is the right thing to do.
    /// </summary>
    public partial class cSqlDataProvider
    {
        #region Test Scores
        /// <summary>
        /// The using block disposes only the command, so the returned reader stays open and the
        /// caller must dispose it.
        /// </summary>
        public IDataReader TestScoresGet(int userID)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_prospect_test_view"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, userID);

                return _db.ExecuteReader(dbCommand);
            }
        }
        /// <summary>
        /// test.UserId is the owner of the score and loggedInUser is only the modifier, so the two
        /// ids must not be swapped. test must be non-null, or reading its properties throws before
        /// any command runs.
        /// </summary>
        public int TestScoresSave(int loggedInUser, ITestScore test)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_prospect_test_save"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@user_id", DbType.Int32, test.UserId);
                _db.AddInParameter(dbCommand, "@test_score_id", DbType.Int32, cNull.ConvertNullToZero(test.TestScoreId));
                _db.AddInParameter(dbCommand, "@test_id", DbType.Int32, cNull.GetNull(test.TestId));
                _db.AddInParameter(dbCommand, "@test_date", DbType.DateTime, cNull.GetNull(test.TestDate));
                _db.AddInParameter(dbCommand, "@attachment", DbType.String, cNull.GetNull(test.AttachmentFile));
                _db.AddInParameter(dbCommand, "@comment", DbType.String, cNull.GetNull(test.Comment));
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUser);
                // @attach_edit is always sent as true, whatever the test object holds.
                _db.AddInParameter(dbCommand, "@attach_edit", DbType.Boolean, true);
                _db.AddInParameter(dbCommand, "@subtest_xml", DbType.Xml, cNull.GetNull(test.subTestXML));
                _db.AddInParameter(dbCommand, "@overall_score", DbType.Decimal, cNull.GetNull_Obsolete<double>(test.OverallScore));

                // The output parameter is given size 4, the byte width of an Int32.
                _db.AddOutParameter(dbCommand, "@new_id", DbType.Int32, 4);

                _db.ExecuteNonQuery(dbCommand);

                // The value can only be read after ExecuteNonQuery has run the procedure. If the
                // procedure leaves it as DBNull, Convert.ToInt32 throws InvalidCastException.
                return Convert.ToInt32(_db.GetParameterValue(dbCommand, "@new_id"));

            }
        }

        public void TestScoreDelete(int testScoreId, int loggedInUserId)
        {
            using (DbCommand dbCommand = _db.GetStoredProcCommand("dbo.si_adm_prospect_test_delete"))
            {
                _db.AddInParameter(dbCommand, "@school_id", DbType.Int32, SchoolId);
                _db.AddInParameter(dbCommand, "@test_score_id", DbType.Int32, testScoreId);
                _db.AddInParameter(dbCommand, "@last_modify_user_id", DbType.Int32, loggedInUserId);
                // @onBoard_ind is fixed to 0 here, while InterestCategoryGet sends 1 for its own
                // procedure.
                _db.AddInParameter(dbCommand, "@onBoard_ind", DbType.Int32, 0);
                _db.ExecuteNonQuery(dbCommand);
            }
        }
        #endregion 

    }
}
