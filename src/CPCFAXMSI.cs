/*
 * Builds one MSI package per requested language from a driver folder, writing entries into the WiX
 * source before calling CreateMSI. Each pass resets the root and module values, clears the file
 * data under strINSTALLDIR and resolves the folder layout. It then registers tool, module, common,
 * language and emulation files and sets the MSI properties. The parent id strInstallDirFolder
 * starts as strINSTALLDIR and becomes the module name once the module folder is added as a
 * directory, so later files nest under it. On the overwrite choice, No skips one language, NotoAll
 * stops the loop, and any other value builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
namespace InstallerBuildTool
{
    class CPcfaxMSI : CMSIPackage
    {
        public override void UpdatePackageInformationInWix(string rootDirPath, string DrvModuleName, string ArchName, string pkgname, string seriesname, bool singlePkg, List<string> languagesLst, string cmpnyName, string outputDirPath, string destinationPath, string exeFileName, string cmdArgument)
        {
            string tempDirPath = string.Empty;
            string strInstallDirFolder = string.Empty;
            CLogger.ReportToLogFile("UpdatePackageInformationInWix is started");
            // rootDriverDirPath and tempDirPath both start as the caller's root; tempDirPath stays
            // fixed, so each language restarts from it.
            rootDriverDirPath = rootDirPath;
            tempDirPath = rootDirPath;
            SelectedArchitecture = ArchName;
            SelectedModule = DrvModuleName;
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
                DrvModuleName = SelectedModule;
                SelectedLanguage = language;
                outDirPath = outputDirPath;
                // The output folder and emulation count are reset for each language, so values
                // from the previous package do not carry into this one.
                emuCount = 0;
                rootDriverDirPath = tempDirPath;
                rootDirPath = rootDriverDirPath;
                
                CleanFilesDataInWxs(CCommonConstants.strINSTALLDIR);
                rootDirName = rootDirPath.Split(Path.DirectorySeparatorChar).Last();
                strInstallDirFolder = CCommonConstants.strINSTALLDIR;
                // If the root already ends in the module folder, the code steps up to its parent
                // so the module appears as a child folder. For root ...\drv\Fax with module Fax,
                // rootDirPath becomes ...\drv and the checks below find ...\drv\Fax.
                if (DrvModuleName == rootDirName)
                {
                    rootDirPath = Path.GetDirectoryName(rootDirPath);
                }
                // The first matching pattern wins. Module_language renames the module but keeps
                // the root, while language_arch or module_arch moves the root into that folder;
                // rootDriverDirPath follows the chosen root.
                if (Directory.Exists(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName + CCommonConstants.strValUnderScore + language))
                {
                    rootDriverDirPath = rootDirPath;
                    DrvModuleName = DrvModuleName + CCommonConstants.strValUnderScore + language;
                }
                else if (Directory.Exists(rootDirPath + CCommonConstants.strValBackSlash + language + CCommonConstants.strValUnderScore + ArchName))
                {
                    rootDirPath = rootDirPath + CCommonConstants.strValBackSlash + language + CCommonConstants.strValUnderScore + ArchName;
                    rootDriverDirPath = rootDirPath;
                }
                else if (Directory.Exists(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName + CCommonConstants.strValUnderScore + ArchName))
                {
                    rootDirPath = rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName + CCommonConstants.strValUnderScore + ArchName;
                    rootDriverDirPath = rootDirPath;
                }
                // Set after the rename, so it includes any language suffix added above.
                ExeModuleName = DrvModuleName;
                UpdateToolFolderandFiles(rootDirPath,strInstallDirFolder);

                if (Directory.Exists(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName))
                {
                    // The test looks at the root itself. Only when the root holds top-level files
                    // is the module folder added as its own directory and made the parent id for
                    // later files; otherwise the module files go straight under strINSTALLDIR.
                    if (Directory.GetFiles(rootDirPath).Count() != 0)
                    {
                        AddDirectoryInWxs(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName, strInstallDirFolder);
                        strInstallDirFolder = DrvModuleName;
                    }
                    UpdateFilesDataInWxs(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName, strInstallDirFolder);
                    // From here on the module folder is the root, so the common, language and
                    // emulation lookups below are made inside it.
                    rootDirPath = rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName;
                }
                else
                {
                    UpdateFilesDataInWxs(rootDirPath, strInstallDirFolder);
                }

                UpdateCommonFolderFiles(rootDirPath, strInstallDirFolder);
                // A language subfolder becomes its own directory, with the language name as the
                // parent id for its files; without one, UpdateFilesForBM supplies the language
                // files.
                if (Directory.Exists(rootDirPath + CCommonConstants.strValBackSlash + SelectedLanguage))
                {
                    AddDirectoryInWxs(rootDirPath + CCommonConstants.strValBackSlash + SelectedLanguage, strInstallDirFolder);
                    UpdateFilesDataInWxs(rootDirPath + CCommonConstants.strValBackSlash + SelectedLanguage, SelectedLanguage);
                }
                else
                {
                    UpdateFilesForBM(rootDirPath, strInstallDirFolder, language);
                }
                // Called with the language path whether or not that folder exists.
                UpdateEmulationFilesInWix(rootDirPath + CCommonConstants.strValBackSlash + SelectedLanguage, ArchName);
         
                UpdateMSIProperties(rootDirPath, pkgname, seriesname, singlePkg, cmpnyName, destinationPath);

                // Checked again after the WiX work, so a cancel skips the overwrite prompt and the
                // build.
                if (IsCancelled)
                {
                    break;
                }
                if (EnumConfirmationType.YestoAll != OverWriteConfirmationType)
                {
                    IsMSIfileExist();
                }
                // No resets the choice and skips only this language, NotoAll stops the remaining
                // languages, and any other value builds the MSI.
                if (EnumConfirmationType.No == OverWriteConfirmationType)
                {
                    OverWriteConfirmationType = EnumConfirmationType.None;
                    CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                    CLogger.ReportToLogFile(SelectedLanguage + " package creation cancelled by the user.");
                    continue;
                }
                else if (EnumConfirmationType.NotoAll == OverWriteConfirmationType)
                {
                    CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                    CLogger.ReportToLogFile("Package creation cancelled by the user.");
                    break;
                }
                else
                {
                    CreateMSI();
                    // Set only when CreateMSI reports success, so a failed build leaves the
                    // previous message.
                    if (packageCreated)
                    {
                        CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelSuccessMessage;
                    }
                }
            }
            // Cleared so a later call starts without an overwrite choice carried over.
            OverWriteConfirmationType = EnumConfirmationType.None;
            CLogger.ReportToLogFile("UpdatePackageInformationInWix is ended");
        }
    }
}
