/*
 * Lists the zip packages the user chooses. Each grid row's Tag holds a FileRow that carries that
 * package through upload, result and acknowledgement. Upload sends every listed file in one bulk
 * call. It pairs each returned file with its row by name and checksum, waits, then fetches a
 * validation result per uploaded file, retrying calls that return a failure code. Selecting a row
 * fills the error grid from that row's result, and the search hides error rows. Acknowledge sends
 * the selected validated file and shows the reply in UploadComWin. Every service call runs on the
 * thread pool while this window keeps processing messages.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using LanbeRio.Class;
using LanbeRio.Classes;
using LanbeRio.CustomControls;
using MiriNiaAPICalls;

namespace LanbeRio
{
    /// <summary>
    /// Main window: lists the chosen packages, uploads them for validation, shows each file's
    /// result and rule errors, and files a validated package once the user acknowledges it.
    /// </summary>
    public class MultiUpload : Form
    {
        /// <summary>
        /// One listed package, kept in its row's Tag.
        /// </summary>
        private class FileRow
        {
            /// <summary>
            /// The request's file name and checksum are also the keys used to pair a returned file
            /// with this row.
            /// </summary>
            public RequestFile RequestFile;
            public CompanyDetails CompanyDetails;
            /// <summary>
            /// Copied from the bulk upload's reply, so every file of one upload shares it; result
            /// and acknowledge requests both need it.
            /// </summary>
            public string ValidationKey;
            /// <summary>
            /// Cleared only after an upload call succeeds. A row that no returned file claims stays
            /// null and is not queried for a result.
            /// </summary>
            public ReturnFile UploadedFile;
            /// <summary>
            /// Non-null only when GetValidationResult returned no failure code. This is what counts
            /// a row as validated and what ShowErrors and acknowledge require.
            /// </summary>
            public ReturnValidationResult ValidationResult;
        }

        // Return codes of the Calls class that mean the call failed and may be made again.
        private static readonly int[] failureCodes = { 401, 103, 501, 502, 503, 504 };

        private System.Windows.Forms.DataGridView dgvFiles;
        private System.Windows.Forms.DataGridView dgvErrors;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Button btnUpload;
        private System.Windows.Forms.Button btnAcknowledge;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.TextBox txtSearch;
        private LanbeRio.CustomControls.TextProgressBar pbValidated;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The date goes into the file name when the form is built, so a form left open past
        /// midnight keeps writing to the earlier day's log.
        /// </summary>
        private LogHelper logHelper = new LogHelper(Constant.LogPath + string.Format("EX-{0:yyyy-MM-dd}.txt", DateTime.Now));
        /// <summary>
        /// Loaded the first time an error file must be shown, then reused for every file.
        /// </summary>
        private List<RuleErrorMesg> lstRuleErrorMesg = null;
        /// <summary>
        /// Replaced on each upload click; UploadForValidation reports progress through it, so it
        /// must be set before that method runs.
        /// </summary>
        private ProgressForm progressForm = null;

        public MultiUpload()
        {
            InitializeComponent();
            // With no rows, the total == 0 guard puts the bar at 0 and the text reads "0 of 0
            // files validated".
            UpdateValidatedCount();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Multiselect = true;
                dialog.Filter = "Zip files (*.zip)|*.zip";
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    AddFiles(dialog.FileNames);
            }
        }

        /// <summary>
        /// Lists each valid package; the others are left out, with one message for the lot.
        /// </summary>
        internal void AddFiles(string[] filePaths)
        {
            // Rejections are only noted, so one message covers all of them after the loop.
            bool isAnyInvalid = false;
            foreach (string filePath in filePaths)
            {
                byte[] fileBytes = File.ReadAllBytes(filePath);
                // A file is rejected when UnZipFiles returns false, when it is larger than
                // MaxFileSizeForUpload bytes, or when the grid is already full. A file exactly at
                // the size limit passes. The row count grows inside this loop, so with a limit of
                // 5, 4 rows listed and 3 files chosen, only the first is added.
                if (!ExtensionMethods.UnZipFiles(fileBytes) || fileBytes.Length > Globals.sessionToken.MaxFileSizeForUpload
                    || dgvFiles.Rows.Count >= Globals.sessionToken.MaxNoOfFilesForMultiUpload)
                {
                    isAnyInvalid = true;
                    continue;
                }
                FileRow fileRow = new FileRow();
                // The checksum is computed once here and reused by the upload, result and
                // acknowledge requests.
                fileRow.RequestFile = new RequestFile { OriginalFileName = Path.GetFileName(filePath), FileCheckSum = GetCheckSum(fileBytes), FileBytes = fileBytes };
                fileRow.CompanyDetails = new ValidationWindowHelper().UnZipFilesAndLoadCompanyDetails(fileBytes);
                // The values fill the first five columns in order. Validation Result and
                // Description stay empty until an upload.
                int index = dgvFiles.Rows.Add(fileRow.RequestFile.OriginalFileName, fileRow.CompanyDetails.CompanyUEN, fileRow.CompanyDetails.CompanyName,
                    fileRow.CompanyDetails.PeriodEnd, fileRow.CompanyDetails.FilingType);
                // Every row must carry a FileRow, since UploadForValidation and
                // UpdateValidatedCount cast Tag without a check.
                dgvFiles.Rows[index].Tag = fileRow;
            }
            UpdateValidatedCount();
            if (isAnyInvalid)
                MsgBox.Show(MessageResource.MUT_01_EM_002, MessageBoxIcon.Error);
        }

        private static string GetCheckSum(byte[] fileBytes)
        {
            // Lowercase hex, two characters per byte ("x2"), so byte 0x0A becomes "0a" and the
            // whole hash is 64 characters.
            using (SHA256 sha256 = SHA256.Create())
                return string.Concat(sha256.ComputeHash(fileBytes).Select(b => b.ToString("x2")));
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // A removed row takes its FileRow and result with it. Globals.dicValidationResults is
            // not touched here.
            foreach (DataGridViewRow row in dgvFiles.SelectedRows)
                dgvFiles.Rows.Remove(row);
            UpdateValidatedCount();
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            // An empty list shows a message and no progress form is opened.
            if (dgvFiles.Rows.Count == 0)
            {
                MsgBox.Show(MessageResource.MUT_01_EM_001, MessageBoxIcon.Error);
                return;
            }
            progressForm = new ProgressForm(UploadForValidation, "Multi Upload Tool", "Validating Files", "Please wait. This might take 1-2 minutes to complete.", "Uploading files for validation");
            progressForm.RunProgressForm();
        }

        /// <summary>
        /// Uploads every listed package in one call, then fetches each file's validation result.
        /// </summary>
        private void UploadForValidation()
        {
            RequestMultiUploadFile reqUpload = new RequestMultiUploadFile
            {
                IsBulkUpload = true,
                SessionToken = Globals.sessionToken.SessionToken,
                Email = Globals.Email,
                SenderPlaceholder = Globals.reqSession.SenderPlaceholder,
                Placeholder1 = Globals.reqSession.Placeholder1,
                Placeholder2 = Globals.reqSession.Placeholder2
            };
            // A snapshot of the rows in grid order. Result pairing and fetching use this list, not
            // the grid.
            List<FileRow> fileRows = dgvFiles.Rows.Cast<DataGridViewRow>().Select(row => (FileRow)row.Tag).ToList();
            reqUpload.lstFiles.AddRange(fileRows.Select(fileRow => fileRow.RequestFile));

            logHelper.WriteException(logHelper.GenerateLogFromObject(reqUpload, "MultiUploadFileForValidation", "Request parameter"), "UploadForValidation()");
            ReturnMultiUploadFile retUpload = CallWithRetry(() => Calls.Upload(reqUpload), result => result.ReturnCode, result => result.ErrorDescription);
            logHelper.WriteException(logHelper.GenerateLogFromObject(retUpload, "MultiUploadFileForValidation", "Return parameter"), "UploadForValidation()");
            // On a failed upload the message has already been shown. The rows keep their earlier
            // links and results, and the count is not refreshed.
            if (failureCodes.Contains(retUpload.ReturnCode))
                return;
            // The upload counts as the first 20%; result fetches share the remaining 80.
            progressForm._bgWorker.ReportProgress(20.0);

            // Clearing the old links means each returned file can only claim a row still unpaired.
            // It also means rows not returned this time no longer count as validated.
            foreach (FileRow fileRow in fileRows)
            {
                fileRow.UploadedFile = null;
                fileRow.ValidationResult = null;
            }
            foreach (ReturnFile retFile in retUpload.lstFiles)
            {
                logHelper.WriteException(logHelper.GenerateLogFromObject(retFile, "MultiUploadFileForValidation", "Return file"), "UploadForValidation()");
                // This takes the first unpaired row with the same name and checksum. If the same
                // package is listed twice, the two returned copies claim the two rows in order. A
                // returned file that matches no row is skipped.
                FileRow fileRow = fileRows.FirstOrDefault(row => row.UploadedFile == null && row.RequestFile.OriginalFileName == retFile.OriginalFileName && row.RequestFile.FileCheckSum == retFile.FileCheckSum);
                if (fileRow == null)
                    continue;
                fileRow.ValidationKey = retUpload.ValidationKey;
                fileRow.UploadedFile = retFile;
                // The result cell is blanked and the upload's description is shown, which is all a
                // row that was not uploaded will display.
                SetResultCells(fileRow, string.Empty, retFile.ErrorDescription);
            }

            // Waits before the first result request; Wait keeps the window processing messages
            // meanwhile.
            Wait(Globals.ValidationResultDelayInterval);
            // Only rows that are paired and marked IsUploaded are queried; the rest keep the
            // upload description.
            List<FileRow> uploadedRows = fileRows.Where(row => row.UploadedFile != null && row.UploadedFile.IsUploaded).ToList();
            for (int i = 0; i < uploadedRows.Count; i++)
            {
                FileRow fileRow = uploadedRows[i];
                RequestValidationResult reqResult = new RequestValidationResult
                {
                    SessionToken = Globals.sessionToken.SessionToken,
                    ValidationKey = fileRow.ValidationKey,
                    InstanceFileName = fileRow.UploadedFile.InstanceFileName,
                    FileCheckSum = fileRow.RequestFile.FileCheckSum,
                    SenderPlaceholder = Globals.reqSession.SenderPlaceholder,
                    Placeholder1 = Globals.reqSession.Placeholder1,
                    Placeholder2 = Globals.reqSession.Placeholder2
                };
                logHelper.WriteException(logHelper.GenerateLogFromObject(reqResult, "GetValidationResult", "Request parameter"), "UploadForValidation()");
                ReturnValidationResult retResult = CallWithRetry(() => Calls.GetValidationResult(reqResult), result => result.ReturnCode, result => result.ErrorDescription);
                logHelper.WriteException(logHelper.GenerateLogFromObject(retResult, "GetValidationResult", "Return parameter"), "UploadForValidation()");
                // A failure code leaves ValidationResult null, so the row is not counted as
                // validated, but its cells still show what was returned.
                if (!failureCodes.Contains(retResult.ReturnCode))
                {
                    fileRow.ValidationResult = retResult;
                    // Keyed by instance file name, so validating the same instance again
                    // overwrites the earlier entry.
                    Globals.dicValidationResults[reqResult.InstanceFileName] = retResult;
                }
                SetResultCells(fileRow, retResult.ErrorType, retResult.ErrorDescription);
                // With 4 rows, progress goes 40, 60, 80, 100. With 3 rows it goes about 46.7,
                // 73.3, 100.
                progressForm._bgWorker.ReportProgress(20.0 + 80.0 * (i + 1) / uploadedRows.Count);
            }
            UpdateValidatedCount();
            ShowErrors();
        }

        /// <summary>
        /// Makes a call, and again up to Globals.RetryCount times while it fails; a call still
        /// failing shows its description.
        /// </summary>
        private T CallWithRetry<T>(Func<Task<T>> call, Func<T, int> returnCode, Func<T, string> errorDescription)
        {
            // This makes one call, then at most RetryCount more. With RetryCount 3 and a steady
            // 503, there are 4 calls, 3 waits of DelayInterval, 4 log lines and one message. A
            // RetryCount of 0 or less means a single call.
            T result = RunCall(call);
            for (int retry = 0; retry < Globals.RetryCount && failureCodes.Contains(returnCode(result)); retry++)
            {
                logHelper.WriteException(errorDescription(result), "CallWithRetry()");
                Wait(Globals.DelayInterval);
                result = RunCall(call);
            }
            if (failureCodes.Contains(returnCode(result)))
            {
                logHelper.WriteException(errorDescription(result), "CallWithRetry()");
                MsgBox.Show(errorDescription(result), MessageBoxIcon.Error);
            }
            // The last result is returned even when it failed; callers check failureCodes
            // themselves.
            return result;
        }

        /// <summary>
        /// Runs the call on the thread pool and keeps the window painting until it ends.
        /// </summary>
        private static T RunCall<T>(Func<Task<T>> call)
        {
            // Task.Run unwraps the returned task. The loop polls every 50 ms and calls DoEvents,
            // so clicks and other events can be handled while a call is pending.
            Task<T> task = Task.Run(call);
            while (!task.IsCompleted)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            // A faulted call rethrows here as an AggregateException.
            return task.Result;
        }

        private static void Wait(int milliseconds)
        {
            // Task.Delay is turned into a Task<bool> so it fits RunCall. Polling in 50 ms steps
            // can stretch the wait by up to about 50 ms.
            RunCall(() => Task.Delay(milliseconds).ContinueWith(task => true));
        }

        private void SetResultCells(FileRow fileRow, string validationResult, string description)
        {
            // Finds the row by reference to its FileRow. First throws if no row holds it, so the
            // row must still be listed.
            DataGridViewRow row = dgvFiles.Rows.Cast<DataGridViewRow>().First(r => r.Tag == fileRow);
            row.Cells["colValidationResult"].Value = validationResult;
            row.Cells["colDescription"].Value = description;
        }

        private void UpdateValidatedCount()
        {
            int total = dgvFiles.Rows.Count;
            int validated = dgvFiles.Rows.Cast<DataGridViewRow>().Count(row => ((FileRow)row.Tag).ValidationResult != null);
            // Integer division rounds down, so 2 of 3 validated gives 66.
            pbValidated.UpdateBarNText(total == 0 ? 0 : validated * 100 / total, string.Format("{0} of {1} files validated", validated, total));
        }

        private FileRow SelectedFileRow()
        {
            // With several rows selected, only one of them is used.
            return dgvFiles.SelectedRows.Count == 0 ? null : (FileRow)dgvFiles.SelectedRows[0].Tag;
        }

        private void dgvFiles_SelectionChanged(object sender, EventArgs e)
        {
            ShowErrors();
        }

        /// <summary>
        /// Fills the error grid for the selected file: row 0 names the file, then one row per rule
        /// that its result lists.
        /// </summary>
        private void ShowErrors()
        {
            // Cleared first, so a deselected or unvalidated file leaves the grid empty.
            dgvErrors.Rows.Clear();
            FileRow fileRow = SelectedFileRow();
            if (fileRow == null || fileRow.ValidationResult == null)
                return;
            // This row puts the file name under Rule ID. The search loop starts after it, so it is
            // never hidden.
            dgvErrors.Rows.Add("File", fileRow.RequestFile.OriginalFileName);
            // With a null or empty error file, only the File row is shown.
            if (fileRow.ValidationResult.ErrorFile == null || fileRow.ValidationResult.ErrorFile.Length == 0)
                return;
            if (lstRuleErrorMesg == null)
                lstRuleErrorMesg = new ValidationWindowHelper().GetRuleErrorMesgFromXML();
            int number = 0;
            // Every RuleErrorMesg element anywhere in the XML gives a row, numbered from 1 in
            // document order.
            foreach (XElement xRuleError in XDocument.Load(new MemoryStream(fileRow.ValidationResult.ErrorFile)).Descendants("RuleErrorMesg"))
            {
                string ruleId = (string)xRuleError.Attribute("RuleId");
                // An unknown rule id still gets a row, with only its id set.
                RuleErrorMesg ruleErrorMesg = lstRuleErrorMesg.FirstOrDefault(rule => rule.RuleId == ruleId) ?? new RuleErrorMesg { DispRuleId = ruleId };
                dgvErrors.Rows.Add((++number).ToString(), ruleErrorMesg.DispRuleId, ruleErrorMesg.ErrorType, ruleErrorMesg.ErrorMesg, ruleErrorMesg.ErrorQuest);
            }
        }

        /// <summary>
        /// Hides the error rows that the search does not return; an empty search shows them all.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            // Cleared before hiding rows, so the current cell is not left on a row this loop
            // hides.
            dgvErrors.CurrentCell = null;
            // Whitespace-only text counts as empty and shows every row. Other text is passed
            // untrimmed, and the rows in the result are the matches.
            Dictionary<DataGridViewRow, List<int>> srchRes = string.IsNullOrEmpty(txtSearch.Text.Trim()) ? null : new TextSearch().Search(txtSearch.Text, dgvErrors);
            for (int row = 1; row < dgvErrors.Rows.Count; row++)
                dgvErrors.Rows[row].Visible = srchRes == null || srchRes.ContainsKey(dgvErrors.Rows[row]);
        }

        private void btnAcknowledge_Click(object sender, EventArgs e)
        {
            FileRow fileRow = SelectedFileRow();
            // Only a selected, validated file goes on. A result is only ever stored on rows that
            // are paired with an uploaded file, so UploadedFile is set below.
            if (fileRow == null || fileRow.ValidationResult == null)
                return;
            RequestAckPossibleErrors reqAck = new RequestAckPossibleErrors
            {
                SessionToken = Globals.sessionToken.SessionToken,
                ValidationKey = fileRow.ValidationKey,
                InstanceFileName = fileRow.UploadedFile.InstanceFileName,
                FileCheckSum = fileRow.RequestFile.FileCheckSum,
                Email = Globals.Email,
                CorpPassID = Globals.reqSession.CorpPassID,
                SenderPlaceholder = Globals.reqSession.SenderPlaceholder,
                Placeholder1 = Globals.reqSession.Placeholder1,
                Placeholder2 = Globals.reqSession.Placeholder2
            };
            logHelper.WriteException(logHelper.GenerateLogFromObject(reqAck, "AcknowledgePossibleErrors", "Request parameter"), "btnAcknowledge_Click()");
            // This call has no retries and no return-code check here. The reply goes to
            // UploadComWin as it is, with the row's company details and its IsUploaded flag.
            ReturnAckPossibleErrors retAck = RunCall(() => Calls.AcknowledgePossibleErrors(reqAck));
            logHelper.WriteException(logHelper.GenerateLogFromObject(retAck, "AcknowledgePossibleErrors", "Return parameter"), "btnAcknowledge_Click()");
            using (UploadComWin uploadComWin = new UploadComWin(retAck, fileRow.CompanyDetails, fileRow.UploadedFile.IsUploaded))
                uploadComWin.ShowDialog(this);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgvFiles = new System.Windows.Forms.DataGridView();
            this.dgvErrors = new System.Windows.Forms.DataGridView();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.btnUpload = new System.Windows.Forms.Button();
            this.btnAcknowledge = new System.Windows.Forms.Button();
            this.btnSearch = new System.Windows.Forms.Button();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.pbValidated = new LanbeRio.CustomControls.TextProgressBar();
            ((System.ComponentModel.ISupportInitialize)(this.dgvFiles)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvErrors)).BeginInit();
            this.SuspendLayout();
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(12, 12);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(120, 30);
            this.btnAdd.TabIndex = 0;
            this.btnAdd.Text = "Add Files";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(138, 12);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(120, 30);
            this.btnRemove.TabIndex = 1;
            this.btnRemove.Text = "Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnUpload
            // 
            this.btnUpload.Location = new System.Drawing.Point(264, 12);
            this.btnUpload.Name = "btnUpload";
            this.btnUpload.Size = new System.Drawing.Size(160, 30);
            this.btnUpload.TabIndex = 2;
            this.btnUpload.Text = "Upload for Validation";
            this.btnUpload.Click += new System.EventHandler(this.btnUpload_Click);
            // 
            // btnAcknowledge
            // 
            this.btnAcknowledge.Location = new System.Drawing.Point(430, 12);
            this.btnAcknowledge.Name = "btnAcknowledge";
            this.btnAcknowledge.Size = new System.Drawing.Size(160, 30);
            this.btnAcknowledge.TabIndex = 3;
            this.btnAcknowledge.Text = "Acknowledge and File";
            this.btnAcknowledge.Click += new System.EventHandler(this.btnAcknowledge_Click);
            // 
            // dgvFiles
            // 
            this.dgvFiles.AllowUserToAddRows = false;
            this.dgvFiles.AllowUserToDeleteRows = false;
            this.dgvFiles.BackgroundColor = System.Drawing.Color.White;
            this.dgvFiles.Columns.Add("colFileName", "File Name");
            this.dgvFiles.Columns.Add("colCompanyUEN", "Company UEN");
            this.dgvFiles.Columns.Add("colCompanyName", "Company Name");
            this.dgvFiles.Columns.Add("colPeriodEnd", "Financial Period End");
            this.dgvFiles.Columns.Add("colFilingType", "Filing Type");
            this.dgvFiles.Columns.Add("colValidationResult", "Validation Result");
            this.dgvFiles.Columns.Add("colDescription", "Description");
            this.dgvFiles.Location = new System.Drawing.Point(12, 48);
            this.dgvFiles.MultiSelect = true;
            this.dgvFiles.Name = "dgvFiles";
            this.dgvFiles.ReadOnly = true;
            this.dgvFiles.RowHeadersVisible = false;
            this.dgvFiles.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvFiles.Size = new System.Drawing.Size(960, 220);
            this.dgvFiles.TabIndex = 4;
            this.dgvFiles.SelectionChanged += new System.EventHandler(this.dgvFiles_SelectionChanged);
            // 
            // pbValidated
            // 
            this.pbValidated.DisplayStyle = LanbeRio.CustomControls.ProgressBarDisplayType.CustomText;
            this.pbValidated.Location = new System.Drawing.Point(12, 274);
            this.pbValidated.Name = "pbValidated";
            this.pbValidated.Size = new System.Drawing.Size(960, 26);
            this.pbValidated.TabIndex = 5;
            // 
            // txtSearch
            // 
            this.txtSearch.Location = new System.Drawing.Point(12, 310);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(400, 20);
            this.txtSearch.TabIndex = 6;
            // 
            // btnSearch
            // 
            this.btnSearch.Location = new System.Drawing.Point(418, 306);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new System.Drawing.Size(100, 28);
            this.btnSearch.TabIndex = 7;
            this.btnSearch.Text = "Search";
            this.btnSearch.Click += new System.EventHandler(this.btnSearch_Click);
            // 
            // dgvErrors
            // 
            this.dgvErrors.AllowUserToAddRows = false;
            this.dgvErrors.AllowUserToDeleteRows = false;
            this.dgvErrors.BackgroundColor = System.Drawing.Color.White;
            this.dgvErrors.Columns.Add("colNo", "No.");
            this.dgvErrors.Columns.Add("colRuleId", "Rule ID");
            this.dgvErrors.Columns.Add("colErrorType", "Error Type");
            this.dgvErrors.Columns.Add("colErrorMesg", "Error Message");
            this.dgvErrors.Columns.Add("colErrorQuest", "Question");
            this.dgvErrors.Columns["colErrorMesg"].Width = 380;
            this.dgvErrors.Columns["colErrorQuest"].Width = 280;
            this.dgvErrors.Location = new System.Drawing.Point(12, 340);
            this.dgvErrors.Name = "dgvErrors";
            this.dgvErrors.ReadOnly = true;
            this.dgvErrors.RowHeadersVisible = false;
            this.dgvErrors.Size = new System.Drawing.Size(960, 250);
            this.dgvErrors.TabIndex = 8;
            // 
            // MultiUpload
            // 
            this.AcceptButton = this.btnSearch;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 602);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnUpload);
            this.Controls.Add(this.btnAcknowledge);
            this.Controls.Add(this.dgvFiles);
            this.Controls.Add(this.pbValidated);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.dgvErrors);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MultiUpload";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MiriNia Multi Upload Tool";
            ((System.ComponentModel.ISupportInitialize)(this.dgvFiles)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvErrors)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
