using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using quateBex;
using sellaRel.nBlExceptions;
using quateBex.nBusObjInterfaces.nAdmissions;
using quateBex.nDalInterfaces;
using Newtonsoft.Json;

namespace sellaRel.nAdmissions.Process
{
  [DataContract]
  [KnownType(typeof(CandidateRelationships))]
  [KnownType(typeof(ProcessAnomaly))]
  public class ApplicationProcess : BaseObj
  {
    // anomaly update fields masks
    public const uint ChangedUser = 1 << 0;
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
      _useFieldsToNull = true; // force null to set null in DB!!! uses _fieldsToNull set in init script during create

      try
      {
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
        List<int> photoKeys = new List<int>() { 1, 3 }; // keep track of which keys to process images for
        string photo = null;
        foreach (object item in selected)
        {
          if (pi == 0)
          {
            if (item != null)
              familyId = Convert.ToInt32(item);
          }
          else if (photoKeys.Contains(pi))
          {
            if ((item != null) && !string.IsNullOrEmpty(item.ToString()))
              photo = item.ToString();
          }
          else if (pi == 2)
          {
            if (item != null)
              familyPhoto = Convert.ToInt32(item);
          }

          if (photo != null)
          {
            // copy photo to temp dir
            clFileUtils.nLocal.cFile localFiles = new clFileUtils.nLocal.cFile(school_id.Value, loggedInUserId);
            string localPath = nOnlineForm.OnlineForm.GetAttachmentFolder((uint)AppTypes.Application, false);
            localFiles.MoveToTemp(photo, localPath);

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
            photo = null;
          }
          pi++;
        }
      }
      catch(Exception ex)
      {
        sellaRel.nBlExceptions.cBLException bemail;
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

      foreach (ProcessAnomaly anom in anomalies)
      {
        if (prospectFields.Contains((int)anom.AnomalyType))
        {
          if (anom.Changed == 1 || anom.AnomInd == 0)
          {
            // add prospect and user info records
            record = new System.Xml.Linq.XElement("prospect");
            record.SetAttributeValue("anomaly_type", ((int)anom.AnomalyType).ToString(System.Globalization.CultureInfo.InvariantCulture));
            record.SetAttributeValue("anom_ind", ((int)anom.AnomInd).ToString(System.Globalization.CultureInfo.InvariantCulture));
            record.SetAttributeValue("app_data", anom.AppData);
            if (anom.AppId != null)
              record.SetAttributeValue("app_id", ((int)anom.AppId).ToString(System.Globalization.CultureInfo.InvariantCulture));

            xmlOut.Add(record);
          }
        }
        else if ( anom.AnomalyType == (byte)AnomalyTypes.Tests)
        {
          if (anom.AnomInd == 0 || anom.Selected == 1)
          {
            // add test records
            record = new System.Xml.Linq.XElement("tests");
            record.SetAttributeValue("anomaly_type", ((int)anom.AnomalyType).ToString(System.Globalization.CultureInfo.InvariantCulture));
            record.SetAttributeValue("anom_ind", ((int)anom.AnomInd).ToString(System.Globalization.CultureInfo.InvariantCulture));
            record.SetAttributeValue("label", (string)anom.Label);
            record.SetAttributeValue("app_data", ((int)anom.AppData).ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (anom.AppId != null)
              record.SetAttributeValue("app_id", ((int)anom.AppId).ToString(System.Globalization.CultureInfo.InvariantCulture));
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
            record.SetAttributeValue("app_data", ((int)anom.AppData).ToString(System.Globalization.CultureInfo.InvariantCulture));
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
            record.SetAttributeValue("app_data", ((int)anom.AppData).ToString(System.Globalization.CultureInfo.InvariantCulture));
            if (anom.AppId != null)
              record.SetAttributeValue("app_id", ((int)anom.AppId).ToString(System.Globalization.CultureInfo.InvariantCulture));
            record.SetAttributeValue("group_id", anom.GroupId);
            xmlOut.Add(record);
          }

        }
      }
      return xmlOut.ToString();
    }    
  }
}
