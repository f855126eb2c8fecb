/*
 * Specializes MessagePodium for class notes, fixing their type, context label and image folder,
 * and exposes the context value as SchoolClassId.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using sellaRel.nContent;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nAlumni
{
    [DataContract(Namespace = "")]
    public class ClassNote : MessagePodium
    {
        [WebApiNotExposed]
        public override string FtpImagesDirectory { get { return "classnote"; } }

        /// <summary>
        /// Setting the label here means a new note saved through MessagePodium carries
        /// ClassStudents without the caller setting it.
        /// </summary>
        public ClassNote()
        {
            ContextLabelId = cEnum.ContextLabelEnum.ClassStudents;
        }

        [WebApiNotExposed]
        public override int Type { get { return (int)MessageTypes.ClassNote; } }

        [DataMember]
        public int SchoolClassId
        {
            get { return ContextValue; }
            set { ContextValue = value; }
        }

        /// <summary>
        /// A null classId reaches the provider as a null context value.
        /// </summary>
        public static List<ClassNote> GetList(int schoolId, int loggedInUserId, int? classId, int? numRows, int? year)
        {
            return GetList<ClassNote>(schoolId, loggedInUserId, cEnum.ContextLabelEnum.ClassStudents, classId,
                MessageTypes.ClassNote, numRows, year);
        }

        /// <summary>
        /// Delegates to the generic Detail&lt;ClassNote&gt; with the same ids.
        /// </summary>
        public static ClassNote Detail(int schoolId, int loggedInUserId, int messageId)
        {
            return Detail<ClassNote>(schoolId, loggedInUserId, messageId);
        }
    }
}
