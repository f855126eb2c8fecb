namespace quateBex.nBusObjInterfaces.nAthletics
{
    public interface IAthleticOpponent
    {
        int Id { get; set; }
        string Name { get; set; }
        string Phone1 { get; set; }
        string AdFirstName { get; set; }
        string AdLastName { get; set; }
        string AdEmail { get; set; }
        string Fax { get; set; }
        string Phone2 { get; set; }
        string AsstAdFirstName { get; set; }
        string AsstAdLastName { get; set; }
        string AsstAdEmail { get; set; }
        int AddressId { get; set; }
        string AddressLine1 { get; set; }
        string AddressLine2 { get; set; }
        string AddressLine3 { get; set; }
        string City { get; set; }
        string StateShort { get; set; }
        string Country { get; set; }
        string Province { get; set; }
        string Zip { get; set; }
        int? ConferenceId { get; set; }
    }
}
