namespace quateBex
{
    using System;

    /// <summary>
    /// Class XboNotExposed for when you don't want recurse so you don't get it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public class XboNotExposed : DBNotExposed
    {
    }
}
