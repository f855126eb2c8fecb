/*
 * Loads and saves, per school, which calendar actions are switched on: iCal export and adding
 * events, games, practices, discussions, assignments and assessments. CalendarMgmtActionsGet fills
 * one object from the school's provider and stamps it with the school id. CalendarMgmtActionsSave
 * sends the current object back through the same provider interface.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nCalendar;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace sellaRel.nCalendar
{
    [DataContract]
    public class CalendarMgmtActions: BaseObj, ICalendarMgmtActions
    {
        /// <summary>
        /// id has no DALColumn. CalendarMgmtActionsGet fills it from the schoolId argument after
        /// loading.
        /// </summary>
        [DataMember]
        public int id { get; set; }

        [DataMember]
        [DALColumn("allow_ical")]
        public bool allowICal { get; set; }

        [DataMember]
        [DALColumn("add_event")]
        public bool addEvent { get; set; }

        [DataMember]
        [DALColumn("add_game")]
        public bool addGame { get; set; }

        [DataMember]
        [DALColumn("add_practice")]
        public bool addPractice { get; set; }

        [DataMember]
        [DALColumn("add_discussion")]
        public bool addDiscussion { get; set; }

        [DataMember]
        [DALColumn("add_assignment")]
        public bool addAssignment { get; set; }

        [DataMember]
        [DALColumn("add_assessment")]
        public bool addAssessment { get; set; }


        public static CalendarMgmtActions CalendarMgmtActionsGet(int schoolId, int loggedInUserId)
        {
            System.Data.IDataReader reader = ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarMgmtActionsGet(loggedInUserId);
            CalendarMgmtActions data = cCBO.FillType<CalendarMgmtActions>(reader);
            // This is set after FillType so that the returned object records which school it was
            // loaded for.
            data.id = schoolId;
            return data;
        }

        public int CalendarMgmtActionsSave(int schoolId, int loggedInUserId)
        {
            ((IDbDataProviderForCalendar)DbProviderFactory.GetDbProvider(schoolId)).CalendarMgmtActionsSave(loggedInUserId, this);
            // The method always returns 0 whatever the provider call does, so the result gives no
            // sign of whether the save changed anything.
            return 0;
        }
    }
}
