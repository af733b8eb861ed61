// Stand-in for the Windows API calls the program makes through NativeMethods: the kernel32
// private-profile (INI file) functions and the user32 window functions. The Windows API can't run
// under Mono on Linux, so the INI functions are done here in managed code with the Win32 rules the
// callers rely on, and the window functions do nothing. Not part of the program on Windows, where
// these members are DllImport declarations of the same signatures.
namespace InstallerBuildTool
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    internal static class NativeMethods
    {
        private static readonly object fileLock = new object();

        private class IniFile
        {
            public List<string> Lines = new List<string>();
            public Encoding Encoding = new UTF8Encoding(false);

            public static IniFile Load(string path)
            {
                IniFile ini = new IniFile();
                // A file name without a folder is looked up relative to the current directory
                // here, whereas Windows looks for it in the Windows directory.
                if (path != null && File.Exists(path))
                {
                    // A file without a byte order mark is read as UTF-8 in this stub; Windows
                    // reads such a file in the ANSI code page.
                    using (StreamReader reader = new StreamReader(path, new UTF8Encoding(false), true))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            ini.Lines.Add(line);
                        }
                        ini.Encoding = reader.CurrentEncoding;
                    }
                }
                return ini;
            }

            public void Save(string path)
            {
                string folder = Path.GetDirectoryName(Path.GetFullPath(path));
                Directory.CreateDirectory(folder);
                File.WriteAllLines(path, Lines.ToArray(), Encoding);
            }

            public static string SectionOf(string line)
            {
                string text = line.Trim();
                if (text.StartsWith("[") && text.IndexOf(']') > 0)
                {
                    return text.Substring(1, text.IndexOf(']') - 1).Trim();
                }
                return null;
            }

            public static string KeyOf(string line)
            {
                string text = line.Trim();
                int equal = text.IndexOf('=');
                if (text.StartsWith(";") || text.StartsWith("[") || equal <= 0)
                {
                    return null;
                }
                return text.Substring(0, equal).Trim();
            }

            public static string ValueOf(string line)
            {
                string value = line.Substring(line.IndexOf('=') + 1).Trim();
                if (value.Length > 1 && value[0] == '"' && value[value.Length - 1] == '"')
                {
                    value = value.Substring(1, value.Length - 2);
                }
                return value;
            }

            public List<string> SectionNames()
            {
                List<string> names = new List<string>();
                foreach (string line in Lines)
                {
                    string name = SectionOf(line);
                    if (name != null)
                    {
                        names.Add(name);
                    }
                }
                return names;
            }

            // Index of the section header, -1 when absent; end is the index after its last line.
            public int FindSection(string section, out int end)
            {
                int start = -1;
                end = -1;
                for (int i = 0; i < Lines.Count; i++)
                {
                    string name = SectionOf(Lines[i]);
                    if (name == null)
                    {
                        continue;
                    }
                    if (start >= 0)
                    {
                        end = i;
                        return start;
                    }
                    if (string.Equals(name, section, StringComparison.OrdinalIgnoreCase))
                    {
                        start = i;
                    }
                }
                end = Lines.Count;
                return start;
            }

            public int FindKey(int start, int end, string key)
            {
                for (int i = start + 1; i < end; i++)
                {
                    if (string.Equals(KeyOf(Lines[i]), key, StringComparison.OrdinalIgnoreCase))
                    {
                        return i;
                    }
                }
                return -1;
            }
        }

        // What GetPrivateProfileString returns before truncation: a value, or a list of names each
        // followed by '\0'.
        private static string ProfileString(string section, string key, string defaultValue, string fileName, out bool isList)
        {
            IniFile ini;
            lock (fileLock)
            {
                ini = IniFile.Load(fileName);
            }
            isList = section == null || key == null;
            StringBuilder list = new StringBuilder();
            if (section == null)
            {
                foreach (string name in ini.SectionNames())
                {
                    list.Append(name).Append('\0');
                }
                return list.ToString();
            }
            int end;
            int start = ini.FindSection(section, out end);
            if (key == null)
            {
                for (int i = start + 1; start >= 0 && i < end; i++)
                {
                    string name = IniFile.KeyOf(ini.Lines[i]);
                    if (name != null)
                    {
                        list.Append(name).Append('\0');
                    }
                }
                return list.ToString();
            }
            int line = start >= 0 ? ini.FindKey(start, end, key) : -1;
            if (line < 0)
            {
                return (defaultValue ?? string.Empty).TrimEnd(' ');
            }
            return IniFile.ValueOf(ini.Lines[line]);
        }

        // Cuts the text to the buffer as Win32 does: a value keeps nSize - 1 characters; a list
        // keeps whole room for its two closing '\0's.
        private static string Truncate(string text, int nSize, bool isList)
        {
            if (nSize <= 0)
            {
                return string.Empty;
            }
            if (isList && text.Length + 1 > nSize)
            {
                return nSize < 2 ? string.Empty : text.Substring(0, nSize - 2) + "\0";
            }
            return text.Length > nSize - 1 ? text.Substring(0, nSize - 1) : text;
        }

        internal static int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName)
        {
            bool isList;
            string text = Truncate(ProfileString(lpAppName, lpKeyName, lpDefault, lpFileName, out isList), nSize, isList);
            lpReturnedString.Length = 0;
            lpReturnedString.Append(text);
            return isList && text.Length > 0 ? text.Length - 1 : text.Length;
        }

        // The ANSI form: one byte a character, then '\0'.
        internal static int GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, byte[] lpReturnedString, int nSize, string lpFileName)
        {
            bool isList;
            string text = Truncate(ProfileString(lpAppName, lpKeyName, lpDefault, lpFileName, out isList), Math.Min(nSize, lpReturnedString.Length), isList);
            for (int i = 0; i < text.Length; i++)
            {
                // Characters above 255 become '?' and the rest keep their code, whereas Windows
                // converts the text through the system ANSI code page.
                lpReturnedString[i] = (byte)(text[i] < 256 ? text[i] : '?');
            }
            if (text.Length < lpReturnedString.Length)
            {
                lpReturnedString[text.Length] = 0;
            }
            return isList && text.Length > 0 ? text.Length - 1 : text.Length;
        }

        // The Unicode form: UTF-16LE names each followed by '\0', then a closing '\0'.
        internal static int GetPrivateProfileSectionNames(byte[] lpszReturnBuffer, int nSize, string lpFileName)
        {
            bool isList;
            string text = Truncate(ProfileString(null, null, null, lpFileName, out isList), Math.Min(nSize, lpszReturnBuffer.Length / 2), true);
            byte[] bytes = Encoding.Unicode.GetBytes(text + "\0");
            Array.Copy(bytes, lpszReturnBuffer, Math.Min(bytes.Length, lpszReturnBuffer.Length));
            return text.Length > 0 ? text.Length - 1 : 0;
        }

        internal static int GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName)
        {
            bool isList;
            string text = ProfileString(lpAppName, lpKeyName, null, lpFileName, out isList);
            if (text.Length == 0)
            {
                return nDefault;
            }
            int length = text[0] == '-' ? 1 : 0;
            while (length < text.Length && char.IsDigit(text[length]))
            {
                length++;
            }
            int value;
            return int.TryParse(text.Substring(0, length), out value) ? value : 0;
        }

        internal static bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName)
        {
            if (lpAppName == null || lpFileName == null)
            {
                return false;
            }
            lock (fileLock)
            {
                IniFile ini = IniFile.Load(lpFileName);
                int end;
                int start = ini.FindSection(lpAppName, out end);
                if (lpKeyName == null)
                {
                    if (start >= 0)
                    {
                        ini.Lines.RemoveRange(start, end - start);
                    }
                }
                else
                {
                    int line = start >= 0 ? ini.FindKey(start, end, lpKeyName) : -1;
                    if (lpString == null)
                    {
                        if (line >= 0)
                        {
                            ini.Lines.RemoveAt(line);
                        }
                    }
                    else if (line >= 0)
                    {
                        ini.Lines[line] = IniFile.KeyOf(ini.Lines[line]) + "=" + lpString;
                    }
                    else
                    {
                        if (start < 0)
                        {
                            ini.Lines.Add("[" + lpAppName + "]");
                            end = ini.Lines.Count;
                        }
                        // New keys follow the section's last key, before any blank lines.
                        while (end - 1 > start && ini.Lines[end - 1].Trim().Length == 0)
                        {
                            end--;
                        }
                        ini.Lines.Insert(end, lpKeyName + "=" + lpString);
                    }
                }
                // Read or write failures throw from Load or Save here, instead of the zero return
                // that Windows gives on failure.
                ini.Save(lpFileName);
            }
            return true;
        }

        // Replaces every line of the section with the '\0'-separated "key=value" pairs given.
        internal static bool WritePrivateProfileSection(string lpAppName, string lpString, string lpFileName)
        {
            if (lpAppName == null || lpFileName == null)
            {
                return false;
            }
            lock (fileLock)
            {
                IniFile ini = IniFile.Load(lpFileName);
                int end;
                int start = ini.FindSection(lpAppName, out end);
                if (start < 0)
                {
                    ini.Lines.Add("[" + lpAppName + "]");
                    start = ini.Lines.Count - 1;
                    end = ini.Lines.Count;
                }
                ini.Lines.RemoveRange(start + 1, end - start - 1);
                ini.Lines.InsertRange(start + 1, (lpString ?? string.Empty).Split(new char[] { '\0' }, StringSplitOptions.RemoveEmptyEntries));
                ini.Save(lpFileName);
            }
            return true;
        }

        // Window calls: there is no other program's window to bring forward here.
        internal static bool IsIconic(IntPtr hWnd)
        {
            return false;
        }

        internal static bool ShowWindowAsync(IntPtr hWnd, int nCmdShow)
        {
            return false;
        }

        internal static bool SetForegroundWindow(IntPtr hWnd)
        {
            return false;
        }
    }
}
