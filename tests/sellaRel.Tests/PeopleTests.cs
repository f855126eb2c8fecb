/*
 * Exercises people-related business objects for Host.SchoolId. Most store-backed tests build an
 * object, call NotLoadedFromDb, Create it, read it back through a static lookup, and after a
 * delete expect null or no list match. Addresses come from one shared helper, HomeAddress, used by
 * the validation, access and factory tests. Other tests call plain helpers directly: the family
 * print list is fed from an in-memory DataSet, facet XML is built from a string list, and
 * GroupContent makes a DataContractSerializer round trip.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using sellaRel.nAlumni;
using sellaRel.nAuthorization;
using sellaRel.nBlExceptions;
using sellaRel.nDirectory;
using sellaRel.nGroups;
using sellaRel.nUserManagement;
using Xunit;

namespace sellaRel.Tests
{
    // People (users, directory, people finder, groups, duplicate users, alumni).
    public class PeopleTests
    {
        [Fact]
        public void DirectoryIsCreatedReadListedAndDeleted()
        {
            // Create sets DirectoryID on the object itself, which is why the id can be checked as
            // positive and then reused for the reads and the delete.
            var directory = new Directory { school_id = Host.SchoolId, DirectoryName = "Faculty and staff", DisplayList = true };
            directory.NotLoadedFromDb();
            directory.Create(Host.UserId);

            Assert.True(directory.DirectoryID > 0);
            Assert.Equal("Faculty and staff", Directory.DirectoryGet(Host.SchoolId, directory.DirectoryID, Host.UserId).DirectoryName);
            Assert.Contains(Directory.DirectoriesGet(Host.SchoolId, Host.UserId), d => d.DirectoryID == directory.DirectoryID && d.DirectoryName == "Faculty and staff");

            // After the delete, both the single lookup (null) and the list (no match) are checked,
            // so a delete that left either read path returning the row fails the test.
            Directory.DirectoryDelete(Host.SchoolId, directory.DirectoryID, Host.UserId);
            Assert.Null(Directory.DirectoryGet(Host.SchoolId, directory.DirectoryID, Host.UserId));
            Assert.DoesNotContain(Directory.DirectoriesGet(Host.SchoolId, Host.UserId), d => d.DirectoryID == directory.DirectoryID);
        }

        [Fact]
        public void AlumniClassNoteIsCreatedReadAndDeleted()
        {
            var note = new ClassNote { school_id = Host.SchoolId, SchoolClassId = 10147, Text = "Reunion in June" };
            note.NotLoadedFromDb();
            // Unlike Directory, ClassNote's Create returns the new id, and the test copies it onto
            // Id so that Detail and Delete can find the note.
            note.Id = note.Create(Host.UserId);

            Assert.Equal("Reunion in June", ClassNote.Detail(Host.SchoolId, Host.UserId, note.Id).Text);

            note.Delete(Host.UserId);
            Assert.Null(ClassNote.Detail(Host.SchoolId, Host.UserId, note.Id));
        }

        // Each letter of types is one address type of the address, P a primary one.
        private static Address HomeAddress(int userId, string line1, string types, string country = null)
        {
            var address = new Address { school_id = Host.SchoolId, user_id = userId, addressline1 = line1, city = "Town", country = country };
            // Each letter gets its own type id counting up from 10140: "PP" gives ids 10140 and
            // 10141, both primary, and "" gives no links at all.
            for (int i = 0; i < types.Length; i++)
                address.address_type_links_to_create.Add(new AddressTypeLink { address_type_id = 10140 + i, address_type = "Home", primary_ind = types[i] == 'P' });
            address.NotLoadedFromDb();
            return address;
        }

        // An address is checked before it is saved: its owner, its types, one primary type, its first line, its country.
        [Theory]
        [InlineData(0, "1 Main St", "P", null, "User ID is required")]
        [InlineData(10141, "1 Main St", "", null, "Address Type(s) are required.")]
        [InlineData(10142, "1 Main St", "PP", null, "User cannot have multiple primary addresses.")]
        [InlineData(10143, null, "P", null, "Address Line 1 required.")]
        [InlineData(10144, "1 Main St", "P", "Atlantis", "Invalid country entered: Atlantis")]
        public void AddressFailingItsChecksIsRefused(int userId, string line1, string types, string country, string message)
        {
            // Each data row leaves one check broken and the rest valid: user 0, no type letters,
            // two P letters, a null first line, or an unknown country. StartsWith lets BaseMessage
            // carry more text after the expected message.
            var address = HomeAddress(userId, line1, types, country);

            Assert.StartsWith(message, Assert.Throws<cBLException>(() => address.Create(Host.UserId)).BaseMessage);
        }

        [Fact]
        public void AddressIsRefusedWithoutFieldAccess()
        {
            var address = HomeAddress(10145, "1 Main St", "P");

            // The address itself passes every check, so the only thing left to refuse is the
            // creating user 10146; the expected code is accessDenied, not a validation message.
            Assert.Equal(ExceptionCode.accessDenied, Assert.Throws<cBLException>(() => address.Create(10146)).ExceptionCode);
        }

        // The factory gives no owner: a view lookup through it is checked for the address's own user.
        [Fact]
        public void AddressIsViewedThroughItsFactory()
        {
            var address = HomeAddress(10149, "1 Main St", "P");
            // It is created by Relationship.UserIdForExternalSystem and looked up as Host.UserId
            // with view permission. Record.Exception returning null means getById raised nothing.
            address.Create(Relationship.UserIdForExternalSystem);

            Assert.Null(Record.Exception(() => new Address.Factory().getById(Host.SchoolId, Host.UserId, address.address_id, clEnum.cEnum.eTypeOfPermission.view, null)));
        }

        // Saved by the integration's account, which needs no field rights of a school user.
        [Fact]
        public void OccupationSavedWithoutCurrentFlagIsCurrent()
        {
            var occupation = new Occupation { school_id = Host.SchoolId, user_id = 10148, business_name = "Acme" };
            occupation.NotLoadedFromDb();
            occupation.Create(Relationship.UserIdForExternalSystem);

            // Nothing sets current before Create, yet the single row read back for user 10148 and
            // the new business_id must have current true.
            Assert.True(Assert.Single(Occupation.OccupationGet(Host.SchoolId, Host.UserId, 10148, occupation.business_id, null, clEnum.cEnum.eTypeOfPermission.edit)).current);
        }

        [Fact]
        public void FamilyPrintListHoldsTheLastMemberOfTheFirstPass()
        {
            // The DataSet gives the reader two result sets in order: family ranks (one member,
            // rank 1A, no spouse), then published field values for that member.
            var ranks = new DataTable();
            ranks.Columns.Add("user_id", typeof(int));
            ranks.Columns.Add("family_rank", typeof(string));
            ranks.Columns.Add("spouse_id", typeof(int));
            ranks.Columns.Add("lastname", typeof(string));
            ranks.Rows.Add(10151, "1A", DBNull.Value, "Smith");
            var fields = new DataTable();
            fields.Columns.Add("user_id", typeof(int));
            fields.Columns.Add("pub_field_id", typeof(int));
            fields.Columns.Add("pub_field_value", typeof(string));
            fields.Columns.Add("preferred_ind", typeof(bool));
            // This row ties the lastname field to the same user 10151, and preferred_ind is left
            // null.
            fields.Rows.Add(10151, (int)FieldAccess.FieldList.lastname, "Smith", DBNull.Value);
            var data = new DataSet();
            data.Tables.Add(ranks);
            data.Tables.Add(fields);
            // Both grouping dictionaries start null and go in by ref with GroupByOptions.None.
            // Only the returned list is checked, and it must hold exactly the one member with its
            // id and last name.
            Dictionary<string, DirectoryResults> level1 = null, level2 = null;

            var member = Assert.Single(DirectoryResults.GetFamilyResultsList(data.CreateDataReader(), ref level1, ref level2, Directory.GroupByOptions.None));

            Assert.Equal(10151, member.UserID);
            Assert.Equal("Smith", member.LastName);
        }

        [Fact]
        public void UserWithoutLivingStatusOrBoardingIsCreated()
        {
            // No living status or boarding values are set, and Create must still succeed and
            // assign a positive user_id.
            var user = new User { school_id = Host.SchoolId, firstname = "Ann", lastname = "Lee 10160" };
            user.NotLoadedFromDb();
            user.Create(Host.UserId);

            Assert.True(user.user_id > 0);
        }

        [Fact]
        public void FacetValueKeepsItsUnderscores()
        {
            // With 3 as the first argument, the "3_Red" entry yields no element. "5_Class_of_2020"
            // is split at its first underscore only, into index 5 and value Class_of_2020.
            Assert.Equal("<facets><facet facet_index_id=\"5\" facet_value=\"Class_of_2020\" /></facets>",
                Facet.GetFacetXMLForDirectorySearch(3, new List<string> { "3_Red", "5_Class_of_2020" }));
        }

        [Fact]
        public void GroupContentIsSentThroughTheDataContractSerializer()
        {
            // The object is written to a memory stream and read back. Position must be rewound to
            // 0 before ReadObject, or reading starts at the end of the stream.
            var serializer = new DataContractSerializer(typeof(GroupContent));
            var stream = new System.IO.MemoryStream();
            serializer.WriteObject(stream, new GroupContent(clEnum.cEnum.AssociationEnum.Athletics, clEnum.cEnum.ContentEnum.School_NewsItem));
            stream.Position = 0;

            Assert.Equal(clEnum.cEnum.ContentEnum.School_NewsItem, ((GroupContent)serializer.ReadObject(stream)).Content);
        }

        [Fact]
        public void NewOfferingNamesEveryMissingValue()
        {
            var offering = new Offering { school_id = Host.SchoolId, LevelNum = 1 };
            offering.NotLoadedFromDb();

            // Only school and LevelNum are set, so three checks fail together, and the message
            // names all of them, comma-separated, in this order.
            var ex = Assert.Throws<cBLException>(() => offering.Create(Host.UserId));
            Assert.Equal("Invalid Object Data: CourseTitle is required, CourseLength must be greater than zero, At least one Department must be supplied", ex.BaseMessage);
        }
    }
}
