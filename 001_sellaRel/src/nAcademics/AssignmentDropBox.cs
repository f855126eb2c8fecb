/*
 * Saves a student's homework drop box entry, moves newly uploaded files into per-student storage,
 * deletes removed files, and opens Crocodoc viewing or annotation sessions for submitted
 * documents. Save checks each entry in Files and moves new uploads into the drop box folder. It
 * then turns the list into FileDetail XML with BuildFileXml and writes the row through the
 * assignment data provider. Remove, GetDocumentViewSession and CreateViewableDocument are static
 * and work from ids alone, reading drop box rows again through the provider. Every Crocodoc call
 * sets the shared static ApiToken first, because the library keeps the token in static state.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using Crocodoc;
using Newtonsoft.Json;
using System.IO;
using System.Configuration;
using System.Collections.Generic;
using System.Data;
using System.Web;
using nAcademics.nAssignment;
using quateBex;
using quateBex.nDalInterfaces;
using System.Linq;

namespace sellaRel.nAcademics
{
    /// <summary>
    /// One drop box row, mapped to columns through DALColumn and serialized with an empty data
    /// contract namespace. Files is the in-memory list that Save validates and writes into
    /// FileDetail.
    /// </summary>
    [KnownType(typeof(Assignment2))]
    [DataContractAttribute(Namespace = "")]
    public class AssignmentDropBox : BaseObj
    {
        #region include CROCODOC_API_KEY
        const string CROCODOC_API_KEY = "YOUR_CROCODOC_API_KEY";
        #endregion
        #region Dropbox Getter Setters
        private int _dropBoxId;
        [DataMember]
        [DALColumn("drop_box_id")]
        public int DropBoxId
        {
            get { return _dropBoxId; }
            set { _dropBoxId = value; }
        }

        private int _studentUserId;
        [DataMember]
        [DALColumn("student_user_id")]
        public int StudentUserId
        {
            get { return _studentUserId; }
            set { _studentUserId = value; }
        }

        private int _assignmentIndexId;
        [DataMember]
        [DALColumn("assignment_index_id")]
        public int AssignmentIndexId
        {
            get { return _assignmentIndexId; }
            set { _assignmentIndexId = value; }
        }

        private bool _readyInd;
        [DataMember]
        [DALColumn("ready_ind")]
        public bool ReadyInd
        {
            get { return _readyInd; }
            set { _readyInd = value; }
        }

        private string _detail;
        [DataMember]
        [DALColumn("detail")]
        public string Detail
        {
            get { return _detail; }
            set { _detail = value; }
        }

        /// <summary>
        /// Has no DataMember, so FileDetail is not serialized. Save fills it with the XML from
        /// BuildFileXml whenever Files has entries.
        /// </summary>
        private string _fileDetail;
        [DALColumn("file_detail")]
        public string FileDetail
        {
            get { return _fileDetail; }
            set { _fileDetail = value; }
        }

        private DateTime _lastSubmitDate;
        [DataMember]
        [DALColumn("last_submit_date")]
        public DateTime LastSubmitDate
        {
            get { return _lastSubmitDate; }
            set { _lastSubmitDate = value; }
        }

        private string _GoogleExternalId;
        [DataMember]
        [DALColumn("google_external_id")]
        public string GoogleExternalId
        {
            get { return _GoogleExternalId; }
            set { _GoogleExternalId = value; }
        }

        private string _GoogleExternalUrl;
        [DataMember]
        [DALColumn("google_external_url")]
        public string GoogleExternalUrl
        {
            get { return _GoogleExternalUrl; }
            set { _GoogleExternalUrl = value; }
        }

        /// <summary>
        /// Entries with Id 0 are new uploads. Other entries must already exist in the drop box
        /// folder unless they carry a GoogleExternalUrl.
        /// </summary>
        [DataMember]
        public List<FileInfo> Files { get; set; }

        public string ErrorMsg { get; set; }
        #endregion

        #region FileInfo class
        /// <summary>
        /// Inside this class the name FileInfo means this nested type, so CreateViewableDocument
        /// spells out System.IO.FileInfo when it needs the file system type.
        /// </summary>
        public class FileInfo
        {
            [DataMember]
            public int Id { get; set; }
            [DataMember]
            public String Name { get; set; }
            [DataMember]
            public int Type{ get; set; }
            [DataMember]
            public String FullPath { get; set; }
            [DataMember]
            public int Size { get; set; }
            [DataMember]
            public String ExternalId { get; set; }
            [DataMember]
            public String SessionId { get; set; }
            [DataMember]
            public String GoogleExternalId { get; set; }
            [DataMember]
            public String GoogleExternalUrl { get; set; }
            [DataMember]
            public String PdtempPath { get; set; }
            [DataMember]
            public String DropBoxPath { get; set; }
            /// <summary>
            /// Set only by CreateViewableDocument. When no outcome is reached, it keeps the enum's
            /// default value.
            /// </summary>
            [DataMember]
            public DocumentStatusCode status {get; set;}
        }
        #endregion

        /// <summary>
        /// enable drop box feature for the given assignment
        /// </summary>
        public static void EnableForAssignment(int schoolId, int assignmentIndexId, int publishInd, int lastModify)
        {
            // A non-positive school id returns without touching the database.
            if (schoolId <= 0) return;

            // Each flag is true only on an exact match with its PublishInd value, so any other
            // publishInd clears both flags.
            bool indOnline = (publishInd == (int)AssignmentIndex2.PublishInd.Online) ? true : false;
            bool indOpen = (publishInd == (int)AssignmentIndex2.PublishInd.Open) ? true : false;

            var provider = (IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolId);
            // The returned reader is only disposed and never read. The provider call itself does
            // the update.
            using (
                provider.AssignmentIndexPublishOption(assignmentIndexId, indOnline, indOpen, lastModify))
            {
            }
        }

        /// <summary>
        /// Returns the saved drop box id, or 0 when school_id or the last modify user is missing,
        /// or when the provider returns no row. Validation failures throw before anything is
        /// written.
        /// </summary>
        public int Save(string userFirstName, string userLastName)
        {
            string uploadFolder;
            string[] elementNames;
            String destEncodeFileName;
            char[] invalidChars;

            // Both values are nullable and are read with .Value further down. If either is null,
            // the method falls through and returns 0.
            if ((this.school_id != null) && (this._last_modify_user_id != null))
            {
                // With no files, validation, moving and XML building are all skipped, and
                // _fileDetail keeps whatever value it already had.
                if ((this.Files != null) && (Files.Count > 0))
                {
                    // A submitter without a student id must supply both names. A null in either
                    // one throws before any file is moved.
                    if (_studentUserId <= 0)      //submitter is not a student
                    {
                        if ((userLastName == null) || (userFirstName == null))
                        {
                            throw new UnauthorizedAccessException("Unable to store drop box file due to invalid user name.");
                        }
                    }

                    var uploadPath = ConfigurationManager.AppSettings["ftpimagesPhysicalPath"];

                    // The parts are joined without a separator after uploadPath, so the setting
                    // must end in one. For example, "D:\ftp\" with school 12 and assignment 345
                    // gives "D:\ftp\12\dropbox\345\".
                    uploadFolder = string.Format("{0}{1}\\dropbox\\{2}\\", 
                                                    uploadPath,
                                                    this.school_id, 
                                                    this._assignmentIndexId);

                    // The per-student folder is appended here. elementNames carries the same
                    // assignment and student parts to MoveFile, so files land under the path this
                    // code checks.
                    string dropBoxPath = System.IO.Path.Combine(uploadFolder, AssignmentSubmission.DropBoxFolderGet(this.school_id.Value, this._studentUserId));
                    elementNames =  new string[]{ this._assignmentIndexId.ToString(), AssignmentSubmission.DropBoxFolderGet(this.school_id.Value, this._studentUserId) };
                    invalidChars = System.IO.Path.GetInvalidFileNameChars();

                    foreach (var fileInfo in Files)
                    {//make sure the file uploaded is legal, move from pdtemp to dropBoxPath
                        // Entries linked to Google are skipped entirely, since they have no local
                        // file to check or move.
                        if (string.IsNullOrEmpty(fileInfo.GoogleExternalUrl))
                        {
                            // Id 0 marks a new upload. It needs both FullPath and Name, or it
                            // throws.
                            if (fileInfo.Id == 0)
                            {//new file photo
                                if (!string.IsNullOrEmpty(fileInfo.FullPath)) //source encoded file name exist
                                {
                                    if (!string.IsNullOrEmpty(fileInfo.Name))
                                    {//destination encoded file name exist
                                        // Name must not be empty, "." or "..", and must contain no
                                        // invalid file name characters. Path separators are in
                                        // that set, so Name cannot point to another folder.
                                        if (!IsPlainFileName(fileInfo.Name, invalidChars))
                                        {
                                            throw new nBlExceptions.cBLException("Cannot save: destination file name is invalid [1].", nBlExceptions.ExceptionCode.UploadedFileNameNotFound);
                                        }

                                        // The destination name is FullPath after URL decoding,
                                        // with quotes and invalid file name characters removed.
                                        // For example, "my%20essay%2F1.docx" decodes to "my
                                        // essay/1.docx", and removing "/" leaves "my essay1.docx".
                                        destEncodeFileName = HttpUtility.UrlDecode(fileInfo.FullPath);
                                        destEncodeFileName = destEncodeFileName.Replace("\"", "");
                                        foreach (char c in invalidChars)
                                        {
                                            destEncodeFileName = destEncodeFileName.Replace(c.ToString(), "");
                                        }

                                        fileInfo.DropBoxPath = System.IO.Path.Combine(dropBoxPath, destEncodeFileName);

                                        //move file
                                        fileInfo.PdtempPath = null;
                                        // MoveFile takes Name as the source and the cleaned name
                                        // as the destination. Name is then replaced, so
                                        // BuildFileXml records the stored file name.
                                        MoveFile(fileInfo.Name, destEncodeFileName, elementNames);
                                        fileInfo.Name = destEncodeFileName;
                                    }
                                    else
                                    {
                                        throw new nBlExceptions.cBLException("Cannot save: destination file name is missing [1].", nBlExceptions.ExceptionCode.UploadedFileNameNotFound);
                                    }
                                }
                                else
                                {
                                    throw new nBlExceptions.cBLException("Cannot save: temp file name is missing [2].", nBlExceptions.ExceptionCode.UploadedFileNameNotFound);
                                }
                            }
                            else
                            {
                                // For an existing file, the name must be plain and the file must
                                // exist in the student's folder. Both failures throw the same
                                // message.
                                if (!IsPlainFileName(fileInfo.Name, invalidChars))
                                {
                                    throw new nBlExceptions.cBLException("Cannot save: dropbox file is missing [3].", nBlExceptions.ExceptionCode.UploadedFileNameNotFound);
                                }

                                fileInfo.DropBoxPath = System.IO.Path.Combine(dropBoxPath, fileInfo.Name);
                                if (!File.Exists(fileInfo.DropBoxPath))
                                {
                                    throw new nBlExceptions.cBLException("Cannot save: dropbox file is missing [3].", nBlExceptions.ExceptionCode.UploadedFileNameNotFound);
                                }
                            }
                        }
                    }//for each fileinfo in this.Files

                    //create file detail xml
                    this._fileDetail = BuildFileXml();
                }//if ( (this.Files ...

                // A zero DropBoxId is sent to the provider as null rather than 0.
                int? localDropBoxId = null;
                int newDropBoxId = 0;
                if (this._dropBoxId != 0)
                {
                    localDropBoxId = this._dropBoxId;
                }
                var provider = (IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(this.school_id.Value);
                using (IDataReader idr = provider.AssignmentDropBoxSave(localDropBoxId, this._studentUserId, this._assignmentIndexId, this._readyInd, this._detail, this._fileDetail, this._last_modify_user_id.Value))
                {
                    // The first column of the first row is taken as the saved id. It is written
                    // back to DropBoxId so later calls on this object use it.
                    if ((idr != null) && idr.Read())
                    {
                        newDropBoxId = idr.GetInt32(0);
                        this.DropBoxId = newDropBoxId; //assign to this object
                        return newDropBoxId;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Looks up the file name and Crocodoc id before removing the record. It then deletes the
        /// stored file and the Crocodoc copy only when the record is gone and a name was found.
        /// </summary>
        public static void Remove(int school_id, int fileId, int modifiedById, int dropBoxId, int studentId, int assignmentIndexId)
        {
            if (school_id <= 0)
            {
                return;
            }

            String fileName = string.Empty;
            String external_id = string.Empty;

            int ordExternalId;

            var provider = (IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(school_id);
            using (IDataReader rdr = provider.DropBoxGet(dropBoxId))
            {
                // Every row is scanned. If fileId appears in more than one row, the values from
                // the last match are kept.
                while ((rdr != null) && rdr.Read())
                {
                    int rec_file = quateBex.cNull.CheckNullInteger(rdr["drop_box_file_id"]);
                    if (rec_file == fileId)
                    {
                        // The direct cast throws if file_name is DBNull for the matching row.
                        fileName = (string)rdr["file_name"];
                        ordExternalId = rdr.GetOrdinal("external_id");
                        if (!rdr.IsDBNull(ordExternalId))
                        {
                            external_id = rdr[ordExternalId].ToString();
                        }
                    }
                }
            }

            // The remove call runs even when no row matched fileId. In that case fileName stays
            // empty and the deletes below are skipped.
            provider.AssignmentDropBoxRemove(fileId, modifiedById);

            //if this file being used by other dropbox file then do not delete the file
            if (string.IsNullOrEmpty(fileName) || FindDropBoxFile(school_id, dropBoxId, fileId)) return;

            //delete the file
            clUtilities.Storage.FileSystem fileSystem = new clUtilities.Storage.FileSystem(school_id, modifiedById);
            // The relative path follows the same dropbox, assignment and student folder layout
            // that Save builds.
            fileSystem.Delete("dropbox\\" + assignmentIndexId + "\\" + AssignmentSubmission.DropBoxFolderGet(school_id, studentId) + "\\" + fileName);

            // The Crocodoc document is deleted only when an external id was recorded for the file.
            if (!string.IsNullOrEmpty(external_id))
            {
                Crocodoc.Crocodoc.ApiToken = CROCODOC_API_KEY;
                CrocodocDocument.Delete(external_id);
            }
        }

        /// <summary>
        /// Returns true only for a non-empty name that is not "." or ".." and has none of the given
        /// characters.
        /// </summary>
        private static bool IsPlainFileName(string name, char[] invalidChars)
        {
            if (string.IsNullOrEmpty(name) || name == "." || name == "..")
            {
                return false;
            }

            return name.IndexOfAny(invalidChars) < 0;
        }

        /// <summary>
        /// Returns true when any row of drop box dbId still has the given file id. Remove calls it
        /// after removing the record.
        /// </summary>
        private static bool FindDropBoxFile(int schoolId, int dbId, int fileId)
        {
            var provider = (IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolId);
            using (IDataReader rdr = provider.DropBoxGet(dbId))
            {
                while ((rdr != null) && rdr.Read())
                {
                    int fid = quateBex.cNull.CheckNullInteger(rdr["drop_box_file_id"]);
                    if (fid == fileId)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public String BuildFileXml()
        {
            System.Text.StringBuilder returnXml = new System.Text.StringBuilder("");
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.CheckCharacters = true;
            settings.CloseOutput = true;
            settings.OmitXmlDeclaration = true;
            using (XmlWriter writer = XmlWriter.Create(returnXml, settings))
            {
                try
                {
                    // An empty list writes nothing and gives "". A null Files throws here, which
                    // the catch below turns into "".
                    if (Files.Count > 0)
                    {
                        writer.WriteStartDocument();

                        writer.WriteStartElement("files");
                        foreach (var file in Files)
                        {
                            writer.WriteStartElement("file");
                            writer.WriteAttributeString("id", file.Id.ToString());
                            writer.WriteAttributeString("name", file.Name);
                            writer.WriteAttributeString("typeid", file.Type.ToString());
                            writer.WriteAttributeString("size", file.Size.ToString());

                            // The Google attributes are written only when both the id and the url
                            // are non-null.
                            if (file.GoogleExternalId != null && file.GoogleExternalUrl != null)
                            {
                                writer.WriteAttributeString("gglid", file.GoogleExternalId.ToString());
                                writer.WriteAttributeString("gglurl", file.GoogleExternalUrl.ToString());
                            }
                           

                            writer.WriteEndElement();
                        }
                        writer.WriteEndElement();

                        writer.WriteEndDocument();
                        writer.Close();
                    }
                }
                catch (Exception)
                {
                    // On any exception the builder is cleared, so the caller gets "" rather than
                    // partial XML.
                    returnXml.Remove(0, returnXml.Length);
                }
            }

            return returnXml.ToString();
        }

        /// <summary>
        /// Does nothing when school_id is null. Otherwise it moves the file under "dropbox" using
        /// the given path parts and this object's student id.
        /// </summary>
        private void MoveFile(String source, String destination, string[] locationParts)
        {
            if (this.school_id == null)
            {
                return;
            }

            clFileUtils.nLocal.cFile file = new clFileUtils.nLocal.cFile(this.school_id.Value, this._studentUserId);
            file.MoveToFtpImages(source, destination, "dropbox", locationParts);
        }

        /// <summary>
        /// Returns a FileInfo that carries only SessionId. It first converts the document and waits
        /// for it when no externalId is given. SessionId is empty when no converted document is
        /// available.
        /// </summary>
        public static FileInfo GetDocumentViewSession(int schoolId, int dropBoxId, int assignmentIndexId, bool editable, int dropBoxFileId, String externalId, int viewerId, String viewerName)
        {
            Crocodoc.Crocodoc.ApiToken = CROCODOC_API_KEY;

            FileInfo fileInfo;
            // Conversion waits until the document is ready. Only a DONE status supplies an id, so
            // an ERROR or timeout leaves externalId empty and no session is created.
            if (String.IsNullOrEmpty(externalId))
            {
                //if the file has not been converted, convert it
                fileInfo = CreateViewableDocument(schoolId, dropBoxId, dropBoxFileId, assignmentIndexId, true);
                if (fileInfo.status == DocumentStatusCode.DONE)
                {
                    externalId = fileInfo.ExternalId;
                }
            }

            var sessionId = String.Empty;
            if (!String.IsNullOrEmpty(externalId))
            {
                // Editable sessions name the viewer for annotations. The cast to uint wraps a
                // negative viewerId, since casts are unchecked by default.
                if (editable)
                {
                    var sessionOptions = new CreateSessionOptions();
                    sessionOptions.IsEditable = true;
                    sessionOptions.User = new CrocodocUser();
                    sessionOptions.User.ID = (uint)viewerId;
                    sessionOptions.User.Name = viewerName;
                    sessionOptions.Sidebar = SidebarOptions.AUTO;

                    sessionId = CrocodocSession.Create(externalId, sessionOptions);
                }
                else
                {
                    sessionId = CrocodocSession.Create(externalId);
                }
            }
         

            return new FileInfo { SessionId = sessionId };
        }

        /// <summary>
        /// Returns the Crocodoc id for a drop box file. If none is stored yet, it uploads the file,
        /// saves the new id, and can optionally poll until processing finishes.
        /// </summary>
        public static FileInfo CreateViewableDocument(int schoolId, int dropBoxId, int dropBoxFileId, int assignmentIndexId, bool waitUntilReady)
        {
            Crocodoc.Crocodoc.ApiToken = CROCODOC_API_KEY;

            var fileInfo = new FileInfo();

            DocumentStatus doc;
            // If no row matches dropBoxFileId, this default submission is used, and the path below
            // is built from its default values.
            var submission = new AssignmentSubmission();
            var submissions = AssignmentSubmission.DropBoxGet(schoolId, dropBoxId);
            foreach (AssignmentSubmission sub in submissions)
            {
                if (sub.DropBoxFileID == dropBoxFileId)
                {
                    submission = sub;
                    break;
                }
            }

            // A stored external id is reported as DONE without contacting the service.
            if (!String.IsNullOrEmpty(submission.ExternalId))
            {
                fileInfo.status = DocumentStatusCode.DONE;
                fileInfo.ExternalId = submission.ExternalId;
            }
            else
            {
                string corpFolder = ConfigurationManager.AppSettings["ftpimagesPhysicalPath"] + schoolId + "\\dropbox\\" + assignmentIndexId + "\\";
                var readFolder = Path.Combine(corpFolder, AssignmentSubmission.DropBoxFolderGet(schoolId, submission.StudentUserID));

                // The path follows the same dropbox, assignment and student folder layout as Save.
                var myFilePath = readFolder + @"\" + submission.FileName;
                var docPath = new System.IO.FileInfo(myFilePath);

                // Only these extensions are uploaded. Any other type returns with ExternalId null
                // and status left at its default.
                switch (docPath.Extension.ToLower())
                {
                    case ".doc":
                    case ".docx":
                    case ".pdf": 
                    case ".ppt":
                    case ".pptx":
                        var uploadResult = CrocodocDocument.UploadFile(myFilePath);
                        if (!uploadResult.HasError)
                        {
                            fileInfo.ExternalId = uploadResult.UUID;

                            //save the crocodoc external id
                            var provider = (IDbDataProviderForAssignment)DbProviderFactory.GetDbProvider(schoolId);
                            // The id is saved before polling starts, so later calls reuse it even
                            // if the wait times out.
                            provider.DropBoxExternalIdSave(dropBoxFileId, fileInfo.ExternalId);

                            // Up to 30 checks with a 10 second sleep after each non-final one, so
                            // the request thread can block for about 300 seconds. If neither DONE
                            // nor ERROR is seen, status keeps its default.
                            if (waitUntilReady)
                            {
                                // wait until the document is done processing
                                for (int attempt = 0; attempt < 30; ++attempt)
                                {
                                    doc = GetDocumentStatus(fileInfo.ExternalId);
                                    if (doc.Status == DocumentStatusCode.DONE)
                                    {
                                        fileInfo.status = doc.Status;
                                        break;
                                    }
                                    if (doc.Status == DocumentStatusCode.ERROR)
                                    {
                                        fileInfo.status = doc.Status;
                                        break;
                                    }
                                    System.Threading.Thread.Sleep(10000); // wait 10 seconds
                                }
                            }
                        }
                        else
                        {
                            fileInfo.status = DocumentStatusCode.ERROR;
                        }
                        break;
                }
            }

            return fileInfo;
        }

        /// <summary>
        /// Exceptions from the status call are caught and returned as a DocumentStatus whose Error
        /// holds the exception message, so callers only ever see a status object.
        /// </summary>
        public static DocumentStatus GetDocumentStatus(string externalId)
        {
            Crocodoc.Crocodoc.ApiToken = CROCODOC_API_KEY;

            DocumentStatus doc;
            try
            {
                doc = Crocodoc.CrocodocDocument.Status(externalId);
            }
            catch (Exception ex)
            {
                doc = new DocumentStatus();
                doc.Error = ex.Message;
            }

            return doc;
        }
    }
}
