using System;
using System.Drawing;
using System.Windows.Forms;

namespace Agilent.Vee.UIControls {
/// <summary>What the controls the engine places on its panels share.</summary>
internal static class EngineControl {

    /// <summary>The engine's colours, by the index it passes.</summary>
    static internal readonly Color[] Palette = {
        Color.Black, Color.Maroon, Color.Green, Color.Olive, Color.Navy, Color.Purple, Color.Teal, Color.Silver,
        Color.Gray, Color.Red, Color.Lime, Color.Yellow, Color.Blue, Color.Fuchsia, Color.Aqua, Color.White };

    /// <summary>Puts the control at its bounds in the window whose handle the engine gives.</summary>
    static internal void Place(Control control, IntPtr parentHandle, int a, int b, int c, int d) {
        control.SetBounds(a, b, c, d);
        Control parent = Control.FromHandle(parentHandle);
        if (parent != null) {
            parent.Controls.Add(control);
        }
    }
}
}
