/*
 * Writes Inno Setup script entries for a driver package and builds one EXE for each requested
 * architecture. For each architecture pass, UpdatePackageInformationInInnoScript resolves the
 * source folder and adds root files through AddRootFilesinFilesSection. It then walks subfolders
 * with RecursiveAddingFolderFiles, which emits folder entries through
 * UpdateFolderFilesSectionInScript, and goes on to the setup, language, run and property steps,
 * the overwrite question and the EXE build. Each of the two insert methods here reads the whole
 * script file, edits it in memory and writes it back, so entries land in call order. The fields
 * appDirPath, tempRootDirPath and setupFilesAdded carry the current DestDir, the base for relative
 * paths and the setup.exe flag between these methods, and appDirPath must be set before each
 * root-file insert.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace InstallerBuildTool
{
    class CCommonEXEPackage : CEXEPackage
    {
        string tempAppPath = string.Empty;
        /// <summary>
        /// Folder that the walk cuts from each subfolder path to form its DestDir. It is set once
        /// per pass after the source folder is resolved, and it has no trailing separator.
        /// </summary>
        string tempRootDirPath = string.Empty;
        /// <summary>
        /// Path of the walked folder relative to tempRootDirPath, such as Drv\x64, used as the
        /// DestDir below {app}.
        /// </summary>
        string appDestPath = string.Empty;

        /// <summary>
        /// Runs one pass per architecture. A cancel seen at entry returns without touching the
        /// confirmation type. A cancel inside the loop breaks out, and the type is still reset to
        /// None after the loop.
        /// </summary>
        public override void UpdatePackageInformationInInnoScript(string rootDirPath, string DrvModuleName, string ArchName, string pkgname, string seriesname, bool singlePkg, List<string> languagesLst, string cmpnyName, string UnzipPath, string destinationPath, string exeFileName, string cmdArgument)
        {
            if (IsCancelled)
            {
                return;
            }

            // EnglishA is the default and is replaced only when exactly one language is passed.
            // With two or more languages the pass uses EnglishA and SelectedLanguagetemp is empty,
            // and with none the list is never indexed.
            SelectedLanguage = "EnglishA";
            string tempdir = string.Empty;
            string szCompDrvModuleName = string.Empty;
            
            #region Assigning the EXE and module name

            // Keeps only the last path segment, so "Tools\run.exe" gives "run.exe". The full
            // exeFileName is still tried first when the program to run is chosen below.
            EXEFileName = exeFileName.Split(Path.DirectorySeparatorChar).Last();
            CmdArg = cmdArgument;
            tempdir = rootDirPath;

            #endregion

            #region Selecting the language from the folder name.

            if (1 == languagesLst.Count)
            {
                SelectedLanguagetemp = languagesLst[0];
                SelectedLanguage = languagesLst[0];
            }
            else
            {
                SelectedLanguagetemp = string.Empty;
            }

            #endregion

            List<string> architectures = new List<string>();

            // The combined choice becomes two passes, 32 bit then 64 bit, and clears IsSingleArch.
            // Any other value gives one pass with that value as is.
            if (ArchName == CCommonConstants.str32bitand64bit)
            {
                architectures.Add(CCommonConstants.strArch32bit);
                architectures.Add(CCommonConstants.strArch64bit);
                IsSingleArch = false;
            }
            else
            {
                architectures.Add(ArchName);
            }

            // The button manager module is built from the utility folder, so the name is swapped
            // before any folder lookup.
            if (CCommonConstants.strBtnManager == DrvModuleName)
            {
                DrvModuleName = CCommonConstants.strUtility;
            }
            
            szCompDrvModuleName = DrvModuleName;

            foreach (string s in architectures)
            {
                if (IsCancelled)
                {
                    break;
                }
                
                // Each pass may append a subfolder to rootDirPath, so it is restored from the
                // caller's value before the next architecture looks for its own folder.
                rootDirPath = tempdir;
                
                tempSelectedArchitecture = s;
                SelectedArchitecture = s;

                #region Function calls
              
                // Cleaning the Languages and Files sections happens at the top of every pass,
                // ahead of every insert into them below.
                CleanInformationInScript(CCommonConstants.secLanguages);

                //function to add the languages to the Languages section
                UpdateLanguageSectionInScript(CCommonConstants.secLanguages, SelectedLanguage);

                //To clean the Information inside the script
                CleanInformationInScript(CCommonConstants.secFiles);

                //check for the folders if found then addapend folder path to current folder path.
                if (Directory.Exists(rootDirPath + "\\" + szCompDrvModuleName.Replace("/", "") + "_" + s))
                {
                    // Source folder choice: first <module>_<arch> with any slashes dropped from
                    // the module name, so module "A/B" on pass s looks for "AB_" plus s. Next
                    // comes <language>_<arch>, and otherwise the given root is used as is.
                    rootDirPath = rootDirPath + "\\" + szCompDrvModuleName.Replace("/", "") + "_" + s;
                    
                }
                else if (Directory.Exists(Path.Combine(rootDirPath, SelectedLanguage + "_" + s)))
                {
                    //To append language name to source path
                    rootDirPath = Path.Combine(rootDirPath, SelectedLanguage + "_" + s);
                }

                // Last segment of the resolved folder, compared with the module name next to tell
                // a module folder from a package root.
                rootDirName = rootDirPath.Split(Path.DirectorySeparatorChar).Last();

                //for filling the data under the [Files] sessions.
                if (CCommonConstants.strPrnScanner != DrvModuleName)
                {
                    if (DrvModuleName != rootDirName)
                    {
                        // Outside the printer-scanner flow, a resolved folder whose name differs
                        // from the module is a package root, so its own top-level files go into
                        // Files.
                        UpdateRootFilesSectionInScript(CCommonConstants.secFiles, rootDirPath); //Updating the Printer only folder root files
                    }
                    else
                    {
                        // The resolved folder is the module folder itself. Stepping up to its
                        // parent lets the rootDirPath\module check below find it again.
                        rootDirPath = Path.GetDirectoryName(rootDirPath);
                    }
                }

                // Must be set after rootDirPath is final and before any walk. Every walked folder
                // lies below it, which the Substring calls in the walk rely on.
                tempRootDirPath = rootDirPath;

                //copy Help and Tools folder
                UpdateToolFolderandFiles(rootDirPath);

                if (IsCancelled)
                {
                    break;
                }

                #endregion

                // Three layouts are handled: a module subfolder, a printer-scanner root, or
                // anything else, which is walked whole from rootDirPath.
                if (Directory.Exists(rootDirPath + "\\" + DrvModuleName))
                {
                    // The module's root files go under {app}\<module> only when the folder has
                    // files. setupFilesAdded then stops the walk from also adding a subfolder that holds a
                    // setup.exe.
                    if (Directory.GetFiles(rootDirPath + "\\" + DrvModuleName).Count() != 0)
                    {
                        //Check if setup for root folder will be copied or not.
                        appDirPath = @"{app}\" + DrvModuleName;                        
                        AddRootFilesinFilesSection(rootDirPath + "\\" + DrvModuleName, CCommonConstants.secFiles);
                        setupFilesAdded = true;
                    }
                    // Walks the module's subfolders. Their DestDir paths are relative to
                    // tempRootDirPath, so they start with the module name.
                    RecursiveAddingFolderFiles(rootDirPath + "\\" + DrvModuleName);
                    
                }
                else if (CCommonConstants.strPrnScanner == DrvModuleName)
                {
                    // With both Printer and Scanner folders present, the root's own files go to
                    // {app} and each folder is walked separately. Otherwise the root files go to
                    // {app} and the whole root is walked.
                    if (Directory.Exists(rootDirPath + "\\" + CCommonConstants.strPrinter) && Directory.Exists(rootDirPath + "\\" + CCommonConstants.strScanner))
                    {
                        //Adding Root Files and then Printer and Scanner for Printer scanner flow
                        appDirPath = @"{app}";
                        AddRootFilesinFilesSection(rootDirPath, CCommonConstants.secFiles);

                        appDirPath = @"{app}\" + CCommonConstants.strPrinter;
                        RecursiveAddingFolderFiles(rootDirPath + "\\" + CCommonConstants.strPrinter);

                        appDirPath = @"{app}\" + CCommonConstants.strScanner;
                        RecursiveAddingFolderFiles(rootDirPath + "\\" + CCommonConstants.strScanner);
                    }
                    else
                    {
                        //Adding common root files for printer scanner level Root folder
                        appDirPath = @"{app}";
                        AddRootFilesinFilesSection(rootDirPath, CCommonConstants.secFiles);
                        RecursiveAddingFolderFiles(rootDirPath);
                    }

                }
                else
                {
                    RecursiveAddingFolderFiles(rootDirPath);
                }

                CheckSystemArchNameForPackage(rootDirPath);

                //for filling the data under the [Setup] sessions.
                AddPackageInformationInScript(pkgname, seriesname, SelectedLanguagetemp, SelectedArchitecture);

                AddLanguageID(SelectedLanguage);

                //To pass the correct exe/setup file path.
                if (File.Exists(rootDirPath + "\\" + exeFileName))
                {
                    // appDirPath is reused to carry the installed path of the program to run. The
                    // full exeFileName is tried at the root, then under the module folder, then
                    // the bare EXEFileName at both places, and the first file that exists wins.
                    // When none exists, appDirPath keeps the value the file steps left in it.
                    appDirPath = szApp + "\\" + exeFileName;
                }
                else if (File.Exists(rootDirPath + "\\" + DrvModuleName + "\\" + exeFileName))
                {
                    appDirPath = szApp + "\\" + DrvModuleName + "\\" + exeFileName;
                }
                else if (File.Exists(rootDirPath + "\\" + EXEFileName))
                {
                    appDirPath = szApp + "\\" + EXEFileName;
                }
                else if (File.Exists(rootDirPath + "\\" + DrvModuleName + "\\" + EXEFileName))
                {
                    appDirPath = szApp + "\\" + DrvModuleName + "\\" + EXEFileName;
                }

                AddRootDirPathInScript(appDirPath);

                AddParametersInScript(CmdArg);

                ppdFolderFound = false;

                UpdateRunSectionInScript();

                //To initialize the parameters in Inno script.
                UpdateEXEProperties(pkgname, seriesname, singlePkg, cmpnyName, UnzipPath, destinationPath, SelectedLanguage);

                CLogger.ReportToLogFile("Creating " + SelectedLanguage + " EXE package...");
                
                if (IsCancelled)
                {
                    break;
                }

                //for deleting EXE file if already exist.
                if (EnumConfirmationType.YestoAll != OverWriteConfirmationType)
                {
                    // The existence check is skipped once OverWriteConfirmationType is YestoAll,
                    // so later passes go straight to the build.
                    IsEXEfileExist();
                }                
                
                if (EnumConfirmationType.No == OverWriteConfirmationType)
                {
                    // A plain no skips only this architecture. The type goes back to None so the
                    // next pass checks again, and the failure status is set.
                    OverWriteConfirmationType = EnumConfirmationType.None;
                    CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + '\n' + CCommonConstants.strLabelPackageFailure;
                    CLogger.ReportToLogFile(SelectedLanguage + " package creation cancelled by the user.");
                }
                else if (EnumConfirmationType.NotoAll == OverWriteConfirmationType)
                {
                    // No to all sets the failure status and stops every remaining pass.
                    CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + '\n' + CCommonConstants.strLabelPackageFailure;
                    CLogger.ReportToLogFile("Package creation cancelled by the user.");
                    break;
                }
                else
                {
                    // Any other confirmation value builds the EXE. The status shows success only
                    // when packageCreated is set and otherwise keeps its earlier value.
                    CreateEXE(); //To create EXE file
                    
                    if (packageCreated)
                    {
                        CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelSuccessMessage;
                    }
                }
            }
            
            // Reset after the loop so a yes-to-all or no-to-all answer does not carry into the
            // next build.
            OverWriteConfirmationType = EnumConfirmationType.None;
        }
        
        /// <summary>
        /// Recursively adding the Files & folders in [Files] section.
        /// </summary>
        private void RecursiveAddingFolderFiles(string dirPath)
        {
            // Visits only the immediate subfolders of dirPath and recurses into each kept one, so
            // files sitting directly in dirPath are not added here. Callers add those separately
            // when needed.
            DirectoryInfo directory = new DirectoryInfo(dirPath);
            DirectoryInfo[] subDirectory = directory.GetDirectories();

            foreach (DirectoryInfo dir in subDirectory)
            {
                string[] files = Directory.GetFiles(dir.FullName);

                // Relative path below tempRootDirPath. With tempRootDirPath "C:\r" (length 4) and
                // folder "C:\r\Drv\x64" (length 12), it takes 7 characters from index 5, giving
                // "Drv\x64".
                appDestPath = dir.FullName.Substring(tempRootDirPath.Length + 1, dir.FullName.Length - (tempRootDirPath.Length + 1));

                // Until a folder holding a file named exactly setup.exe (case-sensitive) is found,
                // each folder's files are checked. The first match adds that folder's top-level
                // files one by one with DestDir {app}\<relative path>, and the flag ends the
                // search for later folders. If the module folder's root files were added earlier,
                // this search never runs.
                if (!setupFilesAdded)
                {
                     foreach (string filename in files)
                     {
                        string filenametemp = System.IO.Path.GetFileName(filename);
                        if (filenametemp == "setup.exe")
                        {
                             appDirPath = @"{app}\" + appDestPath;
                            AddRootFilesinFilesSection(dir.FullName, CCommonConstants.secFiles);
                            setupFilesAdded = true;                            
                         }
                     }
                     if (setupFilesAdded && tempRootDirPath == dir.FullName)
                     {
                         return;
                     }
                 }

                // A folder meant for the opposite architecture is left out with its subfolders; a 64
                // bit pass takes a PPD folder's 32 bit files below
                bool bOtherArch = CCommonConstants.IsOtherArchitectureFolder(dir.Name, SelectedArchitecture);

                // A folder with no files of its own gets no Source line, but it is still walked
                // into below if its architecture fits.
                if (files.Count() != 0)
                {
                    // Parent folder path, used to spot a folder lying directly under a PPD folder.
                    string pName = System.IO.Directory.GetParent(dir.FullName).ToString();
                         //Skip folders meant for the opposite architecture
                         if (CCommonConstants.strArch32bit == (SelectedArchitecture))
                         {
                             // On 32 and 64 bit passes, folders flagged for the other architecture
                             // get no entry. On the combined or any other architecture value,
                             // every folder with files is added.
                             if (!bOtherArch)
                             {
                                 UpdateFolderFilesSectionInScript(CCommonConstants.secFiles, dir.FullName, SelectedArchitecture, appDestPath);
                             }
                         }
                         //Skip folders meant for the opposite architecture
                       else if (CCommonConstants.strArch64bit == (SelectedArchitecture))
                         {
                             if (!bOtherArch)
                             {
                                 UpdateFolderFilesSectionInScript(CCommonConstants.secFiles, dir.FullName, SelectedArchitecture, appDestPath);
                             }
                             // Use the 32 bit files of a PPD folder that has no 64 bit folder
                             else if (CCommonConstants.dirPPD == pName.Split(Path.DirectorySeparatorChar).Last() && 
                                     !Directory.Exists(pName + @"\" + SelectedArchitecture))
                             {
                                     // Reached only on a 64 bit pass for a flagged folder whose
                                     // parent is named PPD and has no 64 bit subfolder, and the
                                     // three 32 bit style siblings are tried in order. The flagged
                                     // folder's files are listed with the 32 bit name in DestDir
                                     // replaced by the matching 64 bit name, so "PPD\<32>"
                                     // installs as "PPD\<64>". Replace swaps every match in the
                                     // relative path, not only the last segment.
                                     if (Directory.Exists(pName + @"\" + CCommonConstants.strArch32bit))
                                     {
                                         appDestPath = dir.FullName.Substring(tempRootDirPath.Length + 1, dir.FullName.Length - (tempRootDirPath.Length + 1));
                                         appDestPath = appDestPath.Replace(CCommonConstants.strArch32bit, CCommonConstants.strArch64bit);
                                         UpdateFolderFilesSectionInScript(CCommonConstants.secFiles, dir.FullName, CCommonConstants.strArch32bit, appDestPath);
                                     }
                                     else if (Directory.Exists(pName + @"\" + CCommonConstants.strArch2kXPVista))
                                     {
                                         //Win 7 x64
                                         appDestPath = dir.FullName.Substring(tempRootDirPath.Length + 1, dir.FullName.Length - (tempRootDirPath.Length + 1));
                                         appDestPath = appDestPath.Replace(CCommonConstants.strArch2kXPVista, CCommonConstants.strArchXPVistax64);
                                         UpdateFolderFilesSectionInScript(CCommonConstants.secFiles, dir.FullName, CCommonConstants.strArch2kXPVista, appDestPath);
                                     }
                                     else if (Directory.Exists(pName + @"\" + CCommonConstants.strArchVista32))
                                     {
                                         // Win Vista x64
                                         appDestPath = dir.FullName.Substring(tempRootDirPath.Length + 1, dir.FullName.Length - (tempRootDirPath.Length + 1));
                                         appDestPath = appDestPath.Replace(CCommonConstants.strArchVista32, CCommonConstants.strArchVista64);
                                         UpdateFolderFilesSectionInScript(CCommonConstants.secFiles, dir.FullName, CCommonConstants.strArchVista32, appDestPath);
                                     }
                             }
                         }
                    else if (CCommonConstants.str32bit64bit == SelectedArchitecture)
                    {                      
                        UpdateFolderFilesSectionInScript(CCommonConstants.secFiles, dir.FullName, SelectedArchitecture, appDestPath);
                    }
                    else
                    {                        
                        UpdateFolderFilesSectionInScript(CCommonConstants.secFiles, dir.FullName, SelectedArchitecture, appDestPath);
                    }
                }

                // Flagged folders are not descended into, so their subfolders never get entries.
                if (!bOtherArch)
                {
                    RecursiveAddingFolderFiles(dir.FullName);
                }
            }
        }
        
        /// <summary>
        /// Updating files sections in Inno script.
        /// </summary>
        private void UpdateFolderFilesSectionInScript(string sectionName, string driverPath, string architecture, string destAppPath)
        {
            StringBuilder strAppend = new StringBuilder();
            string[] lines = File.ReadAllLines(GetInnoSetupBuildScriptPath());
            List<string> linesList = lines.ToList();

            // One wildcard entry copies every file directly in driverPath to {app}\<destAppPath>\.
            // Subfolders need their own entries.
            string srcLine = "Source: \"" + driverPath + "\\*.*\"; DestDir: \"{app}\\" + destAppPath + "\\\"; Flags: ignoreversion;";
            // AppendLine leaves a line break inside the stored entry, so each written entry is
            // followed by a blank line in the file.
            strAppend.AppendLine(srcLine);

            if (linesList.Count == 0)
            {
                linesList = lines.ToList();
            }

            // Scans the unmodified lines for the header. A cancel stops the scan, but the file is
            // still written back.
            for (int i = 0; i < lines.Count(); i++)
            {
                if (IsCancelled)
                {
                    break;
                }

                // The whole script is read and written on every call, once per folder with files.
                // Each new entry goes straight under the header, so the folder added last appears
                // first. RemoveAll clears blank lines across the whole script, not just this
                // section.
                if (lines[i] == "[" + sectionName + "]")
                {
                    // Blank lines are removed before the insert, so the header is looked up again
                    // in the shortened list.
                    linesList.RemoveAll(string.IsNullOrWhiteSpace);
                    linesList.Insert(linesList.IndexOf(lines[i]) + 1, strAppend.ToString());
                }
            } 

            // Written back as UTF-8 over the same script path the lines were read from.
            File.WriteAllLines(GetInnoSetupBuildScriptPath(), linesList, Encoding.UTF8);
        }

        /// <summary>
        /// Adds one Source line per file directly in driverPath, with DestDir taken from appDirPath
        /// as it stands, so the caller sets appDirPath first. Subfolders are not visited.
        /// </summary>
        private void AddRootFilesinFilesSection(string driverPath, string sectionName)
        {
            StringBuilder strAppend = new StringBuilder();
            List<string> filenamestemp = new List<string>();
            filenamestemp = Directory.GetFiles(driverPath).ToList<string>();

            string[] lines = File.ReadAllLines(GetInnoSetupBuildScriptPath());
            List<string> linesList = lines.ToList();
            string filename;

            if (filenamestemp.Count() != 0)
            {
                for (int i = 0; i < filenamestemp.Count(); i++)
                {
                    filename = Path.GetFileName(filenamestemp[i]);
                    // The .sii filter depends on the pass. The 64 bit family drops the six named
                    // 32 bit files, the 32 bit family drops the three named 64 bit ones, and the
                    // combined choice keeps all. Any other architecture value adds no line, and
                    // names are compared exactly, including case.
                    if (SelectedArchitecture == CCommonConstants.strArch64bit || SelectedArchitecture == CCommonConstants.strArchXPVistax64 || SelectedArchitecture == CCommonConstants.strArchVista64)
                    {
                        //Condition to avoid copying the SII 32bit files for 64 bit architecture
                        if (!filename.Equals("vista.sii") &&
                            !filename.Equals("win2k.sii") &&
                            !filename.Equals("winxp.sii") &&
                            !filename.Equals("win7.sii") &&
                            !filename.Equals("2003svr.sii") &&
                            !filename.Equals("2008svr.sii"))
                        {
                            // Unlike the folder entry, DestDir here is written unquoted from
                            // appDirPath.
                            string srcLine = "Source: \"" + driverPath + "\\" + filename + "\"; DestDir: " + appDirPath + "; Flags: ignoreversion;";
                            strAppend.AppendLine(srcLine);
                        }
                    }
                    else if (SelectedArchitecture == CCommonConstants.strArch32bit || SelectedArchitecture == CCommonConstants.strArch2kXPVista || SelectedArchitecture == CCommonConstants.strArchVista32)
                    {
                        //Condition to avoid copying the SII 64bit files for 32 bit architecture
                        if (!filename.Equals("vista64.sii") &&
                            !filename.Equals("win7x64.sii") &&
                            !filename.Equals("xpx64.sii"))
                        {
                            string srcLine = "Source: \"" + driverPath + "\\" + filename + "\"; DestDir: " + appDirPath + "; Flags: ignoreversion;";
                            strAppend.AppendLine(srcLine);
                        }
                    }
                    else if (SelectedArchitecture == CCommonConstants.str32bit64bit)
                    {
                        //No condition as all files are taken for 32_64 bit architecture
                        string srcLine = "Source: \"" + driverPath + "\\" + filename + "\"; DestDir: " + appDirPath + "; Flags: ignoreversion;";
                        strAppend.AppendLine(srcLine);
                    }
                }
            }    

	        if (linesList.Count == 0)
            {
                linesList = lines.ToList();
            }

            
            for (int i = 0; i < lines.Count(); i++)
            {
                if (IsCancelled)
                {
                    break;
                }

                if (lines[i] == "[" + sectionName + "]")
                {
                    // Inserts at the header's index in the unmodified list, so all of this call's
                    // lines land together under it as one string. With no files the string is
                    // empty, and an empty line is inserted.
                    linesList.Insert(i + 1, strAppend.ToString());
                }
            }
            File.WriteAllLines(GetInnoSetupBuildScriptPath(), linesList, Encoding.UTF8);
        }
        
    }
}
