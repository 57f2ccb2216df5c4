/*
 * Exposes the current run state and raises RunStateChanged with the new state in readonly event
 * data.
 */
using System;

namespace Agilent.Vee.ObjectModel {
internal class RunStateChangedEventArgs : EventArgs {
    internal readonly RunState RunState;

    internal RunStateChangedEventArgs(RunState runState) {
        RunState = runState;
    }
}

internal interface IDebugger {
    RunState RunState { get; }
    event EventHandler<RunStateChangedEventArgs> RunStateChanged;
}
}
