/*
 * Fills the WiX source with directory and file data for a driver package and builds one MSI for
 * each requested architecture. For each pass, UpdatePackageInformationInWix resolves the source
 * folder and adds root and tool files under INSTALLDIR. It then adds the module folder, the
 * Printer and Scanner folders, or the whole root, and RecursiveAddingFolderFiles walks the
 * subfolders. Node names are formed by joining a parent node name with a folder's relative path
 * with the separators dropped. The pass must set szInstallDir, szRootInstallDir,
 * szPrnScnInstallDir and rootDriverDirPath before the walk, which reads them to pick each folder's
 * parent node.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace InstallerBuildTool
{
    class CCommonMSIPackage : CMSIPackage
    {
        /// <summary>
        /// Set on a pass when the printer-scanner module root holds both a Printer and a Scanner
        /// folder. The two are then built as separate trees.
        /// </summary>
        private bool bCheckPrnScn;
        private string szInstallDir = string.Empty;
        /// <summary>
        /// Node name of the Printer or Scanner folder being walked. In the printer-scanner flow,
        /// the walk uses it as the base for every folder below.
        /// </summary>
        private string szPrnScnInstallDir = string.Empty;
        /// <summary>
        /// Node name of the module folder, made of szInstallDir followed by the folder name. It is
        /// empty when the pass found no module folder, which makes the walk fall back to
        /// szInstallDir.
        /// </summary>
        private string szRootInstallDir = string.Empty;

        /// Method to Update Package Information In Wix
        public override void UpdatePackageInformationInWix(string rootDirPath, string DrvModuleName, string ArchName, string pkgname, string seriesname, bool singlePkg, List<string> languagesLst, string cmpnyName, string outputDirPath, string destinationPath, string exeFileName, string cmdArgument)
        {
            CLogger.ReportToLogFile("UpdatePackageInformationInWix is started");
            // Keeps the name as passed, before the button-manager swap below. The walk compares
            // this raw name with the printer-scanner constant.
            SelectedModule = DrvModuleName;
            string initialRootDirPath = string.Empty;
            string szCompDrvModuleName = string.Empty;
            SelectedLanguage = "EnglishA";
            initialRootDirPath = rootDirPath;

            string szDrvModName = string.Empty;
            string parentNode = string.Empty;

            EXEFileName = exeFileName.Split(Path.DirectorySeparatorChar).Last();
            // exeFile keeps the full path as given, while EXEFileName keeps only its last segment.
            exeFile = exeFileName;
            CmdArg = cmdArgument;

            List<string> archLst = new List<string>();
            // The combined choice becomes a 32 bit pass and a 64 bit pass and clears IsSingleArch.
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

            if (CCommonConstants.strBtnManager == DrvModuleName)
            {             
                DrvModuleName = CCommonConstants.strUtility;
            }

            ExeModuleName = DrvModuleName;
            szCompDrvModuleName = DrvModuleName;

            foreach (string tempArchName in archLst)
            {
                if (IsCancelled)
                {
                    break;
                }
                
                // Both paths restart from the caller's root every pass. rootDriverDirPath is the
                // folder the walk measures relative paths from, and it moves as the pass narrows
                // down.
                rootDirPath = initialRootDirPath;
                rootDriverDirPath = rootDirPath;

                tempSelectedArchitecture = tempArchName;

                #region Selecting the language from the folder name.

                // Gives the same outcome on every pass: one language replaces the EnglishA
                // default, while several leave it in place with SelectedLanguagetemp empty.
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

                SelectedArchitecture = tempArchName;
               // Install-directory file data is cleaned at the start of each pass, before any add.
               CleanFilesDataInWxs(CCommonConstants.strINSTALLDIR);
               parentNode = CCommonConstants.strINSTALLDIR;

               szInstallDir = CCommonConstants.strINSTALLDIR;
               // The module and Printer/Scanner folders an earlier pass found are not this pass's
               szRootInstallDir = string.Empty;
               szPrnScnInstallDir = string.Empty;
               bCheckPrnScn = false;
               // Taken from the root before a <module>_<arch> or <language>_<arch> folder is
               // appended. The module check below therefore compares the module with the caller's
               // root folder name, not the resolved one.
               rootDirName = rootDirPath.Split(Path.DirectorySeparatorChar).Last();

                if (Directory.Exists(rootDirPath + "\\" + szCompDrvModuleName.Replace("/", "") + "_" + tempArchName))
                {
                    // Tries <module>_<arch> with slashes dropped first, then <language>_<arch>,
                    // and otherwise keeps the root. The walk base follows whichever folder is
                    // chosen.
                    rootDirPath = rootDirPath + "\\" + szCompDrvModuleName.Replace("/", "") + "_" + tempArchName;
                    //To check module name as same in root folder
                    rootDriverDirPath = rootDirPath;
                }
                else if (Directory.Exists(Path.Combine(rootDirPath, SelectedLanguage + "_" + tempArchName)))
                {
                    rootDirPath = Path.Combine(rootDirPath, SelectedLanguage + "_" + tempArchName);
                    rootDriverDirPath = rootDirPath;
                }

                if (DrvModuleName != rootDirName)
                {
                    UpdateCommonFilesDataInWxs(rootDriverDirPath, CCommonConstants.strINSTALLDIR); //Copying Root files.
                }
                else
                {
                    // The root is the module folder itself, so stepping up one level lets the
                    // check below find it as rootDirPath\module.
                    rootDirPath = Path.GetDirectoryName(rootDirPath);
                }

                //Call function to add Help Files,ToolFolder and Inf File
                UpdateToolFolderandFiles(rootDriverDirPath, CCommonConstants.strINSTALLDIR);

                // With a module folder, the walk base becomes that folder and a node for it is
                // added under INSTALLDIR. Its own files and subfolders hang from szRootInstallDir,
                // which for a folder named M is INSTALLDIR's name followed directly by M.
                if (Directory.Exists(rootDirPath + "\\" + DrvModuleName))
                {
                    rootDriverDirPath = rootDirPath + "\\" + DrvModuleName;
                    szDrvModName = rootDriverDirPath.Split(Path.DirectorySeparatorChar).Last();

                    AddCommonDirectoryInWxs(rootDriverDirPath, szInstallDir);//Add Root folder Sub folders & files 

                    //Flow path till module name.
                    szRootInstallDir = szInstallDir + szDrvModName;
                    
                    UpdateCommonFilesDataInWxs(rootDriverDirPath, szRootInstallDir); //Copying Root files.
                    parentNode = szRootInstallDir;
                }
                else if (CCommonConstants.strPrnScanner == DrvModuleName)
                {
                    if (Directory.Exists(rootDirPath + "\\" + CCommonConstants.strPrinter) && Directory.Exists(rootDirPath + "\\" + CCommonConstants.strScanner))
                    {
                        //device/Printer, device/Scanner
                        rootDriverDirPath = rootDirPath;
                        // The walk base is reset here and replaced by each of the two folders
                        // below.
                        bCheckPrnScn = true;
                    }
                }

                if (bCheckPrnScn)
                {
                    // Printer and Scanner are handled alike: a node under szInstallDir, the
                    // folder's own files under szInstallDir plus its name, then a walk.
                    // rootDriverDirPath is moved into the folder first, so relative paths start
                    // inside it.
                    rootDriverDirPath = rootDirPath + "\\" + CCommonConstants.strPrinter;
                    szPrnScnInstallDir = szInstallDir + CCommonConstants.strPrinter;
                    AddCommonDirectoryInWxs(rootDriverDirPath, szInstallDir);
                    UpdateCommonFilesDataInWxs(rootDriverDirPath, szPrnScnInstallDir);
                    RecursiveAddingFolderFiles(rootDriverDirPath, szPrnScnInstallDir);

                    //Scanner folder goes beside the Printer folder
                    szPrnScnInstallDir = szInstallDir + CCommonConstants.strScanner;
                    rootDriverDirPath = rootDirPath + "\\" + CCommonConstants.strScanner;
                    AddCommonDirectoryInWxs(rootDriverDirPath, szInstallDir);
                    UpdateCommonFilesDataInWxs(rootDriverDirPath, szPrnScnInstallDir);
                    RecursiveAddingFolderFiles(rootDriverDirPath, szPrnScnInstallDir);
                    
                }
                else
                {
                    // With no module or printer-scanner split, the walk starts from the resolved
                    // folder with INSTALLDIR, or the module node when one was found, as parent.
                    RecursiveAddingFolderFiles(rootDriverDirPath, parentNode);
                }

                if (IsCancelled)
                {
                    break;
                }

                // outDirPath is set before the property and build steps.
                outDirPath = outputDirPath;

                //Update the MSI properties
                UpdateMSIProperties(rootDriverDirPath, pkgname, seriesname, singlePkg, cmpnyName, destinationPath);

                if (IsCancelled)
                {
                    break;
                }

                //Delete existing msi file
                if (EnumConfirmationType.YestoAll != OverWriteConfirmationType)
                {
                    // Skipped once OverWriteConfirmationType is YestoAll, so later passes do not
                    // check again.
                    IsMSIfileExist();
                }

                if (EnumConfirmationType.No == OverWriteConfirmationType)
                {
                    // A plain no drops only this architecture and resets the type, so the next
                    // pass checks again.
                    OverWriteConfirmationType = EnumConfirmationType.None;
                    CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + '\n' + CCommonConstants.strLabelPackageFailure;
                    CLogger.ReportToLogFile(SelectedLanguage + " package creation cancelled by the user.");
                }
                else if (EnumConfirmationType.NotoAll == OverWriteConfirmationType)
                {
                    CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + '\n' + CCommonConstants.strLabelPackageFailure;
                    CLogger.ReportToLogFile("Package creation cancelled by the user.");
                    // No to all ends every remaining pass.
                    break;
                }
                else
                {
                    // The success status is set only when packageCreated is true.
                    CreateMSI(); //To create MSI
                    if (packageCreated)
                    {
                        CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelSuccessMessage;
                    }
                }            
            }
            
            // Reset so an all-answer does not carry into the next build. A cancel break still
            // reaches this line.
            OverWriteConfirmationType = EnumConfirmationType.None;
            CLogger.ReportToLogFile("UpdatePackageInformationInWix is ended");
        }

        /// To recursively add the folder and files in wxs files
        /// <param name = "tempRootDirName">Parent node of directory.</param>
        private void RecursiveAddingFolderFiles(string dirPath, string tempRootDirName)
        {
            // Visits only the immediate subfolders of dirPath, adds a node and the files for each,
            // and recurses into each one kept. tempRootDirName is the parent node name passed in
            // and is rewritten for every subfolder.
            if (IsCancelled)
            {
                return;
            }
            //tempRootDirName -> parent folder name
            DirectoryInfo directory = new DirectoryInfo(dirPath);
            DirectoryInfo[] subDirectory = directory.GetDirectories();

            foreach (DirectoryInfo dir in subDirectory)
            {
                if (IsCancelled)
                {
                    return;
                }

                // Unless the parent node is INSTALLDIR itself, it is rebuilt from the subfolder's
                // parent path, so the incoming value matters only through this comparison. The
                // base is chosen in order: the Printer or Scanner node when the raw module is
                // printer-scanner, then the module node if one exists, else INSTALLDIR.
                if (szInstallDir != tempRootDirName)
                {
                    if (CCommonConstants.strPrnScanner == SelectedModule)
                    {                        
                        string parentDirPath = System.IO.Directory.GetParent(dir.FullName).ToString();
                        // relativeLength is the length of the parent path relative to rootDriverDirPath. It
                        // is -1 when the parent is rootDriverDirPath itself, because there is no
                        // trailing separator to skip. For example, with root "C:\d" (length 4),
                        // parent "C:\d\A\B" gives 8-5=3, which is "A\B" and becomes "AB".
                        int relativeLength = parentDirPath.Length - (rootDriverDirPath.Length + 1);

                        if (-1 == relativeLength)
                        {
                            tempRootDirName = szPrnScnInstallDir;
                        }
                        else
                        {
                            tempRootDirName = szPrnScnInstallDir + parentDirPath.Substring(rootDriverDirPath.Length + 1, relativeLength);
                            tempRootDirName = tempRootDirName.Replace("\\", "");                            
                        }
                    }
                    else if (string.Empty != szRootInstallDir)
                    {                        
                        string parentDirPath = System.IO.Directory.GetParent(dir.FullName).ToString();
                        int relativeLength = parentDirPath.Length - (rootDriverDirPath.Length + 1);

                        if (-1 == relativeLength)
                        {
                            tempRootDirName = szRootInstallDir;
                        }
                        else
                        {
                            tempRootDirName = szRootInstallDir + parentDirPath.Substring(rootDriverDirPath.Length + 1, relativeLength);
                            tempRootDirName = tempRootDirName.Replace("\\", "");
                        }                        
                    }
                    else
                    {                        
                        string parentDirPath = System.IO.Directory.GetParent(dir.FullName).ToString();
                        int relativeLength = parentDirPath.Length - (rootDriverDirPath.Length + 1);

                        if (-1 == relativeLength)
                        {
                            tempRootDirName = szInstallDir;
                        }
                        else
                        {
                            tempRootDirName = szInstallDir + parentDirPath.Substring(rootDriverDirPath.Length + 1, relativeLength);
                            tempRootDirName = tempRootDirName.Replace("\\", "");
                        }
                    }
                }
                else
                {
                    // Top-level folders of a walk started at INSTALLDIR hang directly from it.
                    tempRootDirName = szInstallDir;
                }              
               
                // A folder meant for the opposite architecture is left out with its subfolders; a 64
                // bit pass takes a PPD folder's 32 bit files into its 64 bit folder below
                bool bOtherArch = CCommonConstants.IsOtherArchitectureFolder(dir.Name, SelectedArchitecture);

                //////////////Addding Nodes For Directory ////////
                if (!bOtherArch)
                {
                    // Flagged folders get no node of their own.
                    AddCommonDirectoryInWxs(dir.FullName, tempRootDirName);
                }

                ////////////Add Node for files /////
                string dirname = tempRootDirName + dir.FullName.Split(Path.DirectorySeparatorChar).Last();

                // An SCPort folder, matched ignoring case, goes through its own file step and
                // skips the architecture checks, even when flagged.
                if (string.Compare(dir.Name, CCommonConstants.strSCPort, true) == 0)
                {
                    UpdateSCPortFilesDataInWxs(dir.FullName, dirname);
                }
                else if (CCommonConstants.strArch32bit == SelectedArchitecture)
                {
                    //Skip folders meant for the opposite architecture
                    if (!bOtherArch)
                    {
                        UpdateCommonFilesDataInWxs(dir.FullName, dirname);
                    }                    
                }
                else if (CCommonConstants.strArch64bit == SelectedArchitecture)
                {
                    // On a 64 bit pass, a flagged folder under a PPD folder takes the files of the
                    // first 32 bit style sibling found. Only the plain 32 bit case also adds a
                    // node for the 64 bit folder path; the other two add files under the parent
                    // name plus the 64 bit name.
                    string pName = System.IO.Directory.GetParent(dir.FullName).ToString();

                    //Skip folders meant for the opposite architecture
                    if (!bOtherArch)
                    {
                        UpdateCommonFilesDataInWxs(dir.FullName, dirname);
                    }
                    else if (CCommonConstants.dirPPD == pName.Split(Path.DirectorySeparatorChar).Last())
                    {
                        //Add the 32 bit PPD files under the 64 bit folder names
                        if (Directory.Exists(pName + "\\" + CCommonConstants.strArch32bit))
                        {
                            AddCommonDirectoryInWxs(pName + "\\" + CCommonConstants.strArch64bit, tempRootDirName);
                            UpdateCommonFilesDataInWxs(pName + "\\" + CCommonConstants.strArch32bit, tempRootDirName + CCommonConstants.strArch64bit);
                        }
                        else if (Directory.Exists(pName + "\\" + CCommonConstants.strArch2kXPVista))
                        {
                            UpdateCommonFilesDataInWxs(pName + "\\" + CCommonConstants.strArch2kXPVista, tempRootDirName + CCommonConstants.strArchXPVistax64);
                        }
                        else if (Directory.Exists(pName + "\\" + CCommonConstants.strArchVista32))
                        {
                            UpdateCommonFilesDataInWxs(pName + "\\" + CCommonConstants.strArchVista32, tempRootDirName + CCommonConstants.strArchVista64);
                        }
                    }
 	            }
                else if (CCommonConstants.str32bit64bit == SelectedArchitecture)
                {
                    //Update the files
                    UpdateCommonFilesDataInWxs(dir.FullName, dirname);
                }
                else
                {
                    //Update the files
                    UpdateCommonFilesDataInWxs(dir.FullName, dirname);
                }
            
                // Flagged folders are not descended into.
                if (bOtherArch)
                {
                    continue;
                }

                DirectoryInfo[] subsubDir = dir.GetDirectories();

                //Sends the parent node name to the recursive call
                tempRootDirName = szInstallDir + dir.FullName.Substring(rootDriverDirPath.Length + 1, dir.FullName.Length - (rootDriverDirPath.Length + 1));
                tempRootDirName = tempRootDirName.Replace("\\", "");
                // The child walk gets INSTALLDIR's name plus this folder's relative path without
                // separators. Below the top level this differs from szInstallDir, so the child
                // rebuilds its parent name from its own base.
                RecursiveAddingFolderFiles(dir.FullName, tempRootDirName);

                if (subsubDir.Count() == 0)
                {                
                    string parentDirPath = System.IO.Directory.GetParent(dir.FullName).ToString();
                    int relativeLength = parentDirPath.Length - (rootDriverDirPath.Length + 1);

                    if (-1 == relativeLength)
                    {
                        tempRootDirName = szRootInstallDir;
                    }
                    else
                    {
                        tempRootDirName = szInstallDir + parentDirPath.Substring(rootDriverDirPath.Length + 1, relativeLength);
                        tempRootDirName = tempRootDirName.Replace("\\", "");
                    }
                }
            }

        }
        
    }
}
