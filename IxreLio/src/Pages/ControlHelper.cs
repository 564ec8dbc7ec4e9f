using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace IxreLio.Pages
{
    public static class ControlHelper
    {
        /// <summary>
        /// Standard Windows message that turns a window's redrawing on or off.
        /// </summary>
        private const int WM_SETREDRAW = 11;

        [DllImport("user32.dll", EntryPoint = "SendMessageA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);

        /// <summary>
        /// Opens the folder in the file explorer. Mono reads the arguments as a shell does, where
        /// backslashes escape, so there the path goes in single quotes.
        /// </summary>
        public static void OpenFolder(string path)
        {
            System.Diagnostics.Process.Start("explorer.exe", Type.GetType("Mono.Runtime") == null ? path : "'" + path + "'");
        }

        /// <summary>
        /// A control without a window yet has nothing drawn to suspend. Reading Handle would
        /// create its window early, which Mono then leaves outside the form.
        /// </summary>
        public static void SuspendDrawing(this Control target)
        {
            if (target.IsHandleCreated)
                SendMessage(target.Handle, WM_SETREDRAW, 0, 0);
        }

        public static void ResumeDrawing(this Control target)
        {
            ResumeDrawing(target, true);
        }

        public static void ResumeDrawing(this Control target, bool redraw)
        {
            // Re-enabling does not repaint what changed meanwhile, hence the Refresh.
            if (target.IsHandleCreated)
                SendMessage(target.Handle, WM_SETREDRAW, 1, 0);
            if (redraw)
            {
                target.Refresh();
            }
        }
    }
}
