namespace clEnum.cEnum
{
    /// <summary>
    /// A user's persona (persona id), numbered as the personas of the P3 engine (1 parent up to
    /// 11 friend); alumni follow them.
    /// </summary>
    public enum ePersona
    {
        Parent = 1,
        Alumni = 12
    }
}
