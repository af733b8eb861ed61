/*
 * Localizes the main form from an INI string file and validates the company, series and version
 * text boxes. GetUIStrings finds the INI section named by the SELECTED LANGUAGE/LANGUAGE key and
 * copies each key's value into a control caption, into a static CCommonConstants field, or into
 * both. The validation handlers read their tooltip messages from those fields when they show them,
 * so the messages reflect the last load. Each validated box has a KeyPress handler that refuses
 * forbidden keys with a balloon tooltip, and a TextChanged handler that strips forbidden
 * characters from the full text, shows the same tooltip and copies the trimmed result into
 * packageData. The series and version handlers share one rule: the package name box is enabled
 * only while both are empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Linq;
using System.Text;
using System.Security.Principal;
using System.Xml.Linq;
using System.Runtime.InteropServices;

namespace InstallerBuildTool
{
    /// <summary>
    /// Initiate Installation Build Tool
    /// </summary>
    public partial class InstallerBuildToolForm : Form
    {
        /// <summary>
        /// get strings from installer for Localization
        /// </summary>
        private void GetUIStrings()
        {
            // The INI path is the application folder and the string file name joined by a
            // backslash. If that file does not exist, nothing is localized and every control keeps
            // its designer text.
            String strAppPath = CCommonConstants.GetApplicationPath();
            String strFileNameIniFilePath = strAppPath + "\\" + CCommonConstants.strBuildToolStringFile;

            if (File.Exists(strFileNameIniFilePath))
            {
                // One buffer serves every read below. Each GetPrivateProfileString call overwrites
                // it, so ToString must be taken right after the call whose value is wanted. Its
                // capacity of 256 matches the size passed to each call, so a longer INI value
                // comes back truncated.
                StringBuilder szBuffer = new StringBuilder(256);

                // If the LANGUAGE key is absent, the empty default is returned. Empty section
                // names are skipped below, so no section then matches and nothing is localized.
                NativeMethods.GetPrivateProfileString("SELECTED LANGUAGE", "LANGUAGE", "", szBuffer, 256, strFileNameIniFilePath);
                String strLSection = szBuffer.ToString();
                // The language name is logged before any section is scanned, even when it is empty
                // or matches no section.
                CLogger.ReportToLogFile("Tool UI language: " + strLSection);
                // 3500 bytes hold 1750 UTF-16 characters. The section list is returned as
                // null-separated names, so a list longer than the buffer is cut off and any
                // section past that point can never be matched.
                Byte[] buffer = new Byte[3500];
                NativeMethods.GetPrivateProfileSectionNames(buffer, buffer.Length, strFileNameIniFilePath);
                // Decoding as UTF-16, trimming the nulls at both ends and splitting on null leaves
                // one entry per section name. For example, bytes for "A\0B\0\0" followed by zero
                // padding become the two names "A" and "B".
                String[] sectionNames = Encoding.Unicode.GetString(buffer).Trim('\0').Split('\0');
                foreach (String strSection in sectionNames)
                {
                    // Guards against empty entries, which would otherwise match an empty language
                    // name.
                    if (strSection != String.Empty)
                    {
                        // Exact, case-sensitive string equality selects the section. Every other
                        // section is passed over, so with no match the controls and
                        // CCommonConstants keep their previous values.
                        if (strSection == strLSection)
                        {
                            // Every key below is read with an empty default. A key missing from
                            // the language section therefore sets its caption or message to an
                            // empty string instead of keeping the old text. The title goes to both
                            // the form caption and CCommonConstants.strAppTitle.
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_TITLE", "", szBuffer, 256, strFileNameIniFilePath);
                            this.Text = szBuffer.ToString();
                            CCommonConstants.strAppTitle = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_SOFTWARE_FOLDER_LABEL", "", szBuffer, 256, strFileNameIniFilePath);
                            // Captions are assigned one key at a time in this order. The order
                            // only matters where a control is written twice, as grp_InstallerType
                            // is further down.
                            lbl_Caption.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_BROWSE_BUTTON", "", szBuffer, 256, strFileNameIniFilePath);
                            btn_Browse.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_OUTPUT_BROWSE_BUTTON", "", szBuffer, 256, strFileNameIniFilePath);
                            btn_Change.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_DESTPATH_BROWSE_BUTTON", "", szBuffer, 256, strFileNameIniFilePath);
                            btn_DestinationBrowse.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_PACKAGE_INFORMATION_GROUPBOX", "", szBuffer, 256, strFileNameIniFilePath);
                            grp_Package_Information.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_SERIES_SOFTWARE_NAME_LABEL", "", szBuffer, 256, strFileNameIniFilePath);
                            lbl_SeriesName.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_PACKAGE_VERSION_LABEL", "", szBuffer, 256, strFileNameIniFilePath);
                            lbl_PackageVersion.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_PACKAGE_NAME_LABEL", "", szBuffer, 256, strFileNameIniFilePath);
                            lbl_PackageName.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_SELECT_LANGUAGE_GROUPBOX", "", szBuffer, 256, strFileNameIniFilePath);
                            grp_SelectLanguage.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_SYSTEM_TYPE_GROUPBOX", "", szBuffer, 256, strFileNameIniFilePath);
                            grp_Select_Architecture.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_32BIT_RADIOBUTTON", "", szBuffer, 256, strFileNameIniFilePath);
                            opt_32bit.Text = szBuffer.ToString();
                            // The system-type radio captions (32-bit, 64-bit, all-system and
                            // each-of) are also stored in CCommonConstants, so the localized names
                            // exist apart from the controls.
                            CCommonConstants.szSystemType32bit = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_64BIT_RADIOBUTTON", "", szBuffer, 256, strFileNameIniFilePath);
                            opt_64bit.Text = szBuffer.ToString();
                            CCommonConstants.szSystemType64bit = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_SELECT_PACKAGE_TYPE_GROUPBOX", "", szBuffer, 256, strFileNameIniFilePath);
                            grp_SelectPackageType.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_UNZIP_LOCATION_LABEL", "", szBuffer, 256, strFileNameIniFilePath);
                            lbl_Output_Folder_Path.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_DESTINATION_PATH_LABEL", "", szBuffer, 256, strFileNameIniFilePath);
                            lbl_DestinationPath.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_INSTALLER_SETTINGS_BUTTON", "", szBuffer, 256, strFileNameIniFilePath);
                            btn_Installer_Settings.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_SELECT_MODULE_LABEL", "", szBuffer, 256, strFileNameIniFilePath);
                            lbl_DriverModule.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_COMPANY_NAME_LABEL", "", szBuffer, 256, strFileNameIniFilePath);
                            lbl_CompanyName.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_ALL_SYSTEM_RADIOBUTTON", "", szBuffer, 256, strFileNameIniFilePath);
                            opt_AllSystem.Text = szBuffer.ToString();
                            CCommonConstants.szSystemTypeAllSystem =szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_EACHOF_32BIT_AND_64BIT_RADIOBUTTON", "", szBuffer, 256, strFileNameIniFilePath);
                            opt_EachOf32bitand64bit.Text = szBuffer.ToString();
                            CCommonConstants.szSystemTypeEachOfSystemType = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_SELECT_OUTPUT_TYPE_GROUPBOX", "", szBuffer, 256, strFileNameIniFilePath);
                            // The key is named for a group box, but its value goes to the
                            // lbl_OutputType label.
                            lbl_OutputType.Text = szBuffer.ToString();                           
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_PACKAGE_TYPE_MSI", "", szBuffer, 256, strFileNameIniFilePath);
                            opt_MSI.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_PACKAGE_TYPE_EXE", "", szBuffer, 256, strFileNameIniFilePath);
                            opt_EXE.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_INSTALLER_TYPE_NORMAL", "", szBuffer, 256, strFileNameIniFilePath);
                            opt_Normal.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_INSTALLER_TYPE_SILENT", "", szBuffer, 256, strFileNameIniFilePath);
                            opt_Silent.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_INSTALLER_TYPE_GROUPBOX", "", szBuffer, 256, strFileNameIniFilePath);
                            grp_InstallerType.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_SILENT_PACKAGE_SETTINGS", "", szBuffer, 256, strFileNameIniFilePath);
                            btn_Silent_Settings.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_GENERATE_BUTTON", "", szBuffer, 256, strFileNameIniFilePath);     
                            btn_GeneratePackage.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_EXIT_BUTTON", "", szBuffer, 256, strFileNameIniFilePath);
                            btn_Exit.Text = szBuffer.ToString();       
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_LABEL_MESSAGE1", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strLabelMessage1 = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_LABEL_STATUS_MESSAGE1", "", szBuffer, 256, strFileNameIniFilePath);
                            // strLabelStatusMessage1 and strInitProgressMsg both receive the value
                            // of this one key.
                            CCommonConstants.strLabelStatusMessage1 = szBuffer.ToString();
                            //Default message while Package generation is in progress.
                            CCommonConstants.strInitProgressMsg = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_LABEL_SUCCESS_MESSAGE", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strLabelSuccessMessage = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_INSTALLER_TYPE", "", szBuffer, 256, strFileNameIniFilePath);
                            // This second write to grp_InstallerType.Text replaces the value set
                            // from IDC_INSTALLER_TYPE_GROUPBOX above, so this key decides what the
                            // group box shows. If the key is missing, the caption ends up empty.
                            grp_InstallerType.Text = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_LABEL_STATUS_FAILURE", "", szBuffer, 256, strFileNameIniFilePath);                            
                            CCommonConstants.strLabelStatusFailure = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_LABEL_PACKAGE_FAILURE", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strLabelPackageFailure = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_LABEL_CREATE_PACKAGE", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strLabelCreatePackage = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_ERROR_TEXT", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strErrorText = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_VALIDATION_ERROR_TEXT", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strValidationErrorText = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_STATUS_ERROR", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strError = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_VALIDATE_PACKAGE_NAME_ERROR", "", szBuffer, 256, strFileNameIniFilePath);
                            // The key named for the package name fills strValidateSeriesNameError,
                            // which is the message the series-name handlers below show. The
                            // separate IDC_STR_VALIDATE_PACKAGENAME_ERROR_MSG key further down
                            // fills strValidatePackageNameError.
                            CCommonConstants.strValidateSeriesNameError = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_VALIDATE_PACKAGE_VERSION_ERROR", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strValidatePackageVersionError = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_VALIDATE_COMPANY_NAME_ERROR", "", szBuffer, 256, strFileNameIniFilePath);
                            // strValidateCompanyNameError is the tooltip text used by both
                            // company-name handlers in this file.
                            CCommonConstants.strValidateCompanyNameError = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_OUTPUT_TYPE_GENERATEPACKAGE_COMBOITEM", "", szBuffer, 256, strFileNameIniFilePath);
                            // The three output-type combo item texts are only stored here; this
                            // method does not fill any combo box with them.
                            CCommonConstants.strGeneratePackage = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_OUTPUT_TYPE_GENERATEINSTALLER_COMBOITEM", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strGenerateInstaller = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_OUTPUT_TYPE_GENERATEPACKAGEINSTALLER_COMBOITEM", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strGeneratePackageInstaller = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_CREATE_IMAGE_SUCCESS", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strCreateImageSuccessMsg = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_CREATE_IMAGE_VALIDATION_MSG", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strCreateImageValidationMsg = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_EXIT_MSG", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strExitMsg = szBuffer.ToString();
                            
                            // Each operating system label goes to its own CCommonConstants field.
                            // For 2012 and 2016 only an x64 string is read.
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_WINXP_X86", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strWinXPx86 = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_WINXP_X64", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strWinXPx64 = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_WINVISTA_X86", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strWinVistax86 = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_WINVISTA_X64", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strWinVistax64 = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_WIN7_X86", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strWin7x86 = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_WIN7_X64", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strWin7x64 = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_WIN8_X86", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strWin8x86 = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_WIN8_X64", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strWin8x64 = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_WIN2003_X86", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strWin2003x86 = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_WIN2003_X64", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strWin2003x64 = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_WIN2008_X86", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strWin2008x86 = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_WIN2008_X64", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strWin2008x64 = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_WIN2012_X64", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strWin2012x64 = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_WIN10_X86", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strWin10x86 = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_WIN10_X64", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strWin10x64 = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_WIN2016_X64", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strWin2016x64 = szBuffer.ToString();
                            
                            // From here on, the values go only to CCommonConstants fields. No
                            // control on this form is changed by these keys.
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_INSTALLER_FILE_SETTINGS_GROUPBOX", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strGrpInstallerSettings = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_SII_FILE_NAME_LABEL", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strSiiFileNameLbl = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_PROJECT_NAME_LABEL", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strProjectNameLbl = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_START_MENU_NAME_LABEL", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strStartMenuNameLbl = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_LOG_MODE_CHECKBOX", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strLogModeLbl = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_PATH_VALID_ERROR", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strValidPathError = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_PATH_CONFIRMATION_MSG", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strPathConfirmation = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_INSTALLER_PROGRESS_MSG", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strInstallerProgressMsg = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_PACKAGE_PROGRESS_MSG", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strPackageProgressMsg = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_VALIDATE_SCRIPT_FOLDER_MSG", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strScriptFolderValidationMsg = szBuffer.ToString();                                                                     
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_VALIDATE_PACKAGENAME_ERROR_MSG", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strValidatePackageNameError = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_LANGUAGE_ALL_LANGUAGE_ONE_COMBOITEM", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strCmbAllLanguageOnePackage = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_LANGUAGE_ALL_LANGUAGE_EACH_COMBOITEM", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strCmbAllLanguageEachPackage = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_DISPLAY_MODULES_ERROR", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strDisplayModulesError = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_VALID_DRIVER_ERROR_MSG1", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strValidDriverError1 = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_VALID_DRIVER_ERROR_MSG2", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strValidDriverError2 = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_SETTINGS_ERROR_MSG", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strSettingsTblMsg = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_CMDARG_VALID_ERROR", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strCommandValidError = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_WARNING_MSG", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strValidateError = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_STR_VALIDATE_SILENT_SETTINGS_MSG1", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strValidSettingsMsg = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_ERR_PATH_TOO_LONG_MSG", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strPathToolongError = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_ERR_PORT_Name", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strPortNameError = szBuffer.ToString();
                            
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_SOFTWARE_FOLDER_ERROR1", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strValidateSoftwareFolderErrMsg1 = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_SOFTWARE_FOLDER_ERROR2", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.strValidateSoftwareFolderErrMsg2 = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_SOFTWARE_FOLDER_ERROR3", "", szBuffer, 256, strFileNameIniFilePath);
                            // The third software-folder key fills strExitAppErrMsg, not a field
                            // named after that key.
                            CCommonConstants.strExitAppErrMsg = szBuffer.ToString();

                            // The confirmation dialog's title, button texts and message are read
                            // last. As with every other key, a missing key leaves an empty string.
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_CONFIRM_DLG_TITLE", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.ConfirmDlgTitle = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_BTN_YES", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.btnYes = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_BTN_YESTOALL", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.btnYesToAll = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_BTN_NO", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.btnNo = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_BTN_NOTOALL", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.btnNotoAll = szBuffer.ToString();
                            NativeMethods.GetPrivateProfileString(strLSection, "IDC_CONFIRM_DLG_MSG", "", szBuffer, 256, strFileNameIniFilePath);
                            CCommonConstants.ConfirmDlgMsg = szBuffer.ToString();
                        }
                    }
                }
            }
        }
        
       /// <summary>
       /// Event trigger for silent settings configuration.On Button click Installer settings dialog is displayed.
       /// </summary>
       /// <param name="sender"></param>
       /// <param name="e"></param>
        private void btn_Silent_Settings_Click(object sender, EventArgs e)
        {

            // An exception from showing the dialog or copying its data is reported in a message
            // box with the exception text, and no settings are copied.
            try
            {
                // The flag is only ever set to true here. When Silent is not checked, bSilent
                // keeps whatever value it already had.
                if(opt_Silent.Checked)
                {
                    bSilent = true;
                }
               
                // The same SettingsDialogForm instance is shown on every click, so whatever state
                // it holds carries over between openings.
                DialogResult result = SettingsDialogForm.ShowDialog();

                // Only a Yes result copies the settings; any other result keeps the previous
                // installationSettingsData. A new CInstallationSettingsData is built from
                // SettingsData rather than holding a reference to the dialog's own object.
                if (DialogResult.Yes == result)
                {
                    installationSettingsData = new CInstallationSettingsData(SettingsDialogForm.SettingsData);
                    // Cleared only after a Yes, so on the dialog's next use the flag reads false.
                    SettingsDialogForm.IstoLoadSilentSettings = false;
                }      
            }
            catch (Exception exp)
            {      
              MessageBox.Show(exp.Message.ToString());
            }
        }
        
        /// <summary>
        /// Validation for ASCII Characters on CompanyName textbox textchanged event
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void txt_CompanyName_TextChanged(object sender, EventArgs e)
        {
            // A fresh balloon ToolTip is created on every text change, so RemoveAll on the new
            // instance has nothing to clear.
            ToolTip Tooltip_Information = new ToolTip();
            Tooltip_Information.RemoveAll();
            Tooltip_Information.IsBalloon = true;
            bool hasErrorMsg = false;
            // CheckASCIICharacters returns the text to keep and reports a problem through
            // hasErrorMsg. Writing the result back into Text can raise TextChanged again,
            // re-entering this handler with the new value.
            txt_CompanyName.Text = insBuild.CheckASCIICharacters(txt_CompanyName.Text,out hasErrorMsg);
            // Company names may contain letters, digits, spaces and any character not listed here.
            // This list rejects '-', '_' and '.', all of which the series and version lists allow.
            char[] invalidCmpnyChar = { '\\', '`', '!', '@', '#', '$', '%', '^', '&', '*', '(', ')', '-', '_', '=', '+', ',', '<', '>', '.', ';', ':', '\'', '"', '[', '{', ']', '}', '|', '/', '?', '~' };
            // The branch runs when a listed character is present or the ASCII check set
            // hasErrorMsg. If only the ASCII check fired, the strip loop removes nothing but the
            // tooltip is still shown.
            if(insBuild.CheckInValidCharacters(txt_CompanyName.Text, invalidCmpnyChar) || hasErrorMsg)
            {
                String strTmpCompanyName = txt_CompanyName.Text;
                //if invalid char found, then remove it.
                int index = strTmpCompanyName.IndexOfAny(invalidCmpnyChar);
                // Each pass removes the first forbidden character and searches again until none is
                // left. For example, "Abc, Ltd." loses ',' at index 3 to become "Abc Ltd.", then
                // '.' at index 7 to become "Abc Ltd".
                while (index >= 0)
                {
                    strTmpCompanyName = strTmpCompanyName.Remove(index, 1);
                    index = strTmpCompanyName.IndexOfAny(invalidCmpnyChar);
                }
                // The balloon stays up for the 1000 ms AutoPopDelay. It is positioned at an offset
                // taken from the form cursor's HotSpot, which Show treats as a point relative to
                // the text box. The second Show call runs after Active has been set back to true.
                Tooltip_Information.InitialDelay = 1000;
                Tooltip_Information.SetToolTip(txt_CompanyName, "");
                Tooltip_Information.AutoPopDelay = 1000;
                Tooltip_Information.Active = false;
                Tooltip_Information.Active = false;
                Tooltip_Information.Show(CCommonConstants.strValidateCompanyNameError, txt_CompanyName, this.Cursor.HotSpot, Tooltip_Information.AutoPopDelay);
                Tooltip_Information.Active = true;
                Tooltip_Information.Show(CCommonConstants.strValidateCompanyNameError, txt_CompanyName, this.Cursor.HotSpot, Tooltip_Information.AutoPopDelay);
                // The cleaned text is written back and the caret is moved to its end, so typing
                // continues after the last character instead of jumping to the start.
                txt_CompanyName.Text = strTmpCompanyName;
                txt_CompanyName.SelectionStart = txt_CompanyName.Text.Length;
            }
            // packageData gets the trimmed text, so leading and trailing spaces stay in the box
            // but never reach the package data.
            packageData.CompanyName = txt_CompanyName.Text.Trim();
            // All returns true for an empty string, which then fails the literal comparison below.
            // Any digit or space makes the test false and sends the name to the case-insensitive
            // branch instead.
            if(txt_CompanyName.Text.Trim().All(c => char.IsUpper(c)))
            {
                // If the all-upper-case name equals the fixed literal, " INDUSTRIES" is appended.
                // The suffix goes only into packageData; the text box keeps exactly what was
                // typed.
                if("CONTOSO"==packageData.CompanyName.Trim())
                {
                    packageData.CompanyName += " INDUSTRIES";
                }
            }
            else if("contoso"==packageData.CompanyName.Trim().ToLower())
            {
                packageData.CompanyName += " Industries";
            }
        }
        /// <summary>
        /// On Key Press Event, if keypressed is tool tip should be displayed for invalid characters.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_CompanyName_KeyPress(object sender, KeyPressEventArgs e)
        {
            ToolTip Tooltip_Information = new ToolTip();
            Tooltip_Information.RemoveAll();
            Tooltip_Information.IsBalloon = true;
            // Refuses any key that is not a control character, letter, digit or space. Control
            // characters such as Backspace and Ctrl+V pass, so pasted text is filtered only by the
            // TextChanged handler. char.IsLetter also accepts non-ASCII letters; these are then
            // checked by CheckASCIICharacters in TextChanged.
            if (!char.IsControl(e.KeyChar) && !char.IsLetter(e.KeyChar) && !char.IsDigit(e.KeyChar) && (' ' != e.KeyChar))
            {
                Tooltip_Information.InitialDelay = 1000;
                Tooltip_Information.SetToolTip(txt_CompanyName, "");
                Tooltip_Information.AutoPopDelay = 1000;
                Tooltip_Information.UseFading = false;
                Tooltip_Information.Active = true;
                Tooltip_Information.Active = false;
                Tooltip_Information.Show(CCommonConstants.strValidateCompanyNameError, txt_CompanyName, this.Cursor.HotSpot, Tooltip_Information.AutoPopDelay);
                Tooltip_Information.Active = true;
                Tooltip_Information.Show(CCommonConstants.strValidateCompanyNameError, txt_CompanyName, this.Cursor.HotSpot, Tooltip_Information.AutoPopDelay);
                // Setting Handled stops the refused character from being inserted into the box.
                e.Handled = true;
            }
        }
        /// <summary>
        /// Valiadtion for SeriesName TextChange event.Validation for ASCII Characters and
        /// invalid characters.
        /// If valid name found it should be assigned to packageData.SeriesName.
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void txt_SeriesName_TextChanged(object sender, EventArgs e)
        {
            ToolTip Tooltip_Information = new ToolTip();
            Tooltip_Information.RemoveAll();
            Tooltip_Information.IsBalloon = true;
            try
            {
                bool hasErrorMsg = false;
                txt_SeriesName.Text = insBuild.CheckASCIICharacters(txt_SeriesName.Text, out hasErrorMsg);
                // Series names forbid only these twelve characters. '-', '_', '.' and spaces are
                // allowed here, although the company name rejects most of them.
                char[] invalidPkgChar = { '\\', '/', '*', '?', ':', '<', '>', '|', '%', '"', '&', ';' };

                // The package name box is usable only while both series name and version are
                // empty. Typing into either disables it, and clearing both enables it again. The
                // version handler applies the same test, so whichever box changed last leaves the
                // state matching both.
                if (string.Empty != txt_SeriesName.Text
                    || string.Empty != txt_Package_Version.Text)
                {

                    txt_PackageName.Enabled = false;
                    lbl_PackageName.Enabled = false;
                }
                else
                {
                    txt_PackageName.Enabled = true;
                    lbl_PackageName.Enabled = true;
                }

                // Same flow as the company name: strip each listed character, show the tooltip,
                // then write the cleaned text back with the caret at its end.
                if (insBuild.CheckInValidCharacters(txt_SeriesName.Text, invalidPkgChar) || hasErrorMsg)
                {
                    String strTmpSeriesName = txt_SeriesName.Text;
                    //if invalid char found, then remove it.
                    int index = strTmpSeriesName.IndexOfAny(invalidPkgChar);
                    while (index >= 0)
                    {
                        strTmpSeriesName = strTmpSeriesName.Remove(index, 1);
                        index = strTmpSeriesName.IndexOfAny(invalidPkgChar);
                    }
                    Tooltip_Information.InitialDelay = 1000;
                    Tooltip_Information.SetToolTip(txt_SeriesName, "");
                    Tooltip_Information.AutoPopDelay = 1000;
                    Tooltip_Information.Active = false;
                    Tooltip_Information.Active = false;
                    // The message appends the forbidden characters after a newline and a tab, in
                    // the same order as invalidPkgChar, so the user can see which ones are
                    // refused.
                    Tooltip_Information.Show(CCommonConstants.strValidateSeriesNameError + " \n \t \\ / * ? : < > | % \" & ; ", txt_SeriesName, this.Cursor.HotSpot, Tooltip_Information.AutoPopDelay);
                    Tooltip_Information.Active = true;
                    Tooltip_Information.Show(CCommonConstants.strValidateSeriesNameError + " \n \t \\ / * ? : < > | % \" & ; ", txt_SeriesName, this.Cursor.HotSpot, Tooltip_Information.AutoPopDelay);
                    txt_SeriesName.Text = strTmpSeriesName;
                    txt_SeriesName.SelectionStart = txt_SeriesName.Text.Length;
                }
                // Reached only if nothing above threw. The empty catch means any exception leaves
                // packageData.SeriesName at its previous value.
                packageData.SeriesName = txt_SeriesName.Text.Trim();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// on keypress event, invalid character tooltip should be displayed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_SeriesName_KeyPress(object sender, KeyPressEventArgs e)
        {
            ToolTip Tooltip_Information = new ToolTip();
            Tooltip_Information.RemoveAll();
            Tooltip_Information.IsBalloon = true;
            // None of the listed characters is a control character, letter or digit, so the first
            // two tests never exclude any of them. The condition is true for exactly the twelve
            // characters in invalidPkgChar; every other key, including Ctrl+V, is let through.
            if (!char.IsControl(e.KeyChar) && !char.IsLetterOrDigit(e.KeyChar) &&
                (("\\" == e.KeyChar.ToString()) || ("/" == e.KeyChar.ToString()) || ("*" == e.KeyChar.ToString()) ||
                ("?" == e.KeyChar.ToString()) || (":" == e.KeyChar.ToString()) || ("<" == e.KeyChar.ToString()) ||
                (">" == e.KeyChar.ToString()) || ("|" == e.KeyChar.ToString()) || ("%" == e.KeyChar.ToString()) ||
                ("\"" == e.KeyChar.ToString()) || ("&" == e.KeyChar.ToString()) || (";" == e.KeyChar.ToString()) ))
            {
                Tooltip_Information.InitialDelay = 1000;
                Tooltip_Information.SetToolTip(txt_SeriesName, "");
                Tooltip_Information.AutoPopDelay = 1000;
                Tooltip_Information.Active = false;
                Tooltip_Information.Active = false;
                Tooltip_Information.Show(CCommonConstants.strValidateSeriesNameError + " \n \t \\ / * ? : < > | % \" & ; ", txt_SeriesName, this.Cursor.HotSpot, Tooltip_Information.AutoPopDelay);
                Tooltip_Information.Active = true;
                Tooltip_Information.Show(CCommonConstants.strValidateSeriesNameError + " \n \t \\ / * ? : < > | % \" & ; ", txt_SeriesName, this.Cursor.HotSpot, Tooltip_Information.AutoPopDelay);
                // Marks the key as handled so the forbidden character never reaches the text.
                e.Handled = true;
            }
        }
        /// <summary>
        /// Valiadtion for PackageVersion TextChange event.Validation for ASCII Characters and
        /// invalid characters.
        /// If valid version found it should be assigned to packageData.PackageVersion.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_Package_Version_TextChanged(object sender, EventArgs e)
        {
            ToolTip Tooltip_Information = new ToolTip();
            Tooltip_Information.RemoveAll();
            Tooltip_Information.IsBalloon = true;
            // Unlike the series handler, this enable/disable rule runs before the ASCII and
            // character checks and outside the try. It therefore sees the text as it was entered,
            // before any stripping.
            if (string.Empty != txt_Package_Version.Text || string.Empty != txt_SeriesName.Text)
            {
                txt_PackageName.Enabled = false;
                lbl_PackageName.Enabled = false;
            }
            else
            {
                txt_PackageName.Enabled = true;
                lbl_PackageName.Enabled = true;
            }
            try
            {
                bool hasErrorMsg = false;
                // Writing back the ASCII-checked text can re-raise TextChanged, so the enable rule
                // and the checks run again on the cleaned value.
                txt_Package_Version.Text = insBuild.CheckASCIICharacters(txt_Package_Version.Text, out hasErrorMsg);
                char[] invalidPkgChar = { '\\', '/', '*', '?', ':', '<', '>', '|', '%', '"', '&', ';' };
                if (insBuild.CheckInValidCharacters(txt_Package_Version.Text, invalidPkgChar) || hasErrorMsg)
                {
                    String strTmpPkgVersion = txt_Package_Version.Text;
                    //if invalid char found, then remove it.
                    int index = strTmpPkgVersion.IndexOfAny(invalidPkgChar);
                    while (index >= 0)
                    {
                        strTmpPkgVersion = strTmpPkgVersion.Remove(index, 1);
                        index = strTmpPkgVersion.IndexOfAny(invalidPkgChar);
                    }
                    Tooltip_Information.InitialDelay = 1000;
                    Tooltip_Information.SetToolTip(txt_Package_Version, "");
                    Tooltip_Information.AutoPopDelay = 1000;
                    Tooltip_Information.Active = false;
                    Tooltip_Information.Active = false;
                    Tooltip_Information.Show(CCommonConstants.strValidatePackageVersionError + " \n \t \\ / * ? : < > | % \" & ; ", txt_Package_Version, this.Cursor.HotSpot, Tooltip_Information.AutoPopDelay);
                    Tooltip_Information.Active = true;
                    Tooltip_Information.Show(CCommonConstants.strValidatePackageVersionError + " \n \t \\ / * ? : < > | % \" & ; ", txt_Package_Version, this.Cursor.HotSpot, Tooltip_Information.AutoPopDelay);
                    txt_Package_Version.Text = strTmpPkgVersion;
                    txt_Package_Version.SelectionStart = txt_Package_Version.Text.Length;
                }
                // As with the series name, the empty catch below leaves packageData.PackageVersion
                // unchanged if anything in this block throws.
                packageData.PackageVersion = txt_Package_Version.Text.Trim();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// on keypress event, invalid character tooltip should be displayed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txt_Package_Version_KeyPress(object sender, KeyPressEventArgs e)
        {
            ToolTip Tooltip_Information = new ToolTip();
            Tooltip_Information.RemoveAll();
            Tooltip_Information.IsBalloon = true;
            // Tests the same twelve characters as invalidPkgChar in the TextChanged handler, so
            // the two lists must be changed together to stay consistent.
            if (!char.IsControl(e.KeyChar) && !char.IsLetterOrDigit(e.KeyChar) &&
                (("\\" == e.KeyChar.ToString()) || ("/" == e.KeyChar.ToString()) || ("*" == e.KeyChar.ToString()) ||
                ("?" == e.KeyChar.ToString()) || (":" == e.KeyChar.ToString()) || ("<" == e.KeyChar.ToString()) ||
                (">" == e.KeyChar.ToString()) || ("|" == e.KeyChar.ToString()) || ("%" == e.KeyChar.ToString()) ||
                ("\"" == e.KeyChar.ToString()) || ("&" == e.KeyChar.ToString()) || (";" == e.KeyChar.ToString())))
            {
                Tooltip_Information.InitialDelay = 1000;
                Tooltip_Information.SetToolTip(txt_Package_Version, "");
                Tooltip_Information.AutoPopDelay = 1000;
                Tooltip_Information.Active = false;
                Tooltip_Information.Active = false;
                Tooltip_Information.Show(CCommonConstants.strValidatePackageVersionError + " \n \t \\ / * ? : < > | % \" & ; ", txt_Package_Version, this.Cursor.HotSpot, Tooltip_Information.AutoPopDelay);
                Tooltip_Information.Active = true;
                Tooltip_Information.Show(CCommonConstants.strValidatePackageVersionError + " \n \t \\ / * ? : < > | % \" & ; ", txt_Package_Version, this.Cursor.HotSpot, Tooltip_Information.AutoPopDelay);
                e.Handled = true;
            }
        }       
    }
}
