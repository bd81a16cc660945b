/*
 * Starts the tool after a chain of checks. A named global mutex keeps one running copy per
 * machine, and an internet connection is required. An available update takes the update path
 * instead of opening the main window. A session token is fetched while a landing form is shown.
 * The MultiUpload window runs only once a non-empty token comes back; every other outcome shows a
 * message and exits.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using MiriNiaAPICalls;
using LanbeRio.Classes;
using System.Threading;
using LanbeRio.Class;

namespace LanbeRio
{
    static class Program
    {
        [DllImport("Wininet.dll")]
        private static extern bool InternetGetConnectedState(out int connDescription, int ReservedValue);  

        //Mutex to Stop multiple instance in same machine
        private static string appGuid = "0664ADCA-9A50-4AF6-A5E8-22C7A163595E";

        [STAThread]
        static void Main()
        {
            // The Global\ prefix makes the mutex visible across all logon sessions on the machine.
            // It stays held until Main returns and the using block disposes it.
            using (var mutex = new Mutex(false, @"Global\" + appGuid))
            {
                // A zero timeout tests without waiting, so a second copy exits at once with a
                // warning.
                if (!mutex.WaitOne(0, false))
                {
                    MsgBox.Show(MessageResource.MUT_00_EM_001, MessageBoxIcon.Warning);
                    return;
                }
                LogHelper logHelper = new LogHelper(Constant.LogPath + string.Format("EX-{0:yyyy-MM-dd}.txt", DateTime.Now));
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                if (!IsConnectionAvailable())
                {
                    logHelper.WriteException(MessageResource.MUT_00_EM_003, "Main()");
                    MsgBox.Show(MessageResource.MUT_00_EM_003, MessageBoxIcon.Error);
                    return;
                }

                if (Globals.IsUpdateAvailable())
                {
                    Globals.CheckForUpdate();
                    return;
                }

                LandingForm objLandingForm = new LandingForm();
                objLandingForm.Show();
                logHelper.WriteException(logHelper.GenerateLogFromObject(Globals.reqSession, "SessionToken", "Request parameter"), "Main()");
                Globals.sessionToken = Globals.GetSessionToken(Globals.reqSession);
                logHelper.WriteException(logHelper.GenerateLogFromObject(Globals.sessionToken, "SessionToken", "Return parameter"), "Main()");
                // The landing form is closed before the token is checked, whether or not one came
                // back.
                objLandingForm.Close();
                if (Globals.sessionToken == null || string.IsNullOrEmpty(Globals.sessionToken.SessionToken))
                {
                    logHelper.WriteException(Globals.sessionToken == null ? string.Empty : Globals.sessionToken.Description, "Exception details while opening the tool in Main()");
                    MsgBox.Show(MessageResource.MUT_01_EM_001, MessageBoxIcon.Error);
                    return;
                }
                Application.Run(new MultiUpload());
            }
        }
        public static bool IsConnectionAvailable()
        {
            int desc;
            // Only the connected flag is used; the connection-type flags in desc are discarded,
            // and the reserved argument is passed as zero.
            return InternetGetConnectedState(out desc, 0);
        }
    }
}
