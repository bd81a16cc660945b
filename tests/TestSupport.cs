using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The tests share the program's static state and its config file.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LanbeRio.Tests
{
    static class TestSupport
    {
        // Where test.sh starts the validation API stand-in.
        public const string BaseUrl = "http://127.0.0.1:5081/";

        public const string CleanXbrl = "<xbrl xmlns:sg=\"http://example/sg\"><sg:NameOfCompany>Acme Pte Ltd (201912345A)</sg:NameOfCompany>"
            + "<sg:UniqueEntityNumber> 201912345A </sg:UniqueEntityNumber><sg:CurrentPeriodEndDate>2025-12-31</sg:CurrentPeriodEndDate>"
            + "<sg:TypeOfXBRLInstanceDocumentPrepared>FULL SET OF FINANCIAL STATEMENTS</sg:TypeOfXBRLInstanceDocumentPrepared></xbrl>";
        // Lacks UniqueEntityNumber: one possible error.
        public const string PossibleJson = "{\"facts\":{\"f1\":{\"dimensions\":{\"concept\":\"sg:NameOfCompany\"},\"value\":\"Beta Holdings\"},"
            + "\"f2\":{\"dimensions\":{\"concept\":\"sg:CurrentPeriodEndDate\"},\"value\":\"2025-06-30\"},"
            + "\"f3\":{\"dimensions\":{\"concept\":\"sg:TypeOfXBRLFiling\"},\"value\":\"Highlights\"}}}";
        // Not well-formed, so the stand-in finds no instance: a fatal error.
        public const string FatalXbrl = "<xbrl><NameOfCompany>Gamma</NameOfCompany>";

        public static byte[] Package(string entryName, string content)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (ZipArchive archive = new ZipArchive(stream, ZipArchiveMode.Create, true))
                using (StreamWriter writer = new StreamWriter(archive.CreateEntry(entryName).Open()))
                    writer.Write(content);
                return stream.ToArray();
            }
        }

        public static string WritePackage(string fileName, byte[] bytes)
        {
            string folder = Path.Combine(Path.GetTempPath(), "LanbeRioTests");
            Directory.CreateDirectory(folder);
            string path = Path.Combine(folder, fileName);
            File.WriteAllBytes(path, bytes);
            return path;
        }

        public static string CheckSum(byte[] bytes)
        {
            return string.Concat(SHA256.Create().ComputeHash(bytes).Select(b => b.ToString("x2")));
        }

        static TestSupport()
        {
            // Mono's System.Web puts its own config system in place when it is first used, and in
            // a test domain that one lacks the appSettings; it happens here, before any test.
            System.Web.HttpUtility.HtmlDecode("");
        }

        /// <summary>
        /// Points APIBaseURL elsewhere, in the configuration that ConfigurationManager holds in
        /// memory (under Mono, read from the test assembly's config file).
        /// </summary>
        public static void SetApiBaseUrl(string url)
        {
            FieldInfo field = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            Type clientSystem = typeof(ConfigurationManager).Assembly.GetType("System.Configuration.ClientConfigurationSystem");
            if (field.GetValue(null).GetType() != clientSystem)
                field.SetValue(null, Activator.CreateInstance(clientSystem, true));
            Configuration config = (Configuration)clientSystem.GetProperty("Configuration", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(field.GetValue(null));
            config.AppSettings.Settings["APIBaseURL"].Value = url;
        }

        /// <summary>
        /// A session against the stand-in, as Program.Main gets it.
        /// </summary>
        public static void StartSession()
        {
            SetApiBaseUrl(BaseUrl);
            Globals.sessionToken = Globals.GetSessionToken(Globals.reqSession);
            Globals.ValidationResultDelayInterval = 0;
            Globals.DelayInterval = 10;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        public static List<string[]> Cells(DataGridView grid, bool visibleOnly = false)
        {
            return grid.Rows.Cast<DataGridViewRow>().Where(row => !visibleOnly || row.Visible)
                .Select(row => row.Cells.Cast<DataGridViewCell>().Select(cell => Convert.ToString(cell.Value)).ToArray()).ToList();
        }

        private static Control uiThread;
        private static List<string> dialogs;

        /// <summary>
        /// Runs the body on the tests' one UI thread, where every control of the tests is made:
        /// Mono's WindowsFormsSynchronizationContext posts to the thread of the first control, so
        /// one made elsewhere leaves ProgressForm waiting. Each dialog that opens meanwhile is
        /// closed by a timer and returned as its title and the text of its grids' cells.
        /// </summary>
        public static List<string> RunUi(Action body)
        {
            if (uiThread == null)
            {
                ManualResetEvent ready = new ManualResetEvent(false);
                Thread thread = new Thread(() =>
                {
                    uiThread = new Control();
                    uiThread.CreateControl();
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                    timer.Tick += (sender, e) =>
                    {
                        foreach (Form form in Application.OpenForms.Cast<Form>().Where(form => form.Modal && !(form is ProgressForm)).ToList())
                        {
                            dialogs.Add(form.Text + "|" + string.Join("|", form.Controls.OfType<DataGridView>().SelectMany(grid => Cells(grid)).SelectMany(cells => cells)));
                            form.Close();
                        }
                    };
                    timer.Start();
                    ready.Set();
                    Application.Run();
                }) { IsBackground = true };
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                ready.WaitOne();
            }
            dialogs = new List<string>();
            Exception error = null;
            uiThread.Invoke(new Action(() =>
            {
                try { body(); }
                catch (Exception ex) { error = ex; }
            }));
            if (error != null)
                throw new Exception("The UI thread failed", error);
            return dialogs;
        }
    }
}
