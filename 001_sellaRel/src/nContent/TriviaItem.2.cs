#define CODE_ANALYSIS
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Xml;
using System.Globalization;
using System.Xml.Linq;
using System.Linq;
using System.Diagnostics.CodeAnalysis;

using System.Runtime.Serialization;


using sellaRel.nCommon;
using sellaRel.nContent;
using sellaRel.nDistrib;

using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDbSettings;
using quateBex.nBusObjInterfaces.nCommon;
using clEnum.cEnum;
using sellaRel.nBlExceptions;
using quateBex.Util;

namespace sellaRel.nContent
{
    public class TriviaItem : BaseObj, ITrivia
    {
        private DateTime? _expire_date;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _expire_date_display;
        private DateTime? _publish_date;
        [SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields")]
        private string _publish_date_display;
        private List<ContentGroup> _groups;
        private List<TriviaItemAnswer> _answers = new List<TriviaItemAnswer>();
        private List<TriviaItemPhoto> _photo = new List<TriviaItemPhoto>();

        #region Properties

        /// <summary>
        /// Description: Id   e.g 1422973
        /// Datatye: int
        /// MinLen:
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("id")]
        public int Id
        {
            get 
            {
                if (internal_id.HasValue)
                {
                        return internal_id.Value;
                }
                else
                {
                    return 0;
                }
            }
            set 
            {
                internal_id = value; 
            }
        }

        /// <summary>
        /// Description: User text  e.g xyz
        /// Datatye: int
        /// MinLen: 
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("trivia_group_id")]
        
        public int TriviaGroupId { get; set; }

        /// <summary>
        /// Description: User text  e.g False
        /// Datatye: boolean
        /// MinLen: 
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        
        [DALColumn("shared_ind")]
        
        public bool SharedInd { get; set; }

        /// <summary>
        /// Description: User text  e.g False
        /// Datatye: boolean
        /// MinLen: 
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("photo_ind")]
        
        public bool PhotoInd { get; set; }

        /// <summary>
        /// Description: User text  e.g 1
        /// Datatye: Int
        /// MinLen: 
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("primary_group")]
        
        public int Primary { get; set; }

        /// <summary>
        /// Description: User text  e.g xyz
        /// Datatye: String
        /// MinLen: 
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("question")]
        
        public string Question { get; set; }

        /// <summary>
        /// Description: User text  e.g xyz
        /// Datatye: int
        /// MinLen: 
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("answer_max")]
        
        public int AnswerMax { get; set; }

        /// <summary>
        /// Description: User text  e.g xyz
        /// Datatye: DateTime
        /// MinLen: 
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("publish_date")]
        [DataMember(Name="PublishDate")]
        public DateTime? PublishDate
        {
            get
            {
                return _publish_date;
            }
            set
            {
                _publish_date = value;
            }
        }

        [DataMember(Name = "PublishDateDisplay")]
        public string PublishDateDisplay
        {
            get
            {
                if(_publish_date.HasValue)
                if (_publish_date == DateTime.MinValue || _publish_date==null)
                    return "";
                else
                    return _publish_date_display = ((DateTime)_publish_date).ToShortDateString();
                    return "";
            }
            set 
            {
                _publish_date_display = value;
            }
        }

        /// <summary>
        /// Description: Expire Date e.g 04/10/2012
        /// Datatye: DateTime
        /// MinLen: 
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("expire_date")]
        [DataMember(Name = "ExpireDate")] 
            public DateTime? ExpireDate
        {
            get
            {
                return _expire_date;
            }
            set 
            {
                _expire_date = value;
            }
        }

        /// <summary>
        /// Description: Expire Date Display e.g 04/10/2012
        /// Datatye: Datetime
        /// MinLen: 
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DataMember(Name = "ExpireDateDisplay")]
        public string ExpireDateDisplay
        {
            get
            {
                if(_expire_date.HasValue)
                if (_expire_date == DateTime.MinValue || _expire_date == null)
                    return "";
                else
                    return _expire_date_display = ((DateTime)_expire_date).ToShortDateString();
                    return "";
            }
            set 
            {
                _expire_date_display = value;
            }
        }

        /// <summary>
        /// Description: User text  e.g xyz
        /// Datatye: String
        /// MinLen: 
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("large_filename")]
        
        public string LargeFilename { get; set; }

        /// <summary>
        /// Description: User text  e.g xyz
        /// Datatye: string
        /// MinLen: 
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("caption")]
        
        public string PhotoCaption { get; set; }

        /// <summary>
        /// Description: User text  e.g 5/29/2012 10:44:48 AM
        /// Datatye: string
        /// MinLen: 
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("create_date")]

        public string CreateDate { get; set; }

        /// <summary>
        /// Description: User text  e.g xyz
        /// Datatye: string
        /// MinLen: 
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("create_name")]
        
        public string CreateName { get; set; }

        /// <summary>
        /// Description: User text  e.g 5/29/2012 10:44:48 AM
        /// Datatye: string
        /// MinLen: 
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("modify_date")]
        public string ModifyDate { get; set; }

        /// <summary>
        /// Description: User text  e.g xyz
        /// Datatype: string
        /// MinLen: 
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("modify_name")]
        
        public string ModifyName { get; set; }

        /// <summary>
        /// Answers of the Trivia Item
        /// </summary>
        [DataMember(Name = "TriviaItemAnswers")]
        public List<TriviaItemAnswer> TriviaItemAnswers 
        {
            get 
            {
                return _answers;
            }
            set 
            {
                _answers = value;
            }

        
        }

        /// <summary>
        /// Photos linked with the Trivia Item
        /// </summary>
        [DataMember(Name = "Photo")]
        public List<TriviaItemPhoto> Photo 
        {
            get 
            {
                return _photo;
            }
            set 
            {
                _photo = value;
            }

        }

        /// <summary>
        /// Groups the Trivia Item is published to
        /// </summary>
        [DataMember]
        public List<ContentGroup> Groups
        {
            get
            {
                return _groups;
            }
            set 
            {
                _groups = value;
            }
        }

        /// <summary>
        /// Description: User text  e.g xyz
        /// Datatye: Sting
        /// MinLen: 
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("answer")]
        
        public string Answer { get; set; }

        /// <summary>
        /// Description: User text  e.g xyz
        /// Datatye: String
        /// MinLen: 
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("answer_text")]
        
        public string AnswerText { get; set; }

        /// <summary>
        /// Description: User text  e.g xyz
        /// Datatye: string
        /// MinLen: 
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("correct_ans")]
        
        public string  Correct { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the details of Trivias Questions
        /// </summary>
        /// <param name="schoolId">Id of the School</param>
        /// <param name="groupId">Id of the Trivia Group</param>
        /// <param name="loggedInUserId"> Id of the User trying to view trivia</param>
        /// <returns> List of Trivia Items with their answers</returns>
        public static List<TriviaItem> TriviaItemsViewPC(int schoolId, int groupId, int loggedInUserId)
        {
            DataSet dsTrivia = ((IDbDataProviderForTrivia)DbProviderFactory.GetDbProvider(schoolId)).TriviaItemsViewPC(schoolId, groupId, loggedInUserId);
            List<TriviaItem> objList2 = cCBO.FillList<TriviaItem>(dsTrivia.Tables[0].CreateDataReader());
            return FormatTriviaForRenderingEngine(objList2);             
        }

        /// <summary>
        /// Creates a new Trivia Item
        /// </summary>
        /// <param name="loggedInUserId">Id of the User trying to create the Trivia Item</param>
        /// <param name="school_id">Id of the School</param>
        /// <returns>Id of the Trivia Item which is just Created</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "ti_Photo")]
        public int Create(int loggedInUserId,int school_id)
        {
            //Create the Trivia Item
            //Check for School Id
            if (school_id > 0)
            {
                int rslt = ((IDbDataProviderForTrivia)DbProviderFactory.GetDbProvider(school_id)).TriviaItemSave(0, this.BuildGroupsXML(), this.Question, this.BuildAnswersXML(), loggedInUserId, this.PublishDate, this.ExpireDate);
                int id = 0;
                foreach (TriviaItemPhoto ti_Photo in this.Photo)
                {
                    id = 1;
                    ti_Photo.Pk = rslt;
                    if (ti_Photo.DeleteInd == true)
                    {
                        DeleteTriviaItemPhoto(ti_Photo.LargeFileName, school_id);
                    }
                    else
                    { 
                        id = CreateTriviaItemPhoto(ti_Photo,school_id);
                    }
                }
                return rslt;
            }
            else
                throw new cBLException("Create cannot be called on " +
                    "an object without a school id.", ExceptionCode.DataValidationRule);           
        }

        /// <summary>
        /// Update an existing Trivia Item
        /// </summary>
        /// <param name="loggedInUserId">Id of the User trying to update the Trivia Item</param>
        /// <param name="school_id">Id of the School</param>
        /// <returns>Id of the Trivia Item which is just Updated</returns>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "ti_Photo")]
        public int Update(int loggedInUserId,int school_id)
        {
            //Check for School Id
            if (school_id > 0)
            {
                int rslt = ((IDbDataProviderForTrivia)DbProviderFactory.GetDbProvider(school_id)).TriviaItemSave(this.Id, this.BuildGroupsXML(), this.Question, this.BuildAnswersXML(), loggedInUserId, this.PublishDate, this.ExpireDate);
                int id = 0;
                foreach (TriviaItemPhoto ti_Photo in this.Photo)
                {
                    id = 1;
                    ti_Photo.Pk = rslt;
                    if (ti_Photo.DeleteInd == true)
                    {
                        DeleteTriviaItemPhoto(ti_Photo.LargeFileName, school_id);
                    }
                    else
                    {
                        id = CreateTriviaItemPhoto(ti_Photo, school_id);
                    }
                }
                return rslt;
            }
            else
                throw new cBLException("Create cannot be called on " +
                    "an object without a school id.", ExceptionCode.DataValidationRule);           
        }

        /// <summary>
        /// Delete existing Trivia Item from the Database
        /// </summary>
        /// <param name="id">Id of the existing Trivia Item</param>
        /// <param name="loggedInUserId">Id of the User trying to delete the Trivia Item</param>
        public void Delete(int id, int group_id, int loggedInUserId, bool need_approval, int option, int school_id)
        {
            if (id <= 0)
                throw new cBLException("Trivia ID is Required for Delete: "
                    + this.GetType().Name, ExceptionCode.RequiredField);

            cLogger.LogBLAction(school_id, loggedInUserId, "TriviaItemDelete", ActionType.Delete);
            
            ((IDbDataProviderForTrivia)DbProviderFactory.GetDbProvider(school_id)).TriviaItemDelete(id, group_id, loggedInUserId,need_approval, option);
        }

        /// <summary>
        /// Saves a photo linked with the Trivia Item
        /// </summary>
        /// <param name="triviaItemPhoto">Photo to save</param>
        /// <returns>Result of the save</returns>
        protected int CreateTriviaItemPhoto(TriviaItemPhoto triviaItemPhoto, int school_id)
        {

            int result = 1;
            result = ((IDbDataProviderForTrivia)DbProviderFactory.GetDbProvider(school_id)).TriviaItemPhotoSave(triviaItemPhoto.Pk, triviaItemPhoto.PhotoId, triviaItemPhoto.ImageContextId, triviaItemPhoto.Orientation, triviaItemPhoto.SortOrder, triviaItemPhoto.LargeFileName, triviaItemPhoto.PhotoCaption, triviaItemPhoto.LargeWidth, triviaItemPhoto.LargeHeight);
            return result;

        }

        /// <summary>
        /// Deletes a photo linked with the Trivia Item
        /// </summary>
        /// <param name="large_file_name">Large file name of the photo</param>
        protected void DeleteTriviaItemPhoto(string large_file_name, int school_id)
        {
            ((IDbDataProviderForTrivia)DbProviderFactory.GetDbProvider(school_id)).TriviaItemPhotoDelete(large_file_name);
        }

        /// <summary>
        /// Gets the Trivia Group Id of a context label
        /// </summary>
        /// <param name="contextLabelID">Id of the context label</param>
        /// <returns>Id of the Trivia Group</returns>
        static public int SectionTriviaGroupIDGet(int schoolId, int contextLabelID)
        {
            return ((IDbDataProviderForText)DbProviderFactory.GetDbProvider(schoolId)).TextGroupIDGet(contextLabelID, "A");
        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// Prepares an XML Structured string for content in the string builder object
        /// E.g.
        /// <nR>
        ///     <nD id="0" ans="pakistan" expl="Lahore" correct="True" d="False"/>
        ///     <nD id="0" ans="India" expl="Delhi" correct="False" d="False"/>
        /// </nR>
        /// </summary>
        /// <returns>String containing XML Structured content</returns>
        protected string BuildAnswersXML()
        {
            StringBuilder sb = new StringBuilder("");
            XmlWriter writer = null;
            XmlWriterSettings Settings = new XmlWriterSettings();
            Settings.CheckCharacters = true;
            Settings.CloseOutput = true;
            Settings.OmitXmlDeclaration = true;
            writer = XmlWriter.Create(sb, Settings);

            try
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("nR");
                foreach (TriviaItemAnswer item in this.TriviaItemAnswers)
                {
                    if (item.Answer != null)
                    {
                        writer.WriteStartElement("nD");
                        writer.WriteAttributeString("id", item.TriviaAnswerId.ToString());
                        writer.WriteAttributeString("ans", item.Answer.ToString());
                        writer.WriteAttributeString("expl", item.AnswerText);
                        writer.WriteAttributeString("correct", item.CorrectAnswer.ToString());
                        writer.WriteAttributeString("d", item.DeleteAns.ToString());
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }
            catch (Exception ex)
            {
                //Invalid built...
                sb.Remove(0, sb.Length);
                throw;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Prepares an XML structured string for the user's groups in the string builder object
        /// E.g.
        /// <Groups>
        ///     <Data Type="S" GroupID="1" ContextLabelID="14" ContextValue="286768" Selected="1" PrimaryInd="0" Date1="08/26/2010" Time1="18:27:00" Date2="08/28/2010" Time2="16:59:00" Sort="1" />
        /// </Groups>
        /// </summary>
        /// <returns>String containing XML Structured content</returns>
        protected string BuildGroupsXML()
        {
            Dictionary<int, int> triviaContextGroups = new Dictionary<int, int>();

            StringBuilder sb = new StringBuilder("");
            XmlWriter writer = null;
            CultureInfo ci = new CultureInfo("en-us");

            XmlWriterSettings Settings = new XmlWriterSettings();
            Settings.CheckCharacters = true;
            Settings.CloseOutput = true;
            Settings.OmitXmlDeclaration = true;
            writer = XmlWriter.Create(sb, Settings);

            try
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("Groups");
                foreach (ContentGroup cg in Groups)
                {
                    writer.WriteStartElement("Data");
                    writer.WriteAttributeString("Type", cg.Type.ToString());
                    if (cg.ContextLabelId == 0)
                    {
                        writer.WriteAttributeString("GroupID", cg.GroupId.ToString());
                    }
                    else
                    {
                        if (!triviaContextGroups.ContainsKey(cg.ContextLabelId))
                            triviaContextGroups.Add(cg.ContextLabelId, SectionTriviaGroupIDGet((int)school_id, cg.ContextLabelId));
                        writer.WriteAttributeString("GroupID", triviaContextGroups[cg.ContextLabelId].ToString());
                    }
                    writer.WriteAttributeString("ContextLabelID", cg.ContextLabelId.ToString());
                    writer.WriteAttributeString("ContextValue", cg.ContextValue.ToString());
                    if (cg.Selected == true)
                        writer.WriteAttributeString("Selected", "1");
                    else
                        writer.WriteAttributeString("Selected", "0");
                    if (cg.PrimaryInd == true)
                        writer.WriteAttributeString("PrimaryInd", "1");
                    else
                        writer.WriteAttributeString("PrimaryInd", "0");
                    writer.WriteAttributeString("Date1", cg.PublishDate.ToString("d", ci));
                    if (cg.PublishTime.Ticks > 0)
                        writer.WriteAttributeString("Time1", cg.PublishTime.ToString());
                    if (cg.ExpireDate != DateTime.MinValue)
                    {
                        writer.WriteAttributeString("Date2", cg.ExpireDate.ToString("d", ci));
                        if (cg.ExpireTime.Ticks > 0)
                            writer.WriteAttributeString("Time2", cg.ExpireTime.ToString());
                    }
                    writer.WriteAttributeString("Sort", "1");
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
                writer.Close();
            }
            catch (Exception ex)
            {
                //Invalid built...
                sb.Remove(0, sb.Length);
                throw;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Intermediate function to remove duplicated trivia item combining its choices.
        /// </summary>
        /// <param name="list">Flat list containing the trivia items.</param>
        /// <returns>List containing the processed objects.</returns>
        private static List<TriviaItem> FormatTriviaForRenderingEngine(List<TriviaItem> list)
        {
            int current_id = 0;
            List<TriviaItem> retval = new List<TriviaItem>();

            foreach (TriviaItem item in list)
            {
                List<TriviaItemAnswer> answers = new List<TriviaItemAnswer>();
                foreach (TriviaItem row in list)
                {
                    if (item.Id == row.Id)
                    {
                        TriviaItemAnswer answer = new TriviaItemAnswer();
                        answer.Answer = row.Answer;
                        answer.AnswerText = row.AnswerText; 
                        answer.CorrectAnswer = Convert.ToBoolean(row.Correct);
                        answers.Add(answer);
                    }
                }

                item.TriviaItemAnswers = answers;

                if (current_id != item.Id)
                {
                    retval.Add(item);
                    current_id = item.Id;
                }
            }
            return retval;
        }
        #endregion 
    }
}
