/*
 * Builds a small fixed dialog in code, with a status label above a marquee progress bar. The
 * caller passes the first message to the constructor and changes it later through
 * UpdateProgressBarStatus.
 */
using System.Drawing;
using System.Windows.Forms;

namespace InstallerBuildTool
{
    /// <summary>
    /// Modeless dialog shown while a build runs: a moving bar and the current status text. It has
    /// no close button; the form closes it when the build ends.
    /// </summary>
    public class ProgressDialog : Form
    {
        private ProgressBar progressBar;
        private Label lbl_Status;

        public ProgressDialog(string message)
        {
            this.progressBar = new ProgressBar();
            this.lbl_Status = new Label();
            this.SuspendLayout();
            // 
            // progressBar
            // 
            this.progressBar.Location = new Point(12, 42);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new Size(360, 20);
            // Marquee style only animates and shows no amount done, so the bar never needs a
            // value; the label is the only part that changes.
            this.progressBar.Style = ProgressBarStyle.Marquee;
            this.progressBar.MarqueeAnimationSpeed = 30;
            // 
            // lbl_Status
            // 
            this.lbl_Status.AutoEllipsis = true;
            this.lbl_Status.Location = new Point(12, 12);
            this.lbl_Status.Name = "lbl_Status";
            this.lbl_Status.Size = new Size(360, 20);
            this.lbl_Status.Text = message;
            // 
            // ProgressDialog
            // 
            this.ClientSize = new Size(384, 88);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.lbl_Status);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "ProgressDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = CCommonConstants.strAppTitle;
            this.ResumeLayout(false);
        }

        /// <summary>
        /// This sets a control property, so like any WinForms control access it has to run on the
        /// thread that created the dialog.
        /// </summary>
        public void UpdateProgressBarStatus(string message)
        {
            lbl_Status.Text = message;
        }
    }
}
