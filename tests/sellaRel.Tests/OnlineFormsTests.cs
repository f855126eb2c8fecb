/*
 * Tests online sign-up exceptions, application forms, field data, applications and form submission
 * against the test host's database. Most tests expect Create, UpdateApplication or FormSubmit to
 * throw a cBLException, and check its BaseMessage or ExceptionCode. Template builds the
 * notification every form test uses, and its body is the only field that varies. Inactive forms
 * and valid dates are then shown to save and read back.
 */
using System;
using System.Collections.Generic;
using sellaRel.nBlExceptions;
using sellaRel.nNotification;
using sellaRel.nOnlineApplication;
using sellaRel.nOnlineSignup;
using Xunit;

namespace sellaRel.Tests
{
    // Online sign-up, application and forms, saved and read back through the business objects.
    public class OnlineFormsTests
    {
        [Fact]
        public void SignupExceptionIsSavedAndListed()
        {
            // Saves option 10005 of exception 10003; the listing must then contain that pair.
            OnlineSignupException.OnlineSignupExceptionSave(Host.SchoolId, 10003, 10005, Host.UserId);

            Assert.Contains(OnlineSignupException.OnlineSignupSetupExceptionGet(Host.SchoolId, Host.UserId),
                e => e.RequestExceptionId == 10003 && e.RequestExceptionOptionId == 10005);
        }

        /// <summary>
        /// Every template is active with a reply address, sender and subject, but Body is set only
        /// when complete is true.
        /// </summary>
        private static cNotificationMessage Template(bool complete)
        {
            return new cNotificationMessage { Active = true, ReplyAddress = "office@school.test", FromName = "Office", Subject = "Due", Body = complete ? "Please sign." : null };
        }

        // An active form refuses an active template it cannot send: a nameless application, a
        // confirmation without body, a reminder without the form's due date.
        [Theory]
        [InlineData((int)cEnum.OnlineFormType.Application, null, "Name is required.")]
        [InlineData((int)cEnum.OnlineFormType.Inquiry, "Confirmation", "Confirmation notification fields required.")]
        [InlineData((int)cEnum.OnlineFormType.Contract, "Reminder", "Reminder notification fields required.")]
        public void ActiveFormRefusesIncompleteSetup(int formType, string template, string message)
        {
            // Name takes the template label, so the Application row, which has no template, is
            // left nameless while the other rows pass the name check.
            var form = new ApplicationForm { school_id = Host.SchoolId, FormType = formType, ActiveInd = true, Name = template };
            // The confirmation template lacks its body, which is what the Inquiry row is refused
            // for.
            if (template == "Confirmation") form.ConfirmNotification = Template(false);
            // The reminder template is complete, but the form has no due date, which is what the
            // Contract row is refused for.
            if (template == "Reminder") form.RemindNotification = Template(true);
            form.NotLoadedFromDb();

            var ex = Assert.Throws<cBLException>(() => form.Create(Host.UserId));
            Assert.Equal(message, ex.BaseMessage);
        }

        [Fact]
        public void InactiveContractFormIsSavedWithAnUnfinishedReminder()
        {
            // Because the form is inactive, the same reminder without a due date is accepted.
            var form = new ApplicationForm { school_id = Host.SchoolId, FormType = (int)cEnum.OnlineFormType.Contract, ActiveInd = false, Name = "Re-enrollment 10201", RemindNotification = Template(true) };
            form.NotLoadedFromDb();
            int id = form.Create(Host.UserId);

            var read = ApplicationForm.ApplicationFormGet(Host.SchoolId, Host.UserId, id);
            Assert.Equal("Re-enrollment 10201", read.Name);
            Assert.Equal((int)cEnum.OnlineFormType.Contract, read.FormType);
        }

        // A date field must hold a date, and a birth date may lie at most a year ahead.
        [Theory]
        [InlineData("next week", null, "Invalid Date.")]
        [InlineData("2100-01-01", 8, "Invalid Future Birth Date.")]
        public void DateFieldRefusesBadDates(string data, int? block, string message)
        {
            // DataType "D" marks a date field. With block 8, 2100-01-01 is refused as a future
            // birth date, while block 7 in the next test saves the same date.
            var field = new FieldData { school_id = Host.SchoolId, ApplicantProspectId = 10211, ApplicationFormId = 10212, DataType = "D", Data = data, FieldBlockId = block };

            var ex = Assert.Throws<cBLException>(() => field.UpdateApplication(Host.UserId, null));
            Assert.Equal(message, ex.BaseMessage);
        }

        [Fact]
        public void DateFieldIsSavedAsADate()
        {
            var field = new FieldData { school_id = Host.SchoolId, ApplicantProspectId = 10221, ApplicationFormId = 10222, DataType = "D", Data = "2100-01-01", FieldBlockId = 7 };

            Assert.True(field.UpdateApplication(Host.UserId, null) > 0);
            // After the save, Data holds a DateTime rather than the text it was given.
            Assert.Equal(new DateTime(2100, 1, 1), field.Data);
        }

        [Fact]
        public void ApplicationIsReadBackByItsId()
        {
            Application.UpdateHandled(Host.SchoolId, Host.UserId, 10241, 1);
            // Application 10241 is marked handled with 1 and 10242 with 0, so reading 10242 must
            // not return the other one.
            Application.UpdateHandled(Host.SchoolId, Host.UserId, 10242, 0);

            Assert.Equal(10242, Application.ApplicationGet(Host.SchoolId, Host.UserId, 10242).ApplicationDataId);
        }

        [Fact]
        public void FormSubmitNeedsData()
        {
            // An empty field list is refused with MissingValue.
            var ex = Assert.Throws<cBLException>(() => FieldData.FormSubmit(Host.SchoolId, Host.UserId, 10231, new List<FieldData>(), null));
            Assert.Equal(ExceptionCode.MissingValue, ex.ExceptionCode);
        }
    }
}
