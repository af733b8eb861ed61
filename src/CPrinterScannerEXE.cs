/*
 * Builds one Inno Setup EXE for each pair of selected language and architecture from a printer or
 * scanner driver tree, rewriting one shared script before each build. Each pass clears and refills
 * the script's Languages and Files sections from the chosen source folder, then writes package
 * metadata, the command run after install and the EXE properties before CreateEXE runs. State is
 * carried in inherited fields such as SelectedLanguage, SelectedArchitecture, appPath, appDirPath,
 * ppdFolderFound and packageCreated, so the order of calls within a pass matters. The
 * OverWriteConfirmationType answer decides whether a build is skipped, done, or the whole run
 * stops, and a PPD-only package may follow the EXE in the same pass.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace InstallerBuildTool
{
    /// <summary>
    /// This class creates the EXE package for printer and scanner drivers
    /// </summary>
    class CPrinterScannerEXE : CEXEPackage
    {
        #region "public Functions"

        /// <summary>
        /// Updates the Inno Setup script for every selected language and architecture and creates the EXE packages
        /// </summary>
        public override void UpdatePackageInformationInInnoScript(string rootDirPath, string DrvModuleName, string ArchName, string pkgname, string seriesname, bool singlePkg, List<string> languagesLst, string cmpnyName, string UnzipPath, string destinationPath, string exeFileName, string cmdArgument)
        {
            List<string> lstArchitectures = new List<string>();
            string strModuleName = string.Empty;
            string strRootPath = string.Empty;
            SelectedModule = DrvModuleName;
            // Only the last path segment goes into EXEFileName, while the full exeFileName is kept
            // as a fallback for the lookup below; on Windows "Tools\\setup.exe" gives "setup.exe".
            EXEFileName = exeFileName.Split(new char[] { Path.DirectorySeparatorChar }).Last();
            CmdArg = cmdArgument;
            // strRootPath holds the caller's root because rootDirPath is narrowed to a language or
            // module folder in each pass and must be restored at the start of the next one.
            strRootPath = rootDirPath;

            // The combined choice becomes two passes, 32-bit then 64-bit, and clears IsSingleArch;
            // any other value gives one pass under that name and leaves IsSingleArch as it was.
            if (ArchName == CCommonConstants.str32bitand64bit)
            {
                lstArchitectures.Add(CCommonConstants.strArch32bit);
                lstArchitectures.Add(CCommonConstants.strArch64bit);
                IsSingleArch = false;
            }
            else
            {
                lstArchitectures.Add(ArchName);
            }

            foreach (string strLanguage in languagesLst)
            {
                // Reset for each language, so a PPD package is built at most once per language
                // once it has been marked as created.
                bool bPpdPackageCreated = false;
                if (IsCancelled)
                {
                    break;
                }

                // A NotoAll answer from an earlier language stops the run before any script work
                // for this language and leaves the status label at failure.
                if (EnumConfirmationType.NotoAll == OverWriteConfirmationType)
                {
                    CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                    break;
                }

                foreach (string strArch in lstArchitectures)
                {
                    if (IsCancelled)
                    {
                        break;
                    }

                    SelectedLanguagetemp = strLanguage;
                    SelectedLanguage = strLanguage;
                    SelectedArchitecture = strArch;
                    tempSelectedArchitecture = strArch;
                    strModuleName = DrvModuleName;
                    rootDirPath = strRootPath;
                    // ppdFolderFound is cleared every pass. It decides whether a separate PPD package
                    // follows this EXE. packageCreated is cleared so that no earlier pass's build
                    // counts as this pass's success.
                    ppdFolderFound = false;
                    packageCreated = false;

                    // The shared script still holds the previous pass's entries, so both sections
                    // are cleared first; Languages is then refilled with the current language
                    // only.
                    CleanInformationInScript(CCommonConstants.secLanguages);
                    UpdateLanguageSectionInScript(CCommonConstants.secLanguages, strLanguage);
                    CleanInformationInScript(CCommonConstants.secFiles);

                    // Folder choice, for example root "D:\\drv", language "English", arch "x64":
                    // "D:\\drv\\English_x64" if it exists, else a module "Printer/Scanner" gives
                    // "D:\\drv\\PrinterScanner_x64", else the root itself is used.
                    if (Directory.Exists(rootDirPath + "\\" + strLanguage + "_" + strArch))
                    {
                        rootDirPath = rootDirPath + "\\" + strLanguage + "_" + strArch;
                    }
                    else if (Directory.Exists(rootDirPath + "\\" + strModuleName.Replace("/", "") + "_" + strArch))
                    {
                        rootDirPath = rootDirPath + "\\" + strModuleName.Replace("/", "") + "_" + strArch;
                    }

                    UpdateRootFilesSectionInScript(CCommonConstants.secFiles, rootDirPath);

                    List<string> lstModules = new List<string>();
                    // Fixed order Printer then Scanner, used by the per-module loop below.
                    lstModules.Add(CCommonConstants.strPrinter);
                    lstModules.Add(CCommonConstants.strScanner);
                    UpdateToolFolderandFiles(rootDirPath);

                    // Lookup order: the bare name at the root, then the bare and full names under
                    // Printer, then the full name at the root. If nothing matches, nothing is run
                    // after the install.
                    appDirPath = string.Empty;
                    if (File.Exists(rootDirPath + "\\" + EXEFileName))
                    {
                        // The path stored is where the file lands after install, under szApp, not
                        // the source path that was probed.
                        appDirPath = szApp + "\\" + EXEFileName;
                    }
                    else if (File.Exists(rootDirPath + "\\" + CCommonConstants.strPrinter + "\\" + EXEFileName))
                    {
                        appDirPath = szApp + "\\" + CCommonConstants.strPrinter + "\\" + EXEFileName;
                    }
                    else if (File.Exists(rootDirPath + "\\" + CCommonConstants.strPrinter + "\\" + exeFileName))
                    {
                        appDirPath = szApp + "\\" + CCommonConstants.strPrinter + "\\" + exeFileName;
                    }
                    else if (File.Exists(rootDirPath + "\\" + exeFileName))
                    {
                        appDirPath = szApp + "\\" + exeFileName;
                    }

                    UpdateRunSectionInScript();

                    // With neither a Printer nor a Scanner folder the tree is treated as flat:
                    // common folders at the root, then either a language folder or the
                    // UpdateFilesForBM fallback.
                    if (!Directory.Exists(rootDirPath + "\\" + CCommonConstants.strPrinter) && !Directory.Exists(rootDirPath + "\\" + CCommonConstants.strScanner))
                    {
                        UpdateCommonFolders(rootDirPath);
                        if (Directory.Exists(rootDirPath + "\\" + SelectedLanguage))
                        {
                            UpdateLanguageFilesInScript(CCommonConstants.secFiles, rootDirPath, strLanguage, SelectedArchitecture);
                            // appPath is read after the branches by CheckSystemArchNameForPackage.
                            // On the UpdateFilesForBM path it is cleared, so the root is checked.
                            appPath = "\\" + strLanguage;
                            UpdateEmulationFilesInInnoScript(rootDirPath + appPath, SelectedArchitecture);
                        }
                        else
                        {
                            appPath = string.Empty;
                            UpdateFilesForBM(rootDirPath, SelectedArchitecture, strLanguage);
                        }
                    }
                    else
                    {
                        // Each module folder that exists adds its common, plain, language and
                        // emulation files; appPath ends up pointing at the last module found, so
                        // Scanner wins when both exist.
                        foreach (string strModule in lstModules)
                        {
                            if (Directory.Exists(rootDirPath + "\\" + strModule))
                            {
                                SelectedModule = strModule;
                                UpdateCommonFolders(rootDirPath + "\\" + strModule);
                                UpdateFilesSectionInScript(CCommonConstants.secFiles, rootDirPath + "\\" + strModule, SelectedArchitecture);
                                UpdateLanguageFilesInScript(CCommonConstants.secFiles, rootDirPath + "\\" + strModule, strLanguage, SelectedArchitecture);
                                appPath = "\\" + strModule + "\\" + strLanguage;

                                // Scanner emulation goes through the method below, which also
                                // takes architecture alias folders and the subfolders of the bin
                                // folder.
                                if (strModule == CCommonConstants.strScanner)
                                {
                                    UpdateScannerEmulationFilesInInnoScript(rootDirPath + appPath, SelectedArchitecture);
                                }
                                else
                                {
                                    UpdateEmulationFilesInInnoScript(rootDirPath + appPath, SelectedArchitecture);
                                }
                            }
                        }
                    }

                    // Metadata, language ID, run path and parameters are written only after all
                    // file entries, using the values chosen in this pass.
                    CheckSystemArchNameForPackage(rootDirPath + appPath);
                    AddPackageInformationInScript(pkgname, seriesname, strLanguage, SelectedArchitecture);
                    AddLanguageID(strLanguage);
                    AddRootDirPathInScript(appDirPath);
                    AddParametersInScript(CmdArg);
                    UpdateEXEProperties(pkgname, seriesname, singlePkg, cmpnyName, UnzipPath, destinationPath, strLanguage);
                    CLogger.ReportToLogFile("Creating " + strLanguage + " EXE package...");

                    // Checked again before the overwrite prompt so that a cancel raised during the
                    // script updates stops the pass before a build starts.
                    if (IsCancelled)
                    {
                        break;
                    }

                    // Once YestoAll has been given no further prompt is shown; otherwise the
                    // answer is read back from OverWriteConfirmationType just below.
                    if (EnumConfirmationType.YestoAll != OverWriteConfirmationType)
                    {
                        IsEXEfileExist();
                    }

                    // No skips this EXE. The PPD package is still attempted only when ppdFolderFound is
                    // set.
                    if (EnumConfirmationType.No == OverWriteConfirmationType)
                    {
                        // The single No is reset to None so that the next pass prompts again.
                        OverWriteConfirmationType = EnumConfirmationType.None;
                        CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                        CLogger.ReportToLogFile(SelectedLanguage + " package creation cancelled by the user.");
                        if (!ppdFolderFound)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        // NotoAll leaves the architecture loop here; the check at the top of the
                        // language loop then ends the whole run.
                        if (EnumConfirmationType.NotoAll == OverWriteConfirmationType)
                        {
                            CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                            CLogger.ReportToLogFile("Package creation cancelled by the user.");
                            break;
                        }

                        CreateEXE();
                        // The status label is set to success only when this build reports success;
                        // a failure leaves the label's earlier text in place.
                        if (packageCreated)
                        {
                            CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelSuccessMessage;
                        }

                        if (IsCancelled)
                        {
                            break;
                        }
                    }

                    // Separate package for the PPD files
                    if (ppdFolderFound && !bPpdPackageCreated)
                    {
                        // The same script is reused for the PPD package: only Files is replaced
                        // with the PPD folder, while the Languages section from this pass is kept.
                        CleanInformationInScript(CCommonConstants.secFiles);
                        UpdatePPDFilesInScript(ppdLanguageDirPath + "\\PPD");
                        AddPpdPackageInformationInScript(pkgname, seriesname, strLanguage, SelectedArchitecture);
                        UpdateDefaultDirNameInScript(CCommonConstants.secSetup, CCommonConstants.keyDefaultDirName, UnzipPath);
                        UpdateRunSectionInScript();
                        UpdateIconFileInScript(CCommonConstants.secSetup, CCommonConstants.keySetupIconFile);
                        CreateExeOutputFolder(pkgname, seriesname, destinationPath, singlePkg);

                        if (EnumConfirmationType.YestoAll != OverWriteConfirmationType)
                        {
                            IsEXEfileExist();
                        }

                        if (EnumConfirmationType.No == OverWriteConfirmationType)
                        {
                            OverWriteConfirmationType = EnumConfirmationType.None;
                            CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                            CLogger.ReportToLogFile(SelectedLanguage + " package creation cancelled by the user.");
                            // Skips the rest of this pass, including the success log below, and
                            // moves on to the next architecture.
                            continue;
                        }

                        if (EnumConfirmationType.NotoAll == OverWriteConfirmationType)
                        {
                            CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                            CLogger.ReportToLogFile("Package creation cancelled by the user.");
                            break;
                        }

                        CreateEXE();
                        // The flag is set only for a non-empty seriesname, so with an empty one
                        // the PPD package is built again for each architecture of the same
                        // language.
                        if (string.Empty != seriesname)
                        {
                            bPpdPackageCreated = true;
                        }
                    }

                    // packageCreated reflects whichever CreateEXE ran last in this pass.
                    if (packageCreated)
                    {
                        CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelSuccessMessage;
                        CLogger.ReportToLogFile("Created " + strLanguage + " EXE PPD package successfully...");
                    }
                }
            }

            // Cleared on every normal exit so that a stored answer does not carry into the next
            // call.
            OverWriteConfirmationType = EnumConfirmationType.None;
        }

        #endregion "public Functions"

        #region "private Functions"

        /// <summary>
        /// Adds the scanner emulation folders of the selected architecture to the script
        /// </summary>
        private void UpdateScannerEmulationFilesInInnoScript(string rootDir, string ArchName)
        {
            DirectoryInfo oRootDirInfo = new DirectoryInfo(rootDir);
            // A missing folder gives an empty array, so nothing is added and the method returns
            // without error.
            DirectoryInfo[] arrSubDirs = oRootDirInfo.Exists ? oRootDirInfo.GetDirectories() : new DirectoryInfo[0];

            if (arrSubDirs.Count() != 0)
            {
                foreach (DirectoryInfo oSubDir in arrSubDirs)
                {
                    if (IsCancelled)
                    {
                        return;
                    }

                    // A 32-bit selection also accepts the 2k/XP/Vista folder, a 64-bit one the
                    // XP/Vista x64 folder; SelectedArchitecture itself is left as chosen.
                    if (oSubDir.Name == SelectedArchitecture || (CCommonConstants.strArch2kXPVista == oSubDir.Name && CCommonConstants.strArch32bit == SelectedArchitecture))
                    {
                        UpdateEmulationFilesInScript(CCommonConstants.secFiles, rootDir + "\\" + oSubDir.Name, false);
                    }
                    else if (oSubDir.Name == SelectedArchitecture || (CCommonConstants.strArchXPVistax64 == oSubDir.Name && CCommonConstants.strArch64bit == SelectedArchitecture))
                    {
                        UpdateEmulationFilesInScript(CCommonConstants.secFiles, rootDir + "\\" + oSubDir.Name, false);
                    }
                    else if (oSubDir.Name == CCommonConstants.strBin)
                    {
                        DirectoryInfo oBinDirInfo = new DirectoryInfo(rootDir + "\\" + oSubDir.Name);
                        foreach (DirectoryInfo oBinSubDir in oBinDirInfo.GetDirectories())
                        {
                            UpdateEmulationFilesInScript(CCommonConstants.secFiles, rootDir + "\\" + oSubDir.Name + "\\" + oBinSubDir.Name, false);
                        }
                    }
                    else if (CCommonConstants.str32bit64bit == SelectedArchitecture)
                    {
                        UpdateEmulationFilesInScript(CCommonConstants.secFiles, rootDir + "\\" + oSubDir.Name, false);
                    }
                }
            }
        }

        #endregion "private Functions"
    }
}
