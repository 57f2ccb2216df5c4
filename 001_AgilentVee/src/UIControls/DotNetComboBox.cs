using System;
using System.Windows.Forms;

namespace Agilent.Vee.UIControls {
/// <summary>A combo box the engine places on one of its panels.</summary>
internal class DotNetComboBox : ComboBox {
    internal DotNetComboBox(IntPtr viewId, IntPtr parentHandle, int a, int b, int c, int d) {
        throw new NotImplementedException("issue 10");
    }
}
}
