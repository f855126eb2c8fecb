/*
 * Holds a school's assignment center display defaults: default time, view, date range and display.
 * They move to and from the database as one record. AssignmentOptionsGet asks the provider for the
 * school's options and maps the reader into a new object. AssignmentOptionsSave sends the whole
 * object along with the user id. Neither path goes through BaseObj's Create or Update, so the
 * dirty flag, audit stamping and validation hooks play no part.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nAcademics;
using sellaRel.nTools;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAcademics;
using clEnum;

namespace sellaRel.nAcademics
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class AssignmentOptions : BaseObj, IAssignmentOptions
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the default time.
        /// </summary>
        /// <value>The default time.</value>
        [DALColumn("default_time")]
        [DataMember]
        public TimeSpan DefaultTime { get; set; }

        /// <summary>
        /// Gets or sets the default view (asc list or calendar).
        /// </summary>
        /// <value>The assignment view.</value>
        [DALColumn("assignment_center_default_view")]
        [DataMember]
        public cEnum.AssignmentViews AssignmentCenterView { get; set; }

        /// <summary>
        /// Gets or sets the default date range (last2Weeks, last4Weeks, Last8Weeks)
        /// </summary>
        /// <value>The assignment center range.</value>
        [DataMember]
        [DALColumn("assignment_center_default_range")]
        public cEnum.AssignmentCenterRanges AssignmentCenterRange { get; set; }

        /// <summary>
        /// Gets or sets the default display option (Grouped by Cycle/ Grouped by Course/ List/ Calendar
        /// </summary>
        /// <value>The assignment view.</value>
        [DataMember]
        [DALColumn("assignment_center_default_display")]
        public cEnum.AssignmentCenterDisplays AssignmentCenterDisplay { get; set; }
        #endregion

        #region Public Methods /Static functions

        /// <summary>
        /// Gets the Assignments options.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <returns></returns>
        public static AssignmentOptions AssignmentOptionsGet(int schoolId)
        {
            // The provider is chosen by schoolId, and FillType builds a single options object from
            // the reader.
            var reader = DbProviderFactory.GetDbProvider(schoolId).AssignmentOptionsGet();
            AssignmentOptions options = cCBO.FillType<AssignmentOptions>(reader);

            return options;
        }

        /// <summary>
        /// Updates sel.
        /// </summary>
        /// <param name="schoolId">The school id.</param>
        /// <param name="modifiedBy">The modified by.</param>
        public void AssignmentOptionsSave(int schoolId, int modifiedBy)
        {
            // Saves every property at once, with no per-field update. modifiedBy is passed to the
            // provider rather than stamped on the object.
            DbProviderFactory.GetDbProvider(schoolId).AssignmentOptionsSave(this, modifiedBy);
        }
        #endregion
    }
}
