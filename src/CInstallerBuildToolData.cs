using System;
namespace InstallerBuildTool
{
    /// <summary>
    /// Class with all the properties about Package
    /// </summary>
    internal partial class CInstallerBuildToolData
    {
        /// <summary>
        /// Package CompanyName
        /// </summary>
        public String _strCompanyName;

        /// <summary>
        /// Package SeriesName
        /// </summary>
        /// 
        public String _strSeriesName;

        /// <summary>
        /// Package PackageVersion
        /// </summary>
        public String _strPackageVersion;

        /// <summary>
        /// Package PackageType
        /// </summary>
        public String _strPackageType;
        public String PackageType
        {
            get { return _strPackageType; }
            set { _strPackageType = value; }
        }

        /// <summary>
        /// Package LanguageType
        /// </summary>
        public String _strLanguageType;
        public String LanguageType
        {
            get { return _strLanguageType; }
            set { _strLanguageType = value; }
        }

        /// <summary>
        /// Package SystemType
        /// </summary>
        public String _strSystemType;
        public String SystemType
        {
            get { return _strSystemType; }
            set { _strSystemType = value; }
        }

        /// <summary>
        /// Package DestinationFolder
        /// </summary>
        public String _strDestinationFolder;
        public String DestinationFolder
        {
            get { return _strDestinationFolder; }
            set { _strDestinationFolder = value; }
        }

        /// <summary>
        /// Package OutputType
        /// </summary>
        public String _strOutputType;
        public String OutputType
        {
            get { return _strOutputType; }
            set { _strOutputType = value; }
        }

        /// <summary>
        /// Package DestinationPath
        /// </summary>
        public String _strDestinationPath;
        public String DestinationPath
        {
            get { return _strDestinationPath; }
            set { _strDestinationPath = value; }
        }

        /// <summary>
        /// Package InstallerType
        /// </summary>
        public String _strInstallerType;
        public String InstallerType
        {
            get { return _strInstallerType; }
            set { _strInstallerType = value; }
        }

        /// <summary>
        /// Package InstallationSettingsINIFilePath
        /// </summary>
        public String _strInstallationSettingsINIFilePath;
        public String InstallationSettingsINIFilePath
        {
            get { return _strInstallationSettingsINIFilePath; }
            set { _strInstallationSettingsINIFilePath = value; }
        }

        /// <summary>
        /// Package SelectedArchitectureFolder
        /// </summary>
        public String _strSelectedArchitectureFolder;
        public String SelectedArchitectureFolder
        {
            get { return _strSelectedArchitectureFolder; }
            set { _strSelectedArchitectureFolder = value; }
        }
        /// <summary>
        /// store Installer Package name
        /// </summary>
        public String _strPackageName;

        /// <summary>
        /// true or false , if iso file is depends on installer
        /// </summary>
        public bool _bISOHasInstaller;
        /// <summary>
        /// Defaults to false until something sets it.
        /// </summary>
        public bool ISOHasInstaller
        {
            get { return _bISOHasInstaller; }
            set { _bISOHasInstaller = value; }
        }
        /// <summary>
        /// store silent command
        /// </summary>
        public String _strSilentCmd;
        public String SilentCmd
        {
            get { return _strSilentCmd; }
            set { _strSilentCmd = value; }
        }
        /// <summary>
        /// store uiinstaller command
        /// </summary>
        public String _strUIinstallerCmd;
        public String UIinstallerCmd
        {
            get { return _strUIinstallerCmd; }
            set { _strUIinstallerCmd = value; }
        }
        /// <summary>
        /// store uninstaller command
        /// </summary>
        public String _strUnInstallerCmd;
        public String UnInstallerCmd
        {
            get { return _strUnInstallerCmd; }
            set { _strUnInstallerCmd = value; }
        }
    }
}
