/*
 * Checks emergency bulletins, broadcasts, conversations and messages against the data store, plus
 * matching against a broadcast whitelist. Objects are created after NotLoadedFromDb. Create sets
 * the broadcast and conversation ids on the objects, which are then read through .Value.
 * Conversations and messages missing a required part are refused with ValidationFailed.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using IBroadcastRecipient = quateBex.nBusObjInterfaces.nBroadcast.IBroadcastRecipient;
using sellaRel.nBlExceptions;
using sellaRel.nBroadcast;
using sellaRel.nEmergencyBulletin;
using sellaRel.nMessage;
using Xunit;

namespace sellaRel.Tests
{
    // Communication (messages, notifications, broadcasts, emergency bulletins).
    public class CommunicationTests
    {
        [Fact]
        public void EmergencyBulletinIsCreatedListedAndDeleted()
        {
            var bulletin = new EmergencyBulletin { school_id = Host.SchoolId, Title = "Snow day", Message = "School closed",
                BeginDateTime = DateTime.Today, EndDateTime = DateTime.Today.AddDays(1) };
            bulletin.NotLoadedFromDb();
            bulletin.Create(Host.UserId);

            // Single on the title assumes no other bulletin for the school has this title.
            var listed = EmergencyBulletin.EmergencyBulletinGet(Host.SchoolId, Host.UserId).Single(b => b.Title == "Snow day");
            Assert.Equal("School closed", listed.Message);
            // A positive BroadcastId shows that creating a bulletin also gives it a broadcast.
            Assert.True(listed.BroadcastId > 0);

            listed.Delete(Host.UserId);
            Assert.DoesNotContain(EmergencyBulletin.EmergencyBulletinGet(Host.SchoolId, Host.UserId), b => b.Title == "Snow day");
        }

        [Fact]
        public void BroadcastIsSavedReadListedAndDeleted()
        {
            var broadcast = new Broadcast { school_id = Host.SchoolId, Title = "Bus delay", SendDate = DateTime.Today.AddDays(2),
                Recipients = new List<IBroadcastRecipient> { new BroadcastRecipient { AssociationId = 1, Pk = 10113, Name = "Bus riders" } } };
            broadcast.NotLoadedFromDb();
            broadcast.Create(Host.UserId);

            // BroadcastId is null until Create fills it, hence .Value.
            var read = Broadcast.BroadcastGet(Host.SchoolId, Host.UserId, broadcast.BroadcastId.Value);
            Assert.Equal("Bus delay", read.Title);
            Assert.Equal(DateTime.Today.AddDays(2), read.SendDate);
            // With both filters null, the broadcast list must include the new one.
            Assert.Contains(Broadcast.BroadcastsGet(Host.SchoolId, Host.UserId, null, null), b => b.BroadcastId == broadcast.BroadcastId);

            read.Delete(Host.UserId);
            Assert.Null(Broadcast.BroadcastGet(Host.SchoolId, Host.UserId, broadcast.BroadcastId.Value));
        }

        // A new conversation and each reply to it are saved apart, each under an id of its own.
        [Fact]
        public void ConversationAndItsReplyGetIdsOfTheirOwn()
        {
            var conversation = new Conversation { school_id = Host.SchoolId, Messages = new List<Message> { new Message { Body = "Field trip forms" } },
                Participants = new List<MessageParticipant> { new MessageParticipant { AssociationId = 1, Pk = 10112, Name = "Grade 5" } } };
            conversation.NotLoadedFromDb();
            conversation.Create(Host.UserId);

            // The reply is tied to the saved conversation only by ConversationId.
            var reply = new Message { school_id = Host.SchoolId, ConversationId = conversation.ConversationId.Value, Body = "Thanks" };
            reply.NotLoadedFromDb();
            int replyId = reply.Create(Host.UserId);

            Assert.True(conversation.ConversationId > 0);
            Assert.True(replyId > 0);
            // The conversation id and the id Create returns for the reply must differ.
            Assert.NotEqual(conversation.ConversationId, replyId);
        }

        // A new conversation may be saved with its participants before any message is written.
        [Fact]
        public void ConversationWithoutMessagesIsSaved()
        {
            var conversation = new Conversation { school_id = Host.SchoolId,
                Participants = new List<MessageParticipant> { new MessageParticipant { AssociationId = 1, Pk = 10114, Name = "Grade 6" } } };
            conversation.NotLoadedFromDb();
            conversation.Create(Host.UserId);

            Assert.True(conversation.ConversationId > 0);
        }

        // A conversation needs its participants, each named by association, key and name; a message its text and conversation.
        [Fact]
        public void ConversationOrMessageMissingItsPartsIsRefused()
        {
            var noParticipants = new Conversation { school_id = Host.SchoolId };
            var unnamedParticipant = new Conversation { school_id = Host.SchoolId, Participants = new List<MessageParticipant> { new MessageParticipant { AssociationId = 1, Pk = 10110 } } };
            var noText = new Message { school_id = Host.SchoolId, ConversationId = 10111 };
            // All three share BaseObj's NotLoadedFromDb and Create, so one loop checks each.
            foreach (var item in new BaseObj[] { noParticipants, unnamedParticipant, noText })
            {
                item.NotLoadedFromDb();
                // Each must fail with ValidationFailed, whichever part it lacks.
                Assert.Equal(ExceptionCode.ValidationFailed, Assert.Throws<cBLException>(() => item.Create(Host.UserId)).ExceptionCode);
            }
        }

        [Fact]
        public void EmailAddressIsWhitelistedOnlyWhenListed()
        {
            var whitelist = new List<BroadcastWhitelist> { new BroadcastWhitelist { ToAddressOrNumber = "coach@school.org" } };

            // The listed address is all lower case and the checked one has capitals, so the match
            // ignores case. An address not on the list returns false.
            Assert.True(BroadcastWhitelist.ToAddressNumberInWhiteList(whitelist, "Coach@School.org", Host.UserId));
            Assert.False(BroadcastWhitelist.ToAddressNumberInWhiteList(whitelist, "parent@home.net", Host.UserId));
        }
    }
}
