/*
 * Maps a grade level record to its columns and saves it through the school info data provider of
 * the school. One record can be read by id, and create, update and delete each make a single
 * provider call. On create and update, a database error is matched by message text against two
 * unique index names and turned into a business exception with a message key. Any other error is
 * rethrown unchanged.
 */
using System;
using System.Linq;
using System.Data;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nTools;
using sellaRel.nBlExceptions;
using quateBex.nBusObjInterfaces.nSchoolInfo;

namespace sellaRel.nSchoolInfo {
  [DataContract (Namespace = "")]
  public class GradeLevelDetail: BaseObj, IGradeLevelDetail {
    #region "Class Properties"
    /// <summary>
    /// Lists two column names, id and grade_id.
    /// </summary>
    [DALColumn ("id")]
    [DataMember (Name = "ID")]
    [DALColumn ("grade_id")]
    public int? ID {
      get;
      set;
    }

    /// <summary>
    /// Backing field for Name. It always holds the scrubbed text. Greeting works the same way.
    /// </summary>
    private string _name;
    [DALColumn ("name")]
    [DataMember (Name = "Name")]
    [DALColumn ("short_description")]
    public string Name {
      set {
        _name = StringUtility.ScrubText (value);
      }
      get {
        return _name;
      }
    }

    /// <summary>
    /// Lists two column names, level_number and grade_level.
    /// </summary>
    [DataMember (Name = "LevelNumber")]
    [DALColumn ("level_number")]
    [DALColumn ("grade_level")]
    public int LevelNumber {
      get;
      set;
    }
    private string _greeting;

    [DALColumn ("greeting")]
    [DataMember (Name = "Greeting")]
    public string Greeting {
      set {
        _greeting = StringUtility.ScrubText (value);
      }
      get {
        return _greeting;
      }
    }

    [DataMember (Name = "SortOrder")]
    [DALColumn ("sort_order")]
    public int SortOrder {
      get;
      set;
    }

    /// <summary>
    /// Lists two column names, school_level_id and level_num.
    /// </summary>
    [DALColumn ("school_level_id")]
    [DataMember (Name = "SchoolLevelID")]
    [DALColumn ("level_num")]
    public int SchoolLevelID {
      get;
      set;
    }


    [DALColumn ("publish_directory_ind")]
    [DataMember (Name = "PublishOnline")]
    public bool PublishOnline {
      get;
      set;
    }

    [DALColumn ("adm_ind")]
    [DataMember (Name = "AllowInquiryEntry")]
    public bool AllowInquiryEntry {
      get;
      set;
    }


    [DataMember (Name = "AllowGraduation")]
    [DALColumn ("graduate_ind")]
    public bool AllowGraduation {
      get;
      set;
    }

    [DataMember (Name = "Transitional")]
    [DALColumn ("transitional")]
    public bool Transitional {
      get;
      set;
    }

    [DataMember (Name = "Inactive")]
    [DALColumn ("inactive")]
    public bool Inactive {
      get;
      set;
    }

    [DALColumn ("in_use")]
    [DataMember (Name = "InUse")]
    public bool InUse {
      get;
      set;
    }

    [DALColumn ("grade_level_name_id")]
    [DataMember]
    public int GradeLevelNameId {
      get;
      set;
    }

    [DALColumn ("promote_school_level_id")]
    [DataMember]
    public int? PromoteToSchoolLevelId {
      get;
      set;
    }

    [DALColumn ("promote_grade_level_id")]
    [DataMember]
    public int? PromoteToGradeLevelId {
      get;
      set;
    }

    /// <summary>
    /// A one-byte code stored in the promote_to_code column.
    /// </summary>
    [DataMember]
    [DALColumn ("promote_to_code")]
    public byte PromoteToCode {
      get;
      set;
    }

    #endregion

    #region "Static DB Methods"
    /// <summary>
    /// Returns the first row, or null when there is none. The using block closes the reader after
    /// the list is filled.
    /// </summary>
    public static GradeLevelDetail GradeLevelGet (int schoolID, int loggedInUserID, int gradeLevelID) {
        using (IDataReader dr = ((IDbDataProviderForSchoolInfo) DbProviderFactory.GetDbProvider (schoolID)).GradeLevelGet (gradeLevelID))
        {
            return cCBO.FillList<GradeLevelDetail> (dr).FirstOrDefault ();
        }
    }
    #endregion
    #region "Interactive Methods"
    /// <summary>
    /// ID is set to 0 first, so if the add throws, ID holds 0 rather than an earlier value. On
    /// success, the provider's return value becomes the ID that is returned.
    /// </summary>
    protected override int CreateObject (int loggedInUserId) {
      ID = 0;
      try {
        ID = ((IDbDataProviderForSchoolInfo) DbProviderFactory.GetDbProvider (base.school_id.Value)).GradeLevelAdd (loggedInUserId, this);
      }
      catch (Exception ex) {
        // The sort-order index name starts with "UIX_ac_grade_level", so it must be tested first.
        // In the other order, a sort-order clash would be reported as a name clash.
        if (ex.Message.IndexOf ("UIX_ac_grade_level_base__sort_order", System.StringComparison.OrdinalIgnoreCase) > -1) {
          throw new cBLException ("ERR_GRADE_LEVEL_NAME_UNIQUE_SORT", ExceptionCode.RealVLInfo);
        }
        else if (ex.Message.IndexOf ("UIX_ac_grade_level", System.StringComparison.OrdinalIgnoreCase) > -1) {
          throw new cBLException ("ERR_GRADE_LEVEL_NAME_UNIQUE", ExceptionCode.RealVLInfo);
        }
        else {
          // A bare throw rethrows the original exception with its stack trace intact.
          throw;
        }
      }
      return ID.Value;
    }

    /// <summary>
    /// Returns the provider's result. It maps errors with the same rules and order as CreateObject.
    /// </summary>
    protected override int UpdateObject (int loggedInUserId) {
      try {
        return ((IDbDataProviderForSchoolInfo) DbProviderFactory.GetDbProvider (base.school_id.Value)).GradeLevelUpdate (loggedInUserId, this);
      }
      catch (Exception ex) {
        if (ex.Message.IndexOf ("UIX_ac_grade_level_base__sort_order", System.StringComparison.OrdinalIgnoreCase) > -1) {
          throw new cBLException ("ERR_GRADE_LEVEL_NAME_UNIQUE_SORT", ExceptionCode.RealVLInfo);
        }
        else if (ex.Message.IndexOf ("UIX_ac_grade_level", System.StringComparison.OrdinalIgnoreCase) > -1) {
          throw new cBLException ("ERR_GRADE_LEVEL_NAME_UNIQUE", ExceptionCode.RealVLInfo);
        }
        else {
          throw;
        }
      }
    }

    /// <summary>
    /// Passes the whole object to GradeLevelDelete and always returns 0.
    /// </summary>
    protected override int DeleteObject (int loggedInUserId) {
      ((IDbDataProviderForSchoolInfo) DbProviderFactory.GetDbProvider (school_id.Value)).GradeLevelDelete (loggedInUserId, this);
      return 0;
    }
    #endregion
  }
}
