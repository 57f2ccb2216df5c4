using System;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide {
/// <summary>Tells whether the engine is in a modal state.</summary>
internal class ModalBehavior : IModalBehavior, IModalBehaviorInternal {

    public event EventHandler<ModalBehaviorChangedEventArgs> ModalBehaviorChanged;

    public void RaiseModalBehavoirChangedEvent(bool isModal) {
        Events.Raise(ModalBehaviorChanged, this, new ModalBehaviorChangedEventArgs(isModal));
    }
}
}
