/*
 * Collects package settings on a form and runs the build on a BackgroundWorker so the window stays
 * responsive. InitializeBackgroundWorker opens a progress dialog and wires the handlers; DoWork
 * calls GeneratePackage, which reshapes packageData, builds a fresh CPackage and, by the selected
 * output type, makes packages, a CD image, or both. Progress text travels from the worker through
 * ReportProgress to the UI-thread handler, and RunWorkerCompleted closes the dialog, saves
 * settings and re-enables controls. The worker, packageData, insBuild, errorReason and
 * progressbarStatusMessage are shared between these steps, so the worker must exist before
 * GeneratePackage runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;

//The Install Build Tool is designed to automate the process of building CD Images and Packages. 
//The CD image and package will be built for the unique product series that is specified (Series Name) and
//for the different types of optional features modules (Second Parameter), the different device types
//that support One Click installation (for example a Printer that supports Fax, Local Copy and Scanner functionalities).
namespace InstallerBuildTool
{
    #region Public Class InstallerBuildToolForm
    
    /// <summary>
    /// Installer Build Tool Form
    /// </summary>
    public partial class InstallerBuildToolForm : Form
    {

        #region Variable declaration
        #region Boolean type declaration
        private bool bPrn32Check = false;
        private bool bPrn64Check = false;
        private bool bHardCodedLanguages = false;
        private bool IstoLoadDefaultSettings = true;
        #endregion

        #region Dictionary object declaration

        private Dictionary<string, List<string>> ModuleSystemType;
        /// <summary>
        /// Keyed by output type; each value lists module-type codes that InitializeModuleType turns
        /// into names through ModuleTypeValues.
        /// </summary>
        private Dictionary<string, List<string>> OutputTypeModule;
        /// <summary>
        /// Derived from OutputTypeModule by InitializeModuleType: same keys, but holding module
        /// names, and only for output types with at least one known code.
        /// </summary>
        private Dictionary<string, List<string>> OutputTypeModuleNames;
        private Dictionary<string, List<string>> OutputTypeSystemType;
        /// <summary>
        /// Maps the codes "1" to "8" to module name constants; rebuilt on each InitializeModuleType
        /// call.
        /// </summary>
        private Dictionary<string, string> ModuleTypeValues;
        
        #endregion
        #region List object declaration
        private List<string> moduleList = new List<string>();
        private List<string> installerModuleList = new List<string>();
        #endregion
        #region CInstallationSettingsData object Declaration
        /// <summary>
        /// Static, so it is shared by every instance of the form. When true, GeneratePackage writes
        /// configuration data and reads emulations itself instead of relying on the installer
        /// settings dialog.
        /// </summary>
        public static bool bSilent = false;
        private CInstallationSettingsData installationSettingsData;
        #endregion
        #region InstallationSettingsForm object declaration
        private InstallationSettingsForm SettingsDialogForm;
        #endregion
        #region CCommonImageData object declaration
        private CCommonImageData commonImageData;
        #endregion
        #region string object declaration
        public string rootDirPath = string.Empty;
        private string SelectedInstallerType = string.Empty;
        /// <summary>
        /// Cleared at the start of each DoWork and filled by its catch blocks; a non-empty value
        /// after completion is logged and turns the status label into a failure message.
        /// </summary>
        private string errorReason = string.Empty;
        private string defaultLanguage = string.Empty;
        private string closeReason = string.Empty;

        private string lastLoadedDriverPath = string.Empty;

        private List<string> exeFileLst = new List<string>();
        /// <summary>
        /// In silent builds a non-empty list is passed to GetSupportedEmulationsForLanguages; an
        /// empty list skips that step.
        /// </summary>
        private List<string> modelsLst = new List<string>();
        private string lastModuleName = string.Empty;
        private string tempSelectedLanguage = string.Empty;


        /// <summary>
        /// GeneratePackage changes this object in place: SeriesName gains the version suffix and
        /// OutputFolderPath gains a subfolder, and in the combined output type DriverPath is
        /// changed and then set back.
        /// </summary>
        private CInstallerBuildToolData packageData;
        /// <summary>
        /// This first instance only serves the path checks at the start of GeneratePackage; each
        /// build then replaces it with a CPackage built from packageData.
        /// </summary>
        private CPackage insBuild = new CPackage();
        /// <summary>
        /// Written on the worker thread and passed with each report as UserState, so the UI handler
        /// shows the value from the moment of the report.
        /// </summary>
        private string progressbarStatusMessage = string.Empty;
        private Dictionary<string, List<string>> extractedSystemType = new Dictionary<string, List<string>>();
        #endregion

        #region ProgressDialog object declaration
        /// <summary>
        /// Created and shown for each build in InitializeBackgroundWorker and closed in
        /// RunWorkerCompleted.
        /// </summary>
        private ProgressDialog progressDlg;
        #endregion

        #region BackGroundWorker objects declarations
        /// <summary>
        /// Created per build and disposed and set to null on completion. GeneratePackage and the
        /// LanguageSelected handler call ReportProgress on it, so it must be non-null for the whole
        /// build.
        /// </summary>
        private BackgroundWorker backgroundWorkerBuildTool;
        #endregion

        #region Logger object declaration

        #endregion

        #region Control declaration
        private IContainer components;
        private TextBox txt_CompanyName;
        private Label lbl_CompanyName;
        private ComboBox cmb_DriverModule;
        private Label lbl_DriverModule;
        private TextBox txt_Package_Version;
        private TextBox txt_SeriesName;
        private Label lbl_PackageVersion;
        private GroupBox grp_Package_Information;
        private Label lbl_SeriesName;
        private GroupBox grp_SelectPackageType;
        private RadioButton opt_EXE;
        private RadioButton opt_MSI;
        private GroupBox grp_SelectLanguage;
        private ComboBox cmb_LanguageList;
        private RadioButton opt_EachOf32bitand64bit;
        private GroupBox grp_InstallerType;
        private RadioButton opt_Silent;
        private Button btn_Silent_Settings;
        private RadioButton opt_Normal;
        private GroupBox grp_Select_Architecture;
        private RadioButton opt_AllSystem;
        private RadioButton opt_64bit;
        private RadioButton opt_32bit;
        private Panel panel_Package;
        private TextBox txt_DriverPath;
        private Button btn_DestinationBrowse;
        private Button btn_Installer_Settings;
        private FolderBrowserDialog folderChangeDialog;
        private TextBox txt_DestinationPath;
        private Label lbl_DestinationPath;
        private FolderBrowserDialog folderBD;
        private Button btn_Change;
        private TextBox txt_OutputFolder_Path;
        private Label lbl_Output_Folder_Path;
        private Label lbl_Status;
        private Label lbl_OutputType;
        private ComboBox cmb_OutputType;
        private Button btn_Exit;
        private Button btn_GeneratePackage;
        private Label lbl_Caption;
        private Button btn_Browse;
        private TextBox txt_PackageName;
        private Label lbl_PackageName;
        #endregion
        
        /// <summary>
        /// Compared with the all-languages-in-one-package item to choose how the CPackage is
        /// initialised, and passed to the language path check.
        /// </summary>
        string SelectedLanguageItem = string.Empty;
        string oemName = string.Empty;
        string DriverPath = string.Empty;
        List<string> SystemTypeTagList = new List<string>();
        #endregion
        #region Variable Initialisation
        List<string> extractedWebSupportSystemType = new List<string>();
        private Dictionary<string, List<string>> tblKeyValuedictionary;
        /// <summary>
        /// Constructor for InstallerBuildToolForm
        /// </summary>
        public InstallerBuildToolForm()
        {
            // Must come first: GetUIStrings and the status label below use the controls it
            // creates.
            InitializeComponent();
            CLogger.ReportToLogFile("------------------------------------------------------");
          CLogger.ReportToLogFile("Application started Date: " + DateTime.Now.ToString());

            GetUIStrings();
            //to set the message label in the tool
            lbl_Status.Text = CCommonConstants.strLabelMessage1;

            // The package panel starts disabled.
            panel_Package.Enabled = false;
        }
        #endregion

        #region Method: InitializeModuleType
        /// <summary>
        /// Requires OutputTypeModule to be filled beforehand, because the loop below enumerates it.
        /// Both dictionaries are created anew on each call, so calling it again does not hit
        /// duplicate keys in Add. Example: an entry {"1","3","9"} yields {strPrinter, strScanner};
        /// "9" has no mapping and is dropped.
        /// </summary>
        private void InitializeModuleType()
        {
            ModuleTypeValues = new Dictionary<string, string>();
            OutputTypeModuleNames = new Dictionary<string, List<string>>();
            
            ModuleTypeValues.Add("1", CCommonConstants.strPrinter);
            ModuleTypeValues.Add("2", CCommonConstants.strPcfax);
            ModuleTypeValues.Add("3", CCommonConstants.strScanner);
            ModuleTypeValues.Add("4", CCommonConstants.strBtnManager);
            ModuleTypeValues.Add("5", CCommonConstants.strSmon);
            ModuleTypeValues.Add("6", CCommonConstants.strPrnScanner);
            ModuleTypeValues.Add("7", CCommonConstants.strSetIp);
            ModuleTypeValues.Add("8", CCommonConstants.strPrnPDLScanner);

            List<string> temp;
            foreach (KeyValuePair<string, List<string>> pair in OutputTypeModule)
            {
                temp = new List<string>();
                foreach (string item in pair.Value)
                {
                    if(ModuleTypeValues.ContainsKey(item))
                    {
                        temp.Add(ModuleTypeValues[item]);
                    }
                }
                // An output type whose codes are all unknown gets no entry at all rather than an
                // empty list.
                if(temp.Count != 0)
                {
                    OutputTypeModuleNames.Add(pair.Key, temp);
                }
            }
		}
		#endregion
		
       
        #region Method: InitializeBackgroundWorker
        /// <summary>
        /// This method used for background worker creation, backgroundworker operation is used to handle the progressbar during the process
        /// </summary>
        private void InitializeBackgroundWorker()
        {
            // The dialog is shown on the UI thread before the worker is created, and the thread
            // then pauses 100 ms.
            progressDlg = new ProgressDialog("");
            progressDlg.Show();
            Thread.Sleep(100);
            // a cancel left by an earlier build (Exit or close answered Yes) is not carried into this one
            CCommonLanguageBaseInstaller.IsCancel = false;
            backgroundWorkerBuildTool = new BackgroundWorker();
            // ReportProgress throws InvalidOperationException unless this is true, and
            // GeneratePackage reports several times.
            backgroundWorkerBuildTool.WorkerReportsProgress = true;
            // Allows CancelAsync; DoWork only looks at CancellationPending after GeneratePackage
            // has returned.
            backgroundWorkerBuildTool.WorkerSupportsCancellation = true;
            //Assign handle for DoWork
            backgroundWorkerBuildTool.DoWork += new DoWorkEventHandler(backgroundWorkerBuildTool_DoWork);
            backgroundWorkerBuildTool.ProgressChanged += new ProgressChangedEventHandler(backgroundWorkerBuildTool_ProgressChanged);
            backgroundWorkerBuildTool.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerBuildTool_RunWorkerCompleted);
        }
        #endregion

        #region Method: backgroundWorkerBuildTool_DoWork
        /// <summary>
        /// This method used to operate backgroundworker_dowork activity to generate Package
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerBuildTool_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread. Every exception is caught here, so failures usually reach
            // RunWorkerCompleted through errorReason rather than e.Error.
            try
            {
                errorReason = string.Empty;
                this.UseWaitCursor = true;
                GeneratePackage();
                // The cancel check comes only after the whole build; a pending cancel marks the
                // run Cancelled, which makes the completion handler close the form.
                if (backgroundWorkerBuildTool.CancellationPending)
                    e.Cancel = true;

            }
            catch (PathTooLongException)
            {
                // Path-length failures get a message box and a readable reason; any other
                // exception stores only its stack trace.
                MessageBox.Show(CCommonConstants.strPathToolongError, CCommonConstants.strError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                errorReason = CCommonConstants.strPathToolongError;
            }
            catch (Exception exceptionObject)
            {
                errorReason = exceptionObject.StackTrace.ToString();
            }
        }
        #endregion

        #region Method: backgroundWorkerBuildTool_ProgressChanged
        /// <summary>
        /// This method used to Change the progressbar status acccording to the work running in the background
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerBuildTool_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // This handler runs on the UI thread and ignores the percentage. It shows the message
            // passed with the report, as the worker may have set the next one by the time it runs.
            progressDlg.UpdateProgressBarStatus((string)e.UserState);
            progressDlg.BringToFront();
        }
        #endregion

        #region Method: backgroundWorkerBuildTool_RunWorkerCompleted
        /// <summary>
        /// This method used to check the operation completed or not in backgroundworker
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void backgroundWorkerBuildTool_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread once DoWork has finished, whatever the outcome.
            progressDlg.Close();

            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
            }
            // A cancelled run closes the form and skips saving settings.
            if (e.Cancelled)
            {
                lbl_Status.Text = "Canceled";
                this.Close();
            }
            else
            {

                // Settings are saved before errorReason is checked, so a failed build still writes
                // them.
                UpdatePackageInfoSettingsToDictionary();
                WriteBuildToolSettingsXmlFile();

                lbl_Status.Text = CCommonConstants.strLabelPackageStatusMsg;
                RetainControlsAfterGenerate(true);
                // Overrides the success text set just above when DoWork recorded a failure.
                if (string.Empty != errorReason)
                {
                    CLogger.ReportToLogFile(errorReason);
                    lbl_Status.Text = CCommonConstants.strLabelStatusFailure + "\n" + CCommonConstants.strLabelPackageFailure;
                }
            }
            // The worker is single-use; the next build creates a new one in
            // InitializeBackgroundWorker.
            backgroundWorkerBuildTool.Dispose();
            backgroundWorkerBuildTool = null;
            this.UseWaitCursor = false;
            lbl_Caption.Enabled = true;
            txt_DriverPath.Enabled = true;
            btn_Browse.Enabled = true;
        }
        #endregion

        #region Method: GeneratePackage
        /// <summary>
        /// THIS METHOD USED FOR USER INPUT AND SOME VALIDATION AND  GENERATE THE PACKAGE IN THE SPECIFIED MANNER
        /// </summary>
        private void GeneratePackage()
        {
            // Runs on the worker thread, so all UI updates go through ReportProgress.
            bool isSinglePkgForLang = false;

            // Both parts are required: SeriesName "ABC" and PackageVersion "1.0" become "ABC_1.0";
            // if either is empty the name stays as it is.
            if (packageData.SeriesName != string.Empty && packageData.PackageVersion != string.Empty)
            {
                packageData.SeriesName = packageData.SeriesName + "_" + packageData.PackageVersion;
            }
            insBuild.CheckModulePathExist(packageData.DriverPath, packageData.ModuleName);
            // Uses the first CPackage instance; the result decides the initialisation path further
            // down.
            isSinglePkgForLang = insBuild.CheckLanguagePathExist(packageData.DriverPath, packageData.ModuleName, SelectedLanguageItem);

            // Building only the installer needs no command-line EXE, so the name is cleared; other
            // output types take the EXE chosen in the settings.
            packageData.CommandLineEXEFileName = CCommonConstants.strGenerateInstaller == packageData.SelectedOutputType ? string.Empty : installationSettingsData.SelectedExeFile;
            packageData.CommandLineArg = installationSettingsData.CommandLineArg;

            packageData.CommandLineArg = insBuild.ChangeCommandLineArgument(packageData.SelectedPackageType, packageData.CommandLineArg);

            // Outputs other than installer-only get a subfolder of the form name_packageType.
            // SeriesName, already carrying the version, wins over PackageName; with both empty the
            // folder is left unchanged.
            if (packageData.SelectedOutputType != CCommonConstants.strGenerateInstaller)
            {
                if (string.Empty != packageData.SeriesName)
                {
                    packageData.OutputFolderPath = Path.Combine(packageData.OutputFolderPath, packageData.SeriesName + "_" + packageData.SelectedPackageType);
                }
                else if (string.Empty != packageData.PackageName)
                {
                    packageData.OutputFolderPath = Path.Combine(packageData.OutputFolderPath, packageData.PackageName + "_" + packageData.SelectedPackageType);
                }
            }

            // All languages in one package, or no language-specific path, uses the common
            // initialisation without an overwrite handler. Otherwise per-language objects are set
            // up, and handlers are attached before InitializeObjects so events raised during it
            // are received.
            if (CCommonConstants.strCmbAllLanguageOnePackage == SelectedLanguageItem || false == isSinglePkgForLang)
            {
                insBuild = new CPackage(packageData, commonImageData);
                insBuild.InitializeCommonObject(packageData.ModuleName);
                insBuild.LanguageSelected += new CPackage.UpdateLanguageName(insBuild_LanguageSelected);
            }
            else
            {
                insBuild = new CPackage(packageData, commonImageData);
                insBuild.LanguageSelected += new CPackage.UpdateLanguageName(insBuild_LanguageSelected);
                insBuild.isFileExist += new CPackage.ShowOverwrite(insBuild_isFileExist);
                insBuild.InitializeObjects(packageData.ModuleName);
            }

            //if true, Packages and installer CD image will be generated without Installer settings dialog
            if (bSilent)
            {
                progressbarStatusMessage = CCommonConstants.strInitProgressMsg;
                backgroundWorkerBuildTool.ReportProgress(1, progressbarStatusMessage);

                // Configuration data is written for every module except the two printer-scanner
                // kinds.
                if (packageData.ModuleName != CCommonConstants.strPrnPDLScanner && packageData.ModuleName != CCommonConstants.strPrnScanner)
                {
                    SettingsDialogForm.WriteConfigData();
                }
                    
                if (modelsLst.Count != 0)
                {
                    insBuild.GetSupportedEmulationsForLanguages(packageData.SelectedLanguagesList, modelsLst, GetIsSiiPath(), Path.Combine(packageData.DriverPath, packageData.ModuleName));
                 }
            }
            
            // Exactly one branch runs; an output type matching none of them gets only the final
            // progress report.
            if (packageData.SelectedOutputType == CCommonConstants.strGeneratePackage)
            {
                progressbarStatusMessage = CCommonConstants.strInitProgressMsg;
                backgroundWorkerBuildTool.ReportProgress(1, progressbarStatusMessage);

                // Per-language installers are created first; MSI or EXE is then chosen by package
                // type, and any other type generates nothing more here.
                CCommonLanguageBaseInstaller.CreateEachLanguageInstaller(packageData.DriverPath, packageData.OutputFolderPath, packageData.ModuleName,
                                                                         packageData.SelectedLanguagesList, packageData.SelectedArchitecture, bSilent, packageData.SinglePkg, packageData.SelectedOutputType,
                                                                         SettingsDialogForm.DriverInfoData);
                if (CCommonConstants.strMSI == packageData.SelectedPackageType)
                {
                    insBuild.GenerateMSIPackage();
                }
                else if (CCommonConstants.strEXE == packageData.SelectedPackageType)
                {
                    insBuild.GenerateEXEPackage();
                }
            }
            else if (packageData.SelectedOutputType == CCommonConstants.strGenerateInstaller)
            {
                progressbarStatusMessage = string.Format(CCommonConstants.strInstallerProgressMsg, packageData.ModuleName);
                backgroundWorkerBuildTool.ReportProgress(1, progressbarStatusMessage);
                insBuild.GenerateCDImage(SettingsDialogForm.DriverInfoData);
            }
            else if (packageData.SelectedOutputType == CCommonConstants.strGeneratePackageInstaller)
            {
                progressbarStatusMessage = string.Format(CCommonConstants.strInstallerProgressMsg, packageData.ModuleName);
                backgroundWorkerBuildTool.ReportProgress(1, progressbarStatusMessage);
                insBuild.GenerateCDImage(SettingsDialogForm.DriverInfoData);
                //update destination driver path after creating CD image to generate package
                string softwareFolderPath = packageData.DriverPath;
                packageData.DriverPath = Path.Combine(commonImageData.DestinationPath, CCommonConstants.dirSharpDriverInstaller);

                progressbarStatusMessage = CCommonConstants.strInitProgressMsg;
                backgroundWorkerBuildTool.ReportProgress(1, progressbarStatusMessage);
                CCommonLanguageBaseInstaller.CreateEachLanguageInstaller(packageData.DriverPath, packageData.OutputFolderPath, packageData.ModuleName, 
                                                        packageData.SelectedLanguagesList, packageData.SelectedArchitecture, bSilent, packageData.SinglePkg,
                                                        packageData.SelectedOutputType, SettingsDialogForm.DriverInfoData);

                

                insBuild.GeneratePackageAfterAddingInstaller();
                // The software folder is restored, so the next run starts from it, not from the CD image.
                packageData.DriverPath = softwareFolderPath;

            }
            progressbarStatusMessage = CCommonConstants.strLabelPackageStatusMsg;
            // The percentage is ignored by the progress handler; only the message is shown.
            backgroundWorkerBuildTool.ReportProgress(10, progressbarStatusMessage);
        }
        #endregion

        #region Method: insBuild_LanguageSelected
        /// <summary>
        /// Turns each language reported by CPackage into a progress message; the text reaches the
        /// dialog through ReportProgress, so the worker must still exist when this is raised.
        /// </summary>
        void insBuild_LanguageSelected(string languageName)
        {
            progressbarStatusMessage = string.Format(CCommonConstants.strPackageProgressMsg, languageName);
            backgroundWorkerBuildTool.ReportProgress(10, progressbarStatusMessage);
        }

        /// <summary>
        /// The isexist argument is not read. Invoke runs the dialog on the UI thread and blocks the
        /// calling thread until the user answers; only Yes passes the chosen confirmation type to
        /// OverwriteObjects.
        /// </summary>
        void insBuild_isFileExist(bool isexist)
        {
            MethodInvoker showOverwriteDialog = null;

            try
            {
                if (showOverwriteDialog == null)
                {
                    showOverwriteDialog = () =>
                    {
                        using (OverwriteConfirmationForm ow = new OverwriteConfirmationForm())
                        {
                            DialogResult overwriteResult = ow.ShowDialog();
                            if (System.Windows.Forms.DialogResult.Yes == overwriteResult)
                            {
                                insBuild.OverwriteObjects(ow.ConfirmationType);
                            }
                        }
                    };
                }
                // Any exception from Invoke or the dialog is swallowed, so the handler returns
                // normally and nothing is overwritten.
                this.Invoke(showOverwriteDialog);
            }
            catch (Exception)
            { }
        }
        #endregion
        
    }
    
    #endregion
}
