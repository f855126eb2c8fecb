/*
 * Turns an uploaded file or a pasted block of text into import rows and matches them against
 * student and user records through an IChargeImportDataProvider. For files, the import type picks
 * the row class; the temp file is read, then deleted, and only then are the rows sent for
 * matching. For pasted text, the first row decides whether an id column is present. Every
 * non-blank row is split into columns and becomes a name-only or a name-and-id item before the
 * same match step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using quateBex;
using quateBex.nBusObjInterfaces.nFinancials.Import;


namespace sellaRel.nFinancials.Import
{
    public partial class ChargeImportMatcher
    {
        //constructor
        public ChargeImportMatcher(IChargeImportDataProvider dataProvider)
        {
            DataProvider = dataProvider;
        }

        //properties!
        private IChargeImportDataProvider DataProvider { get; set; }

        //files!
        public List<string> ValidateFile(ChargeImportMatchParameters parameters)
        {
            // Filled by ValidateColumns for the chosen row type. An import type outside the four
            // cases returns the list empty.
            var missingColumns = new List<string>();

            switch(parameters.ImportType)
            {
                case(clEnum.cEnum.ChargeImportType.StudentName):
                    ValidateColumns<StudentNameImportItem>(parameters.ImportFile, missingColumns);
                    break;
                case (clEnum.cEnum.ChargeImportType.StudentNameWithId):
                    ValidateColumns<StudentNameIdImportItem>(parameters.ImportFile, missingColumns);
                    break;
                case (clEnum.cEnum.ChargeImportType.StudentNameWithCharge):
                    ValidateColumns<StudentNameChargeImportItem>(parameters.ImportFile, missingColumns);
                    break;
                case (clEnum.cEnum.ChargeImportType.StudentNameWithIdAndCharge):
                    ValidateColumns<StudentNameChargeIdImportItem>(parameters.ImportFile, missingColumns);
                    break;
            }

            return missingColumns;
        }

        /// <summary>
        /// Reading must happen before DeleteTempFile and matching after it; moving the delete
        /// earlier would leave nothing to read.
        /// </summary>
        public List<ChargeImportResult> MatchRecords(ChargeImportMatchParameters parameters)
        {

            // get a List of IChargeImportItem from the import file
            var list = new List<IChargeImportItem>();


            switch(parameters.ImportType)
            {
                case(clEnum.cEnum.ChargeImportType.StudentName):
                    AddRecordsToList(list, GetRecordsToImport<StudentNameImportItem>(parameters.ImportFile));
                    break;
                case(clEnum.cEnum.ChargeImportType.StudentNameWithId):
                    AddRecordsToList(list, GetRecordsToImport<StudentNameIdImportItem>(parameters.ImportFile));
                    break;
                case(clEnum.cEnum.ChargeImportType.StudentNameWithCharge):
                    AddRecordsToList(list, GetRecordsToImport<StudentNameChargeImportItem>(parameters.ImportFile));
                    break;
                case(clEnum.cEnum.ChargeImportType.StudentNameWithIdAndCharge):
                    AddRecordsToList(list, GetRecordsToImport<StudentNameChargeIdImportItem>(parameters.ImportFile));
                    break;
            }

            // Runs even when no rows were read, including for an unknown import type; only an
            // empty file name skips it.
            DeleteTempFile(parameters.ImportFile);

            // match the records
            return DataProvider.MatchRecords<ChargeImportResult>(list, parameters.ImportType);
        }

        private List<IChargeImportItem> GetRecordsToImport<T>(string fileName) where T : IChargeImportItem
        {
            // An empty file name gives null, not an empty list. AddRecordsToList skips the null,
            // and the empty list then makes MatchRecords return no results.
            if (!string.IsNullOrEmpty(fileName))
            {
                return DataProvider.GetRecordsToImport<T>(fileName).ToList();
            }
            return null;
        }

        private void AddRecordsToList(List<IChargeImportItem> list, List<IChargeImportItem> subList)
        {
            if (subList != null)
            {
                list.AddRange(subList);
            }
        }

        private void DeleteTempFile(string fileName)
        {
            //delete the file from the temp drive
            if (!string.IsNullOrEmpty(fileName))
            {
                var fileUtility = new nTools.FileUtility(DataProvider.SchoolId, DataProvider.LoggedInUserId);
                var funcs = fileUtility.fileFuncs;
                funcs.DeleteFromTemp(fileName);
            }
        }

        //pasting
        public List<ChargeImportResult> MatchPastedRecords(string userList)
        {
            // get a List of IChargeImportItem from the pasted rows
            var list = new List<IChargeImportItem>();

            // Starts as name-only and switches to the id layout only if the first row holds a
            // whole-number column.
            var type = clEnum.cEnum.ChargeImportType.StudentName;
            // Splitting on both CRLF and LF handles either line ending. Blank lines survive the
            // split and are skipped in the loop.
            var records = userList.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

            if (records.Length > 0)
            {
                // The id column is fixed from the first row and used for every row. A first row
                // without a number makes the whole paste name-only, even if later rows carry ids.
                var idCol = GetIdColumn(records[0]);

                if (idCol > -1)
                {
                    type = clEnum.cEnum.ChargeImportType.StudentNameWithId;
                }


                foreach (var record in records)
                {
                    if (record.Trim().Length > 0)
                    {
                        if (type == clEnum.cEnum.ChargeImportType.StudentName)
                        {
                            list.Add(GetStudentNameRow(SplitPastedRow(record)));
                        }
                        else
                        {
                            list.Add(GetStudentNameAndIdRow(SplitPastedRow(record), idCol));
                        }
                    }
                }
            }

            return DataProvider.MatchRecords<ChargeImportResult>(list, type);
        }

        /// <summary>
        /// Returns the index of the first column that int.TryParse accepts, or -1. Example: a row
        /// of first name, last name and 1234 splits into three columns and gives 2; empty columns
        /// never match.
        /// </summary>
        private int GetIdColumn(string firstRow)
        {
            var idCol = -1;
            var testId = 0;
            var columns = SplitPastedRow(firstRow);
            for (var i = 0; i < columns.Length; i++)
            {
                if (int.TryParse(columns[i], out testId))
                {
                    idCol = i;
                    break;
                }
            }
            return idCol;
        }

        private string[] SplitPastedRow(string row)
        {
            // Empty entries are dropped, so two separators in a row give no empty column. Spaces also
            // separate, so a name containing a space spans two columns.
            return row.Split(new[] { "\t", ",", " " }, StringSplitOptions.RemoveEmptyEntries);
        }

        private StudentNameImportItem GetStudentNameRow(string[] columns)
        {
            var record = new StudentNameImportItem();
            // Only the first two columns are used; a one-column row leaves LastName unset.
            if (columns.Length > 0)
            {
                record.FirstName = columns[0].Trim();

                if (columns.Length > 1)
                {
                    record.LastName = columns[1].Trim();
                }
            }

            return record;
        }

        /// <summary>
        /// Walks the columns in order: the id column sets UserId, the first other column sets the
        /// first name, and the next one sets the last name. Example: "1234\tfirst\tlast" with
        /// idColumn 0 sets the id at i 0 and the names at 1 and 2, then stops. With idColumn 2, the
        /// names are both set by i 1, but the loop goes on to i 2 for the id.
        /// </summary>
        private StudentNameIdImportItem GetStudentNameAndIdRow(string[] columns, int idColumn)
        {
            var record = new StudentNameIdImportItem();

            var isFirstNameSet = false;
            var isLastNameSet = false;

            if (columns.Length > 0)
            {
                int userId;
                for (var i = 0; i < columns.Length; i++)
                {

                    if (i == idColumn)
                    {
                        // If the value at the id position is not a whole number, UserId stays
                        // unset for that row.
                        if (int.TryParse(columns[i].Trim(), out userId))
                        {
                            record.UserId = userId.ToString();
                        }
                    }
                    else if (!isFirstNameSet)
                    {
                        record.FirstName = columns[i].Trim();
                        isFirstNameSet = true;
                    }
                    else if (!isLastNameSet)
                    {
                        record.LastName = columns[i];
                        isLastNameSet = true;
                    }


                    //if we have moved past the id column and we have both first and last name set then end.
                    if (i >= idColumn && isLastNameSet && isFirstNameSet)
                        break;
                }
            }

            return record;
        }

    }
}
