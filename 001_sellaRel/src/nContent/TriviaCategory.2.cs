using System.Collections.Generic;
using System.Data;

using System.Runtime.Serialization;


using sellaRel.nCommon;
using sellaRel.nBlExceptions;
using sellaRel.nContent;
using sellaRel.nDistrib;

using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nContent;
using quateBex.nDbSettings;
using clEnum.cEnum;
using quateBex.nBusObjInterfaces.nCommon;
using quateBex.Util;

namespace sellaRel.nContent
{
    [DataContract(Namespace = "")]
    public class TriviaCategory : GroupItem, ITriviaCategory 
    {

        [DALColumn("id")]
        [WebApiNotExposed]
        public override int group_id 
        {
            get 
            {
                return base.group_id;
            }
            set 
            {
                base.group_id = value;
            }
        }

        [DALColumn("description")]
        public override string group_name 
        {
            get 
            {
                return base.group_name;
            }
            set 
            {
                base.group_name = value;
            }
        }

        #region Properties

        
        /// <summary>
        /// Description: Group Id e.g 100
        /// Datatye: int
        /// MinLen: 
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DataMember]
        public int GroupId { get; set; }

        /// <summary>
        /// Description: Answer Max e.g 200
        /// Datatye: int
        /// MinLen: 
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("answer_max")]
        [DataMember]
        public int AnswerMax { get; set; }

        /// <summary>
        /// Description: User text  e.g xyz
        /// Datatye: boolean
        /// MinLen:
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DataMember]
        [DALColumn("photoInd")]
        public bool PhotoInd { get; set; }

        /// <summary>
        /// Description: User text  e.g xyz
        /// Datatye: string
        /// MinLen:
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DataMember]
        [DALColumn("preview_url")]
        public string PreviewUrl { get; set; }

        /// <summary>
        /// Description: User text  e.g xyz
        /// Datatye: Int
        /// MinLen:
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("used_in")]
        [DataMember]
        public int UsedIn { get; set; }


        /// <summary>
        /// Description: User text  e.g xyz
        /// Datatye: boolean
        /// MinLen:
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("public_group_ind")]
        [DataMember]
        public bool PublicGroupInd { get; set; }

        /// <summary>
        /// Description: User text  e.g xyz
        /// Datatye: Int
        /// MinLen:
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("max_page_num")]
        [DataMember]
        public int MaxPageNum { get; set; }
        
        /// <summary>
        /// Description: User text  e.g xyz
        /// Datatye: Int
        /// MinLen:
        /// Maxlen:
        /// Required:
        /// Default:
        /// </summary>
        [DALColumn("total_rows")]
        [DataMember]
        public int TotalRows { get; set; }



        #endregion

        #region Public methods

        

        /// <summary>
        /// Gets all the Groups
        /// </summary>
        /// <param name="schoolId"> Id of the School</param>
        /// <param name="loggedInUserId">Id of the User trying to view Questions</param>
        /// <returns> List of Trivia Categories</returns>
        public static List<TriviaCategory> TriviaCategoryList(int schoolId, int loggedInUserId, string search, int? rowsPerPage, int? pageNumber)
        {
            cLogger.LogBLAction(schoolId, loggedInUserId, "TriviaCategory.TriviaCategoryList", clEnum.cEnum.ActionType.View);

            IDataReader list = ((IDbDataProviderForTrivia)DbProviderFactory.GetDbProvider(schoolId)).TriviaCategoryList(loggedInUserId, search, rowsPerPage, pageNumber);
            List<TriviaCategory> reslist = cCBO.FillList<TriviaCategory>(list);
            return reslist;
        }

        /// <summary>
        /// Gets the details of Trivia Group
        /// </summary>
        /// <param name="schoolId">Id of the School</param>
        /// <param name="groupId"> Id of the Group</param>
        /// <returns> The Trivia Category</returns>
        public static TriviaCategory TriviaCategoryView(int schoolId, int groupId)
        {
             TriviaCategory obj = new TriviaCategory();
            IDataReader rowsGroup = ((IDbDataProviderForTrivia)DbProviderFactory.GetDbProvider(schoolId)).TriviaCategoryView(groupId);
            obj = cCBO.FillType<TriviaCategory>(rowsGroup);
            return obj;
        }


        /// <summary>
        /// Invokes DAL Function to Insert a new Trivia Category
        /// </summary>
        /// <param name="school_id">School Id</param>
        /// <param name="groupId">Id of the Trivia Category</param>
        /// <param name="description">Description of the Trivia Category</param>
        /// <param name="usedIn">Where Used</param>
        /// <param name="photoInd">photo InD</param>
        /// <param name="previewUrl">Preview URL</param>
        /// <param name="answerMax">Max Answers</param>
        /// <param name="publicGroupInd">Public Group InD</param>
        /// <param name="lastModifyUserId">Id of the User trying to Insert a Trivia Category</param> 
        /// <returns>Id of the Group which is just Created</returns>
        public int Create(int school_id, int groupId, string description, int usedIn, bool photoInd, string previewUrl, int answerMax,bool publicGroupInd, int lastModifyUserId)
        {            
            int result = ((IDbDataProviderForTrivia)DbProviderFactory.GetDbProvider(school_id)).TriviaCategorySave(null, description, usedIn, photoInd, previewUrl, answerMax, publicGroupInd, lastModifyUserId); 
            return result;            
        }

        /// <summary>
        /// Invokes DAL Function to Update an existing Trivia Category
        /// </summary>
        /// <param name="school_id">School Id</param>
        /// <param name="groupId">Id of the Trivia Category</param>
        /// <param name="description">Description of the Trivia Category</param>
        /// <param name="usedIn">Where Used</param>
        /// <param name="photoInd">photo InD</param>
        /// <param name="previewUrl">Preview URL</param>
        /// <param name="answerMax">Max Answers</param>
        /// <param name="publicGroupInd">Public Group InD</param>
        /// <param name="lastModifyUserId">Id of the User trying to Update a Trivia Category</param> 
        /// <returns>Id of the Group which is just Updated</returns>
        public int Update(int school_id, int groupId, string description, int usedIn, bool photoInd, string previewUrl, int answerMax, bool publicGroupInd, int lastModifyUserId)
        {
            //Check for School Id
            if (school_id > 0)
            {
                int result = ((IDbDataProviderForTrivia)DbProviderFactory.GetDbProvider(school_id)).TriviaCategorySave(groupId, description, usedIn, photoInd, previewUrl, answerMax, publicGroupInd, lastModifyUserId); 
                return result;
            }
            else
                throw new cBLException("CreateObject cannot be called on " +
                    "an object without a school id.", ExceptionCode.DataValidationRule);
        }
        

        /// <summary>
        /// Invokes DAL Function to Delete an existing Trivia Category
        /// </summary>
        /// <param name="SchoolId">Id of the School</param>
        /// <param name="groupId">Id of the Trivia Category</param>
        /// <param name="lastModifyUserId">Id of the User trying to Delete a Trivia Category</param> 
        public void Delete(int SchoolId, int groupId, int lastModifyUserId)
        {
            ((IDbDataProviderForTrivia)DbProviderFactory.GetDbProvider(SchoolId)).TriviaCategoryDelete(SchoolId, groupId, lastModifyUserId);
        }

        #endregion
    }
}
