/*
 * An extra named value of a merchant account, such as an API signature.
 */
namespace clSharedServices.nBBPS
{
    public class FieldData
    {
        public string FieldID { get; set; }
        public string Value { get; set; }
    }
}
