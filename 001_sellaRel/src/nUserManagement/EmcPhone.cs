using System.Xml.XPath;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum.cEnum;
/// <summary>
/// This class holds phone number and phone type.
/// </summary>
namespace sellaRel.nUserManagement
{
    public class EmcPhone
    {
        int userContactId;
        int phoneIndexId;
        int ieContactPhoneId;
        bool bDeleteInd;
        string phoneNumber;
        int phoneTypeId;

        string phoneType;
        int phoneSort;
        CallDialerType phoneCallDailerInd;

        /// <summary>
        /// Holds the User contact id.
        /// </summary>
        public int EcUserContactId
        {
            get { return userContactId; }
            set { userContactId = value; }
        }

        /// <summary>
        /// Holds the phone index id.
        /// </summary>
        public int PhoneIndexId
        {
            get { return phoneIndexId; }
            set { phoneIndexId = value; }
        }

        /// <summary>
        /// Holds the contact phone id.
        /// </summary>
        public int EcContactPhoneId
        {
            get { return ieContactPhoneId; }
            set { ieContactPhoneId = value; }
        }

        /// <summary>
        /// Holds the value indicating whether it should be deleted or not.
        /// </summary>
        public bool DeleteInd
        {
            get { return bDeleteInd; }
            set { bDeleteInd = value; }
        }

        /// <summary>
        /// Holds the phone number.
        /// </summary>
        public string PhoneNumber
        {
            get { return phoneNumber; }
            set { phoneNumber = value; }
        }

        /// <summary>
        /// Holds the phone type id.
        /// </summary>
        public int PhoneTypeId
        {
            get { return phoneTypeId; }
            set { phoneTypeId = value; }
        }

        /// <summary>
        /// Holds the phone type.
        /// </summary>
        public string PhoneType
        {
            get { return phoneType; }
            set { phoneType = value; }
        }

        /// <summary>
        /// Holds the phone sort.
        /// </summary>
        public int PhoneSort
        {
            get { return phoneSort; }
            set { phoneSort = value; }
        }

        public CallDialerType PhoneCallDailerInd
        {
            get { return phoneCallDailerInd; }
            set { phoneCallDailerInd = value; }
        }
    }
}
