using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Xml;
using System.Runtime.Serialization;
using sellaRel.nMedia;
using quateBex;
using quateBex.nBusObjInterfaces.nAthletics;
using quateBex.nBusObjInterfaces.nInventory;

namespace sellaRel.nAthletics
{
    /// <summary>
    /// This class will be used as the AthleticRoster video/image/photo/student business object
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "")]
    public class AthleticRosterMember : BaseObj, IAthleticRosterMember
    {
        #region Properties

        private int m_TeamId;
        /// <summary>
        /// Gets or sets the Team Id
        /// </summary>
        public int TeamId { get { return m_TeamId; } set { m_TeamId = value; } }

        private int m_Id;
        /// <summary>
        /// Gets or sets the Id
        /// </summary>
        public int Id { get { return m_Id; } set { m_Id = value; } }

        private string m_strPosition;
        /// <summary>
        /// Gets or sets the Position
        /// </summary>
        public string Position { get { return m_strPosition; } set { m_strPosition = value; } }

        private string m_strAccolades;
        /// <summary>
        /// Gets or sets the Accolades
        /// </summary>
        public string Accolades { get { return m_strAccolades; } set { m_strAccolades = value; } }

        private int m_intJerseyNumber;
        /// <summary>
        /// Gets or sets the JerseyNumber
        /// </summary>
        public int JerseyNumber { get { return m_intJerseyNumber; } set { m_intJerseyNumber = value; } }

        private string m_LockerNumber;
        /// <summary>
        /// Gets or sets the LockerNumber
        /// </summary>
        public string LockerNumber { get { return m_LockerNumber; } set { m_LockerNumber = value; } }

        private string m_strLockerCombination;
        /// <summary>
        /// Gets or sets the LockerCombination
        /// </summary>
        public string LockerCombination { get { return m_strLockerCombination; } set { m_strLockerCombination = value; } }

        private string m_strHeight;
        /// <summary>
        /// Gets or sets the Height
        /// </summary>
        public string Height { get { return m_strHeight; } set { m_strHeight = value; } }

        private bool m_blnPublishHeight;
        /// <summary>
        /// Gets or sets the PublishHeight
        /// </summary>
        public bool PublishHeight { get { return m_blnPublishHeight; } set { m_blnPublishHeight = value; } }

        private string m_strWeight;
        /// <summary>
        /// Gets or sets the Weight
        /// </summary>
        public string Weight { get { return m_strWeight; } set { m_strWeight = value; } }

        private bool m_blnPublishWeight;
        /// <summary>
        /// Gets or sets the PublishWeight
        /// </summary>
        public bool PublishWeight { get { return m_blnPublishWeight; } set { m_blnPublishWeight = value; } }

        private bool m_intReturningLetterInd;
        /// <summary>
        /// Gets or sets the ReturningLetterInd
        /// </summary>
        public bool ReturningLetterInd { get { return m_intReturningLetterInd; } set { m_intReturningLetterInd = value; } }

        private bool m_intPublishName;
        /// <summary>
        /// Gets or sets the PublishName
        /// </summary>
        public bool PublishName { get { return m_intPublishName; } set { m_intPublishName = value; } }

        private bool m_intTeamCaptainInd;
        /// <summary>
        /// Gets or sets the TeamCaptainInd
        /// </summary>
        public bool TeamCaptainInd { get { return m_intTeamCaptainInd; } set { m_intTeamCaptainInd = value; } }

        private string m_strPhotoXML;
        /// <summary>
        /// Gets or sets the PhotoXML
        /// </summary>
        public string PhotosXml { get { return m_strPhotoXML; } set { m_strPhotoXML = value; } }

        private string m_strMemberXML;
        /// <summary>
        /// Gets or sets the MemberXML
        /// </summary>
        public string MemberXml { get { return m_strMemberXML; } set { m_strMemberXML = value; } }

        private int m_intDurationId;
        /// <summary>
        /// Gets or sets the DurationId
        /// </summary>
        public int DurationId { get { return m_intDurationId; } set { m_intDurationId = value; } }

        private DateTime m_datDropChangeDate;
        /// <summary>
        /// Gets or sets the DropChangeDate
        /// </summary>
        public DateTime DropChangeDate { get { return m_datDropChangeDate; } set { m_datDropChangeDate = value; } }

        private bool m_blnChangeSections;
        /// <summary>
        /// Gets or sets the ChangeSections
        /// </summary>
        public bool ChangeSections { get { return m_blnChangeSections; } set { m_blnChangeSections = value; } }

        private bool m_SchedulingError;
        /// <summary>
        /// Gets or sets the m_SchedulingError
        /// </summary>
        public bool SchedulingError { get { return m_SchedulingError; } set { m_SchedulingError = value; } }

        private List<PhotoItem> p_Photos;
        /// <summary>
        /// Gets or sets PhotoList with note image
        /// Set/Used whenever Photos need to be handled
        /// </summary>
        public List<PhotoItem> Photos
        {
            get { return p_Photos; }
            set { p_Photos = value; }
        }
        #endregion

        #region Create/Delete/Modify/Validate

        protected override int DeleteObject(int loggedInUserId)
        {
            DbProviderFactory.GetDbProvider(school_id.Value).AthleticRosterMemberDelete(this, loggedInUserId);
            return 0;
        }  

        protected override int UpdateObject(int loggedInUserId)
        {
            // Generate the XML for the photos and video
            if (Photos != null && Photos.Count > 0)
            {
                generatePhotoXML();
            }

            Photos = cCBO.FillList<PhotoItem>(DbProviderFactory.GetDbProvider(school_id.Value).AthleticRosterSave(this, loggedInUserId));

			return 0;
        }
        #endregion

        #region Generate Photo XML
        /// <summary>
        /// generate xml for adding new images
        /// </summary>
        protected void generatePhotoXML()
        {
            StringBuilder sb = new StringBuilder();

            // Create XML object
            XmlWriter writer = null;
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;
            writer = XmlWriter.Create(sb, settings);

            // Create root element
            writer.WriteStartDocument();
            writer.WriteStartElement("Photos");

            // CURRENTLY THERE WILL BE ONLY ONE PHOTO/THUMB FOR ROSTER
            // WE HAVE DECIDED TO NOT USE THE PROCESSIMAGE METHOD TO RESIZE AND SAVE THE PHOTO
            // DUE TO THE QUALITY GETTING DOWNGRADED AFTER SAVED DUE TO THE COMPRESSION OF THE PHOTO
            // WE HAVE COMPROMISED BY EXTERNALLY SAVING AND ROTATING THE PHOTO ON CLIENT SIDE CONSOLE
            foreach (PhotoItem photo in Photos)
            {
                // Create the XML node that will store the photo attributes
                writer.WriteStartElement("Photo");
                writer.WriteAttributeString("id", photo.photo_id.ToString());

                // If the photo has to be deleted
                if (photo.DeleteInd)
                {
                    writer.WriteAttributeString("delete", "1");
                    writer.WriteAttributeString("l_filename", photo.large_filename);
                    writer.WriteAttributeString("t_filename", photo.thumb_filename);
                }
                else
                {
                    // photo should not be deleted. Insert or update photo 
                    writer.WriteAttributeString("delete", "0");
                    writer.WriteAttributeString("caption", "");
                    writer.WriteAttributeString("sort", "1");

                    // large image
                    writer.WriteAttributeString("ext", photo.original_extension);
                    writer.WriteAttributeString("s_width", photo.large_width.ToString());
                    writer.WriteAttributeString("s_height", photo.large_height.ToString());
                    writer.WriteAttributeString("s_filename",
                        photo.original_filename);

                    // thumb image
                    writer.WriteAttributeString("t_width", photo.thumb_width.ToString());
                    writer.WriteAttributeString("t_height", photo.thumb_height.ToString());
                    writer.WriteAttributeString("t_filename",
                        photo.original_filename);

                }

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            writer.WriteEndDocument();
            writer.Close();
            PhotosXml = sb.ToString();
        }

        #endregion
    }
}
