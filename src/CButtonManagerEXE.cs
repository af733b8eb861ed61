/*
 * Builds one Inno Setup EXE package per language for the Button Manager module. For each language
 * it resets the Languages and Files script sections and picks the folder that holds the package
 * files. It then adds root, tool, common and either Setupdir or language and emulation files, and
 * writes the run, package, language, path and parameter entries before building the EXE. The
 * overwrite choice carries over between languages and is reset to None once the loop ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Linq;

namespace InstallerBuildTool
{
    /*
  * Class: CButtonManagerEXE
  * This class contains a Inno script EXE to update Button Manager package
  *
  */
    class CButtonManagerEXE : CEXEPackage
    {
        #region Public Method
        public override void UpdatePackageInformationInInnoScript(string rootDirPath, string DrvModuleName, string ArchName, string pkgname, string seriesname, bool singlePkg, List<string> languagesLst, string cmpnyName, string UnzipPath, string destinationPath, string exeFileName, string cmdArgument)
        {
            string commonFilelocation = String.Empty;
            string temppath = String.Empty;
            // Keeps only the last path segment of the name; the full exeFileName is still tried
            // first when the executable is located below.
            EXEFileName = exeFileName.Split(Path.DirectorySeparatorChar).Last();
            CmdArg = cmdArgument;
            SelectedArchitecture = ArchName;
            temppath = rootDirPath;
            // The Button Manager module name is swapped for the utility name, so folder lookups
            // and the stored module names use the utility name.
            if (DrvModuleName == CCommonConstants.strBtnManager)
            {
                DrvModuleName = CCommonConstants.strUtility;
            }
            DriverModuleName = DrvModuleName;
            SelectedModule = DrvModuleName;

            foreach (string lang in languagesLst)
            {
                SelectedLanguagetemp = lang;
                // Restores the base path each pass because it is appended to below; without this
                // the second language would be searched for inside the first language's folder.
                rootDirPath = temppath;
                CleanInformationInScript(CCommonConstants.secLanguages);
                UpdateLanguageSectionInScript(CCommonConstants.secLanguages, lang);
                CleanInformationInScript(CCommonConstants.secFiles);
                // A language_arch folder wins over a module_arch folder, and if neither exists the
                // root stays as is. For example, root C:\Pkg with "en" and "x64" becomes
                // C:\Pkg\en_x64 when that folder exists.
                if (Directory.Exists(rootDirPath + "\\" + lang + "_" + ArchName))
                {
                    rootDirPath = rootDirPath + "\\" + lang + "_" + ArchName;
                }
                else if (Directory.Exists(rootDirPath + "\\" + DrvModuleName + "_" + ArchName))
                {
                    rootDirPath = rootDirPath + "\\" + DrvModuleName + "_" + ArchName;
                }
                // The module subfolder, when present, becomes the base for the common, language
                // and Setupdir files and for the executable lookup.
                if (Directory.Exists(rootDirPath + "\\" + DrvModuleName))
                {
                    commonFilelocation = rootDirPath + "\\" + DrvModuleName;
                }
                else
                {
                    commonFilelocation = rootDirPath;
                }
                UpdateRootFilesSectionInScript(CCommonConstants.secFiles, commonFilelocation);
                UpdateToolFolderandFiles(rootDirPath);
                UpdateCommonFolders(commonFilelocation);
                // Cancellation is checked after the shared folders are added, so the loop ends
                // before any language files are written.
                if(false == IsCancelled)
                {
                    // A Setupdir folder switches to UpdateFilesForBM in place of the per-language
                    // and emulation files.
                    if (Directory.Exists(commonFilelocation + "\\Setupdir"))
                    {
                        UpdateFilesForBM(commonFilelocation, ArchName, lang);
                    }
                    else
                    {
                        UpdateLanguageFilesInScript(CCommonConstants.secFiles, commonFilelocation, lang, SelectedArchitecture);
                        UpdateEmulationFilesInInnoScript(commonFilelocation + "\\" + lang, SelectedArchitecture);
                    }
                }
                else
                {
                    break;
                }
                // Tries the full name, then the full name under the module folder, then the bare
                // file name in the same two places. If none of these files exists, appDirPath
                // keeps whatever value it held before.
                if (File.Exists(commonFilelocation + "\\" + exeFileName))
                    appDirPath = szApp + "\\" + exeFileName;
                else if(File.Exists(commonFilelocation + "\\" + DrvModuleName + "\\" + exeFileName))
                    appDirPath = szApp + "\\" + DrvModuleName + "\\" + exeFileName;
                else if (File.Exists(commonFilelocation + "\\" + EXEFileName))
                    appDirPath = szApp + "\\" + EXEFileName;
                else if (File.Exists(commonFilelocation + "\\" + DrvModuleName + "\\" + EXEFileName))
                    appDirPath = szApp + "\\" + DrvModuleName + "\\" + EXEFileName;
                ppdFolderFound = false;
                UpdateRunSectionInScript();
                AddPackageInformationInScript(pkgname, seriesname, lang, ArchName);
                AddLanguageID(lang);
                AddRootDirPathInScript(appDirPath);
                AddParametersInScript(CmdArg);
                SelectedLanguage = lang;
                UpdateEXEProperties(pkgname, seriesname, singlePkg, cmpnyName, UnzipPath, destinationPath, SelectedLanguage);
                CLogger.ReportToLogFile("Creating " + lang + " EXE package...");
                if (IsCancelled)
                {
                    break;
                }
                else
                {
                    // Once YestoAll is chosen, IsEXEfileExist is no longer called, so later
                    // languages overwrite without asking.
                    if (EnumConfirmationType.YestoAll != OverWriteConfirmationType)
                    {
                        IsEXEfileExist();
                    }
                    // No skips only this language and is reset to None so the next language is
                    // asked again, while NotoAll stops all remaining languages.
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
                        // The success label is set only when packageCreated is true; otherwise the
                        // status message keeps its earlier value.
                        if(packageCreated)
                            CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelSuccessMessage;

                    }
                }
            }
            // Clears the carried choice so the next call starts without an answer left over from
            // this one.
            OverWriteConfirmationType = EnumConfirmationType.None;
        }
        #endregion
    }
}
