/*
 * Registers a .NET assembly with COM by running the regasm tool from the current runtime's
 * directory as a hidden child process and waiting for it to finish. When that runtime lives in the
 * Framework64 folder, the same command is run a second time from the matching Framework folder, so
 * the assembly is registered for both 64-bit and 32-bit callers. The two-argument overload passes
 * an empty type library path, which produces a bare /tlb switch.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

namespace BelraNor.Install
{
    /// <summary>
    /// Provides methods to assist with .NET assemblies
    /// </summary>
    internal class AssemblyHelper
    {
        /// <summary>
        /// Registers the dot net assembly so COM recognizes and calls it 
        /// </summary>
        /// <param name="assemblyPath">Path to the *.dll file</param>
        /// <param name="setCodeBase">Whether or not to register so the Assembly could be loaded from any location.</param>
        /// <returns>true is successful</returns>
        internal static bool RegisterDotNetAssemblyForCOM(string assemblyPath, bool setCodeBase)
        {
            // An empty tlbpath makes the other overload emit /tlb with no file name.
            return RegisterDotNetAssemblyForCOM(assemblyPath, setCodeBase, "");
        }

        /// <summary>
        /// Registers the dot net assembly so COM recognizes and calls it 
        /// </summary>
        /// <param name="assemblyPath">Path to the *.dll file</param>
        /// <param name="setCodeBase">Whether or not to register so the Assembly could be loaded from any location.</param>
        /// <param name="tlbpath">If 'setCodeBase' is true, then this must be the full path to a *.tlb file (Type Library) that defines the assembly.  Otherwise, leave it blank.</param>
        /// <returns>true is successful</returns>
        internal static bool RegisterDotNetAssemblyForCOM(string assemblyPath, bool setCodeBase, string tlbpath)
        {
            Process procAssemblyRegistration = new Process();

            procAssemblyRegistration.StartInfo.FileName = Path.Combine(RuntimeEnvironment.GetRuntimeDirectory(), "regasm.exe");
            procAssemblyRegistration.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            // A non-empty path becomes the ':"path"' suffix for /tlb, so C:\a.tlb gives
            // /tlb:"C:\a.tlb". An empty path stays empty and leaves a bare /tlb.
            tlbpath = tlbpath.Length > 0 ? ":\"" + tlbpath + "\"" : tlbpath;
            StringBuilder args = new StringBuilder(string.Format("\"{0}\" /tlb{1}", assemblyPath, tlbpath));
            if (setCodeBase)
            {
                args.Append(" /codebase");
            }
            procAssemblyRegistration.StartInfo.Arguments = args.ToString();

            procAssemblyRegistration.Start();
            // Waiting here stops the second run below from overlapping the first.
            procAssemblyRegistration.WaitForExit();
            bool succeeded = procAssemblyRegistration.ExitCode == 0;

            // The check uses the path that was actually launched, so a runtime in the plain
            // Framework folder runs regasm only once.
            if (PathIsFramework64(procAssemblyRegistration.StartInfo.FileName))
            {
                string filename = procAssemblyRegistration.StartInfo.FileName;
                // Only the folder changes and the arguments are reused, so
                // ...\Framework64\<version>\regasm.exe becomes ...\Framework\<version>\regasm.exe.
                procAssemblyRegistration.StartInfo.FileName = filename.Replace(@"\Framework64\", @"\Framework\");
                procAssemblyRegistration.Start();
                procAssemblyRegistration.WaitForExit();
                succeeded = succeeded && procAssemblyRegistration.ExitCode == 0;
            }

            procAssemblyRegistration.Dispose();
            return succeeded;
        }

        /// <summary>
        /// Gets whether or not the given path is the .NET 64-bit Framework64 folder.  Necessary in order to check
        /// to see if we should re-run the regasm process to register on WOW64.
        /// </summary>
        /// <param name="path">Path to check</param>
        /// <returns>True if the file is in the Framework64 folder</returns>
        private static bool PathIsFramework64(string path)
        {
            // The match is case-sensitive, and the backslashes on both sides require Framework64
            // to be a whole folder name in the path.
            return path.Contains(@"\Framework64\");
        }
    }
}
