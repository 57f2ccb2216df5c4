// Stand-in for the user32 calls this program makes: each acts on the Windows Forms control whose
// handle it is given.
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Agilent.Vee.Win32Interop {
/// <summary>A Win32 rectangle, as the engine passes it.</summary>
[StructLayout(LayoutKind.Sequential)]
internal struct RECT {
    internal int left;
    internal int top;
    internal int right;
    internal int bottom;
}

internal static class Win32NativeMethods {
    static internal bool ShowWindow(IntPtr hWnd, int nCmdShow) { throw new NotImplementedException("issue 3"); }
    static internal bool SetWindowText(IntPtr hWnd, string text) { throw new NotImplementedException("issue 3"); }
    static internal IntPtr SetFocus(IntPtr hWnd) { throw new NotImplementedException("issue 10"); }
    static internal IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam) { throw new NotImplementedException("issue 10"); }
}
}
