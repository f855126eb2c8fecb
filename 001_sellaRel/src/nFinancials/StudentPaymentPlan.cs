/*
 * Builds and saves a student's payment plan, where each charge is split across a fixed set of plan
 * dates by percentage. StudentPaymentPlanPrep reads the dates and charges from the database and
 * gives every charge its own list of per-date amounts. It then calls SmoothAmountLists so that the
 * per-date totals across charges come out even after penny rounding. DatesXml and ChargesXml turn
 * the plan's Dates and Charges into XML strings. Saving a plan stores it, takes the new Id, and
 * only then regenerates deposit and financial aid credits for it.
 */
using quateBex;
using clEnum;
using quateBex.nBusObjInterfaces;
using quateBex.nDalInterfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using quateBex.nBusObjInterfaces.nFinancials;
using sellaRel.nTools;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace sellaRel.nFinancials
{
    [DataContract]
    public class StudentPaymentPlan : BaseObj, IStudentPaymentPlan
    {
        [DataMember]
        public int? Id { get; set; }

        [DataMember]
        public int StudentId { get; set; }

        [DataMember]
        public int SchoolYearId { get; set; }

        [DataMember]
        public int PaymentPlanId { get; set; }

        /// <summary>
        /// Backing field for Description; every assigned value passes through
        /// StringUtility.ScrubText before it is stored.
        /// </summary>
        string _description;
        [DataMember]
        public string Description { get { return _description; } set { _description = StringUtility.ScrubText(value); } }

        /// <summary>
        /// Plan dates shared by every charge; each charge's Dates list holds one amount per entry
        /// here, matched by PaymentPlanDateId.
        /// </summary>
        [DataMember]
        public List<StudentPaymentPlanDate> Dates;

        /// <summary>
        /// Writes each plan date as an item with payment_plan_date_id and the date in sortable
        /// form; yields an empty string when Dates is null.
        /// </summary>
        public string DatesXml
        {
            get
            {
                if (Dates != null)
                {
                    return Dates.ToXml("dates", delegate(XmlWriter writer, StudentPaymentPlanDate item)
                    {
                        writer.WriteAttributeString("payment_plan_date_id", item.PaymentPlanDateId.ToString());
                        writer.WriteAttributeString("date", item.Date.ToSortableDateString());
                    });
                }

                return "";
            }
        }

        [DataMember]
        public List<StudentPaymentPlanCharge> Charges;

        /// <summary>
        /// Writes each charge with charge_id, and with payer_id only when the charge has a payer.
        /// Each charge then gets one nested dates element per date amount, holding its
        /// payment_plan_date_id and amount. A charge with a null or empty Dates list gets no nested
        /// elements, and the result is an empty string when Charges is null.
        /// </summary>
        public string ChargesXml
        {
            get
            {
                if (Charges != null)
                {
                    return Charges.ToXml("charges", delegate(XmlWriter writer, StudentPaymentPlanCharge item)
                    {
                        writer.WriteAttributeString("charge_id", item.ChargeId.ToString());
                        if (item.PayerId != null) { writer.WriteAttributeString("payer_id", item.PayerId.ToString()); }

                        if (item.Dates != null && item.Dates.Count > 0)
                        {
                            foreach (StudentPaymentPlanDateAmount dateAmount in item.Dates)
                            {
                                writer.WriteStartElement("dates");
                                writer.WriteAttributeString("payment_plan_date_id", dateAmount.PaymentPlanDateId.ToString());
                                writer.WriteAttributeString("amount", dateAmount.Amount?.ToString(System.Globalization.CultureInfo.InvariantCulture));
                                writer.WriteEndElement();
                            }
                        }
                    });
                }

                return "";
            }
        }

        /// <summary>
        /// Builds an unsaved plan for a student and payment plan. The provider returns two result
        /// sets, plan dates then charges, so NextResult must run between the two fills. Each charge
        /// gets one StudentPaymentPlanDateAmount per plan date, whose Percentage is the date's
        /// Multiplier times 100 (a multiplier of 0.25 gives 25). The charge amount and that list
        /// then go to MoneyDistributer.DistributePercentages. Smoothing runs only after every
        /// charge has its amounts, since it compares totals across charges.
        /// </summary>
        public static StudentPaymentPlan StudentPaymentPlanPrep(int schoolId, int studentId, int paymentPlanId, int loggedInUserId)
        {
            StudentPaymentPlan studentPaymentPlan = new StudentPaymentPlan()
            {
                school_id = schoolId,
                StudentId = studentId,
                PaymentPlanId = paymentPlanId
            };

            using (IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).StudentPaymentPlanPrep(loggedInUserId, studentId, paymentPlanId))
            {
                studentPaymentPlan.Dates = cCBO.FillList<StudentPaymentPlanDate>(reader, false);
                reader.NextResult();

                studentPaymentPlan.Charges = cCBO.FillList<StudentPaymentPlanCharge>(reader);
                foreach (StudentPaymentPlanCharge charge in studentPaymentPlan.Charges)
                {
                    // A new list of new objects is made for each charge, so the amounts and the
                    // ChargeId set during smoothing belong to this charge alone.
                    charge.Dates = (
                        from r in studentPaymentPlan.Dates
                        select new StudentPaymentPlanDateAmount
                        {
                            PaymentPlanDateId = r.PaymentPlanDateId,
                            Percentage = r.Multiplier * 100,
                        }).ToList<StudentPaymentPlanDateAmount>();

                    MoneyDistributer.DistributePercentages<StudentPaymentPlanDateAmount>(charge.Amount, charge.Dates);
                }
                
                SmoothAmountLists(studentPaymentPlan);
            }
            return studentPaymentPlan;
        }

        /// <summary>
        /// Returns the installment dates of a saved plan together with the payments applied to
        /// each. The first result set gives the dates and the second the payments. Each payment is
        /// attached to the date with the same StudentPaymentPlanDateId, and a payment with no
        /// matching date is dropped. A date with no payments keeps a null Payments list.
        /// </summary>
        public static List<StudentPaymentPlanDateDetail> StudentPaymentPlanDateList(int schoolId, int studentPaymentPlanid, int loggedInUserId)
        {
            List<StudentPaymentPlanDateDetail> list = null;

            using (IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).StudentPaymentPlanDateList(loggedInUserId, studentPaymentPlanid))
            {
                list = cCBO.FillList<StudentPaymentPlanDateDetail>(reader, false);
                reader.NextResult();

                cList<StudentPaymentPlanDatePayment> paymentList = cCBO.FillList<StudentPaymentPlanDatePayment>(reader);
                foreach (StudentPaymentPlanDatePayment transaction in paymentList)
                {
                    StudentPaymentPlanDateDetail detailObj = list.FirstOrDefault(r => r.StudentPaymentPlanDateId == transaction.StudentPaymentPlanDateId);
                    if (detailObj != null)
                    {
                        if (detailObj.Payments == null) { detailObj.Payments = new List<StudentPaymentPlanDatePayment>(); }
                        detailObj.Payments.Add(transaction);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Saves the plan through the provider, which returns the new Id. RefreshCreditSources must
        /// run after the Id is assigned, because it does nothing while Id is null or not positive.
        /// </summary>
        protected override int CreateObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            this.Id = DbProviderFactory.GetDbProvider((int)this.school_id).StudentPaymentPlanAdd(loggedInUserId, this);
            RefreshCreditSources(loggedInUserId);
            return this.Id.Value;
        }

        /// <summary>
        /// Deletes the plan through the provider; the result is always 0.
        /// </summary>
        protected override int DeleteObject(int loggedInUserId)
        {
            NotLoadedFromDb();
            DbProviderFactory.GetDbProvider((int)this.school_id).StudentPaymentPlanDelete(loggedInUserId, this);
            return 0;
        }

        /// <summary>
        /// Regenerates the credits tied to this plan. The provider returns enrollment deposit
        /// sources first and financial aid sources second. CreditGenerator is called once for each
        /// source id, with the student and the school. The reader block closes before the credit
        /// loops run, and nothing happens for an unsaved plan.
        /// </summary>
        internal void RefreshCreditSources(int loggedInUserId)
        {
            IEnumerable<CreditSource> enrollmentDepositCreditSources;
            IEnumerable<CreditSource> financialAidCreditSources;
            if (Id > 0 && Id != null)
            {
                int schoolId = (int)this.school_id;
                using (IDataReader reader = DbProviderFactory.GetDbProvider(schoolId).StudentPaymentPlanCreditSourceRefreshList(loggedInUserId, (int)this.Id))
                {
                    enrollmentDepositCreditSources = cCBO.FillList<CreditSource>(reader, false);
                    reader.NextResult();
                    financialAidCreditSources = cCBO.FillList<CreditSource>(reader, false);
                }

                foreach (CreditSource source in enrollmentDepositCreditSources)
                {
                    CreditGenerator.GenerateEnrollmentDepositCredits(source.Id, this.StudentId, (int)this.school_id, loggedInUserId);
                }

                foreach (CreditSource source in financialAidCreditSources)
                {
                    CreditGenerator.GenerateFinancialAidCredits(source.Id, this.StudentId, (int)this.school_id, loggedInUserId);
                }
            }
        }

        /// <summary>
        /// Row type for the credit source result sets; only the id column is mapped.
        /// </summary>
        public class CreditSource
        {
            [DALColumn("id")]
            public int Id { get; set; }
        }

        #region Payment Plans - Money Rounding

        /// <summary>
        /// Goes through a payment plan and ensures penny roundoff issues don't cause issues where the money for a charge isn't fully distributed
        /// or too much money is distributed
        /// </summary>
        /// <param name="plan">Payment Plan</param>
        internal static void SmoothAmountLists(StudentPaymentPlan plan)
        {
            // Nothing is smoothed when the plan or either of its lists is null.
            if (plan != null && plan.Dates != null && plan.Charges != null)
            {
                //get the payment plan dates for each of the charges. It's up to us to verify that a charge for a specific date
                //that the date is a valid date variation / payment plan date id
                List<List<StudentPaymentPlanDateAmount>> list = new List<List<StudentPaymentPlanDateAmount>>();
                // Regroups the charge-by-date amounts into one list per plan date, holding that
                // date's amount item from every charge. The items are the same objects as in each
                // charge's Dates, so smoothing changes the plan in place. First throws if a charge
                // has no item for a date.
                foreach (StudentPaymentPlanDate date in plan.Dates)
                {
                    List<StudentPaymentPlanDateAmount> tempList = new List<StudentPaymentPlanDateAmount>();
                    StudentPaymentPlanDateAmount charge;
                    foreach (StudentPaymentPlanCharge planCharge in plan.Charges)
                    {
                        charge = planCharge.Dates.First(r => r.PaymentPlanDateId == date.PaymentPlanDateId);
                        charge.ChargeId = planCharge.ChargeId; //it is necessary to keep track of the charge id in this way because we are copying the object about.
                        // PayerId is copied as well because MovePenny pairs items across dates by
                        // both ChargeId and PayerId.
                        charge.PayerId  = planCharge.PayerId;  //ticket 4628
                        tempList.Add(charge);
                    }

                    list.Add(tempList);
                }

                SmoothAmountLists(list);
            }
        }

        /// <summary>
        /// Goes through lists of amounts making sure amounts total up properly and amounts for all lists are close
        /// if they're not SmoothAmount will move stray centers around to get it to a place where it makes sense
        /// 
        /// When automatically distributing money for payment plans, we do so for a single charge. That means it will work 
        /// perfectly for a single charge and can get out of alignment when there's multiple charges
        /// 
        /// For example, a student owes 100.00 in tuition and 100.00 in fees - the tuition is broken up by werks and the fees
        /// are as well. E.G. they each owe 50% of the total at time 1, 33% at time 2 and 17% at time 3.
        /// 
        /// Even though the math doesn't work out to be .83 to be paid at time 2, by breaking up tuition and fees in seperate 
        /// charges, each items get modified so each charge has .83 @ time 2. Nothing in banner will look odd, but if we add the totals
        /// for each item up it will be 99.98 at each time when it really should be 100. This is called cross-charge SmoothAmounts
        /// </summary>
        /// <param name="list"></param>
        internal static void SmoothAmountLists(List<List<StudentPaymentPlanDateAmount>> list)
        {
            // A null list is ignored, and every item's Amount must have a value, since Value is
            // read on each one.
            if (list != null)
            {
                // The total over all dates and charges sets the tolerance: more than 1000 gives
                // 1.0, more than 100 gives 0.5, and anything else gives 0.1.
                decimal amount = list.Sum(r => r.Sum(n => n.Amount.Value));
                decimal variationForLargeNumbers = CalculateDeviationThreshold(amount);

                //at a high level the min and max values of each of the lists should be within 0.001 of each other
                //we need to move values around until the differences between the list are < 0.001

                //create a set of variables to step through the list to get the medium, small and big groups
                //keeping the largest value in the same list at the end of the process would be nice, but 
                //may not be possible, keeping the same total amount across a list is more important
                //we want to handle the fix ups here and take into account the diff. of .01 cannot be fixed, we
                //need to take that into account instead of allowing it. e.g. 1000 and 997 is not ok
                List<AmountGroup> groupList = list.Select(r => new AmountGroup { Amount = r.Sum(n => n.Amount.Value), List = r }).ToList();
                AmountGroup groupToSmooth = null;
                bool pennyMoved;

                // On each pass, every group gives one cent to the first group it exceeds by at
                // least 0.02 but by less than the tolerance, and passes repeat until none moves a
                // cent. Example with tolerance 1.0 and date totals 100.02, 99.98 and 100.00: pass
                // one moves a cent from the first to the second (100.01, 99.99), pass two moves
                // another (100.00, 100.00), and pass three finds no gap of 0.02 and stops. A gap
                // of 0.01 is left alone, and so is any gap at or above the tolerance.
                do
                {
                    pennyMoved = false;
                    foreach (AmountGroup group1 in groupList)
                    {
                        // Only groups strictly smaller than group1 qualify, so a group is never
                        // matched with itself.
                        groupToSmooth = groupList.FirstOrDefault(r => (group1.Amount - r.Amount) >= .02m && (group1.Amount - r.Amount) < variationForLargeNumbers);
                        //we found one to handle which will help the bug can happen where we can keep adjusting the same
                        //amount up or down and never get it in line
                        if (groupToSmooth != null)
                        {
                            pennyMoved = true;
                            MovePenny(group1, groupToSmooth);
                        }
                    }
                }
                while (pennyMoved);
            }
        }

        /// <summary>
        /// Moves one cent from group1 to group2 while keeping each charge's total unchanged. For
        /// each item in group1 it finds the item in group2 with the same ChargeId and PayerId, then
        /// picks the pair where group1's item exceeds its partner by the most. That item loses a
        /// cent, its partner gains one, and both group totals follow. Because the pair belongs to
        /// the same charge, the cent only moves between two dates of that charge. First throws if a
        /// group has no partner for an item.
        /// </summary>
        private static void MovePenny(AmountGroup group1, AmountGroup group2)
        {
            decimal greatestAmountToMove = 0;
            IPercentageAmountItem itemGroup1ToMove = null;
            IPercentageAmountItem itemGroup2ToMove = null;
            
            //determine which object we can move the most safely, we should only move from one charge to the other
            //take a look at unit tests / check out mockup for AMT36 in git
            foreach (StudentPaymentPlanDateAmount date in group1.List)
            {
                StudentPaymentPlanDateAmount datePartner = group2.List.First(r => 
                    { 
                        return date.ChargeId == r.ChargeId && date.PayerId == r.PayerId;
                    });
                if (date.Amount > datePartner.Amount && (date.Amount.Value - datePartner.Amount.Value) > greatestAmountToMove)
                {
                    greatestAmountToMove = (date.Amount.Value - datePartner.Amount.Value);
                    itemGroup1ToMove = date;
                    itemGroup2ToMove = datePartner;
                }
            }

            //move the amounts between the two objects selected above
            group1.Amount -= .01m;
            itemGroup1ToMove.Amount = itemGroup1ToMove.Amount.Value - .01m;
            group2.Amount += .01m;
            itemGroup2ToMove.Amount = itemGroup2ToMove.Amount.Value + .01m;
        }

        /// <summary>
        /// Returns the largest gap between date totals that smoothing will still try to close; a
        /// null amount falls through to 0.1.
        /// </summary>
        private static decimal CalculateDeviationThreshold(decimal? amount)
        {
            if (amount > 1000) { return 1.0m; } //used to be . 0009

            if (amount > 100) { return 0.5m; } //used to be .009
            return 0.1m; //used to be .0009
        }

        /// <summary>
        /// Pairs one date's list of per-charge amounts with its running total, which MovePenny
        /// keeps in step with the items.
        /// </summary>
        internal sealed class AmountGroup
        {
            public decimal Amount { get; set; }
            public List<StudentPaymentPlanDateAmount> List { get; set; }
        }

        #endregion Payment Plans - Money Rounding

        #region internal classes

        /// <summary>
        /// This is the Date and what percentage of a charge should be applied towards that date
        /// A charge can have multiple dates
        /// </summary>
        [DataContract]
        public class StudentPaymentPlanDate
        {
            [DataMember]
            [DALColumn("id")]
            public int PaymentPlanDateId { get; set; }

            [DataMember]
            [DALColumn("date")]
            public DateTime Date { get; set; }

            /// <summary>
            /// Fraction of each charge due on this date; StudentPaymentPlanPrep turns it into a
            /// percentage by multiplying by 100.
            /// </summary>
            [DataMember]
            [DALColumn("multiplier")]
            public decimal Multiplier { get; set; }

            [DataMember]
            [DALColumn("name")]
            public string Name { get; set; }
        }

        /// <summary>
        /// There can be multiple StudentPaymentPlanCharges for the same StudentPaymentPlan
        /// </summary>
        [DataContract]
        public class StudentPaymentPlanCharge
        {
            /// <summary>
            /// This is from the dim_attribute table. It stores relevant info about the Charge (like the amount)
            /// </summary>
            [DataMember]
            [DALColumn("charge_id")]
            public int ChargeId { get; set; }
            
            [DataMember]
            [DALColumn("fee")]
            public string Fee { get; set; }

            [DataMember]
            [DALColumn("billing_item_type_code")]
            public cEnum.BillingItemType BillingItemType { get; set; }

            [DataMember]
            [DALColumn("amount")]
            public decimal Amount { get; set; }

            [DataMember]
            [DALColumn("payer_id")]
            public int? PayerId { get; set; }

            /// <summary>
            /// Basically the contents of the PaymentPlanCharge table for a specific record
            /// There can be multiple items in this list. Its the distribution of the charge across the PaymentPlanDates
            /// The dates list in a StudentPaymentPlan (above) is a fixed set of records and this list in a StudentPaymentPlanCharge 
            /// can have different amounts than the amounts of other charges, but the percentages need to match up for all charges
            /// so if for 1 charge, a date amount is 20% of the total then all charges for that date need to be 20% of their total.
            /// </summary>
            [DataMember]
            public List<StudentPaymentPlanDateAmount> Dates;
        }

        /// <summary>
        /// This object stores a Percentage and an amount for a particular charge on a particular date
        /// </summary>
        [DataContract]
        public class StudentPaymentPlanDateAmount : IPercentageAmountItem
        {
            //internal - this property doesn't get added to xml output
            internal int ChargeId { get; set; }
            /// <summary>
            /// Set by SmoothAmountLists together with ChargeId; MovePenny uses both to pair items
            /// across dates.
            /// </summary>
            internal int? PayerId { get; set; }

            [DataMember]
            public int PaymentPlanDateId { get; set; }
            
            [DataMember]
            public decimal? Amount { get; set; }
            
            /// <summary>
            /// Has no DataMember, so it stays out of the data contract; StudentPaymentPlanPrep
            /// fills it from the date's multiplier.
            /// </summary>
            public decimal? Percentage { get; set; }
        }
        #endregion internal classes

        #region STUDENT FINESSE VIEW
        [DataContract]
        public class StudentPaymentPlanDateDetail
        {
            /// <summary>
            /// Has no DataMember; it serves only to match rows from the payment result set in
            /// StudentPaymentPlanDateList.
            /// </summary>
            [DALColumn("student_payment_plan_date_id")]
            public int StudentPaymentPlanDateId { get; set; }

            [DataMember]
            [DALColumn("name")]
            public string Name { get; set; }

            [DataMember]
            [DALColumn("date")]
            public DateTime Date { get; set; }

            [DataMember]
            [DALColumn("amount")]
            public decimal? Amount { get; set; }

            [DataMember]
            [DALColumn("amount_remaining")]
            public decimal? AmountRemaining { get; set; }

            [DataMember]
            [DALColumn("status_code")]
            public cEnum.PaymentPlanDateStatus Status { get; set; }

            [DataMember]
            public List<StudentPaymentPlanDatePayment> Payments { get; set; }

        }

        [DataContract]
        public class StudentPaymentPlanDatePayment
        {
            /// <summary>
            /// Links a payment to its plan date; it is not part of the data contract.
            /// </summary>
            [DALColumn("student_payment_plan_date_id")]
            public int StudentPaymentPlanDateId { get; set; }

            [DataMember]
            [DALColumn("id")]
            public int Id { get; set; }

            [DataMember]
            [DALColumn("date")]
            public DateTime Date { get; set; }

            [DataMember]
            [DALColumn("amount")]
            public decimal? Amount { get; set; }

            [DALColumn("type_code")]
            [DataMember]
            public cEnum.TransactionType Type { get; set; }

            /// <summary>
            /// Backing field for Payer; every assigned value passes through
            /// StringUtility.ScrubText.
            /// </summary>
            string _payer;
            [DALColumn("payer")]
            [DataMember]
            public string Payer { get { return _payer; } set { _payer = StringUtility.ScrubText(value); } }

            [DataMember]
            [DALColumn("date_amount")]
            public decimal? DateAmount { get; set; }

        }
        #endregion STUDENT FINESSE VIEW
    }
}
