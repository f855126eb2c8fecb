/*
 * Declares a get/set contract, inheriting IBaseObj, for a user's form instance, with nullable
 * instance and author ids, an active range whose end may be null, byte status and XML field
 * values.
 */
using System;

namespace quateBex.nBusObjInterfaces.nLearningProfile
{
    public interface IFormInstance : IBaseObj
    {
        int UserId { get; set; }

        int FormId { get; set; }

        Nullable<int> FormInstanceId { get; set; }

        Nullable<int> AuthorId { get; set; }

        DateTime ActiveBeginDate { get; set; }

        Nullable<DateTime> ActiveEndDate { get; set; }

        Byte StatusInd { get; set; }

        string FieldValueXml { get; set; }
    }
}
