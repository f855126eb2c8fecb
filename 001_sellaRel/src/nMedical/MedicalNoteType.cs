/*
 * Keeps one school's lookup list of medical note types. Its shape and flow match the other lookup
 * lists. A static method loads every row for a school, and the create, update and delete overrides
 * send the object to the school's medical provider through one private Save. Create stores the
 * returned key in Id, and update ignores it. A clash on the unique description index becomes a
 * friendly business error, and anything else propagates as it was thrown.
 */
using quateBex;
using quateBex.nBusObjInterfaces.nMedical;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using clEnum;
using quateBex.nDalInterfaces;

namespace sellaRel.nMedical
{
    [DataContract]
    public class MedicalNoteType : BaseObj, IMedicalNoteType
    {
        // Column name is set to 'id'; auto-generation should generate this value
        [DataMember]
        [DALColumn("id")]
        public int? Id { get; set; }

        [DataMember]
        [DALColumn("active")]
        public bool Active { get; set; }

        [DataMember]
        [DALColumn("description")]
        public string Description { get; set; }

        [DataMember]
        [DALColumn("in_use")]
        public bool InUse { get; set; }

        /// <summary>
        /// The provider is picked by schoolId only; no user id takes part in the listing.
        /// </summary>
        public static List<MedicalNoteType> MedicalNoteTypeList(int schoolId)
        {
            return cCBO.FillList<MedicalNoteType>(((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId)).MedicalNoteTypeList());
        }

        protected override int CreateObject(int loggedInUserId)
        {
            base.NotLoadedFromDb();

            this.Id = Save(loggedInUserId);
            return this.Id.Value;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            base.NotLoadedFromDb();

            this.Save(loggedInUserId);
            return 0;
        }

        /// <summary>
        /// Used by both CreateObject and UpdateObject. It needs school_id to be set, otherwise
        /// .Value throws before the provider is reached.
        /// </summary>
        private int Save(int loggedInUserId)
        {
            try
            {
                return ((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(this.school_id.Value))
                    .MedicalNoteTypeSave(loggedInUserId, this);
            }
            catch (Exception ex)
            {
                // A message naming the UX_medical_note_type_description index, in any letter case,
                // means the description already exists. It is reported under the
                // ERR_MEDICAL_NOTE_TYPE_DESCRIPTION_UNIQUE code.
                if (ex.Message.IndexOf("UX_medical_note_type_description", StringComparison.OrdinalIgnoreCase) > -1)
                    throw new nBlExceptions.cBLException("ERR_MEDICAL_NOTE_TYPE_DESCRIPTION_UNIQUE", nBlExceptions.ExceptionCode.FriendlyMessage);

                // Any other exception is rethrown as is, with its stack trace.
                throw;
            }
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            base.NotLoadedFromDb();

            ((quateBex.nDalInterfaces.IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(this.school_id.Value))
                .MedicalNoteTypeDelete(loggedInUserId, this);
            return 0;
        }

        // Members that only MedicalNoteType.2.cs had (that copy stays out of the build).
		public static List<MedicalNoteType> MedicalNoteTypeList(int schoolId, int loggedInUserId)
		{
			cLogger.LogBLAction(schoolId, loggedInUserId, "MedicalNoteType.MedicalNoteTypeList", clEnum.cEnum.ActionType.view);

			IDbDataProviderForMedical data = (IDbDataProviderForMedical)DbProviderFactory.GetDbProvider(schoolId);
			return cCBO.FillList<MedicalNoteType>(data.MedicalNoteTypeList());
		}
    }
}
