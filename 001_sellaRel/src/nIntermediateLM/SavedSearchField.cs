/*
 * Loads the fields of a saved search and saves a changed field list as one XML string. Reading
 * maps each returned row onto a SavedSearchField through the column names. Saving needs a
 * non-empty list: BuildFieldsXml returns null for null or empty input, and SavedSearchFieldsSave
 * then throws a cBLException instead of calling the database.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using System.Runtime.Serialization;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nBusObjInterfaces.nIntermediateLM;

namespace sellaRel.nIntermediateLM
{
    [DataContract]
    public class SavedSearchField : BaseObj, ISavedSearchField
    {
        #region ISavedSearchField Members

        [DALColumn("ilm_saved_search_field_id"), DataMember]
        public int? SavedSearchFieldId { get; set; }

        [DALColumn("saved_search_id"), DataMember]
        public int SavedSearchId { get; set; }

        [DALColumn("directory_id"), DataMember]
        public int DirectoryId { get; set; }

        [DALColumn("dictionary_id"), DataMember]
        public int DictionaryId { get; set; }

        [DALColumn("header"), DataMember]
        public string Header { get; set; }

        [DALColumn("field_name"), DataMember]
        public string FieldName { get; set; }

        [DALColumn("position"), DataMember]
        public int? SortOrder { get; set; }

        [DALColumn("selected_ind"), DataMember]
        public bool Selected { get; set; }

        [DALColumn("default_ind"), DataMember]
        public bool Default { get; set; }

        #endregion

        public static List<SavedSearchField> SavedSearchFieldsGet(int schoolId, int searchId)
        {
            return cCBO.FillList<SavedSearchField>(DbProviderFactory.GetDbProvider(schoolId).SavedSearchFieldGet(searchId));
        }

        public static void SavedSearchFieldsSave(int schoolId, int loggedInUserId, int searchId, List<SavedSearchField> fields)
        {
            string fieldsXml = BuildFieldsXml(fields);

            // A null or empty list produces null XML and ends in the exception below, so an empty
            // list is rejected rather than saved.
            if (!string.IsNullOrEmpty(fieldsXml))
            {
                DbProviderFactory.GetDbProvider(schoolId).SavedSearchFieldSave(searchId, BuildFieldsXml(fields), loggedInUserId);
            }
            else
            {
                throw new cBLException("missing fields list", ExceptionCode.Database);
            }
        }

        public static string BuildFieldsXml(List<SavedSearchField> fields)
        {
            string retVal = null;

            if (fields != null && fields.Count > 0)
            {
                XElement fieldsXml = new XElement("fields");
                XElement fieldXml = null;

                fields.ForEach(f =>
                {
                    // Only the directory id, the dictionary id and the selected flag go into the
                    // XML; Header, FieldName, SortOrder and Default are not sent. The bool is
                    // written as true or false.
                    fieldXml = new XElement("field",
                        new XAttribute("dirId", f.DirectoryId),
                        new XAttribute("dictId", f.DictionaryId),
                        new XAttribute("selected", f.Selected));

                    // SetAttributeValue skips a null value, so a field without a
                    // SavedSearchFieldId gets no fieldId. For example, DirectoryId 3, DictionaryId
                    // 7, selected and no id gives a field with only dirId 3, dictId 7 and selected
                    // true.
                    fieldXml.SetAttributeValue("fieldId", f.SavedSearchFieldId);
                    fieldsXml.Add(fieldXml);
                });

                // The whole list is written on one line, without indentation.
                retVal = fieldsXml.ToString(SaveOptions.DisableFormatting);
            }

            return retVal;
        }
    }
}
