/*
 * Drives the MultiUpload form by clicking its buttons and selecting grid rows on the one UI thread
 * that TestSupport.RunUi owns. It then checks the grids, the progress text and the dialogs that
 * result. Any dialog opened during a RunUi body is closed automatically and returned as its title
 * and grid text, which is what the dialog assertions compare. The constructor builds a single
 * shared form with four uploaded packages, and the grid, search and acknowledge tests read it
 * rather than uploading again. The other class checks the receipt window and the search rules on
 * grids built by hand.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using LanbeRio.Class;
using MiriNiaAPICalls;
using Xunit;

namespace LanbeRio.Tests
{
    public class MultiUploadTests
    {
        /// <summary>
        /// Written once to a temp folder: a clean XBRL instance, a JSON instance lacking its UEN,
        /// and a malformed XBRL file.
        /// </summary>
        private static readonly string Clean = TestSupport.WritePackage("clean.zip", TestSupport.Package("acme.xbrl", TestSupport.CleanXbrl));
        private static readonly string Possible = TestSupport.WritePackage("possible.zip", TestSupport.Package("beta.json", TestSupport.PossibleJson));
        private static readonly string Fatal = TestSupport.WritePackage("fatal.zip", TestSupport.Package("gamma.xbrl", TestSupport.FatalXbrl));

        // The tests that need validated files share one form, uploaded once.
        private static MultiUpload uploaded;
        /// <summary>
        /// Dialogs seen while the shared form was built, covering both the early Acknowledge click
        /// and the upload; the upload test expects none.
        /// </summary>
        private static List<string> uploadDialogs;

        /// <summary>
        /// xUnit makes a new instance for every test, so StartSession runs before each one and
        /// replaces any token an earlier test changed. The shared form is built only while uploaded
        /// is null, by whichever test happens to run first.
        /// </summary>
        public MultiUploadTests()
        {
            TestSupport.StartSession();
            if (uploaded == null)
                uploadDialogs = TestSupport.RunUi(() =>
                {
                    // The fourth package holds only an empty xbrl root; its row later shows
                    // Possible Errors, with three rule rows under the File row.
                    uploaded = OpenWith(Clean, Possible, Fatal, TestSupport.WritePackage("bare.zip", TestSupport.Package("bare.xbrl", "<xbrl/>")));
                    Click(uploaded, "btnAcknowledge");
                    Click(uploaded, "btnUpload");
                });
        }

        private static MultiUpload OpenWith(params string[] packages)
        {
            MultiUpload form = new MultiUpload();
            form.Show();
            form.AddFiles(packages);
            return form;
        }

        private static void Select(MultiUpload form, int row)
        {
            DataGridView files = TestSupport.Find<DataGridView>(form, "dgvFiles");
            // Clearing first leaves exactly one row selected. The tests read dgvErrors straight
            // after selecting, so this selection decides which package's rules that grid shows.
            files.ClearSelection();
            files.Rows[row].Selected = true;
        }

        private static void Click(MultiUpload form, string button)
        {
            TestSupport.Find<Button>(form, button).PerformClick();
        }

        [Fact]
        public void AddRefusesInvalidPackagesWithOneMessageAndRemoveTakesRowsOut()
        {
            string notZip = TestSupport.WritePackage("notazip.zip", new byte[] { 1, 2, 3 });
            int added = 0, left = 0;
            List<string> dialogs = TestSupport.RunUi(() =>
            {
                // The non-zip path is given twice, yet only the two valid packages become rows and
                // a single message is expected, so refused files share one dialog.
                MultiUpload form = OpenWith(Clean, notZip, Possible, notZip);
                added = TestSupport.Find<DataGridView>(form, "dgvFiles").Rows.Count;
                Select(form, 0);
                Click(form, "btnRemove");
                left = TestSupport.Find<DataGridView>(form, "dgvFiles").Rows.Count;
                form.Close();
            });
            Assert.Equal(2, added);
            Assert.Equal(1, left);
            // A message box has no grids, so its captured text is just its caption and one
            // separator.
            Assert.Equal(new[] { MsgBox.GetCaptionText(MessageResource.MUT_01_EM_002) + "|" }, dialogs);
        }

        [Fact]
        public void UploadWithNoFilesAsksForFiles()
        {
            List<string> dialogs = TestSupport.RunUi(() =>
            {
                MultiUpload form = OpenWith();
                Click(form, "btnUpload");
                form.Close();
            });
            Assert.Equal(new[] { MsgBox.GetCaptionText(MessageResource.MUT_01_EM_001) + "|" }, dialogs);
        }

        [Fact]
        public void UploadShowsEachOutcomeOnItsRowAndItsRulesInTheErrorGrid()
        {
            List<string[]> files = null, cleanErrors = null, possibleErrors = null, fatalErrors = null;
            string progress = null;
            TestSupport.RunUi(() =>
            {
                MultiUpload form = uploaded;
                files = TestSupport.Cells(TestSupport.Find<DataGridView>(form, "dgvFiles"));
                progress = TestSupport.Find<CustomControls.TextProgressBar>(form, "pbValidated").CustomText;
                DataGridView errors = TestSupport.Find<DataGridView>(form, "dgvErrors");
                Select(form, 0);
                cleanErrors = TestSupport.Cells(errors);
                Select(form, 1);
                possibleErrors = TestSupport.Cells(errors);
                Select(form, 2);
                fatalErrors = TestSupport.Cells(errors);
            });
            Assert.Empty(uploadDialogs);
            // Column 5 holds each row's outcome and column 1 its UEN, which only the clean XBRL
            // package supplies.
            Assert.Equal(new[] { "No Errors", "Possible Errors", "Fatal Errors", "Possible Errors" }, files.Select(row => row[5]));
            Assert.Equal(new[] { "201912345A", "", "", "" }, files.Select(row => row[1]));
            Assert.Equal("4 of 4 files validated", progress);
            Assert.Single(cleanErrors);
            // Once a row is selected, the error grid starts with a File row naming the package.
            // One row follows per rule: number, display id, type, message and question. The clean
            // package has only the File row.
            Assert.Equal(new[] { "File", "possible.zip", "", "", "" }, possibleErrors[0]);
            Assert.Equal(new[] { "1", "P002", "Possible Error", "The instance document has no \"Unique Entity Number\".", "Is the UEN of the company reported?" }, possibleErrors[1]);
            Assert.Equal("F002", fatalErrors[1][1]);
            Assert.Contains(Globals.dicValidationResults.Values, result => result.ErrorType == "Possible Errors");
        }

        [Fact]
        public void AJobThatThrowsReachesWhoRanTheProgressForm()
        {
            Exception error = null;
            // The job runs inside RunProgressForm, and its exception must come back out of that
            // call; GetBaseException strips any wrapper around it.
            TestSupport.RunUi(() => error = Record.Exception(() =>
                new ProgressForm(() => { throw new InvalidDataException("bad package"); }, "Multi Upload Tool", "Validating Files", "Please wait.", "Uploading").RunProgressForm()));
            // Mono's Control.Invoke wraps the job's exception in a TargetInvocationException.
            Assert.IsType<InvalidDataException>(error.GetBaseException());
        }

        [Fact]
        public void FailingCallIsMadeAgainThenShown()
        {
            // An unknown token makes the upload call fail, and RetryCount 2 allows two more
            // attempts, so the log should hold three CallWithRetry entries. Today's log is deleted
            // first so only this test's entries are counted.
            Globals.sessionToken.SessionToken = "unknown";
            Globals.RetryCount = 2;
            string log = Constant.LogPath + string.Format("EX-{0:yyyy-MM-dd}.txt", DateTime.Now);
            File.Delete(log);
            List<string[]> files = null;
            List<string> dialogs = TestSupport.RunUi(() =>
            {
                MultiUpload form = OpenWith(Clean);
                Click(form, "btnUpload");
                files = TestSupport.Cells(TestSupport.Find<DataGridView>(form, "dgvFiles"));
                form.Close();
            });
            Assert.Equal(3, Regex.Matches(File.ReadAllText(log), "Method Name: CallWithRetry").Count);
            Assert.Equal(new[] { "MiriNia Multi Upload Tool|" }, dialogs);
            // After the last attempt fails, one dialog is shown and the row's outcome stays empty.
            Assert.Equal("", files[0][5]);
        }

        [Fact]
        public void SearchHidesRowsThatDoNotMatchAndAnEmptySearchShowsThemAll()
        {
            List<string[]> found = null, notFound = null, all = null;
            TestSupport.RunUi(() =>
            {
                MultiUpload form = uploaded;
                Select(form, 3);
                DataGridView errors = TestSupport.Find<DataGridView>(form, "dgvErrors");
                TextBox search = TestSupport.Find<TextBox>(form, "txtSearch");
                search.Text = "entity number";
                Click(form, "btnSearch");
                found = TestSupport.Cells(errors, true);
                search.Text = "zzz";
                Click(form, "btnSearch");
                notFound = TestSupport.Cells(errors, true);
                search.Text = "";
                Click(form, "btnSearch");
                all = TestSupport.Cells(errors, true);
            });
            // Only P002 mentions the entity number. The File row stays visible whatever is
            // searched, so a search with no match still leaves one row, and an empty search shows
            // all four.
            Assert.Equal(new[] { "File", "P002" }, found.Select(row => row[0] == "File" ? "File" : row[1]));
            Assert.Single(notFound);
            Assert.Equal(4, all.Count);
        }

        [Fact]
        public void AcknowledgeFilesTheSelectedPackageAndShowsTheReceipt()
        {
            List<string> dialogs = TestSupport.RunUi(() =>
            {
                // Row 1 is the JSON package with possible errors. Acknowledging it should give 109
                // and a receipt dialog with its company details and the CorpPassID as uploader.
                Select(uploaded, 1);
                Click(uploaded, "btnAcknowledge");
            });
            Assert.Single(dialogs);
            Assert.StartsWith("API-109|Upload Result|The file has been filed with its possible errors acknowledged.|", dialogs[0]);
            Assert.Contains("|Company Name|Beta Holdings|Financial Period End|2025-06-30|Serial No|", dialogs[0]);
            Assert.EndsWith("|Name of Uploader|BFX_MUT", dialogs[0]);
        }
    }

    public class ReceiptAndSearchRuleTests
    {
        [Fact]
        public void ReceiptRowsShowOnlyForAFiledPackage()
        {
            // The UEN sits in brackets inside CompanyName, and the receipt is expected to show the
            // name without it.
            CompanyDetails company = new CompanyDetails { CompanyUEN = "201912345A", CompanyName = "Acme (201912345A)" };
            List<string> dialogs = TestSupport.RunUi(() =>
            {
                // Dialogs are captured in this order: 108 and 107 with the last argument true,
                // then 109 with false.
                foreach (int code in new[] { 108, 107 })
                    using (UploadComWin receipt = new UploadComWin(new ReturnAckPossibleErrors { ReturnCode = code, FileCheckSum = "000007" }, company, true))
                        receipt.ShowDialog();
                using (UploadComWin receipt = new UploadComWin(new ReturnAckPossibleErrors { ReturnCode = 109 }, company, false))
                    receipt.ShowDialog();
            });
            // Each receipt row has two cells, so halving the count of title-plus-cell parts with
            // integer division gives the row count: seven rows make 1 + 14 = 15 parts, and 15 / 2
            // = 7. Only the 108 receipt gets seven rows, including company and serial number; 107,
            // and 109 with false, get four.
            Assert.Equal(7, dialogs[0].Split('|').Length / 2);
            Assert.Contains("|Company Name|Acme |", dialogs[0]);
            Assert.Contains("|Serial No|000007|", dialogs[0]);
            Assert.Equal(4, dialogs[1].Split('|').Length / 2);
            Assert.Equal(4, dialogs[2].Split('|').Length / 2);
        }

        [Fact]
        public void SearchTermsJoinedByPlusMustAllMatchAndQuotesMatchWholeCells()
        {
            // Controls are made on the tests' UI thread only.
            TestSupport.RunUi(() =>
            {
                DataGridView grid = new DataGridView { AllowUserToAddRows = false };
                grid.Columns.Add("No", "No");
                grid.Columns.Add("Text", "Text");
                grid.Columns.Add("Type", "Type");
                grid.Rows.Add("File", "name.zip", "");
                grid.Rows.Add("1", "tax amount", "Possible");
                grid.Rows.Add("2", "tax", "Fatal");
                grid.Rows.Add("3", "amount", "Possible Error");
                TextSearch search = new TextSearch();
                // Terms joined by + must all appear in the same row. An unquoted term matches part
                // of a cell whatever its case, so "possible" finds rows 1 and 3. A quoted term
                // must equal a whole cell, so "Possible" skips "Possible Error" and "tax" skips
                // "tax amount". The File row at index 0 is never returned, so "name" finds
                // nothing.
                Assert.Equal(new[] { 1 }, search.Search("tax + amount", grid).Keys.Select(row => row.Index));
                Assert.Equal(new[] { 1, 3 }, search.Search("possible", grid).Keys.Select(row => row.Index));
                Assert.Equal(new[] { 1 }, search.Search("\"Possible\"", grid).Keys.Select(row => row.Index));
                Assert.Equal(new[] { 2 }, search.Search("\"tax\"", grid).Keys.Select(row => row.Index));
                Assert.Empty(search.Search("name", grid));
            });
        }
    }
}
