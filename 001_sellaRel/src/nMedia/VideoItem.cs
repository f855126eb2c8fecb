/*
 * A file item that stores its files under the "video" FTP subdirectory.
 */
using System.Runtime.Serialization;

namespace sellaRel.nMedia
{
    [DataContract(Namespace = "")]
    public class VideoItem : FileItem
    {
        public VideoItem()
        {
            FtpSubdir = "video";
        }
    }
}
