/*
 * Loads a vendor integration's settings for a school as a flat list. Each row ties an object type
 * and a field to an option id, a description and a selected flag. The one static method returns
 * whatever rows the provider yields, without filtering.
 */
using System;
using System.Collections.Generic;
using System.Data;
using quateBex;
using clEnum;
using clEnum.cEnum;
using quateBex.nDalInterfaces;
using sellaRel.Integration.IntenalEApiApp;
using sellaRel.Integration.District;

namespace sellaRel.nVendor
{
    public class VendorObjectSettings
    {
        private eType _objectId;
        private int _fieldId;
        private string _fieldName;
        private int _id;
        private string _description;
        private bool _selected;
        
        [DALColumn("object_id")]
        public eType ObjectId { get { return _objectId; } set { _objectId = value; } }
        [DALColumn("field_id")]
        public int FieldId { get { return _fieldId; } set { _fieldId = value; } }
        [DALColumn("field_name")]
        public string FieldName { get { return _fieldName; } set { _fieldName = value; } }
        [DALColumn("id")]
        public int Id { get { return _id; } set { _id = value; } }
        [DALColumn("description")]
        public string Description { get { return _description; } set { _description = value; } }
        [DALColumn("selected")]
        public bool Selected { get { return _selected; } set { _selected = value; } }

        /// <summary>
        /// There is no user id parameter, so the action is logged with user id 0. The log name is
        /// VendorObjectSettings.VendorObjectSettingsGet, not this method's name. Selected and
        /// unselected options both come back.
        /// </summary>
        public static List<VendorObjectSettings> IntgVendorSettingsGet(int schoolId, IntgVendor vendorId, IntgIntegrationType intgType)
        {
            //Log Business Action
            quateBex.cLogger.LogBLAction(schoolId, 0, "VendorObjectSettings.VendorObjectSettingsGet", ActionType.Select);

            IDataReader sqlResults = DbProviderFactory.GetDbProvider(schoolId).IntgVendorSettingsGet(vendorId, intgType);
            List<VendorObjectSettings> results = quateBex.cCBO.FillList<VendorObjectSettings>(sqlResults);

            return results;
        }
        
    }
}
