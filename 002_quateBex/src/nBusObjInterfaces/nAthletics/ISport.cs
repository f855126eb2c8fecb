/*
 * Flat row pairing a sport with its season and a level description, using snake_case names; it
 * does not extend IBaseObj.
 */
namespace quateBex.nBusObjInterfaces.nAthletics
{
  public interface ISport
  {
    int sport_id { get; set; }
    string sport_description { get; set; }
    int season_id { get; set; }
    string season_description { get; set; }
    string level_description { get; set; }
  }
}
