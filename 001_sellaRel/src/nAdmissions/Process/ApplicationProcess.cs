/*
 * Turns a reviewed online application into database changes. The chosen relationships and
 * anomalies are written as two XML strings and sent in one ApplicationProcessSave call. The values
 * that call returns are then walked by position to place uploaded photos: the user photo goes to
 * the returned user id through User.UpdateUserPhoto, and the family photo goes to the returned
 * prospect instance through Prospect.ProcessSinglePhoto. Each photo is copied to temp first and
 * deleted from temp afterwards. Both ProcessCandidateApplication overloads follow this path, and
 * both read the Relationships and Anomalies lists, school_id and a user id field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using quateBex;
using sellaRel.nBlExceptions;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;
using System.Globalization;
using System.Web;
using System.Xml.Linq;
using sellaRel.nMedia;
using sellaRel.nUserManagement;
using clEnum.nProcessAnomaly;
using ProcessAnomaly = clEnum.nProcessAnomaly.ProcessAnomaly;

namespace sellaRel.nAdmissions.Process
{
  /// <summary>
  /// KnownType lets DataContractSerializer accept CandidateRelationships and ProcessAnomaly objects
  /// inside the two lists below.
  /// </summary>
  [DataContract]
  [KnownType(typeof(CandidateRelationships))]
  [KnownType(typeof(ProcessAnomaly))]
  public class ApplicationProcess : BaseObj
  {
    // anomaly update fields masks
    public const uint ChangedUser = 1 << 0;
    /// <summary>
    /// Bit flags tested against CandidateRelationships.Changed in GenerateRelXML: user 1, phone 2,
    /// address 4. A Changed value of 6 asks for phone and address elements but no user element.
    /// </summary>
    public const uint ChangedPhone = 1 << 1;
    public const uint ChangedAddress = 1 << 2;

    public ApplicationProcess() : base()
    {
      _useFieldsToNull = true; // force null to set null in DB!!! uses _fieldsToNull set in init script during create
    }

    [JsonProperty(TypeNameHandling = TypeNameHandling.Objects), DALSubInfo(typeof(CandidateRelationships))]
    [DataMember]
    public List<CandidateRelationships> Relationships { get; set; }
    [JsonProperty(TypeNameHandling = TypeNameHandling.Objects), DALSubInfo(typeof(ProcessAnomaly))]
    [DataMember]
    public List<ProcessAnomaly> Anomalies { get; set; }


    /// <summary>
    /// Processes an online form application
    /// </summary>
    /// <param name="appId"></param>
    /// <param name="loggedInUserId"></param>
    /// <param name="overrideMask"></param>
    public void ProcessCandidateApplication(int appId, int loggedInUserId, int? overrideMask)
    {
      // Set again here because DataContractSerializer does not run constructors, so a deserialized
      // instance would not get the constructor's setting.
      _useFieldsToNull = true; // force null to set null in DB!!! uses _fieldsToNull set in init script during create

      try
      {
        // One provider call saves relationships and anomalies together, with master_user_id as the
        // acting user and overrideMask passed as given, null included. The call returns a
        // positional list that the loop below reads.
        List<object> selected = DbProviderFactory.GetDbProvider(
          school_id.Value).ApplicationProcessSave(
            FormProcess.GenerateRelXML(Relationships),
            GenerateAnomalyXML(Anomalies),
            master_user_id.Value,
            appId,
            overrideMask);

        // process returns
        int pi = 0; // position marker:
        //  0 = user id
        //  1 = user photo
        //  2 = prospect instance id
        //  3 = family photo
        int? familyId = 0,
          familyPhoto = 0;
        // Positions 1 and 3 hold photo file names; the value of pi when the photo is handled
        // decides where it goes.
        List<int> photoKeys = new List<int>() { 1, 3 }; // keep track of which keys to process images for
        string photo = null;
        // The order of the returned list matters. Ids at positions 0 and 2 are read in earlier
        // passes than the photos at 1 and 3, so when the photo at 1 is handled familyId already
        // holds the value from 0, and the photo at 3 sees familyPhoto from 2. A shorter list
        // simply handles fewer photos.
        foreach (object item in selected)
        {
          if (pi == 0)
          {
            if (item != null)
              familyId = Convert.ToInt32(item);
          }
          else if (photoKeys.Contains(pi))
          {
            // An empty string counts as no photo, so photo stays null and no file is moved for
            // that position.
            if ((item != null) && !string.IsNullOrEmpty(item.ToString()))
              photo = item.ToString();
          }
          else if (pi == 2)
          {
            if (item != null)
              familyPhoto = Convert.ToInt32(item);
          }

          // photo is non-null only in the same pass it was read, because it is reset at the end of
          // this block, so this block runs only at pi 1 or 3.
          if (photo != null)
          {
            // copy photo to temp dir
            clFileUtils.nLocal.cFile localFiles = new clFileUtils.nLocal.cFile(school_id.Value, loggedInUserId);
            // Both photo kinds are taken from the application form's attachment folder into temp
            // before they are recorded.
            string localPath = nOnlineForm.OnlineForm.GetAttachmentFolder((int)cEnum.OnlineFormType.Application, false);
            localFiles.MoveToTemp(photo, localPath);

            // Position 1: the photo becomes the profile photo of the user whose id came back at
            // position 0, with its URL under /ftpimages/pdTemp/.
            if (pi == 1)
            {
              nMedia.PhotoItem pItem = new nMedia.PhotoItem()
              {
                large_filename = photo,
                large_filename_URL = "/ftpimages/pdTemp/" + photo
              };
              nUserManagement.User u = new nUserManagement.User()
              {
                user_id = familyId,
                school_id = school_id.Value
              };
              u.profile_photo = pItem;
              u.UpdateUserPhoto(loggedInUserId, (int?)ProcessAction.Process);
            }
            else // process into prospect record instead
            {
              // The image is really family photo
              AdmissionPhotoItem photoItem = new AdmissionPhotoItem()
              {
                large_filename = photo
              };
              // An empty item stands in for the existing photo. The new photo is set on
              // FamilyPhotoNew and also passed as an argument, and familyPhoto from position 2
              // serves as the ProspectInstanceId.
              AdmissionPhotoItem existingPhoto = new AdmissionPhotoItem();
              Prospect tempP = new Prospect()
              {
                ProspectInstanceId = familyPhoto,
                school_id = school_id.Value
              };
              tempP.FamilyPhotoNew = photoItem;
              tempP.ProcessSinglePhoto(last_modify_user_id.Value, existingPhoto, photoItem);
            }

            // remove file from temp location once processed
            localFiles.DeleteFromTemp(photo);
            // Clearing photo keeps later passes from handling the same file again.
            photo = null;
          }
          pi++;
        }
      }
      catch(Exception ex)
      {
        sellaRel.nBlExceptions.cBLException bemail;
        // Database messages about a deleted ethnicity or religion type become a cBLException with
        // ExceptionCode.DALException, worded to say the field will be blank. The match is a
        // Contains test on the message text, so any change in that wording stops the match.
        if (ex.Message.Contains("The ethnicity type entered on the application has been administratively deleted"))
        {
          bemail = new sellaRel.nBlExceptions.cBLException("The ethnicity type entered on the application has been administratively deleted. Upon processing this field will be blank.", sellaRel.nBlExceptions.ExceptionCode.DALException);
          throw bemail;
        }
        if (ex.Message.Contains("The religion type entered on the application has been administratively deleted"))
        {
          bemail = new sellaRel.nBlExceptions.cBLException("The religion type entered on the application has been administratively deleted. Upon processing this field will be blank.", sellaRel.nBlExceptions.ExceptionCode.DALException);
          throw bemail;
        }
        // Any other error is rethrown with throw; so its original stack trace is kept.
        throw;
      }
    }

    /// <summary>
    /// Generates the anomaly XML.
    /// </summary>
    /// <param name="anomalies">The anomalies.</param>
    /// <returns></returns>
    private static string GenerateAnomalyXML(List<ProcessAnomaly> anomalies)
    {
      // initial element creation
      System.Xml.Linq.XElement xmlOut = new System.Xml.Linq.XElement("anomaly");

      // Records
      // tests element (1)
      // connections element (2,3)
      // schools element (4,5)
      // prospect element (6 - 15)

      List<int> prospectFields = new List<int>() { 6, 7, 8, 9, 10, 11, 13, 14, 15 }; // Anomaly Types for prospect

      System.Xml.Linq.XElement record;

      // Each anomaly becomes at most one child of <anomaly>, named prospect, tests, schools or
      // connections by its type. Prospect-type rows are written when Changed is 1 or AnomInd is 0;
      // the other kinds when AnomInd is 0 or Selected is 1. A type outside every branch adds
      // nothing, and an empty list yields just <anomaly />.
      foreach (ProcessAnomaly anom in anomalies)
      {
        if (prospectFields.Contains((int)anom.AnomalyType))
        {
          if (anom.Changed == 1 || anom.AnomInd == 0)
          {
            // add prospect and user info records
            record = new System.Xml.Linq.XElement("prospect");
            // Numbers use the invariant culture so the XML does not depend on the server locale. A
            // null AppData leaves app_data off, since XElement.SetAttributeValue with null removes
            // the attribute.
            record.SetAttributeValue("anomaly_type", ((int)anom.AnomalyType).ToString(System.Globalization.CultureInfo.InvariantCulture));
            record.SetAttributeValue("anom_ind", ((int)anom.AnomInd).ToString(System.Globalization.CultureInfo.InvariantCulture));
            record.SetAttributeValue("app_data", anom.AppData);
            if (anom.AppId != null)
              record.SetAttributeValue("app_id", ((int)anom.AppId).ToString(System.Globalization.CultureInfo.InvariantCulture));

            // Prospect elements carry no label or group_id, unlike the other three kinds.
            xmlOut.Add(record);
          }
        }
        else if ( anom.AnomalyType == (byte)AnomalyTypes.Tests)
        {
          // For example, an unselected test anomaly with AnomInd 1 is dropped, while the same
          // anomaly with Selected 1 is written.
          if (anom.AnomInd == 0 || anom.Selected == 1)
          {
            // add test records
            record = new System.Xml.Linq.XElement("tests");
            record.SetAttributeValue("anomaly_type", ((int)anom.AnomalyType).ToString(System.Globalization.CultureInfo.InvariantCulture));
            record.SetAttributeValue("anom_ind", ((int)anom.AnomInd).ToString(System.Globalization.CultureInfo.InvariantCulture));
            record.SetAttributeValue("label", (string)anom.Label);
            record.SetAttributeValue("app_data", anom.AppData);
            if (anom.AppId != null)
              record.SetAttributeValue("app_id", ((int)anom.AppId).ToString(System.Globalization.CultureInfo.InvariantCulture));
            // GroupId is passed as an object, so a null value leaves group_id off the element.
            record.SetAttributeValue("group_id", anom.GroupId);
            xmlOut.Add(record);
          }
        }
        // schools
        else if (anom.AnomalyType == (byte)AnomalyTypes.Schools || anom.AnomalyType == (byte)AnomalyTypes.Degrees) // (4,5)
        {
          if (anom.AnomInd == 0 || anom.Selected == 1)
          {
            // add school records
            record = new System.Xml.Linq.XElement("schools");
            record.SetAttributeValue("anomaly_type", ((int)anom.AnomalyType).ToString(System.Globalization.CultureInfo.InvariantCulture));
            record.SetAttributeValue("anom_ind", ((int)anom.AnomInd).ToString(System.Globalization.CultureInfo.InvariantCulture));
            record.SetAttributeValue("label", (string)anom.Label);
            record.SetAttributeValue("app_data", anom.AppData);
            if (anom.AppId != null)
              record.SetAttributeValue("app_id", ((int)anom.AppId).ToString(System.Globalization.CultureInfo.InvariantCulture));
            record.SetAttributeValue("group_id", anom.GroupId);
            xmlOut.Add(record);
          }
        }
        // connections siblings and children (2,3)
        else if (anom.AnomalyType == (byte)AnomalyTypes.Siblings || anom.AnomalyType == (byte)AnomalyTypes.Children)
        {
          if (anom.AnomInd == 0 || anom.Selected == 1)
          {
            // add connection records
            record = new System.Xml.Linq.XElement("connections");
            record.SetAttributeValue("anomaly_type", ((int)anom.AnomalyType).ToString(System.Globalization.CultureInfo.InvariantCulture));
            record.SetAttributeValue("anom_ind", ((int)anom.AnomInd).ToString(System.Globalization.CultureInfo.InvariantCulture));
            record.SetAttributeValue("label", (string)anom.Label);
            record.SetAttributeValue("app_data", anom.AppData);
            if (anom.AppId != null)
              record.SetAttributeValue("app_id", ((int)anom.AppId).ToString(System.Globalization.CultureInfo.InvariantCulture));
            record.SetAttributeValue("group_id", anom.GroupId);
            xmlOut.Add(record);
          }

        }
      }
      // Returned as a string for the provider call.
      return xmlOut.ToString();
    }    

      // Members that only ApplicationProcess.2.cs had (that copy stays out of the build).
        public void ProcessCandidateApplication(int appId, int loggedInUserId)
        {
            // Returns without touching the database when both lists are empty. If only one list
            // has items, the other still goes out as an empty root element.
            if (Relationships.Count <= 0 && Anomalies.Count <= 0)
                return;

            _useFieldsToNull = true;

            // The save is logged as an Update before the provider call, so the entry exists even
            // if the save then fails.
            cLogger.LogBLAction(school_id.Value, last_modify_user_id.Value, "ApplicationProcessSave",
                clEnum.cEnum.ActionType.Update);

            // The provider is cast to IDbDataProviderForAdmissions and called without an override
            // mask, with last_modify_user_id as the acting user. The returned list has the same
            // positional layout as in the other overload.
            List<object> res =
                ((IDbDataProviderForAdmissions) DbProviderFactory.GetDbProvider(school_id.Value))
                    .ApplicationProcessSave(GenerateRelXML(Relationships), GenerateAnomalyXML(Anomalies),
                        last_modify_user_id.Value, appId);

            int? userId = 0;
            int? appformId = 0;
            // Positions 0 and 2 carry ids; positions 1 and 3, listed below, carry file names.
            const int fieldIndexForUserId = 0;
            const int fieldIndexForAppformId = 2;
            // List of file names that need to be handled
            List<int> indexesForFilesTobeMoved = new List<int> {1, 3};
            string fileName = null;



            int j = 0;
            // As in the other overload, the id at 0 is read before the photo at 1 needs it, and
            // the id at 2 before the photo at 3.
            foreach (object item in res)
            {
                if (j == fieldIndexForUserId)
                {
                    if (item != null)
                        userId = Convert.ToInt32(item);
                }
                else if (indexesForFilesTobeMoved.Contains(j))
                {
                    if (item != null && !string.IsNullOrEmpty(item.ToString()))
                        fileName = item.ToString();
                }
                else if (j == fieldIndexForAppformId)
                {
                    if (item != null)
                        appformId = Convert.ToInt32(item);
                }



                if (fileName != null)
                {
                    // We now need to move the file from local temp folder to the cDN
                    clFileUtils.nLocal.cFile clFile = new clFileUtils.nLocal.cFile(school_id.Value, loggedInUserId);
                    // Files for this path are taken from the admissions\onlineapp folder into temp
                    // before the user or prospect update.
                    string ftptemp = @"admissions\onlineapp";
                    clFile.MoveToTemp(fileName, ftptemp);
                    // Position 1 sets the user's profile photo. Any other position reaching here
                    // is 3, which stores a family photo on the prospect whose id came back at
                    // position 2.
                    if (j == 1)
                    {
                        var item1 = new PhotoItem
                        {
                            large_filename = fileName,
                            large_filename_URL = "/ftpimages/pdTemp/" + fileName
                        };
                        var user = new User
                        {
                            user_id = userId,
                            school_id = school_id.Value,
                            profile_photo = item1
                        };
                        user.UpdateUserPhoto(loggedInUserId, (int)ProcessAction.Process);
                    }
                    else
                    {
                        var photoItem = new AdmissionPhotoItem {large_filename = fileName};
                        var smallItem = new AdmissionPhotoItem();
                        var pro = new Prospect
                        {
                            ProspectInstanceId = appformId,
                            school_id = school_id.Value,
                            FamilyPhotoNew = photoItem
                        };

                        // An empty item is passed as the existing photo, and the new file name is
                        // both FamilyPhotoNew and the argument.
                        pro.ProcessSinglePhoto(last_modify_user_id.Value, smallItem, photoItem);
                    }

                    // We are done uploading the file to CDN, remove it from local store.
                    clFile.DeleteFromTemp(fileName);
                    // Reset so the next pass does not move the same file again.
                    fileName = null;
                }
                j++;
            }
        }
        /// <summary>
        /// Builds the &lt;rel&gt; XML sent with the save. Each relationship that is selected, or
        /// whose Attribute contains "REL_", becomes one &lt;i&gt; element with its ids and
        /// attribute. User, phone and address children are added according to the Changed bit
        /// flags.
        /// </summary>
        private static string GenerateRelXML(List<CandidateRelationships> candidateRels)
        {
            var xRoot = new XElement("rel");

            foreach (CandidateRelationships relMapObj in candidateRels)
            {
                // When Selected equals 1f, Attribute is not read. Otherwise a relationship whose
                // Attribute contains "REL_" is still sent even though it is unselected.
                if (relMapObj.Selected == 1f || relMapObj.Attribute.Contains("REL_"))
                {
                    XElement xParent = new XElement("i");
                    // rel_ind is always written; rel_id, ordinal and user_id appear only when they
                    // have values.
                    xParent.SetAttributeValue("rel_ind", relMapObj.RelInd.ToString(CultureInfo.InvariantCulture));
                    // Relationship ID is NULL only if NA option is selected
                    if (relMapObj.RelId != null)
                        xParent.SetAttributeValue("rel_id",
                            relMapObj.RelId.Value.ToString(CultureInfo.InvariantCulture));
                    if (relMapObj.Ordinal != null)
                        xParent.SetAttributeValue("ordinal",
                            relMapObj.Ordinal.Value.ToString(CultureInfo.InvariantCulture));
                    if (relMapObj.RelUserId != null)
                        xParent.SetAttributeValue("user_id",
                            relMapObj.RelUserId.Value.ToString(CultureInfo.InvariantCulture));
                    xParent.SetAttributeValue("attribute", relMapObj.Attribute);

                    // Changed is read as a mask of the constants above; for example, 3 adds user
                    // and phone children. The > 0 check keeps a negative value away from
                    // Convert.ToUInt32, which would throw OverflowException.
                    if (relMapObj.Changed > 0)
                    {
                        // Person details have changed
                        if ((Convert.ToUInt32(relMapObj.Changed) & ChangedUser) == ChangedUser)
                        {
                            XElement rel = new XElement("user");
                            if (relMapObj.RelUserId != null)
                                rel.SetAttributeValue("user_id",
                                    relMapObj.RelUserId.Value.ToString(CultureInfo.InvariantCulture));
                            rel.SetAttributeValue("firstname", relMapObj.Firstname);
                            rel.SetAttributeValue("lastname", relMapObj.Lastname);
                            rel.SetAttributeValue("email", relMapObj.ContactInfo.EMail);

                            xParent.Add(rel);
                        }

                        // User's Home phone number changed
                        if ((Convert.ToUInt32(relMapObj.Changed) & ChangedPhone) == ChangedPhone)
                        {
                            XElement rel = new XElement("phone");
                            // Only a positive HPhoneId is written; a null or zero id leaves
                            // hphone_id off, while home_phone is sent regardless.
                            if (relMapObj.ContactInfo.HPhoneId > 0 && relMapObj.ContactInfo.HPhoneId != null)
                                rel.SetAttributeValue("hphone_id",
                                    relMapObj.ContactInfo.HPhoneId.Value.ToString(CultureInfo.InvariantCulture));
                            rel.SetAttributeValue("home_phone", relMapObj.ContactInfo.HomePhone);

                            xParent.Add(rel);
                        }

                        // User's address changed
                        if ((Convert.ToUInt32(relMapObj.Changed) & ChangedAddress) == ChangedAddress)
                        {
                            XElement rel = new XElement("address");
                            // Only a positive AddressId is written; the address lines, city,
                            // state, province, zip, country and region follow in every case.
                            if (relMapObj.ContactInfo.AddressId > 0 && relMapObj.ContactInfo.AddressId != null)
                                rel.SetAttributeValue("address_id",
                                    relMapObj.ContactInfo.AddressId.Value.ToString(CultureInfo.InvariantCulture));
                            rel.SetAttributeValue("addressline1", relMapObj.ContactInfo.AddressLine1);
                            rel.SetAttributeValue("addressline2", relMapObj.ContactInfo.AddressLine2);
                            rel.SetAttributeValue("addressline3", relMapObj.ContactInfo.AddressLine3);
                            rel.SetAttributeValue("city", relMapObj.ContactInfo.City);
                            rel.SetAttributeValue("state", relMapObj.ContactInfo.State);
                            rel.SetAttributeValue("province", relMapObj.ContactInfo.Province);
                            rel.SetAttributeValue("zip", relMapObj.ContactInfo.Zip);
                            rel.SetAttributeValue("country", relMapObj.ContactInfo.Country);
                            rel.SetAttributeValue("region", relMapObj.ContactInfo.Region);

                            xParent.Add(rel);
                        }
                    }

                    // Unselected relationships without "REL_" never reach here, so they are absent
                    // from the XML.
                    xRoot.Add(xParent);
                }
            }
            return xRoot.ToString();
        }
  }
}
