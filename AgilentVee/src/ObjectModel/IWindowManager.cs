/*
 * Tool windows are listed, checked and fetched by id, and each can report whether it is active,
 * activate itself or close. The manager also announces changes to the client view.
 */
using System;
using System.Collections.Generic;

namespace Agilent.Vee.ObjectModel {
internal enum ToolWindowId {
    FOBWindow,
    PropertyGridWindow,
    OutputWindow,
    FindResultsWindow,
    CallStackWindow,
    ProfilerWindow,
    WatchWindow,
    InstrumentManagerWindow,
    MiniMapWindow
}

internal interface IToolWindow {
    bool Active { get; }
    void Activate();
    void Close();
}

internal interface IWindowManager {
    IEnumerable<IToolWindow> ToolWindows { get; }
    bool ToolWindowExists(ToolWindowId id);
    IToolWindow GetToolWindow(ToolWindowId id);
    event EventHandler ClientViewChanged;
}
}
