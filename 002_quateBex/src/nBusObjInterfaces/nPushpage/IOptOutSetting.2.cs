namespace quateBex.nBusObjInterfaces.nPushpage {
    public interface IOptOutSetting:IBaseObj 
    {
        //SHOW UNSUBSCRIBE ALL
        bool ShowUnsubscribeAll { get; set; }
        //UNSUBSCRIBE ALL TEXT
        string UnsubscribeAllText { get; set; }
        //UNSUBSCRIBE SELECTED
        string UnsubscribeSelected { get; set; }
    }
}
