/*
 * A splash control that shows the product name and version and follows startup progress. The
 * constructor fills the labels, hides the progress bar and subscribes to the product manager's
 * progress dispatcher. The Disposed handler removes that subscription. Progress events can come
 * from any thread, so the handler moves them to the UI thread. SetInfo then updates the bar and
 * status text and forces an immediate repaint.
 */
using System;
using System.Windows.Forms;
using JaldeMex.ProductManager.Common;
using JaldeMex.ProductManager.Common.Progress;

namespace JaldeMex.Programming.Facade
{
    public partial class SplashContentControl : UserControl
    {
        public SplashContentControl()
        {
            this.InitializeComponent();

            // Layout stays suspended while the labels change. The finally block resumes it even if
            // reading the product information throws.
            this.SuspendLayout();

            try
            {
                this.lblProgramTitle.Text = ProductManagerInstances.ProductManager.EngineeringProjectVersionInformation.InformationalProductName;
                this.lblVersionInfo.Text = ProductManagerInstances.ProductManager.EngineeringProjectVersionInformation.InformationalProductVersion;
                this.lblStatusInfo.Text = string.Empty;

                this.splashProgress1.Minimum = 0;
                this.splashProgress1.Visible = false;
            }
            finally
            {
                this.ResumeLayout();
                this.PerformLayout();
            }

            ProductManagerInstances.ProductManager.ProgressDispatcher.ProgressChanged += ProgressDispatcher_ProgressChanged;

            this.Disposed += this.SplashContentControl_Disposed;
        }

        private void SplashContentControl_Disposed(object sender, EventArgs e)
        {
            sender = null; // i.e. unused

            ProductManagerInstances.ProductManager.ProgressDispatcher.ProgressChanged -= this.ProgressDispatcher_ProgressChanged;
        }

        private void ProgressDispatcher_ProgressChanged(object sender, ProgressEventArg e)
        {
            if (this.InvokeRequired)
            {
                // Invoke is synchronous, so the thread raising the event waits until SetInfo has
                // finished on the UI thread.
                this.Invoke(new Action(() => 
                    {
                        this.SetInfo(e);
                    }));
            }
            else
            {
                this.SetInfo(e);
            }
        }

        private void SetInfo(ProgressEventArg e)
        {
            this.SuspendLayout();

            try
            {
                // Progress
                this.splashProgress1.Visible = (e.Current >= 0 && e.Total >= 0);

                // Status text
                this.lblStatusInfo.Text = e.Message;

                this.splashProgress1.Minimum = 0;

                // A negative Total keeps the previous Maximum. For example, Total -1 with Current
                // 5 hides the bar, leaves Maximum as it was and skips Value, since 5 <= -1 fails.
                if (e.Total >= 0)
                {
                    this.splashProgress1.Maximum = e.Total;
                }

                // Value is set only while Current <= Total, so it never exceeds Maximum. Current 50
                // of Total 50 fills the bar.
                if (e.Current >= 0 && e.Current <= e.Total)
                {
                    this.splashProgress1.Value = e.Current;
                }
            }
            finally
            {
                // Layout is resumed in finally, so it is never left suspended if a setter above
                // throws.
                this.ResumeLayout();
                this.PerformLayout();

                // Update progress and text to make progress visible on startup
                this.splashProgress1.Refresh();
                this.lblStatusInfo.Refresh();
            }
        }
    }
}
