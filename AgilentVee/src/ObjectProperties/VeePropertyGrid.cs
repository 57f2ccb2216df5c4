using System;
using System.Windows.Forms;
using Agilent.Vee.UIControls;

namespace Agilent.Vee.ObjectProperties {
/// <summary>A property grid inside one of the engine's windows, for the engine's site view.</summary>
internal class VeePropertyGrid : PropertyGrid {

    internal readonly IntPtr SiteView;

    internal VeePropertyGrid(IntPtr parentHandle, IntPtr site) {
        SiteView = site;
        ToolbarVisible = false;
        EngineControl.Place(this, parentHandle, 0, 0, 200, 300);
    }
}
}
