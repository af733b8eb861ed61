using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;

namespace InstallerBuildTool
{
    /// <summary>
    /// Base of the MSI package classes. Each pass writes the directories, components and files of
    /// one package into BuildMSI\BuildMSI.wxs and the package name and output folder into
    /// BuildMSI\BuildMSI.wixproj next to the program, then builds the .msi with the WiX 3 tools in
    /// BuildMSI\wix3*-binaries. xmldoc is shared with the subclasses and may hold either file, so
    /// every method loads the file it edits and saves it before it returns.
    /// </summary>
    internal abstract class CMSIPackage
    {
        protected XmlDocument xmldoc = new XmlDocument();
        protected string msiPkgName = string.Empty;
        protected string rootDriverDirPath = string.Empty;
        protected string rootDirName = string.Empty;
        // Install folder on the target PC
        protected string outDirPath = string.Empty;
        protected string exeFile = string.Empty;
        protected string EXEFileName = string.Empty;
        protected string CmdArg = string.Empty;
        protected string ExeModuleName = string.Empty;
        protected string SelectedModule = string.Empty;
        protected string SelectedLanguage = string.Empty;
        protected string SelectedArchitecture = string.Empty;
        protected string tempSelectedArchitecture = string.Empty;
        protected string SelectedEmulation = string.Empty;
        protected int emuCount = 0;
        protected bool ppdFolderFound = false;
        // True when the last CreateMSI produced the .msi
        protected bool packageCreated = false;
        // Cleared by the subclasses when one run builds a 32 bit and a 64 bit package
        protected bool IsSingleArch = true;

        // Folder the .msi goes to, set by CreateOutputFolder
        private string msiOutputPath = string.Empty;
        // Directory ids by the names the subclasses pass for them, and by folder path
        private Dictionary<string, string> dirIdNames = new Dictionary<string, string>();
        private Dictionary<string, string> dirIdPaths = new Dictionary<string, string>();
        private string selectedLanguagetemp = string.Empty;

        public bool IsCancelled { get; set; }
        public EnumConfirmationType OverWriteConfirmationType { get; set; } = EnumConfirmationType.None;
        public event Action<string> LanguageSelected;
        public event Action<bool> isFileExist;

        // Language of the package being built; setting it tells the listener
        public string SelectedLanguagetemp
        {
            get { return selectedLanguagetemp; }
            set
            {
                selectedLanguagetemp = value;
                LanguageSelected?.Invoke(value);
            }
        }

        public abstract void UpdatePackageInformationInWix(string rootDirPath, string DrvModuleName, string ArchName, string pkgname, string seriesname, bool singlePkg, List<string> languagesLst,
            string cmpnyName, string outputDirPath, string destinationPath, string exeFileName, string cmdArgument);

        /// Path of the WiX source
        protected string GetWixBuildMSI()
        {
            return CCommonConstants.GetApplicationPath() + "\\BuildMSI\\BuildMSI.wxs";
        }

        /// Path of the WiX project
        protected string GetWixBuildScriptPath()
        {
            return CCommonConstants.GetApplicationPath() + "\\BuildMSI\\BuildMSI.wixproj";
        }

        /// Removes the directories and files under dirId and their feature entries
        protected void CleanFilesDataInWxs(string dirId)
        {
            xmldoc.Load(GetWixBuildMSI());
            XmlElement dir = FindElement("Directory", dirId);
            while (dir.HasChildNodes)
            {
                dir.RemoveChild(dir.FirstChild);
            }
            XmlElement feature = FindElement("Feature", null);
            foreach (XmlNode node in feature.ChildNodes.Cast<XmlNode>().Where(n => n.LocalName == "ComponentRef").ToList())
            {
                feature.RemoveChild(node);
            }
            xmldoc.Save(GetWixBuildMSI());
            dirIdNames.Clear();
            dirIdPaths.Clear();
        }

        /// Adds a directory; its id is the folder name under INSTALLDIR, else parent id + folder name
        protected void AddDirectoryInWxs(string dirPath, string parentDirId)
        {
            AddDirectory(dirPath, parentDirId, false);
        }

        /// Adds a directory whose id is always parent id + folder name
        protected void AddCommonDirectoryInWxs(string dirPath, string parentDirId)
        {
            AddDirectory(dirPath, parentDirId, true);
        }

        /// Adds the files directly in dirPath to the directory dirId, one component per file
        protected void UpdateFilesDataInWxs(string dirPath, string dirId)
        {
            if (!Directory.Exists(dirPath))
            {
                return;
            }
            xmldoc.Load(GetWixBuildMSI());
            string id = ResolveDirId(dirId, dirPath);
            XmlElement dir = FindElement("Directory", id);
            XmlElement feature = FindElement("Feature", null);

            foreach (string file in Directory.GetFiles(dirPath))
            {
                string name = LastName(file);
                // A file name already in this directory is not added again
                if (dir.ChildNodes.OfType<XmlElement>().Any(c => c.LocalName == "Component" && string.Compare(((XmlElement)c.FirstChild).GetAttribute("Name"), name, true) == 0))
                {
                    continue;
                }
                string hash = Hash(id + "|" + PathKey(file));
                XmlElement component = NewElement(dir, "Component", "cmp" + hash);
                component.SetAttribute("Guid", "*");
                XmlElement fileNode = NewElement(component, "File", "fil" + hash);
                fileNode.SetAttribute("Name", name);
                fileNode.SetAttribute("Source", file);
                fileNode.SetAttribute("KeyPath", "yes");
                NewElement(feature, "ComponentRef", "cmp" + hash);
            }
            xmldoc.Save(GetWixBuildMSI());
        }

        /// Adds the files of a folder found by the common walk
        protected void UpdateCommonFilesDataInWxs(string dirPath, string dirId)
        {
            UpdateFilesDataInWxs(dirPath, dirId);
        }

        /// Adds the files of an SCPort folder; its 32bit/64bit subfolders come with the walk
        protected void UpdateSCPortFilesDataInWxs(string dirPath, string dirId)
        {
            UpdateFilesDataInWxs(dirPath, dirId);
        }

        /// Adds every subfolder of dirPath with its files, recursively, under dirId
        protected void UpdateDirectoryFoldersAndFiles(string dirPath, string dirId)
        {
            if (!Directory.Exists(dirPath))
            {
                return;
            }
            foreach (string subDir in Directory.GetDirectories(dirPath))
            {
                AddFolderTree(subDir, dirId, null);
            }
        }

        /// Adds the help files and .inf at the root and the Tool folder
        protected void UpdateToolFolderandFiles(string rootDirPath, string parentDirId)
        {
            UpdateFilesDataInWxs(rootDirPath, parentDirId);
            AddFolderTree(rootDirPath + "\\" + CCommonConstants.strTool, parentDirId, null);
        }

        /// Adds the support folders (SCPrint, SCIPPPort, Font, bin, Tool, Manual for Printer, Files)
        protected void UpdateCommonFolderFiles(string rootDirPath, string parentDirId)
        {
            List<string> folders = new List<string>() { CCommonConstants.strSCPRINT, CCommonConstants.strSCIPPPort, CCommonConstants.strFont, CCommonConstants.strBin, CCommonConstants.strTool };
            if (CCommonConstants.strPrinter == SelectedModule)
            {
                folders.Add(CCommonConstants.strManual);
            }
            folders.Add(CCommonConstants.strFiles);
            foreach (string folder in folders)
            {
                AddFolderTree(rootDirPath + "\\" + folder, parentDirId, null);
            }
        }

        /// Adds the setup folder of Smon / Button Manager (at the root, else under the module) and the language-ID folder at the root
        protected void UpdateFilesForBM(string rootDirPath, string parentDirId, string language)
        {
            if (Directory.Exists(rootDirPath + "\\" + CCommonConstants.strSetupdir))
            {
                AddFolderTree(rootDirPath + "\\" + CCommonConstants.strSetupdir, parentDirId, null);
            }
            else
            {
                AddFolderTree(rootDirPath + "\\" + SelectedModule + "\\" + CCommonConstants.strSetupdir, parentDirId, null);
            }
            if (CCommonLanguageBaseInstaller.LanguageNames.ContainsKey(language))
            {
                AddFolderTree(rootDirPath + "\\" + CCommonLanguageBaseInstaller.LanguageNames[language], parentDirId, null);
            }
        }

        /// Adds the emulation folders of a language folder, without the other architecture's folders
        protected void UpdateEmulationFilesInWix(string languageDirPath, string archName)
        {
            if (!Directory.Exists(languageDirPath))
            {
                return;
            }
            string langId = ResolveDirId(SelectedLanguage, languageDirPath);
            UpdateFilesDataInWxs(languageDirPath, langId);
            foreach (string emuDir in Directory.GetDirectories(languageDirPath))
            {
                if (IsCancelled)
                {
                    return;
                }
                if (CCommonConstants.dirPPD == LastName(emuDir))
                {
                    ppdFolderFound = true;
                }
                emuCount++;
                AddFolderTree(emuDir, langId, archName);
            }
        }

        /// Sets the package name, install folder, output folder and manufacturer of this pass
        protected void UpdateMSIProperties(string rootDirPath, string pkgName, string seriesName, bool singlePkg, string companyName, string destinationPath)
        {
            // e.g. series "ABC_1.0" gives ABC_1.0_French, or ABC_1.0_French_64bit when both
            // architectures are built
            string name = string.Empty != seriesName ? seriesName : pkgName;
            if (string.Empty != name)
            {
                if (string.Empty != SelectedLanguagetemp)
                {
                    name = name + "_" + SelectedLanguagetemp;
                }
                if (!IsSingleArch)
                {
                    name = name + "_" + SelectedArchitecture;
                }
                xmldoc.Load(GetWixBuildScriptPath());
                foreach (XmlNode node in xmldoc.GetElementsByTagName("OutputName"))
                {
                    node.InnerText = name;
                }
                xmldoc.Save(GetWixBuildScriptPath());
                msiPkgName = name + CCommonConstants.MsiExtn;

                xmldoc.Load(GetWixBuildMSI());
                FindElement("Product", null).SetAttribute("Name", name);
                xmldoc.Save(GetWixBuildMSI());
                UpdateOutdirPathInWxs(name);
            }
            CreateOutputFolder(pkgName, seriesName, destinationPath, singlePkg);
            UpdateMSIPathInWixProj(pkgName, seriesName, destinationPath);
            UpdateManufacturerNameInWxs(companyName);
            UpdateDialogWxsInWixProj();
        }

        /// Installs into outDirPath\folderName on the target PC, or \Drivers\folderName on the system drive when outDirPath is empty
        protected void UpdateOutdirPathInWxs(string folderName)
        {
            xmldoc.Load(GetWixBuildMSI());
            FindElement("CustomAction", "SetINSTALLDIR").SetAttribute("Value", (string.Empty == outDirPath ? "[WindowsVolume]Drivers" : outDirPath.TrimEnd('\\')) + "\\" + folderName);
            xmldoc.Save(GetWixBuildMSI());
        }

        /// Creates the folder the .msi is written to
        protected void CreateOutputFolder(string pkgName, string seriesName, string destinationPath, bool singlePkg)
        {
            msiOutputPath = destinationPath;
            Directory.CreateDirectory(msiOutputPath);
        }

        /// Sets the output folder of the WiX project
        protected void UpdateMSIPathInWixProj(string pkgName, string seriesName, string destinationPath)
        {
            xmldoc.Load(GetWixBuildScriptPath());
            foreach (XmlNode node in xmldoc.GetElementsByTagName("OutputPath"))
            {
                node.InnerText = destinationPath.TrimEnd('\\') + "\\";
            }
            xmldoc.Save(GetWixBuildScriptPath());
        }

        /// Sets the manufacturer; an empty name keeps the one there
        protected void UpdateManufacturerNameInWxs(string companyName)
        {
            if (string.Empty == companyName)
            {
                return;
            }
            xmldoc.Load(GetWixBuildMSI());
            FindElement("Product", null).SetAttribute("Manufacturer", companyName);
            xmldoc.Save(GetWixBuildMSI());
        }

        /// Compiles BuildMSI\Dialog.wxs with the project when that file is there
        protected void UpdateDialogWxsInWixProj()
        {
            bool bDialog = File.Exists(CCommonConstants.GetApplicationPath() + "\\BuildMSI\\Dialog.wxs");
            xmldoc.Load(GetWixBuildScriptPath());
            List<XmlElement> compiles = xmldoc.GetElementsByTagName("Compile").Cast<XmlElement>().ToList();
            XmlElement dialog = compiles.FirstOrDefault(e => e.GetAttribute("Include") == "Dialog.wxs");
            if (bDialog && null == dialog)
            {
                dialog = xmldoc.CreateElement("Compile", xmldoc.DocumentElement.NamespaceURI);
                dialog.SetAttribute("Include", "Dialog.wxs");
                compiles[0].ParentNode.AppendChild(dialog);
            }
            else if (!bDialog && null != dialog)
            {
                dialog.ParentNode.RemoveChild(dialog);
            }
            xmldoc.Save(GetWixBuildScriptPath());
        }

        /// Raises isFileExist when the .msi is already there; the answer is left in OverWriteConfirmationType
        protected void IsMSIfileExist()
        {
            if (File.Exists(GetMSIFilePath()))
            {
                CCommonConstants.ConfirmPkgName = msiPkgName;
                isFileExist?.Invoke(true);
            }
        }

        /// Builds the .msi: candle compiles the project's sources, light links them
        protected void CreateMSI()
        {
            packageCreated = false;
            CCommonLanguageBaseInstaller.WaitProcess();
            if (IsCancelled)
            {
                return;
            }
            try
            {
                string buildDir = CCommonConstants.GetApplicationPath() + "\\BuildMSI";
                string msiFile = GetMSIFilePath();
                UpdateRunSetupInWxs();
                if (File.Exists(msiFile))
                {
                    File.Delete(msiFile);
                }
                string wixBinDir = Directory.GetDirectories(buildDir, "wix3*-binaries")[0];
                string sources = string.Empty;
                string objects = string.Empty;
                xmldoc.Load(GetWixBuildScriptPath());
                foreach (XmlElement compile in xmldoc.GetElementsByTagName("Compile"))
                {
                    sources += " \"" + buildDir + "\\" + compile.GetAttribute("Include") + "\"";
                    objects += " \"" + buildDir + "\\obj\\" + Path.GetFileNameWithoutExtension(compile.GetAttribute("Include")) + ".wixobj\"";
                }
                packageCreated = RunWixTool(wixBinDir + "\\candle.exe", "-nologo -out \"" + buildDir + "\\obj\\\\\"" + sources) &&
                                RunWixTool(wixBinDir + "\\light.exe", "-nologo -out \"" + msiFile + "\"" + objects) &&
                                File.Exists(msiFile);
            }
            catch (Exception ex)
            {
                CLogger.ReportToLogFile("CreateMSI: " + ex.Message);
            }
            if (!packageCreated)
            {
                CCommonConstants.strLabelPackageStatusMsg = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
            }
        }

        // Adds the directory, or finds the one of that name under the parent; returns its id
        private string AddDirectory(string dirPath, string parentDirId, bool bParentAndName)
        {
            string name = LastName(dirPath);
            xmldoc.Load(GetWixBuildMSI());
            string parentId = ResolveDirId(parentDirId, Path.GetDirectoryName(dirPath));
            XmlElement parent = FindElement("Directory", parentId);
            XmlElement dir = parent.ChildNodes.OfType<XmlElement>().FirstOrDefault(e => e.LocalName == "Directory" && e.GetAttribute("Name") == name);
            if (null == dir)
            {
                string baseId = MakeId(bParentAndName || CCommonConstants.strINSTALLDIR != parentId ? parentDirId + name : name);
                string id = baseId;
                for (int i = 1; null != FindElement("Directory", id); i++)
                {
                    id = baseId + "_" + i;
                }
                dir = NewElement(parent, "Directory", id);
                dir.SetAttribute("Name", name);
                xmldoc.Save(GetWixBuildMSI());
            }
            string dirId = dir.GetAttribute("Id");
            // The subclasses name a directory by its folder name or by parent id + folder name
            foreach (string key in new string[] { dirId, name, parentDirId + name })
            {
                if (!dirIdNames.ContainsKey(key))
                {
                    dirIdNames[key] = dirId;
                }
            }
            if (!dirIdPaths.ContainsKey(PathKey(dirPath)))
            {
                dirIdPaths[PathKey(dirPath)] = dirId;
            }
            return dirId;
        }

        // Adds a folder with its files and subfolders; archName leaves out the other architecture's folders
        private void AddFolderTree(string dirPath, string parentDirId, string archName)
        {
            string name = LastName(dirPath);
            if (IsCancelled || !Directory.Exists(dirPath) || CCommonConstants.IsOtherArchitectureFolder(name, archName))
            {
                return;
            }
            string dirId = AddDirectory(dirPath, parentDirId, false);
            UpdateFilesDataInWxs(dirPath, dirId);
            foreach (string subDir in Directory.GetDirectories(dirPath))
            {
                AddFolderTree(subDir, dirId, archName);
            }
        }

        // Directory id: an existing id, else the directory of that folder, else the name given to it, else INSTALLDIR
        private string ResolveDirId(string dirId, string dirPath)
        {
            string id;
            xmldoc.Load(GetWixBuildMSI());
            if (null != FindElement("Directory", dirId))
            {
                return dirId;
            }
            if ((null != dirPath && dirIdPaths.TryGetValue(PathKey(dirPath), out id)) || dirIdNames.TryGetValue(dirId, out id))
            {
                return id;
            }
            CLogger.ReportToLogFile("Directory " + dirId + " not found, " + CCommonConstants.strINSTALLDIR + " is used.");
            return CCommonConstants.strINSTALLDIR;
        }

        // Runs the chosen setup program with CmdArg from the installed files at the end of the install
        private void UpdateRunSetupInWxs()
        {
            xmldoc.Load(GetWixBuildMSI());
            foreach (XmlElement old in xmldoc.GetElementsByTagName("CustomAction").Cast<XmlElement>().Where(e => e.GetAttribute("Id") == "RunSetup")
                .Concat(xmldoc.GetElementsByTagName("Custom").Cast<XmlElement>().Where(e => e.GetAttribute("Action") == "RunSetup")).ToList())
            {
                old.ParentNode.RemoveChild(old);
            }
            // The setup file nearest the root whose path ends with the chosen name
            XmlElement exe = null;
            foreach (string exeName in new string[] { exeFile, EXEFileName }.Where(s => string.Empty != s))
            {
                exe = exe ?? xmldoc.GetElementsByTagName("File").Cast<XmlElement>().Where(f => PathKey(f.GetAttribute("Source")).EndsWith("\\" + PathKey(exeName)))
                    .OrderBy(f => f.GetAttribute("Source").Length).FirstOrDefault();
            }
            if (null != exe)
            {
                XmlElement action = NewElement(FindElement("Product", null), "CustomAction", "RunSetup");
                action.SetAttribute("FileKey", exe.GetAttribute("Id"));
                action.SetAttribute("ExeCommand", string.Empty != CmdArg ? CmdArg : " ");
                action.SetAttribute("Execute", "deferred");
                action.SetAttribute("Impersonate", "no");
                action.SetAttribute("Return", "ignore");
                XmlElement custom = xmldoc.CreateElement("Custom", xmldoc.DocumentElement.NamespaceURI);
                custom.SetAttribute("Action", "RunSetup");
                custom.SetAttribute("Before", "InstallFinalize");
                custom.InnerText = "NOT Installed";
                FindElement("InstallExecuteSequence", null).AppendChild(custom);
            }
            xmldoc.Save(GetWixBuildMSI());
        }

        // The .msi the project builds: OutputPath\OutputName.msi
        private string GetMSIFilePath()
        {
            XmlDocument project = new XmlDocument();
            project.Load(GetWixBuildScriptPath());
            string outputPath = project.GetElementsByTagName("OutputPath")[0].InnerText;
            if (!Path.IsPathRooted(outputPath))
            {
                outputPath = CCommonConstants.GetApplicationPath() + "\\BuildMSI\\" + outputPath;
            }
            msiPkgName = project.GetElementsByTagName("OutputName")[0].InnerText + CCommonConstants.MsiExtn;
            return outputPath.TrimEnd('\\') + "\\" + msiPkgName;
        }

        private bool RunWixTool(string toolPath, string arguments)
        {
            CLogger.ReportToLogFile(toolPath + " " + arguments);
            using (Process process = new Process())
            {
                process.StartInfo = new ProcessStartInfo(toolPath, arguments) { UseShellExecute = false, CreateNoWindow = true, RedirectStandardOutput = true, RedirectStandardError = true };
                process.Start();
                var error = process.StandardError.ReadToEndAsync();
                CLogger.ReportToLogFile(process.StandardOutput.ReadToEnd() + error.Result);
                process.WaitForExit();
                return 0 == process.ExitCode;
            }
        }

        private XmlElement FindElement(string tagName, string id)
        {
            return xmldoc.GetElementsByTagName(tagName).Cast<XmlElement>().FirstOrDefault(e => null == id || e.GetAttribute("Id") == id);
        }

        // New element in the document's namespace
        private XmlElement NewElement(XmlNode parent, string tagName, string id)
        {
            XmlElement element = xmldoc.CreateElement(tagName, xmldoc.DocumentElement.NamespaceURI);
            element.SetAttribute("Id", id);
            parent.AppendChild(element);
            return element;
        }

        // WiX identifier: ASCII letters, digits, '_' and '.', not starting with a digit or '.', at most 72 characters
        private static string MakeId(string raw)
        {
            StringBuilder id = new StringBuilder();
            foreach (char c in raw)
            {
                id.Append((c < 128 && (char.IsLetterOrDigit(c) || '.' == c)) ? c : '_');
            }
            if (0 == id.Length || char.IsDigit(id[0]) || '.' == id[0])
            {
                id.Insert(0, '_');
            }
            return id.Length > 72 ? id.ToString(0, 39) + "_" + Hash(raw) : id.ToString();
        }

        private static string Hash(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }

        private static string PathKey(string path)
        {
            return path.Replace('/', '\\').TrimEnd('\\').ToUpperInvariant();
        }

        private static string LastName(string path)
        {
            return path.TrimEnd('\\', '/').Split('\\', '/').Last();
        }
    }
}
