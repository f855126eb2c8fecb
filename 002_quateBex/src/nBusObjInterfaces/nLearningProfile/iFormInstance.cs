/*
 * Contract for a user's copy of a form: its author, a status byte, an active window whose end may
 * be left open, and all field values in one XML string.
 */
using System;



namespace   quateBex.nBusObjInterfaces.nLearningProfile
{


    public  interface IFormInstance : quateBex.nBusObjInterfaces.IBaseObj
    {

        int UserId {get;set;}
        int FormId {get;set;}
        Nullable<int> FormInstanceId {get;set;}
        Nullable<int> AuthorId {get;set;}
        DateTime ActiveBeginDate {get;set;}
        Nullable<DateTime> ActiveEndDate {get;set;}
        byte StatusInd {get;set;}
        string FieldValueXml { get; set; }
   
    
    }

}
