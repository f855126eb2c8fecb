namespace quateBex.nBusObjInterfaces.nSchoolInfo {
    public interface IStartingPageUser
    {
        //USER ID
        int UserId { get; set; }
        //STARTING PAGE ID
        int StartingPageId { get; set; }
        //STARTING PAGE NAME
        string StartingPageName { get; set; }
        //STARTING PAGE DISCRIPTION
        string StartingPageDesc { get; set; }
        //ICON
        string Icon { get; set; }
        //PERSONA ID
        int PersonaId { get; set; }
        //PERSONA DISCRIPTION
        string PersonaDesc { get; set; }
    }
}
