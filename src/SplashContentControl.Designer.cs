namespace JaldeMex.Programming.Facade
{
    partial class SplashContentControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SplashContentControl));
            this.lblStatusInfo = new System.Windows.Forms.Label();
            this.lblVersionInfo = new System.Windows.Forms.Label();
            this.splashProgress1 = new SplashProgress();
            this.lblProgramTitle = new System.Windows.Forms.Label();
            this.lblToolTitle = new System.Windows.Forms.Label();
            this.picIcon = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // lblStatusInfo
            // 
            this.lblStatusInfo.AutoEllipsis = true;
            this.lblStatusInfo.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblStatusInfo, "lblStatusInfo");
            this.lblStatusInfo.ForeColor = System.Drawing.Color.White;
            this.lblStatusInfo.Name = "lblStatusInfo";
            // 
            // lblVersionInfo
            // 
            this.lblVersionInfo.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.lblVersionInfo, "lblVersionInfo");
            this.lblVersionInfo.ForeColor = System.Drawing.Color.White;
            this.lblVersionInfo.Name = "lblVersionInfo";
            // 
            // splashProgress1
            // 
            this.splashProgress1.BackColor = System.Drawing.Color.FromArgb(0, 90, 20);
            this.splashProgress1.BorderColor = System.Drawing.Color.FromArgb(0, 90, 20);
            resources.ApplyResources(this.splashProgress1, "splashProgress1");
            this.splashProgress1.Maximum = 100;
            this.splashProgress1.Minimum = 0;
            this.splashProgress1.Name = "splashProgress1";
            this.splashProgress1.ProgressBarColor = System.Drawing.Color.FromArgb(132, 210, 0);
            this.splashProgress1.Value = 0;
            // 
            // lblProgramTitle
            // 
            resources.ApplyResources(this.lblProgramTitle, "lblProgramTitle");
            this.lblProgramTitle.AutoEllipsis = true;
            this.lblProgramTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblProgramTitle.ForeColor = System.Drawing.Color.White;
            this.lblProgramTitle.Name = "lblProgramTitle";
            // 
            // lblToolTitle
            // 
            resources.ApplyResources(this.lblToolTitle, "lblToolTitle");
            this.lblToolTitle.AutoEllipsis = true;
            this.lblToolTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblToolTitle.ForeColor = System.Drawing.Color.White;
            this.lblToolTitle.Name = "lblToolTitle";
            // 
            // picIcon
            // 
            this.picIcon.Image = global::JaldeMex.Programming.Facade.IconResources.MSD2_Icon_128x128;
            resources.ApplyResources(this.picIcon, "picIcon");
            this.picIcon.Name = "picIcon";
            this.picIcon.TabStop = false;
            // 
            // SplashContentControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = global::JaldeMex.Programming.Facade.Properties.Resources.Splashscreen_LogicBuilder;
            this.Controls.Add(this.picIcon);
            this.Controls.Add(this.lblToolTitle);
            this.Controls.Add(this.lblProgramTitle);
            this.Controls.Add(this.lblVersionInfo);
            this.Controls.Add(this.lblStatusInfo);
            this.Controls.Add(this.splashProgress1);
            this.Name = "SplashContentControl";
            resources.ApplyResources(this, "$this");
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private SplashProgress splashProgress1;
        private System.Windows.Forms.Label lblStatusInfo;
        private System.Windows.Forms.Label lblVersionInfo;
        private System.Windows.Forms.Label lblProgramTitle;
        private System.Windows.Forms.Label lblToolTitle;
        private System.Windows.Forms.PictureBox picIcon;
    }
}
