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

                    RegistryKey appKey = Registry.LocalMachine.OpenSubKey(InstallHelper.SOFTWARE_KEY_32 + InstallHelper.APP_TO_UPDATE_REGISTRY_KEY);
                    // A missing key means the host application is not installed, so the install
                    // stops here.
                    if (appKey == null)
                    {
                        throw new ApplicationException("The Raiser's Edge needs to be installed before this plugin.");
                    }
                    string path = appKey.GetValue("SystemPath").ToString();
                    // For example, a SystemPath of C:\App gives an install directory of
                    // C:\App\Custom.
                    path = path == null ? null : Path.Combine(path, "Custom");
                    p.PluginInstallDirectory = path;
                    RaiseProgressChanged(Description, 100);
                    return path;
                });
            }
        }
    }
}
