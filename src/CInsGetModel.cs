/*
 * Reads printer model and emulation data from INI-format files through the Win32 profile-string
 * API. It has two tasks: listing models from the file passed as siiFile, and finding the
 * emulations a given model supports from a driver list plus the INF files under a language folder.
 * GetModelDictionary and GetModelNames walk the numbered model keys, cut each value at the first
 * comma and strip a recognised emulation suffix to get a base model name. GetEmulations and
 * GetEmulationsForAllLanguages call GetDriverCount first. They then copy or uncompress each INF
 * into the temp folder, match its numbered model strings against company, model and emulation, and
 * collect hits in EmulationForModelDictionary. All methods share the EmulationNames table and
 * overwrite companyName, and the dictionaries are instance fields reused between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;

namespace InstallerBuildTool
{
    class CInsGetModel
    {
        /// <summary>
        /// Holds whatever was read last. That is the product key in GetModelDictionary and
        /// GetModelNames, or the OEM string of the current INF in the emulation methods, where it
        /// forms the prefix each model string must match.
        /// </summary>
        private string companyName = string.Empty;
        /// <summary>
        /// dictionary to fetch the emulation corresponding to given model 
        /// </summary>
        private Dictionary<string, List<string>> EmulationForModelDictionary = new Dictionary<string, List<string>>();
        /// <summary>
        /// Result of the last emulation lookup. It is the same list object held in
        /// EmulationForModelDictionary, not a copy, so a caller that changes the returned list
        /// changes the stored entry too.
        /// </summary>
        private List<string> emulationsList;

        /// <summary>
        /// Emulation names used for suffix matching and INF matching, and every key equals its
        /// value. It is public and mutable, so entries a caller adds or removes change what all the
        /// parsing methods recognise.
        /// </summary>
        public Dictionary<string, string> EmulationNames;

        /// <summary>
        /// Refilled on each GetModelDictionary call, one entry per base model name.
        /// </summary>
        private Dictionary<string, List<string>> EmulationInfoForModel = new Dictionary<string, List<string>>();
        
        /// <summary>
        /// Fills EmulationNames with the eleven emulation constants. Dictionary.Add throws
        /// ArgumentException if two of these constants hold the same string, so the constants must
        /// stay distinct.
        /// </summary>
        public CInsGetModel()
        {
            EmulationNames = new Dictionary<string, string>();
            EmulationNames.Add(CCommonConstants.szEmuPCL, CCommonConstants.szEmuPCL);
            EmulationNames.Add(CCommonConstants.szEmuPS, CCommonConstants.szEmuPS);
            EmulationNames.Add(CCommonConstants.szEmuPPD, CCommonConstants.szEmuPPD);
            EmulationNames.Add(CCommonConstants.szEmuSPLC, CCommonConstants.szEmuSPLC);
            EmulationNames.Add(CCommonConstants.szEmuSAPL, CCommonConstants.szEmuSAPL);
            EmulationNames.Add(CCommonConstants.szEmuXPS, CCommonConstants.szEmuXPS);
            EmulationNames.Add(CCommonConstants.szEmuSPDL2c, CCommonConstants.szEmuSPDL2c);
            EmulationNames.Add(CCommonConstants.szEmuSPDL2, CCommonConstants.szEmuSPDL2);
            EmulationNames.Add(CCommonConstants.szEmuFAX, CCommonConstants.szEmuFAX);
            EmulationNames.Add(CCommonConstants.szEmuSAPLc, CCommonConstants.szEmuSAPLc);
            EmulationNames.Add(CCommonConstants.szEmuSPLCc, CCommonConstants.szEmuSPLCc);
        }
        /// <summary>
        /// to get the dictionary with key as model and value as emulations
        /// </summary>
        /// <param name="siiFile"></param>
        /// <returns></returns>
        public Dictionary<string, List<string>> GetModelDictionary(string siiFile)
        {
            // One buffer is reused for every read. Its capacity and the size passed to the API are
            // both iniSecModelBufSize, so longer values come back cut to fit.
            StringBuilder sbValue = new StringBuilder(CCommonConstants.iniSecModelBufSize);
            string modelName = string.Empty;
            string keyModelName = "";

            // Reads the product key of the initial section into companyName, which this method
            // does not use afterwards.
            NativeMethods.GetPrivateProfileString(CCommonConstants.secInitial, CCommonConstants.keyProduct, "", sbValue,
                                                  CCommonConstants.iniSecModelBufSize, siiFile);
            companyName = sbValue.ToString();
            int intModelcount = NativeMethods.GetPrivateProfileInt(CCommonConstants.iniSecModelName, CCommonConstants.keynModelNum,
                                                                       0, siiFile);
            // The same dictionary instance is returned from every call, so clearing it here also
            // empties the one a previous caller still holds.
            EmulationInfoForModel.Clear();

            // Reads the keys strModel followed by 1, 2, 3 and so on until one comes back empty.
            // The model count read above does not bound the loop, so a gap in the numbering ends
            // the scan there.
            for (int modelCounter = 1; modelCounter >= 1; modelCounter++)
            {
                string keyModel = CCommonConstants.strModel;
                keyModel = keyModel + modelCounter.ToString();
                // keyModelName is an empty default, so a missing key yields an empty string and
                // ends the loop below.
                NativeMethods.GetPrivateProfileString(CCommonConstants.iniSecModelName, keyModel, keyModelName, sbValue,
                                                    CCommonConstants.iniSecModelBufSize, siiFile);
                modelName = sbValue.ToString();
                bool found = false;
                if (string.Empty == modelName)
                {
                    break;
                }
                else
                {
                    // Keeps only the text before the first comma, e.g. a value of "Model 500
                    // E,extra" becomes "Model 500 E".
                    if (modelName.Contains(','))
                    {
                        modelName = modelName.Substring(0, modelName.IndexOf(','));
                    }

                    // The first emulation entry that matches ends the search, so each model value
                    // adds at most one emulation to the dictionary.
                    foreach (KeyValuePair<string, string> emuNames in EmulationNames)
                    {
                        if (modelName.Contains(" "+ emuNames.Key.Contains(CCommonConstants.szEmuSPDL2c)))
                        {
                            if (!EmulationInfoForModel.ContainsKey(modelName.Replace(" "+ emuNames.Value, "")))
                            {
                                EmulationInfoForModel.Add(modelName.Replace(" " + emuNames.Value, ""), new List<string>() { emuNames.Value });
                            }
                            else
                            {
                                EmulationInfoForModel[modelName.Replace(" " + emuNames.Value, "")].Add(emuNames.Value);
                            }
                            found = true;
                            break;
                        }
                        else if (modelName.Contains(" " + emuNames.Key))
                        {
                            if (!EmulationInfoForModel.ContainsKey(modelName.Replace(" " + emuNames.Value, "")))
                            {
                                EmulationInfoForModel.Add(modelName.Replace(" " + emuNames.Value, ""), new List<string>() { emuNames.Value });
                            }
                            else
                            {
                                EmulationInfoForModel[modelName.Replace(" "+ emuNames.Value, "")].Add(emuNames.Value);
                            }
                            found = true;
                            break;
                        }
                        else if (modelName.Contains(CCommonConstants.szEmuXPS))
                        {
                            if (!EmulationInfoForModel.ContainsKey(modelName))
                            {
                                EmulationInfoForModel.Add(modelName, new List<string>() { CCommonConstants.szEmuXPS });
                            }
                            else
                            {
                                EmulationInfoForModel[modelName].Add(CCommonConstants.szEmuXPS);
                            }
                            found = true;
                            break;
                        }
                    }
                    // A model with no recognised suffix still gets an entry with an empty
                    // emulation list, unless a suffixed name already gave it one.
                    if (!found && !EmulationInfoForModel.ContainsKey(modelName))
                    {
                        EmulationInfoForModel.Add(modelName, new List<string>());
                    }
                }
            }
            // Returns the shared field, not a copy, and the next call clears and refills this same
            // object.
            return EmulationInfoForModel;
        }

        /// <summary>
        /// Returns a List with all the model names
        /// </summary>
        /// <param name="siiFile"></param>
        /// <returns></returns>
        public List<string> GetModelNames(string siiFile)
        {
            StringBuilder sbValue = new StringBuilder(CCommonConstants.iniSecModelBufSize);
            string modelName = string.Empty;
            string keyModelName = "";
            // Built fresh on each call, unlike the dictionary above. A base name can appear more
            // than once, e.g. "Model 500 E" and "Model 500 F" both add "Model 500".
            List<string> modelNames = new List<string>();

            NativeMethods.GetPrivateProfileString(CCommonConstants.secInitial, CCommonConstants.keyProduct, "", sbValue,
                                                  CCommonConstants.iniSecModelBufSize, siiFile);
            // Overwrites companyName with the product key even though the list built here does not
            // use it.
            companyName = sbValue.ToString();
            int intModelcount = NativeMethods.GetPrivateProfileInt(CCommonConstants.iniSecModelName, CCommonConstants.keynModelNum,
                                                                       0, siiFile);

            // Same scan as GetModelDictionary: numbered keys from 1 up to the first empty value.
            for (int modelCounter = 1; modelCounter >= 1; modelCounter++)
            {
                string keyModel = CCommonConstants.strModel;
                keyModel = keyModel + modelCounter.ToString();
                NativeMethods.GetPrivateProfileString(CCommonConstants.iniSecModelName, keyModel, keyModelName, sbValue,
                                                    CCommonConstants.iniSecModelBufSize, siiFile);
                modelName = sbValue.ToString();
                bool found = false;
                if (string.Empty == modelName)
                {
                    break;
                }
                else
                {
                    if (modelName.Contains(','))
                    {
                        modelName = modelName.Substring(0, modelName.IndexOf(','));
                    }

                    // There is no XPS branch here, so a name containing szEmuXPS without a
                    // space-prefixed emulation match is added unchanged by the fallback below.
                    foreach (KeyValuePair<string, string> emuNames in EmulationNames)
                    {
                        if (modelName.Contains(" " + emuNames.Key.Contains(CCommonConstants.szEmuSPDL2c)))
                        {
                            modelNames.Add(modelName.Replace(" " + emuNames.Value, ""));
                            found = true;
                            break;
                        }
                        else if (modelName.Contains(" " + emuNames.Key))
                        {
                            // Strips every space-prefixed occurrence of the emulation name to give
                            // the base model name.
                            modelNames.Add(modelName.Replace( " " + emuNames.Value,""));
                            found = true;
                            break;
                        }
                    }
                    // Names with no recognised emulation are added as read, after the comma cut.
                    if (!found)
                    {
                        modelNames.Add(modelName);
                    }
                }
            }
            return modelNames;
        }
        /// <summary>
        /// To get the list of emulation corresponding to a given model
        /// </summary>
        /// <param name="modelname"></param>
        /// <param name="isFilePath"></param>
        /// <returns></returns>
        public List<string> GetEmulations(string modelname, string isFilePath, string languagePath)
        {
            List<string> tempEml;
            string infTempPath = string.Empty;
            // Starting empty means the only key this call can add is modelname itself, so the
            // final lookup sees at most that one entry.
            EmulationForModelDictionary.Clear();
            emulationsList = null;
            // get the driver count from PSDRV.ini
            StringBuilder sbValue = new StringBuilder(CCommonConstants.iniSecModelBufSize);
            int driverCount = 0;
            // driverCount is the number of consecutive Driver_N keys, and it bounds the loop
            // below.
            GetDriverCount(isFilePath, out driverCount);
            string emulation = string.Empty;

            #region logic to get the emulation from language path inf files corresponding to the models
            for (int driverCounter = 1; driverCounter <= driverCount; driverCounter++)
            {
                // Each Driver_N value names an emulation. The empty default makes a missing key
                // unequal to szEmuXPS, so it falls through to the folder search.
                NativeMethods.GetPrivateProfileString(CCommonConstants.strsecInitialSettings, "Driver_" + driverCounter, "", sbValue, CCommonConstants.iniSecModelBufSize, isFilePath);
                emulation = sbValue.ToString();
                // An XPS driver adds szEmuXPS to the model without reading any INF and leaves the
                // driver loop, so drivers listed after it are not examined.
                if (emulation == CCommonConstants.szEmuXPS)
                {
                    // Each add path in this method checks for the key first and skips values
                    // already in the list, so a model's list never holds the same emulation twice.
                    if (!EmulationForModelDictionary.ContainsKey(modelname))
                    {
                        EmulationForModelDictionary.Add(modelname, new List<string>() { CCommonConstants.szEmuXPS });
                        break;
                    }
                    if ((EmulationForModelDictionary.TryGetValue(modelname, out tempEml)))
                    {
                        if (tempEml.Contains(CCommonConstants.szEmuXPS))
                        {
                            break;
                        }
                    }
                    EmulationForModelDictionary[modelname].Add(CCommonConstants.szEmuXPS);
                    break;
                }

                // Prefers a subfolder named after the driver value under languagePath. If it is
                // absent, the whole languagePath is searched, so several drivers may scan the same
                // files and rely on the duplicate checks.
                if (Directory.Exists(languagePath + CCommonConstants.pathSep + emulation))
                {
                    infTempPath = languagePath + CCommonConstants.pathSep + emulation;
                }
                else
                {
                    infTempPath = languagePath;
                }

                if (Directory.Exists(infTempPath))
                {
                    string filterFile;
                    // Searches recursively for plain .inf files and falls back to compressed .in_
                    // files only when none exist, so the two kinds are never mixed in one pass.
                    string[] filesList = Directory.GetFiles(infTempPath, "*.inf", System.IO.SearchOption.AllDirectories);
                    if (filesList.Count() == 0)
                    {
                        filesList = Directory.GetFiles(infTempPath, "*.in_", System.IO.SearchOption.AllDirectories);
                    }

                    foreach (string infFilePath in filesList)
                    {
                        filterFile = infFilePath;
                        // A file name containing in_ is uncompressed into a new unique temp file,
                        // and any other file is copied to one. The profile reads below therefore
                        // always work on a temporary copy.
                        if (Path.GetFileName(filterFile).Contains("in_"))
                        {
                            string tempFile = Path.GetTempFileName();
                            CCommonConstants.GetUnCompressedFilePath(infFilePath, tempFile);
                            filterFile = tempFile;
                        }
                        else
                        {
                            string tempFile = Path.GetTempFileName();
                            File.Copy(infFilePath, tempFile, true);
                            filterFile = tempFile;
                        }

                        // The OEM string in the Strings section becomes the prefix for matching
                        // models in this file.
                        NativeMethods.GetPrivateProfileString(CCommonConstants.secStrings, CCommonConstants.keyOem, "", sbValue,
                                                            CCommonConstants.iniSecModelBufSize, filterFile);
                        companyName = sbValue.ToString();
                        tempEml = new List<string>();

                        // Walks strModel followed by 1, 2, 3 and so on in the Strings section of
                        // the copy.
                        for (int modelCounter = 1; modelCounter >= 1; modelCounter++)
                        {
                            NativeMethods.GetPrivateProfileString(CCommonConstants.secStrings, CCommonConstants.strModel + modelCounter, "", sbValue,
                                                              CCommonConstants.iniSecModelBufSize, filterFile);
                            // An empty value ends the model walk for this file.
                            if (string.Empty == sbValue.ToString())
                            {
                                break;
                            }
                            foreach (KeyValuePair<string, string> emuNames in EmulationNames)
                            {
                                // Matches the whole string, ignoring case: companyName, spaceStr,
                                // modelname, spaceStr, then the emulation name. E.g. if spaceStr
                                // is a single space, OEM "Acme", modelname "M1" and emulation E
                                // need exactly "acme m1 e" in any case, and "Acme M10 E" does not
                                // match.
                                if (sbValue.ToString().Equals(companyName + CCommonConstants.spaceStr + modelname + CCommonConstants.spaceStr + emuNames.Value,
                                                                  StringComparison.OrdinalIgnoreCase))
                                {
                                    if (sbValue.ToString().Contains(CCommonConstants.spaceStr + emuNames.Key.Contains(CCommonConstants.szEmuSPDL2c)))
                                    {
                                        if (!EmulationForModelDictionary.ContainsKey(modelname))
                                        {
                                            EmulationForModelDictionary.Add(modelname, new List<string>() { emuNames.Value });
                                            break;
                                        }
                                        if ((EmulationForModelDictionary.TryGetValue(modelname, out tempEml)))
                                        {
                                            if (tempEml.Contains(emuNames.Value))
                                            {
                                                break;
                                            }
                                        }
                                        EmulationForModelDictionary[modelname].Add(emuNames.Value);
                                        break;
                                    }
                                    else if (sbValue.ToString().Contains(CCommonConstants.spaceStr + emuNames.Key))
                                    {
                                        if (!EmulationForModelDictionary.ContainsKey(modelname))
                                        {
                                            EmulationForModelDictionary.Add(modelname, new List<string>() { emuNames.Value });
                                            break;
                                        }
                                        if ((EmulationForModelDictionary.TryGetValue(modelname, out tempEml)))
                                        {
                                            if (tempEml.Contains(emuNames.Value))
                                            {
                                                break;
                                            }
                                        }
                                        EmulationForModelDictionary[modelname].Add(emuNames.Value);
                                        break;
                                    }
                                    else if (sbValue.ToString().Contains(CCommonConstants.szEmuXPS))
                                    {
                                        if (!EmulationForModelDictionary.ContainsKey(modelname))
                                        {
                                            EmulationForModelDictionary.Add(modelname, new List<string>() { CCommonConstants.szEmuXPS });
                                            break;
                                        }
                                        if ((EmulationForModelDictionary.TryGetValue(modelname, out tempEml)))
                                        {
                                            if (tempEml.Contains(CCommonConstants.szEmuXPS))
                                            {
                                                break;
                                            }
                                        }
                                        EmulationForModelDictionary[modelname].Add(CCommonConstants.szEmuXPS);
                                        break;
                                    }
                                }
                            }
                        }
                        // Removes the temporary copy, not the source file under languagePath.
                        File.Delete(filterFile);
                    }
                }
            }
            #endregion

            // Keys are matched with Contains, so a stored key only needs to include modelname as a
            // substring. If no key matches, null is returned.
            foreach (KeyValuePair<string, List<string>> item in EmulationForModelDictionary)
            {
                // With the dictionary cleared at the start, only the entry for modelname can be
                // found here. An empty list is reported as null, and so is a model that no INF
                // matched.
                if (item.Key.Contains(modelname))
                {
                    if (item.Value.Count != 0)
                    {
                        emulationsList = item.Value;
                    }
                    else
                    {
                        emulationsList = null;
                    }
                }
            }
            return emulationsList;
        }

        /// <summary>
        /// Works like GetEmulations, but searches languagePath directly instead of per-driver
        /// subfolders. It does not clear EmulationForModelDictionary first, so entries from earlier
        /// calls for other models stay and take part in the final lookup.
        /// </summary>
        public List<string> GetEmulationsForAllLanguages(string modelname, string isFilePath, string languagePath)
        {
            StringBuilder sbValue = new StringBuilder(CCommonConstants.iniSecModelBufSize);
            int driverCount = 0;
            List<string> tempEml;
            emulationsList = null;
            // get the driver count from PSDRV.ini
            GetDriverCount(isFilePath, out driverCount);
            string emulation = string.Empty;
            for (int i = 1; i <= driverCount; ++i)
            {
                NativeMethods.GetPrivateProfileString(CCommonConstants.strsecInitialSettings, "Driver_" + i, "", sbValue, CCommonConstants.iniSecModelBufSize, isFilePath);
                emulation = sbValue.ToString();
                if (emulation == CCommonConstants.szEmuXPS)
                {
                    if (!EmulationForModelDictionary.ContainsKey(modelname))
                    {
                        EmulationForModelDictionary.Add(modelname, new List<string>() { CCommonConstants.szEmuXPS });
                        break;
                    }
                    if ((EmulationForModelDictionary.TryGetValue(modelname, out tempEml)))
                    {
                        if (tempEml.Contains(CCommonConstants.szEmuXPS))
                        {
                            break;
                        }
                    }
                    EmulationForModelDictionary[modelname].Add(CCommonConstants.szEmuXPS);
                    break;
                }
            }

            #region logic to get the emulation from language path inf files corresponding to the models
            // The INF scan runs once over the whole languagePath tree, whatever drivers are
            // listed.
            if (System.IO.Directory.Exists(languagePath))
            {
                string filterFile;
                string[] filesList = Directory.GetFiles(languagePath, "*.inf", System.IO.SearchOption.AllDirectories);
                if (filesList.Count() == 0)
                {
                    filesList = Directory.GetFiles(languagePath, "*.in_", System.IO.SearchOption.AllDirectories);
                }
                foreach (string infFilePath in filesList)
                {
                    filterFile = infFilePath;
                    if (Path.GetFileName(filterFile).Contains("in_"))
                    {
                        // Uses a fixed name in the temp folder: a compressed file is expanded to
                        // its base name with .inf, and a plain file is copied under its own name
                        // with overwrite. Two files with the same name in different subfolders
                        // therefore reuse one temp path in turn.
                        CCommonConstants.GetUnCompressedFilePath(infFilePath, Path.GetTempPath() + Path.GetFileNameWithoutExtension(infFilePath) + ".inf");
                        filterFile = Path.GetTempPath() + Path.GetFileNameWithoutExtension(infFilePath) + ".inf";
                    }
                    else
                    {
                        File.Copy(infFilePath, Path.GetTempPath() + Path.GetFileName(infFilePath), true);
                        filterFile = Path.GetTempPath() + Path.GetFileName(infFilePath);
                    }
                    // Sets companyName from this file's OEM string before its models are compared.
                    NativeMethods.GetPrivateProfileString(CCommonConstants.secStrings, CCommonConstants.keyOem, "", sbValue,
                                                        CCommonConstants.iniSecModelBufSize, filterFile);
                    companyName = sbValue.ToString();
                    tempEml = new List<string>();
                    // Numbered model strings are read from 1 until the first empty value.
                    for (int modelCounter = 1; modelCounter >= 1; modelCounter++)
                    {
                        NativeMethods.GetPrivateProfileString(CCommonConstants.secStrings, CCommonConstants.strModel + modelCounter, "", sbValue,
                                                          CCommonConstants.iniSecModelBufSize, filterFile);
                        if (string.Empty == sbValue.ToString())
                        {
                            break;
                        }
                        foreach (KeyValuePair<string, string> emuNames in EmulationNames)
                        {
                            // Same whole-string, case-insensitive match as in GetEmulations, with
                            // duplicates in a model's list skipped.
                            if (sbValue.ToString().Equals(companyName + CCommonConstants.spaceStr + modelname + CCommonConstants.spaceStr + emuNames.Value,
                                                              StringComparison.OrdinalIgnoreCase))
                            {
                                if (sbValue.ToString().Contains(CCommonConstants.spaceStr + emuNames.Key.Contains(CCommonConstants.szEmuSPDL2c)))
                                {
                                    if (!EmulationForModelDictionary.ContainsKey(modelname))
                                    {
                                        EmulationForModelDictionary.Add(modelname, new List<string>() { emuNames.Value });
                                        break;
                                    }
                                    if ((EmulationForModelDictionary.TryGetValue(modelname, out tempEml)))
                                    {
                                        if (tempEml.Contains(emuNames.Value))
                                        {
                                            break;
                                        }
                                    }
                                    EmulationForModelDictionary[modelname].Add(emuNames.Value);
                                    break;
                                }
                                else if (sbValue.ToString().Contains(CCommonConstants.spaceStr + emuNames.Key))
                                {
                                    if (!EmulationForModelDictionary.ContainsKey(modelname))
                                    {
                                        EmulationForModelDictionary.Add(modelname, new List<string>() { emuNames.Value });
                                        break;
                                    }
                                    if ((EmulationForModelDictionary.TryGetValue(modelname, out tempEml)))
                                    {
                                        if (tempEml.Contains(emuNames.Value))
                                        {
                                            break;
                                        }
                                    }
                                    EmulationForModelDictionary[modelname].Add(emuNames.Value);
                                    break;
                                }
                                else if (sbValue.ToString().Contains(CCommonConstants.szEmuXPS))
                                {
                                    if (!EmulationForModelDictionary.ContainsKey(modelname))
                                    {
                                        EmulationForModelDictionary.Add(modelname, new List<string>() { CCommonConstants.szEmuXPS });
                                        break;
                                    }
                                    if ((EmulationForModelDictionary.TryGetValue(modelname, out tempEml)))
                                    {
                                        if (tempEml.Contains(CCommonConstants.szEmuXPS))
                                        {
                                            break;
                                        }
                                    }
                                    EmulationForModelDictionary[modelname].Add(CCommonConstants.szEmuXPS);
                                    break;
                                }
                            }
                        }
                    }
                    // Deletes the temp copy before the next file can reuse the path.
                    File.Delete(filterFile);
                }
            }
            #endregion

            // Because earlier keys remain, any stored key containing modelname as a substring can
            // match, and the last such key in enumeration order sets the result.
            foreach (KeyValuePair<string, List<string>> item in EmulationForModelDictionary)
            {
                if (item.Key.Contains(modelname))
                {
                    if (item.Value.Count != 0)
                    {
                        emulationsList = item.Value;
                    }
                    else
                    {
                        emulationsList = null;
                    }

                }
            }
            return emulationsList;
        }
        /// <summary>
        /// to get the count of emulations for the given model
        /// </summary>
        /// <param name="isFilePath"></param>
        /// <param name="drvCount"></param>
        public void GetDriverCount(string isFilePath, out int drvCount)
        {
            // Counts the consecutive keys Driver_1, Driver_2 and so on in the
            // strsecInitialSettings section, stopping at the first empty value. E.g. Driver_1 and
            // Driver_2 set with Driver_3 missing gives 2, and a missing Driver_1 gives 0 even if
            // Driver_2 exists.
            int driverCounter = 1;
            drvCount = 0;
            StringBuilder sbValue = new StringBuilder(CCommonConstants.iniSecModelBufSize);
            while (driverCounter >= 1)
            {
                NativeMethods.GetPrivateProfileString(CCommonConstants.strsecInitialSettings, "Driver_" + driverCounter, "", sbValue,
                                                      CCommonConstants.iniSecModelBufSize, isFilePath);
                // The counter advances before the empty check, but drvCount rises only for
                // non-empty values, so it ends one below the last key tried.
                driverCounter++;
                if (string.Empty == sbValue.ToString())
                {
                    break;
                }
                drvCount++;
            }
        }
    }
}
