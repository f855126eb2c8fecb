/*
 * Defines the four row layouts a charge import can use. StudentNameImportItem holds scrubbed first
 * and last names, and StudentNameIdImportItem adds a user id. StudentNameChargeImportItem adds the
 * charge fields (date, due date, school year, fee and amount), and StudentNameChargeIdImportItem
 * adds a user id to those. Each layout reports its import type and builds sample rows through its
 * own setters, so samples get the same cleaning as real rows. Each also writes the fields it sends
 * to the match search as XML attributes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using quateBex;
using quateBex.nBusObjInterfaces.nFinancials.Import;
using System.Runtime.Serialization;

namespace sellaRel.nFinancials.Import
{
    // Students
    [DataContract]
    public class StudentNameImportItem : ChargeImportItem
    {
        private string _firstName;
        private string _lastName;

        public override clEnum.cEnum.ChargeImportType ImportTypeCode { get { return clEnum.cEnum.ChargeImportType.StudentName; } }
        /// <summary>
        /// FirstName, LastName and the user id properties carry ChargeImportRequiredField; the
        /// charge fields do not.
        /// </summary>
        [ChargeImportRequiredField]
        [DataMember]
        [DALColumn("firstname")]
        public string FirstName { get { return _firstName; } set { _firstName = nTools.StringUtility.ScrubText(value); } }
        [ChargeImportRequiredField]
        [DALColumn("lastname")]
        [DataMember]
        public string LastName { get { return _lastName; } set { _lastName = nTools.StringUtility.ScrubText(value); } }

        /// <summary>
        /// A new list is built on every read, so callers never share one.
        /// </summary>
        public override List<IChargeImportItem> SampleRecords
        {
            get
            {
                var list = new List<IChargeImportItem>();
                list.Add(new StudentNameImportItem { FirstName = "Jane", LastName = "Smith" });
                list.Add(new StudentNameImportItem { FirstName = "John", LastName = "Jones" });
                return list;
            }
        }

        /// <summary>
        /// Subclasses replace this method rather than call it, so each override writes the name
        /// attributes again.
        /// </summary>
        public override void AddXmlAttributes(System.Xml.XmlWriter writer)
        {
            writer.WriteAttributeString("firstname", FirstName);
            writer.WriteAttributeString("lastname", LastName);
        }

    }

    /// <summary>
    /// Adds the charge fields to a name row. Dates are checked but kept in the form given, and the
    /// other fields are only scrubbed.
    /// </summary>
    [DataContract]
    public class StudentNameChargeImportItem : StudentNameImportItem
    {
        private string _date;
        private string _dueDate;
        public override clEnum.cEnum.ChargeImportType ImportTypeCode { get { return clEnum.cEnum.ChargeImportType.StudentNameWithCharge; } }
        [DALColumn("date")]
        [DataMember]
        public string Date
        {
            get { return _date; }
            set
            {
                DateTime validDate;
                if (string.IsNullOrWhiteSpace(value))
                {
                    _date = null;
                }
                else
                {
                    // A value that DateTime.TryParse accepts under the current culture is kept as
                    // given, untrimmed. Anything else becomes null, so a bad date such as "abc" is
                    // dropped without raising an error.
                    _date = DateTime.TryParse(value.Trim(), out validDate) ? value : null;
                }
            }
        }

        private string _schoolYear;
        private string _fee;
        private string _amount;
        [DataMember]
        [DALColumn("due_date")]
        public string DueDate
        {
            get { return _dueDate; }
            set
            {
                DateTime validDate;
                if (string.IsNullOrWhiteSpace(value))
                {
                    _dueDate = null;
                }
                else
                {
                    // Follows the same rule as Date: parseable text is kept as given, and anything
                    // else becomes null.
                    _dueDate = DateTime.TryParse(value.Trim(), out validDate) ? value : null;
                }
            }
        }

        [DataMember]
        [DALColumn("school_year")]
        public string SchoolYear { get { return _schoolYear; } set { _schoolYear = nTools.StringUtility.ScrubText(value); } }
        [DALColumn("fee")]
        [DataMember]
        public string Fee { get { return _fee; } set { _fee = nTools.StringUtility.ScrubText(value); } }
        [DALColumn("amount")]
        [DataMember]
        public string Amount { get { return _amount; } set { _amount = nTools.StringUtility.ScrubText(value); } }

        public override List<IChargeImportItem> SampleRecords
        {
            get
            {
                var list = new List<IChargeImportItem>();
                list.Add(new StudentNameChargeImportItem
                {
                    FirstName = "Jane",
                    LastName = "Smith",
                    Date = "2015-09-01",
                    DueDate = "2015-09-06",
                    SchoolYear = "2015 - 2016",
                    Fee = "Activity Fee",
                    Amount = "50"
                });
                list.Add(new StudentNameChargeImportItem
                {
                    FirstName = "John",
                    LastName = "Jones",
                    Date = "2015-09-01",
                    DueDate = "2015-09-06",
                    SchoolYear = "2015 - 2016",
                    Fee = "Books",
                    Amount = "225.50"
                });
                return list;
            }
        }

        public override void AddXmlAttributes(System.Xml.XmlWriter writer)
        {
            // Attribute names follow the DALColumn names, and the due date is written as
            // "due_date".
            writer.WriteAttributeString("firstname", FirstName);
            writer.WriteAttributeString("lastname", LastName);
            writer.WriteAttributeString("date", Date);
            writer.WriteAttributeString("due_date", DueDate);
            writer.WriteAttributeString("school_year", SchoolYear);
            writer.WriteAttributeString("fee", Fee);
            writer.WriteAttributeString("amount", Amount);
        }
    }

    [DataContract]
    public class StudentNameChargeIdImportItem : StudentNameChargeImportItem
    {
        private string _userId;
        public override clEnum.cEnum.ChargeImportType ImportTypeCode { get { return clEnum.cEnum.ChargeImportType.StudentNameWithIdAndCharge; } }
        [DataMember]
        [DALColumn("user_id")]
        [ChargeImportRequiredField]
        public string UserId
        {
            get { return _userId; }
            set
            {

                var validId = 0;
                if (string.IsNullOrWhiteSpace(value))
                {
                    _userId = null;
                }
                else
                {
                    // Stores the number in its canonical form: " 0042 " becomes "42", while "12a"
                    // or a value beyond Int32, such as "99999999999", becomes null.
                    _userId = int.TryParse(value.Trim(), out validId) ? validId.ToString() : null;
                }
            }
        }

        public override List<IChargeImportItem> SampleRecords
        {
            get
            {
                var list = new List<IChargeImportItem>();
                list.Add(new StudentNameChargeIdImportItem
                {
                    UserId = "1234",
                    FirstName = "Jane",
                    LastName = "Smith",
                    Date = "2015-09-01",
                    DueDate = "2015-09-06",
                    SchoolYear = "2015 - 2016",
                    Fee = "Activity Fee",
                    Amount = "50"
                });
                list.Add(new StudentNameChargeIdImportItem
                {
                    UserId = "5678",
                    FirstName = "John",
                    LastName = "Jones",
                    Date = "2015-09-01",
                    DueDate = "2015-09-06",
                    SchoolYear = "2015 - 2016",
                    Fee = "Books",
                    Amount = "225.50"
                });
                return list;

            }
        }

        public override void AddXmlAttributes(System.Xml.XmlWriter writer)
        {
            writer.WriteAttributeString("firstname", FirstName);
            writer.WriteAttributeString("lastname", LastName);
            // The user id goes out under the attribute name "student_id".
            writer.WriteAttributeString("student_id", UserId);
            writer.WriteAttributeString("date", Date);
            writer.WriteAttributeString("due_date", DueDate);
            writer.WriteAttributeString("school_year", SchoolYear);
            writer.WriteAttributeString("fee", Fee);
            writer.WriteAttributeString("amount", Amount);
        }

    }

    /// <summary>
    /// A name row with a user id. Its id setter follows the same rules as the one in
    /// StudentNameChargeIdImportItem.
    /// </summary>
    [DataContract]
    public class StudentNameIdImportItem : StudentNameImportItem
    {
        private string _studentId;
        public override clEnum.cEnum.ChargeImportType ImportTypeCode { get { return clEnum.cEnum.ChargeImportType.StudentNameWithId; } }
        [DALColumn("user_id")]
        [ChargeImportRequiredField]
        [DataMember]
        public string UserId
        {
            get { return _studentId; }
            set
            {
                var validId = 0;
                if (string.IsNullOrWhiteSpace(value))
                {
                    _studentId = null;
                }
                else
                {
                    // Whitespace is trimmed before parsing, and text that is not a whole number
                    // within Int32 range becomes null.
                    _studentId = int.TryParse(value.Trim(), out validId) ? validId.ToString() : null;
                }
            }
        }

        public override List<IChargeImportItem> SampleRecords
        {
            get
            {
                var list = new List<IChargeImportItem>();
                list.Add(new StudentNameIdImportItem { UserId = "1234", FirstName = "Jane", LastName = "Smith" });
                list.Add(new StudentNameIdImportItem { UserId = "5678", FirstName = "John", LastName = "Jones" });
                return list;

            }
        }

        public override void AddXmlAttributes(System.Xml.XmlWriter writer)
        {
            writer.WriteAttributeString("firstname", FirstName);
            writer.WriteAttributeString("lastname", LastName);
            // As in the charge layout, the user id is written under "student_id".
            writer.WriteAttributeString("student_id", UserId);
        }
    }
}
