namespace quateBex.nBusObjInterfaces.nSchoolInfo {
    public interface IStartingPage
    {
        //STARTING PAGE ID
        int StartingPageId { get; set; }
        //STARTING PAGE NAME
        string StartingPageName { get; set; }
        //STARTING PAGE DESCRIPTION
        string StartingPageDesc { get; set; }
        //ICON
        string Icon { get; set; }
        //PERSONA ID
        int PersonaId { get; set; }
        //PERSONA DISCRIPTION
        string PersonaDesc { get; set; }
        //DEFAULT VAL FOR STUDENT, PARENT FOR FACULTY
        int AllowUserDefine { get; set; }
    }
}
