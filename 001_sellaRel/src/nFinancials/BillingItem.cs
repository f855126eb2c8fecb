/*
 * Holds the business rules for billing item headers and billing years, which are read and saved
 * through the school's financial data provider. Creating and updating a header both go through one
 * save routine. That routine turns a violation of the unique description index into an application
 * error. A billing year carries its statement periods. When it has any, saving first rewrites them
 * into an unbroken chain from Begin to End, then checks that every day in that range is covered.
 * An overlap error from the provider is turned into an application error.
 */
using quateBex;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using quateBex.nBusObjInterfaces.nFinancials;
using sellaRel.nBlExceptions;


namespace sellaRel.nFinancials
{
    /// <summary>
    /// A billing item header. Type is nullable and filled from type_code.
    /// </summary>
    [DataContract]
    public class BillingItemHeader : TableEntry, quateBex.nBusObjInterfaces.nFinancials.IBillingItemHeader
    {
        [DataMember, DALColumn("type_code")]
        public clEnum.cEnum.BillingItemType? Type { get; set; }

        /// <summary>
        /// Returns all headers, mapped from the provider's plain list.
        /// </summary>
        public static List<BillingItemHeader> BillingItemHeaderList(int schoolId)
        {
            return cCBO.FillList<BillingItemHeader>((DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForFinancials).BillingItemHeaderList());
        }

        /// <summary>
        /// Returns headers from the provider's detail list, mapped into the same type, so only
        /// columns with a matching DALColumn are kept.
        /// </summary>
        public static List<BillingItemHeader> BillingItemHeaderDetailList(int schoolId)
        {
            return cCBO.FillList<BillingItemHeader>((DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForFinancials).BillingItemHeaderDetailList());
        }

        /// <summary>
        /// NotLoadedFromDb runs before any write, in this and the other overrides. The id returned
        /// by the save is stored in Id and then returned as the new object's id.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            Id = Save(loggedInUserId);
            return (int)Id;
        }

        /// <summary>
        /// Uses the same save call as create but returns 0 and ignores the id the provider returns.
        /// </summary>
        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            Save(loggedInUserId);
            return 0;
        }

        protected override int DeleteObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            (DbProviderFactory.GetDbProvider((int)this.school_id) as IDbDataProviderForFinancials).BillingItemHeaderDelete(loggedInUserId, (quateBex.nBusObjInterfaces.nFinancials.IBillingItemHeader)this);
            return 0;
        }

        /// <summary>
        /// Shared by create and update, and passes this object to the provider as an
        /// IBillingItemHeader.
        /// </summary>
        private int Save(int loggedInUserId)
        {
            int id;
            try
            {
                id = (DbProviderFactory.GetDbProvider((int)this.school_id) as IDbDataProviderForFinancials).BillingItemHeaderSave(loggedInUserId, (quateBex.nBusObjInterfaces.nFinancials.IBillingItemHeader)this);
            }
            catch (Exception ex)
            {
                // A duplicate description is recognized only by the index name appearing anywhere
                // in the exception message, compared without regard to case. Every other failure
                // is rethrown unchanged, and the bare throw keeps its stack trace.
                if (ex.Message.IndexOf("UX_billing_item_header_description", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    throw new cBLException("ERR_BILLING_ITEM_HEADER_DESCRIPTION_UNIQUE", ExceptionCode.Application);
                }
                throw;
            }
            return id;
        }
    }

    /// <summary>
    /// A school year's billing settings, together with the statement periods that divide its Begin
    /// to End range.
    /// </summary>
    [DataContract]
    public class BillingYear : BaseObj, quateBex.nBusObjInterfaces.nFinancials.IBillingYear
    {
        [DataMember]
        public int SchoolYearId { get; set; }
        [DataMember]
        public DateTime? Begin { get; set; }
        [DataMember]
        public DateTime? End { get; set; }

        /// <summary>
        /// A public field rather than a property, expected in date order: the first period starts
        /// the year and the last one ends it.
        /// </summary>
        [DataMember]
        public List<BillingYearStatementPeriod> StatementPeriods;

        [DataContract]
        public class BillingYearStatementPeriod
        {
            [DataMember, DALColumn("id")]
            public int Id { get; set; }
            [DataMember, DALColumn("begin_period")]
            public DateTime BeginPeriod { get; set; }
            [DataMember, DALColumn("end_period")]
            public DateTime EndPeriod { get; set; }
            [DataMember, DALColumn("late_fee_date")]
            public DateTime? LateFeeDate { get; set; }
        }
        [DataMember]
        public clEnum.cEnum.RequiredFeeGenerateOn GenerateOnCode { get; set; }
        [DataMember]
        public DateTime? GenerateOnDate { get; set; }
        [DataMember]
        public clEnum.cEnum.RequiredFeeDueOn DueOnCode { get; set; }
        [DataMember]
        public DateTime? DueDate { get; set; }

        /// <summary>
        /// Writes the periods as XML under the root name statement_periods, with dates stripped of
        /// their time. late_fee_date is left out when it is null. When the list is null, the result
        /// is an empty string rather than an empty element.
        /// </summary>
        public string StatementPeriodsXml
        {
            get
            {
                if (StatementPeriods != null)
                {
                    return StatementPeriods.ToXml("statement_periods", delegate(System.Xml.XmlWriter writer, BillingYearStatementPeriod item)
                    {
                        writer.WriteAttributeString("id", item.Id.ToString());
                        writer.WriteAttributeString("begin_period", item.BeginPeriod.Date.ToSortableDateString());
                        writer.WriteAttributeString("end_period", item.EndPeriod.Date.ToSortableDateString());
                        if(item.LateFeeDate!=null)
                            writer.WriteAttributeString("late_fee_date", item.LateFeeDate.Value.Date.ToSortableDateString());
                    });
                }
                return "";
            }
        }

        /// <summary>
        /// Sends the new object and its ids to the provider, then maps the returned rows into
        /// StatementPeriods. school_id is set first because later saves cast it to int.
        /// </summary>
        public static BillingYear BillingYearGet(int schoolId, int schoolYearId, int loggedInUserId)
        {
            var result = new BillingYear { school_id = schoolId };
            result.StatementPeriods = cCBO.FillList<BillingYearStatementPeriod>((DbProviderFactory.GetDbProvider(schoolId) as IDbDataProviderForFinancials).BillingYearGet(loggedInUserId, schoolYearId, result));

            return result;
        }

        protected override int UpdateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            try
            {
                // Periods are rewritten and checked only when at least one exists, and then Begin
                // and End are required. A null or empty list is saved with no date checks.
                if (StatementPeriods != null && StatementPeriods.Any())
                {
                        if (!Begin.HasValue || !End.HasValue)
                        {
                            throw new cBLException("ERR_BILLINGYEAR_DATES_REQUIRED", ExceptionCode.Application);
                        }
                        // Rewriting must come before validation, so the checks see the adjusted
                        // dates rather than the ones that were entered.
                        ScrubStatementPeriods();
                        ValidateStatementPeriods();
                }
                (DbProviderFactory.GetDbProvider((int)this.school_id) as IDbDataProviderForFinancials).BillingYearSave(loggedInUserId, (quateBex.nBusObjInterfaces.nFinancials.IBillingYear)this);
            }
            catch (Exception ex)
            {
                // The overlap error is recognized by its code appearing in the exception message.
                // Any other error is rethrown as is.
                if (ex.Message.IndexOf("ERR_SCHOOLYEARS_BILLINGYEAR_DATESOVERLAP", StringComparison.OrdinalIgnoreCase) > -1)
                {
                    throw new cBLException("ERR_SCHOOLYEARS_BILLINGYEAR_DATESOVERLAP", ExceptionCode.Application);
                }
                throw;
            }
            return 0;
        }

        /// <summary>
        /// Forces the periods into one unbroken chain. The first period begins on Begin, the last
        /// ends on End, and the last period's late fee date is set to End. Each later period begins
        /// the day after the previous one ends. For example, if period 0 ends on day 30, period 1
        /// begins on day 31. A late fee date earlier than that new begin is moved up to it. End
        /// dates of the middle periods are kept as entered. With a single period, that period spans
        /// Begin to End.
        /// </summary>
        private void ScrubStatementPeriods()
        {
            StatementPeriods[0].BeginPeriod = ((DateTime)Begin).Date;
            StatementPeriods.Last().EndPeriod = ((DateTime)End).Date;
            StatementPeriods.Last().LateFeeDate = ((DateTime)End).Date;
            for (int i = 0; i < StatementPeriods.Count - 1; i++)
            {
                // Computed from the previous period's end as it stands after any earlier step of
                // this loop, so changes carry forward in order.
                var next = StatementPeriods[i].EndPeriod.AddDays(1);

                StatementPeriods[i + 1].BeginPeriod = next.Date;
                if (StatementPeriods[i + 1].LateFeeDate != null && StatementPeriods[i + 1].LateFeeDate < next.Date)
                {
                    StatementPeriods[i + 1].LateFeeDate = next.Date;
                }
            }
        }

        /// <summary>
        /// Throws on the first period whose begin is after its end, or whose late fee date falls
        /// outside the period. It then throws if any day from Begin to End is not covered by some
        /// period. Begin and End are read with .Value, so both must be set.
        /// </summary>
        internal void ValidateStatementPeriods()
        {
            var days = new List<DateTime>();
            for (var i = 0; i < StatementPeriods.Count; i++)
            {
                if (StatementPeriods[i].BeginPeriod > StatementPeriods[i].EndPeriod)
                {
                    throw new cBLException("ERR_BILLINGYEAR_STATEMENTPERIOD_BEGINAFTEREND", ExceptionCode.Application);
                }
                if(StatementPeriods[i].LateFeeDate!=null && 
                    (StatementPeriods[i].LateFeeDate.Value < StatementPeriods[i].BeginPeriod || StatementPeriods[i].LateFeeDate.Value > StatementPeriods[i].EndPeriod))
                {
                    throw new cBLException("ERR_BILLINGYEAR_STATEMENTPERIOD_LATEFEEDATE_OUTOFRANGE", ExceptionCode.Application);
                }
                // Expands the period into one entry per day, both ends included. The count is
                // (EndPeriod + 1 day − BeginPeriod).Days, so a period from day 1 to day 30 gives
                // 30 entries.
                days.AddRange(Enumerable.Range(0, (StatementPeriods[i].EndPeriod.AddDays(1) - StatementPeriods[i].BeginPeriod).Days).Select(offset => StatementPeriods[i].BeginPeriod.AddDays(offset)));
            }

            var check = new List<DateTime>();
            check.AddRange(Enumerable.Range(0, (End.Value.Date.AddDays(1) - Begin.Value.Date).Days).Select(offset => Begin.Value.Date.AddDays(offset)));
            // Except keeps only the days in the range that no period covers. Overlapping periods
            // and days outside the range do not raise this error.
            var missing = Enumerable.Except(check, days).ToList();
            if (missing.Any())
            {
                throw new cBLException("ERR_BILLINGYEAR_STATEMENTPERIOD_MISSINGDATES", ExceptionCode.Application);
            }
        }


    }
}
