using System.Drawing;
using System.Windows.Forms;
using System;

namespace JaldeMex.Programming.Facade
{

    public class SplashProgress : UserControl
    {
        private int min;
        private int val;
        private int max = 100;
        private Color barColor = System.Drawing.Color.Silver;
        private Color borderColor = System.Drawing.Color.Gray;

        /// <summary>
        /// Standard constructor
        /// </summary>
        public SplashProgress()
        {
            // UserPaint with AllPaintingInWmPaint routes all drawing through OnPaint, and
            // ResizeRedraw repaints the whole control on resize.
            SetStyle(ControlStyles.UserPaint |
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint, true);
            BackColor = Color.Transparent;
        }

        /// <summary>
        /// Override paint background to suppress background painting
        /// </summary>
        /// <param name="pevent"></param>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
        }

        /// <summary>
        /// Redraw on resize
        /// </summary>
        /// <param name="e"></param>
        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);

            // Property setters and resize may run off the UI thread during startup, so repainting
            // is marshalled through Invoke when needed.
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(this.Refresh));
                Invoke(new MethodInvoker(this.Invalidate));
            }
            else
            {
                this.Refresh();
                this.Invalidate();
            }
        }

        /// <summary>
        /// Main painting function.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;

            // calculate the progress width.
            float floatWidth = (val - min) / (max - min != 0 ? max - min : 1f);

            // get rectangle and border size
            Rectangle rcBorder = ClientRectangle;
            Rectangle rect = ClientRectangle;
            // Border rectangle is shrunk by one pixel so DrawRectangle, which draws one pixel past
            // Width and Height, stays inside the client area.
            rcBorder.Width -= 1;
            rcBorder.Height -= 1;

            // set the width of the display rect.
            rect.Width = (int)(rect.Width * floatWidth);

            // paint the background
            using (SolidBrush brushBackGround = new SolidBrush(BackColor))
            {
                // Background is painted here because OnPaintBackground is suppressed; the order
                // background, bar, border keeps the border on top.
                g.FillRectangle(brushBackGround, rcBorder);
                brushBackGround.Dispose();
            }

            // paint the display
            using (SolidBrush brushProgressDisplay = new SolidBrush(barColor))
            {
                g.FillRectangle(brushProgressDisplay, rect);
                brushProgressDisplay.Dispose();
            }

            // paint the border
            using (Pen borderPen = new Pen(borderColor))
            {
                g.DrawRectangle(borderPen, rcBorder);
                borderPen.Dispose();
            }
        }

        #region Public Members.

        /// <summary>
        /// The minimum value of the progress bar. Ensures that the progress
        /// indicator is at the minimum.
        /// </summary>
        public int Minimum
        {
            get { return min; }
            set
            {
                // Negative minimums are clamped to 0, and Maximum is raised so that min <= max
                // always holds after this setter.
                if (value < 0) min = 0; else min = value;

                if (min > max) { max = min; }

                // Keeps Value inside the new range.
                if (val < min) val = min;

                if (this.InvokeRequired)
                {
                    Invoke(new MethodInvoker(this.Refresh));
                    Invoke(new MethodInvoker(this.Invalidate));
                }
                else
                {
                    this.Refresh();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// The maximum value of the progress bar. Ensures that the progres
        /// indicator is at the maximum.
        /// </summary>
        public int Maximum
        {
            get { return max; }
            set
            {
                // Here a lower maximum pulls the minimum down with it, so min <= max also holds
                // after this setter; unlike Minimum, no clamp to 0 is applied.
                if (value < min) { min = value; }
                max = value;

                if (val > max) val = max;

                if (this.InvokeRequired)
                {
                    Invoke(new MethodInvoker(this.Refresh));
                    Invoke(new MethodInvoker(this.Invalidate));
                }
                else
                {
                    this.Refresh();
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// The current value of the progress indicator. Controls where the
        /// progress indicator is to be displayed along the minimum -> maximum
        /// scale.
        /// </summary>
        public int Value
        {
            get { return val; }
            set
            {
                // The old value is kept to work out which horizontal strip changed between the old
                // and new bar width.
                int oldValue = val;

                // Make sure that the value does not stray outside the valid range.
                if (value < min)
                    val = min;
                else if (value > max)
                    val = max;
                else
                    val = value;

                Rectangle newValueRect = ClientRectangle;
                Rectangle oldValueRect = ClientRectangle;

                // Calculate the width of the new value and old value rectangles.
                float floatWidth = (float)(val - min) / (max - min != 0 ? max - min : 1);
                newValueRect.Width = (int)(newValueRect.Width * floatWidth);
                floatWidth = (float)(oldValue - min) / (max - min != 0 ? max - min : 1);
                oldValueRect.Width = (int)(oldValueRect.Width * floatWidth);

                // Determine the rectangle we need to invalidate.
                Rectangle invalidateRect = new Rectangle();
                // The strip runs from the narrower width to the wider one. Example: widths 50 and
                // 80 give X 50, Width 30.
                if (newValueRect.Width > oldValueRect.Width)
                {
                    invalidateRect.X = oldValueRect.Size.Width;
                    invalidateRect.Width = newValueRect.Width - oldValueRect.Width;
                }
                else
                {
                    invalidateRect.X = newValueRect.Size.Width;
                    invalidateRect.Width = oldValueRect.Width - newValueRect.Width;
                }

                // The strip covers the full control height, and its Y stays 0.
                invalidateRect.Height = this.Height;

                // Off the UI thread the whole control is refreshed; only the UI thread path
                // invalidates just the strip.
                if (this.InvokeRequired)
                {
                    Invoke(new MethodInvoker(this.Refresh));
                    Invoke(new MethodInvoker(this.Invalidate));
                }
                else
                {
                    this.Refresh();
                    this.Invalidate(invalidateRect);
                }
            }
        }

        /// <summary>
        /// The color of the progress bar itself (the bar that shows the amount
        /// of progress). The color used to fill in the rectangle.
        /// </summary>
        public Color ProgressBarColor
        {
            get { return barColor; }
            set
            {
                barColor = value;
                this.Refresh();
                this.Invalidate();
            }
        }

        /// <summary>
        /// The color of the border around the control. The color used to fill
        /// in the rectangle.
        /// </summary>
        public Color BorderColor
        {
            get { return borderColor; }
            set
            {
                borderColor = value;

                if (this.InvokeRequired)
                    Invoke(new MethodInvoker(this.Invalidate));
                else
                {
                    this.Refresh();
                    this.Invalidate();
                }
            }
        }

        #endregion
    }
}
