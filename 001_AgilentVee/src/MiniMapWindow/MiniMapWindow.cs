using System;
using System.Windows.Forms;

namespace Agilent.Vee.MiniMapWindow {
/// <summary>Shows a scaled picture of the engine view it watches.</summary>
internal class MiniMapWindow : Control {
    internal MiniMapWindow(IntPtr parentHandle, IntPtr view) {
        throw new NotImplementedException("issue 11");
    }

    internal void ReleaseSource() { throw new NotImplementedException("issue 11"); }
    internal void ResponseToGetTheBmp() { throw new NotImplementedException("issue 11"); }
}
}
