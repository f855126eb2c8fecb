/*
 * Returns up to NumberResults suggested words from the school's provider for partly typed text. It
 * rejects a query that is empty or shorter than three characters by throwing a plain Exception.
 */
namespace sellaRel.nSearch
{
	using quateBex;
	using System;
	using System.Collections.Generic;
	using System.Xml.Serialization;

	public class cSuggestWord
	{
		#region Public Properties
		private string _Word;
		public string Word { 
			get
			{
				return _Word;
			}
			set
			{
				_Word = value;
			}
		}
		#endregion

		#region Class Methods

		public static List<cSuggestWord> SuggestWordsGet(Int32 SchoolId, String Query, int NumberResults)
		{
			if (string.IsNullOrEmpty(Query))
				throw new Exception("Invalid Query");
			if (Query.Length < 3)
				throw new Exception("Invalid Query Length");

			List<cSuggestWord> listItems = cCBO.FillList<cSuggestWord>(DbProviderFactory.GetDbProvider(SchoolId).SuggestWordsGet(Query, NumberResults));

			return listItems;
		}

		#endregion

	}

}
