/*
 * Watches a slide show window's child pane, found by the class name "paneClassDC", and raises
 * KeyUp with the virtual-key code of each WM_KEYUP it receives. If no such pane exists, no handle
 * is assigned and KeyUp never fires. Dispose clears subscribers and stops listening.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using JalvoRio.WCFContracts;

namespace JalvoRio.PowerPointAddIn
{
    internal class PowerPointSlideShowWindowHook : NativeWindow, IDisposable
    {
        public const int WM_KEYUP = 257;
        public const int VK_DOWN = 40;
        public const int VK_NEXT = 34;
        public const int VK_RIGHT = 39;
        public const int VK_SPACE = 32;

        [DllImport("user32.dll", EntryPoint = "GetWindowRect", SetLastError = true)]
        private static extern bool GetWindowRect(IntPtr hWnd, ref RECT Rect);

        [DllImport("user32.dll", EntryPoint = "FindWindowEx", SetLastError = true)]
        public static extern IntPtr FindWindowEx(IntPtr parentHandle, IntPtr childAfter, string className, string windowTitle);

        public delegate void KeyupMessageHandler(int message);

        public event KeyupMessageHandler KeyUp;

        public PowerPointSlideShowWindowHook(IntPtr handle)
        {
            // Searches only direct children of handle, from the first child onward; a null title
            // matches any window.
            IntPtr paneHandle = FindWindowEx(handle, IntPtr.Zero, "paneClassDC", null);
            if (paneHandle != IntPtr.Zero)
            {
                AssignHandle(paneHandle);
            }
        }

        protected override void WndProc(ref Message m)
        {
            // Default processing runs first, so the pane still handles the key before subscribers
            // are told.
            base.WndProc(ref m);
            KeyupMessageHandler handler = KeyUp;
            if (m.Msg == WM_KEYUP && handler != null)
            {
                // For WM_KEYUP, wParam holds the virtual-key code, for example 34 (VK_NEXT) for
                // Page Down.
                handler(m.WParam.ToInt32());
            }
        }

        public void Dispose()
        {
            KeyUp = null;
            ReleaseHandle();
        }
    }
}
