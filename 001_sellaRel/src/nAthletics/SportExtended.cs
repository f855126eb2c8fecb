/*
 * Adds thumbnail data and a computed thumbnail URL to a sport. SportExtendedGet loads the school's
 * sport list, reads a thumbnail table from the athletics provider, and copies each sport's
 * matching row onto it through SetThumbnailData. The URL is built from school_id and SchoolUrl, so
 * both must be set before thumb_filename_URL is read.
 */
using System;
using System.Data;

using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using sellaRel.nBlExceptions;
using System.Collections.Generic;
using sellaRel.nObsolete;

namespace sellaRel.nAthletics {
	public class SportExtended : Sport {

		#region "URLS - Athletic theme pics are stored in /ftpimages/<school id>/groups/"
		
		/// <summary>
		/// Worked example: school_id 42, an empty SchoolUrl and thumb_filename a.jpg give
		/// /ftpimages/42/groups/a.jpg. With no filename the result is an empty string, and a
		/// non-empty SchoolUrl is put in front of the path unchanged.
		/// </summary>
		public string thumb_filename_URL 
		{
			get
			{
				if (!String.IsNullOrEmpty(this.thumb_filename))
				{
					return GetUrlPrefix() + this._thumb_filename;				
				}
				else
				{
					return "";
				}	
			}
			set
			{
				throw new cBLDataAccessException("You cannot set the URL directly.  Use the 'thumb_filename' property");
			}
		}

		#endregion

		#region "Properties"

		private string _thumb_filename; [WebApiNotExposed]
		public string thumb_filename
		{
			get { return (this._thumb_filename); }
			set { this._thumb_filename = value; }
		}

		private int _thumb_width;
		public int thumb_width
		{
			// A negative stored width, such as -5, reads as 0.
			get { return (Math.Max(this._thumb_width, 0)); }
			set { this._thumb_width = value; }
		}


		private int _thumb_height;
		public int thumb_height
		{
			get { return (Math.Max(this._thumb_height, 0)); }
			set { this._thumb_height = value; }
		}

		private string _schoolUrl;
		[DBNotExposed]
		[WebApiNotExposed]
		public string SchoolUrl
		{
			get { return (this._schoolUrl); }
			set { this._schoolUrl = value; }
		}

		#endregion

		#region "Private methods"

		private string GetUrlPrefix()
		{
			// school_id.Value throws InvalidOperationException when school_id is null.
			string prefix = "/ftpimages/" + this.school_id.Value.ToString() + "/groups/";
			
			if (String.IsNullOrEmpty(this.SchoolUrl))
			{
				return prefix;
			}
			else
			{
				return this.SchoolUrl + prefix;
			}
		}
		#endregion

		#region "STATIC METHODS"

		public static List<SportExtended> SportExtendedGet(int schoolId, int loggedInUserId, string schoolYearLabel)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "SportExtendedGet");

			List <SportExtended> sports;
			sports = Sport.Sport_List<SportExtended>(schoolId, loggedInUserId);

			using (DataSet ds = ((IDbDataProviderForAthletics) DbProviderFactory.GetDbProvider(schoolId)).AthleticsThumbnailsGet(loggedInUserId))
			{
				// Thumbnails come from the third table of the returned set.
				using (DataTable thumbnailTable = ds.Tables[2])
				{
					// Rows.Find needs a primary key, and making sport_id the key also requires it
					// to be unique, so duplicate ids in this table throw here.
					thumbnailTable.PrimaryKey = new DataColumn[] { thumbnailTable.Columns["sport_id"] };
					thumbnailTable.Columns["sport_id"].Unique = true;

					foreach (SportExtended sport in sports)
					{
						sport.school_id = schoolId;

						// Find returns null for a sport with no thumbnail row, and
						// SetThumbnailData then leaves that sport's thumbnail fields at their
						// defaults.
						SetThumbnailData(sport, thumbnailTable.Rows.Find(sport.sport_id));
					}
				}
			}

			return sports;
		}

		/// <summary>
		/// Returns true only when a row with a non-null thumb_filename was copied onto the sport.
		/// </summary>
		private static bool SetThumbnailData(SportExtended sportObj, DataRow row)
		{
			if (row != null)
			{
				if (!Convert.IsDBNull(row["thumb_filename"]))
				{
					sportObj.thumb_filename = row["thumb_filename"].ToString();
					sportObj.thumb_height = Convert.ToInt32(row["thumb_height"]);
					sportObj.thumb_width = Convert.ToInt32(row["thumb_width"]);
					return true;
				}
			}

			return false;
		}

		#endregion

       
	}
}
