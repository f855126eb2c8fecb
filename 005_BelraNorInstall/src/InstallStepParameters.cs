/*
 * Carries the install folder from the locating step to the later steps.
 */
namespace BelraNor.Install
{
    class InstallStepParameters
    {
        internal string PluginInstallDirectory { get; set; }
    }
}
