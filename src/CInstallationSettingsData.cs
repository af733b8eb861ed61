using System.Collections.Generic;
using System.Linq;

namespace InstallerBuildTool
{
    /// <summary>
    /// Holds the silent installation settings: the program the package runs and its command line,
    /// the printers the installer adds, and the post-installation choices. The settings dialog is
    /// rebuilt from this object, so everything it shows is kept here.
    /// </summary>
    public class CInstallationSettingsData
    {
        /// <summary>
        /// Programs the package can run, relative to the software folder or the module folder.
        /// </summary>
        public List<string> ExeFileLst { get; set; }

        public string SelectedExeFile { get; set; }

        public string CommandLineArg { get; set; }

        /// <summary>
        /// The selected module, not the "Printer" alias used for the combined printer-scanner
        /// modules.
        /// </summary>
        public string ModuleName { get; set; }

        /// <summary>
        /// Prefix of the model names in the driver files, e.g. "OEM" for "OEM X100 PCL6".
        /// </summary>
        public string OemName { get; set; }

        /// <summary>
        /// Root of the module's tree in the software folder.
        /// </summary>
        public string DriverPath { get; set; }

        /// <summary>
        /// Language whose driver files give the emulations (driver types) of a model.
        /// </summary>
        public string EmuLanguageName { get; set; }

        public List<string> ModelLst { get; set; }

        /// <summary>
        /// The printers added in the dialog, in the order they are written to Config.ini. The port
        /// type holds the Config.ini spelling (Standard, SCPORT, LocalPort).
        /// </summary>
        public List<DriverInformation> DriverInfoLst { get; set; }

        public bool ShowFinish { get; set; }

        public bool HideReboot { get; set; }

        /// <summary>
        /// Printer name of the default printer; empty when none is chosen.
        /// </summary>
        public string DefaultPrinter { get; set; }

        /// <summary>
        /// Number of printers configured, so a copy kept by the main form still tells whether
        /// silent settings are complete.
        /// </summary>
        public int DrvModelCount
        {
            get { return DriverInfoLst.Count; }
        }

        public CInstallationSettingsData()
        {
            ExeFileLst = new List<string>();
            SelectedExeFile = string.Empty;
            CommandLineArg = string.Empty;
            ModuleName = string.Empty;
            OemName = string.Empty;
            DriverPath = string.Empty;
            EmuLanguageName = string.Empty;
            ModelLst = new List<string>();
            DriverInfoLst = new List<DriverInformation>();
            DefaultPrinter = string.Empty;
        }

        /// <summary>
        /// Copies every value, lists and printer rows included, so later edits of either object do
        /// not reach the other.
        /// </summary>
        public CInstallationSettingsData(CInstallationSettingsData settingsData)
        {
            ExeFileLst = new List<string>(settingsData.ExeFileLst);
            SelectedExeFile = settingsData.SelectedExeFile;
            CommandLineArg = settingsData.CommandLineArg;
            ModuleName = settingsData.ModuleName;
            OemName = settingsData.OemName;
            DriverPath = settingsData.DriverPath;
            EmuLanguageName = settingsData.EmuLanguageName;
            ModelLst = new List<string>(settingsData.ModelLst);
            // DriverInformation takes the protocol and port type before the driver type, and the
            // port number before the queue name.
            DriverInfoLst = settingsData.DriverInfoLst.Select(drvInfo => new DriverInformation(drvInfo.PrinterName, drvInfo.ModelName,
                drvInfo.ProtocolType, drvInfo.PortType, drvInfo.DriverType, drvInfo.IpAddress, drvInfo.PortNumber,
                drvInfo.QueueName, drvInfo.PortName, drvInfo.ShareName, drvInfo.AutoConfig)).ToList();
            ShowFinish = settingsData.ShowFinish;
            HideReboot = settingsData.HideReboot;
            DefaultPrinter = settingsData.DefaultPrinter;
        }
    }
}
