/*
 * Holds one photo attached to a quiz question: its database columns, a DeleteInd flag and optional
 * large dimensions. TriviaItem's save fills Pk with the question id and then either deletes the
 * photo by LargeFileName or saves all of these fields.
 */
using sellaRel;
using quateBex;

namespace sellaRel.nContent
{
    public class TriviaItemPhoto
    {
        [DALColumn("id")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int Pk { get; set; }

        [DALColumn("photo_id")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int PhotoId { get; set; }

        [DALColumn("caption")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PhotoCaption { get; set; }

        [DALColumn("image_context_id")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int ImageContextId { get; set; }

        [DALColumn("orientation")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Orientation { get; set; }

        [DALColumn("sortorder")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int SortOrder { get; set; }

        [DALColumn("large_filename")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LargeFileName { get; set; }

        /// <summary>
        /// DeleteInd has no column mapping; callers set it to have the photo removed during the
        /// question save.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute()]
        public bool DeleteInd { get; set; }

        private int? _largewidth;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? LargeWidth
        {
            get
            {
                // Width treats 0 as missing: assigning 0 stores null and a stored 0 reads as null,
                // so a width of 0 is saved as null. Any other value, negatives included, passes
                // through unchanged.
                return (_largewidth == 0 && _largewidth.HasValue) ? null : _largewidth;
            }
            set
            {
                _largewidth = (value == 0 && value.HasValue) ? null : value;
            }
        }

        private int? _largeheight;
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int? LargeHeight
        {
            get
            {
                // Height follows the same rule as width.
                return (_largeheight == 0 && _largeheight.HasValue) ? null : _largeheight;
            }
            set
            {
                _largeheight = (value == 0 && value.HasValue) ? null : value;
            }
        }
    }
}
