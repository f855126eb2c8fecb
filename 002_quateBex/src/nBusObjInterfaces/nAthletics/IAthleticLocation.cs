/*
 * Describes a venue for athletic events, tied to an opponent and an address. It holds directions,
 * TraveTime, a map URL, and both full and short state fields.
 */
namespace quateBex.nBusObjInterfaces.nAthletics
{
  public interface IAthleticLocation
  {
    int AddressId { get; set; }
    int Id { get; set; }
    int OpponentId { get; set; }
    string Name { get; set; }
    string Directions { get; set; }
    int TraveTime { get; set; }
    string AddressLine1 { get; set; }
    string AddressLine2 { get; set; }
    string AddressLine3 { get; set; }
    string City { get; set; }
    string State { get; set; }
    string StateShort { get; set; }
    string Country { get; set; }
    string Zip { get; set; }
    string Province { get; set; }
    string MapUrl { get; set; }
  }
}
