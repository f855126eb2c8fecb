/*
 * Describes form elements, loaded per form type, and their settings on a form, including an
 * attachment and a logo. Element carries the id and name. ElementItem adds two settings, display
 * text, an attachment, and a logo URL built from the school id and file name. JSON reaches the
 * attachment through a private, concretely typed property, because the public property is an
 * interface.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using quateBex;
using quateBex.nDalInterfaces;
using quateBex.nBusObjInterfaces.nOnlineApplication;
using quateBex.nBusObjInterfaces.nAdmissions;
using sellaRel.nAdmissions;
using Newtonsoft.Json;

namespace sellaRel.nOnlineApplication
{
    [DataContract(Namespace = "")]
    public class Element
    {
        [DataMember, DALColumn("oa_element_id")]
        public int? Id { get; set; }
        [DataMember, DALColumn("element_name"), JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Name { get; set; }

        /// <summary>
        /// Returns one Element for each row that the provider's element query yields for formType.
        /// </summary>
        public static List<Element> ElementGet(int schoolId, int loggedInUserId, int formType)
        {
            List<Element> items = cCBO.FillList<Element>(DbProviderFactory.GetDbProvider(schoolId).ApplicationFormElementGet(formType));
            return items;
        }
    }

    [DataContract(Namespace = "")]
    [KnownType(typeof(AttachmentFile))]
    public class ElementItem : Element, IElementItem
    {
        public int school_id { get; set; }

        [DataMember, DALColumn("el_setting_1"), JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Setting1 { get; set; }
        [DataMember, DALColumn("el_setting_2"), JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string Setting2 { get; set; }

        [DataMember, DALColumn("el_display_as"), JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string DisplayAs { get; set; }

        /// <summary>
        /// Hidden from JSON because an interface type cannot be created when deserializing;
        /// AttachmentFileJson stands in for it.
        /// </summary>
        [DataMember, DALSubInfo(typeof(AttachmentFile)), JsonIgnore]
        public IAttachmentFile AttachmentFile { get; set; }

        /// <summary>
        /// Json.NET serializes this private member because of its JsonProperty attribute, and uses
        /// the name AttachmentFile. Reading returns null when the assigned object is not an
        /// AttachmentFile. Writing stores the concrete object in the interface property.
        /// </summary>
        [JsonProperty("AttachmentFile", TypeNameHandling = TypeNameHandling.None)]
        private AttachmentFile AttachmentFileJson
        {
            get { return this.AttachmentFile as AttachmentFile; }
            set { this.AttachmentFile = value; }
        }

        [DataMember, DALColumn("logo_filename"), JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string LogoFilename { get; set; }

        /// <summary>
        /// Computed and read-only: school_id 42 with LogoFilename "crest.png" gives
        /// "/ftpimages/42/logo/crest.png". A null or empty file name gives null, which JSON then
        /// omits. school_id is not a data member, so it must be set on the object before this is
        /// read, or the path holds 0.
        /// </summary>
        [DataMember, JsonProperty(NullValueHandling = NullValueHandling.Ignore, DefaultValueHandling = DefaultValueHandling.Ignore)]
        public string LogoUrl
        {
            get
            {
                string sLogoUrl = null;

                if (!string.IsNullOrEmpty(this.LogoFilename))
                    sLogoUrl = string.Format("/ftpimages/{0}/logo/{1}", this.school_id, this.LogoFilename);

                return sLogoUrl;
            }
        }
    }
}
