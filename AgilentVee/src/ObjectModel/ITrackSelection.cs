/*
 * Raises SelectionChanged with the kind of selection held readonly; Device is the only kind
 * SelectionType declares.
 */
using System;

namespace Agilent.Vee.ObjectModel {
internal class SelectionChangedEventArgs : EventArgs {
    internal readonly SelectionType SelectionType;

    internal SelectionChangedEventArgs(SelectionType selectionType) {
        SelectionType = selectionType;
    }
}

internal interface ITrackSelection {
    event EventHandler<SelectionChangedEventArgs> SelectionChanged;
}
}
