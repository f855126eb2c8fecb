/*
 * A title paired with a duration string, both free text.
 */
namespace quateBex.nBusObjInterfaces.nMedical
{
    public interface IStudentMedicalContactCard 
    {
        string Title { get; set; }
        string Duration { get; set; }
    }
}
