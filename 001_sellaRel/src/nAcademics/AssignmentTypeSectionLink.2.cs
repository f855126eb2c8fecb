/*
 * Carries the values that tie one assignment type to one section and marking period: CalcMethod,
 * ScaleId, Weight, NumToDrop and DefaultMaxPoints. It has no methods of its own; every member is a
 * property that reads or writes its backing field. It derives from BaseObj and implements
 * IAssignmentTypeSectionLink.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nAcademics;
using clEnum;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace sellaRel.nAcademics
{
    /// <summary>
    /// Unlike the other academic classes here, none of its properties carries a DALColumn or
    /// DataMember attribute.
    /// </summary>
    public class AssignmentTypeSectionLink : BaseObj, IAssignmentTypeSectionLink
    {
        #region members

        private int _assignmentTypeId;
        private int _sectionId;
        private int _markingPeriodId;
        private int _calcMethod;
        private int _scaleId;
        /// <summary>
        /// Weight and DefaultMaxPoints are decimal, while the other values are integers.
        /// </summary>
        private decimal _weight;
        private int _numToDrop;
        private decimal _defaultMaxPoints;
        #endregion members
        #region properties

        public int AssignmentTypeId
        {
            get { return this._assignmentTypeId; }
            set { this._assignmentTypeId = value; }
        }

        public int SectionId
        {
            get { return this._sectionId; }
            set { this._sectionId = value; }
        }

        public int MarkingPeriodId
        {
            get { return this._markingPeriodId; }
            set { this._markingPeriodId = value; }
        }

        public int CalcMethod
        {
            get { return this._calcMethod; }
            set { this._calcMethod = value; }
        }

        public int ScaleId
        {
            get { return this._scaleId; }
            set { this._scaleId = value; }
        }

        public decimal Weight
        {
            get { return this._weight; }
            set { this._weight = value; }
        }

        public int NumToDrop
        {
            get { return this._numToDrop; }
            set { this._numToDrop = value; }
        }

        public decimal DefaultMaxPoints
        {
            get { return this._defaultMaxPoints; }
            set { this._defaultMaxPoints = value; }
        }

        #endregion properties
    }
}
