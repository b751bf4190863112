using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using FENROVAN.ResourceStrings;

namespace FENROVAN.Code.Help
{
    /// <summary>
    /// Opens help topics, given relative to the host's help folder, with the system's handler.
    /// </summary>
    public static class HelpBrowser
    {
        public static void Show(string topic)
        {
            var file = Path.Combine(MastercamFolders.HelpFolder, topic);
            if (!File.Exists(file))
            {
                ShowMessage(ApplicationStrings.HelpFileMissingMessage, file);
                return;
            }

            try
            {
                Process.Start(new ProcessStartInfo { FileName = file, UseShellExecute = true });
            }
            catch (Win32Exception e)
            {
                // No program is registered to open the file.
                ShowMessage(e.Message, file);
            }
        }

        private static void ShowMessage(string message, string file)
        {
            MessageBox.Show(message + Environment.NewLine + file, ApplicationStrings.ApplicationTitle,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
