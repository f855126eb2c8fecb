/*
 * Tags association kinds 1 to 15, with 0 and -1 as unset markers that each carry several alias
 * names.
 */
namespace clEnum.cEnum
{
    public enum AssociationEnum
    {
        district = 1,
        PageContent = 2,
        /// <summary>
        /// NotSet (0) is the default value of this enum, not Undefined (-1).
        /// </summary>
        NotSet = 0,
        UNKNOWN = NotSet,
        UnderfinedType = NotSet,
        Role = 3,
        Event = 4,
        Athletics = 5,
        Public = 6,
        Individual = 7,
        USER = 8,
        UNINITIALIZE = NotSet,
        StudentScheduleList = 9,
        GroupMemberPresetList = 10,
        Group = 11,
        Undefined = -1,
        none = Undefined,
        RoleID = Role,
        Section = 12,
        GeneralCommunity = 13,
        NOT_APPLICABLE = Undefined,
        SCHOOL = 14,
        Team = 15
    }
}
