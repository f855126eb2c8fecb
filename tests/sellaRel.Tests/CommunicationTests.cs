using System;
using System.Linq;
using System.Collections.Generic;
using sellaRel.nBlExceptions;
using sellaRel.nEmergencyBulletin;
using sellaRel.nMessage;
using Xunit;

namespace sellaRel.Tests
{
    // Job 11: communication (messages, notifications, broadcasts, emergency bulletins).
    public class CommunicationTests
    {
        [Fact]
        public void EmergencyBulletinIsCreatedListedAndDeleted()
        {
            var bulletin = new EmergencyBulletin { school_id = Host.SchoolId, Title = "Snow day", Message = "School closed",
                BeginDateTime = DateTime.Today, EndDateTime = DateTime.Today.AddDays(1) };
            bulletin.NotLoadedFromDb();
            bulletin.Create(Host.UserId);

            var listed = EmergencyBulletin.EmergencyBulletinGet(Host.SchoolId, Host.UserId).Single(b => b.Title == "Snow day");
            Assert.Equal("School closed", listed.Message);
            Assert.True(listed.BroadcastId > 0);

            listed.Delete(Host.UserId);
            Assert.DoesNotContain(EmergencyBulletin.EmergencyBulletinGet(Host.SchoolId, Host.UserId), b => b.Title == "Snow day");
        }

        // A conversation needs its participants, each named by association, key and name; a message its text and conversation.
        [Fact]
        public void ConversationOrMessageMissingItsPartsIsRefused()
        {
            var noParticipants = new Conversation { school_id = Host.SchoolId };
            var unnamedParticipant = new Conversation { school_id = Host.SchoolId, Participants = new List<MessageParticipant> { new MessageParticipant { AssociationId = 1, Pk = 10110 } } };
            var noText = new Message { school_id = Host.SchoolId, ConversationId = 10111 };
            foreach (var item in new BaseObj[] { noParticipants, unnamedParticipant, noText })
            {
                item.NotLoadedFromDb();
                Assert.Equal(ExceptionCode.ValidationFailed, Assert.Throws<cBLException>(() => item.Create(Host.UserId)).ExceptionCode);
            }
        }
    }
}
