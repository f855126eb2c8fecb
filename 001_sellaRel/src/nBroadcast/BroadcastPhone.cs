/*
 * Carries the voice call part of a broadcast, together with the upload state Broadcast uses to
 * move, replace or remove audio files. FileName and FileExt are derived from File on first read
 * and cached. Broadcast joins them with the broadcast id to build the stored name.
 */
using System;
using System.Runtime.Serialization;
using clEnum;
using quateBex;
using quateBex.nBusObjInterfaces.nBroadcast;

namespace sellaRel.nBroadcast
{
    [DataContract]
    public class BroadcastPhone : IBroadcastPhone
    {
        private cEnum.BroadcastVoiceOption _voiceOption;
        private String _ext;
        private String _fileName;

        [DALColumn("broadcast_id")]
        [IgnoreDataMember]
        public int BroadcastId { get; set; }

        [DataMember]
        [DALColumn("voice_from_num")]
        public String From { get; set; }

        [DataMember]
        [DALColumn("voice_body")]
        public String Text { get; set; }

        /// <summary>
        /// the filename as is in the db
        /// </summary>
        [DataMember]
        [DALColumn("voice_file_name")]
        public String File { get; set; }

        /// <summary>
        /// the filename without the file extension
        /// </summary>
        [DataMember]
        public String FileName
        {
            get
            {
                // Derived from the last period of File: greeting.wav gives greeting and a.b.wav
                // gives a.b. With no period, or with an empty File, the result stays null. The
                // value is cached, so changing File later does not change it.
                if (this._fileName == null || this._fileName.Trim().Length < 1)
                {
                    if (this.File != null && this.File.Trim().Length > 0)
                    {
                        int iPeriod = this.File.LastIndexOf(".");

                        if (iPeriod >= 0)
                        {
                            this._fileName = this.File.Substring(0, iPeriod);
                        }
                    }
                }
                return this._fileName;
            }
            set
            {
                this._fileName = value;
            }
        }

        [DataMember]
        public String TempFile { get; set; }

        /// <summary>
        /// the file extension including the leading period
        /// </summary>
        [DataMember]
        public String FileExt
        {
            get
            {
                // Also split at the last period, keeping the period: greeting.wav gives .wav.
                // Without a period the result is null, so Broadcast's stored name then ends right
                // after the id.
                if (this._ext == null || this._ext.Trim().Length < 1)
                {
                    if (this.File != null && this.File.Trim().Length > 0)
                    {
                        int iPeriod = this.File.LastIndexOf(".");

                        if (iPeriod >= 0)
                        {
                            this._ext = this.File.Substring(iPeriod);
                        }
                    }
                }

                return this._ext;
            }
            set
            {
                this._ext = value;
            }
        }

        [DataMember]
        public String OriginalFileToDelete { get; set; }

        [DataMember]
        public Boolean RemoveFile { get; set; }

        [DataMember]
        [DALColumn("voice_option_id")]
        public cEnum.BroadcastVoiceOption VoiceOption
        {
            get
            {
                // A None value is replaced with Text on first read and kept, so callers never see
                // None.
                if (this._voiceOption == cEnum.BroadcastVoiceOption.None)
                {
                    this._voiceOption = cEnum.BroadcastVoiceOption.Text;
                }

                return this._voiceOption;
            }
            set
            {
                this._voiceOption = value;
            }
        }
    }
}
