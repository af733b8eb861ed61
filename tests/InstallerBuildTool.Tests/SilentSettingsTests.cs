/*
 * Drives an InstallationSettingsForm directly, by setting its controls and calling its click
 * handlers and validators, against a small software folder built in a temporary directory. One
 * test takes two printers through OK, writes the config data, builds an EnglishA installer and
 * reads the resulting Config.ini back. Another test restores a saved XML section into the dialog.
 * The rest check which message each validator returns for a bad field or command line. Several
 * tests also write to static CCommonConstants tables, which stay set for the rest of the test run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Xunit;

namespace InstallerBuildTool.Tests
{
    public class SilentSettingsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own folder under a
        /// fresh GUID.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "silent_" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Deletes recursively and throws if the folder is missing; each test creates root,
            // through MakeData or directly, before it ends.
            Directory.Delete(root, true);
        }

        // A software folder with one Printer module: its program, the installer-settings sii
        // listing two models, and an EnglishA driver inf naming their emulations.
        private CInstallationSettingsData MakeData()
        {
            string printer = Path.Combine(root, "soft", "Printer");
            Directory.CreateDirectory(Path.Combine(printer, "EnglishA"));
            File.WriteAllText(Path.Combine(printer, "setup.exe"), "x");
            File.WriteAllText(Path.Combine(printer, "Model.sii"), "[Initial]\nProduct=OEM\n[ModelName]\nnModelNum=2\nModel1=X100 PCL6\nModel2=X200 PS\n"
                + "[InitialSettings]\nDriver_1=PCL6\nDriver_2=PS\n");
            File.WriteAllText(Path.Combine(printer, "EnglishA", "drv.inf"), "[Strings]\noem=OEM\nModel1=OEM X100 PCL6\nModel2=OEM X200 PS\n");
            CInstallationSettingsData data = new CInstallationSettingsData();
            data.ModuleName = CCommonConstants.strPrinter;
            data.DriverPath = Path.Combine(root, "soft");
            data.OemName = "OEM";
            data.EmuLanguageName = "EnglishA";
            data.ExeFileLst = new List<string>() { "setup.exe" };
            data.SelectedExeFile = "setup.exe";
            // The model list is parsed from the sii just written, so the models the dialog offers
            // are the two named there.
            data.ModelLst = new CInsGetModel().GetModelNames(Path.Combine(printer, "Model.sii"));
            return data;
        }

        // Fills the entry fields with a valid network printer.
        private static void Enter(InstallationSettingsForm dialog, string model, string printerName)
        {
            // The baseline is port type 0 with the loopback address, which the validation tests
            // treat as a valid printer. The port name is built from the printer name, so each
            // added printer gets its own port.
            dialog.cmb_ModelName.SelectedItem = model;
            dialog.txt_PrinterName.Text = printerName;
            dialog.cmb_PortType.SelectedIndex = 0;
            dialog.txt_IPAddress.Text = IPAddress.Loopback.ToString();
            dialog.txt_PortName.Text = "IP_" + printerName;
        }

        /// <summary>
        /// GetPrivateProfileString falls back to the empty default when the section or key is
        /// absent, so a missing key reads as "". Values longer than the 256-character buffer would
        /// come back cut short.
        /// </summary>
        private static string Ini(string file, string section, string key)
        {
            StringBuilder value = new StringBuilder(256);
            NativeMethods.GetPrivateProfileString(section, key, "", value, 256, file);
            return value.ToString();
        }

        [Fact]
        public void SilentPackageConfigIniHoldsTheDialogsPrinters()
        {
            InstallationSettingsForm dialog = new InstallationSettingsForm(MakeData());
            dialog.txt_CommandLineArg.Text = "SILENT";
            Enter(dialog, "X100", "P1");
            // X100 offers only the PCL6 driver type, matching Driver_1=PCL6 in the sii.
            Assert.Equal(new object[] { "PCL6" }, dialog.cmb_DriverType.Items.Cast<object>());
            dialog.opt_LPR.Checked = true;
            dialog.txt_QueueName.Text = "lp";
            dialog.txt_ShareName.Text = "S1";
            dialog.btn_Add_Click(null, EventArgs.Empty);
            Enter(dialog, "X200", "P2");
            // Index 2 is the port type that Config.ini later records as LocalPort, with LPT1: as
            // its port name.
            dialog.cmb_PortType.SelectedIndex = 2;
            dialog.txt_PortName.Text = "LPT1:";
            dialog.txt_ShareName.Text = "S2";
            dialog.chk_AutoConfig.Checked = true;
            dialog.btn_Add_Click(null, EventArgs.Empty);
            dialog.cmb_DefaultPrinter.SelectedItem = "P1";
            dialog.chk_ShowFinish.Checked = true;
            dialog.btn_OK_Click(null, EventArgs.Empty);
            // Both Add clicks produced a row, so OK leaves two driver models.
            Assert.Equal(2, dialog.SettingsData.DrvModelCount);

            // As GeneratePackage does on the worker thread; CPackage's emulation lookup is stood in for.
            dialog.WriteConfigData();
            // These statics are set by hand here because the package step reads them, not the
            // dialog.
            CCommonConstants.SupportedEmulationsForLanguages["EnglishA"] = new List<string>() { "PCL6", "PS" };
            CCommonConstants.oemName = "OEM";
            string output = Path.Combine(root, "out");
            CCommonLanguageBaseInstaller.CreateEachLanguageInstaller(Path.Combine(root, "soft"), output, CCommonConstants.strPrinter,
                new List<string>() { "EnglishA" }, CCommonConstants.strArch32bit, true, true, CCommonConstants.strGeneratePackage, dialog.DriverInfoData);

            // Config.ini sits under _EXPAND in a folder named for the language and architecture.
            string config = Path.Combine(output, "_EXPAND", "EnglishA_32bit", "Config.ini");
            // The default printer is written last.
            Assert.Equal("PRINTER2", Ini(config, "PackageConfigList", "DefaultPrinterDriver"));
            Assert.Equal("true", Ini(config, "PackageConfigList", "ShowFinishDialog"));
            Assert.Equal("false", Ini(config, "PackageConfigList", "WithoutDlgReboot"));
            // For the local port, the IP address, protocol and port number read as empty. The
            // language is upper-cased, and the model name is the model with the OEM name in front.
            // AutoConfig was checked for P2, so it reads true.
            Assert.Equal(new[] { "ENGLISHA", "PS", "OEM X200", "S2", "P2", "LocalPort", "", "", "", "LPT1:", "true" },
                new[] { Ini(config, "DRIVER1", "Language"), Ini(config, "DRIVER1", "DriverPDL"), Ini(config, "DRIVER1", "ModelName"),
                        Ini(config, "DRIVER1", "ShareName"), Ini(config, "PRINTER1", "Name"), Ini(config, "PORT1", "Type"),
                        Ini(config, "PORT1", "IpAddress"), Ini(config, "PORT1", "ProtocolType"), Ini(config, "PORT1", "PortNumber"),
                        Ini(config, "PORT1", "PortName"), Ini(config, "MFP1", "AutoConfig") });
            // The LPR choice for P1 shows up as protocol LPR with queue lp and port number 515.
            // AutoConfig was left unchecked, so it reads false.
            Assert.Equal(new[] { "PCL6", "OEM X100", "S1", "P1", "Standard", IPAddress.Loopback.ToString(), "LPR", "lp", "515", "IP_P1", "false" },
                new[] { Ini(config, "DRIVER2", "DriverPDL"), Ini(config, "DRIVER2", "ModelName"), Ini(config, "DRIVER2", "ShareName"),
                        Ini(config, "PRINTER2", "Name"), Ini(config, "PORT2", "Type"), Ini(config, "PORT2", "IpAddress"),
                        Ini(config, "PORT2", "ProtocolType"), Ini(config, "PORT2", "LprQueueName"), Ini(config, "PORT2", "PortNumber"),
                        Ini(config, "PORT2", "PortName"), Ini(config, "MFP2", "AutoConfig") });
        }

        [Fact]
        public void SavedSectionIsRestoredAtTheNextStart()
        {
            // The section as WriteSilentInstallationSettingToXML writes it.
            string xml = Path.Combine(root, "Settings.xml");
            // MakeData has not run yet, so root must be created before the XML file can be written
            // into it.
            Directory.CreateDirectory(root);
            File.WriteAllText(xml, "<BuildTool><Package><SilentInstallerSettings><SetupExeFile>setup.exe</SetupExeFile>"
                + "<CommandLineArg>SILENT</CommandLineArg><ShowFinish>false</ShowFinish><HideReboot>true</HideReboot><DefaultPrinter>P1</DefaultPrinter>"
                + "<Printer><PrinterName>P1</PrinterName><ModelName>X100</ModelName><DriverType>PCL6</DriverType><PortType>SCPORT</PortType>"
                + "<IPAddress>ip</IPAddress><PortName>port</PortName><ProtocolType>Raw</ProtocolType><PortNumber>9100</PortNumber>"
                + "<QueueName>q</QueueName><AutoConfiguration>true</AutoConfiguration><ShareName>S1</ShareName></Printer>"
                + "</SilentInstallerSettings></Package></BuildTool>");
            XMLDataParameters xmlData = new XMLDataParameters();
            xmlData.LoadXml(xml);
            InstallationSettingsForm dialog = new InstallationSettingsForm(MakeData());
            // Deserializing only loads the saved values; FillDefaultSettings(true) is then called
            // to put them into the dialog's printer list and controls.
            dialog.DeserializeSilentInstallationSettings(xmlData);
            dialog.FillDefaultSettings(true);

            // The XML holds one Printer element, so exactly one DriverInformation is expected,
            // with every field copied through unchanged.
            DriverInformation printer = dialog.DriverInfoData.Single();
            Assert.Equal(new[] { "P1", "X100", "PCL6", "SCPORT", "ip", "port", "Raw", "9100", "q", "true", "S1" },
                new[] { printer.PrinterName, printer.ModelName, printer.DriverType, printer.PortType, printer.IpAddress, printer.PortName,
                        printer.ProtocolType, printer.PortNumber, printer.QueueName, printer.AutoConfig, printer.ShareName });
            // Column 10 of the list view shows the display text for the SC port, not the stored
            // value SCPORT.
            Assert.Equal(CCommonConstants.szOptScPort, dialog.lstView_Models.Items[0].SubItems[10].Text);
            Assert.Equal("P1", dialog.cmb_DefaultPrinter.Text);
            // Restoring also fills the static settings tables, where the port type sits at index
            // 10 of the first row.
            Assert.Equal("true", CCommonConstants.tblPostInstallationSettings["HideReboot"]);
            Assert.Equal("SCPORT", CCommonConstants.tblSilentInstallerSettings[0][10]);
            // A dialog made again from a copy of the data, as after a language change, shows the same rows.
            Assert.Single(new InstallationSettingsForm(new CInstallationSettingsData(dialog.SettingsData)).lstView_Models.Items);
        }

        [Theory]
        [InlineData("PrinterName", "", "strValidateError")]
        [InlineData("PrinterName", "a,b", "strValidatePrinterNameError")]
        [InlineData("ShareName", "a/b", "strValidateShareNameError")]
        [InlineData("IPAddress", "", "strValidateIpaddressError")]
        [InlineData("IPAddress", "x", "strValidateIpaddressError")]
        [InlineData("IPAddress", ".1", "strValidateIpaddressError")]
        [InlineData("PortName", "", "strValidateError")]
        [InlineData("PortName", "a,b", "strPortNameError")]
        [InlineData("LocalPortName", "a|b", "strValidatePortNameError1")]
        [InlineData("QueueName", "", "strValidateError")]
        public void PrinterFieldIsRefused(string field, string value, string message)
        {
            // Starting from a valid entry means only the one field changed below can cause the
            // refusal.
            InstallationSettingsForm dialog = new InstallationSettingsForm(MakeData());
            Enter(dialog, "X100", "P1");
            switch (field)
            {
                case "PrinterName": dialog.txt_PrinterName.Text = value; break;
                case "ShareName": dialog.txt_ShareName.Text = value; break;
                // The value .1 is appended to the loopback address, giving 127.0.0.1.1, an address
                // with five parts.
                case "IPAddress": dialog.txt_IPAddress.Text = value == ".1" ? IPAddress.Loopback + value : value; break;
                case "PortName": dialog.txt_PortName.Text = value; break;
                // The local-port name rule applies only once port type 2 is chosen, so the type is
                // set before the name.
                case "LocalPortName": dialog.cmb_PortType.SelectedIndex = 2; dialog.txt_PortName.Text = value; break;
                // The queue name is checked only when LPR is selected.
                case "QueueName": dialog.opt_LPR.Checked = true; dialog.txt_QueueName.Text = value; break;
            }
            // The constant is looked up by name through reflection. Only the text before the first
            // { placeholder is compared, so the test still matches when the message has been
            // formatted with arguments.
            string expected = (string)typeof(CCommonConstants).GetField(message).GetValue(null);
            Assert.StartsWith(expected.Split('{')[0], dialog.ValidatePrinterSettings());
        }

        [Fact]
        public void SameModelAndDriverTypeIsRefusedOnce()
        {
            InstallationSettingsForm dialog = new InstallationSettingsForm(MakeData());
            Enter(dialog, "X100", "P1");
            // An empty string means the entry is valid, so this first printer can be added.
            Assert.Equal(string.Empty, dialog.ValidatePrinterSettings());
            dialog.btn_Add_Click(null, EventArgs.Empty);
            // Only the printer name changes, so the second entry repeats the model and driver type
            // already in the list.
            dialog.txt_PrinterName.Text = "P2";
            Assert.Equal(CCommonConstants.strValidateListviewModelsError, dialog.ValidatePrinterSettings());
        }

        [Theory]
        [InlineData("", "strValidCommandlineArgMsg")]
        [InlineData("SILENT > log", "strCommandValidError")]
        [InlineData("SILENT", "strValidSettingsMsg")]
        public void OkIsRefused(string commandLine, string message)
        {
            InstallationSettingsForm dialog = new InstallationSettingsForm(MakeData());
            dialog.txt_CommandLineArg.Text = commandLine;
            // A blank argument, one containing a > redirection, and a valid argument with no
            // printer row added are each expected to be refused with their own message.
            string expected = (string)typeof(CCommonConstants).GetField(message).GetValue(null);
            Assert.StartsWith(expected.Split('{')[0], dialog.ValidateSettings());
        }
    }
}
