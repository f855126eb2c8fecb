/*
 * Lists a school's grade level names, each with an id, a name and an active flag. Rows are read
 * straight from the provider's result into GradeLevelName objects by their DALColumn names.
 */
using System.Collections.Generic;
using quateBex.nDalInterfaces;
using quateBex;
using System.Runtime.Serialization;


namespace sellaRel.nSchoolInfo
{
    public class GradeLevelName
    {
        #region "Item Properties"

        [DALColumn("grade_level_name_id"), DataMember()]
        public int Id { get; set; }
        [DALColumn("grade_level_name"), DataMember()]
        public string Name { get; set; }
        [DALColumn("active"), DataMember()]
        public bool Active { get; set; }

        #endregion

        #region "Retrieval Methods"

        public static List<GradeLevelName> GradeLevelNameList(int schoolId, int loggedInUserId)
        {
            // No filtering happens here; the Active flag comes through exactly as read, and
            // callers decide what to do with inactive names.
            return ((IDbDataProviderForSchoolInfo)DbProviderFactory.GetDbProvider(schoolId)).GradeLevelNameList(loggedInUserId).FillList<GradeLevelName>();
        }

        #endregion
    }
}
