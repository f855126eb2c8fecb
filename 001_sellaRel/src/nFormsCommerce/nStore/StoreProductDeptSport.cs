/*
 * Holds one sport entry of a store department so it can be serialized and filled from data rows.
 * The identifier lives in the inherited internal_id rather than in a field of its own. Most
 * properties list two or three DALColumn names.
 */
namespace sellaRel.nFormsCommerce.nStore 
{
	using System.Runtime.Serialization;

	using quateBex;
	using quateBex.nBusObjInterfaces;
	using sellaRel;
	using sellaRel.nBlExceptions;

	[DataContract]
	public class StoreProductDeptSport : BaseObj
	{
		// private fields:
		private string _sport_description;
		private int _season_id;
		private string _season_description;
		private string _level_description;

		// public properties:
		[DALColumn("sport_id",DALColumn.Primary.Yes), DALColumn("department_id"), DALColumn("category_id")]
		[DataMember]
		public int sport_id
		{
			get
			{
				// internal_id is nullable, so an unset id reads as 0. Assigning sport_id writes
				// internal_id, so the two always agree.
				return (internal_id == null ? 0 : internal_id.Value);
			}
			set
			{
				internal_id = value;
			}
		}
  
		[DALColumn("short_description"), DALColumn("category")]
		[DataMember]
		public string sport_description
		{
			get
			{
				return _sport_description;
			}
			set
			{
				_sport_description = value;
			}
		}
		
		/// <summary>
		/// Unlike its neighbours, season_id has no DALColumn attribute and is only a DataMember.
		/// </summary>
		[DataMember]
		public int season_id
		{
			get
			{
				return _season_id;
			}
			set
			{
				_season_id = value;
			}
		}
		
		[DALColumn("season_description"), DALColumn("duration")]
		[DataMember]
		public string season_description
		{
			get
			{
				return _season_description;
			}
			set
			{
				_season_description = value;
			}
		}		
		
		[DALColumn("level_description"), DALColumn("level")]
		[DataMember]
		public string level_description
		{
			get
			{
				return _level_description;
			}
			set
			{
				_level_description = value;
			}
		}	
	}
}
