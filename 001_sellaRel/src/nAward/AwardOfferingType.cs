using System.Web;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using System.Runtime.Serialization;

using sellaRel;
using quateBex;

namespace sellaRel.nAward
{
  [DataContract]
  public class AwardOfferingType : BaseObj
  {
    /// <summary>
    /// Id of the school linked to this offering type.
    /// </summary>
    [DataMember]
    [DALColumn("school_id")]
    public int? SchoolId { get; set; }

    /// <summary>
    /// Category Id to which this offering type is purcassed.
    /// </summary>
    [DataMember]
    [DALColumn("category_id")]
    public int? CategoryId { get; set; }

    /// <summary>
    /// Offering type.
    /// </summary>
    [DataMember]
    [DALColumn("offering_type")]
    public int OfferingType { get; set; }

    /// <summary>
    /// Description for the offering type.
    /// </summary>
    [DataMember]
    [DALColumn("short_description")]
    public string Description { get; set; }

    /// <summary>
    /// Profesional development or event to which this offering type is linked to.
    /// </summary>
    [DataMember]
    [DALColumn("pd_description")]
    public string PDDescription { get; set; }

    /// <summary>
    /// Indicator if this offering type is enabled.
    /// </summary>
    [DataMember]
    [DALColumn("enabled")]
    public bool Enabled { get; set; }

    /// <summary>
    /// Indicates the preferred offering type for the school.
    /// </summary>
    [DataMember]
    [DALColumn("preferred")]
    public bool Preferred { get; set; }

    /// <summary>
    /// Gets all offering types available to the current user.
    /// </summary>
    /// <param name="loggedInUserId"></param>
    /// <returns></returns>
    public static List<AwardOfferingType> AwardOfferingTypeList(int schoolId, int loggedInUserId)
    {
      var offeringTypes = cCBO.FillList<AwardOfferingType>(DbProviderFactory.GetDbProvider(schoolId)
        .AwardOfferingTypeList(loggedInUserId));

      return offeringTypes.Where(o => o.OfferingType != -1).ToList();
    }

  }

}
