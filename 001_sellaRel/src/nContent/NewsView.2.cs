/*
 * Loads the news view preset for one user in a given school. NewsViewGet asks that school's
 * database provider for the user's preset view rows, and cCBO.FillType turns the resulting reader
 * into one NewsView by matching column names to the DALColumn attributes on the properties below.
 */
namespace sellaRel.nContent {
    using System.Data;
    using quateBex;
    using quateBex.nDalInterfaces;

    public class NewsView:BaseObj {

        #region Constructors and destructors ---------------------------
        #endregion Constructors and destructors ------------------------
        #region DB mapped properties -----------------------------------
        /// <summary>
        /// Each property is filled from the result column named in its DALColumn attribute, so
        /// renaming a column in the query means updating the attribute too.
        /// </summary>
        [quateBex.DALColumn("preset_id")]
        public int PresetId { get; set; }
        [quateBex.DALColumn("news_groups")]
        public string NewsGroups { get; set; }
        [quateBex.DALColumn("photo_group_id")]
        public int PhotoGroupId { get; set; }
        [quateBex.DALColumn("announcement_group_id")]
        public int AnnouncementGroupId { get; set; }
        [quateBex.DALColumn("event_group_id")]
        public int EventGroupId { get; set; }
        [quateBex.DALColumn("inc_user_content")]
        public bool IncludeUserContent { get; set; }
        [quateBex.DALColumn("inc_user_grouptypes")]
        public string IncludeUserGroupTypes { get; set; }
        [quateBex.DALColumn("show_brief")]
        public bool ShowBrief { get; set; }
        #endregion DB mapped properties --------------------------------

        /// <summary>
        /// The schoolId only selects which database provider to use, and the userId is the one
        /// passed to the query.
        /// </summary>
        public static NewsView NewsViewGet(int schoolId, int userId) {
            IDataReader nDr = DbProviderFactory.GetDbProvider(schoolId).NewsPresetViewsGet( userId);
            // FillType maps the reader's columns onto a NewsView, and the cast converts its result
            // to that type for the caller.
            NewsView nView = (NewsView)cCBO.FillType<NewsView>(nDr);
            return nView;
        }
        
    }
}
