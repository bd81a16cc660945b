/*
 * A borderless 480 by 270 splash window, kept off the taskbar and centred on screen, whose only
 * content is the LandingPage resource image stretched over its whole client area.
 */
using System;
using System.Windows.Forms;

namespace LanbeRio
{
    /// <summary>
    /// Splash shown while the session token is fetched.
    /// </summary>
    public class LandingForm : Form
    {
        private System.Windows.Forms.PictureBox picLanding;
        private System.ComponentModel.IContainer components = null;

        public LandingForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so it stays null here and only the
            // base disposal runs.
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
            this.picLanding = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picLanding)).BeginInit();
            this.SuspendLayout();
            // 
            // picLanding
            // 
            this.picLanding.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picLanding.Image = global::LanbeRio.Properties.Resources.LandingPage;
            this.picLanding.Name = "picLanding";
            this.picLanding.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picLanding.TabStop = false;
            // 
            // LandingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(480, 270);
            this.Controls.Add(this.picLanding);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "LandingForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.picLanding)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
