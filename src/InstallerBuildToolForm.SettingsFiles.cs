/*
 * Loads three sections of Settings.tbl into key-to-list dictionaries when the form loads, and uses
 * a module's system-type list to enable, disable and preselect the architecture radio buttons.
 * UpdatePackageInfoSettingsToDictionary copies the form's text boxes, combo box and checked
 * radio-button tags into the shared CCommonConstants.tblPackageInfoSettings.
 * WriteBuildToolSettingsXmlFile then reads that dictionary, plus the installer and silent-install
 * dictionaries through its two helper writers, to produce one nested settings XML under the output
 * folder, and copies it into the application folder. Because the writer reads only stored values,
 * the dictionary has to be filled first. The closing handlers let a running background build be
 * cancelled, and record why the application ended in the log.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Text;
using System.Resources;
using System.Security;
using System.Security.Permissions;
using System.Runtime.CompilerServices;
using System.Linq;

namespace InstallerBuildTool
{
    public partial class InstallerBuildToolForm : Form
    {
        #region Controls

        /// <summary>
        /// Method is to enable system type option according to the module type
        /// </summary>
        /// <param name="lstSystemType"></param>
        void EnableSystemTypeOptionsByModule(List<string> lstSystemType)
        {

            // Collects only those requested tags that actually matched a radio button, in list
            // order, so the first of them can be preselected at the end.
            List<string> tempLstSystemType = new List<string>();

            // The candidate set is rebuilt on every call from four fixed tags. Only buttons tagged
            // "1" to "4" can be disabled by the first loop; a button with any other tag is left as
            // it was unless the module's list names it.
            SystemTypeTagList = new List<string>();
            SystemTypeTagList.Add("1");
            SystemTypeTagList.Add("2");
            SystemTypeTagList.Add("3");
            SystemTypeTagList.Add("4");

            foreach (string tempSysTag in SystemTypeTagList)
            {
                // Tags missing from the module's list get their button unchecked and disabled. For
                // example, with lstSystemType = {"2","4"} the buttons tagged "1" and "3" are
                // turned off.
                if (!lstSystemType.Contains(tempSysTag))
                {
                    // Tag.ToString() is called on each radio button that the search inspects, so
                    // every radio button in the group needs a Tag set. FirstOrDefault returns null
                    // when no button carries the tag, and that case is skipped.
                    RadioButton tempRadioButton = grp_Select_Architecture.Controls.OfType<RadioButton>().FirstOrDefault(rdbtn => rdbtn.Tag.ToString().Equals(tempSysTag));

                    if (tempRadioButton != null)
                    {
                        tempRadioButton.Checked = false;
                        tempRadioButton.Enabled = false;
                    }
                }
            }

            //dispaly according to list
            foreach (string systemTypeTag in lstSystemType)
            {
                // The second pass enables each listed button but also unchecks it. That leaves the
                // single explicit Checked = true below as the only selection in the group.
                RadioButton tempRadioButton = grp_Select_Architecture.Controls.OfType<RadioButton>().FirstOrDefault(rdbtn => rdbtn.Tag.ToString().Equals(systemTypeTag));

                if (tempRadioButton != null)
                {
                    tempRadioButton.Checked = false;
                    tempRadioButton.Enabled = true;
                    // Tags are added in the module list's order. For {"4","2"} the list becomes
                    // ["4","2"], and button "4" is the one preselected.
                    tempLstSystemType.Add(systemTypeTag);

                }
            }

            // If none of the listed tags matched a button, nothing is checked and the group stays
            // with no selection.
            if (tempLstSystemType != null && tempLstSystemType.Count != 0)
            {
                // First always finds a match here, because a tag is added to tempLstSystemType
                // only after a button carrying it was found.
                grp_Select_Architecture.Controls.OfType<RadioButton>().First(rdbtn => rdbtn.Tag.ToString().Equals(tempLstSystemType[0])).Checked = true;

            }
            // Blank entries and duplicates are dropped only for this enable/disable decision; the
            // loops above already ran on the raw list. An empty tbl value arrives as {""}, which
            // filters to zero items and disables the whole group. Reassigning the parameter does
            // not change the caller's list.
            lstSystemType = lstSystemType.Where(item => !string.IsNullOrWhiteSpace(item)).Distinct().ToList();

            if (lstSystemType.Count == 0)
            {
                this.grp_Select_Architecture.Enabled = false;
            }
            else
            {
                this.grp_Select_Architecture.Enabled = true;
            }

        }

       

        /// <summary>
        /// Method will open the Settings.tbl file, read all keys of the given section and store them to "tblKeyValuedictionary"
        /// </summary>
        /// <param name="sectionName">section of the Settings.tbl file to read</param>
        /// <param name="tempList">contains section values</param>
        void ReadTblFileSection(string sectionName, out Dictionary<string, List<string>> tempList)
        {
            // The tbl file is always taken from the application folder, regardless of the current
            // directory.
            string strBuildToolParentPath = CCommonConstants.GetApplicationPath();
            string strTblFilePath = strBuildToolParentPath + "\\" + "Settings.tbl";
            // With a null key name, GetPrivateProfileString fills this buffer with every key name
            // of the section, each ending in a null character, with an extra null after the last
            // one. Names that do not fit in 2048 bytes are cut off.
            byte[] buffer = new byte[2048];
            // The field gets a new dictionary on each call. Each caller's out dictionary is the
            // field's object from that call, so a later call does not overwrite earlier results.
            tblKeyValuedictionary = new Dictionary<string, List<string>>();
            // The out parameter is assigned up front, so callers get an empty dictionary when the
            // section has no keys or the read fails before the first key is stored.
            tempList = new Dictionary<string, List<string>>();
            try
            {

                //retrieves all Key from section name
                NativeMethods.GetPrivateProfileString(sectionName, null, "", buffer, 2048, strTblFilePath);

                //Converts stream to string
                string tempString = ASCIIEncoding.ASCII.GetString(buffer);
                // Trimming removes the unused null padding at the end of the buffer before
                // splitting. For example, "A\0B\0\0\0..." becomes "A\0B" and then ["A","B"].
                string[] keyNames = tempString.Trim('\0').Split('\0');

                List<string> strKeyList = new List<string>();
                foreach (String key in keyNames)
                {
                    // An empty or missing section leaves the buffer all nulls. That trims to ""
                    // and splits to [""], so this filter is what yields no keys at all.
                    if (key != string.Empty)
                    {
                        strKeyList.Add(key);
                    }
                }

                //to read section values section wise
                for (int intCounter = 0; intCounter < strKeyList.Count(); intCounter++)
                {
                    string keyName = strKeyList.ElementAt(intCounter).ToString();
                    // Each value is read into a 256-character builder, so longer values come back
                    // truncated.
                    StringBuilder valueBuilder = new StringBuilder(256);
                    NativeMethods.GetPrivateProfileString(sectionName, keyName, "", valueBuilder, 256, strTblFilePath);
                    string tempValue = valueBuilder.ToString();

                    // Values are split on commas with no trimming. "1,2,4" gives ["1","2","4"],
                    // "1, 2" gives ["1"," 2"], and an empty value gives [""].
                    string[] valueArray = tempValue.Split(',');
                    List<string> valueList = valueArray.ToList();

                    // Add throws for a key name already present; the exception lands in the catch
                    // below, and the keys read so far stay in the dictionary.
                    tblKeyValuedictionary.Add(keyName, valueList);
                    // This re-points the out parameter at the same dictionary on every pass, so
                    // after the loop it holds every key that was read.
                    tempList = tblKeyValuedictionary;
                }


            }
            catch (Exception ex)
            {
                // A failure is logged with its stack trace and shown to the user, and the caller
                // continues with whatever was read before it.
                CLogger.ReportToLogFile(ex.StackTrace);
                MessageBox.Show(ex.Message.ToString(), CCommonConstants.strErrorText, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void InstallerBuildToolForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            //to register in log file 
            if (this.closeReason != string.Empty)
            {
                CLogger.ReportToLogFile(this.closeReason);
            }
            else
            {
                CLogger.ReportToLogFile(e.CloseReason.ToString());
            }
            // The end time and a separator line close off this run's block in the log file.
            CLogger.ReportToLogFile("Application ended Time: " + DateTime.Now.ToString());
            CLogger.ReportToLogFile("------------------------------------------------------");
        }

        private void InstallerBuildToolForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // The user is asked only while the background build is running; otherwise the
                // close goes ahead with no prompt.
                if (backgroundWorkerBuildTool != null && backgroundWorkerBuildTool.IsBusy)
                {
                    DialogResult answer = MessageBox.Show(this, CCommonConstants.strExitMsg, CCommonConstants.strWarning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

                    if (answer == DialogResult.Yes)
                    {
                        // insBuild.DeleteObjects is called before cancellation is requested, and
                        // the close reason is kept for the FormClosed log entry.
                        insBuild.DeleteObjects();
                        // to register in log file 
                        closeReason = e.CloseReason.ToString();
                        if (null != backgroundWorkerBuildTool)
                        {
                            // The close is cancelled even after the user answers Yes. CancelAsync
                            // only sets CancellationPending, which the worker has to observe, so
                            // this event leaves the form open.
                            e.Cancel = true;
                            backgroundWorkerBuildTool.CancelAsync();
                        }
                    }
                    else
                    {
                        // Answering No keeps both the form and the running build going.
                        e.Cancel = true;
                    }
                }
            }
            catch (Exception exception)
            {
                // Exceptions are shown and logged rather than rethrown, so the close proceeds
                // unless e.Cancel was already set.
                MessageBox.Show(exception.StackTrace.ToString());
                CLogger.ReportToLogFile(exception.StackTrace.ToString());
            }
        }

        /// <summary>
        /// Method to update package infomation settings  dictionary
        /// </summary>
        void UpdatePackageInfoSettingsToDictionary()
        {
            // The dictionary is cleared first because Add throws for an existing key; without it,
            // a second call would fail on the first entry.
            CCommonConstants.tblPackageInfoSettings.Clear();
            CCommonConstants.tblPackageInfoSettings.Add(CCommonConstants.xmlSoftwareFolder, txt_DriverPath.Text);
            CCommonConstants.tblPackageInfoSettings.Add(CCommonConstants.xmlOutputFolder, txt_OutputFolder_Path.Text);
            // Output type, module, version and name come from packageData rather than from
            // controls, so packageData has to be current before this call.
            CCommonConstants.tblPackageInfoSettings.Add(CCommonConstants.xmlOutputType, packageData.SelectedOutputType);

            CCommonConstants.tblPackageInfoSettings.Add(CCommonConstants.xmlDestinationPath, txt_DestinationPath.Text);
            CCommonConstants.tblPackageInfoSettings.Add(CCommonConstants.xmlSelectModule, packageData.ModuleName);
            CCommonConstants.tblPackageInfoSettings.Add(CCommonConstants.xmlCompanyNameForProperties, txt_CompanyName.Text);
            CCommonConstants.tblPackageInfoSettings.Add(CCommonConstants.xmlSeriesSoftwareName, txt_SeriesName.Text);
            CCommonConstants.tblPackageInfoSettings.Add(CCommonConstants.xmlPackageVersion, packageData.PackageVersion);
            CCommonConstants.tblPackageInfoSettings.Add(CCommonConstants.xmlPackageName, packageData.PackageName);
            // An empty language list stores an empty string. When the list has items, an item has
            // to be selected, because SelectedItem.ToString() is called.
            if (0 < cmb_LanguageList.Items.Count)
            {
                // The two "all languages" display texts are translated to their XML tokens; any
                // other selection is stored exactly as shown in the combo box.
                CCommonConstants.tblPackageInfoSettings.Add(CCommonConstants.xmlSupportedLanguages, CCommonConstants.strCmbAllLanguageEachPackage == cmb_LanguageList.SelectedItem.ToString() ? CCommonConstants.xmlAllLanguageEachPackage : CCommonConstants.strCmbAllLanguageOnePackage == cmb_LanguageList.SelectedItem.ToString() ? CCommonConstants.xmlAllLanguageOnePackage : cmb_LanguageList.SelectedItem.ToString());
            }
            else
            {
                CCommonConstants.tblPackageInfoSettings.Add(CCommonConstants.xmlSupportedLanguages, string.Empty);
            }

            // !All(unchecked) is the same as "at least one checked", so First below always finds a
            // button. The stored value is that button's Tag string, or "" when none is checked.
            if (!grp_Select_Architecture.Controls.OfType<RadioButton>().All(rdbtn => (rdbtn.Checked == false)))
            {
                string systemType = grp_Select_Architecture.Controls.OfType<RadioButton>().First(rdbtn => rdbtn.Checked == true).Tag.ToString();
                CCommonConstants.tblPackageInfoSettings.Add(CCommonConstants.xmlSystemType, systemType);
            }
            else
            {
                CCommonConstants.tblPackageInfoSettings.Add(CCommonConstants.xmlSystemType, "");
            }
            // Package type is stored as the raw tag; the XML writer later maps "1" and "2" to the
            // MSI and EXE texts.
            if (!grp_SelectPackageType.Controls.OfType<RadioButton>().All(rdbtn => (rdbtn.Checked == false)))
            {
                string packageType = grp_SelectPackageType.Controls.OfType<RadioButton>().First(rdbtn => rdbtn.Checked == true).Tag.ToString();
                CCommonConstants.tblPackageInfoSettings.Add(CCommonConstants.xmlPackageType, packageType);
            }
            else
            {
                CCommonConstants.tblPackageInfoSettings.Add(CCommonConstants.xmlPackageType, "");
            }

            // Installer type is stored as the raw tag; the XML writer later maps "1" to "false"
            // and "2" to "true" for the silent-installer element.
            if (!grp_InstallerType.Controls.OfType<RadioButton>().All(rdbtn => (rdbtn.Checked == false)))
            {
                string installerType = grp_InstallerType.Controls.OfType<RadioButton>().First(rdbtn => rdbtn.Checked == true).Tag.ToString();
                CCommonConstants.tblPackageInfoSettings.Add(CCommonConstants.xmlInstallerType, installerType);
            }
            else
            {
                CCommonConstants.tblPackageInfoSettings.Add(CCommonConstants.xmlInstallerType, "");
            }



        }

        /// <summary>
        /// method to write the settings to the xml file
        /// while writing the settings to the file the path of the file is stored in the string
        /// this string path is used to write the settings xml only to the root of the application path if
        /// the output type is setting xml or package + settings xml
        /// 
        /// otherwise the package settings file is stored inside the _XML inside the output folder path
        /// 
        /// for installer generation the above is done inside the driver installer directory
        /// </summary>
        void WriteBuildToolSettingsXmlFile()
        {
            // outputType is later reused as a scratch variable for every value read from the
            // dictionary, not only the output type.
            string outputType = string.Empty;

            string strpath = string.Empty;

            // string path variable to store the path of the written file
            // this is used for the overwriting of the settings xml in the root of the
            // application

            XmlTextWriter textWriter = null;

            // A missing key leaves outputType null, which falls to the else branch and writes
            // under OutputFolderPath\_XML.
            CCommonConstants.tblPackageInfoSettings.TryGetValue(CCommonConstants.xmlOutputType, out outputType);
            if (outputType == CCommonConstants.strGenerateInstaller)
            {
                // Installer-only output puts the file under
                // OutputFolderPath\dirSharpDriverInstaller\_XML. CreateDirectory also creates any
                // missing parent folders.
                if (!System.IO.Directory.Exists(Path.Combine(packageData.OutputFolderPath, CCommonConstants.dirSharpDriverInstaller, "_XML")))
                {
                    System.IO.Directory.CreateDirectory(Path.Combine(packageData.OutputFolderPath, CCommonConstants.dirSharpDriverInstaller, "_XML"));
                }

                // A null encoding makes XmlTextWriter write UTF-8 with no encoding attribute in
                // the declaration. An existing file at this path is overwritten.
                textWriter = new XmlTextWriter(packageData.OutputFolderPath + "\\" + CCommonConstants.dirSharpDriverInstaller + "\\_XML\\" + CCommonConstants.strBuildToolSettingsXml, null);
                // The same location is kept in strpath so the finished file can be copied after
                // the writer is closed.
                strpath = Path.Combine(packageData.OutputFolderPath, CCommonConstants.dirSharpDriverInstaller, "_XML", CCommonConstants.strBuildToolSettingsXml);
            }
            else
            {
                if (!System.IO.Directory.Exists(Path.Combine(packageData.OutputFolderPath,"_XML")))
                {
                    System.IO.Directory.CreateDirectory(Path.Combine(packageData.OutputFolderPath, "_XML"));
                }

                // Output types other than installer-only write to OutputFolderPath\_XML.
                textWriter = new XmlTextWriter(packageData.OutputFolderPath + "\\_XML\\" + CCommonConstants.strBuildToolSettingsXml, null);
                strpath = Path.Combine(packageData.OutputFolderPath,"_XML", CCommonConstants.strBuildToolSettingsXml);
            }

            try
            {
                // Opens the document
                textWriter.Formatting = Formatting.Indented;
                textWriter.WriteStartDocument();

                // Comments
                textWriter.WriteComment("This is 'Settings.XML' file created by Build Tool during package creation.");
                textWriter.WriteComment("BuildToolSettings.xml in root dir");
                // Nesting is BuildTool > Package > (Type, folders, SilentInstaller,
                // PackageInformation, SupportedLanguages, TargetSystem, optional installer and
                // silent sections). The two WriteEndElement calls at the end close Package and
                // then BuildTool, so they must stay matched with these two opens.
                textWriter.WriteStartElement(CCommonConstants.xmlBuildTool); //excluding xmlns attribute in root tag
                textWriter.WriteStartElement(CCommonConstants.xmlPackage);

                // Type holds one Option per product being built. For an unrecognised output type
                // it is written empty.
                textWriter.WriteStartElement(CCommonConstants.xmlType);

                CCommonConstants.tblPackageInfoSettings.TryGetValue(CCommonConstants.xmlOutputType, out outputType);
                //for generate package
                if (outputType == CCommonConstants.strGeneratePackage)
                {
                    textWriter.WriteStartElement(CCommonConstants.xmlOption);
                    string strType = string.Empty;
                    CCommonConstants.tblPackageInfoSettings.TryGetValue(CCommonConstants.xmlPackageType, out strType);
                    // Package tag "1" becomes the MSI text and "2" the EXE text; anything else,
                    // such as "" when no button was checked, passes through unchanged.
                    strType = "1" == strType ? CCommonConstants.strMSI : "2" == strType ? CCommonConstants.strEXE : strType;
                    textWriter.WriteString(strType);
                    textWriter.WriteEndElement();
                }
                //for package and installer
                else if (outputType == CCommonConstants.strGeneratePackageInstaller)
                {
                    // Package plus installer writes two Option elements: the mapped package type
                    // first, then the installer text.
                    string packageOp = string.Empty;
                    CCommonConstants.tblPackageInfoSettings.TryGetValue(CCommonConstants.xmlPackageType, out packageOp);
                    textWriter.WriteStartElement(CCommonConstants.xmlOption);
                    packageOp = "1" == packageOp ? CCommonConstants.strMSI : "2" == packageOp ? CCommonConstants.strEXE : packageOp;
                    textWriter.WriteString(packageOp);
                    textWriter.WriteEndElement();
                    textWriter.WriteStartElement(CCommonConstants.xmlOption);
                    textWriter.WriteString(CCommonConstants.strInstaller);
                    textWriter.WriteEndElement();
                }
                //for installer directory
                else if (outputType == CCommonConstants.strGenerateInstaller)
                {
                    textWriter.WriteStartElement(CCommonConstants.xmlOption);
                    textWriter.WriteString(CCommonConstants.strInstaller);
                    textWriter.WriteEndElement();
                }

                // This closes Type; the following elements are siblings of Type inside Package.
                textWriter.WriteEndElement();

                textWriter.WriteStartElement(CCommonConstants.xmlSoftwareFolder);
                // A key missing from the dictionary leaves the value null, and the element is then
                // written with no text.
                CCommonConstants.tblPackageInfoSettings.TryGetValue(CCommonConstants.xmlSoftwareFolder, out outputType);
                textWriter.WriteString(outputType);
                textWriter.WriteEndElement();


                textWriter.WriteStartElement(CCommonConstants.xmlOutputFolder);
                CCommonConstants.tblPackageInfoSettings.TryGetValue(CCommonConstants.xmlOutputFolder, out outputType);
                textWriter.WriteString(outputType);
                textWriter.WriteEndElement();


                textWriter.WriteStartElement(CCommonConstants.xmlDestinationPath);
                CCommonConstants.tblPackageInfoSettings.TryGetValue(CCommonConstants.xmlDestinationPath, out outputType);
                textWriter.WriteString(outputType);
                textWriter.WriteEndElement();

                textWriter.WriteStartElement(CCommonConstants.xmlSilentInstaller);
                CCommonConstants.tblPackageInfoSettings.TryGetValue(CCommonConstants.xmlInstallerType, out outputType);
                // Installer tag "1" is written as "false" and "2" as "true"; any other value, such
                // as "" with nothing checked, is written as it is.
                outputType = "1" == outputType ? "false" : "2" == outputType ? "true" : outputType;
                textWriter.WriteString(outputType);
                textWriter.WriteEndElement();

                // PackageInformation groups module, company, series, version and name; the
                // WriteEndElement after the package name closes it.
                textWriter.WriteStartElement(CCommonConstants.xmlPackageInformation);

                textWriter.WriteStartElement(CCommonConstants.xmlSelectModule);
                CCommonConstants.tblPackageInfoSettings.TryGetValue(CCommonConstants.xmlSelectModule, out outputType);
                textWriter.WriteString(outputType);
                textWriter.WriteEndElement();

                textWriter.WriteStartElement(CCommonConstants.xmlCompanyNameForProperties);
                CCommonConstants.tblPackageInfoSettings.TryGetValue(CCommonConstants.xmlCompanyNameForProperties, out outputType);
                textWriter.WriteString(outputType);
                textWriter.WriteEndElement();

                textWriter.WriteStartElement(CCommonConstants.xmlSeriesSoftwareName);
                CCommonConstants.tblPackageInfoSettings.TryGetValue(CCommonConstants.xmlSeriesSoftwareName, out outputType);
                textWriter.WriteString(outputType);
                textWriter.WriteEndElement();

                textWriter.WriteStartElement(CCommonConstants.xmlPackageVersion);
                CCommonConstants.tblPackageInfoSettings.TryGetValue(CCommonConstants.xmlPackageVersion, out outputType);
                textWriter.WriteString(outputType);
                textWriter.WriteEndElement();

                textWriter.WriteStartElement(CCommonConstants.xmlPackageName);
                CCommonConstants.tblPackageInfoSettings.TryGetValue(CCommonConstants.xmlPackageName, out outputType);
                textWriter.WriteString(outputType);
                textWriter.WriteEndElement();

                textWriter.WriteEndElement();

                // Languages are written as one Language element holding the single stored token or
                // language name.
                textWriter.WriteStartElement(CCommonConstants.xmlSupportedLanguages);
                CCommonConstants.tblPackageInfoSettings.TryGetValue(CCommonConstants.xmlSupportedLanguages, out outputType);
                textWriter.WriteStartElement(CCommonConstants.xmlLanguage);
                textWriter.WriteString(outputType);
                textWriter.WriteEndElement();
                textWriter.WriteEndElement();


                // TargetSystem wraps a single SystemType element with the checked architecture
                // tag, or "" when none was checked.
                textWriter.WriteStartElement(CCommonConstants.xmlTargetSystem);
                CCommonConstants.tblPackageInfoSettings.TryGetValue(CCommonConstants.xmlSystemType, out outputType);
                textWriter.WriteStartElement(CCommonConstants.xmlSystemType);
                textWriter.WriteString(outputType);
                textWriter.WriteEndElement();
                textWriter.WriteEndElement();

                CCommonConstants.tblPackageInfoSettings.TryGetValue(CCommonConstants.xmlOutputType, out outputType);
                // Installer settings are written only for the two output types that produce an
                // installer.
                if (CCommonConstants.strGenerateInstaller == outputType || CCommonConstants.strGeneratePackageInstaller == outputType)
                {
                    WriteInstallerSettingsToXML(textWriter);
                }

                // Silent-installation settings are written for every module except strSetIp.
                if (CCommonConstants.strSetIp != packageData.ModuleName)
                {
                    WriteSilentInstallationSettingToXML(textWriter);
                }
                // This closes Package and the next line closes the BuildTool root; both must come
                // after the optional sections so those sections stay inside Package.
                textWriter.WriteEndElement();

                textWriter.WriteEndElement();
                textWriter.WriteEndDocument();
            }
            finally
            {
                // The file has to be closed before it can be copied, and is closed also when
                // writing throws.
                textWriter.Close();
            }

            // copying the settings xml file to the root to the application
            // from the specific gerneration directory
            if (string.Empty != strpath)
            {
                File.Copy(strpath, Path.Combine(CCommonConstants.GetApplicationPath(), CCommonConstants.strBuildToolSettingsXml), true);
            }
           
        }


        /// <summary>
        /// Metho to write silent installation data xml file
        /// </summary>
        /// <param name="textWriter"></param>
        void WriteSilentInstallationSettingToXML(XmlTextWriter textWriter)
        {

            // This starting list is replaced by TryGetValue on each printer pass.
            List<string> tempList = new List<string>();

            // Post-installation settings and printer entries share this one wrapping element.
            textWriter.WriteStartElement(CCommonConstants.xmlSilentInstallerSettings);
            // Each post-installation setting becomes an element named by its dictionary key and
            // holding its value, in the dictionary's enumeration order.
            foreach (KeyValuePair<string, string> settingInfo in CCommonConstants.tblPostInstallationSettings)
            {
                //condition is added to not save setup.exe file path and commandline arg for package type == setup.exe
                if ((!(settingInfo.Key == "SetupExeFile") && !(settingInfo.Key == "CommandLineArg")) || !(CCommonConstants.strGenerateInstaller == packageData.SelectedOutputType))
                {
                    textWriter.WriteStartElement(settingInfo.Key);
                    textWriter.WriteString(settingInfo.Value);
                    textWriter.WriteEndElement();
                }
                else
                {
                    continue;
                }
            }

            // Printers are looked up by index 0 to Count-1, so the dictionary's keys must be
            // consecutive integers starting at 0. A missing index leaves tempList null, and the
            // indexing below then throws.
            for (int printerIndex = 0; printerIndex < CCommonConstants.tblSilentInstallerSettings.Count(); printerIndex++)
            {
                // Each printer's fields are wrapped in their own printer element.
                textWriter.WriteStartElement(CCommonConstants.strPrinter);

                textWriter.WriteStartElement(CCommonConstants.xmlPrinterName);
                CCommonConstants.tblSilentInstallerSettings.TryGetValue(printerIndex, out tempList);
                // Each printer's list needs at least twelve entries, because indexes up to 11 are
                // read; entry 0 is never written.
                string infoValue = tempList[1].ToString();
                textWriter.WriteString(infoValue);
                textWriter.WriteEndElement();

                textWriter.WriteStartElement(CCommonConstants.xmlModelName);
                infoValue = tempList[2].ToString();
                textWriter.WriteString(infoValue);
                textWriter.WriteEndElement();

                textWriter.WriteStartElement(CCommonConstants.xmlDriverType);
                infoValue = tempList[3].ToString();
                textWriter.WriteString(infoValue);
                textWriter.WriteEndElement();

                textWriter.WriteStartElement(CCommonConstants.xmlPortType);
                // The XML field order differs from the list order: port type comes from entry 10,
                // the IP address from 5, the port name from 4 and the port number from 11.
                infoValue = tempList[10].ToString();
                textWriter.WriteString(infoValue);
                textWriter.WriteEndElement();

                textWriter.WriteStartElement(CCommonConstants.xmlIPAddress);
                infoValue = tempList[5].ToString();
                textWriter.WriteString(infoValue);
                textWriter.WriteEndElement();

                textWriter.WriteStartElement(CCommonConstants.xmlPortName);
                infoValue = tempList[4].ToString();
                textWriter.WriteString(infoValue);
                textWriter.WriteEndElement();

                textWriter.WriteStartElement(CCommonConstants.xmlProtocolType);
                infoValue = tempList[6].ToString();
                textWriter.WriteString(infoValue);
                textWriter.WriteEndElement();

                textWriter.WriteStartElement(CCommonConstants.xmlPortNumber);
                infoValue = tempList[11].ToString();
                textWriter.WriteString(infoValue);
                textWriter.WriteEndElement();

                textWriter.WriteStartElement(CCommonConstants.xmlQueueName);
                infoValue = tempList[7].ToString();
                textWriter.WriteString(infoValue);
                textWriter.WriteEndElement();

                textWriter.WriteStartElement(CCommonConstants.xmlAutoConfiguration);
                infoValue = tempList[8].ToString();
                textWriter.WriteString(infoValue);
                textWriter.WriteEndElement();

                textWriter.WriteStartElement(CCommonConstants.xmlShareName);
                infoValue = tempList[9].ToString();
                textWriter.WriteString(infoValue);
                textWriter.WriteEndElement();


                // This closes the printer element opened at the top of this pass.
                textWriter.WriteEndElement();
            }

            // This closes the silent-installer-settings wrapper.
            textWriter.WriteEndElement();
        }

        /// <summary>
        /// Method to write installer settings data to XML file
        /// </summary>
        /// <param name="textWriter"></param>
        void WriteInstallerSettingsToXML(XmlTextWriter textWriter)
        {
            // This value is overwritten by each TryGetValue below. A missing key sets it to null,
            // and that element is then written with no text.
            string installerSetting = string.Empty;

            // The eight fixed fields come first, then a SupportedOS list built from all remaining
            // keys.
            textWriter.WriteStartElement(CCommonConstants.xmlInstallerSettings);

            textWriter.WriteStartElement(CCommonConstants.xmlCompanyName);
            CCommonConstants.tblInstallerSettings.TryGetValue(CCommonConstants.xmlCompanyName, out installerSetting);
            textWriter.WriteString(installerSetting);
            textWriter.WriteEndElement();

            textWriter.WriteStartElement(CCommonConstants.xmlSIIFileName);
            CCommonConstants.tblInstallerSettings.TryGetValue(CCommonConstants.xmlSIIFileName, out installerSetting);
            textWriter.WriteString(installerSetting);
            textWriter.WriteEndElement();

            textWriter.WriteStartElement(CCommonConstants.xmlStartMenuName);
            CCommonConstants.tblInstallerSettings.TryGetValue(CCommonConstants.xmlStartMenuName, out installerSetting);
            textWriter.WriteString(installerSetting);
            textWriter.WriteEndElement();

            textWriter.WriteStartElement(CCommonConstants.xmlNetworkSupport);
            CCommonConstants.tblInstallerSettings.TryGetValue(CCommonConstants.xmlNetworkSupport, out installerSetting);
            textWriter.WriteString(installerSetting);
            textWriter.WriteEndElement();

            textWriter.WriteStartElement(CCommonConstants.xmlIPPSupport);
            CCommonConstants.tblInstallerSettings.TryGetValue(CCommonConstants.xmlIPPSupport, out installerSetting);
            textWriter.WriteString(installerSetting);
            textWriter.WriteEndElement();

            textWriter.WriteStartElement(CCommonConstants.xmlUSBSupport);
            CCommonConstants.tblInstallerSettings.TryGetValue(CCommonConstants.xmlUSBSupport, out installerSetting);
            textWriter.WriteString(installerSetting);
            textWriter.WriteEndElement();

            textWriter.WriteStartElement(CCommonConstants.xmlTandemPrintSupport);
            CCommonConstants.tblInstallerSettings.TryGetValue(CCommonConstants.xmlTandemPrintSupport, out installerSetting);
            textWriter.WriteString(installerSetting);
            textWriter.WriteEndElement();

            textWriter.WriteStartElement(CCommonConstants.xmlFontSupport);
            CCommonConstants.tblInstallerSettings.TryGetValue(CCommonConstants.xmlFontSupport, out installerSetting);
            textWriter.WriteString(installerSetting);
            textWriter.WriteEndElement();

            // fixedKey lists exactly the eight keys written above, so any other key in
            // tblInstallerSettings is treated as an operating-system entry.
            List<string> fixedKey = new List<string>(new string[] { CCommonConstants.xmlCompanyName, CCommonConstants.xmlSIIFileName, CCommonConstants.xmlStartMenuName, CCommonConstants.xmlNetworkSupport, CCommonConstants.xmlIPPSupport, CCommonConstants.xmlUSBSupport, CCommonConstants.xmlTandemPrintSupport, CCommonConstants.xmlFontSupport});

            textWriter.WriteStartElement(CCommonConstants.xmlSupportedOS);
            foreach (KeyValuePair<string, string> os in CCommonConstants.tblInstallerSettings)
            {
                // For example, an extra key "K" with value "V" produces one OS element whose
                // osAttributeName attribute is "K" and osAttributeValue attribute is "V". OS
                // entries follow the dictionary's enumeration order.
                if (!fixedKey.Contains(os.Key))
                {
                    textWriter.WriteStartElement(CCommonConstants.xmlOS);
                    textWriter.WriteAttributeString(CCommonConstants.osAttributeName, os.Key);
                    textWriter.WriteAttributeString(CCommonConstants.osAttributeValue, os.Value);
                    textWriter.WriteEndElement();
                }
            }

            // The first call closes SupportedOS and the second closes InstallerSettings.
            textWriter.WriteEndElement();

            textWriter.WriteEndElement();
        }
        #endregion



        private void InstallerBuildToolForm_Load(object sender, EventArgs e)
        {
            try
            {
                //to check existence of the settings tbl file
                if (System.IO.File.Exists(CCommonConstants.GetApplicationPath() + "\\" + CCommonConstants.fileSettingsTBL))
                {
                    //to read tbl file
                    ReadTblFileSection(CCommonConstants.strtblSelectModule_SystemType, out ModuleSystemType);
                    // Each section goes to its own dictionary. ReadTblFileSection replaces
                    // tblKeyValuedictionary on every call, so the three results stay separate.
                    ReadTblFileSection(CCommonConstants.strtblOutputType_SystemType, out OutputTypeSystemType);
                    ReadTblFileSection(CCommonConstants.strtblOutputType_SelectModule, out OutputTypeModule);

                    // InitializeModuleType runs only after all three sections have been read.
                    InitializeModuleType();
                }
                else//if settings tbl file doesnt exist then exit
                {
                    MessageBox.Show(CCommonConstants.strSettingsTblMsg, CCommonConstants.strError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    // Close does not end this handler, so the software folder check below still
                    // runs after this branch.
                    this.Close();
                }

                //check for software driver folder
                bool driverFlag = ValidateSoftWareFolder();
                // The form is closed when the software folder check reports failure.
                if (!driverFlag)
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged here; unlike ReadTblFileSection, no dialog is shown
                // and no stack trace is recorded.
                CLogger.ReportToLogFile(ex.Message.ToString());
            }

        }

    }
}
