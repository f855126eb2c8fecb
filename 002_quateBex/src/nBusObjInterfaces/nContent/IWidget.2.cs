
namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IWidget : IBaseObj
    {
        int WidgetId { get; set; }

        string ShortDescription { get; set; }

        string LongDescription { get; set; }
    }
}
