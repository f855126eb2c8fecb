/*
 * Holds one answer choice of an assessment question: its text, its order and whether it is
 * correct. It also carries Selected and the NumberSelected and PercentSelected counters.
 * Description, IsCorrect and SortOrder round-trip through the XML that Assessment writes and
 * reads.
 */
using quateBex;
using System.Runtime.Serialization;

namespace sellaRel.nAcademics
{
    public class AssessmentAnswer: BaseObj
    {
        #region members
        private int _sortOrder;
        private bool _isCorrect;
        private string _description;
        private bool _selected;
        #endregion

        #region properties
        
        /// <summary>
        /// populateQuestions leaves this false when correct answers are withheld, whatever the
        /// stored value is.
        /// </summary>
        [DataMember]
        [DALColumn("is_correct")]
        public bool IsCorrect
        {
            get { return _isCorrect; }
            set { _isCorrect = value; }
        }
        [DataMember]
        [DALColumn("sort_order")]
        public int SortOrder
        {
            get { return _sortOrder; }
            set { _sortOrder = value; }
        }

        [DataMember]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        [DataMember]
        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }
        [DataMember]
        public int NumberSelected { get; set; }
        [DataMember]
        public int PercentSelected { get; set; }
        #endregion
    }
}
