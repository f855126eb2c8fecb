/*
 * Maps database rows about submitted admissions forms, and about mismatches between submitted and
 * existing applicant data, into serializable objects. Each static method gets the school's data
 * provider from DbProviderFactory.GetDbProvider(schoolId), runs one provider query, and passes the
 * result to cCBO.FillList to build a typed list. The DALColumn attributes name the result column
 * behind each property. SubmittedApps rows also expose a computed print link. ProcessAnomaly rows
 * are returned either as a flat list or after ProcessAnomalyGroup.BuildAnomalyGroups has grouped
 * them. No state is kept between calls, so the methods can be called in any order.
 */
using System;

using System.Collections.Generic;

using System.ComponentModel;

using System.Diagnostics.CodeAnalysis;




using System.Runtime.Serialization;



using quateBex;



using sellaRel.nAdmissions.Support;


using clEnum;

using Newtonsoft.Json;

using Eltelix.AppFx.BBPay.ServiceProxy;



namespace sellaRel.nAdmissions.Process

{
    /// <summary>
    /// One submitted form, application, contract or inquiry, as returned by the provider's
    /// submitted-forms queries. DataContract plus DataMember decide which properties serialize.
    /// </summary>
    [DataContract]

    public class SubmittedApps : BaseObj

    {

        [DataMember, DALColumn("form_description")]

        public String FormName { get; set; }

        [DataMember, DALColumn("contract_type")]

        public String ContractType { get; set; }

        [DataMember, DALColumn("date_submitted")]

        public DateTime DateSubmitted { get; set; }

        [DataMember, DALColumn("prospect_instance_id")]

        public int? ProspectInstanceId { get; set; }

        [DataMember, DALColumn("user_id")]

        public int? UserId { get; set; }

        [DataMember, DALColumn("entering_year")]

        public string EnteringYear { get; set; }

        [DataMember, DALColumn("entering_Grade")]

        public string EnteringGrade { get; set; }

        [DataMember, DALColumn("applicant_name")]

        public String ApplicantName { get; set; }

        [DataMember, DALColumn("oa_application_form_id")]

        public int FormId { get; set; }

        [DataMember, DALColumn("oa_application_id")]

        public int AppId { get; set; }               

        [DataMember, DALColumn("contract_id")]

        public int? ContractId { get; set; }

        [DataMember, DALColumn("onBoard_ind")]

        public int? UseInOnBoard { get; set; }

        [DataMember, DALColumn("oa_form_type_id")]

        public int FormTypeId { get; set; }



        /// <summary>
        /// Computed on each read from FormTypeId, FormId and AppId rather than loaded from a
        /// column. Because it is a DataMember, the link is serialized with the row.
        /// </summary>
        [DataMember]

        public String PrintUrl

        {

            get

            {

                string url = null;

                // Only form type 1 gets a link; every other type returns null. For example,
                // FormTypeId 1, FormId 12 and AppId 345 give
                // "/api/OnlineApplication/ApplicationPrint/12/345".
                if (this.FormTypeId == 1)

                {

                    url = "/api/OnlineApplication/ApplicationPrint/" + this.FormId + "/" + this.AppId;

                }

                return url;

            }

        }



        /// <summary>

        /// Returns a list of Submitted App/Forms

        /// </summary>

        /// <param name="schoolId"></param>

        /// <param name="loggedInUserId"></param>

        /// <returns></returns>

        public static List<SubmittedApps> SubmittedFormsGet(int schoolId, int loggedInUserId, int? formId, int? formTypeId)

        {



            // formId and formTypeId go to the provider unchanged. Any filtering by them happens in
            // the provider query.
            List<SubmittedApps> itms =

                cCBO.FillList<SubmittedApps>(DbProviderFactory.GetDbProvider(schoolId).SubmittedFormsGet(formId, formTypeId));

            return itms;

        }



        public static List<SubmittedApps> SubmittedAppsGet(int schoolId, int loggedInUserId, int? applicationFormId)

        {



            // SubmittedAppsGet, SubmittedContractsGet and SubmittedInqGet differ only in the fixed
            // second argument: 1 here, 2 for contracts and 4 for inquiries.
            List<SubmittedApps> itms =

                cCBO.FillList<SubmittedApps>(DbProviderFactory.GetDbProvider(schoolId).SubmittedApplicationsGet(applicationFormId, 1));

            return itms;

        }



        public static List<SubmittedApps> SubmittedContractsGet(int schoolId, int loggedInUserId, int? applicationFormId)

        {



            List<SubmittedApps> itms =

                cCBO.FillList<SubmittedApps>(DbProviderFactory.GetDbProvider(schoolId).SubmittedApplicationsGet(applicationFormId, 2));

            return itms;

        }



        public static List<SubmittedApps> SubmittedInqGet(int schoolId, int loggedInUserId, int? applicationFormId)

        {



            List<SubmittedApps> itms =

                cCBO.FillList<SubmittedApps>(DbProviderFactory.GetDbProvider(schoolId).SubmittedApplicationsGet(applicationFormId, 4));

            return itms;

        }



    }

    /// <summary>
    /// One mismatch between a value on a submitted application (AppData, AppId) and the matching
    /// existing value (ExistData, ExistId). GroupId ties related rows together for grouping.
    /// </summary>
    [DataContract]

    public class ProcessAnomaly : BaseObj

    {

        [DataMember, DALColumn("anomaly_type")]

        public int AnomalyType { get; set; }

        /// <summary>
        /// Unlike the column-backed properties around it, Label has no DALColumn attribute. The
        /// same holds for number below.
        /// </summary>
        [DataMember]

        public string Label { get; set; }

        [DataMember, DALColumn("app_data")]

        public string AppData { get; set; }

        [DataMember, DALColumn("exist_data")]

        public string ExistData { get; set; }

        [DataMember, DALColumn("anom_ind")]

        public int AnomInd { get; set; }

        [DataMember, DALColumn("app_id")]

        public int? AppId { get; set; }

        [DataMember, DALColumn("exist_id")]

        public int? ExistId { get; set; }

        [DataMember, DALColumn("group_id")]

        public int GroupId { get; set; }

        [DataMember]

        public int number { get; set; }

        [DataMember, DALColumn("select_ind")]

        public int Selected { get; set; }

        [DataMember, DALColumn("changed_ind")]

        public int Changed { get; set; }

        [DataMember, DALColumn("can_add_ind")]

        public int CanAdd { get; set; }

        /// <summary>
        /// Description is read from a column but has no DataMember, and JsonIgnore keeps it out of
        /// Json.NET output. It is therefore available on the server but never sent to clients.
        /// </summary>
        [DALColumn("anomaly_type_desc"), JsonIgnore]

        public string Description { get; set; }



        #region BBProcs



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



            return ProcessAnomalyGroup.BuildAnomalyGroups(retVal);





        }



        /// <summary>

        /// Retrieves a list of Anomalies

        /// </summary>

        /// <param name="schoolId"></param>

        /// <param name="loggedInUserId"></param>

        /// <param name="prospectInstanceId"></param>

        /// <param name="appId"></param>

        /// <returns></returns>

        public static List<ProcessAnomaly> ProcessAnomalyGet(int schoolId, int loggedInUserId, int? prospectInstanceId, int appId)

        {



            // Passes null as the provider's first argument regardless of the prospectInstanceId
            // given. The rows come back ungrouped, one per anomaly.
            List<ProcessAnomaly> retVal = cCBO.FillList<ProcessAnomaly>((DbProviderFactory.GetDbProvider(schoolId).ProcessAnomalyGet(null, appId)));



            return retVal;



        }



        #endregion

    }

}
