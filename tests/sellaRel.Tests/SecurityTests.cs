/*
 * Tests security objects: a login device saved and removed for one user, password rule checks, the
 * FieldAccess masks, profile tab rules, a vendor statistics lookup with a bigint filter, and an
 * EncryptData round trip. The FieldAccess and EncryptData tests work only on objects built in the
 * test, while the others call static methods with Host.SchoolId.
 */
using System.Collections.Generic;
using System.Linq;
using sellaRel.nAuthorization;
using sellaRel.nBlExceptions;
using sellaRel.nP3Engine;
using sellaRel.nSecurity;
using sellaRel.nVendor;
using Xunit;

namespace sellaRel.Tests
{
    // Security and access (authorization, field access, security, vendors).
    public class SecurityTests
    {
        [Fact]
        public void LoginDeviceIsSavedReadAndDeleted()
        {
            var device = new UserLoginDevice { school_id = Host.SchoolId, UserId = 10150, DeviceKey = UserLoginDevice.GenerateDeviceKey(), Name = "Office PC", Os = "Linux", Browser = "Firefox" };
            device.NotLoadedFromDb();
            // User 10150 both owns and creates the device and is used for the reads and the
            // delete. The key from GenerateDeviceKey must read back unchanged.
            int id = device.Create(10150);

            var read = UserLoginDevice.UserLoginDeviceGet(Host.SchoolId, 10150, id);
            Assert.Equal(device.DeviceKey, read.DeviceKey);
            Assert.Equal("Office PC", UserLoginDevice.UserLoginDeviceList(Host.SchoolId, 10150).Single().Name);

            read.Delete(10150);
            Assert.Empty(UserLoginDevice.UserLoginDeviceList(Host.SchoolId, 10150));
        }

        [Theory]
        [InlineData("ab1", UserPassword.PasswordUpdateResultEnum.InvalidLength)]
        [InlineData("abcdefgh1", UserPassword.PasswordUpdateResultEnum.NotEnoughNumbers)]
        public void PasswordBreakingTheSchoolRulesIsRefused(string password, UserPassword.PasswordUpdateResultEnum expected)
        {
            // The rules ask for length 8 and 2 digits. "ab1" has 3 characters and fails on length;
            // "abcdefgh1" has 9 characters but only one digit, so it fails the number rule.
            var rules = new UserPasswordRules { p_length = 8, req_numbers = 2 };

            Assert.Equal(expected, UserPassword.CheckPasswordSetRules(Host.SchoolId, 10151, password, UserPassword.PasswordTypeEnum.Normal, true, null, Host.UserId, rules));
        }

        [Fact]
        public void EmptyPasswordIsRefused()
        {
            // Both the set path and the update path are given an empty string, and each must throw
            // cBLException.
            Assert.Throws<cBLException>(() => UserPassword.UserPasswordSet(Host.SchoolId, 10152, UserPassword.PasswordTypeEnum.Normal, "", Host.UserId));
            Assert.Throws<cBLException>(() => UserPassword.UserPasswordUpdate(Host.SchoolId, 10152, false, "", "n3w-pass9", Host.UserId));
        }

        [Fact]
        public void FieldIsVisibleAndEditableOnlyWhereItsMaskAllows()
        {
            var access = new FieldAccess();
            // Adding lastname as a profile field with false grants view but not edit on it, and
            // nothing on firstname.
            access.AddSelectedProfileField(FieldAccess.FieldList.lastname, false);

            Assert.True(access.hasProfileFieldAccess(FieldAccess.FieldList.lastname));
            Assert.False(access.hasProfileFieldEditAccess(FieldAccess.FieldList.lastname));
            Assert.False(access.hasProfileFieldAccess(FieldAccess.FieldList.firstname));
            // For firstname, which is outside the mask, CheckViewAccess is false when its third
            // flag is false and true when that flag is true.
            Assert.False(access.CheckViewAccess(FieldAccess.FieldList.firstname, true, false, FieldAccess.FieldAccessType.publish_or_profile));
            Assert.True(access.CheckViewAccess(FieldAccess.FieldList.firstname, true, true, FieldAccess.FieldAccessType.publish_or_profile));
        }

        // Without admin rights a viewer sees progress on his own profile only; the contact card always.
        [Theory]
        [InlineData(10153, true)]
        [InlineData(10154, false)]
        public void ProfileTabsFollowTheViewer(int shownUser, bool progress)
        {
            // Empty categories, personas and tasks are passed, so the tabs depend only on the
            // viewer, the admin flag (false) and the shown user.
            var tabs = AccessFuncs.ProfileTabGet(Host.SchoolId, 10153, false, shownUser, new List<AppCategory>(), new List<Persona>(), new List<Task>());

            Assert.Equal(progress, tabs["Progress"]);
            Assert.True(tabs["Contact Card"]);
        }

        // A search filter may hold any numeric value, not only an int.
        [Fact]
        public void VendorStatsAreSearchedWithALongFilterValue()
        {
            // Value is a long (10155L) with Datatype bigint. The call must not throw and, for this
            // data, returns null.
            var fields = new RepoFilterFieldCollection { new RepoFilterField { FieldName = "user_id", Datatype = "bigint", Value = 10155L } };

            Assert.Null(VendorObjectStats.IntgVendorObjStats(Host.SchoolId, Host.UserId, cEnum.IntgVendor.InfoTrac, cEnum.IntgIntegrationType.SchoolSSO, cEnum.eType.Building, fields));
        }

        // A name longer than the generated key is encrypted and read back.
        [Fact]
        public void NameLongerThanTheKeyIsEncryptedAndReadBack()
        {
            // Sender and reader are separate EncryptData objects that share only the key and the
            // "|l|" list. The reader gets just the encrypted text for "l" and must turn it back
            // into the original name.
            string key = Authorization.EncryptData.GenerateEncryptKey(), name = "Maximiliana Theodora Featherstonehaugh-Vanderbilt III";
            var sent = new Authorization.EncryptData(key, "|l|");
            sent.SetUsingPlainTextValue("l", name);

            var read = new Authorization.EncryptData(key, "|l|");
            read.SetUsingEncryptedValue("l", sent.EncryptedValues.Single(v => v.Key == "l").EncryptedValue);
            Assert.Equal(name, read.EncryptedValues.Single(v => v.Key == "l").Value);
        }

        // A field selected twice keeps its own bit and gives none to its neighbour.
        [Fact]
        public void FieldSelectedTwiceStaysTheOnlyOneSelected()
        {
            var access = new FieldAccess();
            // Each Add runs twice. The checks show lastname set and firstname still clear in both
            // the publish mask and the profile mask.
            access.AddSelectedPublishField(FieldAccess.FieldList.lastname);
            access.AddSelectedPublishField(FieldAccess.FieldList.lastname);
            access.AddSelectedProfileField(FieldAccess.FieldList.lastname, false);
            access.AddSelectedProfileField(FieldAccess.FieldList.lastname, false);

            Assert.True(access.hasFieldViewAccess(FieldAccess.FieldList.lastname, FieldAccess.FieldAccessType.publish));
            Assert.False(access.hasFieldViewAccess(FieldAccess.FieldList.firstname, FieldAccess.FieldAccessType.publish));
            Assert.True(access.hasProfileFieldAccess(FieldAccess.FieldList.lastname));
            Assert.False(access.hasProfileFieldAccess(FieldAccess.FieldList.firstname));
        }
    }
}
