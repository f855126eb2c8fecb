/*
 * A user's postal address with type, salutations, primary and mailing flags, in snake_case names.
 */
namespace quateBex.nBusObjInterfaces.nUserManagement
{
    public interface IAddress : IBaseObj
    {
        int address_id { get; set; }
        string addressline1 { get; set; }
        string addressline2 { get; set; }
        string addressline3 { get; set; }
        string city { get; set; }
        string state_short { get; set; }
        string zip { get; set; }
        string country { get; set; }
        string region { get; set; }
        string b_or_h { get; set; }
        string province { get; set; }
        /// <summary>
        /// mail_ind is a nullable bool with an int counterpart that has only a getter, so callers
        /// read it but cannot set it.
        /// </summary>
        bool? mail_ind { get; set; }
        int mail_ind_int { get; }
        string label_salutation { get; set; }
        string formal_salutation { get; set; }
        string household_salutation { get; set; }
        int address_type_id { get; set; }
        bool? primary_ind { get; set; }
        int user_id { get; set; }
    }
}
