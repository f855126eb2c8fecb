/*
 * Turns a school's student health rows into comma-separated text, where each multi-valued field is
 * spread over numbered columns. MedicalWorklist holds one student's row, and its properties map to
 * database columns. FileWriter reads every row twice. In the first pass, GetHeaders builds each
 * row's header and grows two shared tables of maxima: the phone columns for each parent, and the
 * cell counts for each multi-valued field. The header with the most fields becomes the first line.
 * In the second pass, GetDataRow pads each row with blank cells up to those final maxima, so the
 * header code and the data code for every field must emit the same number of cells.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Web;
using sellaRel.nFilterableView;
using sellaRel.nFilterableView.nMedical;
using sellaRel.nTools;
using quateBex;

namespace sellaRel.nMedical
{
    /// <summary>
    /// One student's row of the health worklist. GetExportableProperties matches each property's
    /// DALColumn name against the view's columns, so the export follows the column name, not the
    /// property name.
    /// </summary>
    [DataContract]
    public class MedicalWorklist : BaseObj
    {

        [DataMember]
        [DALColumn("user_id")]
        public int UserId { get; set; }

        /// <summary>
        /// Each string property stores its value only after passing it through
        /// StringUtility.ScrubText, so reads return what ScrubText produced, not the raw input.
        /// </summary>
        private string _user_name;
        [DALColumn("user_name")]
        [DataMember]
        public string UserName
        {
            get { return _user_name; }
            set { _user_name = StringUtility.ScrubText(value); }
        }

        private string _user_name_sort;
        [DataMember]
        [DALColumn("user_name_sort")]
        public string UserNameSort
        {
            get { return _user_name_sort; }
            set { _user_name_sort = StringUtility.ScrubText(value); }
        }



        /// <summary>
        /// The property name differs from its column, short_description; the export matches on the
        /// column name.
        /// </summary>
        private string _short_description;
        [DataMember]
        [DALColumn("short_description")]
        public string GradeDescription
        {
            get { return _short_description; }
            set { _short_description = StringUtility.ScrubText(value); }
        }


        [DataMember]
        [DALColumn("grade_level_sort")]
        public int GradeLevelSort { get; set; }

        [DataMember]
        [DALColumn("grade_id")]
        public int GradeId { get; set; }


        private string _gender;
        [DataMember]
        [DALColumn("gender")]
        public string Gender
        {
            get { return _gender; }
            set { _gender = StringUtility.ScrubText(value); }
        }

        [DataMember]
        [DALColumn("gender_ind")]
        public int GenderInd { get; set; }


        private string _boarding_or_day;
        [DataMember]
        [DALColumn("boarding_or_day")]
        public string BoardingOrDay
        {
            get { return _boarding_or_day; }
            set { _boarding_or_day = StringUtility.ScrubText(value); }
        }

        [DataMember]
        [DALColumn("boarding_or_day_ind")]
        public int BoardingOrDayInd { get; set; }



        /// <summary>
        /// The exporter splits this value on '|' into whole-number pieces, parent names and pieces
        /// that start with 'Phones:' and hold comma-separated 'type:number' entries.
        /// </summary>
        private string _parents;
        [DataMember]
        [DALColumn("parents")]
        public string Parents
        {
            get { return _parents; }
            set { _parents = StringUtility.ScrubText(value); }
        }

        private string _parents_sort;
        [DataMember]
        [DALColumn("parents_sort")]
        public string ParentsSort
        {
            get { return _parents_sort; }
            set { _parents_sort = StringUtility.ScrubText(value); }
        }


        /// <summary>
        /// The exporter splits allergies and conditions on ', ' and writes one cell per entry.
        /// </summary>
        private string _allergies;
        [DataMember]
        [DALColumn("medical_allergy_list")]
        public string Allergies
        {
            get { return _allergies; }
            set { _allergies = StringUtility.ScrubText(value); }
        }

        private string _conditions;
        [DataMember]
        [DALColumn("medical_condition_list")]
        public string Conditions
        {
            get { return _conditions; }
            set { _conditions = StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// The exporter splits each ', ' entry on ' - ' into a name, an optional whole-number dose,
        /// an optional 'time(s) a day' part and two more parts, and writes five cells per entry.
        /// </summary>
        private string _medications;
        [DataMember]
        [DALColumn("medication_list")]
        public string Medications
        {
            get { return _medications; }
            set { _medications = StringUtility.ScrubText(value); }
        }


        /// <summary>
        /// The exporter splits the ', ' entries on ' - ' and writes each part as a cell; a name and
        /// a status fill the two columns per entry.
        /// </summary>
        private string _immunizations;
        [DataMember]
        [DALColumn("medical_immunization_requirement_list")]
        public string Immunizations
        {
            get { return _immunizations; }
            set { _immunizations = StringUtility.ScrubText(value); }
        }


        /// <summary>
        /// The exporter splits the ', ' entries on ' - '; the parts are laid out in three columns
        /// per entry.
        /// </summary>
        private string _clearances;
        [DataMember]
        [DALColumn("medical_clearance_requirement_list")]
        public string Clearances
        {
            get { return _clearances; }
            set { _clearances = StringUtility.ScrubText(value); }
        }


        /// <summary>
        /// The exporter splits visits on 'Date:'; each visit is then split on '|' into the date, a
        /// 'Time:' start, reasons separated by ', ', the outcome and a 'Time:' end.
        /// </summary>
        private string _visits;

        [DataMember]
        [DALColumn("medical_visits_list")]
        public string Visits
        {
            get { return _visits; }
            set { _visits = StringUtility.ScrubText(value); }
        }


        /// <summary>
        /// Boolean columns come out as Yes or No in the export.
        /// </summary>
        [DataMember]
        [DALColumn("medical_form_received")]
        public bool MedicalFormReceived { get; set; }

        [DataMember]
        [DALColumn("permission_to_treat")]
        public bool PermissionToTreat { get; set; }

        [DataMember]
        [DALColumn("school_insurance")]
        public bool WantsSchoolInsurance { get; set; }

        [DataMember]
        [DALColumn("insurance_on_file")]
        public bool InsuranceOnFile { get; set; }


        /// <summary>
        /// The exporter reads seven '|' pieces here; the fifth holds the city, the state and 'Zip:'
        /// and becomes three cells, so nine columns in all.
        /// </summary>
        private string _physician;
        [DataMember]
        [DALColumn("physician")]
        public string Physician
        {
            get { return _physician; }
            set { _physician = StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// The exporter reads twelve '|' pieces here, which become fourteen columns; the prefixes
        /// 'Policy number: ', 'Group number: ' and 'Contact: ' are stripped from the pieces.
        /// </summary>
        private string _primary_provider;
        [DataMember]
        [DALColumn("primary_provider")]
        public string PrimaryProvider
        {
            get { return _primary_provider; }
            set { _primary_provider = StringUtility.ScrubText(value); }
        }

        private string _secondary_provider;
        [DataMember]
        [DALColumn("secondary_provider")]
        public string SecondaryProvider
        {
            get { return _secondary_provider; }
            set { _secondary_provider = StringUtility.ScrubText(value); }
        }

        /// <summary>
        /// The exporter reads three '|' pieces here, one cell each.
        /// </summary>
        private string _canadian_health_card;
        [DataMember]
        [DALColumn("canadian_health_card")]
        public string CanadianHealthCard
        {
            get { return _canadian_health_card; }
            set { _canadian_health_card = StringUtility.ScrubText(value); }
        }


        /// <summary>
        /// Returns what the view definition's GetListResult produces for this school and user, with
        /// rows typed as MedicalWorklist.
        /// </summary>
        public static ViewResult MedicalWorklistList(int schoolId, int loggedInUserId, MedicalWorklistDefinition viewDefinition)
        {
            return viewDefinition.GetListResult<MedicalWorklist>(schoolId, loggedInUserId);
        }


        /// <summary>
        /// Static CSV writer for worklist rows. Every helper passes along the same two maxima
        /// dictionaries, so the header layout and the data layout stay in step.
        /// </summary>
        public class FileWriter
        {

            /// <summary>
            /// These keys are compared with ViewColumn.DisplayName, not with property names. A
            /// column whose display name differs from every key goes through the plain-value
            /// branches.
            /// </summary>
            private const string WorklistPropertyKeyAllergy = "Allergies";
            private const string WorklistPropertyKeyCondition = "Conditions";
            private const string WorklistPropertyKeyMedication = "Medications";
            private const string WorklistPropertyKeyVisit = "Visits";
            private const string WorklistPropertyKeyParent = "Parent(s)";
            private const string WorklistPropertyKeyImmunization = "Immunizations";
            private const string WorklistPropertyKeyClearance = "Clearances";
            private const string WorklistPropertyKeyPhysician = "Physician";
            private const string WorklistPropertyKeyPrimary = "Primary health care provider";
            private const string WorklistPropertyKeySecondary = "Secondary health care provider";
            private const string WorklistPropertyKeyCanadian = "Provincial health insurance plan";

            /// <summary>
            /// Loads every row for the view and casts each result to MedicalWorklist before
            /// writing; Cast throws if a result is of any other type.
            /// </summary>
            public static string GetDataFile(int schoolId, int loggedInUserId, MedicalWorklistDefinition viewDefinition)
            {                
                return GetDataFile(viewDefinition, viewDefinition.GetListResult<MedicalWorklist>(schoolId, loggedInUserId).Results.Cast<MedicalWorklist>().ToList());
            }

            /// <summary>
            /// Builds the whole file from the selected columns: first all headers, to settle the
            /// maxima, then one padded data line per row.
            /// </summary>
            private static string GetDataFile(MedicalWorklistDefinition definition, List<MedicalWorklist> dataItems)
            {
                var txtData = new List<string>();
                var properties = GetExportableProperties(definition.Columns);
                string data;
                // Maps a parent number (from 1) to that parent's comma-joined phone header names,
                // the widest seen so far.
                var maxParentPhonesHeader = new Dictionary<int, string>();
                string maxSpacesHeader = "";
                // Maps a field key to the most cells seen for it. For visits it also holds
                // '<key>_Count' and '<key>_Reason_<n>' entries. The header pass fills it and the
                // data pass pads against it.
                var maxSpacesList = new Dictionary<string, int>();

                // With no rows nothing is added, not even a header, and the result is an empty
                // string.
                if (dataItems.Count > 0)
                {
                    // First pass: each row's header is built against maxima that only grow, so
                    // later headers include the widening from earlier rows. For example, if the
                    // first student has 2 allergies and the second has 3, the second header lists
                    // Allergies_1 to Allergies_3.
                    foreach (var item in dataItems)
                    {
                        data = GetHeaders(properties, item, ref maxParentPhonesHeader, ref maxSpacesList);
                        int countSpaces = data.Split(',').Length;
                        // Fields are counted by splitting on commas; the strict comparison keeps
                        // the earlier header on a tie.
                        if (countSpaces > maxSpacesHeader.Split(',').Length)
                        {
                            maxSpacesHeader = data;
                        }
                    }
                    txtData.Add(string.Join(",", maxSpacesHeader));

                    // Runs only after every header is built, so both dictionaries now hold the
                    // maxima over all rows and every line pads to the same width.
                    foreach (var item in dataItems)
                    {
                        txtData.Add(GetDataRow(properties, item, maxParentPhonesHeader, maxSpacesList));
                    }
                }


                return string.Join(Environment.NewLine, txtData);
            }

            /// <summary>
            /// Writes one data line, cell for cell in the header's property order. Multi-valued
            /// fields are split by GetConcatenatedData and padded with blanks to the header pass's
            /// maxima; parents go through AddParentsPhonesDataRow; plain values are quoted or
            /// turned into Yes/No.
            /// </summary>
            private static string GetDataRow(List<KeyValuePair<string, PropertyInfo>> properties, MedicalWorklist item, Dictionary<int, string> maxParentPhonesHeader, Dictionary<string, int> maxSpacesList)
            {
                var list = new List<string>();
                foreach (var pair in properties)
                {
                    // Reads the property by reflection; a null string property takes the
                    // empty-value branch below.
                    object value = pair.Value.GetValue(item);

                    if (value != null)
                    {
                        var data = value.ToString();
                        switch (pair.Key)
                        {
                            // The parent text expands into name and phone cells laid out like the
                            // parent headers.
                            case WorklistPropertyKeyParent:
                                AddParentsPhonesDataRow(data, maxParentPhonesHeader, ref list);
                                break;
                            case WorklistPropertyKeyAllergy:
                            case WorklistPropertyKeyCondition:
                            case WorklistPropertyKeyMedication:
                            case WorklistPropertyKeyImmunization:
                            case WorklistPropertyKeyClearance:
                                var splitD = GetConcatenatedData(data, new string[] { ", " }, pair.Key, ref maxSpacesList);
                                list.Add(string.Join(",", splitD));
                                // Pads with blanks to the most cells any row had for this field;
                                // with a maximum of 3 allergies and 1 written here, two blanks
                                // follow. The key is always present because the header pass
                                // recorded it for this same non-null value.
                                AddMissingSpaces(maxSpacesList[pair.Key], splitD.Count, ref list);
                                break;
                            case WorklistPropertyKeyPhysician:
                                // Seven empty pieces mean the physician field is empty; once some
                                // row has set the width, a full run of blanks is written; before
                                // that, a single blank.
                                if (data == "||||||")
                                {
                                    AddMissingSpaces(maxSpacesList.ContainsKey(pair.Key) ? maxSpacesList[pair.Key] : 1, 0, ref list);
                                }
                                else
                                {
                                    list.Add(string.Join(",", GetConcatenatedData(data, new string[] { "|" }, pair.Key, ref maxSpacesList)));
                                }
                                break;
                            case WorklistPropertyKeyPrimary:
                            case WorklistPropertyKeySecondary:
                                // Same test for the providers, whose empty value is twelve empty
                                // pieces.
                                if (data == "|||||||||||")
                                {
                                    AddMissingSpaces(maxSpacesList.ContainsKey(pair.Key) ? maxSpacesList[pair.Key] : 1, 0, ref list);
                                }
                                else
                                {
                                    list.Add(string.Join(",", GetConcatenatedData(data, new string[] { "|" }, pair.Key, ref maxSpacesList)));
                                }
                                break;
                            case WorklistPropertyKeyCanadian:
                                // The provincial plan's empty value is three empty pieces. Filled
                                // values go to the default branch of GetConcatenatedData, one cell
                                // per piece.
                                if (data == "||")
                                {
                                    AddMissingSpaces(maxSpacesList.ContainsKey(pair.Key) ? maxSpacesList[pair.Key] : 1, 0, ref list);
                                }
                                else
                                {
                                    list.Add(string.Join(",", GetConcatenatedData(data, new string[] { "|" }, pair.Key, ref maxSpacesList)));
                                }
                                break;
                            // GetConcatenatedData pads both the missing visits and the missing
                            // reasons itself, so no padding call follows here.
                            case WorklistPropertyKeyVisit:
                                list.Add(string.Join(",", GetConcatenatedData(data, new string[] { "Date:" }, pair.Key, ref maxSpacesList)));
                                break;
                            default:
                                // Values holding a quote, a comma or a newline are wrapped in
                                // quotes with inner quotes doubled, so Smith, "Jr" becomes "Smith,
                                // ""Jr""". Such values skip the Yes/No step.
                                if (data.IndexOfAny(new char[] { '"', ',' }) != -1 || data.IndexOf(Environment.NewLine, StringComparison.Ordinal) != -1)
                                {
                                    list.Add(string.Format("\"{0}\"", data.Replace("\"", "\"\"")));
                                }
                                else
                                {
                                    bool outputData;
                                    // Text that bool.TryParse accepts, such as the True or False
                                    // printed by the bool properties, is written as Yes or No;
                                    // anything else is written unchanged.
                                    if (bool.TryParse(data, out outputData))
                                        list.Add(outputData ? "Yes" : "No");
                                    else
                                        list.Add(data);
                                }
                                break;
                        }
                    }
                    else
                    {
                        // A null value still fills as many cells as the header gives the field.
                        switch (pair.Key)
                        {
                            case WorklistPropertyKeyParent:
                                // With no parents recorded, the header has only Parent_1_Name, so
                                // one blank matches it.
                                if (maxParentPhonesHeader.Count() == 0)
                                {
                                    list.Add("");
                                }
                                else
                                {
                                    // Writes one blank per parent name plus one per non-empty
                                    // phone header name of that parent.
                                    for (int i = 1; i <= maxParentPhonesHeader.Count; i++)
                                    {
                                        list.Add("");
                                        var headerSplit = maxParentPhonesHeader[i].Split(',');
                                        AddMissingPhoneSpaces(headerSplit, 0, ref list);
                                    }
                                }
                                break;
                            case WorklistPropertyKeyAllergy:
                            case WorklistPropertyKeyCondition:
                            case WorklistPropertyKeyMedication:
                            case WorklistPropertyKeyImmunization:
                            case WorklistPropertyKeyClearance:
                            case WorklistPropertyKeyVisit:
                            case WorklistPropertyKeyPhysician:
                            case WorklistPropertyKeyPrimary:
                            case WorklistPropertyKeySecondary:
                            case WorklistPropertyKeyCanadian:
                                // Writes blanks for the recorded width, or a single blank when no
                                // row set one, which matches the single header GetHeaders writes
                                // in that case.
                                if (maxSpacesList.ContainsKey(pair.Key))
                                {
                                    AddMissingSpaces(maxSpacesList[pair.Key], 0, ref list);
                                }
                                else
                                {
                                    list.Add("");
                                }
                                break;
                            default:
                                list.Add("");
                                break;
                        }
                    }
                }
                return string.Join(",", list);
            }

            /// <summary>
            /// Writes one row's parent cells in the layout from CountParentPhones: each name, then
            /// a type cell and a number cell per phone entry holding ':', then blanks up to that
            /// parent's phone header width. It ends with full blank groups for any parent numbers
            /// this row lacks, up to the most parents of any row.
            /// </summary>
            private static void AddParentsPhonesDataRow(string value, Dictionary<int, string> maxParentPhonesHeader, ref List<string> parsedDataList)
            {
                int countParents = 0;
                string[] valueSplit = value.Split('|');
                int countPhones = 0;
                for (int i = 1; i <= valueSplit.Length; i++)
                {
                    string v = valueSplit[i - 1];
                    int tempInt;
                    bool isParentId = false;
                    // Whole-number pieces are markers between parents; every other piece is either
                    // a phone list or a new parent's name.
                    if (!int.TryParse(v, out tempInt))
                    {
                        if (v.StartsWith("Phones:"))
                        {
                            string phones = v.Replace("Phones:", "");
                            string[] phonesSplit = phones.Split(',');
                            int p = 0;
                            for (; p < phonesSplit.Length; p++)
                            {
                                string phone = phonesSplit[p];
                                if (phone.Contains(":"))
                                {
                                    var phoneSplit = phone.Split(':');
                                    // Splits on ':' for the type and the number; an entry without
                                    // ':' writes nothing.
                                    parsedDataList.Add(phoneSplit[0].Trim());
                                    parsedDataList.Add(phoneSplit[1].Trim());
                                }
                            }
                            // p ends at the number of comma entries, so countPhones counts two
                            // cells per entry; padding compares it with the header's piece count.
                            countPhones = p * 2;
                            isParentId = false;
                        }
                        else
                        {
                            // A new name starts a parent, and the phone count resets so that a
                            // parent without a phone list pads its whole phone header.
                            countParents++;
                            parsedDataList.Add(v);
                            countPhones = 0;
                            isParentId = false;
                        }
                    }
                    else
                    {
                        // A whole number writes no cell. When it is not the first piece, the
                        // padding below closes off the current parent.
                        isParentId = true;
                    }

                    // After the last piece, the current parent's phones are padded and blank
                    // groups are added for every parent number above countParents.
                    if (i == valueSplit.Length)
                    {
                        // Example: one parent in this row and 2 parents at most gives c = 1, which
                        // pads parent 1's phones from countPhones, then c = 2, which adds a name
                        // blank and blanks for all of parent 2's phone headers.
                        for (int c = countParents; c <= maxParentPhonesHeader.Count; c++)
                        {
                            if (c > countParents)
                                parsedDataList.Add("");
                            if (maxParentPhonesHeader.ContainsKey(c))
                            {
                                var headerSplit = maxParentPhonesHeader[c].Split(',');
                                if (c > countParents || headerSplit.Length > countPhones)
                                    AddMissingPhoneSpaces(headerSplit, c > countParents ? 0 : countPhones, ref parsedDataList);
                            }
                        }
                    }
                    else if (i != 1)
                    {
                        // A whole-number piece between others pads the current parent's phone
                        // cells to its header width before the next parent's cells begin.
                        if (isParentId && maxParentPhonesHeader.ContainsKey(countParents))
                        {
                            var headerSplit = maxParentPhonesHeader[countParents].Split(',');
                            if (headerSplit.Length > countPhones)
                                AddMissingPhoneSpaces(headerSplit, countPhones, ref parsedDataList);

                        }
                    }

                }
            }

            /// <summary>
            /// Adds one blank per non-empty header name from addedPhoneIndex on, so four phone
            /// names with index 2 give two blanks. An empty stored header splits into one empty
            /// name and adds nothing.
            /// </summary>
            private static void AddMissingPhoneSpaces(string[] headerSplit, int addedPhoneIndex, ref List<string> parsedDataList)
            {
                for (int i = addedPhoneIndex; i < headerSplit.Length; i++)
                {
                    var type = headerSplit[i];
                    if(!string.IsNullOrEmpty(type))
                        parsedDataList.Add("");
                }
            }

            /// <summary>
            /// Adds length - start blanks, and none when start is not below length; length 5 with
            /// start 2 adds three.
            /// </summary>
            private static void AddMissingSpaces(int length, int start, ref List<string> parsedDataList)
            {
                for (int i = start; i < length; i++)
                {
                    parsedDataList.Add("");
                }
            }

            /// <summary>
            /// Appends the header names for entries start + 1 through length, in the same groups
            /// GetConcatenatedHeaders writes per piece. The Visits case reads maxSpacesList for
            /// each visit's reason count, so callers must pass it for Visits.
            /// </summary>
            private static void AddMissingHeaders(int length, int start, string propertyKey, ref List<string> parsedHeaderList, Dictionary<string, int> maxSpacesList = null)
            {
                for (int i = start + 1; i <= length; i++)
                {
                    switch (propertyKey)
                    {
                        case WorklistPropertyKeyClearance:
                            parsedHeaderList.Add(propertyKey + "_" + i);
                            parsedHeaderList.Add(propertyKey + "_Season_" + i);
                            parsedHeaderList.Add(propertyKey + "_Status_" + i);
                            break;
                        case WorklistPropertyKeyImmunization:
                            parsedHeaderList.Add(propertyKey + "_" + i);
                            parsedHeaderList.Add(propertyKey + "_Status_" + i);
                            break;
                        case WorklistPropertyKeyMedication:
                            parsedHeaderList.Add(propertyKey + "_" + i);
                            parsedHeaderList.Add(propertyKey + "_Dosage_" + i);
                            parsedHeaderList.Add(propertyKey + "_Times_A_Day_" + i);
                            parsedHeaderList.Add(propertyKey + "_Frequency_" + i);
                            parsedHeaderList.Add(propertyKey + "_Location_" + i);
                            break;
                        case WorklistPropertyKeyVisit:
                            parsedHeaderList.Add(propertyKey + "_" + i + "_Date");
                            parsedHeaderList.Add(propertyKey + "_" + i + "_Time_In");
                            // Gives visit i as many reason columns as the most reasons recorded
                            // for that visit number.
                            if (maxSpacesList.ContainsKey(propertyKey + "_Reason_" + i))
                            {
                                for (int k = 1; k <= maxSpacesList[propertyKey + "_Reason_" + i]; k++)
                                {
                                    parsedHeaderList.Add(propertyKey + "_" + i + "_Reason_" + k);
                                }
                            }
                            parsedHeaderList.Add(propertyKey + "_" + i + "_Outcome");
                            parsedHeaderList.Add(propertyKey + "_" + i + "_Time_Out");
                            break;
                        // The physician, provider and provincial plan groups ignore i; callers
                        // pass length 1 and start 0 to write one group.
                        case WorklistPropertyKeyPhysician:
                            parsedHeaderList.Add(propertyKey);
                            parsedHeaderList.Add(propertyKey + "_Address_Line_1");
                            parsedHeaderList.Add(propertyKey + "_Address_Line_2");
                            parsedHeaderList.Add(propertyKey + "_Address_Line_3");
                            parsedHeaderList.Add(propertyKey + "_City");
                            parsedHeaderList.Add(propertyKey + "_State");
                            parsedHeaderList.Add(propertyKey + "_Zip");
                            parsedHeaderList.Add(propertyKey + "_Phone");
                            parsedHeaderList.Add(propertyKey + "_Email");
                            break;
                        case WorklistPropertyKeyPrimary:
                        case WorklistPropertyKeySecondary:
                            parsedHeaderList.Add(propertyKey);
                            parsedHeaderList.Add(propertyKey + "_Address_Line_1");
                            parsedHeaderList.Add(propertyKey + "_Address_Line_2");
                            parsedHeaderList.Add(propertyKey + "_Address_Line_3");
                            parsedHeaderList.Add(propertyKey + "_City");
                            parsedHeaderList.Add(propertyKey + "_State");
                            parsedHeaderList.Add(propertyKey + "_Zip");
                            parsedHeaderList.Add(propertyKey + "_Phone");
                            parsedHeaderList.Add(propertyKey + "_Email");
                            parsedHeaderList.Add(propertyKey + "_Policy_Number");
                            parsedHeaderList.Add(propertyKey + "_Group_Number");
                            parsedHeaderList.Add(propertyKey + "_Contact");
                            parsedHeaderList.Add(propertyKey + "_Contact_Number");
                            parsedHeaderList.Add(propertyKey + "_Contact_Birthday");
                            break;
                        case WorklistPropertyKeyCanadian:
                            parsedHeaderList.Add(propertyKey + "_Card_Number");
                            parsedHeaderList.Add(propertyKey + "_Card_Expiry_Date");
                            parsedHeaderList.Add(propertyKey + "_From_Province");
                            break; 
                        default:
                            parsedHeaderList.Add(propertyKey + "_" + i);
                            break;
                    }
                }
            }

            /// <summary>
            /// Keeps the MedicalWorklist properties whose DALColumn name matches a selected view
            /// column and keys each by that column's DisplayName. Properties without the attribute,
            /// or whose column is absent or unselected, are dropped. The order follows
            /// cCBO.GetPropertyInfo, and both passes rely on it.
            /// </summary>
            private static List<KeyValuePair<string, PropertyInfo>> GetExportableProperties(List<ViewColumn> columns)
            {
                var properties = cCBO.GetPropertyInfo(typeof(MedicalWorklist));
                var results = new List<KeyValuePair<string, PropertyInfo>>();
                ViewColumn viewColumn;
                foreach (var pi in properties)
                {
                    // Inherited attributes are not searched, so only a DALColumn declared on the
                    // property itself counts.
                    var attr = (DALColumn)pi.GetCustomAttributes(typeof(DALColumn), false).FirstOrDefault();
                    if (attr != null)
                    {
                        // Find returns null when no view column has this database name.
                        viewColumn = columns.Find(c => c.DatabaseColumn == attr.ColumnName);
                        if (viewColumn != null && viewColumn.Selected)
                        {
                            results.Add(new KeyValuePair<string, PropertyInfo>(viewColumn.DisplayName, pi));
                        }
                    }
                }
                return results;
            }

            /// <summary>
            /// Builds one row's header fields in property order and, through the helpers, raises
            /// the shared maxima. Where this row has fewer entries than the widest row seen so far,
            /// or none, it adds the missing header names, so later rows give wider headers.
            /// </summary>
            private static string GetHeaders(List<KeyValuePair<string, PropertyInfo>> properties, MedicalWorklist item,
                ref Dictionary<int,string> maxParentPhonesHeader, ref Dictionary<string,int> maxSpacesList)
            {
                var list = new List<string>();
                List<string> dataSplit = null;
                foreach (var pair in properties)
                {
                    object value = pair.Value.GetValue(item);

                    if (value != null)
                    {
                        var data = value.ToString();
                        switch (pair.Key)
                        {
                            // No column is named Parent(s); the call below adds the parent name
                            // and phone headers after this switch.
                            case WorklistPropertyKeyParent:
                                CountParentPhones(data, ref maxParentPhonesHeader);
                                break;
                            case WorklistPropertyKeyAllergy:
                            case WorklistPropertyKeyCondition:
                                dataSplit = GetConcatenatedHeaders(data, new string[] { ", " }, pair.Key, ref maxSpacesList);
                                list.Add(string.Join(",", dataSplit));
                                // Allergies and conditions take one cell per entry, so the stored
                                // maximum is already the entry count to pad up to.
                                AddMissingHeaders(maxSpacesList[pair.Key], dataSplit.Count, pair.Key, ref list);
                                break;
                            case WorklistPropertyKeyMedication:
                                dataSplit = GetConcatenatedHeaders(data, new string[] { ", " }, pair.Key, ref maxSpacesList);
                                list.Add(string.Join(",", dataSplit));
                                // maxSpacesList counts cells, and dividing by five cells per
                                // medication turns both counts into medication counts: a maximum
                                // of 15 cells with 10 here adds the headers for medication 3.
                                AddMissingHeaders(maxSpacesList[pair.Key] / 5, dataSplit.Count / 5, pair.Key, ref list);
                                break;
                            case WorklistPropertyKeyImmunization:
                                dataSplit = GetConcatenatedHeaders(data, new string[] { ", " }, pair.Key, ref maxSpacesList);
                                list.Add(string.Join(",", dataSplit));
                                // Two cells per immunization, so both counts are halved before
                                // padding.
                                AddMissingHeaders(maxSpacesList[pair.Key] / 2, dataSplit.Count / 2, pair.Key, ref list); 
                                break;
                            case WorklistPropertyKeyClearance:
                                dataSplit = GetConcatenatedHeaders(data, new string[] { ", " }, pair.Key, ref maxSpacesList);
                                list.Add(string.Join(",", dataSplit));
                                // Three cells per clearance, so both counts are divided by three.
                                AddMissingHeaders(maxSpacesList[pair.Key] / 3, dataSplit.Count / 3, pair.Key, ref list);
                                break;
                            case WorklistPropertyKeyVisit:
                                // GetConcatenatedHeaders already pads visits to the highest visit
                                // number, so nothing more is added here.
                                dataSplit = GetConcatenatedHeaders(data, new string[] { "Date:" }, pair.Key, ref maxSpacesList);
                                list.Add(string.Join(",", dataSplit));
                                break;
                            case WorklistPropertyKeyPhysician:
                                // Seven empty pieces mean an empty physician field. Once some row
                                // has recorded a width, the full nine-name group is written;
                                // before that, a single header named after the key.
                                if (data == "||||||")
                                {
                                    if (maxSpacesList.ContainsKey(pair.Key))
                                    {
                                        AddMissingHeaders(1, 0, pair.Key, ref list);
                                    }
                                    else
                                    {
                                        list.Add(pair.Key);
                                    }
                                }
                                else
                                {
                                    // Using GetConcatenatedHeaders also records the group's width
                                    // in maxSpacesList, which the data pass reads.
                                    dataSplit = GetConcatenatedHeaders(data, new string[] { "" }, pair.Key, ref maxSpacesList);
                                    list.Add(string.Join(",", dataSplit));
                                }
                                break;
                            case WorklistPropertyKeyPrimary:
                            case WorklistPropertyKeySecondary:
                                if (data == "|||||||||||")
                                {
                                    if (maxSpacesList.ContainsKey(pair.Key))
                                    {
                                        AddMissingHeaders(1, 0, pair.Key, ref list);
                                    }
                                    else
                                    {
                                        list.Add(pair.Key);
                                    }
                                }
                                else
                                {
                                    dataSplit = GetConcatenatedHeaders(data, new string[] { "" }, pair.Key, ref maxSpacesList);
                                    list.Add(string.Join(",", dataSplit));
                                }
                                break;
                            case WorklistPropertyKeyCanadian:
                                if (data == "||")
                                {
                                    if (maxSpacesList.ContainsKey(pair.Key))
                                    {
                                        AddMissingHeaders(1, 0, pair.Key, ref list);
                                    }
                                    else
                                    {
                                        list.Add(pair.Key);
                                    }
                                }
                                else
                                {
                                    dataSplit = GetConcatenatedHeaders(data, new string[] { "" }, pair.Key, ref maxSpacesList);
                                    list.Add(string.Join(",", dataSplit));
                                }
                                break;
                            default:
                                list.Add(pair.Key);
                                break;
                        }
                    }
                    else
                    {
                        // A null field adds the names for the widest layout seen so far, or a
                        // single header named after the key if no row has set one.
                        if (maxSpacesList.ContainsKey(pair.Key))
                        {
                            switch (pair.Key)
                            {
                                case WorklistPropertyKeyAllergy:
                                case WorklistPropertyKeyCondition:
                                    AddMissingHeaders(maxSpacesList[pair.Key], 0, pair.Key, ref list);
                                    break;
                                case WorklistPropertyKeyPhysician:
                                    AddMissingHeaders(1, 0, pair.Key, ref list);
                                    break;
                                case WorklistPropertyKeyPrimary:
                                case WorklistPropertyKeySecondary:
                                    AddMissingHeaders(1, 0, pair.Key, ref list);
                                    break;
                                case WorklistPropertyKeyCanadian:
                                    AddMissingHeaders(1, 0, pair.Key, ref list);
                                    break;
                                case WorklistPropertyKeyVisit:
                                    // Visits pass maxSpacesList so that each visit's reason
                                    // columns are added; the count stored is the highest visit
                                    // number.
                                    AddMissingHeaders(maxSpacesList[pair.Key + "_Count"], 0, pair.Key, ref list, maxSpacesList);
                                    break;
                                case WorklistPropertyKeyMedication:
                                    AddMissingHeaders(maxSpacesList[pair.Key] / 5, 0, pair.Key, ref list);
                                    break;
                                case WorklistPropertyKeyImmunization:
                                    AddMissingHeaders(maxSpacesList[pair.Key] / 2, 0, pair.Key, ref list);
                                    break;
                                case WorklistPropertyKeyClearance:
                                    AddMissingHeaders(maxSpacesList[pair.Key] / 3, 0, pair.Key, ref list);
                                    break;
                            }
                        }
                        else
                        {
                            // Parent columns are never named after the key itself;
                            // AddMissingPhoneHeaders supplies them.
                            if (pair.Key != WorklistPropertyKeyParent)
                            {
                                list.Add(pair.Key);
                            }
                        }
                    }
                    // Runs for null and non-null parent values alike, so the parent columns always
                    // appear.
                    if (pair.Key == WorklistPropertyKeyParent)
                    {
                        AddMissingPhoneHeaders(maxParentPhonesHeader, ref list);
                    }


                }
                return string.Join(",", list);
            }


            /// <summary>
            /// Reads one row's parent text split on '|'. Whole-number pieces are skipped, a
            /// 'Phones:' piece belongs to the latest parent, and any other piece is a new parent's
            /// name. Keys are added only as the counter steps up from 1, so they are always 1..N
            /// without gaps, which lets other methods loop from 1 to Count.
            /// </summary>
            private static void CountParentPhones(string value, ref Dictionary<int, string> maxParentPhonesHeader)
            {
                int countParent = 0;
                foreach (var v in value.Split('|'))
                {
                    int tempInt;
                    if (!int.TryParse(v, out tempInt))
                    {
                        if (v.StartsWith("Phones:"))
                        {
                            string phones = v.Replace("Phones:", "");
                            string[] phonesSplit = phones.Split(',');
                            int p = 1;
                            var parsedList = new List<string>();
                            for (; p <= phonesSplit.Length; p++)
                            {
                                string phone = phonesSplit[p-1];
                                if (phone.Contains(":"))
                                {
                                    // Two header names per entry holding ':', numbered by the
                                    // entry's position in the comma list.
                                    parsedList.Add("Parent_" + countParent + "_PhoneType_" + p);
                                    parsedList.Add("Parent_" + countParent + "_PhoneNumber_" + p);
                                }
                            }
                            // Phones before any name fall under parent 0, which never gets a key,
                            // so no headers are stored for them.
                            if (maxParentPhonesHeader.ContainsKey(countParent))
                            {
                                // The stored list is replaced when it splits into fewer pieces
                                // than this row's list has names; an empty entry (one piece) is
                                // replaced by a one-phone list of two names.
                                if (maxParentPhonesHeader[countParent].Split(',').Length < parsedList.Count)
                                {
                                    maxParentPhonesHeader[countParent] = string.Join(",", parsedList);
                                }
                            }
                        }
                        else
                        {
                            countParent++;
                            if(!maxParentPhonesHeader.ContainsKey(countParent))
                                maxParentPhonesHeader.Add(countParent, "");
                        }
                    }
                }
            }

            /// <summary>
            /// Writes Parent_i_Name and then that parent's phone headers for every parent key. With
            /// no parents recorded it writes one Parent_1_Name, which matches the single blank
            /// GetDataRow writes then.
            /// </summary>
            private static void AddMissingPhoneHeaders(Dictionary<int, string> maxParentPhonesHeader, ref List<string> parsedHeaderList)
            {
                if (maxParentPhonesHeader.Count() == 0)
                {
                    parsedHeaderList.Add("Parent_1" + "_Name");
                }
                else
                {
                    for (int i = 1; i <= maxParentPhonesHeader.Count; i++)
                    {
                        parsedHeaderList.Add("Parent_" + i + "_Name");
                        if (!string.IsNullOrEmpty(maxParentPhonesHeader[i]))
                        {
                            // The stored value is already comma-joined, so this one list entry
                            // becomes several columns when the header is joined.
                            parsedHeaderList.Add(maxParentPhonesHeader[i]);
                        }
                            
                    }
                }
            }

            /// <summary>
            /// Builds the header names for one multi-valued field: a fixed group per split piece,
            /// or the visit layout. It records in maxSpacesList the most header cells seen for the
            /// field, which both passes use for padding. Group sizes are 3 for clearances, 2 for
            /// immunizations, 5 for medications, 9 for the physician, 14 for each provider, 3 for
            /// the provincial plan and 1 otherwise.
            /// </summary>
            private static List<string> GetConcatenatedHeaders(string data, string[] separator, string propertyKey, ref Dictionary<string, int> maxSpacesList)
            {
                var dataSplit = new List<string>();
                // StringSplitOptions.None keeps empty pieces, so an empty value still gives one
                // piece and one header group.
                string[] split = data.Split(separator, StringSplitOptions.None);
                int k = 1;
                for (; k <= split.Length; k++)
                {
                    switch (propertyKey)
                    {
                        case WorklistPropertyKeyClearance:
                            dataSplit.Add(propertyKey + "_" + k);
                            dataSplit.Add(propertyKey + "_Season_" + k);
                            dataSplit.Add(propertyKey + "_Status_" + k);
                            break;
                        case WorklistPropertyKeyImmunization:
                            dataSplit.Add(propertyKey + "_" + k);
                            dataSplit.Add(propertyKey + "_Status_" + k);
                            break;
                        case WorklistPropertyKeyMedication:
                            dataSplit.Add(propertyKey + "_" + k);
                            dataSplit.Add(propertyKey + "_Dosage_" + k);
                            dataSplit.Add(propertyKey + "_Times_A_Day_" + k);
                            dataSplit.Add(propertyKey + "_Frequency_" + k);
                            dataSplit.Add(propertyKey + "_Location_" + k);
                            break;
                        case WorklistPropertyKeyVisit:
                            // Visits are numbered by piece index. Text starting with 'Date:'
                            // splits first into an empty piece that adds nothing, so real visits
                            // start at 1.
                            AddVisitsHeaderOrData(split[k - 1], propertyKey, k-1,true, ref dataSplit, ref maxSpacesList);
                            break;
                        case WorklistPropertyKeyPhysician:
                            dataSplit.Add(propertyKey);
                            dataSplit.Add(propertyKey + "_Address_Line_1");
                            dataSplit.Add(propertyKey + "_Address_Line_2");
                            dataSplit.Add(propertyKey + "_Address_Line_3");
                            dataSplit.Add(propertyKey + "_City");
                            dataSplit.Add(propertyKey + "_State");
                            dataSplit.Add(propertyKey + "_Zip");
                            dataSplit.Add(propertyKey + "_Phone");
                            dataSplit.Add(propertyKey + "_Email");
                            break;
                        case WorklistPropertyKeyPrimary:
                        case WorklistPropertyKeySecondary:
                            dataSplit.Add(propertyKey);
                            dataSplit.Add(propertyKey + "_Address_Line_1");
                            dataSplit.Add(propertyKey + "_Address_Line_2");
                            dataSplit.Add(propertyKey + "_Address_Line_3");
                            dataSplit.Add(propertyKey + "_City");
                            dataSplit.Add(propertyKey + "_State");
                            dataSplit.Add(propertyKey + "_Zip");
                            dataSplit.Add(propertyKey + "_Phone");
                            dataSplit.Add(propertyKey + "_Email");
                            dataSplit.Add(propertyKey + "_Policy_Number");
                            dataSplit.Add(propertyKey + "_Group_Number");
                            dataSplit.Add(propertyKey + "_Contact");
                            dataSplit.Add(propertyKey + "_Contact_Number");
                            dataSplit.Add(propertyKey + "_Contact_Birthday");
                            break;
                        case WorklistPropertyKeyCanadian:
                            dataSplit.Add(propertyKey + "_Card_Number");
                            dataSplit.Add(propertyKey + "_Card_Expiry_Date");
                            dataSplit.Add(propertyKey + "_From_Province");
                            break;    
                        default:
                            dataSplit.Add(propertyKey + "_" + k);
                            break;
                    }
                }
                // Only visits create a '_Count' entry. After the loop k is one past the piece
                // count, so k - 2 is the last visit index: the pieces "", v1, v2 give k = 4 and
                // start 2, and a recorded count of 4 then appends the headers for visits 3 and 4.
                if (maxSpacesList.ContainsKey(propertyKey + "_Count"))
                {
                    AddMissingHeaders(maxSpacesList[propertyKey + "_Count"], k - 2, propertyKey, ref dataSplit, maxSpacesList);
                }
                // The stored value only grows, and it counts header cells rather than entries.
                if (maxSpacesList.ContainsKey(propertyKey))
                {
                    if (maxSpacesList[propertyKey] < dataSplit.Count)
                    {
                        maxSpacesList[propertyKey] = dataSplit.Count;
                    }
                }
                else
                {
                    maxSpacesList.Add(propertyKey, dataSplit.Count);
                }
                return dataSplit;
            }

            /// <summary>
            /// Shared by the header and data passes, so both lay out one visit the same way. The
            /// layout is Date, Time_In, one cell per reason, extra cells up to the most reasons
            /// seen for this visit number, then Outcome and Time_Out. It records the reason maximum
            /// and the highest visit index in maxSpacesList; a piece without '|' writes and records
            /// nothing.
            /// </summary>
            private static void AddVisitsHeaderOrData(string data, string propertyKey, int index, bool addHeader, ref List<string> list, ref Dictionary<string, int> maxSpacesList)
            {
                if (data.Contains("|"))
                {
                    // The added '|' gives one more piece, so a visit with only three '|' still
                    // splits into five pieces and its Time_Out comes out blank. Fewer than five
                    // pieces write no cells, but the index is still recorded below.
                    var fullSplit = (data + "|").Split('|');
                    if (fullSplit.Count() >= 5)
                    {

                        if (addHeader)
                        {
                            list.Add(propertyKey + "_" + index + "_Date");
                            list.Add(propertyKey + "_" + index + "_Time_In");
                        }
                        else
                        {
                            list.Add(fullSplit[0]);
                            list.Add(fullSplit[1].Replace("Time:", ""));
                        }

                        if (fullSplit[2] != null)
                        {
                            // Reasons are separated by ', ', so "Headache, Fever" gives two reason
                            // cells and k ends at 2.
                            var reasons = fullSplit[2].Split(new string[] { ", " }, StringSplitOptions.None);
                            int k = 0;
                            for (; k < reasons.Length; k++)
                            {
                                if (addHeader)
                                {
                                    list.Add(propertyKey + "_" + index + "_Reason_" + (k + 1));
                                }
                                else
                                {
                                    list.Add(reasons[k]);
                                }
                            }
                            // Reason maxima are kept per visit number, so visit 1 can be wider
                            // than visit 2.
                            if (maxSpacesList.ContainsKey(propertyKey + "_Reason_" + index))
                            {
                                if(maxSpacesList[propertyKey + "_Reason_" + index] < k)
                                {
                                    maxSpacesList[propertyKey + "_Reason_" + index] = k;
                                }
                                // Pads up to the widest reason count: header names in the header
                                // pass, blanks in the data pass.
                                for (int m = k; m < maxSpacesList[propertyKey + "_Reason_" + index] ; m++ )
                                {
                                    if (addHeader)
                                    {
                                        list.Add(propertyKey + "_" + index + "_Reason_" + (m + 1));
                                    }
                                    else
                                    {
                                        list.Add("");
                                    }
                                }
                            }
                            else
                            {
                                // The first row to reach this visit number sets its width, so no
                                // padding is needed.
                                maxSpacesList.Add(propertyKey + "_Reason_" + index, k);
                            }
                        }

                        if (addHeader)
                        {
                            list.Add(propertyKey + "_" + index + "_Outcome");
                            list.Add(propertyKey + "_" + index + "_Time_Out");
                        }
                        else
                        {
                            list.Add(!string.IsNullOrEmpty(fullSplit[3]) ? fullSplit[3] : "");
                            list.Add(!string.IsNullOrEmpty(fullSplit[4]) ? fullSplit[4].Replace("Time:", "") : "");
                        }
                    }
                    // Stores the highest index, not a count; with a leading 'Date:' the indexes
                    // start at 1, so the value equals the most visits of any row.
                    if (maxSpacesList.ContainsKey(propertyKey + "_Count"))
                    {
                        if (maxSpacesList[propertyKey + "_Count"] < index)
                        {
                            maxSpacesList[propertyKey + "_Count"] = index;
                        }
                    }
                    else
                    {
                        maxSpacesList.Add(propertyKey + "_Count", index);
                    }
                }
            }

            /// <summary>
            /// Splits one field's text into data cells that match the header groups, and pads
            /// missing visits at the end. The same maxSpacesList is passed through so the visit
            /// helper can read the reason widths.
            /// </summary>
            private static List<string> GetConcatenatedData(string data, string[] separator, string propertyKey, ref Dictionary<string, int> maxSpacesList)
            {
                var dataSplit = new List<string>();
                int countVisits = 0;
                int countParents = 0;
                foreach (string command in data.Split(separator, StringSplitOptions.None))
                {
                    switch (propertyKey)
                    {
                        case WorklistPropertyKeyClearance:
                            // A piece without ' - ' adds no cells. "Physical (Fall) - Completed"
                            // gives Physical, Fall and Completed.
                            if (command.Contains(" - "))
                            {
                                var split = command.Split(new string[] { " - " }, StringSplitOptions.None);
                                for (int i = 0; i < split.Length; i++)
                                {
                                    var d = split[i];
                                    // Parenthesized text counts only when it follows at least one
                                    // character.
                                    int indexOfTime = d.IndexOf("(");
                                    if (indexOfTime > 0)
                                    {
                                        // The length drops both the '(' and the final character,
                                        // so "Physical (Fall)" yields Fall, and removing " (Fall)"
                                        // leaves Physical.
                                        var timeCompleted = d.Substring(indexOfTime + 1, d.Length - indexOfTime - 2);
                                        dataSplit.Add(d.Replace(" (" + timeCompleted + ")", ""));
                                        dataSplit.Add(timeCompleted);
                                    }
                                    else
                                    {
                                        // A bare Missing or Completed fills one cell. Any other
                                        // part without parentheses fills two, the second blank, so
                                        // "Physical - Missing" gives Physical, a blank, then
                                        // Missing.
                                        if (d == "Missing" || d == "Completed")
                                            dataSplit.Add(d);
                                        else
                                        {
                                            dataSplit.Add(d);
                                            dataSplit.Add("");
                                        }
                                    }
                                }
                            }
                            break;
                        case WorklistPropertyKeyImmunization:
                            // Every ' - ' part is one cell, so "MMR - Complete" fills the name and
                            // status cells.
                            if (command.Contains(" - "))
                            {
                                var split = command.Split(new string[] { " - " }, StringSplitOptions.None);
                                for (int i = 0; i < split.Length; i++)
                                {
                                    var d = split[i];
                                    dataSplit.Add(d);
                                }
                            }
                            break;
                        case WorklistPropertyKeyMedication:
                            // "Ibuprofen - 200 - 2 time(s) a day - Daily - Office" splits into
                            // five parts and yields Ibuprofen, 200, 2, Daily and Office. Entries
                            // with fewer than three parts add no cells.
                            var fullSplit = command.Split(new string[] { " - " }, StringSplitOptions.None);
                            if (fullSplit.Count() >= 3)
                            {
                                int i = 0;
                                dataSplit.Add(fullSplit[i]);
                                i++;
                                int tempOut = 0;
                                // The dose is the first part, in any position, that parses as a
                                // whole number. Without one, Find returns null, the join later
                                // writes it as an empty cell, and i does not advance.
                                var dose = fullSplit.ToList().Find(t => int.TryParse(t, out tempOut));
                                dataSplit.Add(dose);
                                if (!string.IsNullOrEmpty(dose))
                                    i++;
                                // The frequency part has its ' time(s) a day' suffix removed; when
                                // none is found the cell is blank.
                                var freq = fullSplit.ToList().Find(t => t.Contains("time(s) a day"));
                                if (!string.IsNullOrEmpty(freq))
                                {
                                    dataSplit.Add(freq.Replace(" time(s) a day", ""));
                                    i++;
                                }
                                else
                                    dataSplit.Add("");
                                // i advances once per part found, so the last two cells are taken
                                // right after them; in the example i reaches 3 and parts 3 and 4
                                // are used. A part past the end is a blank cell.
                                dataSplit.Add(i < fullSplit.Length ? fullSplit[i] : "");
                                i++;
                                dataSplit.Add(i < fullSplit.Length ? fullSplit[i] : "");
                            }
                            break;
                        // countVisits counts every 'Date:' piece, including the empty one before a
                        // leading 'Date:', so the indexes match those the header pass used.
                        case WorklistPropertyKeyVisit:
                            AddVisitsHeaderOrData(command, propertyKey, countVisits, false, ref dataSplit, ref maxSpacesList);
                            countVisits++;
                            break;
                        case WorklistPropertyKeyPhysician:
                        case WorklistPropertyKeyPrimary:
                        case WorklistPropertyKeySecondary:
                            // countParents counts the '|' pieces read so far. The fifth piece
                            // becomes three cells and every other piece one, so seven physician
                            // pieces give nine cells and twelve provider pieces give fourteen,
                            // matching the headers.
                            if (countParents == 4)
                            {
                                // "Town, ST Zip:12345" becomes "Town ,ST Zip:12345  ", whose
                                // tokens are Town, ",ST" and "Zip:12345" plus empty ones. The
                                // three cells are Town, ST and 12345, under City, State and Zip.
                                var sp = (command.Replace(", ", " ,") + "  ").Split(' ');
                                var address = sp.ToList().Find(c => !string.IsNullOrEmpty(c) && !c.StartsWith(",") && !c.StartsWith("Zip:"));
                                var city = sp.ToList().Find(c => c.StartsWith(","));
                                var zip = sp.ToList().Find(c => c.StartsWith("Zip:"));
                                dataSplit.Add(!string.IsNullOrEmpty(address) ? address : "");
                                dataSplit.Add(!string.IsNullOrEmpty(city) ? city.Replace(",", "") : "");
                                dataSplit.Add(!string.IsNullOrEmpty(zip) ? zip.Replace("Zip:", "") : "");
                            }
                            else
                            {
                                dataSplit.Add(command.Replace("Policy number: ", "").Replace("Group number: ", "").Replace("Contact: ", ""));
                            }
                            countParents++;
                            break;
                        // The provincial plan and any unmatched key land here, one cell per piece.
                        default:
                            dataSplit.Add(command);
                            break;
                    }
                }
                // Pads the visits this row lacks. With pieces "", v1 and v2, countVisits is 3; if
                // the highest recorded visit is 4, visits 3 and 4 each get 4 blanks (Date,
                // Time_In, Outcome, Time_Out) plus their recorded reason count.
                if (maxSpacesList.ContainsKey(propertyKey + "_Count") && maxSpacesList[propertyKey + "_Count"] >= countVisits)
                {
                    for (int i = countVisits; i <= maxSpacesList[propertyKey + "_Count"]; i++)
                    {
                        if (maxSpacesList.ContainsKey(propertyKey + "_Reason_" + i))
                        {
                            AddMissingSpaces(4 + maxSpacesList[propertyKey + "_Reason_" + i], 0, ref dataSplit);
                        }
                    }
                }
                return dataSplit;

            }
        }
    }
}
