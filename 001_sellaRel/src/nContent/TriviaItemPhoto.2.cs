using System;

using System.Runtime.Serialization;

using sellaRel.nCommon; 

using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDbSettings;
using quateBex.nBusObjInterfaces.nCommon;
using quateBex.nBusObjInterfaces.nCommunity;
using clEnum.cEnum;
using sellaRel.nBlExceptions;

namespace sellaRel.nContent
{
    public class TriviaItemPhoto
    {
        private int? _largewidth;

        /// <summary>
        /// Description: Pk attribute for the Trivia Answer(s), Maps to the ID field in the underlying database.
        /// Datatype: int
        /// </summary>
        [DataMember]
        [DALColumn("id")]
        public int Pk {get; set;}

        /// <summary>
        /// Description: PhotoId linked with the trivia, Maps to the Id in the underlying photo table.
        /// Datatype: Int
        /// </summary>
        [DALColumn("photo_id")]
        [DataMember]
        public int PhotoId {get;set;}

        /// <summary>
        /// Description: Photo caption.
        /// Datatype: string
        /// </summary>
        [DataMember]
        [DALColumn("caption")]
        public string PhotoCaption { get; set; }

        /// <summary>
        /// Description: Image Context ID
        /// Datatype: int
        /// </summary>
        [DALColumn("image_context_id")]
        [DataMember]
        public int ImageContextId { get; set; }

        /// <summary>
        /// Description: Orientation of the Photo
        /// Datatype: String
        /// </summary>
        [DALColumn("orientation")]
        [DataMember]
        public string Orientation { get; set; }

        /// <summary>
        /// Description: Sort Orderfor the Photo linked with the Trivia
        /// Datatype: Int
        /// </summary>
        [DALColumn("sortorder")]
        [DataMember]
        public int SortOrder { get; set; }

        /// <summary>
        /// Description: Large File Name of the Photo
        /// Datatype: String
        /// </summary>
        [DataMember]
        [DALColumn("large_filename")]
        public string LargeFileName { get; set; }

        /// <summary>
        /// Description: Delete Indicator for the Photo
        /// Datatype: Bool
        /// </summary>
        [DataMember]
        public bool DeleteInd { get; set; }

        [DataMember]
        public int? LargeWidth
        {
            get
            {
                if (_largewidth == 0)
                {
                    _largewidth = null;
                    return null;
                }
                else
                {
                    return _largewidth;
                }
            }
            set
            {
                if (value == 0)
                {
                    _largewidth = null;
                }
                else
                {
                    _largewidth = value;
                }
            }
        }

        private int? _largeheight;

        [DataMember]
        public int? LargeHeight
        {
            get
            {
                if (_largeheight == 0)
                {
                    _largeheight = null;
                    return null;
                }
                else
                {
                    return _largeheight;
                }
            }
            set
            {
                if (value == 0)
                {
                    _largeheight = null;
                }
                else
                {
                    _largeheight = value;
                }
            }
        }
    }
}
