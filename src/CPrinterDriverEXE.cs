/*
 * For each language in the list, and each architecture in it (32-bit then 64-bit when the combined
 * choice is given), rewrites the Inno script and builds an EXE. Each pass clears the Languages and
 * Files sections and picks a source folder by probing for module_language, language_arch or
 * module_arch subfolders. It then adds root, module, language, tool and common files and writes
 * the run, package, language and parameter entries. The overwrite answer in
 * OverWriteConfirmationType decides whether the pass builds, skips or stops everything. When a PPD
 * folder was found, a second EXE holding only the PPD files follows. Fields such as rootDirName,
 * appDirPath and appPath are set before helper calls that take no argument for them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;

namespace InstallerBuildTool
{
    // Class to create EXE Printer Driver package
    class CPrinterDriverEXE : CEXEPackage
    {
        /// <summary>
        /// Keeps the root as passed in, so each pass can restore rootDirPath after an earlier pass
        /// narrowed it into a language_arch or module_arch subfolder.
        /// </summary>
        string tempRootDirPath = string.Empty;
        /// <summary>
        /// Folder handed to UpdateCommonFolders; it is not reset per pass, so when neither the
        /// module nor the root folder exists it still holds the previous pass's value.
        /// </summary>
        string tempRootFolderPath = string.Empty;

        //This method will update the required printer driver information in InnoScript
        public override void UpdatePackageInformationInInnoScript(string rootDirPath, string DrvModuleName, string ArchName, string pkgname, string seriesname, bool singlePkg, List<string> languagesLst,
            string cmpnyName, string UnzipPath, string destinationPath, string exeFileName, string cmdArgument)
        {
            //Update required information in EXE Inno script 
            tempRootDirPath = rootDirPath;
            // Keeps the unsuffixed module name, because a pass may append _language to
            // DrvModuleName and each pass starts again from this value.
            SelectedModule = DrvModuleName;
            // Only the last path segment is kept, e.g. "bin\setup.exe" gives "setup.exe"; the
            // executable search below tries this short name after the full one.
            EXEFileName = exeFileName.Split(Path.DirectorySeparatorChar).Last();
            CmdArg = cmdArgument;
            List<String> archLst = new List<string>();

            // The combined choice becomes two passes per language, 32-bit first; any other value
            // is used as the only architecture.
            if (ArchName == CCommonConstants.str32bitand64bit)
            {
                archLst.Add(CCommonConstants.strArch32bit);
                archLst.Add(CCommonConstants.strArch64bit);
                IsSingleArch = false;
            }
            else
            {
                archLst.Add(ArchName);
            }
            // Reset to false for each language and set true only after a PPD EXE is built with a
            // series name, so the PPD package is built at most once per language in that case;
            // without a series name each pass may build it again.
            bool ppdPackageCreated;

            foreach (string langName in languagesLst)
            {
                SelectedLanguagetemp = langName;
                ppdPackageCreated = false;

                // Cancellation is checked before each language, before each architecture and again
                // around the build.
                if (IsCancelled)
                    break;

                // A No-to-all answer from an earlier pass stops the remaining languages and leaves
                // the failure message in place.
                if (EnumConfirmationType.NotoAll == OverWriteConfirmationType)
                {
                    CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                    break;
                }
                foreach (string archName in archLst)
                {
                    if (IsCancelled)
                        break;

                    //Clean all information befor update Printer Driver information in EXE Inno script 
                    DrvModuleName = SelectedModule;
                    // Undoes any narrowing done in the previous architecture pass, so probing
                    // below always starts from the original root.
                    rootDirPath = tempRootDirPath;
                    SelectedLanguage = langName;
                    SelectedArchitecture = archName;
                    tempSelectedArchitecture = archName;
                    // Set again for each pass and read after the main EXE is built to decide
                    // whether a separate PPD package follows. packageCreated is cleared so that no
                    // earlier pass's build counts as this pass's success.
                    ppdFolderFound = false;
                    packageCreated = false;
                    // Clearing both sections first keeps languages and files of the previous pass
                    // out of this pass's installer.
                    CleanInformationInScript(CCommonConstants.secLanguages);
                    //Update Language in inno script
                    UpdateLanguageSectionInScript(CCommonConstants.secLanguages, langName);
                    CleanInformationInScript(CCommonConstants.secFiles);
                    
                    // Probe order matters: a module_language folder only renames the module and
                    // leaves the root as is, while language_arch or module_arch moves the root
                    // into that folder. For example, with module "Mod" and language "English", an
                    // existing root\Mod_English makes DrvModuleName "Mod_English".
                    if (Directory.Exists(rootDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName + CCommonConstants.underScore_Symbole + langName))
                    {
                        DrvModuleName = DrvModuleName + CCommonConstants.underScore_Symbole + langName;
                    }
                    else if (Directory.Exists(rootDirPath + System.IO.Path.DirectorySeparatorChar + SelectedLanguage + CCommonConstants.underScore_Symbole + archName))
                    {
                        rootDirPath = rootDirPath + System.IO.Path.DirectorySeparatorChar + SelectedLanguage + CCommonConstants.underScore_Symbole + archName;
                    }
                    else if (Directory.Exists(rootDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName + CCommonConstants.underScore_Symbole + archName))
                    {
                        rootDirPath = rootDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName + CCommonConstants.underScore_Symbole + archName;
                    }

                    // Taken after probing, so it names the narrowed folder when one was chosen.
                    rootDirName = rootDirPath.Split(Path.DirectorySeparatorChar).Last();
                    if (Directory.GetFiles(rootDirPath).Count() != 0)
                    {
                        // Update required information for Files Section in Script for RootDir 
                        UpdateRootFilesSectionInScript(CCommonConstants.secFiles, rootDirPath);
                    }

                    if (Directory.Exists(rootDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName))
                    {
                        // Files lying directly in the module folder are added as they are;
                        // otherwise the files come from its architecture subfolder.
                        if (Directory.GetFiles(rootDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName).Count() != 0)
                        {
                            // Update required information for Files Section in Script for Module/DrvModuleName
                            UpdateRootFilesSectionInScript(CCommonConstants.secFiles, rootDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName);
                        }
                        else
                        {
                            // Update required information for Files Section in Script for Module/DrvModuleName/Archname
                            UpdateFilesSectionInScript(CCommonConstants.secFiles, rootDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName, SelectedArchitecture);
                        }

                        //Update required information for Files Section in Script for Module/DrvModuleName/Language
                        UpdateLanguageFilesInScript(CCommonConstants.secFiles, rootDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName, langName, SelectedArchitecture);
                        // Common files are later looked up under the module folder.
                        tempRootFolderPath = rootDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName;
                    }
                    else if(Directory.Exists(rootDirPath))
                    {
                        // Without a module folder, a language subfolder of the root is used if
                        // present; otherwise UpdateFilesForBM adds the files for the language and
                        // architecture from the root.
                        if (Directory.Exists(rootDirPath + System.IO.Path.DirectorySeparatorChar + langName))
                        {
                            //Update required information for Files Section in Script for root/Language
                            UpdateLanguageFilesInScript(CCommonConstants.secFiles, rootDirPath, langName, SelectedArchitecture);
                            tempRootFolderPath = rootDirPath;
                        }
                        else
                        {
                            tempRootFolderPath = rootDirPath;
                            UpdateFilesForBM(tempRootFolderPath, SelectedArchitecture, langName);
                        }
                    }

                    //Add files from /Tool folder in Inno script
                    UpdateToolFolderandFiles(rootDirPath);

                    //Add files from /Common folder in Inno script
                    UpdateCommonFolders(tempRootFolderPath);

                    // Looks for the executable using the full given name, then the name without
                    // its folder, at the root and then in the module folder; the first hit sets
                    // appDirPath. With no hit, nothing is run after the install.
                    appDirPath = string.Empty;
                    if (File.Exists(rootDirPath + System.IO.Path.DirectorySeparatorChar + exeFileName))
                    {
                        // The install-side path joins appDestDirPath and the full given name with
                        // a backslash, so any folder part of exeFileName is kept.
                        appDirPath = appDestDirPath + CCommonConstants.strBackSlash + exeFileName;
                    }
                    else if (File.Exists(rootDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName + System.IO.Path.DirectorySeparatorChar + exeFileName))
                    {
                        appDirPath = appDestDirPath + CCommonConstants.strBackSlash + exeFileName;
                    }
                    else if (File.Exists(rootDirPath + System.IO.Path.DirectorySeparatorChar + EXEFileName))
                    {
                        // Fallback to the short name when the full relative name was not found.
                        appDirPath = appDestDirPath + CCommonConstants.strBackSlash + EXEFileName;
                    }
                    else if (File.Exists(rootDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName + System.IO.Path.DirectorySeparatorChar + EXEFileName))
                    {
                        appDirPath = appDestDirPath + CCommonConstants.strBackSlash + EXEFileName;
                    }
                               

                    //Upate run section in inno script for final installer
                    UpdateRunSectionInScript();

                    if (Directory.Exists(rootDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName))
                    {
                        // appPath is relative and starts with a backslash; it locates emulation
                        // files, the architecture check and the PPD folder under rootDirPath.
                        appPath = CCommonConstants.strBackSlash + DrvModuleName + CCommonConstants.strBackSlash + langName;
                    }
                    else
                    {
                        appPath = CCommonConstants.strBackSlash + langName;
                    }

                    //Update emulation files information in script
                    UpdateEmulationFilesInInnoScript(rootDirPath + appPath, SelectedArchitecture);

                    //Check the Installer architecture for Emulation driver installation
                    CheckSystemArchNameForPackage(rootDirPath + appPath);

                    //Update required information in script for package 
                    AddPackageInformationInScript(pkgname, seriesname, langName, SelectedArchitecture);

                    //Update required information in script for Language 
                    AddLanguageID(langName);

                    //Update required information in script for applcation 
                    AddRootDirPathInScript(appDirPath);

                    //Update required information in script for command argument 
                    AddParametersInScript(CmdArg);

                    //Update EXE properties in script 
                    UpdateEXEProperties(pkgname, seriesname, singlePkg, cmpnyName, UnzipPath, destinationPath, langName);

                    CLogger.ReportToLogFile("Creating " + langName + " EXE package...");
                    if (IsCancelled)
                        break;
                    // The existing-file check runs only while no Yes-to-all answer stands; the
                    // answer is then read from OverWriteConfirmationType.
                    if (EnumConfirmationType.YestoAll != OverWriteConfirmationType)
                    {
                        IsEXEfileExist();
                    }
                    if (EnumConfirmationType.No == OverWriteConfirmationType)
                    {
                        // Resetting to None makes the next pass ask again. The pass is skipped
                        // unless a PPD folder was found, in which case the PPD build below still
                        // gets its chance.
                        OverWriteConfirmationType = EnumConfirmationType.None;
                        CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                        CLogger.ReportToLogFile(SelectedLanguage + " package creation cancelled by the user.");
                        if (!ppdFolderFound)
                            continue;
                    }
                    else if (EnumConfirmationType.NotoAll == OverWriteConfirmationType)
                    {
                        // Leaves the architecture loop; the No-to-all check at the top of the
                        // language loop then ends the whole run.
                        CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                        CLogger.ReportToLogFile("Package creation cancelled by the user.");
                        break;
                    }
                    else
                    {
                        CreateEXE();
                        // packageCreated was cleared at the start of the pass, so success here
                        // reflects this CreateEXE only.
                        if (packageCreated)
                        {
                            CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelSuccessMessage;
                        }
                        if (IsCancelled)
                            break;
                    }

                    // Reuses the script with the Files section cleared and only the PPD folder
                    // under rootDirPath plus appPath added, then sets package data, default
                    // directory, run section, icon and output folder before building.
                    if (ppdFolderFound && !ppdPackageCreated)
                    {
                        //Update required information in script for PPD 
                        CleanInformationInScript(CCommonConstants.secFiles);
                        UpdatePPDFilesInScript(rootDirPath + appPath + System.IO.Path.DirectorySeparatorChar + CCommonConstants.dirPPD);
                        AddPpdPackageInformationInScript(pkgname, seriesname, langName, SelectedArchitecture);
                        UpdateDefaultDirNameInScript(CCommonConstants.secSetup, CCommonConstants.keyDefaultDirName, UnzipPath);
                        UpdateRunSectionInScript();
                        //Update the icon file in the script
                        UpdateIconFileInScript(CCommonConstants.secSetup, CCommonConstants.keySetupIconFile);

                        //Ceneate output folder and update other information in script for .exe generation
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
                            // Skips the success check below, so this pass is reported as
                            // cancelled.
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
                            // Only with a series name is the PPD package marked as built for this
                            // language.
                            if (string.Empty != seriesname)
                            {
                                ppdPackageCreated = true;
                            }
                        }
                    }
                    // Reports success when the main EXE of this pass was built.
                    if (packageCreated)
                    {
                        CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelSuccessMessage;
                        CLogger.ReportToLogFile("Created " + langName + " EXE PPD package successfully...");
                    }
                }
            }
            // Cleared on exit so the next call asks about overwrites afresh.
            OverWriteConfirmationType = EnumConfirmationType.None;
        }
    }
}
