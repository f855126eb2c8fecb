/*
 * Numbers seventeen field names consecutively from 0 to 16; STATEDROPDOWN (4) and STATE (5) are
 * separate values.
 */
namespace clEnum.cEnum
{
    public enum FieldBlock
    {
        FIRSTNAME = 0,
        LASTNAME = 1,
        ADDRESS = 2,
        CITY = 3,
        STATEDROPDOWN = 4,
        STATE = 5,
        COUNTRY = 6,
        POSTAL = 7,
        CCNUMBER = 8,
        CVV = 9,
        CCEXPDATE = 10,
        PAYMENTAMT = 11,
        ACCOUNTNUMBER = 12,
        ACHROUTINGNUM = 13,
        ACCOUNTTYPE = 14,
        ACCOUNTHTYPE = 15,
        CCTYPEDROPDN = 16
    }
}
