/*
 * Reads and batch-saves the referral types in a school's inquiry setup. InqReferralTypeGet fills
 * ReferralType objects from the provider. ListUpdate turns an edited list into one REFERRALTYPES
 * XML string, which the provider applies in a single call with the acting user id. It follows the
 * same read, serialize and save path as the current-grade list, with an extra optional PrivateInd
 * attribute.
 */
namespace sellaRel.nInquiry
{
    using quateBex;
    using quateBex.nBusObjInterfaces.nInquiry;
    using clEnum;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;

    public class ReferralType : BaseObj, IReferralType, IBaseObj
    {
        [DataMember, DALColumn("short_description")]
        public string ReferralTypeName { get; set; }

        /// <summary>
        /// Carries two column mappings, pk and referral_type_id, so this id is tied to both names
        /// in the data layer.
        /// </summary>
        [DALColumn("pk"), DataMember, DALColumn("referral_type_id")]
        public int? ReferralTypeId { get; set; }

        [DataMember, DALColumn("sort_order")]
        public int? SortOrder { get; set; }

        [DataMember]
        public int DeleteInd { get; set; }

        [DALColumn("private_ind"), DataMember]
        public int? PrivateInd { get; set; }

        /// <summary>
        /// The provider receives null and loggedInUserId is not used, so only schoolId affects the
        /// result.
        /// </summary>
        public static List<ReferralType> InqReferralTypeGet(int schoolId, int loggedInUserId)
        {
            return cCBO.FillList<ReferralType>(DbProviderFactory.GetDbProvider(schoolId).InqReferralTypeGet(null));
        }

        /// <summary>
        /// Writes one &lt;REFERRALTYPE&gt; per item, with ReferralTypeId and PrivateInd attributes
        /// only when they are set; a new private type named Web with DeleteInd 0 yields
        /// &lt;REFERRALTYPE ReferralTypeName="Web" PrivateInd="1" Delete="0" /&gt;.
        /// </summary>
        private static string GenerateReferralTypesXml(List<ReferralType> referralTypes)
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings {
                CheckCharacters = true,
                CloseOutput = true,
                OmitXmlDeclaration = true
            };
            XmlWriter writer = XmlWriter.Create(sb, settings);
            writer.WriteStartDocument();
            writer.WriteStartElement("REFERRALTYPES");
            foreach (ReferralType type in referralTypes)
            {
                writer.WriteStartElement("REFERRALTYPE");
                if (type.ReferralTypeId.HasValue)
                {
                    writer.WriteAttributeString("ReferralTypeId", type.ReferralTypeId.Value.ToString(CultureInfo.InvariantCulture));
                }
                writer.WriteAttributeString("ReferralTypeName", type.ReferralTypeName);
                if (type.PrivateInd.HasValue)
                {
                    writer.WriteAttributeString("PrivateInd", Convert.ToInt32(type.PrivateInd).ToString(CultureInfo.InvariantCulture));
                }
                writer.WriteAttributeString("Delete", Convert.ToInt32(type.DeleteInd).ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            // Close flushes buffered output into sb, which must happen before ToString.
            writer.Close();
            return sb.ToString();
        }

        public static void ListUpdate(int schoolId, int loggedInUserId, List<ReferralType> referralTypes)
        {
            // Nothing is logged or saved for an empty list.
            if (referralTypes.Count <= 0)
            {
                return;
            }
            cLogger.LogBLAction(schoolId, loggedInUserId, "ReferralType.ReferralTypeListSave", cEnum.ActionType.Error);
            DbProviderFactory.GetDbProvider(schoolId).InqReferralTypeListUpdate(GenerateReferralTypesXml(referralTypes), loggedInUserId);
        }
    }
}
