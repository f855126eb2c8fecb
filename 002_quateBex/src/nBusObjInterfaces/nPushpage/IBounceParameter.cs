namespace quateBex.nBusObjInterfaces.nPushpage {
	public interface IBounceParameter:IBaseObj    
	{
        //SEND ID IN HEADERS
        bool SendIDInHeader { get; set; }
        //SOFT BOUNCE RESEND #
        int SoftBounceNumber { get; set; }
        //HARD BOUNCE RESEND #
        int HardBounceNumber { get; set; }
    }
}
