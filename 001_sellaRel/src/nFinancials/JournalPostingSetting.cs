/*
 * Holds a school's journal posting reference settings: a journal code, a reference prefix, and an
 * ordered list of reference parts. JournalPostingSettingGet loads the parts through the school's
 * financial data provider. CreateObject and UpdateObject both send the whole object to the same
 * JournalPostingSettingSave call. PartsXml renders the parts as XML.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using quateBex.nDalInterfaces;
using sellaRel.nTools;
using quateBex.nBusObjInterfaces;
using quateBex.nBusObjInterfaces.nFinancials;
using sellaRel;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class JournalPostingSetting : BaseObj, IJournalPostingSetting
    {

        private string _journal_code;
        [DataMember]
        public string JournalCode
        {
            get { return this._journal_code; }
            // Both text setters run the value through StringUtility.ScrubText, so the stored value
            // can differ from what was assigned.
            set { this._journal_code = StringUtility.ScrubText(value); }
        }

        private string journal_reference_prefix;
        [DataMember]
        public string JournalReferencePrefix
        {
            get { return this.journal_reference_prefix; }
            set { this.journal_reference_prefix = StringUtility.ScrubText(value); }
        }
        
        [DataMember]
        public List<ReferencePart> Parts;

        public string PartsXml
        {
            get
            {
                // When Parts is null the result is an empty string rather than an empty parts
                // element. Each part otherwise becomes one item with its enum values written as
                // integers; for example, SortOrder 2 gives sort_order="2".
                if (this.Parts != null)
                    return this.Parts.ToXml("parts", (writer, item) =>
                    {
                        writer.WriteAttributeString("type_code", ((int)item.TransactionType).ToString());
                        writer.WriteAttributeString("field_id", ((int)item.FieldId).ToString());
                        writer.WriteAttributeString("sort_order", item.SortOrder.ToString());
                    });
                return "";
            }
        }
        public static JournalPostingSetting JournalPostingSettingGet(int schoolId, int loggedInUserId)
        {
            // Only school_id is set before the provider call, and only Parts is assigned here from
            // the returned rows.
            JournalPostingSetting aJournalPostingSetting = new JournalPostingSetting() {school_id = schoolId};
            
            IDbDataProviderForFinancials aFinDataProvider = (IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId);
            aJournalPostingSetting.Parts = cCBO.FillList<ReferencePart>(aFinDataProvider.JournalPostingSettingGet(loggedInUserId, aJournalPostingSetting));
            return aJournalPostingSetting;
        }

        /// <summary>
        /// Create and update share one save call and always return 0.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();

            // school_id.Value throws when school_id is null, so the school must be set before
            // saving.
            IDbDataProviderForFinancials aFinDataProvider = (IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(school_id.Value);
            aFinDataProvider.JournalPostingSettingSave(loggedInUserId, this);
            return 0;
        }
        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();

            IDbDataProviderForFinancials aFinDataProvider = (IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(school_id.Value);
            aFinDataProvider.JournalPostingSettingSave(loggedInUserId, this);
            return 0;
        }

        [DataContract]
        public class ReferencePart
        {
            [DataMember]
            [DALColumn("transaction_type_code")]
            public clEnum.cEnum.TransactionType TransactionType { get; set; }

            [DALColumn("field_id")]
            [DataMember]
            public clEnum.cEnum.PostingReferenceField FieldId { get; set; }

            [DALColumn("sort_order")]
            [DataMember]
            public int SortOrder { get; set; }
        }

    }
}
