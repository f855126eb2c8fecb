
namespace quateBex.nBusObjInterfaces.nContent
{
    public interface ITriviaItemPhoto : IBaseObj
    {
        int Pk { get; set; }
        
        int PhotoId { get; set; }

        int ImageContextId { get; set; }

        string Orientation { get; set; }

        int SortOrder { get; set; }

        string LargeFileName { get; set; }

        int LargeWidth { get; set; }

        int LargeHeight { get; set; }
    }
}
