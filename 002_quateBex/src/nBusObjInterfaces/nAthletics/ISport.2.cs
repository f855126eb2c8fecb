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
