/*
 * Raises ModalBehaviorChanged, carrying the new modal flag in readonly event data.
 */
using System;

namespace Agilent.Vee.ObjectModel {
internal class ModalBehaviorChangedEventArgs : EventArgs {
    internal readonly bool IsModal;

    internal ModalBehaviorChangedEventArgs(bool isModal) {
        IsModal = isModal;
    }
}

internal interface IModalBehavior {
    event EventHandler<ModalBehaviorChangedEventArgs> ModalBehaviorChanged;
}
}
