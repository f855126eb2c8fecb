using sellaRel.nOnlineSignup;
using Xunit;

namespace sellaRel.Tests
{
    // Job 2: online sign-up, a setup exception saved and listed through the business objects.
    public class OnlineFormsTests
    {
        [Fact]
        public void SignupExceptionIsSavedAndListed()
        {
            OnlineSignupException.OnlineSignupExceptionSave(Host.SchoolId, 10003, 10005, Host.UserId);

            Assert.Contains(OnlineSignupException.OnlineSignupSetupExceptionGet(Host.SchoolId, Host.UserId),
                e => e.RequestExceptionId == 10003 && e.RequestExceptionOptionId == 10005);
        }
    }
}
