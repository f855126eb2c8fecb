/*
 * Assigns a coach to a team, with a coach type, a head flag, appointment text and a bio.
 */
namespace quateBex.nBusObjInterfaces.nAthletics
{
  public interface IAthleticCoach
  {
    int TeamId { get; set; }
    int Id { get; set; }
    int CoachType { get; set; }
    bool Head { get; set; }
    string Appointed { get; set; }
    string Bio { get; set; }
  }
}
