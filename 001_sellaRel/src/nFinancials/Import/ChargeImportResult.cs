/*
 * Carries one row returned by the charge-import match search. It holds who the row matched (user
 * id, student id, names, and whether the match is a student) and the charge values sent with the
 * import. Each property is filled from the column named in its DALColumn.
 */
using System.Linq;
using System.Runtime.Serialization;
using quateBex;
using System.Web;
using quateBex.nBusObjInterfaces.nFinancials.Import;

namespace sellaRel.nFinancials.Import
{
    public class ChargeImportResult: IChargeImportResult
    {
        /// <summary>
        /// True if this is a student record, false if it is a user record
        /// </summary>
        [DataMember]
        [DALColumn("is_student")]
        public bool IsStudent { get; set; }
        [DataMember]
        [DALColumn("student_id")]
        public string StudentId { get; set; }
        /// <summary>
        /// The unique UserId in the database from the user/student table
        /// </summary>
        [DALColumn("user_id")]
        [DataMember]
        public int UserId { get; set; }
        [DataMember]
        [DALColumn("firstname")]
        public string FirstName { get; set; }
        [DALColumn("lastname")]
        [DataMember]
        public string LastName { get; set; }
        /// <summary>
        /// Date, due date and amount stay strings, in the same form the import rows send them, so a
        /// caller must parse them before doing date or money work.
        /// </summary>
        [DataMember]
        [DALColumn("date")]
        public string Date { get; set; }
        [DataMember]
        [DALColumn("due_date")]
        public string DueDate { get; set; }
        [DALColumn("fee")]
        [DataMember]
        public string Fee { get; set; }
        [DataMember]
        [DALColumn("billing_item_id")]
        public int BillingItemId { get; set; }
        [DataMember]
        [DALColumn("school_year")]
        public string SchoolYear { get; set; }
        /// <summary>
        /// SchoolYear keeps the text of the year, and SchoolYearId holds the numeric key from the
        /// search result.
        /// </summary>
        [DALColumn("school_year_id")]
        [DataMember]
        public int SchoolYearId { get; set; }
        [DALColumn("amount")]
        [DataMember]
        public string Amount { get; set; }
    }
}
