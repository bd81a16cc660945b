/*
 * Runs as a setup installer class, picked up through the RunInstaller attribute. On install it
 * first silently removes a previously installed product identified by a fixed MSI product code and
 * waits for that to finish. It then deletes the cached ValidationResults file and every log file
 * except Log.txt under the application data path. On uninstall it deletes that file and the entire
 * Log directory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;

namespace LanbeRio
{
    [RunInstaller(true)]
    public class MiriNiaInstaller : Installer
    {
        private IContainer components = null;

        // Installer class constructor
        public MiriNiaInstaller()
        {
            InitializeComponent();
        }

        public override void Install(System.Collections.IDictionary savedState)
        {
            // Any failure to start or run the removal is swallowed so the install continues.
            try
            {
                Process p = new Process();
                // Shell execution and the console window are turned off so the removal runs out of
                // the user's sight.
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.FileName = "MsiExec.exe";
                p.StartInfo.Arguments = "/x {287A3331-0070-4C3E-B16E-80BB753F4FBD} /passive";
                p.Start();
                // Waiting makes sure the older product is fully removed before files are cleaned
                // and the base install runs.
                p.WaitForExit();
            }
            catch { }

            //Delete Application data path ValidationResults
            if(File.Exists(Constant.ApplicationDataPath + Path.DirectorySeparatorChar + "ValidationResults"))
                File.Delete(Constant.ApplicationDataPath + Path.DirectorySeparatorChar + "ValidationResults"); // Delete file

            if(Directory.Exists(Constant.ApplicationDataPath + Path.DirectorySeparatorChar + "Log")) //Directory exists! So lets clean it
            {
                DirectoryInfo dir = new DirectoryInfo(Constant.ApplicationDataPath + Path.DirectorySeparatorChar + "Log");
                foreach (FileInfo fi in dir.GetFiles())
                {
                    // Log.txt is kept on install; only the other log files are removed.
                    if(!fi.Name.Equals("Log.txt"))
                        fi.Delete();
                }
            }
            // The base install runs only after the cleanup has finished.
            base.Install(savedState);
        }

        public override void Uninstall(System.Collections.IDictionary savedState)
        {
            //Delete Application data path ValidationResults
            if (File.Exists(Constant.ApplicationDataPath + Path.DirectorySeparatorChar + "ValidationResults"))
                File.Delete(Constant.ApplicationDataPath + Path.DirectorySeparatorChar + "ValidationResults"); // Delete file

            if (Directory.Exists(Constant.ApplicationDataPath + Path.DirectorySeparatorChar + "Log")) //Directory exists! So lets delete it
            {
                DirectoryInfo dir = new DirectoryInfo(Constant.ApplicationDataPath + Path.DirectorySeparatorChar + "Log");
                foreach (FileInfo fi in dir.GetFiles())
                {
                    // Files are removed first because a non-recursive DirectoryInfo.Delete only
                    // removes an empty directory.
                    fi.Delete();
                }
                dir.Delete();
            }
            base.Uninstall(savedState);
        }

        /// <summary>
        /// Disposes the container created in InitializeComponent when called from Dispose(), and
        /// not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
