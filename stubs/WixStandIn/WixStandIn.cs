// Stand-in for the WiX 3 tools candle.exe and light.exe, which can't run here. The build places this
// one program twice in BuildMSI\wix311-binaries\, as candle.exe and light.exe; it acts as the tool
// its file is named after. candle checks each .wxs as WiX 3 would (elements in the WiX namespace,
// valid Ids) and writes it as the .wixobj; light hands the .wixobj files on to Debian's wixl
// (package wixl), which writes the .msi. Arguments: [-nologo] [-ext X] [-arch X] -out <path> <files>.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;

static class WixStandIn
{
    const string WixNamespace = "http://schemas.microsoft.com/wix/2006/wi";

    static int Main(string[] args)
    {
        string tool = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location).ToLowerInvariant();
        string output = null;
        List<string> inputs = new List<string>();
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "-out") output = LocalPath(args[++i]);
            else if (args[i] == "-ext" || args[i] == "-arch") i++;
            else if (!args[i].StartsWith("-")) inputs.Add(LocalPath(args[i]));
        }
        if (output == null || inputs.Count == 0)
        {
            Console.Error.WriteLine(tool + ": usage: " + tool + " -out <path> <files>");
            return 1;
        }
        try
        {
            return tool == "light" ? Light(output, inputs) : Candle(output, inputs);
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(tool + ": error: " + ex.Message);
            return 1;
        }
    }

    static int Candle(string output, List<string> inputs)
    {
        int errors = 0;
        foreach (string input in inputs)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(input);
            foreach (XmlElement element in doc.SelectNodes("//*"))
            {
                if (element.NamespaceURI != WixNamespace)
                {
                    Console.Error.WriteLine(input + ": error CNDL0200: element '" + element.Name + "' is not in the WiX namespace.");
                    errors++;
                }
                string id = element.GetAttribute("Id");
                if (element.LocalName != "Product" && element.LocalName != "Media" && id != "" && !Regex.IsMatch(id, "^[A-Za-z_][A-Za-z0-9_.]{0,71}$"))
                {
                    Console.Error.WriteLine(input + ": error CNDL0014: '" + id + "' is not a legal identifier.");
                    errors++;
                }
                // wixl finds a Source only relative to the folder it runs in, which light makes '/'
                if (element.HasAttribute("Source")) element.SetAttribute("Source", LocalPath(element.GetAttribute("Source")).TrimStart('/'));
            }
            if (errors == 0)
            {
                string outFile = output.EndsWith("/") || output.EndsWith("\\") || Directory.Exists(output)
                    ? Path.Combine(output, Path.GetFileNameWithoutExtension(input) + ".wixobj") : output;
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(outFile)));
                doc.Save(outFile);
            }
        }
        return errors == 0 ? 0 : 1;
    }

    static int Light(string output, List<string> inputs)
    {
        ProcessStartInfo start = new ProcessStartInfo("wixl", "-o \"" + Path.GetFullPath(output) + "\" " + string.Join(" ", inputs.Select(f => "\"" + Path.GetFullPath(f) + "\"")));
        start.UseShellExecute = false;
        start.WorkingDirectory = "/";
        using (Process wixl = Process.Start(start))
        {
            wixl.WaitForExit();
            return wixl.ExitCode;
        }
    }

    // wixl is a native program and needs '/' paths
    static string LocalPath(string path)
    {
        return Path.DirectorySeparatorChar == '/' ? path.Replace('\\', '/') : path;
    }
}
