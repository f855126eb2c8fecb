/*
 * Loads the vendor settings rows for one vendor and integration type in a school. Each row names
 * an object, a field and an option with its ID, description and selected flag. The object_id
 * column is mapped onto the cEnum.eType enum. Rows are returned in the order the provider's reader
 * gives them.
 */
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using System.Collections.Generic;
using System.Data;
using sellaRel.nBlExceptions;

namespace sellaRel.nVendor
{
    public class VendorObjectSettings
    {
        cEnum.eType _objectId;
        int _fieldId;
        string _fieldName;
        int _id;
        string _description;
        bool _selected;

        [DALColumn("object_id")]
        public cEnum.eType ObjectId
        {
            get { return _objectId; }
            set { _objectId = value; }
        }

        [DALColumn("field_id")]
        public int FieldId
        {
            get { return _fieldId; }
            set { _fieldId = value; }
        }

        [DALColumn("field_name")]
        public string FieldName
        {
            get { return _fieldName; }
            set { _fieldName = value; }
        }

        [DALColumn("id")]
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        [DALColumn("description")]
        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        [DALColumn("selected")]
        public bool Selected
        {
            get { return _selected; }
            set { _selected = value; }
        }

        public static List<VendorObjectSettings> IntgVendorSettingsGet(int schoolId, cEnum.IntgVendor vendorId, cEnum.IntgIntegrationType intgType)
        {
            IDataReader dr = ((IDbDataProviderForVendor)DbProviderFactory.GetDbProvider(schoolId)).IntgVendorSettingsGet(vendorId, intgType);
                        
            // The list comes straight from the reader with no filtering, so every returned row,
            // selected or not, is included.
            List<VendorObjectSettings> list = cCBO.FillList<VendorObjectSettings>(dr);

            return list;
        }

    }
}
