/*
 * Base for data-contract transactions, holding id, date, amount and posting status plus
 * responsibility and distribution lists.
 */
using quateBex;
using clEnum.cEnum;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace sellaRel.nFinancials
{
    [DataContract]
    public abstract class TransactionBase : BaseObj
    {
        [DataMember]
        public int? Id { get; set; }
        [DataMember]
        public DateTime Date { get; set; }
        [DataMember]
        public virtual decimal Amount { get; set; }

        [DataMember]
        public TransactionPostStatus PostStatus { get; set; }
        [DataMember]
        public DateTime? PostDate { get; set; }

        /// <summary>
        /// Rebuilt from Responsibility on every read. DistributionsXml does the same for
        /// Distributions.
        /// </summary>
        public string ResponsibilityXml => TransactionResponsibility.GenerateXml(Responsibility);
        [DataMember]
        public List<TransactionResponsibility> Responsibility;


        [DataMember]
        public List<Distribution> Distributions { get; set; }
        public string DistributionsXml => Distribution.WriteListXml(Distributions);
    }
}
