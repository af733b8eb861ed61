/*
 * Each test builds a small software tree in its own temp folder with Write, runs one CPackage call
 * and checks the lists, flags or files it returns. The CD image test then passes the generated
 * image to CCommonLanguageBaseInstaller.CreateEachLanguageInstaller, the step the form takes next.
 * It reads the setup.ini and .sii values back through Ini. The overwrite tests read private
 * CPackage fields by reflection, and the dialog test clicks its buttons in code. xUnit creates a
 * new instance for each test, so every test gets a fresh root, and Dispose deletes it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using Xunit;

namespace InstallerBuildTool.Tests
{
    /// <summary>
    /// What the form learns from a software folder through CPackage (modules, languages, checks),
    /// the installer CD image, and the overwrite answer.
    /// </summary>
    public class CPackageTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance keeps tests from sharing files, and the "N" format leaves
        /// out hyphens.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "ibt_pkg_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Tests that write no files, such as the ASCII, path, overwrite and dialog tests,
            // never create root, so the existence check comes before the recursive delete.
            if (Directory.Exists(root))
                Directory.Delete(root, true);
        }

        /// <summary>
        /// Takes paths in the program's backslash form and switches them to the platform separator,
        /// so the same test data works on Windows and Linux. It creates any missing parent folders
        /// and returns the full path. The default text "x" is enough where only the file's presence
        /// matters.
        /// </summary>
        private string Write(string relativePath, string text = "x")
        {
            string path = Path.Combine(root, relativePath.Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        private static string Ini(string file, string section, string key)
        {
            StringBuilder value = new StringBuilder(256);
            NativeMethods.GetPrivateProfileString(section, key, "<none>", value, 256, file);
            return value.ToString();
        }

        /// <summary>
        /// Each row gives the files to write, the subfolder to scan ("" means root) and the modules
        /// expected, in order. For example, row one expects Printer, Scanner and Button Manager
        /// (from Utility\bm.exe), plus the combined "Printer (PDL)/Scanner" entry. With an SPLC
        /// folder under Printer, that entry becomes "Printer (SPLC)/Scanner". A setup.exe under
        /// SETIP is not expected as a module, but Installer64.exe is.
        /// </summary>
        [Theory]
        [InlineData(@"Printer\a.inf;Scanner\s.dll;Utility\bm.exe", "", "Printer|Scanner|Button Manager|Printer (PDL)/Scanner")]
        [InlineData(@"Printer\EnglishA\SPLC\a.inf;Scanner\s.dll", "", "Printer|Scanner|Printer (SPLC)/Scanner")]
        [InlineData(@"SETIP\Setupdir\setip.exe;Smon\x.dll", "", "Smon")]
        [InlineData(@"SETIP\Setupdir\Installer64.exe;Pcfax\f.inf", "", "Pcfax|SETIP")]
        [InlineData(@"Printer\a.inf;Printer\EnglishA\b.inf;Empty\x", "Printer", "Printer")]
        public void GetModules_FindsModuleFoldersAndTheirRoot(string files, string softwareFolder, string expected)
        {
            foreach (string file in files.Split(';'))
                Write(file);
            // Every tree gets an empty Scanner2 folder, and no row expects it among the modules.
            Directory.CreateDirectory(Path.Combine(root, "Scanner2"));
            // Row five scans the Printer folder itself, yet the assert below still expects root,
            // the folder above it, in ModuleRootDriverPath.
            string rootPath = softwareFolder == "" ? root : Path.Combine(root, softwareFolder);
            CPackage package = new CPackage();

            List<string> modules = package.GetModules(rootPath);

            Assert.Equal(expected, string.Join("|", modules));
            // the form takes each module's DriverPath from this map: the folder holding the module folder
            foreach (string module in modules)
                Assert.Equal(root, package.ModuleRootDriverPath[module]);
        }

        /// <summary>
        /// Two language folders are expected to put both All Languages entries ahead of the names.
        /// A lone 0009 folder is expected as EnglishA, a sibling Printer_German folder as German,
        /// and an emulation folder such as PCL6 as no language.
        /// </summary>
        [Theory]
        [InlineData(@"Printer\EnglishA\a.inf;Printer\French\a.inf", "All Languages (one package)|All Languages (each package)|EnglishA|French")]
        [InlineData(@"Printer\0009\a.inf", "EnglishA")]
        [InlineData(@"Printer\a.inf;Printer_German\b.inf", "German")]
        [InlineData(@"Printer\a.inf;Printer\PCL6\a.inf", "")]
        public void GetLanguageList_LanguageFoldersByNameOrId(string files, string expected)
        {
            foreach (string file in files.Split(';'))
                Write(file);

            List<string> languages = new CPackage().GetLanguageList(root, "Printer", CCommonConstants.strGeneratePackage);

            Assert.Equal(expected, string.Join("|", languages));
        }

        /// <summary>
        /// Only Utility\Setupdir\040c holds a language file. The rows expect true for the
        /// each-package choice and for French, and false for the one-package choice and for German.
        /// </summary>
        [Theory]
        [InlineData("All Languages (one package)", false)]
        [InlineData("All Languages (each package)", true)]
        [InlineData("French", true)]
        [InlineData("German", false)]
        public void CheckLanguagePathExist_DecidesPerLanguageObjects(string languageItem, bool expected)
        {
            Write(@"Utility\bm.exe");
            Write(@"Utility\Setupdir\040c\lang.dll");

            Assert.Equal(expected, new CPackage().CheckLanguagePathExist(root, "Button Manager", languageItem));
        }

        /// <summary>
        /// Non-ASCII characters are dropped and found is set to true. In row two, the accented
        /// letter and the CJK character go, which leaves "Acme1". Empty input comes back empty with
        /// found false.
        /// </summary>
        [Theory]
        [InlineData("Acme 1", false, "Acme 1")]
        [InlineData("Ac\u00e9me\u4e2d1", true, "Acme1")]
        [InlineData("", false, "")]
        public void CheckASCIICharacters_RemovesNonAscii(string text, bool expectedFound, string expectedText)
        {
            bool found;
            Assert.Equal(expectedText, new CPackage().CheckASCIICharacters(text, out found));
            Assert.Equal(expectedFound, found);
        }

        /// <summary>
        /// Both drive-letter and slash-rooted paths pass. A colon after the drive prefix, a pipe or
        /// a question mark makes the check fail.
        /// </summary>
        [Theory]
        [InlineData(@"C:\Output\Packages", true)]
        [InlineData("/tmp/out", true)]
        [InlineData(@"C:\Out:put", false)]
        [InlineData(@"C:\Out|put", false)]
        [InlineData(@"C:\Out?", false)]
        public void IsPathContainValidChars(string path, bool expected)
        {
            Assert.Equal(expected, new CPackage().IsPathContainValidChars(path));
        }

        /// <summary>
        /// Generate Package After Added Installer, each package per language: the CD image, then
        /// the language trees the form builds from it.
        /// </summary>
        [Fact]
        public void GenerateCDImage_ServesAsSoftwareFolderForThePackage()
        {
            // IsCancel is static, so a value left by another test would carry over; it is reset
            // before the build.
            CCommonLanguageBaseInstaller.IsCancel = false;
            // The installer templates sit beside the application. Files already there are kept,
            // which is why the asserts compare against the file's actual content and not against
            // the text written here.
            string installer = Path.Combine(CCommonConstants.GetApplicationPath(), "Installer");
            foreach (string file in new[] { "setup.exe", "Setup.dll", "Setup7.dll", "DlgRes.dll", "BmpRes.dll", @"LanguageFiles\EnglishA\setuplang.sii", @"LanguageFiles\French\setuplang.sii" })
            {
                string path = Path.Combine(installer, file.Replace('\\', Path.DirectorySeparatorChar));
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                if (!File.Exists(path))
                    File.WriteAllText(path, "installer");
            }
            Write(@"Software\Printer\setup.exe", "driver setup");
            // The source setup.ini has Count=1, key 0x0007 and an empty 7x86. The asserts below
            // expect these values rewritten from the chosen languages and the SupportOS map.
            Write(@"Software\Printer\setup.ini", "[Languages]\nCount=1\nDefault=0x0007\nkey0=0x0007\n[SupportOS]\n7x86=\n");
            Write(@"Software\Printer\EnglishA\PCL6\32bit\a.inf");
            Write(@"Software\Printer\French\PCL6\32bit\a.inf");
            Write(@"Software\Printer\SCPort\port.dll");
            // Font is written so the asserts can show that it is not copied into the image and
            // that FONT_SUPPORT still comes out OFF.
            Write(@"Software\Printer\Font\font.ttf");
            CInstallerBuildToolData packageData = new CInstallerBuildToolData();
            packageData.ModuleName = "Printer";
            CCommonImageData imageData = new CCommonImageData();
            imageData.SourcePath = Path.Combine(root, "Software");
            imageData.DestinationPath = Path.Combine(root, "Out");
            imageData.LanguagesLst = new List<string>() { "EnglishA", "French" };
            imageData.EachPackage = true;
            imageData.CompanyName = "Acme";
            imageData.SiiFileName = "ACM";
            imageData.TandemSupport = true;
            // Only 7x86 is true, so the asserts expect ON for 7x86 and OFF for 7x64.
            imageData.SupportOS = new Dictionary<string, bool>() { { CCommonConstants.strWin7x86, true }, { CCommonConstants.strWin7x64, false } };

            new CPackage(packageData, imageData).GenerateCDImage(null);

            string image = Path.Combine(root, "Out", "SharpDriverInstaller");
            string setupIni = Path.Combine(image, "setup.ini");
            Assert.Equal(File.ReadAllText(Path.Combine(installer, "setup.exe")), File.ReadAllText(Path.Combine(image, "setup.exe")));
            Assert.True(File.Exists(Path.Combine(image, "Setup7.dll")));
            Assert.True(File.Exists(Path.Combine(image, "French", "setuplang.sii")));
            Assert.True(File.Exists(Path.Combine(image, "SCPort", "port.dll")));
            Assert.False(Directory.Exists(Path.Combine(image, "Font")));
            // Expected values: Count 2 for the two languages, 0x0009 for Default and key0 in place
            // of the source 0x0007, key1 0x040c, and the language dialog turned on.
            Assert.Equal("2|0x0009|0x0009|0x040c|Y", string.Join("|", Ini(setupIni, "Languages", "Count"), Ini(setupIni, "Languages", "Default"),
                Ini(setupIni, "Languages", "key0"), Ini(setupIni, "Languages", "key1"), Ini(setupIni, "Startup", "EnableLangDlg")));
            Assert.Equal("ON|OFF|ACM.sii", string.Join("|", Ini(setupIni, "SupportOS", "7x86"), Ini(setupIni, "SupportOS", "7x64"), Ini(setupIni, "Install", "INS_SII")));
            string siiFile = Path.Combine(image, "ACM.sii");
            Assert.Equal("Acme|ON|OFF", string.Join("|", Ini(siiFile, "Initial", "Product"), Ini(siiFile, "Initial", "TANDEM_SUPPORT"), Ini(siiFile, "Initial", "FONT_SUPPORT")));
            // strLabelPackageStatusMsg is a static field that the build sets, so equality with the
            // success text shows that the image step finished.
            Assert.Equal(CCommonConstants.strCreateImageSuccessMsg, CCommonConstants.strLabelPackageStatusMsg);

            // the form's next step: the image is the software folder, each language from its own image
            string output = Path.Combine(root, "Out", "Pkg_EXE");
            // Only French and 32bit are passed. The tree is expected at _EXPAND\French_32bit, with
            // French's driver files and no EnglishA folder, and with setup.ini narrowed to Default
            // 0x040c and Count 1.
            CCommonLanguageBaseInstaller.CreateEachLanguageInstaller(image, output, "Printer", new List<string>() { "French" }, "32bit",
                false, false, CCommonConstants.strGeneratePackageInstaller);

            string tree = Path.Combine(output, "_EXPAND", "French_32bit");
            Assert.Equal(File.ReadAllText(Path.Combine(installer, "setup.exe")), File.ReadAllText(Path.Combine(tree, "setup.exe")));
            Assert.True(File.Exists(Path.Combine(tree, "French", "PCL6", "32bit", "a.inf")));
            Assert.False(Directory.Exists(Path.Combine(tree, "EnglishA")));
            Assert.Equal("0x040c|1", Ini(Path.Combine(tree, "setup.ini"), "Languages", "Default") + "|" + Ini(Path.Combine(tree, "setup.ini"), "Languages", "Count"));
        }

        [Theory]
        [InlineData("Printer", EnumConfirmationType.No)]
        [InlineData("Button Manager", EnumConfirmationType.NotoAll)]
        [InlineData("Smon", EnumConfirmationType.YestoAll)]
        public void OverwriteObjects_AnswerReachesTheActiveObjects(string module, EnumConfirmationType answer)
        {
            // InitializeObjects chooses the objects for the module. The test then reads the
            // private exePackage and msiPackage fields by reflection, so renaming either field
            // breaks it.
            CPackage package = new CPackage(new CInstallerBuildToolData(), new CCommonImageData());
            package.InitializeObjects(module);

            package.OverwriteObjects(answer);

            foreach (string field in new[] { "exePackage", "msiPackage" })
            {
                object active = typeof(CPackage).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(package);
                Assert.Equal(answer, (EnumConfirmationType)active.GetType().GetProperty("OverWriteConfirmationType").GetValue(active));
            }
        }

        [Theory]
        [InlineData("btn_Yes", EnumConfirmationType.Yes)]
        [InlineData("btn_YesToAll", EnumConfirmationType.YestoAll)]
        [InlineData("btn_No", EnumConfirmationType.No)]
        [InlineData("btn_NotoAll", EnumConfirmationType.NotoAll)]
        public void OverwriteConfirmationForm_EveryAnswerClosesWithYes(string buttonName, EnumConfirmationType expected)
        {
            using (OverwriteConfirmationForm dialog = new OverwriteConfirmationForm())
            {
                // Shown fires once the dialog is on screen, and the handler clicks the named
                // button so that ShowDialog returns without a user. Renaming a button breaks the
                // Controls lookup.
                dialog.Shown += delegate { ((System.Windows.Forms.Button)dialog.Controls[buttonName]).PerformClick(); };

                // the form passes the answer on only when the dialog returns Yes
                Assert.Equal(System.Windows.Forms.DialogResult.Yes, dialog.ShowDialog());
                Assert.Equal(expected, dialog.ConfirmationType);
            }
        }
    }
}
