/*
 * Builds one MSI package for each language and architecture pair by filling the WiX source from
 * folders on disk and then calling CreateMSI. UpdatePackageInformationInWix first stores the
 * caller's settings in inherited fields. For each pass it then finds the root folder for that
 * pass, writes root, tool, module, subfolder and common files into the WiX data, sets MSI
 * properties and the command argument, and checks the overwrite answer. The inherited fields carry
 * state between steps, so the order of these calls matters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Xml.XPath;

namespace InstallerBuildTool
{
    internal class CSetIpMSI : CMSIPackage
    {
        /// <summary>
        /// Each pass overwrites SelectedLanguage, SelectedArchitecture, EXEFileName, CmdArg and the
        /// path fields, so the base-class methods below read the values of the current pass.
        /// </summary>
        public override void UpdatePackageInformationInWix(string rootDirPath, string DrvModuleName, string ArchName, string pkgname, string seriesname, bool singlePkg, List<string> languagesLst, string cmpnyName, string outputDirPath, string destinationPath, string exeFileName, string cmdArgument)
        {
            CLogger.ReportToLogFile("UpdatePackageInformationInWix is started");
            string moduleDirPath = string.Empty, rootFolder = string.Empty, msiCabLang = string.Empty, initialRootDirPath = rootDirPath;

            rootDriverDirPath = rootDirPath;
            SelectedArchitecture = ArchName;
            SelectedModule = DrvModuleName;
            ExeModuleName = DrvModuleName;
            // Only the last path segment is kept. For the 32-bit and 64-bit values this name is
            // replaced inside the loop, so it survives only for any other architecture value.
            EXEFileName = exeFileName.Split(Path.DirectorySeparatorChar).Last();
            CmdArg = cmdArgument;
            List<string> archLst = new List<string>();
            // The combined choice becomes two passes for every language. IsSingleArch is only ever
            // set to false here.
            if (ArchName == CCommonConstants.str32bitand64bit)
            {
                archLst.Add(CCommonConstants.strArch32bit);
                archLst.Add(CCommonConstants.strArch64bit);
                IsSingleArch = false;
            }
            else
                archLst.Add(ArchName);

            foreach (string sLang in languagesLst)
            {
                foreach (string sArch in archLst)
                {
                    SelectedLanguage = sLang;
                    SelectedLanguagetemp = sLang;
                    SelectedArchitecture = sArch;
                    if (CCommonConstants.strArch32bit == sArch)
                        EXEFileName = "Installer32.exe";
                    else if (CCommonConstants.strArch64bit == sArch)
                        EXEFileName = "Installer64.exe";
                    outDirPath = outputDirPath;
                    // The root is restored from the caller's root each pass, because the previous
                    // pass appended a language or module subfolder to it.
                    rootDirPath = initialRootDirPath;

                    // The INSTALLDIR file data is cleaned before each pass is filled, so one
                    // package does not take entries from the previous pass.
                    CleanFilesDataInWxs(CCommonConstants.strINSTALLDIR);
                    rootDirName = rootDirPath.Split(Path.DirectorySeparatorChar).Last();
                    rootFolder = CCommonConstants.strINSTALLDIR;
                    // A language-and-architecture subfolder is preferred over a
                    // module-and-architecture subfolder. With root C:\pkg, language English and
                    // architecture A, C:\pkg\English_A is tried first and C:\pkg\<module>_A
                    // second. If neither exists, the root stays unchanged.
                    if (Directory.Exists(rootDirPath + '\\' + sLang + "_" + sArch))
                    {
                        rootDirPath = rootDirPath + '\\' + sLang + "_" + sArch;
                    }
                    else if (Directory.Exists(rootDirPath + '\\' + DrvModuleName + "_" + sArch))
                    {
                        rootDirPath = rootDirPath + '\\' + DrvModuleName + "_" + sArch;
                    }
                    // The resolved folder of this pass.
                    rootDriverDirPath = rootDirPath;
                    UpdateFilesDataInWxs(rootDirPath, rootFolder);
                    UpdateToolFolderandFiles(rootDirPath, rootFolder);

                    //CSetIPMSI
                    if (Directory.Exists(rootDirPath + '\\' + DrvModuleName))
                    {
                        // Only the file count of the resolved root is checked. If that root holds
                        // files, the module folder is added as its own directory and later entries
                        // go under the module name. Otherwise the module files go directly into
                        // INSTALLDIR.
                        if (Directory.GetFiles(rootDirPath).Count<string>() != 0)
                        {
                            AddDirectoryInWxs(rootDirPath + '\\' + DrvModuleName, CCommonConstants.strINSTALLDIR);
                            rootFolder = DrvModuleName;
                        }
                        UpdateFilesDataInWxs(rootDirPath + '\\' + DrvModuleName, rootFolder);
                        moduleDirPath = rootDirPath + '\\' + DrvModuleName;
                    }
                    else
                    {
                        moduleDirPath = rootDirPath;
                    }
                    //if exists main folder details to include

                    if (Directory.Exists(moduleDirPath))
                    {
                        string[] mainDirLst = Directory.GetDirectories(moduleDirPath);

                        // Each direct subfolder is added under rootFolder, gets its own files, and
                        // is then walked further under its folder name. A cancel stops the loop
                        // before the next subfolder.
                        foreach (string mainDir in mainDirLst)
                        {
                            if (IsCancelled)
                                break;
                            SelectedLanguage = sLang;
                            AddDirectoryInWxs(mainDir, rootFolder);
                            UpdateFilesDataInWxs(mainDir, mainDir.Split(Path.DirectorySeparatorChar).Last());
                            UpdateDirectoryFoldersAndFiles(mainDir, mainDir.Split(Path.DirectorySeparatorChar).Last());
                        }
                    }
                    UpdateCommonFolderFiles(rootDirPath, rootFolder);
                    SelectedLanguage = sLang;


                    UpdateMSIProperties(rootDirPath, pkgname, seriesname, singlePkg, cmpnyName, destinationPath);
                    // Two language names map to different cab language names. For example,
                    // "Chinese1" gives CmdArg "-LSchinese -MSETIP". Because CmdArg is rebuilt
                    // here, the cmdArgument from the caller is replaced before CreateMSI runs.
                    if ("Chinese1" == sLang)
                    {
                        msiCabLang = "Schinese";
                    }
                    else if ("Chinese2" == sLang)
                    {
                        msiCabLang = "Tchinese";
                    }
                    else
                        msiCabLang = sLang;
                    CmdArg = "-L" + msiCabLang + " " + "-MSETIP";
                    // This break ends only the architecture loop, so control goes back to the
                    // language loop.
                    if (IsCancelled)
                        break;
                    // Once the answer is YestoAll, the existence check is skipped for all later
                    // passes. The branches below read OverWriteConfirmationType after the check.
                    if (EnumConfirmationType.YestoAll != OverWriteConfirmationType)
                    {
                        IsMSIfileExist();
                    }
                    if (EnumConfirmationType.No == OverWriteConfirmationType)
                    {
                        // A single No is reset to None, so only this pass is skipped and the next
                        // pass is checked again.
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
                    CreateMSI();
                    if (packageCreated)
                        CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelSuccessMessage;
                }
            }
            // The remembered overwrite answer is cleared so the next call starts without it.
            OverWriteConfirmationType = EnumConfirmationType.None;
            CLogger.ReportToLogFile("UpdatePackageInformationInWix is ended"); 
        }
    }
}
