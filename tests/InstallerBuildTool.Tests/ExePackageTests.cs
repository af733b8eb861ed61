/*
 * Builds EXE packages from sample software folders and checks what each one holds. Each test first
 * lays out a driver tree on disk, then calls Build. Build makes the language trees under the
 * output folder and runs an EXE package class on the _EXPAND folder. The test then opens each
 * resulting .exe as a zip archive and checks its entry names, its _Setup.txt values or the shared
 * BuildEXE\setup.iss script. The module field and the temp folder are per-instance state that
 * Build reads, so a test sets module before it calls Build.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;

namespace InstallerBuildTool.Tests
{
    // EXE packages: the language trees made by CCommonLanguageBaseInstaller, then an EXE class
    // writing BuildEXE\setup.iss and compiling it with the ISCC stand-in, as the program does.
    public class ExePackageTests : IDisposable
    {
        /// <summary>
        /// The GUID in "N" format makes the folder name unique per test instance, so each test
        /// writes into its own tree and Dispose can delete all of it.
        /// </summary>
        readonly string temp = Path.Combine(Path.GetTempPath(), "exepkg_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Left writable because the Pcfax, Smon and Printer/Scanner tests replace it before
        /// calling Build, which passes it on as the module name.
        /// </summary>
        string module = "Printer";

        public void Dispose()
        {
            // The delete is recursive and takes the sample software folder and every built package
            // with it.
            Directory.Delete(temp, true);
        }

        /// <summary>
        /// File.WriteAllText does not create missing folders, so the parent folder is made first;
        /// the default text only needs the file to exist.
        /// </summary>
        static void Write(string path, string text = "x")
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        // A Printer software folder: setup files in the module folder, one folder per language
        // with a PCL6 emulation for both architectures and, if asked, 32-bit PPD files.
        internal static string MakeSoftwareFolder(string temp, bool withPpd, params string[] languages)
        {
            string drv = Path.Combine(temp, "drv");
            Write(Path.Combine(drv, "Printer", "setup.exe"));
            // The module-level setup.ini is a small INI file with a Startup section, used as it
            // stands in the sample tree.
            Write(Path.Combine(drv, "Printer", "setup.ini"), "[Startup]\r\nLanguage=0009\r\n");
            foreach (string lang in languages)
            {
                Write(Path.Combine(drv, "Printer", lang, lang + ".sii"));
                // Both architectures get a driver, so a test can check that a single-architecture
                // build leaves the other one out.
                Write(Path.Combine(drv, "Printer", lang, "PCL6", "32bit", "drv32.dll"));
                Write(Path.Combine(drv, "Printer", lang, "PCL6", "64bit", "drv64.dll"));
                if (withPpd)
                {
                    Write(Path.Combine(drv, "Printer", lang, "PPD", "32bit", "a.ppd"));
                }
            }
            // Returns the root above the module folder, which is the form Build and
            // CreateEachLanguageInstaller take as the software folder.
            return drv;
        }

        // As GeneratePackage: language trees under <out>\_EXPAND, then the EXE class on them.
        string Build(CEXEPackage exe, string drv, string arch, bool singlePkg, params string[] languages)
        {
            // Every test that calls Build gets this same output path, and the overwrite test
            // rebuilds it by hand to plant an existing package there first.
            string output = Path.Combine(temp, "out", "ABC_1.0_EXE");
            List<string> langs = languages.ToList();
            // The language trees have to exist before the EXE class runs, because that class reads
            // only from output\_EXPAND.
            CCommonLanguageBaseInstaller.CreateEachLanguageInstaller(drv, output, module, langs, arch, false, singlePkg, CCommonConstants.strGeneratePackage);
            // "ABC_1.0" is the base of each package name, for example ABC_1.0_EnglishA.exe. The
            // company, install folder and "USB SILENT" parameters reappear in _Setup.txt and in
            // the Run line of setup.iss.
            exe.UpdatePackageInformationInInnoScript(output + "\\_EXPAND", module, arch, "Pkg", "ABC_1.0", singlePkg, langs,
                "Company", "C:\\Drivers", output, "setup.exe", "USB SILENT");
            return output;
        }

        static List<string> Entries(string archive)
        {
            // ToList runs inside the using block, so the names are read before the archive and its
            // file stream are closed.
            using (ZipArchive zip = new ZipArchive(File.OpenRead(archive)))
            {
                return zip.Entries.Select(e => e.FullName).ToList();
            }
        }

        static string SetupValues(string archive)
        {
            // GetEntry returns null when a package has no _Setup.txt, so such a package makes Open
            // throw instead of returning empty text.
            using (ZipArchive zip = new ZipArchive(File.OpenRead(archive)))
            using (StreamReader reader = new StreamReader(zip.GetEntry("_Setup.txt").Open()))
            {
                return reader.ReadToEnd();
            }
        }

        [Fact]
        public void BuildsPrinterPackageFromSoftwareFolder()
        {
            // A 32-bit, single-package build for one language puts ABC_1.0_EnglishA.exe straight
            // into the output folder, with no language subfolder.
            string output = Build(new CPrinterDriverEXE(), MakeSoftwareFolder(temp, false, "EnglishA"), "32bit", true, "EnglishA");

            string package = Path.Combine(output, "ABC_1.0_EnglishA.exe");
            List<string> entries = Entries(package);
            Assert.Contains("setup.exe", entries);
            Assert.Contains("setup.ini", entries);
            Assert.Contains("EnglishA/EnglishA.sii", entries);
            Assert.Contains("EnglishA/PCL6/32bit/drv32.dll", entries);
            Assert.DoesNotContain("EnglishA/PCL6/64bit/drv64.dll", entries);
            string setup = SetupValues(package);
            Assert.Contains("AppName=ABC_1.0", setup);
            Assert.Contains("AppPublisher=Company", setup);
            Assert.Contains("DefaultDirName=C:\\Drivers", setup);
            // setup.iss sits in the program's BuildEXE folder and is shared, so this reads the
            // script left by the build just above.
            string script = File.ReadAllText(CCommonConstants.GetApplicationPath() + "/BuildEXE/setup.iss");
            Assert.Contains("Filename: \"{app}\\setup.exe\"; Parameters: \"USB SILENT\"", script);
            Assert.Contains("Name: \"EnglishA\"; MessagesFile: \"compiler:Default.isl\"", script);
        }

        [Fact]
        public void BuildsOnePackagePerLanguageAndArchitecture()
        {
            string[] languages = { "EnglishA", "French" };
            string output = Build(new CPrinterDriverEXE(), MakeSoftwareFolder(temp, false, languages), CCommonConstants.str32bitand64bit, false, languages);

            // Two languages times two architectures gives 4 packages, searched recursively because
            // each one lands in its language's subfolder.
            Assert.Equal(4, Directory.GetFiles(output, "ABC_*.exe", SearchOption.AllDirectories).Length);
            foreach (string lang in languages)
            {
                List<string> x86 = Entries(Path.Combine(output, lang, "ABC_1.0_" + lang + "_32bit.exe"));
                List<string> x64 = Entries(Path.Combine(output, lang, "ABC_1.0_" + lang + "_64bit.exe"));
                Assert.Contains(lang + "/" + lang + ".sii", x86);
                Assert.Equal(new[] { lang + "/PCL6/32bit/drv32.dll" }, x86.Where(e => e.EndsWith(".dll")));
                Assert.Equal(new[] { lang + "/PCL6/64bit/drv64.dll" }, x64.Where(e => e.EndsWith(".dll")));
                Assert.Contains("ArchitecturesInstallIn64BitMode=x64", SetupValues(Path.Combine(output, lang, "ABC_1.0_" + lang + "_64bit.exe")));
                // Searching for "=x64" anywhere, not only the full key, means the 32-bit package
                // may carry no x64 value at all.
                Assert.DoesNotContain("=x64", SetupValues(Path.Combine(output, lang, "ABC_1.0_" + lang + "_32bit.exe")));
            }
        }

        // All languages in one package: every chosen language's files, named without a language; no
        // 32bit folder of the module's bin folder, nor what it holds
        [Fact]
        public void OnePackageHoldsEveryChosenLanguage()
        {
            string[] languages = { "German", "French" };
            // a blank line above each section header, as between the sections of most scripts
            string script = CCommonConstants.GetApplicationPath() + "/BuildEXE/setup.iss";
            // Replace matches only a bracket that follows a newline, so a header on the very first
            // line of the script gets no blank line.
            File.WriteAllText(script, File.ReadAllText(script).Replace("\n[", "\n\n["));
            string drv = MakeSoftwareFolder(temp, false, languages);
            // A file nested two levels under bin\32bit, which the check at the end expects to be
            // absent from the package.
            Write(Path.Combine(drv, "Printer", "bin", "32bit", "x", "x.dll"));
            string output = Build(new CCommonEXEPackage(), drv, "64bit", true, languages);

            // GetFiles searches only the top level here, so exactly one package named without a
            // language is expected in the output folder itself.
            Assert.Equal(new[] { "ABC_1.0.exe" }, Directory.GetFiles(output, "*.exe").Select(Path.GetFileName));
            List<string> entries = Entries(Path.Combine(output, "ABC_1.0.exe"));
            foreach (string lang in languages)
            {
                Assert.Contains(lang + "/" + lang + ".sii", entries);
                Assert.Contains(lang + "/PCL6/64bit/drv64.dll", entries);
            }
            Assert.DoesNotContain(entries, e => e.EndsWith("x.dll"));
        }

        [Fact]
        public void PpdFilesGoToTheirOwnPackage()
        {
            string output = Build(new CPrinterDriverEXE(), MakeSoftwareFolder(temp, true, "EnglishA"), "32bit", true, "EnglishA");

            List<string> main = Entries(Path.Combine(output, "ABC_1.0_EnglishA.exe"));
            List<string> ppd = Entries(Path.Combine(output, "ABC_1.0_EnglishA_PPD.exe"));
            Assert.Contains("EnglishA/PCL6/32bit/drv32.dll", main);
            Assert.DoesNotContain(main, e => e.EndsWith(".ppd"));
            // Ordinal order puts "P" (0x50) before "_" (0x5F), so the PPD entry comes first; its
            // path has no language folder in front of it.
            Assert.Equal(new[] { "PPD/32bit/a.ppd", "_Setup.txt" }, ppd.OrderBy(e => e, StringComparer.Ordinal));
        }

        [Theory]
        [InlineData(EnumConfirmationType.Yes, false, true)]
        [InlineData(EnumConfirmationType.No, true, true)]
        [InlineData(EnumConfirmationType.NotoAll, true, false)]
        public void ExistingPackageFollowsTheAnswerToIsFileExist(EnumConfirmationType answer, bool firstKept, bool secondBuilt)
        {
            string[] languages = { "EnglishA", "French" };
            string drv = MakeSoftwareFolder(temp, false, languages);
            string output = Path.Combine(temp, "out", "ABC_1.0_EXE");
            // The content "old" tells a kept package apart from a rebuilt one.
            Write(Path.Combine(output, "ABC_1.0_EnglishA.exe"), "old");
            CPrinterDriverEXE exe = new CPrinterDriverEXE();
            List<string> asked = new List<string>();
            // The handler records the package name that is being asked about, then answers. Yes
            // rebuilds the package, No keeps it and goes on to French, and NotoAll keeps it and
            // builds nothing more.
            exe.isFileExist += exists => { asked.Add(CCommonConstants.ConfirmPkgName); exe.OverWriteConfirmationType = answer; };

            Build(exe, drv, "32bit", true, languages);

            // Only EnglishA is asked about, because French.exe does not exist before the build.
            Assert.Equal(new[] { "ABC_1.0_EnglishA" }, asked);
            Assert.Equal(firstKept, "old" == File.ReadAllText(Path.Combine(output, "ABC_1.0_EnglishA.exe")));
            Assert.Equal(secondBuilt, File.Exists(Path.Combine(output, "ABC_1.0_French.exe")));
            // After the build the answer is back to None, so a later build with the same object
            // asks again.
            Assert.Equal(EnumConfirmationType.None, exe.OverWriteConfirmationType);
        }

        // A Pcfax package after a 64-bit one: not 64-bit, as it holds 32-bit drivers too; nested non-architecture folders packed
        [Fact]
        public void PcfaxPackageAfterA64BitPackage()
        {
            // The 64-bit Printer build runs first in the same output folder, so the Pcfax package
            // is built after a 64-bit one.
            Build(new CPrinterDriverEXE(), MakeSoftwareFolder(temp, false, "EnglishA"), "64bit", true, "EnglishA");
            string drv = Path.Combine(temp, "fax");
            // Help is a folder that is not an architecture folder, nested under FAX next to the
            // 32bit and 64bit folders.
            foreach (string file in new[] { "setup.exe", "EnglishA/FAX/32bit/fax32.dll", "EnglishA/FAX/64bit/fax64.dll", "EnglishA/FAX/Help/fax.chm" })
                Write(Path.Combine(drv, "Pcfax", file));
            module = "Pcfax";

            string package = Path.Combine(Build(new CPcfaxEXE(), drv, CCommonConstants.str32bit64bit, true, "EnglishA"), "ABC_1.0_EnglishA.exe");

            Assert.Contains("EnglishA/FAX/Help/fax.chm", Entries(package));
            Assert.DoesNotContain("=x64", SetupValues(package));
        }

        [Fact]
        public void SmonPackageHoldsItsLanguageFolder()
        {
            string drv = Path.Combine(temp, "smon");
            foreach (string file in new[] { "setup.exe", "EnglishA/smon.dll", "French/smon.dll" })
                Write(Path.Combine(drv, "Smon", file));
            module = "Smon";

            string output = Build(new CSmonEXE(), drv, CCommonConstants.str32bit64bit, false, "EnglishA", "French");

            // Single throws unless exactly one French package matching the _Euro pattern exists
            // anywhere under the output folder.
            Assert.Equal(new[] { "French/smon.dll" }, Entries(Directory.GetFiles(output, "ABC_1.0_French_Euro*.exe", SearchOption.AllDirectories).Single()).Where(e => e.EndsWith(".dll")));
        }

        // Printer (SPLC)/Scanner: the scanner has no folder for the language
        [Fact]
        public void PrinterScannerPackageHoldsTheScannerFiles()
        {
            string drv = Path.Combine(temp, "drv");
            // Printer and Scanner sit directly under the software folder, and the Scanner tree has
            // only bin, with no language folder.
            foreach (string file in new[] { "setup.exe", "Printer/EnglishA/SPLC/32bit/p.inf", "Scanner/bin/b.dll" })
                Write(Path.Combine(drv, file));
            module = CCommonConstants.strPrnScanner;

            string output = Build(new CPrinterScannerEXE(), drv, "32bit", true, "EnglishA");

            Assert.Equal(new[] { "Scanner/bin/b.dll" }, Entries(Path.Combine(output, "ABC_1.0_EnglishA.exe")).Where(e => e.StartsWith("Scanner/")));
        }

        [Fact]
        public void FailedCompileSetsTheFailureStatus()
        {
            string drv = MakeSoftwareFolder(temp, false, "EnglishA");
            // a quote in a folder name makes a malformed [Files] line
            Write(Path.Combine(drv, "Printer", "EnglishA", "Read\"me", "r.txt"));
            // The status message is static, so it is set to a known value first; the assertion
            // then sees what this build wrote rather than a leftover from an earlier test.
            CCommonConstants.strLabelPackageStatusMsg = " ";

            Build(new CPrinterDriverEXE(), drv, CCommonConstants.str32bit64bit, true, "EnglishA");

            // The expected text is the failure status and the package failure label, joined with a
            // newline.
            Assert.Equal(CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure, CCommonConstants.strLabelPackageStatusMsg);
        }
    }
}
