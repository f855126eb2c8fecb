/*
 * Holds one message broadcast with its email, text and voice parts and its recipients, and loads
 * and saves it through the school's IDbDataProviderForBroadcast. Loading reads one multi-result
 * reader in a fixed order and attaches the child rows to their parent by BroadcastId. Saving first
 * turns Recipients into RecipientXml and then calls BroadcastSave. Only after that does it move an
 * uploaded voice file out of temporary storage, because the stored name includes the broadcast id.
 * Audio files are moved, replaced and deleted under the BroadcastAudio folder in step with the
 * record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Runtime.Serialization;
using System.Xml;
using clEnum;
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nBroadcast;
using quateBex.nDalInterfaces;
using sellaRel;
using clUtilities.Storage;
using sellaRel.nBlExceptions;

namespace sellaRel.nBroadcast
{
    [DataContract]
    public class Broadcast : BaseObj, IBroadcast
    {
        protected String _title;
        protected cEnum.BroadcastDeliverTypes _deliverType;
        /// <summary>
        /// A new broadcast starts as Draft with Normal urgency and AndIndividualGroup sending until
        /// a setter or a loaded row changes it.
        /// </summary>
        protected cEnum.BroadcastStatusTypes _statusType = cEnum.BroadcastStatusTypes.Draft;
        protected cEnum.BroadcastUrgencyTypes _urgencyType = cEnum.BroadcastUrgencyTypes.Normal;
        protected cEnum.BroadcastRecipientSendTypes _recipientSendType = cEnum.BroadcastRecipientSendTypes.AndIndividualGroup;
        protected DateTime? _sendDate;
        protected IBroadcastEmail _email;
        protected IBroadcastPhone _phone;
        protected IBroadcastSms _sms;
        protected List<IBroadcastRecipient> _recipients;
        protected String _schoolMailBoxName;
        protected String _schoolName;

        #region Public Members

        /// <summary>
        /// The id is kept in the base class's _internal_id, so this property and the base class
        /// share one value.
        /// </summary>
        [DataMember]
        [DALColumn("broadcast_id")]
        public Nullable<int> BroadcastId
        {
            get { return this._internal_id; }
            set
            {
                MakeDirty();
                this._internal_id = value;
            }
        }

        [DataMember]
        [DALColumn("status_id")]
        public cEnum.BroadcastStatusTypes StatusType
        {
            get { return this._statusType; }
            set
            {
                MakeDirty();
                this._statusType = value;
            }
        }

        /// <summary>
        /// Status and Urgency are plain descriptions read from the database; unlike the typed
        /// fields, their setters do not call MakeDirty.
        /// </summary>
        [DataMember]
        [DALColumn("status_desc")]
        public String Status { get; set; }
        
        [DataMember]
        [DALColumn("urgency_type_id")]
        public cEnum.BroadcastUrgencyTypes UrgencyType
        {
            get { return this._urgencyType; }
            set
            {
                MakeDirty();
                this._urgencyType = value;
            }
        }

        [DataMember]
        [DALColumn("recip_send_type")]
        public cEnum.BroadcastRecipientSendTypes RecipientSendType
        {
            get { return this._recipientSendType; }
            set
            {
                MakeDirty();
                this._recipientSendType = value;
            }
        }

        [DataMember]
        [DALColumn("urgency_type_desc")]
        public String Urgency { get; set; }

        [DataMember]
        [DALColumn("title")]
        public String Title
        {
            get { return this._title; }
            set
            {
                MakeDirty();
                this._title = value;
            }
        }

        [DataMember]
        [DALColumn("deliver_type")]
        public cEnum.BroadcastDeliverTypes DeliverType
        {
            get { return this._deliverType; }
            set
            {
                MakeDirty();
                this._deliverType = value;
            }
        }

        [DataMember]
        [DALColumn("send_date_local")]
        public DateTime? SendDate
        {
            get { return this._sendDate; }
            set
            {
                MakeDirty();
                this._sendDate = value;
            }
        }

        [DataMember]
        [DALColumn("recip_count")]
        public int RecipientCount { get; set; }

        [DataMember]
        public IBroadcastEmail Email
        {
            get { return this._email; }
            set
            {
                MakeDirty();
                this._email = value;
            }
        }

        [DataMember]
        public IBroadcastPhone Phone
        {
            get { return this._phone; }
            set
            {
                MakeDirty();
                this._phone = value;
            }
        }

        [DataMember]
        public IBroadcastSms Sms
        {
            get { return this._sms; }
            set
            {
                MakeDirty();
                this._sms = value;
            }
        }

        /// <summary>
        /// Filled from the fifth result set when loading; GenerateRecipientXML requires every entry
        /// to be a BroadcastRecipient.
        /// </summary>
        [DataMember]
        [DALSubInfo(typeof(List<BroadcastRecipient>))]
        public List<IBroadcastRecipient> Recipients
        {
            get { return this._recipients; }
            set
            {
                MakeDirty();
                this._recipients = value;
            }
        }

        /// <summary>
        /// Neither a data member nor a column: it holds the XML built by GenerateRecipientXML just
        /// before each save, and it keeps its last value when Recipients is null.
        /// </summary>
        public String RecipientXml { get; set; }

        [DataMember]
        [WebApiNotExposed]
        public override String insert_by
        {
            get { return this._insert_by; }
            set { this._insert_by = value; }
        }

        [DataMember]
        [DALColumn("school_mailbox_name")]
        public String SchoolMailBoxName
        {
            get { return this._schoolMailBoxName; }
            set
            {
                MakeDirty();
                this._schoolMailBoxName = value;
            }
        }

        /// <summary>
        /// Mapped from the school_name column but has no DataMember, so data contract serialization
        /// leaves it out.
        /// </summary>
        [DALColumn("school_name")]
        public String SchoolName
        {
            get { return this._schoolName; }
            set
            {
                MakeDirty();
                this._schoolName = value;
            }
        }

        #endregion

        #region Static Methods

        public static Broadcast BroadcastGet(int schoolId, int loggedInUserId, int broadcastId)
        {
            Broadcast broadcast = null;

            using (IDataReader reader = ((IDbDataProviderForBroadcast)
                DbProviderFactory.GetDbProvider(schoolId)).BroadcastGet(broadcastId))
            {
                // Only the first broadcast is returned; the result is null when the reader yields
                // none.
                List<Broadcast> broadcastList = BroadcastListBuilder(reader, schoolId);
                if (broadcastList != null && broadcastList.Count > 0)
                    broadcast = broadcastList[0];
            }

            return broadcast;
        }

        public static List<Broadcast> BroadcastsGet(int schoolId, int loggedInUserId,
            cEnum.BroadcastStatusTypes? statusType, int? pageNumber)
        {
            List<Broadcast> broadcastList = null;
            
            using (IDataReader reader = ((IDbDataProviderForBroadcast)
                DbProviderFactory.GetDbProvider(schoolId))
                .BroadcastsGet(statusType, pageNumber))
            {
                broadcastList = BroadcastListBuilder(reader, schoolId);
            }

            return broadcastList;
        }
        public static BroadcastPhone BroadcastVoiceInfoGet(int schoolId, int BroadcastId)
        {
            IDataReader reader = ((IDbDataProviderForBroadcast)
                DbProviderFactory.GetDbProvider(schoolId)).BroadcastVoiceInfoGet(BroadcastId);

            BroadcastPhone  voiceInfo = cCBO.FillType<BroadcastPhone>(reader);

            return voiceInfo;
        }

        /// <summary>
        /// The reader must hold five result sets in this order: broadcasts, emails, text messages,
        /// voice parts, recipients. Each NextResult moves to the next set, so reordering these
        /// calls would fill the wrong types.
        /// </summary>
        private static List<Broadcast> BroadcastListBuilder(IDataReader reader, int schoolId)
        {
            List<Broadcast> broadcast = cCBO.FillList<Broadcast>(reader, false);
            reader.NextResult();

            List<BroadcastEmail> emails = cCBO.FillList<BroadcastEmail>(reader, false);
            foreach (BroadcastEmail email in emails)
            {
                // A child row goes to the first broadcast with the same id. If none matches, the
                // row is dropped, and a broadcast whose id is null never receives children. If two
                // email rows share an id, the later one overwrites the earlier.
                Broadcast bc = broadcast.FirstOrDefault(c => c.BroadcastId == email.BroadcastId && c.BroadcastId != null);
                if (bc != null) bc.Email = email;
            }
            reader.NextResult();

            List<BroadcastSms> smsList = cCBO.FillList<BroadcastSms>(reader, false);
            foreach (BroadcastSms sms in smsList)
            {
                Broadcast bc = broadcast.FirstOrDefault(c => c.BroadcastId == sms.BroadcastId && c.BroadcastId != null);
                if (bc != null) bc.Sms = sms;
            }
            reader.NextResult();

            List<BroadcastPhone> phoneList = cCBO.FillList<BroadcastPhone>(reader, false);
            foreach (BroadcastPhone phone in phoneList)
            {
                Broadcast bc = broadcast.FirstOrDefault(c => c.BroadcastId == phone.BroadcastId && c.BroadcastId != null);
                if (bc != null) bc.Phone = phone;
            }
            reader.NextResult();

            // Unlike the single email, text and voice parts, recipients accumulate: the list is
            // created on the first match and each further row is appended. A broadcast with no
            // recipient rows therefore keeps Recipients null.
            List<BroadcastRecipient> recipList = cCBO.FillList<BroadcastRecipient>(reader, false);
            foreach (BroadcastRecipient recip in recipList)
            {
                Broadcast bc = broadcast.FirstOrDefault(c => c.BroadcastId == recip.BroadcastId && c.BroadcastId != null);
                if(bc != null)
                {
                    if(bc.Recipients == null)
                    {
                        bc.Recipients = new List<IBroadcastRecipient>();
                    }
                    bc.Recipients.Add(recip);
                }
            }

            return broadcast;
        }

        #endregion

        #region BaseObj Members

        protected override Int32 CreateObject(Int32 loggedInUserId)
        {
            // The XML must be built before BroadcastSave so the provider receives the current
            // recipients; a recipient missing an id or a name throws here, and nothing is saved.
            this.GenerateRecipientXML();

            this.BroadcastId = ((IDbDataProviderForBroadcast)DbProviderFactory
                .GetDbProvider(this.school_id.Value))
                .BroadcastSave(loggedInUserId, this);

            // A voice file is moved only when the record names a file and a fresh upload is
            // waiting in TempFile.
            if (this.Phone != null && this.Phone.File != null && this.Phone.File.Trim().Length > 0 && this.Phone.TempFile != null)
            {
                // The stored name is the base name, an underscore, the new id and the extension:
                // File greeting.wav with id 42 gives greeting_42.wav. This needs the BroadcastId
                // set by the save above.
                string newFilename = this.Phone.FileName + "_" + this.BroadcastId.Value.ToString() + this.Phone.FileExt;
                this.MoveFromTemp(this.Phone.TempFile, newFilename);
            }

            // CreateObject returns 0 even though BroadcastId now holds the new id.
            return 0;
        }

        protected override Int32 UpdateObject(Int32 loggedInUserId)
        {
            this.GenerateRecipientXML();

            ((IDbDataProviderForBroadcast)DbProviderFactory
                .GetDbProvider(this.school_id.Value))
                .BroadcastSave(loggedInUserId, this);

            // There are three cases. A named file with a new upload replaces the stored audio, and
            // a named file without an upload leaves the audio untouched. Only when File is empty
            // does the RemoveFile flag delete the original.
            if (this.Phone != null && this.Phone.File != null && this.Phone.File.Trim().Length > 0)
            {
                if (this.Phone.TempFile != null)
                {
                    string newFilename = this.Phone.FileName + "_" + this.BroadcastId.Value.ToString() + this.Phone.FileExt;
                    this.MoveFromTemp(this.Phone.TempFile, newFilename);

                    // OriginalFileToDelete is removed only in the upload case, and only after the
                    // move has been requested.
                    if (this.Phone.OriginalFileToDelete != null && this.Phone.OriginalFileToDelete.Trim().Length > 0)
                    {
                        this.RemoveFile(this.Phone.OriginalFileToDelete);
                    }
                }
            }
            else if (this.Phone != null && this.Phone.RemoveFile && this.Phone.OriginalFileToDelete != null && this.Phone.OriginalFileToDelete.Trim().Length > 0)
            {
                this.RemoveFile(this.Phone.OriginalFileToDelete);
            }

            // BroadcastId.Value throws InvalidOperationException if the record was saved without
            // an id.
            return this.BroadcastId.Value;
        }

        protected override Int32 DeleteObject(Int32 loggedInUserId)
        {
            // Checked before the provider call, so an unsaved broadcast fails with a cBLException
            // instead of an InvalidOperationException from Value.
            if (!this.BroadcastId.HasValue)
            {
                throw new cBLException("Broadcast ID must be not null and greater than zero.", ExceptionCode.InvalidIdIsZeroOrNegative);
            }

            ((IDbDataProviderForBroadcast)
                DbProviderFactory
                .GetDbProvider(this.school_id.Value))
                .BroadcastDelete(loggedInUserId, this.BroadcastId.Value);

            // The record is deleted first; the audio file named by File is removed afterwards.
            if (this.Phone != null && this.Phone.File != null && this.Phone.File.Trim().Length > 0)
            {
                this.RemoveFile(this.Phone.File);
            }

            return this.BroadcastId.Value;
        }
        
        /// <summary>
        /// Turns Recipients into one XML string for the provider, for example &lt;data&gt;&lt;row
        /// association_id="3" pk="17" name="Grade 5" /&gt;&lt;/data&gt;; an empty list gives
        /// &lt;data /&gt;.
        /// </summary>
        private void GenerateRecipientXML()
        {
            if (this.Recipients != null)
            {
                StringBuilder sb = new StringBuilder();
                XmlWriterSettings settings = new XmlWriterSettings();
                // CheckCharacters makes the writer throw on characters that are not legal in XML,
                // and OmitXmlDeclaration drops the <?xml ?> header that WriteStartDocument would
                // otherwise write.
                settings.CheckCharacters = true;
                settings.CloseOutput = true;
                settings.OmitXmlDeclaration = true;

                using (XmlWriter xWriter = XmlWriter.Create(sb, settings))
                {
                    xWriter.WriteStartDocument();
                    xWriter.WriteStartElement("data");
                    // The foreach casts each IBroadcastRecipient to BroadcastRecipient, so any
                    // other implementation throws InvalidCastException.
                    foreach (BroadcastRecipient r in this.Recipients)
                    {
                        // One invalid recipient aborts the whole build before RecipientXml is
                        // assigned: an AssociationId of 0, a Pk of -1 or an empty Name each
                        // throws.
                        if (r.AssociationId < 1 || r.Pk < 1 || String.IsNullOrEmpty(r.Name))
                        {
                            throw new cBLException("associationid, pk and name are all required..",
                                    ExceptionCode.CannotBeNull);
                        }
                        else
                        {
                            xWriter.WriteStartElement("row");
                            // InvariantCulture keeps the numbers as plain digits whatever the
                            // thread culture is; the writer escapes any quotes or ampersands in
                            // Name.
                            xWriter.WriteAttributeString("association_id",
                                r.AssociationId.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            xWriter.WriteAttributeString("pk",
                                r.Pk.ToString(System.Globalization.CultureInfo.InvariantCulture));
                            xWriter.WriteAttributeString("name",
                                r.Name);
                            xWriter.WriteEndElement();
                        }
                    }
                    xWriter.WriteEndElement();
                    xWriter.WriteEndDocument();
                    xWriter.Close();
                }
                this.RecipientXml = sb.ToString();
            }
        }

        private void MoveFromTemp(String tmpName, String newName)
        {
            // Only the part after the last slash is kept: uploads/tmp/abc.wav becomes abc.wav.
            if (tmpName.Contains("/"))
            {
                tmpName = tmpName.Substring(tmpName.LastIndexOf(Convert.ToChar("/")) + 1);
            }

            if (!this.school_id.HasValue)
            {
                return;
            }

            // Both names are checked after stripping, and any failure returns silently with
            // nothing moved.
            if (!IsPlainFileName(tmpName) || !IsPlainFileName(newName))
            {
                return;
            }

            // The move targets the BroadcastAudio folder of this school's storage, under newName.
            FileSystem fs = new FileSystem(this.school_id.Value, 0);
            fs.MoveFromTemp(tmpName, newName, "BroadcastAudio");
        }

        /// <summary>
        /// Returns true only for a non-blank name that contains no character from
        /// Path.GetInvalidFileNameChars and is neither . nor ..; for example abc.wav passes, while
        /// an empty name or .. fails.
        /// </summary>
        private static bool IsPlainFileName(String name)
        {
            if (String.IsNullOrWhiteSpace(name))
            {
                return false;
            }

            if (name.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) >= 0)
            {
                return false;
            }

            return name != "." && name != "..";
        }

        private void RemoveFile(String filename)
        {
            if (!this.school_id.HasValue)
            {
                return;
            }

            if (!IsPlainFileName(filename))
            {
                return;
            }

            FileSystem fs = new FileSystem(this.school_id.Value, 0);
            // The school id and the name are checked first, and either failure returns silently.
            // The path is BroadcastAudio joined by a backslash, for example
            // BroadcastAudio\greeting_42.wav.
            fs.Delete("BroadcastAudio\\" + filename);
        }

        /// <summary>
        /// New and updated broadcasts must both carry a recipient list, even an empty one; only
        /// null is rejected.
        /// </summary>
        private void CommonValidation()
        {
            if (this.Recipients == null)
            {
                throw new cBLException("Cannot save a conversation without a recipient list.", ExceptionCode.CannotBeNull);
            }
        }

        protected override void NewRecordValidation(Int32 schoolId, Int32 loggedInUserId)
        {
            this.CommonValidation();
        }

        protected override void UpdateRecordValidation(Int32 schoolId, Int32 loggedInUserId)
        {
            // A null id passes this check; only an id that is present and zero or below is
            // rejected.
            if (this.BroadcastId.HasValue && this.BroadcastId < 1)
            {
                throw new cBLException("Broadcast ID must be greater than zero.", ExceptionCode.InvalidId);
            }
            this.CommonValidation();
        }

        #endregion
    }
}
