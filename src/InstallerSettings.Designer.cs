namespace InstallerBuildTool
{
    partial class InstallerSettings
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.grp_InstallerSettings = new System.Windows.Forms.GroupBox();
            this.chk_FontSupport = new System.Windows.Forms.CheckBox();
            this.chk_TandemSupport = new System.Windows.Forms.CheckBox();
            this.chk_UsbSupport = new System.Windows.Forms.CheckBox();
            this.chk_IppSupport = new System.Windows.Forms.CheckBox();
            this.chk_Network_Support = new System.Windows.Forms.CheckBox();
            this.grp_SupportOS = new System.Windows.Forms.GroupBox();
            this.chkLst_OS_Support = new System.Windows.Forms.CheckedListBox();
            this.txt_CompanyName = new System.Windows.Forms.TextBox();
            this.lbl_CompanyName_Installer = new System.Windows.Forms.Label();
            this.txt_SiiFileName = new System.Windows.Forms.TextBox();
            this.lbl_SiiFileName = new System.Windows.Forms.Label();
            this.txt_StartMenuName = new System.Windows.Forms.TextBox();
            this.lbl_StartMenuName = new System.Windows.Forms.Label();
            this.grp_InstallerSettings.SuspendLayout();
            this.grp_SupportOS.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new System.Drawing.Point(326, 314);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(96, 30);
            this.btn_OK.TabIndex = 1;
            this.btn_OK.Text = "OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(450, 314);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(96, 30);
            this.btn_Cancel.TabIndex = 2;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            // 
            // grp_InstallerSettings
            // 
            this.grp_InstallerSettings.Controls.Add(this.chk_FontSupport);
            this.grp_InstallerSettings.Controls.Add(this.chk_TandemSupport);
            this.grp_InstallerSettings.Controls.Add(this.chk_UsbSupport);
            this.grp_InstallerSettings.Controls.Add(this.chk_IppSupport);
            this.grp_InstallerSettings.Controls.Add(this.chk_Network_Support);
            this.grp_InstallerSettings.Controls.Add(this.grp_SupportOS);
            this.grp_InstallerSettings.Controls.Add(this.txt_CompanyName);
            this.grp_InstallerSettings.Controls.Add(this.lbl_CompanyName_Installer);
            this.grp_InstallerSettings.Controls.Add(this.txt_SiiFileName);
            this.grp_InstallerSettings.Controls.Add(this.lbl_SiiFileName);
            this.grp_InstallerSettings.Controls.Add(this.txt_StartMenuName);
            this.grp_InstallerSettings.Controls.Add(this.lbl_StartMenuName);
            this.grp_InstallerSettings.Location = new System.Drawing.Point(11, 9);
            this.grp_InstallerSettings.Name = "grp_InstallerSettings";
            this.grp_InstallerSettings.Size = new System.Drawing.Size(533, 298);
            this.grp_InstallerSettings.TabIndex = 3;
            this.grp_InstallerSettings.TabStop = false;
            this.grp_InstallerSettings.Text = "Installer Settings";
            // 
            // chk_FontSupport
            // 
            this.chk_FontSupport.AutoSize = true;
            this.chk_FontSupport.Location = new System.Drawing.Point(301, 135);
            this.chk_FontSupport.Name = "chk_FontSupport";
            this.chk_FontSupport.Size = new System.Drawing.Size(177, 17);
            this.chk_FontSupport.TabIndex = 13;
            this.chk_FontSupport.Text = "Display Font Installation Support";
            this.chk_FontSupport.UseVisualStyleBackColor = true;
            this.chk_FontSupport.CheckedChanged += new System.EventHandler(this.chk_FontSupport_CheckedChanged);
            // 
            // chk_TandemSupport
            // 
            this.chk_TandemSupport.AutoSize = true;
            this.chk_TandemSupport.Location = new System.Drawing.Point(301, 108);
            this.chk_TandemSupport.Name = "chk_TandemSupport";
            this.chk_TandemSupport.Size = new System.Drawing.Size(126, 17);
            this.chk_TandemSupport.TabIndex = 12;
            this.chk_TandemSupport.Text = "TandemPrint Support";
            this.chk_TandemSupport.UseVisualStyleBackColor = true;
            this.chk_TandemSupport.CheckedChanged += new System.EventHandler(this.chk_TandemSupport_CheckedChanged);
            // 
            // chk_UsbSupport
            // 
            this.chk_UsbSupport.AutoSize = true;
            this.chk_UsbSupport.Location = new System.Drawing.Point(301, 81);
            this.chk_UsbSupport.Name = "chk_UsbSupport";
            this.chk_UsbSupport.Size = new System.Drawing.Size(88, 17);
            this.chk_UsbSupport.TabIndex = 11;
            this.chk_UsbSupport.Text = "USB Support";
            this.chk_UsbSupport.UseVisualStyleBackColor = true;
            this.chk_UsbSupport.CheckedChanged += new System.EventHandler(this.chk_UsbSupport_CheckedChanged);
            // 
            // chk_IppSupport
            // 
            this.chk_IppSupport.AutoSize = true;
            this.chk_IppSupport.Location = new System.Drawing.Point(301, 54);
            this.chk_IppSupport.Name = "chk_IppSupport";
            this.chk_IppSupport.Size = new System.Drawing.Size(83, 17);
            this.chk_IppSupport.TabIndex = 10;
            this.chk_IppSupport.Text = "IPP Support";
            this.chk_IppSupport.UseVisualStyleBackColor = true;
            this.chk_IppSupport.CheckedChanged += new System.EventHandler(this.chk_IppSupport_CheckedChanged);
            // 
            // chk_Network_Support
            // 
            this.chk_Network_Support.AutoSize = true;
            this.chk_Network_Support.Location = new System.Drawing.Point(301, 27);
            this.chk_Network_Support.Name = "chk_Network_Support";
            this.chk_Network_Support.Size = new System.Drawing.Size(106, 17);
            this.chk_Network_Support.TabIndex = 9;
            this.chk_Network_Support.Text = "Network Support";
            this.chk_Network_Support.UseVisualStyleBackColor = true;
            this.chk_Network_Support.CheckedChanged += new System.EventHandler(this.chk_Network_Support_CheckedChanged);
            // 
            // grp_SupportOS
            // 
            this.grp_SupportOS.Controls.Add(this.chkLst_OS_Support);
            this.grp_SupportOS.Location = new System.Drawing.Point(18, 161);
            this.grp_SupportOS.Name = "grp_SupportOS";
            this.grp_SupportOS.Size = new System.Drawing.Size(509, 125);
            this.grp_SupportOS.TabIndex = 8;
            this.grp_SupportOS.TabStop = false;
            this.grp_SupportOS.Text = "Supported OS";
            // 
            // chkLst_OS_Support
            // 
            this.chkLst_OS_Support.CheckOnClick = true;
            this.chkLst_OS_Support.FormattingEnabled = true;
            this.chkLst_OS_Support.Location = new System.Drawing.Point(8, 21);
            this.chkLst_OS_Support.Name = "chkLst_OS_Support";
            this.chkLst_OS_Support.Size = new System.Drawing.Size(495, 94);
            this.chkLst_OS_Support.TabIndex = 0;
            // 
            // txt_CompanyName
            // 
            this.txt_CompanyName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txt_CompanyName.Location = new System.Drawing.Point(156, 23);
            this.txt_CompanyName.MaxLength = 30;
            this.txt_CompanyName.Name = "txt_CompanyName";
            this.txt_CompanyName.Size = new System.Drawing.Size(130, 23);
            this.txt_CompanyName.TabIndex = 1;
            this.txt_CompanyName.TextChanged += new System.EventHandler(this.txt_CompanyName_TextChanged);
            this.txt_CompanyName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_CompanyName_KeyPress);
            // 
            // lbl_CompanyName_Installer
            // 
            this.lbl_CompanyName_Installer.AutoSize = true;
            this.lbl_CompanyName_Installer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbl_CompanyName_Installer.Location = new System.Drawing.Point(15, 24);
            this.lbl_CompanyName_Installer.Name = "lbl_CompanyName_Installer";
            this.lbl_CompanyName_Installer.Size = new System.Drawing.Size(95, 15);
            this.lbl_CompanyName_Installer.TabIndex = 0;
            this.lbl_CompanyName_Installer.Text = "Company Name:";
            // 
            // txt_SiiFileName
            // 
            this.txt_SiiFileName.Location = new System.Drawing.Point(156, 58);
            this.txt_SiiFileName.MaxLength = 3;
            this.txt_SiiFileName.Name = "txt_SiiFileName";
            this.txt_SiiFileName.Size = new System.Drawing.Size(130, 23);
            this.txt_SiiFileName.TabIndex = 3;
            this.txt_SiiFileName.TextChanged += new System.EventHandler(this.txt_SiiFileName_TextChanged);
            this.txt_SiiFileName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_SiiFileName_KeyPress);
            // 
            // lbl_SiiFileName
            // 
            this.lbl_SiiFileName.AutoSize = true;
            this.lbl_SiiFileName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbl_SiiFileName.Location = new System.Drawing.Point(15, 59);
            this.lbl_SiiFileName.Name = "lbl_SiiFileName";
            this.lbl_SiiFileName.Size = new System.Drawing.Size(81, 15);
            this.lbl_SiiFileName.TabIndex = 2;
            this.lbl_SiiFileName.Text = "Sii File Name:";
            // 
            // txt_StartMenuName
            // 
            this.txt_StartMenuName.Location = new System.Drawing.Point(156, 93);
            this.txt_StartMenuName.MaxLength = 30;
            this.txt_StartMenuName.Name = "txt_StartMenuName";
            this.txt_StartMenuName.Size = new System.Drawing.Size(130, 23);
            this.txt_StartMenuName.TabIndex = 7;
            this.txt_StartMenuName.TextChanged += new System.EventHandler(this.txt_StartMenuName_TextChanged);
            this.txt_StartMenuName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_StartMenuName_KeyPress);
            // 
            // lbl_StartMenuName
            // 
            this.lbl_StartMenuName.AutoSize = true;
            this.lbl_StartMenuName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lbl_StartMenuName.Location = new System.Drawing.Point(15, 94);
            this.lbl_StartMenuName.Name = "lbl_StartMenuName";
            this.lbl_StartMenuName.Size = new System.Drawing.Size(104, 15);
            this.lbl_StartMenuName.TabIndex = 6;
            this.lbl_StartMenuName.Text = "Start Menu Name:";
            // 
            // InstallerSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(554, 352);
            this.ControlBox = false;
            this.Controls.Add(this.grp_InstallerSettings);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.btn_Cancel);
            this.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "InstallerSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Installer Settings";
            this.Load += new System.EventHandler(this.Installer_Settings_Load);
            this.grp_InstallerSettings.ResumeLayout(false);
            this.grp_InstallerSettings.PerformLayout();
            this.grp_SupportOS.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.Button btn_Cancel;
        private System.Windows.Forms.GroupBox grp_InstallerSettings;
        private System.Windows.Forms.CheckBox chk_FontSupport;
        private System.Windows.Forms.CheckBox chk_TandemSupport;
        private System.Windows.Forms.CheckBox chk_UsbSupport;
        private System.Windows.Forms.CheckBox chk_IppSupport;
        private System.Windows.Forms.CheckBox chk_Network_Support;
        private System.Windows.Forms.GroupBox grp_SupportOS;
        private System.Windows.Forms.CheckedListBox chkLst_OS_Support;
        private System.Windows.Forms.TextBox txt_CompanyName;
        private System.Windows.Forms.Label lbl_CompanyName_Installer;
        private System.Windows.Forms.TextBox txt_SiiFileName;
        private System.Windows.Forms.Label lbl_SiiFileName;
        private System.Windows.Forms.TextBox txt_StartMenuName;
        private System.Windows.Forms.Label lbl_StartMenuName;
    }
}
