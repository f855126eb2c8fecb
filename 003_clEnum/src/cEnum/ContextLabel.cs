namespace clEnum.cEnum
{
    public enum ContextLabel
    {
        ADMIN_NOTE = 0,
        QUICK_NOTE = 1,
        MENU_BUILDER = 2,
        AD_BUILD = 3,
        NOTE_CARD = 4
    }
}
