/*
 * School-year records for one school, read and saved through the database provider that
 * DbProviderFactory returns for the school id. The static getters pass provider results to
 * cCBO.FillList, which maps rows onto SchoolYear properties. SchoolYearCurrentGet builds on
 * SchoolYearGet and picks the year flagged current. SchoolYearSaveEdit packs the role list into an
 * XML string before handing every value to the provider's save call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using sellaRel.nTools;
using quateBex;
using System.Data;
using System.Text;
using System.Xml;
using clEnum;
using quateBex.nDalInterfaces;
using sellaRel.nBlExceptions;

namespace sellaRel.nSchoolInfo
{
    [Serializable]
    [DataContract(Namespace = "")]
    public class SchoolYear : BaseObj
    {
        private string _school_year_label;

        /// <summary>
        /// The DataMember names set the serialized contract, so renaming the C# property leaves
        /// clients unaffected, but changing Name does not.
        /// </summary>
        [DataMember(Name = "SchoolYearLabel")]
        public string school_year_label
        {
            get { return _school_year_label; }
            // Every assignment, including mapping from the database, stores the ScrubText result
            // rather than the raw value.
            set { _school_year_label = StringUtility.ScrubText(value); }
        }

        [DataMember(Name = "BeginSchoolYear")]
        public DateTime begin_school_year { get; set; }
        [DataMember(Name = "EndSchoolYear")]
        public DateTime end_school_year { get; set; }
        [DataMember(Name = "Current")]
        public bool current_year { get; set; }
        /// <summary>
        /// DALColumn maps the property to the publish_ind column, so mapping depends on that column
        /// name and not on the property name.
        /// </summary>
        [DALColumn("publish_ind")]
        [DataMember(Name = "Published")]
        [WebApiNotExposed]
        public bool published { get; set; }
        [DataMember]
        [WebApiNotExposed]
        public int RoleId { get; set; }
        [DataMember]
        [DALColumn("adm_current_year_ind")]
        public bool AdmCurrent { get; set; }
        [DataMember]
        [DALColumn("school_year_id")]
        public int SchoolYearId { get; set; }
        [DataMember]
        [DALColumn("billing_year_start")]
        public DateTime BillingYearStart { get; set; }
        [DataMember]
        [DALColumn("billing_year_end")]
        public DateTime BillingYearEnd { get; set; }
        /// <summary>
        /// Nullable and without a DALColumn mapping, so it stays null unless a caller sets it.
        /// </summary>
        [DataMember]
        public bool? SelectedInd { get; set; }
        public static List<SchoolYear> SchoolYearGet(int schoolId, int loggedInUserId, string schoolYearLabel,
            bool? published)
        {
            var dm = DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<SchoolYear>(dm.SchoolYearGet(schoolYearLabel, published));
        }

        public static List<SchoolYear> SchoolYearDDLBGet(int schoolId, int display)
        {
            var dm = DbProviderFactory.GetDbProvider(schoolId);
            return cCBO.FillList<SchoolYear>(dm.SchoolYearDDLBGet(display));
        }

        public static SchoolYear SchoolYearCurrentGet(int schoolId, int loggedInUserId)
        {
            // Passes an empty label and a null published filter, then takes the first row whose
            // current_year is set; returns null when no row is flagged.
            var sy = SchoolYearGet(schoolId, loggedInUserId, string.Empty, null);

            return sy.FirstOrDefault(r => r.current_year);
        }

        public static void SchoolYearSaveEdit(int schoolId, DateTime beginSchoolYear, DateTime endSchoolYear,
            bool currentYear, string schoolYearLabel, bool publishInd, int masterUserId, List<SchoolYear> roles,
            bool admInd, bool admCurrentYearInd)
        {
            var xmlroles = "";

            // A null role list sends an empty string to the provider; otherwise each role
            // contributes a "role" element whose id attribute comes from its RoleId.
            if (roles != null)
            {
                xmlroles = roles.ToXml("roles", "role",
                    (writer, item) =>
                    {
                        writer.WriteAttributeString("id", item.RoleId.ToString());
                    });
            }

            var dm = DbProviderFactory.GetDbProvider(schoolId);

            dm.SchoolYearSaveEdit(beginSchoolYear,
                endSchoolYear,
                currentYear,
                schoolYearLabel,
                publishInd,
                masterUserId,
                xmlroles,
                admInd,
                admCurrentYearInd
                );
        }

        // Members that only SchoolYear.2.cs had (that copy stays out of the build).
        public static T SchoolYearGet<T>(int schoolId, int loggedInUserId, string schoolYearLabel, bool? published)
            where T : class, IEnumerable<SchoolYear>
        {
            // The 'as' cast yields null when T cannot hold the List<SchoolYear> that SchoolYearGet
            // returns.
            return SchoolYearGet(schoolId, loggedInUserId, schoolYearLabel, published) as T;
        }
    }
}
