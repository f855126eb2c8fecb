using System.Collections.Generic;
using System.Linq;
using sellaRel.nBackgroundJobs;
using Xunit;

namespace sellaRel.Tests
{
    // Job 19: a school's background job, saved and then listed for the job runner by database location.
    public class IntegrationTests
    {
        [Fact]
        public void BackgroundJobIsSavedAndListedForTheRunner()
        {
            var job = new BackgroundJob { school_id = Host.SchoolId, JobId = 10019, Enabled = true, LogLevel = 2, MessageQueueId = "q-10019" };
            int id = job.CreatePerSchool(Host.UserId);

            var whitelist = new List<cEnum.BackgroundJobs> { (cEnum.BackgroundJobs)10019 };
            var listed = BackgroundJob.PerSchool("School", whitelist).Single(j => j.Id == id);
            Assert.Equal(Host.SchoolId, listed.school_id);
            Assert.Equal(10019, listed.JobId);
            Assert.True(listed.Enabled);
            Assert.Equal("q-10019", listed.MessageQueueId);
        }
    }
}
