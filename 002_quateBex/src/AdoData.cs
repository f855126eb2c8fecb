/*
 * Declares AdoData, an empty class whose only member is a parameterless constructor.
 */
namespace quateBex
{
using System.Xml.Serialization;
using System.Data.SqlClient;

public class AdoData
{

	public AdoData()
	{
	}

}

}
