/*
 * Handles the form's user events for picking a driver module, languages, installer type, package
 * name and destination path, and for starting a build. The choices flow into three shared state
 * objects, packageData, installationSettingsData and commonImageData, which the generate button
 * reads when it starts the background worker. The driver module handler does most of the setup. It
 * enables controls for the module and output type, resolves the driver path, OEM name, exe list
 * and language list, and resets per-module settings when the module changes. Language selection
 * then runs ValidateControls, which settles the installer-type options, reloads model information
 * and rebuilds the settings form. Generation checks the driver folder and the chosen mode's inputs
 * before it locks any control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Drawing.Drawing2D;
namespace InstallerBuildTool
{
    public partial class InstallerBuildToolForm : System.Windows.Forms.Form
    {


        #region Events

        /// <summary>
        /// Rebuilds the form state for the newly selected driver module in a fixed order. It sets
        /// module-specific control enabling and architecture options, then the driver path for the
        /// current output type, the OEM name, the exe list, the language list and the
        /// installer-type options. Each step reads fields set by the earlier ones. For example, the
        /// exe list needs packageData.DriverPath, which is assigned only after the driver path
        /// lookup.
        /// </summary>
        private void cmb_DriverModule_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Name passed to GetOemName and GetEXEFiles. It starts as the selected module, but the
            // PrnScanner and PrnPDLScanner branches replace it with strPrinter, so those modules
            // look up their OEM name and exe files as a printer does.
            string ModuleName = string.Empty;
            // Each selection starts with an empty list, so a module with no executables doesn't
            // keep the previous module's entries.
            exeFileLst = new List<string>();
            lbl_Status.Text = CCommonConstants.strLabelCreatePackage;
            // With no modules loaded there is nothing to configure, so the whole handler is
            // skipped.
            if (cmb_DriverModule.Items.Count != 0)
            {
                // packageData.ModuleName and SelectedDriverModule keep the real selection even
                // when the local ModuleName is substituted further down.
                packageData.ModuleName = cmb_DriverModule.SelectedItem.ToString();
                SelectedDriverModule = cmb_DriverModule.SelectedItem.ToString();

                ModuleName = cmb_DriverModule.SelectedItem.ToString();

                // Destination path and package info are switched on for every output type except
                // installer-only. The Smon branch below turns them off again.
                if (CCommonConstants.strGenerateInstaller != cmb_OutputType.SelectedItem.ToString())
                {
                    EnableDisableDestinationPathControls(true);
                    EnableDisablePackageInfoControls(true);
                }

                if (cmb_DriverModule.SelectedItem.ToString() == CCommonConstants.strPrinter)
                {
                    // In each module branch, the architecture options offered are the intersection
                    // of extractedSystemType and ModuleSystemType under that module's key: "1"
                    // here, "6" for PrnScanner, "2" for Pcfax and so on. For example, lists {A, B}
                    // and {B, C} leave only B enabled. The Count checks keep empty dictionaries
                    // from being indexed.
                    EnablePackageTypeforPrinter();

                    if (CCommonConstants.strGeneratePackage == cmb_OutputType.SelectedItem.ToString())
                    {
                        grp_Select_Architecture.Enabled = true;

                        if (extractedSystemType.Count != 0 && ModuleSystemType.Count != 0)
                            EnableSystemTypeOptionsByModule(extractedSystemType["1"].Intersect(ModuleSystemType["1"]).ToList());
                    }
                    else if (CCommonConstants.strGenerateInstaller == cmb_OutputType.SelectedItem.ToString())
                    {
                        grp_Select_Architecture.Enabled = true;

                        // Installer-only output takes its options from OutputTypeSystemType under
                        // key "2" instead. The ContainsKey check matters because indexing a
                        // missing key would throw.
                        if (OutputTypeSystemType.ContainsKey("2"))
                            EnableSystemTypeOptionsByModule(OutputTypeSystemType["2"]);
                    }
                    else if (CCommonConstants.strGeneratePackageInstaller == cmb_OutputType.SelectedItem.ToString())
                    {
                        grp_Select_Architecture.Enabled = true;

                        if (extractedSystemType.Count != 0 && ModuleSystemType.Count != 0)
                            EnableSystemTypeOptionsByModule(extractedSystemType["1"].Intersect(ModuleSystemType["1"]).ToList());
                    }
                }
                else if (cmb_DriverModule.SelectedItem.ToString() == CCommonConstants.strPrnScanner)
                {
                    EnablePackageTypeforPrinter();

                    if (CCommonConstants.strGeneratePackage == cmb_OutputType.SelectedItem.ToString())
                    {
                        grp_Select_Architecture.Enabled = true;
                        if (extractedSystemType.Count != 0 && ModuleSystemType.Count != 0)
                            EnableSystemTypeOptionsByModule(extractedSystemType["6"].Intersect(ModuleSystemType["6"]).ToList());
                    }

                    // Reset after the branch so the OEM and exe lookups below treat this module as
                    // a printer, while packageData.ModuleName still holds the real name.
                    ModuleName = CCommonConstants.strPrinter;
                }
                else if (cmb_DriverModule.SelectedItem.ToString() == CCommonConstants.strPcfax)
                {
                    EnablePackageTypeforOtherthanPrinter();

                    // Pcfax is the only branch that enables Silent directly. The language, exe and
                    // model checks further down can still disable it.
                    opt_Silent.Enabled = true;

                    if (CCommonConstants.strGeneratePackage == cmb_OutputType.SelectedItem.ToString())
                    {
                        grp_Select_Architecture.Enabled = true;

                        if (extractedSystemType.Count != 0 && ModuleSystemType.Count != 0)
                            EnableSystemTypeOptionsByModule(extractedSystemType["2"].Intersect(ModuleSystemType["2"]).ToList());
                    }
                    else if (CCommonConstants.strGenerateInstaller == cmb_OutputType.SelectedItem.ToString())
                    {
                        // For Pcfax, the installer settings button is enabled in installer-only
                        // and package-plus-installer modes.
                        btn_Installer_Settings.Enabled = true;
                        grp_Select_Architecture.Enabled = true;

                        if (OutputTypeSystemType.ContainsKey("2"))
                            EnableSystemTypeOptionsByModule(OutputTypeSystemType["2"]);
                    }
                    else if (CCommonConstants.strGeneratePackageInstaller == cmb_OutputType.SelectedItem.ToString())
                    {
                        btn_Installer_Settings.Enabled = true;
                        grp_Select_Architecture.Enabled = true;

                        if (extractedSystemType.Count != 0 && ModuleSystemType.Count != 0)
                            EnableSystemTypeOptionsByModule(extractedSystemType["2"].Intersect(ModuleSystemType["2"]).ToList());
                    }

                }
                else if (cmb_DriverModule.SelectedItem.ToString() == CCommonConstants.strScanner)
                {
                    EnablePackageTypeforOtherthanPrinter();

                    if (CCommonConstants.strGeneratePackage == cmb_OutputType.SelectedItem.ToString())
                    {
                        grp_Select_Architecture.Enabled = true;
                        if (extractedSystemType.Count != 0 && ModuleSystemType.Count != 0)
                            EnableSystemTypeOptionsByModule(extractedSystemType["3"].Intersect(ModuleSystemType["3"]).ToList());
                    }
                }
                else if (cmb_DriverModule.SelectedItem.ToString() == CCommonConstants.strBtnManager)
                {
                    EnablePackageTypeforOtherthanPrinter();

                    // Button manager is the only module whose branch enables the language group
                    // and list directly.
                    grp_SelectLanguage.Enabled = true;
                    cmb_LanguageList.Enabled = true;


                    if (CCommonConstants.strGeneratePackage == cmb_OutputType.SelectedItem.ToString())
                    {
                        grp_Select_Architecture.Enabled = true;
                        if (extractedSystemType.Count != 0 && ModuleSystemType.Count != 0)
                            EnableSystemTypeOptionsByModule(extractedSystemType["4"].Intersect(ModuleSystemType["4"]).ToList());
                    }
                }
                else if (cmb_DriverModule.SelectedItem.ToString() == CCommonConstants.strSmon)
                {
                    EnablePackageTypeforOtherthanPrinter();

                    // For Smon, package info and destination path are both disabled, and disabling
                    // the destination clears its text.
                    EnableDisablePackageInfoControls(false);
                    EnableDisableDestinationPathControls(false);

                    if (CCommonConstants.strGeneratePackage == cmb_OutputType.SelectedItem.ToString())
                    {
                        grp_Select_Architecture.Enabled = true;
                        if (extractedSystemType.Count != 0 && ModuleSystemType.Count != 0)
                            EnableSystemTypeOptionsByModule(extractedSystemType["5"].Intersect(ModuleSystemType["5"]).ToList());
                    }
                }
                else if (cmb_DriverModule.SelectedItem.ToString() == CCommonConstants.strSetIp)
                {
                    EnablePackageTypeforPrinter();

                    if (CCommonConstants.strGeneratePackage == cmb_OutputType.SelectedItem.ToString())
                    {
                        grp_Select_Architecture.Enabled = true;
                        if (extractedSystemType.Count != 0 && ModuleSystemType.Count != 0)
                            EnableSystemTypeOptionsByModule(extractedSystemType["7"].Intersect(ModuleSystemType["7"]).ToList());

                        // Clearing the exe choice lets the exe step below pick the first exe of
                        // the new list, when the list has one.
                        installationSettingsData.SelectedExeFile = string.Empty;
                    }
                }
                else if (cmb_DriverModule.SelectedItem.ToString() == CCommonConstants.strPrnPDLScanner)
                {
                    EnablePackageTypeforPrinter();

                    if (CCommonConstants.strGeneratePackage == cmb_OutputType.SelectedItem.ToString())
                    {
                        grp_Select_Architecture.Enabled = true;
                        if (extractedSystemType.Count != 0 && ModuleSystemType.Count != 0)
                            EnableSystemTypeOptionsByModule(extractedSystemType["8"].Intersect(ModuleSystemType["8"]).ToList());
                    }

                    ModuleName = CCommonConstants.strPrinter;
                }

                else
                {
                    DisableControls();
                }

                // Package mode and the two installer modes use separate module-to-root-path maps.
                // If the module is missing from the map in use, DriverPath keeps its previous
                // value.
                if (CCommonConstants.strGeneratePackage == cmb_OutputType.SelectedItem.ToString())
                {
                    if (packageData.ModuleRootDriverPath.ContainsKey(cmb_DriverModule.SelectedItem.ToString()))
                        DriverPath = packageData.ModuleRootDriverPath[cmb_DriverModule.SelectedItem.ToString()];
                }
                else
                {
                    if (packageData.InstallerModuleRootDriverPath.ContainsKey(cmb_DriverModule.SelectedItem.ToString()))
                        DriverPath = packageData.InstallerModuleRootDriverPath[cmb_DriverModule.SelectedItem.ToString()];
                }

                // Installation settings are kept per module. Switching to a different module
                // discards them, while reselecting the same one keeps them. lastModuleName is
                // updated afterwards, so the next change is compared with this one.
                if (lastModuleName != packageData.ModuleName)
                {
                    installationSettingsData = new CInstallationSettingsData();
                }

                lastModuleName = packageData.ModuleName;

                installationSettingsData.ModuleName = packageData.ModuleName;

                // The OEM name comes from the driver path and the possibly substituted ModuleName.
                // It is then copied into the settings data and into the shared static
                // CCommonConstants.oemName.
                insBuild.GetOemName(DriverPath, ModuleName, out oemName);

                installationSettingsData.OemName = oemName;
                CCommonConstants.oemName = oemName;
                // The same DriverPath is copied to commonImageData, packageData,
                // installationSettingsData and RootDirPath, so later steps all read one path.
                commonImageData.SourcePath = DriverPath;

                packageData.DriverPath = DriverPath;

                installationSettingsData.DriverPath = DriverPath;

                RootDirPath = DriverPath;

                // This test reads the OutputType field rather than the combo box. Outputs other
                // than installer-only scan the driver path for executables. Installer-only clears
                // the list and the choice, so no earlier exe is carried into the build.
                if (CCommonConstants.strGenerateInstaller != OutputType)
                {
                    insBuild.GetEXEFiles(packageData.DriverPath, ModuleName, out exeFileLst);

                    installationSettingsData.ExeFileLst = exeFileLst;

                    // Keeps the earlier exe choice if it is still in the new list, otherwise falls
                    // back to the first entry. For example, with list [a.exe, b.exe], an earlier
                    // b.exe stays, while an earlier c.exe becomes a.exe. An empty list leaves the
                    // choice untouched.
                    if (exeFileLst.Count != 0 && !exeFileLst.Contains(installationSettingsData.SelectedExeFile))
                        installationSettingsData.SelectedExeFile = exeFileLst[0].ToString();
                }
                else
                {
                    installationSettingsData.ExeFileLst.Clear();
                    installationSettingsData.SelectedExeFile = string.Empty;
                }

                //Check Tool specific languages list and set
                cmb_LanguageList.DataSource = insBuild.GetLanguageList(DriverPath, cmb_DriverModule.SelectedItem.ToString(), cmb_OutputType.SelectedItem.ToString());

                // A null source and an empty one both count as no tool-specific languages. The
                // fallback list sets bHardCodedLanguages, which ValidateControls later reads to
                // force Normal. Silent is disabled here as well.
                if (cmb_LanguageList.DataSource == null || cmb_LanguageList.Items.Count == 0)
                {
                    //Load Hard coded languages and enable normal option
                    cmb_LanguageList.DataSource = insBuild.GetHardCodedLanguages();
                    bHardCodedLanguages = true;
                    SetLanguage();
                    opt_Normal.Checked = true;
                    opt_Silent.Enabled = false;
                }
                else
                {
                    bHardCodedLanguages = false;

                    SetLanguage();
                }

                // Even after the fallback the list can be empty. In that case language choice and
                // Silent are both turned off.
                if (cmb_LanguageList.Items.Count == 0)
                {
                    grp_SelectLanguage.Enabled = false;
                    cmb_LanguageList.Enabled = false;
                    opt_Silent.Enabled = false;
                }

                // Runs after the language steps, so for every output type except installer-only
                // the exe list decides Silent. No exe means Normal only, with Silent and its
                // settings button disabled. One or more exes enable both, while Normal stays
                // checked by default.
                if (CCommonConstants.strGenerateInstaller != cmb_OutputType.SelectedItem.ToString())
                {
                    if (exeFileLst.Count == 0)
                    {
                        opt_Silent.Checked = false;
                        opt_Normal.Checked = true;
                        opt_Silent.Enabled = false;
                        btn_Silent_Settings.Enabled = false;
                    }
                    else
                    {
                        opt_Silent.Enabled = true;
                        opt_Normal.Checked = true;
                        btn_Silent_Settings.Enabled = true;
                    }
                }

                // With no model information, this final check overrides the earlier ones and
                // leaves Normal as the only installer type.
                if (GetModelInformation().Count == 0)
                {
                    opt_Silent.Checked = false;
                    opt_Silent.Enabled = false;
                    opt_Normal.Checked = true;
                }
            }

        }

        /// <summary>
        /// Toggles the destination path label, box and browse button as one group. Disabling clears
        /// the text. Enabling refills it with the parent of the windir folder plus strDrivers, so
        /// for windir C:\Windows the default begins with C:\. Any path typed earlier is overwritten
        /// each time this is called with true.
        /// </summary>
        private void EnableDisableDestinationPathControls(bool value)
        {
            lbl_DestinationPath.Enabled = value;

            txt_DestinationPath.Enabled = value;

            btn_DestinationBrowse.Enabled = value;

            if (!value)
                txt_DestinationPath.Text = String.Empty;
            else
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(System.Environment.GetEnvironmentVariable("windir"));
                txt_DestinationPath.Text = directoryInfo.Parent.FullName + CCommonConstants.strDrivers;
            }
        }

        /// <summary>
        /// Series name and package version are switched as one group. txt_PackageName_TextChanged
        /// toggles the same four controls directly.
        /// </summary>
        private void EnableDisablePackageInfoControls(bool value)
        {
            txt_SeriesName.Enabled = value;
            txt_Package_Version.Enabled = value;
            lbl_SeriesName.Enabled = value;
            lbl_PackageVersion.Enabled = value;
        }

        /// <summary>
        /// Reads which installer-type radio is checked rather than looking at the sender. The
        /// result is kept in three places: SelectedInstallerType, bSilent and
        /// commonImageData.Silent.
        /// </summary>
        private void opt_InstallerType_Click(object sender, EventArgs e)
        {
            if (opt_Normal.Checked)
            {
                SelectedInstallerType = opt_Normal.Text;
                bSilent = false;
                commonImageData.Silent = false;
                // In installer-only mode the silent settings button follows the choice. In other
                // modes it keeps the state set by the driver module handler.
                if (CCommonConstants.strGenerateInstaller == cmb_OutputType.SelectedItem.ToString())
                    btn_Silent_Settings.Enabled = false;
            }
            else if (opt_Silent.Checked)
            {
                SelectedInstallerType = opt_Silent.Text;
                bSilent = true;
                // PrnScanner and PrnPDLScanner get "USB SILENT" as the settings' command-line
                // argument when Silent is chosen. btn_GeneratePackage_Click later copies it into
                // packageData.CommandLineArg.
                if (packageData.ModuleName == CCommonConstants.strPrnScanner
                    || packageData.ModuleName == CCommonConstants.strPrnPDLScanner)
                    installationSettingsData.CommandLineArg = "USB SILENT";

                commonImageData.Silent = true;
                if (CCommonConstants.strGenerateInstaller == cmb_OutputType.SelectedItem.ToString())
                {
                    btn_Silent_Settings.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Shows the installer settings dialog for the selected module, seeded with
        /// commonImageData. If the module differs from lastModuleName, IstoLoadDefaultSettings is
        /// forced to false; otherwise its stored value is passed on. Only a Yes result replaces
        /// commonImageData with a new object built from the dialog's ImageData and stores the
        /// dialog's default flag. Any other result leaves both unchanged.
        /// </summary>
        private void btn_Installer_Settings_Click(object sender, EventArgs e)
        {
            try
            {
                string strDriverModuleName = cmb_DriverModule.SelectedItem.ToString();

                // The using block disposes the dialog after its ImageData and flag have been read.
                using (InstallerSettings installerSettings = new InstallerSettings(strDriverModuleName, commonImageData))
                {
                    if (lastModuleName != strDriverModuleName)
                    {
                        IstoLoadDefaultSettings = false;
                    }

                    installerSettings.IstoLoadDefaultSettings = IstoLoadDefaultSettings;

                    DialogResult settingsDialog = installerSettings.ShowDialog();

                    if (DialogResult.Yes == settingsDialog)
                    {
                        commonImageData = new CCommonImageData(installerSettings.ImageData);

                        IstoLoadDefaultSettings = installerSettings.DefaultInstallerSettings;
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message.ToString());
            }
        }

        /// <summary>
        /// Clearing the driver path resets the form: the status text, UI settings, control enabling
        /// and packageData. The reset runs only when Focus() reports that the box received focus.
        /// If focus cannot be given to the box, clearing it changes nothing.
        /// </summary>
        private void txt_DriverPath_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (txt_DriverPath.Text.Length == 0)
                {
                    if (txt_DriverPath.Focus())
                    {
                        lastLoadedDriverPath = String.Empty;
                        lbl_Status.Text = CCommonConstants.strLabelMessage1;
                        ClearUISettings();
                        ControlsEnableDisable(false);
                        // From here until a new driver path is loaded, packageData is null, so
                        // handlers that read it need a loaded path first.
                        packageData = null;
                    }
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message.ToString());
            }
        }

        /// <summary>
        /// Cleans the package name on every edit. CheckASCIICharacters runs first, then the
        /// characters in invalidPkgChar are removed and a balloon tooltip lists them. The trimmed
        /// text becomes packageData.PackageName, and a non-empty name disables the series name and
        /// version inputs.
        /// </summary>
        private void txt_PackageName_TextChanged(object sender, EventArgs e)
        {

            ToolTip tt = new ToolTip();
            tt.RemoveAll();
            tt.IsBalloon = true;
            try
            {
                bool result;
                // The returned text is written back to the box. When it differs from the current
                // text, this assignment raises this handler again, which then works on the
                // returned text.
                txt_PackageName.Text = insBuild.CheckASCIICharacters(txt_PackageName.Text, out result);

                // These are the characters stripped from the name. The tooltip text below lists
                // the same set, so the two must be kept in step.
                char[] invalidPkgChar = { '\\', '/', '*', '?', ':', '<', '>', '|', '%', '\"', '&', ';' };
                if (insBuild.CheckInValidCharacters(txt_PackageName.Text, invalidPkgChar) || result)
                {
                    string temp = txt_PackageName.Text;
                    int index;
                    // Removes one offending character per pass until none is left. For example,
                    // "a:b*c" becomes "abc".
                    while ((index = temp.IndexOfAny(invalidPkgChar)) >= 0)
                        temp = temp.Remove(index, 1);

                    tt.InitialDelay = 1000;
                    tt.SetToolTip(txt_PackageName, "");
                    tt.AutoPopDelay = 1000;
                    // The tooltip is shown with Active false and then with Active true. It appears
                    // at the cursor hot spot and closes after AutoPopDelay, 1000 ms.
                    tt.Active = false;
                    tt.Active = false;
                    tt.Show(CCommonConstants.strValidatePackageNameError + " \n \t \\ / * ? : < > | % \" & ; ", txt_PackageName, this.Cursor.HotSpot, tt.AutoPopDelay);
                    tt.Active = true;
                    tt.Show(CCommonConstants.strValidatePackageNameError + " \n \t \\ / * ? : < > | % \" & ; ", txt_PackageName, this.Cursor.HotSpot, tt.AutoPopDelay);

                    // Writing the cleaned text raises this handler again. The caret is then moved
                    // to the end, so typing continues after the last character.
                    txt_PackageName.Text = temp;
                    txt_PackageName.SelectionStart = txt_PackageName.Text.Length;
                }

                // Any exception in this block, such as packageData being null after the driver
                // path was cleared, is swallowed by the empty catch, and the name is not stored.
                packageData.PackageName = txt_PackageName.Text.Trim();
            }
            catch (Exception) { }

            // A non-empty package name disables series name and version. Clearing the name enables
            // them again, except for Smon, which keeps them off as the driver module handler set
            // them.
            if (String.Empty != txt_PackageName.Text)
            {
                txt_SeriesName.Enabled = false; txt_Package_Version.Enabled = false; lbl_SeriesName.Enabled = false; lbl_PackageVersion.Enabled = false;
            }
            else
            {
                if (CCommonConstants.strSmon != packageData.ModuleName)
                {
                    txt_SeriesName.Enabled = true; txt_Package_Version.Enabled = true; lbl_SeriesName.Enabled = true; lbl_PackageVersion.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Copies the text of the checked package-type radio into packageData. If neither radio is
        /// checked, the previous value stays.
        /// </summary>
        private void GetPackageType(object sender, EventArgs e)
        {
            if (opt_MSI.Checked)
                packageData.SelectedPackageType = opt_MSI.Text;
            else if (opt_EXE.Checked)
                packageData.SelectedPackageType = opt_EXE.Text;
        }

        /// <summary>
        /// Maps the checked architecture radio to packageData.SelectedArchitecture. The values are
        /// "32bit", "64bit", "32bit64bit" for the all-systems option, or "32bit and 64bit" for each
        /// of the two. If no radio is checked, the previous value stays.
        /// </summary>
        private void GetSystemType(object sender, EventArgs e)
        {
            if (opt_32bit.Checked)
                packageData.SelectedArchitecture = "32bit";
            else if (opt_64bit.Checked)
                packageData.SelectedArchitecture = "64bit";
            else if (opt_AllSystem.Checked)
                packageData.SelectedArchitecture = "32bit64bit";
            else if (opt_EachOf32bitand64bit.Checked)
                packageData.SelectedArchitecture = "32bit and 64bit";
        }

        /// <summary>
        /// Updates the language selection in packageData and commonImageData, sets the
        /// package-splitting flags, then runs ValidateControls. Nothing happens while the list has
        /// no DataSource.
        /// </summary>
        private void cmb_LanguageList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmb_LanguageList.DataSource != null)
            {
                SelectedLanguageItem = cmb_LanguageList.SelectedItem.ToString();

                // Either "all languages" entry expands to every real language in the list, leaving
                // out the two aggregate entries themselves. For example, items [all-one, all-each,
                // English, French] give [English, French] in both lists. SelectedLanguage and
                // EmuLanguageName are not changed in this branch.
                if (CCommonConstants.strCmbAllLanguageOnePackage == cmb_LanguageList.SelectedItem.ToString() ||
                        CCommonConstants.strCmbAllLanguageEachPackage == cmb_LanguageList.SelectedItem.ToString())
                {
                    commonImageData.LanguagesLst.Clear();
                    packageData.SelectedLanguagesList.Clear();
                    foreach (string LanguageItem in cmb_LanguageList.Items)
                    {
                        if (CCommonConstants.strCmbAllLanguageOnePackage != LanguageItem
                            && CCommonConstants.strCmbAllLanguageEachPackage != LanguageItem)
                        {
                            commonImageData.LanguagesLst.Add(LanguageItem);
                            packageData.SelectedLanguagesList.Add(LanguageItem);
                        }
                    }
                }
                else
                {
                    // A single language replaces both lists with just that item. It also becomes
                    // SelectedLanguage, which ValidateControls uses to load models, and
                    // EmuLanguageName.
                    packageData.SelectedLanguagesList.Clear();
                    packageData.SelectedLanguagesList.Add(cmb_LanguageList.SelectedItem.ToString());
                    commonImageData.LanguagesLst.Clear();
                    commonImageData.LanguagesLst.Add(cmb_LanguageList.SelectedItem.ToString());
                    SelectedLanguage = cmb_LanguageList.SelectedItem.ToString();
                    installationSettingsData.EmuLanguageName = cmb_LanguageList.SelectedItem.ToString();
                }

                // The flags are derived separately. SinglePkg and EachPackage separate only the
                // each-package entry from all others, while IsSinglePkg is true only for the
                // one-package entry. So a single language gives SinglePkg true, EachPackage false
                // and IsSinglePkg false.
                if (CCommonConstants.strCmbAllLanguageEachPackage == cmb_LanguageList.SelectedItem.ToString())
                {
                    packageData.SinglePkg = false;
                    commonImageData.EachPackage = true;
                }
                else
                {
                    packageData.SinglePkg = true;
                    commonImageData.EachPackage = false;
                }

                if (CCommonConstants.strCmbAllLanguageOnePackage == cmb_LanguageList.SelectedItem.ToString())
                {
                    commonImageData.IsSinglePkg = true;
                }
                else
                {
                    commonImageData.IsSinglePkg = false;
                }

                ValidateControls();

            }
        }

        #endregion

        #region Helper Functions

        /// <summary>
        /// Settles the installer-type radios for the current language and module, then refreshes
        /// the models and the settings form. One-package mode and hard-coded languages both force
        /// Normal. Otherwise this method enables Silent only for Printer, PrnScanner, Pcfax and
        /// PrnPDLScanner. Models load with SelectedLanguage, which keeps the last single language
        /// chosen while an "all" entry is selected.
        /// </summary>
        private void ValidateControls()
        {
            if (CCommonConstants.strCmbAllLanguageOnePackage == cmb_LanguageList.SelectedItem.ToString())
            {
                opt_Silent.Enabled = false;
                opt_Normal.Checked = true;
            }
            else
            {
                grp_SelectLanguage.Enabled = true;
                cmb_LanguageList.Enabled = true;
                if (cmb_DriverModule.DataSource != null || cmb_DriverModule.Items.Count != 0)
                {
                    if (CCommonConstants.strPrinter == cmb_DriverModule.SelectedItem.ToString()
                        || CCommonConstants.strPrnScanner == cmb_DriverModule.SelectedItem.ToString()
                        || CCommonConstants.strPcfax == cmb_DriverModule.SelectedItem.ToString()
                        || CCommonConstants.strPrnPDLScanner == cmb_DriverModule.SelectedItem.ToString())
                    {
                        opt_Normal.Enabled = true;
                        opt_Silent.Enabled = true;
                    }
                    else
                    {
                        opt_Normal.Enabled = true;
                    }
                }
            }

            if (bHardCodedLanguages)
            {
                opt_Normal.Checked = true;
                opt_Normal.Enabled = true;
                opt_Silent.Enabled = false;
            }

            // Must run before the settings form is built, so EmuLanguageName is already set in
            // each-package mode.
            GetLanguageForAllLanguages();

            modelsLst = insBuild.GetModelInformation(packageData.DriverPath, packageData.ModuleName, SelectedLanguage);
            installationSettingsData.ModelLst = modelsLst;

            // A new InstallationSettingsForm is built from the updated settings data on every
            // call, with silent settings not preloaded.
            SettingsDialogForm = new InstallationSettingsForm(installationSettingsData);
            SettingsDialogForm.IstoLoadSilentSettings = false;
        }

        /// <summary>
        /// In each-package mode, EmuLanguageName is chosen by preference: EnglishA, then English,
        /// then Japanese, otherwise empty. In any other mode the value set by the language handler
        /// stays.
        /// </summary>
        private void GetLanguageForAllLanguages()
        {
            if (CCommonConstants.strCmbAllLanguageEachPackage == cmb_LanguageList.SelectedItem.ToString())
            {
                // FindStringExact returns 0 for the first item and -1 when there is no match.
                if (cmb_LanguageList.FindStringExact("EnglishA") >= 0)
                    installationSettingsData.EmuLanguageName = "EnglishA";
                else if (cmb_LanguageList.FindStringExact("English") >= 0)
                    installationSettingsData.EmuLanguageName = "English";
                else if (cmb_LanguageList.FindStringExact("Japanese") >= 0)
                    installationSettingsData.EmuLanguageName = "Japanese";
                else
                    installationSettingsData.EmuLanguageName = string.Empty;
            }
        }

        /// <summary>
        /// Commits the destination path when Enter is pressed; other keys are ignored. An empty
        /// path is stored as it is. Otherwise the text is cut to MaxLength and its characters are
        /// checked. The path is stored in packageData.UnZipPath whether the check passed or not; if
        /// it failed, the error box is shown first.
        /// </summary>
        private void txt_DestinationPath_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (string.Empty == txt_DestinationPath.Text)
                {
                    packageData.UnZipPath = txt_DestinationPath.Text;
                    return;
                }

                // The label text without its last character names the field in the error message,
                // so a label ending in a colon loses the colon.
                string str = lbl_DestinationPath.Text;
                str = str.Remove(str.Length - 1, 1);

                if (txt_DestinationPath.Text.Length > txt_DestinationPath.MaxLength)
                    txt_DestinationPath.Text = txt_DestinationPath.Text.Substring(0, txt_DestinationPath.MaxLength);

                if (!insBuild.IsPathContainValidChars(txt_DestinationPath.Text))
                {
                    MessageBox.Show(str + " " + CCommonConstants.strPathError, CCommonConstants.strError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

                packageData.UnZipPath = txt_DestinationPath.Text;
            }
        }

        /// <summary>
        /// Starts a build for the selected output type. First it checks that the driver folder
        /// exists and holds at least one file. Each mode then runs its own checks. Only when they
        /// all pass are the inputs disabled, the wait cursor shown and backgroundWorkerBuildTool
        /// started. Failures report through the status label, the log or a message box, and the
        /// inputs stay enabled.
        /// </summary>
        private void btn_GeneratePackage_Click(object sender, EventArgs e)
        {
            try
            {
                lbl_Status.Text = "";
                string resultStr = string.Empty;

                // The dialog settings and text boxes are copied into packageData before any check,
                // so they are stored even when validation fails.
                packageData.CommandLineArg = installationSettingsData.CommandLineArg;
                packageData.CommandLineEXEFileName = installationSettingsData.SelectedExeFile;
                packageData.SeriesName = txt_SeriesName.Text;
                packageData.PackageVersion = txt_Package_Version.Text;

                if (!Directory.Exists(txt_DriverPath.Text))
                {
                    lbl_Status.Text = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                    CLogger.ReportToLogFile("Error: Specified Software Folder does not exist.");
                    return;
                }

                // The search covers all subfolders, so a folder whose files sit only in subfolders
                // passes. A tree with no files at all fails.
                if (Directory.GetFiles(txt_DriverPath.Text, "*.*", SearchOption.AllDirectories).Count() == 0)
                {
                    lbl_Status.Text = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                    CLogger.ReportToLogFile("Error: Specified Software Folder does not contain any files.");
                    return;
                }

                if (CCommonConstants.strGeneratePackage == cmb_OutputType.SelectedItem.ToString())
                {
                    // ValidateGUIControls returns an empty string when the inputs are valid and an
                    // error text otherwise. The error text is shown in the message box below.
                    resultStr = ValidateGUIControls();

                    packageData.SelectedOutputType = CCommonConstants.strGeneratePackage;

                    if (String.Empty == resultStr)
                    {
                        if (CheckWixInnoSetupScriptFolders())
                        {
                            packageData.UnZipPath = txt_DestinationPath.Text;

                            packageData.OutputFolderPath = txt_OutputFolder_Path.Text;

                            btn_GeneratePackage.Enabled = false;
                            lbl_Status.Text = CCommonConstants.strLabelStatusMessage1;
                            // Show and Refresh repaint the form, so the new status text appears
                            // before the build work starts.
                            base.Show();
                            this.Refresh();
                            btn_Exit.Enabled = true;

                            // Only PrnScanner with Silent gets "USB SILENT" as ScannerArgument;
                            // every other case clears it.
                            if (cmb_DriverModule.SelectedItem.ToString() == CCommonConstants.strPrnScanner
                                && opt_Silent.Checked)
                            {
                                ScannerArgument = "USB SILENT";
                            }
                            else
                            {
                                ScannerArgument = string.Empty;
                            }

                            packageData.UnZipPath = txt_DestinationPath.Text;
                            btn_Browse.Enabled = false;
                            txt_DriverPath.Enabled = false;
                            lbl_Caption.Enabled = false;
                            ControlsEnableDisable(false);
                            this.UseWaitCursor = true;
                            // Every input is disabled before the worker is initialised and
                            // started.
                            InitializeBackgroundWorker();
                            backgroundWorkerBuildTool.RunWorkerAsync();
                        }
                        else
                        {


                            // The log message depends on GetIsSiiPath. An empty result is logged
                            // as missing image files, anything else as missing script files.
                            if (GetIsSiiPath() == string.Empty)
                                CLogger.ReportToLogFile("Error: Some files are missing in CD-Image");
                            else
                                CLogger.ReportToLogFile("Error: script files are not present in application path");

                            MessageBox.Show(CCommonConstants.strScriptFolderValidationMsg, CCommonConstants.strValidationErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            btn_GeneratePackage.Enabled = true;
                            lbl_Status.Text = CCommonConstants.strScriptFolderValidationMsg;
                        }
                        return;
                    }
                    else
                    {
                        MessageBox.Show(CCommonConstants.strValidateError + "\n" + resultStr, CCommonConstants.strValidationErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        btn_GeneratePackage.Enabled = true;
                    }
                }
                else if (cmb_OutputType.SelectedItem.ToString() == CCommonConstants.strGenerateInstaller)
                {
                    packageData.SelectedOutputType = CCommonConstants.strGenerateInstaller;

                    // Installer-only mode skips ValidateGUIControls. It needs only the installer
                    // files and CheckInstallerSettings, which returns an empty string when the
                    // settings pass.
                    if (CheckInstallerFilesExist())
                    {
                        string str = CheckInstallerSettings();
                        if (string.Empty == str)
                        {
                            packageData.OutputFolderPath = txt_OutputFolder_Path.Text;
                            btn_GeneratePackage.Enabled = false;
                            base.Show();
                            this.Refresh();
                            btn_Exit.Enabled = true;
                            lbl_Status.Text = CCommonConstants.strLabelStatusMessage1;
                            CLogger.ReportToLogFile("Creating Printer Image");
                            // The image is written to the output folder chosen on the form.
                            commonImageData.DestinationPath = packageData.OutputFolderPath;
                            btn_Browse.Enabled = false;
                            lbl_Caption.Enabled = false;
                            txt_DriverPath.Enabled = false;
                            ControlsEnableDisable(false);
                            this.UseWaitCursor = true;
                            InitializeBackgroundWorker();
                            backgroundWorkerBuildTool.RunWorkerAsync();
                        }
                        else
                        {
                            MessageBox.Show(CCommonConstants.strValidateError + "\n" + str, CCommonConstants.strValidationErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                    }
                    else
                    {
                        CLogger.ReportToLogFile("Error: Installer files are missing in Installer folder");
                        MessageBox.Show(CCommonConstants.strCreateImageValidationMsg, CCommonConstants.strError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        lbl_Status.Text = CCommonConstants.strCreateImageValidationMsg;
                    }
                    return;
                }
                else if (cmb_OutputType.SelectedItem.ToString() == CCommonConstants.strGeneratePackageInstaller)
                {
                    resultStr = ValidateGUIControls();
                    packageData.SelectedOutputType = CCommonConstants.strGeneratePackageInstaller;
                    if (String.Empty == resultStr)
                    {
                        // Package-plus-installer needs all three checks: the GUI inputs, then
                        // installer files together with script folders, then installer settings.
                        // Both file checks share one failure message and log line.
                        if (CheckInstallerFilesExist() && CheckWixInnoSetupScriptFolders())
                        {
                            string str = CheckInstallerSettings();
                            if (string.Empty == str)
                            {
                                packageData.OutputFolderPath = txt_OutputFolder_Path.Text;
                                packageData.UnZipPath = txt_DestinationPath.Text;
                                btn_GeneratePackage.Enabled = false;
                                base.Show();
                                this.Refresh();

                                if (cmb_DriverModule.SelectedItem.ToString() == CCommonConstants.strPrnScanner
                                && opt_Silent.Checked)
                                {
                                    ScannerArgument = "USB SILENT";
                                }
                                else
                                {
                                    ScannerArgument = string.Empty;
                                }

                                packageData.UnZipPath = txt_DestinationPath.Text;

                                lbl_Status.Text = CCommonConstants.strLabelStatusMessage1;
                                CLogger.ReportToLogFile("Creating Printer Image");
                                commonImageData.DestinationPath = packageData.OutputFolderPath;
                                btn_Browse.Enabled = false;
                                lbl_Caption.Enabled = false;
                                txt_DriverPath.Enabled = false;
                                ControlsEnableDisable(false);
                                this.UseWaitCursor = true;
                                InitializeBackgroundWorker();
                                backgroundWorkerBuildTool.RunWorkerAsync();
                            }
                            else
                            {
                                MessageBox.Show(CCommonConstants.strValidateError + "\n" + str, CCommonConstants.strValidationErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        else
                        {
                            CLogger.ReportToLogFile("Error: Installer files are missing in Installer folder");
                            MessageBox.Show(CCommonConstants.strCreateImageValidationMsg, CCommonConstants.strError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            lbl_Status.Text = CCommonConstants.strCreateImageValidationMsg;
                        }
                    }
                    else
                    {
                        MessageBox.Show(CCommonConstants.strValidateError + "\n" + resultStr, CCommonConstants.strValidationErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        btn_GeneratePackage.Enabled = true;
                    }
                }
            }
            catch (Exception exe)
            {
                // Any exception is logged with its stack trace and reported as a failure in the
                // status label.
                CLogger.ReportToLogFile(exe.StackTrace);
                Console.WriteLine(exe.Message);
                lbl_Status.Text = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
            }

            finally
            {
                // Runs on every path, including the early returns and exceptions, and resets the
                // form's Cursor to the arrow.
                this.Cursor = System.Windows.Forms.Cursors.Arrow;
            }
        }


        #endregion


    }
}
