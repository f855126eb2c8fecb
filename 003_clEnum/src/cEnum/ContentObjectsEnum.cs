namespace clEnum.cEnum
{
    public enum ContentObjectsEnum
    {
        Album = 250,
        Photo = 1
    }
}
