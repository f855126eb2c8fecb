/*
 * Describes an award type and lists the types for a school, filtered by offering type and a
 * letter. AwardTypeList logs a Select action, then maps the rows the provider returns into
 * AwardType objects.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.Serialization;
using System.Web.Configuration;

using quateBex;
using clEnum;
using sellaRel.nBlExceptions;
using sellaRel.nAuthorization;
using sellaRel.nSystem;

namespace sellaRel.nAward
{
    public  class AwardType: BaseObj
    {
        [DataMember, DALColumn("ac_award_type_id")]
        public int AwardTypeId { get; set; }
        [DataMember, DALColumn("offering_type")]
        public int OfferingType { get; set; }
        [DataMember, DALColumn("short_description")]
        public string ShortDescription { get; set; }
        [DataMember, DALColumn("long_description")]
        public string LongDescription { get; set; }

        /// <summary>
        /// Both offeringType and letter go to the provider unchanged; this method does no filtering
        /// of its own.
        /// </summary>
        public static List<AwardType> AwardTypeList(int schoolId, int loggedInUserId, int offeringType, string letter)
        {
            quateBex.cLogger.LogBLAction(schoolId, loggedInUserId, "AwardType.AwardTypeList", clEnum.cEnum.ActionType.Select);
            return cCBO.FillList<AwardType>(
                DbProviderFactory.GetDbProvider(schoolId).AwardTypeList(offeringType, letter));
        }

    }
}
