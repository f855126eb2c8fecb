/*
 * Holds one user's password policy numbers and checks a password against them.
 * UserPasswordRulesGet loads the policy from the web service for WH users, or otherwise from the
 * school's database provider through cCBO.FillType, and may return null. Callers then run
 * ValidatePasswordStrength on the new password and pass reuse on to the store. GetRulesString
 * turns the same numbers into a message for the user.
 */
using System;
using System.Text;
using sellaRel.calrelio;
using quateBex;

namespace sellaRel.nSecurity
{
    public class UserPasswordRules
    {
        #region Properties

        int _p_length;
        public int p_length 
        {
            get { return _p_length; }
            set { _p_length = value; }
        }

        int _req_numbers;
        public int req_numbers 
        {
            get { return _req_numbers; }
            set { _req_numbers = value; }
        }

        int _freq_of_change;
        public int freq_of_change 
        {
            get { return _freq_of_change; }
            set { _freq_of_change = value; }
        }

        int _reuse;
        public int reuse 
        {
            get { return _reuse; }
            set { _reuse = value; }
        }

        int _change_notification;
        public int change_notification 
        {
            get { return _change_notification; }
            set { _change_notification = value; }
        }

        int _user_id;

        public int user_id
        {
            get { return _user_id; }
            set { _user_id = value; }
        }

        #endregion
        #region get rules
        /// <summary>
        /// The WH branch copies only length, digits, change frequency and reuse, so
        /// change_notification and user_id stay 0. A null reply from the service gives null.
        /// </summary>
        public static UserPasswordRules UserPasswordRulesGet(int SchoolID, int UserID, bool WHUser)
        {
            cLogger.LogBLAction(SchoolID, 0, "UserPasswordRulesGet", clEnum.cEnum.ActionType.BLL);
            
            UserPasswordRules objUserPasswordRules = null;
            if (WHUser)
            {
                Service s = new Service();
                sellaRel.calrelio.UserPasswordRules objWHUserPasswordRules = s.WHUserPasswordRulesGet(UserID);
                if (objWHUserPasswordRules != null)
                {
                    objUserPasswordRules = new UserPasswordRules();
                    objUserPasswordRules.p_length = objWHUserPasswordRules.p_length;
                    objUserPasswordRules.req_numbers = objWHUserPasswordRules.req_numbers;
                    objUserPasswordRules.freq_of_change = objWHUserPasswordRules.freq_of_change;
                    objUserPasswordRules.reuse = objWHUserPasswordRules.reuse;
                    
                }
            }
            else
            {
                objUserPasswordRules = cCBO.FillType<UserPasswordRules>(DbProviderFactory.GetDbProvider(SchoolID).UserPasswordRulesGet(UserID));
            }
            return objUserPasswordRules;
        }

        #region  WH USERS - identity database
        /// <summary>
        /// Reads straight from the provider named "WHUSERS" and logs with school id 0.
        /// </summary>
        public static UserPasswordRules WHUserPasswordRulesGet(int userId)
        {
            cLogger.LogBLAction(0, 0, "WHUserPasswordRulesGet", clEnum.cEnum.ActionType.BLL);
            return cCBO.FillType<UserPasswordRules>(DbProviderFactory.GetDbProvider("WHUSERS").WHUserPasswordRulesGet(userId));
        }
        #endregion
        #endregion

        #region Rules & Validation
        /// <summary>
        /// None is only the working value inside ValidatePasswordStrength; a finished check returns
        /// Success, InvalidLength or NotEnoughNumbers.
        /// </summary>
        public enum PasswordStrengthEnum : int { None = -1, Success = 0, InvalidLength = 1, NotEnoughNumbers = 2}

        /// <summary>
        /// For example, p_length 8, req_numbers 1 and reuse 5 give "Passwords must be at least 8
        /// characters long with at least 1 number(s) included.  The new password may not be the
        /// same as any of the 5 previously used passwords."
        /// </summary>
        public string GetRulesString()
        {
            StringBuilder sb = new StringBuilder(string.Empty);
            sb.Append("Passwords must be at least ");
            sb.Append(this.p_length.ToString());
            sb.Append(" characters long with at least ");
            sb.Append(this.req_numbers.ToString());
            sb.Append(" number(s) included.  The new password may not be the same as any of the ");
            sb.Append(this.reuse.ToString());
            sb.Append(" previously used passwords.");
            return sb.ToString();
        }

       
        /// <summary>
        /// Length is measured after trimming spaces at both ends, but digits are counted in the
        /// untrimmed text. A limit of zero or less turns its check off, and a length failure is
        /// reported before digits are looked at. For example, with p_length 8 and req_numbers 2,
        /// "abcdefg1" is long enough but has only one digit, so the result is NotEnoughNumbers. A
        /// null password throws when either check is on.
        /// </summary>
        public PasswordStrengthEnum ValidatePasswordStrength(string Password)
        {
            PasswordStrengthEnum eStrength = PasswordStrengthEnum.None;
            if (this.p_length > 0)
            {
                if (Password.Trim().Length < this.p_length)
                {
                    eStrength = PasswordStrengthEnum.InvalidLength;
                }             
            }
            if (eStrength == PasswordStrengthEnum.None)
            {
                if (this.req_numbers > 0)
                {
                    int iNumCount = 0;
                    foreach (char C in Password.ToCharArray())
                    {
                        // char.IsDigit accepts any Unicode decimal digit, not only 0 to 9.
                        if (char.IsDigit(C))
                        {
                            iNumCount++;
                        }
                    }
                    if (iNumCount < this.req_numbers)
                    {
                        eStrength = PasswordStrengthEnum.NotEnoughNumbers;
                    }
                }
            }
            if (eStrength == UserPasswordRules.PasswordStrengthEnum.None)
            {
                eStrength = PasswordStrengthEnum.Success;
            }
            return eStrength;
        }
        #endregion
       
    }
}
