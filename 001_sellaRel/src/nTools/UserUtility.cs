/*
 * Builds display names for users. UserNameDisplay formats the last name, first name, an optional
 * nickname and a two-digit graduation year in a fixed pattern. GenerateDisplayName fills a
 * caller-supplied template with fields of a UserExtended and then tidies the gaps left by empty
 * fields.
 */
using System;
using System.Text;

using quateBex;
using sellaRel.nUserManagement;

namespace sellaRel.nTools
{
    public static class UserUtility
    {
        public static string UserNameDisplay(string fname, string lname, string nickname, string gradYear)
        {
            // Both names empty gives cNull.NullString; if only one is empty, the ", " separator
            // still appears.
            if (string.IsNullOrEmpty(fname) && string.IsNullOrEmpty(lname))
            {
                return cNull.NullString;
            }
            if (string.IsNullOrEmpty(nickname) && string.IsNullOrEmpty(gradYear))
            {
                return lname + ", " + fname;
            }
            if (!string.IsNullOrEmpty(nickname) && string.IsNullOrEmpty(gradYear))
            {
                // A nickname equal to the first name, compared case-sensitively, is left out.
                if (nickname == fname)
                {
                    return lname + ", " + fname;
                }
                else
                {
                    return lname + ", " + fname + " (" + nickname + ")";
                }
            }
            if (string.IsNullOrEmpty(nickname) && !string.IsNullOrEmpty(gradYear))
            {
                // Only the last two characters of the year are shown; a year shorter than two
                // characters throws ArgumentOutOfRangeException.
                return lname + ", " + fname + " '" + gradYear.Substring(gradYear.Length - 2, 2);
            }
            if (!string.IsNullOrEmpty(nickname) && !string.IsNullOrEmpty(gradYear))
            {
                if (nickname == fname)
                {
                    return lname + ", " + fname + " '" + gradYear.Substring(gradYear.Length - 2, 2);
                }
                else
                {
                    // For example, "Ann", "Lee", "Annie" and "2019" give "Lee, Ann (Annie) '19".
                    return lname + ", " + fname + " (" + nickname + ") '" + gradYear.Substring(gradYear.Length - 2, 2);
                }
            }
            return cNull.NullString;
        }
        /// <summary>
        /// Placeholders are matched case-sensitively and every occurrence is replaced; an empty or
        /// null field becomes an empty string.
        /// </summary>
        public static string GenerateDisplayName(UserExtended userinfo, string format)
        {
             

            StringBuilder sbDisplayName = new StringBuilder(format);
            sbDisplayName.Replace("{prefix}", !string.IsNullOrEmpty(userinfo.prefix) ? userinfo.prefix : "");
            sbDisplayName.Replace("{firstname}", !string.IsNullOrEmpty(userinfo.firstname) ? userinfo.firstname: "");
            sbDisplayName.Replace("{nickname}", !string.IsNullOrEmpty(userinfo.nickname) ? userinfo.nickname : "");
            sbDisplayName.Replace("{middlename}", !string.IsNullOrEmpty(userinfo.middlename) ? userinfo.middlename : "");
            sbDisplayName.Replace("{maidenname}", !string.IsNullOrEmpty(userinfo.maidenname) ? userinfo.maidenname : "");
            sbDisplayName.Replace("{lastname}", !string.IsNullOrEmpty(userinfo.lastname) ? userinfo.lastname : "");
            sbDisplayName.Replace("{suffix}", !string.IsNullOrEmpty(userinfo.suffix) ? userinfo.suffix : "");

            if (!string.IsNullOrEmpty(userinfo.StudentInfo.GradYear))
            {
                sbDisplayName.Replace("{gradyear}", userinfo.StudentInfo.GradYear);
                // {gradabbr} is the last two characters of GradYear, so "2019" gives "19".
                sbDisplayName.Replace("{gradabbr}", userinfo.StudentInfo.GradYear.Substring(userinfo.StudentInfo.GradYear.Length - 2));
            }
            else
            {
                sbDisplayName.Replace("{gradyear}", "");
                sbDisplayName.Replace("{gradabbr}", "");
            }

            // {nickname} is a different token and was replaced earlier, so both can appear in one
            // template; here a nickname wins over the first name.
            if (sbDisplayName.ToString().Contains("{nickname|firstname}"))
            {
                if (!string.IsNullOrEmpty(userinfo.nickname))
                {
                    sbDisplayName.Replace("{nickname|firstname}", userinfo.nickname);
                }
                else if (!string.IsNullOrEmpty(userinfo.firstname))
                {
                     sbDisplayName.Replace("{nickname|firstname}", userinfo.firstname);
                }
                else
                {
                     sbDisplayName.Replace("{nickname|firstname}", "");
                }
            }
            
            // Cleans up after empty fields. For example, "{firstname} ({nickname}) {lastname}"
            // with no nickname gives "Ann () Lee", then "Ann  Lee", then "Ann Lee". The
            // double-space pass runs only once, so three spaces in a row become two.
            sbDisplayName.Replace("()", "");
            sbDisplayName.Replace("\"\"", "");
            sbDisplayName.Replace("  ", " ");

            return sbDisplayName.ToString();
        }

    }
}
