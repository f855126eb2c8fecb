namespace clEnum.cEnum
{
    /// <summary>
    /// How a stored password is hashed (hash_type_id). 1 is the SHA-1 hash that the database itself
    /// compares (Authentication); the types here are compared in code.
    /// </summary>
    public enum HashTypeEnum
    {
        HashedSt2 = 2,
        Scrypt = 3
    }
}
