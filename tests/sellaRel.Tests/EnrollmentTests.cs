/*
 * Tests the enrollment contract objects against the test host's database, all under Host.SchoolId
 * and acting as Host.UserId. New objects are marked with NotLoadedFromDb before Create, and edited
 * ones with MakeDirty before Update. Each is then read back through a static getter to check what
 * was stored. Each test uses its own ids (10301–10303, 10311, 10321–10323, 10331, 10341–10342), so
 * one test's rows never match another test's lookups.
 */
using System.Collections.Generic;
using System.Linq;
using sellaRel.nBlExceptions;
using sellaRel.nEnrollmentContract;
using Xunit;

namespace sellaRel.Tests
{
    // Enrollment contracts, a fee of a contract form's schedule and the contract types saved, read, listed and removed through the business objects.
    public class EnrollmentTests
    {
        [Fact]
        public void ContractFeeIsCreatedAndListedOnItsSchedule()
        {
            // SelectedInd is set so that the listing below can show the grade's selection survives
            // the save.
            var grade = new ContractGrade { GradeId = 10303, GradeLevel = 9, ShortDescription = "Grade 9", SelectedInd = true };
            var fee = new ContractFee { school_id = Host.SchoolId, ApplicationFormId = 10301, FeeTypeId = 10302, Name = "Tuition", Amount = 1250.5m, Grades = new List<ContractGrade> { grade } };
            fee.NotLoadedFromDb();
            fee.Create(Host.UserId);

            // Single fails if form 10301's schedule holds any fee besides this one, so that form
            // id must not be used by other tests.
            var listed = ContractFee.ContractFeeScheduleGet(Host.SchoolId, Host.UserId, 10301, null).Single();
            Assert.Equal("Tuition", listed.Name);
            Assert.Equal(1250.5m, listed.Amount);
            // Assert.Single returns the only grade and fails if the round trip added or dropped
            // one.
            var listedGrade = Assert.Single(listed.Grades);
            Assert.Equal(10303, listedGrade.GradeId);
            Assert.True(listedGrade.SelectedInd);
        }

        [Fact]
        public void FeeOrderNeedsEachFeesId()
        {
            // FeeId is left at its default, so the one fee in the list has a sort order but no id.
            var fees = new List<ContractFee> { new ContractFee { SortOrder = 1 } };

            // The sort update must refuse the whole list with RequiredFieldNotProvided rather than
            // skip the fee without an id.
            var ex = Assert.Throws<cBLException>(() => ContractFee.FeeScheduleSortUpdate(Host.SchoolId, Host.UserId, 10311, fees));
            Assert.Equal(ExceptionCode.RequiredFieldNotProvided, ex.ExceptionCode);
        }

        [Fact]
        public void OnlyTheSignerSavesASignature()
        {
            var signature = new ContractSignature { school_id = Host.SchoolId, UserId = 10321, KeyId = 10322, ApplicationFormId = 10323, SignedText = "A. Parent", IsAccepted = true };
            signature.NotLoadedFromDb();

            // Host.UserId (7001) is not the signature's UserId (10321), so Create throws
            // SecurityException and IsSigned stays false.
            Assert.Equal(ExceptionCode.SecurityException, Assert.Throws<cBLException>(() => signature.Create(Host.UserId)).ExceptionCode);
            Assert.False(signature.IsSigned);

            // The same object, created by user 10321, gets a positive id and becomes signed.
            Assert.True(signature.Create(10321) > 0);
            Assert.True(signature.IsSigned);
        }

        [Fact]
        public void ContractTypeIsCreatedReadByItsIdAndDeleted()
        {
            var type = new ContractType { school_id = Host.SchoolId, Name = "Day student 10331", CategoryId = 10331, Active = true };
            type.NotLoadedFromDb();
            int id = type.Create(Host.UserId);

            // The getter returns a list even when asked for one id, and Assert.Single requires
            // exactly one match.
            var read = Assert.Single(ContractType.ContractTypeGet(Host.SchoolId, Host.UserId, id, null));
            Assert.Equal("Day student 10331", read.Name);
            Assert.True(read.Active);

            ContractType.DeleteContractType(Host.SchoolId, Host.UserId, id);
            // After the delete, a read by the same id gives an empty list rather than throwing.
            Assert.Empty(ContractType.ContractTypeGet(Host.SchoolId, Host.UserId, id, null));
        }

        [Fact]
        public void ContractFeeIsUpdatedWithoutItsGrades()
        {
            var fee = new ContractFee { school_id = Host.SchoolId, ApplicationFormId = 10341, FeeTypeId = 10342, Name = "Books", Amount = 80m, Grades = new List<ContractGrade>() };
            fee.NotLoadedFromDb();
            int id = fee.Create(Host.UserId);

            // The edited fee is a fresh object carrying the saved FeeId, with Grades left unset,
            // so Update must work without a grade list.
            var edited = new ContractFee { school_id = Host.SchoolId, FeeId = id, ApplicationFormId = 10341, FeeTypeId = 10342, Name = "Books and lab", Amount = 95m };
            edited.MakeDirty();
            edited.Update(Host.UserId);

            // ContractFeeGet returns one fee by id, so the changed name shows the update reached
            // the stored row.
            Assert.Equal("Books and lab", ContractFee.ContractFeeGet(Host.SchoolId, Host.UserId, id).Name);
        }
    }
}
