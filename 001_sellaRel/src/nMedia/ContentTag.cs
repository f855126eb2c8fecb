/*
 * Represents a content tag whose text always goes through StringUtility.ScrubText, and loads a
 * user's tag list for a school.
 */
using quateBex;
using System.Collections.Generic;
using clEnum;
using sellaRel.nTools;
using sellaRel.nCommon;

namespace sellaRel.nMedia
{
    public class ContentTag : BaseObj
    {
        # region Constructor
       
        public ContentTag()
        {
        }

        public ContentTag(int tagId, string tag)
        {
            _tag_id = tagId;
            _tag = StringUtility.ScrubText(tag);
        }
        #endregion

        #region Properties

        private int _tag_id;
        private string _tag;


        public int tag_id
        {
            get { return _tag_id; }
            set { _tag_id = value; }
        }
        public string tag
        {
            get { return _tag; }
            // Scrubbing in the setter covers values set by row mapping or by callers, the same as
            // the two-argument constructor.
            set { _tag = StringUtility.ScrubText(value); }
        }
        #endregion

        # region GetContentTagList
        public static List<ContentTag> ContentTagGetList(int schoolId, int loggedInUserId)
        {
            // cCBO.FillList maps each returned row to a ContentTag, so each tag is scrubbed
            // through the setter.
            return cCBO.FillList<ContentTag>(DbProviderFactory.GetDbProvider(schoolId).ContentTagGetList(loggedInUserId));
        }
        #endregion
    }
}
