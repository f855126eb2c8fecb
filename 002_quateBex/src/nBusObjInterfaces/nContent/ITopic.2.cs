
namespace quateBex.nBusObjInterfaces.nContent
{
    public interface ITopic : IBaseObj
    {
        int TopicId { get; set; }
        string ShortDescription { get; set; }
        string LongDescription { get; set; }
        string ThumbFilename { get; set; }
        int LayoutId { get; set; }
    }
}
