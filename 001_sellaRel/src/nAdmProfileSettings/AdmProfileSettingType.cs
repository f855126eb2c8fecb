/*
 * Reads and saves the admission profile setting types for one setting type.
 * AdmProfileSettingTypeGet maps the provider's rows into objects. AdmProfileSettingTypeUpdate
 * turns the edited list into an XML string with GenerateXml and sends it to the provider in a
 * single call, together with the setting type id and both user ids.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml;
using quateBex;
using quateBex.nBusObjInterfaces.nAdmProfileSettings;
using quateBex.nDalInterfaces;
using sellaRel.nTools;

namespace sellaRel.nAdmProfileSettings
{
    [DataContract]
    public class AdmProfileSettingType : BaseObj, IAdmProfileSettingType
    {
        #region Properties

        [DALColumn("pk")]
        [DataMember]
        public int? ProfileSettingTypeId { get; set; }

        [DALColumn("short_description")]
        [DataMember]
        public string ShortDescription { get; set; }

        [DALColumn("sort_order")]
        [DataMember]
        public int? SortOrder { get; set; }

        [DALColumn("active_ind")]
        [DataMember]
        public bool ActiveInd { get; set; }

        [DALColumn("lock_ind")]
        [DataMember]
        public Boolean? LockInd { get; set; }

        [DALColumn("setting_type_id")]
        [DataMember]
        public int SettingTypeId { get; set; }

        [DALColumn("modify_by_name")]
        [DataMember]
        public string ModifiedByName { get; set; }

        /// <summary>
        /// This has no DALColumn, so it is never filled from the database. It is set by callers to
        /// ask for a row to be deleted in the saved XML.
        /// </summary>
        [DataMember]
        public bool DeleteInd { get; set; }

        [DataMember]
        public string settingTypeXml { get; set; }

        #endregion

        #region Functions()
        public static List<AdmProfileSettingType> AdmProfileSettingTypeGet(int schoolId, int settingTypeId)
        {
            return cCBO.FillList<AdmProfileSettingType>(
                ((IDbDataProviderForAdmProfileSettings)DbProviderFactory.GetDbProvider(schoolId)).AdmProfileSettingTypeListGet(settingTypeId));
        }

        public static void AdmProfileSettingTypeUpdate(int schoolId, int userId, int masterUserId, List<AdmProfileSettingType> admProfileSettingTypes, int settingTypeId)
        {
            // An empty list returns without calling the provider. A null list throws on Count.
            if (admProfileSettingTypes.Count <= 0)
            {
                return;
            }

            ((IDbDataProviderForAdmProfileSettings)DbProviderFactory.GetDbProvider(schoolId)).AdmProfileSettingTypeListUpdate(
                settingTypeId, GenerateXml(admProfileSettingTypes), userId, masterUserId);
        }

        public static string GenerateXml(List<AdmProfileSettingType> admProfileSettingTypes)
        {
            // ToXml is given the root name types and a callback that writes the attributes for
            // each item.
            return admProfileSettingTypes.ToXml("types", (XmlWriter writer, AdmProfileSettingType item) =>
            {
                // Rows without a key, such as new rows, are written with no Id attribute.
                if (item.ProfileSettingTypeId.HasValue)
                {
                    writer.WriteAttributeString("Id", item.ProfileSettingTypeId.ToString());
                }
                writer.WriteAttributeString("Desc", item.ShortDescription);
                // A null SortOrder gives an empty string, so Order="" is written. For example, an
                // item with Desc X, order 2, active, and type 4 is written as Desc="X" Order="2"
                // Active="true" Type="4".
                writer.WriteAttributeString("Order", item.SortOrder.ToString());
                writer.WriteAttributeString("Active", item.ActiveInd ? "true" : "false");
                writer.WriteAttributeString("Type", item.SettingTypeId.ToString());
                if (item.DeleteInd)
                {
                    // The attribute is written only when DeleteInd is true, so its value is always
                    // true and other rows leave it out.
                    writer.WriteAttributeString("Delete", item.DeleteInd ? "true" : "false");
                }
            });
        }
        #endregion
    }
}
