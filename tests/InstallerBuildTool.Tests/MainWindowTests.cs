/*
 * Drives the main window the way a user would and checks its state and its output. Each test seeds
 * Settings.xml next to the program, shows the form, then calls the form's private click and key
 * handlers and reads its private controls by reflection. A build runs on the form's background
 * worker, so Generate pumps messages until the form drops that worker. The installer settings
 * dialog is answered from a timer, because its opening call runs on the same thread as the test.
 * Dispose removes Settings.xml and the temp tree, so the next test starts without a last run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The main window shares Settings.xml next to the exe, BuildEXE\setup.iss and static state
// with the other tests, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace InstallerBuildTool.Tests
{
    /// <summary>
    /// The main window's jobs, driven through its own handlers on a sample software folder.
    /// </summary>
    public class MainWindowTests : IDisposable
    {
        readonly string temp = Path.Combine(Path.GetTempPath(), "ibt_form_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The form reads the last run from this file, and Dispose deletes it so one test's
        /// settings do not carry into the next.
        /// </summary>
        readonly string settingsXml = Path.Combine(CCommonConstants.GetApplicationPath(), "Settings.xml");
        readonly string software;
        readonly string output;
        readonly InstallerBuildToolForm form;

        public MainWindowTests()
        {
            // Both are static, so a value left behind by an earlier test would otherwise affect
            // this one.
            CCommonLanguageBaseInstaller.IsCancel = false;
            InstallerBuildToolForm.bSilent = false;
            software = ExePackageTests.MakeSoftwareFolder(temp, false, "EnglishA", "French");
            // FullName gives the absolute path, which is the form the restore test compares
            // against the output folder box.
            output = Directory.CreateDirectory(Path.Combine(temp, "out")).FullName;
            form = new InstallerBuildToolForm();
        }

        public void Dispose()
        {
            form.Dispose();
            File.Delete(settingsXml);
            Directory.Delete(temp, true);
        }

        T Get<T>(string field, object target = null)
        {
            target = target ?? form;
            // Only non-public instance fields of the target's own type are found, and a wrong name
            // or type fails the test with an exception rather than returning a default.
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        static object Call(object target, string method, params object[] args)
        {
            // Invoke wraps any exception from the handler in a TargetInvocationException.
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        // Starts the window as a user would, with the last run's Settings.xml naming the software folder.
        void Start(string package = "")
        {
            // The last run is assembled as plain text; the optional package fragment goes inside
            // Package, after the software folder.
            File.WriteAllText(settingsXml, "<BuildTool><Package><SoftwareFolder>" + software + "</SoftwareFolder>" + package + "</Package></BuildTool>");
            // Show rather than ShowDialog, so control comes back to the test while the form stays
            // open.
            form.Show();
        }

        // Answers the installer settings dialog the form opens: company, sii name, one OS, then OK.
        void EnterInstallerSettings()
        {
            // A Windows Forms timer ticks through the thread's message loop, so it can still run
            // while the settings click below has the dialog open on this thread.
            using (System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer() { Interval = 50 })
            {
                answer.Tick += delegate
                {
                    InstallerSettings dialog = Application.OpenForms.OfType<InstallerSettings>().FirstOrDefault(open => open.Visible);
                    // The dialog may not be visible yet on an early tick, so the timer keeps
                    // polling every 50 ms.
                    if (dialog == null)
                        return;
                    // Stopped first, so the dialog is answered once even though filling it in
                    // pumps messages.
                    answer.Stop();
                    Get<TextBox>("txt_CompanyName", dialog).Text = "Acme";
                    Get<TextBox>("txt_SiiFileName", dialog).Text = "ACM";
                    CheckedListBox systems = Get<CheckedListBox>("chkLst_OS_Support", dialog);
                    // IndexOf returns -1 when the OS name is not listed, and SetItemChecked then
                    // throws.
                    systems.SetItemChecked(systems.Items.IndexOf(CCommonConstants.strWin10x64), true);
                    // OK on invalid input would open a message box
                    if (string.Empty == (string)Call(dialog, "ValidateControls"))
                        Call(dialog, "btn_OK_Click", null, EventArgs.Empty);
                    else
                        dialog.Close();
                };
                // The timer starts before the click, because the click call does not return while
                // the dialog is open.
                answer.Start();
                Call(form, "btn_Installer_Settings_Click", null, EventArgs.Empty);
            }
        }

        // Clicks Generate and pumps messages until the form's worker has completed (it is then set to null).
        void Generate()
        {
            Call(form, "btn_GeneratePackage_Click", null, EventArgs.Empty);
            // A two-minute cap, so a build that never finishes ends the loop and the assertions
            // fail instead of the test hanging.
            DateTime end = DateTime.Now.AddMinutes(2);
            while (Get<BackgroundWorker>("backgroundWorkerBuildTool") != null && DateTime.Now < end)
            {
                // DoEvents lets the worker's progress and completion events, which run on this
                // thread, be handled.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// {0} takes the output folder. The restore test shows how each value comes back: EXE
        /// checked, module Printer, language French, the three package texts, and SystemType 2 as
        /// the 64bit option.
        /// </summary>
        const string LastRun = "<Type><Option>EXE</Option></Type><OutputFolder>{0}</OutputFolder><SilentInstaller>false</SilentInstaller>"
            + "<PackageInformation><SelectModule>Printer</SelectModule><CompanyNameForProperties>Acme</CompanyNameForProperties>"
            + "<SeriesSoftwareName>AB</SeriesSoftwareName><PackageVersion>2.0</PackageVersion></PackageInformation>"
            + "<SupportedLanguages><Language>French</Language></SupportedLanguages><TargetSystem><SystemType>2</SystemType></TargetSystem>";

        [Fact]
        public void Start_TextsAndTablesLoad_LastRunIsRestored()
        {
            Start(string.Format(LastRun, output));

            StringBuilder title = new StringBuilder(256);
            // The expected title is read from the tool's string file, English section, key
            // IDC_TITLE, into a 256-character buffer.
            NativeMethods.GetPrivateProfileString("English", "IDC_TITLE", "", title, 256, Path.Combine(CCommonConstants.GetApplicationPath(), CCommonConstants.strBuildToolStringFile));
            Assert.Equal(title.ToString(), form.Text);
            Assert.Equal(new[] { "Printer", "Pcfax" }, Get<Dictionary<string, List<string>>>("OutputTypeModuleNames")["2"]);
            Assert.Equal(software, Get<TextBox>("txt_DriverPath").Text);
            Assert.Equal(output, Get<TextBox>("txt_OutputFolder_Path").Text);
            Assert.Equal(CCommonConstants.strGeneratePackage, Get<ComboBox>("cmb_OutputType").SelectedItem);
            Assert.Equal("Printer", Get<ComboBox>("cmb_DriverModule").SelectedItem);
            Assert.Equal("Acme|AB|2.0", Get<TextBox>("txt_CompanyName").Text + "|" + Get<TextBox>("txt_SeriesName").Text + "|" + Get<TextBox>("txt_Package_Version").Text);
            Assert.Equal("French", Get<ComboBox>("cmb_LanguageList").SelectedItem);
            Assert.True(Get<RadioButton>("opt_EXE").Checked);
            Assert.True(Get<RadioButton>("opt_64bit").Checked);
            Assert.True(Get<RadioButton>("opt_Normal").Checked);
        }

        [Fact]
        public void PickFolder_OffersWhatTheFolderHolds()
        {
            Start();
            string picked = ExePackageTests.MakeSoftwareFolder(Path.Combine(temp, "picked"), false, "EnglishA", "French");
            Directory.CreateDirectory(Path.Combine(picked, "Scanner"));
            File.WriteAllText(Path.Combine(picked, "Scanner", "scan.dll"), "x");
            foreach (string language in new[] { "EnglishA", "French" })
                Directory.Delete(Path.Combine(picked, "Printer", language, "PCL6", "64bit"), true);
            TextBox path = Get<TextBox>("txt_DriverPath");

            path.Text = picked;
            // Return in the path box makes the form re-read the folder, as a typed path would.
            Call(form, "txt_DriverPath_KeyDown", path, new KeyEventArgs(Keys.Return));

            Assert.Equal(new[] { "Printer", "Scanner", CCommonConstants.strPrnPDLScanner }, Get<ComboBox>("cmb_DriverModule").Items.Cast<string>());
            Assert.Equal(new[] { CCommonConstants.strGeneratePackage, CCommonConstants.strGenerateInstaller, CCommonConstants.strGeneratePackageInstaller },
                Get<ComboBox>("cmb_OutputType").Items.Cast<string>());
            Assert.Equal(new[] { CCommonConstants.strCmbAllLanguageOnePackage, CCommonConstants.strCmbAllLanguageEachPackage, "EnglishA", "French" },
                Get<ComboBox>("cmb_LanguageList").Items.Cast<string>());
            // The two all-language entries come first, and the first real language is the one
            // selected.
            Assert.Equal("EnglishA", Get<ComboBox>("cmb_LanguageList").SelectedItem);
            // only 32-bit drivers in the folder: only the 32bit option is offered, and chosen
            Assert.Equal(new[] { "opt_32bit" }, Get<GroupBox>("grp_Select_Architecture").Controls.OfType<RadioButton>().Where(option => option.Enabled).Select(option => option.Name));
            Assert.True(Get<RadioButton>("opt_32bit").Checked);
        }

        [Theory]
        [InlineData("txt_CompanyName", "CompanyName", "Ac&me (Inc.)", "Acme Inc")]
        [InlineData("txt_SeriesName", "SeriesName", "AB/12:3\u00e9", "AB123")]
        [InlineData("txt_Package_Version", "PackageVersion", "1.0|b;2", "1.0b2")]
        public void PackageInformation_InvalidCharactersAreRemoved(string box, string property, string typed, string expected)
        {
            Start();

            // The box filters as it changes. For example, "Ac&me (Inc.)" loses &, ( , ) and . to
            // give "Acme Inc", "AB/12:3é" gives "AB123", and "1.0|b;2" keeps the dot to give
            // "1.0b2".
            Get<TextBox>(box).Text = typed;

            Assert.Equal(expected, Get<TextBox>(box).Text);
            CInstallerBuildToolData packageData = Get<CInstallerBuildToolData>("packageData");
            // The filtered text also reaches the matching property of the form's package data, not
            // only the box.
            Assert.Equal(expected, typeof(CInstallerBuildToolData).GetProperty(property).GetValue(packageData));
        }

        [Fact]
        public void InstallerSettings_OkSavesThemIntoTheFormsImageData()
        {
            Start(string.Format(LastRun, output));

            EnterInstallerSettings();

            CCommonImageData imageData = Get<CCommonImageData>("commonImageData");
            Assert.Equal("Acme|ACM", imageData.CompanyName + "|" + imageData.SiiFileName);
            // Only the one OS checked in the dialog ends up true in SupportOS.
            Assert.Equal(new[] { CCommonConstants.strWin10x64 }, imageData.SupportOS.Where(os => os.Value).Select(os => os.Key));
        }

        [Fact]
        public void InstallerSettings_LoadedFromTheFileReachTheImageData()
        {
            File.WriteAllText(settingsXml, "<BuildTool><Package><InstallerSettings><NetworkSupport>false</NetworkSupport><IPPSupport>true</IPPSupport></InstallerSettings></Package></BuildTool>");
            // as the start does: the dialog's copy loads the file over the form's image data
            using (InstallerSettings dialog = new InstallerSettings("Printer", new CCommonImageData() { SourcePath = software, NetworkSupport = true, IppSupport = true }))
            {
                // With true, the dialog loads Settings.xml over the image data it was given; the
                // file's IPP value of true still comes out False.
                dialog.FillDefaultSettings(true);

                // the network box was already off, and the folder has no IPP port folder
                Assert.Equal("False|False", dialog.ImageData.NetworkSupport + "|" + dialog.ImageData.IppSupport);
            }
        }

        [Fact]
        public void GeneratePackage_BuildsTheExeAndSavesTheSettings()
        {
            Start(string.Format(LastRun, output));

            Generate();

            // The package folder is named from the restored series and version, AB and 2.0, with
            // _EXPAND-free output ending in _EXE.
            string folder = Path.Combine(output, "AB_2.0_EXE");
            Assert.Equal(CCommonConstants.strLabelSuccessMessage, Get<Label>("lbl_Status").Text);
            Assert.Equal(new[] { "AB_2.0_French.exe" }, Directory.GetFiles(folder, "*.exe").Select(Path.GetFileName));
            // the restored language and system type reached the package
            using (ZipArchive package = new ZipArchive(File.OpenRead(Path.Combine(folder, "AB_2.0_French.exe"))))
                Assert.Equal(new[] { "French/PCL6/64bit/drv64.dll" }, package.Entries.Select(entry => entry.FullName).Where(name => name.EndsWith(".dll")));
            // The build also writes its settings into the package folder's _XML subfolder.
            Assert.Contains("<SelectModule>Printer</SelectModule>", File.ReadAllText(Path.Combine(folder, "_XML", "Settings.xml")));
        }

        [Fact]
        public void GeneratePackage_AfterACancelledBuild_Builds()
        {
            Start(string.Format(LastRun, output));
            // Exit answered Yes after the build had ended: the cancel reaches no worker
            Get<CPackage>("insBuild").DeleteObjects();

            Generate();

            Assert.Equal(CCommonConstants.strLabelSuccessMessage, Get<Label>("lbl_Status").Text);
            Assert.True(File.Exists(Path.Combine(output, "AB_2.0_EXE", "AB_2.0_French.exe")));
        }

        [Fact]
        public void Exit_AfterABuildWhoseWorkerWasKept_Closes()
        {
            Start(string.Format(LastRun, output));
            // an idle worker, as left by a completion handler that threw before dropping it
            typeof(InstallerBuildToolForm).GetField("backgroundWorkerBuildTool", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, new BackgroundWorker());

            Call(form, "btn_Exit_Click", null, EventArgs.Empty);

            // Closing also disposes the form; Dispose calling form.Dispose again on an already
            // disposed form is harmless.
            Assert.True(form.IsDisposed);
        }

        [Fact]
        public void GenerateInstaller_MakesTheCdImage()
        {
            Start(string.Format(LastRun, output));
            // The output type is switched after the restore, and the installer settings must then
            // be answered before generating.
            Get<ComboBox>("cmb_OutputType").SelectedItem = CCommonConstants.strGenerateInstaller;
            EnterInstallerSettings();

            Generate();

            string image = Path.Combine(output, CCommonConstants.dirSharpDriverInstaller);
            Assert.Equal(CCommonConstants.strCreateImageSuccessMsg, Get<Label>("lbl_Status").Text);
            // The image's setup.exe must match the program's Installer\setup.exe byte for byte.
            Assert.Equal(File.ReadAllBytes(Path.Combine(CCommonConstants.GetApplicationPath(), "Installer", "setup.exe")), File.ReadAllBytes(Path.Combine(image, "setup.exe")));
            Assert.True(File.Exists(Path.Combine(image, "_XML", "Settings.xml")));
        }
    }
}
