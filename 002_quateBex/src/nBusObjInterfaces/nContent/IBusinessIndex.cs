/*
 * Describes one entry in a business directory: its id, name, description and phone, a postal
 * address, a distance and web page, five label and five value text slots, and the id and name of
 * its subcategory.
 */
namespace quateBex.nBusObjInterfaces.nContent
{
	

	public interface IBusinessIndex : IBaseObj
	{
		int Id { get; set; }

		string Name { get; set; }

		string Description { get; set; }

		string PhoneNumber { get; set; }

		string Address1 { get; set; }

		string Address2 { get; set; }

		string Town { get; set; }

		string State { get; set; }

		string Zip { get; set; }

		/// <summary>
		/// HasAddress is its own settable flag, so nothing here keeps it in step with the address
		/// fields.
		/// </summary>
		bool HasAddress { get; set; }

		string Distance { get; set; }

		string Webpage { get; set; }

		/// <summary>
		/// Labels and values are separate numbered string slots, and the interface does not tie any
		/// label to its value.
		/// </summary>
		string UserDefinedLabel1 { get; set; }

		string UserDefinedLabel2 { get; set; }
		string UserDefinedLabel3 { get; set; }
		string UserDefinedLabel4 { get; set; }
		string UserDefinedLabel5 { get; set; }

		string UserDefinedValue1 { get; set; }
		string UserDefinedValue2 { get; set; }
		string UserDefinedValue3 { get; set; }
		string UserDefinedValue4 { get; set; }
		string UserDefinedValue5 { get; set; }

		int SubcategoryId { get; set; }
		string Subcategory { get; set; }
	}
}
