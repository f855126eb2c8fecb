/*
 * End-to-end tests of the installer, run as a child process. Each test makes its own temporary
 * folder and points the child's registry and event log environment variables into it. Where a host
 * must exist, a child csharp process first writes the host's registry key with the same registry
 * path, so the installer run afterwards reads that key. The installer's exit code and standard
 * output then decide the test: files under the host's Custom folder and an event source on
 * success, or exit code 1 with the locating message when the host is missing.
 */
using System;
using System.Diagnostics;
using System.IO;
using BelraNor.Install;
using Xunit;

// Runs the installer as its users do (mono BelraNor.Install.exe, as root), each run with its own
// Mono registry and event log under a temporary folder. The regasm stand-in must be in the
// runtime's folder (.ci/run puts it there).
public class InstallTests {
    /// <summary>
    /// The "N" format gives 32 hex digits with no hyphens, so every test, even run in parallel,
    /// gets a folder no other test uses.
    /// </summary>
    static string NewFolder() {
        string path = Path.Combine(Path.GetTempPath(), "install-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        return path;
    }

    static (int code, string output) RunInstaller(string folder) {
        // The assembly path is wrapped in quotes so that a path with spaces reaches mono as a
        // single argument.
        ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(InstallHelper).Assembly.Location + "\"") {
            UseShellExecute = false, RedirectStandardOutput = true
        };
        // This must be the same path the seeding child was given, or the installer would not see
        // the seeded host key.
        start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(folder, "registry");
        start.EnvironmentVariables["MONO_EVENTLOG_TYPE"] = "local:" + Path.Combine(folder, "events");
        // MONO_IOMAP=all lets Mono match file paths whatever their case or slash direction.
        start.EnvironmentVariables["MONO_IOMAP"] = "all";
        using (Process process = Process.Start(start)) {
            // Reading all of the output before WaitForExit keeps the child from blocking on a full
            // output pipe.
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();
            return (process.ExitCode, output);
        }
    }

    [Fact]
    public void Install_PutsThePluginUnderTheHostsCustomFolder() {
        string folder = NewFolder(), host = Path.Combine(folder, "host");
        // Seeds the host's registry value through a child, so that this process's registry stays as it is.
        ProcessStartInfo seed = new ProcessStartInfo("csharp", "-r:\"" + typeof(InstallHelper).Assembly.Location + "\" -e "
            + "'Microsoft.Win32.Registry.LocalMachine.CreateSubKey(BelraNor.Install.InstallHelper.SOFTWARE_KEY_32 + BelraNor.Install.InstallHelper.APP_TO_UPDATE_REGISTRY_KEY).SetValue(\"SystemPath\", \"" + host + "\");'") {
            UseShellExecute = false
        };
        seed.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(folder, "registry");
        // Waiting for the seeding child to exit makes sure the key is written before the installer
        // starts.
        using (Process process = Process.Start(seed)) process.WaitForExit();

        var (code, output) = RunInstaller(folder);

        // Passing the output as the message shows the installer's own text whenever the exit code
        // is not 0.
        Assert.True(code == 0, output);
        string custom = Path.Combine(host, "Custom");
        Assert.True(File.Exists(Path.Combine(custom, "BelraNor", "BelraNorHost.dll")));
        Assert.True(File.Exists(Path.Combine(custom, "BelraNor", "BelraNor.dll")));
        // The type library sits directly in Custom, one level above the two assemblies in
        // Custom/BelraNor.
        Assert.True(File.Exists(Path.Combine(custom, "BelraNorHost.tlb")));
        // At least one folder under events/Application must have a name other than Application, so
        // the installer must have written to the log.
        Assert.Contains(Directory.GetDirectories(Path.Combine(folder, "events", "Application")), d => Path.GetFileName(d) != "Application");
        Assert.Contains("installed in " + custom, output);
        // Cleanup runs only after every assertion has passed; a failing test leaves its folder on
        // disk.
        Directory.Delete(folder, true);
    }

    [Fact]
    public void Install_WithNoHostInTheRegistry_EndsWithTheLocatingStepsMessage() {
        string folder = NewFolder();
        var (code, output) = RunInstaller(folder);

        Assert.Equal(1, code);
        Assert.Contains("needs to be installed before this plugin.", output);
        // No events folder at all means the installer wrote nothing to the event log before it
        // gave up.
        Assert.False(Directory.Exists(Path.Combine(folder, "events")));
        Directory.Delete(folder, true);
    }

    [Fact]
    public void Install_WithAHostKeyWithoutSystemPath_EndsWithTheLocatingStepsMessage() {
        string folder = NewFolder();
        // The host's key, made through a child as above, holds no SystemPath.
        ProcessStartInfo seed = new ProcessStartInfo("csharp", "-r:\"" + typeof(InstallHelper).Assembly.Location + "\" -e "
            + "'Microsoft.Win32.Registry.LocalMachine.CreateSubKey(BelraNor.Install.InstallHelper.SOFTWARE_KEY_32 + BelraNor.Install.InstallHelper.APP_TO_UPDATE_REGISTRY_KEY);'") {
            UseShellExecute = false
        };
        seed.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(folder, "registry");
        using (Process process = Process.Start(seed)) process.WaitForExit();

        var (code, output) = RunInstaller(folder);

        Assert.Equal(1, code);
        Assert.Contains("needs to be installed before this plugin.", output);
        Directory.Delete(folder, true);
    }
}
