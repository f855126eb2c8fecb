
namespace quateBex.nBusObjInterfaces.nContent
{
   public interface IBusinessIndexCategory : IBaseObj 
    {
       int group_id { get; set; }

       string group_name { get; set; }

       string UserDefinedLabel1 { get; set; }

       string UserDefinedLabel2 { get; set; }

       string UserDefinedLabel3 { get; set; }

       string UserDefinedLabel4 { get; set; }

       string UserDefinedLabel5 { get; set; }

       string PreviewUrl { get; set; }

       int UsedIn { get; set; }

       bool PublicGroupInd { get; set; }

       short IsPublic { get; set; }
    }
}
