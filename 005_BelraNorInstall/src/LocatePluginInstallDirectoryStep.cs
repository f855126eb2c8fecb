/*
 * Reads the host application's system path from the 32-bit registry view of the local machine hive
 * and sets the plugin install directory to its Custom subfolder. The result is stored in the
 * shared parameters for the later steps and is also returned.
 */
using Microsoft.Win32;
using System;
using System.IO;

namespace BelraNor.Install
{
    /// <summary>
    /// Reports the install directory on to which the plugin ought to be deployed.
    /// </summary>
    class LocatePluginInstallDirectoryStep : InstallStep
    {
        public override string Description
        {
            get { return "Locating The Raiser's Edge Installation."; }
        }

        public override Func<InstallStepParameters, string> RunStep
        {
            get
            {
                return new Func<InstallStepParameters, string>((InstallStepParameters p) =>
                {
                    RaiseProgressChanged(Description, 0);

                    object systemPath = null;
                    using (RegistryKey appKey = Registry.LocalMachine.OpenSubKey(InstallHelper.SOFTWARE_KEY_32 + InstallHelper.APP_TO_UPDATE_REGISTRY_KEY))
                    {
                        if (appKey != null)
                        {
                            systemPath = appKey.GetValue("SystemPath");
                        }
                    }
                    // A missing key, or a key without its SystemPath, means the host application
                    // is not installed, so the install stops here.
                    if (systemPath == null)
                    {
                        throw new ApplicationException("The Raiser's Edge needs to be installed before this plugin.");
                    }
                    // For example, a SystemPath of C:\App gives an install directory of
                    // C:\App\Custom.
                    string path = Path.Combine(systemPath.ToString(), "Custom");
                    p.PluginInstallDirectory = path;
                    RaiseProgressChanged(Description, 100);
                    return path;
                });
            }
        }
    }
}
