namespace InstallerBuildTool
{
    partial class InstallationSettingsForm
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
            this.lbl_ExeFileName = new System.Windows.Forms.Label();
            this.cmb_ExeFileName = new System.Windows.Forms.ComboBox();
            this.lbl_CommandLineArg = new System.Windows.Forms.Label();
            this.txt_CommandLineArg = new System.Windows.Forms.TextBox();
            this.lbl_ModelName = new System.Windows.Forms.Label();
            this.cmb_ModelName = new System.Windows.Forms.ComboBox();
            this.lbl_DriverType = new System.Windows.Forms.Label();
            this.cmb_DriverType = new System.Windows.Forms.ComboBox();
            this.lbl_PrinterName = new System.Windows.Forms.Label();
            this.txt_PrinterName = new System.Windows.Forms.TextBox();
            this.lbl_ShareName = new System.Windows.Forms.Label();
            this.txt_ShareName = new System.Windows.Forms.TextBox();
            this.lbl_PortType = new System.Windows.Forms.Label();
            this.cmb_PortType = new System.Windows.Forms.ComboBox();
            this.lbl_IPAddress = new System.Windows.Forms.Label();
            this.txt_IPAddress = new System.Windows.Forms.TextBox();
            this.lbl_ProtocolType = new System.Windows.Forms.Label();
            this.opt_Raw = new System.Windows.Forms.RadioButton();
            this.opt_LPR = new System.Windows.Forms.RadioButton();
            this.lbl_PortNumber = new System.Windows.Forms.Label();
            this.num_PortNumber = new System.Windows.Forms.NumericUpDown();
            this.lbl_QueueName = new System.Windows.Forms.Label();
            this.txt_QueueName = new System.Windows.Forms.TextBox();
            this.lbl_PortName = new System.Windows.Forms.Label();
            this.txt_PortName = new System.Windows.Forms.TextBox();
            this.chk_AutoConfig = new System.Windows.Forms.CheckBox();
            this.btn_Add = new System.Windows.Forms.Button();
            this.btn_Delete = new System.Windows.Forms.Button();
            this.grp_PrinterSettings = new System.Windows.Forms.GroupBox();
            this.col_No = new System.Windows.Forms.ColumnHeader();
            this.col_PrinterName = new System.Windows.Forms.ColumnHeader();
            this.col_ModelName = new System.Windows.Forms.ColumnHeader();
            this.col_DriverType = new System.Windows.Forms.ColumnHeader();
            this.col_PortName = new System.Windows.Forms.ColumnHeader();
            this.col_IPAddress = new System.Windows.Forms.ColumnHeader();
            this.col_ProtocolType = new System.Windows.Forms.ColumnHeader();
            this.col_QueueName = new System.Windows.Forms.ColumnHeader();
            this.col_AutoConfig = new System.Windows.Forms.ColumnHeader();
            this.col_ShareName = new System.Windows.Forms.ColumnHeader();
            this.col_PortType = new System.Windows.Forms.ColumnHeader();
            this.col_PortNumber = new System.Windows.Forms.ColumnHeader();
            this.lstView_Models = new System.Windows.Forms.ListView();
            this.chk_ShowFinish = new System.Windows.Forms.CheckBox();
            this.chk_HideReboot = new System.Windows.Forms.CheckBox();
            this.lbl_DefaultPrinter = new System.Windows.Forms.Label();
            this.cmb_DefaultPrinter = new System.Windows.Forms.ComboBox();
            this.grp_PostInstallation = new System.Windows.Forms.GroupBox();
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.grp_PrinterSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_PortNumber)).BeginInit();
            this.grp_PostInstallation.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbl_ExeFileName
            // 
            this.lbl_ExeFileName.AutoSize = true;
            this.lbl_ExeFileName.Location = new System.Drawing.Point(12, 15);
            this.lbl_ExeFileName.Name = "lbl_ExeFileName";
            this.lbl_ExeFileName.TabIndex = 0;
            this.lbl_ExeFileName.Text = "Setup File:";
            // 
            // cmb_ExeFileName
            // 
            this.cmb_ExeFileName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_ExeFileName.FormattingEnabled = true;
            this.cmb_ExeFileName.Location = new System.Drawing.Point(170, 12);
            this.cmb_ExeFileName.Name = "cmb_ExeFileName";
            this.cmb_ExeFileName.Size = new System.Drawing.Size(300, 23);
            this.cmb_ExeFileName.TabIndex = 1;
            // 
            // lbl_CommandLineArg
            // 
            this.lbl_CommandLineArg.AutoSize = true;
            this.lbl_CommandLineArg.Location = new System.Drawing.Point(12, 45);
            this.lbl_CommandLineArg.Name = "lbl_CommandLineArg";
            this.lbl_CommandLineArg.TabIndex = 2;
            this.lbl_CommandLineArg.Text = "Command Line Arguments:";
            // 
            // txt_CommandLineArg
            // 
            this.txt_CommandLineArg.Location = new System.Drawing.Point(170, 42);
            this.txt_CommandLineArg.MaxLength = 256;
            this.txt_CommandLineArg.Name = "txt_CommandLineArg";
            this.txt_CommandLineArg.Size = new System.Drawing.Size(300, 23);
            this.txt_CommandLineArg.TabIndex = 3;
            // 
            // lbl_ModelName
            // 
            this.lbl_ModelName.AutoSize = true;
            this.lbl_ModelName.Location = new System.Drawing.Point(12, 28);
            this.lbl_ModelName.Name = "lbl_ModelName";
            this.lbl_ModelName.TabIndex = 0;
            this.lbl_ModelName.Text = "Model Name:";
            // 
            // cmb_ModelName
            // 
            this.cmb_ModelName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_ModelName.FormattingEnabled = true;
            this.cmb_ModelName.Location = new System.Drawing.Point(130, 25);
            this.cmb_ModelName.Name = "cmb_ModelName";
            this.cmb_ModelName.Size = new System.Drawing.Size(200, 23);
            this.cmb_ModelName.TabIndex = 1;
            this.cmb_ModelName.SelectedIndexChanged += new System.EventHandler(this.cmb_ModelName_SelectedIndexChanged);
            // 
            // lbl_DriverType
            // 
            this.lbl_DriverType.AutoSize = true;
            this.lbl_DriverType.Location = new System.Drawing.Point(12, 58);
            this.lbl_DriverType.Name = "lbl_DriverType";
            this.lbl_DriverType.TabIndex = 2;
            this.lbl_DriverType.Text = "Driver Type:";
            // 
            // cmb_DriverType
            // 
            this.cmb_DriverType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_DriverType.FormattingEnabled = true;
            this.cmb_DriverType.Location = new System.Drawing.Point(130, 55);
            this.cmb_DriverType.Name = "cmb_DriverType";
            this.cmb_DriverType.Size = new System.Drawing.Size(200, 23);
            this.cmb_DriverType.TabIndex = 3;
            // 
            // lbl_PrinterName
            // 
            this.lbl_PrinterName.AutoSize = true;
            this.lbl_PrinterName.Location = new System.Drawing.Point(12, 88);
            this.lbl_PrinterName.Name = "lbl_PrinterName";
            this.lbl_PrinterName.TabIndex = 4;
            this.lbl_PrinterName.Text = "Printer Name:";
            // 
            // txt_PrinterName
            // 
            this.txt_PrinterName.Location = new System.Drawing.Point(130, 85);
            this.txt_PrinterName.MaxLength = 220;
            this.txt_PrinterName.Name = "txt_PrinterName";
            this.txt_PrinterName.Size = new System.Drawing.Size(200, 23);
            this.txt_PrinterName.TabIndex = 5;
            // 
            // lbl_ShareName
            // 
            this.lbl_ShareName.AutoSize = true;
            this.lbl_ShareName.Location = new System.Drawing.Point(12, 118);
            this.lbl_ShareName.Name = "lbl_ShareName";
            this.lbl_ShareName.TabIndex = 6;
            this.lbl_ShareName.Text = "Share Name:";
            // 
            // txt_ShareName
            // 
            this.txt_ShareName.Location = new System.Drawing.Point(130, 115);
            this.txt_ShareName.MaxLength = 80;
            this.txt_ShareName.Name = "txt_ShareName";
            this.txt_ShareName.Size = new System.Drawing.Size(200, 23);
            this.txt_ShareName.TabIndex = 7;
            // 
            // lbl_PortType
            // 
            this.lbl_PortType.AutoSize = true;
            this.lbl_PortType.Location = new System.Drawing.Point(12, 148);
            this.lbl_PortType.Name = "lbl_PortType";
            this.lbl_PortType.TabIndex = 8;
            this.lbl_PortType.Text = "Port Type:";
            // 
            // cmb_PortType
            // 
            this.cmb_PortType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_PortType.FormattingEnabled = true;
            this.cmb_PortType.Location = new System.Drawing.Point(130, 145);
            this.cmb_PortType.Name = "cmb_PortType";
            this.cmb_PortType.Size = new System.Drawing.Size(200, 23);
            this.cmb_PortType.TabIndex = 9;
            this.cmb_PortType.SelectedIndexChanged += new System.EventHandler(this.cmb_PortType_SelectedIndexChanged);
            // 
            // lbl_IPAddress
            // 
            this.lbl_IPAddress.AutoSize = true;
            this.lbl_IPAddress.Location = new System.Drawing.Point(360, 28);
            this.lbl_IPAddress.Name = "lbl_IPAddress";
            this.lbl_IPAddress.TabIndex = 10;
            this.lbl_IPAddress.Text = "IP Address:";
            // 
            // txt_IPAddress
            // 
            this.txt_IPAddress.Location = new System.Drawing.Point(490, 25);
            this.txt_IPAddress.MaxLength = 15;
            this.txt_IPAddress.Name = "txt_IPAddress";
            this.txt_IPAddress.Size = new System.Drawing.Size(200, 23);
            this.txt_IPAddress.TabIndex = 11;
            // 
            // lbl_ProtocolType
            // 
            this.lbl_ProtocolType.AutoSize = true;
            this.lbl_ProtocolType.Location = new System.Drawing.Point(360, 58);
            this.lbl_ProtocolType.Name = "lbl_ProtocolType";
            this.lbl_ProtocolType.TabIndex = 12;
            this.lbl_ProtocolType.Text = "Protocol Type:";
            // 
            // opt_Raw
            // 
            this.opt_Raw.Location = new System.Drawing.Point(490, 56);
            this.opt_Raw.Name = "opt_Raw";
            this.opt_Raw.Size = new System.Drawing.Size(70, 20);
            this.opt_Raw.TabIndex = 13;
            this.opt_Raw.TabStop = true;
            this.opt_Raw.Text = "Raw";
            this.opt_Raw.UseVisualStyleBackColor = true;
            // 
            // opt_LPR
            // 
            this.opt_LPR.Location = new System.Drawing.Point(580, 56);
            this.opt_LPR.Name = "opt_LPR";
            this.opt_LPR.Size = new System.Drawing.Size(70, 20);
            this.opt_LPR.TabIndex = 14;
            this.opt_LPR.TabStop = true;
            this.opt_LPR.Text = "LPR";
            this.opt_LPR.UseVisualStyleBackColor = true;
            this.opt_LPR.CheckedChanged += new System.EventHandler(this.opt_LPR_CheckedChanged);
            // 
            // lbl_PortNumber
            // 
            this.lbl_PortNumber.AutoSize = true;
            this.lbl_PortNumber.Location = new System.Drawing.Point(360, 88);
            this.lbl_PortNumber.Name = "lbl_PortNumber";
            this.lbl_PortNumber.TabIndex = 15;
            this.lbl_PortNumber.Text = "Port Number:";
            // 
            // num_PortNumber
            // 
            this.num_PortNumber.Location = new System.Drawing.Point(490, 85);
            this.num_PortNumber.Maximum = new decimal(new int[] { 65535, 0, 0, 0 });
            this.num_PortNumber.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.num_PortNumber.Name = "num_PortNumber";
            this.num_PortNumber.Size = new System.Drawing.Size(100, 23);
            this.num_PortNumber.TabIndex = 16;
            this.num_PortNumber.Value = new decimal(new int[] { 9100, 0, 0, 0 });
            // 
            // lbl_QueueName
            // 
            this.lbl_QueueName.AutoSize = true;
            this.lbl_QueueName.Location = new System.Drawing.Point(360, 118);
            this.lbl_QueueName.Name = "lbl_QueueName";
            this.lbl_QueueName.TabIndex = 17;
            this.lbl_QueueName.Text = "LPR Queue Name:";
            // 
            // txt_QueueName
            // 
            this.txt_QueueName.Location = new System.Drawing.Point(490, 115);
            this.txt_QueueName.MaxLength = 32;
            this.txt_QueueName.Name = "txt_QueueName";
            this.txt_QueueName.Size = new System.Drawing.Size(200, 23);
            this.txt_QueueName.TabIndex = 18;
            // 
            // lbl_PortName
            // 
            this.lbl_PortName.AutoSize = true;
            this.lbl_PortName.Location = new System.Drawing.Point(360, 148);
            this.lbl_PortName.Name = "lbl_PortName";
            this.lbl_PortName.TabIndex = 19;
            this.lbl_PortName.Text = "Port Name:";
            // 
            // txt_PortName
            // 
            this.txt_PortName.Location = new System.Drawing.Point(490, 145);
            this.txt_PortName.MaxLength = 63;
            this.txt_PortName.Name = "txt_PortName";
            this.txt_PortName.Size = new System.Drawing.Size(200, 23);
            this.txt_PortName.TabIndex = 20;
            // 
            // chk_AutoConfig
            // 
            this.chk_AutoConfig.AutoSize = true;
            this.chk_AutoConfig.Location = new System.Drawing.Point(130, 178);
            this.chk_AutoConfig.Name = "chk_AutoConfig";
            this.chk_AutoConfig.TabIndex = 21;
            this.chk_AutoConfig.Text = "Auto Config";
            this.chk_AutoConfig.UseVisualStyleBackColor = true;
            // 
            // btn_Add
            // 
            this.btn_Add.Location = new System.Drawing.Point(540, 174);
            this.btn_Add.Name = "btn_Add";
            this.btn_Add.Size = new System.Drawing.Size(75, 28);
            this.btn_Add.TabIndex = 22;
            this.btn_Add.Text = "Add";
            this.btn_Add.UseVisualStyleBackColor = true;
            this.btn_Add.Click += new System.EventHandler(this.btn_Add_Click);
            // 
            // btn_Delete
            // 
            this.btn_Delete.Location = new System.Drawing.Point(625, 174);
            this.btn_Delete.Name = "btn_Delete";
            this.btn_Delete.Size = new System.Drawing.Size(75, 28);
            this.btn_Delete.TabIndex = 23;
            this.btn_Delete.Text = "Delete";
            this.btn_Delete.UseVisualStyleBackColor = true;
            this.btn_Delete.Click += new System.EventHandler(this.btn_Delete_Click);
            // 
            // grp_PrinterSettings
            // 
            this.grp_PrinterSettings.Controls.Add(this.lbl_ModelName);
            this.grp_PrinterSettings.Controls.Add(this.cmb_ModelName);
            this.grp_PrinterSettings.Controls.Add(this.lbl_DriverType);
            this.grp_PrinterSettings.Controls.Add(this.cmb_DriverType);
            this.grp_PrinterSettings.Controls.Add(this.lbl_PrinterName);
            this.grp_PrinterSettings.Controls.Add(this.txt_PrinterName);
            this.grp_PrinterSettings.Controls.Add(this.lbl_ShareName);
            this.grp_PrinterSettings.Controls.Add(this.txt_ShareName);
            this.grp_PrinterSettings.Controls.Add(this.lbl_PortType);
            this.grp_PrinterSettings.Controls.Add(this.cmb_PortType);
            this.grp_PrinterSettings.Controls.Add(this.lbl_IPAddress);
            this.grp_PrinterSettings.Controls.Add(this.txt_IPAddress);
            this.grp_PrinterSettings.Controls.Add(this.lbl_ProtocolType);
            this.grp_PrinterSettings.Controls.Add(this.opt_Raw);
            this.grp_PrinterSettings.Controls.Add(this.opt_LPR);
            this.grp_PrinterSettings.Controls.Add(this.lbl_PortNumber);
            this.grp_PrinterSettings.Controls.Add(this.num_PortNumber);
            this.grp_PrinterSettings.Controls.Add(this.lbl_QueueName);
            this.grp_PrinterSettings.Controls.Add(this.txt_QueueName);
            this.grp_PrinterSettings.Controls.Add(this.lbl_PortName);
            this.grp_PrinterSettings.Controls.Add(this.txt_PortName);
            this.grp_PrinterSettings.Controls.Add(this.chk_AutoConfig);
            this.grp_PrinterSettings.Controls.Add(this.btn_Add);
            this.grp_PrinterSettings.Controls.Add(this.btn_Delete);
            this.grp_PrinterSettings.Location = new System.Drawing.Point(12, 75);
            this.grp_PrinterSettings.Name = "grp_PrinterSettings";
            this.grp_PrinterSettings.Size = new System.Drawing.Size(736, 212);
            this.grp_PrinterSettings.TabIndex = 4;
            this.grp_PrinterSettings.TabStop = false;
            this.grp_PrinterSettings.Text = "Printer Settings";
            // 
            // col_No
            // 
            this.col_No.Text = "No.";
            this.col_No.Width = 40;
            // 
            // col_PrinterName
            // 
            this.col_PrinterName.Text = "Printer Name";
            this.col_PrinterName.Width = 100;
            // 
            // col_ModelName
            // 
            this.col_ModelName.Text = "Model Name";
            this.col_ModelName.Width = 100;
            // 
            // col_DriverType
            // 
            this.col_DriverType.Text = "Driver Type";
            this.col_DriverType.Width = 75;
            // 
            // col_PortName
            // 
            this.col_PortName.Text = "Port Name";
            this.col_PortName.Width = 90;
            // 
            // col_IPAddress
            // 
            this.col_IPAddress.Text = "IP Address";
            this.col_IPAddress.Width = 90;
            // 
            // col_ProtocolType
            // 
            this.col_ProtocolType.Text = "Protocol Type";
            this.col_ProtocolType.Width = 80;
            // 
            // col_QueueName
            // 
            this.col_QueueName.Text = "LPR Queue Name";
            this.col_QueueName.Width = 100;
            // 
            // col_AutoConfig
            // 
            this.col_AutoConfig.Text = "Auto Config";
            this.col_AutoConfig.Width = 75;
            // 
            // col_ShareName
            // 
            this.col_ShareName.Text = "Share Name";
            this.col_ShareName.Width = 90;
            // 
            // col_PortType
            // 
            this.col_PortType.Text = "Port Type";
            this.col_PortType.Width = 120;
            // 
            // col_PortNumber
            // 
            this.col_PortNumber.Text = "Port Number";
            this.col_PortNumber.Width = 80;
            // 
            // lstView_Models
            // 
            this.lstView_Models.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.col_No,
            this.col_PrinterName,
            this.col_ModelName,
            this.col_DriverType,
            this.col_PortName,
            this.col_IPAddress,
            this.col_ProtocolType,
            this.col_QueueName,
            this.col_AutoConfig,
            this.col_ShareName,
            this.col_PortType,
            this.col_PortNumber});
            this.lstView_Models.FullRowSelect = true;
            this.lstView_Models.GridLines = true;
            this.lstView_Models.HideSelection = false;
            this.lstView_Models.Location = new System.Drawing.Point(12, 297);
            this.lstView_Models.Name = "lstView_Models";
            this.lstView_Models.Size = new System.Drawing.Size(736, 160);
            this.lstView_Models.TabIndex = 5;
            this.lstView_Models.UseCompatibleStateImageBehavior = false;
            this.lstView_Models.View = System.Windows.Forms.View.Details;
            this.lstView_Models.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lstView_Models_ColumnClick);
            // 
            // chk_ShowFinish
            // 
            this.chk_ShowFinish.AutoSize = true;
            this.chk_ShowFinish.Location = new System.Drawing.Point(12, 26);
            this.chk_ShowFinish.Name = "chk_ShowFinish";
            this.chk_ShowFinish.TabIndex = 0;
            this.chk_ShowFinish.Text = "Show finish dialog";
            this.chk_ShowFinish.UseVisualStyleBackColor = true;
            // 
            // chk_HideReboot
            // 
            this.chk_HideReboot.AutoSize = true;
            this.chk_HideReboot.Location = new System.Drawing.Point(200, 26);
            this.chk_HideReboot.Name = "chk_HideReboot";
            this.chk_HideReboot.TabIndex = 1;
            this.chk_HideReboot.Text = "Hide reboot dialog";
            this.chk_HideReboot.UseVisualStyleBackColor = true;
            // 
            // lbl_DefaultPrinter
            // 
            this.lbl_DefaultPrinter.AutoSize = true;
            this.lbl_DefaultPrinter.Location = new System.Drawing.Point(390, 27);
            this.lbl_DefaultPrinter.Name = "lbl_DefaultPrinter";
            this.lbl_DefaultPrinter.TabIndex = 2;
            this.lbl_DefaultPrinter.Text = "Default Printer:";
            // 
            // cmb_DefaultPrinter
            // 
            this.cmb_DefaultPrinter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_DefaultPrinter.FormattingEnabled = true;
            this.cmb_DefaultPrinter.Location = new System.Drawing.Point(490, 24);
            this.cmb_DefaultPrinter.Name = "cmb_DefaultPrinter";
            this.cmb_DefaultPrinter.Size = new System.Drawing.Size(230, 23);
            this.cmb_DefaultPrinter.TabIndex = 3;
            // 
            // grp_PostInstallation
            // 
            this.grp_PostInstallation.Controls.Add(this.chk_ShowFinish);
            this.grp_PostInstallation.Controls.Add(this.chk_HideReboot);
            this.grp_PostInstallation.Controls.Add(this.lbl_DefaultPrinter);
            this.grp_PostInstallation.Controls.Add(this.cmb_DefaultPrinter);
            this.grp_PostInstallation.Location = new System.Drawing.Point(12, 467);
            this.grp_PostInstallation.Name = "grp_PostInstallation";
            this.grp_PostInstallation.Size = new System.Drawing.Size(736, 62);
            this.grp_PostInstallation.TabIndex = 6;
            this.grp_PostInstallation.TabStop = false;
            this.grp_PostInstallation.Text = "Post Installation Settings";
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new System.Drawing.Point(556, 539);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(90, 30);
            this.btn_OK.TabIndex = 7;
            this.btn_OK.Text = "OK";
            this.btn_OK.UseVisualStyleBackColor = true;
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Location = new System.Drawing.Point(658, 539);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(90, 30);
            this.btn_Cancel.TabIndex = 8;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // 
            // InstallationSettingsForm
            // 
            this.AcceptButton = this.btn_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(760, 600);
            this.ControlBox = false;
            this.Controls.Add(this.lbl_ExeFileName);
            this.Controls.Add(this.cmb_ExeFileName);
            this.Controls.Add(this.lbl_CommandLineArg);
            this.Controls.Add(this.txt_CommandLineArg);
            this.Controls.Add(this.grp_PrinterSettings);
            this.Controls.Add(this.lstView_Models);
            this.Controls.Add(this.grp_PostInstallation);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.btn_Cancel);
            this.Font = new System.Drawing.Font("Calibri", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InstallationSettingsForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Silent Installation Settings";
            this.VisibleChanged += new System.EventHandler(this.InstallationSettingsForm_VisibleChanged);
            this.grp_PrinterSettings.ResumeLayout(false);
            this.grp_PrinterSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.num_PortNumber)).EndInit();
            this.grp_PostInstallation.ResumeLayout(false);
            this.grp_PostInstallation.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbl_ExeFileName;
        internal System.Windows.Forms.ComboBox cmb_ExeFileName;
        private System.Windows.Forms.Label lbl_CommandLineArg;
        internal System.Windows.Forms.TextBox txt_CommandLineArg;
        private System.Windows.Forms.Label lbl_ModelName;
        internal System.Windows.Forms.ComboBox cmb_ModelName;
        private System.Windows.Forms.Label lbl_DriverType;
        internal System.Windows.Forms.ComboBox cmb_DriverType;
        private System.Windows.Forms.Label lbl_PrinterName;
        internal System.Windows.Forms.TextBox txt_PrinterName;
        private System.Windows.Forms.Label lbl_ShareName;
        internal System.Windows.Forms.TextBox txt_ShareName;
        private System.Windows.Forms.Label lbl_PortType;
        internal System.Windows.Forms.ComboBox cmb_PortType;
        private System.Windows.Forms.Label lbl_IPAddress;
        internal System.Windows.Forms.TextBox txt_IPAddress;
        private System.Windows.Forms.Label lbl_ProtocolType;
        internal System.Windows.Forms.RadioButton opt_Raw;
        internal System.Windows.Forms.RadioButton opt_LPR;
        private System.Windows.Forms.Label lbl_PortNumber;
        internal System.Windows.Forms.NumericUpDown num_PortNumber;
        private System.Windows.Forms.Label lbl_QueueName;
        internal System.Windows.Forms.TextBox txt_QueueName;
        private System.Windows.Forms.Label lbl_PortName;
        internal System.Windows.Forms.TextBox txt_PortName;
        internal System.Windows.Forms.CheckBox chk_AutoConfig;
        internal System.Windows.Forms.Button btn_Add;
        internal System.Windows.Forms.Button btn_Delete;
        private System.Windows.Forms.GroupBox grp_PrinterSettings;
        private System.Windows.Forms.ColumnHeader col_No;
        private System.Windows.Forms.ColumnHeader col_PrinterName;
        private System.Windows.Forms.ColumnHeader col_ModelName;
        private System.Windows.Forms.ColumnHeader col_DriverType;
        private System.Windows.Forms.ColumnHeader col_PortName;
        private System.Windows.Forms.ColumnHeader col_IPAddress;
        private System.Windows.Forms.ColumnHeader col_ProtocolType;
        private System.Windows.Forms.ColumnHeader col_QueueName;
        private System.Windows.Forms.ColumnHeader col_AutoConfig;
        private System.Windows.Forms.ColumnHeader col_ShareName;
        private System.Windows.Forms.ColumnHeader col_PortType;
        private System.Windows.Forms.ColumnHeader col_PortNumber;
        internal System.Windows.Forms.ListView lstView_Models;
        internal System.Windows.Forms.CheckBox chk_ShowFinish;
        internal System.Windows.Forms.CheckBox chk_HideReboot;
        private System.Windows.Forms.Label lbl_DefaultPrinter;
        internal System.Windows.Forms.ComboBox cmb_DefaultPrinter;
        private System.Windows.Forms.GroupBox grp_PostInstallation;
        internal System.Windows.Forms.Button btn_OK;
        internal System.Windows.Forms.Button btn_Cancel;
    }
}
