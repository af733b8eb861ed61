/*
 * Lists confirmation answers, including yes-to-all and no-to-all, plus None.
 */
using System.Windows.Forms;

namespace InstallerBuildTool
{
    public enum EnumConfirmationType
    {
        Yes,
        YestoAll,
        No,
        NotoAll,
        None
    }
}
