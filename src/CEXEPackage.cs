/*
 * Builds one Inno Setup package at a time by editing the shared setup.iss script in place and then
 * running ISCC.exe on it. Keyed values are written through WriteINISetting and
 * WritePrivateProfileSection, while [Languages], [Files] and [Run] lines are inserted as raw text.
 * [Files] destinations depend on appRootSourcePath and appDestDirPath: a folder under that root
 * keeps its relative path under {app}, and any other folder goes to {app}\<its own name>.
 * AddPackageInformationInScript and CreateOutputFolder fill outputName and outputFolder, which
 * IsEXEfileExist and CreateEXE then combine into the expected .exe path. Call them before those
 * two, and clear [Files] before UpdateRootFilesSectionInScript so stale lines and the root mapping
 * are reset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;

namespace InstallerBuildTool
{
    /// <summary>
    /// Base of the EXE package classes. It edits the shared Inno Setup script BuildEXE\setup.iss
    /// next to the program ([Languages], [Files], [Setup], [LangOptions] and [Run]) for one package
    /// at a time, then compiles it with BuildEXE\Inno Setup 5\ISCC.exe.
    /// </summary>
    internal abstract class CEXEPackage
    {
        #region "Member Variables"
        /// <summary>
        /// Checked before each folder in UpdateCommonFolders and after the wait in CreateEXE; once
        /// it is set, the remaining common folders are skipped and nothing is compiled.
        /// </summary>
        public bool IsCancelled { get; set; }
        /// <summary>
        /// Read by IsEXEfileExist right after isFileExist returns, so a handler that sets it there
        /// decides whether the existing package is deleted.
        /// </summary>
        public EnumConfirmationType OverWriteConfirmationType { get; set; }
        public event Action<string> LanguageSelected;
        /// <summary>
        /// Raised with true only when the .exe about to be built already exists.
        /// </summary>
        public event Action<bool> isFileExist;

        /// <summary>
        /// Reset at the start of each CreateEXE; true only when ISCC exits with 0 and the .exe is
        /// there afterwards.
        /// </summary>
        protected bool packageCreated = false;
        /// <summary>
        /// Set when an emulation walk meets the PPD folder; UpdateRunSectionInScript then writes no
        /// [Run] entry.
        /// </summary>
        protected bool ppdFolderFound = false;
        /// <summary>
        /// When false, every output name gets "_" plus the architecture appended, so the 32-bit and
        /// 64-bit packages don't overwrite each other.
        /// </summary>
        protected bool IsSingleArch = true;
        protected bool setupFilesAdded = false;
        protected string SelectedLanguage = string.Empty;
        protected string SelectedArchitecture = string.Empty;
        protected string tempSelectedArchitecture = string.Empty;
        protected string SelectedModule = string.Empty;
        protected string DriverModuleName = string.Empty;
        protected string EXEFileName = string.Empty;
        protected string CmdArg = string.Empty;
        protected string appDirPath = string.Empty;
        /// <summary>
        /// Inno Setup's install-folder constant; every DestDir written here starts from it.
        /// </summary>
        protected string szApp = "{app}";
        // DestDir of the folder given to UpdateRootFilesSectionInScript (appRootSourcePath).
        protected string appDestDirPath = "{app}";
        protected string appPath = string.Empty;
        /// <summary>
        /// Source folder that maps to appDestDirPath; while it is empty, each folder goes to
        /// {app}\&lt;folder name&gt;.
        /// </summary>
        protected string appRootSourcePath = string.Empty;
        /// <summary>
        /// Language folder that held the PPD folder, recorded by the emulation walk.
        /// </summary>
        protected string ppdLanguageDirPath = string.Empty;
        protected string rootDirName = string.Empty;

        // [Run] entry, kept so the path and the parameters can be set in either order.
        string runFileName = string.Empty;
        string runParameters = string.Empty;
        // Output of the next compile, as written to [Setup].
        string outputFolder = string.Empty;
        /// <summary>
        /// OutputBaseFilename without ".exe"; the existence check and the compile both add ".exe"
        /// to outputFolder\outputName.
        /// </summary>
        string outputName = string.Empty;
        string selectedLanguagetemp = string.Empty;

        // Language folder ID (as in the setup language folders) of each language name.
        static Dictionary<string, string> LanguageIDs
        {
            get
            {
                // An empty shared table triggers initialization on every access, not only the
                // first.
                if (0 == CCommonLanguageBaseInstaller.LanguageNames.Count)
                {
                    CCommonLanguageBaseInstaller.InitializeIDLanguages();
                }
                return CCommonLanguageBaseInstaller.LanguageNames;
            }
        }
        // Languages whose message file ships with Inno Setup 5 under the same name.
        static readonly string[] InnoLanguages = { "Catalan", "Czech", "Danish", "Dutch", "Finnish", "French", "German",
            "Greek", "Hebrew", "Hungarian", "Italian", "Japanese", "Norwegian", "Polish", "Portuguese", "Russian", "Spanish" };
        #endregion "Member Variables"

        protected CEXEPackage()
        {
            // With None, IsEXEfileExist deletes an existing package unless an isFileExist handler
            // changes the answer.
            OverWriteConfirmationType = EnumConfirmationType.None;
        }

        // Set once per language; reported to the caller as the language in progress.
        protected string SelectedLanguagetemp
        {
            get { return selectedLanguagetemp; }
            set
            {
                selectedLanguagetemp = value;
                // The null check lets the language be set when nobody listens.
                if (LanguageSelected != null)
                {
                    LanguageSelected(value);
                }
            }
        }

        public abstract void UpdatePackageInformationInInnoScript(string rootDirPath, string DrvModuleName, string ArchName, string pkgname, string seriesname, bool singlePkg, List<string> languagesLst,
            string cmpnyName, string UnzipPath, string destinationPath, string exeFileName, string cmdArgument);

        #region "Script sections"

        protected string GetInnoSetupBuildScriptPath()
        {
            // The path is rebuilt on each call and every edit goes straight to this file, so each
            // step sees what the previous one wrote.
            return CCommonConstants.GetApplicationPath() + "\\BuildEXE\\setup.iss";
        }

        //Clear the section, keeping its header
        protected void CleanInformationInScript(string sectionName)
        {
            NativeMethods.WritePrivateProfileSection(sectionName, string.Empty, GetInnoSetupBuildScriptPath());
            // Clearing [Files] also resets the root mapping, so folders added before the next
            // UpdateRootFilesSectionInScript get {app}\<folder name>. It also blanks the
            // architecture keys that CheckSystemArchNameForPackage may have set for a previous
            // package.
            if (CCommonConstants.secFiles == sectionName)
            {
                appRootSourcePath = string.Empty;
                appDestDirPath = szApp;
                CCommonConstants.WriteINISetting(GetInnoSetupBuildScriptPath(), CCommonConstants.secSetup, "ArchitecturesAllowed", string.Empty);
                CCommonConstants.WriteINISetting(GetInnoSetupBuildScriptPath(), CCommonConstants.secSetup, "ArchitecturesInstallIn64BitMode", string.Empty);
            }
        }

        protected void UpdateLanguageSectionInScript(string sectionName, string language)
        {
            // For example, "French" gives Languages\French.isl, "PortugueseB" gives
            // Languages\BrazilianPortuguese.isl, and "Arabic" is not in InnoLanguages, so it gets
            // Default.isl.
            string messagesFile = "Default.isl";
            if (InnoLanguages.Contains(language))
            {
                messagesFile = "Languages\\" + language + ".isl";
            }
            else if ("PortugueseB" == language)
            {
                messagesFile = "Languages\\BrazilianPortuguese.isl";
            }
            // Each line goes right after the section header, so languages added later appear
            // first.
            InsertLineInSection(sectionName, "Name: \"" + language + "\"; MessagesFile: \"compiler:" + messagesFile + "\"");
        }

        // Top-level files of the folder go to {app}; later folders get DestDirs relative to it.
        protected void UpdateRootFilesSectionInScript(string sectionName, string dirPath)
        {
            // From now on, dirPath itself maps to {app}, and C:\Drv\Sub\X under a root of C:\Drv
            // maps to {app}\Sub\X.
            appRootSourcePath = dirPath;
            appDestDirPath = szApp;
            // Non-recursive, so only the folder's top-level files are taken.
            AddFolderInScript(dirPath, false);
        }

        // Module/DrvModuleName/Archname: the folder's own files and its subfolders for the architecture
        protected void UpdateFilesSectionInScript(string sectionName, string dirPath, string arch)
        {
            AddFolderInScript(dirPath, false);
            // Only bin and the matching architecture folders are added whole; other subfolders are
            // walked again through UpdateFilesSectionInScript.
            AddArchitectureFolders(dirPath, arch);
        }

        protected void UpdateLanguageFilesInScript(string sectionName, string dirPath, string language, string arch)
        {
            // Top-level files of the language folder only; its emulation folders come from
            // UpdateEmulationFilesInInnoScript.
            AddFolderInScript(dirPath + "\\" + language, false);
        }

        // Emulation folders of the language folder; a PPD folder is kept for its own package.
        protected void UpdateEmulationFilesInInnoScript(string languageDirPath, string arch)
        {
            if (!Directory.Exists(languageDirPath))
            {
                return;
            }
            foreach (string emulationDir in Directory.GetDirectories(languageDirPath))
            {
                string name = Path.GetFileName(emulationDir);
                // The PPD folder is not added to this package; its language folder is remembered
                // for the separate PPD package.
                if (CCommonConstants.dirPPD == name)
                {
                    ppdFolderFound = true;
                    ppdLanguageDirPath = languageDirPath;
                }
                else if (CCommonConstants.strBin == name)
                {
                    // bin is taken whole, whatever the architecture.
                    AddFolderInScript(emulationDir, true);
                }
                else if (IsArchitectureFolder(name))
                {
                    // A folder for the other architecture is skipped; with arch equal to
                    // strArch32bit, for example, a folder named strArchVista64 adds nothing.
                    if (IsFolderForArchitecture(name, arch))
                    {
                        AddFolderInScript(emulationDir, true);
                    }
                }
                else
                {
                    // Any other folder is treated like a module folder: its own files, then its
                    // bin and architecture subfolders.
                    UpdateFilesSectionInScript(CCommonConstants.secFiles, emulationDir, arch);
                }
            }
        }

        protected void UpdateEmulationFilesInScript(string sectionName, string dirPath, bool flag)
        {
            // Recursive, so nested folders come along; the destination follows the root mapping in
            // AddFolderInScript.
            AddFolderInScript(dirPath, true);
        }

        // No language folder: the setup files and the language ID folder are taken instead
        protected void UpdateFilesForBM(string dirPath, string arch, string language)
        {
            string setupDir = dirPath;
            // The strSetupdir subfolder is preferred when it exists; otherwise dirPath itself is
            // used.
            if (Directory.Exists(dirPath + "\\" + CCommonConstants.strSetupdir))
            {
                setupDir = dirPath + "\\" + CCommonConstants.strSetupdir;
            }
            AddFolderInScript(setupDir, false);
            if (LanguageIDs.ContainsKey(language))
            {
                // The language-ID subfolder of the setup folder is added recursively; a language
                // missing from LanguageIDs adds nothing here.
                AddFolderInScript(setupDir + "\\" + LanguageIDs[language], true);
            }
        }

        protected void UpdateToolFolderandFiles(string dirPath)
        {
            // A missing Tool folder, or one without files, adds no line.
            AddFolderInScript(dirPath + "\\" + CCommonConstants.strTool, true);
        }

        protected void UpdateCommonFolders(string dirPath)
        {
            string[] commonFolders = { CCommonConstants.strSCPRINT, CCommonConstants.strSCIPPPort, CCommonConstants.strSCPort,
                CCommonConstants.strFont, CCommonConstants.strBin, CCommonConstants.strManual, CCommonConstants.strFiles };
            foreach (string folder in commonFolders)
            {
                // Cancellation is checked before each folder, so the folders still left are
                // skipped.
                if (IsCancelled)
                {
                    break;
                }
                AddFolderInScript(dirPath + "\\" + folder, true);
            }
        }

        protected void UpdateDirectoryFoldersAndFilesInScript(string sectionName, string dirPath)
        {
            AddFolderInScript(dirPath, true);
        }

        // Files of the PPD package: the PPD folder's subfolders for the architecture, under {app}\PPD
        protected void UpdatePPDFilesInScript(string ppdDirPath)
        {
            // The root becomes the PPD folder's parent, so the PPD folder keeps its own name under
            // appDestDirPath. For example, "C:\Drv\French\PPD\" is normalized and trimmed to
            // "C:\Drv\French\PPD"; the last backslash sits before "PPD", and the substring gives
            // "C:\Drv\French". The indices match the original string because Replace keeps the
            // length and TrimEnd only cuts the end.
            appRootSourcePath = ppdDirPath.Substring(0, ppdDirPath.Replace('/', '\\').TrimEnd('\\').LastIndexOf('\\'));
            // Uses tempSelectedArchitecture, so the PPD folder's architecture subfolders are
            // filtered by it.
            UpdateFilesSectionInScript(CCommonConstants.secFiles, ppdDirPath, tempSelectedArchitecture);
        }

        //Install in 64-bit mode when the folder holds only 64-bit architecture folders
        protected void CheckSystemArchNameForPackage(string dirPath)
        {
            // Names of all nested folders at any depth; a missing folder gives none and so counts
            // as not 64-bit.
            string[] folderNames = Directory.Exists(dirPath) ? Directory.GetDirectories(dirPath, "*", SearchOption.AllDirectories).Select(Path.GetFileName).ToArray() : new string[0];
            // For example, {64bit, Vista64} sets both keys to x64, {64bit, 32bit} leaves them
            // empty, and a tree with no architecture folders leaves them empty too.
            bool is64bit = folderNames.Any(name => IsFolderForArchitecture(name, CCommonConstants.strArch64bit))
                && !folderNames.Any(name => IsFolderForArchitecture(name, CCommonConstants.strArch32bit));
            CCommonConstants.WriteINISetting(GetInnoSetupBuildScriptPath(), CCommonConstants.secSetup, "ArchitecturesAllowed", is64bit ? "x64" : string.Empty);
            CCommonConstants.WriteINISetting(GetInnoSetupBuildScriptPath(), CCommonConstants.secSetup, "ArchitecturesInstallIn64BitMode", is64bit ? "x64" : string.Empty);
        }

        // A PPD package runs nothing after install
        protected void UpdateRunSectionInScript()
        {
            if (ppdFolderFound)
            {
                // Only the file name is cleared; runParameters stays for the next package.
                runFileName = string.Empty;
            }
            WriteRunSection();
        }

        protected void AddRootDirPathInScript(string exePath)
        {
            runFileName = exePath;
            WriteRunSection();
        }

        protected void AddParametersInScript(string arguments)
        {
            runParameters = arguments;
            WriteRunSection();
        }

        #endregion

        #region "Setup section"

        // Package name: series (or package) name, language, and the architecture when both are built
        protected void AddPackageInformationInScript(string pkgname, string seriesname, string language, string arch)
        {
            string appName = string.Empty != seriesname ? seriesname : pkgname;
            // For example, "ABC" with "French" and two architectures at "64bit" gives
            // "ABC_French_64bit". Without a language it gives "ABC", and without a name it gives
            // "French".
            outputName = (string.Empty == appName || string.Empty == language ? appName + language : appName + "_" + language) + (IsSingleArch ? string.Empty : "_" + arch);
            if (string.Empty == appName)
            {
                // With no series or package name, AppName and the product name fall back to the
                // output name, such as "French".
                appName = outputName;
            }
            CCommonConstants.WriteINISetting(GetInnoSetupBuildScriptPath(), CCommonConstants.secSetup, "AppName", appName);
            CCommonConstants.WriteINISetting(GetInnoSetupBuildScriptPath(), CCommonConstants.secSetup, CCommonConstants.keyVersionInfoProductName, appName);
            CCommonConstants.WriteINISetting(GetInnoSetupBuildScriptPath(), CCommonConstants.secSetup, "OutputBaseFilename", outputName);
        }

        protected void AddPpdPackageInformationInScript(string pkgname, string seriesname, string language, string arch)
        {
            AddPackageInformationInScript(pkgname, seriesname, language, arch);
            // The base output name was already written above, so OutputBaseFilename is written
            // again with "_" + dirPPD appended.
            outputName = outputName + "_" + CCommonConstants.dirPPD;
            CCommonConstants.WriteINISetting(GetInnoSetupBuildScriptPath(), CCommonConstants.secSetup, "OutputBaseFilename", outputName);
        }

        protected void AddLanguageID(string language)
        {
            // The value is "$" followed by the language's folder ID; a language outside the table
            // gets "$0009".
            CCommonConstants.WriteINISetting(GetInnoSetupBuildScriptPath(), CCommonConstants.secLangOptions, "LanguageID", LanguageIDs.ContainsKey(language) ? "$" + LanguageIDs[language] : "$0009");
            // Right-to-left layout is turned on only for Arabic and Hebrew.
            CCommonConstants.WriteINISetting(GetInnoSetupBuildScriptPath(), CCommonConstants.secLangOptions, CCommonConstants.keyRightToLeft, ("Arabic" == language || "Hebrew" == language) ? "yes" : "no");
        }

        protected void UpdateDefaultDirNameInScript(string sectionName, string keyName, string value)
        {
            CCommonConstants.WriteINISetting(GetInnoSetupBuildScriptPath(), sectionName, keyName, value);
        }

        // The icon is BuildEXE\setup.ico when present; without it the key is removed
        protected void UpdateIconFileInScript(string sectionName, string keyName)
        {
            string iconPath = CCommonConstants.GetApplicationPath() + "\\BuildEXE\\setup.ico";
            CCommonConstants.WriteINISetting(GetInnoSetupBuildScriptPath(), sectionName, keyName, File.Exists(iconPath) ? iconPath : null);
        }

        // The rest of [Setup] for the main package, also undoing what a PPD package changed
        protected void UpdateEXEProperties(string pkgname, string seriesname, bool singlePkg, string cmpnyName, string UnzipPath, string destinationPath, string language)
        {
            // An empty unzip path installs under {sd}\Drivers, Inno Setup's constant for the
            // system drive.
            UpdateDefaultDirNameInScript(CCommonConstants.secSetup, CCommonConstants.keyDefaultDirName, string.Empty == UnzipPath ? "{sd}\\Drivers" : UnzipPath);
            CCommonConstants.WriteINISetting(GetInnoSetupBuildScriptPath(), CCommonConstants.secSetup, CCommonConstants.keyAppPublisher, cmpnyName);
            UpdateIconFileInScript(CCommonConstants.secSetup, CCommonConstants.keySetupIconFile);
            // This also sets outputFolder, which the existence check and the compile rely on.
            CreateOutputFolder(destinationPath, singlePkg, language);
        }

        protected void CreateExeOutputFolder(string pkgname, string seriesname, string destinationPath, bool singlePkg)
        {
            // pkgname and seriesname are not used; the folder depends only on SelectedLanguage and
            // singlePkg.
            CreateOutputFolder(destinationPath, singlePkg, SelectedLanguage);
        }

        #endregion

        #region "Compile"

        // Asks through isFileExist when the package exists; unless the answer is No or No to all it is deleted
        protected void IsEXEfileExist()
        {
            // This must match what ISCC writes, OutputDir\OutputBaseFilename.exe, so the package
            // name and output folder have to be set first.
            string exePath = outputFolder + "\\" + outputName + ".exe";
            if (!File.Exists(exePath))
            {
                return;
            }
            // Set before the event so the handler can show which package already exists.
            CCommonConstants.ConfirmPkgName = outputName;
            if (isFileExist != null)
            {
                isFileExist(true);
            }
            // Any other answer deletes the file, including None when no handler changed it.
            if (EnumConfirmationType.No != OverWriteConfirmationType && EnumConfirmationType.NotoAll != OverWriteConfirmationType)
            {
                File.Delete(exePath);
            }
        }

        protected void CreateEXE()
        {
            // Reset first so that a cancel or failure below leaves it false.
            packageCreated = false;
            CCommonLanguageBaseInstaller.WaitProcess();
            // A cancel that arrives during the wait stops the build before ISCC starts.
            if (IsCancelled)
            {
                return;
            }
            string exePath = outputFolder + "\\" + outputName + ".exe";
            // The script path is quoted because the application folder may contain spaces.
            ProcessStartInfo psiCompiler = new ProcessStartInfo(CCommonConstants.GetApplicationPath() + "\\BuildEXE\\Inno Setup 5\\ISCC.exe", "\"" + GetInnoSetupBuildScriptPath() + "\"");
            psiCompiler.CreateNoWindow = true;
            psiCompiler.UseShellExecute = false;
            psiCompiler.RedirectStandardOutput = true;
            psiCompiler.RedirectStandardError = true;
            try
            {
                using (Process compiler = Process.Start(psiCompiler))
                {
                    // Standard output is read to the end before standard error, and both go to the
                    // log.
                    string output = compiler.StandardOutput.ReadToEnd() + compiler.StandardError.ReadToEnd();
                    compiler.WaitForExit();
                    CLogger.ReportToLogFile(output);
                    // Both a zero exit code and the file on disk are needed to count as created.
                    packageCreated = 0 == compiler.ExitCode && File.Exists(exePath);
                }
            }
            catch (Exception ex)
            {
                // Start failures, such as ISCC.exe missing, are only logged; packageCreated stays
                // false and the failure status is set below.
                CLogger.ReportToLogFile("ISCC.exe could not be run: " + ex.Message);
            }
            if (!packageCreated)
            {
                CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
            }
            CLogger.ReportToLogFile((packageCreated ? "Created " : "Failed to create ") + exePath);
        }

        #endregion

        #region "private Functions"

        // Per-language folder for separate packages; written as OutputDir
        private void CreateOutputFolder(string destinationPath, bool singlePkg, string language)
        {
            // For example, "D:\Out" with separate packages and "French" gives "D:\Out\French";
            // CreateDirectory does nothing when the folder already exists.
            outputFolder = singlePkg ? destinationPath : destinationPath + "\\" + language;
            Directory.CreateDirectory(outputFolder);
            CCommonConstants.WriteINISetting(GetInnoSetupBuildScriptPath(), CCommonConstants.secSetup, "OutputDir", outputFolder);
        }

        private static bool IsArchitectureFolder(string name)
        {
            // A name counts as an architecture folder when it matches either list.
            return IsFolderForArchitecture(name, CCommonConstants.strArch32bit) || IsFolderForArchitecture(name, CCommonConstants.strArch64bit);
        }

        // 32bit takes 32bit, 2kXPVista and Vista32; 64bit takes 64bit, XPVistax64 and Vista64; any other value takes all
        private static bool IsFolderForArchitecture(string name, string arch)
        {
            if (CCommonConstants.strArch32bit == arch)
            {
                return CCommonConstants.strArch32bit == name || CCommonConstants.strArch2kXPVista == name || CCommonConstants.strArchVista32 == name;
            }
            if (CCommonConstants.strArch64bit == arch)
            {
                return CCommonConstants.strArch64bit == name || CCommonConstants.strArchXPVistax64 == name || CCommonConstants.strArchVista64 == name;
            }
            // An architecture that is neither constant, such as an empty one, accepts every folder
            // name.
            return true;
        }

        private void AddArchitectureFolders(string dirPath, string arch)
        {
            if (!Directory.Exists(dirPath))
            {
                return;
            }
            foreach (string subDir in Directory.GetDirectories(dirPath))
            {
                string name = Path.GetFileName(subDir);
                // bin and the matching architecture folders are added recursively.
                if (CCommonConstants.strBin == name || (IsArchitectureFolder(name) && IsFolderForArchitecture(name, arch)))
                {
                    AddFolderInScript(subDir, true);
                }
                else if (!IsArchitectureFolder(name))
                {
                    UpdateFilesSectionInScript(CCommonConstants.secFiles, subDir, arch);
                }
            }
        }

        // One [Files] line for the folder's files (and subfolders), none for a folder without files
        private void AddFolderInScript(string dirPath, bool recurse)
        {
            // With recurse set, files in nested folders count; otherwise only top-level files do.
            if (!Directory.Exists(dirPath) || Directory.GetFiles(dirPath, "*", recurse ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly).Length == 0)
            {
                return;
            }
            string sourceDir = dirPath.Replace('/', '\\').TrimEnd('\\');
            string appRoot = appRootSourcePath.Replace('/', '\\').TrimEnd('\\');
            // Default for folders outside the root: {app} plus the last folder name only.
            string destDir = szApp + "\\" + sourceDir.Split('\\').Last();
            // Paths are compared case-insensitively, as Windows paths are.
            if (string.Compare(sourceDir, appRoot, true) == 0)
            {
                destDir = appDestDirPath;
            }
            else if (string.Empty != appRoot && sourceDir.StartsWith(appRoot + "\\", StringComparison.OrdinalIgnoreCase))
            {
                // For example, root "C:\Drv" with source "C:\Drv\French\PCL6" gives
                // "{app}\French\PCL6". The trailing backslash in the test keeps "C:\Drv2" from
                // matching "C:\Drv".
                destDir = appDestDirPath + "\\" + sourceDir.Substring(appRoot.Length + 1);
            }
            InsertLineInSection(CCommonConstants.secFiles, "Source: \"" + sourceDir + "\\*.*\"; DestDir: \"" + destDir + "\"; Flags: ignoreversion" + (recurse ? " recursesubdirs" : string.Empty) + ";");
        }

        private void WriteRunSection()
        {
            // The whole [Run] section is cleared and rebuilt from both fields on each call.
            NativeMethods.WritePrivateProfileSection("Run", string.Empty, GetInnoSetupBuildScriptPath());
            if (string.Empty != runFileName)
            {
                // Inno needs embedded quotes doubled and "{" doubled so it is not read as a
                // constant. For example, /d "{x}" becomes /d ""{{x}"".
                InsertLineInSection("Run", "Filename: \"" + runFileName + "\"; Parameters: \"" + runParameters.Replace("\"", "\"\"").Replace("{", "{{") + "\"; Flags: nowait postinstall");
            }
        }

        private void InsertLineInSection(string sectionName, string line)
        {
            // The whole script is read and rewritten for each inserted line. The header must match
            // exactly, and if the section is missing the line is silently dropped.
            List<string> lines = File.ReadAllLines(GetInnoSetupBuildScriptPath()).ToList();
            int index = lines.IndexOf("[" + sectionName + "]");
            if (index >= 0)
            {
                lines.Insert(index + 1, line);
                // Encoding.UTF8 writes a byte order mark at the start of the script.
                File.WriteAllLines(GetInnoSetupBuildScriptPath(), lines, Encoding.UTF8);
            }
        }

        #endregion "private Functions"
    }
}
