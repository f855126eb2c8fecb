/*
 * Lists submitted online forms for one school, with each result row mapped onto a SubmittedApps
 * through DALColumn attributes. Every static getter selects the school's admissions provider, runs
 * one query and fills a list with cCBO.FillList. SubmittedFormsGet filters by an optional form id
 * and form type id. The other three getters share SubmittedApplicationsGet and differ only in the
 * constant passed as its second argument. PrintUrl is not loaded from data; it is computed on each
 * read from FormTypeId, FormId and AppId.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using System.Data.Common;
using clEnum;
using quateBex.nDalInterfaces;
using Microsoft.VisualBasic.CompilerServices;

namespace sellaRel.nAdmissions.Process
{
    /// <summary>
    /// One row of a submitted form: form and application ids, the applicant and entry details, an
    /// optional contract id and an optional onBoard indicator.
    /// </summary>
    public class SubmittedApps:BaseObj
    {
        string _FormName;
        string _ContractType;
        DateTime _DateSubmitted;
        int? _ProspectInstanceId;
        int? _UserId;
        string _EnteringYear;
        string _EnteringGrade;
        string _ApplicantName;
        int _FormId;
        int _AppId;
        int? _ContractId;
        int? _UseInOnBoard;
        int _FormTypeId;

        [DataMember]
        [DALColumn("form_description")]
        public string  FormName 
        {
            get { return (this._FormName); }
            set { this._FormName = value; }
        }

        [DataMember]
        [DALColumn("contract_type")]
        public string  ContractType
        {
            get { return (this._ContractType); }
            set
            {
                this._ContractType = value;
            }
        }

        [DataMember]
        [DALColumn("date_submitted")]  
        public DateTime  DateSubmitted 
        {
            get { return (this._DateSubmitted); }
            set { this._DateSubmitted = value; }
        }

        [DataMember]
        [DALColumn("prospect_instance_id")]
        public int? ProspectInstanceId 
        {
            get { return (this._ProspectInstanceId); }
            set { this._ProspectInstanceId = value; }
        }

        [DataMember]
        [DALColumn("user_id")]
        public int? UserId 
        {
            get { return (this._UserId); }
            set { this._UserId = value; }
        }

        [DataMember]
        [DALColumn("entering_year")]
        public string  EnteringYear 
        {
            get { return (this._EnteringYear); }
            set { this._EnteringYear = value; }
        }

        [DataMember]
        [DALColumn("entering_Grade")]
        public string  EnteringGrade 
        {
            get { return (this._EnteringGrade); }
            set { this._EnteringGrade = value; }
        }

        [DataMember]
        [DALColumn("applicant_name")]
        public string  ApplicantName 
        {
            get { return (this._ApplicantName); }
            set { this._ApplicantName = value; }
        }

        [DataMember]
        [DALColumn("oa_application_form_id")]
        public int FormId 
        {
            get { return (this._FormId); }
            set { this._FormId = value; }
        }

        [DataMember]
        [DALColumn("oa_application_id")]
        public int AppId 
        {
            get { return (this._AppId); }
            set { this._AppId = value; }
        }

        [DataMember]
        [DALColumn("contract_id")]
        public int? ContractId 
        {
            get { return (this._ContractId); }
            set { this._ContractId = value; }
        }

        [DataMember]
        [DALColumn("onBoard_ind")]
        public int? UseInOnBoard 
        {
            get { return (this._UseInOnBoard); }
            set { this._UseInOnBoard = value; }
        }

        [DataMember]
        [DALColumn("oa_form_type_id")]
        public int FormTypeId 
        {
            get { return (this._FormTypeId); }
            set { this._FormTypeId = value; }
        }

        /// <summary>
        /// Read-only and computed on each access, so it changes whenever FormTypeId, FormId or
        /// AppId change. It has no DALColumn, so no column feeds it.
        /// </summary>
        [DataMember]
        public string  PrintUrl 
        {
            get 
            {
                string url = null;
                // Only form type 1 gets a link. With FormId 12 and AppId 345 the result is
                // "/api/OnlineApplication/ApplicationPrint/12/345", and any other type leaves url
                // null.
                if (FormTypeId == 1)
                    url = "/api/OnlineApplication/ApplicationPrint/"+FormId.ToString()+'/'+AppId.ToString();
                return url;
            }

        }

        /// <summary>
        /// Both filters are nullable and are passed straight to the provider's SubmittedFormsGet.
        /// </summary>
        public static List<SubmittedApps> SubmittedFormsGet(int schoolId, int loggedInUserId, int? formId, int? formTypeId)
        {
            IDbDataProviderForAdmissions adProvider = (IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId);
            List<SubmittedApps> items = cCBO.FillList<SubmittedApps>(adProvider.SubmittedFormsGet(formId, formTypeId));
            return items;
        }

        /// <summary>
        /// The applicationFormId filter is passed together with the constant 1 as
        /// SubmittedApplicationsGet's second argument.
        /// </summary>
        public static List<SubmittedApps> SubmittedAppsGet(int schoolId, int loggedInUserId, int? applicationFormId)
        { 
            IDbDataProviderForAdmissions adProvider = (IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId);
            List<SubmittedApps> items = cCBO.FillList<SubmittedApps>(adProvider.SubmittedApplicationsGet(applicationFormId,1));
            return items;
        }

        /// <summary>
        /// Same query as SubmittedAppsGet, but with 2 as the second argument. All three getters
        /// return the same SubmittedApps row shape.
        /// </summary>
        public static List<SubmittedApps> SubmittedContractsGet(int schoolId, int loggedInUserId, int? applicationFormId)
        {
            IDbDataProviderForAdmissions adProvider = (IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId);
            List<SubmittedApps> items = cCBO.FillList<SubmittedApps>(adProvider.SubmittedApplicationsGet(applicationFormId, 2));
            return items;
        }

        /// <summary>
        /// Same query again, with 4 as the second argument. The value 3 is not used by any getter
        /// shown here.
        /// </summary>
        public static List<SubmittedApps> SubmittedInqGet(int schoolId, int loggedInUserId, int? applicationFormId)
        {
            IDbDataProviderForAdmissions adProvider = (IDbDataProviderForAdmissions)DbProviderFactory.GetDbProvider(schoolId);
            List<SubmittedApps> items = cCBO.FillList<SubmittedApps>(adProvider.SubmittedApplicationsGet(applicationFormId,4));
            return items;
        }

    }
}
