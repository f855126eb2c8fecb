/*
 * Reads anomaly rows for one school from its admissions data provider and turns each row into a
 * ProcessAnomaly through the DALColumn mappings that cCBO.FillList uses. Each static method first
 * selects the provider for the given schoolId and then calls ProcessAnomalyGet on it.
 * ProcessAnomalyGet returns the flat list. ProcessInquiryAnomalyGet and ProcessAnomalyGroupGet
 * pass that list to ProcessAnomalyGroup.BuildAnomalyGroups and return grouped results. The methods
 * keep no state between calls, so they can be called in any order.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Data.Common;
using clEnum;
using quateBex;
using quateBex.nDalInterfaces;
using Microsoft.VisualBasic.CompilerServices;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using clSharedServices;
using clCache;
using Eltelix.AppFx.BBPay.ServiceProxy;

namespace sellaRel.nAdmissions.Process
{
    /// <summary>
    /// One instance holds one anomaly row: a value and id from the application side next to a value
    /// and id from the existing side, a group id, a type code and int indicator flags.
    /// </summary>
    public class ProcessAnomaly:BaseObj
    {
        // Anomaly types: tests (1), connections (2, 3), schools (4, 5), prospect fields (6 - 15).
        public enum ListType
        {
            /// <summary>
            /// The named values skip 7 to 11, 13 and 14, so casting one of those ints to ListType
            /// gives a value with no name.
            /// </summary>
            Test = 1,
            Connection = 2,
            School = 3,
            School_History = 4,
            Ctrc = 5,
            Prospect_Email = 6,
            ProspectOnly = 12,
            Prospect_State = 15
        }

        /// <summary>
        /// The type is kept as a plain int rather than ListType, so a code with no ListType member
        /// still round-trips unchanged.
        /// </summary>
        int _AnomalyType;
        string _Label;
        string _AppData;
        string _ExistData;
        int _AnomInd;
        /// <summary>
        /// Both ids are nullable, so a row can carry an id for one side only, for example an AppId
        /// of 5 with an ExistId of null.
        /// </summary>
        int? _AppId;
        int? _ExistId;
        int _GroupId;
        int _Number;
        /// <summary>
        /// Selected, Changed and CanAdd hold the raw ints from the select_ind, changed_ind and
        /// can_add_ind columns, not bools.
        /// </summary>
        int _Selected;
        int _Changed;
        int _CanAdd;
        string _Description;

        [DataMember]
        [DALColumn("anomaly_type")]
        public int  AnomalyType 
        {
            get { return (this._AnomalyType); }
            set { this._AnomalyType = value; }
        }

        /// <summary>
        /// Label and number carry DataMember but no DALColumn, so they are serialized without being
        /// tied to a named result column.
        /// </summary>
        [DataMember]
        public string  Label 
        {
            get { return (this._Label); }
            set { this._Label = value; }
        }

        [DataMember]
        [DALColumn("app_data")]
        public string  AppData 
        {
            get { return (this._AppData); }
            set { this._AppData = value; }
        }

        [DataMember]
        [DALColumn("exist_data")]
        public string  ExistData 
        {
            get { return (this._ExistData); }
            set { this._ExistData = value; }
        }

        [DataMember]
        [DALColumn("anom_ind")]
        public int AnomInd 
        {
            get { return (this._AnomInd); }
            set { this._AnomInd = value; }
        }

        [DataMember]
        [DALColumn("app_id")]
        public int? AppId 
        {
            get { return (this._AppId); }
            set { this._AppId = value; }
        }

        [DataMember]
        [DALColumn("exist_id")]
        public int? ExistId 
        {
            get { return (this._ExistId); }
            set { this._ExistId = value; }
        }

        [DataMember]
        [DALColumn("group_id")]
        public int GroupId 
        {
            get { return (this._GroupId); }
            set { this._GroupId = value; }
        }

        [DataMember]
        public int number 
        {
            get { return (this._Number); }
            set { this._Number = value; }
        }

        [DataMember]
        [DALColumn("select_ind")]
        public int Selected 
        {
            get { return (this._Selected); }
            set { this._Selected = value; }
        }

        [DataMember]
        [DALColumn("changed_ind")]
        public int Changed
        {
            get { return (this._Changed); }
            set { this._Changed = value; }
        }

        [DataMember]
        [DALColumn("can_add_ind")]
        public int CanAdd 
        {
            get { return (this._CanAdd); }
            set { this._CanAdd = value; }
        }

        /// <summary>
        /// Mapped from anomaly_type_desc but excluded from Json.NET output by JsonIgnore, while it
        /// stays marked for DataMember serialization.
        /// </summary>
        [JsonIgnore]
        [DALColumn("anomaly_type_desc")]
        public string  Description 
        {
            get { return (this._Description); }
            set { this._Description = value; }
        }

        #region Methods
        /// <summary>
        /// Passes null as the provider's first argument and existingUserId as its second, then
        /// groups the rows. A prospect-keyed lookup is never made here.
        /// </summary>
        public static List<ProcessAnomalyGroup> ProcessInquiryAnomalyGet(int schoolId, int loggedInUserId, int? existingUserId,int appId)
        {
            IDbDataProviderForAdmissions adProvider = (IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId);
            List<ProcessAnomaly> anomolies = cCBO.FillList<ProcessAnomaly>(adProvider.ProcessAnomalyGet(null, existingUserId, appId));
            return ProcessAnomalyGroup.BuildAnomalyGroups(anomolies);
        }

        /// <summary>
        /// The mirror of the method above: prospectInstanceId goes in the first position, null in
        /// the second, and the rows come back ungrouped.
        /// </summary>
        public static List<ProcessAnomaly> ProcessAnomalyGet(int schoolId, int loggedInUserId, int? prospectInstanceId,int appId)
        {
            IDbDataProviderForAdmissions adProvider = (IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId);
            List<ProcessAnomaly> anomolies = cCBO.FillList<ProcessAnomaly>(adProvider.ProcessAnomalyGet(prospectInstanceId, null,appId));
            return anomolies;
        }
        #endregion

        // Members that only PROSubmitApps.cs had (that copy stays out of the build).
        /// <summary>

        /// Retrieves Anomalies along with well named Anomaly Grouped by Group Id

        /// The method is SP agnostic

        /// </summary>

        /// <param name="schoolId"></param>

        /// <param name="loggedInUserId"></param>

        /// <param name="existingUserId"></param>

        /// <param name="appId"></param>

        /// <returns></returns>

        public static List<ProcessAnomalyGroup> ProcessAnomalyGroupGet(int schoolId, int loggedInUserId, int? existingUserId, int appId)

        {



            // existingUserId is passed as the provider's first argument. The flat rows are then
            // handed to BuildAnomalyGroups, which returns the grouped form staff review.
            List<ProcessAnomaly> retVal = cCBO.FillList<ProcessAnomaly>((DbProviderFactory.GetDbProvider(schoolId).ProcessAnomalyGet(existingUserId, appId)));



            // Unlike the two methods above, the provider returned by GetDbProvider is used without
            // the cast to IDbDataProviderForAdmissions, and its two-argument ProcessAnomalyGet
            // takes no prospect id.
            return ProcessAnomalyGroup.BuildAnomalyGroups(retVal);





        }
    }
}
