namespace InstallerBuildTool
{
    using System;
    using System.Windows.Forms;

    static class Program
    {
        /// <summary>
        /// Starts the main window. A second copy only brings the running one to the front.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (CCommonConstants.IsSingleInstance())
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new InstallerBuildToolForm());
                CCommonConstants.IsStop();
            }
            else
            {
                CCommonConstants.ShowFirstInstance();
            }
        }
    }
}
