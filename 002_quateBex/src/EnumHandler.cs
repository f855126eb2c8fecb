using System;
using System.Xml.Serialization;

namespace quateBex
{

    /// <summary>
    /// Not conisting of any variables or attributes, this class's only true purpose is
    /// to hold enum conversion methods
    /// </summary>
    public static class EnumHandler
    {

        public static t IntToEnum<t>(int number)
        {
            return  (t)Enum.ToObject(typeof(t), number);
        }

        public static t StringToEnum<t>(string strValue)
        {
            return (t)Enum.Parse(typeof(t), strValue, true);
        }

    }

}
