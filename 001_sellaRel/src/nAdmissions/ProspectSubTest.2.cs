/*
 * Holds one prospect's results on a sub-test: score, percentile, scale, a "Stanie" value, a
 * comment, an attachment and the sub-test it belongs to. The static ProspectSubTestGet fills a
 * list of these from the school's admissions data provider for a given test id.
 */
using System.Collections.Generic;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;
using Newtonsoft.Json;

namespace sellaRel.nAdmissions
{
    using System.Runtime.Serialization;

    /// <summary>
    /// KnownType registers Test and AttachmentFile for DataContract serialization of
    /// interface-typed members.
    /// </summary>
    [KnownType(typeof(Test)),KnownType(typeof(AttachmentFile))]
    public class ProspectSubTest : BaseObj,IProspectSubTest
    {
        #region private properties

        /// <summary>
        /// Non-nullable, so a new object starts with UserId 0.
        /// </summary>
        private int _UserId;
        /// <summary>
        /// The score fields are nullable floats, so "no result entered" stays distinct from a
        /// result of 0.
        /// </summary>
        private float? _Score;
        private float? _Percentile;
        private float? _Scale;
        private float? _Stanie;
        private string _Comment;
        private IAttachmentFile _AttachmentFile;
        private ISubTest _SubTest;
        



        #endregion private properties

        #region public properties

        [DataMember, DALColumn("user_id")]
        public int UserId
        {
            get { return _UserId; }
            set { _UserId = value; }
        }

        [DataMember]
        public float? Score
        {
            get { return _Score; }
            set { _Score = value; }
        }

        [DataMember]
        public float? Percentile
        {
            get { return _Percentile; }
            set { _Percentile = value; }
        }

        [DataMember]
        public float? Scale
        {
            get { return _Scale; }
            set { _Scale = value; }
        }

        
        [DataMember]
        public float? Stanie
        {
            get { return _Stanie; }
            set { _Stanie = value; }
        }

        [DataMember]
        public string Comment
        {
            get { return _Comment; }
            set { _Comment = value; }
        }
        
        /// <summary>
        /// TypeNameHandling.Auto lets Json.NET record the concrete class behind the interface, so
        /// the value can be deserialized back into it.
        /// </summary>
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        [DALSubInfo(typeof(AttachmentFile))]
        [DataMember]
        public IAttachmentFile AttachmentFile
        {
            get { return _AttachmentFile; }
            set { _AttachmentFile = value; }
        }

        /// <summary>
        /// Like AttachmentFile, declared as an interface and given Json type-name handling for
        /// round trips.
        /// </summary>
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        [DALSubInfo(typeof(SubTest))]
        [DataMember]
        public ISubTest SubTest
        {
            get { return _SubTest; }
            set { _SubTest = value; }
        }
        #endregion public properties
        /// <summary>
        /// Gets an object with the specified ID
        /// </summary>
        public static List<ProspectSubTest> ProspectSubTestGet(
            int schoolId,
            int loggedInUserId,
            int testId
            )
        {
            // Returns every row the provider gives for testId, not one object. loggedInUserId is
            // not passed to the provider.
            List<ProspectSubTest> records = cCBO.FillList<ProspectSubTest>(
                ((IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId)).ProspectSubTestGet(
                testId
                ));
            return records;
        }
    }
}
