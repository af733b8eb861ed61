/*
 * Builds one installer package per selected language and architecture by rewriting sections of an
 * Inno Setup script. The language loop wraps the architecture loop, and each pass runs a fixed
 * order of base-class steps: clean and refill the language and file sections, add the run,
 * emulation, package, language ID, root path and parameter entries, then set the EXE properties.
 * Between passes it shares state through inherited members such as EXEFileName, appDirPath, the
 * selected language and architecture, and OverWriteConfirmationType, which carries the user's
 * overwrite answer across packages.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;

namespace InstallerBuildTool
{
    /// <summary>
    /// Replaces the base package's script update with one that passes a language switch and the
    /// SETIP mode switch as command arguments.
    /// </summary>
    class CSetIpEXE : CEXEPackage
    {
        string appFolderPath = string.Empty;
        /// <summary>
        /// Keeps the caller's root folder, because rootDirPath is narrowed to a subfolder inside
        /// the loop and must be restored at the start of every pass.
        /// </summary>
        string tempRootDirPath = string.Empty;
        string tempRootFolderPath = string.Empty;

        /// <summary>
        /// To update package information in temp script
        /// </summary>
        /// <param name="rootDirPath">specify the path of input folder</param>
        /// <param name="DrvModuleName">Name of  the module</param>
        /// <param name="ArchName">architecture name</param>
        /// <param name="pkgname">package name provided by user</param>
        /// <param name="seriesname">name of the series</param>
        /// <param name="singlePkg">is creating single package</param>
        /// <param name="languagesLst">list which holds selected languages</param>
        /// <param name="cmpnyName">company name</param>
        /// <param name="UnzipPath">unzip path</param>
        /// <param name="destinationPath">final output path</param>
        public override void UpdatePackageInformationInInnoScript(string rootDirPath, string DrvModuleName, string ArchName, string pkgname, string seriesname, bool singlePkg,
            List<string> languagesLst, string cmpnyName, string UnzipPath, string destinationPath, string exeFileName, string cmdArgument)
        {
            tempRootDirPath = rootDirPath;
            SelectedModule = DrvModuleName;
            string strLanguageCodeName = string.Empty;
            // Keeps only the last path segment, so on Windows "C:\out\Setup.exe" gives
            // "Setup.exe"; a 32-bit or 64-bit pass replaces this name below.
            EXEFileName = exeFileName.Split(Path.DirectorySeparatorChar).Last();
            CmdArg = cmdArgument;
            List<string> archValue = new List<string>();
            // The combined choice expands to both architecture values and clears IsSingleArch; any
            // other value becomes a single entry and leaves IsSingleArch unchanged.
            if (ArchName == CCommonConstants.str32bitand64bit)
            {
                archValue.Add(CCommonConstants.strArch32bit);
                archValue.Add(CCommonConstants.strArch64bit);
                IsSingleArch = false;
            }
            else
            {
                archValue.Add(ArchName);
            }
            foreach (string selectedLanguage in languagesLst)
            {
                SelectedLanguagetemp = selectedLanguage;
                // Cancellation is checked at the start of each language and architecture pass, in
                // the subfolder loop and just before the overwrite check, so a pass already under
                // way finishes its script edits first.
                if (IsCancelled)
                    break;
                foreach (string sourceArch in archValue)
                {
                    if (IsCancelled)
                        break;
                    // For an architecture value that is neither constant, the name taken from
                    // exeFileName, or the one left by an earlier pass, stays in use.
                    if (CCommonConstants.strArch32bit == sourceArch)
                    {
                        EXEFileName = "Installer32.exe";
                    }
                    else if (CCommonConstants.strArch64bit == sourceArch)
                    {
                        EXEFileName = "Installer64.exe";
                    }

                    // Both values are restored here because rootDirPath is narrowed below, and the
                    // next pass must search from the original root.
                    DrvModuleName = SelectedModule;
                    rootDirPath = tempRootDirPath;
                    SelectedLanguage = selectedLanguage;
                    SelectedArchitecture = sourceArch;
                    tempSelectedArchitecture = sourceArch;
                    //cleaning the language folder path details in inno script
                    CleanInformationInScript(CCommonConstants.secLanguages);
                    //updating the language section in inno script
                    UpdateLanguageSectionInScript(CCommonConstants.secLanguages, selectedLanguage);
                    //cleaning the iss file details
                    CleanInformationInScript(CCommonConstants.secFiles);
                    //considering language as a directory
                    //if folder_sourceArch directory is existed
                    if (Directory.Exists(rootDirPath + @"\" + selectedLanguage + "_" + sourceArch))
                    {
                        rootDirPath = rootDirPath + @"\" + selectedLanguage + "_" + sourceArch;
                    }

                    //if folderpath exists check module_sourceArch folder
                    else if (Directory.Exists(rootDirPath + @"\" + DrvModuleName + "_" + sourceArch))
                    {
                        rootDirPath = rootDirPath + @"\" + DrvModuleName + "_" + sourceArch;
                    }

                    //considering Module as a directory
                    rootDirName = rootDirPath.Split(Path.DirectorySeparatorChar).Last();

                    //update root folder files information in inno script
                    if (Directory.GetFiles(rootDirPath).Count() != 0)
                    {
                        UpdateRootFilesSectionInScript(CCommonConstants.secFiles, rootDirPath);
                    }

                    //call UpdateFiles function to update the files list
                    if (Directory.Exists(rootDirPath))
                    {
                        // Only the top-level subfolders are handed over here, one call each.
                        string[] loc_listofdirs = Directory.GetDirectories(rootDirPath);
                        foreach (string loc_dirName in loc_listofdirs)
                        {
                            if (IsCancelled)
                                break;
                            UpdateDirectoryFoldersAndFilesInScript(CCommonConstants.secFiles, loc_dirName);
                        }
                    }

                    // Both branches set the same path. If the EXE is found in neither place,
                    // appDirPath keeps the value it had before this pass.
                    if (File.Exists(rootDirPath + "\\" + EXEFileName))
                    {
                        appDirPath = appDestDirPath + "\\" + EXEFileName;
                    }
                    else if (File.Exists(rootDirPath + "\\" + DrvModuleName + "\\" + EXEFileName))
                    {
                        appDirPath = appDestDirPath + "\\" + EXEFileName;
                    }

                    //update run section in inno script
                    UpdateRunSectionInScript();

                    // A module subfolder puts the language folder one level deeper, so the same
                    // path is used for both the emulation files and the architecture check.
                    if (Directory.Exists(rootDirPath + "\\" + DrvModuleName))
                    {
                        appPath = "\\" + DrvModuleName + "\\" + selectedLanguage;
                    }
                    else
                    {
                        appPath = "\\" + selectedLanguage;
                    }
                    UpdateEmulationFilesInInnoScript(rootDirPath + appPath, SelectedArchitecture);

                    CheckSystemArchNameForPackage(rootDirPath + appPath);

                    //adding package info
                    AddPackageInformationInScript(pkgname, seriesname, selectedLanguage, SelectedArchitecture);

                    //update language ID 
                    AddLanguageID(selectedLanguage);
                    //update temp rootdirpath details in inno script
                    AddRootDirPathInScript(appDirPath);

                    //update cmd args based on language 
                    if ("Chinese1" == selectedLanguage)
                    {
                        strLanguageCodeName = "Schinese";
                    }
                    else if ("Chinese2" == selectedLanguage)
                    {
                        strLanguageCodeName = "Tchinese";
                    }
                    else
                    {
                        strLanguageCodeName = selectedLanguage;
                    }
                    CmdArg = "-L" + strLanguageCodeName + " " + "-MSETIP";
                    AddParametersInScript(CmdArg);

                    //updating the remaining exe properties
                    UpdateEXEProperties(pkgname, seriesname, singlePkg, cmpnyName, UnzipPath, destinationPath, selectedLanguage);

                    CLogger.ReportToLogFile("Creating " + selectedLanguage + " EXE package...");
                    if (IsCancelled)
                        break;
                    //check for package existence
                    if (EnumConfirmationType.YestoAll != OverWriteConfirmationType)
                    {
                        IsEXEfileExist();
                    }
                    // A single "No" skips only this package. The answer is reset to None so the
                    // next package is checked again, while the loop goes on.
                    if (EnumConfirmationType.No == OverWriteConfirmationType)
                    {
                        OverWriteConfirmationType = EnumConfirmationType.None;
                        CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure+"\n"+CCommonConstants.strLabelPackageFailure;
                        CLogger.ReportToLogFile(SelectedLanguage + " package creation cancelled by the user.");

                    }
                    else
                    {
                        // NotoAll leaves only the architecture loop. The next language still
                        // starts with this value unless the existence check changes it.
                        if (EnumConfirmationType.NotoAll == OverWriteConfirmationType)
                        {
                            CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                            CLogger.ReportToLogFile("Package creation cancelled by the user.");
                            break;
                        }
                        //call function for creating package
                        CreateEXE();
                        // The success message is set only when creation reports success. Otherwise
                        // the status keeps whatever an earlier pass left.
                        if (packageCreated)
                        {
                            CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelSuccessMessage;
                        }

                    }

                }
            }
            // Clearing the answer means the next call starts without an overwrite choice carried
            // over from this run.
            OverWriteConfirmationType = EnumConfirmationType.None;
        }
    }
}
