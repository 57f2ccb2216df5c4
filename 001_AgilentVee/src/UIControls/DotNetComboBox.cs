using System;
using System.Windows.Forms;

namespace Agilent.Vee.UIControls {
/// <summary>A combo box the engine places on one of its panels.</summary>
internal class DotNetComboBox : ComboBox {

    internal readonly IntPtr ViewId;

    internal DotNetComboBox(IntPtr viewId, IntPtr parentHandle, int a, int b, int c, int d) {
        ViewId = viewId;
        DropDownStyle = ComboBoxStyle.DropDownList;
        EngineControl.Place(this, parentHandle, a, b, c, d);
    }
}
}
