/*
 * Turns a raw driver and package tree into one installer tree per language and architecture.
 * CreateEachLanguageInstaller first copies each chosen language's module content into a shared
 * _BASE folder under the output folder. It then builds _EXPAND\<language>_<architecture> trees
 * from _BASE, deletes .sii files for the other architecture and edits setup.ini entries for
 * language and supported OS. All helpers share static state: the IsCancel and IsWait flags, polled
 * through WaitProcess, tempModuleName, and two language tables that must be filled before they are
 * read. Silent builds also write a Config.ini listing drivers, ports and the default printer, and
 * record each language's default printer in CCommonConstants.DefaultPrnValueForLanguages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO;
using System.Windows.Forms;

//common
namespace InstallerBuildTool
{
    //it contains base language installer related methords
    public static class CCommonLanguageBaseInstaller
    {
        //true - cancel
        public static bool IsCancel = false;
       
        //true - wait
        public static bool IsWait = false;

        //show root directory files
        public static string rootDirectoryPath = string.Empty;

        /// <summary>
        /// Maps language names to the "0x"-prefixed ids written into setup.ini.
        /// InitializeLanguagesID fills it at the start of each UpdateSetupINIFile call, so
        /// IsLanguageIDexist and the smon lookup only see entries after that call has begun.
        /// </summary>
        private static Dictionary<string, string> LanguagesIdDictionary = new Dictionary<string, string>();
        /// <summary>
        /// Maps language names to bare four-digit ids, which the code combines into folder paths
        /// inside raw trees. InitializeIDLanguages fills it, and CreateSmonBMLanguageFolders calls
        /// that before GetSourcePathAndDestinationPath or CopyLanguageFolderFilesForID read it. The
        /// "English" entry differs from the other table ("0809" here, "0x0009" there), so the two
        /// tables cannot be swapped.
        /// </summary>
        internal static Dictionary<string, string> LanguageNames = new Dictionary<string, string>();

        /// <summary>
        /// Holds the module name after the button manager substitution. CreateEachLanguageInstaller
        /// sets it, and CreateSpecificLanguageFolder reads it to decide whether whole subfolders
        /// are copied for printer-type modules.
        /// </summary>
        private static string tempModuleName = string.Empty;

        /// <summary>
        /// Initialize language id
        /// </summary>
        private static void InitializeLanguagesID()
        {
           
            // Clearing first lets the method be called once per setup.ini update; Dictionary.Add
            // throws on a key that is already present, so without this the second call would fail.
            LanguagesIdDictionary.Clear();

            // The default comparer is case-sensitive, so callers must pass names exactly as
            // listed, e.g. "EnglishA" and not "englisha"; any other spelling misses both the
            // lookup and the fallback logic built on it.
            LanguagesIdDictionary.Add("Spanish", "0x000a");
            LanguagesIdDictionary.Add("Finnish", "0x000b");
            LanguagesIdDictionary.Add("Hungarian", "0x000e");
            LanguagesIdDictionary.Add("Slovak", "0x001b");
            LanguagesIdDictionary.Add("Swedish", "0x001d");
            LanguagesIdDictionary.Add("Thai", "0x001e");
            LanguagesIdDictionary.Add("Turkish", "0x001f");
            LanguagesIdDictionary.Add("Czech", "0x0005");
            LanguagesIdDictionary.Add("Danish", "0x0006");
            LanguagesIdDictionary.Add("German", "0x0007");
            LanguagesIdDictionary.Add("Greek", "0x0008");
            // Three English keys share one value, so the table can't be read backwards from id to
            // name. IsLanguageIDexist also falls back to this same value when a language is
            // missing.
            LanguagesIdDictionary.Add("EnglishA", "0x0009");
            LanguagesIdDictionary.Add("English", "0x0009");
            LanguagesIdDictionary.Add("EnglishJ", "0x0009");
            LanguagesIdDictionary.Add("Italian", "0x0010");
            LanguagesIdDictionary.Add("Dutch", "0x0013");
            LanguagesIdDictionary.Add("Norwegian", "0x0014");
            LanguagesIdDictionary.Add("Polish", "0x0015");
            LanguagesIdDictionary.Add("Romanian", "0x0018");
            LanguagesIdDictionary.Add("Russian", "0x0019");
            LanguagesIdDictionary.Add("French", "0x040c");
            LanguagesIdDictionary.Add("PortugueseB", "0x0416");
            LanguagesIdDictionary.Add("Portuguese", "0x0816");
            LanguagesIdDictionary.Add("Japanese", "0x0011");
            LanguagesIdDictionary.Add("Catalan", "0x0003");
            LanguagesIdDictionary.Add("Chinese2", "0x0404");
            LanguagesIdDictionary.Add("Chinese1", "0x0804");
            LanguagesIdDictionary.Add("Arabic", "0x0001");
            LanguagesIdDictionary.Add("Hebrew", "0x000D");
            LanguagesIdDictionary.Add("Korean", "0x0012");
            LanguagesIdDictionary.Add("Malay", "0x003e");
            LanguagesIdDictionary.Add("Vietnamese", "0x002a");
        }

        /// <summary>
        /// Initialize IDLanguages
        /// </summary>
        internal static void InitializeIDLanguages()
        {
            // Called again every time CreateSmonBMLanguageFolders finds a setup source, so it must
            // clear before adding or the duplicate keys would make Add throw.
            LanguageNames.Clear();
            // Values carry no "0x" prefix because they are joined into paths, e.g. rootPath\000a
            // for "Spanish", by GetSourcePathAndDestinationPath and CopyLanguageFolderFilesForID.
            LanguageNames.Add("Spanish", "000a");
            LanguageNames.Add("Finnish", "000b");
            LanguageNames.Add("Hungarian", "000e");
            LanguageNames.Add("Slovak", "001b");
            LanguageNames.Add("Swedish", "001d");
            LanguageNames.Add("Thai", "001e");
            LanguageNames.Add("Turkish", "001f");
            LanguageNames.Add("Czech", "0005");
            LanguageNames.Add("Danish", "0006");
            LanguageNames.Add("German", "0007");
            LanguageNames.Add("Greek", "0008");
            LanguageNames.Add("EnglishA", "0009");
            LanguageNames.Add("Italian", "0010");
            LanguageNames.Add("Dutch", "0013");
            LanguageNames.Add("Norwegian", "0014");
            LanguageNames.Add("Polish", "0015");
            LanguageNames.Add("Romanian", "0018");
            LanguageNames.Add("Russian", "0019");
            LanguageNames.Add("French", "040c");
            LanguageNames.Add("PortugueseB", "0416");
            // "English" maps to "0809" here while "EnglishA" and "EnglishJ" map to "0009", so an
            // id-based folder search for "English" looks for a folder named 0809.
            LanguageNames.Add("English", "0809");
            LanguageNames.Add("Portuguese", "0816");
            LanguageNames.Add("Japanese", "0011");
            LanguageNames.Add("Catalan", "0003");
            LanguageNames.Add("Chinese2", "0404");
            LanguageNames.Add("Chinese1", "0804");
            LanguageNames.Add("Arabic", "0001");
            LanguageNames.Add("Hebrew", "000D");
            LanguageNames.Add("Korean", "0012");
            LanguageNames.Add("Malay", "003e");
            LanguageNames.Add("Vietnamese", "002a");
             // Order of insertion does not affect lookups; every read goes by key.
             LanguageNames.Add("EnglishJ", "0009");

        }

        /// <summary>
        /// All languages installer will be created
        /// </summary>
        /// <param name="rootPath"></param>
        /// <param name="outputFolderPath"></param>
        /// <param name="selectedRawPackageArchitecture"></param>
        /// <param name="isSilent"></param>
        /// <param name="isSinglepkg"></param>
        /// <param name="outputType"></param>
        public static void CreateEachLanguageInstaller(string rootPath, string outputFolderPath,
            string moduleName, List<string> languageLst, string sysArchType, bool isSilent,
            bool isSinglepkg, string outputType, List<DriverInformation> drvInfoData = null)
        {
            // Holds one architecture name, or two for the combined choice; the expand phase builds
            // one tree per entry for each language.
            List<string> arch_list = new List<string>();
            List<string> modulelst = new List<string>();
            // rawPath stays equal to rootPath for the whole run; basePath is reassigned inside
            // both phases.
            string rawPath = string.Empty;
            string basePath = string.Empty;

            //init the defult printer values
            CCommonConstants.DefaultPrnValueForLanguages.Clear();

            //finding the architecture types
            if (CCommonConstants.str32bitand64bit == sysArchType)
            {
                // The combined choice becomes both architectures, so two languages with the
                // combined choice give four _EXPAND trees, e.g. EnglishA_32bit and EnglishA_64bit
                // for each.
                arch_list.Add(CCommonConstants.strArch32bit);
                arch_list.Add(CCommonConstants.strArch64bit);
            }
            else
                arch_list.Add(sysArchType);

            // The button manager module is built from the utility module's content. The name is
            // swapped before tempModuleName is stored, so every later step sees the utility name.
            if (CCommonConstants.strBtnManager == moduleName)
                moduleName = CCommonConstants.strUtility;

            // The combined printer and scanner modules split into two module passes that share
            // each language and target folder. Every later step runs once for the printer and once
            // for the scanner.
            if (string.Compare(CCommonConstants.strPrnScanner, moduleName, true) == 0 ||
                string.Compare(CCommonConstants.strPrnPDLScanner, moduleName, true) == 0)
            {
                modulelst.Add(CCommonConstants.strPrinter);
                modulelst.Add(CCommonConstants.strScanner);
            }
            else
            {
                modulelst.Add(moduleName);
            }

            if ((CCommonConstants.strPrnScanner == moduleName) || (CCommonConstants.strPrnPDLScanner == moduleName))
            {
                // Turning silent mode off for the combined modules means WriteConfigFileData is
                // never reached for them, so their trees get no Config.ini.
                isSilent = false;
            }

            // Must be set before any copy so CreateSpecificLanguageFolder sees the right module in
            // both phases.
            tempModuleName = moduleName;
            // Public copy of the output folder for other classes; concatenating "" turns a null
            // path into an empty string.
            rootDirectoryPath = outputFolderPath + "";

            // Blocks here while paused, and returns on cancel before anything in the output folder
            // has been deleted.
            WaitProcess();
            if (IsCancel)
                return;

            //create the "_BASE" folder in the installer path
            if (Directory.Exists(Path.Combine(outputFolderPath, "_BASE")))
                CCommonConstants.RemoveFolder(Path.Combine(outputFolderPath, "_BASE"));

            // Base phase: every language copies into the same _BASE root. Same-named files from
            // different languages overwrite each other, and only language-named subfolders stay
            // apart.
            foreach (string language in languageLst)
            {
                rawPath = rootPath;
                basePath = Path.Combine(outputFolderPath, "_BASE");

                // A cancel here returns from the whole method, so the expand phase never starts.
                if (IsCancel)
                    return;

                if (!Directory.Exists(basePath))
                    CreateFolder(basePath);

                foreach (string moduleTempName in modulelst)
                {
                    // The break below only leaves the module loop; the cancel check at the top of
                    // the next language pass then returns.
                    WaitProcess();

                    if (IsCancel)
                        break;

                    // In package mode with separate packages, the raw root already holds one
                    // prebuilt folder per module and language, e.g. Printer_EnglishA, which is
                    // copied as-is; a missing one is skipped without notice. Otherwise the tree is
                    // assembled from its parts below.
                    if (!isSinglepkg && CCommonConstants.strGeneratePackageInstaller == outputType)
                    {
                        if (Directory.Exists(Path.Combine(rootPath, moduleTempName + "_" + language)))
                            CopyDirectory(Path.Combine(rootPath, moduleTempName + "_" + language),
                                Path.Combine(basePath, moduleTempName + "_" + language));
                    }
                    else
                    {
                        // Silent is forced off here, so no Config.ini is written into _BASE;
                        // config data only goes into _EXPAND trees.
                        CreateModulePath(rawPath, moduleTempName, false, language, basePath);

                        // Besides copying setup files, this refills LanguageNames. The id lookups
                        // in the next call depend on that, so this order must stay.
                        CreateSmonBMLanguageFolders(rawPath, moduleTempName, language, basePath);

                        // Passing the combined architecture value copies every architecture
                        // subfolder into _BASE unfiltered; the filtering happens per architecture
                        // in the expand phase.
                        CreateSpecificLanguageFolder(rawPath, moduleTempName, language,
                        CCommonConstants.str32bit64bit, basePath);

                        // The base phase uses the variant that creates the SCPort folder first;
                        // the expand phase uses CreateSCPortFolder instead.
                        CopySCPortFolderToBasePath(rawPath, moduleTempName, basePath);

                        //creation of support folders
                        CreateCommonFolders(rawPath, moduleTempName, basePath, false);
                    }
                }
            }

            //create _EXPAND folder for storing installer generated locale tree
            if (Directory.Exists(Path.Combine(outputFolderPath, "_EXPAND")))
                CCommonConstants.RemoveFolder(Path.Combine(outputFolderPath, "_EXPAND"));

            // Expand phase: one tree per language and architecture, each built from _BASE and then
            // given its own setup.ini edits.
            foreach (string language in languageLst)
            {
                foreach (string architecture_Type in arch_list)
                {
                    string expandPath = string.Empty;
                    string subFolderPath = string.Empty;

                    WaitProcess();

                    // The break only leaves the architecture loop. The language loop keeps going,
                    // but each later pass breaks here at once without doing any work.
                    if (IsCancel)
                        break;

                    // Example: "EnglishA" and "32bit" give _EXPAND\EnglishA_32bit. One package with
                    // several languages gathers them all in one tree named after the module, as
                    // _EXPAND\Printer_32bit, which the common package classes read first.
                    subFolderPath = (isSinglepkg && languageLst.Count > 1 ? moduleName.Replace("/", "") : language) + "_" + architecture_Type; //EnglishA_32bit - 2 sub_folders
                    // In a single package with several languages, every language resolves to the
                    // same subFolderPath. Their copies then merge into one tree, and setup.ini
                    // there is edited once per language.
                    expandPath = Path.Combine(outputFolderPath, "_EXPAND", subFolderPath);

                    // The expand phase needs this folder to exist up front, because CopyFiles used
                    // further down does not create its target.
                    if (!Directory.Exists(expandPath))
                        CreateFolder(expandPath);

                    //supportedOS_Arch (each type of supported OS has separate ".SII" file ) 
                    foreach (string moduleTempName in modulelst)
                    {
                        string subFolder = string.Empty;

                        WaitProcess();

                        if (IsCancel)
                            break;

                        // Reset on every module, because the previous module may have narrowed
                        // basePath to its own module_language folder.
                        basePath = Path.Combine(outputFolderPath, "_BASE");
                        // A prebuilt module_language folder copied in package mode becomes the source
                        // for that module and language, in place of the shared _BASE root. The
                        // combined modules have one such folder per module, as the base phase copied.
                        if (!isSinglepkg && CCommonConstants.strGeneratePackageInstaller == outputType &&
                            Directory.Exists(Path.Combine(outputFolderPath,
                            "_BASE", moduleTempName + "_" + language)))
                        {
                            basePath = Path.Combine(outputFolderPath,
                            "_BASE", moduleTempName + "_" + language);
                        }

                        // If the chosen folder has files directly in it, as a prebuilt
                        // module_language folder or a root-file layout does, it is used as is.
                        // Otherwise the module's subfolder is used, e.g. _BASE holding only
                        // subfolders gives _BASE\Printer.
                        if (Directory.GetFiles(basePath).Count() != 0)
                            subFolder = basePath;
                        else
                            subFolder = Path.Combine(basePath, moduleTempName);

                        // This is the only call where isSilent can be true, so Config.ini only
                        // lands in _EXPAND trees, filled from drvInfoData.
                        CreateModulePath(subFolder, moduleTempName, isSilent, language, expandPath, drvInfoData);

                        CreateSmonBMLanguageFolders(subFolder, moduleTempName, language, expandPath);

                        // Passing the single architecture here means only the matching
                        // architecture subfolders are copied, as CreateSpecificLanguageFolder
                        // chooses them.
                        CreateSpecificLanguageFolder(subFolder, moduleTempName, language,
                            architecture_Type, expandPath);
                        
                        // Runs after the language folder copy so the .sii files just copied are
                        // pruned. It scans the whole expandPath, including modules copied earlier
                        // in this loop.
                        RemoveOSDependentFiles(expandPath, architecture_Type);

                        // Copied from the same subFolder source so each expand tree gets its own
                        // SCPort folder, whose setup.ini UpdateSetupINIFile later leaves alone in
                        // multi-language builds.
                        CreateSCPortFolder(subFolder, moduleTempName, language, expandPath);

                        //creation of support folders
                        CreateCommonFolders(subFolder, moduleTempName, expandPath, true);

                        // Only setup.ini files directly in expandPath are edited; copies deeper in
                        // the tree keep their SupportOS entries.
                        UpdateSetupIniFileWithSystemType(expandPath, architecture_Type);

                        WaitProcess();

                        if (IsCancel)
                            break;
                    }

                    WaitProcess();

                    if (IsCancel)
                        break;

                    // The count is above 1 only for a single package holding several languages;
                    // UpdateSetupINIFile then turns on the language dialog instead of fixing one
                    // language. Separate packages always pass 1, e.g. three languages as separate
                    // packages pass 1 three times.
                    if (isSinglepkg && languageLst.Count > 1)
                    {
                        UpdateSetupINIFile(expandPath, language,
                            moduleName, languageLst.Count);
                    }
                    else
                    {
                        UpdateSetupINIFile(expandPath, language,
                            moduleName, 1);
                    }
                }
            }
        }

        /// <summary>
        /// Creation of smon, utility and bm folders path
        /// </summary>
        /// <param name="rootPath"></param>
        /// <param name="moduleName"></param>
        /// <param name="language"></param>
        /// <param name="languageInstallerPath"></param>
        private static void CreateSmonBMLanguageFolders(string rootPath, string moduleName, string language,
            string languageInstallerPath)
        {
            // Both stay empty until a layout is matched below; the last branch always sets them,
            // so they are never empty after the if chain.
            string strSrcPath = string.Empty;
            string strDestPath = string.Empty;

            // Lookup order is root\setup, then root\module\setup, then the root itself. The
            // destination mirrors whichever layout matched, so the output keeps the same nesting
            // as the source.
            if (Directory.Exists(Path.Combine(rootPath, CCommonConstants.strSetupdir)))
            {
                strDestPath = Path.Combine(languageInstallerPath, CCommonConstants.strSetupdir);
                strSrcPath = Path.Combine(rootPath, CCommonConstants.strSetupdir);
            }
            else if (Directory.Exists(Path.Combine(rootPath, moduleName, CCommonConstants.strSetupdir)))
            {
                strDestPath = Path.Combine(languageInstallerPath, moduleName, CCommonConstants.strSetupdir);
                strSrcPath = Path.Combine(rootPath, moduleName, CCommonConstants.strSetupdir);
            }
            else
            {
                // Fallback: the whole root is the source, so for smon or setip the full root is
                // copied recursively.
                strDestPath = languageInstallerPath;
                strSrcPath = rootPath;
            }

            //copy the setup folder whole files for "smon", "Utility"
            if (Directory.Exists(strSrcPath))
            {
                WaitProcess();

                if (IsCancel)
                    return;

                // Refilled here so the id lookups in CopyLanguageFolderFilesForID and in the later
                // GetSourcePathAndDestinationPath call see a complete table.
                InitializeIDLanguages();

                // smon and setip get a full recursive copy, utility gets only top-level files, and
                // any other module copies nothing here beyond the language files handled below.
                if (string.Compare("smon", moduleName, true) == 0 ||
                    string.Compare(CCommonConstants.strSetIp, moduleName, true) == 0)
                {
                    CopyDirectory(strSrcPath, strDestPath);
                }
                else if (string.Compare("utility", moduleName, true) == 0)
                {
                    //copy the root files to utlity setup folder
                    CreateFolder(strDestPath);
                    // CopyFiles does not create its target, which is why the folder is created on
                    // the line before.
                    CopyFiles(strSrcPath, strDestPath);
                }
            }

            //copy the language files to main setup folder ( setup / EnglishA )
            if (!Directory.Exists(Path.Combine(strSrcPath, language)))
                CopyLanguageFolderFilesForID(strSrcPath, language, strDestPath);
        }

        /// <summary>
        /// Copy language files to main language folder ( setup path )
        /// </summary>
        /// <param name="srcPath"></param>
        /// <param name="langName"></param>
        /// <param name="destPath"></param>
        private static void CopyLanguageFolderFilesForID(string srcPath, string langName,
            string destPath)
        {
            string strLangID = string.Empty;

            // A name missing from LanguageNames copies nothing at all, not even the top-level
            // setup files.
            if (LanguageNames.Keys.Contains(langName))
            {
                // The key is known to exist here, so FirstOrDefault always yields that key's id.
                strLangID = LanguageNames.Where(p => p.Key == langName)
                        .Select(p => p.Value).FirstOrDefault();

                // Only a source holding a folder named by the id counts, e.g. setup\000a for
                // "Spanish"; without it nothing is copied.
                if (Directory.Exists(Path.Combine(srcPath, strLangID)))
                {
                    WaitProcess();

                    if (IsCancel)
                        return;

                    // CopyDirectory creates destPath\id with its parents, so destPath exists by
                    // the time the top-level files are copied next to it.
                    CopyDirectory(Path.Combine(srcPath, strLangID), Path.Combine(destPath, strLangID));
                    CopyFiles(srcPath, destPath);
                }
            }
        }

        /// <summary>
        /// Craete specific language folders
        /// </summary>
        /// <param name="rootPath"></param>
        /// <param name="moduleName"></param>
        /// <param name="language"></param>
        /// <param name="sysType"></param>
        /// <param name="languageInstallerPath"></param>
        private static void CreateSpecificLanguageFolder(string rootPath, string moduleName, string language,
            string sysType, string languageInstallerPath)
        {
            // Both start empty because GetSourcePathAndDestinationPath treats two empty strings as
            // "no layout matched" and then falls back to the roots.
            string specificLangFolderPath = string.Empty;
            string srcPath = string.Empty;

            // The first ref argument receives the destination and the second receives the source.
            // So here specificLangFolderPath is the output folder and srcPath is the folder being
            // read from.
            GetSourcePathAndDestinationPath(rootPath, moduleName, language, languageInstallerPath,
                ref specificLangFolderPath, ref srcPath);

            WaitProcess();

            if (IsCancel)
                return;

            // srcPath holds the source language folder here, so its top-level files are copied
            // into the output language folder before the sub-folders are filtered by architecture.
            if (Directory.Exists(srcPath))
            {
                // Top-level files are copied only when some exist; the target folder is created
                // first because CopyFiles doesn't create it.
                if (Directory.GetFiles(srcPath).Count() != 0)
                {
                    CreateFolder(specificLangFolderPath);
                    CopyFiles(srcPath, specificLangFolderPath);
                }

                //create the base lang if files are common for both 32bit and 64bit !
                List<string> cmnFolders = new List<string>();
                // Names of 32-bit architecture folders looked for under each subfolder of the
                // language source; the 64-bit list below plays the same role for 64-bit trees.
                cmnFolders.Add(CCommonConstants.strArch32bit);
                cmnFolders.Add(CCommonConstants.strArch2kXPVista);
                cmnFolders.Add(CCommonConstants.strArchVista32);

                List<string> cmnFolders64bit = new List<string>();
                cmnFolders64bit.Add(CCommonConstants.strArch64bit);
                cmnFolders64bit.Add(CCommonConstants.strArchXPVistax64);
                cmnFolders64bit.Add(CCommonConstants.strArchVista64);

                //if files are folder based !
                DirectoryInfo dir = new DirectoryInfo(srcPath);
                // Only direct subfolders are walked; each one is then copied whole or filtered by
                // architecture.
                DirectoryInfo[] dirs = dir.GetDirectories("*.*");

                foreach (DirectoryInfo dir0 in dirs)
                {
                    WaitProcess();

                    if (IsCancel)
                        return;

                    // The combined architecture, used in the base phase, or the bin folder is
                    // copied whole with nested folders, so nothing is filtered.
                    if (CCommonConstants.str32bit64bit == sysType || CCommonConstants.strBin == dir0.Name)
                    {
                        CopyDirectory(Path.Combine(srcPath, dir0.Name),
                            Path.Combine(specificLangFolderPath, dir0.Name));
                    }
                    else if ("32bit" == sysType)
                    {
                        // For each 32-bit name, a matching child copies only its top-level files,
                        // and a subfolder that itself carries the name copies its own top-level
                        // files. E.g. src\PPD\32bit present copies its files into out\PPD\32bit.
                        foreach (string cmnFolder in cmnFolders)
                        {
                            if (Directory.Exists(Path.Combine(srcPath, dir0.Name, cmnFolder)))
                            {
                                CreateFolder(Path.Combine(specificLangFolderPath, dir0.Name, cmnFolder));

                                CopyFiles(Path.Combine(srcPath, dir0.Name, cmnFolder),
                                    Path.Combine(specificLangFolderPath, dir0.Name, cmnFolder));
                            }
                            else if (string.Compare(dir0.Name, cmnFolder) == 0)
                            {
                                CreateFolder(Path.Combine(specificLangFolderPath, dir0.Name));

                                CopyFiles(Path.Combine(srcPath, dir0.Name),
                                    Path.Combine(specificLangFolderPath, dir0.Name));
                            }
                        }

                        // For modules other than printer and the combined ones, the whole
                        // subfolder is copied after the filtered copy, so the architecture
                        // filtering only limits printer-type modules.
                        if (CCommonConstants.strPrinter != tempModuleName &&
                            CCommonConstants.strPrnScanner != tempModuleName
                            && CCommonConstants.strPrnPDLScanner != tempModuleName)
                            CopyDirectory(Path.Combine(srcPath, dir0.Name),
                                Path.Combine(specificLangFolderPath, dir0.Name));
                    }
                    else if (CCommonConstants.strArch64bit == sysType)
                    {
                        // Same filtering for 64-bit trees, with an extra PPD branch used when no
                        // 64-bit PPD child exists.
                        foreach (string cmnFolder in cmnFolders64bit)
                        {
                            if (Directory.Exists(Path.Combine(srcPath, dir0.Name, cmnFolder)))
                            {
                                CreateFolder(Path.Combine(specificLangFolderPath, dir0.Name, cmnFolder));

                                CopyFiles(Path.Combine(srcPath, dir0.Name, cmnFolder),
                                    Path.Combine(specificLangFolderPath, dir0.Name, cmnFolder));
                            }
                            else if (string.Compare(dir0.Name, cmnFolder) == 0)
                            {
                                CreateFolder(Path.Combine(specificLangFolderPath, dir0.Name));

                                CopyFiles(Path.Combine(srcPath, dir0.Name),
                                    Path.Combine(specificLangFolderPath, dir0.Name));
                            }
                            else if (CCommonConstants.dirPPD == dir0.Name &&
                                CCommonConstants.strArch64bit == cmnFolder)
                            {
                                //copy 32bit files into 64bit arch, because 64bit ppd files not available !
                                if (Directory.Exists(Path.Combine(srcPath, dir0.Name, CCommonConstants.strArch32bit)))
                                {
                                    // Reached only on the 64-bit name pass and only when PPD has
                                    // no 64-bit child. The 32-bit PPD files are copied under the
                                    // 64-bit name, and the two branches below are tried only when
                                    // no 32-bit folder exists.
                                    CreateFolder(Path.Combine(specificLangFolderPath,
                                        dir0.Name, CCommonConstants.strArch64bit));

                                    CopyFiles(Path.Combine(srcPath, dir0.Name, CCommonConstants.strArch32bit),
                                        Path.Combine(specificLangFolderPath,
                                        dir0.Name, CCommonConstants.strArch64bit));
                                }
                                //copy XP / 2003x32bit ppd files into xp,2003 64bit !
                                else if (Directory.Exists(Path.Combine(srcPath, dir0.Name,
                                    CCommonConstants.strArch2kXPVista)))
                                {
                                    // The XP and Vista 32-bit PPD files are copied under the
                                    // 64-bit XP and Vista name when neither a 64-bit nor a 32-bit
                                    // PPD folder exists.
                                    CreateFolder(Path.Combine(specificLangFolderPath, dir0.Name,
                                        CCommonConstants.strArchXPVistax64));

                                    CopyFiles(Path.Combine(srcPath, dir0.Name, CCommonConstants.strArch2kXPVista),
                                        Path.Combine(specificLangFolderPath, dir0.Name,
                                        CCommonConstants.strArchXPVistax64));
                                }
                                //copy vista32 bit ppd files into xp,2003 64bit !
                                else if (Directory.Exists(Path.Combine(srcPath, dir0.Name,
                                    CCommonConstants.strArchVista32)))
                                {
                                    // Last choice: Vista 32-bit PPD files become the Vista 64-bit
                                    // folder.
                                    CreateFolder(Path.Combine(specificLangFolderPath, dir0.Name,
                                        CCommonConstants.strArchVista64));

                                    CopyFiles(Path.Combine(srcPath, dir0.Name, CCommonConstants.strArchVista32),
                                        Path.Combine(specificLangFolderPath, dir0.Name,
                                        CCommonConstants.strArchVista64));
                                }
                            }
                        }

                        // Same whole-folder copy as in the 32-bit branch, skipped for printer-type
                        // modules so their filtered result stands.
                        if (CCommonConstants.strPrinter != tempModuleName &&
                            CCommonConstants.strPrnScanner != tempModuleName
                            && CCommonConstants.strPrnPDLScanner != tempModuleName)
                            CopyDirectory(Path.Combine(srcPath, dir0.Name),
                                Path.Combine(specificLangFolderPath, dir0.Name));
                    }
                }
            }
        }

        /// <summary>
        /// Get source path and destination path
        /// </summary>
        /// <param name="rootPath"></param>
        /// <param name="moduleName"></param>
        /// <param name="language"></param>
        /// <param name="languageInstallerPath"></param>
        /// <param name="tempDestPath"></param>
        /// <param name="tempSrcPath"></param>
        private static void GetSourcePathAndDestinationPath(string rootPath, string moduleName,
            string language, string languageInstallerPath, ref string tempDestPath, ref string tempSrcPath)
        {
            //src path from setup_ROOT or Module_ROOT folder path
            if (Directory.Exists(Path.Combine(rootPath, language)))
            {
                // Name-based folders are tried first, but any id-based match below overwrites
                // them. E.g. with both rootPath\Spanish and rootPath\000a present, the 000a folder
                // wins.
                tempDestPath = Path.Combine(languageInstallerPath, language);
                tempSrcPath = Path.Combine(rootPath, language);
            }
            else if (Directory.Exists(Path.Combine(rootPath, moduleName, language)))
            {
                tempDestPath = Path.Combine(languageInstallerPath, moduleName, language);
                tempSrcPath = Path.Combine(rootPath, moduleName, language);
            }

            // FirstOrDefault gives null for a language missing from LanguageNames, or when the
            // table is still empty, and then the id-based search is skipped.
            string strLangID = LanguageNames.Where(p => p.Key == language)
                        .Select(p => p.Value).FirstOrDefault();

            if(strLangID != null)
            {
                // Id folders are tried in this order: root\id, root\module\id,
                // root\module\setup\id, root\setup\id; the first existing one is used.
                if (Directory.Exists(Path.Combine(rootPath, strLangID)))
                {
                    tempDestPath = Path.Combine(languageInstallerPath, strLangID);
                    tempSrcPath = Path.Combine(rootPath, strLangID);
                }
                else if (Directory.Exists(Path.Combine(rootPath, moduleName, strLangID)))
                {
                    tempDestPath = Path.Combine(languageInstallerPath, moduleName, strLangID);
                    tempSrcPath = Path.Combine(rootPath, moduleName, strLangID);
                }
                else if (Directory.Exists(Path.Combine(rootPath, moduleName,
                    CCommonConstants.strSetupdir, strLangID)))
                {
                    tempDestPath = Path.Combine(languageInstallerPath,
                        moduleName, CCommonConstants.strSetupdir, strLangID);

                    tempSrcPath = Path.Combine(rootPath, moduleName,
                        CCommonConstants.strSetupdir, strLangID);
                }
                else if (Directory.Exists(Path.Combine(rootPath, CCommonConstants.strSetupdir, strLangID)))
                {
                    tempDestPath = Path.Combine(languageInstallerPath,
                        CCommonConstants.strSetupdir, strLangID);

                    tempSrcPath = Path.Combine(rootPath, CCommonConstants.strSetupdir, strLangID);
                }
            }

            // Callers pass empty strings, so both are still empty only when no candidate folder
            // existed. Both sides then fall back to the whole root and the whole target folder.
            if (string.Empty == tempSrcPath && string.Empty == tempDestPath)
            {
                tempDestPath = languageInstallerPath;
                tempSrcPath = rootPath;
            }
        }

        /// <summary>
        /// Copy SC port folder
        /// </summary>
        /// <param name="language"></param>
        /// <param name="languageInstallerPath"></param>
        private static void CreateSCPortFolder(string rootPath, string moduleName, string language, string languageInstallerPath)
        {
            string strSrcPath = string.Empty;
            string strDestPath = string.Empty;

            // The same two layouts as the base-phase variant: root\SCPort first, then
            // root\module\SCPort, with the target mirroring the match.
            if (Directory.Exists(Path.Combine(rootPath, CCommonConstants.strSCPort)))
            {
                strDestPath = Path.Combine(languageInstallerPath, CCommonConstants.strSCPort);
                strSrcPath = Path.Combine(rootPath, CCommonConstants.strSCPort);
            }
            else if (Directory.Exists(Path.Combine(rootPath, moduleName, CCommonConstants.strSCPort)))
            {
                strDestPath = Path.Combine(languageInstallerPath, moduleName, CCommonConstants.strSCPort);
                strSrcPath = Path.Combine(rootPath, moduleName, CCommonConstants.strSCPort);
            }

            // No SCPort folder in either layout means nothing to copy.
            if (string.Empty == strSrcPath || string.Empty == strDestPath)
                return;

            // CopyDirectory creates the target with its parents, so no CreateFolder call is needed
            // here.
            CopyDirectory(strSrcPath, strDestPath);
        }

        /// <summary>
        /// Copy SC port folder to base path
        /// </summary>
        /// <param name="rootPath"></param>
        /// <param name="moduleName"></param>
        /// <param name="languageInstallerPath"></param>
        private static void CopySCPortFolderToBasePath(string rootPath, string moduleName, string languageInstallerPath)
        {
            string strSrcPath = string.Empty;
            string strDestPath = string.Empty;

            // Root-level SCPort is preferred over the module-level one, as in CreateSCPortFolder.
            if (Directory.Exists(Path.Combine(rootPath, CCommonConstants.strSCPort)))
            {
                strDestPath = Path.Combine(languageInstallerPath, CCommonConstants.strSCPort);
                strSrcPath = Path.Combine(rootPath, CCommonConstants.strSCPort);
            }
            else if (Directory.Exists(Path.Combine(rootPath, moduleName, CCommonConstants.strSCPort)))
            {
                strDestPath = Path.Combine(languageInstallerPath, moduleName, CCommonConstants.strSCPort);
                strSrcPath = Path.Combine(rootPath, moduleName, CCommonConstants.strSCPort);
            }

            if (string.Empty == strSrcPath || string.Empty == strDestPath)
                return;

            // The folder is created before the pause and cancel check, so a cancel here leaves it
            // empty.
            CreateFolder(strDestPath);

            WaitProcess();

            if (IsCancel)
                return;

            if (Directory.Exists(strSrcPath))
                CopyDirectory(strSrcPath, strDestPath);
        }

        /// <summary>
        /// Creation of Common folders ( Files, SCPRINT, SCIPPPORT, Manual, Font )
        /// </summary>
        /// <param name="rootPath"></param>
        /// <param name="moduleName"></param>
        /// <param name="languageInstallerPath"></param>
        private static void CreateCommonFolders(string rootPath, string moduleName, string languageInstallerPath, bool isExpand)
        {
            // Folders are copied in list order; later copies overwrite same-named files from
            // earlier ones.
            List<string> folders = new List<string>();
            folders.Add(CCommonConstants.strSCPRINT);
            folders.Add(CCommonConstants.strSCIPPPort);
            folders.Add(CCommonConstants.strFont);
            folders.Add(CCommonConstants.strBin);
            folders.Add(CCommonConstants.strTool);

            // The manual folder is only considered for the printer module.
            if (CCommonConstants.strPrinter == moduleName)
                folders.Add(CCommonConstants.strManual);

            folders.Add(CCommonConstants.strFiles);

            foreach (string folder in folders)
            {
                WaitProcess();

                if (IsCancel)
                    break;

                // In the expand phase font and manual are skipped, so they exist only in _BASE and
                // never reach the per-language trees.
                if (isExpand && ((string.Compare(folder, CCommonConstants.strFont, true) == 0) ||
                    string.Compare(folder, CCommonConstants.strManual, true) == 0))
                    continue;

                // A root-level folder wins over one under the module folder; the target mirrors
                // whichever layout matched.
                if (Directory.Exists(Path.Combine(rootPath, folder)))
                {
                    CopyDirectory(Path.Combine(rootPath, folder),
                         Path.Combine(languageInstallerPath, folder));
                }
                else if (Directory.Exists(Path.Combine(rootPath, moduleName, folder)))
                {
                    CopyDirectory(Path.Combine(rootPath, moduleName, folder),
                         Path.Combine(languageInstallerPath, moduleName, folder));
                }
            }
        }

        /// <summary>
        /// Create module path
        /// </summary>
        /// <param name="rootPath"></param>
        /// <param name="moduleName"></param>
        /// <param name="bSilentPkg"></param>
        /// <param name="language"></param>
        /// <param name="languageInstallerPath"></param>
        private static void CreateModulePath(string rootPath, string moduleName, bool bSilentPkg,
            string language, string languageInstallerPath, List<DriverInformation> driverInfo = null)
        {
            // Three cases: a module folder with top-level files, a module folder holding only
            // subfolders, and no module folder at all. The last two both take the root's own
            // top-level files.
            if (Directory.Exists(Path.Combine(rootPath, moduleName)))
            {
                // Only top-level files count here, so a module folder holding nothing but
                // subfolders falls through to the root-file case.
                if (Directory.GetFiles(Path.Combine(rootPath, moduleName)).Count() != 0)
                {
                    WaitProcess();

                    if (IsCancel)
                        return;

                    // Created first because CopyFiles doesn't create its target.
                    CreateFolder(Path.Combine(languageInstallerPath, moduleName));

                    CopyFiles(Path.Combine(rootPath, moduleName),
                         Path.Combine(languageInstallerPath, moduleName));

                    // In silent builds Config.ini goes next to the module files, e.g.
                    // expandPath\Printer\Config.ini.
                    if (bSilentPkg)
                    {
                        WriteConfigFileData(Path.Combine(languageInstallerPath, moduleName), language, driverInfo);
                    }
                }
                else
                {
                    //it means, root files are available
                    CreateRootFolderPath(rootPath, bSilentPkg, language, languageInstallerPath, driverInfo);
                }
            }
            else //it is folder based language installer
            {
                // Copies the root's own top-level files straight into the target root; nested
                // folders are left to the other copy steps.
                CreateRootFolderPath(rootPath, bSilentPkg, language, languageInstallerPath, driverInfo);
            }
        }

        /// <summary>
        /// Create root folders path ( leang installer path )
        /// </summary>
        /// <param name="rootPath"></param>
        /// <param name="isSilent"></param>
        /// <param name="language"></param>
        /// <param name="languageInstallerPath"></param>
        private static void CreateRootFolderPath(string rootPath, bool isSilent, string language,
            string languageInstallerPath, List<DriverInformation> driverInfo = null)
        {
            // Nothing is copied when the root is missing or has no top-level files, so silent
            // builds get no Config.ini in that case either.
            if (Directory.Exists(rootPath) && Directory.GetFiles(rootPath).Count() != 0)
            {
                WaitProcess();

                if (IsCancel)
                    return;

                // The target must already exist because CopyFiles doesn't create it; both callers
                // pass _BASE or an _EXPAND folder created earlier.
                CopyFiles(rootPath, languageInstallerPath);

                if (isSilent)
                {
                    //Write config file data
                    WriteConfigFileData(languageInstallerPath, language, driverInfo);
                }
            }
        }

        /// <summary>
        /// Create folder
        /// </summary>
        /// <param name="path"></param>
        private static void CreateFolder(string path)
        {
            // Directory.CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Checks Folder exists or not
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static bool IsFolderExists(string path)
        {
            // Returns true exactly when Directory.Exists does.
            if (Directory.Exists(path))
                return true;

            return false;
        }
        /// <summary>
        /// To copy files from basepath to respective folders
        /// </summary>
        /// <param name="srcPath"></param>
        /// <param name="destPath"></param>
        private static void CopyFiles(string srcPath, string destPath)
        {
            // An I/O error is passed to the caller, so the build stops and reports the failure.
            if (!Directory.Exists(srcPath))
            {
                // A missing source is a quiet no-op, so callers can pass paths they never checked.
                return;
            }
            else
            {
                //if the dirPath is not exist
                DirectoryInfo sourceDirInfo = new DirectoryInfo(srcPath);
                // Only top-level files; subfolders are ignored, which is what CopyDirectory is
                // for.
                FileInfo[] fileInfo = sourceDirInfo.GetFiles();

                foreach (FileInfo file in fileInfo)
                {
                    WaitProcess();

                    // Breaking on cancel leaves a partial copy in the target.
                    if (IsCancel)
                        break;

                    string destinationFilePath = Path.Combine(destPath, file.Name);
                    // Overwrite is on, so when several languages share one tree the last copy of a
                    // same-named file wins. The target folder must already exist.
                    file.CopyTo(destinationFilePath, true);
                }
                return;
            }
        }

        /// <summary>
        /// To copy files from basepath to respective folders to respective folders
        /// </summary>
        /// <param name="srcPath"></param>
        /// <param name="destPath"></param>
        private static void CopyDirectory(string srcPath, string destPath)
        {
            // Errors, also in nested folders, are passed to the caller as in CopyFiles.
            if (!Directory.Exists(srcPath))
            {
                // A missing source is a quiet no-op, matching CopyFiles.
                return;
            }
            else
            {
                //to check if last charater in destpath is '/' (or) not and add '/'
                if (destPath[destPath.Length - 1] != Path.DirectorySeparatorChar)
                    destPath = destPath + Path.DirectorySeparatorChar;


                //to check destpath exiting 
                if (!Directory.Exists(destPath))
                {
                    // Creates the target and any missing parents, so callers never need
                    // CreateFolder before this.
                    Directory.CreateDirectory(destPath);
                }

                // Files and folders come back together; folders recurse, files are copied with
                // overwrite. The separator added above lets names be appended by plain
                // concatenation.
                string[] dirlist = Directory.GetFileSystemEntries(srcPath);

                foreach (string filepath in dirlist)
                {
                    WaitProcess();

                    if (IsCancel)
                        break;

                    //to check in fileslist if it has folder
                    if (Directory.Exists(filepath))
                    {
                        //  recursive call to check 
                        CopyDirectory(filepath, destPath + Path.GetFileName(filepath));
                    }
                    else
                    {
                        //copy the files from source folder to destination folder
                        File.Copy(filepath, destPath + Path.GetFileName(filepath), true);
                    }
                }
            }
        }

        /// <summary>
        /// Update setup.ini file
        /// </summary>
        /// <param name="rootPath"></param>
        private static void UpdateSetupINIFile(string rootPath, string languageName, string moduleName, int langCount)
        {
            // One buffer is reused for every read; each read replaces its contents.
            StringBuilder stringBuilder = new StringBuilder(CCommonConstants.iniSecModelBufSize);

            bool bLangStatus = false;

            if (Directory.Exists(rootPath))
            {
                // Only a setup.ini directly in rootPath is edited; copies deeper in the tree are
                // left alone.
                string[] allFiles = Directory.GetFiles(rootPath, "setup.ini",
                    SearchOption.TopDirectoryOnly);

                // Fills LanguagesIdDictionary, which IsLanguageIDexist and the smon default lookup
                // below depend on.
                InitializeLanguagesID();

                foreach (string file in allFiles)
                {
                    WaitProcess();

                    if (IsCancel)
                        return;

                    // A non-empty key1 in the languages section is what sends an smon file down
                    // the multi-language branch.
                    NativeMethods.GetPrivateProfileString(CCommonConstants.strsecLanguages, "key1",
                           "", stringBuilder, CCommonConstants.iniSecModelBufSize, file);

                    // Multi-language packages, and smon files with key1 set, keep every listed
                    // language and switch the language dialog on; every other file is pinned to
                    // one language.
                    if (1 < langCount || (string.Compare(CCommonConstants.strSmon, moduleName, true) == 0
                        && string.Empty != stringBuilder.ToString()))
                    {
                        //this is for scport , we need to use language = auto !
                        if (Directory.GetParent(file).ToString().Split(Path.DirectorySeparatorChar).Last() ==
                            CCommonConstants.strSCPort)
                            continue;

                        // Receives the section names as UTF-16 text separated by nulls; the unused
                        // tail splits into empty strings, which match no section name.
                        byte[] bSectionData = new byte[1024];

                        NativeMethods.GetPrivateProfileSectionNames(bSectionData, bSectionData.Length, file);

                        string strSectionName = Encoding.Unicode.GetString(bSectionData);
                        string[] sectionNames = strSectionName.Split('\0');

                        foreach (string sectionName in sectionNames)
                        {
                            WaitProcess();

                            if (IsCancel)
                                break;

                            // The flag is written only when the startup section already exists, so
                            // a file without that section doesn't gain one.
                            if (CCommonConstants.strkeyStartUp == sectionName)
                            {
                                NativeMethods.WritePrivateProfileString(sectionName, CCommonConstants.strkeyEnableLangDlg,
                                "Y", file);
                            }
                        }

                        if (string.Compare(CCommonConstants.strSmon, moduleName, true) == 0)
                        {
                            // The indexer throws for a name missing from LanguagesIdDictionary, so
                            // smon builds only accept listed language names.
                            NativeMethods.WritePrivateProfileString(CCommonConstants.strsecLanguages,
                                CCommonConstants.strkeyDefault, LanguagesIdDictionary[languageName], file);
                        }
                    }
                    else
                    {
                        // A non-empty Count marks a setup.ini that lists languages; that decides
                        // which rewrite branch runs below.
                        NativeMethods.GetPrivateProfileString(CCommonConstants.strsecLanguages, "Count",
                               "", stringBuilder, CCommonConstants.iniSecModelBufSize, file);

                        string strLangID = string.Empty;

                        //check the language id is exist in ini file
                        IsLanguageIDexist(languageName, ref bLangStatus, file, ref strLangID);

                        // Both branches clear the section and write the default and key0 entries;
                        // only this one also writes Count=1. E.g. Spanish found as key2 leaves
                        // default=0x000a, Count=1, key0=0x000a.
                        if (string.Empty != stringBuilder.ToString()) //this is valid ini file for language installation
                        {
                            NativeMethods.WritePrivateProfileSection(CCommonConstants.strsecLanguages,
                                string.Empty, file); //Clear the section
                            NativeMethods.WritePrivateProfileString(CCommonConstants.strsecLanguages,
                                CCommonConstants.strkeyDefault, strLangID, file); // fill section

                            NativeMethods.WritePrivateProfileString(CCommonConstants.strsecLanguages,
                                "Count", "1", file); // fill section
                            NativeMethods.WritePrivateProfileString(CCommonConstants.strsecLanguages, "key0",
                                strLangID, file); // fill section
                        }
                        else //"CopyFiles" is not valid ini file for it is system folder, hence put the language section with empty data
                        {
                            NativeMethods.WritePrivateProfileSection(CCommonConstants.strsecLanguages, string.Empty, file); //Clear the section
                            NativeMethods.WritePrivateProfileString(CCommonConstants.strsecLanguages, CCommonConstants.strkeyDefault, strLangID, file); // fill section
                            NativeMethods.WritePrivateProfileString(CCommonConstants.strsecLanguages, "key0", strLangID, file); // fill section
                        }

                        // The returned count is the number of characters read, so it is non-zero
                        // exactly when the key has a value.
                        int nStatus = NativeMethods.GetPrivateProfileString(CCommonConstants.strkeyStartUp, CCommonConstants.strkeyEnableLangDlg,
                                   "", stringBuilder, CCommonConstants.iniSecModelBufSize, file);

                        // When the key has a value it is written back empty, which turns the
                        // language dialog off for a single-language package.
                        if (string.Empty != stringBuilder.ToString() || nStatus != 0)
                        {
                            NativeMethods.WritePrivateProfileString(CCommonConstants.strkeyStartUp, CCommonConstants.strkeyEnableLangDlg,
                                string.Empty, file);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check language id is exist or not
        /// </summary>
        /// <param name="languageName"></param>
        /// <param name="bLangStatus"></param>
        /// <param name="file"></param>
        private static void IsLanguageIDexist(string languageName, ref bool bLangStatus, string file, ref string tmpLanguageID)
        {
            // TryGetValue sets the id to null when the name is missing.
            LanguagesIdDictionary.TryGetValue(languageName, out tmpLanguageID);

            if (tmpLanguageID == null)
                tmpLanguageID = "0x0009";

            int nCount = 0;
            StringBuilder stringBuilder = new StringBuilder(CCommonConstants.iniSecModelBufSize);

            // Walks key0, key1 and so on until a key is missing or empty, or its value equals the
            // id. E.g. key0=0x0009, key1=0x000a finds Spanish at key1.
            while (nCount >= 0)
            {
                NativeMethods.GetPrivateProfileString(CCommonConstants.strsecLanguages, "key" + nCount,
                        "", stringBuilder, CCommonConstants.iniSecModelBufSize, file);

                if (string.Empty != stringBuilder.ToString())
                {
                    if (stringBuilder.ToString() == tmpLanguageID)
                    {
                        bLangStatus = true;
                        break;
                    }

                    nCount++;
                }
                else
                {
                    break;
                }
            }

            // An id the file doesn't list falls back to the value the table gives the English
            // entries.
            if (!bLangStatus)
                tmpLanguageID = "0x0009";
        }

        /// <summary>
        /// Clears the other architecture's entries in the SupportOS section of setup.ini: nine x64
        /// keys for a 32-bit tree, seven x86 keys for a 64-bit tree. The keys stay with empty
        /// values, and any other architecture value leaves the file unchanged.
        /// </summary>
        private static void UpdateSetupIniFileWithSystemType(string rootPath, string systemType)
        {
            if (Directory.Exists(rootPath))
            {
                string[] allFiles = Directory.GetFiles(rootPath, "setup.ini",
                    SearchOption.TopDirectoryOnly);

                foreach (string file in allFiles)
                {
                    WaitProcess();

                    if (IsCancel)
                        return;

                    byte[] bSectionData = new byte[1024];

                    // Section names are read first so the keys are written only into files that
                    // already have a SupportOS section.
                    NativeMethods.GetPrivateProfileSectionNames(bSectionData, bSectionData.Length, file);

                    string strSectionName = Encoding.Unicode.GetString(bSectionData);
                    string[] sectionNames = strSectionName.Split('\0');

                    foreach (string sectionName in sectionNames)
                    {
                        WaitProcess();

                        if (IsCancel)
                            break;

                        if (CCommonConstants.secSupportOS == sectionName)
                        {
                            if (CCommonConstants.strArch32bit == systemType)
                            {
                                NativeMethods.WritePrivateProfileString(CCommonConstants.secSupportOS,
                                    CCommonConstants.keyXPx64, string.Empty, file);

                                NativeMethods.WritePrivateProfileString(CCommonConstants.secSupportOS,
                                    CCommonConstants.keyVistax64, string.Empty, file);

                                NativeMethods.WritePrivateProfileString(CCommonConstants.secSupportOS,
                                    CCommonConstants.key7x64, string.Empty, file);

                                NativeMethods.WritePrivateProfileString(CCommonConstants.secSupportOS,
                                    CCommonConstants.key8x64, string.Empty, file);

                                NativeMethods.WritePrivateProfileString(CCommonConstants.secSupportOS,
                                    CCommonConstants.key2003x64, string.Empty, file);

                                NativeMethods.WritePrivateProfileString(CCommonConstants.secSupportOS,
                                    CCommonConstants.key2008x64, string.Empty, file);

                                NativeMethods.WritePrivateProfileString(CCommonConstants.secSupportOS,
                                    CCommonConstants.key2012x64, string.Empty, file);

                                NativeMethods.WritePrivateProfileString(CCommonConstants.secSupportOS,
                                    CCommonConstants.key10x64, string.Empty, file);
                                NativeMethods.WritePrivateProfileString(CCommonConstants.secSupportOS,
                                    CCommonConstants.key2016x64, string.Empty, file);
                            }
                            else if (CCommonConstants.strArch64bit == systemType)
                            {
                                NativeMethods.WritePrivateProfileString(CCommonConstants.secSupportOS,
                                    CCommonConstants.keyXPx86, string.Empty, file);

                                NativeMethods.WritePrivateProfileString(CCommonConstants.secSupportOS,
                                    CCommonConstants.keyVistax86, string.Empty, file);

                                NativeMethods.WritePrivateProfileString(CCommonConstants.secSupportOS,
                                    CCommonConstants.key7x86, string.Empty, file);

                                NativeMethods.WritePrivateProfileString(CCommonConstants.secSupportOS,
                                    CCommonConstants.key8x86, string.Empty, file);

                                NativeMethods.WritePrivateProfileString(CCommonConstants.secSupportOS,
                                    CCommonConstants.key2003x86, string.Empty, file);

                                NativeMethods.WritePrivateProfileString(CCommonConstants.secSupportOS,
                                    CCommonConstants.key2008x86, string.Empty, file);

                                NativeMethods.WritePrivateProfileString(CCommonConstants.secSupportOS,
                                    CCommonConstants.key10x86, string.Empty, file);
                            }
                        }
                    }
                }
            }
        }

        private static void RemoveOSDependentFiles(string rootPath, string systemType)
        {
            // Searches the whole tree, so .sii files in every module and nested folder are
            // checked.
            string[] sysFiles = Directory.GetFiles(rootPath, "*.sii", SearchOption.AllDirectories);

            foreach (string sysFile in sysFiles)
            {
                WaitProcess();

                if (IsCancel)
                    return;

                // The last path segment is the file name; names are compared without regard to
                // case.
                var arrFilePath = sysFile.Split(Path.DirectorySeparatorChar);
                var fileName = arrFilePath.Last();

                if (CCommonConstants.strArch64bit == systemType)
                {
                    // A 64-bit tree drops these six files; any .sii not listed stays.
                    if (fileName.Equals("vista.sii", StringComparison.OrdinalIgnoreCase) ||
                    fileName.Equals("win2k.sii", StringComparison.OrdinalIgnoreCase) ||
                    fileName.Equals("winxp.sii", StringComparison.OrdinalIgnoreCase) ||
                    fileName.Equals("win7.sii", StringComparison.OrdinalIgnoreCase) ||
                    fileName.Equals("2003svr.sii", StringComparison.OrdinalIgnoreCase) ||
                    fileName.Equals("2008svr.sii", StringComparison.OrdinalIgnoreCase))
                    {
                        File.Delete(sysFile);
                    }
                }
                else
                    if (CCommonConstants.strArch32bit == systemType)
                {
                    // A 32-bit tree drops these three 64-bit files. Any other architecture value
                    // deletes nothing.
                    if (fileName.Equals("vista64.sii", StringComparison.OrdinalIgnoreCase) ||
                        fileName.Equals("win7x64.sii", StringComparison.OrdinalIgnoreCase) ||
                        fileName.Equals("xpx64.sii", StringComparison.OrdinalIgnoreCase))
                    {
                        File.Delete(sysFile);
                    }
                }
            }
        }

        /// <summary>
        /// Walks numbered driver sections from 1 upward and sets each one's language key to the
        /// upper-cased language. It stops at the first section whose language key reads back empty,
        /// or on cancel. It reads through CCommonConstants.secDriver and writes through
        /// iniSecDRIVER.
        /// </summary>
        private static void UpdateConfigIniFile(string configPath, string language)
        {
            for (int index = 1; index >= 1; index++)
            {
                WaitProcess();

                if (IsCancel)
                    return;

                //get the language section
                StringBuilder sbLanguage = new StringBuilder(CCommonConstants.iniSecModelBufSize);

                // A return of zero means no characters were read, which ends the walk.
                if (NativeMethods.GetPrivateProfileString(CCommonConstants.secDriver + index,
                    CCommonConstants.iniKeyLanguage, string.Empty, sbLanguage, CCommonConstants.iniSecModelBufSize, configPath) == 0)
                {
                    break; //end of reading config file
                }

                NativeMethods.WritePrivateProfileString(CCommonConstants.iniSecDRIVER + index,
                    CCommonConstants.iniKeyLanguage, language.ToUpper(), configPath);
            }
        }

        private static void WriteConfigFileData(string drvPath, string language, List<DriverInformation> driverInformationData = null)
        {
            // Config.ini is placed in drvPath. A null driver list writes nothing and creates no
            // file.
            string configFilePath = Path.Combine(drvPath, "Config.ini");
            // Section numbers start at 1; each non-default driver takes the next number, and the
            // default driver takes the number after all of them.
            int driverCount = 1;
            // Stays -1 when no supported driver matches the default printer name; the default
            // block below is skipped then.
            int nDefaultDriverIndex = -1;
            bool isDetailsWritten = false;

            if (driverInformationData != null)
            {
                for (int i = 0; i < driverInformationData.Count; i++)
                {
                    var driverInformation = driverInformationData[i];

                    // Drivers whose type is not among the emulations listed for this language are
                    // skipped entirely, with no numbered sections.
                    if (CCommonConstants.SupportedEmulationsForLanguages[language].Contains((driverInformation.DriverType)))
                    {
                        // If several supported drivers carry the default printer name, only the
                        // last one's index is kept; the others get no sections.
                        if (driverInformation.PrinterName == CCommonConstants.tblPostInstallationSettings["DefaultPrinter"])
                        {
                            nDefaultDriverIndex = i;
                        }
                        else
                        {
                            // The package config section is written once, before the first driver.
                            // The default printer key starts empty and is filled later only if a
                            // default driver exists.
                            if (!isDetailsWritten)
                            {
                                isDetailsWritten = true;

                                //First Write the Package Config Details
                                WriteINISetting(configFilePath, CCommonConstants.iniSecPackageConfigList,
                                    CCommonConstants.inikeyDefaultPrinterDriver, string.Empty);

                                WriteINISetting(configFilePath, CCommonConstants.iniSecPackageConfigList,
                                    CCommonConstants.iniKeyShowFinishDialog,
                                    CCommonConstants.tblPostInstallationSettings["ShowFinish"]);

                                WriteINISetting(configFilePath, CCommonConstants.iniSecPackageConfigList,
                                    CCommonConstants.iniKeyWithoutDlgReboot,
                                    CCommonConstants.tblPostInstallationSettings["HideReboot"] + Environment.NewLine);
                            }

                            //Driver Section
                            WriteINISetting(configFilePath, CCommonConstants.iniSecDRIVER + driverCount,
                                CCommonConstants.iniKeyLanguage, language.ToUpper());

                            WriteINISetting(configFilePath, CCommonConstants.iniSecDRIVER + driverCount,
                                CCommonConstants.iniKeyDriverPDL, driverInformation.DriverType);

                            WriteINISetting(configFilePath, CCommonConstants.iniSecDRIVER + driverCount,
                                CCommonConstants.iniKeyModelName, CCommonConstants.oemName + " " + driverInformation.ModelName);

                            WriteINISetting(configFilePath, CCommonConstants.iniSecDRIVER + driverCount,
                                CCommonConstants.iniKeyShareName, driverInformation.ShareName);

                            //Printer Section
                            WriteINISetting(configFilePath, CCommonConstants.iniSecPRINTER + driverCount,
                                CCommonConstants.iniKeyName, driverInformation.PrinterName);

                            //Port Section
                            WriteINISetting(configFilePath, CCommonConstants.iniSecPORT + driverCount,
                                CCommonConstants.iniKeyType, driverInformation.PortType);

                            WriteINISetting(configFilePath, CCommonConstants.iniSecPORT + driverCount,
                                CCommonConstants.iniKeyIpAddress, driverInformation.IpAddress);

                            WriteINISetting(configFilePath, CCommonConstants.iniSecPORT + driverCount,
                                CCommonConstants.iniKeyProtocolType, driverInformation.ProtocolType);

                            WriteINISetting(configFilePath, CCommonConstants.iniSecPORT + driverCount,
                                CCommonConstants.iniKeyLprQueueName, driverInformation.QueueName);

                            WriteINISetting(configFilePath, CCommonConstants.iniSecPORT + driverCount,
                                CCommonConstants.iniKeyPortNumber, driverInformation.PortNumber);

                            WriteINISetting(configFilePath, CCommonConstants.iniSecPORT + driverCount,
                                CCommonConstants.iniKeyPortName, driverInformation.PortName);

                            //MFP Section
                            WriteINISetting(configFilePath, CCommonConstants.iniSecMFP + driverCount,
                                CCommonConstants.iniKeyAutoConfig, driverInformation.AutoConfig.ToString() + Environment.NewLine );

                            // E.g. supported drivers A, B (default) and C: A gets 1, C gets 2, and
                            // B is written later as 3.
                            ++driverCount;
                        }

                    }
                }

                // The default driver is written last, so its section number is one past the
                // others.
                if (0 <= nDefaultDriverIndex)
                {
                    // Covers the case where the default driver is the only supported one, so the
                    // package config hasn't been written yet.
                    if (!isDetailsWritten)
                    {
                        isDetailsWritten = true;

                        //First Write the Package Config Details
                        WriteINISetting(configFilePath, CCommonConstants.iniSecPackageConfigList,
                            CCommonConstants.inikeyDefaultPrinterDriver, string.Empty);

                        WriteINISetting(configFilePath, CCommonConstants.iniSecPackageConfigList,
                            CCommonConstants.iniKeyShowFinishDialog,
                            CCommonConstants.tblPostInstallationSettings["ShowFinish"]);

                        WriteINISetting(configFilePath, CCommonConstants.iniSecPackageConfigList,
                            CCommonConstants.iniKeyWithoutDlgReboot,
                            CCommonConstants.tblPostInstallationSettings["HideReboot"] + Environment.NewLine);
                    }

                    //First Write the Package Config Details of Default Driver
                    var defaultDriverInformationData = driverInformationData[nDefaultDriverIndex];

                    // Points the package config at the default driver's printer section, e.g. the
                    // printer prefix plus 3 in the A, B, C example.
                    WriteINISetting(configFilePath, CCommonConstants.iniSecPackageConfigList,
                        CCommonConstants.inikeyDefaultPrinterDriver, CCommonConstants.iniSecPRINTER + driverCount);

                    //Driver Section
                    WriteINISetting(configFilePath, CCommonConstants.iniSecDRIVER + driverCount,
                        CCommonConstants.iniKeyLanguage, language.ToUpper());

                    WriteINISetting(configFilePath, CCommonConstants.iniSecDRIVER + driverCount,
                        CCommonConstants.iniKeyDriverPDL, defaultDriverInformationData.DriverType);

                    WriteINISetting(configFilePath, CCommonConstants.iniSecDRIVER + driverCount,
                        CCommonConstants.iniKeyModelName, CCommonConstants.oemName + " " + defaultDriverInformationData.ModelName);

                    WriteINISetting(configFilePath, CCommonConstants.iniSecDRIVER + driverCount,
                        CCommonConstants.iniKeyShareName, defaultDriverInformationData.ShareName);

                    //Printer Section
                    WriteINISetting(configFilePath, CCommonConstants.iniSecPRINTER + driverCount,
                        CCommonConstants.iniKeyName, defaultDriverInformationData.PrinterName);

                    //Port Section
                    WriteINISetting(configFilePath, CCommonConstants.iniSecPORT + driverCount,
                        CCommonConstants.iniKeyType, defaultDriverInformationData.PortType);

                    WriteINISetting(configFilePath, CCommonConstants.iniSecPORT + driverCount,
                        CCommonConstants.iniKeyIpAddress, defaultDriverInformationData.IpAddress);

                    WriteINISetting(configFilePath, CCommonConstants.iniSecPORT + driverCount,
                        CCommonConstants.iniKeyProtocolType, defaultDriverInformationData.ProtocolType);

                    WriteINISetting(configFilePath, CCommonConstants.iniSecPORT + driverCount,
                        CCommonConstants.iniKeyLprQueueName, defaultDriverInformationData.QueueName);

                    WriteINISetting(configFilePath, CCommonConstants.iniSecPORT + driverCount,
                        CCommonConstants.iniKeyPortNumber, defaultDriverInformationData.PortNumber);

                    WriteINISetting(configFilePath, CCommonConstants.iniSecPORT + driverCount,
                        CCommonConstants.iniKeyPortName, defaultDriverInformationData.PortName);

                    //MFP Section
                    WriteINISetting(configFilePath, CCommonConstants.iniSecMFP + driverCount,
                        CCommonConstants.iniKeyAutoConfig, defaultDriverInformationData.AutoConfig.ToString() + Environment.NewLine );

                    // Records the default printer per upper-cased language. The table is cleared
                    // at the start of each CreateEachLanguageInstaller run, and later
                    // architectures for the same language overwrite the entry.
                    if (!CCommonConstants.DefaultPrnValueForLanguages.ContainsKey(language.ToUpper()))
                    {
                        CCommonConstants.DefaultPrnValueForLanguages.Add
                            (language.ToUpper(), defaultDriverInformationData.PrinterName);
                    }
                    else
                    {
                        CCommonConstants.DefaultPrnValueForLanguages[language.ToUpper()] = 
                            defaultDriverInformationData.PrinterName;
                    }
                }
            }
        }

        /// <summary>
        /// Public wrapper that puts the file path first and forwards the call to the native profile
        /// write.
        /// </summary>
        public static void WriteINISetting(string iniFilePath, string section, string key, string value)
        {
            NativeMethods.WritePrivateProfileString(section, key, value, iniFilePath);
        }

        /// <summary>
        /// Spins with no sleep while IsWait is true, so a pause holds the build at the next copy,
        /// INI or package step. It does not look at IsCancel, so every caller checks IsCancel (or
        /// the package's IsCancelled) right after it returns.
        /// </summary>
        internal static void WaitProcess()
        {
            do
            {
            }
            while (IsWait == true);
        }

    }
}
