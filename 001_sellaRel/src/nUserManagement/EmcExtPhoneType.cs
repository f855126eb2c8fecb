using System.Xml.XPath;
using quateBex;
using quateBex.nDalInterfaces;
/// <summary>
/// This class represents phone extension type. Includes ext and ext with number.
/// </summary>
namespace sellaRel.nUserManagement
{
    public class EmcExtPhoneType
    {
        private int _phoneTypeId;
        private string _phoneType;

        /// <summary>
        /// Holds the phone type id.
        /// </summary>
        public int PhoneTypeId
        {
            get { return this._phoneTypeId; }
            set { this._phoneTypeId = value; }
        }

        /// <summary>
        /// Holds the phone type.
        /// </summary>
        public string PhoneType
        {
            get { return this._phoneType; }
            set { this._phoneType = value; }
        }
    }
}
