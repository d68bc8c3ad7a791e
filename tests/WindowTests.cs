/*
 * Tests the splash control, its progress bar and the main window against the one product manager
 * that Host shares. The splash tests send progress through the product manager's
 * ProgressDispatcher and check that the labels and the SplashProgress bar follow it. The bar test
 * checks that Minimum, Maximum and Value keep each other in range. The main-window test starts the
 * component with a GUI, opens a project file, and checks the form title, its tab and the idle
 * handler. Every test uses the same static product manager, so a setting changed in a test is put
 * back in finally.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using _3S.CoDeSys.Core;
using _3S.CoDeSys.Core.Views;
using JaldeMex.ProductManager.Common.Progress;
using JaldeMex.Programming.Facade;
using Xunit;

namespace Tests
{
    public class WindowTests
    {
        /// <summary>
        /// Reports go through the shared product manager, so any splash created by any facade
        /// receives them.
        /// </summary>
        ProgressDispatcher Progress
        {
            get { return Host.ProductManager.ProgressDispatcher; }
        }

        [Fact]
        public void SplashShowsProductAndFollowsProgressUntilDisposed()
        {
            Control splash = new ComponentFacade().CreateSplashControl();
            using (var form = new Form())
            {
                form.Controls.Add(splash);
                form.Show();
                // Controls are found by name, so renaming any of them makes these lookups return
                // null and the test fail.
                Control status = splash.Controls["lblStatusInfo"];
                var bar = (SplashProgress)splash.Controls["splashProgress1"];
                Assert.Equal("Test Product", splash.Controls["lblProgramTitle"].Text);
                Assert.Equal("1.2.3", splash.Controls["lblVersionInfo"].Text);
                Assert.Equal("Logic Builder", splash.Controls["lblToolTitle"].Text);
                // Distinct child controls must not have overlapping bounds; a control paired with
                // itself is skipped by the reference check.
                foreach (Control first in splash.Controls)
                    foreach (Control second in splash.Controls)
                        Assert.True(first == second || !first.Bounds.IntersectsWith(second.Bounds), first.Name + " overlaps " + second.Name);
                // The bar stays hidden until a report with counts arrives.
                Assert.False(bar.Visible);

                // Step 2 of 5 puts the text on the status label and shows the bar with Maximum 5
                // and Value 2.
                Progress.SetProgress("Loading", 2, 5);
                Assert.Equal("Loading", status.Text);
                Assert.True(bar.Visible);
                Assert.Equal(5, bar.Maximum);
                Assert.Equal(2, bar.Value);

                // After Dispose, the splash must stop following the dispatcher, so a later report
                // leaves the status text at "Loading".
                splash.Dispose();
                Progress.SetProgress("After dispose", 1, 2);
                Assert.Equal("Loading", status.Text);
            }
        }

        [Fact]
        public void SplashHidesBarWithoutCountsAndSetsValueUpToTotal()
        {
            using (var form = new Form())
            {
                form.Controls.Add(new ComponentFacade().CreateSplashControl());
                form.Show();
                var bar = (SplashProgress)form.Controls[0].Controls["splashProgress1"];
                Progress.SetProgress("Step", 3, 10);
                // After 3 of 10, a report of 10 of 10 puts Value at the full total.
                Progress.SetProgress("Last", 10, 10);
                Assert.True(bar.Visible);
                Assert.Equal(10, bar.Value);

                // A report with no counts hides the bar but keeps Maximum at 10 from the last
                // counted report.
                Progress.SetProgress("Busy");
                Assert.False(bar.Visible);
                Assert.Equal(10, bar.Maximum);
            }
        }

        [Fact]
        public void SplashProgressKeepsMinimumValueAndMaximumInRange()
        {
            var bar = new SplashProgress();
            // Minimum cannot go below zero, so -5 becomes 0.
            bar.Minimum = -5;
            Assert.Equal(0, bar.Minimum);
            // Value is capped at Maximum, which is 100 here.
            bar.Value = 150;
            Assert.Equal(100, bar.Value);
            // A Minimum of 120 is above Maximum, so Maximum and Value are raised to 120.
            bar.Minimum = 120;
            Assert.Equal(120, bar.Maximum);
            Assert.Equal(120, bar.Value);
            // Lowering Maximum to 50 pulls Minimum and Value down to 50. A later Value of 10 is
            // below Minimum, so it is raised back to 50.
            bar.Maximum = 50;
            Assert.Equal(50, bar.Minimum);
            Assert.Equal(50, bar.Value);
            bar.Value = 10;
            Assert.Equal(50, bar.Value);
        }

        [Fact]
        public void MainFormIsMadeOnceWithVersionSuffixAndOpensTheProjectEditor()
        {
            // Both settings appear in the title, and finally clears them because the product
            // manager is shared.
            Host.ProductManager.ShowDebugGui = true;
            Host.ProductManager.EngineeringProjectVersionInformation.PrototypeLabel = "Preview";
            try
            {
                var facade = Host.StartComponent(false);
                facade.OpenCommandLineProject(Host.CreateProjectFile("Window.project"), JaldeMex.ProductManager.Common.Components.CommandLineFileType.Project);
                var gui = (JaldeMex.ProductManager.Common.Components.IToolGuiWinForms)facade.ToolGui;
                Form form = gui.GetForm();
                Assert.Same(form, gui.GetForm());
                Assert.StartsWith("Engine - 1.2.3 [DEBUG MODE ACTIVATED]", form.Text);
                Assert.EndsWith(" - Preview", form.Text);
                Assert.Same(((IFrame)form).MessageService, ((LocalToolMasterManager)facade.ToolMasterManager)._3SMessageService);

                // Showing the form opens the project in a single tab and puts the file name first
                // in the title.
                form.Show();
                Assert.Equal(1, ((TabControl)form.Controls[0]).TabCount);
                Assert.StartsWith("Window.project - 1.2.3", form.Text);

                // The last idle handler returns true normally and false while the frame's private
                // _bInDisplayContextMenu flag is set through reflection.
                Func<bool> idleHandler = Host.ProductManager.HandleOnIdleEvents.Last();
                Assert.True(idleHandler());
                typeof(Frame).GetField("_bInDisplayContextMenu", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, true);
                Assert.False(idleHandler());
                form.Close();
            }
            finally
            {
                Host.ProductManager.ShowDebugGui = false;
                Host.ProductManager.EngineeringProjectVersionInformation.PrototypeLabel = null;
            }
        }
    }
}
