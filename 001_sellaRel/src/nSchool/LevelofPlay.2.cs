/*
 * Represents one level-of-play record for a school as a data-contract business object.
 * LevelofPlayGet logs the read and maps every row of the provider's reader into a list of these
 * objects. CreateObject resets the id, flattens Levels into LevelListXml with GenerateLevelXml,
 * and hands the object to the provider's LevelofPlaySave. Only the create path is overridden here,
 * and the read path never fills Levels.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using quateBex;
using System.Data;
using System.Data.SqlClient;
using quateBex.nDalInterfaces;
using System.Data.SqlTypes;
using Newtonsoft.Json;
using quateBex.nBusObjInterfaces.nSchool;
using clEnum;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces;

namespace sellaRel.nSchool
{
    [DataContract]
    public class LevelofPlay : BaseObj, ILevelofPlay
    {
        #region Properties

        private int _levelofPlayId;
        [DataMember]
        [DALColumn("levelofplay_id")]
        public int LevelofPlayId
        {
            get
            {
                return _levelofPlayId;
            }
            set
            {
                MakeDirty();
                _levelofPlayId = value;
            }
        }

        private string _levelofPlayDescription;
        [DALColumn("levelofplay_description")]
        [DataMember]
        public string LevelofPlayDescription
        {
            get
            {
                return _levelofPlayDescription;
            }
            set
            {
                MakeDirty();
                _levelofPlayDescription = value;
            }
        }

        /// <summary>
        /// Mapped from can_delete; its setter calls MakeDirty, though no code in this class assigns
        /// it.
        /// </summary>
        private bool _canDelete;
        [DALColumn("can_delete")]
        [DataMember]
        public bool CanDelete
        {
            get
            {
                return _canDelete;
            }
            set
            {
                MakeDirty();
                _canDelete = value;
            }
        }

        /// <summary>
        /// The only source for LevelListXml. LevelofPlayGet does not fill it, so it must be set
        /// before a save for any level elements to be written.
        /// </summary>
        private List<LevelsListItemLevofPlay> _levels;
        [DataMember(Name = "Levels")]
        public List<LevelsListItemLevofPlay> Levels
        {
            get
            {
                return _levels;
            }
            set
            {
                _levels = value;
            }
        }

        string _levelListXml;
        public string LevelListXml
        {
            get
            {
                return _levelListXml;
            }
            set
            {
                _levelListXml = value;
            }
        }

        #endregion

        #region Extra Methods

        /// <summary>
        /// Writes each item as a level element with an id attribute, formatted with the "d" format
        /// string, and a dscrp attribute. This gives text such as &lt;levels&gt;&lt;level id="..."
        /// dscrp="Varsity" /&gt;&lt;/levels&gt;, while a null Levels yields an empty string. The
        /// writer escapes characters such as &amp; and &lt; in dscrp. Because CheckCharacters is
        /// set, a character not allowed in XML makes it throw ArgumentException.
        /// </summary>
        public void GenerateLevelXml()
        {
            StringBuilder sb = new StringBuilder();

            if (Levels != null)
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;

                XmlWriter writer = XmlWriter.Create(sb, settings);

                writer.WriteStartDocument();

                writer.WriteStartElement("levels");

                foreach (LevelsListItemLevofPlay li in Levels)
                {
                    writer.WriteStartElement("level");

                    writer.WriteAttributeString("id", li.id.ToString("d"));
                    writer.WriteAttributeString("dscrp", li.dscrp);

                    writer.WriteEndElement();
                }

                writer.WriteEndElement();

                writer.WriteEndDocument();

                // Close flushes buffered output into sb before sb is read.
                writer.Close();
            }

            this.LevelListXml = sb.ToString();
        }

        /// <summary>
        /// Takes no record id: the provider chosen by schoolId returns a reader, and FillList turns
        /// each of its rows into one LevelofPlay.
        /// </summary>
        public static List<LevelofPlay> LevelofPlayGet(int schoolId, int loggedInUserId)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "LevelofPlay.LevelofPlayGet", cEnum.ActionType.Select);

            IDataReader dr = ((IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(schoolId)).LevelofPlayGet();

            cList<LevelofPlay> lst = cCBO.FillList<LevelofPlay>(dr);

            return lst;
        }

        #endregion

        #region BaseObjOverides

        /// <summary>
        /// Resets LevelofPlayId to 0 and logs a Security action. It then rebuilds LevelListXml so
        /// the object handed to LevelofPlaySave carries the current Levels, and always returns 0.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            this.LevelofPlayId = 0;

            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "LevelofPlay.CreateObject", cEnum.ActionType.Security);

            this.GenerateLevelXml();

            ((IDbDataProviderForSchool)DbProviderFactory.GetDbProvider(this.school_id.Value)).LevelofPlaySave(loggedInUserId, this);

            return 0;
        }

        #endregion
    }
}
