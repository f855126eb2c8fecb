/*
 * Extends Element with the display settings, attachment and logo of an online-application form
 * element. Settings and the logo filename are filled from data columns, and AttachmentFile is
 * filled as sub-info of type AttachmentFile. LogoUrl is computed on each read from school_id and
 * LogoFilename. KnownType lets the data contract serializer handle the concrete AttachmentFile
 * held behind the interface-typed property.
 */
using System;
using System.Runtime.Serialization;

using quateBex;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nBusObjInterfaces.nAdmissions;
using sellaRel.nAdmissions;
using Newtonsoft.Json;

namespace sellaRel.nOnlineApplication
{
    [KnownType(typeof(AttachmentFile))]
    [DataContract(Namespace = "")]
    public class ElementItem : Element, IElementItem
    {

        #region Properties

        /// <summary>
        /// Carries neither DataMember nor DALColumn, so it is not serialized or loaded from data;
        /// the caller must set it before reading LogoUrl, or the URL will contain 0.
        /// </summary>
        public int school_id { get; set; }

        [DataMember()]
        [DALColumn("el_setting_1")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Setting1 { get; set; }

        [DataMember()]
        [DALColumn("el_setting_2")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Setting2 { get; set; }

        [DataMember()]
        [DALColumn("el_display_as")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string DisplayAs { get; set; }

        /// <summary>
        /// TypeNameHandling.Auto makes Json.NET write a $type entry when the runtime type differs
        /// from the declared IAttachmentFile, so the concrete type can be rebuilt on
        /// deserialization.
        /// </summary>
        [DataMember()]
        [DALSubInfo(typeof(AttachmentFile))]
        [JsonProperty(TypeNameHandling = TypeNameHandling.Auto)]
        public IAttachmentFile AttachmentFile { get; set; }

        [DataMember()]
        [DALColumn("logo_filename")]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string LogoFilename { get; set; }

        [DataMember()]
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string LogoUrl
        {
            get
            {
                string logo = null;
                // With no filename the URL stays null, and NullValueHandling.Ignore then drops
                // LogoUrl from JSON. For example, school_id 12 and LogoFilename "crest.png" give
                // "/ftpimages/12/logo/crest.png".
                if (!String.IsNullOrEmpty(LogoFilename))
                {
                    logo = String.Format("/ftpimages/{0}/logo/{1}", school_id, LogoFilename);
                }
                return logo;
            }
        }
        #endregion
    }
}
