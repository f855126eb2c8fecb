/*
 * Asks the groups provider whether a user has grade data in a section. It reads only the first
 * row's has_data and returns false when the reader yields no row; the reader is disposed
 * afterwards.
 */
using System;
using quateBex.nDalInterfaces;
using System.Data;


namespace sellaRel.nGroups
{
    public class Grade
    {
        public static bool HasGradeData(int schoolId, int userId, int sectionId)
        {
            bool retVal = false;
            using (IDataReader dr = ((IDbDataProviderForGroups)DbProviderFactory.GetDbProvider(schoolId)).HasGradeData(userId, sectionId))
            {
                if (dr.Read())
                    retVal = Convert.ToBoolean(dr["has_data"]);
            }
            return retVal;
        }
        
    }
}
