/*
 * Represents one award given to a student and saves or deletes it through the school's database
 * provider. The BaseObj overrides first log the action for the school. Create and update both then
 * call AwardSave, and delete calls AwardDelete, each passing the whole object. school_id must be
 * set before any of them runs, because each reads its Value and a null would throw. Each returns 0
 * whatever the provider does.
 */
using System;
using System.Runtime.Serialization;
using quateBex;
using System.IO.Compression;
using System.Resources;
using System.Web.Configuration;
using quateBex.nBusObjInterfaces.nAward;
using clEnum;
using sellaRel.nBlExceptions;
using sellaRel.nAuthorization;
using sellaRel.nSystem;


namespace sellaRel.nAward
{
    [DataContract]
    public  class Award: BaseObj, IAward
    {
        private int studentUserId;
        private DateTime date_received_Renamed;

        #region Props
        [DataMember, DALColumn("award_user_duration_id")]
        public int AwardUserDurationId { get; set; }
         
        [DALColumn("student_user_id"), DataMember]
        public int StudentUserId
        {
            set { studentUserId = value; }
            get { return studentUserId; }
        }

        [DataMember, DALColumn("award_type_id")]
        public int AwardTypeId { get; set; }

        [DataMember, DALColumn("duration_id")]
        public int DurationId { get; set; }

        [DataMember, DALColumn("section_id")]
        public int SectionId { get; set; }

        [DALColumn("date_received"), DataMember]
        public DateTime DateReceived
        {
            get { return date_received_Renamed; }
            set { date_received_Renamed = value; }
        }
        [DataMember, DALColumn("long_description")]
        public string LongDescription { get; set; }
        #endregion

        #region Save/Update/Delete
		/// <summary>
		/// Will create a new BusObj
		/// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            // Zeroing AwardUserDurationId before AwardSave is the only step apart from the logged
            // action type that separates a create from an update; both send the same call.
            AwardUserDurationId = 0;
			cLogger.LogBLAction(school_id.Value, loggedInUserId, "AwardEdit.CreateObject", clEnum.cEnum.ActionType.Insert);
            DbProviderFactory.GetDbProvider(school_id.Value).AwardSave(loggedInUserId, this);
			return 0;
		}
		/// <summary>
		/// Will update an existing BusObj
		/// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AwardEdit.UpdateObject", clEnum.cEnum.ActionType.Update);
            DbProviderFactory.GetDbProvider(school_id.Value).AwardSave(loggedInUserId, this);
			return 0;
		}
		/// <summary>
		/// Will delete an existing BusObj
		/// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            // Delete logs with ActionType.Delete and hands the whole object, not just its id, to
            // AwardDelete.
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "AwardEdit.DeleteObject", clEnum.cEnum.ActionType.Delete);
            DbProviderFactory.GetDbProvider(school_id.Value).AwardDelete(
                loggedInUserId, this);
			return 0;
		}
        #endregion

    }
}
