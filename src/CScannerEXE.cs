/*
 * Builds an Inno Setup script for a scanner EXE package and creates one EXE per requested
 * language. For each language the loop clears the script's language and files sections, picks a
 * source folder, adds that folder's files, then writes run, package, language, path and parameter
 * entries before calling CreateEXE. The loop works on fields shared through CEXEPackage, such as
 * SelectedLanguage, appPath, appDirPath and OverWriteConfirmationType. It stops early when
 * IsCancelled is set or the overwrite choice is NotoAll.
 */
using System.IO;
using System;
using System.Xml.XPath;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace InstallerBuildTool
{
    // Scanner EXE Package
    internal class CScannerEXE : CEXEPackage
    {
        public override void UpdatePackageInformationInInnoScript(string rootDirPath, string DrvModuleName, string ArchName, string pkgname, string seriesname, bool singlePkg, List<string> languagesLst, string cmpnyName, string UnzipPath, string destinationPath, string exeFileName, string cmdArgument)
        {
			// EXEFileName keeps only the last path segment, so "bin\scan.exe" becomes "scan.exe";
			// both forms are probed when locating the executable below.
			EXEFileName = exeFileName.Split(Path.DirectorySeparatorChar).Last();
            string strBackupRootDirPath = string.Empty;
            CmdArg = cmdArgument;
            SelectedArchitecture = ArchName;
            tempSelectedArchitecture = ArchName;
            // The loop reassigns rootDirPath for each language, so the original value is saved
            // here and restored at the start of every iteration.
            strBackupRootDirPath = rootDirPath;
            // The button manager module uses the utility name for folder lookups and in the module
            // fields.
            if (DrvModuleName == CCommonConstants.strBtnManager)
                DrvModuleName = CCommonConstants.strUtility;  
            DriverModuleName = DrvModuleName;
            SelectedModule = DrvModuleName;
            foreach (string language in languagesLst)
            {
                SelectedLanguagetemp = language;
                if (IsCancelled)
                    break;
                SelectedLanguage = language;
                rootDirPath = strBackupRootDirPath;
                // Clearing the languages and files sections before refilling them leaves only the
                // current language's entries in the script.
                CleanInformationInScript(CCommonConstants.secLanguages);
                UpdateLanguageSectionInScript(CCommonConstants.secLanguages, language);
                CleanInformationInScript(CCommonConstants.secFiles);

                // With root "C:\pkg", language "English" and ArchName "x64", "C:\pkg\English_x64"
                // is tried first, then "C:\pkg\<module>_x64". If neither exists, the root itself
                // is used.
                if (Directory.Exists(rootDirPath + Path.DirectorySeparatorChar + language + "_" + ArchName))
                    rootDirPath = rootDirPath + Path.DirectorySeparatorChar + language + "_" + ArchName;
                else if (Directory.Exists(rootDirPath + Path.DirectorySeparatorChar + DrvModuleName + "_" + ArchName))
                    rootDirPath = rootDirPath + Path.DirectorySeparatorChar + DrvModuleName + "_" + ArchName;

                // Loose files directly in the chosen folder are added as root files; an empty
                // folder adds nothing here.
                if (Directory.GetFiles(rootDirPath).Count() != 0)
                    UpdateRootFilesSectionInScript(CCommonConstants.secFiles, rootDirPath);

                UpdateToolFolderandFiles(rootDirPath);

                if (Directory.Exists(rootDirPath + Path.DirectorySeparatorChar + DrvModuleName))
                {
                    // A module folder that holds files directly is added as root files. A module
                    // folder with only subfolders goes through the architecture-aware files update
                    // instead.
                    if (Directory.GetFiles(rootDirPath + Path.DirectorySeparatorChar + DrvModuleName).Count() != 0)
                        UpdateRootFilesSectionInScript(CCommonConstants.secFiles, rootDirPath + Path.DirectorySeparatorChar + DrvModuleName);
                    else
                        UpdateFilesSectionInScript(CCommonConstants.secFiles, rootDirPath + Path.DirectorySeparatorChar + DrvModuleName, ArchName);

                    UpdateLanguageFilesInScript(CCommonConstants.secFiles, rootDirPath + Path.DirectorySeparatorChar + DrvModuleName, language, ArchName);

                    UpdateCommonFolders(rootDirPath);

                    appPath = Path.DirectorySeparatorChar + DrvModuleName + Path.DirectorySeparatorChar + language;
                    UpdateEmulationFilesInInnoScript(rootDirPath + appPath, ArchName);
                }
                else if (Directory.Exists(rootDirPath + Path.DirectorySeparatorChar + language))
                {
                    UpdateCommonFolders(rootDirPath);
                    UpdateLanguageFilesInScript(CCommonConstants.secFiles, rootDirPath, language, ArchName);

                    appPath = Path.DirectorySeparatorChar + language;
                    UpdateEmulationFilesInInnoScript(rootDirPath + appPath, ArchName);
                }
                else
                {
                    UpdateFilesForBM(rootDirPath, ArchName, language);
                }
                // The executable is looked for in four places, in order: the full name under the
                // root, then under the module folder, then the bare name in those two places. The
                // first match sets appDirPath.
                if (File.Exists(rootDirPath + Path.DirectorySeparatorChar + exeFileName))
                    appDirPath = appDestDirPath + Path.DirectorySeparatorChar + exeFileName;
                else if (File.Exists(rootDirPath + Path.DirectorySeparatorChar + DrvModuleName + Path.DirectorySeparatorChar + exeFileName))
                        appDirPath = appDestDirPath + Path.DirectorySeparatorChar + exeFileName;
                else if (File.Exists(rootDirPath + Path.DirectorySeparatorChar + EXEFileName))
                    appDirPath = appDestDirPath + Path.DirectorySeparatorChar + EXEFileName;
                else if (File.Exists(rootDirPath + Path.DirectorySeparatorChar + DrvModuleName + Path.DirectorySeparatorChar + EXEFileName))
                    appDirPath = appDestDirPath + Path.DirectorySeparatorChar + EXEFileName;
                // Reset for each language so a value set while handling an earlier language does
                // not carry into this run section.
                ppdFolderFound = false;
                UpdateRunSectionInScript();
                CheckSystemArchNameForPackage(rootDirPath + appPath);
                AddPackageInformationInScript(pkgname, seriesname, language, SelectedArchitecture);
                AddLanguageID(language);
                
                AddRootDirPathInScript(appDirPath);
                AddParametersInScript(CmdArg);
				
               UpdateEXEProperties(pkgname, seriesname, singlePkg, cmpnyName, UnzipPath, destinationPath, language);
               
               CLogger.ReportToLogFile("Creating " + language + " EXE package...");

                // Checked again after the script is filled, so a cancel during this iteration
                // skips the overwrite check and CreateEXE.
                if (IsCancelled)
                break;
                // Once YestoAll has been chosen, the existence check is skipped for all remaining
                // languages.
                if (EnumConfirmationType.YestoAll != OverWriteConfirmationType)
                    IsEXEfileExist();

                // No skips only this language. Resetting to None makes the next language go
                // through the existence check again.
                if (EnumConfirmationType.No == OverWriteConfirmationType)
                {
                    OverWriteConfirmationType = EnumConfirmationType.None;
                    CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                    CLogger.ReportToLogFile(SelectedLanguage + " package creation cancelled by the user.");
                }
                else if (EnumConfirmationType.NotoAll == OverWriteConfirmationType)
                {
                    CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                    CLogger.ReportToLogFile("Package creation cancelled by the user.");
                    break;
                }
                else
                {
                    CreateEXE();
                    // The status message changes to success only when packageCreated is set;
                    // otherwise the previous message stays.
                    if (packageCreated)
                    {
                        CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelSuccessMessage;
                    }
                } 
            }
            // Cleared after the loop so that a later call does not reuse this run's overwrite
            // choice.
            OverWriteConfirmationType = EnumConfirmationType.None;
        }
    }
}
