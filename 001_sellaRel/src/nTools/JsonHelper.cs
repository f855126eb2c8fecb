/*
 * Deserialises JSON text into T with System.Web's JavaScriptSerializer rather than the imported
 * Newtonsoft types.
 */
namespace sellaRel.nTools
{
    using System.Web.Script.Serialization;
    using System.Runtime.Serialization.Json;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Converters;
    using Newtonsoft.Json.Linq;

    public static class JsonHelper
    {
        public static T JsonDeserialize<T>(string jsonString)
        {
            T obj = (new JavaScriptSerializer()).Deserialize<T>(jsonString);
            return obj;
        }
    }
}
