/*
 * Builds dated credits from the result sets of a prep call, splits each credit among responsible
 * users, bulk-saves them as XML, then auto-applies them. Both public entry points validate their
 * ids and read credits through GenerateCredits. They then call SaveCredits with exactly one of the
 * financial aid request id or the enrollment deposit id set. GenerateCredits reads result sets in
 * a fixed order: configuration, then dates (only for the two days methods), responsibility,
 * distribution details and billing setting, so the prep procedures must return them in that
 * sequence. Ids returned by the bulk save are matched back to credits by position.
 */
using sellaRel.nAdmissions;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;

namespace sellaRel.nFinancials
{
    public static class CreditGenerator
    {
        public static void GenerateFinancialAidCredits(int financialAidRequestId, int userId, int schoolId, int loggedInUserId)
        {
            // Any id of zero or below throws ArgumentNullException before any database call is
            // made.
            if (financialAidRequestId <= 0) throw new System.ArgumentNullException("financialAidRequestId");
            if (userId <= 0) throw new ArgumentNullException("userId");
            if (schoolId <= 0) throw new ArgumentNullException("schoolId");
            if (loggedInUserId <= 0) throw new ArgumentNullException("loggedInUserId");


            List<Credit> credits;
            // The reader is disposed when this block ends, so GenerateCredits must read every
            // result set it needs before returning.
            using (IDataReader reader = ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).StudentFinancialAidCreditPrep(loggedInUserId, financialAidRequestId))
            {
                credits = GenerateCredits(reader);

            }
            // A null list from GenerateCredits (no configuration, or no dates) makes SaveCredits
            // do nothing.
            SaveCredits(credits, schoolId, loggedInUserId, userId, financialAidRequestId, null);
        }
        /// <summary>
        /// Same flow as the financial aid path, except the save is tagged with the deposit id and a
        /// null request id.
        /// </summary>
        public static void GenerateEnrollmentDepositCredits(int enrollmentDepositId, int userId, int schoolId, int loggedInUserId)
        {
            if (enrollmentDepositId <= 0) throw new ArgumentNullException("enrollmentDepositId");
            if (userId <= 0) throw new ArgumentNullException("userId");
            if (schoolId <= 0) throw new ArgumentNullException("schoolId");
            if (loggedInUserId <= 0) throw new ArgumentNullException("loggedInUserId");


            List<Credit> credits;
            using (IDataReader reader = ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).EnrollmentDepositCreditPrep(loggedInUserId, enrollmentDepositId))
            {
                credits = GenerateCredits(reader);
            }
            SaveCredits(credits, schoolId, loggedInUserId, userId, null, enrollmentDepositId);
        }



        /// <summary>
        /// Returns null when the first result set has no configuration row. Otherwise it builds
        /// credits by disbursement method, assigns responsibility and then attaches distributions.
        /// Each later step advances the reader, so the branches below must call NextResult exactly
        /// as often as the data has sets.
        /// </summary>
        internal static List<Credit> GenerateCredits(IDataReader reader)
        {
            List<Credit> credits = null;
            //first result is the configuration

            Configuration configuration = cCBO.FillList<Configuration>(reader, false).FirstOrDefault();

            //only generate credits when there is a configuration
            if (configuration != null)
            {
                
                // A method value outside these three cases leaves credits null, yet the remaining
                // result sets are still read and passed along.
                switch (configuration.DisbursementMethod)
                {
                    case clEnum.cEnum.DisbursementMethod.DisbursementDaysDivided:
                        // Only the two days methods have a dates result set; the DisbursementDate
                        // case reads none.
                        reader.NextResult();
                        cList<ConfigurationDate> datesByDistribution = cCBO.FillList<ConfigurationDate>(reader, false);


                        if (datesByDistribution.Count == 0)
                        {
                            // Returning here skips the responsibility and distribution sets, and
                            // the null result means nothing is saved.
                            return null;
                        }
                        //it it is divided by an amount distribute out percentages to each amount
                        // this will multiply to 1 by applying leftover amoutns to all records
                        // this seems like it might be error prone because we are working with money and the sum of multiplier might not equal one, this is fixed by having a catch all as the method

                        MoneyDistributer.DistributePercentages<ConfigurationDate>(configuration.TotalAmount, datesByDistribution);
                        // Dates whose distributed amount is null, zero or negative are dropped, so
                        // there can be fewer credits than dates.
                        credits = datesByDistribution.Where(r => r.Amount > 0).Select(r => new Credit() { Amount = r.Amount.Value, Date = r.Date,  StudentPaymentPlanDateId = r.StudentPaymentPlanDateId }).ToList();
                        break;
                    case clEnum.cEnum.DisbursementMethod.DisbursementDaysEach:
                        reader.NextResult();

                        // Credits are read directly with their own amounts; the same
                        // positive-amount filter applies.
                        credits = cCBO.FillList<Credit>(reader, false).Where(r => r.Amount > 0).ToList();
                        break;
                    case clEnum.cEnum.DisbursementMethod.DisbursementDate:
                        credits = new List<Credit>
                        {
                            new Credit()
                            { 
                                // The cast throws when disbursement_date is null, so this method
                                // requires the configuration row to carry a date.
                                Date = (DateTime)configuration.DisbursementDate,
                                Amount = configuration.TotalAmount
                            }                        
                        };
                        break;
                }

                // This advances past the dates set, or for DisbursementDate straight past the
                // configuration set, to the responsibility rows.
                reader.NextResult();

                List<ConfigurationResponsibility> responsibility = cCBO.FillList<ConfigurationResponsibility>(reader, false);

                // Credits may be null or empty here; ApplyResponsibilityToCredits checks for both.
                ApplyResponsibilityToCredits(configuration.ResponsibilityType, credits, responsibility);

                reader.NextResult();
                cList<Distribution> distributionDetails = cCBO.FillList<Distribution>(reader, false);
                reader.NextResult();
                BillingDistributionSetting billingDistrubutionSetting = cCBO.FillList<BillingDistributionSetting>(reader,false).FirstOrDefault();
                // The distribution details and the first billing setting row, if any, are applied
                // using the configuration total and the final credit list.
                Distribution.CreateCreditsDistributions(distributionDetails, billingDistrubutionSetting, configuration.TotalAmount, credits);
            }


            return credits;
        }


        /// <summary>
        /// Saves nothing for a null or empty list. After the bulk save, each credit gets its new id
        /// and the user id, and the credits are then handed to auto-application.
        /// </summary>
        internal static void SaveCredits(List<Credit> credits, int schoolId, int loggedInUserId, int userId, int? financialAidRequestId, int? enrollmentDepositId)
        {
            if (credits != null && credits.Count > 0)
            {
                // The XML numbers credits from 1 in list order; the returned rows are read as one
                // id per credit.
                cList<CreditBulkSaveResult> creditResult = cCBO.FillList<CreditBulkSaveResult>(((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).CreditBulkSave(loggedInUserId, GenerateXml(credits), financialAidRequestId, enrollmentDepositId));


                if (creditResult.Count > 0)
                {
                    // Ids are assigned by position, so row i must belong to credits[i]. UserId is
                    // stamped here because auto-application runs only after this loop, and only
                    // when the save returned rows.
                    for (int i = 0; i < creditResult.Count; i++)
                    {

                        credits[i].UserId = userId;
                        credits[i].Id = creditResult[i].Id;
                    }

                    //handle auto applying
                    sellaRel.nFinancials.TransactionApplication.GenerateAutoApplications(credits, schoolId, financialAidRequestId, enrollmentDepositId, loggedInUserId);

                }

            }
        }


        /// <summary>
        /// Sets ResponsibilityType and Responsibility on every credit. There are three outcomes:
        /// one shared Statement list, per-credit Broken amounts from multipliers or amounts, or
        /// plain Statement when there are no responsibility rows.
        /// </summary>
        internal static void ApplyResponsibilityToCredits(clEnum.cEnum.TransactionResponsibilityType responsibilityType , List<Credit> credits, List<ConfigurationResponsibility> responsibility)
        {
            //if we have a list and one needs dividing apply this
            if (responsibility != null && responsibility.Count > 0 && credits != null && credits.Count > 0)
            {
                // Under Statement, rows with multipliers mean division by amount; without
                // multipliers the credits share one list of Standard users.
                if (responsibilityType == cEnum.TransactionResponsibilityType.Statement)
                {

                    //division by amount uses the statement responsibility type
                    if (responsibility.Exists(r => r.Multiplier != null))
                    {
                        // Keeps only Division rows and then falls through to the division code
                        // below. Standard rows and rows with a null type are discarded.
                        responsibility = responsibility.Where(r => r.ResponsibilityType == cEnum.StatementResponsibilityType.Division).ToList();
                    }
                    else
                    {
                        //if we are not dividing use a common responsibility
                        //this allows us to be able ot reuse objects and more importantly one reference
                        List<TransactionResponsibility> commonResponsibility = responsibility.Where(r => r.ResponsibilityType == cEnum.StatementResponsibilityType.Standard).Select(n => new TransactionResponsibility() { UserId = n.UserId }).ToList();

                        //update all credits to do a shared statement reponsibility type
                        credits.ForEach(r =>
                        {
                            // Every credit gets the same list instance, whose entries carry only
                            // UserId. As a result, the XML writes responsibility elements without
                            // an amount.
                            r.ResponsibilityType = cEnum.TransactionResponsibilityType.Statement;
                            r.Responsibility = commonResponsibility;
                        });
                        // Returning early keeps these credits Statement rather than Broken.
                        return;
                    }
                }

                //if we have multipliers, it does not matter what the responsibility type is, we need to divy out the amounts
                if (responsibility.Exists(r => r.Multiplier != null))
                {
                    //total amount accross all the credits
                    decimal accountWide = credits.Sum(r => r.Amount);

                    //find all amounts for the send account please usnig totals
                    MoneyDistributer.DistributePercentages<ConfigurationResponsibility>(accountWide, responsibility);
                }


                //create map for storing running amounts for each user throughout credits
                //this will be used when storing it in the database instead of having to resum every time
                Dictionary<int, decimal> userMap = responsibility.ToDictionary<ConfigurationResponsibility, int, decimal>(r => r.UserId, q => 0);



                //for each credit RE distrubte the amount and apply the divied out to the users
                //this is skip the last becasue to find that amount we need to subtract it from all the users amounts and save it back to the database
                for (int i = 0; i < credits.Count - 1; i++)
                {
                    //transform to a transaction responsbility
                    credits[i].Responsibility = responsibility.Select(n => new TransactionResponsibility() { UserId = n.UserId, Amount = n.Amount }).ToList();

                    //apply divison to the ratio of the amount
                    MoneyDistributer.ProportionallyAdjustAmounts(credits[i].Amount, credits[i].Responsibility);
                    //store the totl amounts for each user
                    credits[i].Responsibility.ForEach(r => userMap[r.UserId] = userMap[r.UserId] + r.Amount.GetValueOrDefault()); //summed each time
                }

                //finally when handling the last one use this to subtract from the map
                credits[credits.Count-1].Responsibility = responsibility.Select(n => new TransactionResponsibility() { UserId = n.UserId, Amount = n.Amount.GetValueOrDefault() - userMap[n.UserId] }).ToList();

                // Reached only on the division path. When multipliers exist, the sum of all credit
                // amounts is spread over the users. Every credit but the last gets those amounts
                // passed through ProportionallyAdjustAmounts with its own amount, and userMap
                // keeps per-user running sums. The last credit gets each user's total minus that
                // sum, so each user's amounts across all credits add up to their total. Example: a
                // user owed 100.00 over three credits who got 33.33 and 33.33 receives 33.34.
                // Duplicate user ids make ToDictionary throw.
                credits.ForEach(r => r.ResponsibilityType = cEnum.TransactionResponsibilityType.Broken);
            }
            //otherwise all or none it gets one responsibilityType
            else if (credits != null)
            {
                

                // Reached when there are no responsibility rows or no credits. Credits keep a null
                // Responsibility, so no responsibility elements are written.
                credits.ForEach(r => r.ResponsibilityType = cEnum.TransactionResponsibilityType.Statement);               
            }
        }

        // for a list of entries generate an xml snippet to use in the database
        internal static string GenerateXml(IEnumerable<Credit> list)
        {
            if (list != null)
            {
                // The index lives outside the callback and increments once per written item,
                // giving the 1-based order that SaveCredits relies on when matching ids.
                int index = 1;
                return list.ToXml("credits", (XmlWriter writer, Credit item) =>
                {
                    writer.WriteAttributeString("i", index.ToString());
                    index++;
                    writer.WriteAttributeString("amount", item.Amount.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("date", item.Date.ToSortableDateString());

                    // Only credits from the divided-dates method carry a plan date id; the
                    // attribute is omitted for the others.
                    if (item.StudentPaymentPlanDateId != null)
                    {
                        writer.WriteAttributeString("student_payment_plan_date_id", item.StudentPaymentPlanDateId.Value.ToString());
                    }

                    // The enum is written as its numeric code, so Broken and Statement reach the
                    // database as integers.
                    writer.WriteAttributeString("responsibility_type_code", ((int)item.ResponsibilityType).ToString());

                    if (item.Responsibility != null)
                    {
                        foreach (var itemResponsibility in item.Responsibility)
                        {
                            writer.WriteStartElement("responsibility");
                            writer.WriteAttributeString("user_id", itemResponsibility.UserId.ToString());
                            // Shared Statement entries have a null Amount, so only user_id is
                            // written for them.
                            if (itemResponsibility.Amount != null)
                            {
                                writer.WriteAttributeString("amount", itemResponsibility.Amount?.ToString(System.Globalization.CultureInfo.InvariantCulture));

                            }
                            writer.WriteEndElement();
                        }
                    }
                    if (item.Distributions != null)
                    {
                        foreach (var distribution in item.Distributions)
                        {
                            // Distributions without an account number are skipped entirely,
                            // amounts included.
                            if (!string.IsNullOrEmpty(distribution.AccountNumber))
                            {
                                writer.WriteStartElement("distribution");

                                writer.WriteAttributeString("account_number", distribution.AccountNumber);
                                if (distribution.AccountName != null)
                                {
                                    writer.WriteAttributeString("account_name", distribution.AccountName);
                                }
                                // Only one amount attribute is written. DebitAmount wins, then
                                // CreditAmount; otherwise Amount is labelled by IsCredit.
                                if (distribution.DebitAmount != null)
                                {
                                    writer.WriteAttributeString("debit_amount", distribution.DebitAmount?.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                } else if (distribution.CreditAmount != null)
                                {
                                    writer.WriteAttributeString("credit_amount", distribution.CreditAmount?.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                } else
                                {
                                    // Example: IsCredit 0 and Amount 50 write debit_amount="50";
                                    // any other IsCredit value writes credit_amount="50".
                                    writer.WriteAttributeString(distribution.IsCredit == 0 ? "debit_amount" : "credit_amount", distribution.Amount?.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                }

                                // The post date is optional and uses the same sortable format as
                                // the credit date.
                                if (distribution.PostDate != null)
                                {
                                    writer.WriteAttributeString("post_date", distribution.PostDate.Value.ToSortableDateString());
                                }
                                writer.WriteEndElement();

                            }
                        }
                    }
                });
            }
            else
            {
                // Returns an empty string for a null list; SaveCredits never reaches this because
                // it checks the list first.
                return "";
            }
        }

        /// <summary>
        /// Filled from the first result set; only its first row is used.
        /// </summary>
        public class Configuration
        {
            [DALColumn("total_amount")]
            public decimal TotalAmount { get; set; }
            [DALColumn("disbursement_method_code")]
            public clEnum.cEnum.DisbursementMethod DisbursementMethod { get; set; }
            /// <summary>
            /// Read only by the DisbursementDate method, which requires it to be non-null.
            /// </summary>
            [DALColumn("disbursement_date")]
            public DateTime? DisbursementDate { get; set; }
            /// <summary>
            /// Statement selects either the shared list or the Division rows; any other value goes
            /// straight to division by multipliers or amounts.
            /// </summary>
            [DALColumn("responsibility_type_code")]
            public clEnum.cEnum.TransactionResponsibilityType ResponsibilityType { get; set; }


        }

        /// <summary>
        /// The inherited Amount is filled by DistributePercentages from the configuration total.
        /// The plan date id travels into the credit and its XML.
        /// </summary>
        public class ConfigurationDate : ProspectFinancialAid.ProspectFinancialAidDate
        {
            [DALColumn("student_payment_plan_date_id")]
            public int? StudentPaymentPlanDateId { get; set; }
        }
        /// <summary>
        /// One responsible user per row. A non-null Multiplier on any row switches
        /// ApplyResponsibilityToCredits into division by amount.
        /// </summary>
        public class ConfigurationResponsibility : IPercentageAmountItem
        {
            [DALColumn("user_id")]
            public int UserId { get; set; }
            [DALColumn("amount")]
            public decimal? Amount { get; set; }
            [DALColumn("multiplier")]
            public decimal? Multiplier { get; set; }
            /// <summary>
            /// A percentage view over Multiplier: a multiplier of 0.25 reads as 25, and setting 25
            /// stores 0.25.
            /// </summary>
            public decimal? Percentage
            {
                get
                {
                    if (Multiplier == null)
                    {
                        return null;
                    }
                    return Multiplier * 100;
                }
                set
                {
                    Multiplier = value != null ? value / 100 : null;
                }
            }
            /// <summary>
            /// Consulted only under the Statement type, where it picks Division or Standard rows.
            /// Other types keep every row regardless of this value.
            /// </summary>
            [DALColumn("responsibility_type_code")]
            public cEnum.StatementResponsibilityType? ResponsibilityType { get; set; }

        }

        /// <summary>
        /// One row per saved credit, carrying its new id; rows are matched to credits by position.
        /// </summary>
        public class CreditBulkSaveResult
        {
            [DALColumn("id")]

            public int Id { get; set; }
        }
    }
}
