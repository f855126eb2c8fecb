/*
 * Exercises the tools, search and interest code against the database and in memory. The database
 * tests cover monitor teams, featured links and interests. The interests are read back through the
 * generic DataDirectResult stored-procedure lookup rather than a typed list. The in-memory tests
 * cover how cQueryParser splits search text into required, exact-phrase, either-or and excluded
 * words and renders them back as query text and XML. They also cover how cHistoryItem rows sort,
 * how Captcha validates, and the generic-list check on an interface type.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using quateBex.nDataDirect;
using sellaRel.nBlExceptions;
using sellaRel.nDataDirect;
using sellaRel.nInterests;
using sellaRel.nMonitorTeam;
using sellaRel.nSearch;
using sellaRel.nTools;
using Xunit;

namespace sellaRel.Tests
{
    // A comment-monitoring team, created, listed by category and removed through the business objects.
    public class ToolsTests
    {
        [Fact]
        public void MonitorTeamIsCreatedListedAndDeleted()
        {
            var team = new MonitorTeam { school_id = Host.SchoolId, CategoryId = 10020, ShortDescription = "Deans", SortOrder = 1, EmailAccess = true };
            team.NotLoadedFromDb();
            team.Create(Host.UserId);

            var listed = MonitorTeam.MonitorTeamList(Host.SchoolId, Host.UserId, 10020).Single();
            Assert.Equal("Deans", listed.ShortDescription);
            Assert.True(listed.EmailAccess);
            // Assert.Empty would throw on null, so a new team's member list comes back as an empty
            // list, not null.
            Assert.Empty(listed.TeamMemberList);

            listed.Delete(Host.UserId);
            Assert.Empty(MonitorTeam.MonitorTeamList(Host.SchoolId, Host.UserId, 10020));
        }

        [Fact]
        public void FeaturedLinksAreListedByPriorityReadAndDeleted()
        {
            // Links are stored with FeaturedLinkSave rather than Create, and each Url ends in the
            // title with spaces turned into hyphens, so "Lunch menu" ends in "Lunch-menu".
            foreach (var (title, priority) in new[] { ("Lunch menu", cFeaturedLink.Priorities.High), ("Bus routes", cFeaturedLink.Priorities.Medium) })
                new cFeaturedLink { school_id = Host.SchoolId, last_modify_user_id = Host.UserId, ShortDescription = title, Url = "https://school.example/" + title.Replace(' ', '-'),
                    Keywords = title, Priority = (int)priority }.FeaturedLinkSave();

            // Filtering by the High priority must return only the one link saved with it.
            var high = cFeaturedLink.FeaturedLinksGet(Host.SchoolId, Host.UserId, (int)cFeaturedLink.Priorities.High, null).Single();
            Assert.Equal("Lunch menu", high.ShortDescription);
            Assert.Equal("https://school.example/Lunch-menu", cFeaturedLink.FeaturedLinkGet(Host.SchoolId, Host.UserId, high.FeaturedLinkID).Url);

            high.FeaturedLinkDelete();
            // Reading a deleted link yields null rather than an exception.
            Assert.Null(cFeaturedLink.FeaturedLinkGet(Host.SchoolId, Host.UserId, high.FeaturedLinkID));
            Assert.Equal("Bus routes", cFeaturedLink.FeaturedLinksGet(Host.SchoolId, Host.UserId, (int)cFeaturedLink.Priorities.Medium, null).Single().ShortDescription);
        }

        // Interests are listed through the lookup that online forms run for them.
        [Fact]
        public void InterestsGetIdsOfTheirOwnAndAreDeleted()
        {
            // ToList runs the two Creates exactly once; left lazy, each enumeration of ids would
            // create the interests again.
            var ids = new[] { "Robotics", "Chess" }.Select(name =>
            {
                var interest = new Interest { school_id = Host.SchoolId, CategoryId = 10200, InterestName = name, SortOrder = 1 };
                interest.NotLoadedFromDb();
                return interest.Create(Host.UserId);
            }).ToList();
            var lookup = new List<InputParameter> { new InputParameter { Name = "@school_id", DbType = DbType.Int32, Value = Host.SchoolId },
                new InputParameter { Name = "@category_id", DbType = DbType.Int32, Value = 10200 } };
            // Both ids must be positive and different.
            Assert.Equal(2, ids.Distinct().Count(id => id > 0));
            // The rows come back in creation order, Robotics then Chess, not alphabetically,
            // although both have SortOrder 1.
            Assert.Equal(new[] { "Robotics", "Chess" }, DataDirectResult.GetList(Host.SchoolId, "fc_inq_interest_get", lookup, null).Select(r => r["short_description"]));

            // Only the school and the id are set on this object before Delete is called.
            new Interest { school_id = Host.SchoolId, InterestId = ids[0] }.Delete(Host.UserId);
            Assert.Equal("Chess", DataDirectResult.GetList(Host.SchoolId, "fc_inq_interest_get", lookup, null).Single()["short_description"]);
        }

        [Fact]
        public void SearchTextSplitsIntoPhraseExcludedOrAndRequiredWords()
        {
            // The quoted phrase, the trailing * on math, the leading - on test and the words
            // around OR each land in a different bucket.
            var query = new cQueryParser("\"field trip\" math* -test a OR b");

            Assert.Equal("field trip", query.ExactPhrase);
            Assert.Equal("test", query.NoneWords);
            Assert.Equal("a b", query.OrWords);
            Assert.Equal("math", query.AllWords);
            // FullQuery rebuilds the text in a fixed order: required words, quoted phrase, OR
            // words, then minus-prefixed excluded words.
            Assert.Equal("math \"field trip\" a OR b -test", query.FullQuery());
            // The XML uses one type element per non-empty bucket, in the same order as FullQuery.
            Assert.Equal("<search><type t=\"a\"><w v=\"math\" /></type><type t=\"e\"><w v=\"field trip\" /></type>"
                + "<type t=\"o\"><w v=\"a\" /><w v=\"b\" /></type><type t=\"n\"><w v=\"test\" /></type></search>", query.QueryXml());
            // A lone asterisk is reported through ErrorMessage instead of being thrown.
            Assert.Equal("\"*\" is not a valid search character.", new cQueryParser(" * ").ErrorMessage);
        }

        // A phrase between two words, and an excluded word that starts another, leave no empty or cut-off word behind.
        [Fact]
        public void SearchXmlKeepsOnlyTheWordsGiven()
        {
            Assert.Equal("<search><type t=\"a\"><w v=\"math\" /><w v=\"science\" /></type><type t=\"e\"><w v=\"field trip\" /></type>"
                + "<type t=\"n\"><w v=\"art\" /><w v=\"artist\" /></type></search>", new cQueryParser("math \"field trip\" science -art -artist").QueryXml());
        }

        [Fact]
        public void SearchHistorySortsCountsAsNumbersAndTiesByContent()
        {
            var rows = new List<cHistoryItem>
            {
                new cHistoryItem { SearchString = "Math", ContentDescription = "News", TotalSearches = 9 },
                new cHistoryItem { SearchString = "math", ContentDescription = "Events", TotalSearches = 10 },
                new cHistoryItem { SearchString = "art", ContentDescription = "News", TotalSearches = 2 }
            };

            // Counts compare as numbers, so 10 sorts above 9; compared as text, "9" would come
            // before "10".
            rows.Sort(new cHistoryItem.HistoryComparer(cHistoryItem.SortColumns.TotalSearches, cHistoryItem.SortType.DESC));
            Assert.Equal(new[] { 10, 9, 2 }, rows.Select(r => r.TotalSearches));

            // "Math" and "math" tie, and the tie is broken by ContentDescription in ascending
            // order, Events before News, even though the sort is DESC; "art" ends up last.
            rows.Sort(new cHistoryItem.HistoryComparer(cHistoryItem.SortColumns.SearchString, cHistoryItem.SortType.DESC));
            Assert.Equal(new[] { "Events", "News", "News" }, rows.Select(r => r.ContentDescription));
            Assert.Equal("art", rows[2].SearchString);
        }

        [Theory]
        [InlineData(null, null, false)]
        [InlineData("X7kQ", "x7kq", false)]
        [InlineData("X7kQ", "X7kQ", true)]
        public void OnlyTheExactCaptchaPasses(string server, string client, bool passes)
        {
            // Both strings null, or a case-only difference, fail; only an exact match passes.
            var captcha = new Captcha { ServerCaptcha = server, ClientCaptcha = client };
            if (passes)
                Assert.True(captcha.ValidateCaptcha());
            else
                Assert.Equal(ExceptionCode.CAPTCHAERROR, Assert.Throws<cBLException>(() => captcha.ValidateCaptcha()).ExceptionCode);
        }

        // cXBO asks this of every property type; an interface has no base type to walk to.
        [Fact]
        public void AGenericInterfaceIsNotTakenForAList()
        {
            Assert.False(GenericTypeUtility.IsTypeAGenericList(typeof(IEnumerable<string>)));
        }
    }
}
