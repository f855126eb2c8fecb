/*
 * A generic list that adds nothing to List<t> beyond its name.
 */
namespace quateBex
{
    using System.Collections.Generic;

    /// <summary>
    /// cList
    /// </summary>
    public class cList<t> : List<t>
    {
        public cList()
        {
        }
    }
}
