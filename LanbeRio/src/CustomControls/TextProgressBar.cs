/*
 * A WinForms progress bar that paints itself: a themed horizontal track, a lime-green fill sized
 * from Value, and centered text that shows either the percentage or a string set by the caller.
 * Setting DisplayStyle or CustomText invalidates the control so the next paint shows the change.
 * UpdateBarNText can be called from a worker thread because it marshals onto the UI thread.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms.VisualStyles;

namespace LanbeRio.CustomControls
{
    /// <summary>
    /// Chooses what OnPaint centers on the bar: Value followed by "%", or CustomText as it stands.
    /// </summary>
    public enum ProgressBarDisplayType
    {
        Percentage,
        CustomText
    }

    public class TextProgressBar : System.Windows.Forms.ProgressBar
    {
        private IContainer components = null;

        public ProgressBarDisplayType DisplayStyle
        {
            get { return _displayStyle; }
            set { _displayStyle = value; this.Invalidate(); }
        }
        private ProgressBarDisplayType _displayStyle;

        public string CustomText
        {
            get { return _customText; }
            set { _customText = value; this.Invalidate(); }
        }
        private string _customText;

        public TextProgressBar()
        {
            // UserPaint makes OnPaint run instead of the native progress bar drawing.
            // AllPaintingInWmPaint, together with the empty OnPaintBackground, skips the separate
            // background erase that would cause flicker.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
        }

        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        /// <summary>
        /// Invoke blocks the worker thread until the UI thread has applied the change. Update then
        /// repaints the invalidated area right away instead of waiting for the message loop. A
        /// percentage outside Minimum..Maximum makes the Value setter throw.
        /// </summary>
        public void UpdateBarNText(int percentage,string text)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() =>
                {
                    Value = percentage;
                    CustomText = text;
                    this.Update();
                }));
            }
            else
            {
                Value = percentage;
                CustomText = text;
                this.Update();
            }
        }

        /// <summary>
        /// There is no InvokeRequired check here, so this method has to be called on the UI thread.
        /// </summary>
        public void UpdateText(string text)
        {
            CustomText = text;
            this.Update();
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle rect = this.ClientRectangle;
            Graphics g = e.Graphics;
            // If visual styles are unavailable, DrawHorizontalBar throws; the empty catch lets the
            // fill and the text still be drawn without the track.
            try
            {
                //Background
                ProgressBarRenderer.DrawHorizontalBar(g, rect);

            }
            catch { }

            // Shrinks the area by 3 px on every side. The fill and the text positions below are
            // based on this inset rectangle.
            rect.Inflate(-3, -3);
            // The fill width assumes Maximum is 100. For an inset width of 194 and Value 40, the
            // width is 40*194/100 = 77 (integer division) plus 10. The fill starts 5 px left of
            // the inset edge, so it reaches into the border.
            if (Value > 0)
            {
                // As we doing this ourselves we need to draw the chunks on the progress bar
                Rectangle clip = new Rectangle(rect.X - 5, rect.Y - 5, Value * rect.Width / 100 + 10, rect.Height + 10);
                g.FillRectangle(Brushes.LimeGreen, clip);

            }

            // Set the Display text (Either a % amount or our custom text
            string text = DisplayStyle == ProgressBarDisplayType.Percentage ? Value.ToString() + '%' : CustomText;

            using (Font f = new Font(FontFamily.GenericSansSerif, 10))
            {
                // The text is centered using the inset rectangle's size but measured from the
                // client origin. For a 200 px wide bar, the inset width is 194; with 40 px of
                // text, x = 97 - 20 = 77.
                SizeF len = g.MeasureString(text, f);
                // Calculate the location of the text (the middle of progress bar)
                Point location = new Point(Convert.ToInt32((rect.Width / 2) - (len.Width / 2)), Convert.ToInt32((rect.Height / 2) - (len.Height / 2)));
                // Draw the custom text
                g.DrawString(text, f, Brushes.Black, location);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
