/*
 * Declares raise methods for the properties grid, the mini map, selection tracking and the modal
 * state. PropertiesWindow and ModalBehavior implement two of them by firing their matching events.
 */
using System;

namespace Agilent.Vee.Ide.Services {
internal interface IPropertiesWindowInternal {
    void RaiseUpdatePropertyDescriptorsEvent();
    void RaiseUpdateCarrierRClickContextProperty(IntPtr carrier);
    void RaiseSetFocusToDefaultPropertyEvent();
}

internal interface IDockableMiniMapInternal {
    void RaiseUpdateMiniMapEvent();
}

internal interface ITrackSelectionInternal {
    void RaiseSelectionChangedEvent(Agilent.Vee.ObjectModel.SelectionType selectionType);
}

internal interface IModalBehaviorInternal {
    void RaiseModalBehavoirChangedEvent(bool isModal);
}
}
