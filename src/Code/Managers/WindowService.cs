using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace FENROVAN.Code.Managers
{
    /// <summary>
    /// Gives the host's main window as the owner of the add-in's dialogs.
    /// </summary>
    public class WindowService : SingletonBehaviour<WindowService>
    {
        /// <summary>
        /// The host's main window, or null when the host shows none, so ShowDialog falls back to
        /// the active window.
        /// </summary>
        public IWin32Window MastercamHandle
        {
            get
            {
                var handle = Process.GetCurrentProcess().MainWindowHandle;
                return handle == IntPtr.Zero ? null : new HostWindow(handle);
            }
        }

        private sealed class HostWindow : IWin32Window
        {
            public HostWindow(IntPtr handle)
            {
                Handle = handle;
            }

            public IntPtr Handle { get; }
        }
    }
}
