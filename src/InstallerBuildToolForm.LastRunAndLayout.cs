/*
 * Restores the main form from the build tool's saved settings XML, kept in the application folder.
 * ValidateSoftWareFolder loads the file and, if the stored software folder still exists, fills the
 * path, module, package, language, architecture and installer-type controls, then rebuilds the
 * shared package, image and installation-settings objects from the settings dialog. If the folder
 * is missing, it asks the user whether to go on. GetOutputTypeValue turns the stored option
 * strings into an output-type selection. The rest is designer layout and disposal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.XPath;
using System.IO;

namespace InstallerBuildTool
{
    public partial class InstallerBuildToolForm : System.Windows.Forms.Form
    {
        /// <summary> To validate the software folder
        /// </summary>
        private bool ValidateSoftWareFolder()
        {
            // Returns true when settings were restored or the user chose Yes on the missing-folder
            // prompt, and false when the user chose No.
            bool mBFunctionStatus = false;

            int mIActiveOptionCount = 0;

            List<string> mStrBuildSettingsList = new List<string>();

            string mStrXmlFilePath = (CCommonConstants.GetApplicationPath() + "\\" + CCommonConstants.strBuildToolSettingsXml);

            XMLDataParameters xmlData = new XMLDataParameters();

            xmlData.LoadXml(mStrXmlFilePath);

            // Directory.Exists is false for an empty or missing path, so an absent entry also
            // leads to the prompt below.
            if (Directory.Exists(xmlData.QueryString(CCommonConstants.cmdxmlSoftwareFolderPath)))

            {
                txt_DriverPath.Text = xmlData.QueryString(CCommonConstants.cmdxmlSoftwareFolderPath);

                FillUISettings(xmlData.QueryString(CCommonConstants.cmdxmlSoftwareFolderPath));

                // If the path box is empty after FillUISettings, the method reports success
                // without restoring the remaining settings.
                if (string.Empty == txt_DriverPath.Text)
                {
                    return true;
                }

                if (xmlData.QueryExists(CCommonConstants.cmdxmlOption))
                {
                    mIActiveOptionCount = xmlData.QueryCount(CCommonConstants.cmdxmlOption);
                }

                // XPath positions start at 1, so the loop runs from 1 to the count inclusive. With
                // no option nodes the count stays 0 and the list stays empty.
                for (int mIActiveOptionIndex = 1; mIActiveOptionIndex <= mIActiveOptionCount; mIActiveOptionIndex++)
                {
                    mStrBuildSettingsList.Add(xmlData.QueryString(CCommonConstants.cmdxmlOption + "[" + mIActiveOptionIndex + "]"));
                }

                GetOutputTypeValue(mStrBuildSettingsList);

                txt_OutputFolder_Path.Text = xmlData.QueryString(CCommonConstants.cmdxmlOutputFolderPath);

                if (null != packageData)
                {
                    packageData.OutputFolderPath = txt_OutputFolder_Path.Text;


                }

                lastModuleName = xmlData.QueryString(CCommonConstants.cmdxmlModuleName);

                // Falls back to the first module when the saved module is not in the list. For
                // example, with items "A" and "B" and a saved "C", the index is 0. Changing the
                // index can raise cmb_DriverModule_SelectedIndexChanged.
                cmb_DriverModule.SelectedIndex = (-1 == cmb_DriverModule.Items.IndexOf(lastModuleName)) ? (0) : (cmb_DriverModule.Items.IndexOf(lastModuleName));

                // Tag "1" is opt_MSI and tag "2" is opt_EXE. In effect MSI is checked whenever
                // strMSI is listed, otherwise EXE if strEXE is listed. With neither, no radio
                // button changes.
                if (mStrBuildSettingsList.Contains(CCommonConstants.strMSI) && mStrBuildSettingsList.Contains(CCommonConstants.strInstaller))
                {
                    (grp_SelectPackageType.Controls.OfType<RadioButton>()).First(rdbtn => rdbtn.Tag.ToString() == "1").Checked = true;

                }
                else if (mStrBuildSettingsList.Contains(CCommonConstants.strEXE) && mStrBuildSettingsList.Contains(CCommonConstants.strInstaller))
                {
                    (grp_SelectPackageType.Controls.OfType<RadioButton>()).First(rdbtn => rdbtn.Tag.ToString() == "2").Checked = true;

                }
                else if (mStrBuildSettingsList.Contains(CCommonConstants.strMSI))
                {
                    (grp_SelectPackageType.Controls.OfType<RadioButton>()).First(rdbtn => rdbtn.Tag.ToString() == "1").Checked = true;

                }
                else if (mStrBuildSettingsList.Contains(CCommonConstants.strEXE))
                {
                    (grp_SelectPackageType.Controls.OfType<RadioButton>()).First(rdbtn => rdbtn.Tag.ToString() == "2").Checked = true;

                }

                // The destination path is restored only for modules other than strSmon.
                if (CCommonConstants.strSmon != lastModuleName)
                {
                    txt_DestinationPath.Text = xmlData.QueryString(CCommonConstants.cmdxmlDestinationPath);
                }


                txt_CompanyName.Text = xmlData.QueryString(CCommonConstants.cmdxmlCompanyNameForProperties);

                txt_SeriesName.Text = xmlData.QueryString(CCommonConstants.cmdxmlSeriesName);

                txt_Package_Version.Text = xmlData.QueryString(CCommonConstants.cmdxmlVersion);

                txt_PackageName.Text = xmlData.QueryString(CCommonConstants.cmdxmlPackageName);

                // Two stored tokens map to their combo display texts, and any other value is
                // looked up as it is.
                string tempCmbLang = xmlData.QueryString(CCommonConstants.cmdxmlLanguage);
                int cmbLangIndex = cmb_LanguageList.Items.IndexOf((tempCmbLang == CCommonConstants.xmlAllLanguageEachPackage) ? CCommonConstants.strCmbAllLanguageEachPackage
                    : ((tempCmbLang == CCommonConstants.xmlAllLanguageOnePackage) ? CCommonConstants.strCmbAllLanguageOnePackage : tempCmbLang));

                // An unknown language selects the first entry instead of leaving no selection.
                cmb_LanguageList.SelectedIndex = (-1 == cmbLangIndex) ? (0) : (cmbLangIndex);


                // These fields keep the raw XML value, not the combo display text.
                if (xmlData.QueryExists(CCommonConstants.cmdxmlLanguage))
                {
                    SelectedLanguage = xmlData.QueryString(CCommonConstants.cmdxmlLanguage);

                    tempSelectedLanguage = xmlData.QueryString(CCommonConstants.cmdxmlLanguage);
                }

                // An empty system type leaves the architecture buttons untouched. An unmatched tag
                // falls back to tag "1", which is opt_32bit.
                if (string.Empty != xmlData.QueryString(CCommonConstants.cmdxmlSystemType))
                {
                    RadioButton radBtn = grp_Select_Architecture.Controls.OfType<RadioButton>().FirstOrDefault
                            (rdbtn => rdbtn.Tag.ToString().Equals(xmlData.QueryString(CCommonConstants.cmdxmlSystemType)));
                    if (null == radBtn)
                    {
                        (grp_Select_Architecture.Controls.OfType<RadioButton>()).First(rdbtn => rdbtn.Tag.ToString() == "1").Checked = true;
                    }
                    else
                    {
                        radBtn.Checked = true;
                    }
                }

                // A false or missing flag selects the normal installer.
                if (xmlData.QueryBool(CCommonConstants.cmdxmlSilentInstaller))
                {
                    opt_Silent.Checked = true;
                }
                else
                {
                    opt_Normal.Checked = true;
                }

                // When the output type is strGenerateInstaller, exeFileLst keeps its existing
                // contents.
                if (OutputType != CCommonConstants.strGenerateInstaller)
                {
                    insBuild.GetEXEFiles(packageData.DriverPath, packageData.ModuleName, out exeFileLst);
                }

                installationSettingsData.ExeFileLst = exeFileLst;

                // The dialog's combo is bound only when there is at least one executable.
                if (exeFileLst.Count != 0)
                {
                    SettingsDialogForm.cmb_ExeFileName.DataSource = exeFileLst;
                }

                // The dialog gets the restored module name first, then reads its silent-install
                // values from the same XML, then fills its defaults.
                SettingsDialogForm.restoredModuleName = xmlData.QueryString(CCommonConstants.cmdxmlModuleName);

                SettingsDialogForm.DeserializeSilentInstallationSettings(xmlData);

                SettingsDialogForm.FillDefaultSettings(true);

                // This copies from the installationSettingsData that exists before the replacement
                // below, then adjusts the argument for the selected package type.
                packageData.CommandLineArg = installationSettingsData.CommandLineArg;

                packageData.CommandLineArg = insBuild.ChangeCommandLineArgument(packageData.SelectedPackageType, packageData.CommandLineArg);

                packageData.CommandLineEXEFileName = installationSettingsData.SelectedExeFile;

                // A separate InstallerSettings for the restored module, seeded with the current
                // image data, supplies the defaults that become the new commonImageData.
                InstallerSettings mInstallersettingCopy = new InstallerSettings(SettingsDialogForm.restoredModuleName, commonImageData);

                mInstallersettingCopy.FillDefaultSettings(true);

                commonImageData     = new CCommonImageData(mInstallersettingCopy.ImageData);

                // Replaced only after packageData has taken its command-line values from the
                // previous instance.
                installationSettingsData = new CInstallationSettingsData(SettingsDialogForm.SettingsData);

                mBFunctionStatus = true;

            }
            else
            {

                DialogResult mDgAppStatus = System.Windows.Forms.MessageBox.Show(this, CCommonConstants.strValidateSoftwareFolderErrMsg1      + "\n" 
                                                                                     + CCommonConstants.strValidateSoftwareFolderErrMsg2,
                                                                                       CCommonConstants.strAppTitle, MessageBoxButtons.YesNo,
                                                                                       MessageBoxIcon.Information);

                // No shows the exit message and leaves the result false. Yes returns true with
                // nothing restored.
                if (DialogResult.No == mDgAppStatus)
                {
                    System.Windows.Forms.MessageBox.Show(null, CCommonConstants.strExitAppErrMsg, CCommonConstants.strAppTitle, MessageBoxButtons.OK,
                                                        MessageBoxIcon.Information);
                }
                else
                {
                    mBFunctionStatus = true;
                }

            }

            return mBFunctionStatus;
        }

        ///<summary>
        /// Getting values for output type combo box for old build tool settings file
        ///</summary>

        private void GetOutputTypeValue(List<string> PackageOptionList)
        {
            // The checks run in order, so installer-plus-package combinations win over a package
            // option alone. For example, {strEXE, strInstaller} selects
            // strGeneratePackageInstaller. If no branch matches, the selection is unchanged. If
            // the text is not an item, IndexOf gives -1, which clears the selection.
            if(PackageOptionList.Contains(CCommonConstants.strMSI) && PackageOptionList.Contains(CCommonConstants.strInstaller))
            {
                cmb_OutputType.SelectedIndex = cmb_OutputType.Items.IndexOf(CCommonConstants.strGeneratePackageInstaller);
            }

            else if(PackageOptionList.Contains(CCommonConstants.strEXE) && PackageOptionList.Contains(CCommonConstants.strInstaller))
            {
                cmb_OutputType.SelectedIndex = cmb_OutputType.Items.IndexOf(CCommonConstants.strGeneratePackageInstaller);
            }
            else if (PackageOptionList.Contains(CCommonConstants.strMSI))
            {
                cmb_OutputType.SelectedIndex = cmb_OutputType.Items.IndexOf(CCommonConstants.strGeneratePackage);
            }
            else if (PackageOptionList.Contains(CCommonConstants.strEXE))
            {
                cmb_OutputType.SelectedIndex = cmb_OutputType.Items.IndexOf(CCommonConstants.strGeneratePackage);
            }
            else if (PackageOptionList.Contains(CCommonConstants.strInstaller))
            {
                cmb_OutputType.SelectedIndex = cmb_OutputType.Items.IndexOf(CCommonConstants.strGenerateInstaller);

            }

        }

        /// <summary> Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed 
        /// resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released, and only when called from Dispose rather than
            // from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InstallerBuildToolForm));
            this.txt_CompanyName = new System.Windows.Forms.TextBox();
            this.lbl_CompanyName = new System.Windows.Forms.Label();
            this.cmb_DriverModule = new System.Windows.Forms.ComboBox();
            this.lbl_DriverModule = new System.Windows.Forms.Label();
            this.txt_Package_Version = new System.Windows.Forms.TextBox();
            this.txt_SeriesName = new System.Windows.Forms.TextBox();
            this.lbl_PackageVersion = new System.Windows.Forms.Label();
            this.grp_Package_Information = new System.Windows.Forms.GroupBox();
            this.txt_PackageName = new System.Windows.Forms.TextBox();
            this.lbl_PackageName = new System.Windows.Forms.Label();
            this.lbl_SeriesName = new System.Windows.Forms.Label();
            this.grp_SelectPackageType = new System.Windows.Forms.GroupBox();
            this.opt_EXE = new System.Windows.Forms.RadioButton();
            this.opt_MSI = new System.Windows.Forms.RadioButton();
            this.grp_SelectLanguage = new System.Windows.Forms.GroupBox();
            this.cmb_LanguageList = new System.Windows.Forms.ComboBox();
            this.opt_EachOf32bitand64bit = new System.Windows.Forms.RadioButton();
            this.grp_InstallerType = new System.Windows.Forms.GroupBox();
            this.opt_Silent = new System.Windows.Forms.RadioButton();
            this.btn_Silent_Settings = new System.Windows.Forms.Button();
            this.opt_Normal = new System.Windows.Forms.RadioButton();
            this.grp_Select_Architecture = new System.Windows.Forms.GroupBox();
            this.opt_AllSystem = new System.Windows.Forms.RadioButton();
            this.opt_64bit = new System.Windows.Forms.RadioButton();
            this.opt_32bit = new System.Windows.Forms.RadioButton();
            this.panel_Package = new System.Windows.Forms.Panel();
            this.txt_DriverPath = new System.Windows.Forms.TextBox();
            this.btn_DestinationBrowse = new System.Windows.Forms.Button();
            this.btn_Installer_Settings = new System.Windows.Forms.Button();
            this.folderChangeDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.txt_DestinationPath = new System.Windows.Forms.TextBox();
            this.lbl_DestinationPath = new System.Windows.Forms.Label();
            this.folderBD = new System.Windows.Forms.FolderBrowserDialog();
            this.btn_Change = new System.Windows.Forms.Button();
            this.txt_OutputFolder_Path = new System.Windows.Forms.TextBox();
            this.lbl_Output_Folder_Path = new System.Windows.Forms.Label();
            this.lbl_Status = new System.Windows.Forms.Label();
            this.lbl_OutputType = new System.Windows.Forms.Label();
            this.cmb_OutputType = new System.Windows.Forms.ComboBox();
            this.btn_Exit = new System.Windows.Forms.Button();
            this.btn_GeneratePackage = new System.Windows.Forms.Button();
            this.lbl_Caption = new System.Windows.Forms.Label();
            this.btn_Browse = new System.Windows.Forms.Button();
            this.grp_Package_Information.SuspendLayout();
            this.grp_SelectPackageType.SuspendLayout();
            this.grp_SelectLanguage.SuspendLayout();
            this.grp_InstallerType.SuspendLayout();
            this.grp_Select_Architecture.SuspendLayout();
            this.panel_Package.SuspendLayout();
            this.SuspendLayout();
            // 
            // txt_CompanyName
            // 
            resources.ApplyResources(this.txt_CompanyName, "txt_CompanyName");
            this.txt_CompanyName.Name = "txt_CompanyName";
            this.txt_CompanyName.TextChanged += new System.EventHandler(this.txt_CompanyName_TextChanged);
            this.txt_CompanyName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_CompanyName_KeyPress);
            // 
            // lbl_CompanyName
            // 
            resources.ApplyResources(this.lbl_CompanyName, "lbl_CompanyName");
            this.lbl_CompanyName.Name = "lbl_CompanyName";
            // 
            // cmb_DriverModule
            // 
            this.cmb_DriverModule.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_DriverModule.FormattingEnabled = true;
            resources.ApplyResources(this.cmb_DriverModule, "cmb_DriverModule");
            this.cmb_DriverModule.Name = "cmb_DriverModule";
            this.cmb_DriverModule.SelectedIndexChanged += new System.EventHandler(this.cmb_DriverModule_SelectedIndexChanged);
            // 
            // lbl_DriverModule
            // 
            resources.ApplyResources(this.lbl_DriverModule, "lbl_DriverModule");
            this.lbl_DriverModule.Name = "lbl_DriverModule";
            // 
            // txt_Package_Version
            // 
            resources.ApplyResources(this.txt_Package_Version, "txt_Package_Version");
            this.txt_Package_Version.Name = "txt_Package_Version";
            this.txt_Package_Version.TextChanged += new System.EventHandler(this.txt_Package_Version_TextChanged);
            this.txt_Package_Version.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_Package_Version_KeyPress);
            // 
            // txt_SeriesName
            // 
            resources.ApplyResources(this.txt_SeriesName, "txt_SeriesName");
            this.txt_SeriesName.Name = "txt_SeriesName";
            this.txt_SeriesName.TextChanged += new System.EventHandler(this.txt_SeriesName_TextChanged);
            this.txt_SeriesName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txt_SeriesName_KeyPress);
            // 
            // lbl_PackageVersion
            // 
            resources.ApplyResources(this.lbl_PackageVersion, "lbl_PackageVersion");
            this.lbl_PackageVersion.Name = "lbl_PackageVersion";
            // 
            // grp_Package_Information
            // 
            this.grp_Package_Information.Controls.Add(this.txt_PackageName);
            this.grp_Package_Information.Controls.Add(this.lbl_PackageName);
            this.grp_Package_Information.Controls.Add(this.txt_CompanyName);
            this.grp_Package_Information.Controls.Add(this.lbl_CompanyName);
            this.grp_Package_Information.Controls.Add(this.cmb_DriverModule);
            this.grp_Package_Information.Controls.Add(this.lbl_DriverModule);
            this.grp_Package_Information.Controls.Add(this.txt_Package_Version);
            this.grp_Package_Information.Controls.Add(this.txt_SeriesName);
            this.grp_Package_Information.Controls.Add(this.lbl_PackageVersion);
            this.grp_Package_Information.Controls.Add(this.lbl_SeriesName);
            resources.ApplyResources(this.grp_Package_Information, "grp_Package_Information");
            this.grp_Package_Information.Name = "grp_Package_Information";
            this.grp_Package_Information.TabStop = false;
            // 
            // txt_PackageName
            // 
            resources.ApplyResources(this.txt_PackageName, "txt_PackageName");
            this.txt_PackageName.Name = "txt_PackageName";
            this.txt_PackageName.TextChanged += new System.EventHandler(this.txt_PackageName_TextChanged);
            // 
            // lbl_PackageName
            // 
            resources.ApplyResources(this.lbl_PackageName, "lbl_PackageName");
            this.lbl_PackageName.Name = "lbl_PackageName";
            // 
            // lbl_SeriesName
            // 
            resources.ApplyResources(this.lbl_SeriesName, "lbl_SeriesName");
            this.lbl_SeriesName.Name = "lbl_SeriesName";
            // 
            // grp_SelectPackageType
            // 
            this.grp_SelectPackageType.Controls.Add(this.opt_EXE);
            this.grp_SelectPackageType.Controls.Add(this.opt_MSI);
            resources.ApplyResources(this.grp_SelectPackageType, "grp_SelectPackageType");
            this.grp_SelectPackageType.Name = "grp_SelectPackageType";
            this.grp_SelectPackageType.TabStop = false;
            // 
            // opt_EXE
            // 
            resources.ApplyResources(this.opt_EXE, "opt_EXE");
            this.opt_EXE.Name = "opt_EXE";
            this.opt_EXE.TabStop = true;
            this.opt_EXE.Tag = "2";
            this.opt_EXE.UseVisualStyleBackColor = true;
            this.opt_EXE.CheckedChanged += new System.EventHandler(this.GetPackageType);
            this.opt_EXE.Click += new System.EventHandler(this.GetPackageType);
            // 
            // opt_MSI
            // 
            resources.ApplyResources(this.opt_MSI, "opt_MSI");
            this.opt_MSI.Name = "opt_MSI";
            this.opt_MSI.TabStop = true;
            this.opt_MSI.Tag = "1";
            this.opt_MSI.UseVisualStyleBackColor = true;
            this.opt_MSI.CheckedChanged += new System.EventHandler(this.GetPackageType);
            this.opt_MSI.Click += new System.EventHandler(this.GetPackageType);
            // 
            // grp_SelectLanguage
            // 
            this.grp_SelectLanguage.Controls.Add(this.cmb_LanguageList);
            resources.ApplyResources(this.grp_SelectLanguage, "grp_SelectLanguage");
            this.grp_SelectLanguage.Name = "grp_SelectLanguage";
            this.grp_SelectLanguage.TabStop = false;
            // 
            // cmb_LanguageList
            // 
            this.cmb_LanguageList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_LanguageList.FormattingEnabled = true;
            resources.ApplyResources(this.cmb_LanguageList, "cmb_LanguageList");
            this.cmb_LanguageList.Name = "cmb_LanguageList";
            this.cmb_LanguageList.SelectedIndexChanged += new System.EventHandler(this.cmb_LanguageList_SelectedIndexChanged);
            // 
            // opt_EachOf32bitand64bit
            // 
            resources.ApplyResources(this.opt_EachOf32bitand64bit, "opt_EachOf32bitand64bit");
            this.opt_EachOf32bitand64bit.Name = "opt_EachOf32bitand64bit";
            this.opt_EachOf32bitand64bit.TabStop = true;
            this.opt_EachOf32bitand64bit.Tag = "4";
            this.opt_EachOf32bitand64bit.UseVisualStyleBackColor = true;
            this.opt_EachOf32bitand64bit.CheckedChanged += new System.EventHandler(this.GetSystemType);
            this.opt_EachOf32bitand64bit.Click += new System.EventHandler(this.GetSystemType);
            // 
            // grp_InstallerType
            // 
            this.grp_InstallerType.Controls.Add(this.opt_Silent);
            this.grp_InstallerType.Controls.Add(this.btn_Silent_Settings);
            this.grp_InstallerType.Controls.Add(this.opt_Normal);
            resources.ApplyResources(this.grp_InstallerType, "grp_InstallerType");
            this.grp_InstallerType.Name = "grp_InstallerType";
            this.grp_InstallerType.TabStop = false;
            // 
            // opt_Silent
            // 
            resources.ApplyResources(this.opt_Silent, "opt_Silent");
            this.opt_Silent.Name = "opt_Silent";
            this.opt_Silent.TabStop = true;
            this.opt_Silent.Tag = "2";
            this.opt_Silent.UseVisualStyleBackColor = true;
            this.opt_Silent.CheckedChanged += new System.EventHandler(this.opt_InstallerType_Click);
            this.opt_Silent.Click += new System.EventHandler(this.opt_InstallerType_Click);
            // 
            // btn_Silent_Settings
            // 
            resources.ApplyResources(this.btn_Silent_Settings, "btn_Silent_Settings");
            this.btn_Silent_Settings.Name = "btn_Silent_Settings";
            this.btn_Silent_Settings.UseVisualStyleBackColor = true;
            this.btn_Silent_Settings.Click += new System.EventHandler(this.btn_Silent_Settings_Click);
            // 
            // opt_Normal
            // 
            resources.ApplyResources(this.opt_Normal, "opt_Normal");
            this.opt_Normal.Name = "opt_Normal";
            this.opt_Normal.TabStop = true;
            this.opt_Normal.Tag = "1";
            this.opt_Normal.UseVisualStyleBackColor = true;
            this.opt_Normal.CheckedChanged += new System.EventHandler(this.opt_InstallerType_Click);
            this.opt_Normal.Click += new System.EventHandler(this.opt_InstallerType_Click);
            // 
            // grp_Select_Architecture
            // 
            this.grp_Select_Architecture.Controls.Add(this.opt_EachOf32bitand64bit);
            this.grp_Select_Architecture.Controls.Add(this.opt_AllSystem);
            this.grp_Select_Architecture.Controls.Add(this.opt_64bit);
            this.grp_Select_Architecture.Controls.Add(this.opt_32bit);
            resources.ApplyResources(this.grp_Select_Architecture, "grp_Select_Architecture");
            this.grp_Select_Architecture.Name = "grp_Select_Architecture";
            this.grp_Select_Architecture.TabStop = false;
            // 
            // opt_AllSystem
            // 
            resources.ApplyResources(this.opt_AllSystem, "opt_AllSystem");
            this.opt_AllSystem.Name = "opt_AllSystem";
            this.opt_AllSystem.TabStop = true;
            this.opt_AllSystem.Tag = "3";
            this.opt_AllSystem.UseVisualStyleBackColor = true;
            this.opt_AllSystem.CheckedChanged += new System.EventHandler(this.GetSystemType);
            this.opt_AllSystem.Click += new System.EventHandler(this.GetSystemType);
            // 
            // opt_64bit
            // 
            resources.ApplyResources(this.opt_64bit, "opt_64bit");
            this.opt_64bit.Name = "opt_64bit";
            this.opt_64bit.TabStop = true;
            this.opt_64bit.Tag = "2";
            this.opt_64bit.UseVisualStyleBackColor = true;
            this.opt_64bit.CheckedChanged += new System.EventHandler(this.GetSystemType);
            this.opt_64bit.Click += new System.EventHandler(this.GetSystemType);
            // 
            // opt_32bit
            // 
            resources.ApplyResources(this.opt_32bit, "opt_32bit");
            this.opt_32bit.Name = "opt_32bit";
            this.opt_32bit.TabStop = true;
            this.opt_32bit.Tag = "1";
            this.opt_32bit.UseVisualStyleBackColor = true;
            this.opt_32bit.CheckedChanged += new System.EventHandler(this.GetSystemType);
            this.opt_32bit.Click += new System.EventHandler(this.GetSystemType);
            // 
            // panel_Package
            // 
            this.panel_Package.Controls.Add(this.grp_Package_Information);
            this.panel_Package.Controls.Add(this.grp_SelectPackageType);
            this.panel_Package.Controls.Add(this.grp_Select_Architecture);
            resources.ApplyResources(this.panel_Package, "panel_Package");
            this.panel_Package.Name = "panel_Package";
            // 
            // txt_DriverPath
            // 
            this.txt_DriverPath.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.txt_DriverPath.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
            this.txt_DriverPath.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.txt_DriverPath, "txt_DriverPath");
            this.txt_DriverPath.Name = "txt_DriverPath";
            this.txt_DriverPath.TextChanged += new System.EventHandler(this.txt_DriverPath_TextChanged);
            this.txt_DriverPath.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_DriverPath_KeyDown);
            this.txt_DriverPath.Leave += new System.EventHandler(this.txt_DriverPath_Leave);
            // 
            // btn_DestinationBrowse
            // 
            resources.ApplyResources(this.btn_DestinationBrowse, "btn_DestinationBrowse");
            this.btn_DestinationBrowse.Name = "btn_DestinationBrowse";
            this.btn_DestinationBrowse.UseVisualStyleBackColor = true;
            this.btn_DestinationBrowse.Click += new System.EventHandler(this.btn_DestinationBrowse_Click);
            // 
            // btn_Installer_Settings
            // 
            resources.ApplyResources(this.btn_Installer_Settings, "btn_Installer_Settings");
            this.btn_Installer_Settings.Name = "btn_Installer_Settings";
            this.btn_Installer_Settings.UseVisualStyleBackColor = true;
            this.btn_Installer_Settings.Click += new System.EventHandler(this.btn_Installer_Settings_Click);
            // 
            // txt_DestinationPath
            // 
            this.txt_DestinationPath.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.txt_DestinationPath.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
            resources.ApplyResources(this.txt_DestinationPath, "txt_DestinationPath");
            this.txt_DestinationPath.Name = "txt_DestinationPath";
            this.txt_DestinationPath.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt_DestinationPath_KeyDown);
            // 
            // lbl_DestinationPath
            // 
            resources.ApplyResources(this.lbl_DestinationPath, "lbl_DestinationPath");
            this.lbl_DestinationPath.Name = "lbl_DestinationPath";
            // 
            // folderBD
            // 
            this.folderBD.ShowNewFolderButton = false;
            // 
            // btn_Change
            // 
            resources.ApplyResources(this.btn_Change, "btn_Change");
            this.btn_Change.Name = "btn_Change";
            this.btn_Change.UseVisualStyleBackColor = true;
            this.btn_Change.Click += new System.EventHandler(this.btn_Change_Click);
            // 
            // txt_OutputFolder_Path
            // 
            this.txt_OutputFolder_Path.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
            this.txt_OutputFolder_Path.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
            resources.ApplyResources(this.txt_OutputFolder_Path, "txt_OutputFolder_Path");
            this.txt_OutputFolder_Path.Name = "txt_OutputFolder_Path";
            this.txt_OutputFolder_Path.Leave += new System.EventHandler(this.txt_OutputFolder_Path_Leave);
            // 
            // lbl_Output_Folder_Path
            // 
            resources.ApplyResources(this.lbl_Output_Folder_Path, "lbl_Output_Folder_Path");
            this.lbl_Output_Folder_Path.Name = "lbl_Output_Folder_Path";
            // 
            // lbl_Status
            // 
            resources.ApplyResources(this.lbl_Status, "lbl_Status");
            this.lbl_Status.Name = "lbl_Status";
            // 
            // lbl_OutputType
            // 
            resources.ApplyResources(this.lbl_OutputType, "lbl_OutputType");
            this.lbl_OutputType.Name = "lbl_OutputType";
            // 
            // cmb_OutputType
            // 
            this.cmb_OutputType.DisplayMember = "0";
            this.cmb_OutputType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cmb_OutputType, "cmb_OutputType");
            this.cmb_OutputType.FormattingEnabled = true;
            this.cmb_OutputType.Name = "cmb_OutputType";
            this.cmb_OutputType.SelectedIndexChanged += new System.EventHandler(this.cmb_OutputType_SelectedIndexChanged);
            // 
            // btn_Exit
            // 
            resources.ApplyResources(this.btn_Exit, "btn_Exit");
            this.btn_Exit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Exit.Name = "btn_Exit";
            this.btn_Exit.UseVisualStyleBackColor = true;
            this.btn_Exit.Click += new System.EventHandler(this.btn_Exit_Click);
            // 
            // btn_GeneratePackage
            // 
            resources.ApplyResources(this.btn_GeneratePackage, "btn_GeneratePackage");
            this.btn_GeneratePackage.Name = "btn_GeneratePackage";
            this.btn_GeneratePackage.UseVisualStyleBackColor = true;
            this.btn_GeneratePackage.Click += new System.EventHandler(this.btn_GeneratePackage_Click);
            // 
            // lbl_Caption
            // 
            resources.ApplyResources(this.lbl_Caption, "lbl_Caption");
            this.lbl_Caption.Name = "lbl_Caption";
            // 
            // btn_Browse
            // 
            resources.ApplyResources(this.btn_Browse, "btn_Browse");
            this.btn_Browse.Name = "btn_Browse";
            this.btn_Browse.UseVisualStyleBackColor = true;
            this.btn_Browse.Click += new System.EventHandler(this.btn_Browse_Click);
            // 
            // InstallerBuildToolForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.grp_SelectLanguage);
            this.Controls.Add(this.grp_InstallerType);
            this.Controls.Add(this.panel_Package);
            this.Controls.Add(this.txt_DriverPath);
            this.Controls.Add(this.btn_DestinationBrowse);
            this.Controls.Add(this.btn_Installer_Settings);
            this.Controls.Add(this.txt_DestinationPath);
            this.Controls.Add(this.lbl_DestinationPath);
            this.Controls.Add(this.btn_Change);
            this.Controls.Add(this.txt_OutputFolder_Path);
            this.Controls.Add(this.lbl_Output_Folder_Path);
            this.Controls.Add(this.lbl_Status);
            this.Controls.Add(this.lbl_OutputType);
            this.Controls.Add(this.cmb_OutputType);
            this.Controls.Add(this.btn_Exit);
            this.Controls.Add(this.btn_GeneratePackage);
            this.Controls.Add(this.lbl_Caption);
            this.Controls.Add(this.btn_Browse);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "InstallerBuildToolForm";
            this.Tag = "";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.InstallerBuildToolForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.InstallerBuildToolForm_FormClosed);
            this.Load += new System.EventHandler(this.InstallerBuildToolForm_Load);
            this.grp_Package_Information.ResumeLayout(false);
            this.grp_Package_Information.PerformLayout();
            this.grp_SelectPackageType.ResumeLayout(false);
            this.grp_SelectPackageType.PerformLayout();
            this.grp_SelectLanguage.ResumeLayout(false);
            this.grp_InstallerType.ResumeLayout(false);
            this.grp_InstallerType.PerformLayout();
            this.grp_Select_Architecture.ResumeLayout(false);
            this.grp_Select_Architecture.PerformLayout();
            this.panel_Package.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
