/*
 * The constructor builds one fixed driver tree for each test. It holds a Printer folder with
 * setup.exe, a .sii that lists two models and two drivers, a two-language setup.ini, and PCL6 and
 * PS driver folders for EnglishA and German. The model test reads this tree through CInsGetModel.
 * The other tests run CCommonLanguageBaseInstaller.CreateEachLanguageInstaller into an out folder
 * and check the _EXPAND trees it writes and their setup.ini values, read back through Ini. Dispose
 * deletes the temp root.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

namespace InstallerBuildTool.Tests
{
    /// <summary>
    /// Models, driver counts and emulations read from a driver tree, and the per-language trees
    /// the package build copies from a software folder.
    /// </summary>
    public class DriverTreeTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "ibt_tree_" + Guid.NewGuid().ToString("N"));

        public DriverTreeTests()
        {
            // IsCancel is static and shared across tests, so each constructor clears it before any
            // build runs.
            CCommonLanguageBaseInstaller.IsCancel = false;
            Write(@"Printer\setup.exe", "exe");
            // Model2 ends in ",extra". The model test expects the names AB-1000 and AB-2000,
            // without the emulation suffix or the text after the comma, and a driver count of 2.
            Write(@"Printer\SAMPLE.sii", "[Initial]\nProduct=ACME\n[ModelName]\nnModelNum=2\nModel1=AB-1000 PCL6\nModel2=AB-2000 PS,extra\n" +
                "[InitialSettings]\nDriver_1=PCL6\nDriver_2=PS\n");
            // The source setup.ini offers two languages, has the dialog on and marks both 7x86 and
            // 7x64 with Y. The tree tests expect it narrowed for each language and architecture.
            Write(@"Printer\setup.ini", "[Languages]\nCount=2\nDefault=0x0007\nkey0=0x0007\nkey1=0x0009\n[Startup]\nEnableLangDlg=Y\n" +
                "[SupportOS]\n7x86=Y\n7x64=Y\n");
            foreach (string language in new[] { "EnglishA", "German" })
            {
                // Only PCL6 has a 64bit folder. The PS inf names AB-1000 as well as AB-2000, which
                // is why AB-1000 is expected with both PCL6 and PS.
                Write(@"Printer\" + language + @"\PCL6\32bit\pcl32.inf", "[Strings]\noem=\"ACME\"\nModel1=\"ACME AB-1000 PCL6\"\n");
                Write(@"Printer\" + language + @"\PCL6\64bit\pcl64.inf", "[Strings]\noem=\"ACME\"\nModel1=\"ACME AB-1000 PCL6\"\n");
                Write(@"Printer\" + language + @"\PS\32bit\ps32.inf", "[Strings]\noem=\"ACME\"\nModel1=\"ACME AB-2000 PS\"\nModel2=\"ACME AB-1000 PS\"\n");
            }
        }

        public void Dispose()
        {
            // The constructor always writes files, so root exists by the time Dispose runs.
            Directory.Delete(root, true);
        }

        private string Write(string relativePath, string text)
        {
            string path = Path.Combine(root, relativePath.Replace('\\', Path.DirectorySeparatorChar));
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// PathOf("") returns root itself, which the tests use as the software folder.
        /// </summary>
        private string PathOf(params string[] parts)
        {
            return Path.Combine(root, Path.Combine(parts));
        }

        private static string Ini(string file, string section, string key)
        {
            System.Text.StringBuilder value = new System.Text.StringBuilder(256);
            NativeMethods.GetPrivateProfileString(section, key, "<none>", value, 256, file);
            return value.ToString();
        }

        [Fact]
        public void ModelsDriversAndEmulationsComeFromTheSiiAndInfFiles()
        {
            string sii = PathOf("Printer", "SAMPLE.sii");
            CInsGetModel reader = new CInsGetModel();
            int drivers;

            reader.GetDriverCount(sii, out drivers);

            Assert.Equal(new List<string> { "AB-1000", "AB-2000" }, reader.GetModelNames(sii));
            Assert.Equal(2, drivers);
            Assert.Equal(new List<string> { "PCL6", "PS" }, reader.GetEmulations("AB-1000", sii, PathOf("Printer", "EnglishA")));
            // A model that is missing from the .sii is expected to give null, not an empty list.
            Assert.Null(reader.GetEmulations("AB-3000", sii, PathOf("Printer", "EnglishA")));
            Assert.Equal(new List<string> { "PS" }, new CInsGetModel().GetEmulations("AB-2000", sii, PathOf("Printer", "EnglishA")));
            // a plain name after its suffixed one, read twice
            string plain = Write("Plain.sii", "[ModelName]\nModel1=AB-1000 PCL6\nModel2=AB-1000\n");
            reader.GetModelDictionary(plain);
            Assert.Equal(new List<string> { "PCL6" }, reader.GetModelDictionary(plain)["AB-1000"]);
        }

        [Fact]
        public void OneLanguageTreeKeepsItsArchitectureAndNarrowsSetupIni()
        {
            string output = PathOf("out");

            // One language and 32bit: the test expects a _BASE copy of the module and a single
            // EnglishA_32bit tree, without the 64bit folder and with no German tree.
            CCommonLanguageBaseInstaller.CreateEachLanguageInstaller(PathOf(""), output, "Printer", new List<string> { "EnglishA" },
                "32bit", false, true, CCommonConstants.strGeneratePackage);

            string tree = Path.Combine(output, "_EXPAND", "EnglishA_32bit");
            string setupIni = Path.Combine(tree, "setup.ini");
            Assert.True(File.Exists(Path.Combine(output, "_BASE", "Printer", "setup.exe")));
            Assert.True(File.Exists(Path.Combine(tree, "setup.exe")));
            Assert.True(File.Exists(Path.Combine(tree, "EnglishA", "PCL6", "32bit", "pcl32.inf")));
            Assert.False(Directory.Exists(Path.Combine(tree, "EnglishA", "PCL6", "64bit")));
            Assert.False(Directory.Exists(Path.Combine(output, "_EXPAND", "German_32bit")));
            Assert.Equal("0x0009", Ini(setupIni, "Languages", "Default"));
            Assert.Equal("0x0009", Ini(setupIni, "Languages", "key0"));
            Assert.Equal("1", Ini(setupIni, "Languages", "Count"));
            Assert.Equal("<none>", Ini(setupIni, "Languages", "key1"));
            Assert.Equal("", Ini(setupIni, "Startup", "EnableLangDlg"));
            Assert.Equal("Y", Ini(setupIni, "SupportOS", "7x86"));
            Assert.Equal("", Ini(setupIni, "SupportOS", "7x64"));
        }

        [Fact]
        public void PrebuiltModuleLanguageFoldersFeedTheCombinedModulesTree()
        {
            // The image holds prebuilt module_language folders. For strPrnScanner, the contents of
            // both folders are expected to be merged into one EnglishA_32bit tree.
            Write(@"image\Printer_EnglishA\setup.exe", "exe");
            Write(@"image\Printer_EnglishA\EnglishA\PCL6\32bit\pcl32.inf", "inf");
            Write(@"image\Scanner_EnglishA\scan.exe", "exe");

            CCommonLanguageBaseInstaller.CreateEachLanguageInstaller(PathOf("image"), PathOf("out"), CCommonConstants.strPrnScanner,
                new List<string> { "EnglishA" }, "32bit", false, false, CCommonConstants.strGeneratePackageInstaller);

            string tree = PathOf("out", "_EXPAND", "EnglishA_32bit");
            Assert.True(File.Exists(Path.Combine(tree, "EnglishA", "PCL6", "32bit", "pcl32.inf")));
            Assert.True(File.Exists(Path.Combine(tree, "scan.exe")));
        }

        [Theory]
        [InlineData(@"Printer\setup.exe")]
        [InlineData(@"Printer\EnglishA\PCL6\32bit\pcl32.inf")]
        public void AFileThatCannotBeCopiedFailsTheBuild(string lockedFile)
        {
            // FileShare.None keeps the file open exclusively, so copying it fails. The build must
            // then throw an IOException or a subclass of it instead of skipping the file.
            using (new FileStream(PathOf(lockedFile.Split('\\')), FileMode.Open, FileAccess.Read, FileShare.None))
            {
                Assert.ThrowsAny<IOException>(() => CCommonLanguageBaseInstaller.CreateEachLanguageInstaller(PathOf(""), PathOf("out"), "Printer",
                    new List<string> { "EnglishA" }, "32bit", false, true, CCommonConstants.strGeneratePackage));
            }
        }

        [Fact]
        public void SeveralLanguagesInOnePackageKeepTheLanguageDialog()
        {
            string output = PathOf("out");

            // Two languages with str32bitand64bit give one tree per architecture. Each keeps the
            // dialog and key1 0x0009 and holds both languages' 64bit infs, and 7x86 is emptied in
            // the 64bit tree.
            CCommonLanguageBaseInstaller.CreateEachLanguageInstaller(PathOf(""), output, "Printer", new List<string> { "EnglishA", "German" },
                CCommonConstants.str32bitand64bit, false, true, CCommonConstants.strGeneratePackage);

            // GetDirectories does not promise any order, so the names are sorted before they are
            // compared.
            Assert.Equal(new[] { "Printer_32bit", "Printer_64bit" }, Directory.GetDirectories(Path.Combine(output, "_EXPAND")).Select(Path.GetFileName).OrderBy(d => d));
            foreach (string tree in new[] { "Printer_32bit", "Printer_64bit" })
            {
                string setupIni = Path.Combine(output, "_EXPAND", tree, "setup.ini");
                Assert.Equal("Y", Ini(setupIni, "Startup", "EnableLangDlg"));
                Assert.Equal("0x0009", Ini(setupIni, "Languages", "key1"));
            }
            Assert.True(File.Exists(Path.Combine(output, "_EXPAND", "Printer_64bit", "German", "PCL6", "64bit", "pcl64.inf")));
            Assert.True(File.Exists(Path.Combine(output, "_EXPAND", "Printer_64bit", "EnglishA", "PCL6", "64bit", "pcl64.inf")));
            Assert.Equal("", Ini(Path.Combine(output, "_EXPAND", "Printer_64bit", "setup.ini"), "SupportOS", "7x86"));
        }
    }
}
