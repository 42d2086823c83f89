using System;
using System.Diagnostics;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;

namespace BranoTor
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            // Relaunch elevated first so the duplicate-instance check and UI all run on the
            // elevated process.
            if (!EnsureRunAsAdministrator())
            {
                return; // an elevated copy was started, or elevation failed; this process ends
            }

            const string mutexName = @"BranoTorMutex";
            // The mutex is held until Application.Run returns; one that already existed means the
            // launcher is already running. Mono's named mutexes are not shared between processes, so
            // there the test counts processes sharing this executable's name, which includes this
            // one, hence more than one.
            using (Mutex singleInstance = new Mutex(true, mutexName, out bool createdNew))
            {
                if (Type.GetType("Mono.Runtime") == null ? !createdNew :
                    Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName).Length > 1)
                {
                    CustomMessageBox.ShowBox("The launcher is already running.", "Warning");
                    return;
                }
                ApplicationConfiguration.Initialize();
                Application.Run(new Form1());
            }
        }

        // Restart ourselves with runas so Windows shows its own elevation prompt.
        private static bool EnsureRunAsAdministrator()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                WindowsPrincipal principal = new WindowsPrincipal(identity);
                if (principal.IsInRole(WindowsBuiltInRole.Administrator))
                {
                    return true;
                }

                try
                {
                    // The runas verb takes effect only with UseShellExecute. Declining the
                    // elevation prompt throws, which lands in the catch below.
                    ProcessStartInfo startInfo = new ProcessStartInfo
                    {
                        FileName = Application.ExecutablePath,
                        UseShellExecute = true,
                        Verb = "runas"
                    };
                    Process.Start(startInfo);
                }
                catch (Exception)
                {
                    CustomMessageBox.ShowBox("Administrator permissions are required to run the launcher.", "Elevation required");
                }

                return false;
            }
        }
    }

    
}
