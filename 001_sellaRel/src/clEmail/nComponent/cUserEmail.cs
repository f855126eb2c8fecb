/*
 * One recipient of an e-mail message; filled by hand or from a data reader by column name.
 */
namespace clEmail.nComponent
{
    public class cUserEmail
    {
        public int user_id { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string email { get; set; }
    }
}
