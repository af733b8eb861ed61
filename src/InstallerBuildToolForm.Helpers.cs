/*
 * Helper methods of the installer build form that reset, enable and disable its controls, pick
 * default driver module, language and architecture selections, locate the setup information file
 * used for model lists, and validate inputs before generation. Three of them read the same
 * settings file next to the application, where a value of 1 for the output-type key keeps the
 * output type combo disabled whatever else asks. The two validators, ValidateGUIControls and
 * CheckInstallerSettings, collect the names of missing or bad inputs into a tab-indented,
 * newline-ended list, move focus to the failing control, and may create the output folder after a
 * Yes/No prompt. State is shared through form fields such as packageData, commonImageData,
 * insBuild, DriverPath and OutputType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using System.Reflection;


namespace InstallerBuildTool
{
    public partial class InstallerBuildToolForm : Form
    {
        /// <summary>
        /// On leaving the output folder box, an empty entry is copied to packageData, while a
        /// non-empty one is only checked: invalid characters raise an error naming the field and
        /// return focus to the box, and an over-long valid entry is replaced by the parent of the
        /// Windows folder. Any exception is shown as a plain message box rather than propagated.
        /// </summary>
        private void txt_OutputFolder_Path_Leave(object sender, EventArgs e)
        {
            try
            {
                if (String.Empty == txt_OutputFolder_Path.Text)
                {
                    packageData.OutputFolderPath = txt_OutputFolder_Path.Text;
                }
                else
                {
                    string controlName = lbl_Output_Folder_Path.Text;
                    // The label ends with one character, normally a colon, that is dropped so the
                    // field name reads cleanly in the error; an empty label would make Remove
                    // throw, which the catch below reports.
                    controlName = controlName.Remove(controlName.Length - 1, 1);

                    if (insBuild.IsPathContainValidChars(txt_OutputFolder_Path.Text))
                    {
                        // MaxLength only limits typing, so text placed here from code can still
                        // exceed it.
                        if (txt_OutputFolder_Path.Text.Length > txt_OutputFolder_Path.MaxLength)
                        {
                            // The parent of the windir folder is the system drive root, so with
                            // windir set to C:\Windows the box becomes C:\.
                            DirectoryInfo curDir = new DirectoryInfo(Environment.GetEnvironmentVariable("windir"));
                            txt_OutputFolder_Path.Text = curDir.Parent.FullName;
                        }
                    }
                    else
                    {
                        MessageBox.Show(controlName + " " + CCommonConstants.strPathError, CCommonConstants.strError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        txt_OutputFolder_Path.Focus();
                    }
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message.ToString());
            }

        }

        /// <summary>
        /// Runs only when the driver module combo has entries; it enables the output type label,
        /// lets the settings file lock the output type combo, and selects a default module.
        /// </summary>
        private void SetDriverModule()
        {
            if (cmb_DriverModule.Items.Count != 0)
            {
                lbl_OutputType.Enabled = true;
                string strAppPath = CCommonConstants.GetApplicationPath();
                string strSettingFilePath = strAppPath + @"\Settings.tbl";
                // A value of 1 under the disable-control section for the output type key keeps the
                // combo disabled; a missing key reads as the default 0 and enables it.
                if (1 == NativeMethods.GetPrivateProfileInt(strtblDisableControl, strtblOutputType, 0, strSettingFilePath))
                {
                    cmb_OutputType.Enabled = false;
                }
                else
                {
                    cmb_OutputType.Enabled = true;
                }
                
                // FindStringExact returns -1 when the printer entry is absent; a match at index 0
                // falls to the else branch, which selects index 0 anyway, so the printer entry
                // wins wherever it sits.
                if (cmb_DriverModule.FindStringExact(CCommonConstants.strPrinter) > 0)
                {

                    cmb_DriverModule.SelectedIndex = cmb_DriverModule.FindStringExact(CCommonConstants.strPrinter);
                }
                else
                {
                    cmb_DriverModule.SelectedIndex = 0;
                }

            }
        }

        /// <summary>
        /// Returns the form to a blank state: lists unbound, text emptied, every option unchecked,
        /// and the module list, printer architecture flags and extracted system types reset.
        /// </summary>
        private void ClearUISettings()
        {
            cmb_OutputType.DataSource = null;
            txt_OutputFolder_Path.Text = String.Empty;
            txt_DestinationPath.Text = String.Empty;
            // The data source must be removed before Items.Clear, because WinForms throws when the
            // Items collection of a bound combo is changed.
            cmb_DriverModule.DataSource = null;
            if (cmb_DriverModule.Items.Count != 0)
            {
                cmb_DriverModule.Items.Clear();
            }
            txt_CompanyName.Text = String.Empty;
            txt_SeriesName.Text = String.Empty;
            txt_Package_Version.Text = String.Empty;
            txt_PackageName.Text = String.Empty;
            cmb_LanguageList.DataSource = null;
            opt_32bit.Checked = false;
            opt_64bit.Checked = false;
            opt_AllSystem.Checked = false;
            opt_EachOf32bitand64bit.Checked = false;
            opt_MSI.Checked = false;
            opt_EXE.Checked = false;
            opt_Normal.Checked = false;
            opt_Silent.Checked = false;
            moduleList.Clear();
            bPrn32Check = false;
            bPrn64Check = false;
            extractedSystemType.Clear();
        }

        /// <summary>
        /// Narrows the driver module list when the chosen root folder differs from the driver
        /// folder. The last path segment of rootDirPath is taken as the module name; if the list
        /// holds that name or either of two fixed module names, the list is emptied and refilled
        /// with one entry. The same list instance is changed and returned. For example, rootDirPath
        /// ending in \X with list {X, Y} gives {X}; a root whose last segment equals the utility
        /// name gives the button manager name instead.
        /// </summary>
        private List<string> CheckDriverModule(List<string> DriverModuleList)
        {
            if (rootDirPath != DriverPath)
            {
                // A trailing separator on rootDirPath makes the last segment an empty string.
                string strModuleName = (rootDirPath.Split(Path.DirectorySeparatorChar)).Last();
                if (DriverModuleList.Contains(strModuleName) || DriverModuleList.Contains(CCommonConstants.strBtnManager) || DriverModuleList.Contains(CCommonConstants.strPrnScanner))
                {
                    DriverModuleList.Clear();
                    if (strModuleName == CCommonConstants.strUtility)
                    {
                        DriverModuleList.Add(CCommonConstants.strBtnManager);
                    }
                    else
                    {
                        DriverModuleList.Add(strModuleName);
                    }
                }
            }
            return DriverModuleList;
        }

        /// <summary>
        /// Sets the enabled state of every input group, label, path control and button to value,
        /// except that the settings file can force the output type combo off even when value is
        /// true.
        /// </summary>
        private void ControlsEnableDisable(bool value)
        {
            // Output Type  Control
            lbl_OutputType.Enabled = value;
            string strAppPath = CCommonConstants.GetApplicationPath();
            string strSettingFilePath = strAppPath + @"\Settings.tbl";
            if (1 == NativeMethods.GetPrivateProfileInt(strtblDisableControl, strtblOutputType, 0, strSettingFilePath))
            {
                cmb_OutputType.Enabled = false;
            }
            else
            {
                cmb_OutputType.Enabled = value;
            }

            //Package Infromation controls
            grp_Package_Information.Enabled = value;

            //Select Language  Controls
            grp_SelectLanguage.Enabled = value;

            //Select Architecture Controls
            grp_Select_Architecture.Enabled = value;

            //Select Install Type Controls
            grp_SelectPackageType.Enabled = value;

            //Generate Package Button
            btn_GeneratePackage.Enabled = value;

            //Output Folder

            lbl_Output_Folder_Path.Enabled = value;
            txt_OutputFolder_Path.Enabled = value;
            btn_Change.Enabled = value;

            // Destination Path Controls
             
            lbl_DestinationPath.Enabled = value;
            txt_DestinationPath.Enabled = value;
            btn_DestinationBrowse.Enabled = value;

            //INSTALLER SETTING  Group Controls
            grp_InstallerType.Enabled = value;
            btn_Installer_Settings.Enabled = value;
        }

        /// <summary>
        /// Like ControlsEnableDisable, but the destination path controls and the installer settings
        /// button ignore value and follow the output type and module. The order matters:
        /// grp_SelectPackageType is first set to value and then forced off in generate-installer
        /// mode.
        /// </summary>
        private void RetainControlsAfterGenerate(bool value)
        {
            // Output Type  Control
            lbl_OutputType.Enabled = value;
            string strAppPath = CCommonConstants.GetApplicationPath();
            string strSettingFilePath = strAppPath + @"\Settings.tbl";
            if (1 == NativeMethods.GetPrivateProfileInt(strtblDisableControl, strtblOutputType, 0, strSettingFilePath))
            {
                cmb_OutputType.Enabled = false;
            }
            else
            {
                cmb_OutputType.Enabled = value;
            }

            //Package Infromation controls
            grp_Package_Information.Enabled = value;

            //Select Language  Controls
            grp_SelectLanguage.Enabled = value;

            //Select Architecture Controls
            grp_Select_Architecture.Enabled = value;

            //Select Install Type Controls
            grp_SelectPackageType.Enabled = value;

            //Generate Package Button
            btn_GeneratePackage.Enabled = value;

           //Output Folder
           lbl_Output_Folder_Path.Enabled = value;
           txt_OutputFolder_Path.Enabled = value;
           btn_Change.Enabled = value;

           //Destination Path Controls
           if (OutputType == CCommonConstants.strGenerateInstaller)
           {
               // In generate-installer mode the destination path and package type choices are
               // disabled regardless of value.
               lbl_DestinationPath.Enabled = false;
               txt_DestinationPath.Enabled = false;
               btn_DestinationBrowse.Enabled = false;
               grp_SelectPackageType.Enabled = false;
           }
           else
           {
               // Otherwise the destination path controls are enabled for every module except the
               // Smon one, again regardless of value.
               lbl_DestinationPath.Enabled = packageData.ModuleName == CCommonConstants.strSmon ? false : true;
               txt_DestinationPath.Enabled = packageData.ModuleName == CCommonConstants.strSmon ? false : true;
               btn_DestinationBrowse.Enabled = packageData.ModuleName == CCommonConstants.strSmon ? false : true;
           }
           
            //INSTALLER SETTING  Group Controls
            grp_InstallerType.Enabled = value;
            // Installer Setttings
           
            if (OutputType == CCommonConstants.strGeneratePackage)
            {
                // The installer settings button is off only when the output type is
                // generate-package and on for every other output type.
                btn_Installer_Settings.Enabled = false;
            }
            else
            {
                btn_Installer_Settings.Enabled = true;
            }
        }

        private void SetLanguage()
        {
            if (cmb_LanguageList.Items.Count != 0)
            {
                // Preference order is EnglishA, then English, then Japanese, then the first entry;
                // FindStringExact gives 0 for a match at the first entry and -1 for none.
                if (cmb_LanguageList.FindStringExact("EnglishA") >= 0)
                {
                    cmb_LanguageList.SelectedIndex = cmb_LanguageList.FindStringExact("EnglishA");
                }
                else if (cmb_LanguageList.FindStringExact("English") >= 0)
                {
                    cmb_LanguageList.SelectedIndex = cmb_LanguageList.FindStringExact("English");
                }
                else if (cmb_LanguageList.FindStringExact("Japanese") >= 0)
                {
                    cmb_LanguageList.SelectedIndex = cmb_LanguageList.FindStringExact("Japanese");
                }
                else
                {
                    cmb_LanguageList.SelectedIndex = 0;
                }

                // The text of the chosen entry is kept as the default language; SelectedIndex is
                // valid here because the list is known to be non-empty.
                defaultLanguage = cmb_LanguageList.Items[cmb_LanguageList.SelectedIndex].ToString();
            }
        }

        /// To Get the Model List
        public List<string> GetModelInformation()
        {
            // Looks up the base setup information file, asks insBuild for a model-specific one for
            // the selected module and language, and falls back to the base file when none is given
            // back. The chosen path is also stored in SiiFilePath, so later code reads the same
            // file the model names came from. If both lookups come back empty, an empty path is
            // passed to the model reader.
            string strSiiFilePath = string.Empty;
            string strModelSiiFilePath = string.Empty;

            strSiiFilePath = GetIsSiiPath();
            if (string.Empty != strSiiFilePath)
            {
                strModelSiiFilePath = insBuild.GetInsSiiFilePath(strSiiFilePath, DriverPath, SelectedDriverModule, SelectedLanguage);
            }
            if (string.Empty == strModelSiiFilePath)
            {
                strModelSiiFilePath = strSiiFilePath;
            }

            CInsGetModel modelReader = new CInsGetModel();
            SiiFilePath = strModelSiiFilePath;
            return modelReader.GetModelNames(strModelSiiFilePath);
        }

        /// <summary>
        /// Searches the selected module's subfolder first and the driver folder second, so a file
        /// in the subfolder wins; an empty result means neither folder exists or neither search
        /// found a file.
        /// </summary>
        private string GetIsSiiPath()
        {
            string strSiiFilePath = string.Empty;
            if (strSiiFilePath == string.Empty && Directory.Exists(DriverPath + @"\" + SelectedDriverModule))
            {
                strSiiFilePath = insBuild.GetISsiiFile(DriverPath + @"\" + SelectedDriverModule);
            }
            if (strSiiFilePath == string.Empty && Directory.Exists(DriverPath))
            {
                strSiiFilePath = insBuild.GetISsiiFile(DriverPath);
            }
            return strSiiFilePath;
        }

        /// <summary>
        /// True only when the installer folder holds all five setup files and, for each language in
        /// commonImageData.LanguagesLst, a language folder containing at least one file matching
        /// *lang.sii. The language loop can only turn the result false, so missing setup files give
        /// false even when every language folder is complete. An empty language list leaves the
        /// result to the file check alone, and a missing installer folder gives false. For
        /// languages {A, B} where B has no matching file, the loop reaches B, sets false and stops.
        /// </summary>
        private bool CheckInstallerFilesExist()
        {
            bool blnReturn = false;
            string strInstallerPath = CCommonConstants.GetApplicationPath() + @"\" + CCommonConstants.strInstaller;

            if (Directory.Exists(CCommonConstants.GetApplicationPath() + @"\" + CCommonConstants.strInstaller))
            {
                if (File.Exists(strInstallerPath + @"\setup.exe") && File.Exists(strInstallerPath + @"\Setup.dll") && File.Exists(strInstallerPath + @"\Setup7.dll") && File.Exists(strInstallerPath + @"\DlgRes.dll") && File.Exists(strInstallerPath + @"\BmpRes.dll"))
                {
                    blnReturn = true;
                }

                foreach (string strLanguage in commonImageData.LanguagesLst)
                {
                    if (Directory.Exists(CCommonConstants.GetApplicationPath() + @"\" + CCommonConstants.strInstaller + @"\" + CCommonConstants.strLanguageFiles + @"\" + strLanguage))
                    {
                        string[] folderFiles = Directory.GetFiles(CCommonConstants.GetApplicationPath() + @"\" + CCommonConstants.strInstaller + @"\" + CCommonConstants.strLanguageFiles + @"\" + strLanguage, "*lang.sii");
                        if (folderFiles.Count() != 0)
                        {
                            continue;
                        }
                    }
                    // Reached when the language folder is missing or has no matching file; break
                    // ends the loop at the first failing language.
                    blnReturn = false;
                    break;
                }
            }
            return blnReturn;
        }

        /// <summary>
        /// Builds a list of missing installer settings as tab-indented, newline-ended lines; an
        /// empty string means nothing is missing. Each failing check moves focus, so focus ends on
        /// the last failing control. The installer settings button name can appear twice, once for
        /// missing company or setup file names and again for no supported OS selected. For failures
        /// A and B the result is "\tA\n\tB\n".
        /// </summary>
        private string CheckInstallerSettings()
        {
            string strMessage = "";
            List<string> lstInstallerSettings = new List<string>();
            if (String.IsNullOrWhiteSpace(commonImageData.CompanyName) || String.IsNullOrWhiteSpace(commonImageData.SiiFileName))
            {
                lstInstallerSettings.Add(btn_Installer_Settings.Text);
                btn_Installer_Settings.Focus();
            }
            else if (CCommonConstants.strPcfax == packageData.ModuleName)
            {
                if (String.IsNullOrWhiteSpace(commonImageData.MenuName))
                {
                    lstInstallerSettings.Add(btn_Installer_Settings.Text);
                    btn_Installer_Settings.Focus();
                }
            }
            // An empty SupportOS dictionary passes; a non-empty one needs at least one OS marked
            // true.
            if (commonImageData.SupportOS.Count != 0)
            {
                bool bResult = false;
                foreach (KeyValuePair<string, bool> kvp in commonImageData.SupportOS)
                {
                    if (kvp.Value)
                    {
                        bResult = true;
                        break;
                    }
                }
                if (!bResult)
                {
                    lstInstallerSettings.Add(btn_Installer_Settings.Text);
                    btn_Installer_Settings.Focus();
                }
            }
            // Silent installs need at least one driver model configured in the silent settings.
            if (opt_Silent.Checked && installationSettingsData.DrvModelCount == 0)
            {
                lstInstallerSettings.Add(SelectedInstallerType + " " + btn_Silent_Settings.Text);
                btn_Silent_Settings.Focus();
            }
            if (String.IsNullOrWhiteSpace(txt_OutputFolder_Path.Text))
            {
                string controlName = lbl_Output_Folder_Path.Text;
                controlName = controlName.Remove(controlName.Length - 1, 1);
                lstInstallerSettings.Add(controlName);
                txt_OutputFolder_Path.Focus();
            }
            else
            {
                string controlName = lbl_Output_Folder_Path.Text;
                controlName = controlName.Remove(controlName.Length - 1, 1);
                if (insBuild.IsPathContainValidChars(txt_OutputFolder_Path.Text))
                {
                    DirectoryInfo curDir = new DirectoryInfo(Environment.GetEnvironmentVariable("windir"));
                   string strWinPath = curDir.Parent.FullName;
                    string strDirectoryPath = string.Empty;
                    string strRootPath = Path.GetPathRoot(txt_OutputFolder_Path.Text);
                    // GetFolderPath turns the typed text into a folder path; an empty result means
                    // no usable folder could be derived and leads to an OK-only error dialog.
                    strDirectoryPath = insBuild.GetFolderPath(txt_OutputFolder_Path.Text);
                    if (!Directory.Exists(strDirectoryPath))
                    {
                        DialogResult dlgResult;
                        if (string.Empty != strDirectoryPath)
                        {
                            dlgResult = MessageBox.Show(null, string.Format(CCommonConstants.strValidPathError, GetStringWithoutColon(lbl_Output_Folder_Path.Text)) + " " + "\n" + CCommonConstants.strPathConfirmation + "\n" + strDirectoryPath, CCommonConstants.strConfirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            // The derived path is stored before the answer is known; a No answer
                            // overwrites it below.
                            packageData.OutputFolderPath = strDirectoryPath;
                        }
                        else
                        {
                            dlgResult = MessageBox.Show(null, string.Format(CCommonConstants.strValidPathError, GetStringWithoutColon(lbl_Output_Folder_Path.Text)), CCommonConstants.strError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        // An OK from the error dialog matches neither branch, so the text and
                        // stored path are left as they are and nothing is added to the list.
                        if (dlgResult == DialogResult.Yes)
                        {
                            insBuild.CreateFolder(packageData.OutputFolderPath);
                            txt_OutputFolder_Path.Text = packageData.OutputFolderPath;
                        }
                        else if (dlgResult == DialogResult.No)
                        {
                            // On No, the box and packageData are reset to whatever GetFolderPath
                            // returns for an empty input.
                            txt_OutputFolder_Path.Text = insBuild.GetFolderPath(string.Empty);
                            packageData.OutputFolderPath = txt_OutputFolder_Path.Text;
                        }
                    }
                }
                else
                {
                    // Unlike ValidateGUIControls, this path-error line carries the path error text
                    // after the field name.
                    lstInstallerSettings.Add(controlName + " " + CCommonConstants.strPathError);
                    txt_OutputFolder_Path.Focus();
                }
            }

            foreach (string item in lstInstallerSettings)
            {
                strMessage = strMessage + "\t" + item + "\n";
            }
            return strMessage;
        }

        /// <summary>
        /// Sets normal EXE packaging as the starting choice for the printer module, then adjusts by
        /// output type. cmb_OutputType must have a selected item, since ToString is called on it.
        /// In generate-installer mode every architecture radio in the group is cleared and
        /// disabled, the company, series and version fields are disabled, and both package formats
        /// are unchecked again, undoing the EXE choice above. Otherwise all input groups are
        /// enabled and the package text fields emptied.
        /// </summary>
        private void EnablePackageTypeforPrinter()
        {
            panel_Package.Enabled = true;
            opt_Normal.Checked = true;
            opt_EXE.Checked = true;
            if (CCommonConstants.strGenerateInstaller == cmb_OutputType.SelectedItem.ToString())
            {
                foreach (RadioButton rdbtn in grp_Select_Architecture.Controls.OfType<RadioButton>())
                {
                    rdbtn.Checked = false;
                }
                grp_Select_Architecture.Enabled = false;
                lbl_CompanyName.Enabled = false;
                txt_CompanyName.Enabled = false;
                lbl_SeriesName.Enabled = false;
                txt_SeriesName.Enabled = false;
                lbl_PackageVersion.Enabled = false;
                txt_Package_Version.Enabled = false;
                opt_MSI.Checked = false;
                opt_EXE.Checked = false;
                btn_Installer_Settings.Enabled = true;
            }
            else
            {
                grp_Select_Architecture.Enabled = true;
                grp_Package_Information.Enabled = true;
                grp_InstallerType.Enabled = true;
                grp_SelectLanguage.Enabled = true;
                cmb_LanguageList.Enabled = true;
                grp_SelectPackageType.Enabled = true;
                txt_CompanyName.Text = String.Empty;
                txt_SeriesName.Text = String.Empty;
                txt_Package_Version.Text = String.Empty;
                txt_PackageName.Text = String.Empty;

            }
        }

        /// <summary>
        /// Same as EnablePackageTypeforPrinter, except that generate-installer mode clears the four
        /// named architecture options rather than every radio in the group, and other output types
        /// also uncheck and disable the silent install option.
        /// </summary>
        private void EnablePackageTypeforOtherthanPrinter()
        {
            panel_Package.Enabled = true;
            opt_Normal.Checked = true;
            opt_EXE.Checked = true;
            if (CCommonConstants.strGenerateInstaller == cmb_OutputType.SelectedItem.ToString())
            {
                opt_32bit.Checked = false;
                opt_64bit.Checked = false;
                opt_AllSystem.Checked = false;
                opt_EachOf32bitand64bit.Checked = false;
                grp_Select_Architecture.Enabled = false;
                lbl_CompanyName.Enabled = false;
                txt_CompanyName.Enabled = false;
                lbl_SeriesName.Enabled = false;
                txt_SeriesName.Enabled = false;
                lbl_PackageVersion.Enabled = false;
                txt_Package_Version.Enabled = false;
                opt_MSI.Checked = false;
                opt_EXE.Checked = false;
                btn_Installer_Settings.Enabled = true;
            }
            else
            {
                grp_Select_Architecture.Enabled = true;
                grp_Package_Information.Enabled = true;
                opt_Silent.Checked = false;
                opt_Silent.Enabled = false;
                grp_InstallerType.Enabled = true;
                grp_SelectPackageType.Enabled = true;
                grp_SelectLanguage.Enabled = true;
                cmb_LanguageList.Enabled = true;
                txt_CompanyName.Text = String.Empty;
                txt_SeriesName.Text = String.Empty;
                txt_Package_Version.Text = String.Empty;
                txt_PackageName.Text = String.Empty;
            }
        }

        /// <summary>
        /// Locks the package information text boxes, language, architecture and package type groups
        /// and the generate button; the labels beside the text boxes keep their state.
        /// </summary>
        private void DisableControls()
        {
            //Disable Package information
            txt_CompanyName.Enabled = false;
            txt_SeriesName.Enabled = false;
            txt_Package_Version.Enabled = false;

            //Disable SelectLanguage
            grp_SelectLanguage.Enabled = false;

            //Disable Select Architecture
            grp_Select_Architecture.Enabled = false;

            //Select Install Type               
            grp_SelectPackageType.Enabled = false;

            //Disable Generate Button
            btn_GeneratePackage.Enabled = false;

        }

        /// <summary>
        /// Checks the main form inputs and returns the failing field names as tab-indented,
        /// newline-ended lines, empty when everything passes. Company name is always required,
        /// series name and version only while either box is enabled, and package name only while
        /// its box is enabled. The language combo needs a selection and at least one of the four
        /// architecture options must be checked. Focus ends on the last failing control checked.
        /// </summary>
        private string ValidateGUIControls()
        {
            string strMessage = String.Empty;
            List<string> lstGuiControls = new List<string>();
            if (String.IsNullOrWhiteSpace(txt_CompanyName.Text))
            {
                lstGuiControls.Add(GetStringWithoutColon(lbl_CompanyName.Text));
                txt_CompanyName.Focus();
            }
            if (txt_SeriesName.Enabled || txt_Package_Version.Enabled)
            {
                if (String.IsNullOrWhiteSpace(txt_SeriesName.Text))
                {
                    lstGuiControls.Add(GetStringWithoutColon(lbl_SeriesName.Text));
                    txt_SeriesName.Focus();
                }
                if (String.IsNullOrWhiteSpace(txt_Package_Version.Text))
                {
                    lstGuiControls.Add(GetStringWithoutColon(lbl_PackageVersion.Text));
                    txt_Package_Version.Focus();
                }
            }
            if (txt_PackageName.Enabled && String.IsNullOrWhiteSpace(txt_PackageName.Text))
            {
                lstGuiControls.Add(GetStringWithoutColon(lbl_PackageName.Text));
                txt_PackageName.Focus();
            }

            if (-1 == cmb_LanguageList.SelectedIndex)
            {
                lstGuiControls.Add(grp_SelectLanguage.Text);
                cmb_LanguageList.Focus();
            }
            if (false == opt_32bit.Checked && false == opt_64bit.Checked && false == opt_AllSystem.Checked && false == opt_EachOf32bitand64bit.Checked)
            {
                lstGuiControls.Add(grp_Select_Architecture.Text);
                opt_32bit.Focus();
            }
            // The silent settings entry is required only when silent is chosen, its settings
            // button is enabled, no driver model is set, and the module is neither of the two
            // scanner modules.
            if (opt_Silent.Checked && btn_Silent_Settings.Enabled == true && installationSettingsData.DrvModelCount == 0 && packageData.ModuleName != CCommonConstants.strPrnPDLScanner && packageData.ModuleName != CCommonConstants.strPrnScanner)
            {
                lstGuiControls.Add(SelectedInstallerType + " " + packageData.SelectedPackageType);
            }

            if (String.IsNullOrWhiteSpace(txt_OutputFolder_Path.Text))
            {
                lstGuiControls.Add(GetStringWithoutColon(lbl_Output_Folder_Path.Text));
                txt_OutputFolder_Path.Focus();
            }
            else if (insBuild.IsPathContainValidChars(txt_OutputFolder_Path.Text))
            {
                DialogResult dlgResult;
                string strDirectoryPath = string.Empty;
                string strRootPath = Path.GetPathRoot(txt_OutputFolder_Path.Text);
                strDirectoryPath = insBuild.GetFolderPath(txt_OutputFolder_Path.Text);
                if (!Directory.Exists(strDirectoryPath))
                {
                    if (string.Empty != strDirectoryPath)
                    {
                        dlgResult = MessageBox.Show(null, string.Format(CCommonConstants.strValidPathError, GetStringWithoutColon(lbl_Output_Folder_Path.Text)) + " " + "\n" + CCommonConstants.strPathConfirmation + "\n" + strDirectoryPath, CCommonConstants.strConfirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                        packageData.OutputFolderPath = strDirectoryPath;
                    }
                    else
                    {
                        dlgResult = MessageBox.Show(null, string.Format(CCommonConstants.strValidPathError, GetStringWithoutColon(lbl_Output_Folder_Path.Text)), CCommonConstants.strError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    if (dlgResult == DialogResult.Yes)
                    {
                        insBuild.CreateFolder(packageData.OutputFolderPath);
                        txt_OutputFolder_Path.Text = packageData.OutputFolderPath;
                    }
                    else if (dlgResult == DialogResult.No)
                    {
                        txt_OutputFolder_Path.Text = insBuild.GetFolderPath(string.Empty);
                        packageData.OutputFolderPath = txt_OutputFolder_Path.Text;
                    }
                }
            }
            else
            {
                // Invalid characters add only the field name here, without the path error text.
                lstGuiControls.Add(GetStringWithoutColon(lbl_Output_Folder_Path.Text));
                txt_OutputFolder_Path.Focus();
            }
            foreach (string item in lstGuiControls)
            {
                strMessage = strMessage + "\t" + item + "\n";
            }
            return strMessage;
        }

        /// <summary>
        /// Drops the last character whatever it is, so a label such as "Name:" becomes "Name"; an
        /// empty string makes Remove throw ArgumentOutOfRangeException.
        /// </summary>
        private string GetStringWithoutColon(string controlText)
        {
            return controlText.Remove(controlText.Length - 1, 1);
        }

        /// Method to Check Wix And Inno Setup Folders
        private bool CheckWixInnoSetupScriptFolders()
        {
            // MSI takes precedence when checked; with neither format checked the result stays
            // false. Each branch needs its build folder plus the tool folder and script files
            // under it.
            bool result = false;
            if (opt_MSI.Checked)
            {
                // The WiX binaries folder is found by the pattern wix3*-binaries, e.g. wix311-binaries.
                if (Directory.Exists(CCommonConstants.GetApplicationPath() + @"\BuildMSI") && Directory.GetDirectories(CCommonConstants.GetApplicationPath() + @"\BuildMSI", "wix3*-binaries").Length > 0 && File.Exists(CCommonConstants.GetApplicationPath() + @"\BuildMSI" + @"\BuildMSI.wxs") && File.Exists(CCommonConstants.GetApplicationPath() + @"\BuildMSI" + @"\BuildMSI.wixproj"))
                {
                    result = true;
                }
            }
            else if (opt_EXE.Checked)
            {
                // The EXE build needs the Inno Setup 5 folder and the setup.iss script under
                // BuildEXE.
                if (Directory.Exists(CCommonConstants.GetApplicationPath() + @"\BuildEXE") && Directory.Exists(CCommonConstants.GetApplicationPath() + @"\BuildEXE" + @"\Inno Setup 5") && File.Exists(CCommonConstants.GetApplicationPath() + @"\BuildEXE" + @"\setup.iss"))
                {
                    result = true;
                }
            }
            return result;
        }

        /// To make field empty when no modules are there
        private void ChangeUIControls()
        {
            // To uncheck the options in System type
            opt_32bit.Checked = false;
            opt_64bit.Checked = false;
            opt_AllSystem.Checked = false;
            opt_EachOf32bitand64bit.Checked = false;

            //To Clear Driver Module combo box 
            cmb_DriverModule.DataSource = null;

            // To empty the Textbox - Companyname
            txt_CompanyName.Text = string.Empty;

            //To Disable Output Type
            lbl_OutputType.Enabled = false;
            cmb_OutputType.Enabled = false;
            cmb_OutputType.DataSource = null;

            //To Disable PackageInformation groupbox
            grp_Package_Information.Enabled = false;

            //To Disable select language
            grp_SelectLanguage.Enabled = false;

            //To Disable Select System Type
            grp_Select_Architecture.Enabled = false;

            //To Disable Package Type
            grp_SelectPackageType.Enabled = false;

            //To Disable Generate Package
            btn_GeneratePackage.Enabled = false;

            // Exit is the only control this method enables, leaving a way out of an otherwise
            // locked form.
            btn_Exit.Enabled = true;

            // To empty the Textbox - Series Name
            txt_SeriesName.Text = string.Empty;

            // To empty the Textbox - Package Version
            txt_Package_Version.Text = string.Empty;

            // To empty the Textbox - Package Name
            txt_PackageName.Text = string.Empty;

            //To clear Language combobox
            cmb_LanguageList.DataSource = null;

            // To uncheck the File Type radio Button
            opt_Silent.Checked = false;
            opt_Normal.Checked = false;
            opt_MSI.Checked = false;
            opt_EXE.Checked = false;

            // To disable output folder path
            lbl_Output_Folder_Path.Enabled = false;
            txt_OutputFolder_Path.Enabled = false;
            btn_Change.Enabled = false;

            // To make  field empty if no module is there
            cmb_DriverModule.Items.Clear();

            // commonImageData is cleared, so CheckInstallerSettings and CheckInstallerFilesExist,
            // which read its members, need it assigned again before they run.
            commonImageData = null;
        }

        /// <summary>
        /// Sets package-related controls to val, but keeps the output folder controls enabled in
        /// all cases; cmb_OutputType must have a selected item. When the driver module list is
        /// empty, the option and language controls are set to val and then the information, module,
        /// installer type and architecture groups are forced off, so later lines win over earlier
        /// ones. The package text boxes are always emptied, and the Smon module ends with
        /// destination and package information controls disabled through their helper methods.
        /// </summary>
        private void EnableDisablePanelControls(bool val)
        {
            //Enable Package Infromation
            lbl_CompanyName.Enabled = val;
            txt_CompanyName.Enabled = val;
            lbl_DestinationPath.Enabled = val;
            txt_DestinationPath.Enabled = val;
            btn_DestinationBrowse.Enabled = val;
            lbl_Output_Folder_Path.Enabled = true;
            txt_OutputFolder_Path.Enabled = true;
            btn_Change.Enabled = true;
            grp_SelectPackageType.Enabled = val;
            //Driver Module List
            if (CCommonConstants.strGenerateInstaller == cmb_OutputType.SelectedItem.ToString())
            {
                // In generate-installer mode the module list, package information and installer
                // type stay enabled whatever val is.
                grp_Package_Information.Enabled = true;
                cmb_DriverModule.Enabled = true;
                grp_InstallerType.Enabled = true;
            }
            else
            {
                cmb_DriverModule.Enabled = val;
            }
            if (cmb_DriverModule.Items.Count == 0)
            {
                //Enable Architecture 
                opt_32bit.Checked = val;
                opt_64bit.Checked = val;
                opt_EachOf32bitand64bit.Checked = val;
                opt_AllSystem.Checked = val;

                cmb_LanguageList.DataSource = null;

                //Enable Installer Type               
                opt_Normal.Checked = val;
                opt_Silent.Checked = val;

                grp_InstallerType.Enabled = val;

                // Enable Export Button
                btn_GeneratePackage.Enabled = val;
                grp_SelectLanguage.Enabled = val;
                cmb_LanguageList.Enabled = val;
                opt_EXE.Checked = val;
                txt_DestinationPath.Text = string.Empty;
                // These lines override the enables set earlier in this method, leaving these
                // groups off whenever no driver modules are listed.
                grp_Package_Information.Enabled = false;
                cmb_DriverModule.Enabled = false;
                grp_InstallerType.Enabled = false;
                grp_Select_Architecture.Enabled = false;
            }

            //Enable Packge Type
            opt_MSI.Enabled = val;
            opt_EXE.Enabled = val;
            // EXE is checked again here, after the empty-list block, so its final checked state
            // equals val in both cases.
            opt_EXE.Checked = val;
            txt_CompanyName.Text = String.Empty;
            txt_SeriesName.Text = String.Empty;
            txt_Package_Version.Text = String.Empty;
            txt_PackageName.Text = String.Empty;
            lbl_SeriesName.Enabled = val;
            txt_SeriesName.Enabled = val;
            lbl_PackageVersion.Enabled = val;
            txt_Package_Version.Enabled = val;
            lbl_PackageName.Enabled = val;
            txt_PackageName.Enabled = val;
            // The language combo is usable only when it has entries, regardless of val.
            if (cmb_LanguageList.Items.Count == 0)
            {
                cmb_LanguageList.Enabled = false;
            }
            else
            {
                cmb_LanguageList.Enabled = true;
            }

            // The count test stops SelectedItem from being read on an empty list; a non-empty list
            // still needs a selection for ToString to succeed.
            if (cmb_DriverModule.Items.Count != 0 && CCommonConstants.strSmon == cmb_DriverModule.SelectedItem.ToString())
            {
                EnableDisableDestinationPathControls(false);
                EnableDisablePackageInfoControls(false);
            }

        }

        /// <summary>
        /// Enables only the architecture radios whose Tag text matches an entry of lstSystemType,
        /// leaves those unchecked, then checks the radio for the first matching entry in input
        /// order. Every radio in the group needs a non-null Tag, since ToString is called on each.
        /// Entries with no matching radio are skipped. For input {a, x, b} where only a and b have
        /// radios, both are enabled and a is checked; with no matches every radio ends disabled and
        /// none checked.
        /// </summary>
        private void EnableSystemTypeOptions(List<string> lstSystemType)
        {
            List<string> tempLstSystemType = new List<string>();
            foreach (RadioButton rdBtn in grp_Select_Architecture.Controls.OfType<RadioButton>())
            {
                rdBtn.Enabled = false;
            }
            foreach (string systemTypeTag in lstSystemType)
            {
                RadioButton rbtnSystemType = grp_Select_Architecture.Controls.OfType<RadioButton>().FirstOrDefault(rdbtn => rdbtn.Tag.ToString().Equals(systemTypeTag));
                if (rbtnSystemType != null)
                {
                    rbtnSystemType.Checked = false;
                    rbtnSystemType.Enabled = true;
                    tempLstSystemType.Add(systemTypeTag);

                }
            }
            if (tempLstSystemType != null && tempLstSystemType.Count != 0)
            {
                // First cannot fail here, because this tag was matched by a radio in the loop
                // above.
                RadioButton rbtnSystemType = grp_Select_Architecture.Controls.OfType<RadioButton>().First(rdbtn => rdbtn.Tag.ToString().Equals(tempLstSystemType[0]));
                rbtnSystemType.Checked = true;

            }
        }
    }
}
