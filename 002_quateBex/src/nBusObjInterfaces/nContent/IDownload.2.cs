
namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IDownload : IBaseObj
    {
        int DownloadID { get; set; }

        string Description { get; set; }

        string ShortDescription { get; set; }

        string LongDescription { get; set; }

        string FileName { get; set; }

        string FriendlyFileName { get; set; }

        int FileTypeID { get; set; }
    }
}
