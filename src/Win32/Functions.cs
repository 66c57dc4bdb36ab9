/*
 * Declares the User32 clipboard-viewer functions and the two messages a window in that chain
 * receives, so managed code can watch clipboard changes.
 */
using System;
using System.Runtime.InteropServices;

namespace TodoTool.Win32 
{
    /// <summary>
    /// WM_DRAWCLIPBOARD signals changed clipboard content; WM_CHANGECBCHAIN signals that a window
    /// left the viewer chain.
    /// </summary>
    enum Msgs : int
    {
        WM_DRAWCLIPBOARD = 0x308,
        WM_CHANGECBCHAIN = 0x30D
    }

    static class Functions
    {
        
        [DllImport("User32.dll", CharSet=CharSet.Auto)]
        public static extern IntPtr SetClipboardViewer(IntPtr hWndNewViewer);

        
        [DllImport("User32.dll",CharSet=CharSet.Auto)]
        public static extern Int32 SendMessage(
            IntPtr hwnd,
            Int32 wMsg,
            IntPtr wParam,
            IntPtr lParam);


        [DllImport("User32.dll")]
        public static  extern bool ChangeClipboardChain(
            IntPtr hWndRemove,  
            IntPtr hWndNewNext);

    }
}
