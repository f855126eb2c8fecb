/*
 * Describes a grade level within a school level, with ordering, inquiry, graduation, publishing,
 * transitional, inactive and in-use flags.
 */
namespace quateBex.nBusObjInterfaces.nSchoolInfo
{
    public interface IGradeLevelDetail : IBaseObj
    {
        int? ID { get; set; }
        int SchoolLevelID { get; set; }
        int LevelNumber { get; set; }
        string Greeting { get; set; }
        int SortOrder { get; set; }
        bool AllowInquiryEntry { get; set; }
        bool AllowGraduation { get; set; }
        bool PublishOnline { get; set; }
        bool Transitional { get; set; }
        bool Inactive { get; set; }
        bool InUse { get; set; }

        int GradeLevelNameId { get; set; }
        /// <summary>
        /// Promotion target: optional school level and grade level ids, plus a byte PromoteToCode.
        /// </summary>
        int? PromoteToSchoolLevelId { get; set; }
        int? PromoteToGradeLevelId { get; set; }
        byte PromoteToCode { get; set; }
    }
}
