/*
 * Asks the stored procedure whether a student has registration rows, turning its scalar result
 * into a bool.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using clConn.nConn;

namespace sellaRel.nAlumni
{
    public class Register
    {
        #region  Methods

        /// <summary>
        /// Convert.ToBoolean returns false when the procedure yields no value, and a DBNull result
        /// throws. Because of the finally block, the connection closes whether or not the call
        /// fails.
        /// </summary>
        public static bool HasRegistartionRows(int SchoolID, int UserId)
        {
            SqlConnection myConnection = new SqlConnection(new cConnection(SchoolID).DBConnectionString);
            SqlCommand myCommand = new SqlCommand("dbo.pd_registration_student_grade_previous_and_current", myConnection);
            myCommand.CommandType = CommandType.StoredProcedure;

            myCommand.Parameters.Add(new SqlParameter("@school_id", SqlDbType.Int)).Value = SchoolID;
            myCommand.Parameters.Add(new SqlParameter("@student_user_id", SqlDbType.Int)).Value = UserId;

            try
            {
                myConnection.Open();
                return Convert.ToBoolean(myCommand.ExecuteScalar());
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (myConnection.State == ConnectionState.Open) myConnection.Close();
            }
        }

        #endregion
    }
}
