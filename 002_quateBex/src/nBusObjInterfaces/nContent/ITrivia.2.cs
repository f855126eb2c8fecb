
namespace quateBex.nBusObjInterfaces.nContent
{
    public interface ITrivia : IBaseObj
    {
        int Id { get; set; }

        bool SharedInd { get; set; }

        int Primary { get; set; }

        string Question { get; set; }

        string LargeFilename { get; set; }
    }
}
