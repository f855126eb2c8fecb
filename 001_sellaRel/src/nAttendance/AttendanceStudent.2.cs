/*
 * Represents one student attendance row that is read from and saved to a per-school data provider.
 * The static list methods log a read action, cast the school's provider to
 * IDbDataProviderForAttendance, and pass its result to cCBO.FillList to build AttendanceStudent
 * objects. CreateObject and UpdateObject override BaseObj, log a write, and pass this object to
 * two different provider save calls. Only CreateObject first rebuilds StudentListXml from
 * StudentList, so StudentList must hold its final values before a create.
 */
#region

using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nAttendance;
using quateBex.nDalInterfaces;
using clEnum;

#endregion

namespace sellaRel.nAttendance
{
  /// <summary>
  /// Most properties carry DataMember and one or more DALColumn names. StudentListXml and UserId
  /// carry neither, and StartDate, EndDate, StartTime, EndTime, StudentList and SchoolYearLabel
  /// carry DataMember only.
  /// </summary>
  public class AttendanceStudent : BaseObj, IAttendanceStudent
  {
    private int _AbsenceId;
    private int _StudentUserId;
    private int _SectionId;
    private string _StudentName;
    private string _NickName;
    private string _GradYear;
    private string _Grade;
    private int _LeadSectionId;
    private string _GroupName;
    private string _TeacherName;
    private string _ExcuseDescription;
    private int _Excuse;
    private int _ExcuseTypeId;
    private string _BlockName;
    private string _Comment;
    private string _PhotoFilename;
    private DateTime _CalendarDate;
    private int _Excused;
    private bool _AttendanceType;
    private DateTime _StartDate;
    /// <summary>
    /// This is the only nullable date field, so an end date can be left unset while the other dates
    /// always hold a DateTime value.
    /// </summary>
    private DateTime? _EndDate;
    private DateTime _StartTime;
    private DateTime _EndTime;
    /// <summary>
    /// Holds the pk strings that GenerateStudentXml writes out, one element per entry and in list
    /// order.
    /// </summary>
    private List<string> _StudentList;
    /// <summary>
    /// Is only rebuilt by GenerateStudentXml, so it goes stale if StudentList changes later without
    /// another call.
    /// </summary>
    private string _StudentListXml;
    private string _SchoolYearLabel;
    private int _UserId;
    private int _GradeLevelSort;
    private int _ExcuseCategoryId;
    private string _ExcuseCategoryDescription;
    private bool _AttendanceOfRecord;

    [DALColumn("absence_id")]
    [DataMember]
    public int AbsenceId
    {
      get { return _AbsenceId; }
      set { _AbsenceId = value; }
    }

    /// <summary>
    /// This property is tagged with both "pk" and "student_user_id". StudentName, GroupName and
    /// Comment likewise carry two column names each.
    /// </summary>
    [DALColumn("pk")]
    [DALColumn("student_user_id")]
    [DataMember]
    public int StudentUserId
    {
      get { return _StudentUserId; }
      set { _StudentUserId = value; }
    }

    [DataMember]
    [DALColumn("section_id")]
    public int SectionId
    {
      get { return _SectionId; }
      set { _SectionId = value; }
    }

    [DALColumn("Full Name")]
    [DALColumn("student")]
    [DataMember]
    public string StudentName
    {
      get { return _StudentName; }
      set { _StudentName = value; }
    }

    [DALColumn("Nick Name")]
    [DataMember]
    public string NickName
    {
      get { return _NickName; }
      set { _NickName = value; }
    }

    [DataMember]
    [DALColumn("grad_year")]
    public string GradYear
    {
      get { return _GradYear; }
      set { _GradYear = value; }
    }

    [DataMember]
    [DALColumn("grade")]
    public string Grade
    {
      get { return _Grade; }
      set { _Grade = value; }
    }

    [DALColumn("lead_section_id")]
    [DataMember]
    public int LeadSectionId
    {
      get { return _LeadSectionId; }
      set { _LeadSectionId = value; }
    }

    [DALColumn("course_title")]
    [DataMember]
    [DALColumn("group_name")]
    public string GroupName
    {
      get { return _GroupName; }
      set { _GroupName = value; }
    }

    [DALColumn("teacher")]
    [DataMember]
    public string TeacherName
    {
      get { return _TeacherName; }
      set { _TeacherName = value; }
    }

    [DataMember]
    [DALColumn("excuse_description")]
    public string ExcuseDescription
    {
      get { return _ExcuseDescription; }
      set { _ExcuseDescription = value; }
    }

    [DALColumn("excuse")]
    [DataMember]
    public int Excuse
    {
      get { return _Excuse; }
      set { _Excuse = value; }
    }

    [DataMember]
    [DALColumn("excuse_type_id")]
    public int ExcuseTypeId
    {
      get { return _ExcuseTypeId; }
      set { _ExcuseTypeId = value; }
    }

    [DALColumn("block_name")]
    [DataMember]
    public string BlockName
    {
      get { return _BlockName; }
      set { _BlockName = value; }
    }

    [DataMember]
    [DALColumn("excuse_comment")]
    [DALColumn("comment")]
    public string Comment
    {
      get { return _Comment; }
      set { _Comment = value; }
    }

    [DataMember]
    [DALColumn("photo_filename")]
    public string PhotoFilename
    {
      get { return _PhotoFilename; }
      set { _PhotoFilename = value; }
    }

    [DataMember]
    [DALColumn("calendar_date")]
    public DateTime CalendarDate
    {
      get { return _CalendarDate; }
      set { _CalendarDate = value; }
    }

    [DALColumn("excused")]
    [DataMember]
    public int Excused
    {
      get { return _Excused; }
      set { _Excused = value; }
    }

    [DALColumn("attendance_type")]
    [DataMember]
    public bool AttendanceType
    {
      get { return _AttendanceType; }
      set { _AttendanceType = value; }
    }

    [DataMember]
    public DateTime StartDate
    {
      get { return _StartDate; }
      set { _StartDate = value; }
    }

    [DataMember]
    public DateTime? EndDate
    {
      get { return _EndDate; }
      set { _EndDate = value; }
    }

    [DataMember]
    public DateTime StartTime
    {
      get { return _StartTime; }
      set { _StartTime = value; }
    }

    [DataMember]
    public DateTime EndTime
    {
      get { return _EndTime; }
      set { _EndTime = value; }
    }

    [DataMember]
    public List<string> StudentList
    {
      get { return _StudentList; }
      set { _StudentList = value; }
    }

    public string StudentListXml
    {
      get { return _StudentListXml; }
      set { _StudentListXml = value; }
    }

    [DataMember]
    public string SchoolYearLabel
    {
      get { return _SchoolYearLabel; }
      set { _SchoolYearLabel = value; }
    }

    public int UserId
    {
      get { return _UserId; }
      set { _UserId = value; }
    }

    [DataMember]
    [DALColumn("grade_level_sort")]
    public int GradeLevelSort
    {
      get { return _GradeLevelSort; }
      set { _GradeLevelSort = value; }
    }

    [DataMember]
    [DALColumn("excuse_category_id")]
    public int ExcuseCategoryId
    {
      get { return _ExcuseCategoryId; }
      set { _ExcuseCategoryId = value; }
    }

    [DataMember]
    [DALColumn("category_description")]
    public string ExcuseCategoryDescription
    {
      get { return _ExcuseCategoryDescription; }
      set { _ExcuseCategoryDescription = value; }
    }

    [DataMember]
    [DALColumn("attendance_of_record")]
    public bool AttendanceOfRecord
    {
      get { return _AttendanceOfRecord; }
      set { _AttendanceOfRecord = value; }
    }

    /// <summary>
    /// Writes StudentList into an in-memory string with no whitespace. For example, the list
    /// {"12","40"} gives &lt;List&gt;&lt;D pk="12" rs="1" /&gt;&lt;D pk="40" rs="1"
    /// /&gt;&lt;/List&gt;.
    /// </summary>
    public void GenerateStudentXml()
    {
      StringBuilder sb = new StringBuilder();
      // A null list leaves the builder empty, so StudentListXml becomes "" rather than an empty
      // element. A non-null empty list instead yields "<List />".
      if (StudentList != null)
      {
        XmlWriterSettings settings = new XmlWriterSettings();
        // With CheckCharacters on, a pk that contains characters invalid in XML makes the writer
        // throw, and in that case StudentListXml is not reassigned.
        settings.CheckCharacters = true;
        settings.CloseOutput = true;
        // Because the declaration is omitted, WriteStartDocument adds no <?xml ...?> header, and
        // the output starts directly at <List>.
        settings.OmitXmlDeclaration = true;
        XmlWriter w = XmlWriter.Create(sb, settings);
        w.WriteStartDocument();
        w.WriteStartElement("List");
        foreach (string pk in StudentList)
        {
          w.WriteStartElement("D");
          w.WriteAttributeString("pk", pk);
          // Every entry gets the same fixed rs value of "1". Nothing in this class varies it per
          // student.
          w.WriteAttributeString("rs", "1");
          w.WriteEndElement();
        }
        w.WriteEndElement();
        w.WriteEndDocument();
        // Closing flushes the writer's buffered output into sb. Reading sb before this point could
        // return incomplete XML.
        w.Close();
      }
      // This assignment runs on both branches, so any earlier StudentListXml value is always
      // replaced.
      StudentListXml = sb.ToString();
    }

    /// <summary>
    /// Logs the read against schoolId before querying. The explicit cast to
    /// IDbDataProviderForAttendance throws InvalidCastException if that school's provider does not
    /// implement it. The optional excuseTypeId is passed through unchanged.
    /// </summary>
    public static List<AttendanceStudent> AttendanceStudentList(int schoolId, int loggedInUserId, int levelNum,
      int viewerId, DateTime useDate, string offeringType, int? excuseTypeId)
    {
      cLogger.LogBLAction(schoolId, loggedInUserId, "AttendanceStudent.AttendanceStudentList", cEnum.ActionType.Read);
      return cCBO.FillList<AttendanceStudent>(((IDbDataProviderForAttendance) DbProviderFactory.GetDbProvider(schoolId)).AttendanceStudentList(levelNum, viewerId, useDate, offeringType, excuseTypeId));
    }

    /// <summary>
    /// Uses the school_id inherited from BaseObj, not a parameter, to pick both the log target and
    /// the provider. It returns 0 whatever the save does.
    /// </summary>
    protected override int CreateObject(int loggedInUserId)
    {
      cLogger.LogBLAction((int) school_id, loggedInUserId, "AttendanceStudent.CreateObject", cEnum.ActionType.Write);

      // The XML is regenerated immediately before the save so that AttendanceStudentRecordSave
      // receives StudentListXml matching the current StudentList.
      GenerateStudentXml();
      ((IDbDataProviderForAttendance) DbProviderFactory.GetDbProvider((int) school_id)).AttendanceStudentRecordSave(this);
      return 0;
    }

    /// <summary>
    /// Unlike CreateObject, this override does not call GenerateStudentXml and uses
    /// AttendanceStudentSave. Any StudentListXml reaching the provider is therefore whatever was
    /// last generated or assigned. It also returns 0.
    /// </summary>
    protected override int UpdateObject(int loggedInUserId)
    {
      cLogger.LogBLAction((int) school_id, loggedInUserId, "AttendanceStudent.UpdateObject", cEnum.ActionType.Write);

      ((IDbDataProviderForAttendance) DbProviderFactory.GetDbProvider((int) school_id)).AttendanceStudentSave(this);
      return 0;
    }

    /// <summary>
    /// All filters, including the nullable gradeId and sectionId, are passed unchanged to the
    /// provider. The action is logged under the name "AttendanceStudent.Search", not the method's
    /// full name.
    /// </summary>
    public static List<AttendanceStudent> AttendanceStudentSearch(int schoolId, int loggedInUserId, string schoolYear,
      int offeringType, int levelNum, int durationId, int? gradeId, int? sectionId, string searchType,
      string search)
    {
      cLogger.LogBLAction(schoolId, loggedInUserId, "AttendanceStudent.Search", cEnum.ActionType.Read);
      return
        cCBO.FillList<AttendanceStudent>(((IDbDataProviderForAttendance) DbProviderFactory.GetDbProvider(schoolId)).AttendanceStudentSearch(schoolYear, offeringType, levelNum, durationId,
          gradeId, sectionId, searchType, search));
    }

    /// <summary>
    /// The userId argument selects the student whose records are fetched, while loggedInUserId is
    /// used only for the log entry. The returned rows fill the list through the same FillList path
    /// as the other queries.
    /// </summary>
    public static List<AttendanceStudent> AttendanceStudentRecordDetail(int schoolId, int loggedInUserId, int userId, int excuseCategoryId, string schoolYear)
    {
      cLogger.LogBLAction(schoolId, loggedInUserId, "AttendanceStudent.AttendanceStudentRecordDetail", cEnum.ActionType.Read);
      return cCBO.FillList<AttendanceStudent>(((IDbDataProviderForAttendance) DbProviderFactory.GetDbProvider(schoolId)).AttendanceStudentRecordDetail(userId, excuseCategoryId, schoolYear));
    }
  }
}
