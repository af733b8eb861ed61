/*
 * Builds one MSI package per requested language for a scanner driver, adding folders and files to
 * the WiX source before calling CreateMSI. Each pass restores the caller's root, clears the data
 * under strINSTALLDIR and may move the root into a language_arch or module_arch folder. It then
 * registers root files, tools, the module folder and a language folder found either inside the
 * module folder or directly under the root. UpdateScannerFilesInWix walks two levels of subfolders
 * inside a module's language folder, building directory ids by joining module, language and folder
 * names. On the overwrite choice, No skips one language, NotoAll stops the loop, and any other
 * value builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
namespace InstallerBuildTool
{
    class CScannerMSI:CMSIPackage
    {
        public override void UpdatePackageInformationInWix(string rootDirPath, string DrvModuleName, string ArchName, string pkgname, string seriesname, bool singlePkg, List<string> languagesLst, string cmpnyName, string outputDirPath, string destinationPath, string exeFileName, string cmdArgument)
        {
            CLogger.ReportToLogFile("UpdatePackageInformationInWix is started");
            string tempDirPath = string.Empty;
            string strInstallDirFolder = string.Empty;
            rootDriverDirPath = rootDirPath;
            tempDirPath = rootDirPath;
            SelectedArchitecture = ArchName;
            // The architecture is also kept in tempSelectedArchitecture; neither copy is changed
            // later in this method.
            tempSelectedArchitecture = ArchName;
            SelectedModule = DrvModuleName;
            // Set once before the loop, so it holds the module name as passed; DrvModuleName is
            // never renamed in this method.
            ExeModuleName = DrvModuleName;
            EXEFileName = exeFileName.Split(Path.DirectorySeparatorChar).Last();
            exeFile = exeFileName;
            CmdArg = cmdArgument;
            foreach (string language in languagesLst)
            {
                SelectedLanguagetemp = language;
                if (IsCancelled)
                {
                    break;
                }
                SelectedLanguage = language;
                 outDirPath= outputDirPath;
                 emuCount=0;
                // Restored on each pass because the probes below may move the root into a
                // language- or architecture-specific folder.
                rootDirPath = tempDirPath;
                CleanFilesDataInWxs(CCommonConstants.strINSTALLDIR);
                rootDirName = rootDirPath.Split(Path.DirectorySeparatorChar).Last();
                strInstallDirFolder = CCommonConstants.strINSTALLDIR;
                
                // Only two patterns are tried, language_arch before module_arch, and the first
                // existing one becomes both the root and rootDriverDirPath. Unlike the fax
                // builders, there is no module_language probe.
                if (Directory.Exists(rootDirPath + CCommonConstants.strValBackSlash + language + CCommonConstants.strValUnderScore + ArchName))
                {
                    rootDirPath = rootDirPath + CCommonConstants.strValBackSlash + language + CCommonConstants.strValUnderScore + ArchName;
                    rootDriverDirPath = rootDirPath;

                }
                else if (Directory.Exists(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName + CCommonConstants.strValUnderScore + ArchName))
                {
                    rootDirPath = rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName + CCommonConstants.strValUnderScore + ArchName;
                    rootDriverDirPath = rootDirPath;
                }

                // Files directly in the root, which may have moved, are registered under
                // strINSTALLDIR before the tool folder is processed.
                UpdateFilesDataInWxs(rootDirPath, strInstallDirFolder);


                UpdateToolFolderandFiles(rootDirPath, CCommonConstants.strINSTALLDIR);

                // The module folder is added as a directory only when the root has top-level files
                // of its own. Its files are registered under strINSTALLDIR either way, since
                // strInstallDirFolder is not reassigned in this loop.
                if (Directory.Exists(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName))
                {
                    if (Directory.GetFiles(rootDirPath).Count() != 0)
                    {
                        AddDirectoryInWxs(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName, CCommonConstants.strINSTALLDIR);
                    }
                    UpdateFilesDataInWxs(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName, strInstallDirFolder);
                }

                // A language folder inside the module folder takes priority over one directly
                // under the root; with neither, no language or emulation files are added for this
                // language.
                if (Directory.Exists(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName + CCommonConstants.strValBackSlash + SelectedLanguage))
                {
                    AddDirectoryInWxs(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName + CCommonConstants.strValBackSlash + SelectedLanguage, strInstallDirFolder);

                    // Compares the parent id with the module name. On a match, the language files
                    // use the joined id of module plus language and the subfolders are walked by
                    // UpdateScannerFilesInWix; otherwise the files use the language name as id and
                    // emulation files are added.
                    if (strInstallDirFolder == DrvModuleName)
                    {
                        UpdateFilesDataInWxs(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName + CCommonConstants.strValBackSlash + SelectedLanguage, strInstallDirFolder + SelectedLanguage);
                        UpdateScannerFilesInWix(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName + CCommonConstants.strValBackSlash + SelectedLanguage, ArchName, DrvModuleName);
                    }
                    else
                    {
                        UpdateFilesDataInWxs(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName + CCommonConstants.strValBackSlash + SelectedLanguage, SelectedLanguage);
                        UpdateEmulationFilesInWix(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName + CCommonConstants.strValBackSlash + SelectedLanguage, ArchName);
                    }
                }
                else if (Directory.Exists(rootDirPath + CCommonConstants.strValBackSlash + SelectedLanguage))
                {
                    // For a root-level language folder, UpdateFilesForBM runs first; then the
                    // folder is added as a directory, followed by its files and emulation files.
                    UpdateFilesForBM(rootDirPath, strInstallDirFolder, language);
                    AddDirectoryInWxs(rootDirPath + CCommonConstants.strValBackSlash + SelectedLanguage, strInstallDirFolder);
                    UpdateFilesDataInWxs(rootDirPath + CCommonConstants.strValBackSlash + SelectedLanguage, SelectedLanguage);
                    UpdateEmulationFilesInWix(rootDirPath + CCommonConstants.strValBackSlash + SelectedLanguage, SelectedArchitecture);
                }
               
                
                // Properties are set from the final root, which may be the moved one.
                UpdateMSIProperties(rootDirPath, pkgname, seriesname, singlePkg, cmpnyName, destinationPath);

                if (IsCancelled)
                {
                    break;
                }
                // Once YestoAll is chosen, the existence check is skipped for the rest of the
                // languages.
                if (EnumConfirmationType.YestoAll != OverWriteConfirmationType)
                {
                    IsMSIfileExist();
                }
                // No resets the choice and skips only this language, NotoAll ends the loop, and
                // any other value builds the MSI.
                if (EnumConfirmationType.No == OverWriteConfirmationType)
                {
                    OverWriteConfirmationType = EnumConfirmationType.None;
                    CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                    CLogger.ReportToLogFile(SelectedLanguage + " package creation cancelled by the user.");
                    continue;
                }
                if (EnumConfirmationType.NotoAll == OverWriteConfirmationType)
                {

                    CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                    CLogger.ReportToLogFile("Package creation cancelled by the user.");
                    break;
                }
                else
                {
                   CreateMSI();
                    if (packageCreated)
                    {
                        // Set only when CreateMSI reports success, so a failed build leaves the
                        // previous message.
                        CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelSuccessMessage;
                    }

                            
                }
            }
            // Cleared so a later call starts without an overwrite choice carried over.
            OverWriteConfirmationType = EnumConfirmationType.None;
            CLogger.ReportToLogFile("UpdatePackageInformationInWix is ended");
        }
        /// <summary>
        /// Adds each subfolder of rootDir as a directory under the module name plus language, then
        /// each of their subfolders under it. A subfolder named "bin" is added a second time
        /// with its own name as the parent.
        /// </summary>
        private void UpdateScannerFilesInWix(string rootDir, string archDirName, string moduleName)
        {
            // GetDirectories lists only immediate subfolders; the inner loop reaches the second
            // level, and nothing deeper is walked by this method.
            DirectoryInfo rootDirInfo = new DirectoryInfo(rootDir);
            DirectoryInfo[] subDirs = rootDirInfo.GetDirectories();

            foreach (DirectoryInfo subDir in subDirs)
            {
                if (IsCancelled)
                {
                    break;
                }
                // Ids are built by plain concatenation with no separator. For module M, language L
                // and subfolder bin, the folder is added under parent ML, its files under MLbin
                // and, because of the check below, again under bin.
                AddDirectoryInWxs(rootDir + CCommonConstants.strValBackSlash + subDir.Name, moduleName + SelectedLanguage);
                UpdateFilesDataInWxs(rootDir + CCommonConstants.strValBackSlash + subDir.Name, moduleName + SelectedLanguage+subDir.Name);
                if (subDir.Name == CCommonConstants.strBin)
                {
                    UpdateFilesDataInWxs(rootDir + CCommonConstants.strValBackSlash + subDir.Name, subDir.Name);

                }
                DirectoryInfo subDirInfo = new DirectoryInfo(rootDir + CCommonConstants.strValBackSlash + subDir.Name);
                DirectoryInfo[] innerDirs = subDirInfo.GetDirectories();
                // Each inner folder's files use the id module plus language plus subfolder plus
                // inner name, so inner folder x under bin gives MLbinx.
                foreach (DirectoryInfo innerDir in innerDirs)
                {
                    // This break ends only the inner loop; the outer loop's own check stops the
                    // walk at its next subfolder.
                    if (IsCancelled)
                    {
                        break;
                    }
                    // Registered under the current subfolder, with their own files.
                    AddDirectoryInWxs(innerDir.FullName, moduleName + SelectedLanguage + subDir.Name);
                    UpdateFilesDataInWxs(innerDir.FullName, moduleName + SelectedLanguage + subDir.Name + innerDir.Name);

                }

            }
        }
    }
}
