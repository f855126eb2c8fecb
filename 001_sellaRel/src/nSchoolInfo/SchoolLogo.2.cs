/*
 * Represents one stored school logo image with its metadata and flags, serializable as a data
 * contract and mapped to columns for loading. Most property setters call MakeDirty before storing,
 * so assigning any of them, even with an unchanged value, goes through that call; BannerInd,
 * UploadedFile, IosLogoInd and FaviconInd are plain auto-properties and do not. Creating and
 * updating both go through the provider's SchoolLogoSave, deletion is a static method that copies
 * values from the provider's result back onto the logo, and listing fills objects from a data
 * reader.
 */
#region Namespaces
#region System 
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
#endregion
#region Internal
using quateBex;
using clEnum;
using quateBex.nBusObjInterfaces.nSchoolInfo;
#endregion
#endregion

namespace sellaRel.nSchoolInfo
{
    [DataContract]
    public class SchoolLogo : BaseObj, ISchoolLogo
    {
        #region Properties

        private int _logoId = 0;
        [DataMember]
        [DALColumn("logo_id")]
        public int LogoId { get { return _logoId; } set { MakeDirty(); _logoId = value; } }

        private string _shortDescription;
        [DALColumn("short_description")]
        [DataMember]
        public string ShortDescription { get { return _shortDescription; } set { MakeDirty(); _shortDescription = value; } }


        private byte[] _logo;
        [DALColumn("logo")]
        [DataMember]
        public byte[] Logo { get { return _logo; } set { MakeDirty(); _logo = value; } }


        private string _type;
        [DataMember]
        [DALColumn("type")]
        public string Type { get { return _type; } set { MakeDirty(); _type = value; } }


        private long _size;
        [DALColumn("size")]
        [DataMember]
        public long Size { get { return _size; } set { MakeDirty(); _size = value; } }


        private string _fileName;
        [DALColumn("filename")]
        [DataMember]
        public string FileName { get { return _fileName; } set { MakeDirty(); _fileName = value; } }


        private int _height;
        [DALColumn("height")]
        [DataMember]
        public int Height { get { return _height; } set { MakeDirty(); _height = value; } }


        private int _width;
        [DALColumn("width")]
        [DataMember]
        public int Width { get { return _width; } set { MakeDirty(); _width = value; } }

        private bool _defaultLogo;
        [DALColumn("default_logo"), DataMember]
        public bool DefaultLogo { get { return _defaultLogo; } set { MakeDirty(); _defaultLogo = value; } }

        private bool _defaultSeal;
        [DALColumn("default_seal"), DataMember]
        public bool DefaultSeal { get { return _defaultSeal; } set { MakeDirty(); _defaultSeal = value; } }

        [DALColumn("banner_ind"), DataMember]
        public int BannerInd { get; set; }

        /// <summary>
        /// Carries no DALColumn attribute, so list loading does not fill it from a column.
        /// </summary>
        [DataMember]
        public string UploadedFile { get; set; }

        [DALColumn("ios_logo_ind"), DataMember]
        public int IosLogoInd { get; set; }

        [DALColumn("favicon_ind"), DataMember]
        public int FaviconInd { get; set; }

        #endregion
        #region methods
        /// <summary>
        /// LogoId is reset to 0 before the save, which also goes through MakeDirty; the provider's
        /// return value is passed back, while UpdateObject makes the same provider call without
        /// resetting the id and always returns 0.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            LogoId = 0;
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SchoolLogo.CreateObject", cEnum.ActionType.BllSave);
            int result = DbProviderFactory.GetDbProvider(school_id.Value).SchoolLogoSave(this);
            return result;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(school_id.Value, loggedInUserId, "SchoolLogo.UpdateObject", cEnum.ActionType.BllSave);
            DbProviderFactory.GetDbProvider(school_id.Value).SchoolLogoSave(this);
            return 0;
        }
        #endregion

        #region factory Method
        /// <summary>
        /// Every row of the first result table overwrites FileName and LogoId, so with several rows
        /// the last one wins and with none the logo comes back unchanged. int.Parse throws if
        /// logo_id is empty, null text or not a whole number, and a null school_id throws before
        /// the provider is reached.
        /// </summary>
        public static SchoolLogo DeleteObject(int loggedInUserId, SchoolLogo logo)
        {
            cLogger.LogBLAction(logo.school_id.Value, loggedInUserId, "SchoolLogo.DeleteObject", cEnum.ActionType.BllSave);
            DataSet ds = DbProviderFactory.GetDbProvider(logo.school_id.Value).SchoolLogoDelete(logo);
            foreach (DataRow rw in ds.Tables[0].Rows)
            {
                logo.FileName = rw["filename"].ToString();
                logo.LogoId = int.Parse(rw["logo_id"].ToString());
            }
            return logo;
        }

        /// <summary>
        /// Method to get a list of school logos
        /// </summary>
        /// <param name="schoolId">The schoolid for the database you want the school logo list from</param>
        /// <returns>
        /// returns a list of school logo
        /// </returns>
        public static List<SchoolLogo> SchoolLogoListGet(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "SchoolLogo.SchoolLogoListGet", cEnum.ActionType.BllFetch);
            IDataReader data = DbProviderFactory.GetDbProvider(schoolId).SchoolLogoListGet();
            return cCBO.FillList<SchoolLogo>(data);
        }
        #endregion
    }
}
