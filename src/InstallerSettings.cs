/*
 * Runs a dialog that collects installer settings for one module: company name, Sii file name, a
 * start-menu name for the PcFax module, five feature flags and a checked list of target Windows
 * versions. The constructor builds a new CCommonImageData from the caller's one, loads localized
 * texts from an ini file, disables feature boxes whose source folders are absent and fills the OS
 * list. The Load handler then fills the controls either from the build tool's XML settings file or
 * from that image data. Text and check handlers filter input and write each change into imageData.
 * OK validates, folds the checked OS items into imageData and writes every setting as strings into
 * the shared CCommonConstants.tblInstallerSettings table.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace InstallerBuildTool
{

    public partial class InstallerSettings : Form
    {
        /// <summary>
        /// Chooses the source for the Load handler: true reads the XML settings file, false
        /// restores the boxes from imageData. The caller must set it before the form is shown,
        /// because it is only read in Installer_Settings_Load.
        /// </summary>
        public bool IstoLoadDefaultSettings { get; set; }
        #region Public Variables

        /// <summary>
        /// Built in the constructor from the caller's image data. The text and check handlers write
        /// every edit into it, and callers read the result through ImageData once the dialog
        /// closes.
        /// </summary>
        private CCommonImageData imageData;
        /// <summary>
        /// Used only for its character checks: CheckASCIICharacters and CheckInValidCharacters in
        /// the TextChanged handlers.
        /// </summary>
        CPackage insBuild = null;

        /// <summary>
        /// Gives the status of the settings.
        /// </summary>
        private bool defaultInstallerSettings = true;

        /// <summary>
        /// Copies the images selected in image data
        /// </summary>
        public CCommonImageData ImageData
        {
            // Returns the object the dialog edited, not the one passed to the constructor, so
            // callers must read settings from here.
            get { return imageData; }
        }

        /// <summary>
        /// Gives the status of the settings.
        /// </summary>
        public bool DefaultInstallerSettings
        {
            // Starts true and is set to false only when OK passes validation, so a caller can tell
            // whether the user confirmed new settings.
            get { return defaultInstallerSettings; }
            set { defaultInstallerSettings = value; }
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// Replaced in the constructor. Its order sets the display order of the checked list.
        /// </summary>
        List<string> OSList = new List<string>();
        /// <summary>
        /// Holds one entry per OS item, keyed by the item text. The constructor adds every OS as
        /// false, and GetSupportOS rewrites the values and hands the dictionary to
        /// imageData.SupportOS.
        /// </summary>
        Dictionary<string, bool> osDictionaryList = new Dictionary<string, bool>();
        /// <summary>
        /// Maps a base Windows name without an architecture suffix, such as "Windows 7", to the x86
        /// item text shown in the list. FillDefaultSettings reads it forward and
        /// UpdateInstallerSettingsToDictionary reads it in reverse.
        /// </summary>
        Dictionary<string, string> x86OSLst = new Dictionary<string, string>();
        /// <summary>
        /// Same mapping for x64 items. It also holds Server 2012 and 2016, which have no x86 entry.
        /// </summary>
        Dictionary<string, string> x64OSLst = new Dictionary<string, string>();
        /// <summary>
        /// Set from the constructor argument. It selects the PcFax-only start-menu field and is
        /// part of the folder paths that enable or disable the feature boxes.
        /// </summary>
        string moduleName = string.Empty;
        string sourcePath = string.Empty;
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the Installer_Settings class.
        /// </summary>
        public InstallerSettings(string selectedModule, CCommonImageData commonImageData)
        {
            // Creates the controls, so it must run before any line below that touches a control.
            InitializeComponent();
            // Fills the name tables that FillDefaultSettings and
            // UpdateInstallerSettingsToDictionary look up later.
            InitializeOSTable();
            imageData = new CCommonImageData(commonImageData);
            insBuild = new CPackage();
            // Overwrites the designer texts with localized ones. It also stores validation
            // messages and two label texts in shared CCommonConstants fields that the key handlers
            // show in tooltips.
            GetUIStrings();
            moduleName = selectedModule;
            // PcFax specific
            if (selectedModule.Equals(CCommonConstants.strPcfax))
            {
                // The start-menu field is shown and editable only for PcFax, and ValidateControls
                // requires it only for that module.
                lbl_StartMenuName.Enabled = true;
                txt_StartMenuName.Enabled = true;
                lbl_StartMenuName.Visible = true;
                txt_StartMenuName.Visible = true;
            }
            else
            {
                // For other modules the field is hidden but keeps its text, which
                // UpdateInstallerSettingsToDictionary still writes out.
                lbl_StartMenuName.Enabled = false;
                txt_StartMenuName.Enabled = false;
                lbl_StartMenuName.Visible = false;
                txt_StartMenuName.Visible = false;
            }
            // Tandem support can be chosen only if the folder <SourcePath>\<module>\<strSCPort>
            // exists. A disabled box stays unchecked, and the loading code never changes it.
            if (!System.IO.Directory.Exists(commonImageData.SourcePath + "\\" + moduleName + "\\" + CCommonConstants.strSCPort))
            {
                chk_TandemSupport.Enabled = false;
            }
            // IPP stays enabled if either the IPP port folder or the print folder exists under the
            // module's source folder; only when both are absent is it disabled.
            if (!(System.IO.Directory.Exists(commonImageData.SourcePath + "\\" + moduleName + "\\" + CCommonConstants.strSCIPPPort)
                    || System.IO.Directory.Exists(System.IO.Path.Combine(commonImageData.SourcePath, moduleName, CCommonConstants.strSCPRINT))))
            {
                chk_IppSupport.Enabled = false;
            }

            // Font support needs the module's font folder to exist.
            if (!System.IO.Directory.Exists(commonImageData.SourcePath + "\\" + moduleName + "\\" + CCommonConstants.strFont))
            {
                chk_FontSupport.Enabled = false;
            }
            // Assigning text that differs from the box's current text raises TextChanged. That
            // handler filters the value and writes the result back into imageData, so the stored
            // names may end up changed.
            txt_CompanyName.Text = imageData.CompanyName;
            txt_SiiFileName.Text = imageData.SiiFileName;
            txt_StartMenuName.Text = imageData.MenuName;
            #region preparation of os list for display

            // Clears the list and the dictionary before refilling them, because
            // osDictionaryList.Add throws on a key that is already present.
            chkLst_OS_Support.Items.Clear();
            osDictionaryList.Clear();
            OSList = new List<string>()
            {
                CCommonConstants.strWinXPx86,
                CCommonConstants.strWinXPx64,
                CCommonConstants.strWinVistax86,
                CCommonConstants.strWinVistax64,
                CCommonConstants.strWin7x86,
                CCommonConstants.strWin7x64,
                CCommonConstants.strWin8x86,
                CCommonConstants.strWin8x64,
                CCommonConstants.strWin2003x86,
                CCommonConstants.strWin2003x64,
                CCommonConstants.strWin2008x86,
                CCommonConstants.strWin2008x64,               
                CCommonConstants.strWin2012x64,
                CCommonConstants.strWin10x86,
                CCommonConstants.strWin10x64,
                CCommonConstants.strWin2016x64
            };
            // Each OS becomes one list item and one false entry in osDictionaryList.
            foreach (string os in OSList)
            {
                // With an empty SupportOS every item starts unchecked. Otherwise each item's check
                // state is looked up by its text, so SupportOS must contain a key for every entry
                // of OSList.
                if (imageData.SupportOS.Count != 0)
                    chkLst_OS_Support.Items.Add(os, imageData.SupportOS[os]);
                else
                    chkLst_OS_Support.Items.Add(os);
                osDictionaryList.Add(os, false);
            }

            #endregion
            // Keeps this dialog from getting its own taskbar button.
            this.ShowInTaskbar = false;
        }

        #endregion

        #region Form Load
        /// <summary>
        /// Handles the Load event of the Installer_Settings control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing
        /// the event data.</param>
        private void Installer_Settings_Load(object sender, EventArgs e)
        {
            // Runs after the constructor, so the Enabled states set by the folder checks are
            // already in place when the saved values are applied.
            FillDefaultSettings(IstoLoadDefaultSettings);
        }

        #endregion

        #region Function

        /// <summary>
        /// function to fill the installer Settings UI
        /// </summary>
        public void FillDefaultSettings(bool loadDefaultSettings = true)
        {
            // Two paths. true loads from the XML file; false pushes the flags held in imageData
            // into the enabled boxes and clears the flags of disabled ones. If the file or its
            // installer-settings node is missing, the true path does nothing and the constructor's
            // values stay.
            if (loadDefaultSettings)
            {
                if (System.IO.File.Exists((CCommonConstants.GetApplicationPath() + "\\" + CCommonConstants.strBuildToolSettingsXml)))
                {
                    //read all the settings from the configuration file and fill the UI settings
                    XMLDataParameters xmlData = new XMLDataParameters();
                    // The file is looked up next to the application, not in the module's source
                    // folder.
                    xmlData.LoadXml(CCommonConstants.GetApplicationPath() + "\\" + CCommonConstants.strBuildToolSettingsXml);
                    if (xmlData.QueryExists(CCommonConstants.cmdxmlInstallerSettings))
                    {
                        // Each Text assignment goes through the matching TextChanged handler, so
                        // values read from the file are filtered and stored in imageData just like
                        // typed input.
                        txt_CompanyName.Text = xmlData.QueryString(CCommonConstants.cmdxmlCompanyName);
                        txt_SiiFileName.Text = xmlData.QueryString(CCommonConstants.cmdxmlSiiFileName);
                        txt_StartMenuName.Text = xmlData.QueryString(CCommonConstants.cmdxmlStartMenuName);
                        // Network and USB boxes have no folder check and are always set from the
                        // file.
                        chk_Network_Support.Checked = xmlData.QueryBool(CCommonConstants.cmdxmlNetworkSupport);
                        if (chk_IppSupport.Enabled)
                        {
                            chk_IppSupport.Checked = xmlData.QueryBool(CCommonConstants.cmdxmlIppSupport);
                        }
                        if (chk_FontSupport.Enabled)
                        {
                            chk_FontSupport.Checked = xmlData.QueryBool(CCommonConstants.cmdxmlFontSupport);
                        }
                        chk_UsbSupport.Checked = xmlData.QueryBool(CCommonConstants.cmdxmlUsbSupport);
                        if (chk_TandemSupport.Enabled)
                        {
                            chk_TandemSupport.Checked = xmlData.QueryBool(CCommonConstants.cmdxmlTandemSupport);
                        }
                        // A box that already held the file's value raised no CheckedChanged, and a
                        // disabled one stays unchecked, so imageData takes each flag from its box.
                        imageData.NetworkSupport = chk_Network_Support.Checked;
                        imageData.IppSupport = chk_IppSupport.Checked;
                        imageData.UsbSupport = chk_UsbSupport.Checked;
                        imageData.TandemSupport = chk_TandemSupport.Checked;
                        imageData.FontSupport = chk_FontSupport.Checked;
                        // XPath-style positions start at 1, so the loop runs from 1 through count
                        // inclusive and reads each OS node by its [i] index.
                        int count = xmlData.QueryCount(CCommonConstants.cmdxmlOS);
                        for (int i = 1; i <= count; i++)
                        {
                            xmlData.QueryCount(CCommonConstants.cmdxmlOS + "[" + i + "]");
                            string[] attribFilter = { CCommonConstants.osAttributeName, CCommonConstants.osAttributeValue };
                            // The attribute filter fixes the order of the result: index 0 is the
                            // OS name and index 1 is its checked value.
                            string[] OSAttributes = xmlData.QueryStringAttribute(CCommonConstants.cmdxmlOS + "[" + i + "]", attribFilter);
                            string OSIndex = string.Empty;
                            string OSValue = OSAttributes[1];

                            // Example: "Windows 7 x86" contains "x86", so " x86" is removed and
                            // "Windows 7" is looked up in x86OSLst, which gives the strWin7x86
                            // item. A name with neither suffix, or a base name missing from the
                            // table, leaves OSIndex empty and the entry is skipped.
                            if (OSAttributes[0].Contains("x86"))
                            {
                                if (x86OSLst.ContainsKey(OSAttributes[0].Replace(" x86", "")))
                                {
                                    OSIndex = x86OSLst[OSAttributes[0].Replace(" x86", "")];
                                }
                            }
                            else if (OSAttributes[0].Contains("x64"))
                            {
                                if (x64OSLst.ContainsKey(OSAttributes[0].Replace(" x64", "")))
                                {
                                    OSIndex = x64OSLst[OSAttributes[0].Replace(" x64", "")];
                                }
                            }

                            // An empty OSIndex means the name matched no table entry, so no list
                            // item is touched.
                            if (string.Empty != OSIndex)
                            {
                                int os_index = chkLst_OS_Support.Items.IndexOf(OSIndex);
                                // Convert.ToBoolean accepts "true" or "false" in any letter case
                                // and throws FormatException for any other text.
                                chkLst_OS_Support.SetItemChecked(os_index, Convert.ToBoolean(OSValue));
                            }
                        }
                        // GetSupportOS must run first, because UpdateInstallerSettingsToDictionary
                        // reads the OS states from imageData.SupportOS.
                        GetSupportOS();
                        UpdateInstallerSettingsToDictionary();
                        // Returning here skips nothing; it only marks that the file path is
                        // complete.
                        return;
                    }
                }
            }
            else
            {
                // Restoring from imageData: an enabled box takes the stored flag. A disabled box
                // keeps its unchecked state and its flag is forced to false, so imageData never
                // claims a feature whose folder is missing.
                if (chk_FontSupport.Enabled)
                {
                    chk_FontSupport.Checked = imageData.FontSupport;
                }
                else
                {
                    imageData.FontSupport = false;
                }
                if (chk_IppSupport.Enabled)
                {
                    chk_IppSupport.Checked = imageData.IppSupport;
                }
                else
                {
                    imageData.IppSupport = false;
                }
                if (chk_Network_Support.Enabled)
                {
                    chk_Network_Support.Checked = imageData.NetworkSupport;
                }
                else
                {
                    imageData.NetworkSupport = false;
                }
                if (chk_TandemSupport.Enabled)
                {
                    chk_TandemSupport.Checked = imageData.TandemSupport;
                }
                else
                {
                    imageData.TandemSupport = false;
                }
                if (chk_UsbSupport.Enabled)
                {
                    chk_UsbSupport.Checked = imageData.UsbSupport;
                }
                else
                {
                    imageData.UsbSupport = false;
                }
            }
        }

        /// <summary>
        /// Initialize OS table
        /// </summary>
        void InitializeOSTable()
        {
            // Keys are the base names used in the XML name attribute and in the keys written by
            // UpdateInstallerSettingsToDictionary; values must match the item texts in OSList
            // exactly.
            x86OSLst = new Dictionary<string, string>();
            x86OSLst.Add("Windows XP", CCommonConstants.strWinXPx86);
            x86OSLst.Add("Windows Vista", CCommonConstants.strWinVistax86);
            x86OSLst.Add("Windows Server 2003", CCommonConstants.strWin2003x86);
            x86OSLst.Add("Windows Server 2008", CCommonConstants.strWin2008x86);
            x86OSLst.Add("Windows 7", CCommonConstants.strWin7x86);
            x86OSLst.Add("Windows 8", CCommonConstants.strWin8x86);
            x86OSLst.Add("Windows 10", CCommonConstants.strWin10x86);

            // Two more names than the x86 table: Server 2012 and Server 2016 exist only as x64
            // items.
            x64OSLst = new Dictionary<string, string>();
            x64OSLst.Add("Windows XP", CCommonConstants.strWinXPx64);
            x64OSLst.Add("Windows Vista", CCommonConstants.strWinVistax64);
            x64OSLst.Add("Windows Server 2003", CCommonConstants.strWin2003x64);
            x64OSLst.Add("Windows Server 2008", CCommonConstants.strWin2008x64);
            x64OSLst.Add("Windows 7", CCommonConstants.strWin7x64);
            x64OSLst.Add("Windows 8", CCommonConstants.strWin8x64);
            x64OSLst.Add("Windows Server 2012", CCommonConstants.strWin2012x64);
            x64OSLst.Add("Windows 10", CCommonConstants.strWin10x64);
            x64OSLst.Add("Windows Server 2016", CCommonConstants.strWin2016x64);

        }

        #endregion

        #region Buttons Click

        /// <summary>
        ///  function to handle OK button click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_OK_Click(object sender, EventArgs e)
        {
            // An empty string means every check passed. Otherwise it holds one tab-indented line
            // per failing field.
            string validationId = ValidateControls();
            if (validationId == string.Empty)
            {
                // The order matters: the checked items go into imageData.SupportOS before
                // UpdateInstallerSettingsToDictionary reads them.
                GetSupportOS();
                this.DialogResult = DialogResult.Yes;
                UpdateInstallerSettingsToDictionary();
                // Records that the user confirmed settings. Callers read this through
                // DefaultInstallerSettings.
                defaultInstallerSettings = false;
                Close();
            }
            else
            {
                // The form stays open so the user can correct the fields listed in the message.
                MessageBox.Show(CCommonConstants.strValidateError + "\n" + validationId, CCommonConstants.strValidationErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        /// <summary>
        /// Rebuilds the OS states from the check list and assigns osDictionaryList to
        /// imageData.SupportOS.
        /// </summary>
        private void GetSupportOS()
        {
            // Resets every item to false first, so an item the user unchecked does not keep an
            // earlier true.
            if (chkLst_OS_Support.Items.Count != 0)
            {
                foreach (string os in chkLst_OS_Support.Items)
                {
                    osDictionaryList[os] = false;
                }
            }
            // Then sets true for each checked item. Example: if only the Windows 10 x64 item is
            // checked, that key ends true and every other key ends false.
            foreach (string os in chkLst_OS_Support.CheckedItems)
            {
                osDictionaryList[os] = true;
            }
            imageData.SupportOS = osDictionaryList;
        }

        /// <summary>
        /// function to handle Cancel button click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;
            Close();
        }

        #endregion

        #region Function for Validate Controls

        /// <summary>
        /// Function to valodate all the controls which are avaliable in the UI
        /// </summary>
        /// <returns></returns>
        string ValidateControls()
        {
            // Collects the names of every missing field rather than stopping at the first one.
            string messageText = string.Empty;
            List<string> list = new List<string>();

            // IsNullOrWhiteSpace treats a name made only of spaces as missing.
            if (string.IsNullOrWhiteSpace(txt_CompanyName.Text))
            {
                list.Add(GetStringWithoutColon(lbl_CompanyName_Installer.Text));
                // Each failing check moves focus, so the last failing control in this order keeps
                // the focus.
                txt_CompanyName.Focus();
            }
            if (string.IsNullOrWhiteSpace(txt_SiiFileName.Text))
            {
                list.Add(GetStringWithoutColon(lbl_SiiFileName.Text));
                txt_SiiFileName.Focus();
            }
            // The start-menu name is required only for the PcFax module, matching the constructor,
            // which shows the field only for that module.
            if ((CCommonConstants.strPcfax == moduleName) && string.IsNullOrWhiteSpace(txt_StartMenuName.Text))
            {
                list.Add(GetStringWithoutColon(lbl_StartMenuName.Text));
                txt_StartMenuName.Focus();
            }
            // At least one operating system must be checked.
            if (chkLst_OS_Support.CheckedItems.Count == 0)
            {
                list.Add(grp_SupportOS.Text);
                chkLst_OS_Support.Focus();
            }

            // Example: an empty company name and no checked OS give "\tCompany Name\n\tSupported
            // OS\n", using the label texts without their colons.
            foreach (string fieldName in list)
            {
                messageText = messageText + "\t" + fieldName + "\n";
            }

            return messageText;
        }

        #endregion

        #region Validation

        /// <summary>
        /// Restricting invalid characters and special symbols to the Company Name and Sii FileName
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_CompanyName_KeyPress(object sender, KeyPressEventArgs e)
        {
            // A new balloon tooltip is created on each keypress and shown only when the key is
            // rejected.
            ToolTip tt = new ToolTip();
            tt.RemoveAll();
            tt.IsBalloon = true;
            // Allowed characters letters, digits, control or blank space.
            if (!char.IsControl(e.KeyChar)
                && !char.IsLetter(e.KeyChar)
                && !char.IsDigit(e.KeyChar)
                && (e.KeyChar != ' '))
            {
                // The warning is shown at the cursor's hot spot for AutoPopDelay, which is one
                // second.
                tt.InitialDelay = 1000;
                tt.SetToolTip(txt_CompanyName, "");
                tt.AutoPopDelay = 1000;
                tt.Active = false;
                tt.Active = false;
                tt.Show(CCommonConstants.strValidateInstalerCompanyError, txt_CompanyName, Cursor.HotSpot, tt.AutoPopDelay);
                tt.Active = true;
                tt.Show(CCommonConstants.strValidateInstalerCompanyError, txt_CompanyName, Cursor.HotSpot, tt.AutoPopDelay);
                // Setting Handled drops the key, so the character never reaches the box. Pasted
                // text bypasses this handler, which is why TextChanged filters as well.
                e.Handled = true;
            }

        }

        /// <summary>
        /// Filters the company name after any change, typed or pasted, then stores the trimmed text
        /// in imageData.
        /// </summary>
        private void txt_CompanyName_TextChanged(object sender, EventArgs e)
        {
            ToolTip tt = new ToolTip();
            tt.RemoveAll();
            tt.IsBalloon = true;
            bool isNonASCII = false;
            // The checker returns the text to keep and reports through isNonASCII whether it found
            // characters outside ASCII. Assigning Text from inside this handler raises TextChanged
            // again whenever the value changes.
            txt_CompanyName.Text = insBuild.CheckASCIICharacters(txt_CompanyName.Text, out isNonASCII);
            // Spaces are not in this list, so company names may contain them, unlike Sii file
            // names.
            char[] specialChar = new char[] { '\\', '`', '!', '@', '#', '$', '%', '^', '&', '*', '(', ')', '-', '_', '=', '+', ',', '<', '>', '.', ';', ':', '\'', '"', '[', '{', ']', '}', '|', '/', '?', '~' };
            if (insBuild.CheckInValidCharacters(txt_CompanyName.Text, specialChar) || isNonASCII)
            {
                string text = txt_CompanyName.Text;
                int i;
                // Removes every listed character one at a time. Example: "A&B.C" becomes "ABC".
                while ((i = text.IndexOfAny(specialChar)) >= 0)
                {
                    text = text.Remove(i, 1);
                }

                tt.InitialDelay = 1000;
                tt.SetToolTip(txt_CompanyName, "");
                tt.AutoPopDelay = 1000;
                tt.Active = false;
                tt.Active = false;
                tt.Show(CCommonConstants.strValidateInstalerCompanyError, txt_CompanyName, Cursor.HotSpot, tt.AutoPopDelay);
                tt.Active = true;
                tt.Show(CCommonConstants.strValidateInstalerCompanyError, txt_CompanyName, Cursor.HotSpot, tt.AutoPopDelay);

                txt_CompanyName.Text = text;
            }
            // Reassigning Text resets the caret, so it is moved back to the end to let typing
            // continue.
            txt_CompanyName.SelectionStart = txt_CompanyName.Text.Length;
            // Leading and trailing spaces are trimmed only in the stored value; the box still
            // shows them.
            imageData.CompanyName = txt_CompanyName.Text.Trim();
        }

        /// <summary>
        /// Same filtering as the company name, with the Sii warning text. The designer limits this
        /// box to three characters.
        /// </summary>
        private void txt_SiiFileName_TextChanged(object sender, EventArgs e)
        {
            ToolTip tt = new ToolTip();
            tt.RemoveAll();
            tt.IsBalloon = true;
            bool isNonASCII = false;
            txt_SiiFileName.Text = insBuild.CheckASCIICharacters(txt_SiiFileName.Text, out isNonASCII);
            // This list adds a space, so "a b" becomes "ab".
            char[] specialChar = new char[] { '\\', '`', '!', ' ', '@', '#', '$', '%', '^', '&', '*', '(', ')', '-', '_', '=', '+', ',', '<', '>', '.', ';', ':', '\'', '"', '[', '{', ']', '}', '|', '/', '?', '~' };
            if (insBuild.CheckInValidCharacters(txt_SiiFileName.Text, specialChar) || isNonASCII)
            {
                string text = txt_SiiFileName.Text;
                int i;
                while ((i = text.IndexOfAny(specialChar)) >= 0)
                {
                    text = text.Remove(i, 1);
                }

                tt.InitialDelay = 1000;
                tt.SetToolTip(txt_SiiFileName, "");
                tt.AutoPopDelay = 1000;
                tt.Active = false;
                tt.Active = false;
                tt.Show(CCommonConstants.strValidateInstalerSiiError, txt_SiiFileName, Cursor.HotSpot, tt.AutoPopDelay);
                tt.Active = true;
                tt.Show(CCommonConstants.strValidateInstalerSiiError, txt_SiiFileName, Cursor.HotSpot, tt.AutoPopDelay);

                txt_SiiFileName.Text = text;
                // Here the caret is moved only when characters were removed.
                txt_SiiFileName.SelectionStart = txt_SiiFileName.Text.Length;
            }
            // The trimmed value goes to imageData on every change, even when nothing was removed.
            imageData.SiiFileName = txt_SiiFileName.Text.Trim();
        }

        /// <summary>
        /// Accepts only letters, digits and control keys; a space is rejected here, unlike in the
        /// company name.
        /// </summary>
        private void txt_SiiFileName_KeyPress(object sender, KeyPressEventArgs e)
        {
            ToolTip tt = new ToolTip();
            tt.RemoveAll();
            tt.IsBalloon = true;
            // Allowed characters letters, digits or control.
            if (!char.IsControl(e.KeyChar)
                && !char.IsLetter(e.KeyChar)
                && !char.IsDigit(e.KeyChar))
            {
                tt.InitialDelay = 1000;
                tt.SetToolTip(txt_SiiFileName, "");
                tt.AutoPopDelay = 1000;
                tt.Active = false;
                tt.Active = false;
                tt.Show(CCommonConstants.strValidateInstalerSiiError, txt_SiiFileName, Cursor.HotSpot, tt.AutoPopDelay);
                tt.Active = true;
                tt.Show(CCommonConstants.strValidateInstalerSiiError, txt_SiiFileName, Cursor.HotSpot, tt.AutoPopDelay);
                e.Handled = true;
            }

        }

        /// <summary>
        /// Uses a shorter list than the other boxes and runs no ASCII check, so spaces, hyphens and
        /// non-ASCII letters stay in the start-menu name.
        /// </summary>
        private void txt_StartMenuName_TextChanged(object sender, EventArgs e)
        {
            ToolTip tt = new ToolTip();
            tt.RemoveAll();
            tt.IsBalloon = true;
            char[] specialChar = new char[] { '\\', '*', '?', ':', '<', '>', '|', '%', '"', '&', ';' };
            if (insBuild.CheckInValidCharacters(txt_StartMenuName.Text, specialChar))
            {
                string text = txt_StartMenuName.Text;
                int i;
                while ((i = text.IndexOfAny(specialChar)) >= 0)
                {
                    text = text.Remove(i, 1);
                }

                tt.InitialDelay = 1000;
                tt.SetToolTip(txt_StartMenuName, "");
                tt.AutoPopDelay = 1000;
                tt.Active = false;
                tt.Active = false;
                // The localized message is followed by the list of forbidden characters, so the
                // user sees what was removed.
                tt.Show(CCommonConstants.strValidateInstalerMenuError + (" \n \t \\ * ? : < > | % \" & ; "), txt_StartMenuName, Cursor.HotSpot, tt.AutoPopDelay);
                tt.Active = true;
                tt.Show(CCommonConstants.strValidateInstalerMenuError + (" \n \t \\ * ? : < > | % \" & ; "), txt_StartMenuName, Cursor.HotSpot, tt.AutoPopDelay);

                txt_StartMenuName.Text = text;
                txt_StartMenuName.SelectionStart = txt_StartMenuName.Text.Length;
            }
            // Stores the trimmed name even when the field is hidden for modules other than PcFax.
            imageData.MenuName = txt_StartMenuName.Text.Trim();
        }

        private void txt_StartMenuName_KeyPress(object sender, KeyPressEventArgs e)
        {
            ToolTip tt = new ToolTip();
            tt.RemoveAll();
            tt.IsBalloon = true;

            // Allowed characters a-z or A-Z or digits or control or blank space.
            if (!char.IsControl(e.KeyChar)
                && !char.IsLetterOrDigit(e.KeyChar))
            {
                // Only the listed characters are blocked; other punctuation, such as '-' or '.',
                // still gets through.
                char[] specialChar = new char[] { '\\', '*', '?', ':', '<', '>', '|', '%', '"', '&', ';' };
                if (specialChar.Contains(e.KeyChar))
                {
                    tt.InitialDelay = 1000;
                    tt.SetToolTip(txt_StartMenuName, "");
                    tt.AutoPopDelay = 1000;
                    tt.Active = false;
                    tt.Active = false;
                    tt.Show(CCommonConstants.strValidateInstalerMenuError + (" \n \t \\ * ? : < > | % \" & ; "), txt_StartMenuName, Cursor.HotSpot, tt.AutoPopDelay);
                    tt.Active = true;
                    tt.Show(CCommonConstants.strValidateInstalerMenuError + (" \n \t \\ * ? : < > | % \" & ; "), txt_StartMenuName, Cursor.HotSpot, tt.AutoPopDelay);
                    // Swallows the key after showing the warning, so the box never receives it.
                    e.Handled = true;
                }
            }
        }

        #endregion

        #region Get/Sets UI language
        /// <summary>
        /// Function to get the Strings from the BuildToolString.ini file.
        /// </summary>
        void GetUIStrings()
        {
            // Reads localized texts from the build tool's string ini file next to the application.
            // If the file is missing, the designer texts stay.
            string path = CCommonConstants.GetApplicationPath();
            string filename = path + "\\" + CCommonConstants.strBuildToolStringFile;
            if (System.IO.File.Exists(filename))
            {
                System.Text.StringBuilder language = new System.Text.StringBuilder(256);
                // The [SELECTED LANGUAGE] LANGUAGE value names the ini section that holds the
                // texts to use.
                NativeMethods.GetPrivateProfileString("SELECTED LANGUAGE",
                                  "LANGUAGE", "",
                                  language,
                                  256,
                                  filename);
                string SelectedLanguage = language.ToString();
                CLogger.ReportToLogFile("Selected language: " + SelectedLanguage);
                // Section names come back as nul-separated text, decoded as UTF-16, so the
                // 3500-byte buffer holds at most 1750 characters. Splitting on nul yields empty
                // strings for the unused tail, and the check below skips them.
                byte[] buffer = new byte[3500];
                NativeMethods.GetPrivateProfileSectionNames(buffer, buffer.Length, filename);
                string sections = System.Text.Encoding.Unicode.GetString(buffer);
                string[] sectionNames = sections.Split('\0');

                foreach (string sectionName in sectionNames)
                {
                    // Texts are applied only when a section with exactly the selected name exists;
                    // otherwise every control keeps its designer text.
                    if ((sectionName != string.Empty) && (sectionName == SelectedLanguage))
                    {
                        // The StringBuilder is reused for every call, and each read replaces its
                        // contents. A key missing from the section yields the empty default, which
                        // sets that control's text to "".
                        NativeMethods.GetPrivateProfileString(SelectedLanguage, "IDC_INSTALLER_SETTINGS_TITLE", "",
                                              language, 256, filename);
                        this.Text = language.ToString();
                        NativeMethods.GetPrivateProfileString(SelectedLanguage, "IDC_COMPANY_NAME_LABEL", "",
                                             language, 256, filename);
                        lbl_CompanyName_Installer.Text = language.ToString();
                        NativeMethods.GetPrivateProfileString(SelectedLanguage, "IDC_SII_FILE_NAME_LABEL", "",
                                            language, 256, filename);
                        // The label text is also stored in a shared CCommonConstants field, so
                        // other code using that field sees the localized label.
                        lbl_SiiFileName.Text = CCommonConstants.strSiiFileNameLbl = language.ToString();
                        NativeMethods.GetPrivateProfileString(SelectedLanguage, "IDC_START_MENU_NAME_LABEL", "",
                                            language, 256, filename);
                        lbl_StartMenuName.Text = CCommonConstants.strStartMenuNameLbl = language.ToString();
                        NativeMethods.GetPrivateProfileString(SelectedLanguage, "IDC_INSTALLER_FILE_SETTINGS_GROUPBOX", "",
                                            language, 256, filename);
                        grp_InstallerSettings.Text = language.ToString();

                        NativeMethods.GetPrivateProfileString(SelectedLanguage, "IDC_SELECT_SUPPORTED_OS_GROUPBOX", "",
                                           language, 256, filename);
                        grp_SupportOS.Text = language.ToString();
                        NativeMethods.GetPrivateProfileString(SelectedLanguage, "IDC_CANCEL_BUTTON", "",
                                            language, 256, filename);
                        btn_Cancel.Text = language.ToString();
                        NativeMethods.GetPrivateProfileString(SelectedLanguage, "IDC_OK_BUTTON", "",
                                            language, 256, filename);
                        btn_OK.Text = language.ToString();

                        NativeMethods.GetPrivateProfileString(SelectedLanguage, "IDC_COMPANYNAME_VALIDATION_MSG", "",
                                            language, 256, filename);
                        // The validation messages go into shared fields that this form's key and
                        // text handlers show in their tooltips.
                        CCommonConstants.strValidateInstalerCompanyError = language.ToString();
                        NativeMethods.GetPrivateProfileString(SelectedLanguage, "IDC_SIINAME_VALIDATION_MSG", "",
                                            language, 256, filename);
                        CCommonConstants.strValidateInstalerSiiError = language.ToString();
                        NativeMethods.GetPrivateProfileString(SelectedLanguage, "IDC_MENUNAME_VALIDATION_MSG", "",
                                            language, 256, filename);
                        CCommonConstants.strValidateInstalerMenuError = language.ToString();
                        //  Ui for Additional Options 
                        NativeMethods.GetPrivateProfileString(SelectedLanguage, "IDC_NETWORK_SUPPORT_CHECKBOX", "",
                                           language, 256, filename);
                        chk_Network_Support.Text = language.ToString();
                        NativeMethods.GetPrivateProfileString(SelectedLanguage, "IDC_IPP_SUPPORT_CHECKBOX", "",
                                           language, 256, filename);
                        chk_IppSupport.Text = language.ToString();
                        NativeMethods.GetPrivateProfileString(SelectedLanguage, "IDC_USB_SUPPORT_CHECKBOX", "",
                                            language, 256, filename);
                        chk_UsbSupport.Text = language.ToString();
                        NativeMethods.GetPrivateProfileString(SelectedLanguage, "IDC_TANDEMPRINT_SUPPORT_CHECKBOX", "",
                                            language, 256, filename);
                        chk_TandemSupport.Text = language.ToString();
                        NativeMethods.GetPrivateProfileString(SelectedLanguage, "IDC_FONT_SUPPORT_CHECKBOX", "",
                                            language, 256, filename);
                        chk_FontSupport.Text = language.ToString();
                    }
                }
            }
        }
        #endregion


        /// <summary>
        /// Each of the five check handlers mirrors its box into the matching imageData flag, so
        /// imageData reflects the user's choice even before OK is pressed.
        /// </summary>
        private void chk_Network_Support_CheckedChanged(object sender, EventArgs e)
        {
            if (chk_Network_Support.Checked)
            {
                imageData.NetworkSupport = true;
            }
            else
            {
                imageData.NetworkSupport = false;
            }

        }

        /// <summary>
        /// Mirrors the IPP box into imageData.IppSupport.
        /// </summary>
        private void chk_IppSupport_CheckedChanged(object sender, EventArgs e)
        {
            if (chk_IppSupport.Checked)
            {
                imageData.IppSupport = true;
            }
            else
            {
                imageData.IppSupport = false;
            }
        }

        /// <summary>
        /// Mirrors the USB box into imageData.UsbSupport.
        /// </summary>
        private void chk_UsbSupport_CheckedChanged(object sender, EventArgs e)
        {
            if (chk_UsbSupport.Checked)
            {
                imageData.UsbSupport = true;
            }
            else
            {
                imageData.UsbSupport = false;
            }
        }

        /// <summary>
        /// Mirrors the TandemPrint box into imageData.TandemSupport.
        /// </summary>
        private void chk_TandemSupport_CheckedChanged(object sender, EventArgs e)
        {
            if (chk_TandemSupport.Checked)
            {
                imageData.TandemSupport = true;
            }
            else
            {
                imageData.TandemSupport = false;
            }
        }

        /// <summary>
        /// Mirrors the font box into imageData.FontSupport.
        /// </summary>
        private void chk_FontSupport_CheckedChanged(object sender, EventArgs e)
        {
            if (chk_FontSupport.Checked)
            {
                imageData.FontSupport = true;
            }
            else
            {
                imageData.FontSupport = false;
            }
        }

        // This function is used to remove the last character which is in the label control name
        // ex. if in controltext if we pass "Module Name :", this time function returns "Module Name"
        string GetStringWithoutColon(string controlText)
        {
            // Drops the last character whatever it is, so the label text must end with a colon.
            // Example: "Sii File Name:" becomes "Sii File Name".
            return controlText.Remove(controlText.Length - 1, 1);
        }

        private void UpdateInstallerSettingsToDictionary()
        {
            // Clears the shared table first, so each call replaces the previous settings instead
            // of adding to them.
            CCommonConstants.tblInstallerSettings.Clear();
            CCommonConstants.tblInstallerSettings.Add(CCommonConstants.xmlCompanyName, txt_CompanyName.Text);
            CCommonConstants.tblInstallerSettings.Add(CCommonConstants.xmlSIIFileName, txt_SiiFileName.Text);
            CCommonConstants.tblInstallerSettings.Add(CCommonConstants.xmlStartMenuName, txt_StartMenuName.Text);
            // Flags are stored as lowercase "true" or "false", because bool.ToString gives "True"
            // or "False".
            CCommonConstants.tblInstallerSettings.Add(CCommonConstants.xmlNetworkSupport, (chk_Network_Support.Checked).ToString().ToLower());
            CCommonConstants.tblInstallerSettings.Add(CCommonConstants.xmlIPPSupport, (chk_IppSupport.Checked).ToString().ToLower());
            CCommonConstants.tblInstallerSettings.Add(CCommonConstants.xmlUSBSupport, (chk_UsbSupport.Checked).ToString().ToLower());
            CCommonConstants.tblInstallerSettings.Add(CCommonConstants.xmlTandemPrintSupport, (chk_TandemSupport.Checked).ToString().ToLower());
            CCommonConstants.tblInstallerSettings.Add(CCommonConstants.xmlFontSupport, (chk_FontSupport.Checked).ToString().ToLower());
            // Turns each OS item text back into the file's naming. Example: the strWin7x64 item
            // matches the "Windows 7" entry in x64OSLst and is written under the key "Windows 7
            // x64". An item text found in neither table is not written.
            foreach (KeyValuePair<string, bool> supportedOS in imageData.SupportOS)
            {
                foreach (KeyValuePair<string, string> osTableEntry in x86OSLst)
                {
                    if (osTableEntry.Value == supportedOS.Key)
                    {
                        CCommonConstants.tblInstallerSettings.Add((osTableEntry.Key + " x86"), (supportedOS.Value).ToString().ToLower());
                    }
                }
                foreach (KeyValuePair<string, string> osTableEntry in x64OSLst)
                {
                    if (osTableEntry.Value == supportedOS.Key)
                    {
                        CCommonConstants.tblInstallerSettings.Add((osTableEntry.Key + " x64"), (supportedOS.Value).ToString().ToLower());
                    }
                }
            }
        }
    }
}
