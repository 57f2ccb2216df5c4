namespace Agilent.Vee.ObjectModel {
internal enum RunState {
}

internal enum ExecutionMode {
}

internal enum SelectionType {
    Device
}
}
