
namespace quateBex.nBusObjInterfaces.nContent
{
    public interface IFaq : IBaseObj
    {
        int Id { get; set; }

        string Question { get; set; }

        string Answer { get; set; }

        int CategoryId { get; set; }

        string CategoryName { get; set; }
    }
}
