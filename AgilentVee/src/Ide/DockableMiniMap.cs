/*
 * Creates the mini-map over the handle of the main window's client view and registers it as a tool
 * window. The View.DockableMiniMap command activates it and refreshes its picture;
 * RaiseUpdateMiniMapEvent also refreshes it.
 */
using System;
using Agilent.Vee.Ide.Services;
using Agilent.Vee.ObjectModel;

namespace Agilent.Vee.Ide {
/// <summary>The dockable mini-map: a tool window showing the main window's view, made small.</summary>
internal class DockableMiniMap : IDockableMiniMap, IDockableMiniMapInternal {

    internal readonly MiniMapWindow.MiniMapWindow Map;

    internal DockableMiniMap(MainForm mainForm, WindowManager windowManager, CommandBarManager commandBars) {
        Map = new MiniMapWindow.MiniMapWindow(IntPtr.Zero, mainForm.ClientView.Handle);
        // The map subscribes its own refresh first, so every RaiseUpdateMiniMapEvent redraws it
        // before any other subscribers run.
        UpdateMiniMap += delegate { Map.ResponseToGetTheBmp(); };
        windowManager.RegisterToolWindow(ToolWindowId.MiniMapWindow, "Mini-Map", () => Map);
        commandBars.GetCommand("View.DockableMiniMap").Executed += delegate {
            windowManager.GetToolWindow(ToolWindowId.MiniMapWindow).Activate();
            Map.ResponseToGetTheBmp();
        };
    }

    public event EventHandler UpdateMiniMap;

    public void RaiseUpdateMiniMapEvent() {
        Events.Raise(UpdateMiniMap, this);
    }
}
}
