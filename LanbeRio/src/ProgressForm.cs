/*
 * Runs a job delegate behind a modal progress dialog. RunProgressForm starts a BackgroundWorkerF
 * and shows the dialog. DoWork hands the delegate back to the form's thread with Invoke, and the
 * job reports through BackgroundWorkerF.ReportProgress, which calls _bgWorker_ProgressChanged
 * directly. Until the job completes, the user cannot close the dialog. On completion the form
 * closes itself, and RunProgressForm rethrows any exception the job raised.
 */
using MiriNiaAPICalls;
using LanbeRio.Class;
using ClosedXML.Excel;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace LanbeRio
{
    /// This progress form supports multiple background thread operation starts.
    public class ProgressForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Replaced on each RunProgressForm call and null before the first one; FormClosing uses it
        /// to request cancellation.
        /// </summary>
        public BackgroundWorkerF _bgWorker;
        private object FuncData = null;
        // Derived function prototype.
        public delegate void VoidDelegate();
        public delegate void FuncDelegate(object data);

        private VoidDelegate _bgFunction;
        private FuncDelegate _bgDataFunction;

        private bool isCancel = false;
        /// <summary>
        /// While true, closing the dialog is refused unless isCancel is also set;
        /// RunWorkerCompleted clears it so its own Close succeeds.
        /// </summary>
        public bool isUICancel = true;
        // The job's exception, kept by RunWorkerCompleted for RunProgressForm to rethrow.
        private Exception bgError = null;
        /// <summary>
        /// While isCancel is false, adds the CS_NOCLOSE class style, which disables the title bar's
        /// close button.
        /// </summary>
        protected override System.Windows.Forms.CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                if (!isCancel)
                {
                    cp.ClassStyle = cp.ClassStyle | CP_NOCLOSE_BUTTON;
                }
                return cp;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Constructor
        /// </summary>
        public ProgressForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// With both flags set, a close asks the worker to cancel and lets the form close; with
        /// only isUICancel set, the close is refused.
        /// </summary>
        private void ProgressForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (isCancel && isUICancel)
            {
                _bgWorker.CancelAsync();
            }
            else if (isUICancel && !isCancel)
            {
                e.Cancel = true;
            }
        }

        private void ProgressForm_Load(object sender, EventArgs e)
        {
        }

        public void SetFormTitle(string frmTitle)
        {
            // Invoke lets a caller on another thread change the title; it needs the form's handle
            // to exist.
            this.Invoke(new Action(() =>
            {
                this.Text = frmTitle;
                this.Update();
            }));

        }

        public ProgressForm(VoidDelegate bgFunc, string frmTitle, string title, string waitMessage, string actionName)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            _bgFunction = bgFunc;
            _bgDataFunction = null;
            this.Text = frmTitle;
            // Adds a two-space indent unless the caller already did, so the indent is never
            // doubled.
            if (!title.StartsWith("  "))
            {
                title = "  " + title;
            }
            lblTitle.Text = title;
            this.Update();
            lblWaitMessage.Text = waitMessage;
            lblAction.Text = actionName;
        }

        public static ProgressForm ActiveInstance()
        {
            // Found by the Name set in InitializeComponent; null when no progress dialog is open.
            Form frm = Application.OpenForms["ProgressForm"];
            if (frm != null)
            {
                return frm as ProgressForm;
            }

            return null;
        }

        /// <summary>
        /// Run the progress window with the target function in another thread.
        /// Progress form will be modal. An exception thrown by the function is rethrown here once
        /// the form has closed.
        /// </summary>
        public void RunProgressForm()
        {
            // BackgroundWorker captures the current context in RunWorkerAsync, so installing this
            // one makes RunWorkerCompleted run back on this thread.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            _bgWorker = new BackgroundWorkerF(this);
            _bgWorker.DoWork += new DoWorkEventHandler(_bgWorker_DoWork);
            _bgWorker.RunWorkerCompleted += _bgWorker_RunWorkerCompleted;
            _bgWorker.WorkerReportsProgress = true;
            _bgWorker.WorkerSupportsCancellation = true;
            // The worker starts before ShowDialog, which blocks until the form closes; DoWork
            // waits for the handle that ShowDialog creates.
            _bgWorker.RunWorkerAsync();
            this.ShowDialog();
            // Rethrown after the dialog closes, keeping the job's original stack trace.
            if (bgError != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(bgError).Throw();
        }

        private void _bgWorker_DoWork(object sender,
                                      System.ComponentModel.DoWorkEventArgs e)
        {
            // Invoke needs a window handle, so the worker polls every 500 ms until one exists.
            if (!this.IsHandleCreated)
            {
                this.CreateControl();
                while (!this.IsHandleCreated)
                {
                    System.Threading.Thread.Sleep(500);
                }
            }

            // The data delegate is used when set; otherwise _bgFunction runs. Invoke blocks the
            // worker thread until the job returns, and an exception from the job ends up in
            // e.Error.
            if (_bgDataFunction == null)
            {
                this.Invoke(_bgFunction);
            }
            else
            {
                this.Invoke(_bgDataFunction, new object[] { FuncData });
            }
        }

        private void _bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cleared before Close so FormClosing does not refuse this close.
            isUICancel = false;
            bgError = e.Error;
            this.Close();
        }

        public void _bgWorker_ProgressChanged(object sender,
                                              ProgressChangedEventArgs e)
        {
            // Values above 100 are dropped because the bar keeps its default Maximum of 100.
            if (e.ProgressPercentage > 100)
            {
                return;
            }

            this.progressBar.Value = e.ProgressPercentage;
            this.lblValue.Text = e.ProgressPercentage.ToString() + " %";
            this.Update();
        }
        #region Win32
        private const int CP_NOCLOSE_BUTTON = 0x200;        
        #endregion
        #endregion

        private System.Windows.Forms.Label lblValue;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Label lblAction;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblWaitMessage;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblValue = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.lblAction = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblWaitMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblValue
            // 
            this.lblValue.AutoSize = true;
            this.lblValue.BackColor = System.Drawing.Color.Transparent;
            this.lblValue.Location = new System.Drawing.Point(322, 71);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(24, 13);
            this.lblValue.TabIndex = 8;
            this.lblValue.Text = "0 %";
            // 
            // progressBar
            // 
            this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar.Location = new System.Drawing.Point(12, 66);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(304, 23);
            this.progressBar.TabIndex = 6;
            // 
            // lblAction
            // 
            this.lblAction.AutoSize = true;
            this.lblAction.BackColor = System.Drawing.Color.Transparent;
            this.lblAction.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAction.Location = new System.Drawing.Point(9, 93);
            this.lblAction.Name = "lblAction";
            this.lblAction.Size = new System.Drawing.Size(170, 16);
            this.lblAction.TabIndex = 7;
            this.lblAction.Text = "Downloading Review Copy";
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.SystemColors.Control;
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(360, 38);
            this.lblTitle.TabIndex = 5;
            this.lblTitle.Text = "  Downloading Review Copy";
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblWaitMessage
            // 
            this.lblWaitMessage.AutoSize = true;
            this.lblWaitMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWaitMessage.Location = new System.Drawing.Point(10, 44);
            this.lblWaitMessage.Name = "lblWaitMessage";
            this.lblWaitMessage.Size = new System.Drawing.Size(319, 16);
            this.lblWaitMessage.TabIndex = 9;
            this.lblWaitMessage.Text = "Please wait. This might take 1-2 minutes to complete.";
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.ClientSize = new System.Drawing.Size(360, 115);
            this.Controls.Add(this.lblWaitMessage);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lblAction);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "BizFinᵡ Multi Upload Tool";
            this.FormClosing += new FormClosingEventHandler(ProgressForm_FormClosing);
            this.Load += new EventHandler(this.ProgressForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
