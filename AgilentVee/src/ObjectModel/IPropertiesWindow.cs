/*
 * Declares the events of the properties window and the dockable mini map. Only the right-click
 * update carries data: the pointer to the engine object's carrier.
 */
using System;

namespace Agilent.Vee.ObjectModel {
/// <summary>Names an engine object by the pointer to its carrier.</summary>
internal class CarrierEventArgs : EventArgs {
    internal readonly IntPtr Carrier;

    internal CarrierEventArgs(IntPtr carrier) {
        Carrier = carrier;
    }
}

internal interface IPropertiesWindow {
    event EventHandler UpdatePropertyDescriptors;
    event EventHandler<CarrierEventArgs> UpdateCarrierRClickContextProperty;
    event EventHandler SetFocusToDefaultProperty;
}

internal interface IDockableMiniMap {
    event EventHandler UpdateMiniMap;
}
}
