/*
 * Contract for one column of a saved search on a directory: a dictionary Id, a header, a field
 * name, a sort order, and the selected and default flags.
 */
namespace quateBex.nBusObjInterfaces.nIntermediateLM
{
  public interface ISavedSearchField : IBaseObj
  {
	int? SavedSearchFieldId { get; set; }
	int SavedSearchId { get; set; }
	int DirectoryId { get; set; }
	int DictionaryId { get; set; }
	string Header { get; set; }
	string FieldName { get; set; }
	int? SortOrder { get; set; }
	bool Selected { get; set; }
	bool Default { get; set; }
  }
}
