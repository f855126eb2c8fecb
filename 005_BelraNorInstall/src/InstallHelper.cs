/*
 * Holds the shared names and registry paths used by the install steps, and makes sure the
 * installer runs with administrator rights. If the current user is not in the Administrators role,
 * it relaunches its own executable with the runas verb and a tryAdmin argument, then exits this
 * process. The tryAdmin marker stops the relaunched copy from relaunching again. If that copy
 * still lacks rights, it throws instead.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Security;
using System.Security.Principal;

namespace BelraNor.Install
{
    public static class InstallHelper
    {
        /// <summary>
        /// This path is joined after SOFTWARE_KEY_32, so it has to start with a backslash.
        /// </summary>
        public static string APP_TO_UPDATE_REGISTRY_KEY = @"\Eltelix\REINI\The Raiser's Edge 7\General";

        public static string PLUGIN_HOST_NAME = "BelraNorHost.dll";
        public static string PLUGIN_UI_NAME = "BelraNor.dll";
        public static string PLUGIN_TLB_NAME = "BelraNorHost.tlb";
        public static string PLUGIN_FOLDER_NAME = "BelraNor";

        /// <summary>
        /// A 64-bit process (IntPtr.Size 8) reaches the 32-bit registry view through Wow6432Node. A
        /// 32-bit process uses SOFTWARE directly.
        /// </summary>
        public static string SOFTWARE_KEY_32 = IntPtr.Size == 8 ? @"SOFTWARE\Wow6432Node" : @"SOFTWARE";


        internal static void VerifyAdminPermissions()
        {
            bool isAdmin = false;
            try
            {
                WindowsIdentity user = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(user);
                isAdmin = principal.IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch (Exception)
            {
                // Any failure to read the identity counts as not being an administrator, which
                // leads to the relaunch path.
                isAdmin = false;
            }

            if (!isAdmin)
            {
                string[] args = Environment.GetCommandLineArgs();
                // This argument is present only when the process was started by the relaunch
                // below.
                if (!args.Contains("tryAdmin"))
                {
                    try
                    {
                        ProcessStartInfo startInfo = new ProcessStartInfo(Assembly.GetExecutingAssembly().CodeBase);
                        startInfo.UseShellExecute = true;
                        startInfo.Verb = "runas";
                        startInfo.Arguments = "tryAdmin";

                        Process process = new Process() { StartInfo = startInfo, EnableRaisingEvents = true };
                        process.Start();
                        // This process exits once the elevated copy has started. If starting
                        // fails, for example because the elevation prompt is declined, the catch
                        // reports it as a permissions problem.
                        Environment.Exit(0);
                    }
                    catch (Exception)
                    {
                        throw new SecurityException("This installer requires administrator permissions to properly run. Please log in as an administrator if prompted.");
                    }
                }
                else
                {
                    throw new SecurityException("This installer requires administrator permissions to properly run. Please log into this machine as an administrator and try again.");
                }
            }
        }
    }
}
