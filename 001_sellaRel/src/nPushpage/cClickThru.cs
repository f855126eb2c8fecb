/*
 * Holds one click-through link in a content region, with its content entries in Data and its named
 * settings in Options. PushpageClickThrusGet loads the scalar columns for a template issue through
 * the school's provider. Data and Options carry no DALColumn tag, and every helper here treats a
 * null or empty list as having no entries. GetDataXML turns Data into an XML fragment.
 */
using sellaRel;
using quateBex;
using quateBex.nBusObjInterfaces;
using clEnum;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;

namespace sellaRel.nPushpage
{
	[DataContract]
	public class cClickThru : BaseObj
	{
		#region "properties"
		private int _ClickThruID = 0;
		private int _ClickThruIndex = 0;
		private int _ContentRegionID = 0;
		private cEnum.ContentEnum _ContentType;
		private List<cClickThruData> _Data;
		private List<cClickThruOption> _Options;


		[DALColumn("ti_cr_ct_id")]
		[DataMember()]
		public int ClickThruID {
			get { return _ClickThruID; }
			set { _ClickThruID = value; }
		}

		[DALColumn("click_thru_index")]
		[DataMember()]
		public int ClickThruIndex {
			get { return _ClickThruIndex; }
			set { _ClickThruIndex = value; }
		}

		[DALColumn("ti_cr_id")]
		[DataMember()]
		public int ContentRegionID {
			get { return _ContentRegionID; }
			set { _ContentRegionID = value; }
		}

		[DALColumn("content_type")]
		[DataMember()]
		public cEnum.ContentEnum ContentType {
			get { return _ContentType; }
			set { _ContentType = value; }
		}

		[DataMember()]
		public List<cClickThruData> Data {
			get { return _Data; }
			set { _Data = value; }
		}

		[DataMember()]
		public List<cClickThruOption> Options {
			get { return _Options; }
			set { _Options = value; }
		}
		#endregion

		#region "DB CALLS"
		public static List<cClickThru> PushpageClickThrusGet(int SchoolID, int TemplateIssueID)
		{
			IDataReader objClickThrus = DbProviderFactory.GetDbProvider(SchoolID).PushpageClickThrusGet(TemplateIssueID);
			return cCBO.FillList<cClickThru>(objClickThrus);
		}
		#endregion

		#region "methods"
		/// <summary>
		/// Linear search that stops at the first entry whose ContentIndexID matches; returns false
		/// when Data is null or empty.
		/// </summary>
		public bool HasClickThruData(int ContentIndexID)
		{
			bool tmpHas = false;

			if (Data != null && Data.Count > 0) {
				foreach (cClickThruData objClickThrough in Data) {
					if (objClickThrough.ContentIndexID == ContentIndexID) {
						tmpHas = true;
						break;
					}
				}
			}

			return tmpHas;
		}

		/// <summary>
		/// Same search as HasClickThruData, but returns the first matching entry itself (a
		/// reference, so edits show in Data), or null.
		/// </summary>
		public cClickThruData FindClickThruData(int ContentIndexID)
		{
			cClickThruData tmpClickThrough = null;

			if (Data != null && Data.Count > 0) {
				foreach (cClickThruData objClickThrough in Data) {
					if (objClickThrough.ContentIndexID == ContentIndexID) {
						tmpClickThrough = objClickThrough;
						break;
					}
				}
			}

			return tmpClickThrough;
		}

		/// <summary>
		/// Returns an empty string, with no root element, when Data is null or empty. Otherwise
		/// entries are written in list order with lock_level always 0 and no XML declaration:
		/// ContentIndexID 12 with ContentSort 1 gives &lt;content_data&gt;&lt;content pk="12"
		/// sort_order="1" lock_level="0" /&gt;&lt;/content_data&gt;.
		/// </summary>
		public string GetDataXML()
		{
			XmlWriterSettings xmlSettings = new XmlWriterSettings();
			xmlSettings.CheckCharacters = true;
			xmlSettings.CloseOutput = true;
			xmlSettings.OmitXmlDeclaration = true;

			StringBuilder tmpXMLDoc = new StringBuilder(string.Empty);

			if ((Data != null) && (Data.Count > 0)) {
				using (XmlWriter xmlOut = System.Xml.XmlWriter.Create(tmpXMLDoc, xmlSettings)) {
					xmlOut.WriteStartElement("content_data");

					foreach (cClickThruData objDataItem in Data) {
						xmlOut.WriteStartElement("content");
						xmlOut.WriteAttributeString("pk", objDataItem.ContentIndexID.ToString());
						xmlOut.WriteAttributeString("sort_order", objDataItem.ContentSort.ToString());
						xmlOut.WriteAttributeString("lock_level", "0");
						xmlOut.WriteEndElement();
					}

					xmlOut.WriteEndElement();
					xmlOut.Close();
				}
			}
			return tmpXMLDoc.ToString();
		}

		/// <summary>
		/// Uses string ==, so matching is ordinal and case-sensitive; only the first option with
		/// this ArgRef is returned, or null.
		/// </summary>
		public cClickThruOption FindOption(string ArgRef)
		{
			cClickThruOption result = null;
			if (Options != null && Options.Count > 0) {
				foreach (cClickThruOption objParm in Options) {
					if (objParm.ArgRef == ArgRef) {
						result = objParm;
						break;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Creates Options on first use, then overwrites the first option with this ArgRef or
		/// appends a new one; a new option keeps ClickThruID, ClickThruIndex and ContentRegionID at
		/// 0.
		/// </summary>
		public void UpdateOption(string ArgRef, string ArgValue)
		{
			if (Options == null) {
				Options = new List<cClickThruOption>();
			}

			cClickThruOption objOpt = FindOption(ArgRef);
			if (objOpt == null) {
				objOpt = new cClickThruOption();
				Options.Add(objOpt);
			}

			objOpt.ArgRef = ArgRef;
			objOpt.ArgValue = ArgValue;
		}

		/// <summary>
		/// Returns the largest ContentSort plus one, starting from 0: sorts 3, 7 and 5 give 8, an
		/// empty list gives 1, and negative sorts never lower the result.
		/// </summary>
		public int GetNextClickThruDataSortOrder()
		{
			int tmpCounter = 0;

			if (Data != null && Data.Count > 0) {
				foreach (cClickThruData objData in Data) {
					if (objData.ContentSort > tmpCounter) {
						tmpCounter = objData.ContentSort;
					}
				}
			}
			return tmpCounter + 1;
		}
		#endregion
	}

}
