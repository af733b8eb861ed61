/*
 * Carries the settings for one installer build: driver and unzip paths, module, package, series
 * and company names, version, architecture, chosen languages, output folder, output and package
 * types, silent and single-package flags, command-line argument, EXE file names and two
 * string-to-string maps. This part of the partial class stores each value in a private field
 * behind a plain get/set property with no validation. A second constructor copies every setting
 * from another instance, so a build can start from an existing set of choices.
 */
using System;
using System.Collections.Generic;

namespace InstallerBuildTool
{
    internal partial class CInstallerBuildToolData
    {
        /// <summary>
        /// Strings start empty rather than null, so path concatenation and comparison on a fresh
        /// instance need no null checks; setters still accept null.
        /// </summary>
        private string driverPath = string.Empty;
        private string moduleName = string.Empty;
        private string selectedArchitecture = string.Empty;
        private string packageName = string.Empty;
        private string packageVersion = string.Empty;
        private string seriesName = string.Empty;
        private string companyName = string.Empty;
        private string unZipPath = string.Empty;
        private List<string> selectedLanguagesList = new List<string>();
        private string outputFolderPath = string.Empty;
        private string selectedOutputType = string.Empty;
        private string selectedPackageType = string.Empty;//MSI,EXE
        /// <summary>
        /// Both flags default to false and are carried over by the copy constructor.
        /// </summary>
        private bool commandXMLSilent = false;
        private bool singlePkg = false;
        string commandLineArg = string.Empty;
        /// <summary>
        /// Backs the CommandLineEXEFileName property; the field and property names differ, so
        /// search for both when tracing where it is used.
        /// </summary>
        string commandLineFileName = string.Empty;
        string exeFileRootName = string.Empty;
        /// <summary>
        /// Maps string keys to string values and starts empty; the copy constructor shares this
        /// instance with its source rather than duplicating the entries.
        /// </summary>
        Dictionary<string, string> moduleRootDriverPath = new Dictionary<string, string>();
        Dictionary<string, string> installerModuleRootDriverPath = new Dictionary<string, string>();
        public CInstallerBuildToolData()
        {

        }
        public CInstallerBuildToolData(CInstallerBuildToolData srcData)
        {
            // Scalar values are copied, so reassigning a string or flag on the new object leaves
            // the source unchanged.
            moduleName = srcData.ModuleName;
            packageName = srcData.PackageName;
            seriesName = srcData.SeriesName;
            driverPath = srcData.DriverPath;
            companyName = srcData.CompanyName;
            packageVersion = srcData.PackageVersion;
            selectedArchitecture = srcData.SelectedArchitecture;
            // The language list is shared by reference: adding or removing a language through
            // either object changes both.
            selectedLanguagesList = srcData.SelectedLanguagesList;
            unZipPath = srcData.UnZipPath;
            outputFolderPath = srcData.OutputFolderPath;
            selectedPackageType = srcData.SelectedPackageType;
            selectedOutputType = srcData.SelectedOutputType;
            commandXMLSilent=srcData.CommandXMLSilent;
            singlePkg=srcData.SinglePkg;
            commandLineArg = srcData.CommandLineArg;
            commandLineFileName = srcData.CommandLineEXEFileName;
            exeFileRootName = srcData.ExeFileRootName;
            // Both maps are shared with the source as well. The second reads the private field
            // directly, which yields the same instance the ModuleRootDriverPath property would
            // return.
            installerModuleRootDriverPath = srcData.InstallerModuleRootDriverPath;
            moduleRootDriverPath = srcData.moduleRootDriverPath;
        }
        public String DriverPath
        {
            get
            {
                return driverPath;
            }
            set
            {
                driverPath = value;
            }
        }
        public String ModuleName
        {
            get
            {
                return moduleName;
            }
            set
            {
                moduleName = value;
            }
        }
        public String SelectedArchitecture
        {
            get
            {

                return selectedArchitecture;
            }
            set
            {
                selectedArchitecture = value;
            }
        }
        public String PackageName
        {
            get
            {
                return packageName;
            }
            set
            {
                packageName = value;
            }
        }
        public String PackageVersion
        {
            get
            {
                return packageVersion;
            }
            set
            {
                packageVersion = value;
            }
        }
        public String SeriesName
        {
            get
            {
                return seriesName;
            }
            set
            {
                seriesName = value;
            }
        }
        public String CompanyName
        {
            get
            {
                return companyName;
            }
            set
            {
                companyName = value;
            }
        }
        public String UnZipPath
        {
            get
            {
                return unZipPath;
            }
            set
            {
                unZipPath = value;
            }
        }
        /// <summary>
        /// Returns the live list, not a copy; callers that edit it are editing this object's state.
        /// </summary>
        public List<string> SelectedLanguagesList
        {
            get
            {
                return selectedLanguagesList;
            }
            set
            {
                selectedLanguagesList = value;
            }
        }
        public String OutputFolderPath
        {
            get
            {
                return outputFolderPath;
            }
            set
            {
                outputFolderPath = value;
            }
        }
        public String SelectedOutputType
        {
            get
            {
                return selectedOutputType;
            }
            set
            {
                selectedOutputType = value;
            }
        }
        public String SelectedPackageType
        {
            get
            {
                return selectedPackageType;
            }
            set
            {
                selectedPackageType = value;
            }
        }
        public bool CommandXMLSilent
        {
            get
            {
                return commandXMLSilent;
            }
            set
            {
                commandXMLSilent=value;
            }
        }
          public bool SinglePkg
        {
            get
            {
                return singlePkg;
            }
            set
            {
                singlePkg=value;
            }
        }
        public string CommandLineArg
        {
            get
            {
                return commandLineArg;
            }
            set
            {
                commandLineArg = value;
            }
        }
        public string CommandLineEXEFileName
        {
            get
            {
                return commandLineFileName;
            }
            set
            {
                commandLineFileName = value;
            }
        }
        public string ExeFileRootName
        {
            get
            {
                return exeFileRootName;
            }
            set
            {
                exeFileRootName = value;
            }
        }
        /// <summary>
        /// The setter swaps in a whole dictionary, which is how an object made by the copy
        /// constructor stops sharing the map with its source.
        /// </summary>
        public Dictionary<string,string> ModuleRootDriverPath
        {
            get
            {
                return moduleRootDriverPath;
            }
            set
            {
                moduleRootDriverPath = value;
            }
        }
        public Dictionary<string,string> InstallerModuleRootDriverPath
        {
            get
            {
                return installerModuleRootDriverPath;
            }
            set
            {
                installerModuleRootDriverPath = value;
            }
        }
    }
}
