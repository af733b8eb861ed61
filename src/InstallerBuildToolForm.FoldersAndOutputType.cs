/*
 * Loads a driver folder into the form and prepares the output-type choice from what that folder
 * holds. Browse, Enter in the path box and leaving the path box with a new, non-empty path each
 * clear the form, reset IstoLoadDefaultSettings and call FillUISettings. FillUISettings replaces
 * packageData and commonImageData, validates the folder and asks insBuild for the module lists. It
 * then builds extractedSystemType from subfolder names and installer executables before binding
 * the output-type list, and binding with index 0 selected lets WinForms raise
 * cmb_OutputType_SelectedIndexChanged, which reads those lists and maps to fill the module combo
 * and enable the architecture options and panels. The remaining handlers record the chosen
 * architecture, output folder and unzip folder in packageData, or cancel a running build or close
 * the form.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace InstallerBuildTool
{
    public partial class InstallerBuildToolForm : Form
    {
        /// <summary>
        /// Opens the folder dialog at the path currently typed, and only on OK clears the form and
        /// loads the chosen folder; Cancel leaves the form and packageData untouched. A
        /// PathTooLongException shows the path-length message and resets the status label, while
        /// any other error has its stack trace logged and its message shown.
        /// </summary>
        private void btn_Browse_Click(object sender, EventArgs e)
        {
            try
            {
                CLogger.ReportToLogFile("Selecting Driver path using Browse...");
                folderBD.SelectedPath = txt_DriverPath.Text;

                if (DialogResult.OK == folderBD.ShowDialog())
                {
                    // Clear, reset the flag, then fill: the same three steps the Enter and Leave
                    // handlers use, so a load by any route starts from the same emptied form.
                    ClearUISettings();
                    IstoLoadDefaultSettings = false;
                    FillUISettings(folderBD.SelectedPath);
                }
            }
            catch (PathTooLongException)
            {
                MessageBox.Show(CCommonConstants.strPathToolongError, CCommonConstants.strError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                errorReason = CCommonConstants.strPathToolongError;
                lbl_Status.Text = CCommonConstants.strLabelMessage1;
            }
            catch (Exception exception)
            {
                CLogger.ReportToLogFile(exception.StackTrace);
                MessageBox.Show(null, exception.Message, CCommonConstants.strErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }      

        /// <summary>
        /// Loads one driver folder. New commonImageData and packageData objects replace the old
        /// ones, so settings from an earlier load are dropped, and controls are disabled before any
        /// check. Rejections come in this order: over 200 characters, folder missing, no file
        /// anywhere under it; each shows a message and sets strLabelMessage1. With the default
        /// empty argument the length check passes (0) and Directory.Exists("") is false, so it ends
        /// with strValidDriverError1. A folder with files but no modules found by insBuild is
        /// handed to DisplayModulesManually.
        /// </summary>
        private void FillUISettings(string selectedPath = "")
        {
            try
            {
                commonImageData = new CCommonImageData();
                packageData = new CInstallerBuildToolData();
                ControlsEnableDisable(false);
                lbl_Status.Text = string.Empty;

                // Checked before any file system call. A 201-character path shows the message,
                // empties the box and returns, leaving rootDirPath and lastLoadedDriverPath as
                // they were and the controls still disabled from the step above.
                if (selectedPath.Length > 200)
                {
                    MessageBox.Show(CCommonConstants.strPathToolongError, CCommonConstants.strError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    txt_DriverPath.Text = string.Empty;
                    lbl_Status.Text = CCommonConstants.strLabelMessage1;
                    return;
                }
                txt_DriverPath.Text = selectedPath;
                // lastLoadedDriverPath lets the Leave handler skip a reload when the text has not changed.
                rootDirPath = txt_DriverPath.Text;
                lastLoadedDriverPath = txt_DriverPath.Text;

                // Directory.Exists returns false for an empty string, a missing folder or a path
                // it cannot check, so all of these end in strValidDriverError1.
                if (Directory.Exists(rootDirPath))
                {
                    // Lists files through the whole tree, so a root whose files all sit in
                    // subfolders is accepted, while one holding only empty subfolders is rejected
                    // with strValidDriverError2.
                    if (Directory.GetFiles(rootDirPath, "*.*", SearchOption.AllDirectories).Count() != 0)
                    {
                        // insBuild scans the root twice, once for driver modules and once for
                        // installer modules; its root paths are read only after both scans and
                        // copied into the packageData created above.
                        moduleList = insBuild.GetModules(rootDirPath);
                        installerModuleList = insBuild.GetInstallerModules(rootDirPath);
                        packageData.ModuleRootDriverPath = insBuild.ModuleRootDriverPath;
                        packageData.InstallerModuleRootDriverPath = insBuild.InstallerModuleRootDriverPath;
                        // Only the driver module list decides the route: an empty moduleList goes
                        // to manual setup even when installer modules were found.
                        if (moduleList.Count != 0)
                        {
                            lbl_OutputType.Enabled = true;
                            string AppPath = CCommonConstants.GetApplicationPath();
                            string SettingPath = AppPath + "\\Settings.tbl";
                            // GetPrivateProfileInt reads an integer key from the INI-style
                            // Settings.tbl in the application folder and returns the default 0
                            // when the file or key is absent, so only an explicit 1 locks the
                            // output-type combo; the combo still gets its list either way.
                            if (1 == NativeMethods.GetPrivateProfileInt(strtblDisableControl, strtblOutputType, 0, SettingPath))
                            {
                                cmb_OutputType.Enabled = false;
                            }
                            else
                            {
                                cmb_OutputType.Enabled = true;
                            }
                            // Fixed order; index 0, strGeneratePackage, is the type selected
                            // below.
                            List<string> outputType = new List<string>() { CCommonConstants.strGeneratePackage, CCommonConstants.strGenerateInstaller, CCommonConstants.strGeneratePackageInstaller };
                            
                            //check which system type is packageable.

                            EnableSystemTypeForWebPackageFolders();
                            // Order matters: the folder scan creates a new extractedSystemType and
                            // extractedWebSupportSystemType, and the installer scan then adds key
                            // "7" into that dictionary; run the other way round, key "7" would be
                            // lost when the folder scan replaced the dictionary.
                            EnableSystemTypeForSETIP();

                            // Binding comes last because the selection handler reads moduleList,
                            // installerModuleList and extractedSystemType, which must already hold
                            // this folder's values.
                            cmb_OutputType.DataSource = outputType;
                            cmb_OutputType.SelectedIndex = 0;
                            // Run on every load because packageData was just replaced and would
                            // otherwise have no output folder.
                            GetOutputFolderPath();
                            lbl_Status.Text = CCommonConstants.strLabelCreatePackage;
                        }
                        else
                        {
                            if (Directory.Exists(txt_DriverPath.Text))
                            {
                                DisplayModulesManually();
                            }
                            else
                            {
                                lbl_Status.Text = CCommonConstants.strLabelMessage1;
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(CCommonConstants.strValidDriverError2, CCommonConstants.strError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        lbl_Status.Text = CCommonConstants.strLabelMessage1;
                    }
                }
                else
                {
                    MessageBox.Show(CCommonConstants.strValidDriverError1, CCommonConstants.strError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    lbl_Status.Text = CCommonConstants.strLabelMessage1;
                }
                // Forces an immediate repaint so the new status text and control states show
                // before the handler returns.
                this.Refresh();
            }
            catch (PathTooLongException)
            {
                MessageBox.Show(CCommonConstants.strPathToolongError, CCommonConstants.strError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                errorReason = CCommonConstants.strPathToolongError;
                lbl_Status.Text = CCommonConstants.strLabelMessage1;
            }
            catch (Exception ex)
            {
                // Unlike the Browse handler, only the message is logged here, not the stack trace.
                CLogger.ReportToLogFile(ex.Message.ToString());
                MessageBox.Show(null, ex.Message, CCommonConstants.strErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
                lbl_Status.Text = CCommonConstants.strLabelMessage1;
            }
        }
      
        /// <summary>
        /// Defaults the output folder to the application folder. When that path is longer than the
        /// box's MaxLength, the parent of the windir folder is used instead, e.g. C:\Windows gives
        /// C:\. Whatever text the box ends up with is what goes into packageData.OutputFolderPath.
        /// </summary>
        private void GetOutputFolderPath()
        {
            if (CCommonConstants.GetApplicationPath().Length > txt_OutputFolder_Path.MaxLength)
            {
                DirectoryInfo windowsDirInfo = new DirectoryInfo(Environment.GetEnvironmentVariable("windir"));
                txt_OutputFolder_Path.Text = windowsDirInfo.Parent.FullName;
            }
            else
            {
                txt_OutputFolder_Path.Text = CCommonConstants.GetApplicationPath();
            }
            packageData.OutputFolderPath = txt_OutputFolder_Path.Text;
        }

        /// <summary>
        /// Enter reloads whatever is in the box, even when it equals the last loaded path, unlike
        /// the Leave handler. Only PathTooLongException is caught here, since FillUISettings
        /// catches its own errors.
        /// </summary>
        private void txt_DriverPath_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    ClearUISettings();
                    IstoLoadDefaultSettings = false;
                    FillUISettings(txt_DriverPath.Text);
                }
            }
            catch (PathTooLongException)
            {
                MessageBox.Show(CCommonConstants.strPathToolongError, CCommonConstants.strError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                errorReason = CCommonConstants.strPathToolongError;
                lbl_Status.Text = CCommonConstants.strLabelMessage1;
            }
        }
        
        /// <summary>
        /// Reloads only when the box is non-empty and differs from lastLoadedDriverPath. After an
        /// Enter load of a path, tabbing out finds the two equal and does nothing. An empty box
        /// clears the form and disables controls without loading.
        /// </summary>
        private void txt_DriverPath_Leave(object sender, EventArgs e)
        {
            try
            {
                if (string.Empty != txt_DriverPath.Text)
                {
                    if (lastLoadedDriverPath != txt_DriverPath.Text)
                    {
                        // Recorded here as well as in FillUISettings, which skips setting it when
                        // the path is over 200 characters.
                        lastLoadedDriverPath = txt_DriverPath.Text;
                        ClearUISettings();
                        IstoLoadDefaultSettings = false;
                        FillUISettings(txt_DriverPath.Text);
                    }
                }
                else
                {
                    lbl_Status.Text = CCommonConstants.strLabelMessage1;
                    ClearUISettings();
                    ControlsEnableDisable(false);
                }
            }
            catch (PathTooLongException)
            {
                MessageBox.Show(CCommonConstants.strPathToolongError, CCommonConstants.strError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                errorReason = CCommonConstants.strPathToolongError;
                lbl_Status.Text = CCommonConstants.strLabelMessage1;
            }
        }

        /// <summary>
        /// Runs when the folder has files but insBuild found no modules. On Yes it unlocks the
        /// output-type label and combo, subject to the same Settings.tbl switch, substitutes a
        /// fixed list of module names, stores rootDirPath as the driver path in commonImageData and
        /// packageData, and binds the output types. Only the folder scan runs here, so
        /// extractedSystemType gets no key "7". On No the box is emptied and the controls stay
        /// disabled from FillUISettings.
        /// </summary>
        private void DisplayModulesManually()
        {
            //Display confirmation message
            DialogResult diaResult = MessageBox.Show(CCommonConstants.strDisplayModulesError, CCommonConstants.strConfirmation, MessageBoxButtons.YesNo, MessageBoxIcon.Information);
            if (DialogResult.Yes == diaResult)
            {

                lbl_OutputType.Enabled = true;
                string AppPath = CCommonConstants.GetApplicationPath();
                string SettingPath = AppPath + "\\Settings.tbl";
                if (1 == NativeMethods.GetPrivateProfileInt(strtblDisableControl, strtblOutputType, 0, SettingPath))
                {
                    cmb_OutputType.Enabled = false;
                }
                else
                {
                    cmb_OutputType.Enabled = true;
                }
                // Seven fixed names replace moduleList; installerModuleList is left as insBuild
                // returned it, so the installer output types still list only installer modules
                // found on disk.
                moduleList = new List<string>() { CCommonConstants.strPrinter, CCommonConstants.strPcfax, CCommonConstants.strScanner,
                                        CCommonConstants.strSmon, CCommonConstants.strBtnManager, CCommonConstants.strPrnScanner, CCommonConstants.strPrnPDLScanner };

                List<string> outputType = new List<string>() { CCommonConstants.strGeneratePackage, CCommonConstants.strGenerateInstaller, CCommonConstants.strGeneratePackageInstaller };

                // The driver path is written to the image data and package data here; the
                // automatic route in FillUISettings sets only the module root paths.
                DriverPath = rootDirPath;
                commonImageData.SourcePath = DriverPath;
                packageData.DriverPath = DriverPath;

                EnableSystemTypeForWebPackageFolders();

                cmb_OutputType.DataSource = outputType;
                cmb_OutputType.SelectedIndex = 0;
                GetOutputFolderPath();
                lbl_Status.Text = CCommonConstants.strLabelCreatePackage;
            }
            else
            {
                txt_DriverPath.Text = string.Empty;
                lbl_Status.Text = CCommonConstants.strLabelMessage1;
            }
        }

        /// <summary>
        /// Derives per-output-type architecture lists from subfolder names. Any folder whose name
        /// equals one of three 32-bit constants sets bPrn32Check, one of three 64-bit constants
        /// sets bPrn64Check; matching is exact and case-sensitive. Keys "1" to "6" and "8" are then
        /// filled: "2" to "5" always get {"3"}, and "1", "6", "8" get {"1","2","3","4"} when both
        /// flags are set, {"1"} for 32-bit only, {"2"} for 64-bit only, and {"3"} when neither is
        /// set.
        /// </summary>
        private void EnableSystemTypeForWebPackageFolders()
        {
            DirectoryInfo rootDir = new DirectoryInfo(rootDirPath);
            // Searches every depth, so a matching folder nested several levels down counts the
            // same as one directly under the root.
            DirectoryInfo[] directories = rootDir.GetDirectories("*.*", SearchOption.AllDirectories);
            // Fresh collections on each call, so keys from a previously loaded folder never carry
            // over into extractedSystemType.
            extractedWebSupportSystemType = new List<string>();
            extractedSystemType = new Dictionary<string, List<string>>();
            foreach (DirectoryInfo dir in directories)
            {
                if (CCommonConstants.strArch32bit == dir.Name || CCommonConstants.strArch2kXPVista == dir.Name || CCommonConstants.strArchVista32 == dir.Name)
                {
                    bPrn32Check = true;
                }
                else
                    if (CCommonConstants.strArch64bit == dir.Name || CCommonConstants.strArchXPVistax64 == dir.Name || CCommonConstants.strArchVista64 == dir.Name)
                {
                    bPrn64Check = true;
                }
            }

            if (bPrn32Check && bPrn64Check)
            {
                // Keys "1", "6" and "8" share this one list instance, so a change made through any
                // of them shows in all three.
                extractedWebSupportSystemType = new List<string> { "1", "2", "3", "4" };
                if (!extractedSystemType.ContainsKey("1"))
                {
                    extractedSystemType.Add("1", extractedWebSupportSystemType);
                }
                if (!extractedSystemType.ContainsKey("2"))
                {
                    extractedSystemType.Add("2", new List<string> { "3" });
                }
                if (!extractedSystemType.ContainsKey("3"))
                {
                    extractedSystemType.Add("3", new List<string> { "3" });
                }
                if (!extractedSystemType.ContainsKey("4"))
                {
                    extractedSystemType.Add("4", new List<string> { "3" });
                }
                if (!extractedSystemType.ContainsKey("5"))
                {
                    extractedSystemType.Add("5", new List<string> { "3" });
                }
                if (!extractedSystemType.ContainsKey("6"))
                {
                    extractedSystemType.Add("6", extractedWebSupportSystemType);
                }
                if (!extractedSystemType.ContainsKey("8"))
                {
                    extractedSystemType.Add("8", extractedWebSupportSystemType);
                }
                
            }
            else
            {
                if (bPrn32Check)
                {
                    extractedWebSupportSystemType = new List<string> { "1" };
                    if (!extractedSystemType.ContainsKey("1"))
                    {
                        extractedSystemType.Add("1", extractedWebSupportSystemType);
                    }
                    if (!extractedSystemType.ContainsKey("6"))
                    {
                        extractedSystemType.Add("6", extractedWebSupportSystemType);
                    }
                    if (!extractedSystemType.ContainsKey("8"))
                    {
                        extractedSystemType.Add("8", extractedWebSupportSystemType);
                    }
                    // A new list is assigned before keys "2" to "5", so they do not share the list
                    // stored under "1", "6" and "8"; when this branch ends the field holds {"3"}.
                    extractedWebSupportSystemType = new List<string> { "3" };
                    if (!extractedSystemType.ContainsKey("2"))
                    {
                        extractedSystemType.Add("2", extractedWebSupportSystemType);
                    }
                    if (!extractedSystemType.ContainsKey("3"))
                    {
                        extractedSystemType.Add("3", extractedWebSupportSystemType);
                    }
                    if (!extractedSystemType.ContainsKey("4"))
                    {
                        extractedSystemType.Add("4", extractedWebSupportSystemType);
                    }
                    if (!extractedSystemType.ContainsKey("5"))
                    {
                        extractedSystemType.Add("5", extractedWebSupportSystemType);
                    }
                }
                else
                    if (bPrn64Check)
                {
                    extractedWebSupportSystemType = new List<string> { "2" };
                    if (!extractedSystemType.ContainsKey("1"))
                    {
                        extractedSystemType.Add("1", extractedWebSupportSystemType);
                    }
                    if (!extractedSystemType.ContainsKey("6"))
                    {
                        extractedSystemType.Add("6", extractedWebSupportSystemType);
                    }
                    if (!extractedSystemType.ContainsKey("8"))
                    {
                        extractedSystemType.Add("8", extractedWebSupportSystemType);
                    }
                    extractedWebSupportSystemType = new List<string> { "3" };
                    if (!extractedSystemType.ContainsKey("2"))
                    {
                        extractedSystemType.Add("2", extractedWebSupportSystemType);
                    }
                    if (!extractedSystemType.ContainsKey("3"))
                    {
                        extractedSystemType.Add("3", extractedWebSupportSystemType);
                    }
                    if (!extractedSystemType.ContainsKey("4"))
                    {
                        extractedSystemType.Add("4", extractedWebSupportSystemType);
                    }
                    if (!extractedSystemType.ContainsKey("5"))
                    {
                        extractedSystemType.Add("5", extractedWebSupportSystemType);
                    }
                }
                else
                    if (!bPrn32Check && !bPrn64Check)
                {
                    extractedWebSupportSystemType = new List<string> { "3" };
                    if (!extractedSystemType.ContainsKey("1"))
                    {
                        extractedSystemType.Add("1", extractedWebSupportSystemType);
                    }
                    if (!extractedSystemType.ContainsKey("2"))
                    {
                        extractedSystemType.Add("2", extractedWebSupportSystemType);
                    }
                    if (!extractedSystemType.ContainsKey("3"))
                    {
                        extractedSystemType.Add("3", extractedWebSupportSystemType);
                    }
                    if (!extractedSystemType.ContainsKey("4"))
                    {
                        extractedSystemType.Add("4", extractedWebSupportSystemType);
                    }
                    if (!extractedSystemType.ContainsKey("5"))
                    {
                        extractedSystemType.Add("5", extractedWebSupportSystemType);
                    }
                    if (!extractedSystemType.ContainsKey("6"))
                    {
                        extractedSystemType.Add("6", extractedWebSupportSystemType);
                    }
                    if (!extractedSystemType.ContainsKey("8"))
                    {
                        extractedSystemType.Add("8", extractedWebSupportSystemType);
                    }
                }
            }
        }
        
        /// <summary>
        /// Adds key "7" to extractedSystemType from installer executables found anywhere under the
        /// root. A file named exactly Installer32.exe plus one named exactly Installer64.exe give
        /// {"1","2","4"}; only the first gives {"1"}, only the second {"2"}; neither leaves key "7"
        /// absent and extractedWebSupportSystemType as the folder scan left it. It needs
        /// extractedSystemType to exist, so it must run after EnableSystemTypeForWebPackageFolders.
        /// </summary>
        private void EnableSystemTypeForSETIP()
        {
            bool Installer32Check = false;
            bool Installer64Check = false;
            // A missing root returns before either field is touched.
            if (!Directory.Exists(rootDirPath))
            {
                return;
            }
            DirectoryInfo rootDir = new DirectoryInfo(rootDirPath);
            FileInfo[] exeFiles = rootDir.GetFiles("*.exe", SearchOption.AllDirectories);
            foreach (FileInfo exeFile in exeFiles)
            {
                // Each file can match only one of the names, so the two flags come from two
                // different files, which may sit in different subfolders; once a flag is set its
                // name is no longer checked.
                if (!Installer32Check && exeFile.Name == "Installer32.exe")
                {
                    Installer32Check = true;
                }
                else
                    if (!Installer64Check && exeFile.Name == "Installer64.exe")
                {
                    Installer64Check = true;
                }
                else
                    if (!Installer32Check && !Installer64Check && exeFile.Name == "Installer32.exe" && exeFile.Name == "Installer64.exe")
                {
                    Installer32Check = true;
                    Installer64Check = true;
                    break;
                }
            }
            
            // True only when both files were found.
            if (Installer32Check && Installer64Check != false)
            {
                extractedWebSupportSystemType = new List<string> { "1", "2", "4" };
                if (!extractedSystemType.ContainsKey("7"))
                {
                    extractedSystemType.Add("7", extractedWebSupportSystemType);
                }
            }
            else
            {
                if (Installer32Check)
                {
                    extractedWebSupportSystemType = new List<string> { "1" };
                    if (!extractedSystemType.ContainsKey("7"))
                    {
                        extractedSystemType.Add("7", extractedWebSupportSystemType);
                    }
                }
                else
                    if (Installer64Check)
                {
                    extractedWebSupportSystemType = new List<string> { "2" };
                    if (!extractedSystemType.ContainsKey("7"))
                    {
                        extractedSystemType.Add("7", extractedWebSupportSystemType);
                    }
                }
            }
        }

        /// <summary>
        /// Records the architecture from the clicked radio button's caption, compared with four
        /// text constants, as one of four fixed strings in packageData.SelectedArchitecture. A
        /// caption matching none of them leaves the previous value. The sender is cast directly, so
        /// a sender that is not a RadioButton throws InvalidCastException.
        /// </summary>
        private void opt_SystemType_Click(object sender, EventArgs e)
        {
            RadioButton selectedSystemType = (RadioButton)sender;
            if (selectedSystemType.Text == CCommonConstants.szSystemType32bit)
            {
                packageData.SelectedArchitecture = "32bit";
            }
            else
                if (selectedSystemType.Text == CCommonConstants.szSystemType64bit)
            {
                packageData.SelectedArchitecture = "64bit";
            }
            else
                    if (selectedSystemType.Text == CCommonConstants.szSystemTypeAllSystem)
            {
                packageData.SelectedArchitecture = "32bit64bit";
            }
            else
                        if (selectedSystemType.Text == CCommonConstants.szSystemTypeEachOfSystemType)
            {
                packageData.SelectedArchitecture = "32bit and 64bit";
            }
        }
        
        /// <summary>
        /// Exit with no busy worker closes the form. With a busy worker, the build is paused while the
        /// user confirms, and on Yes cancellation is requested before its objects are deleted (which
        /// ends the pause). The form is not closed here in either case. On No the build resumes.
        /// </summary>
        private void btn_Exit_Click(object sender, EventArgs e)
        {
            if (backgroundWorkerBuildTool != null && backgroundWorkerBuildTool.IsBusy)
            {
                if (backgroundWorkerBuildTool.IsBusy)
                {
                    insBuild.WaitObjects(true);
                    DialogResult DiaResult = MessageBox.Show(this, CCommonConstants.strExitMsg, CCommonConstants.strWarning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (DiaResult == DialogResult.Yes)
                    {
                        if (backgroundWorkerBuildTool != null)
                        {
                            // CancelAsync only sets CancellationPending, and throws
                            // InvalidOperationException if the worker does not support
                            // cancellation.
                            backgroundWorkerBuildTool.CancelAsync();
                        }
                        insBuild.DeleteObjects();
                    }
                    else
                    {
                        insBuild.WaitObjects(false);
                        return;
                    }
                }
            }
            else
            {
                this.Close();
            }
           
        }

        /// <summary>
        /// Reacts to the chosen output type; the DataSource guard skips events raised while the
        /// combo is unbound. Each change stores OutputType, makes a new installationSettingsData,
        /// empties the module combo and refills it. Package output uses moduleList, the installer
        /// types use installerModuleList, narrowed by OutputTypeModuleNames under key "1", "2" or
        /// "3" when present. Architecture options come from extractedSystemType when it has any
        /// entry, otherwise from OutputTypeSystemType; a non-empty scanned map without the key
        /// enables nothing rather than falling back.
        /// </summary>
        private void cmb_OutputType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmb_OutputType.DataSource != null)
            {
                btn_GeneratePackage.Enabled = true;
                OutputType = cmb_OutputType.SelectedItem.ToString();
                // A new settings object on every type change, so installer settings made under
                // another type are discarded.
                installationSettingsData = new CInstallationSettingsData();

                if (CCommonConstants.strGeneratePackage == cmb_OutputType.SelectedItem.ToString())
                {
                    // Package output has no installer settings, so the button is disabled before
                    // any module check.
                    btn_Installer_Settings.Enabled = false;

                    // The default unzip folder is strDrivers appended to the parent of the windir
                    // folder, and it is written to packageData at once.
                    DirectoryInfo windowsDirInfo = new DirectoryInfo(Environment.GetEnvironmentVariable("windir"));
                    txt_DestinationPath.Text = windowsDirInfo.Parent.FullName + CCommonConstants.strDrivers;
                    packageData.UnZipPath = txt_DestinationPath.Text;
                    // A data-bound combo rejects changes to Items, so it is unbound first, which
                    // also empties it; an unbound one is cleared directly. Either way Items.Add
                    // below works.
                    if (cmb_DriverModule.DataSource != null)
                    {
                        cmb_DriverModule.DataSource = null;
                    }
                    else
                    {
                        cmb_DriverModule.Items.Clear();
                    }
                    if (OutputTypeModuleNames.ContainsKey("1"))
                    {
                        // Intersect keeps the order and spelling of moduleList, drops duplicates
                        // and ignores case, e.g. moduleList {"Abc","Def"} with allowed {"abc"}
                        // gives {"Abc"}.
                        List<string> tempModuleList = moduleList.Intersect(OutputTypeModuleNames["1"], StringComparer.InvariantCultureIgnoreCase).ToList();
                        foreach (string module in tempModuleList)
                        {
                            cmb_DriverModule.Items.Add(module);
                        }
                        // With no allowed module the panel is disabled and the architecture
                        // options are left as they were.
                        if (tempModuleList.Count == 0)
                        {
                            EnableDisablePanelControls(false);
                        }
                        else
                        {
                            //Get which architecture has driver files.
                            if (extractedSystemType.Count != 0)
                            {
                                if (extractedSystemType.ContainsKey("1"))
                                {
                                    EnableSystemTypeOptions(extractedSystemType["1"]);
                                }
                            }
                            else
                            {
                                if (OutputTypeSystemType.ContainsKey("1"))
                                {
                                    EnableSystemTypeOptions(OutputTypeSystemType["1"]);
                                }
                            }
                            // SetDriverModule runs after the items are in place and before the
                            // panel is enabled.
                            SetDriverModule();
                            EnableDisablePanelControls(true);
                        }
                    }
                    else
                    {
                        // Without a filter entry every detected module is offered.
                        foreach (string module in moduleList)
                        {
                            cmb_DriverModule.Items.Add(module);
                        }

                        //Get which architecture has driver files.
                       if (extractedSystemType.Count != 0)
                        {
                            if (extractedSystemType.ContainsKey("1"))
                            {
                                EnableSystemTypeOptions(extractedSystemType["1"]);
                            }
                        }
                        else
                        {
                            if (OutputTypeSystemType.ContainsKey("1"))
                            {
                                EnableSystemTypeOptions(OutputTypeSystemType["1"]);
                            }
                        }
                        SetDriverModule();
                        EnableDisablePanelControls(true);
                    }
                }
                else
                    if (CCommonConstants.strGenerateInstaller == cmb_OutputType.SelectedItem.ToString())
                {
                    // Installer-only output has no unzip folder, so the box is emptied;
                    // packageData.UnZipPath is not changed here.
                    txt_DestinationPath.Text = string.Empty;
                    if (cmb_DriverModule.DataSource != null)
                    {
                        cmb_DriverModule.DataSource = null;
                    }
                    else
                    {
                        cmb_DriverModule.Items.Clear();
                    }
                    if (OutputTypeModuleNames.ContainsKey("2"))
                    {
                        // Same case-insensitive intersection as for package output, but over
                        // installerModuleList.
                        List<string> tempModuleList = installerModuleList.Intersect(OutputTypeModuleNames["2"], StringComparer.InvariantCultureIgnoreCase).ToList();
                        foreach (string module in tempModuleList)
                        {
                            cmb_DriverModule.Items.Add(module);
                        }
                    }
                    else
                    {
                        foreach (string module in installerModuleList)
                        {
                            cmb_DriverModule.Items.Add(module);
                        }
                    }
                    SetDriverModule();
                    // Installer Settings is enabled only when the selected module equals
                    // strPrinter or strPcfax; for any other module the button keeps whatever state
                    // it had.
                    if (cmb_DriverModule.Items.Count != 0)
                    {
                        if (CCommonConstants.strPrinter == cmb_DriverModule.SelectedItem.ToString() || CCommonConstants.strPcfax == cmb_DriverModule.SelectedItem.ToString())
                        {

                            btn_Installer_Settings.Enabled = true;
                        }
                        // The architecture group is enabled only when some module is listed.
                        grp_Select_Architecture.Enabled = true;
                        //Get which architecture has driver files.
                       if (extractedSystemType.Count != 0)
                        {
                            if (extractedSystemType.ContainsKey("2"))
                            {
                                EnableSystemTypeOptions(extractedSystemType["2"]);
                            }
                        }
                        else
                        {
                            if (OutputTypeSystemType.ContainsKey("2"))
                            {
                                EnableSystemTypeOptions(OutputTypeSystemType["2"]);
                            }
                        }
                    }
                    else
                    {
                        panel_Package.Enabled = false;
                    }
                    // Called with false for installer-only output whether or not modules were
                    // found.
                    EnableDisablePanelControls(false);
                }
                else
                    if (CCommonConstants.strGeneratePackageInstaller == cmb_OutputType.SelectedItem.ToString())
                {
                    // Same default unzip folder as package output, shown in the destination box.
                    DirectoryInfo windowsDirInfo = new DirectoryInfo(Environment.GetEnvironmentVariable("windir"));
                    txt_DestinationPath.Text = windowsDirInfo.Parent.FullName + CCommonConstants.strDrivers;
                    if (cmb_DriverModule.DataSource != null)
                    {
                        cmb_DriverModule.DataSource = null;
                    }
                    else
                    {
                        cmb_DriverModule.Items.Clear();
                    }
                    if (OutputTypeModuleNames.ContainsKey("3"))
                    {
                        List<string> tempModuleList = installerModuleList.Intersect(OutputTypeModuleNames["3"], StringComparer.InvariantCultureIgnoreCase).ToList();
                        foreach (string module in tempModuleList)
                        {
                            cmb_DriverModule.Items.Add(module);
                        }
                    }
                    else
                    {
                        foreach (string module in installerModuleList)
                        {
                            cmb_DriverModule.Items.Add(module);
                        }
                    }
                    //Get which architecture has driver files.
                   if (extractedSystemType.Count != 0)
                    {
                        if (extractedSystemType.ContainsKey("1"))
                        {
                            EnableSystemTypeOptions(extractedSystemType["1"]);
                        }
                    }
                    else
                    {
                        if (OutputTypeSystemType.ContainsKey("3"))
                        {
                            EnableSystemTypeOptions(OutputTypeSystemType["3"]);
                        }
                    }

                    SetDriverModule();
                    // With modules the panels are enabled; without any, the destination box and
                    // package panel are disabled as well.
                    if (cmb_DriverModule.Items.Count != 0)
                    {
                        EnableDisablePanelControls(true);
                    }
                    else
                    {
                        txt_DestinationPath.Enabled = false;
                        panel_Package.Enabled = false;
                        EnableDisablePanelControls(false);
                    }
                    // Same strPrinter or strPcfax rule for Installer Settings as for
                    // installer-only output.
                    if (cmb_DriverModule.Items.Count != 0)
                    {
                        if (CCommonConstants.strPrinter == cmb_DriverModule.SelectedItem.ToString() || CCommonConstants.strPcfax == cmb_DriverModule.SelectedItem.ToString())
                        {

                            btn_Installer_Settings.Enabled = true;
                        }
                        
                    }
                }

                // Silent Settings is off for installer-only output; for the other types it depends
                // on ExeFileLst of installationSettingsData, which was replaced at the top of this
                // handler.
                if (CCommonConstants.strGenerateInstaller == cmb_OutputType.SelectedItem.ToString())
                {
                    btn_Silent_Settings.Enabled = false;
                }
                else if (installationSettingsData.ExeFileLst.Count != 0)
                {
                    btn_Silent_Settings.Enabled = true;
                }
                else
                {
                    btn_Silent_Settings.Enabled = false;
                }
                    
            }
        }

        /// <summary>
        /// Chooses the output folder. The dialog opens at the current box text, and only OK changes
        /// the box and packageData.OutputFolderPath. The final log line runs after the try block
        /// whether the dialog was cancelled or failed, recording the box text as it then stands.
        /// </summary>
        private void btn_Change_Click(object sender, EventArgs e)
        {
            try
            {
                folderChangeDialog.SelectedPath = txt_OutputFolder_Path.Text;

                CLogger.ReportToLogFile("Select folder directory path to unzip location using Change...");
                if (DialogResult.OK == folderChangeDialog.ShowDialog())
                {
                    if (folderChangeDialog.SelectedPath.Length > txt_OutputFolder_Path.MaxLength)
                    {
                        // A path longer than the box's MaxLength is kept whole and the limit raised
                        // to it: a cut path would name a different folder than the one chosen.
                        txt_OutputFolder_Path.MaxLength = folderChangeDialog.SelectedPath.Length;
                    }
                    txt_OutputFolder_Path.Text = folderChangeDialog.SelectedPath;
                    packageData.OutputFolderPath = txt_OutputFolder_Path.Text;
                }
            }
            catch (Exception exception)
            {
                CLogger.ReportToLogFile(exception.StackTrace);
                MessageBox.Show(null, exception.Message, CCommonConstants.strErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            CLogger.ReportToLogFile("Selected un-zip path: " + txt_OutputFolder_Path.Text);
        }

        /// <summary>
        /// Chooses the unzip folder with a new dialog, disposed by the using block, rooted at the
        /// Desktop and opened at the current box text. UnZipPath is written after the OK check, so
        /// Cancel still copies the box's current text, including anything typed by hand, into
        /// packageData.
        /// </summary>
        private void btn_DestinationBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                using (FolderBrowserDialog folderChangebd = new FolderBrowserDialog())
                {
                    folderChangebd.RootFolder = System.Environment.SpecialFolder.Desktop;
                    folderChangebd.SelectedPath = txt_DestinationPath.Text;

                    CLogger.ReportToLogFile("Select folder directory path to unzip location using Change...");
                    if (DialogResult.OK == folderChangebd.ShowDialog())
                    {
                        if (folderChangebd.SelectedPath.Length > txt_DestinationPath.MaxLength)
                        {
                            // kept whole, as the output folder above
                            txt_DestinationPath.MaxLength = folderChangebd.SelectedPath.Length;
                        }
                        txt_DestinationPath.Text = folderChangebd.SelectedPath;

                    }
                    packageData.UnZipPath = txt_DestinationPath.Text;
                }
            }
            catch (Exception exception)
            {
                CLogger.ReportToLogFile(exception.StackTrace);
                MessageBox.Show(null, exception.Message, CCommonConstants.strErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            CLogger.ReportToLogFile("Selected un-zip path: " + txt_DestinationPath.Text);
        }
   }
}
