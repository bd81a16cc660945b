/*
 * Shows the outcome of an upload for one company as a read-only grid of label/value rows. The
 * constructor builds a one-row DataTable with the result text, UEN, name and period end, and
 * resizes the form to match. When return code 108 or 109 follows an upload, it also adds the
 * serial number, upload time and uploader. FlipDataTable turns each column into a row before
 * binding, and the copy button writes those rows to the clipboard.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace LanbeRio
{
    public class UploadComWin : Form
    {
        private System.Windows.Forms.DataGridView dgcomfmsg;
        private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.Label lblTip;
        private System.ComponentModel.IContainer components = null;

        public UploadComWin()
        {
            InitializeComponent();            
        }

        public UploadComWin(MiriNiaAPICalls.ReturnAckPossibleErrors retAckPossibleErrors, Class.CompanyDetails CompanyDetails, bool isUploaded)
        {
            InitializeComponent();
            this.Text ="API-"+ retAckPossibleErrors.ReturnCode;            
            DataTable table = new DataTable();
            table.Columns.Add("Upload Result");            
            table.Columns.Add("Company UEN");
            table.Columns.Add("Company Name");
            table.Columns.Add("Financial Period End");
            // Codes 108 and 109 after an upload add three columns and a taller layout. The same
            // test further down must stay in step with this one, since setting a value for a
            // column the table lacks throws.
            if (isUploaded && (retAckPossibleErrors.ReturnCode.Equals(108) || retAckPossibleErrors.ReturnCode.Equals(109)))
            {
                
                table.Columns.Add("Serial No");
                table.Columns.Add("Date/Time of Upload");
                table.Columns.Add("Name of Uploader");
                this.Size = new System.Drawing.Size(611, 345);
                dgcomfmsg.Size = new System.Drawing.Size(571, 203);
                lblTip.Location = new System.Drawing.Point(10, 223);
                btnCopy.Location = new System.Drawing.Point(222, 264);
            }
            else
            {
                this.Size = new System.Drawing.Size(611, 286);
                dgcomfmsg.Size = new System.Drawing.Size(571, 146);
                lblTip.Location = new System.Drawing.Point(10, 161);
                btnCopy.Location = new System.Drawing.Point(222, 201);
            }
            DataRow row1 = table.NewRow();
            row1["Upload Result"] = retAckPossibleErrors.ErrorDescription;            
            row1["Company UEN"] = CompanyDetails.CompanyUEN;
            // Strips the "(UEN)" part from the name: with UEN 201 and name "Name (201)", the cell
            // gets "Name " with the trailing space kept.
            row1["Company Name"] = CompanyDetails.CompanyName.Replace("(" + CompanyDetails.CompanyUEN + ")", string.Empty);
            row1["Financial Period End"] = CompanyDetails.PeriodEnd;
            if (isUploaded && (retAckPossibleErrors.ReturnCode.Equals(108) || retAckPossibleErrors.ReturnCode.Equals(109)))
            {
                row1["Serial No"] = retAckPossibleErrors.FileCheckSum;
                row1["Date/Time of Upload"] = retAckPossibleErrors.Placeholder1;
                row1["Name of Uploader"] = retAckPossibleErrors.Placeholder2;
            }
            table.Rows.Add(row1);
            
            dgcomfmsg.DefaultCellStyle.WrapMode = DataGridViewTriState.True;            
            dgcomfmsg.DataSource = table;            
            dgcomfmsg.DataSource = FlipDataTable(table);
            // After the flip, column 0 holds the field labels and column 1 the values, since the
            // table has one data row.
            dgcomfmsg.Columns[0].Width = 125;
            dgcomfmsg.Columns[1].Width = 445;
        }

        /// <summary>
        /// Transposes a table. The result has one column per original row plus one, named "0", "1"
        /// and so on, and one row per original column. Each row holds the column's name in cell 0
        /// and its value from each original row after it. The four- or seven-column, one-row table
        /// here becomes four or seven rows of two cells; with no rows, the result is a single
        /// column of names.
        /// </summary>
        public static DataTable FlipDataTable(DataTable dt)
        {
            DataTable dtNew = new DataTable();
            //Add Header Row.
            for (int i = 0; i <= dt.Rows.Count; i++)
            {
                dtNew.Columns.Add(Convert.ToString(i));
            }

            //Add Rows.
            DataRow dr;
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                dr = dtNew.NewRow();
                dr[0] = dt.Columns[i].ToString();
                for (int j = 1; j <= dt.Rows.Count; j++) dr[j] = dt.Rows[j - 1][i];
                dtNew.Rows.Add(dr);
            }

            return dtNew;
        }

        private void btnCopy_Click(object sender, EventArgs e)
        {
            string message=string.Empty;
            if (dgcomfmsg.DataSource != null)
            {
                DataTable table = (DataTable)dgcomfmsg.DataSource;
                foreach (DataRow row in table.Rows)
                {
                    // Only the first two cells are read, matching the two-column flipped table;
                    // each row becomes "label: value" on its own line.
                    message = message + Convert.ToString(row[0]) + ": " + Convert.ToString(row[1]) + System.Environment.NewLine;
                }
                // Clipboard.SetText rejects an empty string, so nothing is copied when the table
                // has no rows.
                if(!string.IsNullOrEmpty(message))
                    Clipboard.SetText(message);
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UploadComWin));
            this.dgcomfmsg = new System.Windows.Forms.DataGridView();
            this.btnCopy = new System.Windows.Forms.Button();
            this.lblTip = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dgcomfmsg)).BeginInit();
            this.SuspendLayout();
            // 
            // dgcomfmsg
            // 
            this.dgcomfmsg.AllowUserToAddRows = false;
            this.dgcomfmsg.AllowUserToDeleteRows = false;
            this.dgcomfmsg.AllowUserToResizeColumns = false;
            this.dgcomfmsg.AllowUserToResizeRows = false;
            this.dgcomfmsg.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgcomfmsg.BackgroundColor = System.Drawing.Color.White;
            this.dgcomfmsg.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgcomfmsg.ColumnHeadersVisible = false;
            this.dgcomfmsg.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgcomfmsg.Location = new System.Drawing.Point(12, 12);
            this.dgcomfmsg.Name = "dgcomfmsg";
            this.dgcomfmsg.ReadOnly = true;
            this.dgcomfmsg.RowHeadersVisible = false;
            this.dgcomfmsg.RowHeadersWidth = 10;
            this.dgcomfmsg.RowTemplate.DefaultCellStyle.Padding = new System.Windows.Forms.Padding(3);
            this.dgcomfmsg.RowTemplate.Height = 150;
            this.dgcomfmsg.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.dgcomfmsg.Size = new System.Drawing.Size(571, 203);
            this.dgcomfmsg.TabIndex = 5;
            // 
            // btnCopy
            // 
            this.btnCopy.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(110)))), ((int)(((byte)(108)))), ((int)(((byte)(108)))));
            this.btnCopy.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCopy.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold);
            this.btnCopy.ForeColor = System.Drawing.Color.White;
            this.btnCopy.Location = new System.Drawing.Point(222, 264);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(135, 30);
            this.btnCopy.TabIndex = 6;
            this.btnCopy.Text = "Copy to Clipboard";
            this.btnCopy.UseVisualStyleBackColor = false;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // lblTip
            // 
            this.lblTip.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTip.Location = new System.Drawing.Point(10, 223);
            this.lblTip.Name = "lblTip";
            this.lblTip.Size = new System.Drawing.Size(583, 33);
            this.lblTip.TabIndex = 7;
            this.lblTip.Text = "Tip: You may want to keep the above information for reference by selecting and copying (press Ctrl+C) the table and pasting (press Ctrl+V) it into a Word document or email.";
            // 
            // UploadComWin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(595, 306);
            this.Controls.Add(this.lblTip);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.dgcomfmsg);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UploadComWin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.dgcomfmsg)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
