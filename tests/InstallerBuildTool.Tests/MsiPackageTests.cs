using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

namespace InstallerBuildTool.Tests
{
    // The MSI classes share BuildMSI\BuildMSI.wxs next to the program, so these tests run in one class (one at a time).
    public class MsiPackageTests : IDisposable
    {
        private readonly string temp = Path.Combine(Path.GetTempPath(), "msitest_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(temp, true);
        }

        private void Touch(params string[] relPaths)
        {
            foreach (string rel in relPaths)
            {
                string path = Path.Combine(temp, rel.Replace('\\', '/'));
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, rel);
            }
        }

        private static string Run(string tool, string args)
        {
            ProcessStartInfo start = new ProcessStartInfo(tool, args) { UseShellExecute = false, RedirectStandardOutput = true };
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        // Files of the .msi with their install folders, e.g. "Printer/EnglishA/a.inf" (INSTALLDIR's own name left out)
        private static List<string> MsiFiles(string msi)
        {
            return Run("msiextract", "-l \"" + msi + "\"").Split('\n').Where(l => l.Trim() != "")
                .Select(l => string.Join("/", l.Trim().Split('/').Skip(2))).ToList();
        }

        // As the program does: rootDirPath = <out>\_EXPAND, install location, then the output folder
        private static void Build(CMSIPackage pkg, string outDir, string module, string arch, params string[] languages)
        {
            pkg.UpdatePackageInformationInWix(outDir + "\\_EXPAND", module, arch, "Pkg", "Series", false, languages.ToList(),
                "Company", "C:\\Drivers", outDir, "setup.exe", "-s");
        }

        [Fact]
        public void BuildsMsiFromSoftwareFolder()
        {
            Touch("drv/Printer/setup.exe", "drv/Printer/printer.dll", "drv/Printer/Tool/tool.exe", "drv/Printer/EnglishA/readme.txt",
                "drv/Printer/EnglishA/PCL6/32bit/drv32.inf", "drv/Printer/EnglishA/PCL6/64bit/drv64.inf");
            string outDir = temp + "/out";
            CCommonLanguageBaseInstaller.CreateEachLanguageInstaller(temp + "/drv", outDir, "Printer", new List<string> { "EnglishA" },
                "32bit", false, false, CCommonConstants.strGeneratePackage, null);

            Build(new CPrinterDriverMSI(), outDir, "Printer", "32bit", "EnglishA");

            string msi = outDir + "/Series_EnglishA.msi";
            Assert.True(File.Exists(msi), CCommonConstants.strLabelPackageStatusMsg);
            Assert.Equal(new[] { "EnglishA/PCL6/32bit/drv32.inf", "EnglishA/readme.txt", "Tool/tool.exe", "printer.dll", "setup.exe" },
                MsiFiles(msi).OrderBy(f => f, StringComparer.Ordinal));
            string actions = Run("msiinfo", "export \"" + msi + "\" CustomAction");
            Assert.Contains("C:\\Drivers\\Series_EnglishA", actions);
            Assert.Contains("RunSetup", actions);
        }

        // Printer and Scanner each hold a language folder of the same name: two directories, each with its own files
        [Theory]
        [InlineData("EnglishA_32bit/")]
        [InlineData("")]
        public void PrinterScannerKeepsLanguageFoldersApart(string archFolder)
        {
            Touch("out/_EXPAND/" + archFolder + "setup.exe", "out/_EXPAND/" + archFolder + "Printer/EnglishA/p.inf",
                "out/_EXPAND/" + archFolder + "Scanner/EnglishA/s.inf", "out/_EXPAND/" + archFolder + "Scanner/EnglishA/32bit/s32.dll",
                "out/_EXPAND/" + archFolder + "Scanner/EnglishA/32bit/x/s.dat");

            Build(new CPrinterScannerMSI(), temp + "/out", CCommonConstants.strPrnScanner, "32bit", "EnglishA");

            Assert.Equal(new[] { "Printer/EnglishA/p.inf", "Scanner/EnglishA/32bit/s32.dll", "Scanner/EnglishA/32bit/x/s.dat", "Scanner/EnglishA/s.inf", "setup.exe" },
                MsiFiles(temp + "/out/Series_EnglishA.msi").OrderBy(f => f, StringComparer.Ordinal));

            // a Scanner folder without the language's folder
            Directory.Delete(temp + "/out/_EXPAND/" + archFolder + "Scanner/EnglishA", true);
            Build(new CPrinterScannerMSI(), temp + "/out", CCommonConstants.strPrnScanner, "32bit", "EnglishA");
            Assert.Equal(new[] { "Printer/EnglishA/p.inf", "setup.exe" }, MsiFiles(temp + "/out/Series_EnglishA.msi").OrderBy(f => f, StringComparer.Ordinal));
        }

        // "32bit and 64bit" with two languages gives four packages, each from its own <Language>_<arch> folder;
        // folder names that are no WiX identifiers (or too long for one) still give valid directory Ids
        [Theory]
        [InlineData("Printer")]
        [InlineData("SETIP")]
        public void OnePackagePerLanguageAndArchitecture(string module)
        {
            string[] names = { "EnglishA_32bit", "EnglishA_64bit", "French_32bit", "French_64bit" };
            string toolFile = "Tool/2k (x)/" + new string('d', 80) + "/t.txt";
            Touch(names.SelectMany(n => new[] { "out/_EXPAND/" + n + "/" + n + ".txt", "out/_EXPAND/" + n + "/" + toolFile }).ToArray());

            Build(module == "Printer" ? (CMSIPackage)new CPrinterDriverMSI() : new CSetIpMSI(), temp + "/out", module, "32bit and 64bit", "EnglishA", "French");

            foreach (string name in names)
            {
                Assert.Equal(new[] { name + ".txt", toolFile }, MsiFiles(temp + "/out/Series_" + name + ".msi"));
            }
        }

        // The common class with both architectures: each package from its own tree, the 32-bit one without a
        // 64bit folder's subfolders, the 64-bit one with no directory named after the 32-bit tree's module folders
        [Theory]
        [InlineData("Printer (SPLC)/Scanner", "Scanner/s.inf")]
        [InlineData("Printer", "Printer/EnglishA/PCL6/32bit/d.dll")]
        public void CommonPackageTakesEachArchitectureFromItsTree(string module, string file)
        {
            Touch("out/_EXPAND/EnglishA_32bit/Printer/p.inf", "out/_EXPAND/EnglishA_32bit/" + file, "out/_EXPAND/EnglishA_32bit/Printer/bin/64bit/x/x.dll",
                "out/_EXPAND/EnglishA_64bit/EnglishA/PCL6/64bit/d.dll");

            Build(new CCommonMSIPackage(), temp + "/out", module, "32bit and 64bit", "EnglishA");

            Assert.Equal(new[] { "Printer/p.inf", file }.OrderBy(f => f, StringComparer.Ordinal), MsiFiles(temp + "/out/Series_EnglishA_32bit.msi").OrderBy(f => f, StringComparer.Ordinal));
            Assert.Equal(new[] { "EnglishA/PCL6/64bit/d.dll" }, MsiFiles(temp + "/out/Series_EnglishA_64bit.msi"));
            Assert.DoesNotMatch("Printer|Scanner", Run("msiinfo", "export \"" + temp + "/out/Series_EnglishA_64bit.msi\" Directory"));
        }

        // A language tree's folders keep their place: the common walk's nesting (all languages in one package),
        // Pcfax's language-ID folder, Smon's common folders; with no install location the package installs
        // into \Drivers\<package> on the system drive, as the EXE packages do
        [Theory]
        [InlineData("Printer", "Printer/EnglishA/PCL6/32bit/d.dll", "EnglishA/PCL6/32bit/d.dll")]
        [InlineData("Pcfax", "Pcfax/0009/d.inf", "0009/d.inf")]
        [InlineData("Smon", "Smon/bin/d.dll", "bin/d.dll")]
        public void PackageKeepsTheFoldersOfTheTree(string module, string source, string installed)
        {
            Touch("drv/" + module + "/setup.exe", "drv/" + source);
            string outDir = temp + "/out";
            List<string> languages = new List<string> { "EnglishA" };
            CCommonLanguageBaseInstaller.CreateEachLanguageInstaller(temp + "/drv", outDir, module, languages, "32bit", false, false, CCommonConstants.strGeneratePackage, null);
            CMSIPackage pkg = "Printer" == module ? new CCommonMSIPackage() : "Pcfax" == module ? (CMSIPackage)new CPcfaxMSI() : new CSmonMSI();

            pkg.UpdatePackageInformationInWix(outDir + "\\_EXPAND", module, "32bit", "Pkg", "", false, languages, "Company", "", outDir, "setup.exe", "");

            string msi = Directory.GetFiles(outDir, "*.msi").Single();
            Assert.Equal(new[] { installed, "setup.exe" }, MsiFiles(msi).OrderBy(f => f, StringComparer.Ordinal));
            Assert.Contains("[WindowsVolume]Drivers\\" + Path.GetFileNameWithoutExtension(msi), Run("msiinfo", "export \"" + msi + "\" CustomAction"));
        }

        // Smon without a Setupdir: the language-ID folder at the root of the language tree goes in
        [Fact]
        public void SmonPackageHoldsTheLanguageIdFolder()
        {
            Touch("drv/setup.ini", "drv/Smon/setup.exe", "drv/Smon/bin/b.dll", "drv/0009/d.inf");
            CCommonLanguageBaseInstaller.CreateEachLanguageInstaller(temp + "/drv", temp + "/out", "Smon", new List<string> { "EnglishA" }, "32bit", false, false, CCommonConstants.strGeneratePackage, null);

            Build(new CSmonMSI(), temp + "/out", "Smon", "32bit", "EnglishA");

            Assert.Equal(new[] { "Smon/0009/d.inf", "Smon/bin/b.dll", "Smon/setup.exe", "setup.ini" },
                MsiFiles(Directory.GetFiles(temp + "/out", "*.msi").Single()).OrderBy(f => f, StringComparer.Ordinal));
        }

        // Button Manager, all languages each in its own package: one package per language
        [Fact]
        public void ButtonManagerBuildsOnePackagePerLanguage()
        {
            Touch("out/_EXPAND/EnglishA_32bit/a.txt", "out/_EXPAND/French_32bit/f.txt");
            CCommonLanguageBaseInstaller.IsCancel = false;
            CInstallerBuildToolData packageData = new CInstallerBuildToolData() { ModuleName = CCommonConstants.strBtnManager, OutputFolderPath = temp + "/out",
                SelectedArchitecture = "32bit", SeriesName = "Series", SelectedLanguagesList = new List<string> { "EnglishA", "French" } };
            CPackage package = new CPackage(packageData, new CCommonImageData());
            package.InitializeObjects(packageData.ModuleName);

            package.GenerateMSIPackage();

            Assert.Equal(new[] { "a.txt" }, MsiFiles(temp + "/out/Series_EnglishA.msi"));
            Assert.Equal(new[] { "f.txt" }, MsiFiles(temp + "/out/Series_French.msi"));
        }

        // An existing package is kept on No (the next one is still built) and on No to all (nothing more is built)
        [Theory]
        [InlineData(EnumConfirmationType.No, true)]
        [InlineData(EnumConfirmationType.NotoAll, false)]
        public void ExistingPackageAnsweredThroughIsFileExist(EnumConfirmationType answer, bool bSecondBuilt)
        {
            Touch("out/_EXPAND/EnglishA_32bit/a.txt", "out/_EXPAND/French_32bit/f.txt", "out/Series_EnglishA.msi");
            CPrinterDriverMSI pkg = new CPrinterDriverMSI();
            List<string> asked = new List<string>();
            pkg.isFileExist += exists => { asked.Add(CCommonConstants.ConfirmPkgName); pkg.OverWriteConfirmationType = answer; };

            Build(pkg, temp + "/out", "Printer", "32bit", "EnglishA", "French");

            Assert.Equal(new[] { "Series_EnglishA.msi" }, asked);
            Assert.Equal("out/Series_EnglishA.msi", File.ReadAllText(temp + "/out/Series_EnglishA.msi"));
            Assert.Equal(bSecondBuilt, File.Exists(temp + "/out/Series_French.msi"));
            Assert.Equal(EnumConfirmationType.None, pkg.OverWriteConfirmationType);
        }
    }
}
