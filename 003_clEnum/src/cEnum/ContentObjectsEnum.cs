namespace clEnum.cEnum
{
    public enum ContentObjectsEnum
    {
        Album = 0,
        Photo = 1
    }
}
