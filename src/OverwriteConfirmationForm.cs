/*
 * Builds the overwrite question in code, with no designer file: a label holding the formatted
 * message and four buttons that AddButton places in one row. Each button's Click handler stores
 * that button's answer in confirmationType and then sets DialogResult, which closes a dialog shown
 * with ShowDialog. The caller reads ConfirmationType afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace InstallerBuildTool
{
    /// <summary>
    /// Asks whether an existing package is overwritten. Every button closes the dialog with
    /// DialogResult.Yes, since the form passes the answer on only then; the answer itself is in
    /// ConfirmationType.
    /// </summary>
    public class OverwriteConfirmationForm : Form
    {
        private Label lbl_Message;
        /// <summary>
        /// Stays None until a button is clicked, so closing the form any other way leaves
        /// ConfirmationType as None.
        /// </summary>
        private EnumConfirmationType confirmationType = EnumConfirmationType.None;

        public EnumConfirmationType ConfirmationType
        {
            get { return confirmationType; }
        }

        public OverwriteConfirmationForm()
        {
            this.lbl_Message = new Label();
            // Layout is suspended until ResumeLayout(false) at the end, so the controls added in
            // between are not laid out one at a time.
            this.SuspendLayout();
            // 
            // lbl_Message
            // 
            this.lbl_Message.Location = new Point(12, 12);
            this.lbl_Message.Name = "lbl_Message";
            this.lbl_Message.Size = new Size(400, 48);
            this.lbl_Message.Text = string.Format(CCommonConstants.ConfirmDlgMsg, CCommonConstants.ConfirmPkgName);
            this.Controls.Add(this.lbl_Message);
            // 
            // buttons, in the order Yes, Yes to All, No, No to All
            // 
            AddButton("btn_Yes", CCommonConstants.btnYes, EnumConfirmationType.Yes, 0);
            AddButton("btn_YesToAll", CCommonConstants.btnYesToAll, EnumConfirmationType.YestoAll, 1);
            AddButton("btn_No", CCommonConstants.btnNo, EnumConfirmationType.No, 2);
            AddButton("btn_NotoAll", CCommonConstants.btnNotoAll, EnumConfirmationType.NotoAll, 3);
            // 
            // OverwriteConfirmationForm
            // 
            this.ClientSize = new Size(424, 120);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Name = "OverwriteConfirmationForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = CCommonConstants.ConfirmDlgTitle;
            this.ResumeLayout(false);
        }

        private void AddButton(string name, string text, EnumConfirmationType answer, int index)
        {
            Button button = new Button();
            // Buttons sit 102 px apart: 96 px wide plus a 6 px gap. Index 3 starts at x = 318 and
            // ends at 414, leaving 10 px inside the 424 px client width.
            button.Location = new Point(12 + index * 102, 68);
            button.Name = name;
            button.Size = new Size(96, 26);
            button.TabIndex = index;
            button.Text = text;
            button.UseVisualStyleBackColor = true;
            // The anonymous method captures this call's answer, so each of the four buttons keeps
            // its own value.
            button.Click += delegate (object sender, EventArgs e)
            {
                confirmationType = answer;
                this.DialogResult = DialogResult.Yes;
            };
            this.Controls.Add(button);
        }
    }
}
