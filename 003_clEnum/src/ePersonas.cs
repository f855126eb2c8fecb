namespace clEnum
{
    /// <summary>
    /// A calendar's persona (persona_id), numbered as the personas of the P3 engine: 1 parent,
    /// 2 student, 3 faculty.
    /// </summary>
    public enum ePersonas
    {
        Parent = 1,
        Student = 2,
        Teacher = 3
    }
}
