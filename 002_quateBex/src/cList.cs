using System;
using System.Collections.Generic;

namespace quateBex
{
    /// <summary>
    /// used for transferring lists from dal to bo to dac databyid, databyfield, databysite, databysitefield etc...
    /// </summary>    
    /// <typeparam name="t">The 1st type parameter.</typeparam>
    [Serializable]
    public class cList<t> : List<t>
    {
    }
}
