/*
 * Holds the packaging tool's shared text and state: dialog and status messages, option labels,
 * command-line switches, XML tag names and XPath expressions for the build settings file, and
 * section and key names for the config and Settings.tbl files. Next to these constants sit mutable
 * static dictionaries and strings that other code fills and reads, so the class also serves as
 * process-wide state. A few helpers find the running program's folder and name, write one INI
 * value, expand a compressed file with expand.exe, and empty a folder tree. Single-instance
 * support depends on order: a named mutex is created and owned while the static fields initialize,
 * IsSingleInstance reports whether this process created it, ShowFirstInstance brings another
 * copy's window forward, and IsStop releases the mutex.
 */
namespace InstallerBuildTool
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using System.Reflection; 
    using System.Runtime.InteropServices;
    using System.Xml;
    using System.Threading;

    /// <summary>
    /// Every member is static, so one copy of each value is shared across the whole process. Most
    /// fields are public and not readonly, so any code can reassign them at run time and every
    /// later reader sees the new value.
    /// </summary>
    public static class CCommonConstants
    {
        #region SC3Notin2

        //Dictionary for settings.tbl
        public static Dictionary<string, string> tblInstallerSettings = new Dictionary<string, string>();
        /// <summary>
        /// These dictionaries start empty and nothing in this class adds to them, so readers see
        /// empty collections until other code fills them. With the default comparer, string keys
        /// are matched ordinally and case-sensitively, so "Driver" and "driver" are different keys.
        /// </summary>
        public static Dictionary<string, List<string>> tblKeyValuedictionary = new Dictionary<string, List<string>>();
        public static Dictionary<string, string> tblPackageInfoSettings = new Dictionary<string, string>();
        /// <summary>
        /// Keyed by int, unlike the other tables. Dictionary.Add throws ArgumentException on a
        /// duplicate key, while the indexer replaces the existing value.
        /// </summary>
        public static Dictionary<int, List<string>> tblSilentInstallerSettings = new Dictionary<int, List<string>>();
        public static Dictionary<string, string> tblPostInstallationSettings = new Dictionary<string, string>();
        /// <summary>
        /// These two fields hold bare file names with no folder. GetApplicationPath returns its
        /// folder without a trailing separator, so a separator must be added when joining;
        /// "C:\Tools" becomes "C:\Tools\Settings.xml".
        /// </summary>
        public static string strBuildToolSettingsXml = "Settings.xml";
        public static string fileSettingsTBL = "Settings.tbl";
        /// <summary>
        /// Both map a string key to a list of strings. A list returned from either dictionary is
        /// the stored instance, so adding to it changes the shared table.
        /// </summary>
        public static Dictionary<string, List<string>> SupportedEmulationsForLanguages = new Dictionary<string, List<string>>();
        public static Dictionary<string, List<string>> EmulationLstForModels = new Dictionary<string, List<string>>();
        public static string oemName = string.Empty;   // OEM-ism String setting
        public static Dictionary<string, string> DefaultPrnValueForLanguages = new Dictionary<string, string>();
        #endregion
      
      
        #region Common string

        /// <summary>
        /// Plain static strings, so each one can be reassigned at run time.
        /// </summary>
        public static string strColon = ":";
        public static string strValBackSlash = "\\";
        /// <summary>
        /// strValBackSlash, strBackSlash and pathSep hold the same one-character string, because
        /// the C# literal "\\" is a single backslash.
        /// </summary>
        public static string strBackSlash = "\\";
        public static string pathSep = "\\";
        public static string underScore_Symbole = "_";
        public static string strValUnderScore = "_";
        /// <summary>
        /// The leading underscore is part of the value, so appending this directly to a name gives,
        /// for example, "Name_Euro".
        /// </summary>
        public static string under_Euro = "_Euro";
        public static string spaceStr = " ";
        public static string strJapanese = "Japanese";
        public static string strOptionNormal = "Normal";
        public static string strOptionSilent = "Silent"; 
        /// <summary>
        /// strMSI and strEXE are upper case, while MsiExtn is lower case and includes the dot. A
        /// case-sensitive comparison of one against the other never matches.
        /// </summary>
        public static string strMSI = "MSI";
        public static string strEXE = "EXE";
        public static string MsiExtn = ".msi";
        /// <summary>
        /// Unlike the surrounding fields, the command-line switches are const. Their values are
        /// compiled into every place that uses them and cannot change at run time, so renaming a
        /// switch means rebuilding all code that references it.
        /// </summary>
        public const string strOptionDriverPath = "/d";
        public const string strOptionInstallerType = "/t";
        public const string strOptionPackageName = "/n";
        public const string strOptionVersion = "/v";
        public const string strOptionLanguage = "/l";
        public const string strOptionArchitecture = "/a";
        public const string strOptionPackageType = "/p";
        public static string btnClose  = "Close";
        public static string btnCancel = "Cancel";
        
        #endregion
        #region Page2

        public static string strAppTitle = "Norvale Packager Tool";
        public static string strLabelMessage1 = "Select Software folder path using Browse...";
        public static string strPathError = "is not valid path";
        public static string strLabelStatusMessage1 = "Generating Package...";
        public static string strLabelSuccessMessage = "Created packages successfully.";
        public static string strLabelStatusMessageExe = "Packages are placed in ..\\";
        public static string strLabelStatusFailure = "Package creation failed...";
        public static string strLabelPackageFailure = "Refer log file for details.";
        public static string strLabelCreatePackage = "Select the options to create package.";
        public static string strLabelValidpathError = "Please select valid path... and then proceed...";
        public static string strErrorText = "Error";
        public static string strValidationErrorText = "Error";
        public static string strError = "Error";
        public static string strValidDriverError1 = "Specified folder does not exist.";
        public static string strValidDriverError2 = "No files are present in specified folder.";
        public static string strWarning = "Warning";
        public static string strConfirmation = "Confirmation";
        /// <summary>
        /// The {0} placeholder is meant for string.Format. For example, Format(strValidPathError,
        /// "Output") gives "Output path does not exist."
        /// </summary>
        public static string strValidPathError = "{0} path does not exist.";
        public static string strPathConfirmation = "Do you want to create the following folder?";
        /// <summary>
        /// These "cannot contain" messages end in a colon and include no characters themselves; the
        /// list of characters is appended after the text.
        /// </summary>
        public static string strValidateSeriesNameError = "Series/Software Name cannot contain the following characters:";
        public static string strValidatePackageVersionError = "Package Version cannot contain the following characters:";
        public static string strValidatePackageNameError = "Package Name cannot contain the following characters:";
        /// <summary>
        /// Same text as the two xml fields below, but they are separate fields, so changing one
        /// pair does not change the other.
        /// </summary>
        public static string strCmbAllLanguageOnePackage = "All Languages (one package)";
        public static string strCmbAllLanguageEachPackage = "All Languages (each package)";
        // Define tags values read from built tool xml file not from display//
        public static string xmlAllLanguageOnePackage = "All Languages (one package)"; //Do not change as per command line support
        public static string xmlAllLanguageEachPackage = "All Languages (each package)"; //Do not change as per command line support
        #endregion
        #region SC3Notin1

        #region Editbox1 Validation
        /// <summary>
        /// Same message text as strValidateInstalerCompanyError; the two fields are independent and
        /// can be changed separately.
        /// </summary>
        public static string strValidateCompanyNameError = "Company Name can contain only [a-z] [A-Z] and [0-9] characters.";
        public static string strValidateShareNameError = "Share Name cannot contain the following characters:";
        public static string strValidatePrinterNameError = "Printer Name cannot contain the following characters:";
        public static string strValidateIpaddressError = "Please enter valid IP address.";
        public static string strValidatePortNameError = "Port Name cannot contain following characters:";
        public static string strValidatePortNameError1 = "The system cannot find the path specified.";
        public static string strValidateListviewModelsError = "This model is already exist. Please add another model.";
        public static string strValidateListviewModelsDeleteError = "Are you sure you want to delete model(s) from 'Added models List'?";
        public static string strExitMsg = "Do you really want to exit the application?";
        #endregion
        #region Editbox2 Validation

        public static string strValidateInstalerCompanyError = "Company Name can contain only [a-z] [A-Z] and [0-9] characters.";
        public static string strValidateInstalerSiiError = "Sii File Name can contain only only [a-z] [A-Z] and [0-9] characters.";
        public static string strValidateInstalerProjectError = "Project Name cannot contain following characters:";
        public static string strValidateInstalerMenuError = "Start Menu Name cannot contain the following characters:";
        public static string strInstallerValidationError = "Installer settings are not set";
        #endregion
        #region Advanced settings

        /// <summary>
        /// Both progress messages take one {0} argument. For example, Format(strPackageProgressMsg,
        /// "Normal EXE") gives "Normal EXE package generation is in progress..."
        /// </summary>
        public static string strInstallerProgressMsg = "{0} installer is in progress...";
        public static string strPackageProgressMsg = "{0} package generation is in progress...";
        public static string strValidateSoftwareFolderErrMsg1 = "Specified folder does not exist.";
        public static string strValidateSoftwareFolderErrMsg2 = "Do you want to display the default UI?";
        public static string strExitAppErrMsg = "Please check the ‘Software Folder’ path";
        /// <summary>
        /// The {0} is replaced by the list of characters that are not allowed, and the sentence
        /// ends with a period after it.
        /// </summary>
        public static string strCommandValidError = "Command Line Arguments cannot contain the characters {0}.";
        public static string strValidateError = "Please check the following setting(s):";
        public static string strValidSettingsMsg = "Please add at least one model.";
        public static string strValidCommandlineArgMsg = "Please enter command line arguments";
        public static string strInitProgressMsg = "Generating Package...";
        /// <summary>
        /// Each label is strOptionNormal or strOptionSilent, a space, then strMSI or strEXE.
        /// "Silent" + " " + "EXE" gives "Silent EXE".
        /// </summary>
        public static string strNormalMSIPackage = "Normal MSI";
        public static string strNormalEXEPackage = "Normal EXE";
        public static string strSilentMSIPackage = "Silent MSI";
        public static string strSilentEXEPackage = "Silent EXE";

        #endregion
        #region Target system

        /// <summary>
        /// Display labels for target systems. Most come in 32-bit and 64-bit pairs, but Server 2008
        /// R2, 2012, 2012 R2 and 2016 each have a single entry with no bit suffix.
        /// </summary>
        public static string strWinXPx86 = "Windows XP (32 bit)";
        public static string strWinXPx64 = "Windows XP (64 bit)";
        public static string strWinVistax86 = "Windows Vista (32 bit)";
        public static string strWinVistax64 = "Windows Vista (64 bit)";
        public static string strWin7x86 = "Windows 7 (32 bit)";
        public static string strWin7x64 = "Windows 7 (64 bit)";
        public static string strWin8x86 = "Windows 8 (32 bit)";
        public static string strWin8x64 = "Windows 8 (64 bit)";
        public static string strWin2003x86 = "Windows Server 2003 (32 bit)";
        public static string strWin2003x64 = "Windows Server 2003 (64 bit)";
        public static string strWin2008x86 = "Windows Server 2008 (32 bit)";
        public static string strWin2008x64 = "Windows Server 2008 (64 bit)";
        public static string strWin2008R2x64 = "Windows Server 2008 R2";
        public static string strWin2012x64 = "Windows Server 2012";
        public static string strWin81x86 = "Windows 8.1 (32 bit)";
        public static string strWin81x64 = "Windows 8.1 (64 bit)";
        public static string strWin2012R2x64 = "Windows Server 2012 R2";
        public static string strWin10x86 = "Windows 10 (32 bit)";
        public static string strWin10x64 = "Windows 10 (64 bit)";
        public static string strWin2016x64 = "Windows Server 2016";
        #endregion
      
        #region Installer settings
        /// <summary>
        /// Labels for the installer-settings group box and its fields.
        /// </summary>
        public static string strGrpInstallerSettings = "Installer File Settings";
        public static string strSiiFileNameLbl = "Sii File Name";
        public static string strProjectNameLbl = "Project Name";
        public static string strStartMenuNameLbl = "Start Menu Name";
        public static string strLogModeLbl = "Log Mode";
        #endregion

        #endregion

        #region SC3Notin3

        #region Global variables for Page1
        /// <summary>
        /// Composite names that join emulation or driver names with underscores. The SPDL2c
        /// variants spell the emulation without the hyphen that szEmuSPDL2c contains.
        /// </summary>
        public static string strPCL6_PS_TWAIN = "PCL6_PS_TWAIN";
        public static string strSPDL2_PS_TWAIN = "SPDL2_PS_TWAIN";
        public static string strSPDL2c_PS_TWAIN = "SPDL2c_PS_TWAIN";
        public static string strPS_TWAIN = "PS_TWAIN";
        public static string strPCL6_PS = "PCL6_PS";
        public static string strSPDL2_PS = "SPDL2_PS";
        public static string strSPDL2c_PS = "SPDL2c_PS";
        public static string strPS = "PS";
        public static string strTWAIN = "TWAIN";
        public static string strPPD = "PPD";
        public static string dirSharpDriverInstaller = "SharpDriverInstaller";
        public static string strGeneratePackage = "Generate Package";
        public static string strGenerateInstaller = "Generate Installer";
        public static string strGeneratePackageInstaller = "Generate Package After Added Installer";
        /// <summary>
        /// Shown after a successful installer build. The two messages below are validation texts
        /// for missing installer files and missing script files.
        /// </summary>
        public static string strCreateImageSuccessMsg = "Installer generated successfully.";
        public static string strCreateImageValidationMsg = "Installer files are not found.";
        public static string strScriptFolderValidationMsg = "Script files are not found.";
        public static string strPathToolongError = "The software folder path is too long.";
        /// <summary>
        /// Like strCommandValidError, this takes the list of characters that are not allowed as
        /// {0}.
        /// </summary>
        public static string strPortNameError = "Port name cannot contain the characters {0}.";

        // added function status message
        public static string strLabelPackageStatusMsg = " ";

        /// <summary>
        /// Confirmation text that asks the user to choose OK or Cancel. strSettingsTblMsg names the
        /// same file that fileSettingsTBL holds.
        /// </summary>
        public static string strConfirmationSettingsMsg = "Please click 'OK' to add them in the Config file or 'Cancel' to remove them.";
        public static string strSettingsTblMsg = "Settings.tbl is not found.";
        #endregion

        #region Add keys & const

        /// <summary>
        /// Emulation names usually match the folder names below, but not always. szEmuSPDL2c is
        /// "SPDL2-c" while dirSPDL2c is "SPDL2c", so the emulation string cannot be used directly
        /// as the folder name in that case.
        /// </summary>
        public static string szEmuPCL = "PCL6";
        public static string szEmuPS = "PS";
        public static string szEmuPPD = "PPD";
        public static string szEmuSPLC = "SPLC";
        public static string szEmuSPDL2 = "SPDL2";
        public static string szEmuSAPL = "SAPL";
        public static string szEmuXPS = "XPS";
        public static string szEmuSPDL2c = "SPDL2-c";
        public static string szEmuFAX = "FAX";
        public static string szEmuSAPLc = "SAPLc";
        public static string szEmuSPLCc = "SPLCc";
        /// <summary>
        /// Folder names for each driver type; compare them with the szEmu names above before
        /// assuming the two are equal.
        /// </summary>
        public static string dirPCL = "PCL6";
        public static string dirPS = "PS";
        public static string dirPPD = "PPD";
        public static string dirSPLC = "SPLC";
        public static string dirSPDL2 = "SPDL2";
        public static string dirSAPL = "SAPL";
        public static string dirXPS = "XPS";
        public static string dirSPDL2c = "SPDL2c";
        public static string dirPCLc = "PCL6c";
        public static string dirSPLCc = "SPLCc";
        public static string dirSAPLc = "SAPLc";
        public static string dirFAX = "FAX";
        public static string dirGDI = "GDI";
        public static string strModel = "Model";

        /// <summary>
        /// Port and protocol option labels. The short names below are the ones used when writing
        /// the port name to the ini file.
        /// </summary>
        public static string szOptStandardTcpIpPort = "Standard TCP/IP Port";
        public static string szOptScPort = "SC-Port";
        public static string szOptLocalPort = "Local Port";
        public static string szPortType = "Port Type";
        public static string szProtocolType = "Protocol Type";
        public static string szProtocolTypeRaw = "Raw";
        public static string szProtocolTypeLPR = "LPR";
        public static string szAutoConfig = "Auto Config";
        //for writing port name in ini file: begin
        public static string strStandard = "Standard";
        public static string strOptScport = "SCPORT";
        public static string strLocalPort = "LocalPort";
        //for writing port name in ini file: end

        public static string szSystemType32bit = "32bit";
        /// <summary>
        /// These values equal strArch32bit and strArch64bit ("32bit", "64bit"), so a system-type
        /// value and an architecture folder name compare equal.
        /// </summary>
        public static string szSystemType64bit = "64bit";
        public static string szSystemTypeAllSystem = "All System";
        /// <summary>
        /// The two multi-system choices: one covering all systems and one building for each of
        /// 32-bit and 64-bit.
        /// </summary>
        public static string szSystemTypeEachOfSystemType = "Each Of 32bit And 64bit";
        public static string strDisplayModulesError = "Do you want to select modules manually?";
        public static string strPrinter = "Printer";
        public static string strPcfax = "Pcfax";
        public static string strScanner = "Scanner";
        public static string strSmon = "Smon";
        public static string strBtnManager = "Button Manager";
        public static string strPrnScanner = "Printer (SPLC)/Scanner";
        public static string strUtility = "Utility";
        public static string strPrnPDLScanner = "Printer (PDL)/Scanner";
        public static string strSetIp = "SETIP";

        /// <summary>
        /// Architecture folder names that IsOtherArchitectureFolder compares against.
        /// </summary>
        public static string strArch32bit = "32bit";
        public static string strArch64bit = "64bit";
        public static string strArch2kXPVista = "2kXPVista";
        public static string strArchXPVistax64 = "XPVistax64";
        public static string strArchVista32 = "Vista32";
        public static string strArchVista64 = "Vista64";
        /// <summary>
        /// str32bit64bit and str2kXPVistaXPVistax64 join two single-architecture names
        /// ("32bit"+"64bit", "2kXPVista"+"XPVistax64"). IsOtherArchitectureFolder returns false for
        /// them under any arch, so they never count as the other architecture's folder.
        /// </summary>
        public static string str32bit64bit = "32bit64bit";
        public static string str32bitand64bit = "32bit and 64bit";
        public static string strINSTALLDIR = "INSTALLDIR";
        public static string str2kXPVistaXPVistax64 = "2kXPVistaXPVistax64";

        public static string strDrivers = "Drivers";
        public static string strInstaller = "Installer";
        #endregion
        #region Xml tags

        //Tags values to be read from builttool xml file
        public static string xmlBuildTool = "BuildTool";
        /// <summary>
        /// Element names for the build settings XML. XML names are case-sensitive, so "Package"
        /// does not match "package".
        /// </summary>
        public static string xmlPackage = "Package";
        public static string xmlType = "Type";
        public static string xmlOption = "Option";
        public static string xmlSoftwareFolder = "SoftwareFolder";
        public static string xmlOutputFolder = "OutputFolder";
        public static string xmlOutputType = "OutputType";
        public static string xmlSilentInstaller = "SilentInstaller";
        public static string xmlDestinationPath = "DestinationPath";
      
        public static string xmlSelectModule = "SelectModule";
        public static string xmlCompanyNameForProperties = "CompanyNameForProperties";
        public static string xmlSeriesSoftwareName = "SeriesSoftwareName";
        public static string xmlPackageVersion = "PackageVersion";
        public static string xmlPackageName = "PackageName";
        public static string xmlSupportedLanguages = "SupportedLanguages";
        public static string xmlSystemType = "SystemType";
        public static string xmlPackageType = "PackageType";
        public static string xmlInstallerType = "InstallerType";
        public static string xmlPackageInformation = "PackageInformation";
        public static string xmlLanguage = "Language";
        public static string xmlTargetSystem = "TargetSystem";
        public static string xmlSilentInstallerSettings = "SilentInstallerSettings";
        public static string xmlPrinterName = "PrinterName";
        public static string xmlModelName = "ModelName";
        public static string xmlDriverType = "DriverType";
        public static string xmlIPAddress = "IPAddress";
        public static string xmlPortNumber = "PortNumber";
        public static string xmlProtocolType = "ProtocolType";
        public static string xmlQueueName = "QueueName";
        public static string xmlAutoConfiguration = "AutoConfiguration";
        public static string xmlShareName = "ShareName";
        public static string xmlPortType = "PortType";
        public static string xmlPortName = "PortName";
        public static string xmlInstallerSettings = "InstallerSettings";
        public static string xmlCompanyName = "CompanyName";
        public static string xmlSIIFileName = "SIIFileName";
        public static string xmlNetworkSupport = "NetworkSupport";
        public static string xmlIPPSupport = "IPPSupport";
        public static string xmlUSBSupport = "USBSupport";
        public static string xmlTandemPrintSupport = "TandemPrintSupport";
        public static string xmlFontSupport = "FontSupport";
        public static string xmlStartMenuName = "StartMenuName";
        public static string xmlSupportedOS = "SupportedOS";
        public static string xmlOS = "OS";
        public static string xmlSupported = "Supported";

        // Dir general for OEM-ism module settings. //
        public static string dir2K = "2K";
        /// <summary>
        /// Folder names, like dir2K above, used for module settings.
        /// </summary>
        public static string dir40 = "40";
        public static string dir95 = "95";
        public static string dir98ME = "98ME";

        /// <summary>
        /// Each table key is two tag names joined by an underscore. For example, xmlSelectModule +
        /// "_" + xmlSystemType gives "SelectModule_SystemType".
        /// </summary>
        public static string strtblSelectModule_SystemType = "SelectModule_SystemType";
        public static string strtblOutputType_SystemType = "OutputType_SystemType";
        public static string strtblOutputType_SelectModule = "OutputType_SelectModule";
        //command line arguments Tags
        public static string cmdxmlBuildTool = "/BuildTool/";
        /// <summary>
        /// Each XPath here must end in the matching xml tag name above. For example,
        /// cmdxmlCompanyName ends in xmlCompanyName, "CompanyName". Renaming one without the other
        /// breaks command-line loading.
        /// </summary>
        public static string cmdxmlPackage = "/BuildTool/Package";
        /// <summary>
        /// These are absolute XPath expressions starting at the root, so they find the same nodes
        /// whatever context node they are evaluated from. cmdxmlBuildTool above ends in a slash, so
        /// appending a tag such as xmlPackage to it gives the text of cmdxmlPackage.
        /// </summary>
        public static string cmdxmlType = "/BuildTool/Package/Type";
        public static string cmdxmlOption = "/BuildTool/Package/Type/Option";
        public static string cmdxmlPackageInformation = "/BuildTool/Package/PackageInformation";
        public static string cmdxmlSoftwareFolderPath = "/BuildTool/Package/SoftwareFolder";
        public static string cmdxmlOutputFolderPath = "/BuildTool/Package/OutputFolder";
        public static string cmdxmlModuleName = "/BuildTool/Package/PackageInformation/SelectModule";
        public static string cmdxmlSilentInstaller = "/BuildTool/Package/SilentInstaller";
        public static string cmdxmlInstallerSettings = "/BuildTool/Package/InstallerSettings";
        public static string cmdxmlCompanyNameForProperties = "/BuildTool/Package/PackageInformation/CompanyNameForProperties";
        public static string cmdxmlCompanyName = "/BuildTool/Package/InstallerSettings/CompanyName";
        public static string cmdxmlStartMenuName = "/BuildTool/Package/InstallerSettings/StartMenuName";
        public static string cmdxmlSiiFileName = "/BuildTool/Package/InstallerSettings/SIIFileName";
        public static string cmdxmlNetworkSupport = "/BuildTool/Package/InstallerSettings/NetworkSupport";
        public static string cmdxmlUsbSupport = "/BuildTool/Package/InstallerSettings/USBSupport";
        public static string cmdxmlIppSupport = "/BuildTool/Package/InstallerSettings/IPPSupport";
        public static string cmdxmlFontSupport = "/BuildTool/Package/InstallerSettings/FontSupport";
        public static string cmdxmlTandemSupport = "/BuildTool/Package/InstallerSettings/TandemPrintSupport";
        public static string cmdxmlSupportedOS = "/BuildTool/Package/InstallerSettings/SupportedOS";
        /// <summary>
        /// cmdxmlOS selects every OS element under SupportedOS. Each one's details are read through
        /// the attribute names osAttributeName and osAttributeValue.
        /// </summary>
        public static string cmdxmlOS = "/BuildTool/Package/InstallerSettings/SupportedOS/OS";
        public static string cmdxmlSilentSettings = "/BuildTool/Package/SilentInstallerSettings";
        public static string cmdxmlPrinter = "/BuildTool/Package/SilentInstallerSettings/Printer";
        public static string cmdxmlDestinationPath = "/BuildTool/Package/DestinationPath";
        public static string cmdxmlSeriesName = "/BuildTool/Package/PackageInformation/SeriesSoftwareName";
        public static string cmdxmlVersion = "/BuildTool/Package/PackageInformation/PackageVersion";
        public static string cmdxmlPackageName = "/BuildTool/Package/PackageInformation/PackageName";
        public static string cmdxmlSupportedLanguages = "/BuildTool/Package/SupportedLanguages";
        public static string cmdxmlLanguage = "/BuildTool/Package/SupportedLanguages/Language";
        public static string cmdxmlTargetSystem = "/BuildTool/Package/TargetSystem";
        public static string cmdxmlSystemType = "/BuildTool/Package/TargetSystem/SystemType";
        public static string cmdxmlCommandLineArg = "/BuildTool/Package/SilentInstallerSettings/CommandLineArg";
        public static string cmdxmlSetupExeFile = "/BuildTool/Package/SilentInstallerSettings/SetupExeFile";
        /// <summary>
        /// From here down, values are bare names rather than absolute paths. As XPath they select
        /// child elements of the node they are evaluated against, not nodes from the document root.
        /// </summary>
        public static string cmdxmlPostInstallationSettings = "PostInstallationSettings";
        public static string cmdxmlShowFinish = "/BuildTool/Package/SilentInstallerSettings/ShowFinish";
        public static string cmdxmlHideReboot = "/BuildTool/Package/SilentInstallerSettings/HideReboot";
        public static string cmdxmlDefaultPrinter = "/BuildTool/Package/SilentInstallerSettings/DefaultPrinter";
        public static string cmdxmlModelName = "ModelName";
        public static string cmdxmlEmulation = "DriverType";
        public static string cmdxmlPrinterName = "PrinterName";
        public static string cmdxmlShareName = "ShareName";
        public static string cmdxmlPortType = "PortType";
        public static string cmdxmlIpAddress = "IPAddress";
        public static string cmdxmlProtocolType = "ProtocolType";
        public static string cmdxmlPortNumber = "PortNumber";
        public static string cmdxmlQueueName = "QueueName";
        public static string cmdxmlPortName = "PortName";
        public static string cmdxmlAutoConfig = "AutoConfiguration";
        public static string osAttributeName = "Name";
        public static string osAttributeValue = "Value";

        #endregion

        #endregion
        

        #region ConfirmDlg

        public static string ConfirmDlgTitle = "Overwrite Confirmation";
        public static string btnYes = "Yes";
        public static string btnYesToAll = "Yes to All";
        public static string btnNo = "No";
        public static string btnNotoAll = "No to All";
        /// <summary>
        /// The {0} is replaced by the package name. For example, Format(ConfirmDlgMsg, "A.msi")
        /// gives "A.msi package already exist. Do you want to overwrite this file?"
        /// </summary>
        public static string ConfirmDlgMsg = "{0} package already exist. Do you want to overwrite this file?";

        #endregion

        #region Config file sections & keys
        //config file sections
        public static string iniSecDRIVER = "DRIVER";
        /// <summary>
        /// Section names for the generated config file. The key names under each section follow
        /// below.
        /// </summary>
        public static string iniSecPRINTER = "PRINTER";
        public static string iniSecPORT = "PORT";
        public static string iniSecMFP = "MFP";
        public static string iniSecPackageConfigList = "PackageConfigList";
        public static string iniSecModelName = "ModelName";
        public static int iniSecModelBufSize = 256;

        // config File keys - Driver section
        public static string iniKeyLanguage = "Language";
        /// <summary>
        /// Key names within the DRIVER, PRINTER and PORT sections. The section is passed separately
        /// from the key, so the same key name can appear in more than one section.
        /// </summary>
        public static string iniKeyDriverPDL = "DriverPDL";
        public static string iniKeyModelName = "ModelName";
        public static string iniKeyShareName = "ShareName";
        public static string iniKeyName = "Name";
        public static string iniKeyType = "Type";
        public static string iniKeyIpAddress = "IpAddress";
        public static string iniKeyProtocolType = "ProtocolType";
        public static string iniKeyLprQueueName = "LprQueueName";
        public static string iniKeyPortNumber = "PortNumber";
        public static string iniKeyPortName = "PortName";
        public static string iniKeyAutoConfig = "AutoConfig";
        public static string inikeyDefaultPrinterDriver = "DefaultPrinterDriver";
        // silent installer settings
        public static string iniKeyShowFinishDialog = "ShowFinishDialog";
        public static string iniKeyWithoutDlgReboot = "WithoutDlgReboot";
        public static string iniKeyDefaultPrinter = "DefaultPrinter";

        #endregion

        #region Settings.tbl Keys

        //settings.tbl  keys  to be replaced in 067222_Driver.inf 
        public static string keyProduct = "Product";
        public static string keynModelNum = "nModelNum";
        public static string keyOem = "oem";
        public static string keyINS_SII = "INS_SII";
        public static string keyDriver = "Driver";
        //settings.tbl sections & keys
        public static string secDriver = "Driver";
        /// <summary>
        /// Sections of Settings.tbl. The key constants that follow belong under these sections.
        /// </summary>
        public static string secInitial = "Initial";
        public static string secStrings = "Strings";
        public static string secModel = "Model";
        public static string secModelType = "ModelType";
        public static string secSupportOS = "SupportOS";
        public static string secTimeOut_Settings = "TimeOut_Settings";
        public static string secModuleVer = "ModuleVer";
        public static string keyAdvanced_Inst = "Advanced_Inst";
        public static string keyStartmenuName = "StartmenuName";
        public static string keyUNINST_KEY = "UNINST_KEY";
        public static string keyUNINST_DISP_NAME = "UNINST_DISP_NAME";
        public static string keyIFaxModelNumber = "IFaxModelNumber";
        public static string keyNo_SEARCH_MODEL = "NO_SEARCH_MODEL";
        public static string keyDisableUpdateDialog = "DisableUpdateDialog";
        public static string keyArgDisableUpdateDialog = "ArgDisableUpdateDialog";
        /// <summary>
        /// Values written for the two keys just above. The argument value is a single
        /// comma-separated string with three items, and the middle item contains a space.
        /// </summary>
        public static string valDisableUpdateDialog = "N";
        public static string valArgDisableUpdateDialog = "SETIP,USB SILENT,NETWORKSTD";
        public static string keyModelType = "ModelType";
        public static string keyREADME_DIR = "README_DIR";
        public static string keyEnableAutoConfigCheckBox = "EnableAutoConfigCheckBox";
        public static string keyDefaultRunAutoConfig = "DefaultRunAutoConfig";
        public static string keyLOCAL_CONNECTION = "LOCAL_CONNECTION";
        public static string keyNETWORK_SUPPORT = "NETWORK_SUPPORT";
        public static string keyUSB_SUPPORT = "USB_SUPPORT";
        public static string keyTANDEM_SUPPORT = "TANDEM_SUPPORT";
        public static string keyIPP_SUPPORT = "IPP_SUPPORT";
        public static string keyFONT_SUPPORT = "FONT_SUPPORT";
        public static string keyFONT_INSTALL = "FONT_INSTALL";
        public static string keypub_dmColor = "pub_dmColor";
        public static string keyini_mcf = "ini_mcf";
        public static string keyInstallerVersion = "InstallerVersion";
        /// <summary>
        /// OS keys come in x64 and x86 pairs, except 2012x64 and 2016x64, which have no x86
        /// partner.
        /// </summary>
        public static string keyXPx64 = "XPx64";
        public static string keyVistax64 = "Vistax64";
        public static string key7x64 = "7x64";
        public static string key8x64 = "8x64";
        public static string key2003x64 = "2003x64";
        public static string key2008x64 = "2008x64";
        public static string key2012x64 = "2012x64";
        public static string key2016x64 = "2016x64";
        public static string key10x64 = "10x64";
        public static string keyXPx86 = "XPx86";
        public static string keyVistax86 = "Vistax86";
        public static string key7x86 = "7x86";
        public static string key8x86 = "8x86";
        public static string key2003x86 = "2003x86";
        public static string key2008x86 = "2008x86";
        public static string key10x86 = "10x86";
        public static string keyTimeOut1 = "TimeOut1";
        public static string keyTimeOut2 = "TimeOut2";
        public static string keyTimeOut3 = "TimeOut3";
        public static string keyTimeOut4 = "TimeOut4";
        public static string keyTimeOut5 = "TimeOut5";
        public static string keyTimeOut6 = "TimeOut6";
        public static string keyTimeOut7 = "TimeOut7";
        public static string keyDefaultTimeOut = "DefaultTimeOut";
        public static string keyVersion = "Version";
        public static string keyClass = "Class";
        /// <summary>
        /// Switch values are upper-case "ON" and "OFF", so a case-sensitive comparison with "on"
        /// does not match.
        /// </summary>
        public static string valOFF = "OFF";
        public static string valON = "ON";
        public static string valUNINST = "SHARP Driver Uninstall Tool";
        public static string valInstallerVersion = "V5";

        // keys for lang files iso_REDIST.sii
        public static string strSetupdir = "Setupdir";

        // keys for Settings.tbl InstallerSettings & Dialogs //
        public static string tblFinishDialogVal = "FinishDialogVal";
        /// <summary>
        /// Settings.tbl keys that hold the finish-dialog and reboot-dialog values.
        /// </summary>
        public static string tblRebootDialogVal = "RebootDialogVal";

        #region settings.ini (for IFAX)
		/// <summary>
		/// Names used in the settings.ini sections and the folder structure described by this
		/// region.
		/// </summary>
		public static string strLanguageFiles = "LanguageFiles";
        public static string strSCPort = "SCPort";
        public static string strFont = "Font";
        public static string strSCIPPPort = "SCIPPPort";
        public static string strSCPRINT = "SCPrint";


        public static string strBin = "bin";
        public static string strTool = "Tool";
        public static string strManual = "Manual";
        public static string strFiles = "Files";
        public static string strColor = "Color";
        public static string strMono = "Mono";

        /// <summary>
        /// Some names here repeat others: secFiles has the same text as strFiles, and secLanguages
        /// has the same text as strsecLanguages below.
        /// </summary>
        public static string secLanguages = "Languages";
        public static string secFiles = "Files";
        public static string secSetup = "Setup";
        public static string secLangOptions = "LangOptions";
        public static string keyDefaultDirName = "DefaultDirName";
        public static string keyAppPublisher = "AppPublisher";
        public static string keyVersionInfoProductName = "VersionInfoProductName";
        public static string keyRightToLeft = "RightToLeft";
        public static string keySetupIconFile = "SetupIconFile";
        #endregion

        public static string strsecLanguages = "Languages";
        public static string strkeyDefault  = "Default";
        public static string strkey = "key";
        #endregion

        #region settings.ini (for DeviceSetupManager) - OEM-ism Portmonitor and Smon support

        /// <summary>
        /// Section and key names for the settings.ini file used by the device setup manager,
        /// covering the port monitor and startup options.
        /// </summary>
        public static string strsecInstall = "Install";
        public static string strsecInitialSettings = "InitialSettings";
        public static string strkeyPortMonitor = "PortMonitorIPP";
        public static string strkeyStartUp = "Startup";
        public static string strkeyEnableLangDlg = "EnableLangDlg";
        #endregion

        /// <summary>
        /// Prefers the entry assembly, which is the started executable. GetEntryAssembly returns
        /// null when the process was started from unmanaged code, so the method then falls back to
        /// the assembly that contains this class.
        /// </summary>
        public static string GetApplicationPath()
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            if (assembly == null)
            {
                assembly = Assembly.GetExecutingAssembly();
            }
            if (assembly == null)
            {
                // The literal "VS" is returned instead of a folder path; it contains no separator.
                return "VS";
            }
            // Assembly.Location is an empty string for an assembly loaded from bytes. In that case
            // LastIndexOf gives -1, and the Substring below throws ArgumentOutOfRangeException.
            string location = assembly.Location;
            // Returns the folder without a trailing separator. Example: "C:\Tools\Packager.exe"
            // gives "C:\Tools", so callers must add the separator themselves.
            return location.Substring(0, location.LastIndexOf(Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// Uses the same assembly fallback and the same "VS" result as GetApplicationPath, but
        /// returns the file name without its folder.
        /// </summary>
        public static string GetApplicationName()
        {
            Assembly assembly = Assembly.GetEntryAssembly();
            if (assembly == null)
            {
                assembly = Assembly.GetExecutingAssembly();
            }
            if (assembly == null)
            {
                return "VS";
            }
            string location = assembly.Location;
            // The name starts one character after the last separator. For "C:\Tools\Packager.exe",
            // the separator is at index 8, so nameStart is 9.
            int nameStart = location.LastIndexOf(Path.DirectorySeparatorChar) + 1;
            // Always drops the last four characters, which removes the extension only when it is a
            // three-letter one such as ".exe". With length 21 and nameStart 9, the length taken is
            // 21-9-4 = 8, giving "Packager".
            return location.Substring(nameStart, location.Length - nameStart - 4);
        }

        /// <summary>
        /// The file path comes first here but last in the native call, whose arguments are in the
        /// order section, key, value, path.
        /// </summary>
        public static void WriteINISetting(string iniFilePath, string section, string key, string value)
        {

            // The native call's return value is not used, so this method gives no result and
            // throws nothing based on it.
            NativeMethods.WritePrivateProfileString(section, key, value, iniFilePath);

        }
       
        #region Check for first instance
        /// <summary>
        /// Reads the GuidAttribute of the entry assembly. If there is none, it returns an empty
        /// string, and the mutex name below is then just the assembly name.
        /// </summary>
        public static string AssemblyGuid
        {
            get
            {
                // GetCustomAttributes with inherit false returns only attributes declared on the
                // assembly itself. Only the first GuidAttribute found is used.
                object[] attributes = System.Reflection.Assembly.GetEntryAssembly().GetCustomAttributes(typeof(System.Runtime.InteropServices.GuidAttribute), false);
                if (attributes.Length == 0)
                {
                    return String.Empty;
                }
                return ((System.Runtime.InteropServices.GuidAttribute)attributes[0]).Value;
            }
        }
        /// <summary>
        /// Static initializers run in the order they appear in the file, so this field is set to
        /// false before the mutex initializer below writes the real result. If it were declared
        /// after the mutex, it would reset that result to false.
        /// </summary>
        private static bool _owned = false;
        /// <summary>
        /// Creates the named mutex, asking for initial ownership. The constructor sets _owned to
        /// true only when this call was granted ownership, which means no other process held the
        /// name. The name is the executing assembly's name joined directly to the GUID, such as
        /// "Packager" followed by the GUID with no separator.
        /// </summary>
        static Mutex mutex = new Mutex(true, System.Reflection.Assembly.GetExecutingAssembly().GetName().Name+AssemblyGuid, out _owned);

        /// <summary>
        /// Looks for another running process with this assembly's name and brings its main window
        /// forward. It does nothing if no other process matches.
        /// </summary>
        public static void ShowFirstInstance()
        {
            // The Win32 ShowWindow command that restores a minimized window to its previous size
            // and position.
            const int SW_RESTORE = 9;
            Process current = Process.GetCurrentProcess();
            String processName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
            // GetProcessesByName compares process names without the ".exe" extension, so it
            // matches only when the executable's file name equals the assembly name.
            foreach (Process process in Process.GetProcessesByName(processName))
            {
                // Skips the current process, so a second copy never tries to activate its own
                // window.
                if (current.Id != process.Id)
                {
                    // MainWindowHandle is IntPtr.Zero when the other process has no visible main
                    // window yet.
                    IntPtr handle = process.MainWindowHandle;
                    // A minimized window is restored first, because bringing it to the foreground
                    // alone would leave it minimized.
                    bool isIconic = NativeMethods.IsIconic(handle);
                    if (isIconic)
                    {
                        NativeMethods.ShowWindowAsync(handle, SW_RESTORE);
                    }
                    NativeMethods.SetForegroundWindow(handle);
                    // Stops after the first other process, so at most one window is activated even
                    // if several copies are running.
                    break;
                }
            }
        }
        /// <summary>
        /// Returns the value recorded once when the static fields were initialized; it does not
        /// check again.
        /// </summary>
        public static bool IsSingleInstance()
        {
            return _owned;
        }
        /// <summary>
        /// Mutex ownership belongs to a thread. ReleaseMutex throws ApplicationException unless the
        /// calling thread owns the mutex, so call this only when IsSingleInstance() is true, on the
        /// thread that first used this class, and only once.
        /// </summary>
        public static void IsStop()
        {
            mutex.ReleaseMutex();
        }
        #endregion
        #region "".lproj file path replace
        /// <summary>
        /// Name of the UI string file, given without a folder.
        /// </summary>
        public static string strBuildToolStringFile = "SharpPackagerToolUIStrings.sii";
        #endregion

        /// <summary>
        /// Shared mutable value; it starts empty until other code sets it.
        /// </summary>
        public static string ConfirmPkgName = string.Empty;

       
        // A folder named for the architecture other than arch: 64bit, XPVistax64 and Vista64 for 32bit;
        // 32bit, 2kXPVista and Vista32 for 64bit; none for any other value
        public static bool IsOtherArchitectureFolder(string name, string arch)
        {
            // Worked cases: name "Vista64" with arch "32bit" gives true; name "Vista32" with arch
            // "32bit" gives false; and any name with arch "32bit64bit" gives false, because
            // neither branch's arch test matches.
            return (strArch32bit == arch && (strArch64bit == name || strArchXPVistax64 == name || strArchVista64 == name)) ||
                   (strArch64bit == arch && (strArch32bit == name || strArch2kXPVista == name || strArchVista32 == name));
        }

        #region decompress iso_REDIST.sii file

        /// <summary>
        /// Runs expand.exe with the source and destination paths and waits for it to finish. It
        /// returns the destination path it was given, not a path reported by the tool.
        /// </summary>
        public static string GetUnCompressedFilePath(string compressedFilePath, string unCompressedFilePath)
        {
            // No folder is given, so expand.exe is located through the normal search for
            // executables.
            string expandFileName = "expand.exe";
            // Each path is wrapped in double quotes so that paths with spaces stay single
            // arguments. For example, C:\a b\x.si_ and C:\out\x.sii become "C:\a b\x.si_"
            // "C:\out\x.sii".
            string arg = "\"" + compressedFilePath + "\" \"" + unCompressedFilePath + "\"";

            ProcessStartInfo psiExpand = new ProcessStartInfo(expandFileName, arg);
            // With UseShellExecute set to false, CreateNoWindow is honored, so no console window
            // appears while the tool runs.
            psiExpand.CreateNoWindow = true;
            psiExpand.UseShellExecute = false;

            // Process.Start throws Win32Exception if expand.exe cannot be started, and the
            // exception reaches the caller.
            Process Process = Process.Start(psiExpand);
            Process.OutputDataReceived += delegate(Object sender, DataReceivedEventArgs e)
            {
                using (System.IO.StreamReader sOut = Process.StandardOutput)
                {

                }
            };

            // Blocks until expand.exe exits, so the returned file is complete when it exists. The
            // exit code is not inspected, so unCompressedFilePath is returned even if expansion failed.
            Process.WaitForExit();
            // Frees the process handle after the wait, once the tool has exited.
            Process.Dispose();
            return unCompressedFilePath;
        }
        #endregion
        #region "Powershell SCUnintall.ps1 Source"
        /// <summary>
        /// Shared mutable path; it starts empty until other code assigns it.
        /// </summary>
        public static string xmlFilePath = string.Empty;
        #endregion

        #region Remove Folder 
        /// <summary>
        /// Removes the folder.
        /// </summary>
        /// <param name="folderName">Name of the folder.</param>
        public static void RemoveFolder(string folderName)
        {
            // Any exception at this level is caught and ignored, so the caller gets no signal that
            // removal stopped partway.
            try
            {
                // Only the contents are removed; the folder named by folderName is left in place,
                // empty. If the folder does not exist, GetFiles throws DirectoryNotFoundException,
                // which is caught, so nothing happens.
                DirectoryInfo dir = new DirectoryInfo(folderName);

                foreach (FileInfo fi in dir.GetFiles())
                {
                    // FileInfo.Delete throws UnauthorizedAccessException for a read-only file, so
                    // the read-only flag is cleared first.
                    fi.IsReadOnly = false;
                    fi.Delete();
                }

                foreach (DirectoryInfo di in dir.GetDirectories())
                {
                    // Empties the subfolder first, because the parameterless DirectoryInfo.Delete
                    // fails on a folder that is not empty.
                    RemoveFolder(di.FullName);
                    // If the recursive call stopped early, this folder is still not empty. Delete
                    // then throws here, and the exception ends this level's loop too.
                    di.Delete();
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
