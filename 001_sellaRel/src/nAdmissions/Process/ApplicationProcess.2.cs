/*
 * Saves a candidate's application review in one provider call, then finishes the photo uploads
 * that the call reports back. The relationship and anomaly lists become two XML strings through
 * the static generators. Those strings go to ApplicationProcessSave with the modifying user and
 * application id, and the returned row is read by position. Positions 0 and 2 carry ids that
 * positions 1 and 3 need, so the loop depends on each id arriving before its file name. The three
 * Changed constants are bit flags the relationship serializer tests to decide which nested detail
 * elements to emit.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using System.Web;
using System.Xml.Linq;
using sellaRel.nMedia;
using sellaRel.nUserManagement;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum.nProcessAnomaly;
using Newtonsoft.Json;
using ProcessAnomaly = clEnum.nProcessAnomaly.ProcessAnomaly;

#endregion

namespace sellaRel.nAdmissions.Process
{
// ReSharper disable once InconsistentNaming
    [KnownType(typeof (ProcessAnomaly))]
    [KnownType(typeof (CandidateRelationships))]
    public class ApplicationProcess : BaseObj
    {
        #region Constructors

        /// <summary>
        /// Sets the inherited _useFieldsToNull flag on every new instance;
        /// ProcessCandidateApplication sets it again just before saving, so it holds even if it was
        /// changed in between.
        /// </summary>
        public ApplicationProcess()
        {
            _useFieldsToNull = true;
        }

        #endregion

        #region Constants

        /// <summary>
        /// Bit flags tested against CandidateRelationships.Changed, and they combine: Changed = 6
        /// means phone (2) and address (4) changed but not the person (1).
        /// </summary>
        public const uint ChangedUser = (uint) 1;
        public const uint ChangedPhone = (uint) 2;
        public const uint ChangedAddress = (uint) 4;

        #endregion



        #region Class Properties

        /// <summary>
        /// No initializer, so this stays null until the setter or a deserializer assigns a list.
        /// </summary>
        private List<CandidateRelationships> relationships;

        /// <summary>
        /// Exposed to both DataContract and Json.NET serialization; ProcessCandidateApplication
        /// sends its qualifying entries through GenerateRelXML.
        /// </summary>
        [DALSubInfo(typeof (CandidateRelationships))]
        [DataMember]
        [JsonProperty]
        public List<CandidateRelationships> Relationships
        {
            get { return relationships; }
            set { relationships = value; }
        }

        private List<ProcessAnomaly> anomalies;

        /// <summary>
        /// Serialized the same way as Relationships; GenerateAnomalyXML turns its entries into the
        /// anomaly XML sent on save.
        /// </summary>
        [DALSubInfo(typeof (ProcessAnomaly))]
        [JsonProperty]
        [DataMember]
        public List<ProcessAnomaly> Anomalies
        {
            get { return anomalies; }
            set { anomalies = value; }
        }

        #endregion

        /// <summary>
        /// Both lists must be non-null before calling, since their Count is read first. Nothing is
        /// logged or saved when both are empty; if either has items, both are serialized and saved
        /// together. The log, the save and the prospect photo use last_modify_user_id, which, like
        /// school_id, must have a value; loggedInUserId is used only for the file object and the
        /// user photo update.
        /// </summary>
        public void ProcessCandidateApplication(int appId, int loggedInUserId)
        {
            if (Relationships.Count <= 0 && Anomalies.Count <= 0)
                return;

            _useFieldsToNull = true;

            cLogger.LogBLAction(school_id.Value, last_modify_user_id.Value, "ApplicationProcessSave",
                clEnum.cEnum.ActionType.Update);

            // The returned row is read by position: 0 is the user id, 1 a file name for that
            // user's photo, 2 the application form id and 3 a file name for a prospect photo; any
            // later positions are ignored.
            List<object> res =
                ((IDbDataProviderForAdmissions) DbProviderFactory.GetDbProvider(school_id.Value))
                    .ApplicationProcessSave(GenerateRelXML(Relationships), GenerateAnomalyXML(Anomalies),
                        last_modify_user_id.Value, appId);

            // These start at 0 rather than null, so a missing id is passed on as 0 if its file
            // still has to be handled.
            int? userId = 0;
            int? appformId = 0;
            const int fieldIndexForUserId = 0;
            const int fieldIndexForAppformId = 2;
            // List of file names that need to be handled
            List<int> indexesForFilesTobeMoved = new List<int> {1, 3};
            // Holds at most one pending file name; it is set at position 1 or 3 and cleared after
            // that file is handled in the same pass.
            string fileName = null;



            // j tracks the position in res and is advanced at the end of every pass, even when
            // nothing is read.
            int j = 0;
            foreach (object item in res)
            {
                if (j == fieldIndexForUserId)
                {
                    if (item != null)
                        userId = Convert.ToInt32(item);
                }
                else if (indexesForFilesTobeMoved.Contains(j))
                {
                    // Null or empty names are skipped, so no file work happens for that position.
                    if (item != null && !string.IsNullOrEmpty(item.ToString()))
                        fileName = item.ToString();
                }
                else if (j == fieldIndexForAppformId)
                {
                    if (item != null)
                        appformId = Convert.ToInt32(item);
                }



                // This runs only in a pass that just set fileName. Position 1 therefore uses
                // userId from position 0, and position 3 uses appformId from position 2; ids
                // placed after their file name would still be 0 here.
                if (fileName != null)
                {
                    // We now need to move the file from local temp folder to the cDN
                    clFileUtils.nLocal.cFile clFile = new clFileUtils.nLocal.cFile(school_id.Value, loggedInUserId);
                    string ftptemp = @"admissions\onlineapp";
                    // The file is moved before the photo objects are built, and the same name is
                    // used for whichever update follows.
                    clFile.MoveToTemp(fileName, ftptemp);
                    // Position 1 updates the applicant user's profile photo; position 3, the only
                    // other position that sets a file name, goes to the prospect instance as
                    // FamilyPhotoNew.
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
                        user.UpdateUserPhoto(loggedInUserId, 53116);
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

                        pro.ProcessSinglePhoto(last_modify_user_id.Value, smallItem, photoItem);
                    }

                    // We are done uploading the file to CDN, remove it from local store.
                    clFile.DeleteFromTemp(fileName);
                    // The reset gives the next position no pending file; without it, the name from
                    // position 1 would be processed again at position 2.
                    fileName = null;
                }
                j++;
            }
        }



        /// <summary>
        /// Builds a root rel element with one i child for each entry that is selected (Selected
        /// equal to 1) or whose Attribute contains "REL_"; all other entries are left out. Numbers
        /// are written with the invariant culture. Every entry needs a non-null Attribute, and one
        /// with Changed set needs a non-null ContactInfo. An empty list returns just the root
        /// element.
        /// </summary>
        private static string GenerateRelXML(List<CandidateRelationships> candidateRels)
        {
            var xRoot = new XElement("rel");

            foreach (CandidateRelationships relMapObj in candidateRels)
            {
                if (relMapObj.Selected == 1f || relMapObj.Attribute.Contains("REL_"))
                {
                    XElement xParent = new XElement("i");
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

                    // Changed is a bit mask over the class constants, and each set bit adds one
                    // child. Example: Changed = 5 gives 5 & 1 = 1 and 5 & 4 = 4, so user and
                    // address are added, while 5 & 2 = 0 skips phone.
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
                            // A null or non-positive id leaves hphone_id off, because a lifted
                            // comparison with null is false; home_phone is still set.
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
                            // The same rule as the phone id applies: address_id is written only
                            // for a positive id, so a new address is sent without one.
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

                    xRoot.Add(xParent);
                }
            }
            return xRoot.ToString();
        }

        /// <summary>
        /// Builds a root anomaly element and gives each anomaly a child element chosen by
        /// AnomalyType: prospect for 6–11 and 13–15, tests for 1, connections for 2 and 3, schools
        /// for 4 and 5. Any other type, such as 0 or 12, is dropped. An empty list returns just the
        /// root.
        /// </summary>
        private static string GenerateAnomalyXML(List<ProcessAnomaly> anomalies)
        {
            XElement xRoot = new XElement("anomaly");

            XElement xParent;
            List<int> prospectRelatedAnom = new List<int> {6, 7, 8, 9, 10, 11, 13, 14, 15};
            foreach (ProcessAnomaly anom in anomalies)
            {
                // Prospect entries are sent when Changed is 1 or AnomInd is 0, whatever Selected
                // holds, and they carry no label or group_id.
                if (prospectRelatedAnom.Contains(anom.AnomalyType))
                {
                    // For additional fields that are added in the Inquiry Profile,
                    // send details only if
                    // 1. It is a fresh update
                    // 2. High school Geocode
                    if (anom.Changed == 1 || anom.AnomInd == 0)
                    {
                        xParent = new XElement("prospect");
                        xParent.SetAttributeValue("anomaly_type",
                            anom.AnomalyType.ToString(CultureInfo.InvariantCulture));
                        xParent.SetAttributeValue("anom_ind", anom.AnomInd.ToString(CultureInfo.InvariantCulture));
                        xParent.SetAttributeValue("app_data", anom.AppData);
                        if(anom.AppId != null)
                            xParent.SetAttributeValue("app_id", anom.AppId.Value.ToString(CultureInfo.InvariantCulture));
                        xRoot.Add(xParent);
                    }
                }
                else if (anom.AnomalyType == 1)
                {
                    // Send details if it is selected
                    if (anom.AnomInd == 0 || anom.Selected == 1)
                    {
                        xParent = new XElement("tests");
                        xParent.SetAttributeValue("anomaly_type",
                            anom.AnomalyType.ToString(CultureInfo.InvariantCulture));
                        xParent.SetAttributeValue("anom_ind", anom.AnomInd.ToString(CultureInfo.InvariantCulture));
                        xParent.SetAttributeValue("label", anom.Label);
                        xParent.SetAttributeValue("app_data", anom.AppData.ToString(CultureInfo.InvariantCulture));
                        if(anom.AppId != null)
                            xParent.SetAttributeValue("app_id", anom.AppId.Value.ToString(CultureInfo.InvariantCulture));
                        xParent.SetAttributeValue("group_id", anom.GroupId);
                        xRoot.Add(xParent);
                    }
                }
                else if (anom.AnomalyType == 4 || anom.AnomalyType == 5)
                {
                    // Send details if it is selected
                    if (anom.AnomInd == 0 || anom.Selected == 1)
                    {
                        xParent = new XElement("schools");
                        xParent.SetAttributeValue("anomaly_type",
                            anom.AnomalyType.ToString(CultureInfo.InvariantCulture));
                        xParent.SetAttributeValue("anom_ind", anom.AnomInd.ToString(CultureInfo.InvariantCulture));
                        xParent.SetAttributeValue("label", anom.Label);
                        xParent.SetAttributeValue("app_data", anom.AppData.ToString(CultureInfo.InvariantCulture));
                        if(anom.AppId != null)
                            xParent.SetAttributeValue("app_id", anom.AppId.Value.ToString(CultureInfo.InvariantCulture));
                        xParent.SetAttributeValue("group_id", anom.GroupId);
                        xRoot.Add(xParent);
                    }
                }
                else if (anom.AnomalyType == 2 || anom.AnomalyType == 3)
                {
                    // Send details if it is selected
                    if (anom.AnomInd == 0 || anom.Selected == 1)
                    {
                        xParent = new XElement("connections");
                        xParent.SetAttributeValue("anomaly_type",
                            anom.AnomalyType.ToString(CultureInfo.InvariantCulture));
                        xParent.SetAttributeValue("anom_ind", anom.AnomInd.ToString(CultureInfo.InvariantCulture));
                        xParent.SetAttributeValue("label", anom.Label);
                        xParent.SetAttributeValue("app_data", anom.AppData.ToString(CultureInfo.InvariantCulture));
                        if(anom.AppId != null)
                            xParent.SetAttributeValue("app_id", anom.AppId.Value.ToString(CultureInfo.InvariantCulture));
                        xParent.SetAttributeValue("group_id", anom.GroupId);
                        xRoot.Add(xParent);
                    }
                }
            }
            return xRoot.ToString();
        }
    }
}
