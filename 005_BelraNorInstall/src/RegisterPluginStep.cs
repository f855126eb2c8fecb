/*
 * Registers the two extracted plugin assemblies with COM and copies the host type library up one
 * folder into the install directory. The host assembly is registered with a code base so it loads
 * from the plugin folder. The UI assembly is registered without one. Each assembly is loaded
 * before regasm runs, so a missing file fails the step at that point.
 */
using System;
using System.IO;
using System.Reflection;

namespace BelraNor.Install
{
    /// <summary>
    /// Register the plugin so COM can find it
    /// </summary>
    class RegisterPluginStep : InstallStep
    {
        #region InstallStep Essentials
        public override string Description
        {
            get { return "Registering the plugin."; }
        }
        public override Func<InstallStepParameters, string> RunStep
        {
            get
            {
                return new Func<InstallStepParameters, string>((InstallStepParameters p) =>
                {
                    RaiseProgressChanged(Description, 0);

                    string pluginPath = Path.Combine(p.PluginInstallDirectory, InstallHelper.PLUGIN_FOLDER_NAME, InstallHelper.PLUGIN_HOST_NAME);
                    // Loading the assembly gives the fully resolved Location that is passed to
                    // regasm.
                    var assembly = Assembly.LoadFrom(pluginPath);
                    RaiseProgressChanged(Description, 33);
                    if (!AssemblyHelper.RegisterDotNetAssemblyForCOM(assembly.Location, true))
                    {
                        throw new ApplicationException("Unable to register the plugin. Please ensure you have administrator rights.");
                    }

                    var assemblyUi = Assembly.LoadFrom(Path.Combine(p.PluginInstallDirectory, InstallHelper.PLUGIN_FOLDER_NAME, InstallHelper.PLUGIN_UI_NAME));
                    RaiseProgressChanged(Description, 67);
                    if (!AssemblyHelper.RegisterDotNetAssemblyForCOM(assemblyUi.Location, false))
                    {
                        throw new ApplicationException("Unable to register the plugin. Please ensure you have administrator rights.");
                    }
                    // BelraNorHost.tlb sits beside the host assembly, where the bare /tlb switch
                    // writes it. The ..\ target resolves to the install directory itself, so
                    // ...\Custom\BelraNor\..\BelraNorHost.tlb is ...\Custom\BelraNorHost.tlb. Passing
                    // true overwrites an existing copy.
                    File.Copy(
                        Path.Combine(p.PluginInstallDirectory, InstallHelper.PLUGIN_FOLDER_NAME, InstallHelper.PLUGIN_TLB_NAME),
                        Path.Combine(p.PluginInstallDirectory, InstallHelper.PLUGIN_FOLDER_NAME, @"..\", InstallHelper.PLUGIN_TLB_NAME),
                        true);

                    RaiseProgressChanged(Description, 100);
                    return "";
                });
            }
        }
        #endregion
    }
}
