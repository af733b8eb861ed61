/*
 * Appends messages to a log file named after the application in its folder, writing a project
 * header only when the file is new; any failure shows an error message box instead of throwing.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace InstallerBuildTool
{
    class CLogger
    {
        static string logFile;

        static CLogger()
        {
            // Resolved once, when the class is first used, so every call writes to the same path.
            logFile = CCommonConstants.GetApplicationPath() + "\\" + CCommonConstants.GetApplicationName() + ".log";
        }

        public static void ReportToLogFile(String message)
        {
            try
            {
                // Checked before AppendText, which creates a missing file, so checking afterwards
                // would never see a new file.
                bool logFileExists = File.Exists(logFile);

                using (StreamWriter w = File.AppendText(logFile))
                {
                    if (!logFileExists)
                    {
                        w.WriteLine(" ");
                        w.WriteLine("------------------------------------------------------------------------------");
                        w.WriteLine("Project Info: ");
                        w.WriteLine("------------------------------------------------------------------------------");
                        w.WriteLine(" ");

                        w.Write("Project Name : ");
                        w.WriteLine(CCommonConstants.GetApplicationName());
                        w.WriteLine("------------------------------------------------------------------------------");
                    }
                    w.WriteLine(message);
                    w.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, CCommonConstants.strErrorText, MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }
    }
}
