using System;
using System.Drawing;
using System.Windows.Forms;
using Agilent.Vee.UIControls;
using Agilent.Vee.VeerunInterop;

namespace Agilent.Vee.MiniMapWindow {
/// <summary>Shows a scaled picture of the engine view it watches.</summary>
internal class MiniMapWindow : PictureBox {

    private IntPtr m_view;

    internal MiniMapWindow(IntPtr parentHandle, IntPtr view) {
        m_view = view;
        SizeMode = PictureBoxSizeMode.Zoom;
        BackColor = SystemColors.AppWorkspace;
        EngineControl.Place(this, parentHandle, 0, 0, 100, 100);
    }

    /// <summary>Stops watching the view; the picture goes.</summary>
    internal void ReleaseSource() {
        m_view = IntPtr.Zero;
        Image = null;
    }

    /// <summary>Fetches a fresh picture of the view from the engine and shows it.</summary>
    internal void ResponseToGetTheBmp() {
        if (m_view != IntPtr.Zero) {
            Image = VeerunNativeMethods.veerunGetViewBitmap(m_view);
        }
    }
}
}
