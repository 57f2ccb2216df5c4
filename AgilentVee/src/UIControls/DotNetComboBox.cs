using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.Vee.Win32Interop;

namespace Agilent.Vee.UIControls {
/// <summary>A combo box the engine places on one of its panels.</summary>
internal class DotNetComboBox : ComboBox {

    internal readonly IntPtr ViewId;

    internal DotNetComboBox(IntPtr viewId, IntPtr parentHandle, int a, int b, int c, int d) {
        ViewId = viewId;
        DropDownStyle = ComboBoxStyle.DropDownList;
        EngineControl.Place(this, parentHandle, a, b, c, d);
    }

    /// <summary>Draws the box into the rectangle of the device context.</summary>
    internal void RenderToDC(RECT rect, IntPtr hdc) {
        using (Bitmap bitmap = new Bitmap(Math.Max(1, Width), Math.Max(1, Height)))
        using (Graphics graphics = Graphics.FromHdc(hdc)) {
            DrawToBitmap(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            graphics.DrawImage(bitmap, Rectangle.FromLTRB(rect.left, rect.top, rect.right, rect.bottom));
        }
    }
}
}
