/*
 * Relays selection changes: the raise method wraps the given selection type in
 * SelectionChangedEventArgs and raises SelectionChanged through Events.Raise, with this object as
 * sender.
 */
using System;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide {
/// <summary>Tells when the selection in the engine's view changes.</summary>
internal class TrackSelection : ITrackSelection, ITrackSelectionInternal {

    public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

    public void RaiseSelectionChangedEvent(SelectionType selectionType) {
        Events.Raise(SelectionChanged, this, new SelectionChangedEventArgs(selectionType));
    }
}
}
