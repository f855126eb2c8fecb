/*
 * Loads a user's news page setup from the provider's NewsPresetViewsGet query. One record is
 * mapped into a NewsView holding the preset id, the selected news, photo, announcement and event
 * groups, the user-content settings and the brief display flag.
 */
namespace sellaRel.nContent
{
    using System.Linq;

    using quateBex;
    using quateBex.nDalInterfaces;
    using System.Data;
    using System.Runtime.Serialization;
    using clEnum;
    using System.Web;

    /// <summary>
    /// This is used by the News page and is populated via the views defined in NewsPresets
    /// </summary>
    [DataContract]
    public class NewsView : BaseObj
    {
        /// <summary>
        /// The NewsPresetID to which this view object is tied
        /// </summary>
        [DALColumn("preset_id"), DataMember]
        public int PresetId { get; set; }

        /// <summary>
        /// This is a pipe separated list of GroupIDs from the NewsArticle.Groups
        /// </summary>
        [DALColumn("news_groups"), DataMember]
        public string NewsGroups { get; set; }

        /// <summary>
        /// The photo, announcement and event group ids are single ints. The news groups, by
        /// contrast, come as one delimited string.
        /// </summary>
        [DALColumn("photo_group_id"), DataMember]
        public int PhotoGroupId { get; set; }

        [DALColumn("announcement_group_id"), DataMember]
        public int AnnouncementGroupId { get; set; }

        [DALColumn("event_group_id"), DataMember]
        public int EventGroupId { get; set; }

        [DALColumn("inc_user_content"), DataMember]
        public bool IncludeUserContent { get; set; }

        /// <summary>
        /// If IncludeUserContent is true, this is a comma delimited list of Group types to which the user must belong
        /// for their content to be included
        /// </summary>
        [DALColumn("inc_user_grouptypes"), DataMember]
        public string IncludeUserGroupTypes { get; set; }

        [DALColumn("show_brief"), DataMember]
        public bool ShowBrief { get; set; }

        public static NewsView NewsViewGet(int schoolId, int userId)
        {
            IDataReader reader = ((IDbDataProviderForNews)DbProviderFactory.GetDbProvider(schoolId)).NewsPresetViewsGet(userId);

            // FillType maps one record from the reader. The query receives userId, while schoolId
            // is used only to pick the provider, which must implement IDbDataProviderForNews or
            // the cast throws.
            return cCBO.FillType<NewsView>(reader);
        }
    }
}
