using System.Collections.Generic;
using System.Linq;
using sellaRel.nEnrollmentContract;
using Xunit;

namespace sellaRel.Tests
{
    // Job 3: enrollment contracts, a fee of a contract form's schedule saved and listed through the business objects.
    public class EnrollmentTests
    {
        [Fact]
        public void ContractFeeIsCreatedAndListedOnItsSchedule()
        {
            var fee = new ContractFee { school_id = Host.SchoolId, ApplicationFormId = 10301, FeeTypeId = 10302, Name = "Tuition", Amount = 1250.5m, Grades = new List<ContractGrade>() };
            fee.NotLoadedFromDb();
            fee.Create(Host.UserId);

            var listed = ContractFee.ContractFeeScheduleGet(Host.SchoolId, Host.UserId, 10301, null).Single();
            Assert.Equal("Tuition", listed.Name);
            Assert.Equal(1250.5m, listed.Amount);
        }
    }
}
