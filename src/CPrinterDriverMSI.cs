/*
 * For each language, and each architecture in it (32-bit then 64-bit for the combined choice),
 * rewrites the WiX data and builds one MSI. Each pass clears file entries under INSTALLDIR, picks
 * the source folder by probing for module_language, language_arch or module_arch subfolders, then
 * adds tool, module, common and language files. The local parentNode names the Wxs directory node
 * that new entries go under; it starts as INSTALLDIR and moves to the module node when the module
 * gets its own directory. After emulation files and MSI properties, the overwrite answer in
 * OverWriteConfirmationType decides whether CreateMSI runs, the pass is skipped or the run stops.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;

namespace InstallerBuildTool
{
    // Class to create MSI Printer Driver package
    class CPrinterDriverMSI : CMSIPackage
    {
        //This method will update the required printer driver information in MSI Wix
        public override void UpdatePackageInformationInWix(string rootDirPath, string DrvModuleName, string ArchName, string pkgname, string seriesname, bool singlePkg, List<string> languagesLst,
            string cmpnyName, string outputDirPath, string destinationPath, string exeFileName, string cmdArgument)
        {
            // Keeps the root as passed in, so every pass restores it after an earlier pass
            // narrowed or extended rootDirPath.
            string initialRootDirPath = string.Empty;
            string parentNode = string.Empty;
            CLogger.ReportToLogFile("UpdatePackageInformationInWix is started");

            //Update required information in MSI Wix
            rootDriverDirPath = rootDirPath;
            initialRootDirPath = rootDirPath;
            SelectedModule = DrvModuleName;
            EXEFileName = exeFileName.Split(Path.DirectorySeparatorChar).Last();
            // exeFile keeps the full given name, while EXEFileName holds only its last path
            // segment.
            exeFile = exeFileName;
            CmdArg = cmdArgument;
            List<String> archLst = new List<string>();

            // The combined choice yields two passes per language, 32-bit first; any other value is
            // the only architecture.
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
            foreach (string langName in languagesLst)
            {
                SelectedLanguagetemp = langName;

                if (IsCancelled)
                    break;
                // A No-to-all answer from an earlier pass ends the run and leaves the failure
                // message set.
                if (EnumConfirmationType.NotoAll == OverWriteConfirmationType)
                {
                    CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                    break;
                }
                foreach (string archName in archLst)
                {
                    if (IsCancelled)
                        break;

                    //Clean all information before update Printer Driver information in MSI Wix
                    DrvModuleName = SelectedModule;
                    SelectedArchitecture = archName;
                    tempSelectedArchitecture = archName;
                    SelectedLanguage = langName;
                    outDirPath = outputDirPath;
                    // emuCount restarts at zero for each pass.
                    emuCount = 0;
                    rootDriverDirPath = initialRootDirPath;
                    rootDirPath = rootDriverDirPath;
                    // Clears the previous pass's file entries under INSTALLDIR before new ones are
                    // added.
                    CleanFilesDataInWxs(CCommonConstants.strINSTALLDIR);
                    // Taken from the original root, before probing narrows rootDirPath.
                    rootDirName = rootDirPath.Split(Path.DirectorySeparatorChar).Last();
                    parentNode = CCommonConstants.strINSTALLDIR;

                    // A module_language folder only renames the module and adds nothing yet; a
                    // language_arch or module_arch folder becomes the root and its own files go
                    // straight under INSTALLDIR.
                    if (Directory.Exists(rootDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName + CCommonConstants.underScore_Symbole + langName))
                    {
                        rootDriverDirPath = rootDirPath;
                        DrvModuleName = DrvModuleName + CCommonConstants.underScore_Symbole + langName;
                    }
                    else if (Directory.Exists(rootDirPath + System.IO.Path.DirectorySeparatorChar + SelectedLanguage + CCommonConstants.underScore_Symbole + archName))
                    {
                        rootDirPath = rootDirPath + System.IO.Path.DirectorySeparatorChar + SelectedLanguage + CCommonConstants.underScore_Symbole + archName;
                        rootDriverDirPath = rootDirPath;
                        UpdateFilesDataInWxs(rootDirPath, parentNode);
                    }
                    else if (Directory.Exists(rootDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName + CCommonConstants.underScore_Symbole + archName))
                    {
                        rootDirPath = rootDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName + CCommonConstants.underScore_Symbole + archName;
                        rootDriverDirPath = rootDirPath;
                        UpdateFilesDataInWxs(rootDirPath, parentNode);
                    }

                    //Add files from /Tool folder at particular location of MSI 
                    ExeModuleName = DrvModuleName;
                    UpdateToolFolderandFiles(rootDirPath, parentNode);

                    //Add files from /Module folder at particular location of MSI 
                    if (Directory.Exists(rootDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName))
                    {
                        // When the root holds files itself, the module gets its own directory node
                        // and becomes the parent for later entries; otherwise its files go
                        // straight under INSTALLDIR. Afterwards rootDirPath points into the module
                        // folder, so the common and language lookups happen there.
                        if (Directory.GetFiles(rootDirPath).Count() != 0)
                        {
                            AddDirectoryInWxs(rootDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName, parentNode);
                            parentNode = DrvModuleName;
                        }
                        UpdateFilesDataInWxs(rootDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName, parentNode);
                        rootDirPath = rootDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName;
                    }
                    else
                    {
                        // Without a module folder, later entries stay under INSTALLDIR.
                        parentNode = CCommonConstants.strINSTALLDIR;
                    }

                    //Add files from /Common folder at particular location of MSI 
                    UpdateCommonFolderFiles(rootDirPath, parentNode);

                    //Add files from /Language folder at particular location of MSI 
                    if (Directory.Exists(rootDirPath + System.IO.Path.DirectorySeparatorChar + SelectedLanguage))
                    {
                        // The language folder becomes a node under parentNode, and its files are
                        // added under the node named by the language.
                        AddDirectoryInWxs(rootDirPath + System.IO.Path.DirectorySeparatorChar + SelectedLanguage, parentNode);
                        UpdateFilesDataInWxs(rootDirPath + System.IO.Path.DirectorySeparatorChar + SelectedLanguage, SelectedLanguage);
                    }
                    else
                    {
                        // With no language folder, UpdateFilesForBM adds the per-language files
                        // from rootDirPath.
                        UpdateFilesForBM(rootDirPath, parentNode, langName);
                    }

                    //Update emulation files information in MSI package
                    UpdateEmulationFilesInWix(rootDirPath + System.IO.Path.DirectorySeparatorChar + SelectedLanguage, SelectedArchitecture);

                    //Update and create MSI package
                    SelectedLanguage = langName;
                    UpdateMSIProperties(rootDirPath, pkgname, seriesname, singlePkg, cmpnyName, destinationPath);
                    if (IsCancelled)
                        break;

                    if (EnumConfirmationType.YestoAll != OverWriteConfirmationType)
                    {
                        // Runs only while no Yes-to-all answer stands; the answer is then read
                        // from OverWriteConfirmationType.
                        IsMSIfileExist();
                    }
                    if (EnumConfirmationType.No == OverWriteConfirmationType)
                    {
                        // Resetting to None makes the next pass ask again; this pass builds
                        // nothing.
                        OverWriteConfirmationType = EnumConfirmationType.None;
                        CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                        CLogger.ReportToLogFile(SelectedLanguage + " package creation cancelled by the user.");
                    }
                    else if (EnumConfirmationType.NotoAll == OverWriteConfirmationType)
                    {
                        CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                        CLogger.ReportToLogFile("Package creation cancelled by the user.");
                        // Leaves the architecture loop; the check at the top of the language loop
                        // then ends the run.
                        break;
                    }
                    else
                    {
                        CreateMSI();
                        if (packageCreated)
                        {
                            CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelSuccessMessage;
                        }
                    }
                }
            }
            // Cleared on exit so the next call starts without an overwrite answer.
            OverWriteConfirmationType = EnumConfirmationType.None;
            CLogger.ReportToLogFile("UpdatePackageInformationInWix is ended");
        }
    }
}
