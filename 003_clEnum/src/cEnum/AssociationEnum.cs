namespace clEnum.cEnum
{
    public enum AssociationEnum
    {
        district = 0,
        PageContent = 1,
        NotSet = 2,
        UNKNOWN = 3,
        UnderfinedType = 4,
        Role = 5,
        Event = 6,
        Athletics = 7,
        Public = 8,
        Individual = 9,
        USER = 10,
        UNINITIALIZE = 11,
        StudentScheduleList = 12,
        GroupMemberPresetList = 13,
        Group = 14,
        Undefined = 15,
        none = 16,
        RoleID = 17,
        Section = 18,
        GeneralCommunity = 19,
        NOT_APPLICABLE = 20,
        SCHOOL = 21,
        Team = 22
    }
}
