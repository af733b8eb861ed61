using System.Windows.Forms;

namespace InstallerBuildTool
{
    // Form to build MSI Packages
    public partial class InstallerBuildToolForm : Form
    {
        //Flag to check NPD/EXE cratoin to hide/show the control.
        public static string strtblDisableControl = "DisableControl";
        /// <summary>
        /// Key in the DisableControl section of Settings.tbl; a value of 1 locks the output type
        /// combo.
        /// </summary>
        public static string strtblOutputType = "OutputType";
        /// <summary>
        /// Starts true, and nothing writes it.
        /// </summary>
        public static bool bPPD = true;

        //Stores the command arguments 
        public static string ScannerArgument = string.Empty;

        //Stores the ALVIRIO root directory path
        public static string RootDirPath = string.Empty;

        //Stores the selected language when packacge is created.
        public static string SelectedLanguage = string.Empty;

        //Stores the Selected module information.
        public static string SelectedDriverModule = string.Empty;

        //Stores the definition file path.
        public static string AlvirioFilePath = string.Empty;

        //Stores the sii file the model names were read from.
        public static string SiiFilePath = string.Empty;

        //Stores the type of package to be created.
        public static string OutputType = string.Empty;
    }
}
