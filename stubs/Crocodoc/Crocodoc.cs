/*
 * Stand-in for the Crocodoc client library, whose document-viewer web service converts uploaded
 * documents and opens viewing sessions on them. That service cannot be had here, so this plain
 * stand-in keeps the uploaded documents in this process: an upload of an existing file is
 * accepted and at once DONE, and a session can be opened on any document it holds.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Crocodoc
{
    public static class Crocodoc
    {
        public static string ApiToken { get; set; }

        internal static readonly Dictionary<string, string> Documents = new Dictionary<string, string>();
    }

    public enum DocumentStatusCode
    {
        DONE = 1,
        ERROR = 2
    }

    public class DocumentStatus
    {
        public DocumentStatusCode Status { get; set; }
        public string Error { get; set; }
    }

    public class UploadResult
    {
        public bool HasError { get; set; }
        public string Error { get; set; }
        public string UUID { get; set; }
    }

    public static class CrocodocDocument
    {
        public static UploadResult UploadFile(string path)
        {
            if (!File.Exists(path))
                return new UploadResult { HasError = true, Error = "No such file: " + path };
            string uuid = Guid.NewGuid().ToString();
            lock (Crocodoc.Documents)
                Crocodoc.Documents[uuid] = path;
            return new UploadResult { UUID = uuid };
        }

        public static DocumentStatus Status(string uuid)
        {
            lock (Crocodoc.Documents)
            {
                if (uuid != null && Crocodoc.Documents.ContainsKey(uuid))
                    return new DocumentStatus { Status = DocumentStatusCode.DONE };
            }
            return new DocumentStatus { Status = DocumentStatusCode.ERROR, Error = "Unknown document " + uuid };
        }

        public static bool Delete(string uuid)
        {
            lock (Crocodoc.Documents)
                return uuid != null && Crocodoc.Documents.Remove(uuid);
        }
    }

    public enum SidebarOptions
    {
        AUTO
    }

    public class CrocodocUser
    {
        public uint ID { get; set; }
        public string Name { get; set; }
    }

    public class CreateSessionOptions
    {
        public bool IsEditable { get; set; }
        public CrocodocUser User { get; set; }
        public SidebarOptions Sidebar { get; set; }
    }

    public static class CrocodocSession
    {
        public static string Create(string uuid)
        {
            return Create(uuid, new CreateSessionOptions());
        }

        // A session key for a document the stand-in holds.
        public static string Create(string uuid, CreateSessionOptions options)
        {
            if (options == null)
                throw new ArgumentNullException("options");
            lock (Crocodoc.Documents)
            {
                if (uuid == null || !Crocodoc.Documents.ContainsKey(uuid))
                    throw new InvalidOperationException("Unknown document " + uuid);
            }
            return Guid.NewGuid().ToString("N");
        }
    }
}
