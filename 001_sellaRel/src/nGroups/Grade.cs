/*
 * Asks the groups data provider whether grade data exists for a user in a section and returns the
 * answer as a bool.
 */
using System;
using System.Web;
using System.Web.Script.Serialization;
using quateBex;
using System.Data.SqlTypes;
using quateBex.nBusObjInterfaces.nGroups;
using quateBex.nDalInterfaces;

namespace sellaRel.nGroups
{
    public static class Grade
    {

        #region static methods

        //The following method returns true when grade data exists for the user in the section.
        public static bool HasGradeData(int schoolId, int userId, int sectionId)
        {
            bool result = false;
            using (var reader = ((IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId)).HasGradeData(userId, sectionId))
            {
                // Only the first row is read. With no row the result stays false; otherwise
                // has_data is converted with Convert.ToBoolean.
                if (reader.Read())
                {
                    result = Convert.ToBoolean(reader["has_data"]);
                }
            }

            return result;
        }

        #endregion
    }
}
