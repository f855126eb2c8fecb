/*
 * One employment record for a user: business, job, industry, dates, employment status and
 * mentor-related ids.
 */
using System;

namespace quateBex.nBusObjInterfaces.nUserManagement
{
    public interface IOccupation : IBaseObj
    {
        int? user_id { get; set; }
        string business_url { get; set; }
        string job_title { get; set; }
        string business_name { get; set; }
        string industry { get; set; }
        string organization { get; set; }
        string occupation { get; set; }
        int? business_id { get; set; }
        bool? matching_gift { get; set; }
        string external_id { get; set; }
        DateTime begin_date { get; set; }
        DateTime end_date { get; set; }
        string specialty { get; set; }
        string parent_company { get; set; }
        string job_function { get; set; }
        int? years_employed { get; set; }
        int? employmentstatus_id { get; set; }
        bool? include_mentor { get; set; }
        int? mnt_group_id_occ { get; set; }
        int? mnt_group_id_ind { get; set; }
        int? mnt_new_occ_ml { get; set; }
        int? mnt_new_ind_ml { get; set; }

        /// <summary>
        /// DBNotExposed is placed on both of these; current has only a getter, so callers cannot
        /// set it.
        /// </summary>
        [DBNotExposed]
        int? current_ind_UseOnHydrateOnly { get; set; }

        [DBNotExposed]
        bool? current { get; }
    }
}
