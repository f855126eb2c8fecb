using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace sellaRel.nTools {
    /// <summary>
    /// Custom resource manager for viewing resources outside of the original starting directory.
    /// Implementation based on this CodeProject article :http://www.codeproject.com/Articles/7418/ResourceManagers-in-Multiple-Directory-Structure.
    /// </summary>
    public class cResxResourceManager : ResourceManager {
        readonly string _resourceDir;

        public cResxResourceManager(string resourceDir) {
            _resourceDir = resourceDir;
            base.BaseNameField = "PodiumGlobal"; // This fake resource name is used for the lookup.

            // Call private method on ResourceManager via reflection - most of the code is required to call a private base method.
            Type baseType = GetType().BaseType;
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.SetField;
            baseType.InvokeMember("moduleDir", flags, null, this, new object[] { _resourceDir }); // Inject this value to the base class private member.
            baseType.InvokeMember("_userResourceSet", flags, null, this, new object[] { typeof(ResXResourceSet) }); // Tell the ResourceManager to use the ResXResourceSet.  
            baseType.InvokeMember("UseManifest", flags, null, this, new object[] { false }); // Tell the ResourceManager not to look in the assembly manifest.
        }

        /// <summary>
        /// Override the GetResourceFileName method to allow for resx file format.
        /// </summary>
        protected override string GetResourceFileName(CultureInfo culture) {
            var resoureceName = base.GetResourceFileName(culture);
            return resoureceName.Replace(".resources", ".resx");
        }

        public override string GetString(string name, CultureInfo culture) {
            try {
                return base.GetString(name, culture);
            }
            catch (MissingManifestResourceException meEx) {
                throw new MissingManifestResourceException(meEx.Message + "  Resource Path: " + _resourceDir);
            }
        }
    }
}
