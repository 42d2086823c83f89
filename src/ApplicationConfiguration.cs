using System.Windows.Forms;

namespace BranoTor
{
    /// <summary>
    /// net48 has no generated ApplicationConfiguration; these are the calls it stands for in a DPI-unaware program.
    /// </summary>
    internal static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
