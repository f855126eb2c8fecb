/*
 * Holds a stored value of a custom field for one usage and turns it into display text or into XML
 * for saving. UserDefinedFieldDataGet loads the value rows for a location and usage. It labels
 * each field once and fills DisplayValue from the typed column that matches DataTypeId. For
 * saving, the caller fills Fields with one entry per field. SaveData then calls BuildFieldXml,
 * which wraps a "field" element from each entry's AddFieldXml in a "fields" root. The resulting
 * string goes to the provider with the location, usage and modifying user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nCustomFields;
using quateBex.nDalInterfaces;


namespace sellaRel.nCustomFields
{
    [DataContract]
    public class UserDefinedFieldData : UserDefinedField
    {
        [DataMember]
        [DALColumn("bit_column")]
        public bool BitColumn { get; set; }

        [DataMember]
        [DALColumn("int_column")]
        public int IntColumn { get; set; }

        [DataMember]
        [DALColumn("decimal_column")]
        public decimal DecimalColumn { get; set; }

        [DataMember]
        [DALColumn("datetime_column")]
        public DateTime DateColumn { get; set; }

        [DataMember]
        [DALColumn("text_column")]
        public string TextColumn { get; set; }

        [DataMember]
        [DALColumn("usage_id")]
        public int UsageId { get; set; }

        /// <summary>
        /// DisplayLabel and DisplayValue have no DALColumn. They are set only by
        /// UserDefinedFieldDataGet.
        /// </summary>
        [DataMember]
        public string DisplayLabel { get; set; }

        [DataMember]
        public string DisplayValue { get; set; }
        /// <summary>
        /// This is the list of child values that BuildFieldXml serializes. It is not a DataMember,
        /// and this object's own column values are not written.
        /// </summary>
        public List<UserDefinedFieldData> Fields { get; set; }

        [DataMember]
        [DALColumn("table_value")]
        public string TableValue { get; set; }

        [DataMember]
        [DALColumn("udf_usage_id")]
        public int UdfUsageId { get; set; }

        [DataMember]
        [DALColumn("value_abbreviation")]
        public string ValueAbbreviation { get; set; }

        public static List<UserDefinedFieldData> UserDefinedFieldDataGet(int schoolId, int loggedInUserId, int locationIndexId, int usageId)
        {
            // all values of each field will be populated, based on the field's data_type_id, the correct column will be read to determin value
            List<UserDefinedFieldData> fields = cCBO.FillList<UserDefinedFieldData>(((IDbDataProviderForCustomFields)DbProviderFactory.GetDbProvider(schoolId)).UserDefinedFieldDataGet(locationIndexId, usageId));
            // Only the first row of each run of equal FieldId values gets a label, so a
            // multi-value field shows its name once. For example, rows with field ids 7, 7, 9 get
            // labels name7, null, name9. This depends on the rows arriving grouped by field id.
            // Because lastFieldId starts at 0, a field whose id is 0 never gets a label.
            int lastFieldId = 0;

            // for each rceord that is returned
            foreach (UserDefinedFieldData field in fields)
            {
                // if the field differs from the last one, set its display label to the field name
                if (field.FieldId != lastFieldId)
                {
                    field.DisplayLabel = field.FieldName;
                    lastFieldId = field.FieldId;
                }

                // by data type, load each field's data
                switch ((UserDefinedField.FieldDataTypes)field.DataTypeId)
                {
                    // A DataTypeId not covered by any case leaves DisplayValue null for that row.
                    case UserDefinedField.FieldDataTypes.CheckBox:
                    case UserDefinedField.FieldDataTypes.YesNo:

                        if (field.BitColumn)
                        {
                            field.DisplayValue = "Yes";
                        }
                        else
                        {
                            field.DisplayValue = "No";
                        }
                        
                        break;
                    case UserDefinedField.FieldDataTypes.CheckBoxList:
                    case UserDefinedField.FieldDataTypes.DropDown:

                        // With an abbreviation "AB" and a table value "Alpha", the display value
                        // is "AB - Alpha". Only the abbreviation is trimmed.
                        if (!String.IsNullOrEmpty(field.ValueAbbreviation))
                        {
                            field.DisplayValue = field.ValueAbbreviation.Trim() + " - " + field.TableValue;
                        }
                        else
                        {
                            field.DisplayValue = field.TableValue;
                        }

                        break;
                    case UserDefinedField.FieldDataTypes.Number:

                        field.DisplayValue = field.IntColumn.ToString();

                        break;
                    case UserDefinedField.FieldDataTypes.Currency:

                        // The "C" currency format and ToShortDateString below both follow the
                        // current thread culture, so the same value can display differently per
                        // culture.
                        field.DisplayValue = field.DecimalColumn.ToString("C");

                        break;
                    case UserDefinedField.FieldDataTypes.DateTime:

                        field.DisplayValue = field.DateColumn.ToShortDateString();

                        break;
                    case UserDefinedField.FieldDataTypes.TextInput:
                    case UserDefinedField.FieldDataTypes.TextParagraph:

                        field.DisplayValue = field.TextColumn;

                        break;
                }

            }

            return fields;
        }
        
        /// <summary>
        /// Saves the XML built from Fields, not this object's own column values. When Fields is
        /// null or empty, an empty string is sent.
        /// </summary>
        public void SaveData()
        {
            NotLoadedFromDb();
            
            ((IDbDataProviderForCustomFields)DbProviderFactory.GetDbProvider(school_id.Value)).UserDefinedFieldDataSave(LocationIndexId, UsageId, BuildFieldXml(), last_modify_user_id.Value);
        }

        public string BuildFieldXml()
        {
            string fieldXml = string.Empty;

            // With no child fields, nothing is written and the method returns an empty string
            // rather than an empty "fields" element.
            if (Fields != null && Fields.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                // OmitXmlDeclaration keeps WriteStartDocument from emitting a declaration, so the
                // string starts at the "fields" element. CheckCharacters makes the writer throw if
                // a value holds characters that are not valid in XML.
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;
                XmlWriter writer = XmlWriter.Create(sb, settings);

                using (writer)
                {
                    // For one YesNo child with id 12 that is true, the output is a "fields"
                    // element holding one "field" element with udf_field_id="12",
                    // udf_data_type_id="9" and udf_field_value="1".
                    writer.WriteStartDocument();
                    writer.WriteStartElement("fields");

                    foreach (UserDefinedFieldData field in Fields)
                    {
                        field.AddFieldXml(writer);
                    }

                    writer.WriteEndElement();
                    writer.WriteEndDocument();
                    writer.Close();
                }

                fieldXml = sb.ToString();
            }

            return fieldXml;
        }

        /// <summary>
        /// Writes one "field" element to a writer the caller has already opened. The caller must
        /// place it inside an open parent element.
        /// </summary>
        public void AddFieldXml(XmlWriter writer)
        {
            string fieldValue = string.Empty;

            writer.WriteStartElement("field");
            writer.WriteAttributeString("udf_field_id", FieldId.ToString());
            writer.WriteAttributeString("udf_data_type_id", DataTypeId.ToString());

            switch((UserDefinedField.FieldDataTypes)DataTypeId)
            {
                case UserDefinedField.FieldDataTypes.CheckBox:
                case UserDefinedField.FieldDataTypes.YesNo:

                    if (BitColumn)
                    {
                        fieldValue = "1";
                    }
                    else
                    {
                        fieldValue = "0";
                    }

                    break;
                // For CheckBoxList and DropDown, the selected option is sent as IntColumn, while
                // display reads TableValue. The save therefore depends on IntColumn holding the
                // option id.
                case UserDefinedField.FieldDataTypes.CheckBoxList:
                case UserDefinedField.FieldDataTypes.DropDown:
                case UserDefinedField.FieldDataTypes.Number:

                    fieldValue = IntColumn.ToString();

                    break;
                case UserDefinedField.FieldDataTypes.Currency:

                    // This uses decimal.ToString() with no format or culture, so the decimal
                    // separator follows the current culture.
                    fieldValue = DecimalColumn.ToString();

                    break;
                case UserDefinedField.FieldDataTypes.DateTime:

                    // The "s" format writes the sortable yyyy-MM-ddTHH:mm:ss pattern with no time
                    // zone.
                    fieldValue = DateColumn.ToString("s");

                    break;
                case UserDefinedField.FieldDataTypes.TextInput:
                case UserDefinedField.FieldDataTypes.TextParagraph:

                    fieldValue = TextColumn;

                    break;
            }

            writer.WriteAttributeString("udf_field_value", fieldValue);

            // udf_usage_id is written only for positive ids. Zero or a negative id leaves the
            // attribute off.
            if (UdfUsageId > 0)
            {
                writer.WriteAttributeString("udf_usage_id", UdfUsageId.ToString());
            }

            writer.WriteEndElement();
        }

    }
}
