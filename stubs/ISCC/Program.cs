// Stand-in for Inno Setup 5's command-line compiler (BuildEXE\Inno Setup 5\ISCC.exe), which is a
// Windows program. Usage: ISCC.exe "<script.iss>". It reads the script and writes
// OutputDir\OutputBaseFilename.exe as a zip archive (not a runnable setup program) holding every
// [Files] Source under its DestDir ({app} is the archive root), plus "_Setup.txt" with the script's
// [Setup] values. Like ISCC it exits 0 on success, 1 on a bad command line and 2 on a compile error
// (missing source, malformed script). Windows-style paths are mapped to the platform's separator.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace ISCC
{
    static class Program
    {
        static int Main(string[] args)
        {
            // ISCC [options] <script>: the script is the last argument.
            string script = args.LastOrDefault();
            // Only the last argument is used, so options before the script, such as /O or /F, are
            // ignored in this stub; ISCC applies them to override the output folder and base file
            // name.
            if (script == null || !File.Exists(MapPath(script)))
            {
                Console.Error.WriteLine("Usage: ISCC.exe <script.iss> (script not found)");
                return 1;
            }
            script = Path.GetFullPath(MapPath(script));
            try
            {
                Compile(script);
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Error: " + ex.Message);
                Console.Error.WriteLine("Compile aborted.");
                return 2;
            }
        }

        static string MapPath(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar);
        }

        static void Compile(string script)
        {
            Dictionary<string, string> setup = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // Archive entry name -> source file; a later entry for the same name wins, as in Inno.
            Dictionary<string, string> entries = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            string section = string.Empty;
            int lineNumber = 0;
            foreach (string rawLine in File.ReadAllLines(script))
            {
                lineNumber++;
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith(";"))
                {
                    continue;
                }
                if (line.StartsWith("["))
                {
                    if (!line.EndsWith("]"))
                    {
                        throw new Exception("Line " + lineNumber + ": malformed section header: " + line);
                    }
                    section = line.Substring(1, line.Length - 2);
                }
                else if (string.Equals(section, "Setup", StringComparison.OrdinalIgnoreCase))
                {
                    int equal = line.IndexOf('=');
                    if (equal <= 0)
                    {
                        throw new Exception("Line " + lineNumber + ": expected Directive=Value: " + line);
                    }
                    // Any directive name is stored here, whereas ISCC rejects a [Setup] directive
                    // it does not recognise. Lines in sections other than [Setup] and [Files],
                    // such as [Icons] or [Run], are skipped, while ISCC compiles them.
                    setup[line.Substring(0, equal).Trim()] = line.Substring(equal + 1).Trim();
                }
                else if (string.Equals(section, "Files", StringComparison.OrdinalIgnoreCase))
                {
                    AddFilesEntry(ParseParameters(line, lineNumber), entries, Path.GetDirectoryName(script), lineNumber);
                }
            }
            foreach (string required in new[] { "AppName", "DefaultDirName" })
            {
                if (!setup.ContainsKey(required) || setup[required].Length == 0)
                {
                    throw new Exception("Required [Setup] directive " + required + " is missing or empty");
                }
            }
            if (!setup.ContainsKey("AppVersion") && !setup.ContainsKey("AppVerName"))
            {
                throw new Exception("Required [Setup] directive AppVersion or AppVerName is missing");
            }
            string outputDir = setup.ContainsKey("OutputDir") && setup["OutputDir"].Length > 0 ? MapPath(setup["OutputDir"]) : "Output";
            outputDir = Path.Combine(Path.GetDirectoryName(script), outputDir);
            string outputName = setup.ContainsKey("OutputBaseFilename") && setup["OutputBaseFilename"].Length > 0 ? setup["OutputBaseFilename"] : "setup";
            string output = Path.Combine(outputDir, outputName + ".exe");
            Directory.CreateDirectory(outputDir);
            if (File.Exists(output))
            {
                File.Delete(output);
            }
            using (ZipArchive archive = ZipFile.Open(output, ZipArchiveMode.Create))
            {
                foreach (KeyValuePair<string, string> entry in entries)
                {
                    archive.CreateEntryFromFile(entry.Value, entry.Key);
                }
                using (StreamWriter writer = new StreamWriter(archive.CreateEntry("_Setup.txt").Open(), new UTF8Encoding(false)))
                {
                    foreach (KeyValuePair<string, string> directive in setup)
                    {
                        writer.WriteLine(directive.Key + "=" + directive.Value);
                    }
                }
            }
            Console.WriteLine("Successful compile: " + output + " (" + entries.Count + " files)");
        }

        // Splits "Name: value; Name: "quoted; value"" into its parameters.
        static Dictionary<string, string> ParseParameters(string line, int lineNumber)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            List<string> parts = new List<string>();
            StringBuilder part = new StringBuilder();
            bool quoted = false;
            foreach (char c in line)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                }
                if (c == ';' && !quoted)
                {
                    parts.Add(part.ToString());
                    part.Clear();
                }
                else
                {
                    part.Append(c);
                }
            }
            parts.Add(part.ToString());
            if (quoted)
            {
                throw new Exception("Line " + lineNumber + ": unterminated quote");
            }
            foreach (string text in parts.Select(p => p.Trim()).Where(p => p.Length > 0))
            {
                int colon = text.IndexOf(':');
                if (colon <= 0)
                {
                    throw new Exception("Line " + lineNumber + ": expected Name: Value in \"" + text + "\"");
                }
                string value = text.Substring(colon + 1).Trim();
                if (value.Length > 1 && value[0] == '"' && value[value.Length - 1] == '"')
                {
                    value = value.Substring(1, value.Length - 2).Replace("\"\"", "\"");
                }
                parameters[text.Substring(0, colon).Trim()] = value;
            }
            return parameters;
        }

        static void AddFilesEntry(Dictionary<string, string> parameters, Dictionary<string, string> entries, string scriptDir, int lineNumber)
        {
            if (!parameters.ContainsKey("Source") || !parameters.ContainsKey("DestDir"))
            {
                throw new Exception("Line " + lineNumber + ": Source and DestDir are required");
            }
            string[] flags = parameters.ContainsKey("Flags") ? parameters["Flags"].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[0];
            // Only recursesubdirs and skipifsourcedoesntexist change anything in this stub; ISCC
            // also acts on other [Files] flags and parameters, such as ignoreversion or DestName.
            bool recurse = flags.Contains("recursesubdirs", StringComparer.OrdinalIgnoreCase);
            string source = Path.Combine(scriptDir, MapPath(parameters["Source"]));
            string sourceDir = Path.GetDirectoryName(source);
            string pattern = Path.GetFileName(source);
            string[] files = Directory.Exists(sourceDir)
                ? Directory.GetFiles(sourceDir, pattern, recurse ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                : new string[0];
            if (files.Length == 0)
            {
                if (flags.Contains("skipifsourcedoesntexist", StringComparer.OrdinalIgnoreCase))
                {
                    return;
                }
                throw new Exception("Line " + lineNumber + ": No files found matching \"" + source + "\"");
            }
            // {app} is the archive root; any other constant becomes a folder of its name.
            string destDir = parameters["DestDir"].Replace("{app}", string.Empty).Replace("{", string.Empty).Replace("}", string.Empty);
            destDir = destDir.Replace('\\', '/').Trim('/');
            foreach (string file in files)
            {
                string relative = file.Substring(sourceDir.Length).Replace('\\', '/').Trim('/');
                entries[(destDir.Length == 0 ? string.Empty : destDir + "/") + relative] = file;
            }
        }
    }
}
