/*
 * Saves and deletes single interests for a school through BaseObj's create, update and delete
 * hooks. Each hook logs the action, stamps last_modify_user_id with the acting user so the
 * provider sees it, and then calls the school's provider. Create keeps the id that the save
 * returns. Every hook reads school_id.Value, so school_id must be set first.
 */
namespace sellaRel.nInterests
{
    using quateBex;
    using quateBex.nBusObjInterfaces;
    using quateBex.nBusObjInterfaces.nInterests;
    using clEnum;
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    public class Interest : BaseObj, IInterest, IBaseObj
    {
        [DALColumn("interest_id"), DataMember(Name="InterestId")]
        public int? InterestId { get; set; }

        [DALColumn("category_id"), DataMember(Name="CategoryId")]
        public int CategoryId { get; set; }

        [DataMember(Name="InterestName"), DALColumn("short_description")]
        public string InterestName { get; set; }

        [DALColumn("sort_order"), DataMember(Name="SortOrder")]
        public int? SortOrder { get; set; }

        [DataMember(Name="Inactive")]
        public bool Inactive { get; set; }

        [DALColumn("adm_ind"), DataMember(Name="AdmInd")]
        public bool AdmInd { get; set; }

        [DataMember(Name="Locked")]
        public bool Locked { get; set; }

        /// <summary>
        /// The value InterestSave returns becomes InterestId, and that id is also the method's
        /// result.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "Interest.CreateObject", cEnum.ActionType.Error);
            this.last_modify_user_id = new int?(loggedInUserId);
            this.InterestId = new int?(DbProviderFactory.GetDbProvider(this.school_id.Value).InterestSave(this));
            return this.InterestId.Value;
        }

        /// <summary>
        /// Always returns 0, and InterestId is left as it was.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "Interest.DeleteObject", cEnum.ActionType.Error);
            this.last_modify_user_id = new int?(loggedInUserId);
            DbProviderFactory.GetDbProvider(this.school_id.Value).InterestDelete(this);
            return 0;
        }

        /// <summary>
        /// Produces &lt;interests&gt; holding one &lt;interest&gt;. SetAttributeValue drops any
        /// attribute whose value is null, so an interest with no id or sort order gets no id or
        /// sort attribute, and the booleans are written as true or false.
        /// </summary>
        private string GetInterestXml()
        {
            XElement p_parent = new XElement("interests");
            XElement obj2 = new XElement("interest");
            obj2.SetAttributeValue("id", this.InterestId);
            obj2.SetAttributeValue("dscrp", this.InterestName);
            obj2.SetAttributeValue("sort", this.SortOrder);
            obj2.SetAttributeValue("inactive", this.Inactive);
            obj2.SetAttributeValue("adm", this.AdmInd);
            p_parent.Add(obj2);
            return p_parent.ToString();
        }

        /// <summary>
        /// Uses the same InterestSave call as creation but ignores its result and returns the
        /// existing InterestId, which therefore must not be null.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            cLogger.LogBLAction(this.school_id.Value, loggedInUserId, "Interest.UpdateObject", cEnum.ActionType.Error);
            this.last_modify_user_id = new int?(loggedInUserId);
            DbProviderFactory.GetDbProvider(this.school_id.Value).InterestSave(this);
            return this.InterestId.Value;
        }
    }
}
