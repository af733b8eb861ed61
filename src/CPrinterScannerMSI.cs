/*
 * Builds one WiX-based MSI for each pair of selected language and architecture from a printer or
 * scanner driver tree. Each pass clears the INSTALLDIR content, registers the root files and tool
 * folders, then adds directory entries and their files either from a flat language folder or from
 * Printer and Scanner module folders. Directory and file entries are linked through ids made by
 * joining the module, language and folder names. UpdateMSIProperties and the overwrite answer in
 * OverWriteConfirmationType then decide whether CreateMSI runs, is skipped, or ends the whole run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace InstallerBuildTool
{
    /// <summary>
    /// This class creates the MSI package for printer and scanner drivers
    /// </summary>
    class CPrinterScannerMSI : CMSIPackage
    {
        #region "public Functions"

        /// <summary>
        /// Updates the WiX source for every selected language and architecture and creates the MSI packages
        /// </summary>
        public override void UpdatePackageInformationInWix(string rootDirPath, string DrvModuleName, string ArchName, string pkgname, string seriesname, bool singlePkg, List<string> languagesLst, string cmpnyName, string outputDirPath, string destinationPath, string exeFileName, string cmdArgument)
        {
            string strRootPath = string.Empty;
            string strParentDir = string.Empty;
            CLogger.ReportToLogFile("UpdatePackageInformationInWix is started");
            strRootPath = rootDirPath;
            string strModuleName = string.Empty;
            SelectedModule = DrvModuleName;
            EXEFileName = exeFileName.Split(new char[] { Path.DirectorySeparatorChar }).Last();
            // exeFile keeps the path as given, while EXEFileName keeps only its last segment.
            exeFile = exeFileName;
            CmdArg = cmdArgument;

            List<string> lstArchitectures = new List<string>();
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
                // Set before the cancel check, so it names the language being handled even when
                // the run stops here.
                SelectedLanguagetemp = strLanguage;
                if (IsCancelled)
                {
                    break;
                }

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

                    SelectedArchitecture = strArch;
                    tempSelectedArchitecture = strArch;
                    SelectedLanguage = strLanguage;
                    outDirPath = outputDirPath;
                    strModuleName = DrvModuleName;
                    // Reset in every pass so that emulation counting starts from zero for each
                    // package.
                    emuCount = 0;
                    // rootDirPath is narrowed below, so it is restored from strRootPath;
                    // rootDriverDirPath starts at the same value.
                    rootDirPath = strRootPath;
                    rootDriverDirPath = rootDirPath;

                    if (Directory.Exists(rootDirPath + "\\" + strLanguage + "_" + strArch))
                    {
                        rootDirPath = rootDirPath + "\\" + strLanguage + "_" + strArch;
                        // rootDriverDirPath keeps the architecture folder so each module iteration
                        // can restart from it. If neither folder exists, it stays the root.
                        rootDriverDirPath = rootDirPath;
                    }
                    else if (Directory.Exists(rootDirPath + "\\" + strModuleName.Replace("/", "") + "_" + strArch))
                    {
                        rootDirPath = rootDirPath + "\\" + strModuleName.Replace("/", "") + "_" + strArch;
                        rootDriverDirPath = rootDirPath;
                    }

                    // INSTALLDIR is emptied before this pass's root files are added under it, so
                    // no entries from the previous package remain.
                    CleanFilesDataInWxs(CCommonConstants.strINSTALLDIR);
                    // Last segment of the chosen folder, for example "English_x64", or the root
                    // folder's own name when no language or module folder matched.
                    rootDirName = rootDirPath.Split(new char[] { Path.DirectorySeparatorChar }).Last();
                    strParentDir = CCommonConstants.strINSTALLDIR;
                    UpdateFilesDataInWxs(rootDirPath, strParentDir);

                    List<string> lstModules = new List<string>();
                    lstModules.Add(CCommonConstants.strPrinter);
                    lstModules.Add(CCommonConstants.strScanner);
                    UpdateToolFolderandFiles(rootDirPath, strParentDir);

                    // Flat layout when neither module folder exists; the language folder is added
                    // under INSTALLDIR and its files are keyed by the language name.
                    if (!Directory.Exists(rootDirPath + "\\" + CCommonConstants.strPrinter) && !Directory.Exists(rootDirPath + "\\" + CCommonConstants.strScanner))
                    {
                        UpdateCommonFolderFiles(rootDirPath, strParentDir);
                        if (Directory.Exists(rootDirPath + "\\" + SelectedLanguage))
                        {
                            AddDirectoryInWxs(rootDirPath + "\\" + SelectedLanguage, strParentDir);
                            UpdateFilesDataInWxs(rootDirPath + "\\" + SelectedLanguage, SelectedLanguage);
                            UpdateEmulationFilesInWix(rootDirPath + "\\" + SelectedLanguage, SelectedArchitecture);
                        }
                        else
                        {
                            // With no language folder the files are taken through UpdateFilesForBM
                            // under INSTALLDIR instead.
                            UpdateFilesForBM(rootDirPath, strParentDir, strLanguage);
                        }
                    }
                    else
                    {
                        foreach (string strModule in lstModules)
                        {
                            if (IsCancelled)
                            {
                                break;
                            }

                            // rootDirPath is appended with the module name a few lines down, so it
                            // is reset at each iteration to avoid "…\\Printer\\Scanner".
                            rootDirPath = rootDriverDirPath;
                            if (Directory.Exists(rootDirPath + "\\" + strModule))
                            {
                                SelectedModule = strModule;
                                AddDirectoryInWxs(rootDirPath + "\\" + strModule, strParentDir);
                                UpdateFilesDataInWxs(rootDirPath + "\\" + strModule, strModule);
                                rootDirPath = rootDirPath + "\\" + strModule;
                                // Cleared for each module so a PPD folder found under Printer is
                                // not carried over to Scanner.
                                ppdFolderFound = false;
                                UpdateCommonFolderFiles(rootDirPath, strModule);

                                // Non-scanner modules key their language files by the language
                                // name alone; Scanner uses module plus language, for example
                                // "ScannerEnglish", which keeps the two sets of ids apart.
                                if (strModule != CCommonConstants.strScanner)
                                {
                                    AddDirectoryInWxs(rootDirPath + "\\" + SelectedLanguage, strModule);
                                    UpdateFilesDataInWxs(rootDirPath + "\\" + SelectedLanguage, SelectedLanguage);
                                    UpdateEmulationFilesInWix(rootDirPath + "\\" + SelectedLanguage, SelectedArchitecture);
                                }
                                else
                                {
                                    AddDirectoryInWxs(rootDirPath + "\\" + SelectedLanguage, strModule);
                                    UpdateFilesDataInWxs(rootDirPath + "\\" + SelectedLanguage, strModule + SelectedLanguage);
                                    UpdateScannerEmulationFilesInWix(rootDirPath + "\\" + SelectedLanguage, SelectedArchitecture, strModule);
                                }
                            }
                        }
                    }

                    // In the module layout rootDirPath now points at the last module folder
                    // handled, otherwise at the folder chosen for this pass.
                    UpdateMSIProperties(rootDirPath, pkgname, seriesname, singlePkg, cmpnyName, destinationPath);

                    if (IsCancelled)
                    {
                        break;
                    }

                    if (EnumConfirmationType.YestoAll != OverWriteConfirmationType)
                    {
                        IsMSIfileExist();
                    }

                    // No skips only this MSI; the answer is reset to None so the next architecture
                    // or language prompts again.
                    if (EnumConfirmationType.No == OverWriteConfirmationType)
                    {
                        OverWriteConfirmationType = EnumConfirmationType.None;
                        CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                        CLogger.ReportToLogFile(SelectedLanguage + " package creation cancelled by the user.");
                    }
                    else
                    {
                        // NotoAll leaves the architecture loop, and the check at the top of the
                        // language loop then ends the run.
                        if (EnumConfirmationType.NotoAll == OverWriteConfirmationType)
                        {
                            CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                            CLogger.ReportToLogFile("Package creation cancelled by the user.");
                            break;
                        }

                        CreateMSI();
                        if (packageCreated)
                        {
                            CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelSuccessMessage;
                        }
                    }
                }
            }

            // Cleared on every normal exit so that a stored answer does not affect the next call.
            OverWriteConfirmationType = EnumConfirmationType.None;
            CLogger.ReportToLogFile("UpdatePackageInformationInWix is ended");
        }

        #endregion "public Functions"

        #region "private Functions"

        /// <summary>
        /// Adds the scanner emulation folders of the selected architecture to the WiX source
        /// </summary>
        private void UpdateScannerEmulationFilesInWix(string rootDir, string archDirName, string moduleName)
        {
            // Adds subfolders that match the architecture, plus "bin". A 32-bit selection also
            // accepts the 2k/XP/Vista folder, and 64-bit accepts the XP/Vista x64 folder.
            // A Scanner folder need not have a folder for every language.
            if (!Directory.Exists(rootDir))
            {
                // A Scanner language folder may be absent, in which case nothing is added.
                return;
            }
            DirectoryInfo oRootDirInfo = new DirectoryInfo(rootDir);
            DirectoryInfo[] arrSubDirs = oRootDirInfo.GetDirectories();

            foreach (DirectoryInfo oSubDir in arrSubDirs)
            {
                if (IsCancelled)
                {
                    return;
                }

                if (oSubDir.Name == archDirName || oSubDir.Name == CCommonConstants.strBin ||
                    (archDirName == CCommonConstants.strArch32bit && oSubDir.Name == CCommonConstants.strArch2kXPVista) ||
                    (archDirName == CCommonConstants.strArch64bit && oSubDir.Name == CCommonConstants.strArchXPVistax64))
                {
                    // Ids are built by joining names: module "Scanner", language "English" and
                    // folder "x64" give parent "ScannerEnglish" and file key "ScannerEnglishx64".
                    SelectedEmulation = moduleName + SelectedLanguage;
                    AddDirectoryInWxs(rootDir + "\\" + oSubDir.Name, moduleName + SelectedLanguage);
                    UpdateFilesDataInWxs(rootDir + "\\" + oSubDir.Name, moduleName + SelectedLanguage + oSubDir.Name);

                    DirectoryInfo oArchDirInfo = new DirectoryInfo(rootDir + "\\" + oSubDir.Name);
                    // Only one level below the matched folder is added, for example key
                    // "ScannerEnglishx64drv" for an inner folder "drv"; deeper folders are not
                    // walked here.
                    foreach (DirectoryInfo oInnerDir in oArchDirInfo.GetDirectories())
                    {
                        // Inner folders are registered under the matched folder, with their own files.
                        AddDirectoryInWxs(oInnerDir.FullName, moduleName + SelectedLanguage + oSubDir.Name);
                        UpdateFilesDataInWxs(oInnerDir.FullName, moduleName + SelectedLanguage + oSubDir.Name + oInnerDir.Name);
                    }
                }
                else if (archDirName == CCommonConstants.str32bit64bit)
                {
                    SelectedEmulation = moduleName + SelectedLanguage;
                    AddDirectoryInWxs(rootDir + "\\" + oSubDir.Name, moduleName + SelectedLanguage);
                    UpdateFilesDataInWxs(rootDir + "\\" + oSubDir.Name, moduleName + SelectedLanguage + oSubDir.Name);

                    DirectoryInfo oArchDirInfo = new DirectoryInfo(rootDir + "\\" + oSubDir.Name);
                    foreach (DirectoryInfo oInnerDir in oArchDirInfo.GetDirectories())
                    {
                        AddDirectoryInWxs(oInnerDir.FullName, moduleName + SelectedLanguage + oSubDir.Name);
                        UpdateFilesDataInWxs(oInnerDir.FullName, moduleName + SelectedLanguage + oSubDir.Name + oInnerDir.Name);
                    }
                }
            }
        }

        #endregion "private Functions"
    }
}
