/*
 * Builds one EXE installer per requested language from a driver folder. For each language it
 * resets the module name and root path, then rewrites the script's language and file sections.
 * Next it finds the folder layout by probing three naming patterns, and adds root, module,
 * language, tool, common and emulation files, run entries, package details, language ID, app path
 * and command-line parameters. Finally it reads OverWriteConfirmationType and either skips the
 * language, stops the loop or calls CreateEXE. Per-language values reach the base-class calls
 * through inherited members such as SelectedLanguage, rootDirName, appDirPath and appPath, so the
 * order of calls inside the loop matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
namespace InstallerBuildTool
{
    class CPcfaxEXE : CEXEPackage
    {

        /// <summary>
        /// The folder the common-folder step reads from; it is set by the module or root branch
        /// below. When neither branch runs, it keeps its value from an earlier language or call.
        /// </summary>
        string tempRootFolderPath = string.Empty;
        public override void UpdatePackageInformationInInnoScript(string rootDirPath, string DrvModuleName, string ArchName, string pkgname, string seriesname, bool singlePkg, List<string> languagesLst, string cmpnyName,  string UnzipPath, string destinationPath, string exeFileName, string cmdArgument)
        {
            string tempFolderPath=string.Empty;
            // Keeps only the last path segment, so EXEFileName is the bare file name while
            // exeFileName may still hold a path; both forms are probed later.
            EXEFileName = exeFileName.Split(Path.DirectorySeparatorChar).Last();
            CmdArg = cmdArgument;
            SelectedModule = DrvModuleName;
            SelectedArchitecture = ArchName;
            DriverModuleName = DrvModuleName;
            // Saved so each language starts again from the caller's root path.
            tempFolderPath = rootDirPath;
            foreach (string language in languagesLst)
            {
                if (IsCancelled)
                {
                    break;
                }
                
                SelectedLanguagetemp = language;
                SelectedLanguage = language;
                SelectedArchitecture = ArchName;

               // Reset on each pass because the probes below can append a language or architecture
               // suffix to the module name or root path; without this reset, one language's
               // suffixes would stack onto the next.
               DrvModuleName = SelectedModule;
               rootDirPath = tempFolderPath;
              
               // The language and file sections are cleared before they are refilled, so each
               // package's script holds only the current language's entries.
               CleanInformationInScript(CCommonConstants.secLanguages);
               UpdateLanguageSectionInScript(CCommonConstants.secLanguages, language);
               CleanInformationInScript(CCommonConstants.secFiles);

                // The probes run in this order and only the first match applies. Writing / for
                // strValBackSlash and _ for strValUnderScore, with module M, language L and
                // architecture A the candidates are root/M_L (the module becomes M_L), root/L_A
                // and root/M_A (the root moves into that folder). If none exists, both values stay
                // unchanged.
                if (Directory.Exists(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName + CCommonConstants.strValUnderScore + language))
                {
                    DrvModuleName = DrvModuleName + CCommonConstants.strValUnderScore + language;
                }
                else if (Directory.Exists(rootDirPath + CCommonConstants.strValBackSlash + language + CCommonConstants.strValUnderScore + ArchName))
                {
                    rootDirPath = rootDirPath + CCommonConstants.strValBackSlash + language + CCommonConstants.strValUnderScore + ArchName;
                }
                else if (Directory.Exists(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName + CCommonConstants.strValUnderScore + ArchName))
                {
                    rootDirPath = rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName + CCommonConstants.strValUnderScore + ArchName;
                }
                rootDirName = rootDirPath.Split(Path.DirectorySeparatorChar).Last();

                // GetFiles lists only files directly in the folder, so root-level files are added
                // only when some exist there.
                if (Directory.GetFiles(rootDirPath).Count() != 0)
                {
                    UpdateRootFilesSectionInScript(CCommonConstants.secFiles, rootDirPath);
                }
               
                if (Directory.Exists(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName))
                {
                    // A module folder with its own top-level files goes through the root-files
                    // step; one with none goes through the per-architecture files step instead.
                    // Language files are added in both cases.
                    if (Directory.GetFiles(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName).Count() != 0)
                    {
                        UpdateRootFilesSectionInScript(CCommonConstants.secFiles, rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName);
                    }
                    else
                    {
                        UpdateFilesSectionInScript(CCommonConstants.secFiles, rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName, ArchName);
                    }
                    UpdateLanguageFilesInScript(CCommonConstants.secFiles, rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName, language, ArchName);
                    tempRootFolderPath = rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName;
                }
                else if (Directory.Exists(rootDirPath))
                {
                    if (Directory.Exists(rootDirPath + CCommonConstants.strValBackSlash + language))
                    {
                        UpdateLanguageFilesInScript(CCommonConstants.secFiles, rootDirPath, language, ArchName);
                        tempRootFolderPath = rootDirPath;
                    }
                    else
                    {
                        tempRootFolderPath = rootDirPath;
                        // There is no language subfolder under the root, so UpdateFilesForBM
                        // gathers the language-specific files instead.
                        UpdateFilesForBM(tempRootFolderPath, ArchName, language);
                    }
                }
                UpdateToolFolderandFiles(rootDirPath);
               //getting emulator files from common files folders
                UpdateCommonFolders(tempRootFolderPath);
                // The app path comes from four probes, and the first match wins: the name as
                // passed in the root, then in the module folder, then the bare name in the root,
                // then in the module folder. If none matches, appDirPath keeps its earlier value.
                if (File.Exists(rootDirPath + CCommonConstants.strValBackSlash + exeFileName))
                {
                    appDirPath = appDestDirPath + CCommonConstants.strValBackSlash + exeFileName;
                }
                else if (File.Exists(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName + CCommonConstants.strValBackSlash + exeFileName))
                {
                    appDirPath = appDestDirPath + CCommonConstants.strValBackSlash + exeFileName;
                }
                else if (File.Exists(rootDirPath + CCommonConstants.strValBackSlash+EXEFileName))
                {
                    appDirPath = appDestDirPath + CCommonConstants.strValBackSlash + EXEFileName;
                }
                else if (File.Exists(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName + CCommonConstants.strValBackSlash + EXEFileName))
                {
                    appDirPath = appDestDirPath + CCommonConstants.strValBackSlash + EXEFileName;
                }
                // appPath is relative and starts with the separator constant; it is appended to
                // rootDirPath for the emulation files below.
                if (Directory.Exists(rootDirPath + CCommonConstants.strValBackSlash + DrvModuleName))
                {
                    appPath = CCommonConstants.strValBackSlash + DrvModuleName + CCommonConstants.strValBackSlash + language;
                }
                else
                {
                    appPath = CCommonConstants.strValBackSlash + language;
                }
                UpdateEmulationFilesInInnoScript(rootDirPath + appPath, SelectedArchitecture);

                
                // Cleared for each language before the run section is written, so a value set
                // while handling one language does not carry over to the next.
                ppdFolderFound = false;
                UpdateRunSectionInScript();
               
                AddPackageInformationInScript(pkgname, seriesname, language, ArchName);
                AddLanguageID(language);

                AddRootDirPathInScript(appDirPath);
              //command line argument params in script
                AddParametersInScript(CmdArg);              
  
                UpdateEXEProperties(pkgname, seriesname, singlePkg, cmpnyName, UnzipPath, destinationPath, language);
                CLogger.ReportToLogFile("Creating " + language + " EXE package...");
                
                // A second check, so a cancel raised while the script was being filled skips both
                // the overwrite prompt and the build.
                if (IsCancelled)
                {
                    break;
                }
                // Once YestoAll is chosen, the existence check is skipped for the remaining
                // languages, because that value is reset only after the loop.
                if (EnumConfirmationType.YestoAll != OverWriteConfirmationType)
                {
                    IsEXEfileExist();
                }
                // No resets the choice and skips only this language, so the next language is asked
                // again; NotoAll stops all remaining languages. Any other value builds the
                // package.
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
                    CreateEXE();
                    if (packageCreated)
                    {
                        // Set only on success, so a failed CreateEXE leaves whatever message an
                        // earlier language left.
                        CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelSuccessMessage;
                    }
                }
            }
            // Cleared so the next call starts with no overwrite choice carried over.
            OverWriteConfirmationType = EnumConfirmationType.None;
        }
    }
}
