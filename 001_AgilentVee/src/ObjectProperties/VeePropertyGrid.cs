using System;
using System.Windows.Forms;

namespace Agilent.Vee.ObjectProperties {
/// <summary>A property grid inside one of the engine's windows.</summary>
internal class VeePropertyGrid : PropertyGrid {
    internal VeePropertyGrid(IntPtr parentHandle, IntPtr site) {
        throw new NotImplementedException("issue 11");
    }
}
}
