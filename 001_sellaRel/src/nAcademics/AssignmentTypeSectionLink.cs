/*
 * A plain data contract that ties an assignment type to a section and marking period, with its
 * calculation method, scale, weight, number to drop and default maximum points. It has no logic
 * and no column mappings, only serializable auto-properties.
 */
using System.Data.SqlClient;
using quateBex;
using quateBex.nBusObjInterfaces.nAcademics;
using quateBex.nBusObjInterfaces;
using System.Runtime.Serialization;

namespace sellaRel.nAcademics
{
    [DataContract()]
    public class AssignmentTypeSectionLink : BaseObj, IAssignmentTypeSectionLink
    {
        [DataMember]
        public int AssignmentTypeId
        {
            get;
            set;
        }
        [DataMember]
        public int SectionId
        {
            get;
            set;
        }
        [DataMember]
        public int MarkingPeriodId
        {
            get;
            set;
        }
        [DataMember]
        public int CalcMethod
        {
            get;
            set;
        }
        [DataMember]
        public int ScaleId
        {
            get;
            set;
        }
        /// <summary>
        /// Weight and DefaultMaxPoints are decimals, and no range is enforced, so any value set is
        /// kept.
        /// </summary>
        [DataMember]
        public decimal Weight
        {
            get;
            set;
        }
        [DataMember]
        public int NumToDrop
        {
            get;
            set;
        }
        [DataMember]
        public decimal DefaultMaxPoints
        {
            get;
            set;
        }
    }
}
