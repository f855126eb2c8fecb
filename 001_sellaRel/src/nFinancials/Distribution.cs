/*
 * Builds double-entry ledger lines for charges, credits, payments and enrollment deposits, using
 * billing settings and account multipliers read from the data provider. Each line is a
 * Distribution that holds either a debit or a credit on one account. The builders put the full
 * amount on one account and spread the other side across billing item accounts by percentage or by
 * amount. When a transaction is edited, its defaults are rebuilt for the old amount and, only if
 * the user's lines still match them, those lines are rescaled to the new amount. A separate path
 * spreads one total over many credits and then moves single pennies until both per-credit and
 * per-account totals agree.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using quateBex;
using sellaRel.nTools;
using sellaRel.nBlExceptions;
using quateBex.nBusObjInterfaces.nFinancials;
using clEnum.cEnum;
using quateBex.nDalInterfaces;

namespace sellaRel.nFinancials
{
	//===================================
	#region IPercentageAmountItem
	public interface IPercentageAmountItem : IAmountItem
	{
		/// <summary>
		/// Filled by the percent helpers as Multiplier * 100 just before
		/// MoneyDistributer.DistributePercentages runs, so a multiplier of 0.25 becomes 25.
		/// </summary>
		decimal? Percentage { get; set; }
	}
	#endregion
	//===================================


	//===================================
	#region IAmountItem
	public interface IAmountItem
	{
		/// <summary>
		/// Working amount during distribution. The helpers read the result from here, copy it into
		/// DebitAmount or CreditAmount, and then reset it to null.
		/// </summary>
		decimal? Amount { get; set; }
	}
	#endregion
	//===================================


	//-------------------------------------------------------------------------
	#region Distribution
	///<summary>
	///Business object for Distribution
	///</summary>

	[DataContract]
	public class Distribution : IPercentageAmountItem
	{
		#region auto properties
		[DALColumn("id")]
		[DataMember]
		public int? Id { get; set; }

        /// <summary>
        /// Every assignment passes through StringUtility.ScrubText, so the stored account number
        /// can differ from the value that was assigned.
        /// </summary>
        string _accountNumber;
        [DataMember]
		[DALColumn("account_number")]
		public string AccountNumber
		{
			get { return _accountNumber; }
			set { _accountNumber = StringUtility.ScrubText(value); }
		}

        /// <summary>
        /// Scrubbed the same way as the account number on every assignment.
        /// </summary>
        string _accountName;
        [DataMember]
		[DALColumn("account_name")]
		public string AccountName
		{
			get { return _accountName; }
			set { _accountName = StringUtility.ScrubText(value); }
		}

		/// <summary>
		/// A line is expected to carry exactly one of DebitAmount and CreditAmount.
		/// ValidateDistributions rejects a line that has both or neither.
		/// </summary>
		[DataMember]
		[DALColumn("debit_amount")]
		public decimal? DebitAmount { get; set; }

		[DataMember]
		[DALColumn("credit_amount")]
		public decimal? CreditAmount { get; set; }

		/// <summary>
		/// A fraction, not a percent. The percent helpers multiply it by 100.
		/// CompareDistributionLists also uses it to carry the default split over onto the user's
		/// lines.
		/// </summary>
		[DALColumn("multiplier")]  //Percentage the distribution as a whole represents
		[DataMember]
		public decimal Multiplier { get; set; }

		/// <summary>
		/// Read only by WriteListXml, and only when both DebitAmount and CreditAmount are null.
		/// Zero writes Amount as debit_amount, and any other value writes it as credit_amount.
		/// </summary>
		[DataMember]
        [DALColumn("is_credit")]
		public byte IsCredit { get; set; }

		/// <summary>
		/// These two have no DataMember attribute, so they stay out of the data contract and act
		/// only as scratch values while amounts are spread.
		/// </summary>
		public decimal? Amount { get; set; }
		public decimal? Percentage { get; set; }

		/// <summary>
		/// Not part of the data contract. It still reaches storage, because WriteListXml writes its
		/// integer value as post_status_code.
		/// </summary>
		[DALColumn("post_status")]
		public TransactionPostStatus PostStatus
		{
			get;
			set;
		}

		[DataMember]
		[DALColumn("post_date")]
		public DateTime? PostDate { get; set; }
		#endregion

		#region static methods

		/// <summary>
		/// A null or empty list passes without checks. Otherwise the first line with both sides
		/// set, or with neither set, throws cBLException.
		/// </summary>
		public static void ValidateDistributions(List<Distribution> distributions, decimal amount)
		{
			if(distributions == null || distributions.Count == 0)
				return;

			foreach(Distribution d in distributions)
			{
				if(d.CreditAmount != null && d.DebitAmount != null)
					throw new cBLException("Distributions cannot have both a credit and a debit amount", ExceptionCode.NoNameAvailable);
				if(d.CreditAmount == null && d.DebitAmount == null)
					throw new cBLException("Either a credit amount or a debit amount must be entered on a distribution", ExceptionCode.NoNameAvailable);
			}
		}

		public static List<Distribution> TransactionDistributionList(int schoolId, int transId, int loggedInUserId)
		{
			IDbDataProviderForFinancials dal = (IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId);
			IDataReader record = dal.TransactionDistributionList(loggedInUserId, transId);

			return cCBO.FillList<Distribution>(record).DefaultOrder();
		}

		public static List<Distribution> TransactionDistributionHistoryList(int schoolId, int transId, int loggedInUserId)
		{
			IDbDataProviderForFinancials dal = (IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId);
			IDataReader record = dal.TransactionDistributionHistoryList(loggedInUserId, transId);

			// History is ordered by post date, then debit amount, then account number. Under the
			// default comparer, null PostDate and null DebitAmount sort ahead of any value.
			return cCBO.FillList<Distribution>(record).OrderBy(d => d.PostDate).ThenBy(d => d.DebitAmount).ThenBy(d => d.AccountNumber).ToList();
		}

		/// <summary>
		/// Expects a non-null list. An empty list makes no provider call at all.
		/// </summary>
		public static void TransactionDistributionSave(int schoolId, int transId, int loggedInUserId, List<Distribution> distributions)
		{
			if(distributions.Count > 0)
			{
				IDbDataProviderForFinancials dal = (IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId);
				string xml = WriteListXml(distributions);

				dal.TransactionDistributionSave(loggedInUserId, transId, xml);
			}
		}

		/// <summary>
		/// Turns an edit into new lines. It returns null when there is nothing to rebuild: a null
		/// Amount, no billing item change and no amount change, or a type that none of the branches
		/// handle. The matching Charge, Payment or Credit is built from the update info. For a
		/// charge, BillingItemId must have a value.
		/// </summary>
		public static List<Distribution> TransactionUpdateDistributionList(int loggedInUserId, DistributionUpdateInfo modifiedTransInfo)
		{
			if(modifiedTransInfo.Amount == null)
				return null;

			Charge    modifiedCharge  = null;
			Credit    modifiedCredit  = null;
			Payment   modifiedPayment = null;

			if(modifiedTransInfo.TransactionType == TransactionType.Charge)
			{
				modifiedCharge = new Charge
				{
					BaseAmount = modifiedTransInfo.Amount.Value,
					BillingItemId = modifiedTransInfo.BillingItemId.Value,
					Distributions = modifiedTransInfo.Distributions,
					school_id = modifiedTransInfo.school_id,
					SchoolYearId = modifiedTransInfo.SchoolYearId,
					UserId = modifiedTransInfo.UserId
				};
			}
			else if(modifiedTransInfo.TransactionType == TransactionType.Payment)
			{
				modifiedPayment = new Payment
				{
					Amount = modifiedTransInfo.Amount.Value,
					Distributions = modifiedTransInfo.Distributions,
					school_id = modifiedTransInfo.school_id,
					UserId = modifiedTransInfo.UserId
				};
			}
			else if(modifiedTransInfo.TransactionType == TransactionType.Credit)
			{
				modifiedCredit = new Credit
				{
					Amount = modifiedTransInfo.Amount.Value,
					BillingItemId = modifiedTransInfo.BillingItemId,
					Distributions = modifiedTransInfo.Distributions,
					school_id = modifiedTransInfo.school_id,
					SchoolYearId = modifiedTransInfo.SchoolYearId,
					UserId = modifiedTransInfo.UserId
				};
			}

			// A changed billing item rebuilds only charges and credits from their setup. A payment
			// with a changed item falls through to the amount check below.
			if(modifiedTransInfo.OldBillingItemId != null && modifiedTransInfo.BillingItemId != null &&
			   modifiedTransInfo.BillingItemId.Value != modifiedTransInfo.OldBillingItemId.Value)
			{
				// if the billing item changed, we are redoing the distributions from scratch

				if(modifiedTransInfo.TransactionType == TransactionType.Charge)
					return CreateChargeDistributions(loggedInUserId, modifiedCharge);
				else if(modifiedTransInfo.TransactionType == TransactionType.Credit)
					return CreateCreditDistributions(loggedInUserId, modifiedCredit);
			}

			// The transaction's amount is set back to OldAmount before redistributing. The
			// defaults regenerated inside Redistribute* then describe the lines as they stood
			// before the edit, which is what the user's list is compared against.
			if(modifiedTransInfo.OldAmount != null &&
			   (modifiedTransInfo.Amount != modifiedTransInfo.OldAmount))
			{
				if(modifiedTransInfo.TransactionType == TransactionType.Charge)
				{
					modifiedCharge.BaseAmount = modifiedTransInfo.OldAmount.Value;
					return RedistributeChargeDistributions(loggedInUserId, modifiedCharge, modifiedTransInfo);
				}
				else if(modifiedTransInfo.TransactionType == TransactionType.Credit)
				{
					modifiedCredit.Amount = modifiedTransInfo.OldAmount.Value;
					return RedistributeCreditDistributions(loggedInUserId, modifiedCredit, modifiedTransInfo);
				}
				else if(modifiedTransInfo.TransactionType == TransactionType.Payment)
				{
					modifiedPayment.Amount = modifiedTransInfo.OldAmount.Value;
					return RedistributePaymentDistributions(loggedInUserId, modifiedPayment, modifiedTransInfo);
				}
			}

			return null;
		}

		/// <summary>
		/// Reads three result sets in order, moving to the next with NextResult: the distribution
		/// setting, the billing item post setting, then the item's account lines. If any of them is
		/// missing, the result is an empty list. The reader is disposed in finally, including on
		/// the early returns.
		/// </summary>
		public static List<Distribution> CreateChargeDistributions(int loggedInUserId, Charge trans)
		{
			IDbDataProviderForFinancials dal   = (IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(trans.school_id.Value);
			IDataReader                  dr    = dal.TransactionDistributionPrep(loggedInUserId, trans.SchoolYearId, trans.BillingItemId, trans.UserId, TransactionType.Charge, 0);

			try
			{
				BillingDistributionSetting bdSetting = cCBO.FillList<BillingDistributionSetting>(dr, false).FirstOrDefault();

				if(bdSetting == null)
					return new List<Distribution>();

				dr.NextResult();

				BillingItem.BillingItemPostSetting biPostSetting = cCBO.FillList<BillingItem.BillingItemPostSetting>(dr, false).FirstOrDefault();

				if(biPostSetting == null)
					return new List<Distribution>();

				dr.NextResult();

				var biDistributions = cCBO.FillList<BillingItem.BillingItemDistribution>(dr, false);

				// There should be Billing Item Distributions, otherwise, can't do anything
				if(!biDistributions.Any())
					return new List<Distribution>();

				return CreateChargeDistributions(biDistributions, biPostSetting, trans, null, bdSetting);
			}
			finally
			{
				if(dr != null)
					dr.Dispose();
			}
		}

		/// <summary>
		/// Debits the AR summary account for BaseAmount and credits the billing item accounts by
		/// multiplier. Any missing input returns an empty list. When studentGradeId is given, only
		/// lines with no grade or that exact grade take part.
		/// </summary>
		public static List<Distribution> CreateChargeDistributions(List<BillingItem.BillingItemDistribution> biDistributions, IBillingItemPostSetting biPostSetting, Charge trans, int? studentGradeId, BillingDistributionSetting bdSetting)
		{
			List<Distribution> distributions = new List<Distribution>();

			if(biDistributions == null || !biDistributions.Any() || bdSetting == null || bdSetting.ARSummaryAccountNumber == null || biPostSetting == null)
				return distributions;

			// A date equal to DateTime.MinValue counts as no date. Saved lines then get a null
			// PostDate, while the annual schedule falls back to today's UTC date.
			DateTime? postDateForSaving = trans.PostDate ?? trans.Date;
			DateTime  postDate          = trans.PostDate ?? trans.Date;

			if(postDateForSaving == DateTime.MinValue)
			{
				postDateForSaving = (DateTime?)null;
				postDate = DateTime.UtcNow.Date;
			}

			List<BillingItem.BillingItemDistribution> isPostingDists;
			if(studentGradeId != null)
			{
				isPostingDists = biDistributions.Where(x => x.GradeId == null || x.GradeId == studentGradeId).ToList();
			}
			else
			{
				isPostingDists = biDistributions;
			}

			if(!isPostingDists.Any())
				return distributions;

			// Annual posting needs DayOfMonth, StartingMonth and NumberOfMonths all set and
			// non-zero. If any is missing or zero, the empty list is returned, because nothing has
			// been added yet.
			if(biPostSetting.PostMethodCode == BillingItemPostMethod.Annually)
			{
				if(biPostSetting.DayOfMonth != null && biPostSetting.StartingMonth != null && biPostSetting.NumberOfMonths != null
						&& biPostSetting.DayOfMonth != 0 && biPostSetting.StartingMonth != 0 && biPostSetting.NumberOfMonths != 0)
				{
					// Set the debit to whatever
					distributions.Add(new Distribution
					{
						AccountNumber = bdSetting.ARSummaryAccountNumber,
						AccountName = bdSetting.ARSummaryAccountName,
						DebitAmount = trans.BaseAmount,
						PostDate = postDateForSaving
					});

					// The first monthly slot falls in the post date's year. If the post date is
					// already past that day, the start moves to the same day one year later. A day
					// that does not exist in the starting month is moved to that month's last day.
					int                  startDay           = Math.Min((int)biPostSetting.DayOfMonth.Value, DateTime.DaysInMonth(postDate.Year, (int)biPostSetting.StartingMonth.Value));
					DateTime             postingStartDate   = new DateTime(postDate.Year, (int)biPostSetting.StartingMonth.Value, startDay);

					if(postDate > postingStartDate) 	//we need to make the posting start date next year
						postingStartDate = postingStartDate.AddYears(1);

					// Each month starts with an equal share, for example 100 over 3 months gives
					// 33.333… each. DistributeDistributionsByAmount then spreads BaseAmount over
					// these shares, and the false flag turns each result into that month's
					// DebitAmount.
					decimal              toBeDeferredAmount = trans.BaseAmount / biPostSetting.NumberOfMonths.Value;
					var                  deferredDists      = new List<Distribution>();

					for (int x = 0; x < biPostSetting.NumberOfMonths.Value; x++)
					{
						deferredDists.Add(new Distribution
						{
							AccountNumber = bdSetting.DeferredRevenueAccountNumber,
							AccountName   = bdSetting.DeferredRevenueAccountName,
							PostDate      = postingStartDate.AddMonths(x),
							Amount        = toBeDeferredAmount
						});
					}

					DistributeDistributionsByAmount(deferredDists, trans.BaseAmount, false);

					// Only with PostToDeferredRevenue is deferred revenue credited for the whole
					// amount and the monthly debit lines kept in the output. Without it the
					// monthly lines are left out, but they still set the size and date of each
					// month's revenue credits below.
					if(biPostSetting.PostToDeferredRevenue)
					{
						distributions.Add(new Distribution
						{
							AccountNumber = bdSetting.DeferredRevenueAccountNumber,
							AccountName   = bdSetting.DeferredRevenueAccountName,
							CreditAmount  = trans.BaseAmount,
							PostDate      = postDateForSaving
						});

						distributions.AddRange(deferredDists);
					}
					// Each monthly slice gets fresh copies of every billing item account. These
					// are credited that month's DebitAmount by multiplier and dated in the same
					// month, so each month's credits sum against its debit slice.
					foreach(var debitDist in deferredDists)
					{
						var distsToBeMovedInThatYear = isPostingDists
							.Select(y => new Distribution
							{
								AccountNumber = y.AccountNumber,
								AccountName   = y.AccountName,
								Multiplier    = y.Multiplier,
								PostDate      = debitDist.PostDate
							})
							.ToList();

						DistributeDistributionsByPercent(distsToBeMovedInThatYear, debitDist.DebitAmount.Value, true);
						distributions.AddRange(distsToBeMovedInThatYear);
						distsToBeMovedInThatYear.Clear();

					}
				}
				else
				{
					return distributions;
				}
			}
			else
			{
				// For posting methods other than annual, there is one AR debit for the full amount
				// and credits on every billing item account, split by multiplier and all dated on
				// the post date.
				distributions.Add(new Distribution
				{
					AccountNumber = bdSetting.ARSummaryAccountNumber,
					AccountName = bdSetting.ARSummaryAccountName,
					DebitAmount = trans.BaseAmount,
					PostDate = postDateForSaving
				});

				var toAdd = isPostingDists
						    .Select(y => new Distribution
							{
								AccountNumber = y.AccountNumber,
								AccountName   = y.AccountName,
								Multiplier    = y.Multiplier,
								PostDate      = postDateForSaving
							})
							.ToList();
				DistributeDistributionsByPercent(toAdd, trans.BaseAmount, true);
				distributions.AddRange(toAdd);
			}

			return distributions.DefaultOrder();
		}

		/// <summary>
		/// Rebuilds the defaults for the old amount. If the user's lines differ from them in count,
		/// account or amount, those lines are returned untouched, preserving manual edits. If they
		/// match, the single debit line takes the new total and the credit lines are re-split by
		/// the multipliers that CompareDistributionLists copied onto them. Annual defaults, which
		/// carry monthly lines, are instead rebuilt for the new total.
		/// </summary>
		internal static List<Distribution> RedistributeChargeDistributions(int loggedInUserId, Charge previousCharge,
																						DistributionUpdateInfo modifiedTransInfo)
		{
			List<Distribution> defaultDists = CreateChargeDistributions(loggedInUserId, previousCharge);

			if(!CompareDistributionLists(defaultDists, modifiedTransInfo.Distributions))
				return modifiedTransInfo.Distributions;

			// Annual defaults carry several debit lines or several post dates, so they are rebuilt
			// for the new total.
			if(defaultDists.Count(d => d.DebitAmount.HasValue) > 1 || defaultDists.Select(d => d.PostDate).Distinct().Count() > 1)
			{
				previousCharge.BaseAmount = modifiedTransInfo.Amount.Value;
				return CreateChargeDistributions(loggedInUserId, previousCharge);
			}

			// Charge defaults carry one debit line, the AR summary line, so the first debit line
			// found is the one that takes the new total.
			modifiedTransInfo.Distributions.First(r => r.DebitAmount.HasValue).DebitAmount = modifiedTransInfo.Amount;

			List<Distribution> toUpdate = modifiedTransInfo.Distributions.Where(r => r.CreditAmount.HasValue).ToList();

			//Add percentages to each distribution so we can have them smoothed out later on.
			foreach(Distribution d in toUpdate)
				d.Percentage = d.Multiplier * 100;

			// distribute by percents
			MoneyDistributer.DistributePercentages(modifiedTransInfo.Amount.Value, toUpdate);

			// MoneyDistributer.DistributePercentages leaves each share in Amount. Here it is moved
			// to CreditAmount and Amount is cleared, so the lines stay single-sided.
			toUpdate.ForEach(r =>
							 {
								 r.CreditAmount = r.Amount;
								 r.Amount = null;
							 });

			return modifiedTransInfo.Distributions.DefaultOrder();
		}

		/// <summary>
		/// A credit with no billing item gets no lines. A missing school year or credit id is sent
		/// to the provider as 0 through GetValueOrDefault.
		/// </summary>
		public static List<Distribution> CreateCreditDistributions(int loggedInUserId, Credit trans)
		{
			if(trans.BillingItemId == null)
				return new List<Distribution>();

			IDbDataProviderForFinancials dal = (IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(trans.school_id.Value);
			IDataReader dr = dal.TransactionDistributionPrep(loggedInUserId, trans.SchoolYearId.GetValueOrDefault(), trans.BillingItemId.Value, trans.UserId, TransactionType.Credit, trans.Id.GetValueOrDefault());


			try
			{
				BillingDistributionSetting bdSetting = cCBO.FillList<BillingDistributionSetting>(dr, false).FirstOrDefault();

				if(bdSetting == null)
					return new List<Distribution>();

				// The order of these NextResult calls matters. Only the first set and the third
				// set are read, and reading out of order would fill the wrong types.
				dr.NextResult();	//skip the transaction

				dr.NextResult();	//skip the post settings

				var biDistributions = cCBO.FillList<BillingItem.BillingItemDistribution>(dr, false);

				dr.NextResult();	//skip the item account number

				if(biDistributions.Any())
					return CreateCreditDistributions(biDistributions, trans, bdSetting);

				return new List<Distribution>();
			}
			finally
			{
				if(dr != null)
					dr.Dispose();
			}
		}

		/// <summary>
		/// Reverses a charge. Each billing item account is debited by multiplier and the AR summary
		/// account is credited for the full amount. For example, an amount of 50 with multipliers
		/// 0.6 and 0.4 is spread as 60 and 40 percent of 50 on the debit side.
		/// </summary>
		public static List<Distribution> CreateCreditDistributions(List<BillingItem.BillingItemDistribution> biDistributions, Credit trans, BillingDistributionSetting bdSetting)
		{
			List<Distribution> distributions = new List<Distribution>();

			if(biDistributions == null || !biDistributions.Any() || bdSetting == null || bdSetting.ARSummaryAccountNumber == null)
				return distributions;

			//Set Distributions to be received by item the credit is applied to
			List<Distribution> debitDists = biDistributions.Select(y => new Distribution
			{
				AccountNumber = y.AccountNumber,
				AccountName = y.AccountName,
				Multiplier = y.Multiplier,
				PostDate = trans.PostDate
			}).ToList();

			DistributeDistributionsByPercent(debitDists, trans.Amount, false);

			distributions.AddRange(debitDists);

			//Set Accounts Receivable distribution to pay off the amount
			distributions.Add(new Distribution
			{
				AccountNumber = bdSetting.ARSummaryAccountNumber,
				AccountName = bdSetting.ARSummaryAccountName,
				CreditAmount = trans.Amount,
				PostDate = trans.PostDate
			});

			return distributions.DefaultOrder();
		}


		/// <summary>
		/// Works like the charge version with the sides swapped. The debit lines are re-split by
		/// multiplier and the single AR credit line takes the new amount. If the lines no longer
		/// match the defaults, the user's list comes back as it was.
		/// </summary>
		internal static List<Distribution> RedistributeCreditDistributions(int loggedInUserId, Credit previousCredit,
																						DistributionUpdateInfo modifiedTransInfo)
		{
			//Need to reset this because it will get messed up in the CreateCreditDistributions.  Credit distributions
			//have to adjust the amount to match what the credit is on, and with post distributions we need the ORIGINAL
			//amount.
			previousCredit.Distributions = new List<Distribution>();

			List<Distribution> defaultDists = CreateCreditDistributions(loggedInUserId, previousCredit);

			if(!CompareDistributionLists(defaultDists, modifiedTransInfo.Distributions))
				return modifiedTransInfo.Distributions;

			List<Distribution> toUpdate = modifiedTransInfo.Distributions.Where(r => r.DebitAmount.HasValue).ToList();

			//Add percentages to each distribution so we can have them smoothed out later on.
			foreach(Distribution d in toUpdate)
				d.Percentage = d.Multiplier * 100;

			// distribute by percents
			MoneyDistributer.DistributePercentages(modifiedTransInfo.Amount.Value, toUpdate);

			// restore amounts, no pennies lost
			toUpdate.ForEach(r =>
							 {
								 r.DebitAmount = r.Amount;
								 r.Amount = null;
							 });

			modifiedTransInfo.Distributions.First(r => r.CreditAmount.HasValue).CreditAmount = modifiedTransInfo.Amount;

			return modifiedTransInfo.Distributions.DefaultOrder();
		}


		/// <summary>
		/// This function is not in any direct line to creating bills.  It is just
		/// a utility function to take in lists of Setup Distributions from the Billing Item
		/// and lists of credits, and "fake" distribute them into a big national amount list. We
		/// then break that giant list apart and compare it to the credit groups
		/// so we can "FUDGE" the distributions of each.  All so that national reports will line
		/// up properly.
		/// </summary>
		public static void CreateCreditsDistributions(List<Distribution> setupDistributions,
													  BillingDistributionSetting bdSetting, decimal totalAmount,
													  List<Credit> credits)
		{
			if(credits == null || !credits.Any() || setupDistributions == null || !setupDistributions.Any() || bdSetting == null || bdSetting.ARSummaryAccountNumber == null || totalAmount <= 0)
				return;

			// we need to distribute setup distributions TOTAL amount of ALL credits to get an idea of how the distributions should sort itself out
			// but we need to make sure we do not mess with setup amounts.  so make copies if we have to
			if(setupDistributions.Exists(sd => sd.Multiplier != 0))
			{
				DistributeDistributionsByPercent(setupDistributions, totalAmount, null);
			}
			else
			{
				// just have amount match
				setupDistributions.ForEach(sd => sd.Amount = sd.CreditAmount);
			}

			//Make a debit distribution for each of the setup dists for each credit

			credits.ForEach(cr =>
							{
								if(cr.Distributions == null)
									cr.Distributions = new List<Distribution>();

								cr.Distributions.AddRange(setupDistributions.Select(sd => new Distribution
								{
									AccountNumber = sd.AccountNumber,
									AccountName = sd.AccountName,
									Amount = cr.Amount,
									PostDate = cr.Date
								}
																					 )
														 );
							});

			//spread each setup amount over the credits' distributions for that account
			setupDistributions.ForEach(sd => DistributeDistributionsByAmount(credits.SelectMany(cr => cr.Distributions).Where(d => d.AccountNumber == sd.AccountNumber).ToList(), sd.Amount.Value, false));

			//Set Accounts Receivable distribution to pay off the amount
			credits.ForEach(x => x.Distributions.Add(new Distribution
			{
				CreditAmount = x.Amount,
				AccountNumber = bdSetting.ARSummaryAccountNumber,
				AccountName = bdSetting.ARSummaryAccountName,
				PostDate = x.Date
			}));

			//Now that we set all the credit amounts, check for difference in totals from where we fake distributed them
			//then we can even things out a bit if they don't line up
			CreditSmoothAmountLists(setupDistributions, credits);
		}

		
		/// <summary>
		/// One group per credit or per setup account. AmountIs is the running sum, AmountShouldBe
		/// is the target, and List holds the debit lines a penny may be moved between.
		/// AccountNumber is set only on account groups and Date only on credit groups.
		/// </summary>
		internal sealed class AmountGroup
		{
			public string         AccountNumber { get; set; }
			public decimal        AmountIs      { get; set; }
			public decimal        AmountShouldBe{ get; set; }
			public DateTime       Date          { get; set; }
			public List<Distribution> List          { get; set; }
		}

		/// <summary>
		/// Builds two views of the same debit lines: one per credit, whose target is the credit
		/// amount, and one per setup account, whose target is that account's spread amount. Both
		/// are ordered by largest target first, so the largest groups are chosen first when a penny
		/// moves.
		/// </summary>
		internal static void CreditSmoothAmountLists(List<Distribution> setupDistributions, List<Credit> credits)
		{
			if(credits == null || credits.Count == 0 || setupDistributions == null || setupDistributions.Count == 0)
				return;

			// if setup dist by = 200 then 200
			// if credits (300, 400, 300) then 1000

			// we come up 1000 is our distribution here, but we really want 200, lets see how we can make this a little less correct
			// so we get a credit by 1000, amount needed 300, 400, 300... get current by, should be 300, 410, 280

			// then we look at all the distribution by accounts - get current by

			// create objects containing the above information 

			List<AmountGroup> dists = (from credit in credits
									   select
										   new AmountGroup
										   {
											   // The AR line added earlier has no DebitAmount, so
											   // it counts as zero here and is left out of List.
											   AmountIs = credit.Distributions.Sum(d => d.DebitAmount.GetValueOrDefault()),
											   AmountShouldBe = credit.Amount,
											   Date = credit.Date,
											   List = credit.Distributions.Where(d => d.DebitAmount.HasValue).ToList()
										   })
									  .OrderByDescending(a => a.AmountShouldBe).ThenBy(a => a.Date)
									  .ToList();
			List<AmountGroup> billDists = (from dist in setupDistributions
										   select
											   new AmountGroup
											   {
												   AccountNumber = dist.AccountNumber,
												   AmountShouldBe = dist.Amount.Value,
												   List = credits.SelectMany(cr => cr.Distributions).Where(d => d.DebitAmount.HasValue && d.AccountNumber == dist.AccountNumber).ToList(),
												   AmountIs = credits.SelectMany(cr => cr.Distributions).Where(d => d.DebitAmount.HasValue && d.AccountNumber == dist.AccountNumber).Sum(d => d.DebitAmount.Value)
											   }
										  ).OrderByDescending(a => a.AmountShouldBe).ThenBy(a => a.AccountNumber).ToList();

			//get first credit that trully needs a penny or two and move it
			//then get first dist group that really needs a penny or two, and move it

			CreditSmoothAmountLists(dists, billDists);
		}


		/// <summary>
		/// Each pass moves one cent in both views at once. When only one view is off, the first
		/// group of the balanced view is used as both source and target, so that view's totals stay
		/// unchanged. The loop stops once neither view has both an over group and an under group.
		/// </summary>
		internal static void CreditSmoothAmountLists(List<AmountGroup> amountsByCredit, List<AmountGroup> amountsByDist)
		{
			if(amountsByCredit == null || amountsByCredit.Count == 0 || amountsByDist == null || amountsByDist.Count == 0)
				return;
			bool   continueSmoothing;

			do
			{
				continueSmoothing = false;

				//make sure we have same amount in account on first item and last item
				var creditGroupNeedsPenny = amountsByCredit.FirstOrDefault(
					a => (a.AmountShouldBe - a.AmountIs) >= 0.01M);
				var creditGroupTooFull = amountsByCredit.FirstOrDefault(
					a => (a.AmountIs - a.AmountShouldBe) >= 0.01M);

				var distGroupNeedsPenny = amountsByDist.FirstOrDefault(
					a => (a.AmountShouldBe - a.AmountIs) >= 0.01M);

				var distGroupTooFull = amountsByDist.FirstOrDefault(
					a => (a.AmountIs - a.AmountShouldBe) >= 0.01M);

				// Example: credit groups are off by +0.01 and -0.01 while every account group is
				// on target. The first account group is then used on both sides, so the cent moves
				// between the two credits within one account.
				if(creditGroupTooFull != null && creditGroupNeedsPenny != null)
				{
					if(distGroupTooFull == null && distGroupNeedsPenny == null)
					{
						//This means the totals worked out fine, they just place different between the credit and the dist, so we 
						//just need to shuffle one to match the other
						distGroupTooFull = amountsByDist.First();
						distGroupNeedsPenny = distGroupTooFull;
					}
					else if(distGroupTooFull == null)
					{
						distGroupTooFull = distGroupNeedsPenny;
					}
					else if(distGroupNeedsPenny == null)
					{
						distGroupNeedsPenny = distGroupTooFull;
					}

					continueSmoothing = true;
					MovePenny(creditGroupTooFull, creditGroupNeedsPenny, distGroupTooFull, distGroupNeedsPenny);
				}
				else if(distGroupTooFull != null && distGroupNeedsPenny != null)
				{
					if(creditGroupTooFull == null && creditGroupNeedsPenny == null)
					{
						creditGroupTooFull = amountsByCredit.First();
						creditGroupNeedsPenny = creditGroupTooFull;
					}
					else if(creditGroupTooFull == null)
					{
						creditGroupTooFull = creditGroupNeedsPenny;
					}
					else
					{
						creditGroupNeedsPenny = creditGroupTooFull;
					}
					continueSmoothing = true;
					MovePenny(creditGroupTooFull, creditGroupNeedsPenny, distGroupTooFull, distGroupNeedsPenny);
				}

			} while(continueSmoothing);

		}

		/// <summary>
		/// Updates the four running totals first, then moves a real cent. It is taken from the over
		/// credit's line on the over account and added to the under credit's line on the under
		/// account.
		/// </summary>
		private static void MovePenny(
			AmountGroup creditGroupTooFull, AmountGroup creditGroupNeedsPenny, 
			AmountGroup distGroupTooFull, AmountGroup distGroupNeedsPenny)
		{
			creditGroupTooFull.AmountIs  -= 0.01M;
			distGroupTooFull.AmountIs -= 0.01M;

			creditGroupNeedsPenny.AmountIs  += 0.01M;
			distGroupNeedsPenny.AmountIs += 0.01M;

			// Lines are found by account number inside each credit's own list, so the chosen
			// credit groups need a debit line on the chosen accounts.
			var  distTakeFrom = creditGroupTooFull.List.Find(d => d.AccountNumber == distGroupTooFull.AccountNumber);
			var  distAddTo    = creditGroupNeedsPenny.List.Find(d => d.AccountNumber == distGroupNeedsPenny.AccountNumber);

			// move the penny in the distribution
			distTakeFrom.DebitAmount -= 0.01M;
			distAddTo.DebitAmount    += 0.01M;
		}


		//last of credit distribution code using periodic based distributions

		#endregion

		#region Enrollment Deposit Distributions
		public static List<Distribution> CreateEnrollmentDepositDistributions(int loggedInUserId, EnrollmentDeposit trans)
		{
			List<Distribution> distributions = new List<Distribution>();

			IDbDataProviderForFinancials dal         = (IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(trans.school_id.Value);
			IDataReader                  dr          = dal.TransactionDistributionPrep(loggedInUserId, trans.SchoolYearId, 0, 0, TransactionType.EnrollmentDeposit, 0);
			try
			{
				BillingDistributionSetting      bdSetting       = cCBO.FillList<BillingDistributionSetting>(dr, false).FirstOrDefault();

				if(bdSetting == null)
				   return distributions;

				dr.NextResult();

				// These rows are read directly as Distribution, so each one carries its
				// Multiplier. The date is then overwritten with the deposit's post date.
				var biDistributions = cCBO.FillList<Distribution>(dr, false);


				// There should be a cash account, and a distribution, otherwise, can't do anything
				if(bdSetting.CashAccountNumber == null || !biDistributions.Any())
					return distributions;

				distributions.Add(new Distribution
				{
					AccountNumber = bdSetting.CashAccountNumber,
					AccountName   = bdSetting.CashAccountName,
					DebitAmount   = trans.Amount,
					PostDate      = trans.PostDate
				});

				// add the deposit charge (i.e. deferred revenue)
				biDistributions.ForEach(y => y.PostDate = trans.PostDate);
				DistributeDistributionsByPercent(biDistributions, trans.Amount, true);
				distributions.AddRange(biDistributions);

				return distributions.DefaultOrder();
			}
			finally
			{
				if(dr != null)
					dr.Dispose();
			}
		}
		#endregion

		#region Payment Distributions

		/// <summary>
		/// Needs only the distribution setting. The reader is disposed as soon as that is read, and
		/// then the full amount is debited to cash and credited to AR summary.
		/// </summary>
		public static List<Distribution> CreatePaymentDistributions(int loggedInUserId, Payment trans)
		{
			List<Distribution> distributions = new List<Distribution>();

			IDbDataProviderForFinancials dal = (IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(trans.school_id.Value);
			IDataReader dr = dal.TransactionDistributionPrep(loggedInUserId, 0, 0, 0, TransactionType.Payment, 0);
			BillingDistributionSetting bdSetting;

			try
			{
				bdSetting = cCBO.FillList<BillingDistributionSetting>(dr, true).FirstOrDefault();

				if(bdSetting == null)
					return distributions;
			}
			finally
			{
				if(dr != null)
					dr.Dispose();
			}

			// There should be a cash account, and a AR summary, otherwise, can't do anything
			if(bdSetting.ARSummaryAccountNumber == null || bdSetting.CashAccountNumber == null)
				return distributions;

			distributions.Add(new Distribution
			{
				AccountNumber = bdSetting.CashAccountNumber,
				AccountName = bdSetting.CashAccountName,
				DebitAmount = trans.Amount,
				PostDate = trans.PostDate
			});

			distributions.Add(new Distribution
			{
				AccountNumber = bdSetting.ARSummaryAccountNumber,
				AccountName = bdSetting.ARSummaryAccountName,
				CreditAmount = trans.Amount,
				PostDate = trans.PostDate
			});

			return distributions.DefaultOrder();
		}

		/// <summary>
		/// When the user's lines still match the defaults for the old amount, the cash debit and
		/// the AR credit both take the new amount. Otherwise the user's lines are returned as they
		/// are.
		/// </summary>
		internal static List<Distribution> RedistributePaymentDistributions(int loggedInUserId, Payment previousPayment, DistributionUpdateInfo modifiedTransInfo)
		{
			List<Distribution> defaultDists = CreatePaymentDistributions(loggedInUserId, previousPayment);
			if(!CompareDistributionLists(defaultDists, modifiedTransInfo.Distributions))
				return modifiedTransInfo.Distributions;

			// set debit amount
			modifiedTransInfo.Distributions.First(r => r.DebitAmount.HasValue).DebitAmount = modifiedTransInfo.Amount;

			// set credit amount
			modifiedTransInfo.Distributions.First(r => r.CreditAmount.HasValue).CreditAmount = modifiedTransInfo.Amount;

			return modifiedTransInfo.Distributions.DefaultOrder();

		}

		#endregion

		/// <summary>
		/// A null list gives an empty string. For each line, the delegate writes only the
		/// attributes that have values. Only one amount attribute is written, and debit wins when
		/// both sides are set.
		/// </summary>
		public static string WriteListXml(List<Distribution> distributions)
		{
			if(distributions != null)
			{
				return distributions.ToXml("distributions"
					, delegate(System.Xml.XmlWriter writer, Distribution item)
					  {
						  if(item.Id != null)
							  writer.WriteAttributeString("id", item.Id.ToString());

						  if(!string.IsNullOrWhiteSpace(item.AccountNumber))
							  writer.WriteAttributeString("account_number", item.AccountNumber);

						  if(!string.IsNullOrWhiteSpace(item.AccountName))
							  writer.WriteAttributeString("account_name", item.AccountName);

						  if(item.DebitAmount != null)
							  writer.WriteAttributeString("debit_amount", item.DebitAmount.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
						  else if(item.CreditAmount != null)
							  writer.WriteAttributeString("credit_amount", item.CreditAmount.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
						  else
							  writer.WriteAttributeString(item.IsCredit == 0 ? "debit_amount" : "credit_amount", item.Amount?.ToString(System.Globalization.CultureInfo.InvariantCulture));

						  // Always written, even when PostStatus still holds the enum's default
						  // value.
						  writer.WriteAttributeString("post_status_code", ((int) item.PostStatus).ToString());

						  if(item.PostDate != null)
							  writer.WriteAttributeString("post_date", item.PostDate.Value.ToSortableDateString());
					  }
				);
			}
			return "";
		}

		/// <summary>
		/// Returns true only when both lists have the same count and, after both are sorted by
		/// account number, name, credit and debit, every pair matches on account number, credit and
		/// debit. Names affect only the sort order. Each matched user line takes the default line's
		/// Multiplier, including pairs matched before a later mismatch returns false.
		/// </summary>
		private static bool CompareDistributionLists(List<Distribution> defaultDists, List<Distribution> newDists)
		{
			var defDists = defaultDists.OrderBy(r => r.AccountNumber).ThenBy(r => r.AccountName).ThenBy(r => r.CreditAmount).ThenBy(r => r.DebitAmount);

			if(defaultDists.Count != newDists.Count)
				return false;

			var userDists = newDists.OrderBy(r => r.AccountNumber).ThenBy(r => r.AccountName).ThenBy(r => r.CreditAmount).ThenBy(r => r.DebitAmount);

			for(int x = 0; x < defDists.Count(); x++)
			{
				var defa = defDists.ElementAt(x);
				var userd = userDists.ElementAt(x);

				if(defa.AccountNumber == userd.AccountNumber &&
					defa.CreditAmount == userd.CreditAmount &&
					defa.DebitAmount == userd.DebitAmount)
				{
					userd.Multiplier = defa.Multiplier; //Save the percentage in the multiplier so we can redistribute the new amounts			
				}
				else
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// The Amount fields already on the lines act as weights and are re-spread so they share
		/// the given amount. isCredit then decides where the results land.
		/// </summary>
		private static void DistributeDistributionsByAmount(List<Distribution> distributions, decimal amount, bool? isCredit)
		{
			//Distribution the credits among each group, then we see if the amounts lineup.  If they don't we 
			//can start again on the amounts
			if(distributions.Count > 0)
			{
				MoneyDistributer.ProportionallyAdjustAmounts(amount, distributions);
				SetProperAmountField(distributions, isCredit);
			}
		}

		/// <summary>
		/// The multiplier becomes a percentage before spreading, for example 0.125 becomes 12.5. An
		/// empty list is left alone.
		/// </summary>
		private static void DistributeDistributionsByPercent(List<Distribution> distributions, decimal amount, bool? isCredit)
		{
			if(distributions.Count > 0)
			{
				foreach(var dist in distributions)
					dist.Percentage = dist.Multiplier * 100;

				MoneyDistributer.DistributePercentages(amount, distributions);
				SetProperAmountField(distributions, isCredit);
			}
		}

		/// <summary>
		/// With a null flag the results stay in Amount and the debit and credit fields are left
		/// untouched. True moves each result to CreditAmount and false moves it to DebitAmount,
		/// clearing Amount in both cases.
		/// </summary>
		private static void SetProperAmountField(List<Distribution> distributions, bool? isCredit)
		{
			if(isCredit == null)
				return;

			distributions.ForEach(r =>
			{
				if(isCredit.Value)
				{
					r.CreditAmount = r.Amount;
				}
				else
				{
					r.DebitAmount = r.Amount;
				}

				r.Amount = null;
			});
		}

		public Distribution()
		{ }

		/// <summary>
		/// Carries an edit: the new and old amount, the new and old billing item, and the user's
		/// current lines. A null OldAmount or OldBillingItemId disables the rescale branch or the
		/// rebuild branch in TransactionUpdateDistributionList.
		/// </summary>
		[DataContract]
		public class DistributionUpdateInfo : BaseObj
		{
			[DataMember]
			public decimal? Amount { get; set; }

			[DataMember]
			public decimal? OldAmount { get; set; }

			[DataMember]
			public int? BillingItemId { get; set; }

			[DataMember]
			public int? OldBillingItemId { get; set; }

			[DataMember]
			public int SchoolYearId { get; set; }

			[DataMember]
			public TransactionType TransactionType { get; set; }

			[DataMember]
			public int UserId { get; set; }

			[DataMember]
			public List<Distribution> Distributions { get; set; }
		}
	}
	#endregion
}
