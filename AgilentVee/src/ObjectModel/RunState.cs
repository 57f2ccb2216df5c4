namespace Agilent.Vee.ObjectModel {
/// <summary>The engine's run states, as the engine numbers them.</summary>
internal enum RunState {
    Stopped,
    Running,
    Paused
}

/// <summary>The engine's execution modes, as the engine numbers them.</summary>
internal enum ExecutionMode {
    Standard,
    Compatible
}

internal enum SelectionType {
    Device
}
}
