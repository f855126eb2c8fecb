/*
 * Loads one user's media page settings from the school's media data provider and turns them into
 * an `<Items>` XML filter string. MediaPageSettingsGet reads two result tables. The first row of
 * the first table gives the scalar options and a comma-separated list of association types. Every
 * row of the second table becomes an IncludeGroupItem. GetIncludeGroupsXml then writes one Item
 * element per association type and per matching include group, and content id -1 stands for photo,
 * audio and video together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

using quateBex;
using clEnum.cEnum;
using sellaRel.nCommon;
using sellaRel.nBlExceptions;
using quateBex.nDalInterfaces;

namespace sellaRel.nMedia
{
    /// <summary>
    /// Both list properties can stay null: IncludeUserGroupTypes when the first table has no rows,
    /// and IncludeGroups when the second table has none. GetIncludeGroupsXml checks each for null
    /// before reading it.
    /// </summary>
    public class MediaPageSettings : BaseObj
	{
		#region Properties

		[DALColumn("inc_user_content")]
		public Boolean IncludeUserContent { get; set; }

		/// <summary>
		/// Has no DALColumn because MediaPageSettingsGet fills it by hand from the
		/// inc_user_grouptypes column.
		/// </summary>
		public List<AssociationEnum> IncludeUserGroupTypes { get; set; }

		[DALColumn("default_filter")]
		public ViewByOptions DefaultViewBy { get; set; }

		[DALColumn("default_view")]
		public int DefaultDisplayView { get; set; }

		public List<IncludeGroupItem> IncludeGroups { get; set; }

		#endregion

		#region Static Methods

		/// <summary>
		/// Returns null when the provider gives back no DataSet or no tables. If the first table is
		/// empty, the object keeps its default scalar values.
		/// </summary>
		public static MediaPageSettings MediaPageSettingsGet(int schoolId, int loggedInUserId)
		{
			MediaPageSettings settings = null;

			IDbDataProviderForMedia dbProvider =
			   (IDbDataProviderForMedia)DbProviderFactory.GetDbProvider(schoolId);

			DataSet resultsSet = dbProvider.MediaPageSettingsViewGet(loggedInUserId);

			if (resultsSet != null && resultsSet.Tables.Count > 0)
			{
                settings = new MediaPageSettings();

                DataTable currentTable = resultsSet.Tables[0];
                // The second table holds the include-group rows, one per association, content and
                // key triple.
                DataTable includeGroupTable = resultsSet.Tables[1];

                if (currentTable.Rows.Count > 0)
                {
                    DataRow row = currentTable.Rows[0];
                    // These are unboxing casts, so each column must come back as exactly a bit or
                    // int value, and a DBNull value throws InvalidCastException.
                    settings.IncludeUserContent = (Boolean)row["inc_user_content"];
                    settings.DefaultViewBy = (ViewByOptions)row["default_filter"];
                    settings.DefaultDisplayView = (int)row["default_view"];
                    settings.IncludeUserGroupTypes = new List<AssociationEnum>();
                    string userAssoc = row["inc_user_grouptypes"].ToString();
                    if (!String.IsNullOrEmpty(userAssoc))
                    {
                        // Group types are parsed only for a signed-in user (id above 0) whose user
                        // content is switched on; otherwise the list stays empty. For example,
                        // "3,5" becomes association values 3 and 5, while an entry such as "3,"
                        // makes Int32.Parse throw FormatException on the empty piece.
                        if (loggedInUserId > 0 && settings.IncludeUserContent)
                        {
                            string[] assocArray = userAssoc.Split(',');
                            // The query is lazy, so each piece is parsed only as the foreach
                            // reaches it.
                            var ints = from s in assocArray select Int32.Parse(s);

                            foreach (int ass in ints)
                                settings.IncludeUserGroupTypes.Add((AssociationEnum)ass);
                        }
                    }
                }
                if (includeGroupTable.Rows.Count > 0)
                {
                    settings.IncludeGroups = new List<IncludeGroupItem>();
                    foreach (DataRow dr in includeGroupTable.Rows)
                    {
                        settings.IncludeGroups.Add(
                            new IncludeGroupItem()
                            {
                                Association = (AssociationEnum)dr["association_id"],
                                ContentId = (ContentEnum)dr["content_id"],
                                Pk = (int)dr["pk"]
                            });
                    }
                }
			}

			return settings;
		}

		#endregion

		#region Methods
		/// <summary>
		/// For example, with IncludeUserGroupTypes [2] and contentId -1, three Item elements with
		/// AID="2" and PK="0" are written, one each for the Photo, Audio and Video values. An
		/// include group (association 4, Photo, Pk 17) with contentId set to Photo adds AID="4",
		/// the Photo value and PK="17". The output is always wrapped in Items, even when both lists
		/// are null.
		/// </summary>
		public string GetIncludeGroupsXml(ContentEnum contentId)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append("<Items>");
			if (this.IncludeUserGroupTypes != null)
			{
				foreach (AssociationEnum association in this.IncludeUserGroupTypes)
				{
                    //default get's photos and audio and video
                    if ((int)contentId == -1)
                    {
                        // ToString("d") writes the enum's numeric value, not its name.
                        sb.Append("<Item AID=\"" + (int)association + "\" CID=\"" + ContentEnum.Photo.ToString("d") + "\" PK=\"0\"></Item>");
                        sb.Append("<Item AID=\"" + (int)association + "\" CID=\"" + ContentEnum.Audio.ToString("d") + "\" PK=\"0\"></Item>");
                        sb.Append("<Item AID=\"" + (int)association + "\" CID=\"" + ContentEnum.Video.ToString("d") + "\" PK=\"0\"></Item>");
                    }
                    else
				        sb.Append("<Item AID=\"" + (int)association + "\" CID=\"" + (int)contentId + "\" PK=\"0\"></Item>");
				}
			}
			// Include groups are filtered by content type, unless -1 asks for every type.
			if (this.IncludeGroups != null)
			{
				foreach (IncludeGroupItem igItem in this.IncludeGroups)
				{
                    //default get's photos and audio and video
                    if (((int)contentId == -1) || (contentId == igItem.ContentId))
                    {
                        string association = ((int)igItem.Association).ToString("d");
                        string content = ((int)igItem.ContentId).ToString("d");
                        string pk = igItem.Pk.ToString();
                        sb.Append("<Item AID=\"" + association + "\" CID=\"" + content + "\" PK=\"" + pk + "\"></Item>");
                    }
				}
			}
			sb.Append("</Items>");

			return sb.ToString();
		}
		#endregion

		#region Inner Classes
		public class IncludeGroupItem
		{
			public AssociationEnum Association { get; set; }
			public ContentEnum ContentId { get; set; }
			public Int32 Pk { get; set; }
		}

		/// <summary>
		/// Values are stored as integers in default_filter and sent to the album query as plain
		/// ints.
		/// </summary>
		public enum ViewByOptions : int
		{
			All = 0,
			MostRecent = 1,
			MostViews = 2,
			Featured = 3,
			DateRange = 4
		}
		#endregion
	}
}
