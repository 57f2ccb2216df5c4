using System;
using System.Windows.Forms;
using Agilent.Vee.Win32Interop;

namespace Agilent.Vee.UIControls {
/// <summary>A rich text box the engine places on one of its panels.</summary>
internal class DotNetTextBox : RichTextBox {
    internal DotNetTextBox(IntPtr viewId, IntPtr parentHandle, int a, int b, int c, int d, bool showHScrollBar, bool textOnly, bool isModal, bool ignoreInput) {
        throw new NotImplementedException("issue 10");
    }

    internal bool TextOnly { get { throw new NotImplementedException("issue 10"); } }
    internal bool IsOldStyle { get { throw new NotImplementedException("issue 10"); } set { throw new NotImplementedException("issue 10"); } }
    internal void UpdateVEEModel() { throw new NotImplementedException("issue 10"); }
    internal void FormatRange(RECT rect, IntPtr hdc, int charFrom, int charTo) { throw new NotImplementedException("issue 10"); }
    internal void FormatRangeDone() { throw new NotImplementedException("issue 10"); }
}
}
