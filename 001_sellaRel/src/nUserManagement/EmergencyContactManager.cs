/*
 * Saves edited emergency contacts by turning a list into one XML string and passing it, with the
 * target userId and the acting loggedInUserId, to the school's data provider. Phone and email
 * saves each have a public entry point that logs an Edit action, resolves
 * IDbDataProviderForEmergencyContact and calls its matching XML builder. Each builder writes a
 * single Contact root holding one Phone or Email element per list item. Attribute names match the
 * DALColumn names on EmergencyContact, and every value is formatted with the invariant culture, so
 * the output does not vary with the thread's culture.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.IO;
using sellaRel.nBlExceptions;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum.cEnum;

namespace sellaRel.nUserManagement
{
    public class EmergencyContactManager
    {
        #region public method

        #region Save Emergency Contact

        /// <summary>
        /// Saves the edited emergency contact phone.
        /// </summary>
        /// <param name="contacts"></param>
        public static void EmergencyContactPhoneSave(int loggedInUserId, int userId, int schoolId, List<EmergencyContact> contacts)
        {
            // The save logs against loggedInUserId, the user making the edit. The Get methods log
            // against the viewed userId.
            cLogger.LogBLAction(Convert.ToInt32(schoolId), loggedInUserId,
                "EmergencyContactPhoneUpdate", cEnum.ActionType.Edit);

            IDbDataProviderForEmergencyContact dataProvider =
                (IDbDataProviderForEmergencyContact)DbProviderFactory.GetDbProvider(schoolId);

            // The whole list goes to the provider in one call. A null list throws
            // NullReferenceException when the builder's foreach starts.
            dataProvider.EmergencyContactPhoneSave(userId, loggedInUserId, GenerateEmergencyContactPhoneXml(contacts));
        }

        /// <summary>
        /// Saves the edited emergency contact email.
        /// </summary>
        /// <param name="contacts"></param>
        public static void EmergencyContactEmailSave(int loggedInUserId, int userId, int schoolId, List<EmergencyContact> contacts)
        {
            cLogger.LogBLAction(Convert.ToInt32(schoolId), loggedInUserId,
                "EmergencyContactEmailUpdate", cEnum.ActionType.Edit);

            IDbDataProviderForEmergencyContact dataProvider =
                (IDbDataProviderForEmergencyContact)DbProviderFactory.GetDbProvider(schoolId);

            dataProvider.EmergencyContactEmailSave(userId, loggedInUserId, GenerateEmergencyContactEmailXml(contacts));
        }

        #endregion Save Emergency Contact

        #endregion public method

        #region private methods

        /// <summary>
        /// Generate Xml for Emergency Phone save
        /// </summary>
        /// <returns></returns>
        private static string GenerateEmergencyContactPhoneXml(List<EmergencyContact> contacts)
        {
            StringBuilder output = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            // With CheckCharacters on, a value holding characters that XML does not allow throws
            // ArgumentException while it is being written.
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            // With the declaration omitted, WriteStartDocument adds no XML header, so the string
            // starts directly with the Contact element.
            settings.OmitXmlDeclaration = true;

            XmlWriter writer = XmlWriter.Create(output, settings);

            // <Contact>
            writer.WriteStartDocument();
            writer.WriteStartElement("Contact");

            // An empty list writes no child elements, and the result is "<Contact />".
            foreach (EmergencyContact contact in contacts)
            {
                // Write Phone within Contact Element
                writer.WriteStartElement("Phone");
                // These attribute names mirror EmergencyContact's DALColumn names.
                writer.WriteAttributeString("rel_id", contact.RelationshipId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("rel_user_id", contact.RelationshipUserId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // Calling ToString on a string returns the same value but throws on null. So
                // Relationship, FirstName, LastName, PhoneNumber and PhoneType must all be
                // non-null for every contact.
                writer.WriteAttributeString("rel_description", contact.Relationship.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("user_contact_id", contact.UserContactId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("phone_index_id", contact.PhoneIndexId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("phone_id", contact.PhoneId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("contact_id", contact.ContactId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("firstname", contact.FirstName.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("lastname", contact.LastName.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("phone_number", contact.PhoneNumber.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("phone_type", contact.PhoneType.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("contact_phone_id", contact.ContactPhoneId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("sort_order", contact.SortOrder.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // The enum is cast to int, so its numeric value is written, not its name.
                writer.WriteAttributeString("call_dialer_ind", ((int)contact.ContactCallDailerInd).ToString(System.Globalization.CultureInfo.InvariantCulture));
                // A bool formats as "True" or "False". A contact marked for deletion yields
                // delete_ind="True".
                writer.WriteAttributeString("delete_ind", contact.DeleteInd.ToString(System.Globalization.CultureInfo.InvariantCulture));

                // Closes one Phone element, giving for example <Phone rel_id="3" ...
                // call_dialer_ind="1" delete_ind="False" /> inside Contact.
                writer.WriteEndElement();
            }
            // </Contact>
            writer.WriteEndElement();
            writer.WriteEndDocument();
            // Close flushes buffered output into the StringBuilder, so it must run before
            // output.ToString().
            writer.Close();
            return output.ToString();
        }

        /// <summary>
        /// Generate Xml for Emergency Email save
        /// </summary>
        /// <returns></returns>
        private static string GenerateEmergencyContactEmailXml(List<EmergencyContact> contacts)
        {
            StringBuilder output = new StringBuilder();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;

            XmlWriter writer = XmlWriter.Create(output, settings);

            // <Contact>
            writer.WriteStartDocument();
            writer.WriteStartElement("Contact");

            foreach (EmergencyContact contact in contacts)
            {
                // Write Email within Contact Element
                writer.WriteStartElement("Email");
                
                // The layout matches the phone builder, minus the phone fields, with email and
                // contact_email_id added.
                writer.WriteAttributeString("rel_id", contact.RelationshipId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("rel_user_id", contact.RelationshipUserId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("rel_description", contact.Relationship.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("user_contact_id", contact.UserContactId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("contact_id", contact.ContactId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("firstname", contact.FirstName.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("lastname", contact.LastName.ToString(System.Globalization.CultureInfo.InvariantCulture));
                // Email must be non-null for every contact, or ToString throws
                // NullReferenceException.
                writer.WriteAttributeString("email", contact.Email.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("contact_email_id", contact.ContactEmailId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("sort_order", contact.SortOrder.ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("call_dialer_ind", ((int)contact.ContactCallDailerInd).ToString(System.Globalization.CultureInfo.InvariantCulture));
                writer.WriteAttributeString("delete_ind", contact.DeleteInd.ToString(System.Globalization.CultureInfo.InvariantCulture));

                writer.WriteEndElement();
            }
            // </Contact>
            writer.WriteEndElement();
            writer.WriteEndDocument();
            // As in the phone builder, closing the writer first ensures the StringBuilder holds
            // the complete XML.
            writer.Close();
            return output.ToString();
        }
        #endregion private methods
    }
}
