using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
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
        readonly string settingsXml = Path.Combine(CCommonConstants.GetApplicationPath(), "Settings.xml");
        readonly string software;
        readonly string output;
        readonly InstallerBuildToolForm form;

        public MainWindowTests()
        {
            CCommonLanguageBaseInstaller.IsCancel = false;
            InstallerBuildToolForm.bSilent = false;
            software = ExePackageTests.MakeSoftwareFolder(temp, false, "EnglishA", "French");
            output = Directory.CreateDirectory(Path.Combine(temp, "out")).FullName;
            form = new InstallerBuildToolForm();
        }

        public void Dispose()
        {
            form.Dispose();
            File.Delete(settingsXml);
            Directory.Delete(temp, true);
        }

        T Get<T>(string field)
        {
            return (T)typeof(InstallerBuildToolForm).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
        }

        // Starts the window as a user would, with the last run's Settings.xml naming the software folder.
        void Start(string package = "")
        {
            File.WriteAllText(settingsXml, "<BuildTool><Package><SoftwareFolder>" + software + "</SoftwareFolder>" + package + "</Package></BuildTool>");
            form.Show();
        }

        const string LastRun = "<Type><Option>EXE</Option></Type><OutputFolder>{0}</OutputFolder><SilentInstaller>false</SilentInstaller>"
            + "<PackageInformation><SelectModule>Printer</SelectModule><CompanyNameForProperties>Acme</CompanyNameForProperties>"
            + "<SeriesSoftwareName>AB</SeriesSoftwareName><PackageVersion>2.0</PackageVersion></PackageInformation>"
            + "<SupportedLanguages><Language>French</Language></SupportedLanguages><TargetSystem><SystemType>2</SystemType></TargetSystem>";

        [Fact]
        public void Start_TextsAndTablesLoad_LastRunIsRestored()
        {
            Start(string.Format(LastRun, output));

            StringBuilder title = new StringBuilder(256);
            NativeMethods.GetPrivateProfileString("English", "IDC_TITLE", "", title, 256, Path.Combine(CCommonConstants.GetApplicationPath(), CCommonConstants.strBuildToolStringFile));
            Assert.Equal(title.ToString(), form.Text);
            Assert.Equal(new[] { "Printer", "Pcfax" }, Get<Dictionary<string, List<string>>>("tempOutputTypeModule")["2"]);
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
            Call(form, "txt_DriverPath_KeyDown", path, new KeyEventArgs(Keys.Return));

            Assert.Equal(new[] { "Printer", "Scanner", CCommonConstants.strPrnPDLScanner }, Get<ComboBox>("cmb_DriverModule").Items.Cast<string>());
            Assert.Equal(new[] { CCommonConstants.strGeneratePackage, CCommonConstants.strGenerateInstaller, CCommonConstants.strGeneratePackageInstaller },
                Get<ComboBox>("cmb_OutputType").Items.Cast<string>());
            Assert.Equal(new[] { CCommonConstants.strCmbAllLanguageOnePackage, CCommonConstants.strCmbAllLanguageEachPackage, "EnglishA", "French" },
                Get<ComboBox>("cmb_LanguageList").Items.Cast<string>());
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

            Get<TextBox>(box).Text = typed;

            Assert.Equal(expected, Get<TextBox>(box).Text);
            CInstallerBuildToolData packageData = Get<CInstallerBuildToolData>("packageData");
            Assert.Equal(expected, typeof(CInstallerBuildToolData).GetProperty(property).GetValue(packageData));
        }
    }
}
