/*
 * The installer's start: checks for administrator rights, then runs the install steps in order
 * with one shared InstallStepParameters, printing each step's progress. A step that throws ends
 * the install with its message.
 */
using System;

namespace BelraNor.Install
{
    static class Program
    {
        static int Main()
        {
            InstallStepParameters parameters = new InstallStepParameters();
            InstallStep[] steps = { new LocatePluginInstallDirectoryStep(), new ExtractPluginZipStep(), new RegisterPluginStep(), new CreateEventSourceStep() };
            try
            {
                InstallHelper.VerifyAdminPermissions();
                foreach (InstallStep step in steps)
                {
                    step.ProgressChanged += (description, percent) => Console.WriteLine("{0} {1}%", description, percent);
                    step.RunStep(parameters);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return 1;
            }
            Console.WriteLine("{0} installed in {1}.", Properties.Resources.DisplayName, parameters.PluginInstallDirectory);
            return 0;
        }
    }
}
