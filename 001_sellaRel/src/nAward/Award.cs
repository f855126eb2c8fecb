/*
 * Saves and removes one student award through the school's data provider. Create and update both
 * call AwardSave with the acting user; create first sets AwardUserDurationId to zero. All three
 * operations return 0, so callers get no new id back.
 */
using System;

using quateBex;
using quateBex.nBusObjInterfaces.nAward;
using quateBex.nDalInterfaces;
using System.Runtime.Serialization;

namespace sellaRel.nAward
{
    [DataContract]
    public class Award : BaseObj, IAward
    {
        [DALColumn("award_user_duration_id")]
        [DataMember]
        public int AwardUserDurationId { get; set; }

        [DataMember]
        [DALColumn("student_user_id")]
        public int StudentUserId { get; set; }

        [DALColumn("award_type_id")]
        [DataMember]
        public int AwardTypeId { get; set; }

        [DataMember]
        [DALColumn("duration_id")]
        public int DurationId { get; set; }

        [DataMember]
        [DALColumn("section_id")]
        public int SectionId { get; set; }

        [DALColumn("date_received")]
        [DataMember]
        public DateTime DateReceived { get; set; }

        [DataMember]
        [DALColumn("long_description")]
        public string LongDescription { get; set; }

        protected override int CreateObject(int loggedInUserId)
        {
            // Zeroing the id before the save means any id left on a reused object is not sent with
            // the new award.
            AwardUserDurationId = 0;

            DbProviderFactory.GetDbProvider(this.school_id.Value).AwardSave(loggedInUserId, this);
            return 0;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(this.school_id.Value).AwardSave(loggedInUserId, this);
            return 0;
        }
        protected override int DeleteObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(this.school_id.Value).AwardDelete(loggedInUserId, this);
            return 0;
        }
    }   
}
