/*
 * Reads one school's application categories through its P3 engine data provider and maps each
 * row's category id into an AppCategory.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;

using quateBex;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nP3Engine
{
    [KnownType(typeof(sellaRel.nP3Engine.AppCategory))]
    [DataContract(Namespace = "")]
    public class AppCategory
    {
        private int _CategoryId;
        [DALColumn("category_id")]
        [DataMember]
        public int CategoryId
        {
            get { return _CategoryId; }
            set { _CategoryId = value; }
        }
        
        /// <summary>
        /// Makes one provider call per school; the category_id column fills CategoryId.
        /// </summary>
        public static List<AppCategory> AppCategoryGet(int schoolId)
        {
            return cCBO.FillList<AppCategory>(((IDbDataProviderForP3Engine)DbProviderFactory.GetDbProvider(schoolId))
                                            .AppCategoryGet());
        }
    }
}
