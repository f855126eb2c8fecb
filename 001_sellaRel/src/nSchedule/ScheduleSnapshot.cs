/*
 * Holds one schedule snapshot with its name, description and chosen terms, and prepares, loads,
 * saves, deletes and restores it through the schedule data provider. Prep and Get create an empty
 * object, pass it to the provider along with the ids, and read the returned rows into Terms.
 * Creating and updating go through the BaseObj overrides, which share one Save call. Known
 * database errors about duplicate names or terms in use become a cBLException with
 * ExceptionCode.DataIssue, and all other failures are rethrown unchanged.
 */
using System;
using System.Collections.Generic;
using quateBex.nDalInterfaces;
using quateBex;
using quateBex.nBusObjInterfaces.nSchedule;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using sellaRel.nTools;

namespace sellaRel.nSchedule
{
    [DataContract()]
    public class ScheduleSnapshot : BaseObj, quateBex.nBusObjInterfaces.nSchedule.IScheduleSnapshot
    {
        #region "Item Properties"

        /// <summary>
        /// Null until the snapshot is created; CreateObject then sets it to the new id that Save
        /// returns.
        /// </summary>
        [DALColumn("id"), DataMember()]
        public int? Id { get; set; }
        private string _name;
        [DALColumn("name"), DataMember()]
        public string Name
        {
            get { return _name; }
            set { _name = StringUtility.ScrubText(value); }
        }
        private string _description;
        [DALColumn("description"), DataMember()]
        public string Description
        {
            get { return _description; }
            set { _description = StringUtility.ScrubText(value); }
        }
        [DataMember()]
        public List<Term> Terms;
        /// <summary>
        /// Builds XML for the selected terms: each term writes its Id as an id attribute through
        /// the writer callback, with "terms" passed as the name. Returns an empty string when Terms
        /// is null.
        /// </summary>
        public string TermsXml
        {
            get
            {
                if (Terms != null)
                    return Terms.ToXml("terms", (writer, item) => 
                        writer.WriteAttributeString("id", item.Id.ToString()));

                return "";
            }
        }

        #endregion

        #region "Retrieval Methods"

        public static ScheduleSnapshot ScheduleSnapshotPrep(int schoolId, string schoolYearLabel, int schoolLevelId, int loggedInUserId)
        {
            ScheduleSnapshot result = new ScheduleSnapshot();
            
            var provider = (IDbDataProviderForSchedule)DbProviderFactory.GetDbProvider(schoolId);
            result.Terms = provider.ScheduleSnapshotPrep(loggedInUserId, schoolYearLabel, schoolLevelId, result).FillList<Term>();

            return result;
        }

        public static ScheduleSnapshot ScheduleSnapshotGet(int schoolId, int id, int loggedInUserId)
        {
            ScheduleSnapshot result = new ScheduleSnapshot();

            var provider = (IDbDataProviderForSchedule)DbProviderFactory.GetDbProvider(schoolId);
            result.Terms = provider.ScheduleSnapshotGet(loggedInUserId, id, result).FillList<Term>();

            return result;
        }

        #endregion

        #region "Process Methods"

        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            // The id returned by Save is stored on the object and also returned, so Id is set
            // after creation. UpdateObject ignores Save's return value and reports 0.
            return (int)(this.Id = Save(loggedInUserId));
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            Save(loggedInUserId);
            return 0;
        }

        private int Save(int loggedInUserId)
        {
            try
            {
                // school_id must be set before saving because its Value is read here. The
                // provider's return value becomes the snapshot id in CreateObject.
                return ((IDbDataProviderForSchedule)DbProviderFactory.GetDbProvider(this.school_id.Value)).ScheduleSnapshotSave(loggedInUserId, this);
            }
            catch (Exception ex)
            {
                // The check is a case-insensitive substring search of the message. The bare throw
                // rethrows any other exception with its original stack trace.
                if (ex.Message.IndexOf("ERR_SCHEDULE_SNAPSHOT_NAME_UNIQUE", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new cBLException("ERR_SCHEDULE_SNAPSHOT_NAME_UNIQUE", ExceptionCode.DataIssue);

                throw;
            }
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            ((IDbDataProviderForSchedule)DbProviderFactory.GetDbProvider(this.school_id.Value)).ScheduleSnapshotDelete(loggedInUserId, this);
            return 0;
        }

        #endregion

        #region "Process Method"

        public static void ScheduleSnapshotRestore(int schoolId, int id, int loggedInUserId)
        {
            try
            {
                ((IDbDataProviderForSchedule)DbProviderFactory.GetDbProvider(schoolId)).ScheduleSnapshotRestore(loggedInUserId, id);
            }
            catch (Exception ex)
            {
                // Same pattern as Save: only the terms-in-use message is translated, and
                // everything else is rethrown as is.
                if (ex.Message.IndexOf("ERR_SCHEDULE_SNAPSHOT_TERMS_INUSE", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new cBLException("ERR_SCHEDULE_SNAPSHOT_TERMS_INUSE", ExceptionCode.DataIssue);

                throw;
            }
        }

        #endregion

        #region "Sub Classes"

        [DataContract()]
        public class Term
        {
            #region "Item Properties"

            [DALColumn("id"), DataMember()]
            public int Id { get; set; }
            private string _name;
            [DALColumn("name"), DataMember()]
            public string Name
            {
                get { return _name; }
                set { _name = StringUtility.ScrubText(value); }
            }
            [DALColumn("status"), DataMember()]
            public cEnum.ScheduleDurationStatus Status { get; set; }

            #endregion
        }

        #endregion
    }
}
