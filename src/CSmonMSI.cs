using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Collections.Generic;

namespace InstallerBuildTool
{
    // Class to create MSI Monitor Driver package
    class CSmonMSI : CMSIPackage
    {
        //Stores the number of language folders
        private int LangCount;

        //This method will update the required monitor information in MSI Wix
        public override void UpdatePackageInformationInWix(string rootDirPath, string DrvModuleName, string ArchName, string pkgname, string seriesname, bool singlePkg, List<string> languagesLst,
            string cmpnyName, string outputDirPath, string destinationPath, string exeFileName, string cmdArgument)
        {
            CLogger.ReportToLogFile("UpdatePackageInformationInWix is started");
            // Module folder if there is one, else the architecture root; the Setup, language and
            // emulation lookups start here.
            string moduleDirPath = string.Empty;
            string parentNode = string.Empty;
            SelectedArchitecture = ArchName;
            SelectedModule = DrvModuleName;
            ExeModuleName = DrvModuleName;
            EXEFileName = exeFileName.Split(Path.DirectorySeparatorChar).Last();
            CmdArg = cmdArgument;
            string[] dirLst;

            //Update required information in MSI Wix
            foreach (string langName in languagesLst)
            {
                SelectedLanguage = langName;

                SelectedLanguagetemp = langName;
                //Clean all information before update monitor information in MSI Wix package
                outDirPath = outputDirPath;
                // Reset for each language, because it may be narrowed to a Language_Arch or
                // Module_Arch folder below.
                rootDriverDirPath = rootDirPath;
                CleanFilesDataInWxs(CCommonConstants.strINSTALLDIR);
                parentNode = CCommonConstants.strINSTALLDIR;
                rootDirName = rootDirPath.Split(Path.DirectorySeparatorChar).Last();

                // Unlike the printer-driver builds, only one architecture is used per run and no
                // Module_Language folder is checked.
                if (Directory.Exists(rootDirPath + System.IO.Path.DirectorySeparatorChar + langName + CCommonConstants.underScore_Symbole + ArchName))
                    rootDriverDirPath = rootDirPath + System.IO.Path.DirectorySeparatorChar + langName + CCommonConstants.underScore_Symbole + ArchName;
                else if (Directory.Exists(rootDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName + CCommonConstants.underScore_Symbole + ArchName))
                    rootDriverDirPath = rootDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName + CCommonConstants.underScore_Symbole + ArchName;                

                UpdateFilesDataInWxs(rootDriverDirPath, parentNode);

                //Add files from /Module folder at particular location of MSI 
                if (Directory.Exists(rootDriverDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName))
                {
                    //Add directory and Files in Wxs of "DrvModuleName"
                    if (Directory.GetFiles(rootDriverDirPath).Count() != 0)
                    {
                        AddDirectoryInWxs(rootDriverDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName, CCommonConstants.strINSTALLDIR);
                        parentNode = DrvModuleName;
                    }
                    //Update information - Directory and Files in Wxs of "DrvModuleName"
                    UpdateFilesDataInWxs(rootDriverDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName, parentNode);
                    moduleDirPath = rootDriverDirPath + System.IO.Path.DirectorySeparatorChar + DrvModuleName;
                }
                else
                {
                    moduleDirPath = rootDriverDirPath;
                }

                //Add files from /Tool folder at particular location of MSI 
                UpdateToolFolderandFiles(rootDriverDirPath, CCommonConstants.strINSTALLDIR);

                //Add files from /Setup or Machine code folder at particular location of MSI 
                if (Directory.Exists(System.IO.Path.Combine(moduleDirPath, CCommonConstants.strSetupdir)))
                {
                    //Add Directory in Wxs of "Setup"
                    AddDirectoryInWxs(System.IO.Path.Combine(moduleDirPath, CCommonConstants.strSetupdir), parentNode);
                    //Update information - Directory and Files in Wxs of "Setup"
                    UpdateFilesDataInWxs(System.IO.Path.Combine(moduleDirPath, CCommonConstants.strSetupdir), CCommonConstants.strSetupdir);

                    // LangCount comes from the number of subfolders and goes into the package
                    // name, e.g. "Series_French_Euro3" for three folders.
                    dirLst = Directory.GetDirectories(System.IO.Path.Combine(moduleDirPath, CCommonConstants.strSetupdir));
                    //Get the language folder count
                    LangCount = dirLst.Count();

                    // Every language folder under Setup goes into each package, whichever language
                    // is being built.
                    foreach (string dirPath in dirLst)
                    {
                        if (IsCancelled)
                            break;

                        SelectedLanguage = langName;
                        //Add Directory in Wxs of each language folder under "Setup"
                        AddDirectoryInWxs(dirPath, CCommonConstants.strSetupdir);
                        //Update information - Directory and Files in Wxs of each language folder under "Setup"
                        UpdateFilesDataInWxs(dirPath, CCommonConstants.strSetupdir + dirPath.Split(Path.DirectorySeparatorChar).Last());
                    }
                }
                else
                {
                    // Without a Setup folder, LangCount counts every subfolder of the module
                    // folder, including ones that are not languages.
                    dirLst = Directory.GetDirectories(moduleDirPath);
                    LangCount = dirLst.Count();
                    bool bFilesForBMAdded = false;
                    foreach (string dirPath in dirLst)
                    {
                        // Case-insensitive path match picks the selected language's folder.
                        if (string.Compare(dirPath, System.IO.Path.Combine(moduleDirPath, langName),true) == 0)
                        {
                            //Add Directory in Wxs of Language folder
                            AddDirectoryInWxs(System.IO.Path.Combine(moduleDirPath, SelectedLanguage), parentNode);
                            //Update information - Directory and Files in Wxs of Language folder
                            UpdateFilesDataInWxs(System.IO.Path.Combine(moduleDirPath, SelectedLanguage), SelectedLanguage);

                            //Update emulation files information in MSI package
                            UpdateEmulationFilesInWix(System.IO.Path.Combine(moduleDirPath, SelectedLanguage), SelectedArchitecture);
                        }
                        else if (!bFilesForBMAdded)
                        {
                            // The per-language files are added once, at the first non-matching
                            // subfolder.
                            UpdateFilesForBM(rootDriverDirPath, parentNode, langName);
                            bFilesForBMAdded = true;
                        }
                    }
                }

                //Add Files from /common folder in Wxs
                UpdateCommonFolderFiles(moduleDirPath, parentNode);

                //Update the wix msi package name in wixproj file
                UpdateSmonPackageNameInWixproj(pkgname, seriesname);

                //Update the MSI package name in Product.wxs file
                UpdateSmonPackageNameInWxs(pkgname, seriesname);

                //Update the MSI product name in product.wxs file
                UpdateSmonProductNameInWxs(pkgname, seriesname);

                //Cretate the output folder in required location
                CreateOutputFolder(pkgname, seriesname, destinationPath, singlePkg);

                //Update the MSI package name in WixProj build file
                UpdateMSIPathInWixProj(pkgname, seriesname, destinationPath);

                //Update Manufacturer name in product.wxs
                UpdateManufacturerNameInWxs(cmpnyName);

                //Update dialog.wxs in wixproj
                UpdateDialogWxsInWixProj();

                // Returns instead of breaking, so the end-of-method log line is not written when
                // cancelled.
                if (IsCancelled)
                    return;

                if (EnumConfirmationType.YestoAll != OverWriteConfirmationType)
                {
                    IsMSIfileExist();
                }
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
                    // Unlike the printer-driver builds, the confirmation answer is not reset when
                    // this method ends.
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
            CLogger.ReportToLogFile("UpdatePackageInformationInWix is ended");
        }

        //Update the wix msi package name in wixproj file
        private void UpdateSmonPackageNameInWixproj(string pkgName, string seriesname)
        {
            xmldoc.Load(GetWixBuildScriptPath());
            XmlNodeList nodeoutNameList = xmldoc.GetElementsByTagName("OutputName");
            foreach (XmlNode node in nodeoutNameList)
            {
                // The series name takes priority over pkgName; when both are empty the OutputName
                // and msiPkgName stay unchanged.
                if (string.Empty != seriesname)
                {
                    if (CCommonConstants.strJapanese == SelectedLanguage)
                    {
                        // Japanese packages get no LangCount suffix; "EnglishA" is renamed
                        // EnglishUS.
                        node.InnerText = seriesname + "_Jpn";
                        msiPkgName = node.InnerText + CCommonConstants.MsiExtn;
                        xmldoc.Save(GetWixBuildScriptPath());
                    }
                    else if ("EnglishA" == SelectedLanguage)
                    {
                        // The same naming rule is used in the product name and the output folder,
                        // so all three must be changed together.
                        node.InnerText = seriesname + "_EnglishUS_Euro" + LangCount;
                        msiPkgName = node.InnerText + CCommonConstants.MsiExtn;
                        xmldoc.Save(GetWixBuildScriptPath());
                    }
                    else
                    {
                        node.InnerText = seriesname + CCommonConstants.underScore_Symbole + SelectedLanguage + CCommonConstants.under_Euro + LangCount;
                        msiPkgName = node.InnerText + CCommonConstants.MsiExtn;
                        xmldoc.Save(GetWixBuildScriptPath());
                    }
                }
                else if (string.Empty != pkgName)
                {
                    msiPkgName = pkgName + CCommonConstants.MsiExtn;
                    node.InnerText = pkgName;
                    xmldoc.Save(GetWixBuildScriptPath());
                }
            }
        }

        //Update the MSI product name in product.wxs file
        private void UpdateSmonProductNameInWxs(string pkgName, string seriesname)
        {
            xmldoc.Load(GetWixBuildMSI());

            //Update the product name in product.wxs file
            XmlNodeList nodeList = xmldoc.GetElementsByTagName("Product");
            foreach (XmlNode node in nodeList)
            {
                if (string.Empty != seriesname)
                {
                    if (CCommonConstants.strJapanese == SelectedLanguage)
                    {
                        node.Attributes["Name"].Value = seriesname + "_Jpn";
                        xmldoc.Save(GetWixBuildMSI());
                    }
                    else if ("EnglishA" == SelectedLanguage)
                    {
                        node.Attributes["Name"].Value = seriesname + "_EnglishUS_Euro" + LangCount;
                        xmldoc.Save(GetWixBuildMSI());
                    }
                    else
                    {
                        node.Attributes["Name"].Value = seriesname + CCommonConstants.underScore_Symbole + SelectedLanguage + CCommonConstants.under_Euro + LangCount;
                        xmldoc.Save(GetWixBuildMSI());
                    }
                }
                else if (string.Empty != pkgName)
                {
                    node.Attributes["Name"].Value = pkgName;
                    xmldoc.Save(GetWixBuildMSI());
                }
            }
        }

        //Update the MSI package name in product.wxs file
        private void UpdateSmonPackageNameInWxs(string pkgName, string seriesname)
        {
            // Each Directory element's direct children are scanned, and every one needs an Id
            // attribute, or the lookup throws.
            xmldoc.Load(GetWixBuildMSI());
            //Update the package name in product.wxs file
            XmlNodeList nodeList = xmldoc.GetElementsByTagName("Directory");
            foreach (XmlNode node in nodeList)
            {
                XmlNodeList nodelst = node.ChildNodes;

                foreach (XmlNode nd in nodelst)
                {
                    if (nd.Attributes["Id"].Value == CCommonConstants.strINSTALLDIR)
                        if (SelectedArchitecture == CCommonConstants.str32bit64bit)
                        {
                            // For this architecture value the install folder gets a random name
                            // each time the package is built.
                            nd.Attributes["Name"].Value = Path.GetRandomFileName();
                            xmldoc.Save(GetWixBuildMSI());
                        }
                }
            }
            
            if (string.Empty != seriesname)
            {
                if (CCommonConstants.strJapanese == SelectedLanguage)
                {
                    UpdateOutdirPathInWxs(seriesname + "_Jpn");
                }
                else if ("EnglishA" == SelectedLanguage)
                {
                    UpdateOutdirPathInWxs(seriesname + "_EnglishUS_Euro" + LangCount);
                }
                else
                {
                    UpdateOutdirPathInWxs(seriesname + CCommonConstants.underScore_Symbole + SelectedLanguage + CCommonConstants.under_Euro + LangCount);
                }
            }
            else if (string.Empty != pkgName)
            {
                UpdateOutdirPathInWxs(pkgName);
            }
        }
    }
}
