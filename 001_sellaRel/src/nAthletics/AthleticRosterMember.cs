/*
 * Saves, deletes and carries a team roster entry with its player details and photos. On update,
 * any photos are first serialized into PhotosXml, then the whole object goes to the roster save,
 * and the rows that save returns replace Photos. Delete also hands the whole object to the data
 * provider.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using quateBex.nDalInterfaces;
using System.Data.Common;
using System.IO;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAthletics;
using quateBex;
using System.Linq.Expressions;
using sellaRel.nMedia;
using System.Xml;

namespace sellaRel.nAthletics
{
    /// <summary>
    /// Properties carry no DataMember attributes; the data provider receives the object itself on
    /// save and delete.
    /// </summary>
    [Serializable, DataContract(Namespace = "")]
    public class AthleticRosterMember : BaseObj, IAthleticRosterMember
    {
        public int TeamId { get; set; }
        public int Id { get; set; }
        public string Position { get; set; }
        public string Accolades { get; set; }

        public int JerseyNumber { get; set; }
        public string LockerNumber { get; set; }
        public string LockerCombination { get; set; }
        public string Height { get; set; }
        public bool PublishHeight { get; set; }
        public string Weight { get; set; }
        public bool PublishWeight { get; set; }
        public bool ReturningLetterInd { get; set; }
        public bool PublishName { get; set; }
        public bool TeamCaptainInd { get; set; }
        /// <summary>
        /// Written by generatePhotoXML just before a save; left unchanged when Photos is null or
        /// empty.
        /// </summary>
        public string PhotosXml { get; set; }
        public string MemberXml { get; set; }
        public int DurationId { get; set; }
        public DateTime DropChangeDate { get; set; }

        public bool ChangeSections { get; set; }
        public bool SchedulingError { get; set; }

        // Collections
        public List<PhotoItem> Photos { get; set; }

        #region - Methods

        protected override int DeleteObject(int loggedInUserId)
        {
            IDbDataProviderForAthletics dp = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(school_id.Value);
            dp.AthleticRosterMemberDelete(this, loggedInUserId);
            return 0;
        }
        /// <summary>
        /// generatePhotoXML must run before the save call, because the save receives this object,
        /// including PhotosXml. Afterwards Photos holds the photo rows returned by the save, not
        /// the list that was passed in.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            if (Photos != null && Photos.Count > 0)
            {
                generatePhotoXML();
            }
            IDbDataProviderForAthletics dp = (IDbDataProviderForAthletics)DbProviderFactory.GetDbProvider(school_id.Value);
            Photos = cCBO.FillList<PhotoItem>(dp.AthleticRosterSave(this, loggedInUserId));



            return 0;
        }
        /// <summary>
        /// Writes one Photo element per entry under a Photos root, keyed by photo_id. Entries
        /// marked DeleteInd carry only delete="1" and the large and thumbnail filenames. Kept
        /// entries carry delete="0", sizes, extension and filenames, with an empty caption and sort
        /// "1" for every photo. Example: a kept photo with id 7 and a 200 by 150 thumbnail yields
        /// id="7", t_width="200" and t_height="150".
        /// </summary>
        protected void generatePhotoXML()
        {
            StringBuilder sb = new StringBuilder();
            XmlWriterSettings writerSettings = new XmlWriterSettings();
            writerSettings.CheckCharacters = true;
            writerSettings.CloseOutput = true;
            // Omitting the declaration keeps the output to the Photos element alone.
            writerSettings.OmitXmlDeclaration = true;
            using (XmlWriter writer = XmlWriter.Create(sb, writerSettings))
            {

                writer.WriteStartDocument();
                writer.WriteStartElement("Photos");

                foreach (var item in this.Photos)
                {
                    writer.WriteStartElement("Photo");
                    writer.WriteAttributeString("id", item.photo_id.ToString());
                    if (item.DeleteInd)
                    {
                        writer.WriteAttributeString("delete", "1");
                        writer.WriteAttributeString("l_filename", item.large_filename);
                        writer.WriteAttributeString("t_filename", item.thumb_filename);
                    }
                    else
                    {
                        writer.WriteAttributeString("delete", "0");
                        writer.WriteAttributeString("caption", "");
                        writer.WriteAttributeString("sort", "1");
                        writer.WriteAttributeString("ext", item.original_extension);
                        writer.WriteAttributeString("s_width", item.large_width.ToString());
                        writer.WriteAttributeString("s_height", item.large_height.ToString());
                        writer.WriteAttributeString("s_filename", item.original_filename);
                        writer.WriteAttributeString("t_width", item.thumb_width.ToString());
                        writer.WriteAttributeString("t_height", item.thumb_height.ToString());
                        writer.WriteAttributeString("t_filename", item.original_filename);   
                    }

                    writer.WriteEndElement();
                }
             
               
                writer.WriteEndElement();
                writer.WriteEndDocument();

                writer.Close();
            }
            this.PhotosXml = sb.ToString();
        }
        

        #endregion
    }
}
