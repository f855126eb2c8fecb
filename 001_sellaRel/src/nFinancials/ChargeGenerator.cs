/*
 * Turns fee setup read from the database into charge records, saves them in bulk and then spreads
 * each saved charge over the installment dates of the student payment plans it belongs to.
 * Required fees start from one stored-procedure read (LoadFeeData), which returns billing items,
 * grade amounts, ledger distributions, statement recipients and the students owed each item. Group
 * charges start from caller-built Charge objects instead, and only the shared configuration is
 * loaded for them. Both paths then build responsibility and distributions per charge, serialize
 * them with GenerateXml, save them with ChargeBulkSave, and pass the returned ids to
 * AddChargesToStudentPaymentPlans.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using quateBex;
using quateBex.nDalInterfaces;
using clEnum;

namespace sellaRel.nFinancials
{
	public static class ChargeGenerator
	{
		public static void GenerateRequiredFees(int schoolId, int schoolYearId, int loggedInUserId)
		{
			// A null configuration means the first result set had no row, and in that case nothing
			// is created or added to payment plans.
			var config = LoadRequiredFeeData(schoolId, schoolYearId, loggedInUserId);

			if (config != null)
			{
				var chargeIds = CreateCharges(config, schoolId, loggedInUserId);
				AddChargesToStudentPaymentPlans(chargeIds, schoolId, loggedInUserId);
			}
		}

		public static void GenerateGroupCharges(int schoolId, List<Charge> charges, int loggedInUserId)
		{
			// A null or empty list does nothing, so no database call is made.
			if (charges != null && charges.Count > 0)
			{
				// The configuration is loaded only for the student and billing item pairs in the
				// list, which are sent as the XML built by GenerateGroupXml.
				var config = LoadGroupFeeData(schoolId, GenerateGroupXml(charges), loggedInUserId);
				if (config != null)
				{
					var chargeIds = CreateGroupCharges(config, schoolId, loggedInUserId, charges);
					AddChargesToStudentPaymentPlans(chargeIds, schoolId, loggedInUserId);
				}
			}
		}

		internal static string GenerateXml(IEnumerable<Charge> list)
		{
			if (list != null)
			{
				// The running counter i gives each charge element a 1-based position in list
				// order. The lambda captures it, so it advances once per written item.
				var i = 1;
				return list.ToXml("charges", (writer, item) =>
				{
					writer.WriteAttributeString("i", i.ToString());
					i++;
					writer.WriteAttributeString("user_id", item.UserId.ToString());
					writer.WriteAttributeString("billing_item_id", item.BillingItemId.ToString());
					// The responsibility type is written only for Overrided charges. Other types
					// leave the attribute out.
					if (item.ResponsibilityType == cEnum.TransactionResponsibilityType.Overrided)
					{
						writer.WriteAttributeString("responsibility_type_code", ((int)item.ResponsibilityType).ToString());
					}

					writer.WriteAttributeString("base_amount", item.BaseAmount.ToString(System.Globalization.CultureInfo.InvariantCulture));
					if (item.IncludeInTRP)
					{
						writer.WriteAttributeString("trp", "1");
					}
					if (item.LateFee)
					{
						writer.WriteAttributeString("late_fee", "1");
					}

					// Date and post status are written together, and only when Date was set. A
					// charge left at DateTime.MinValue carries neither attribute.
					if (item.Date != DateTime.MinValue)
					{
						writer.WriteAttributeString("date", item.Date.ToSortableDateString());
						writer.WriteAttributeString("post_status_code", ((int)item.PostStatus).ToString("D"));
					}

					if (item.DueDate != DateTime.MinValue)
					{
						writer.WriteAttributeString("due_date", item.DueDate.ToSortableDateString());
					}

					if (item.Responsibility != null)
					{
						foreach (var r in item.Responsibility)
						{
							writer.WriteStartElement("r");
							writer.WriteAttributeString("user_id", r.UserId.ToString());
							if (r.Amount.HasValue)
							{
								writer.WriteAttributeString("amount", r.Amount?.ToString(System.Globalization.CultureInfo.InvariantCulture));
							}
							writer.WriteEndElement();
						}
					}

					if (item.Distributions != null)
					{
						foreach (var d in item.Distributions)
						{
							// Distributions without an account number are skipped completely.
							if (!String.IsNullOrEmpty(d.AccountNumber))
							{
								writer.WriteStartElement("d");
								writer.WriteAttributeString("account_number", d.AccountNumber);
								if (d.AccountName != null)
								{
									writer.WriteAttributeString("account_name", d.AccountName);
								}
								// An explicit DebitAmount wins over CreditAmount. When neither is
								// set, Amount is written as a debit if IsCredit is 0 and as a
								// credit otherwise.
								if (d.DebitAmount.HasValue)
								{
									writer.WriteAttributeString("debit_amount", d.DebitAmount?.ToString(System.Globalization.CultureInfo.InvariantCulture));
								}
								else if (d.CreditAmount.HasValue)
								{
									writer.WriteAttributeString("credit_amount", d.CreditAmount?.ToString(System.Globalization.CultureInfo.InvariantCulture));
								}
								else
								{
									writer.WriteAttributeString(d.IsCredit == 0 ? "debit_amount" : "credit_amount", d.Amount?.ToString(System.Globalization.CultureInfo.InvariantCulture));
								}
								if (d.PostDate.HasValue)
								{
									writer.WriteAttributeString("post_date", d.PostDate.Value.ToSortableDateString());
								}

								writer.WriteEndElement();
							}
						}
					}
				});
			}

			return "";
		}

		internal static List<int> CreateCharges(FeeConfiguration config, int schoolId, int loggedInUserId)
		{
			// A student whose billing item is missing from the configuration maps to null, and
			// both queries below filter those out. The projection is lazy, so it runs again for
			// each query that reads it.
			var pairs = config.Students.Select(student =>
				{
					BillingItem billingItem = null;
					if (config.BillingItems.TryGetValue(student.BillingItemId, out billingItem))
					{
						return new { Student = student, BillingItem = billingItem };
					}

					return null;
				});

			// Ordinary charges are materialized first because every TRP amount is computed from
			// them. Charges that come out with a zero or negative amount are dropped by
			// CreateCharge.
			var charges = pairs.Where(r => r != null && r.BillingItem.Type != cEnum.BillingItemType.TransactionResponsibilityPayment)
				.Select(r => CreateCharge(r.BillingItem, r.Student, config))
				.Where(r => r != null)
				.ToList();

			// Each TRP charge receives only the same student's charges that are flagged
			// IncludeInTRP.
			var trp = pairs.Where(r => r != null && r.BillingItem.Type == cEnum.BillingItemType.TransactionResponsibilityPayment)
				.Select(r => CreateTRP(r.BillingItem, r.Student, config, charges.Where(q => q.UserId == r.Student.UserId && q.IncludeInTRP)))
				.Where(r => r != null);

			// Ordinary and TRP charges are saved in one bulk call, with the configuration's
			// default due date. The ids of the new charges come back as a result set.
			using (var reader = ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).ChargeBulkSave(loggedInUserId, GenerateXml(charges.Union(trp)), config.DefaultDueDate))
			{
				return cCBO.FillList<ChargeBulkSaveResult>(reader).Select(r => r.Id).ToList();
			}
		}

		/// <summary>
		/// This assumes that the charge object is passed in fully populated and only needs to setup the BillingItemId, Responsibility and Distribution
		/// </summary>
		/// <returns>List of ints which are the charge_ids for the newly created charges</returns>
		internal static List<int> CreateGroupCharges(FeeConfiguration config, int schoolId, int loggedInUserId, List<Charge> charges)
		{
			// Charges whose billing item is missing from the configuration are left out of the
			// save and produce no id.
			var billingItems = charges.Select(charge =>
				{
					BillingItem billingItem = null;
					if (config.BillingItems.TryGetValue(charge.BillingItemId, out billingItem))
					{
						return new { Charge = charge, BillingItem = billingItem };
					}

					return null;
				});

			// Unlike CreateCharges, nothing is filtered by amount here, and the caller's own
			// Charge objects are changed in place.
			var chargeItems = billingItems
				.Where(r => r != null)
				.Select(r => PrepareGroupCharge(r.BillingItem, r.Charge, config))
				.ToList();

			using (var reader = ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).ChargeBulkSave(loggedInUserId, GenerateXml(chargeItems)))
			{
				return cCBO.FillList<ChargeBulkSaveResult>(reader).Select(r => r.Id).ToList();
			}
		}

		internal static Charge CreateCharge(BillingItem billingItem, StudentFee student, FeeConfiguration config)
		{
			decimal amount  = 0;
			// Single items use the flat Amount, with null treated as 0. Otherwise the student's
			// grade picks the amount from GradeLevels. When no grade matches, or the item has no
			// grade levels, the amount stays 0 and the charge is dropped.
			if (billingItem.AmountMethod == cEnum.BillingItemAmountMethod.Single)
			{
				amount = billingItem.Amount ?? 0;
			}
			else if (billingItem.GradeLevels != null)
			{
				var gradeLevel = billingItem.GradeLevels.FirstOrDefault(r => r.GradeId == student.GradeId);
				if (gradeLevel != null)
				{
					amount = gradeLevel.Amount;
				}
			}

			return CreateCharge(billingItem, student, config, amount);
		}

		internal static Charge CreateTRP(BillingItem billingItem, StudentFee student, FeeConfiguration config, IEnumerable<Charge> studentCharges)
		{
			// The base is the student's stored TrpTotal plus the summed Amount of the included
			// charges, multiplied by the item's Multiplier and rounded to cents with halves going
			// up. Example: 100 + 400 at multiplier 0.05 gives 25.00. A product of 0.125 gives
			// 0.13. A null multiplier yields 0, so no charge is made.
			var amount = Math.Round(((student.TrpTotal ?? 0) + studentCharges.Sum(r => r.Amount)) * (billingItem.Multiplier ?? 0), 2, MidpointRounding.AwayFromZero);

			return CreateCharge(billingItem, student, config, amount);
		}

		internal static Charge CreateCharge(BillingItem billingItem, StudentFee student, FeeConfiguration config, decimal amount)
		{
			// Only a positive amount produces a charge. Callers filter the null result.
			if (amount > 0)
			{
				var c = new Charge
				{
					UserId = student.UserId,
					BillingItemId = student.BillingItemId,
					BaseAmount = amount,
					IncludeInTRP = billingItem.IncludeInTRP,
					LateFee = billingItem.LateFee
				};

				// Responsibility is set before distributions, so CreateChargeDistributions
				// receives the charge with its responsibility already filled in.
				DetermineChargeResponsibility(c, config, billingItem);

				DetermineChargeDistributions(c, config, billingItem, student.GradeId);

				return c;
			}

			return null;            
		}

		/// <summary>
		/// Only the flags, responsibility and distributions are filled from the billing item. Every
		/// other field must already be set by the caller.
		/// </summary>
		internal static Charge PrepareGroupCharge(BillingItem billingItem, Charge charge, FeeConfiguration config)
		{
			charge.IncludeInTRP = billingItem.IncludeInTRP;
			charge.LateFee = billingItem.LateFee;

			DetermineChargeResponsibility(charge, config, billingItem);

			DetermineChargeDistributions(charge, config, billingItem, charge.GradeId);

			return charge;
		}

		internal static void DetermineChargeResponsibility(Charge c, FeeConfiguration config, BillingItem billingItem)
		{
			List<StatementRecipient> list = null;
			if (config.StatementRecipients.TryGetValue(c.UserId, out list))
			{
				// Override recipients are kept only when one of their linked headers matches this
				// billing item's header. Recipients of every other type are always kept.
				c.CalculateResponsibilityForStatementRecipients(list.Where(r => r.ResponsibilityType != cEnum.StatementResponsibilityType.Override || (r.BillingItemHeaders != null && r.BillingItemHeaders.Any(q => q.Id == billingItem.BillingItemHeaderId))).ToList());
			}
			else
			{
				// A student with no statement recipients gets the Normal responsibility type, and
				// no split is calculated.
				c.ResponsibilityType = cEnum.TransactionResponsibilityType.Normal;
			}
		}

		internal static void DetermineChargeDistributions(Charge c, FeeConfiguration config, BillingItem billingItem, int? gradeId)
		{
			c.Distributions = Distribution.CreateChargeDistributions(billingItem.Distributions, billingItem.PostSetting, c, gradeId, config.BillingDistSetting);
		}

		internal static FeeConfiguration LoadRequiredFeeData(int schoolId, int schoolYearId, int loggedInUserId)
		{
			using (var reader = ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).StudentRequiredFeesGet(loggedInUserId, schoolYearId))
			{
				return LoadFeeData(reader);
			}
		}

		internal static FeeConfiguration LoadGroupFeeData(int schoolId, string studentXml, int loggedInUserId)
		{
			using (var reader = ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).GroupChargeConfigurationGet(loggedInUserId, studentXml))
			{
				return LoadGroupConfiguration(reader);
			}
		}

		/// <summary>
		/// The result sets are read in a fixed order: configuration row, distribution setting,
		/// billing items, grade amounts, distributions, students, recipients, per-item headers,
		/// post settings. Each Load helper first moves to the next result set, so the calls must
		/// stay in this order.
		/// </summary>
		internal static FeeConfiguration LoadFeeData(System.Data.IDataReader reader)
		{
			FeeConfiguration config = cCBO.FillList<FeeConfiguration>(reader, false).FirstOrDefault();

			if (config == null)
			{
				return null;
			}

			reader.NextResult();

			config.BillingDistSetting = cCBO.FillList<BillingDistributionSetting>(reader, false).FirstOrDefault();

			reader.NextResult();
			// ToDictionary throws on a duplicate billing item id, and Id.Value throws when an id
			// is null.
			config.BillingItems = cCBO.FillList<BillingItem>(reader, false).ToDictionary(r => r.Id.Value);

			reader.NextResult();
			var gradeLevels = cCBO.FillList<BillingItem.BillingItemGradeLevel>(reader, false);
			// Grade-level rows whose billing item was not loaded are ignored.
			foreach (var gradeLevel in gradeLevels)
			{
				BillingItem billingItem = null;
				if (config.BillingItems.TryGetValue(gradeLevel.BillingItemId, out billingItem))
				{
					if (billingItem.GradeLevels == null)
					{
						billingItem.GradeLevels = new List<BillingItem.BillingItemGradeLevel>();
					}

					billingItem.GradeLevels.Add(gradeLevel);
				}
			}

			LoadBillingItemDistributions(reader, config);

			reader.NextResult();
			config.Students = cCBO.FillList<StudentFee>(reader, false);

			LoadStatementRecipients(reader, config);

			LoadStatementRecipientsPerItem(reader, config);

			LoadBillingItemPostSettings(reader, config);

			return config;
		}

		internal static FeeConfiguration LoadGroupConfiguration(System.Data.IDataReader reader)
		{
			// The group read has no configuration row, grade amounts or student set.
			// DefaultDueDate stays unset and Students stays null, and CreateGroupCharges reads
			// neither.
			FeeConfiguration config = new FeeConfiguration();

			// This is the first result set, so it is read without calling NextResult.
			config.BillingDistSetting = cCBO.FillList<BillingDistributionSetting>(reader, false).FirstOrDefault();

			reader.NextResult();
			config.BillingItems = cCBO.FillList<BillingItem>(reader, false).ToDictionary(r => r.Id.Value);

			LoadBillingItemDistributions(reader, config);

			LoadStatementRecipients(reader, config);

			LoadStatementRecipientsPerItem(reader, config);

			LoadBillingItemPostSettings(reader, config);

			return config;
		}

		internal static void LoadBillingItemDistributions(System.Data.IDataReader reader, FeeConfiguration config)
		{
			reader.NextResult();
			var billingItemDistributions = cCBO.FillList<BillingItem.BillingItemDistribution>(reader, false);
			foreach (var billingItemDistribution in billingItemDistributions)
			{
				BillingItem billingItem = null;
				if (config.BillingItems.TryGetValue(billingItemDistribution.BillingItemId, out billingItem))
				{
					if (billingItem.Distributions == null)
					{
						billingItem.Distributions = new List<BillingItem.BillingItemDistribution>();
					}

					billingItem.Distributions.Add(billingItemDistribution);
				}
			}
		}

		internal static void LoadStatementRecipients(System.Data.IDataReader reader, FeeConfiguration config)
		{
			reader.NextResult();
			// Recipients are grouped by the student's user id. The lists are what
			// DetermineChargeResponsibility looks up by a charge's UserId.
			config.StatementRecipients = cCBO.FillList<StatementRecipient>(reader, false).GroupBy(r => r.UserId).ToDictionary(r => r.Key, r => r.ToList());
		}

		internal static void LoadStatementRecipientsPerItem(System.Data.IDataReader reader, FeeConfiguration config)
		{
			reader.NextResult();
			// Each header row is attached to the recipient that has the same student and recipient
			// id. Rows matching no loaded recipient are dropped.
			var extraParents = cCBO.FillList<StatementRecipient.BillingItemHeader>(reader, false);
			foreach (var extraParent in extraParents)
			{
				List<StatementRecipient> list = null;
				if (config.StatementRecipients.TryGetValue(extraParent.UserId, out list))
				{
					var statementRecipient = list.FirstOrDefault(r => r.RecipientId == extraParent.RecipientId);
					if (statementRecipient != null)
					{
						if (statementRecipient.BillingItemHeaders == null)
						{
							statementRecipient.BillingItemHeaders = new List<StatementRecipient.BillingItemHeader>();
						}

						statementRecipient.BillingItemHeaders.Add(extraParent);
					}
				}
			}
		}

		internal static void LoadBillingItemPostSettings(System.Data.IDataReader reader, FeeConfiguration config)
		{
			reader.NextResult();
			var list = cCBO.FillList<BillingItem.BillingItemPostSetting>(reader, false);
			foreach (var postSetting in list)
			{
				BillingItem billingItem = null;
				if (config.BillingItems.TryGetValue(postSetting.BillingItemId, out billingItem))
				{
					// A later row for the same billing item replaces an earlier one, so each item
					// keeps a single post setting.
					billingItem.PostSetting = postSetting;
				}
			}
		}

		internal static void AddChargesToStudentPaymentPlans(List<int> chargeIds, int schoolId, int loggedInUserId)
		{
			// An empty id list skips both database calls.
			if (chargeIds.Count > 0)
			{
				List<StudentPaymentPlanCharge> planCharges;
				Dictionary<int, List<StudentPaymentPlanDate>> dates;
				using (var reader = ((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).StudentPaymentPlanAddChargesPrep(loggedInUserId, chargeIds))
				{
					planCharges = cCBO.FillList<StudentPaymentPlanCharge>(reader, false);
					reader.NextResult();
					// The second result set holds the installment dates of every payment plan
					// involved, grouped by plan id.
					dates = cCBO.FillList<StudentPaymentPlanDate>(reader, false).GroupBy(r => r.PaymentPlanId).ToDictionary(r => r.Key, r => r.ToList());
				}

				// These are keyed by student payment plan, then by plan date. They gather, for
				// each installment, the amounts of every charge in the same student plan so they
				// can be smoothed together.
				var allDates = new Dictionary<int, Dictionary<int, List<StudentPaymentPlan.StudentPaymentPlanDateAmount>>>();
				foreach (var planCharge in planCharges)
				{
					List<StudentPaymentPlanDate> planDates = null;
					// A plan charge whose payment plan has no dates gets no date amounts and so
					// writes no rows.
					if (dates.TryGetValue(planCharge.PaymentPlanId, out planDates))
					{
						foreach (var planDate in planDates)
						{
							var dateAmount = new StudentPaymentPlan.StudentPaymentPlanDateAmount
							{
								PaymentPlanDateId = planDate.PaymentPlanDateId,
								Percentage = planDate.Multiplier * 100,
								ChargeId = planCharge.ChargeId,
								PayerId = planCharge.PayerId
							};

							// The same dateAmount object is added both to the charge's Dates and
							// to the smoothing list. Changes made later by DistributePercentages
							// and SmoothAmountLists therefore reach both.
							planCharge.Dates.Add(dateAmount);

							Dictionary<int, List<StudentPaymentPlan.StudentPaymentPlanDateAmount>> byPaymentPlanDate = null;
							if (!allDates.TryGetValue(planCharge.StudentPaymentPlanId, out byPaymentPlanDate))
							{
								byPaymentPlanDate = new Dictionary<int, List<StudentPaymentPlan.StudentPaymentPlanDateAmount>>();
								allDates.Add(planCharge.StudentPaymentPlanId, byPaymentPlanDate);
							}

							List<StudentPaymentPlan.StudentPaymentPlanDateAmount> forSmoothing = null;
							if (!byPaymentPlanDate.TryGetValue(planDate.PaymentPlanDateId, out forSmoothing))
							{
								forSmoothing = new List<StudentPaymentPlan.StudentPaymentPlanDateAmount>();
								byPaymentPlanDate.Add(planDate.PaymentPlanDateId, forSmoothing);
							}

							forSmoothing.Add(dateAmount);
						}

						// The charge amount is split across its dates by percentage before
						// smoothing, which works on those split amounts.
						MoneyDistributer.DistributePercentages(planCharge.Amount, planCharge.Dates);
					}
				}

				foreach (var datesByPaymentPlanDate in allDates.Values)
				{
					// Smoothing runs once per student payment plan, over the per-date lists of
					// every charge in that plan.
					StudentPaymentPlan.SmoothAmountLists(datesByPaymentPlanDate.Values.ToList());
				}

				((IDbDataProviderForFinancials)DbProviderFactory.GetDbProvider(schoolId)).StudentPaymentPlanAddCharges(loggedInUserId, GenerateXml(planCharges));
			}
		}

		internal static string GenerateXml(List<StudentPaymentPlanCharge> planCharges)
		{
			if (planCharges != null)
			{
				// Each plan charge is flattened into one row per installment date. A charge with
				// an empty Dates list contributes no rows.
				return planCharges
					.Where(r => r.Dates != null)
					.SelectMany(c => c.Dates.Select(d => new { StudentPaymentPlanId = c.StudentPaymentPlanId, PaymentPlanDateId = d.PaymentPlanDateId, ChargeId = c.ChargeId, PayerId = c.PayerId, Amount = d.Amount })).ToXml("charges", (writer, item) =>
					{
						writer.WriteAttributeString("student_payment_plan_id", item.StudentPaymentPlanId.ToString());
						writer.WriteAttributeString("payment_plan_date_id", item.PaymentPlanDateId.ToString());
						writer.WriteAttributeString("charge_id", item.ChargeId.ToString());
						// The payer is omitted when null, and a missing amount is written as 0.
						if (item.PayerId != null)
						{
							writer.WriteAttributeString("payer_id", item.PayerId.ToString());
						}

						writer.WriteAttributeString("amount", (item.Amount ?? 0).ToString(System.Globalization.CultureInfo.InvariantCulture));
					});
			}

			return "";
		}

		internal static string GenerateGroupXml(IEnumerable<Charge> list)
		{
			if (list != null)
			{
				// Only the student id and billing item id are sent. This is the input that
				// LoadGroupFeeData reads the group configuration from.
				return list.ToXml("students", (writer, item) =>
					{
						writer.WriteAttributeString("id", item.UserId.ToString());
						writer.WriteAttributeString("billing_item_id", item.BillingItemId.ToString());
					});
			}

			return "";
		}

		/// <summary>
		/// The configuration is filled in pieces from the separate result sets read by LoadFeeData
		/// or LoadGroupConfiguration.
		/// </summary>
		public class FeeConfiguration
		{
			[DALColumn("default_due_date")]
			public DateTime DefaultDueDate { get; set; }

			public BillingDistributionSetting BillingDistSetting { get; set; }

			public Dictionary<int, BillingItem> BillingItems { get; set; }

			public List<StudentFee> Students { get; set; }

			public Dictionary<int, List<StatementRecipient>> StatementRecipients { get; set; }
		}

		/// <summary>
		/// Each row is one student owing one billing item. TrpTotal is the extra base that
		/// CreateTRP adds to the student's included charges.
		/// </summary>
		public class StudentFee
		{
			[DALColumn("user_id")]
			public int UserId { get; set; }

			[DALColumn("grade_id")]
			public int GradeId { get; set; }

			[DALColumn("billing_item_id")]
			public int BillingItemId { get; set; }

			[DALColumn("trp_total")]
			public decimal? TrpTotal { get; set; }
		}

		public class ChargeBulkSaveResult
		{
			[DALColumn("id")]
			public int Id { get; set; }
		}

		/// <summary>
		/// Each row links one new charge to one student payment plan. Amount is the total that gets
		/// split across the plan's dates.
		/// </summary>
		public class StudentPaymentPlanCharge
		{
			[DALColumn("student_payment_plan_id")]
			public int StudentPaymentPlanId { get; set; }

			[DALColumn("payment_plan_id")]
			public int PaymentPlanId { get; set; }

			[DALColumn("charge_id")]
			public int ChargeId { get; set; }

			[DALColumn("amount")]
			public decimal Amount { get; set; }

			[DALColumn("payer_id")]
			public int? PayerId { get; set; }

			private List<StudentPaymentPlan.StudentPaymentPlanDateAmount> _dates;
			public List<StudentPaymentPlan.StudentPaymentPlanDateAmount> Dates
			{
				// Dates is created on first read, so the per-date loop can add to it without a
				// null check.
				get
				{
					if (_dates == null)
					{
						_dates = new List<StudentPaymentPlan.StudentPaymentPlanDateAmount>();
					}

					return _dates;
				}
				set
				{
					_dates = value;
				}
			}
		}

		/// <summary>
		/// The PaymentPlanId added here is the key used to group dates by plan in
		/// AddChargesToStudentPaymentPlans.
		/// </summary>
		public class StudentPaymentPlanDate : StudentPaymentPlan.StudentPaymentPlanDate
		{
			[DALColumn("payment_plan_id")]
			public int PaymentPlanId { get; set; }
		}
	}
}
