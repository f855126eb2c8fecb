namespace quateBex.nBusObjInterfaces.nOnlineForm
{
    using System;

    public interface IOnlineForm : IBaseObj
    {
        int? ApplicationFormId { get; set; }
        int FormType { get; set; }
        DateTime? EffectiveDate { get; set; }
        DateTime? EndDate { get; set; }
        DateTime? DueDate { get; set; }
        string Name { get; set; }
        bool? ActiveInd { get; set; }
        int? ESigNbr { get; set; }
    }
}
