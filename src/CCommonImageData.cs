/*
 * Holds one set of installer image settings: company, menu and settings-file names, source and
 * destination paths, a language list, a map of string keys to bool flags, and flags for silent
 * mode, single or per-package output and network, IPP, USB, tandem and font support. Each value
 * sits in a private field behind a property with no checks, so any value, null included, is stored
 * as given. The copy constructor takes every value from another instance, giving a second object
 * that can then be changed setting by setting.
 */
using System.Collections.Generic;

namespace InstallerBuildTool
{
    public class CCommonImageData
    {
        /// <summary>
        /// All string fields start empty rather than null, so code can concatenate or compare them
        /// on a fresh instance; a setter can still store null.
        /// </summary>
        string companyName = string.Empty;
        string sourcePath = string.Empty;
        string destinationPath = string.Empty;
        string siiFileName = string.Empty;
        string menuName = string.Empty;
        /// <summary>
        /// Starts as an empty list; the LanguagesLst setter replaces the list instance rather than
        /// its contents.
        /// </summary>
        List<string> languagesLst = new List<string>();
        /// <summary>
        /// Keyed by string and starts empty; a key that was never added is not the same as a false
        /// value, and indexing it directly throws KeyNotFoundException.
        /// </summary>
        Dictionary<string, bool> supportOS = new Dictionary<string, bool>();
        bool bSilent = false;
        bool bIsSinglePkg = false;
        bool bEachPackage = false;
        bool bNetworkSupport = false;
        bool bIppSupport = false;
        bool bUsbSupport = false;
        bool bTandemSupport = false;
        bool bFontSupport = false;
        public CCommonImageData()
        {
        }
        public CCommonImageData(CCommonImageData srcData)
        {
            // Strings and bools are copied by value, so later edits to those properties on either
            // object stay separate.
            sourcePath = srcData.SourcePath;
            destinationPath = srcData.DestinationPath;
            companyName = srcData.CompanyName;
            menuName = srcData.MenuName;
            siiFileName = srcData.SiiFileName;
            // Only references are taken here: both objects share the same Dictionary and List, so
            // adding a language or an entry through one shows up in the other. Assigning new
            // collections through the setters breaks the link.
            supportOS = srcData.SupportOS;
            languagesLst = srcData.LanguagesLst;
            bSilent = srcData.Silent;
            bEachPackage = srcData.EachPackage;
            bNetworkSupport = srcData.NetworkSupport;
            bIppSupport = srcData.IppSupport;
            bUsbSupport = srcData.UsbSupport;
            bTandemSupport = srcData.TandemSupport;
            bFontSupport = srcData.FontSupport;
            bIsSinglePkg = srcData.IsSinglePkg;
        }
        public string CompanyName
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
        public string SourcePath
        {
            get
            {
                return sourcePath;
            }
            set
            {
                sourcePath = value;
            }
        }
        public string DestinationPath
        {
            get
            {
                return destinationPath;
            }
            set
            {
                destinationPath = value;
            }
        }
        public string SiiFileName
        {
            get
            {
                return siiFileName;
            }
            set
            {
                siiFileName = value;
            }
        }
        public string MenuName
        {
            get
            {
                return menuName;
            }
            set
            {
                menuName = value;
            }
        }
        /// <summary>
        /// The getter returns the live list, so callers edit this object's state directly, and any
        /// object copied from it sees the change too.
        /// </summary>
        public List<string> LanguagesLst
        {
            get
            {
                return languagesLst;
            }
            set
            {
                languagesLst = value;
            }
        }
        public bool Silent
        {
            get
            {
                return bSilent;
            }
            set
            {
                bSilent = value;
            }
        }
        public bool IsSinglePkg
        {
            get
            {
                return bIsSinglePkg;
            }
            set
            {
                bIsSinglePkg = value;
            }
        }
        public bool EachPackage
        {
            get
            {
                return bEachPackage;
            }
            set
            {
                bEachPackage = value;
            }
        }
        public bool NetworkSupport
        {
            get
            {
                return bNetworkSupport;
            }
            set
            {
                bNetworkSupport = value;
            }
        }
        public bool IppSupport
        {
            get
            {
                return bIppSupport;
            }
            set
            {
                bIppSupport = value;
            }
        }
        public bool UsbSupport
        {
            get
            {
                return bUsbSupport;
            }
            set
            {
                bUsbSupport = value;
            }
        }
        public bool TandemSupport
        {
            get
            {
                return bTandemSupport;
            }
            set
            {
                bTandemSupport = value;
            }
        }
        public bool FontSupport
        {
            get
            {
                return bFontSupport;
            }
            set
            {
                bFontSupport = value;
            }
        }
        public Dictionary<string, bool> SupportOS
        {
            get
            {
                return supportOS;
            }
            set
            {
                supportOS = value;
            }
        }
    }
}
