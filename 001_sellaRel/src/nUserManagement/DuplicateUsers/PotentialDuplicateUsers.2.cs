/*
 * Holds one row of a duplicate-user report and loads the whole report for a school.
 * DuplicateUsersGet resolves the school's data provider, casts it to the duplicate-users
 * interface, and lets cCBO.FillList build one object per row of the provider's result. The id,
 * dup_group and matched_on columns map to properties through DALColumn attributes.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using quateBex;
using clEnum.cEnum;
using quateBex.nDalInterfaces;

namespace sellaRel.nUserManagement.DuplicateUsers
{
    public class PotentialDuplicateUsers : BaseObj
    {

        private int _UserId;
        [DALColumn("id")]
        [DataMember]
        public int UserId
        {
            get
            {
                return this._UserId;
            }
            set
            {
                this._UserId = value;
            }
        }

        private string _name;
        /// <summary>
        /// Unlike the other three properties, Name has no DALColumn attribute, only DataMember.
        /// </summary>
        [DataMember]
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }


        private int _DupGroup;
        [DALColumn("dup_group")]
        [DataMember]
        public int DupGroup
        {
            get
            {
                return this._DupGroup;
            }
            set
            {
                this._DupGroup = value;
            }
        }

        private string _MatchOn;
        [DALColumn("matched_on")]
        [DataMember]
        public string MatchOn
       {
            get
            {
                return this._MatchOn;
            }
            set
            {
                this._MatchOn = value;
            }
        }


        /// <summary>
        /// This method is used to get the potential duplicate users of a school by calling DataProvider.
        /// </summary>
        /// <param name="schoolId">school Id.</param>
        /// <returns>The user details in list.</returns>
        public static List<PotentialDuplicateUsers> DuplicateUsersGet(int schoolId, int loggedInUserId)
        {
            // The cast throws InvalidCastException if the provider returned for this school does
            // not implement IDbDataProviderForDuplicateUsers.
            IDbDataProviderForDuplicateUsers dataProvider =
                (IDbDataProviderForDuplicateUsers)DbProviderFactory.GetDbProvider(schoolId);

            // The provider call takes no school or user argument. The school is chosen entirely by
            // which provider GetDbProvider returned.
            List<PotentialDuplicateUsers> users = cCBO.FillList<PotentialDuplicateUsers>(dataProvider.DuplicateUsersGet());
            return users;
        }

    }
}
