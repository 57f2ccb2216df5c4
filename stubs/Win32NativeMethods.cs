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
    // ShowWindow's command that hides the window; the others show it.
    private const int SW_HIDE = 0;

    /// <summary>Shows or hides the window; true when it was visible before.</summary>
    static internal bool ShowWindow(IntPtr hWnd, int nCmdShow) {
        Control control = Control.FromHandle(hWnd);
        bool wasVisible = control.Visible;
        control.Visible = nCmdShow != SW_HIDE;
        return wasVisible;
    }

    static internal bool SetWindowText(IntPtr hWnd, string text) {
        Control.FromHandle(hWnd).Text = text;
        return true;
    }
    /// <summary>Focuses the window; gives the handle of the one that had the focus, if known.</summary>
    static internal IntPtr SetFocus(IntPtr hWnd) {
        Control control = Control.FromHandle(hWnd);
        Form form = control.FindForm();
        Control previous = form != null ? form.ActiveControl : null;
        control.Focus();
        return previous != null ? previous.Handle : IntPtr.Zero;
    }

    // The rich edit message that hides a text box's selection (wParam nonzero) or shows it.
    private const int EM_HIDESELECTION = 0x43F;

    /// <summary>A message to the window: the one this program sends is done on its text box.</summary>
    static internal IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam) {
        TextBoxBase textBox = Control.FromHandle(hWnd) as TextBoxBase;
        if (msg == EM_HIDESELECTION && textBox != null) {
            textBox.HideSelection = wParam != 0;
        }
        return IntPtr.Zero;
    }
}
}
