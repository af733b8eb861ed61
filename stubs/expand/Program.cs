// Stand-in for Windows' expand.exe, which the Installer Build Tool runs as
// expand.exe "<compressed file>" "<destination file>" (CCommonConstants.GetUnCompressedFilePath) to
// decompress driver INF files (*.in_, Microsoft cabinet format). expand.exe is a Windows program, so
// this hands the work on to Debian's cabextract (package cabextract), which writes the file held in
// the cabinet to the destination. The exit code is cabextract's, or 1 for a wrong command line.
using System;
using System.Diagnostics;
using System.IO;

namespace InstallerBuildTool.Stubs
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: expand.exe <compressed file> <destination file>");
                return 1;
            }
            // The program joins paths with "\\"; cabextract needs the platform's separator.
            string source = args[0].Replace('\\', Path.DirectorySeparatorChar);
            string destination = args[1].Replace('\\', Path.DirectorySeparatorChar);

            ProcessStartInfo cabextract = new ProcessStartInfo("cabextract", "-q -p \"" + source + "\"");
            cabextract.UseShellExecute = false;
            cabextract.RedirectStandardOutput = true;
            using (Process process = Process.Start(cabextract))
            using (FileStream output = File.Create(destination))
            {
                process.StandardOutput.BaseStream.CopyTo(output);
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
