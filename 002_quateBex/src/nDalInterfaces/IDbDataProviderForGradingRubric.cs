/*
 * Declares the rubric contract for a section. It lists rubrics by section and an integer date
 * filter, saves one from an IAcademicContent plus a group XML string, deletes one by id within a
 * section, and reads one by section and id.
 */
using System;
using System.Data;

namespace quateBex.nDalInterfaces
{
    /// <summary>
    /// Neither read takes the viewing user; among the writes, only GradingRubricDelete passes a
    /// user, lastModifyUserId. GradingRubricSave's Int32 is the only result value any write
    /// returns.
    /// </summary>
    public interface IDbDataProviderForGradingRubric
    {
        /// <summary>
        /// Used to retrieve learning standards for a section
        /// </summary>
        /// <param name="userId">logged in user</param>      
        /// <param name="sectionID">section id</param>      
        /// <param name="dateFilter">Int date filter</param>      
        /// <returns>Sql Reader</returns>
        IDataReader GradingRubricForSectionGet(Int32 sectionID, Int32 dateFilter);

        /// <summary>
        ///  Used to save Assessment Rubric
        /// </summary>
        /// <param name="content">tbl_assessment_rubric object</param> 
        /// <param name="groupXml">Xml containing the rubric details</param>        /// 
        /// <returns></returns>
        int GradingRubricSave(quateBex.nBusObjInterfaces.nContent.IAcademicContent content, string groupXML);

        /// <summary>
        /// Will delete a rubric based on preset conditions.
        /// </summary>
        /// <param name="id">According to @id</param>
        /// <param name="lastModifyUserId">User saving</param>
        /// <param name="sectionId">According to UM section</param>
        void GradingRubricDelete(int id, int lastModifyUserId, int sectionId);

        /// <summary>
        /// Gets the list of Grading Columns for a section/course
        /// </summary>
        /// <param name="userId">logged in user</param>      
        /// <param name="sectionId">section id</param>      
        /// <param name="gradePlanId">grade plan id</param>
        /// <returns>IDataReader</returns>
        IDataReader GradingRubricGet(Int32 sectionID, Int32 id);


    }
}
