/*
 * Holds a broadcast's voice settings: sender number, spoken text, the audio file name and the
 * voice option. TempFile, OriginalFileToDelete and RemoveFile carry no DALColumn tag and are only
 * data members. FileName and FileExt are derived from File by splitting at its last period and are
 * cached in their fields once set, so a later change to File does not refresh them unless those
 * fields are cleared. VoiceOption never hands back the invalid member.
 */
using System;
using System.Runtime.Serialization;
using clEnum;


namespace quateBex.nBusObjInterfaces.nBroadcast {

    [DataContract]
    public class BroadcastPhone : IBroadcastPhone {

        private cEnum.BroadcastVoiceOption _voiceOption;

        private string _ext;
        private string _fileName;
        private int _broadcastId;
        private string _from;
        private string _text;
        private string _file;
        private string _tempFile;
        private string _originalFileToDelete;
        private bool _removeFile;

        /// <summary>
        /// Mapped to a column but kept out of serialization by IgnoreDataMember.
        /// </summary>
        [DALColumn("broadcast_id")]
        [IgnoreDataMember]
        public int BroadcastId {
            get { return _broadcastId; }
            set { _broadcastId = value; }
        }

        [DataMember]
        [DALColumn("voice_from_num")]
        public string From {
            get { return _from; }
            set { _from = value; }
        }

        [DALColumn("voice_body")]
        [DataMember]
        public string Text {
            get { return _text; }
            set { _text = value; }
        }

        [DataMember]
        [DALColumn("voice_file_name")]
        public string File {
            get { return _file; }
            set { _file = value; }
        }

		/// <summary>
		/// Does not include extension
		/// </summary>
		[DataMember]
        public string FileName {
            get {
                // The name is rebuilt only when nothing is cached (null or whitespace). For
                // example, File "greeting.wav" gives "greeting" and "a.b.mp3" gives "a.b". If File
                // has no period, the field stays as it was, so null or blank is returned.
                if (_fileName == null || _fileName.Trim().Length < 1) {
                    if (File != null && File.Trim().Length > 0) {
                        int posOfLastPeriod = File.LastIndexOf(".");
                        // make sure we have an extension
                        if (posOfLastPeriod >= 0) {
                            _fileName = File.Substring(0, posOfLastPeriod); // without the extension
						}
                    }
                }
                return _fileName;
            }
            set {
                _fileName = value;
            }
        }

		/// <summary>
		/// Stores any prior uploaded file name at the start of an update if the
		/// new update also includes a new uploaded file. At the end of the update
		/// the prior standing uplodaded file on disk will be deleted
		/// </summary>
		[DataMember]
        public string TempFile {
			get { return _tempFile; }
			set { _tempFile = value; }
		}

        
        [DataMember]
        public string FileExt {
            get {
                // Uses the same caching rule as FileName but keeps the period: "greeting.wav"
                // yields ".wav", and a File ending in a period yields ".". With no period the
                // extension stays unset.
                if (_ext == null || _ext.Trim().Length < 1) {
                    if (File != null && File.Trim().Length > 0) {
                        int posOfLastPeriod = File.LastIndexOf(".");
                        // make sure we have an extension
                        if (posOfLastPeriod >= 0) {
                            _ext = File.Substring(posOfLastPeriod); // with the extension
						}
                    }
                }
                return _ext;
            }
            set {
                _ext = value;
            }
        }

		[DataMember]
        public string OriginalFileToDelete {
			get { return _originalFileToDelete; }
			set { _originalFileToDelete = value; }
		}

        [DataMember]
        public bool RemoveFile {
            get { return _removeFile; }
            set { _removeFile = value; }
        }

        [DALColumn("voice_option_id")]
        [DataMember]
        public cEnum.BroadcastVoiceOption VoiceOption {
            get {
                // The substitution is written back to the field, so after any read the invalid
                // member returns only if it is set again explicitly.
                if (_voiceOption == cEnum.BroadcastVoiceOption.invalid)
                    _voiceOption = cEnum.BroadcastVoiceOption.text_through_voice;
                return _voiceOption;
            }
            set { _voiceOption = value; }
        }
    }

}
