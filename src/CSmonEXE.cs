/*
 * Builds one Inno Setup EXE per selected language for a single architecture from a status monitor
 * driver tree. For each language it picks a driver folder, then the module subfolder inside it
 * when present, and refills the script's Files and Languages sections from that folder. A Setupdir
 * layout adds every language folder found there by editing the script file directly, while other
 * layouts add only the current language's files. The package name comes from the language and the
 * count of language folders, and the overwrite answer in OverWriteConfirmationType then decides
 * whether CreateEXE runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace InstallerBuildTool
{
    /// <summary>
    /// This class creates the EXE package for status monitor drivers
    /// </summary>
    class CSmonEXE : CEXEPackage
    {
        #region "Member Variables"
        /// <summary>
        /// Number of subfolders found under Setupdir or under the root folder; it becomes part of
        /// the package name.
        /// </summary>
        private int LangCount;
        /// <summary>
        /// Folder the files are taken from: the module subfolder of the driver folder if present,
        /// else the driver folder itself.
        /// </summary>
        private string tempRootFolderPath = string.Empty;
        #endregion "Member Variables"

        #region "public Functions"

        /// <summary>
        /// Updates the Inno Setup script for every selected language and creates the EXE packages
        /// </summary>
        public override void UpdatePackageInformationInInnoScript(string rootDirPath, string DrvModuleName, string ArchName, string pkgname, string seriesname, bool singlePkg, List<string> languagesLst, string cmpnyName, string UnzipPath, string destinationPath, string exeFileName, string cmdArgument)
        {
            string strDriverPath = string.Empty;
            EXEFileName = exeFileName.Split(new char[] { Path.DirectorySeparatorChar }).Last();
            CmdArg = cmdArgument;
            SelectedArchitecture = ArchName;
            SelectedModule = DrvModuleName;
            DriverModuleName = DrvModuleName;

            foreach (string strLanguage in languagesLst)
            {
                SelectedLanguagetemp = strLanguage;
                // Restored from rootDirPath for each language, since it is narrowed below.
                strDriverPath = rootDirPath;
                SelectedLanguage = strLanguage;
                if (1 == languagesLst.Count)
                {
                    SelectedLanguage = languagesLst[0];
                }

                CleanInformationInScript(CCommonConstants.secFiles);

                // For example language "English" and arch "x64" give "root\\English_x64", else
                // "root\\Smon_x64" for a module "Smon", else the root is kept.
                if (Directory.Exists(strDriverPath + "\\" + strLanguage + "_" + ArchName))
                {
                    strDriverPath = strDriverPath + "\\" + strLanguage + "_" + ArchName;
                }
                else if (Directory.Exists(strDriverPath + "\\" + DrvModuleName + "_" + ArchName))
                {
                    strDriverPath = strDriverPath + "\\" + DrvModuleName + "_" + ArchName;
                }

                if (Directory.Exists(strDriverPath + "\\" + DrvModuleName))
                {
                    tempRootFolderPath = strDriverPath + "\\" + DrvModuleName;
                }
                else
                {
                    tempRootFolderPath = strDriverPath;
                }

                UpdateRootFilesSectionInScript(CCommonConstants.secFiles, tempRootFolderPath);
                CleanInformationInScript(CCommonConstants.secLanguages);
                UpdateLanguageSectionInScript(CCommonConstants.secLanguages, SelectedLanguage);
                UpdateToolFolderandFiles(strDriverPath);
                UpdateCommonFolders(tempRootFolderPath);

                // Every language folder under Setupdir is added, not just the current one;
                // Setupdir holding "en" and "fr" gives LangCount 2 and two Files entries.
                if (Directory.Exists(tempRootFolderPath + "\\Setupdir"))
                {
                    string strSetupDir = tempRootFolderPath + "\\Setupdir";
                    UpdateFilesSectionInScript(CCommonConstants.secFiles, strSetupDir, ArchName);
                    string[] arrLanguageDirs = Directory.GetDirectories(strSetupDir);
                    LangCount = arrLanguageDirs.Count();
                    foreach (string strLanguageDir in arrLanguageDirs)
                    {
                        if (IsCancelled)
                        {
                            break;
                        }
                        UpdateSmonFilesSectionInScript(CCommonConstants.secFiles, strSetupDir, strLanguageDir.Split(new char[] { Path.DirectorySeparatorChar }).Last(), ArchName);
                    }
                }
                else
                {
                    // Subfolders are matched to the language by a case-insensitive full-path
                    // compare; each subfolder that does not match calls UpdateFilesForBM with the
                    // original root, so it may run several times.
                    string[] arrSubDirs = Directory.GetDirectories(tempRootFolderPath);
                    LangCount = arrSubDirs.Count();
                    foreach (string strSubDir in arrSubDirs)
                    {
                        if (string.Compare(strSubDir, Path.Combine(tempRootFolderPath, strLanguage), true) == 0)
                        {
                            UpdateLanguageFilesInScript(CCommonConstants.secFiles, tempRootFolderPath, strLanguage, SelectedArchitecture);
                            UpdateEmulationFilesInInnoScript(tempRootFolderPath + "\\" + SelectedLanguage, SelectedArchitecture);
                        }
                        else
                        {
                            UpdateFilesForBM(rootDirPath, ArchName, strLanguage);
                        }
                    }
                }

                // Name suffix examples: "Japanese" gives "Jpn"; "EnglishA" with LangCount 3 gives
                // "EnglishUS_Euro3"; "German" with 3 gives "German_Euro3".
                if ("Japanese" == SelectedLanguage)
                {
                    AddPackageInformationInScript(pkgname, seriesname, "Jpn", ArchName);
                }
                else if ("EnglishA" == SelectedLanguage)
                {
                    AddPackageInformationInScript(pkgname, seriesname, "EnglishUS_Euro" + LangCount, ArchName);
                }
                else
                {
                    AddPackageInformationInScript(pkgname, seriesname, SelectedLanguage + "_Euro" + LangCount, ArchName);
                }

                // Probes the full given name before the bare one, each at the root and then under
                // the module folder; appDirPath is not cleared here, so when no candidate exists
                // it keeps the value it already had.
                if (File.Exists(tempRootFolderPath + "\\" + exeFileName))
                {
                    appDirPath = szApp + "\\" + exeFileName;
                }
                else if (File.Exists(tempRootFolderPath + "\\" + DrvModuleName + "\\" + exeFileName))
                {
                    appDirPath = szApp + "\\" + DrvModuleName + "\\" + exeFileName;
                }
                else if (File.Exists(tempRootFolderPath + "\\" + EXEFileName))
                {
                    appDirPath = szApp + "\\" + EXEFileName;
                }
                else if (File.Exists(tempRootFolderPath + "\\" + DrvModuleName + "\\" + EXEFileName))
                {
                    appDirPath = szApp + "\\" + DrvModuleName + "\\" + EXEFileName;
                }

                ppdFolderFound = false;
                UpdateRunSectionInScript();
                AddLanguageID(SelectedLanguage);
                AddRootDirPathInScript(appDirPath);
                AddParametersInScript(CmdArg);
                UpdateEXEProperties(pkgname, seriesname, singlePkg, cmpnyName, UnzipPath, destinationPath, strLanguage);
                CLogger.ReportToLogFile("Creating " + DrvModuleName + " EXE package...");

                // Cancel returns at once, so the reset of OverWriteConfirmationType at the end of
                // the method is not reached on this path.
                if (IsCancelled)
                {
                    return;
                }

                if (EnumConfirmationType.YestoAll != OverWriteConfirmationType)
                {
                    IsEXEfileExist();
                }

                // No skips this language only and resets the answer so the next language prompts
                // again.
                if (EnumConfirmationType.No == OverWriteConfirmationType)
                {
                    OverWriteConfirmationType = EnumConfirmationType.None;
                    CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                    CLogger.ReportToLogFile(SelectedLanguage + " package creation cancelled by the user.");
                }
                else
                {
                    if (EnumConfirmationType.NotoAll == OverWriteConfirmationType)
                    {
                        CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                        CLogger.ReportToLogFile("Package creation cancelled by the user.");
                        // NotoAll ends the language loop, and no further packages are built.
                        break;
                    }

                    CreateEXE();
                    if (packageCreated)
                    {
                        CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelSuccessMessage;
                        CLogger.ReportToLogFile("Created " + DrvModuleName + " " + CCommonConstants.strLabelSuccessMessage);
                    }
                }
            }

            OverWriteConfirmationType = EnumConfirmationType.None;
        }

        #endregion "public Functions"

        #region "private Functions"

        /// <summary>
        /// Adds the files of one status monitor language folder to the given section of the script
        /// </summary>
        private void UpdateSmonFilesSectionInScript(string sectionName, string driverPath, string languageName, string architecture)
        {
            StringBuilder sbFileEntries = new StringBuilder();
            // The script is read from disk and written back at the end, so this edit is applied
            // directly to the shared script file.
            string[] arrScriptLines = File.ReadAllLines(GetInnoSetupBuildScriptPath());
            List<string> lstScriptLines = arrScriptLines.ToList();
            // Only files lying directly in the language folder are listed; when there are none, an
            // empty entry is inserted.
            List<string> lstFiles = Directory.GetFiles(driverPath + "\\" + languageName).ToList();

            if (lstFiles.Count() != 0)
            {
                string strLanguagePath = Path.Combine(driverPath, languageName);
                // The destination is the folder path made relative to appRootSourcePath and placed
                // under szApp. The folder path must start with appRootSourcePath plus a separator, or
                // Substring fails. For example, "C:\\t" and "C:\\t\\Setupdir\\en" give szApp +
                // "\\Setupdir\\en".
                string strDestDir = Path.Combine(szApp, strLanguagePath.Substring(appRootSourcePath.Length + 1));
                // One wildcard line covers the whole folder, for example Source
                // "C:\\t\\Setupdir\\en\\*.*" with the DestDir built above and ignoreversion.
                string strEntry = "Source: \"" + driverPath + "\\" + languageName + "\\*.*\"; DestDir: \"" + strDestDir + "\\\"; Flags: ignoreversion;";
                sbFileEntries.AppendLine(strEntry);
            }

            if (lstScriptLines.Count == 0)
            {
                lstScriptLines = arrScriptLines.ToList();
            }

            // Each line equal to the section header gets the entries inserted right after it, at
            // an index taken from the unmodified line array.
            for (int nLine = 0; nLine < arrScriptLines.Count(); nLine++)
            {
                if (arrScriptLines[nLine] == "[" + sectionName + "]")
                {
                    lstScriptLines.Insert(nLine + 1, sbFileEntries.ToString());
                }
            }

            // Writes the edited lines back over the script as UTF-8.
            File.WriteAllLines(GetInnoSetupBuildScriptPath(), lstScriptLines, Encoding.UTF8);
        }

        #endregion "private Functions"
    }
}
