using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace InstallerBuildTool
{
    /// <summary>
    /// Finds the modules, languages, models and executables of a software folder for the form, and
    /// runs the package and CD image builds. Built with no arguments it serves only the lookups;
    /// built with the package and image data it also holds the EXE and MSI objects of one build.
    /// </summary>
    internal class CPackage
    {
        public delegate void UpdateLanguageName(string languageName);
        public delegate void ShowOverwrite(bool isExist);

        //raised once per language while a package is built
        public event UpdateLanguageName LanguageSelected;
        //raised when the package to be built already exists; the answer comes back through OverwriteObjects
        public event ShowOverwrite isFileExist;

        CInstallerBuildToolData packageData = null;
        CCommonImageData imageData = null;
        CEXEPackage exePackage = null;
        CMSIPackage msiPackage = null;

        Dictionary<string, string> moduleRootDriverPath = new Dictionary<string, string>();
        Dictionary<string, string> installerModuleRootDriverPath = new Dictionary<string, string>();

        /// <summary>
        /// Language name to the id used for language folders; "0x" + id goes into setup.ini.
        /// The order is the order of the language lists.
        /// </summary>
        static Dictionary<string, string> LanguageIDs
        {
            get
            {
                if (0 == CCommonLanguageBaseInstaller.LanguageNames.Count)
                {
                    CCommonLanguageBaseInstaller.InitializeIDLanguages();
                }
                return CCommonLanguageBaseInstaller.LanguageNames;
            }
        }

        public CPackage()
        {
        }

        /// <summary>
        /// The package data is kept by reference: the form changes DriverPath after the CD image is
        /// built, and the package built from that image must see it.
        /// </summary>
        public CPackage(CInstallerBuildToolData pkgData, CCommonImageData imgData)
        {
            packageData = pkgData;
            imageData = imgData;
            // the status message of the previous run must not be shown for this one
            CCommonConstants.strLabelPackageStatusMsg = " ";
        }

        public Dictionary<string, string> ModuleRootDriverPath
        {
            get { return moduleRootDriverPath; }
        }

        public Dictionary<string, string> InstallerModuleRootDriverPath
        {
            get { return installerModuleRootDriverPath; }
        }

        #region Module discovery

        /// <summary>
        /// Modules that can be packaged from the software folder, with the folder that holds each
        /// module's tree in ModuleRootDriverPath. A module is found as a sub-folder with files, or
        /// as the software folder itself (its tree is then held by the parent). Utility gives
        /// Button Manager; Printer with Scanner also gives the combined module; SETIP is listed
        /// only with Installer32.exe or Installer64.exe, which its system types are taken from.
        /// </summary>
        public List<string> GetModules(string rootPath)
        {
            List<string> modules = FindModules(rootPath, new string[] { CCommonConstants.strPrinter, CCommonConstants.strPcfax,
                CCommonConstants.strScanner, CCommonConstants.strBtnManager, CCommonConstants.strSmon, CCommonConstants.strSetIp },
                moduleRootDriverPath);

            if (modules.Contains(CCommonConstants.strPrinter) && modules.Contains(CCommonConstants.strScanner))
            {
                string driverPath = moduleRootDriverPath[CCommonConstants.strPrinter];
                // an SPLC emulation folder in the printer tree gives the SPLC pair, otherwise the PDL pair
                string moduleName = Directory.GetDirectories(driverPath + "\\" + CCommonConstants.strPrinter, CCommonConstants.dirSPLC + "*", SearchOption.AllDirectories).Length != 0
                    ? CCommonConstants.strPrnScanner : CCommonConstants.strPrnPDLScanner;
                modules.Add(moduleName);
                moduleRootDriverPath[moduleName] = driverPath;
            }

            if (modules.Contains(CCommonConstants.strSetIp))
            {
                bool hasInstaller = Directory.GetFiles(rootPath, "*.exe", SearchOption.AllDirectories)
                    .Any(file => Path.GetFileName(file) == "Installer32.exe" || Path.GetFileName(file) == "Installer64.exe");
                if (!hasInstaller)
                {
                    modules.Remove(CCommonConstants.strSetIp);
                    moduleRootDriverPath.Remove(CCommonConstants.strSetIp);
                }
            }
            return modules;
        }

        /// <summary>
        /// Modules of the software folder from which an installer CD image can be built.
        /// </summary>
        public List<string> GetInstallerModules(string rootPath)
        {
            return FindModules(rootPath, new string[] { CCommonConstants.strPrinter, CCommonConstants.strPcfax }, installerModuleRootDriverPath);
        }

        private List<string> FindModules(string rootPath, string[] moduleNames, Dictionary<string, string> rootPaths)
        {
            List<string> modules = new List<string>();
            rootPaths.Clear();
            string rootFolder = rootPath.TrimEnd('\\', '/');

            foreach (string moduleName in moduleNames)
            {
                string folderName = GetModuleFolder(moduleName);
                string driverPath = string.Empty;

                if (Path.GetFileName(rootFolder) == folderName)
                {
                    driverPath = Path.GetDirectoryName(rootFolder);
                }
                else if (Directory.Exists(rootFolder + "\\" + folderName))
                {
                    driverPath = rootFolder;
                }

                if (!string.IsNullOrEmpty(driverPath) && Directory.GetFiles(driverPath + "\\" + folderName, "*.*", SearchOption.AllDirectories).Length != 0)
                {
                    modules.Add(moduleName);
                    rootPaths[moduleName] = driverPath;
                }
            }
            return modules;
        }

        /// <summary>
        /// Folder that holds a module: Utility for Button Manager, Printer for the combined modules.
        /// </summary>
        private string GetModuleFolder(string moduleName)
        {
            if (CCommonConstants.strBtnManager == moduleName)
                return CCommonConstants.strUtility;
            if (CCommonConstants.strPrnScanner == moduleName || CCommonConstants.strPrnPDLScanner == moduleName)
                return CCommonConstants.strPrinter;
            return moduleName;
        }

        /// <summary>
        /// The module folder when it holds files, else the driver path itself (root layout).
        /// </summary>
        private string GetModulePath(string driverPath, string moduleName)
        {
            string modulePath = driverPath + "\\" + GetModuleFolder(moduleName);
            if (Directory.Exists(modulePath) && Directory.GetFiles(modulePath).Length != 0)
                return modulePath;
            return driverPath;
        }

        #endregion

        #region Per-module lookups

        /// <summary>
        /// OEM name the model names start with: "oem" of the first driver inf, or the product of the
        /// installer settings sii.
        /// </summary>
        public void GetOemName(string driverPath, string moduleName, out string oemName)
        {
            oemName = string.Empty;
            try
            {
                string modulePath = driverPath + "\\" + GetModuleFolder(moduleName);
                if (!Directory.Exists(modulePath))
                    modulePath = driverPath;
                if (!Directory.Exists(modulePath))
                    return;

                System.Text.StringBuilder sbValue = new System.Text.StringBuilder(CCommonConstants.iniSecModelBufSize);
                string infFile = Directory.GetFiles(modulePath, "*.inf", SearchOption.AllDirectories).FirstOrDefault();
                if (infFile != null)
                {
                    NativeMethods.GetPrivateProfileString(CCommonConstants.secStrings, CCommonConstants.keyOem, "", sbValue, CCommonConstants.iniSecModelBufSize, infFile);
                    oemName = sbValue.ToString();
                }
                if (string.Empty == oemName)
                {
                    string isSiiFile = GetISsiiFile(modulePath);
                    if (string.Empty == isSiiFile)
                        isSiiFile = GetISsiiFile(driverPath);
                    if (string.Empty != isSiiFile)
                    {
                        NativeMethods.GetPrivateProfileString(CCommonConstants.secInitial, CCommonConstants.keyProduct, "", sbValue, CCommonConstants.iniSecModelBufSize, isSiiFile);
                        oemName = sbValue.ToString();
                    }
                }
            }
            catch (Exception ex)
            {
                CLogger.ReportToLogFile(ex.Message);
            }
        }

        /// <summary>
        /// Executables of the module the silent package can start, relative to the module folder
        /// (or the driver path in the root layout): its own files first, then those one folder
        /// down, e.g. "setup.exe", "Tools\setup.exe".
        /// </summary>
        public void GetEXEFiles(string driverPath, string moduleName, out List<string> exeFiles)
        {
            exeFiles = new List<string>();
            string modulePath = GetModulePath(driverPath, moduleName);
            if (!Directory.Exists(modulePath))
                return;

            foreach (string file in Directory.GetFiles(modulePath, "*.exe").OrderBy(f => f))
            {
                exeFiles.Add(Path.GetFileName(file));
            }
            foreach (string folder in Directory.GetDirectories(modulePath).OrderBy(f => f))
            {
                foreach (string file in Directory.GetFiles(folder, "*.exe").OrderBy(f => f))
                {
                    exeFiles.Add(Path.GetFileName(folder) + "\\" + Path.GetFileName(file));
                }
            }
        }

        /// <summary>
        /// Languages that have a folder in the module's tree (by name or language id), led by the
        /// two "All Languages" items when there are several. Installer outputs offer only the
        /// languages the installer has texts for. Empty when none is found.
        /// </summary>
        public List<string> GetLanguageList(string driverPath, string moduleName, string outputType)
        {
            List<string> languages = FindLanguages(driverPath, moduleName);
            if (CCommonConstants.strGenerateInstaller == outputType || CCommonConstants.strGeneratePackageInstaller == outputType)
            {
                string languageFilesPath = CCommonConstants.GetApplicationPath() + "\\" + CCommonConstants.strInstaller + "\\" + CCommonConstants.strLanguageFiles + "\\";
                languages = languages.Where(language => Directory.Exists(languageFilesPath + language)
                    && Directory.GetFiles(languageFilesPath + language, "*lang.sii").Length != 0).ToList();
            }
            if (languages.Count > 1)
            {
                languages.Insert(0, CCommonConstants.strCmbAllLanguageEachPackage);
                languages.Insert(0, CCommonConstants.strCmbAllLanguageOnePackage);
            }
            return languages;
        }

        public List<string> GetHardCodedLanguages()
        {
            return LanguageIDs.Select(language => language.Key).ToList();
        }

        private List<string> FindLanguages(string driverPath, string moduleName)
        {
            List<string> languages = new List<string>();
            List<string> foundIDs = new List<string>();
            string moduleFolder = GetModuleFolder(moduleName);
            string[] searchPaths = new string[] { driverPath, driverPath + "\\" + moduleFolder,
                driverPath + "\\" + moduleFolder + "\\" + CCommonConstants.strSetupdir, driverPath + "\\" + CCommonConstants.strSetupdir };

            foreach (KeyValuePair<string, string> language in LanguageIDs)
            {
                bool byName = Directory.Exists(driverPath + "\\" + moduleFolder + "_" + language.Key)
                    || searchPaths.Any(path => Directory.Exists(path + "\\" + language.Key));
                // an id folder is counted once, for the first language of that id
                bool byID = !foundIDs.Contains(language.Value) && searchPaths.Any(path => Directory.Exists(path + "\\" + language.Value));
                if (byName || byID)
                {
                    languages.Add(language.Key);
                    if (byID)
                        foundIDs.Add(language.Value);
                }
            }
            return languages;
        }

        /// <summary>
        /// Model names of the installer settings sii (the language's own sii when there is one).
        /// </summary>
        public List<string> GetModelInformation(string driverPath, string moduleName, string language)
        {
            string isSiiFile = string.Empty;
            if (Directory.Exists(driverPath + "\\" + GetModuleFolder(moduleName)))
                isSiiFile = GetISsiiFile(driverPath + "\\" + GetModuleFolder(moduleName));
            if (string.Empty == isSiiFile && Directory.Exists(driverPath))
                isSiiFile = GetISsiiFile(driverPath);
            if (string.Empty == isSiiFile)
                return new List<string>();

            string modelSiiFile = GetInsSiiFilePath(isSiiFile, driverPath, moduleName, language);
            if (string.Empty == modelSiiFile)
                modelSiiFile = isSiiFile;
            return new CInsGetModel().GetModelNames(modelSiiFile);
        }

        /// <summary>
        /// The installer settings sii of a folder: the first *.sii there with a [ModelName] Model1.
        /// </summary>
        public string GetISsiiFile(string folder)
        {
            if (!Directory.Exists(folder))
                return string.Empty;
            System.Text.StringBuilder sbModel = new System.Text.StringBuilder(CCommonConstants.iniSecModelBufSize);
            foreach (string siiFile in Directory.GetFiles(folder, "*.sii").OrderBy(f => f))
            {
                NativeMethods.GetPrivateProfileString(CCommonConstants.iniSecModelName, CCommonConstants.strModel + "1", "", sbModel, CCommonConstants.iniSecModelBufSize, siiFile);
                if (string.Empty != sbModel.ToString())
                    return siiFile;
            }
            return string.Empty;
        }

        /// <summary>
        /// A sii of the same name in the language's folder (module or root layout), or "".
        /// </summary>
        public string GetInsSiiFilePath(string isSiiPath, string driverPath, string moduleName, string language)
        {
            if (string.IsNullOrEmpty(language) || string.IsNullOrEmpty(isSiiPath))
                return string.Empty;
            string siiName = Path.GetFileName(isSiiPath);
            foreach (string languageFolder in new string[] { driverPath + "\\" + GetModuleFolder(moduleName) + "\\" + language, driverPath + "\\" + language })
            {
                if (File.Exists(languageFolder + "\\" + siiName))
                    return languageFolder + "\\" + siiName;
            }
            return string.Empty;
        }

        /// <summary>
        /// Fills SupportedEmulationsForLanguages with the emulations the models have in each
        /// language's folder, for every language (an empty list when none is found).
        /// </summary>
        public void GetSupportedEmulationsForLanguages(List<string> languages, List<string> models, string isSiiPath, string modulePath)
        {
            foreach (string language in languages)
            {
                List<string> emulations = new List<string>();
                string languageID = (LanguageIDs.ContainsKey(language) ? LanguageIDs[language] : null);
                string languagePath = modulePath + "\\" + language;
                if (!Directory.Exists(languagePath) && languageID != null && Directory.Exists(modulePath + "\\" + languageID))
                    languagePath = modulePath + "\\" + languageID;
                if (!Directory.Exists(languagePath) && Directory.Exists(Path.GetDirectoryName(modulePath) + "\\" + language))
                    languagePath = Path.GetDirectoryName(modulePath) + "\\" + language;

                foreach (string model in models)
                {
                    List<string> modelEmulations = new CInsGetModel().GetEmulations(model, isSiiPath, languagePath);
                    if (modelEmulations != null)
                        emulations.AddRange(modelEmulations.Where(emulation => !emulations.Contains(emulation)));
                }
                CCommonConstants.SupportedEmulationsForLanguages[language] = emulations;
            }
        }

        #endregion

        #region Text and path checks

        /// <summary>
        /// Removes the non-ASCII characters; the text comes back unchanged when it has none.
        /// </summary>
        public string CheckASCIICharacters(string text, out bool hasNonASCII)
        {
            string asciiText = new string(text.Where(c => c <= 0x7F).ToArray());
            hasNonASCII = asciiText.Length != text.Length;
            return hasNonASCII ? asciiText : text;
        }

        public bool CheckInValidCharacters(string text, char[] invalidChars)
        {
            return text.IndexOfAny(invalidChars) >= 0;
        }

        /// <summary>
        /// False for characters no path may hold; ':' only as the drive separator.
        /// </summary>
        public bool IsPathContainValidChars(string path)
        {
            char[] invalidChars = Path.GetInvalidPathChars().Concat(new char[] { '*', '?', '"', '<', '>', '|' }).ToArray();
            if (path.IndexOfAny(invalidChars) >= 0)
                return false;
            int colonIndex = path.LastIndexOf(':');
            return colonIndex < 0 || colonIndex == 1;
        }

        /// <summary>
        /// Full folder path, "" when its root does not exist; for "" the default output folder.
        /// </summary>
        public string GetFolderPath(string path)
        {
            if (string.Empty == path)
                return CCommonConstants.GetApplicationPath();
            try
            {
                string rootPath = Path.GetPathRoot(path);
                if (string.IsNullOrEmpty(rootPath) || !Directory.Exists(rootPath))
                    return string.Empty;
                return Path.GetFullPath(path);
            }
            catch (Exception ex)
            {
                CLogger.ReportToLogFile(ex.Message);
                return string.Empty;
            }
        }

        public void CreateFolder(string path)
        {
            Directory.CreateDirectory(path);
        }

        #endregion

        #region Build

        public bool CheckModulePathExist(string driverPath, string moduleName)
        {
            bool isExist = Directory.Exists(driverPath + "\\" + GetModuleFolder(moduleName));
            if (!isExist)
                CLogger.ReportToLogFile("Module folder not found, root files are used: " + driverPath + "\\" + GetModuleFolder(moduleName));
            return isExist;
        }

        /// <summary>
        /// True when the chosen language (for "each package": any language) has its own folder, so
        /// the module's classes can build per language; "one package" always uses the common ones.
        /// </summary>
        public bool CheckLanguagePathExist(string driverPath, string moduleName, string selectedLanguageItem)
        {
            if (CCommonConstants.strCmbAllLanguageOnePackage == selectedLanguageItem)
                return false;
            List<string> languages = FindLanguages(driverPath, moduleName);
            if (CCommonConstants.strCmbAllLanguageEachPackage == selectedLanguageItem)
                return languages.Count != 0;
            return languages.Contains(selectedLanguageItem);
        }

        /// <summary>
        /// The command line of the setup program as the package passes it on. The EXE and MSI
        /// classes quote it for their script themselves, so only the blanks around it go.
        /// </summary>
        public string ChangeCommandLineArgument(string packageType, string cmdArg)
        {
            return null == cmdArg ? string.Empty : cmdArg.Trim();
        }

        /// <summary>
        /// The EXE and MSI classes of the module (see InitializeCommonObject for the common ones).
        /// </summary>
        public void InitializeObjects(string moduleName)
        {
            if (CCommonConstants.strPrinter == moduleName)
                SetObjects(new CPrinterDriverEXE(), new CPrinterDriverMSI());
            else if (CCommonConstants.strPcfax == moduleName)
                SetObjects(new CPcfaxEXE(), new CPcfaxMSI());
            else if (CCommonConstants.strScanner == moduleName)
                SetObjects(new CScannerEXE(), new CScannerMSI());
            else if (CCommonConstants.strBtnManager == moduleName)
                SetObjects(new CButtonManagerEXE(), new CCommonMSIPackage());
            else if (CCommonConstants.strSmon == moduleName)
                SetObjects(new CSmonEXE(), new CSmonMSI());
            else if (CCommonConstants.strSetIp == moduleName)
                SetObjects(new CSetIpEXE(), new CSetIpMSI());
            else if (CCommonConstants.strPrnScanner == moduleName || CCommonConstants.strPrnPDLScanner == moduleName)
                SetObjects(new CPrinterScannerEXE(), new CPrinterScannerMSI());
            else
                InitializeCommonObject(moduleName);
        }

        /// <summary>
        /// The common EXE and MSI classes: all languages in one package, or no language folder.
        /// </summary>
        public void InitializeCommonObject(string moduleName)
        {
            SetObjects(new CCommonEXEPackage(), new CCommonMSIPackage());
        }

        private void SetObjects(CEXEPackage exeObject, CMSIPackage msiObject)
        {
            exePackage = exeObject;
            msiPackage = msiObject;
            // the events are passed on when raised, so handlers added after this call are reached too
            exePackage.LanguageSelected += Package_LanguageSelected;
            exePackage.isFileExist += Package_isFileExist;
            msiPackage.LanguageSelected += Package_LanguageSelected;
            msiPackage.isFileExist += Package_isFileExist;
        }

        void Package_LanguageSelected(string languageName)
        {
            if (LanguageSelected != null)
                LanguageSelected(languageName);
        }

        void Package_isFileExist(bool isExist)
        {
            if (isFileExist != null)
                isFileExist(isExist);
        }

        /// <summary>
        /// Builds the MSI packages from the language trees in OutputFolderPath\_EXPAND. Button
        /// Manager's MSI class takes a language only from a one-item list, so its separate
        /// packages are built one language at a time.
        /// </summary>
        public void GenerateMSIPackage()
        {
            if (CCommonLanguageBaseInstaller.IsCancel)
                return;
            List<List<string>> languageLists = new List<List<string>>() { packageData.SelectedLanguagesList };
            if (CCommonConstants.strBtnManager == packageData.ModuleName && !packageData.SinglePkg)
                languageLists = packageData.SelectedLanguagesList.Select(language => new List<string>() { language }).ToList();
            foreach (List<string> languages in languageLists)
                msiPackage.UpdatePackageInformationInWix(packageData.OutputFolderPath + "\\_EXPAND", packageData.ModuleName, packageData.SelectedArchitecture,
                    packageData.PackageName, packageData.SeriesName, packageData.SinglePkg, languages, packageData.CompanyName,
                    packageData.UnZipPath, packageData.OutputFolderPath, packageData.CommandLineEXEFileName, packageData.CommandLineArg);
        }

        /// <summary>
        /// Builds the EXE packages from the language trees in OutputFolderPath\_EXPAND.
        /// </summary>
        public void GenerateEXEPackage()
        {
            if (CCommonLanguageBaseInstaller.IsCancel)
                return;
            exePackage.UpdatePackageInformationInInnoScript(packageData.OutputFolderPath + "\\_EXPAND", packageData.ModuleName, packageData.SelectedArchitecture,
                packageData.PackageName, packageData.SeriesName, packageData.SinglePkg, packageData.SelectedLanguagesList, packageData.CompanyName,
                packageData.UnZipPath, packageData.OutputFolderPath, packageData.CommandLineEXEFileName, packageData.CommandLineArg);
        }

        /// <summary>
        /// After the CD image has become the software folder, builds the package of the chosen type.
        /// </summary>
        public void GeneratePackageAfterAddingInstaller()
        {
            if (CCommonConstants.strMSI == packageData.SelectedPackageType)
                GenerateMSIPackage();
            else if (CCommonConstants.strEXE == packageData.SelectedPackageType)
                GenerateEXEPackage();
        }

        /// <summary>
        /// Builds the installer CD image in DestinationPath\SharpDriverInstaller: the module's tree
        /// (feature folders only for the features chosen) with the installer program over it, the
        /// installer texts in each language's folder, setup.ini and the installer settings sii.
        /// For separate packages per language each language also gets its own image in
        /// &lt;Module&gt;_&lt;Language&gt;, which the package step takes as it is. The layout keeps the
        /// files at the top, so the image serves as a software folder for the package step.
        /// (Silent settings go into the packages' Config.ini, written by that step.)
        /// </summary>
        public void GenerateCDImage(List<DriverInformation> driverInfo)
        {
            string imagePath = imageData.DestinationPath + "\\" + CCommonConstants.dirSharpDriverInstaller;
            if (Directory.Exists(imagePath))
                CCommonConstants.RemoveFolder(imagePath);

            CLogger.ReportToLogFile("Creating installer CD image: " + imagePath);
            CreateImage(imagePath, imageData.LanguagesLst);
            if (imageData.EachPackage)
            {
                foreach (string language in imageData.LanguagesLst)
                {
                    if (CCommonLanguageBaseInstaller.IsCancel)
                        return;
                    CreateImage(imagePath + "\\" + packageData.ModuleName + "_" + language, new List<string>() { language });
                }
            }
            if (!CCommonLanguageBaseInstaller.IsCancel)
                CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strCreateImageSuccessMsg;
        }

        private void CreateImage(string imagePath, List<string> languages)
        {
            string installerPath = CCommonConstants.GetApplicationPath() + "\\" + CCommonConstants.strInstaller;
            string modulePath = GetModulePath(imageData.SourcePath, packageData.ModuleName);

            Directory.CreateDirectory(imagePath);
            CopyFolder(modulePath, imagePath, true);
            CopyFolder(installerPath, imagePath, false);
            foreach (string language in languages)
            {
                Directory.CreateDirectory(imagePath + "\\" + language);
                foreach (string file in Directory.GetFiles(installerPath + "\\" + CCommonConstants.strLanguageFiles + "\\" + language))
                {
                    File.Copy(file, imagePath + "\\" + language + "\\" + Path.GetFileName(file), true);
                }
            }

            //setup.ini: languages, supported OS and the installer settings file
            string setupIni = imagePath + "\\setup.ini";
            List<string> languageIDs = languages.Select(language => "0x" + (LanguageIDs.ContainsKey(language) ? LanguageIDs[language] : "0009")).ToList();
            NativeMethods.WritePrivateProfileSection(CCommonConstants.strsecLanguages, string.Empty, setupIni);
            CCommonConstants.WriteINISetting(setupIni, CCommonConstants.strsecLanguages, CCommonConstants.strkeyDefault, languageIDs.FirstOrDefault());
            CCommonConstants.WriteINISetting(setupIni, CCommonConstants.strsecLanguages, "Count", languageIDs.Count.ToString());
            for (int index = 0; index < languageIDs.Count; index++)
            {
                CCommonConstants.WriteINISetting(setupIni, CCommonConstants.strsecLanguages, CCommonConstants.strkey + index, languageIDs[index]);
            }
            CCommonConstants.WriteINISetting(setupIni, CCommonConstants.strkeyStartUp, CCommonConstants.strkeyEnableLangDlg, languageIDs.Count > 1 ? "Y" : string.Empty);
            foreach (KeyValuePair<string, bool> os in imageData.SupportOS)
            {
                if (OSKeys.ContainsKey(os.Key))
                    CCommonConstants.WriteINISetting(setupIni, CCommonConstants.secSupportOS, OSKeys[os.Key], OnOff(os.Value));
            }
            string siiFileName = imageData.SiiFileName + ".sii";
            CCommonConstants.WriteINISetting(setupIni, CCommonConstants.strsecInstall, CCommonConstants.keyINS_SII, siiFileName);

            //installer settings
            string siiFile = imagePath + "\\" + siiFileName;
            CCommonConstants.WriteINISetting(siiFile, CCommonConstants.secInitial, CCommonConstants.keyProduct, imageData.CompanyName);
            if (CCommonConstants.strPcfax == packageData.ModuleName)
                CCommonConstants.WriteINISetting(siiFile, CCommonConstants.secInitial, CCommonConstants.keyStartmenuName, imageData.MenuName);
            CCommonConstants.WriteINISetting(siiFile, CCommonConstants.secInitial, CCommonConstants.keyNETWORK_SUPPORT, OnOff(imageData.NetworkSupport));
            CCommonConstants.WriteINISetting(siiFile, CCommonConstants.secInitial, CCommonConstants.keyUSB_SUPPORT, OnOff(imageData.UsbSupport));
            CCommonConstants.WriteINISetting(siiFile, CCommonConstants.secInitial, CCommonConstants.keyTANDEM_SUPPORT, OnOff(imageData.TandemSupport));
            CCommonConstants.WriteINISetting(siiFile, CCommonConstants.secInitial, CCommonConstants.keyIPP_SUPPORT, OnOff(imageData.IppSupport));
            CCommonConstants.WriteINISetting(siiFile, CCommonConstants.secInitial, CCommonConstants.keyFONT_SUPPORT, OnOff(imageData.FontSupport));
            CCommonConstants.WriteINISetting(siiFile, CCommonConstants.secInitial, CCommonConstants.keyInstallerVersion, CCommonConstants.valInstallerVersion);
        }

        static string OnOff(bool value)
        {
            return value ? CCommonConstants.valON : CCommonConstants.valOFF;
        }

        /// <summary>
        /// OS display name (as in the installer settings) to its [SupportOS] key.
        /// </summary>
        static readonly Dictionary<string, string> OSKeys = new Dictionary<string, string>()
        {
            { CCommonConstants.strWinXPx86, CCommonConstants.keyXPx86 }, { CCommonConstants.strWinXPx64, CCommonConstants.keyXPx64 },
            { CCommonConstants.strWinVistax86, CCommonConstants.keyVistax86 }, { CCommonConstants.strWinVistax64, CCommonConstants.keyVistax64 },
            { CCommonConstants.strWin7x86, CCommonConstants.key7x86 }, { CCommonConstants.strWin7x64, CCommonConstants.key7x64 },
            { CCommonConstants.strWin8x86, CCommonConstants.key8x86 }, { CCommonConstants.strWin8x64, CCommonConstants.key8x64 },
            { CCommonConstants.strWin2003x86, CCommonConstants.key2003x86 }, { CCommonConstants.strWin2003x64, CCommonConstants.key2003x64 },
            { CCommonConstants.strWin2008x86, CCommonConstants.key2008x86 }, { CCommonConstants.strWin2008x64, CCommonConstants.key2008x64 },
            { CCommonConstants.strWin2012x64, CCommonConstants.key2012x64 }, { CCommonConstants.strWin10x86, CCommonConstants.key10x86 },
            { CCommonConstants.strWin10x64, CCommonConstants.key10x64 }, { CCommonConstants.strWin2016x64, CCommonConstants.key2016x64 }
        };

        /// <summary>
        /// Copies a folder's files and, when withFolders, its sub-folders, leaving out the feature
        /// folders of the features not chosen (SCPort: tandem, SCIPPPort and SCPrint: IPP, Font).
        /// </summary>
        private void CopyFolder(string srcPath, string destPath, bool withFolders)
        {
            foreach (string file in Directory.GetFiles(srcPath))
            {
                File.Copy(file, destPath + "\\" + Path.GetFileName(file), true);
            }
            if (!withFolders)
                return;
            foreach (string folder in Directory.GetDirectories(srcPath))
            {
                string folderName = Path.GetFileName(folder);
                if (CCommonLanguageBaseInstaller.IsCancel
                    || (!imageData.TandemSupport && CCommonConstants.strSCPort == folderName)
                    || (!imageData.IppSupport && (CCommonConstants.strSCIPPPort == folderName || CCommonConstants.strSCPRINT == folderName))
                    || (!imageData.FontSupport && CCommonConstants.strFont == folderName))
                    continue;
                Directory.CreateDirectory(destPath + "\\" + folderName);
                CopyFolder(folder, destPath + "\\" + folderName, true);
            }
        }

        #endregion

        #region Worker control

        /// <summary>
        /// Passes the overwrite answer to the object that asked.
        /// </summary>
        public void OverwriteObjects(EnumConfirmationType confirmationType)
        {
            if (exePackage != null)
                exePackage.OverWriteConfirmationType = confirmationType;
            if (msiPackage != null)
                msiPackage.OverWriteConfirmationType = confirmationType;
        }

        /// <summary>
        /// Pauses or resumes the build; the flag is shared, so it also reaches a build started by
        /// another instance.
        /// </summary>
        public void WaitObjects(bool wait)
        {
            CCommonLanguageBaseInstaller.IsWait = wait;
        }

        /// <summary>
        /// Cancels the build. The pause is released (else the build would wait forever), and last,
        /// so the paused build sees every cancel flag set.
        /// </summary>
        public void DeleteObjects()
        {
            CCommonLanguageBaseInstaller.IsCancel = true;
            if (exePackage != null)
                exePackage.IsCancelled = true;
            if (msiPackage != null)
                msiPackage.IsCancelled = true;
            CCommonLanguageBaseInstaller.IsWait = false;
            CLogger.ReportToLogFile("Package build cancelled.");
        }

        #endregion
    }
}
