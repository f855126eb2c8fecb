/*
 * Tests background jobs, user folders, Google settings, access token expiry, file size text and
 * list results against the test host's database. Saved rows are found again by a marker value
 * chosen by the test: job 10019 and folder sort order 10190. The token test builds everything in
 * memory. It round-trips an expiry time through its string form and checks AccessTokenIsExpiring
 * against different margins.
 */
using System.Collections.Generic;
using System.Linq;
using sellaRel.nBackgroundJobs;
using sellaRel.nGoogleApi;
using sellaRel.nUserFile;
using sellaRel.ListManager;
using Xunit;

namespace sellaRel.Tests
{
    // A school's background job, saved and then listed for the job runner by database location.
    public class IntegrationTests
    {
        [Fact]
        public void BackgroundJobIsSavedAndListedForTheRunner()
        {
            var job = new BackgroundJob { school_id = Host.SchoolId, JobId = 10019, Enabled = true, LogLevel = 2, MessageQueueId = "q-10019" };
            int id = job.CreatePerSchool(Host.UserId);

            // The raw number 10019 is cast to the enum so that the runner's list takes in the job
            // just saved.
            var whitelist = new List<cEnum.BackgroundJobs> { (cEnum.BackgroundJobs)10019 };
            // Single on the new id fails if the listing repeats or leaves out the saved job.
            var listed = BackgroundJob.PerSchool("School", whitelist).Single(j => j.Id == id);
            Assert.Equal(Host.SchoolId, listed.school_id);
            Assert.Equal(10019, listed.JobId);
            Assert.True(listed.Enabled);
            Assert.Equal("q-10019", listed.MessageQueueId);
        }

        [Fact]
        public void UserFolderIsSavedListedAndDeleted()
        {
            // The test keeps no id from the save, so it finds the folder again by its sort order
            // of 10190.
            UserFile.SaveFolder(Host.SchoolId, Host.UserId, 0, 10190, "Handbooks", true, "<files />");

            int folderId = UserFile.GetAllFolders(Host.SchoolId, Host.UserId).Single(f => f.SortOrder == 10190).FolderID;
            Assert.True(folderId > 0);

            UserFile.DeleteFolder(Host.SchoolId, Host.UserId, folderId);
            Assert.DoesNotContain(UserFile.GetAllFolders(Host.SchoolId, Host.UserId), f => f.FolderID == folderId);
        }

        [Fact]
        public void GoogleSettingsOfASchoolWithoutTheVendorComeBackDisabled()
        {
            var sso = GoogleApiAuth.GoogleApiAuthSettingsGet(Host.SchoolId, Host.UserId, GoogleApiAuth.SSO, "https://school.example");
            Assert.Equal((int)GoogleApiAuth.GoogleApiStatus.VendorMissing, sso.Status);
            Assert.False(sso.EnabledInd);
            // AuthUrl comes back as an empty string, not null, when the vendor is missing.
            Assert.Equal("", sso.AuthUrl);

            var drive = GoogleApiAuth.GoogleDriveSettingsGet(Host.SchoolId, Host.UserId, false);
            Assert.False(drive.EnabledInd);
            Assert.Equal("", drive.ClientId);
        }

        [Fact]
        public void StoredTokenExpiryReadsBackAndCountsAsExpiringWithinTheMargin()
        {
            var expires = GoogleApiAuth.GetAccessTokenExpiresIn("3600");
            // The expiry goes through AccessTokenExpString and back through
            // GetAccessTokenExpiresAt, and it must come out exactly equal.
            var gapi = new GoogleApiAuth { EnabledInd = true, AccessToken = "token", AccessTokenExpUtc = GoogleApiAuth.GetAccessTokenExpiresAt(GoogleApiAuth.AccessTokenExpString(expires)) };

            Assert.Equal(expires, gapi.AccessTokenExpUtc);
            Assert.False(gapi.AccessTokenIsExpiring(GoogleApiAuth.ExpMargin));
            // A margin of 3600 spans the token's whole life from "3600", so it already counts as
            // expiring.
            Assert.True(gapi.AccessTokenIsExpiring(3600));
            gapi.EnabledInd = false;
            // A disabled token counts as expiring even with the normal margin.
            Assert.True(gapi.AccessTokenIsExpiring(GoogleApiAuth.ExpMargin));
        }

        [Theory]
        [InlineData(0L, "")]
        [InlineData(500L, "500 Bytes")]
        [InlineData(2560L, "2 KB")]
        [InlineData(3145728L, "3 MB")]
        [InlineData(2147483648L, "2 GB")]
        public void FileSizesShowInTheLargestUnitThatFits(long bytes, string shown)
        {
            // 2560 bytes is 2.5 KB and shows as "2 KB"; 3145728 is exactly 3 × 1048576 and shows
            // as "3 MB"; zero shows as an empty string.
            Assert.Equal(shown, UserFile.FormatKilobytes(bytes));
        }

        [Fact]
        public void ResultsOfAListThatIsNotSavedAreNull()
        {
            // List 10191 has no saved results, so the getter gives null, not an empty result.
            Assert.Null(Results.ResultsGet(Host.SchoolId, Host.UserId, 10191));
        }
    }
}
