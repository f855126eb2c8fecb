/*
 * Records one outbound API call as a log row for a school through IDbDataProviderForSsatb. The row
 * holds the request, its start and end times, the retry flag and the response status and body.
 */
using quateBex.nDalInterfaces;
using quateBex;
using System;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nSsatb;
using clEnum.cEnum;
using sellaRel.nBlExceptions;


namespace sellaRel.nSsatb
{
    [DataContract()]
    public class ApiLogEntry : BaseObj, quateBex.nBusObjInterfaces.nSsatb.IApiLogEntry
    {
        #region "Item Properties"

        /// <summary>
        /// Null until CreateObject stores the id of the saved row.
        /// </summary>
        public int? LogId { get; set; }
        public int JobId { get; set; }
        public DateTime RequestBegin { get; set; }
        public DateTime? RequestEnd { get; set; }
        public string RequestType { get; set; }
        public string Url { get; set; }
        public string RequestData { get; set; }
        public bool Retry { get; set; }
        public int? ResponseStatusCode { get; set; }
        public string ResponseStatusDesc { get; set; }
        public string ResponseData { get; set; }

        #endregion

        #region "Process Methods"

        protected override int CreateObject(int loggedInUserId)
        {
            //  Save
            LogId = ((IDbDataProviderForSsatb)DbProviderFactory.GetDbProvider(school_id.Value)).SsatbApiLogSave(this);

            // The id the provider returns for the saved row is kept in LogId and also returned.
            // school_id must be set before saving because its Value is read.
            return (int)this.LogId;
        }

        #endregion
    }
}
