/*
 * Describes one field of a form as it is shown: the form's name, intro and multiple-submission
 * flags repeated on every field, then the field's label, id and type, default and current values,
 * choice list, sort position, sizes, format example and required flags.
 */
using System;
using System.Collections.Generic;

namespace quateBex.nBusObjInterfaces.nContent
{
	/// <summary>
	/// Unlike most contracts here, this interface does not extend IBaseObj.
	/// </summary>
	public interface IFormContentItem
	{
		string GroupName { get; set; }

		string FormIntro { get; set; }

		bool AllowMultiSubmitPrivate { get; set; }

		bool AllowMultiSubmitPublic { get; set; }

		string FormFieldLabel { get; set; }

		int FormFieldId { get; set; }

		int FormFieldType { get; set; }

		string DefaultValue { get; set; }

		List<string> SelectValue { get; set; }

		int SortOrder { get; set; }

		string Heading { get; set; }

		/// <summary>
		/// NumCols, NumRows and Height are nullable, so any of these sizes can be left unset.
		/// </summary>
		int? NumCols { get; set; }

		int? NumRows { get; set; }

		bool RequiredInd { get; set; }

		int? Height { get; set; }

		string FormatExample { get; set; }

		bool HeadingRequired { get; set; }

		String FormFieldDesc { get; set; }

		string Value { get; set; }
	}
}
