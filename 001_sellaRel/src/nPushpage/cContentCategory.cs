/*
 * Lists a school's content categories as rows of PK, ContentType and Description. Unlike the other
 * types here, it does not derive from BaseObj and has no DataContract attributes.
 */
using sellaRel;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using clEnum;
using System.Collections.Generic;
using System.Data;

namespace sellaRel.nPushpage
{
	public class cContentCategory
	{
		private cEnum.ContentEnum _ContentType;
		[DALColumn("pk")]
		public int PK {
			get { return _PK; }
			set { _PK = value; }
		}
		private int _PK;
		/// <summary>
		/// ContentType comes from the content_id column and is typed as cEnum.ContentEnum.
		/// </summary>
		[DALColumn("content_id")]
		public cEnum.ContentEnum ContentType {
			get { return _ContentType; }
			set { _ContentType = value; }
		}
		[DALColumn("description")]
		public string Description {
			get { return _Description; }
			set { _Description = value; }
		}
		private string _Description;


		public static List<cContentCategory> PushpagePageContentCategoriesGet(int SchoolID)
		{
			IDataReader dr = DbProviderFactory.GetDbProvider(SchoolID).PushpagePageContentCategoriesGet();
			return cCBO.FillList<cContentCategory>(dr);
		}
	}
}
