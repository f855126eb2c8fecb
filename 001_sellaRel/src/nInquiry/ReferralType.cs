/*
 * Represents an admissions inquiry referral type and moves lists of them to and from the school's
 * inquiry provider. InqReferralTypeGet loads all types. ListUpdate serializes a client-edited list
 * into one REFERRALTYPES XML string through GenerateReferralTypesXml and sends it with the user id
 * for a bulk update, in which DeleteInd marks removals.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using quateBex;
using quateBex.nBusObjInterfaces.nInquiry;
using quateBex.nDalInterfaces;

namespace sellaRel.nInquiry
{
    /// <summary>
    /// Inquiry Referral type
    /// </summary>    
    [DataContract]
    public class ReferralType : BaseObj, IReferralType
    {
        #region Properties

        /// <summary>
        /// Mapped from both referral_type_id and pk; a null id leaves the ReferralTypeId attribute
        /// out of the update XML.
        /// </summary>
        [DataMember]
        [DALColumn("referral_type_id")]
        [DALColumn("pk")]
        public int? ReferralTypeId { get; set; }

        [DataMember]
        [DALColumn("short_description")]
        public string ReferralTypeName { get; set; }

        [DataMember]
        [DALColumn("sort_order")]
        public int? SortOrder { get; set; }

        [DataMember]
        [DALColumn("private_ind")]
        public bool? PrivateInd { get; set; }

        /// <summary>
        /// UsedInd and SortOrder are read from the database but never written to the update XML.
        /// </summary>
        [DataMember]
        [DALColumn("used_ind")]
        public bool? UsedInd { get; set; }

        /// <summary>
        /// Set by the client only and written as Delete 1 or 0.
        /// </summary>
        [DataMember]
        public bool DeleteInd { get; set; }
        #endregion


        #region Methods

        /// <summary>
        /// Get list of inquiry referral type
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <returns></returns>
        public static List<ReferralType> InqReferralTypeGet(int schoolId, int loggedInUserId)
        {
            List<ReferralType> ret = cCBO.FillList<ReferralType>(((IDbDataProviderForInquiry)DbProviderFactory.GetDbProvider(schoolId)).InqReferralTypeGet(null));
            return ret;
        }

        /// <summary>
        /// Update list of inquiry referral types
        /// </summary>
        /// <param name="schoolId"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="referralTypes"></param>
        public static void ListUpdate(int schoolId, int loggedInUserId, List<ReferralType> referralTypes)
        {
            // An empty list skips the provider call.
            if (referralTypes.Count > 0)
            {
                ((IDbDataProviderForInquiry)DbProviderFactory.GetDbProvider(schoolId)).InqReferralTypeListUpdate(GenerateReferralTypesXml(referralTypes), loggedInUserId);
            }
        }

        /// <summary>
        /// Take a collection of ReferralTypes and flatten it into an xml structure.
        /// Xml will be used in ListUpdate to do a bulk update (including controlled deletes) on ReferralTypes
        /// </summary>
        /// <param name="referralTypes"></param>
        /// <returns></returns>
        private static string GenerateReferralTypesXml(List<ReferralType> referralTypes)
        {
            StringBuilder sb = new StringBuilder();
            // CheckCharacters makes the writer throw on characters not allowed in XML.
            // OmitXmlDeclaration keeps the XML header out even though WriteStartDocument is
            // called.
            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.CheckCharacters = true; ;
            writerSettings.CloseOutput = true;
            writerSettings.OmitXmlDeclaration = true;

            // The writer fills the StringBuilder, which is read only after the using block has
            // flushed and closed the writer.
            using (XmlWriter writer = XmlWriter.Create(sb, writerSettings))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("REFERRALTYPES");
                {
                    foreach (ReferralType referralType in referralTypes)
                    {
                        writer.WriteStartElement("REFERRALTYPE");
                        {
                            // Numbers are written with the invariant culture so the text does not
                            // depend on the server's regional settings.
                            if (referralType.ReferralTypeId != null) writer.WriteAttributeString("ReferralTypeId", ((int)referralType.ReferralTypeId).ToString(CultureInfo.InvariantCulture));
                            writer.WriteAttributeString("ReferralTypeName", referralType.ReferralTypeName);

                            // A null PrivateInd leaves the attribute out, unlike Delete, which is
                            // always written as 1 or 0.
                            if (referralType.PrivateInd != null) writer.WriteAttributeString("PrivateInd", Convert.ToInt32(referralType.PrivateInd).ToString(CultureInfo.InvariantCulture));
                            writer.WriteAttributeString("Delete", Convert.ToInt32(referralType.DeleteInd).ToString(CultureInfo.InvariantCulture));
                        }
                        writer.WriteEndElement();
                    }                  
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }
            // Example: a type with id 7, name Alumni, PrivateInd false and DeleteInd true becomes
            // a REFERRALTYPE element with ReferralTypeId="7" ReferralTypeName="Alumni"
            // PrivateInd="0" Delete="1" inside REFERRALTYPES, with no indentation.
            return sb.ToString();
        }

        #endregion
    }
}
