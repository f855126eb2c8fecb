/*
 * Creates the event log source the plugin writes under, in the Application log, if that source
 * does not already exist. Checking for and creating sources needs administrator rights, so any
 * failure here is reported as a rights problem.
 */
using System;
using System.Diagnostics;

namespace BelraNor.Install
{
    /// <summary>
    /// Creates the event log source used by the plugin.
    /// </summary>
    class CreateEventSourceStep : InstallStep
    {
        public override string Description
        {
            get { return "Creating event source."; }
        }
        public override Func<InstallStepParameters, string> RunStep
        {
            get
            {
                return new Func<InstallStepParameters, string>((InstallStepParameters p) =>
                {
                    RaiseProgressChanged(Description, 0);
                    string sSource = "Connect Raiser's Edge";

                    try
                    {
                        // Skipping an existing source means the installer can be run again,
                        // because creating a source that already exists throws.
                        if (!EventLog.SourceExists(sSource))
                            EventLog.CreateEventSource(sSource, "Application");
                    }
                    catch
                    {
                        throw new ApplicationException("Unable to create event source. Please ensure you have administrator rights.");
                    }

                    RaiseProgressChanged(Description, 100);
                    return "";
                });
            }
        }
    }
}
