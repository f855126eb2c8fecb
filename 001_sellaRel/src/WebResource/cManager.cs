/*
 * Hands out resources embedded in this program's assemblies, such as a component's licence file.
 * A resource that no loaded assembly carries comes back as null.
 */
using System;
using System.IO;
using System.Reflection;

namespace WebResource
{
    public class cManager
    {
        public Stream GetStreamFromResource(string resourceName)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic)
                    continue;
                Stream stream = assembly.GetManifestResourceStream(resourceName);
                if (stream != null)
                    return stream;
            }
            return null;
        }
    }
}
