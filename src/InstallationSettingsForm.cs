using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace InstallerBuildTool
{
    /// <summary>
    /// Silent installation settings: the program the package runs, its command line, the printers
    /// the installer adds and the post-installation choices. The settings are kept in SettingsData,
    /// which takes the dialog's values only on OK. WriteConfigData and DriverInfoData work on that
    /// data alone, because the build calls them on its worker thread.
    /// </summary>
    public partial class InstallationSettingsForm : Form
    {
        /// <summary>
        /// When true, showing the dialog also resets the printer entry fields to their defaults.
        /// </summary>
        public bool IstoLoadSilentSettings { get; set; }

        /// <summary>
        /// The module the settings restored from Settings.xml belong to. Set and read by the main
        /// form.
        /// </summary>
        public string restoredModuleName = string.Empty;

        #region Private Variables

        private CInstallationSettingsData settingsData;
        private CListViewColumnSorter columnSorter = new CListViewColumnSorter();

        // The port type display texts and the spellings written to Config.ini, in the same order.
        private string[] portTypeTexts;
        private string[] portTypeValues;

        private static readonly char[] printerNameChars = { '\\', ',' };
        private static readonly char[] shareNameChars = { '"', '/', '\\', '[', ']', ':', '|', '<', '>', '+', '=', ';', ',', '?', '*' };
        private static readonly char[] portNameChars = { '\\', '/', ',', '*', '?', '"', '<', '>', '|' };
        // A local port name may be a path, so only the characters a path cannot hold are refused.
        private static readonly char[] localPortNameChars = { '*', '?', '"', '<', '>', '|' };
        private static readonly char[] commandLineChars = { '<', '>', '|' };

        #endregion

        /// <summary>
        /// The settings confirmed with OK, or restored from Settings.xml.
        /// </summary>
        public CInstallationSettingsData SettingsData
        {
            get { return settingsData; }
        }

        /// <summary>
        /// The printers written to Config.ini by the silent build.
        /// </summary>
        public List<DriverInformation> DriverInfoData
        {
            get { return settingsData.DriverInfoLst; }
        }

        #region Constructor

        public InstallationSettingsForm(CInstallationSettingsData installationSettingsData)
        {
            InitializeComponent();
            settingsData = installationSettingsData;
            portTypeTexts = new string[] { CCommonConstants.szOptStandardTcpIpPort, CCommonConstants.szOptScPort, CCommonConstants.szOptLocalPort };
            portTypeValues = new string[] { CCommonConstants.strStandard, CCommonConstants.strOptScport, CCommonConstants.strLocalPort };
            cmb_PortType.Items.AddRange(portTypeTexts);
            lbl_PortType.Text = CCommonConstants.szPortType + ":";
            lbl_ProtocolType.Text = CCommonConstants.szProtocolType + ":";
            opt_Raw.Text = CCommonConstants.szProtocolTypeRaw;
            opt_LPR.Text = CCommonConstants.szProtocolTypeLPR;
            chk_AutoConfig.Text = CCommonConstants.szAutoConfig;
            lstView_Models.ListViewItemSorter = columnSorter;
            FillDefaultSettings(true);
            // The shared tables follow the newest dialog, so a build saves the settings of the
            // module now selected.
            WriteConfigData();
            this.ShowInTaskbar = false;
        }

        #endregion

        #region Function

        /// <summary>
        /// Shows SettingsData in the dialog. With loadDefaultSettings the printer entry fields are
        /// reset to their defaults first.
        /// </summary>
        public void FillDefaultSettings(bool loadDefaultSettings = true)
        {
            if (loadDefaultSettings)
            {
                txt_PrinterName.Text = string.Empty;
                txt_ShareName.Text = string.Empty;
                txt_IPAddress.Text = string.Empty;
                txt_QueueName.Text = string.Empty;
                txt_PortName.Text = string.Empty;
                cmb_PortType.SelectedIndex = 0;
                opt_Raw.Checked = true;
                num_PortNumber.Value = 9100;
                chk_AutoConfig.Checked = false;
            }

            // The list is bound only when it has an entry, as the main form does.
            if (settingsData.ExeFileLst.Count != 0)
            {
                cmb_ExeFileName.DataSource = settingsData.ExeFileLst;
                if (settingsData.ExeFileLst.Contains(settingsData.SelectedExeFile))
                {
                    cmb_ExeFileName.SelectedItem = settingsData.SelectedExeFile;
                }
            }
            txt_CommandLineArg.Text = settingsData.CommandLineArg;

            cmb_ModelName.Items.Clear();
            cmb_ModelName.Items.AddRange(settingsData.ModelLst.ToArray());
            // Selecting a model fills the driver types through SelectedIndexChanged.
            if (cmb_ModelName.Items.Count != 0)
            {
                cmb_ModelName.SelectedIndex = 0;
            }

            chk_ShowFinish.Checked = settingsData.ShowFinish;
            chk_HideReboot.Checked = settingsData.HideReboot;

            lstView_Models.Items.Clear();
            foreach (DriverInformation drvInfo in settingsData.DriverInfoLst)
            {
                AddModelToList(drvInfo);
            }
            FillDefaultPrinterList(settingsData.DefaultPrinter);
        }

        /// <summary>
        /// Loads the SilentInstallerSettings section of Settings.xml into SettingsData. The
        /// program and command line are kept when the file holds none, as it does after
        /// "Generate Installer".
        /// </summary>
        public void DeserializeSilentInstallationSettings(XMLDataParameters xmlData)
        {
            if (!xmlData.QueryExists(CCommonConstants.cmdxmlSilentSettings))
            {
                return;
            }
            if (xmlData.QueryExists(CCommonConstants.cmdxmlCommandLineArg))
            {
                settingsData.CommandLineArg = xmlData.QueryString(CCommonConstants.cmdxmlCommandLineArg);
            }
            // A saved program that the software folder no longer has is not restored.
            string exeFile = xmlData.QueryString(CCommonConstants.cmdxmlSetupExeFile);
            if (settingsData.ExeFileLst.Contains(exeFile))
            {
                settingsData.SelectedExeFile = exeFile;
            }
            settingsData.ShowFinish = xmlData.QueryBool(CCommonConstants.cmdxmlShowFinish);
            settingsData.HideReboot = xmlData.QueryBool(CCommonConstants.cmdxmlHideReboot);
            settingsData.DefaultPrinter = xmlData.QueryString(CCommonConstants.cmdxmlDefaultPrinter);

            settingsData.DriverInfoLst = new List<DriverInformation>();
            int printerCount = xmlData.QueryCount(CCommonConstants.cmdxmlPrinter);
            // XPath positions start at 1.
            for (int printerIndex = 1; printerIndex <= printerCount; printerIndex++)
            {
                string printerNode = CCommonConstants.cmdxmlPrinter + "[" + printerIndex + "]/";
                settingsData.DriverInfoLst.Add(new DriverInformation(
                    xmlData.QueryString(printerNode + CCommonConstants.cmdxmlPrinterName),
                    xmlData.QueryString(printerNode + CCommonConstants.cmdxmlModelName),
                    xmlData.QueryString(printerNode + CCommonConstants.cmdxmlProtocolType),
                    xmlData.QueryString(printerNode + CCommonConstants.cmdxmlPortType),
                    xmlData.QueryString(printerNode + CCommonConstants.cmdxmlEmulation),
                    xmlData.QueryString(printerNode + CCommonConstants.cmdxmlIpAddress),
                    xmlData.QueryString(printerNode + CCommonConstants.cmdxmlPortNumber),
                    xmlData.QueryString(printerNode + CCommonConstants.cmdxmlQueueName),
                    xmlData.QueryString(printerNode + CCommonConstants.cmdxmlPortName),
                    xmlData.QueryString(printerNode + CCommonConstants.cmdxmlShareName),
                    xmlData.QueryString(printerNode + CCommonConstants.cmdxmlAutoConfig)));
            }
            WriteConfigData();
        }

        /// <summary>
        /// Fills the post-installation and printer tables from SettingsData. Config.ini is
        /// written from them and from DriverInfoData, and Settings.xml saves them after each
        /// build. Runs on the build's worker thread, so no control is read here.
        /// </summary>
        public void WriteConfigData()
        {
            CCommonConstants.tblPostInstallationSettings.Clear();
            CCommonConstants.tblPostInstallationSettings.Add("SetupExeFile", settingsData.SelectedExeFile);
            CCommonConstants.tblPostInstallationSettings.Add("CommandLineArg", settingsData.CommandLineArg);
            CCommonConstants.tblPostInstallationSettings.Add("ShowFinish", settingsData.ShowFinish.ToString().ToLower());
            CCommonConstants.tblPostInstallationSettings.Add("HideReboot", settingsData.HideReboot.ToString().ToLower());
            CCommonConstants.tblPostInstallationSettings.Add("DefaultPrinter", settingsData.DefaultPrinter);

            // One list per printer, keyed 0..n-1, in the column order of the list view. Index 0
            // is the row number.
            CCommonConstants.tblSilentInstallerSettings.Clear();
            for (int printerIndex = 0; printerIndex < settingsData.DriverInfoLst.Count; printerIndex++)
            {
                DriverInformation drvInfo = settingsData.DriverInfoLst[printerIndex];
                CCommonConstants.tblSilentInstallerSettings.Add(printerIndex, new List<string>()
                {
                    (printerIndex + 1).ToString(), drvInfo.PrinterName, drvInfo.ModelName, drvInfo.DriverType,
                    drvInfo.PortName, drvInfo.IpAddress, drvInfo.ProtocolType, drvInfo.QueueName,
                    drvInfo.AutoConfig, drvInfo.ShareName, drvInfo.PortType, drvInfo.PortNumber
                });
            }
        }

        /// <summary>
        /// Adds one row to the list view. The columns follow the index layout of
        /// tblSilentInstallerSettings; the port type is shown with its display text.
        /// </summary>
        private void AddModelToList(DriverInformation drvInfo)
        {
            int portTypeIndex = Array.IndexOf(portTypeValues, drvInfo.PortType);
            ListViewItem item = new ListViewItem((lstView_Models.Items.Count + 1).ToString());
            item.SubItems.AddRange(new string[]
            {
                drvInfo.PrinterName, drvInfo.ModelName, drvInfo.DriverType, drvInfo.PortName, drvInfo.IpAddress,
                drvInfo.ProtocolType, drvInfo.QueueName, drvInfo.AutoConfig, drvInfo.ShareName,
                (-1 == portTypeIndex) ? drvInfo.PortType : portTypeTexts[portTypeIndex], drvInfo.PortNumber
            });
            item.Tag = drvInfo;
            lstView_Models.Items.Add(item);
        }

        /// <summary>
        /// Lists the printer names of the rows as default-printer choices. The given name stays
        /// selected when it is still listed; otherwise the first printer is chosen.
        /// </summary>
        private void FillDefaultPrinterList(string defaultPrinter)
        {
            cmb_DefaultPrinter.Items.Clear();
            foreach (ListViewItem item in lstView_Models.Items)
            {
                string printerName = ((DriverInformation)item.Tag).PrinterName;
                if (!cmb_DefaultPrinter.Items.Contains(printerName))
                {
                    cmb_DefaultPrinter.Items.Add(printerName);
                }
            }
            int printerIndex = cmb_DefaultPrinter.Items.IndexOf(defaultPrinter);
            cmb_DefaultPrinter.SelectedIndex = (-1 == printerIndex && cmb_DefaultPrinter.Items.Count != 0) ? 0 : printerIndex;
        }

        private bool IsLocalPort
        {
            get { return cmb_PortType.SelectedIndex >= 0 && CCommonConstants.strLocalPort == portTypeValues[cmb_PortType.SelectedIndex]; }
        }

        /// <summary>
        /// Four dot-separated numbers from 0 to 255.
        /// </summary>
        private static bool IsValidIPAddress(string ipAddress)
        {
            byte part;
            string[] parts = ipAddress.Split('.');
            return parts.Length == 4 && parts.All(text => text.Length != 0 && text.All(char.IsDigit) && byte.TryParse(text, out part));
        }

        #endregion

        #region Function for Validate Controls

        /// <summary>
        /// Checks the printer entry fields before a row is added. Returns the message to show, or
        /// an empty string when the row can be added. Missing fields are listed one a line.
        /// </summary>
        internal string ValidatePrinterSettings()
        {
            List<string> list = new List<string>();
            if (string.Empty == cmb_ModelName.Text)
            {
                list.Add(lbl_ModelName.Text.TrimEnd(':'));
            }
            if (string.Empty == cmb_DriverType.Text)
            {
                list.Add(lbl_DriverType.Text.TrimEnd(':'));
            }
            if (string.IsNullOrWhiteSpace(txt_PrinterName.Text))
            {
                list.Add(lbl_PrinterName.Text.TrimEnd(':'));
            }
            if (string.IsNullOrWhiteSpace(txt_PortName.Text))
            {
                list.Add(lbl_PortName.Text.TrimEnd(':'));
            }
            // The queue name is used by LPR on a network port only.
            if (!IsLocalPort && opt_LPR.Checked && string.IsNullOrWhiteSpace(txt_QueueName.Text))
            {
                list.Add(lbl_QueueName.Text.TrimEnd(':'));
            }
            if (list.Count != 0)
            {
                return CCommonConstants.strValidateError + "\n" + string.Concat(list.Select(text => "\t" + text + "\n"));
            }

            if (txt_PrinterName.Text.IndexOfAny(printerNameChars) >= 0)
            {
                return CCommonConstants.strValidatePrinterNameError + " " + string.Join(" ", printerNameChars);
            }
            if (txt_ShareName.Text.IndexOfAny(shareNameChars) >= 0)
            {
                return CCommonConstants.strValidateShareNameError + " " + string.Join(" ", shareNameChars);
            }
            if (!IsLocalPort && !IsValidIPAddress(txt_IPAddress.Text.Trim()))
            {
                return CCommonConstants.strValidateIpaddressError;
            }
            if (IsLocalPort)
            {
                if (txt_PortName.Text.IndexOfAny(localPortNameChars) >= 0)
                {
                    return CCommonConstants.strValidatePortNameError1;
                }
            }
            else if (txt_PortName.Text.IndexOfAny(portNameChars) >= 0)
            {
                return string.Format(CCommonConstants.strPortNameError, string.Join(" ", portNameChars));
            }

            // A model may be added once for each of its driver types.
            foreach (ListViewItem item in lstView_Models.Items)
            {
                DriverInformation drvInfo = (DriverInformation)item.Tag;
                if (drvInfo.ModelName == cmb_ModelName.Text && drvInfo.DriverType == cmb_DriverType.Text)
                {
                    return CCommonConstants.strValidateListviewModelsError;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Checks the dialog before OK. Returns the message to show, or an empty string.
        /// </summary>
        internal string ValidateSettings()
        {
            if (string.IsNullOrWhiteSpace(txt_CommandLineArg.Text))
            {
                return CCommonConstants.strValidCommandlineArgMsg;
            }
            if (txt_CommandLineArg.Text.IndexOfAny(commandLineChars) >= 0)
            {
                return string.Format(CCommonConstants.strCommandValidError, string.Join(" ", commandLineChars));
            }
            // The combined printer-scanner modules write no Config.ini, so they need no printer,
            // as in the main form's check.
            if (lstView_Models.Items.Count == 0 && CCommonConstants.strPrnScanner != settingsData.ModuleName
                && CCommonConstants.strPrnPDLScanner != settingsData.ModuleName)
            {
                return CCommonConstants.strValidSettingsMsg;
            }
            return string.Empty;
        }

        #endregion

        #region Events

        /// <summary>
        /// Each time the dialog is shown it shows the stored settings, so edits left with Cancel
        /// are dropped and changes the main form made to SettingsData appear.
        /// </summary>
        private void InstallationSettingsForm_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                FillDefaultSettings(IstoLoadSilentSettings);
            }
        }

        /// <summary>
        /// Lists the driver types (emulations) of the chosen model, read from the driver files of
        /// the emulation language under the module folder.
        /// </summary>
        private void cmb_ModelName_SelectedIndexChanged(object sender, EventArgs e)
        {
            cmb_DriverType.Items.Clear();
            try
            {
                string modulePath = settingsData.DriverPath + "\\" + settingsData.ModuleName;
                string languagePath = modulePath + "\\" + settingsData.EmuLanguageName;
                if (!Directory.Exists(languagePath))
                {
                    languagePath = modulePath;
                }
                CPackage package = new CPackage();
                string isSiiFile = package.GetISsiiFile(modulePath);
                if (string.Empty == isSiiFile)
                {
                    isSiiFile = package.GetISsiiFile(settingsData.DriverPath);
                }
                List<string> emulations = new CInsGetModel().GetEmulations(cmb_ModelName.Text, isSiiFile, languagePath);
                if (null != emulations)
                {
                    cmb_DriverType.Items.AddRange(emulations.ToArray());
                }
            }
            catch (Exception ex)
            {
                CLogger.ReportToLogFile("Emulations not read: " + ex.Message);
            }
            if (cmb_DriverType.Items.Count != 0)
            {
                cmb_DriverType.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// IP address, protocol, port number and queue name apply to network ports only.
        /// </summary>
        private void cmb_PortType_SelectedIndexChanged(object sender, EventArgs e)
        {
            txt_IPAddress.Enabled = !IsLocalPort;
            opt_Raw.Enabled = !IsLocalPort;
            opt_LPR.Enabled = !IsLocalPort;
            num_PortNumber.Enabled = !IsLocalPort;
            txt_QueueName.Enabled = !IsLocalPort && opt_LPR.Checked;
        }

        /// <summary>
        /// Raw printing uses port 9100 and LPR port 515 with a queue name.
        /// </summary>
        private void opt_LPR_CheckedChanged(object sender, EventArgs e)
        {
            num_PortNumber.Value = opt_LPR.Checked ? 515 : 9100;
            txt_QueueName.Enabled = !IsLocalPort && opt_LPR.Checked;
        }

        internal void btn_Add_Click(object sender, EventArgs e)
        {
            string message = ValidatePrinterSettings();
            if (string.Empty != message)
            {
                MessageBox.Show(message, CCommonConstants.strValidationErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Fields that do not apply to the port type or protocol are stored empty.
            bool isNetworkPort = !IsLocalPort;
            AddModelToList(new DriverInformation(txt_PrinterName.Text.Trim(), cmb_ModelName.Text,
                isNetworkPort ? (opt_LPR.Checked ? CCommonConstants.szProtocolTypeLPR : CCommonConstants.szProtocolTypeRaw) : string.Empty,
                portTypeValues[cmb_PortType.SelectedIndex], cmb_DriverType.Text,
                isNetworkPort ? txt_IPAddress.Text.Trim() : string.Empty,
                isNetworkPort ? num_PortNumber.Value.ToString() : string.Empty,
                (isNetworkPort && opt_LPR.Checked) ? txt_QueueName.Text.Trim() : string.Empty,
                txt_PortName.Text.Trim(), txt_ShareName.Text.Trim(), chk_AutoConfig.Checked.ToString().ToLower()));
            FillDefaultPrinterList(cmb_DefaultPrinter.Text);
        }

        private void btn_Delete_Click(object sender, EventArgs e)
        {
            if (lstView_Models.SelectedItems.Count != 0 &&
                DialogResult.Yes == MessageBox.Show(CCommonConstants.strValidateListviewModelsDeleteError, CCommonConstants.strConfirmation,
                                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question))
            {
                foreach (ListViewItem item in lstView_Models.SelectedItems.Cast<ListViewItem>().ToList())
                {
                    lstView_Models.Items.Remove(item);
                }
                // The row numbers are given again in list order.
                foreach (ListViewItem item in lstView_Models.Items)
                {
                    item.Text = (item.Index + 1).ToString();
                }
                FillDefaultPrinterList(cmb_DefaultPrinter.Text);
            }
        }

        /// <summary>
        /// A click on the sorted column reverses the order; another column sorts ascending.
        /// </summary>
        private void lstView_Models_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e.Column == columnSorter.SortColumn)
            {
                columnSorter.ColumnSortOrder = (SortOrder.Ascending == columnSorter.ColumnSortOrder) ? SortOrder.Descending : SortOrder.Ascending;
            }
            else
            {
                columnSorter.SortColumn = e.Column;
                columnSorter.ColumnSortOrder = SortOrder.Ascending;
            }
            lstView_Models.Sort();
        }

        /// <summary>
        /// Stores the dialog's values in SettingsData and returns Yes, the only result the main
        /// form accepts. The printers keep the order the list shows.
        /// </summary>
        internal void btn_OK_Click(object sender, EventArgs e)
        {
            string message = ValidateSettings();
            if (string.Empty != message)
            {
                MessageBox.Show(message, CCommonConstants.strValidationErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            settingsData.SelectedExeFile = cmb_ExeFileName.Text;
            settingsData.CommandLineArg = txt_CommandLineArg.Text.Trim();
            settingsData.DriverInfoLst = lstView_Models.Items.Cast<ListViewItem>().Select(item => (DriverInformation)item.Tag).ToList();
            settingsData.ShowFinish = chk_ShowFinish.Checked;
            settingsData.HideReboot = chk_HideReboot.Checked;
            settingsData.DefaultPrinter = cmb_DefaultPrinter.Text;
            WriteConfigData();
            this.DialogResult = DialogResult.Yes;
            Close();
        }

        #endregion
    }
}
